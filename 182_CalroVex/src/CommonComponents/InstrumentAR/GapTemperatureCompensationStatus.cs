namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Enumeration of possible GapTemperatureCompensationStatus values
    /// </summary>
    public enum GapTemperatureCompensationStatus
    {
        /// <summary> Off value of the Gap Temperature Compensation status boolean </summary>
        Off = 0,

        /// <summary> On value of the Gap Temperature Compensation status boolean </summary>
        On = 1,

        /// <summary> Unknown value of the Gap Temperature Compensation status boolean </summary>
        Unknown = 2
    }
}
