/*
 * Holds the grid's parameter tables as string matrices and converts them to and from bSystem, a
 * byte image of the device's registers. A row's ADDRESS is a register number, doubled to give its
 * byte offset. PROPERTY picks the encoding of ACTUALVALUE, and BYTESIZE is a text length or, for
 * cob rows, the CobItems key. AllTables walks the System table and then each port's table, so both
 * conversions treat them alike. All tables and buffers are static and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SMS_Utility
{
    /// <summary>
    /// The parameter tables shown in the grid, and their packing into the device's registers.
    /// Each row: NAME, ACTUALVALUE, DESCRIPTION, ENABLED, PROPERTY, ADDRESS, MAXBYTESIZE, MINSIZE, BYTESIZE.
    /// </summary>
    public class clsPartsInfo
    {
        /// <summary>
        /// These names are used as column indexes, cast to int.
        /// </summary>
        public enum GridTableInedx { NAME, ACTUALVALUE, DESCRIPTION, ENABLED, PROPERTY, ADDRESS, MAXBYTESIZE, MINSIZE, BYTESIZE }

        public const string TreeName_SYSTEM = "System";
        public const string TreeName_RS232 = "ComInfo";
        public const string TreeName_ALARMMSG = "AlarmSms";
        public const int pGroupInAlarmMsg_row = 1;

        public static string DeviceTypeStr = "RMV-514";
        public static string[] SysDefaultInfo;
        public static byte[] bSystem = new byte[400];           //registers 0-199, high byte first
        public static byte[] bPhoneBook = new byte[400];
        public static byte[] bAlarmMessage = new byte[400];

        /// <summary>
        /// For num rows MAXBYTESIZE and MINSIZE are limits; for txt rows MAXBYTESIZE is a character
        /// count. The Modbus Address row's register 130 equals clsModbus.REG_MADDR, and the
        /// Firmware Version row's register 153 equals REG_FIRMWARE.
        /// </summary>
        public static string[,] strSystem = new string[,] {
            { "Firmware Version", "", "Firmware version of the device (read only).", "0", "txt", "153", "16", "0", "16" },
            { "Modbus Address", "1", "Modbus address of the device, 1 to 247.", "1", "num", "130", "247", "1", "2" },
            { "Source Number WAN", "1.2.3.4", "Source number on the WAN, up to 32 characters.", "1", "txt", "0", "32", "0", "32" },
            { "Server Port", "502", "Port of the server, 1 to 65535.", "1", "num", "16", "65535", "1", "2" },
            { "APN", "internet", "Access point name, up to 32 characters.", "1", "txt", "17", "32", "0", "32" },
            { "APN User", "", "User name for the access point, up to 16 characters.", "1", "txt", "33", "16", "0", "16" },
            { "APN Password", "", "Password for the access point, up to 16 characters.", "1", "txt", "41", "16", "0", "16" },
            { "FTP Server IP", "127.0.11.22", "IP address of the FTP server, 127.x.x.x.", "1", "txt", "49", "15", "0", "16" },
            { "FTP Port", "21", "Port of the FTP server, 1 to 65535.", "1", "num", "57", "65535", "1", "2" },
            { "Report", "Enable", "Enable or disable reports.", "1", "cob", "58", "0", "0", "enb" },
            { "Time Zone Type", "0", "Type of the WAN time zone, 0 to 2.", "1", "num", "59", "2", "0", "2" },
            { "WAN Time Zone", "2", "WAN time zone; its range follows the time zone type.", "1", "num", "60", "65535", "0", "2" }
        };

        //ADDRESS is the offset from the port's base register.
        private static readonly string[,] strRS232Default = new string[,] {
            { "Baud Rate", "9600", "Baud rate of the port.", "1", "cob", "0", "0", "0", "bdr" },
            { "Parity", "none", "Parity of the port.", "1", "cob", "1", "0", "0", "pty" },
            { "Data Bits", "8", "Data bits of the port, 7 or 8.", "1", "num", "2", "8", "7", "2" },
            { "Stop Bits", "1", "Stop bits of the port, 1 or 2.", "1", "num", "3", "2", "1", "2" },
            { "Port", "Enable", "Enable or disable the port.", "1", "cob", "4", "0", "0", "enb" }
        };
        /// <summary>
        /// For example, COM2's Data Bits row is at 110 + 2 = 112, which is byte 224.
        /// </summary>
        private static readonly int[] RS232BaseAddr = { 100, 110 };    //COM1, COM2
        /// <summary>
        /// Static initializers run in text order, so strRS232Default and RS232BaseAddr must stay
        /// above this line.
        /// </summary>
        private static string[][,] strRS232 = { RS232Table(0), RS232Table(1) };

        //The lists that frmMain offers for a cob row; the registers hold the index in the list.
        private static readonly Dictionary<string, string[]> CobItems = new Dictionary<string, string[]> {
            { "pty", new string[] { "none", "odd", "even" } },
            { "bdr", new string[] { "2400", "4800", "9600", "19200", "38400", "57600", "115200" } },
            { "enb", new string[] { "Enable", "Disable" } }
        };

        /// <summary>
        /// This relies on strSystem and strRS232Default being set earlier in text order.
        /// </summary>
        public static readonly int iSystemLen = strSystem.GetLength(0);
        public static readonly int iRS232Len = strRS232Default.GetLength(0);

        private static string[,] RS232Table(int iPort)
        {
            // Each port gets its own copy, so editing one port leaves the other and the defaults,
            // which DefaultData reads, untouched.
            string[,] table = (string[,])strRS232Default.Clone();
            for (int i = 0; i < table.GetLength(0); i++)
            {
                table[i, (int)GridTableInedx.ADDRESS] = (RS232BaseAddr[iPort] + int.Parse(table[i, (int)GridTableInedx.ADDRESS])).ToString();
            }
            return table;
        }

        /// <summary>
        /// After clearing, txt fields read back empty, num fields read 0 and cob fields read the
        /// first list item.
        /// </summary>
        public static void Clear_ModbusArray()
        {
            Array.Clear(bSystem, 0, bSystem.Length);
            Array.Clear(bPhoneBook, 0, bPhoneBook.Length);
            Array.Clear(bAlarmMessage, 0, bAlarmMessage.Length);
        }

        /// <summary>
        /// The index is used only for ComInfo: 0 is COM1 and 1 is COM2. Any other name returns
        /// null, so Get/SetGridData then throw a NullReferenceException.
        /// </summary>
        private static string[,] Table(string type, int index)
        {
            if (type == TreeName_SYSTEM) { return strSystem; }
            if (type == TreeName_RS232) { return strRS232[index]; }
            return null;
        }

        public string GetGridData(string type, int index, int column, int row)
        {
            return Table(type, index)[row, column];
        }

        public void SetGridData(string type, int index, int column, int row, string value)
        {
            Table(type, index)[row, column] = value;
        }

        /// <summary>
        /// SysDefaultInfo must hold at least iSystemLen values before this call. The port tables
        /// are restored from strRS232Default.
        /// </summary>
        public void DefaultData()
        {
            for (int i = 0; i < iSystemLen; i++)
            {
                strSystem[i, (int)GridTableInedx.ACTUALVALUE] = SysDefaultInfo[i];
            }
            for (int iPort = 0; iPort < strRS232.Length; iPort++)
            {
                for (int i = 0; i < iRS232Len; i++)
                {
                    strRS232[iPort][i, (int)GridTableInedx.ACTUALVALUE] = strRS232Default[i, (int)GridTableInedx.ACTUALVALUE];
                }
            }
        }

        private static IEnumerable<string[,]> AllTables()
        {
            yield return strSystem;
            foreach (string[,] table in strRS232) { yield return table; }
        }

        //Tables to bSystem: num = one register, txt = ASCII zero padded to BYTESIZE, cob = index in its list.
        public void PartsInfo_To_MAddr()
        {
            foreach (string[,] table in AllTables())
            {
                for (int i = 0; i < table.GetLength(0); i++)
                {
                    // For example, FTP Port at register 57 is stored at bytes 114 and 115.
                    int iOffset = 2 * int.Parse(table[i, (int)GridTableInedx.ADDRESS]);
                    string strValue = table[i, (int)GridTableInedx.ACTUALVALUE];
                    string strSize = table[i, (int)GridTableInedx.BYTESIZE];
                    switch (table[i, (int)GridTableInedx.PROPERTY])
                    {
                        case "num":
                            // Only 0 to 65535 fits; any other value makes Convert throw. MINSIZE
                            // and MAXBYTESIZE are not checked here.
                            SetRegister(iOffset, Convert.ToUInt16(strValue));
                            break;
                        case "txt":
                            int iSize = int.Parse(strSize);
                            byte[] bText = Encoding.ASCII.GetBytes(strValue);
                            // The whole field is zeroed first so a shorter value leaves no old
                            // tail. For example, "internet" fills bytes 34 to 41 of APN and bytes
                            // 42 to 97 stay 0. Longer text is cut to iSize, and non-ASCII
                            // characters become '?'.
                            Array.Clear(bSystem, iOffset, iSize);
                            Array.Copy(bText, 0, bSystem, iOffset, Math.Min(bText.Length, iSize));
                            break;
                        case "cob":
                            // A value missing from its list gives -1, which is stored as 0xFFFF.
                            SetRegister(iOffset, (ushort)Array.IndexOf(CobItems[strSize], strValue));
                            break;
                    }
                }
            }
        }

        //bSystem to the tables; a txt value ends at its first zero byte.
        public void MAddr_To_PartsInfo()
        {
            foreach (string[,] table in AllTables())
            {
                for (int i = 0; i < table.GetLength(0); i++)
                {
                    int iOffset = 2 * int.Parse(table[i, (int)GridTableInedx.ADDRESS]);
                    string strSize = table[i, (int)GridTableInedx.BYTESIZE];
                    // Register value with the high byte first. It is computed for every row but
                    // used only by num and cob rows.
                    int iRegister = (bSystem[iOffset] << 8) | bSystem[iOffset + 1];
                    switch (table[i, (int)GridTableInedx.PROPERTY])
                    {
                        case "num":
                            table[i, (int)GridTableInedx.ACTUALVALUE] = iRegister.ToString();
                            break;
                        case "txt":
                            int iSize = int.Parse(strSize);
                            // The search stays inside the field. If no zero is found, all iSize
                            // bytes become the text.
                            int iEnd = Array.IndexOf(bSystem, (byte)0, iOffset, iSize);
                            if (iEnd < 0) { iEnd = iOffset + iSize; }
                            table[i, (int)GridTableInedx.ACTUALVALUE] = Encoding.ASCII.GetString(bSystem, iOffset, iEnd - iOffset);
                            break;
                        case "cob":
                            // An out-of-range index, such as 0xFFFF, leaves the previous value in
                            // place.
                            if (iRegister < CobItems[strSize].Length)
                            {
                                table[i, (int)GridTableInedx.ACTUALVALUE] = CobItems[strSize][iRegister];
                            }
                            break;
                    }
                }
            }
        }

        private static void SetRegister(int iOffset, ushort wValue)
        {
            bSystem[iOffset] = (byte)(wValue >> 8);
            bSystem[iOffset + 1] = (byte)wValue;
        }
    }
}
