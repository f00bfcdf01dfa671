namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum StopSpindleCommand
    {
        /// <summary>
        /// No means the spindle is not stopped; the other members name the way it is stopped.
        /// </summary>
        No,
        ZeroTorque,
        ZeroVelocity,
        ToggleClampSpindle,
        ZeroTorqueWaitVelocity,
        ClampSpindle,
        ZeroVelocityOnly
    }
}
