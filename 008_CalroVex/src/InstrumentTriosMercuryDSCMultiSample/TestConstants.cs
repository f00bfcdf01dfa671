namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
    /// <summary>
    /// Constants of the multi-sample DSC test records.
    /// </summary>
    internal static class TestConstants
    {
        /// <summary>
        /// The test holds pan and sample masses in micro units; the sample record holds units (as
        /// the single-sample DSC scales them, by .000001).
        /// </summary>
        public const double DbMultiplierFromMicroToUnit = .000001;
    }
}
