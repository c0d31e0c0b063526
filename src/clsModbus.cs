/*
 * Builds Modbus RTU requests from a clsMData, sends them on frmMain.COMPort, and writes the
 * checked reply back into the same object. SendCmd lays out the frame and its CRC, then calls
 * Exchange under a static lock. Exchange reads the reply header to learn the reply length, reads
 * the rest with ReadFull, verifies CRC, address and function, and copies read data into bdata. The
 * Mdev_ and network helpers wrap SendCmd for one-register reads and coil writes, and return true
 * only when errcode is 0.
 */
using System;
using System.IO;
using System.IO.Ports;

namespace SMS_Utility
{
    /// <summary>
    /// Modbus RTU on frmMain.COMPort: address, function, payload, CRC-16 (low byte first).
    /// </summary>
    public class clsModbus
    {
        public const int ERR_NOREPLY = 0xFF;        //no reply, bad CRC, or a reply that does not match
        public const byte FC_READCOILS = 0x01;
        public const byte FC_READINPUTS = 0x02;
        public const byte FC_READREGS = 0x03;
        public const byte FC_WRITECOIL = 0x05;
        public const byte FC_WRITEREGS = 0x10;
        public const byte FC_READDEVICE = 0x41;     //answered at address 0 as well
        public const ushort REG_MADDR = 0x82;
        public const ushort REG_DEVICETYPE = 150;
        public const ushort REG_NETSTATE = 151;
        public const ushort REG_CSQ = 152;
        public const ushort REG_FIRMWARE = 153;
        public const ushort REG_PIN = 200;
        public const ushort REG_PUK = 204;
        public const ushort COIL_UPDATE = 209;
        public const ushort COIL_RESET = 210;
        public const ushort COIL_RECOVER = 211;

        //The dialogs poll on worker threads, so one exchange at a time owns the port.
        private static readonly object PortLock = new object();
        /// <summary>
        /// Address used by GetNetworkState and WriteCoil. The two device probes always use address
        /// 0 instead.
        /// </summary>
        private byte MAddr;

        public clsModbus(byte bMAddr)
        {
            MAddr = bMAddr;
        }

        public void Update_MAddr(byte bMAddr)
        {
            MAddr = bMAddr;
        }

        public void ShowDebugMsg(string strMsg)
        {
            System.Diagnostics.Debug.WriteLine(strMsg);
        }

        /// <summary>
        /// CRC-16 with the reflected polynomial 0xA001, starting at 0xFFFF and with no final XOR.
        /// It covers only the first len bytes, so a larger buffer can be passed in.
        /// </summary>
        public static ushort CRC16(byte[] buf, int len)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= buf[i];
                for (int j = 0; j < 8; j++)
                {
                    crc = ((crc & 1) != 0) ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }

        public void SendCmd(ref clsMData data)
        {
            // The buffer holds 6 header bytes, an optional byte count, bcount data bytes and 2 CRC
            // bytes. For example, a plain read fills 8 of its 9 bytes, and len tracks how many are
            // used.
            byte[] frame = new byte[data.bcount + 9];
            int len = 0;
            frame[len++] = data.maddr;
            frame[len++] = data.fcode;
            frame[len++] = (byte)(data.staddr >> 8);
            frame[len++] = (byte)data.staddr;
            // For function 0x05 the quantity field carries the coil value instead.
            ushort wValue = (data.fcode == FC_WRITECOIL) ? data.wdata : data.adrrlen;
            frame[len++] = (byte)(wValue >> 8);
            frame[len++] = (byte)wValue;
            if (data.fcode == FC_WRITEREGS)
            {
                // For example, writing 2 registers with bcount 4 gives 6 + 1 + 4 + 2 = 13 bytes.
                frame[len++] = (byte)data.bcount;
                Array.Copy(data.bdata, 0, frame, len, data.bcount);
                len += data.bcount;
            }
            ushort crc = CRC16(frame, len);
            // The CRC goes out low byte first.
            frame[len++] = (byte)crc;
            frame[len++] = (byte)(crc >> 8);
            lock (PortLock)
            {
                data.errcode = Exchange(frame, len, data);
            }
        }

