// Stands in for the RMV-514 device: it plays one device with Modbus RTU on a serial path (one end
// of a pseudo-terminal pair), so that SMS_Utility can be run and tested without the hardware.
// Registers 0-149 settings (flash kept in memory), 150-199 read-only status, 200-207 SIM codes;
// coils 0-3 outputs, 209 save to flash, 210 reset, 211 factory settings; inputs 0-3.
// Usage: mono DeviceStub.exe PORT [--type 514] [--firmware TEXT] [--csq 0-31|99] [--di 0101]
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Text;

static class DeviceStub
{
    const int SettingsCount = 150;
    const int SimCodeStart = 200;
    const int RegisterCount = 208;
    const int RegMAddr = 130, RegType = 150, RegNetState = 151, RegCSQ = 152, RegFirmware = 153;
    const int FirmwareBytes = 16;
    const int CoilUpdate = 209, CoilReset = 210, CoilRecover = 211;
    const int IOCount = 4;
    const int NetStateConnected = 4;
    const double NetStateStepSeconds = 3;

    static ushort[] regs = new ushort[RegisterCount];
    static ushort[] flash = new ushort[SettingsCount];
    static bool[] coils = new bool[IOCount];
    static bool[] inputs = new bool[IOCount];
    static Stopwatch sinceReset = Stopwatch.StartNew();
    // The address it answers at: register 130 as written with 0x10, or as loaded at start and reset.
    static int address;
    static int shownState;

