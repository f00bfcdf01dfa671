namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// This enumeration provides the different options for chanding the 
    /// Target Gap Monitoring Mode.
    /// </summary>
    public enum GapMonitorAction
    {
        /// <summary>
        /// Set the Gap Monitoring to <see cref="GapMonitorMode.None"/> but leave
        /// the target value as it is.
        /// </summary>
        LeaveGapValue = 1,
        /// <summary>
        /// Turn off Gap Monitoring: sets it to <see cref="GapMonitorMode.None"/>
        /// </summary>
        SwitchOff = 0
    }
}
