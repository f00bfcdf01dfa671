namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Corresponds to HW_FURANCE_SENSOR_TYPE in the C Code
    /// </summary>
    public enum MercuryHeatFlowType
    {
        /// <summary>
        /// Set by position from 0. Adding a member in the middle would shift every value after it.
        /// </summary>
        Invalid,
        HeatFlowT1,
        HeatFlowT4,
        HeatFlowT4P,
        HeatFlowT4PX,
        /// <summary>
        /// LastHeatFlowType marks the end of the list. It is not a sensor type.
        /// </summary>
        LastHeatFlowType
    }
}
