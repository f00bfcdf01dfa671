namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// This Gap Monitor mode is used to indicate what the current Gapmonitor mode value
    /// is. The value is stored in a separate scalar.
    /// Choose the option using this call:
    /// <see cref="GapValue"/>
    /// </summary>
    public enum GapMonitorMode
    {
        /// <summary>
        /// None: just leaving the gap where it was.
        /// </summary>
        None = 0,
        /// <summary>
        /// Gap Value Mode; where you are setting the gap to remain at a certain distance.
        /// </summary>
        GapValue = 1,
        /// <summary>
        /// Normal Force Value; the reported normal force is read to a particular numeric value.
        /// </summary>
        NormalForceValue = 2,
        /// <summary>
        /// Normal Force Limit: the normal force is not allowed to exceed a value.
        /// </summary>
        NormalForceMaxLimit = 3,
        /// <summary>
        /// The target normal force used to calibrate the compliance.
        /// </summary>
        NormalForcePreload = 4,

        /// <summary>
        /// The highest mode in which normal force control is off; every mode above it controls normal force.
        /// </summary>
        GapControlDisabled = GapValue
    }
}
