namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Unit conversions used when sending motor values to the instrument.
    /// </summary>
    internal static class AlpineConstants
    {
        /// <summary>
        /// Micrometres in one metre.
        /// </summary>
        public const double MetersToUmConversion = 1e6;
    }
}