        private static int Exchange(byte[] frame, int len, clsMData data)
        {
            SerialPort port = frmMain.COMPort;
            byte[] reply = new byte[3 + 255 + 2];
            try
            {
                // Dropping stale input makes the first byte read belong to this reply.
                port.DiscardInBuffer();
                port.Write(frame, 0, len);
                // Byte 2 is the exception code, the read byte count, or the high byte of the
                // echoed address.
                ReadFull(port, reply, 0, 3);
                bool bException = (reply[1] & 0x80) != 0;
                bool bRead = !bException && data.fcode != FC_WRITECOIL && data.fcode != FC_WRITEREGS;
                // A 4-coil read reply has reply[2] = 1, so n = 4. The next call then reads n - 1 =
                // 3 more bytes: the data and the CRC. An exception reply has n = 3, and a write
                // echo has n = 6.
                int n = bException ? 3 : (bRead ? 3 + reply[2] : 6);      //reply length before the CRC
                ReadFull(port, reply, 3, n - 1);
                // The function is compared without the exception bit 0x80.
                if (CRC16(reply, n) != (reply[n] | (reply[n + 1] << 8)) || reply[0] != data.maddr || (reply[1] & 0x7F) != data.fcode)
                {
                    return ERR_NOREPLY;
                }
                // errcode becomes the device's exception code.
                if (bException) { return reply[2]; }
                if (bRead)
                {
                    data.bcount = reply[2];
                    Array.Copy(reply, 3, data.bdata, 0, data.bcount);
                }
                return 0;
            }
            catch (TimeoutException) { return ERR_NOREPLY; }
            catch (IOException) { return ERR_NOREPLY; }
        }

        /// <summary>
        /// SerialPort.Read may return fewer bytes than asked for. This loop only ends when count is
        /// reached or Read throws.
        /// </summary>
        private static void ReadFull(SerialPort port, byte[] buf, int offset, int count)
        {
            while (count > 0)
            {
                int n = port.Read(buf, offset, count);
                offset += n;
                count -= n;
            }
        }

        private clsMData ReadRegister(byte bMAddr, byte bFcode, ushort wReg)
        {
            clsMData data = new clsMData();
            data.maddr = bMAddr;
            data.fcode = bFcode;
            data.staddr = wReg;
            // A one-register reply puts its value in bdata[0] (high byte) and bdata[1] (low byte).
            data.adrrlen = 1;
            SendCmd(ref data);
            return data;
        }

        private bool WriteCoil(ushort wCoil)
        {
            clsMData data = new clsMData();
            data.maddr = MAddr;
            data.fcode = FC_WRITECOIL;
            data.staddr = wCoil;
            data.adrrlen = 1;
            // 0xFF00 means on, so each of these coils is only ever switched on.
            data.wdata = 0xFF00;
            SendCmd(ref data);
            return data.errcode == 0;
        }

        public bool Mdev_FindMAddr(out byte bMAddr)
        {
            clsMData data = ReadRegister(0x00, FC_READDEVICE, REG_MADDR);
            // The address is taken from the register's low byte.
            bMAddr = data.bdata[1];
            return data.errcode == 0;
        }

        public bool Mdev_GetDeviceName(out int iDeviceType)
        {
            clsMData data = ReadRegister(0x00, FC_READDEVICE, REG_DEVICETYPE);
            // The two bytes are joined high first. For example, 0x01 0x02 gives 258.
            iDeviceType = (data.bdata[0] << 8) | data.bdata[1];
            return data.errcode == 0;
        }

        public bool GetNetworkState(out byte bState)
        {
            clsMData data = ReadRegister(MAddr, FC_READREGS, REG_NETSTATE);
            // Only the low byte of the register is kept.
            bState = data.bdata[1];
            return data.errcode == 0;
        }

        public bool Mdev_ResetDevice()
        {
            return WriteCoil(COIL_RESET);
        }

        public bool Mdev_RecoverDefault()
        {
            return WriteCoil(COIL_RECOVER);
        }

        public bool Mdev_SavePartstoFlash()
        {
            return WriteCoil(COIL_UPDATE);
        }
    }
}
