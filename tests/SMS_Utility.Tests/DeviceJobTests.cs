using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace SMS_Utility.Tests
{
    public class DeviceJobTests : UiTest
    {
        static readonly string[] ConnectMessages = { "Connected to the device.", "Read all parameters from the device?", "Read all parameters successfully." };

        byte NetworkState(byte maddr)
        {
            return Send(maddr, clsModbus.FC_READREGS, clsModbus.REG_NETSTATE, 1).bdata[1];
        }

        [Fact]
        public void Connect_ThenDisconnect_ThenConnectAgain()
        {
            Start();
            Assert.Equal(ConnectMessages, Click("tspConnect"));
            Assert.Equal("RMV-514 Utility", Main.Text);
            Assert.Equal("COM Port Connected", Get<ToolStripStatusLabel>(Main, "tsplblPortStatus").Text);
            Assert.Equal("1", Get<ToolStripStatusLabel>(Main, "tsplblMdevAddr").Text);
            foreach (string item in new[] { "tspIOMONITOR", "tspDownload", "tspUpload", "tsp_btnSystem" })
            {
                Assert.True(Get<ToolStripItem>(Main, item).Enabled && Get<ToolStripItem>(Main, item).Visible, item);
            }

            // A second click on the same item disconnects and shows no message box, which is why
            // the result must be empty.
            Assert.Empty(Click("tspConnect"));
            Assert.Equal("COM Port Closed", Get<ToolStripStatusLabel>(Main, "tsplblPortStatus").Text);
            Assert.Equal("Connect", Get<ToolStripItem>(Main, "tspConnect").Text);
            Assert.False(Get<ToolStripItem>(Main, "tspIOMONITOR").Visible);
            Assert.False(Get<ToolStripItem>(Main, "tspUpload").Enabled);

            Assert.Equal(ConnectMessages, Click("tspConnect"));
            Assert.True(Get<ToolStripItem>(Main, "tspUpload").Enabled);
        }

        [Fact]
        public void Read_ShowsWhatTheDeviceHolds()
        {
            Start();
            Click("tspConnect");
            // Seeds an 8-byte APN user (4 registers from 33) directly on the device, so Read can
            // only show it by reading the device. The finally block zeroes those registers again.
            Send(1, clsModbus.FC_WRITEREGS, 33, 4, Encoding.ASCII.GetBytes("rd-user\0"));     //APN User
            try
            {
                Assert.Equal(new[] { "Read all parameters from the device?", "Read all parameters successfully." }, Click("tspUpload"));
                Select("System");
                Assert.Equal(StandInFirmware, GridValue(0));
                Assert.Equal("rd-user", GridValue(5));
            }
            finally { Send(1, clsModbus.FC_WRITEREGS, 33, 4, new byte[8]); }
        }

        [Fact]
        public void Write_ReachesTheDeviceAndFollowsTheNewAddress()
        {
            Start();
            Click("tspConnect");
            Select("System");
            Edit(1, "5");
            Edit(4, "wr.apn");
            Select("Project");      //the grid is emptied; Write must not reuse the edited cell's indexes
            try
            {
                Assert.Equal(new[] { "Write all parameters to the device?", "Save all parameters successfully!! The RMV-514 will automatically reboot." }, Click("tspDownload"));
                Assert.Equal(1, NetworkState(5));       //reset sent, and the device answers at 5
                Assert.Equal("5", Get<ToolStripStatusLabel>(Main, "tsplblMdevAddr").Text);
                clsMData apn = Send(5, clsModbus.FC_READREGS, 17, 4);
                Assert.Equal("wr.apn\0\0", Encoding.ASCII.GetString(apn.bdata, 0, 8));   //saved to flash before the reset

                // Edits the grid and then reads back, so the grid must show the device's values
                // rather than the edit: the saved APN and the new address 5.
                Select("System");
                Edit(4, "changed");
                Click("tspUpload");
                Select("System");
                Assert.Equal("wr.apn", GridValue(4));
                Assert.Equal("5", GridValue(1));
            }
            finally
            {
                clsModbus device = new clsModbus(5);       //factory settings, address 1 after the reset
                device.Mdev_RecoverDefault();
                device.Mdev_SavePartstoFlash();
                device.Mdev_ResetDevice();
            }
        }

        [Fact]
        public void Reboot_RestartsTheDevice()
        {
            Start();
            Click("tspConnect");
            // Waits until the state has left 1, so reading 1 after the reboot proves the device
            // restarted rather than never advanced.
            WaitFor(() => NetworkState(1) > 1);
            Assert.Equal(new[] { "Reboot RMV-514 successfully!!" }, Click("tsmResetGT530"));
            Assert.Equal(1, NetworkState(1));
        }

        [Fact]
        public void Recover_RestoresFactorySettingsAndReadsThemBack()
        {
            Start();
            // Opens the port without connecting, so the device can be set up first. Port 8080 is
            // sent as 0x1F 0x90 high byte first, the address becomes 7 at once, and the coil write
            // saves both to flash.
            frmMain.COMPort.Open();
            Send(1, clsModbus.FC_WRITEREGS, 16, 1, 0x1F, 0x90);                    //Server Port 8080
            Send(1, clsModbus.FC_WRITEREGS, clsModbus.REG_MADDR, 1, 0, 7);         //the device now answers at 7
            Send(7, clsModbus.FC_WRITECOIL, clsModbus.COIL_UPDATE, 0xFF00);
            Click("tspConnect");
            Select("System");
            Assert.Equal("8080", GridValue(3));

            // GetRange keeps only the first two messages, so any message boxes after them are not
            // checked.
            Assert.Equal(new[] { "Recover the device's default parameters?", "Default parameters recovered." }, Click("tsmDefaultParts").GetRange(0, 2));
            Assert.Equal("1", Get<ToolStripStatusLabel>(Main, "tsplblMdevAddr").Text);
            Select("System");
            Assert.Equal(new[] { "502", "1" }, new[] { GridValue(3), GridValue(1) });
            // 502 is 0x01F6, so the low byte read back is 0xF6. This shows the device itself holds
            // the default, not just the grid.
            Assert.Equal(502 & 0xFF, Send(1, clsModbus.FC_READREGS, 16, 1).bdata[1]);
        }

        [Fact]
        public void NetworkState_AdvancesToConnected_ThenShowsDisconnected()
        {
            Start();
            Click("tspConnect");
            // Resets the device so its state starts again from 1 and the dialog can be seen
            // passing from initial to connected.
            Send(1, clsModbus.FC_WRITECOIL, clsModbus.COIL_RESET, 0xFF00);
            List<string> seen = new List<string>();
            BackgroundWorker worker = null;
            try
            {
                // The callback runs while the dialog is open and ends it by returning true. seen
                // grows only in the order initial, connected, disconnected, so each stage counts
                // only after the one before. Moving the device to address 9 makes the dialog lose
                // it, and the finally block moves it back to 1.
                Click("networkStateToolStripMenuItem", delegate(Form f)
                {
                    worker = Get<BackgroundWorker>(f, "SystemBackWork");
                    Label status = Get<Label>(f, "CONNECTSTATUSDISPLAY");
                    bool connected = Get<Label>(f, "NETCONNECTED").ForeColor == Color.Blue;
                    if (status.Text == "connected" && Get<Label>(f, "NETINITIAL").ForeColor == Color.Blue && !connected && seen.Count == 0) { seen.Add("initial"); }
                    if (status.Text == "connected" && connected && seen.Count == 1)
                    {
                        seen.Add("connected");
                        Send(1, clsModbus.FC_WRITEREGS, clsModbus.REG_MADDR, 1, 0, 9);      //the device stops answering at 1
                    }
                    if (status.Text == "Disconnected" && status.ForeColor == Color.Red && seen.Count == 2) { seen.Add("disconnected"); }
                    return seen.Count == 3;
                });
            }
            finally { Send(9, clsModbus.FC_WRITEREGS, clsModbus.REG_MADDR, 1, 0, 1); }
            Assert.Equal(new[] { "initial", "connected", "disconnected" }, seen);
            // Waits until the dialog's background worker has finished before the test ends.
            WaitFor(() => !worker.IsBusy);
        }
    }
}
