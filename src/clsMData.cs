namespace SMS_Utility
{
    /// <summary>
    /// One Modbus exchange: the request that clsModbus.SendCmd sends and the reply it gets back.
    /// </summary>
    public class clsMData
    {
        public byte maddr;                      //device address
        public byte fcode;                      //function code
        public ushort staddr;                   //first register, coil or input
        public ushort adrrlen;                  //number of registers, coils or inputs
        public ushort bcount;                   //data bytes to write (0x10), or read by the reply
        public ushort wdata;                    //coil value of 0x05 (0xFF00 on, 0x0000 off)
        public byte[] bdata = new byte[256];    //data bytes to write, or read by the reply
        /// <summary>
        /// 0 for a good reply, the device's exception code, or clsModbus.ERR_NOREPLY.
        /// </summary>
        public int errcode;
    }
}
