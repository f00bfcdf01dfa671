namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Where RealTimeResultFactoryAresG2 stands in following the instrument's program pages.
    /// </summary>
    public enum NewPageState
    {
        Startup,
        Ready,
        WaitingForInstrument,
        Running,
        Error
    }
}
