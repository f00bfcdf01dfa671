namespace CalroVex.CommonComponents.InstrumentAR
{

    /// <summary>
    /// Possible Gap Control values.
    /// Can be sent using the Control Parameter of the Gap Control Command as follows << <see cref="ArRealTimeCommand.GapControlCmdControl"/>
    /// </summary>
    public enum GapControlCommand
    {
        /// <summary>
        /// The implicit values start at None = 0 and are sent as a number, so add new commands only
        /// at the end.
        /// </summary>
        None,
        Stop,
        SetGap,
        ZeroGap,
        Up,
        Down,
        ApplyNormalForce,
        RaiseHead,
        GoToGeometryGap,
        StopControlNormalForce,
        GoToTrimGap,
        ForceZeroGap,
        TrimmerOff,
        TrimmerUp,
        TrimmerDown,
        GoTo = SetGap,
    }
}
