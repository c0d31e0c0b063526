/*
 * Polls a device over Modbus once a second and shows which network stage it reports, lighting the
 * stage labels in blue and blinking the picture of the stage in progress. On load it first looks
 * for a device address; if none is found it shows a localized message and closes. Otherwise it
 * starts a BackgroundWorker whose loop reads the state, reports progress and sleeps while IsRun
 * holds. The ProgressChanged handler runs on the UI thread and reads IsOK and NetworkState, which
 * the worker writes without locking. Closing the form clears IsRun, which ends the loop.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Text;

namespace SMS_Utility
{
    public partial class frmNetworkState : Form
    {
        /// <summary>
        /// Built when the form is constructed, so it uses whatever address frmMain holds at that
        /// moment.
        /// </summary>
        private clsModbus ModbusCmd = new clsModbus(frmMain.Current_Modbus_Address);
        private frmMain MFrm;
        /// <summary>
        /// Stage codes matched against NetworkState in the ProgressChanged switch; NoWork and
        /// Initial both get the initial display.
        /// </summary>
        private const int NetState_NoWork = 0;
        private const int NetState_Initial = 1;
        private const int NetState_Config = 2;
        private const int NetState_Connecting = 3;
        private const int NetState_Connected = 4;
        private System.Resources.ResourceManager rm;

        private bool IsRun;
        private bool IsOK;
        /// <summary>
        /// Flipped on every progress tick; the Net*Show methods hide the current stage's picture
        /// when it is true, so that picture is shown one second and hidden the next.
        /// </summary>
        private bool PictureShow;
        private byte NetworkState;

        public frmNetworkState(frmMain Mf)
        {
            // Set before InitializeComponent so that resources loaded there use the main form's
            // language; CultureInfo throws if strLanguage is not a valid culture name.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Mf.strLanguage);
            InitializeComponent();
            this.MFrm = Mf;
        }

        private void frmNetworkState_Load(object sender, EventArgs e)
        {
            rm = new System.Resources.ResourceManager("SMS_Utility.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
            this.Text = "Connection state";
            ModbusCmd.ShowDebugMsg("CLOSE");
            bool findMAddrCheck = false;
            byte bMAddr = 0;
            // Lets pending messages be handled before the search call, which blocks the UI thread.
            Application.DoEvents();
            findMAddrCheck = ModbusCmd.Mdev_FindMAddr(out bMAddr);
            if (findMAddrCheck == false)
            {
                string strNotConnect = rm.GetString("strNotConnectToDevice");
                MessageBox.Show(strNotConnect);
                this.Close();
                return;
            }
            // Must be set before starting the worker, or its while loop exits at once.
            IsRun = true;
            SystemBackWork.RunWorkerAsync();

        }

        private void SettingTextBlock()
        {
            this.NETINITIAL.ForeColor = System.Drawing.Color.Black;
            this.NETCONFIG.ForeColor = System.Drawing.Color.Black;
            this.NETCONNECTING.ForeColor = System.Drawing.Color.Black;
            this.NETCONNECTED.ForeColor = System.Drawing.Color.Black;
        }
        
        /// <summary>
        /// Restores all pictures first so a picture hidden at an earlier stage does not stay
        /// hidden; e.g. with PictureShow true PICTUREINIT is hidden, and on the next tick it is
        /// shown again.
        /// </summary>
        private void NetInitShow()
        {
            this.PictureAllShow();
            SettingInitTextColor();
            if (PictureShow == true)
            {
                this.PICTUREINIT.Hide();
            }
            else
            {
                this.PICTUREINIT.Show();
            }
        }

        private void SettingInitTextColor()
        {
            this.NETINITIAL.ForeColor = System.Drawing.Color.Blue;
            this.NETCONFIG.ForeColor = System.Drawing.Color.Black;
            this.NETCONNECTING.ForeColor = System.Drawing.Color.Black;
            this.NETCONNECTED.ForeColor = System.Drawing.Color.Black;
        }

        private void NetConfigShow()
        {
            this.PictureAllShow();
            SettingConfigTextColor();
            if (PictureShow == true)
            {
                this.PICTURECONFIG.Hide();
            }
            else
            {
                this.PICTURECONFIG.Show();
            }
        }

        private void SettingConfigTextColor()
        {
            this.NETINITIAL.ForeColor = System.Drawing.Color.Blue;
            this.NETCONFIG.ForeColor = System.Drawing.Color.Blue;
            this.NETCONNECTING.ForeColor = System.Drawing.Color.Black;
            this.NETCONNECTED.ForeColor = System.Drawing.Color.Black;
        }

        private void NetConnectingShow()
        {
            this.PictureAllShow();
            SettingConnectingTextColor();
            if (PictureShow == true)
            {
                this.PICTURECONNECTING.Hide();
            }
            else
            {
                this.PICTURECONNECTING.Show();
            }
        }

        private void SettingConnectingTextColor()
        {
            this.NETINITIAL.ForeColor = System.Drawing.Color.Blue;
            this.NETCONFIG.ForeColor = System.Drawing.Color.Blue;
            this.NETCONNECTING.ForeColor = System.Drawing.Color.Blue;
            this.NETCONNECTED.ForeColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Final stage: all four labels blue and no picture blinks.
        /// </summary>
        private void NetStateConnected()
        {
            SettingConnectedTextColor();
            this.PictureAllShow();

        }

        private void PictureAllShow()
        {
            this.PICTUREINIT.Show();
            this.PICTURECONFIG.Show();
            this.PICTURECONNECTING.Show();
        }

        private void SettingConnectedTextColor()
        {
            this.NETINITIAL.ForeColor = System.Drawing.Color.Blue;
            this.NETCONFIG.ForeColor = System.Drawing.Color.Blue;
            this.NETCONNECTING.ForeColor = System.Drawing.Color.Blue;
            this.NETCONNECTED.ForeColor = System.Drawing.Color.Blue;
        }

        /// <summary>
        /// Clearing IsRun stops the worker loop only after its current state read and one-second
        /// sleep finish.
        /// </summary>
        private void frmNetworkState_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.IsOK = false;
            this.IsRun = false;
        }

        private void SystemBackWork_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; every controls update goes through ReportProgress.
            while (IsRun)
            {
                // Writes the NetworkState field directly through the out argument.
                IsOK = ModbusCmd.GetNetworkState(out NetworkState);
                // The percentage is not used; the call only raises ProgressChanged on the UI
                // thread.
                SystemBackWork.ReportProgress(0);
                Thread.Sleep(1000);
            }
        }

        private void SystemBackWork_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Toggled before the IsOK check, so the blink phase advances even while disconnected.
            PictureShow = ! PictureShow;
            Application.DoEvents();
            // On a failed read, all stage labels go black and all pictures are shown, and
            // NetworkState is not consulted.
            if (IsOK == false)
            {
                this.CONNECTSTATUSDISPLAY.ForeColor = System.Drawing.Color.Red;
                this.CONNECTSTATUSDISPLAY.Text = "Disconnected";
                NETINITIAL.ForeColor = System.Drawing.Color.Black;
                NETCONFIG.ForeColor = System.Drawing.Color.Black;
                NETCONNECTING.ForeColor = System.Drawing.Color.Black;
                NETCONNECTED.ForeColor = System.Drawing.Color.Black;
                PICTUREINIT.Show();
                PICTURECONFIG.Show();
                PICTURECONNECTING.Show();
                ModbusCmd.ShowDebugMsg("CLOSE");
                return;
            }
            else
            {
                this.CONNECTSTATUSDISPLAY.ForeColor = System.Drawing.Color.Blue;
                this.CONNECTSTATUSDISPLAY.Text = "connected";
            }
            // A value outside 0 to 4 matches no case and leaves the stage display from the
            // previous tick.
            switch (this.NetworkState)
            {
                case NetState_NoWork:
                case NetState_Initial:
                    NetInitShow();
                    break;
                case NetState_Config:
                    NetConfigShow();
                    break;
                case NetState_Connecting:
                    NetConnectingShow();
                    break;
                case NetState_Connected:
                    NetStateConnected();
                    break;
            }
        }
    }
}
