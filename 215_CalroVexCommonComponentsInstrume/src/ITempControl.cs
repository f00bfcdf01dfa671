using CalroVex.ISLCode;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Temp Control Interface
    /// 
    /// Project         : Ares
    /// 
    /// File            : ITempControl.cs
    /// 
    /// Created         : 2006
    /// </summary>

    public interface ITempControl : IInstrControlBase
    {

        /// <summary>
        /// Returns false if the command is refused.
        /// </summary>
        bool DoCmd(TempControlCmd cmd);


        // Status

        TempControlStat TempStat { get; }

        /// <summary>
        /// Which temperature device is fitted.
        /// </summary>
        TempDeviceType TempDevice { get; }

        
        /// <summary>
        /// Current operation, as opposed to TempStat status.
        /// </summary>
        TempControlOp TempCmdOp { get; }

        /// <summary>
        /// LN2 status and the fitted LN2 option.
        /// </summary>
        LN2Status LN2Stat { get; }

        /// <summary>
        /// LN2 option fitted on the oven.
        /// </summary>
        OvenLN2Opt LN2Opt { get; }

        /// <summary>
        /// FCO flags set which of the FCO commands apply.
        /// </summary>
        bool IsFCO { get; }


        // this should go away and be regd @EOT from cmd status
        bool IsFCOLN2 { get; }
        /// <summary>
        /// True in FCO immersion mode.
        /// </summary>
        bool IsFCOImmersion { get; }
        /// <summary>
        /// Tells whether a toggle-type command is now on.
        /// </summary>
        bool IsTempCmdChecked( TempControlCmd cmd );

        // Current Values

        double SetPtTemp { get; }

        /// <summary>
        /// Reported ramp rate.
        /// </summary>
        double RampRate { get; }

        /// <summary>
        /// Measured sample temperature, apart from the set point.
        /// </summary>
        double SampleTemp { get; }

        // 05 07 2007  Transient checkbox control support

        double SetPtCmd { get; set; }

        /// <summary>
        /// Ramp command, sent with SetPtCmd.
        /// </summary>
        double RampCmd { get; set; }

        /// <summary>
        /// Camera light level read back; the command below sets it.
        /// </summary>
        int CameraLight { get; }

        /// <summary>
        /// Camera light level to set.
        /// </summary>
        int CameraLightCmd { get; set; }

    }

}