    static void Main(string[] args)
    {
        regs[RegType] = 514;
        regs[RegCSQ] = 99;
        for (int i = 1; i + 1 < args.Length; i += 2)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "--type": regs[RegType] = ushort.Parse(value); break;
                case "--firmware": PutText(RegFirmware, value, FirmwareBytes); break;
                case "--csq": regs[RegCSQ] = ushort.Parse(value); break;
                case "--di": for (int j = 0; j < IOCount && j < value.Length; j++) { inputs[j] = value[j] == '1'; } break;
            }
        }
        Factory();
        Array.Copy(regs, flash, SettingsCount);
        address = regs[RegMAddr];

        SerialPort port = new SerialPort(args[0], 115200, Parity.None, 8, StopBits.One);
        port.Open();
        Console.WriteLine("device stand-in: type {0} at address {1} on {2}", regs[RegType], address, args[0]);
        byte[] buf = new byte[512];
        while (true)
        {
            // A frame ends when the line stays silent for 50 ms.
            port.ReadTimeout = SerialPort.InfiniteTimeout;
            int n = port.Read(buf, 0, buf.Length);
            port.ReadTimeout = 50;
            // The stub ends a frame after 50 ms of silence, whereas Modbus RTU ends it after 3.5
            // character times. Requests sent less than 50 ms apart are therefore read here as one
            // frame.
            try { while (n < buf.Length) { n += port.Read(buf, n, buf.Length - n); } }
            catch (TimeoutException) { }
            bool reset;
            byte[] reply = Serve(buf, n, out reset);
            if (reply != null) { port.Write(reply, 0, reply.Length); }
            if (reset)
            {
                Array.Copy(flash, regs, SettingsCount);
                address = regs[RegMAddr];
                Array.Clear(coils, 0, IOCount);
                sinceReset.Restart();
                Console.WriteLine("restarted: settings loaded from flash, network state 1 again");
            }
        }
    }

    // Factory settings: the parameter tables' defaults, address 1.
    static void Factory()
    {
        Array.Clear(regs, 0, SettingsCount);
        PutText(0, "1.2.3.4", 32);
        regs[16] = 502;
        PutText(17, "internet", 32);
        PutText(49, "127.0.11.22", 16);
        regs[57] = 21;
        regs[60] = 2;
        foreach (int com in new int[] { 100, 110 })
        {
            regs[com] = 2;          // 9600 in 2400...115200
            regs[com + 2] = 8;
            regs[com + 3] = 1;
        }
        regs[RegMAddr] = 1;
    }

    static void PutText(int reg, string text, int bytes)
    {
        byte[] b = new byte[bytes];
        Encoding.ASCII.GetBytes(text, 0, Math.Min(text.Length, bytes), b, 0);
        for (int i = 0; i < bytes / 2; i++) { regs[reg + i] = (ushort)((b[2 * i] << 8) | b[2 * i + 1]); }
    }

    static ushort Register(int reg)
    {
        if (reg != RegNetState) { return regs[reg]; }
        int state = Math.Min(NetStateConnected, 1 + (int)(sinceReset.Elapsed.TotalSeconds / NetStateStepSeconds));
        if (state != shownState) { Console.WriteLine("network state {0}", state); }
        shownState = state;
        return (ushort)state;
    }

    static byte[] Serve(byte[] frame, int n, out bool reset)
    {
        reset = false;
        if (n < 8 || Crc(frame, n - 2) != (frame[n - 2] | (frame[n - 1] << 8))) { Console.WriteLine("bad frame ignored"); return null; }
        byte addr = frame[0], fc = frame[1];
        if (addr != address && !(addr == 0 && fc == 0x41)) { return null; }
        Console.WriteLine("<- " + BitConverter.ToString(frame, 0, n));
        int start = (frame[2] << 8) | frame[3], count = (frame[4] << 8) | frame[5];
        List<byte> r = new List<byte> { addr, fc };
        switch (fc)
        {
            case 0x03:
            case 0x41:
                if (start + count > RegisterCount) { return Error(addr, fc, 2); }
                r.Add((byte)(2 * count));
                for (int i = 0; i < count; i++) { ushort v = Register(start + i); r.Add((byte)(v >> 8)); r.Add((byte)v); }
                break;
            case 0x01:
            case 0x02:
                if (start + count > IOCount) { return Error(addr, fc, 2); }
                bool[] bits = (fc == 0x01) ? coils : inputs;
                int b = 0;
                for (int i = 0; i < count; i++) { if (bits[start + i]) { b |= 1 << i; } }
                r.Add(1);
                r.Add((byte)b);
                break;
            case 0x10:
                if (!(start + count <= SettingsCount || (start >= SimCodeStart && start + count <= RegisterCount))) { return Error(addr, fc, 2); }
                // The byte count in frame[6] is not read. Modbus expects it to equal twice the
                // register count and answers exception 3 when it does not.
                for (int i = 0; i < count; i++) { regs[start + i] = (ushort)((frame[7 + 2 * i] << 8) | frame[8 + 2 * i]); }
                if (start <= RegMAddr && RegMAddr < start + count) { address = regs[RegMAddr]; }
                r.AddRange(new byte[] { frame[2], frame[3], frame[4], frame[5] });
                break;
            case 0x05:
                // Any value other than 0xFF00 turns the coil off here. Modbus instead answers
                // exception 3 to values other than 0xFF00 and 0x0000.
                bool on = count == 0xFF00;
                if (start < IOCount) { coils[start] = on; }
                else if (start == CoilUpdate) { if (on) { Array.Copy(regs, flash, SettingsCount); } }
                else if (start == CoilReset) { reset = on; }
                else if (start == CoilRecover) { if (on) { Factory(); } }
                else { return Error(addr, fc, 2); }
                r.AddRange(new byte[] { frame[2], frame[3], frame[4], frame[5] });
                break;
            default:
                return Error(addr, fc, 1);
        }
        return WithCrc(r);
    }

    static byte[] Error(byte addr, byte fc, byte code)
    {
        return WithCrc(new List<byte> { addr, (byte)(fc | 0x80), code });
    }

    static byte[] WithCrc(List<byte> r)
    {
        ushort crc = Crc(r.ToArray(), r.Count);
        r.Add((byte)crc);
        r.Add((byte)(crc >> 8));
        return r.ToArray();
    }

    static ushort Crc(byte[] buf, int len)
    {
        ushort crc = 0xFFFF;
        for (int i = 0; i < len; i++)
        {
            crc ^= buf[i];
            for (int j = 0; j < 8; j++) { crc = ((crc & 1) != 0) ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1); }
        }
        return crc;
    }
}
