namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum TestMethodEnum
    {
        /// <summary>
        /// CalibrateOnly is 0 and is the default value.
        /// </summary>
        CalibrateOnly,
        VerifyOnly,
        CalibrateAndVerify
    }
}
