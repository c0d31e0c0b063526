namespace SMS_Utility
{
    /// <summary>
    /// The levels of tvwSysPars that frmMain compares a node's Level with.
    /// </summary>
    public enum clsTREEINDEX
    {
        SYSTEM = 1,     //System, ComInfo (under Project)
        SUBITEM = 2     //COM1, COM2 (under ComInfo)
    }
}
