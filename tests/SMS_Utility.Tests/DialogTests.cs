using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace SMS_Utility.Tests
{
    public class DialogTests : UiTest
    {
        public DialogTests()
        {
            Start();
            Click("tspConnect");
        }

        [Fact]
        public void SignalQuality_ShowsTheDeviceCSQ()
        {
            // -1 is outside a progress bar's range, so the assertion fails if the callback never
            // ran.
            int bar = -1;
            Click("signalQualityToolStripMenuItem", delegate(Form f)
            {
                bar = Get<ProgressBar>(f, "pbCSQ").Value;
                return Get<Label>(f, "lblCSQValue").Text == StandInCSQ.ToString();
            });
            Assert.Equal(StandInCSQ, bar);
        }

        [Fact]
        public void FirmwareVersion_ShowsUtilityDeviceAndFirmware()
        {
            string[] shown = null;
            Click("firmwareVersionToolStripMenuItem", delegate(Form f)
            {
                shown = new[] { Get<Label>(f, "lblUtilityValue").Text, Get<Label>(f, "lblDeviceValue").Text, Get<Label>(f, "lblFirmwareValue").Text };
                return true;
            });
            Assert.Equal(new[] { frmMain.UtilityVersion, "RMV-514", StandInFirmware }, shown);
        }

        List<string> EnterCodes(string[,] codes)
        {
            int next = 0;
            return Click("tsm_PINPUK", delegate(Form f)
            {
                // Each call fills in one pair of codes and clicks OK. Once every pair has been
                // used, the callback returns true.
                if (next == codes.GetLength(0)) { return true; }
                Get<TextBox>(f, "txtPIN").Text = codes[next, 0];
                Get<TextBox>(f, "txtPUK").Text = codes[next, 1];
                next++;
                f.BeginInvoke(new Action(Get<Button>(f, "btnOK").PerformClick));      //after this tick, so its message box gets answered
                return false;
            });
        }

        string SimCodes()
        {
            // Reads both code slots as 16 bytes, 8 registers from REG_PIN, zero padding included.
            return Encoding.ASCII.GetString(Send(1, clsModbus.FC_READREGS, clsModbus.REG_PIN, 8).bdata, 0, 16);
        }

        [Fact]
        public void PinPuk_WritesTheCodesToTheDevice()
        {
            Assert.Equal(new[] { "The PIN/PUK code was written to the device." }, EnterCodes(new[,] { { "1234", "87654321" } }));
            Assert.Equal("1234\0\0\0\087654321", SimCodes());
        }

        [Fact]
        public void PinPuk_RefusesBadCodesAndSendsNothing()
        {
            // Zeroes both slots first, so that after four refused entries, 16 zero bytes show that
            // nothing was written.
            Send(1, clsModbus.FC_WRITEREGS, clsModbus.REG_PIN, 8, new byte[16]);
            const string pin = "The PIN code must be 4 to 8 digits.", puk = "The PUK code must be 8 digits.";
            // Each pair breaks one rule: a letter in the PIN, a 3-digit PIN, a 7-digit PUK, and a
            // PUK with a letter.
            Assert.Equal(new[] { pin, pin, puk, puk }, EnterCodes(new[,] { { "12a4", "" }, { "123", "" }, { "1234", "1234567" }, { "1234", "1234567a" } }));
            Assert.Equal(new string('\0', 16), SimCodes());
        }

        [Fact]
        public void IOMonitor_ShowsInputsAndOutputs_AndWritesOutputs()
        {
            MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            // Steps: tick DO2 and wait for the device to hold it, set DO4 on the device and wait
            // for its box, untick DO2 and wait for DO4 alone, then clear DO4 so the device ends
            // with every coil off.
            int step = 0;
            Click("tspIOMONITOR", delegate(Form f)
            {
                CheckBox do2 = Get<CheckBox>(f, "chkDO2");
                // The coils come back as a bit mask with DO1 in bit 0, so 2 means only DO2 is on
                // and 8 means only DO4.
                byte coils = Send(1, clsModbus.FC_READCOILS, 0, 4).bdata[0];
                bool inputsShown = true;
                for (int i = 0; i < 4; i++) { inputsShown &= Get<CheckBox>(f, "chkDI" + (i + 1)).Checked == (StandInDI[i] == '1'); }
                if (step == 0 && inputsShown && !do2.Checked) { onClick.Invoke(do2, new object[] { EventArgs.Empty }); step++; }     //the user ticks DO2
                else if (step == 1 && coils == 2) { Send(1, clsModbus.FC_WRITECOIL, 3, 0xFF00); step++; }                        //DO4 set on the device
                else if (step == 2 && Get<CheckBox>(f, "chkDO4").Checked) { onClick.Invoke(do2, new object[] { EventArgs.Empty }); step++; }
                else if (step == 3 && coils == 8) { Send(1, clsModbus.FC_WRITECOIL, 3, 0); step++; }
                return step == 4;
            });
            Assert.Equal(4, step);
        }
    }

    public class UnknownSignalTests : UiTest
    {
        [Fact]
        public void SignalQuality_99_ShowsUnknown()
        {
            using (RawLine line = new RawLine())
            {
                line.Device.Close();
                Process device = Process.Start("mono", Environment.GetEnvironmentVariable("DEVICE_STUB") + " " + line.DevEnd + " --csq 99");
                try
                {
                    Start();
                    frmMain.COMPort.PortName = line.AppEnd;
                    frmMain.COMPort.Open();
                    WaitFor(() => Send(0, clsModbus.FC_READDEVICE, clsModbus.REG_MADDR, 1).errcode == 0);     //the second stand-in is up
                    Click("tspConnect");
                    string shown = "";
                    int bar = -1;
                    Click("signalQualityToolStripMenuItem", delegate(Form f)
                    {
                        shown = Get<Label>(f, "lblCSQValue").Text;
                        bar = Get<ProgressBar>(f, "pbCSQ").Value;
                        return shown != "";
                    });
                    // With CSQ 99 the dialog shows Unknown and leaves the bar at 0. The callback
                    // keeps waiting until the label has text.
                    Assert.Equal(new object[] { "Unknown", 0 }, new object[] { shown, bar });
                }
                finally { device.Kill(); }
            }
        }
    }
}
