/*
 * Shows the device's signal quality in a label and a progress bar. On load it probes the device
 * and closes with a message if there is no answer. Otherwise a BackgroundWorker reads REG_CSQ once
 * a second and passes the result to the UI thread through ReportProgress. IsOK and CSQValue carry
 * each result across threads, and clearing IsRun on closing ends the loop after the current pass.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

namespace SMS_Utility
{
    public partial class frmCSQStrength : Form
    {
        private clsModbus ModbusCmd = new clsModbus(frmMain.Current_Modbus_Address);
        /// <summary>
        /// This matches pbCSQ.Maximum, which is set in the designer.
        /// </summary>
        private const int CSQ_Max = 31;
        /// <summary>
        /// The device reports this value when the quality is not known. It is shown as text with an
        /// empty bar.
        /// </summary>
        private const int CSQ_Unknown = 99;

        private bool IsRun;
        private bool IsOK;
        private int CSQValue;

        public frmCSQStrength(frmMain Mf)
        {
            InitializeComponent();
        }

        private void frmCSQStrength_Load(object sender, EventArgs e)
        {
            byte bMAddr = 0;
            // The device is probed once before polling starts, as frmNetworkState does.
            if (!ModbusCmd.Mdev_FindMAddr(out bMAddr))
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("strNotConnectToDevice"));
                this.Close();
                return;
            }
            IsRun = true;
            CSQBackWork.RunWorkerAsync();
        }

        private void frmCSQStrength_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.IsRun = false;
        }

        private void CSQBackWork_DoWork(object sender, DoWorkEventArgs e)
        {
            while (IsRun)
            {
                clsMData data = new clsMData();
                data.maddr = frmMain.Current_Modbus_Address;
                data.fcode = clsModbus.FC_READREGS;
                data.staddr = clsModbus.REG_CSQ;
                data.adrrlen = 1;
                ModbusCmd.SendCmd(ref data);
                // Unlike the IO monitor, each pass sets IsOK directly from its single read.
                IsOK = (data.errcode == 0);
                // The low byte of the register is the value. After a failed read bdata is still
                // all zero, but IsOK false hides it.
                CSQValue = data.bdata[1];
                CSQBackWork.ReportProgress(0);
                Thread.Sleep(1000);
            }
        }

        private void CSQBackWork_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (IsOK == false)
            {
                this.lblCSQValue.Text = "Disconnected";
                this.pbCSQ.Value = 0;
            }
            else if (CSQValue == CSQ_Unknown)
            {
                this.lblCSQValue.Text = "Unknown";
                this.pbCSQ.Value = 0;
            }
            else
            {
                this.lblCSQValue.Text = CSQValue.ToString();
                // ProgressBar.Value throws outside its range, so the value is capped. For example,
                // 45 shows "45" with a full bar.
                this.pbCSQ.Value = Math.Min(CSQValue, CSQ_Max);
            }
        }
    }
}
