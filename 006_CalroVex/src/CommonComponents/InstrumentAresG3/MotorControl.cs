using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Stop is 0, so an uninitialised MotorControlCmd field reads as Stop. Pending and Error are
    /// status values reported through MotorCmdStatus alongside the commands.
    /// </summary>
    public enum MotorControlCmd
    {
        Stop = 0,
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
        Error,
        Disabled,
        SineStrnAcq,
        PushGeom,
        DoManualStdy,
        DoManualOsc,
        DoManualCreep,
        DoManualPos,
        ZeroMotor,
        SineStress,
        ZeroDisplacement,
        LockHomePos,
        CmdDisplacement,
        Pending,
        // Names the G3 control panels use: each is the command above that does what the panel asks.
        GotoOrientificationAngleCmd = LockHomePos,
        Lock = MotorLock,
        ManualOscilliation = DoManualOsc,
        NoCmd = Stop,
        Release = MotorDamped,
        SetPosition = DoManualPos,
        SetPositionAngular = DoManualPos,
        SetPositionStrain = DoManualPos,
        SetVelocity = DoManualStdy,
        Unlock = Stop,
        Velocity = DoManualStdy,
        ZeroMotorPosition = ZeroMotor,
        // Reset mode passed to DoMotorStop (value follows the G2 enum of the same name: the motor's zero, as doMotorZero sends).
        MotorResetCmd = 0x0010
    }

    /// <summary>
    /// Run is 0 and so is the default. These values are distinct from the MotorControlCmd
    /// numbering, even where names such as Disabled repeat.
    /// </summary>
    public enum MotorControlStateType
    {
        Run = 0,
        Locked,
        OpenLoop,
        Damped,
        Off,
        Disabled,
        // Name the G3 motor panel uses for the locked state.
        Lock = Locked
    }

    public interface IMotorControl : IInstrControlBase
    {
        /// <summary>
        /// MotorOp is exposed as an int, so callers cast it to the matching state enum themselves.
        /// </summary>
        int MotorOp { get; }    // MotorControlState
        double CurrPos { get; }
        double CurrFreq { get; }
        double CurrMag { get; }
        double CurrVel { get; }
        double PosCmd { get; set; }
        double FreqCmd { get; set; }
        double MagCmd { get; set; }
        double StrainCmd { get; set; }
        double StrainRateCmd { get; set; }
        double VelCmd { get; set; }
        double TqCmd { get; set; }
        MotorControlCmd MotorCmdStatus { get; set; }
        bool MotorPower { get; set; }
        /// <summary>
        /// CanDoCmd lets a caller check whether a command is accepted before issuing it with DoCmd.
        /// Both report the outcome as a bool rather than by throwing.
        /// </summary>
        bool DoCmd(MotorControlCmd cmd);
        bool CanDoCmd(MotorControlCmd cmd);

        /// <summary>
        /// ManualFlag, This flag is use to signal if the instrument can move the motor manually 
        /// or it must wait for the instrumentment procedure/script to relinquish the motor
        /// to manual control again.
        /// </summary>
        /// <remarks>This flags may be exclusively case comm angle sweep procedure.
        /// During the sweep motor operation is the most important part of the process, and we don't
        /// want the user to interrupt or override the motor with manual commands from UI.
        /// While in the Sweep mode, the manual motor actions are disabled. Once the sweep is complete, we should
        /// re-enable manual interaction for the motor.
        /// </remarks>
        bool ManualFlag { get; set; }

        /// <summary>
        /// The ks and kt values are returned through out parameters. Read them only when the method
        /// returns true.
        /// </summary>
        bool PushGeometry(out double ks, out double kt);

    }
}
