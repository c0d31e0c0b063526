/*
 * Shows the device's four digital inputs and four coils, and lets the user switch the coils. On
 * load the form probes the device and closes with a message if there is no answer. Otherwise a
 * BackgroundWorker reads the inputs and then the coils once a second through clsModbus.SendCmd,
 * and ReportProgress hands the bytes to the UI thread. DIState, DOState and IsOK are written by
 * the worker and read by ProgressChanged. IsRun is cleared on closing, which ends the loop after
 * the pass in progress.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

namespace SMS_Utility
{
    public partial class IO_Control : Form
    {
        private clsModbus ModbusCmd = new clsModbus(frmMain.Current_Modbus_Address);
        private frmMain MFrm;
        private const int IOCount = 4;          //DI1-DI4 are inputs 0-3, DO1-DO4 are coils 0-3
        private CheckBox[] chkDI;
        private CheckBox[] chkDO;

        private bool IsRun;
        private bool IsOK;
        private byte DIState;
        private byte DOState;

        public IO_Control(frmMain Mf)
        {
            InitializeComponent();
            this.MFrm = Mf;
            // Array position i stands for bit i of the read bytes, and chkDO_Click sends it as the
            // coil number.
            chkDI = new CheckBox[] { chkDI1, chkDI2, chkDI3, chkDI4 };
            chkDO = new CheckBox[] { chkDO1, chkDO2, chkDO3, chkDO4 };
        }

        private void IO_Control_Load(object sender, EventArgs e)
        {
            byte bMAddr = 0;
            if (!ModbusCmd.Mdev_FindMAddr(out bMAddr))
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("strNotConnectToDevice"));
                this.Close();
                return;
            }
            IsRun = true;
            IOBackWork.RunWorkerAsync();
        }

        private void IO_Control_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.IsRun = false;
        }

        //Click comes from the user only, so the states set by polling write no coil.
        private void chkDO_Click(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            // IndexOf turns DO1 to DO4 into 0 to 3. Because AutoCheck is on, Checked already holds
            // the new state when Click is raised.
            MFrm.Mdev_WritetoDO((ushort)Array.IndexOf(chkDO, chk), chk.Checked ? "ON" : "OFF");
        }

        private byte ReadBits(byte bFcode)
        {
            clsMData data = new clsMData();
            data.maddr = frmMain.Current_Modbus_Address;
            data.fcode = bFcode;
            data.staddr = 0;
            data.adrrlen = IOCount;
            ModbusCmd.SendCmd(ref data);
            // The &= means a failure in either read clears IsOK for the whole pass. DoWork sets it
            // back to true at the start of each pass.
            IsOK &= (data.errcode == 0);
            // Read replies pack points with the lowest first in bit 0. With four points, the first
            // data byte holds all of them.
            return data.bdata[0];
        }

        private void IOBackWork_DoWork(object sender, DoWorkEventArgs e)
        {
            while (IsRun)
            {
                IsOK = true;
                DIState = ReadBits(clsModbus.FC_READINPUTS);
                DOState = ReadBits(clsModbus.FC_READCOILS);
                IOBackWork.ReportProgress(0);
                Thread.Sleep(1000);
            }
        }

        private void IOBackWork_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // On a failed pass the boxes keep the last good state.
            if (IsOK == false) { return; }
            for (int i = 0; i < IOCount; i++)
            {
                // For example, DIState 0x05 checks DI1 and DI3 and clears DI2 and DI4.
                chkDI[i].Checked = ((DIState >> i) & 1) != 0;
                chkDO[i].Checked = ((DOState >> i) & 1) != 0;
            }
        }
    }
}
