/*
 * Checks that grid values survive encoding into the static register tables and decoding back. The
 * values are written, encoded into bSystem and checked byte by byte, then overwritten with 0, and
 * decoding must restore each of them.
 */
using System;
using System.Text;
using Xunit;

namespace SMS_Utility.Tests
{
    public class PartsInfoTests
    {
        [Fact]
        public void Tables_RoundTripThroughRegisters()
        {
            clsPartsInfo parts = new clsPartsInfo();
            // Encoding before the copy is taken makes the copy match the grid, so the restore in
            // finally puts both back as they were.
            parts.PartsInfo_To_MAddr();
            byte[] saved = (byte[])clsPartsInfo.bSystem.Clone();
            string[,] values = {
                { clsPartsInfo.TreeName_SYSTEM, "0", "3", "60000" },        //Server Port, num, register 16
                { clsPartsInfo.TreeName_SYSTEM, "0", "4", "my.apn" },       //APN, txt, registers 17-32
                { clsPartsInfo.TreeName_SYSTEM, "0", "9", "Disable" },      //Report, cob, register 58
                { clsPartsInfo.TreeName_RS232, "0", "0", "115200" },        //COM1 Baud Rate, register 100
                { clsPartsInfo.TreeName_RS232, "1", "1", "even" },          //COM2 Parity, register 111
                { clsPartsInfo.TreeName_RS232, "1", "3", "2" } };           //COM2 Stop Bits, register 113
            try
            {
                for (int i = 0; i < values.GetLength(0); i++)
                {
                    // The arguments are tree name, port index, column 1, row and value.
                    parts.SetGridData(values[i, 0], int.Parse(values[i, 1]), 1, int.Parse(values[i, 2]), values[i, 3]);
                }
                parts.PartsInfo_To_MAddr();
                byte[] b = clsPartsInfo.bSystem;
                // Register 16 sits at byte 32, high byte first, and 60000 is 0xEA60; the APN
                // starts at byte 34 and is padded with zeros.
                Assert.Equal(new byte[] { 0xEA, 0x60 }, new[] { b[32], b[33] });
                Assert.Equal("my.apn\0\0", Encoding.ASCII.GetString(b, 34, 8));
                // Combo values are stored as their index, so 115200, the seventh rate, becomes 6.
                Assert.Equal(new byte[] { 0, 1, 0, 6, 0, 2, 0, 2 }, new[] { b[116], b[117], b[200], b[201], b[222], b[223], b[226], b[227] });

                for (int i = 0; i < values.GetLength(0); i++)
                {
                    // Zeroing every value first means the read-back can only come from the
                    // registers.
                    parts.SetGridData(values[i, 0], int.Parse(values[i, 1]), 1, int.Parse(values[i, 2]), "0");
                }
                parts.MAddr_To_PartsInfo();
                for (int i = 0; i < values.GetLength(0); i++)
                {
                    Assert.Equal(values[i, 3], parts.GetGridData(values[i, 0], int.Parse(values[i, 1]), 1, int.Parse(values[i, 2])));
                }
            }
            finally
            {
                saved.CopyTo(clsPartsInfo.bSystem, 0);
                parts.MAddr_To_PartsInfo();
            }
        }
    }
}
