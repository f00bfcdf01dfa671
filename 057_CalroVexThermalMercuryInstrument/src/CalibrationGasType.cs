namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// This is primarily used for the GDM. GDM may contain up to 3 calibration tables that differentiate between characteristics of Helium vs Nitrogen gas.
    /// </summary>
    public enum CalibrationGasType
    {
        /// <summary>
        /// Passed to IBaseMercuryGDM to choose the table for one gas.
        /// </summary>
        Nitrogen = 0,
        Helium
    }
}
