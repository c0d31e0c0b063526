/*
 * Tests the Modbus layer against a serial line whose far end the test plays. RawLine links two
 * pseudo-terminals through socat, and the program's static COMPort is opened on one of them.
 * Exchange runs SendCmd on a task, reads the request from the device end, compares it with the
 * expected hex, writes the reply and waits for the filled clsMData. One RawLine serves the whole
 * class, while the port is opened again for each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace SMS_Utility.Tests
{
    /// <summary>A pty pair where the test itself plays the device, byte by byte.</summary>
    public class RawLine : IDisposable
    {
        public readonly string AppEnd, DevEnd;
        public readonly SerialPort Device;
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        readonly Process socat;

        public RawLine()
        {
            Directory.CreateDirectory(dir);
            AppEnd = Path.Combine(dir, "app");
            DevEnd = Path.Combine(dir, "dev");
            // socat starts asynchronously, so the loop waits until both links exist before the
            // device end is opened.
            socat = Process.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", AppEnd, DevEnd));
            while (!File.Exists(AppEnd) || !File.Exists(DevEnd)) { Thread.Sleep(50); }
            Device = new SerialPort(DevEnd, 115200);
            // A device read that gets nothing for 2 s throws, so a request shorter than expected
            // fails the test rather than hanging.
            Device.ReadTimeout = 2000;
            Device.Open();
        }

        public void Dispose()
        {
            Device.Close();
            socat.Kill();
            Directory.Delete(dir, true);
        }
    }

    public class ModbusTests : UiTest, IClassFixture<RawLine>
    {
        readonly RawLine line;

        public ModbusTests(RawLine line)
        {
            this.line = line;
            // UiTest.Dispose closes this port again after each test.
            frmMain.COMPort.PortName = line.AppEnd;
            frmMain.COMPort.ReadTimeout = 500;
            frmMain.COMPort.Open();
            // Drops bytes left over from an earlier test, so that the next read begins at a new
            // request.
            line.Device.DiscardInBuffer();
        }

        static byte[] Hex(string s)
        {
            return s.Split(' ').Select(x => Convert.ToByte(x, 16)).ToArray();
        }

        /// <summary>Sends data, checks the frame the device gets, answers with reply (null: none).</summary>
        clsMData Exchange(clsMData data, string frame, string reply)
        {
            // SendCmd blocks until it finishes, so it runs on a task while this thread plays the
            // device.
            Task send = Task.Run(delegate { new clsModbus(data.maddr).SendCmd(ref data); });
            byte[] expected = Hex(frame);
            byte[] got = new byte[expected.Length];
            // Read may return fewer bytes than asked for, so the loop keeps reading until the
            // whole frame has arrived.
            for (int n = 0; n < got.Length; ) { n += line.Device.Read(got, n, got.Length - n); }
            Assert.Equal(frame, BitConverter.ToString(got).Replace('-', ' '));
            if (reply != null) { line.Device.Write(Hex(reply), 0, Hex(reply).Length); }
            send.Wait();
            return data;
        }

        static clsMData Request(byte maddr, byte fcode, ushort staddr, ushort adrrlen)
        {
            clsMData data = new clsMData();
            data.maddr = maddr;
            data.fcode = fcode;
            data.staddr = staddr;
            data.adrrlen = adrrlen;
            return data;
        }

        [Fact]
        public void Frames_ForEachFunction()
        {
            // A frame is address, function, start and length as big-endian words, then the CRC
            // with its low byte first, as Modbus RTU sends it. For register reads bdata holds the
            // reply's data bytes, so bdata[1] is the low byte of the first register: 5 from 00 05.
            clsMData data = Exchange(Request(0, 0x41, 0x82, 1), "00 41 00 82 00 01 5D FC", "00 41 02 00 05 51 FF");
            Assert.Equal(0, data.errcode);
            Assert.Equal(5, data.bdata[1]);

            data = Exchange(Request(1, 0x03, 0, 10), "01 03 00 00 00 0A C5 CD", "01 03 02 00 05 78 47");
            Assert.Equal(new object[] { 0, (ushort)2, (byte)5 }, new object[] { data.errcode, data.bcount, data.bdata[1] });

            data = Request(1, 0x10, 0, 2);
            // Function 0x10 sends the bcount data bytes after the byte count, here the registers
            // 0x000A and 0x0102, and the reply echoes start and quantity.
            data.bcount = 4;
            new byte[] { 0x00, 0x0A, 0x01, 0x02 }.CopyTo(data.bdata, 0);
            Assert.Equal(0, Exchange(data, "01 10 00 00 00 02 04 00 0A 01 02 53 FC", "01 10 00 00 00 02 41 C8").errcode);

            data = Request(1, 0x05, 210, 1);
            // Function 5 sends wdata, 0xFF00, for coil 210 (00 D2), and the device echoes the
            // whole frame.
            data.wdata = 0xFF00;
            Assert.Equal(0, Exchange(data, "01 05 00 D2 FF 00 2C 03", "01 05 00 D2 FF 00 2C 03").errcode);

            // Bit reads put the packed bits in bdata from index 0, so 05 sets the first and third
            // of the four.
            data = Exchange(Request(1, 0x01, 0, 4), "01 01 00 00 00 04 3D C9", "01 01 01 05 91 8B");
            Assert.Equal(new object[] { 0, (byte)5 }, new object[] { data.errcode, data.bdata[0] });
            data = Exchange(Request(1, 0x02, 0, 4), "01 02 00 00 00 04 79 C9", "01 02 01 05 61 8B");
            Assert.Equal(new object[] { 0, (byte)5 }, new object[] { data.errcode, data.bdata[0] });
        }

        [Fact]
        public void Replies_ExceptionBadCrcWrongAddressAndNone()
        {
            const string frame = "01 03 00 96 00 01 64 26";
            // An exception reply carries the function with its top bit set, 0x83, and the code 2,
            // which becomes errcode.
            Assert.Equal(2, Exchange(Request(1, 0x03, 150, 1), frame, "01 83 02 C0 F1").errcode);
            // A reply whose last CRC byte differs, a reply from address 2, and no reply at all
            // each end as ERR_NOREPLY.
            Assert.Equal(clsModbus.ERR_NOREPLY, Exchange(Request(1, 0x03, 150, 1), frame, "01 03 02 00 05 78 48").errcode);
            Assert.Equal(clsModbus.ERR_NOREPLY, Exchange(Request(1, 0x03, 150, 1), frame, "02 03 02 00 05 3C 47").errcode);
            Assert.Equal(clsModbus.ERR_NOREPLY, Exchange(Request(1, 0x03, 150, 1), frame, null).errcode);
        }

        [Fact]
        public void Connect_WithNoDeviceAnswering_ShowsErrorAndKeepsButtonsDisabled()
        {
            frmMain.COMPort.Close();
            Start();
            frmMain.COMPort.PortName = line.AppEnd;
            // The device end never answers, so connect shows one message box and leaves download,
            // upload and the System button disabled.
            Assert.Equal(new[] { "Get device name error" }, Click("tspConnect"));
            Assert.False(Get<ToolStripItem>(Main, "tspDownload").Enabled);
            Assert.False(Get<ToolStripItem>(Main, "tspUpload").Enabled);
            Assert.False(Get<ToolStripItem>(Main, "tsp_btnSystem").Enabled);
        }
    }
}
