/*
 * Dialog that shows the utility version, the device type string and the firmware text read from
 * the device. On load it first checks that a device answers, closing the dialog otherwise. It then
 * reads the firmware registers in one request and fills the three labels.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace SMS_Utility
{
    public partial class frmVersion : Form
    {
        private clsModbus ModbusCmd = new clsModbus(frmMain.Current_Modbus_Address);
        private const int FirmwareLen = 16;     //16 ASCII bytes, zero padded

        public frmVersion(frmMain Mf)
        {
            InitializeComponent();
        }

        private void frmVersion_Load(object sender, EventArgs e)
        {
            byte bMAddr = 0;
            if (!ModbusCmd.Mdev_FindMAddr(out bMAddr))
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("strNotConnectToDevice"));
                this.Close();
                return;
            }
            clsMData data = new clsMData();
            data.maddr = frmMain.Current_Modbus_Address;
            data.fcode = clsModbus.FC_READREGS;
            data.staddr = clsModbus.REG_FIRMWARE;
            data.adrrlen = FirmwareLen / 2;
            ModbusCmd.SendCmd(ref data);
            // The firmware text ends at its first zero byte, or takes all 16 bytes when there is
            // none. If the read failed, the label is left empty.
            int iLen = Array.IndexOf(data.bdata, (byte)0, 0, FirmwareLen);
            lblUtilityValue.Text = frmMain.UtilityVersion;
            lblDeviceValue.Text = clsPartsInfo.DeviceTypeStr;
            lblFirmwareValue.Text = (data.errcode != 0) ? "" : Encoding.ASCII.GetString(data.bdata, 0, (iLen < 0) ? FirmwareLen : iLen);
        }
    }
}
