/*
 * Dialog that checks a PIN and an optional PUK typed by the user, then writes them as ASCII into
 * the device's SIM-code registers in one Modbus write-multiple-registers request. On load it looks
 * for the device and closes at once if none answers. OK checks both boxes first and sends nothing
 * when either is malformed. Only a write that comes back with no error code sets the dialog result
 * to OK.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SMS_Utility
{
    public partial class frmPINCode : Form
    {
        private clsModbus ModbusCmd = new clsModbus(frmMain.Current_Modbus_Address);
        /// <summary>
        /// One code's width in bytes is the register gap between the PIN and PUK start addresses,
        /// at two bytes per register, so the PUK begins right after the PIN's slot; the tests read
        /// the PUK back from byte 8.
        /// </summary>
        private const int CodeLen = 2 * (clsModbus.REG_PUK - clsModbus.REG_PIN);     //bytes of one code on the device

        public frmPINCode(frmMain Mf)
        {
            InitializeComponent();
        }

        private void frmPINCode_Load(object sender, EventArgs e)
        {
            byte bMAddr = 0;
            if (!ModbusCmd.Mdev_FindMAddr(out bMAddr))
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("strNotConnectToDevice"));
                this.Close();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string strPIN = txtPIN.Text;
            string strPUK = txtPUK.Text;
            // PIN: 4 to 8 digits. PUK: 8 digits, or empty to leave the device's PUK as it is.
            if (!Regex.IsMatch(strPIN, "^[0-9]{4,8}$"))
            {
                MessageBox.Show("The PIN code must be 4 to 8 digits.");
                return;
            }
            if (strPUK != "" && !Regex.IsMatch(strPUK, "^[0-9]{8}$"))
            {
                MessageBox.Show("The PUK code must be 8 digits.");
                return;
            }
            clsMData data = new clsMData();
            data.maddr = frmMain.Current_Modbus_Address;
            data.fcode = clsModbus.FC_WRITEREGS;
            data.staddr = clsModbus.REG_PIN;
            // With no PUK, only the PIN's slot is written and the device's PUK registers stay as
            // they were. With an 8-byte slot that is 8 bytes or 4 registers, and 16 bytes or 8
            // registers when a PUK is given.
            data.bcount = (ushort)((strPUK == "") ? CodeLen : 2 * CodeLen);
            data.adrrlen = (ushort)(data.bcount / 2);
            // A code shorter than its slot leaves the rest of the slot as bdata holds it. The
            // tests read PIN 1234 back as 31 32 33 34 followed by four zero bytes.
            Encoding.ASCII.GetBytes(strPIN, 0, strPIN.Length, data.bdata, 0);
            Encoding.ASCII.GetBytes(strPUK, 0, strPUK.Length, data.bdata, CodeLen);
            ModbusCmd.SendCmd(ref data);
            if (data.errcode != 0)
            {
                MessageBox.Show("Failed to write the PIN/PUK code.");
                return;
            }
            MessageBox.Show("The PIN/PUK code was written to the device.");
            this.DialogResult = DialogResult.OK;
        }
    }
}
