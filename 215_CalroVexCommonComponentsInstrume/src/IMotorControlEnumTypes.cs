namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Enumerated list of valid motor control commands
    /// </summary>
    public enum MotorControlCmd
    {

        /// <summary>
        /// Zero is Stop, so a cleared command field does not start motion.
        /// </summary>
        Stop = 0,

        /// <summary>
        /// Numeric order is the stored command value; add new commands only at the end.
        /// </summary>
        SineStrain,
        StdyRate,
        StdyTq,
        CmdAbsPos,
        CmdZeroPos,
        MotorLock,
        MotorDamped,
        MotorOff,
        TransStrain,
        TransStress,
        StrainWave,
        StressWave,
        RateRamp,
        StressRamp,
        /// <summary>
        /// Error and Disabled are status values in the same command list, not actions to request.
        /// </summary>
        Error,
        Disabled,
        SineStrnAcq,
        PushGeom,

        // manual modes

        DoManualStdy,
        /// <summary>
        /// Manual modes work with ManualFlag for calibration use.
        /// </summary>
        DoManualOsc,
        DoManualCreep,
        /// <summary>
        /// Manual position mode.
        /// </summary>
        DoManualPos,

        /// <summary>
        /// Later modes follow the manual group; keep their values fixed.
        /// </summary>
        ZeroMotor,
        SineStress,
        ZeroDisplacement,
        LockHomePos,
        CmdDisplacement,
        /// <summary>
        /// Last entry; marks a command not yet applied.
        /// </summary>
        Pending,
        GotoOrientificationAngleCmd = 29,
        Lock = 30,
        ManualOscilliation = 31,
        MotorResetCmd = 32,
        NoCmd = 33,
        RSET_POSN = 34,
        Release = 35,
        SetPosition = 36,
        SetPositionAngular = 37,
        SetPositionStrain = 38,
        SetVelocity = 39,
        Unlock = 40,
        Velocity = 41,
        ZeroMotorPosition = 42,

    }


    /// <summary>
    /// Enumerated list of valid motor control states
    /// </summary>
    public enum MotorControlStateType
    {

        /// <summary>
        /// Zero default is Run.
        /// </summary>
        Run = 0,

        /// <summary>
        /// States reported by the motor; order sets their numbers.
        /// </summary>
        Locked,
        OpenLoop,
        Damped,
        Off,
        Disabled,
        Lock = 6,

    }

}
