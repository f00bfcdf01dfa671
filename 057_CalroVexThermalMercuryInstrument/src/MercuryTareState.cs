namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryTareState
    {
        /// <summary>
        /// Untared is 0 and is the default value. UnSet is 5.
        /// </summary>
        Untared,
        Tared,
        TareInProgress,
        TareFailed,
        Dirty,
        UnSet
    }
}
