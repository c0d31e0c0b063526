/*
 * Runs the main window of a serial Modbus utility that reads, edits and writes a device's
 * parameters and keeps them in project files. tvwSysPars_AfterSelect fills the grid from ParsInfo,
 * and StartCellEdit and EndCellEdit swap editor cells in and check each value before storing it
 * back. Download converts ParsInfo into clsPartsInfo's byte arrays and writes them in register
 * blocks; upload reads blocks into the same arrays and converts back, and project files hold the
 * arrays back to back. tspConnect_Click must succeed first: it opens the static COMPort, learns
 * the device type and sets Current_Modbus_Address, both of which the dialogs opened here share.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Collections.Generic;

namespace SMS_Utility
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
        public static string UtilityVersion = "RMV-514 Utility Ver 1.1";
        /// <summary>
        /// Modbus address of the connected device, one value shared by every instance and by the
        /// dialogs. Mdev_GetMAddr overwrites it on connect, upload and download, disconnect sets it
        /// to 0, and Mdev_WritetoSystem may replace it with the project's address.
        /// </summary>
        public static byte Current_Modbus_Address = 0x00;
        /// <summary>
        /// Device type code filled by Mdev_GetDeviceName; GetDeviceName maps 531, 514 and 541 to
        /// names and any other code to "Unknow".
        /// </summary>
        public static int DeviceType = 0;
        public static SerialPort COMPort = new SerialPort();      //我們唯一一個對SerialPort的實作物件
        public string strLanguage;
        public string strLanguageCode;
        /// <summary>
        /// Holds the parameter tables that the grid shows and edits, and converts them to and from
        /// the byte arrays of clsPartsInfo.
        /// </summary>
        clsPartsInfo ParsInfo = new clsPartsInfo();
        /// <summary>
        /// Built with the value Current_Modbus_Address has when this form is created; RebootDevice,
        /// RecoverDevice and the download call Update_MAddr to hand it the current address before a
        /// reset.
        /// </summary>
        clsModbus MdevCmd = new clsModbus(Current_Modbus_Address);
        /// <summary>
        /// Project file kept open after New, Open, Save or Save As so that prjSave can rewrite it
        /// from offset 0. The New, Open and Save As handlers close it before choosing another file,
        /// and both exit handlers close it.
        /// </summary>
        FileStream CurrentPrjFStream;
        string CurrentPrjName = "";
        System.Resources.ResourceManager rm;
        /// <summary>
        /// Tree node that tvwSysPars_MouseLeave painted blue; tvwSysPars_AfterSelect and the upload
        /// paint it back to black on white.
        /// </summary>
        TreeNode preSelectNode;
        /// <summary>
        /// Table name and table index of the node shown in the grid, set by tvwSysPars_AfterSelect
        /// and used for every ParsInfo lookup in the cell edit methods. For the COM2 node the type
        /// is the RS232 table and the index is 1.
        /// </summary>
        string SelectedNode_Type = "";
        int SelectedNode_Index = 0;
        /// <summary>
        /// Number of check box cells placed in the grid by the last tvwSysPars_AfterSelect.
        /// </summary>
        int dgchkCount = 0;
        DataGridViewCheckBoxCell dgchkParts = new DataGridViewCheckBoxCell();   //放置checkbox視窗元件
        /// <summary>
        /// -1 means no cell of the grid shown now has been entered.
        /// </summary>
        int dgvTableColumnIndex = -1, dgvTableRowIndex = -1;
        /// <summary>
        /// Combo box cell that StartCellEdit puts in the value column; EndCellEdit later reads its
        /// Value, so one edit must see the same instance from start to end.
        /// </summary>
        DataGridViewComboBoxCell dgcobParts = new DataGridViewComboBoxCell();   //放置combobox視窗元件
        /// <summary>
        /// Choices for the combo box being built, replaced with a new list on each StartCellEdit.
        /// </summary>
        List<string> strItem = new List<string>();                 //設定項目

        public frmMain()
		{
            // Both language fields start from the saved default language setting.
            strLanguage = strLanguageCode = Properties.Settings.Default.DefaultLang;
            this.Text = "RMV-514 Ver 1.01";
            InitializeComponent();
            // Built after InitializeComponent; every message box text, status text and button
            // label the handlers look up by key comes through it.
            rm = new System.Resources.ResourceManager("SMS_Utility.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly()); 
		}

        private void frmMain_Load(object sender, EventArgs e)
        {
            // SysDefaultInfo gets one entry per row of strSystem and is filled at the end of this
            // method with column 1 of each row.
            clsPartsInfo.SysDefaultInfo = new string[clsPartsInfo.strSystem.GetLength(0)];
            // Ports come sorted by number from GetPortNames. Selecting the first fires
            // tsp_cobCOM_SelectedIndexChanged, which sets COMPort.PortName; with no ports nothing
            // is selected and tspConnect_Click returns at once.
            tsp_cobCOM.Items.AddRange(GetPortNames().ToArray());
            if (tsp_cobCOM.Items.Count > 0)
            {
                tsp_cobCOM.SelectedIndex = 0;
            }
            // Fixed link settings of 115200 baud, no parity, 8 data bits and one stop bit; a read
            // waits at most 4000 ms.
            COMPort.BaudRate = 115200;
            COMPort.Parity = Parity.None;
            COMPort.StopBits = StopBits.One;
            COMPort.DataBits = 8;
            COMPort.ReadTimeout = 4000;
            for (int i = 0; i < clsPartsInfo.strSystem.GetLength(0); i++)
            {
                clsPartsInfo.SysDefaultInfo[i] = clsPartsInfo.strSystem[i, 1];
            }
        }

        //連接GT-541
        private void tspConnect_Click(object sender, EventArgs e)
        {
            // The button works as a toggle keyed on its text: the literal "Connect" runs the
            // connect sequence and the strlblDisconnect resource text disconnects. A failed
            // address read, an exception during connect, or a text that matches neither branch
            // falls through to the reset steps at the end, which close the port and disable the
            // device functions.
            bool bResult = false;
            // With no port listed there is nothing to open.
            if (tsp_cobCOM.Items.Count == 0)
            {
                return;
            }

            tsplblCmdStatus.ForeColor=System.Drawing.Color.Blue;           //狀態列顯示文字顏色

            if (tspConnect.Text == "Connect")       //連線中
            {
                try
                {
                    // A port that is already open is closed and opened again, because
                    // SerialPort.Open throws on a port that is open.
                    if (COMPort.IsOpen) { COMPort.Close(); tsplblPortStatus.Text = "COM Port Closed"; }           //若目前為開啟狀態 先關閉
                    COMPort.Open();     //連接
                    tsplblPortStatus.Text = "COM Port Connected"; MdevCmd.ShowDebugMsg("CLOSE");     //將狀態顯示於連線狀態指示區

                    // Connect order is device type first, then address. A failed type read shows a
                    // message and returns, skipping the reset steps at the end of the method.
                    bResult = MdevCmd.Mdev_GetDeviceName(out DeviceType);
                    if (bResult) GetDeviceName();
                    else { MessageBox.Show("Get device name error"); return; }
                    SetUtilityName();

                    // The address read's result becomes Current_Modbus_Address even when the read
                    // fails, since Mdev_GetMAddr assigns it before checking the error code.
                    bResult = Mdev_GetMAddr(out Current_Modbus_Address);

                    if (bResult)
                    {
                        // The new button text sends the next click to the disconnect branch. The
                        // upload called at the end first asks the user whether to read the
                        // device's current settings.
                        tspConnect.Text = rm.GetString("strlblDisconnect");                        //變更按鈕狀態
                        this.Cursor = Cursors.Default;                                                  //恢復成一般游標模式
                        string strMsg = rm.GetString("strConnectToDev");
                        MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        tsplblCmdStatus.Text = strMsg;
                        tsplblMdevAddr.Text = Current_Modbus_Address.ToString();
                        EnableConnectedFun();                                                           //開啟所有功能按鈕
                        tspUpload_Click(null, null);                                                    //讀取目前設定
                        return;
                    }
                    else
                    {
                        string strMsg = rm.GetString("strNotConnectToDevice");
                        MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (System.Exception ex)    //驅動錯誤
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else if (tspConnect.Text == rm.GetString("strlblDisconnect"))       //已連線狀態
            {

                // Disconnect closes the port, restores the strlblConnect text, shows address 0 and
                // disables the device functions before returning.
                this.Cursor = Cursors.Default;                                                  //恢復成一般游標模式
                COMPort.Close();		                                                        //關閉連線
                tsplblPortStatus.Text = "COM Port Closed";                                      //將狀態顯示於連線狀態指示區

                tspConnect.Text = rm.GetString("strlblConnect");                                  //變更按鈕狀態
                string strMsg = rm.GetString("strlblDisconnect");                               //設定顯示文字
                tsplblCmdStatus.Text = strMsg;
                Current_Modbus_Address = 0;
                tsplblMdevAddr.Text = Current_Modbus_Address.ToString();  //顯示Address
                DisableConnectedFun();                                                          //關閉所有功能按鈕
                return;
            }
            // Reached after a failed address read, an exception in the connect branch, or a button
            // text that matches neither branch.
            tspIOMONITOR.Visible = false;
            this.Cursor = Cursors.Default;                                                  //恢復成一般游標模式
            tsplblPortStatus.Text = "COM Port Closed";                                      //將狀態顯示於連線狀態指示區
            Current_Modbus_Address = 0;
            tsplblMdevAddr.Text = Current_Modbus_Address.ToString();  //顯示Address
            DisableConnectedFun();                                                          //關閉所有功能按鈕
            COMPort.Close();
        }

        private void GetDeviceName()
        {
            // The IO monitor button is hidden first and shown again only when the code is 514;
            // DeviceTypeStr then feeds the titles and messages in SetUtilityName, the download and
            // the reboot.
            tspIOMONITOR.Visible = false;
            switch (DeviceType)
            {
                case 531:
                    clsPartsInfo.DeviceTypeStr = "RMV-531";
                    break;
                case 514:
                    clsPartsInfo.DeviceTypeStr = "RMV-514";
                    tspIOMONITOR.Visible = true;
                    break;
                case 541:
                    clsPartsInfo.DeviceTypeStr = "GT-541";
                    break;
                default:
                    clsPartsInfo.DeviceTypeStr = "Unknow";
                    break;
            }
        }

        //COM號碼改變時重設置COMPort的port name
        private void tsp_cobCOM_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The port is closed before the name changes, because SerialPort refuses a
                // PortName change while open. Any exception here, such as the one an empty name
                // raises, is swallowed and the label keeps its old text.
                if (COMPort.IsOpen)
                {
                    COMPort.Close();
                }
                COMPort.PortName = tsp_cobCOM.Text;
                lblCOMNum.Text = COMPort.PortName;
            }
            catch
            {
            }

        }

        //寫入參數值到GT-541
        private void tspDownload_Click(object sender, EventArgs e)
        {
            // Writes the edited parameters to the device: commit any open edit, confirm the link
            // by reading the address, ask the user, convert ParsInfo into byte arrays, write them,
            // then reset the device. The progress bar shows 20, 40, then 45 and 50 inside the
            // write, then 60, 85 and 100.
            string strMsg;
            bool bExcute = true;
            // Commits a value still being edited in the grid into ParsInfo before it is converted
            // and sent. The indexes are -1 until a cell of the grid shown now has been entered.
            if (dgvTableColumnIndex >= 0 && dgvTableRowIndex >= 0)
            {
                EndCellEdit(dgvTableColumnIndex, dgvTableRowIndex);
            }
            MdevCmd.ShowDebugMsg("CLOSE");
            System.Threading.Thread.Sleep(200);

            // Reading the address both checks that the device answers and refreshes
            // Current_Modbus_Address before anything is written.
            if (!COMPort.IsOpen || !Mdev_GetMAddr(out Current_Modbus_Address))     //確認是否已成功連線GP-541
            {
                strMsg = rm.GetString("strNotConnectToDevice");
                MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            System.Threading.Thread.Sleep(100);
            strMsg = rm.GetString("strIsDownLoadParts");
            string strTitle = rm.GetString("strDownLoadPartsTitle");
            DialogResult result = MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (result == DialogResult.Cancel) { return; }
            MdevCmd.ShowDebugMsg("CLOSE"); System.Threading.Thread.Sleep(200);
            System.Windows.Forms.Application.DoEvents();             //可讓作業系統取得控制權
            this.Cursor = Cursors.WaitCursor;
            strMsg = rm.GetString("strSetting"); tsplblCmdStatus.Text = strMsg;
            this.Refresh();
            tspMainProgress.Visible = true; tspMainProgress.Value = 20;

            // Must come before the write: Mdev_WritetoSystem sends clsPartsInfo.bSystem, which
            // this call fills from ParsInfo.
            ParsInfo.PartsInfo_To_MAddr();
            tspMainProgress.Value = 40;

            bExcute &= Mdev_WritetoSystem();
            tspMainProgress.Value = 60;

            System.Threading.Thread.Sleep(500);
            tspMainProgress.Value = 85;

            // The reset goes to Current_Modbus_Address, which the write may have switched to the
            // project's address. The reset's result does not enter bExcute, so the message depends
            // on the write alone.
            MdevCmd.Update_MAddr(Current_Modbus_Address);
            MdevCmd.Mdev_ResetDevice();
            tspMainProgress.Value = 100;

            if (bExcute)
            {
                strMsg = "Save all parameters successfully!! The " + clsPartsInfo.DeviceTypeStr + " will automatically reboot.";     //顯示下載成功
                tsplblCmdStatus.Text = strMsg;
                MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                strMsg = rm.GetString("strDownloadFail");
                tsplblCmdStatus.Text = strMsg;
                MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.Cursor = Cursors.Default;                                                  //恢復成一般游標模式
            tspMainProgress.Visible = false; tspMainProgress.Value = 0;
        }

        //讀取GT-541參數值
        private void tspUpload_Click(object sender, System.EventArgs e)
        {
            // Reads the device's parameters into clsPartsInfo.bSystem, rebuilds ParsInfo from them
            // and redraws the grid. tspConnect_Click and tsmDefaultParts_Click call it with null
            // arguments, which it never reads.
            string strMsg;
            bool bExcute = true;
            // Selects the first grid cell; on an empty grid the indexer throws and the catch
            // ignores it.
            try { dgvParsTable[0, 0].Selected = true; }
            catch { }
            MdevCmd.ShowDebugMsg("CLOSE");
            System.Threading.Thread.Sleep(200);

            if (!COMPort.IsOpen || !Mdev_GetMAddr(out Current_Modbus_Address))            //GT541是否已連線
            {
                strMsg = rm.GetString("strNotConnectToDevice");
                MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            System.Threading.Thread.Sleep(100);
            strMsg = rm.GetString("strIsUpLoadParts");
            string strTitle = rm.GetString("strUpLoadPartsTitle");
            DialogResult result = MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (result == DialogResult.Cancel) { return; }
            MdevCmd.ShowDebugMsg("CLOSE"); System.Threading.Thread.Sleep(200);
            System.Windows.Forms.Application.DoEvents();                     //可讓作業系統取得控制權
            this.Cursor = Cursors.WaitCursor;
            strMsg = rm.GetString("strReading"); tsplblCmdStatus.Text = strMsg;
            this.Refresh();
            tspMainProgress.Visible = true; tspMainProgress.Value = 20;

            bExcute &= Mdev_ReadFromSystem();    //讀取GT-541數值
            tspMainProgress.Value = 100;

            // The tree is collapsed and the last highlighted node repainted before the result is
            // shown; on success it is expanded again.
            tvwSysPars.Nodes[0].Collapse();
            if (this.preSelectNode != null) { preSelectNode.BackColor = Color.White; preSelectNode.ForeColor = Color.Black; }

            if (bExcute)
            {
                // ParsInfo is reset by DefaultData and then filled from the arrays. A failure
                // leaves ParsInfo as it was, though blocks read before the failure are already in
                // bSystem.
                ParsInfo.DefaultData();
                ParsInfo.MAddr_To_PartsInfo();
                // tvwSysPars_AfterSelect reads tvwSysPars.SelectedNode rather than its arguments,
                // so passing nulls redraws the grid for the node already selected.
                tvwSysPars_AfterSelect(null, null);
                strMsg = rm.GetString("strUploadSuccess");
                tsplblCmdStatus.Text = strMsg;
                MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tvwSysPars.ExpandAll();
            }
            else
            {
                strMsg = rm.GetString("strUploadFail");
                tsplblCmdStatus.Text = strMsg;
                MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.Cursor = Cursors.Default;                                                  //恢復成一般游標模式
            tspMainProgress.Visible = false; tspMainProgress.Value = 0;
        }

        //獲取GT-541定址
        private bool Mdev_GetMAddr(out byte bAddr)
        {
            // Reads one register, REG_MADDR, with the request sent to Modbus address 0x00, and
            // returns the second byte of the reply data as the device address.
            clsMData data = new clsMData();
            data.maddr = 0x00;
            data.fcode = clsModbus.FC_READDEVICE;
            data.staddr = clsModbus.REG_MADDR;
            data.adrrlen = 1;
            MdevCmd.SendCmd(ref data);
            // bAddr is set before the error check, so a failed request still overwrites the
            // caller's variable, which in every call here is Current_Modbus_Address.
            bAddr = data.bdata[1];
            if (data.errcode != 0) { return false; }
            return true;
        }

        //Set DO
        internal bool Mdev_WritetoDO(ushort bAddr, string strState)
        {
            // Writes one coil at bAddr on the current device address. Under the Modbus write-coil
            // rule 0xFF00 turns it on and 0x0000 off; any text other than "ON" gives off. Returns
            // false when SendCmd leaves a nonzero error code.
            clsMData data = new clsMData();
            data.maddr = GetMdevAddress();                   //Address
            data.fcode = clsModbus.FC_WRITECOIL;
            data.staddr = bAddr;
            data.adrrlen = 1;
            data.wdata = (strState == "ON") ? (ushort)0xFF00 : (ushort)0x0000;

            MdevCmd.SendCmd(ref data);
            if (data.errcode != 0) { return false; }                        //0x05指令錯誤
            return true;
        }

        //寫入參數至GT-541
        private bool Mdev_WritetoSystem()
        {
            // Writes 150 registers, the first 300 bytes of clsPartsInfo.bSystem, in blocks of at
            // most 100 registers with one second between blocks, then turns COIL_UPDATE on. Pass 1
            // starts at register 0 with 100 registers, 200 bytes from offset 0; pass 2 starts at
            // 100 with 50 registers, 100 bytes from offset 200; the count then drops to -50 and
            // the loop ends. A failed block returns false without the coil write.
            clsMData data = new clsMData();
            ushort Step = 100;
            int iAddrRWlen = 150;
            int RwCount = 0;
            bool bExcute = true;

            data.maddr = GetMdevAddress(); //Address
            data.fcode = clsModbus.FC_WRITEREGS; //Function code

            while (iAddrRWlen > 0)
            {
                data.staddr = (ushort)(Step * RwCount);
                data.adrrlen = (ushort)((iAddrRWlen >= Step) ? Step : iAddrRWlen);  //0x10的地址在Hi-lo區的Address
                data.bcount = (ushort)(data.adrrlen * 2);   //0x10-->Number of Bytes

                // The byte offset is twice the register address because each register holds two
                // bytes.
                System.Array.Copy(clsPartsInfo.bSystem, data.staddr * 2, data.bdata, 0, data.bcount);  //來源/目的/長度
                MdevCmd.SendCmd(ref data);
                if (data.errcode != 0) { return false; }

                RwCount++;
                iAddrRWlen -= Step;

                // After the second block, if the project's address from GetPrjPartsMAddr differs
                // from the current one, Current_Modbus_Address and the status label switch to it,
                // and the coil write that follows goes to the new address. GetPrjPartsMAddr is
                // evaluated only on that pass.
                if (RwCount == 2 && GetPrjPartsMAddr() != GetMdevAddress())
                {
                    WriteMdevAddress(GetPrjPartsMAddr());     //將Config file中的Address寫入程式中相對定址
                    data.maddr = GetMdevAddress();
                    tsplblMdevAddr.Text = data.maddr.ToString();
                }
                // Adds 5 per block, taking the download's bar from 40 to 50.
                tspMainProgress.Value += 5;
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(1000);
            }
            bExcute = Mdev_WritetoDO(clsModbus.COIL_UPDATE, "ON");       //更新
            System.Threading.Thread.Sleep(1000);
            return bExcute;
        }

        private bool Mdev_ReadFromSystem()
        {
            // Reads 200 registers in two blocks of 100 into clsPartsInfo.bSystem: the block at
            // register 0 lands at byte 0 and the block at register 100 at byte 200, each copy
            // taking data.bcount bytes. A failed block returns false at once, with earlier blocks
            // already copied. The bar rises by 20 per block, from 20 to 60.
            clsMData data = new clsMData();
            ushort Step = 100;
            int iAddrRWlen = 200;
            int RwCount = 0;

            data.maddr = GetMdevAddress();
            data.fcode = clsModbus.FC_READREGS;
            while (iAddrRWlen > 0)
            {
                data.staddr = (ushort)(Step * RwCount);
                data.adrrlen = (ushort)((iAddrRWlen >= Step) ? Step : iAddrRWlen);
                MdevCmd.SendCmd(ref data);
                if (data.errcode != 0) { return false; }
                System.Array.Copy(data.bdata, 0, clsPartsInfo.bSystem, data.staddr * 2, data.bcount);
                RwCount++; iAddrRWlen -= Step;
                tspMainProgress.Value += 20;
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(1000);
            }
            System.Threading.Thread.Sleep(200);
            return true;
        }

        public byte GetMdevAddress()
        {
            // Reads the static address shared by all instances and dialogs.
            return Current_Modbus_Address;
        }

        public void WriteMdevAddress(byte MAddr)
        {
            // Sets the same static address; Mdev_WritetoSystem uses it to adopt the project's
            // address.
            Current_Modbus_Address = MAddr;
        }

        public byte GetPrjPartsMAddr()
        {
            // The project's Modbus address is the ACTUALVALUE of System row 1, parsed as UInt16 and
            // cut to a byte. For example, "300" becomes 44 (300 - 256). Text that is not a number
            // from 0 to 65535 throws here.
            return (byte)System.Convert.ToUInt16(ParsInfo.GetGridData(clsPartsInfo.TreeName_SYSTEM, 0, (int)clsPartsInfo.GridTableInedx.ACTUALVALUE, 1));
        }

        private void tvwSysPars_MouseLeave(object sender, System.EventArgs e)
        {
            // When the pointer leaves the tree, the selected node is painted white on blue and
            // remembered in preSelectNode; the next tree selection or upload paints it back.
            if (tvwSysPars.SelectedNode == null) { return; }
            tvwSysPars.SelectedNode.BackColor = Color.Blue; tvwSysPars.SelectedNode.ForeColor = Color.White; preSelectNode = tvwSysPars.SelectedNode;
        }

        private void tvwSysPars_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Rebuilds the grid for the selected node, one row per table row until a row whose
            // BYTESIZE is "0".
            int iShowRow = 0;
            if (tvwSysPars.SelectedNode == null) { return; }
            if (this.preSelectNode != null) { preSelectNode.BackColor = Color.White; preSelectNode.ForeColor = Color.Black; }
            dgvParsTable.AllowUserToAddRows = true;
            dgvParsTable.Rows.Clear();
            // Reset because the rows are rebuilt; tspDownload_Click skips EndCellEdit until a new
            // cell is entered.
            dgvTableColumnIndex = dgvTableRowIndex = -1;
            // The System node shows iSystemLen rows of the SYSTEM table; a child of ComInfo shows
            // iRS232Len rows of the RS232 table at the child's index, so COM1 is 0 and COM2 is 1.
            // Any other node shows no rows and leaves SelectedNode_Type and SelectedNode_Index as
            // they were.
            if (tvwSysPars.SelectedNode.Level == (int)clsTREEINDEX.SYSTEM && tvwSysPars.SelectedNode.Name == "System") { iShowRow = clsPartsInfo.iSystemLen; SelectedNode_Type = clsPartsInfo.TreeName_SYSTEM; SelectedNode_Index = 0;}
            else if (tvwSysPars.SelectedNode.Level == (int)clsTREEINDEX.SUBITEM && tvwSysPars.SelectedNode.Parent.Name == "ComInfo") { iShowRow = clsPartsInfo.iRS232Len; SelectedNode_Type = clsPartsInfo.TreeName_RS232; SelectedNode_Index = tvwSysPars.SelectedNode.Index; }
            dgchkCount = 0;
            for(int i = 0;i < iShowRow;i++)
            {
                // A row whose BYTESIZE entry is "0" ends the list. No later rows are shown even if
                // they have data.
                if (ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.BYTESIZE, i) == "0") { break; }
                dgvParsTable.Rows.Add();
                // ENABLED "0" makes the value read-only and greys out the name cell.
                if (ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.ENABLED, i) == "0") 
                { 
                    dgvParsTable[1, i].ReadOnly = true; 
                    dgvParsTable[0, i].Style.BackColor = Color.Gainsboro; 
                }
                else 
                { 
                    dgvParsTable[1, i].ReadOnly = false;
                    dgvParsTable[0, i].Style.BackColor = Color.White;
                }
                
                // Grid columns 0 to 2 take table columns 0 to 2 of the same row: name, value and
                // description.
                for (int j = 0; j < 3; j++)
                {
                    dgvParsTable[j, i].Value = ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, j, i);
                    // A "chk" row's value cell is replaced by a check box, ticked only when the
                    // stored text is exactly "True"; "true" or any other text leaves it clear.
                    if (j == 1 && ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.PROPERTY, i) == "chk")
                    {
                        dgvParsTable[j, i].ReadOnly = true;
                        dgchkParts = new DataGridViewCheckBoxCell();                                                //放置checkbox視窗元件
                        dgchkParts.Value = (dgvParsTable[j, i].Value.ToString() == "True");
                        dgvParsTable[j, i] = dgchkParts;
                        dgchkCount++;
                    }

                }
            }
            // Turning the new-row placeholder off leaves the grid holding only the rows added
            // above.
            dgvParsTable.AllowUserToAddRows = false;
            // The description box shows row 0's description, or is emptied when the grid has no
            // rows.
            try { txtMsg.Text = dgvParsTable[2, 0].Value.ToString(); }
            catch { txtMsg.Text = ""; }
        }

        //點選個別parts information上的Groupxx右鍵後出現(Add Group)/(Delete Group)選項
        private void tvwSysPars_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A right click selects the node under the pointer and sets the tree's context menu.
            // On a "PBook" node or its children, item 0 is enabled while the group holds fewer
            // than 16 nodes and item 1 only on a child; anywhere else the tree gets no context
            // menu.
            if (e.Button == MouseButtons.Right)
            {
                tvwSysPars.SelectedNode = tvwSysPars.GetNodeAt(e.X, e.Y);
                if (tvwSysPars.SelectedNode == null) { return; }
                if (tvwSysPars.SelectedNode.Level == (int)clsTREEINDEX.SYSTEM && tvwSysPars.SelectedNode.Name == "PBook")
                {
                    if (tvwSysPars.SelectedNode.Nodes.Count < 16)  //檢視是否已達最多16個member
                    {
                        cmeuGroup.Items[0].Enabled = true;
                    }
                    else { cmeuGroup.Items[0].Enabled = false; }
                    cmeuGroup.Items[1].Enabled = false;
                    tvwSysPars.ContextMenuStrip = cmeuGroup;
                }
                else if (tvwSysPars.SelectedNode.Level == (int)clsTREEINDEX.SUBITEM && tvwSysPars.SelectedNode.Parent.Name == "PBook")
                {
                    if(tvwSysPars.SelectedNode.Parent.Nodes.Count < 16)  //檢視是否已達最多16個member
                    {
                        cmeuGroup.Items[0].Enabled = true;
                    }
                    else { cmeuGroup.Items[0].Enabled = false; }
                    cmeuGroup.Items[1].Enabled = true;
                    tvwSysPars.ContextMenuStrip = cmeuGroup;
                }
                else { tvwSysPars.ContextMenuStrip = null; }
            }
        }

        //phonebook group name
        private string getDefaultGroupName()
        {
            // Returns "group" plus the smallest number from 0 to 31 that no sibling uses as its
            // text; siblings are the selected node's children at the SYSTEM level and its parent's
            // children otherwise. With group0 and group1 taken it returns "group2"; with all 32
            // taken the loop runs out and "group31" is returned.
            int iLoopTimes;
            int i = 0;
            string strGroupName = "group";
            int iTreeNodeCount = 0;
            if (tvwSysPars.SelectedNode.Level == (int)clsTREEINDEX.SYSTEM) { iTreeNodeCount = tvwSysPars.SelectedNode.Nodes.Count; }    //增設群組
            else { iTreeNodeCount = tvwSysPars.SelectedNode.Parent.Nodes.Count; }                                                       //已存在群組
            for (iLoopTimes = 0; iLoopTimes < 32; iLoopTimes++)
            {
                strGroupName = "group" + iLoopTimes;
                for (i = 0; i < iTreeNodeCount; i++)
                {
                    TreeNode node;
                    if (tvwSysPars.SelectedNode.Level == (int)clsTREEINDEX.SYSTEM) { node = tvwSysPars.SelectedNode.Nodes[i]; }
                    else { node = tvwSysPars.SelectedNode.Parent.Nodes[i]; }
                    if (node.Text == strGroupName) { break; }           //找出group不一樣的名子
                }
                // i equal to the count means no node had this name, so it is free.
                if (i == iTreeNodeCount) { break; }                     //給定group名子
            }
            return strGroupName;
        }
    
        private void dgvParsTable_CellMouseUp(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            // The clicked row's description goes to the description box; a click on the header
            // row, index -1, is skipped.
            if (tvwSysPars.SelectedNode != null)
            {
                if (e.RowIndex != -1)
                {
                    txtMsg.Text=dgvParsTable[2, e.RowIndex].Value.ToString();
                }
            }
            // The rest handles "Group In One SMS" ticks only for children of the "AlarmSms" node.
            if (tvwSysPars.SelectedNode == null || tvwSysPars.SelectedNode.Level != (int)clsTREEINDEX.SUBITEM || tvwSysPars.SelectedNode.Parent.Name != "AlarmSms") { return; }
            // Only value-column clicks at or below pGroupInAlarmMsg_row go further.
            if (e.ColumnIndex != 1 || e.RowIndex < clsPartsInfo.pGroupInAlarmMsg_row) { return; }
            // With MultiSelect off, selecting row 0's cell and then the clicked one leaves only
            // the clicked cell selected.
            dgvParsTable[e.ColumnIndex, 0].Selected = true;
            dgvParsTable[e.ColumnIndex, e.RowIndex].Selected = true;
            if (e.RowIndex == clsPartsInfo.pGroupInAlarmMsg_row)
            {
                // Ticking row pGroupInAlarmMsg_row ticks every row below it and stores "True" in
                // ALARMMSG table column 1 of each; clearing it clears them all. The check box's
                // bool value is compared as its text, "True" or "False".
                if (dgvParsTable[e.ColumnIndex, e.RowIndex].Value.ToString() == "True")        //勾選表格"Group In One SMS"欄位
                {
                    for (int j = clsPartsInfo.pGroupInAlarmMsg_row + 1; j < dgvParsTable.Rows.Count; j++)
                    {
                        dgvParsTable[e.ColumnIndex, j].Value = true;                        //將表格中的group in one欄位勾選
                        ParsInfo.SetGridData(clsPartsInfo.TreeName_ALARMMSG, tvwSysPars.SelectedNode.Index, 1, j, "True");
                    }
                }
                else
                {
                    for (int j = clsPartsInfo.pGroupInAlarmMsg_row + 1; j < dgvParsTable.Rows.Count; j++)
                    {
                        dgvParsTable[e.ColumnIndex, j].Value = false;                       //將表格中的group in one欄位清除 
                        ParsInfo.SetGridData(clsPartsInfo.TreeName_ALARMMSG, tvwSysPars.SelectedNode.Index, 1, j, "False");
                    }
                }
            }
            else
            {
                // Clearing any row below the group row also clears the group row, in the grid and
                // in ParsInfo.
                if (dgvParsTable[e.ColumnIndex, e.RowIndex].Value.ToString() == "False")  //將"Group In One SMS"欄位下的group in one欄位清除 
                {
                    dgvParsTable[e.ColumnIndex, clsPartsInfo.pGroupInAlarmMsg_row].Value = false;
                    ParsInfo.SetGridData(clsPartsInfo.TreeName_ALARMMSG, tvwSysPars.SelectedNode.Index, 1, clsPartsInfo.pGroupInAlarmMsg_row, "False");
                }
            }
        }

        private void dgvParsTable_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            EndCellEdit(e.ColumnIndex, e.RowIndex);
        }
        private void dgvParsTable_CellEnter(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Remembers the entered cell so tspDownload_Click can commit its value even when no
            // end-edit event has come.
            dgvTableColumnIndex = e.ColumnIndex;
            dgvTableRowIndex = e.RowIndex;
            StartCellEdit(e.ColumnIndex, e.RowIndex);
        }

        private void StartCellEdit(int ColumnIndex, int RowIndex)
        {
            // Only value-column cells of enabled rows are handled. A "cob" row gets a fresh combo
            // box cell whose choices come from the row's BYTESIZE code: "pty" gives three parity
            // names, "bdr" seven baud rates from 2400 to 115200, "enb" Enable and Disable, and any
            // other code an empty list.
            if (tvwSysPars.SelectedNode == null || ColumnIndex != 1) { return; }
            if (ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.ENABLED, RowIndex) == "0") { return; }
            if (ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.PROPERTY, RowIndex) == "cob")  //Property==cob
            {
                dgcobParts = new DataGridViewComboBoxCell();                                                //放置combobox視窗元件
                strItem = new System.Collections.Generic.List<string>();
                // Read before the cell is replaced; the stored value becomes the combo box's
                // starting value.
                string strValue = ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.ACTUALVALUE, RowIndex);  //"Parameters" 當下選取的status item
                // The new cell is put in place before its items and value are set.
                ReplaceCell(ColumnIndex, RowIndex, dgcobParts);
                if (ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.BYTESIZE, RowIndex) == "pty")  //COMPortParity
                {
                    strItem.Add("none");
                    strItem.Add("odd");
                    strItem.Add("even");
                }
                else if (ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.BYTESIZE, RowIndex) == "bdr")  //COMPortSpeed
                {
                    strItem.Add("2400");
                    strItem.Add("4800");
                    strItem.Add("9600");
                    strItem.Add("19200");
                    strItem.Add("38400");
                    strItem.Add("57600");
                    strItem.Add("115200");
                }
                else if (ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.BYTESIZE, RowIndex) == "enb")  //AlarmSms On/Off
                {
                    strItem.Add("Enable");
                    strItem.Add("Disable");
                }
                dgcobParts.Items.AddRange(strItem.ToArray());                //設置項目於combo元件
                dgcobParts.Value = strValue;                                //combobox中放置目前值
            }
        }
        
        /// <summary>
        /// Puts cell in place of the grid cell at (ColumnIndex, RowIndex). Mono's cell indexer
        /// inserts the new cell in front of the old one and keeps the old one as the current
        /// cell, so there the old one is removed and the new one made current.
        /// </summary>
        private void ReplaceCell(int ColumnIndex, int RowIndex, DataGridViewCell cell)
        {
            DataGridViewCellCollection cells = dgvParsTable.Rows[RowIndex].Cells;
            // Checked before the swap, because afterwards cells[ColumnIndex] is the new cell.
            bool bCurrent = (dgvParsTable.CurrentCell == cells[ColumnIndex]);
            cells[ColumnIndex] = cell;
            // More cells than columns means the old cell sits just after the new one at
            // ColumnIndex + 1, and is removed.
            if (cells.Count > dgvParsTable.ColumnCount)
            {
                cells.RemoveAt(ColumnIndex + 1);
                // The non-public "currentCell" instance field of DataGridView is set by
                // reflection, making the new cell current.
                if (bCurrent) { typeof(DataGridView).GetField("currentCell", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dgvParsTable, cell); }
            }
        }

        private void EndCellEdit(int ColumnIndex, int RowIndex)
        {
            // Checks and stores a value-column edit: reads the row's PROPERTY, maximum and
            // minimum, takes the current cell's edited text, applies the System node's row rules,
            // clamps by property, and writes the result to both the cell and ACTUALVALUE. The text
            // comes from CurrentCell; both callers pass the indexes of the cell being left.
            if (tvwSysPars.SelectedNode == null || ColumnIndex != 1) { return; }
            string sProperty = ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.PROPERTY, RowIndex);    //取得"Property"欄位中的值
            // Convert.ToInt32 throws when MAXBYTESIZE or MINSIZE is not a whole number.
            int iMaxSize = System.Convert.ToInt32(ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.MAXBYTESIZE, RowIndex)); //取得"MaxByteSize"欄位中的值  
            int iMinSize = System.Convert.ToInt32(ParsInfo.GetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.MINSIZE, RowIndex));  //取得"Min"欄位中值 
            string strValue="";
            // A null value gives empty text; otherwise the editor's current text is used,
            // including changes not yet committed to the cell.
            if (dgvParsTable.CurrentCell.Value == null) { strValue="";}
            else{strValue = dgvParsTable.CurrentCell.EditedFormattedValue.ToString(); }
            if (tvwSysPars.SelectedNode.Level == (int)clsTREEINDEX.SYSTEM && tvwSysPars.SelectedNode.Name == "System") { 
                if (RowIndex == 2)      //Source Number WAN
                {
                    if (strValue.Length > 32)
                    {
                        strValue = "1.2.3.4";
                    }
                }
                else if (RowIndex == 7) //FTP server IP
                {
                    if (strValue == "127.0.0.1") { strValue = "127.0.11.22"; }
                    else if (strValue == "127.255.255.255") strValue = "127.0.11.22";
                    try
                    {
                        string[] strADDR = strValue.Trim().Split(new char[] { '.' });

                        if (strADDR[0] != "127") { strValue = "127.0.11.22"; }
                        else if (strADDR.Length != 4) { strValue = "127.0.11.22"; }
                        try
                        {
                            for (int j = 0; j < 4; j++)
                            { System.Convert.ToByte(strADDR[j]); }      //判別IP是否為xxx.xxx.xxx.xxx(0~255)組成
                        }
                        catch { strValue = "127.0.11.22"; }
                    }
                    catch { strValue = "127.0.11.22"; }
                }
                else if (RowIndex == 11)    //wan time zone
                {
                    // Row 11's range follows row 10's value: "0" allows 2 to 65535, "1" allows 1
                    // to 1000, "2" allows 0 to 255; any other value keeps the table's limits. With
                    // row 10 at "1", a "num" entry of "1500" becomes "1".
                    string sTimeZone = dgvParsTable[1, 10].Value.ToString();
                    switch (sTimeZone)
                    {
                        case "0":
                            iMaxSize = 65535;
                            iMinSize = 2;
                            break;
                        case "1":
                            iMaxSize = 1000;
                            iMinSize = 1;
                            break;
                        case "2":
                            iMaxSize = 255;
                            iMinSize = 0;
                            break;
                    }
                }
            }
            if (sProperty == "cob") //ComboBox
            {
                // A "cob" cell goes back to a text cell; the final assignment below then sets it
                // to strValue, the combo box text read before the swap.
                ReplaceCell(ColumnIndex, RowIndex, new DataGridViewTextBoxCell());
                dgvParsTable[ColumnIndex, RowIndex].Value = dgcobParts.Value;
            }
            else if (sProperty == "txt")    //Text
            {
                // An empty "txt" value with a minimum above zero gets the next free group name,
                // which getDefaultGroupName derives from the tree's selected node.
                if (iMinSize > 0 && strValue == "")         //SMSAlarm表格中"Group name"為空白自動貼上一個名稱
                {
                    strValue = getDefaultGroupName();
                }
                // Cut to the maximum: with a maximum of 8, "ABCDEFGHIJ" becomes "ABCDEFGH".
                if (strValue.Length > iMaxSize)             //超過上限則剪取字串至最大長度
                {
                    strValue = strValue.Substring(0, iMaxSize);
                }
            }
            else if (sProperty == "num")        //Int
            {
                int iTestOP = 0;
                // Text that is not an integer or lies outside min to max becomes the minimum: with
                // min 1 and max 1000, both "abc" and "2000" become "1".
                if (!int.TryParse(strValue, out iTestOP) || iTestOP > iMaxSize || iTestOP < iMinSize)  //為數字且符合範圍
                {
                     strValue =iMinSize.ToString();
                }
            }
            // Any other property stores the edited text unchanged.
            dgvParsTable[ColumnIndex, RowIndex].Value = strValue;
            ParsInfo.SetGridData(SelectedNode_Type, SelectedNode_Index, (int)clsPartsInfo.GridTableInedx.ACTUALVALUE, RowIndex, strValue);
        }

        private void EnableConnectedFun()
        {
            // While connected, download, upload and the system menu are enabled and the port list
            // is locked, so the port cannot be switched under the open link.
            tspDownload.Enabled = true;
            tspUpload.Enabled = true;
            tsp_btnSystem.Enabled = true;
            tsp_cobCOM.Enabled = false;

        }

        private void DisableConnectedFun()
        {
            // Reverses EnableConnectedFun and also hides the IO monitor button.
            tspIOMONITOR.Visible = false;
            tspDownload.Enabled = false;
            tspUpload.Enabled = false;
            tsp_btnSystem.Enabled = false;
            tsp_cobCOM.Enabled = true;

        }

        private void EnableEditbox()
        {
            // Turns the tree, the grid and the connect button on together; DisableEditbox turns
            // them off.
            tvwSysPars.Enabled = true;
            dgvParsTable.Enabled = true;
            tspConnect.Enabled = true;
        }

        private void DisableEditbox()
        {
            tvwSysPars.Enabled = false;
            dgvParsTable.Enabled = false;
            tspConnect.Enabled = false;
        }

        private void EnableSave()
        {
            prjSave.Enabled = true;
            prjSaveAs.Enabled = true;
        }
        private void DisableSave()
        {
            prjSave.Enabled = false;
            prjSaveAs.Enabled = false;
        }

        private void prjNew_Click(object sender, System.EventArgs e)
        {
            // The old project stream is closed first, so a cancelled dialog leaves no project file
            // open.
            if (CurrentPrjFStream != null)
            {
                CurrentPrjFStream.Close();
                CurrentPrjFStream = null;
            }
            sfdSavePrj.CheckFileExists = false;
            sfdSavePrj.Filter = "Paramater file(*.prj)|*.prj";
            sfdSavePrj.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            // The chosen file is created empty, or truncated after the user confirms replacing it,
            // and stays open as the project; ParsInfo goes back to defaults and nothing is written
            // until a save.
            if (sfdSavePrj.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(sfdSavePrj.FileName))
                {
                    string strTitle = rm.GetString("strNewProjectTitle");
                    string strMsg = rm.GetString("strNewProjectMsg");
                    DialogResult result = MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                    // FileMode.Create truncates the existing file; the branch for a new name uses
                    // CreateNew.
                    CurrentPrjFStream = File.Open(sfdSavePrj.FileName, FileMode.Create);
                }
                else
                {
                    CurrentPrjFStream = File.Open(sfdSavePrj.FileName, FileMode.CreateNew);
                }
                // The shown name is the text after the last backslash, so a path ending in
                // \data\test.prj gives "test.prj".
                CurrentPrjName = sfdSavePrj.FileName.Substring(sfdSavePrj.FileName.LastIndexOf("\\") + 1);
                tvwSysPars.Nodes[0].Text = "Project(" + CurrentPrjName + ")";
                tvwSysPars.SelectedNode = tvwSysPars.Nodes[0];
                tvwSysPars.ExpandAll();
                ParsInfo.DefaultData();
            }
        }

        private void prjOpen_Click(object sender, System.EventArgs e)
        {
            // Closing first means a cancelled dialog leaves no project file open.
            if (CurrentPrjFStream != null)
            {
                CurrentPrjFStream.Close();
                CurrentPrjFStream = null;
            }
            ofdOpenPrj.CheckFileExists = true;
            ofdOpenPrj.Filter = "Paramater file(*.prj)|*.prj";
            ofdOpenPrj.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            if (ofdOpenPrj.ShowDialog() == DialogResult.OK)
            {
                if (CurrentPrjFStream != null && CurrentPrjFStream.CanRead)
                {
                    CurrentPrjFStream.Close();
                }
                // The file stays open after loading so later saves rewrite it in place.
                CurrentPrjFStream = File.Open(ofdOpenPrj.FileName, FileMode.Open);
            }
            else { return; }

            CurrentPrjName = ofdOpenPrj.FileName.Substring(ofdOpenPrj.FileName.LastIndexOf("\\") + 1);
            // Cleared first, so any part of an array the file does not reach keeps what
            // Clear_ModbusArray left there rather than data from the previous project.
            clsPartsInfo.Clear_ModbusArray();   //Clear所有8bit Modbus array資料
            #region Open parameter
            // The file layout is bSystem, bPhoneBook and bAlarmMessage back to back with no
            // header, each read at its full array length in this order.
            CurrentPrjFStream.Read(clsPartsInfo.bSystem, 0, clsPartsInfo.bSystem.Length);
            CurrentPrjFStream.Read(clsPartsInfo.bPhoneBook, 0, clsPartsInfo.bPhoneBook.Length);
            CurrentPrjFStream.Read(clsPartsInfo.bAlarmMessage, 0, clsPartsInfo.bAlarmMessage.Length);
            #endregion
            // Same order as after an upload: defaults first, then values converted from the byte
            // arrays.
            ParsInfo.DefaultData();                             //設定所有"PartsInfo"的值
            ParsInfo.MAddr_To_PartsInfo();                      //將8bit Modbus array資料轉換成16bit 放入"PartsInfo"
            tvwSysPars.Nodes[0].Text = "Project(" + CurrentPrjName + ")";
            tvwSysPars.SelectedNode = tvwSysPars.Nodes[0];
            tvwSysPars.ExpandAll();
            EnableSave();
        }

        private void prjSave_Click(object sender, System.EventArgs e)
        {
            // Without an open project file the user picks one, opened with FileMode.Create, which
            // truncates an existing file, and it becomes the project.
            if (CurrentPrjFStream == null)
            {
                sfdSavePrj.CheckFileExists = false;
                sfdSavePrj.Filter = "Paramater file(*.prj)|*.prj";
                sfdSavePrj.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                if (sfdSavePrj.ShowDialog() != DialogResult.OK) { return; }
                CurrentPrjFStream = File.Open(sfdSavePrj.FileName, FileMode.Create);

                CurrentPrjName = sfdSavePrj.FileName.Substring(sfdSavePrj.FileName.LastIndexOf("\\") + 1);
                tvwSysPars.Nodes[0].Text = "Project(" + CurrentPrjName + ")";
                tvwSysPars.SelectedNode = tvwSysPars.Nodes[0];
                tvwSysPars.ExpandAll();
            }
            // Must precede the writes, which send the byte arrays rather than ParsInfo; the arrays
            // go out from offset 0 in the order prjOpen reads them.
            ParsInfo.PartsInfo_To_MAddr();                      //將"PartsInfo"的值轉換成8bit Modbus array
            CurrentPrjFStream.Seek(0, SeekOrigin.Begin);		//設定檔案開始位置
            #region Save parameter
            CurrentPrjFStream.Write(clsPartsInfo.bSystem, 0, clsPartsInfo.bSystem.Length);
            CurrentPrjFStream.Write(clsPartsInfo.bPhoneBook, 0, clsPartsInfo.bPhoneBook.Length);
            CurrentPrjFStream.Write(clsPartsInfo.bAlarmMessage, 0, clsPartsInfo.bAlarmMessage.Length);
            #endregion
            string strMsg = rm.GetString("strSavePrjSuccess");
            MessageBox.Show(strMsg);
        }

        private void prjSaveAs_Click(object sender, System.EventArgs e)
        {
            // Closes the current project, then picks a file through the open dialog with
            // CheckFileExists off so a new name can be typed; after the replace prompt the file is
            // created or truncated, becomes the project, and gets the three arrays from offset 0.
            if (CurrentPrjFStream != null)
            {
                CurrentPrjFStream.Close();
                CurrentPrjFStream = null;
            }
            ofdOpenPrj.CheckFileExists = false;
            ofdOpenPrj.Filter = "Paramater file(*.prj)|*.prj";
            ofdOpenPrj.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            if (ofdOpenPrj.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(ofdOpenPrj.FileName))
                {
                    string strTitle = rm.GetString("strNewProjectTitle");
                    string strMsg = rm.GetString("strNewProjectMsg");
                    DialogResult result = MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Cancel) { return; }
                    CurrentPrjFStream = File.Open(ofdOpenPrj.FileName, FileMode.Create);
                }
                else
                {
                    CurrentPrjFStream = File.Open(ofdOpenPrj.FileName, FileMode.CreateNew);
                }
                CurrentPrjName = ofdOpenPrj.FileName.Substring(ofdOpenPrj.FileName.LastIndexOf("\\") + 1);
                tvwSysPars.Nodes[0].Text = "Project(" + CurrentPrjName + ")";
                tvwSysPars.SelectedNode = tvwSysPars.Nodes[0];
                tvwSysPars.ExpandAll();
                EnableSave();

                ParsInfo.PartsInfo_To_MAddr();  //將"PartsInfo"的值轉換成8bit Modbus array
                if (CurrentPrjFStream == null || !CurrentPrjFStream.CanWrite)
                {
                    string strMsg = rm.GetString("strSavePrjFail");
                    MessageBox.Show(strMsg); return;
                }
                CurrentPrjFStream.Seek(0, SeekOrigin.Begin);      //設定檔案開始位置
                #region Save parameter as
                CurrentPrjFStream.Write(clsPartsInfo.bSystem, 0, clsPartsInfo.bSystem.Length);
                CurrentPrjFStream.Write(clsPartsInfo.bPhoneBook, 0, clsPartsInfo.bPhoneBook.Length);
                CurrentPrjFStream.Write(clsPartsInfo.bAlarmMessage, 0, clsPartsInfo.bAlarmMessage.Length);
                #endregion
            }
        }

        private void RebootDevice()
        {
            bool bExcute = false;
            bool bSuccess=false;
            byte bMAddr = 0x00;
            // Checks through Mdev_FindMAddr that a device answers, passes Current_Modbus_Address
            // to MdevCmd and sends the reset, showing progress and outcome in the status label and
            // a message box.
            MdevCmd.ShowDebugMsg("CLOSE");
            System.Threading.Thread.Sleep(200);
            string strMsg = "Rebooting " + clsPartsInfo.DeviceTypeStr;
            setlblCmdStatus("normal", strMsg);    //顯示訊息
            System.Windows.Forms.Application.DoEvents();
            this.Cursor = Cursors.WaitCursor;
            System.Threading.Thread.Sleep(100);

            bExcute = MdevCmd.Mdev_FindMAddr(out bMAddr);             //檢查是否有與GT541連線
            if (!bExcute)
            {
                this.Cursor = Cursors.Default;                  //恢復成一般游標模式
                strMsg = rm.GetString("strNotConnectToDevice");
                MessageBox.Show(strMsg);  //設定為連線訊息
                return;
            }
            System.Threading.Thread.Sleep(100);
            MdevCmd.Update_MAddr(Current_Modbus_Address);    //更新連線使用的address
            bSuccess = MdevCmd.Mdev_ResetDevice();                //寫入0x07指令1次，0x05讀取GT-541 Flash是否有變化
            bSuccess = true;
            if (bSuccess)
            {
                strMsg = "Reboot " + clsPartsInfo.DeviceTypeStr + " successfully!!";
                setlblCmdStatus("normal",strMsg);//設定為連線訊息
                MessageBox.Show(strMsg);  //設定為連線訊息
            }
            else
            {
                strMsg = "Failed to reboot " + clsPartsInfo.DeviceTypeStr + "!!";
                setlblCmdStatus("error",strMsg);//設定為連線訊息
                MessageBox.Show(strMsg);  //設定為連線訊息
            }
            this.Cursor = Cursors.Default;                  //恢復成一般游標模式

        }

        private int RecoverDevice()
        {
            bool bExcute = false;
            bool bSuccess=false;
            byte bMAddr = 0x00;
            // Returns 0 when the user cancels or no device answers, and 1 once the restore
            // sequence has been sent, whatever its outcome; tsmDefaultParts_Click uploads only on
            // 1.
            MdevCmd.ShowDebugMsg("CLOSE");
            System.Threading.Thread.Sleep(200);

            string strMsg = rm.GetString("strIsRecover");
            string strTitle = rm.GetString("strRecoverTitle");
            DialogResult result = MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (result == DialogResult.Cancel)
            {
                return 0;
            }
            strMsg = rm.GetString("strRecovering");
            setlblCmdStatus("normal", strMsg);    //顯示訊息
            System.Windows.Forms.Application.DoEvents();
            this.Cursor = Cursors.WaitCursor;
            System.Threading.Thread.Sleep(100);

            bExcute = MdevCmd.Mdev_FindMAddr(out bMAddr);             //檢查是否有與GT541連線
            if (!bExcute)
            {
                this.Cursor = Cursors.Default;                  //恢復成一般游標模式
                strMsg = rm.GetString("strNotConnectToDevice");
                MessageBox.Show(strMsg);  //設定為連線訊息
                return 0;
            }
            System.Threading.Thread.Sleep(100);
            MdevCmd.Update_MAddr(Current_Modbus_Address);    //更新連線使用的address
            // Restore defaults, save to flash, wait 1.5 seconds, then reset; bSuccess stays true
            // only if all three calls return true.
            bSuccess = MdevCmd.Mdev_RecoverDefault();                //寫入0x07指令1次，0x05讀取GT-541 Flash是否有變化
            System.Threading.Thread.Sleep(100);
            bSuccess &= MdevCmd.Mdev_SavePartstoFlash();
            System.Threading.Thread.Sleep(1500);
            bSuccess &= MdevCmd.Mdev_ResetDevice();
            if (bSuccess)
            {
                // After a successful restore the address is read again; if that read fails the
                // address is set to 1, and the value is shown.
                if (!Mdev_GetMAddr(out Current_Modbus_Address))
                {
                    Current_Modbus_Address = 1;
                }
                tsplblMdevAddr.Text = Current_Modbus_Address.ToString();
                strMsg = rm.GetString("strRecoverSuccess");
                setlblCmdStatus("normal",strMsg);//設定為連線訊息
                MessageBox.Show(strMsg);  //設定為連線訊息
            }
            else
            {
                strMsg = rm.GetString("strRecoverFail");
                setlblCmdStatus("error", strMsg);//設定為連線訊息
                MessageBox.Show(strMsg);  //設定為連線訊息
            }
            this.Cursor = Cursors.Default;                  //恢復成一般游標模式
            return 1;

        }
        public void setlblCmdStatus(string type, string strMsg)
        {
            // "error" shows red text, "normal" blue text, and "clear" empties the label in blue;
            // any other type leaves the label unchanged.
            if (type == "error")
            {
                tsplblCmdStatus.Text = strMsg;
                tsplblCmdStatus.ForeColor = System.Drawing.Color.Red;
            }
            else if (type == "normal")
            {
                tsplblCmdStatus.Text = strMsg;
                tsplblCmdStatus.ForeColor = System.Drawing.Color.Blue;
            }
            else if (type == "clear")
            {
                tsplblCmdStatus.Text = null;
                tsplblCmdStatus.ForeColor = System.Drawing.Color.Blue;
            }
        }

        private void prjExit_Click(object sender, System.EventArgs e)
        {
            // Closes the project file, if one is open, and then the form; tspExit_Click does the
            // same.
            if (CurrentPrjFStream != null)
            {
                CurrentPrjFStream.Close();
            }
            this.Close();
        }

        private void tspExit_Click(object sender, EventArgs e)
        {
            if (CurrentPrjFStream != null)
            {
                CurrentPrjFStream.Close();
            }
            this.Close();
            
        }

        private void signalQualityToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each system dialog gets this form through its constructor and opens modal over it
            // with ShowDialog(this).
            frmCSQStrength csqForm = new frmCSQStrength(this);
            csqForm.ShowDialog(this);
        }

        private void firmwareVersionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmVersion verForm = new frmVersion(this);
            verForm.ShowDialog(this);
        }

        private void tsmResetGT530_Click(object sender, EventArgs e)
        {
            // The item's text is set to "Reboot" plus the device name by SetUtilityName.
            RebootDevice();
        }

        private void tsmDefaultParts_Click(object sender, EventArgs e)
        {
            // Uploads fresh values only when RecoverDevice returns 1, after the restore sequence
            // was sent.
            if (RecoverDevice() == 1)
            {
                tspUpload_Click(null, null);
            }
        }

        private void tsm_PINPUK_Click(object sender, EventArgs e)
        {
            frmPINCode pinForm = new frmPINCode(this);
            pinForm.ShowDialog(this);
        }

        private void engineerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmEngineerMode emForm = new frmEngineerMode(this);
            emForm.ShowDialog(this);
        }

        private void SetUtilityName()
        {
            // Uses DeviceTypeStr, which GetDeviceName sets just before this call in
            // tspConnect_Click, for the title, the reboot item and both tooltips.
            this.Text = clsPartsInfo.DeviceTypeStr + " Utility";
            tsmResetGT530.Text = "Reboot " + clsPartsInfo.DeviceTypeStr;
            tspDownload.ToolTipText = "Write Parameters to " + clsPartsInfo.DeviceTypeStr;
            tspUpload.ToolTipText = "Read Parameters from " + clsPartsInfo.DeviceTypeStr;
        }

        private void networkStateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmNetworkState networkStateForm = new frmNetworkState(this);
            networkStateForm.ShowDialog(this);
        }

        public List<string> GetPortNames()
        {
            // Port names from SerialPort.GetPortNames, sorted by number with ComparerPort.
            string[] aa_PortNames = SerialPort.GetPortNames();
            List<string> a_PortNames = new List<string>(aa_PortNames);
            a_PortNames.Sort(ComparerPort);
            return a_PortNames;
        }

        Comparison<string> ComparerPort = delegate(String PortName1, String PortName2)
        {
            // Drops the first three characters and compares the rest as integers, so COM3 sorts
            // before COM10, while plain text order puts COM10 first. A name whose remainder is not
            // a number makes Convert.ToInt32 throw.
            int iPortName1 = Convert.ToInt32(PortName1.Remove(0, 3));
            int iPortName2 = Convert.ToInt32(PortName2.Remove(0, 3));

            return (iPortName1 - iPortName2);
        };

        private void tsp_cobCOM_DropDown(object sender, EventArgs e)
        {
            // Reloads the port list on each drop-down and keeps the old index if it still exists,
            // else -1; index 2 with only two ports left becomes -1. The kept index may now point
            // at a different port, and setting it fires SelectedIndexChanged, which closes COMPort
            // if open; while connected the list is disabled by EnableConnectedFun.
            int iCurrentPort = tsp_cobCOM.SelectedIndex;
            
            tsp_cobCOM.Items.Clear();
            tsp_cobCOM.Items.AddRange(GetPortNames().ToArray());
            tsp_cobCOM.SelectedIndex = (iCurrentPort < tsp_cobCOM.Items.Count) ? iCurrentPort : -1;
        }

        private void tspIOMONITOR_Click(object sender, EventArgs e)
        {
            // The button that opens this dialog is shown only after connecting to a device of type
            // 514.
            IO_Control io_ctrlForm = new IO_Control(this);
            io_ctrlForm.ShowDialog(this);
        }
    }
}
