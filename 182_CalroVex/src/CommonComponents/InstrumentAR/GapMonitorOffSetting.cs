namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The list of options available for adjusting how the Gap monitor system 
    /// will behave when the user sets them to off.
    /// <para>
    /// Options are <see cref="SwitchOff"/> which just means that the Gap Monitor Mode
    /// is set to None: <see cref="GapMonitorMode.None"/> and the target gap value is left
    /// as it is so if the user switches it on with the right key, the gap will be re-established.
    /// <see cref="LeaveGapValue"/>: Sets the Gap Monitor Mode to <see cref="GapMonitorMode.None"/>
    /// and leaves the target value as it is.
    /// </para>
    /// </summary>
    public enum GapMonitorOffSetting
    {
        /// <summary>
        /// These numbers match the same-named members of GapMonitorAction, SwitchOff = 0 and
        /// LeaveGapValue = 1, so a cast between the two enums keeps the name.
        /// </summary>
        SwitchOff = 0,
        LeaveGapValue = 1,
    }
}
