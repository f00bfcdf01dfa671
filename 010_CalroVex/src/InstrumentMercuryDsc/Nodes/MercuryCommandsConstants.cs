namespace CalroVex.InstrumentMercuryDsc.Nodes
{
    /// <summary>
    /// Command response timeouts, in milliseconds, used when registering command definitions.
    /// </summary>
    public static class MercuryCommandsConstants
    {
        public const int TIMEOUT_MILLI_TEN_SECONDS = 10000;
    }
}
