namespace CalroVex.CommonComponents.InstrumentAresG3.CmdProxy
{
    /// <summary>
    /// Bits of the instrument run mode (ID_Glob_RunMode) the ISE run proxy tests. The bit values
    /// are our own choosing.
    /// </summary>
    [System.Flags]
    public enum InstrumentState
    {
        RUN = 0x01,
        ERROR = 0x02,
    }
}
