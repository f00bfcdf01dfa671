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
        // Names the G2 control panels and menu use: each is the command above that does what they ask.
        GotoOrientificationAngleCmd = LockHomePos,
        Lock = MotorLock,
        ManualOscilliation = DoManualOsc,
        NoCmd = Stop,
        RSET_POSN = ZeroMotor,
        Release = MotorDamped,
        SetPosition = DoManualPos,
        SetPositionAngular = DoManualPos,
        SetPositionStrain = DoManualPos,
        SetVelocity = DoManualStdy,
        Unlock = Stop,
        Velocity = DoManualStdy,
        ZeroMotorPosition = ZeroMotor,
        // Not a command: the stop bits the RSA's reset button passes to DoMotorStop, the motor's zero (as doMotorZero sends).
        MotorResetCmd = 0x0010,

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
        Lock = Locked,

    }

}
