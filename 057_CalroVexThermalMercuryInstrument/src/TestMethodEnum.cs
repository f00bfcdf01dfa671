namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum TestMethodEnum
    {
        /// <summary>
        /// CalibrateOnly is 0 and is the default value.
        /// </summary>
        CalibrateOnly,
        VerifyOnly,
        CalibrateAndVerify,
        // The name the TMA RH FEP node routes calibration results by
        Calibration = CalibrateOnly
    }
}
