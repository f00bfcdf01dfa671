using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Motor Control Interface
    /// 
    /// Project         : Ares
    /// 
    /// File            : IMotorControl.cs
    /// 
    /// Created         : 2006
    /// </summary>

    public interface IMotorControl : IInstrControlBase
    {

        // Current Values

        /// <summary>
        /// Queryable commanded state of Motor
        /// 
        /// PR 49550
        /// </summary>
        int MotorOp { get; }

        /// <summary>
        /// Read-back values; the *Cmd setters below do not change them directly.
        /// </summary>
        double CurrPos { get; }

        /// <summary>
        /// Reported frequency of oscillation.
        /// </summary>
        double CurrFreq { get; }

        /// <summary>
        /// Reported magnitude of the current motion.
        /// </summary>
        double CurrMag { get; }

        /// <summary>
        /// Reported velocity.
        /// </summary>
        double CurrVel { get; }

        // set point for apropriate mode

        double PosCmd { get; set; }

        /// <summary>
        /// Each set point is used only by the mode that needs it when DoCmd runs.
        /// </summary>
        double FreqCmd { get; set; }

        /// <summary>
        /// Magnitude set point for the chosen mode.
        /// </summary>
        double MagCmd { get; set; }

        /// <summary>
        /// Strain set point for strain-driven modes.
        /// </summary>
        double StrainCmd { get; set; }

        /// <summary>
        /// Strain rate set point for ramp modes.
        /// </summary>
        double StrainRateCmd { get; set; }

        /// <summary>
        /// Velocity set point for steady modes.
        /// </summary>
        double VelCmd { get; set; }

        /// <summary>
        /// Torque set point for stress-driven modes.
        /// </summary>
        double TqCmd { get; set; }

        // command applied when DoCmd() invoked

        MotorControlCmd MotorCmdStatus { get; set; }

        // turn off for engineering calibration use only

        bool MotorPower { get; set; }

        // Commands

        bool DoCmd(MotorControlCmd cmd);

        /// <summary>
        /// Test before DoCmd; the same command may be refused in some motor states.
        /// </summary>
        bool CanDoCmd(MotorControlCmd cmd);

        // manual mode forces maximum ks = 1.0 etc for cal work

        bool ManualFlag { get; set; }

        // push geometry computations down to motor

        bool PushGeometry(out double ks, out double kt);

    };


}
