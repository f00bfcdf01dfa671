namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Ramp types of thermal (TA) heat capacity calibration zones, the values
    /// MercuryHeatCapCalTransformation gives the same zones (2, or 9 for MDSC).
    /// </summary>
    public static class TARampType
    {
        /// <summary>
        /// A temperature-programmed (ramped) zone.
        /// </summary>
        public const int TemperatureProgrammed = 2;

        /// <summary>
        /// An unmodulated zone taken against time (MDSC heat capacity calibration).
        /// </summary>
        public const int TimeUnmodulated = 9;
    }

    /// <summary>
    /// Constants of thermal data file information.
    /// </summary>
    public static class DataFileInfoConstants
    {
        /// <summary>
        /// Ramp types of thermal data file zones. The value is of our own choosing (no file gives
        /// it).
        /// </summary>
        public enum RampType
        {
            ConstantRateOfChange = 1,
            Cp = 2,
            Cp2 = 3,
        }
    }
}
