using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SMS_Utility.Tests
{
    /// <summary>
    /// Runs frmMain and its dialogs as a user would, with the device stand-in on /dev/ttyS0
    /// (stubs/run-with-device.sh; .ci/run starts it with DEVICE_ARGS="--firmware V2.05 --csq 21 --di 1010").
    /// </summary>
    public abstract class UiTest : IDisposable
    {
        protected const string StandInFirmware = "V2.05";
        protected const int StandInCSQ = 21;
        protected const string StandInDI = "1010";
        protected frmMain Main;

        protected UiTest()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        protected frmMain Start()
        {
            Main = new frmMain();
            Main.Show();
            Application.DoEvents();
            return Main;
        }

        public virtual void Dispose()
        {
            if (Main != null) { Main.Close(); Main.Dispose(); Main = null; }
            frmMain.COMPort.Close();
            frmMain.Current_Modbus_Address = 0;
            if (clsPartsInfo.SysDefaultInfo != null) { new clsPartsInfo().DefaultData(); }
        }

        protected static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Runs action while a timer answers the modal forms it opens: each message box with OK
        /// (the texts are returned in order), any other dialog through onDialog, which is called
        /// on every tick and returns true to close it. A dialog still open after 60 s fails the test.
        /// Mono does not tick a timer again while its Tick runs, so what onDialog does that opens a
        /// message box must be posted with BeginInvoke.
        /// </summary>
        protected static List<string> Answering(Action action, Func<Form, bool> onDialog = null)
        {
            List<string> texts = new List<string>();
            Exception failure = null;
            Form answered = null;
            Stopwatch clock = Stopwatch.StartNew();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form f = Application.OpenForms[Application.OpenForms.Count - 1];
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    if (f != answered) { answered = f; texts.Add((string)text.GetValue(f)); f.DialogResult = DialogResult.OK; }
                    return;
                }
                if (!f.Modal) { return; }
                try
                {
                    if (clock.Elapsed.TotalSeconds > 60) { throw new TimeoutException(f.Text + " still open"); }
                    if (onDialog == null || onDialog(f)) { f.Close(); }
                }
                catch (Exception ex) { failure = failure ?? ex; f.Close(); }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            if (failure != null) { throw new Exception("in dialog", failure); }
            return texts;
        }

        protected List<string> Click(string item, Func<Form, bool> onDialog = null)
        {
            return Answering(delegate { Get<ToolStripItem>(Main, item).PerformClick(); }, onDialog);
        }

        protected void Select(string node)
        {
            TreeView tree = Get<TreeView>(Main, "tvwSysPars");
            tree.SelectedNode = tree.Nodes.Find(node, true)[0];
            Application.DoEvents();
        }

        /// <summary>Types text into the Value cell of a row and leaves the cell, as a user does.</summary>
        protected string Edit(int row, string text)
        {
            DataGridView grid = Get<DataGridView>(Main, "dgvParsTable");
            grid.CurrentCell = grid[1, row];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
            return grid[1, row].Value.ToString();
        }

        protected string GridValue(int row)
        {
            return Get<DataGridView>(Main, "dgvParsTable")[1, row].Value.ToString();
        }

        /// <summary>One exchange with the device through the program's own Modbus layer.</summary>
        protected static clsMData Send(byte maddr, byte fcode, ushort staddr, ushort count, params byte[] bytes)
        {
            clsMData data = new clsMData();
            data.maddr = maddr;
            data.fcode = fcode;
            data.staddr = staddr;
            data.adrrlen = count;
            data.wdata = count;
            data.bcount = (ushort)bytes.Length;
            bytes.CopyTo(data.bdata, 0);
            new clsModbus(maddr).SendCmd(ref data);
            return data;
        }

        protected static void WaitFor(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed.TotalSeconds < 20, "condition not met in 20 s");
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }
    }
}
