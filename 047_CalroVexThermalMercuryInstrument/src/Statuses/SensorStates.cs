namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    /// <summary>
    /// Enumeration to determine whether a sensor state is blocked.
    /// </summary>
    public enum SensorStates
    {
        /// <summary>
        /// Sensor is not blocked
        /// </summary>
        NotBlocked,
        /// <summary>
        /// Sensor is blocked
        /// </summary>
        Blocked,
        // Hall-effect sensors report on when blocked
        SensorOn = Blocked,
        // The autosampler door sensors report active when blocked
        Active = Blocked
    }
}
