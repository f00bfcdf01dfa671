namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum GasLineEnum
    {
        /// <summary>
        /// These are zero-based, so GasLine1 is 0.
        /// </summary>
        GasLine1 = 0,
        GasLine2,
        GasLine3,
        GasLine4
    }
}
