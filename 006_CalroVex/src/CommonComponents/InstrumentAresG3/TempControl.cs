using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public enum TempControlCmd
    {
        Unknown = 0,
        TempOn,
        TempOff,
        IsoTherm,
        Ramp,
        FCOAir,
        FCOGas,
        FCOLN2,
        FCOLN2Air,
        FCOLN2Gas,
        CircToggle,
        FCOLightToggle,
        LN2FillToggle,
        LN2RapidToggle,
        PurgeGas1,
        PurgeGas2,
        PurgeGas12,
        // Names the G3 control panels use; where a member above does what the panel asks, the name is that member.
        FCO_Chiller = 17,
        FCO_Standard = 18,
        GOF_Solenoid = 19,
        LG_Solenoid = 20,
        LN2_OptFlash = LN2FillToggle,
        LN2_Rapid = LN2RapidToggle,
        None = 23,
        OvenOff = TempOff,
        OvenOn = TempOn,
        Oven_Solenoid = 26,
        Toggle_OvenLight = FCOLightToggle
    }

    public enum TempControlOp
    {
        Unknown = 0,
        Error,
        Off,
        StandBy,
        IsoTherm,
        Ramp
    }

    /// <summary>
    /// TempControlStat is an ordinal status, not a bitmask. Its numbers do not match the
    /// TempStatBitDef masks with the same names; for example, OnTemp is 2 here and 0x0002 there
    /// only by coincidence, and TempLow is 3 here but 0x0004 there.
    /// </summary>
    public enum TempControlStat
    {
        Unknown = 0,
        TempOff,
        OnTemp,
        TempLow,
        TempHi,
        LN2Fill,
        LN2Rdy,
        GasOk,
        OvenClosed,
        OvenOpened,
        OvenNotPark,
        Error,
        OverUserTemp,
        LowPressure,
        CircError,
        TempPwrOff,
        // Names the G3 control panels use; where a member above does what the panel asks, the name is that member.
        LN2insufficient = 16,
        Off = TempOff
    }

    /// <summary>
    /// These are single-bit masks into a status word. Bits 0x0100 to 0x1000 and 0x4000 to 0x8000
    /// are not named. Without [Flags], a combined status such as OnTemp | GasOk (0x22) has no name
    /// of its own.
    /// </summary>
    public enum TempStatBitDef
    {
        TempCmdExe = 0x0001,
        OnTemp = 0x0002,
        TempLow = 0x0004,
        TempHi = 0x0008,
        LN2Rdy = 0x0010,
        GasOk = 0x0020,
        OvenClosed = 0x0040,
        OvenNotPark = 0x0080,
        FillCmd = 0x2000,
        Error = 0x10000,
        OverUserTemp = 0x20000,
        LowPressure = 0x40000,
        CircError = 0x80000
    }

    /// <summary>
    /// Invalid is -1, so the valid devices start at Oven = 0 and the enum's default value (0) is
    /// Oven, not Invalid.
    /// </summary>
    public enum TempDeviceID
    {
        Invalid = -1,
        Oven = 0,
        Peltier,
        EHP,
        Bath,
        PeltierCou,
        FCOEVF
    }

    /// <summary>
    /// DMARHInvld is 20, then RSAImmersion jumps to 32, leaving 21 to 31 unused. Unknown (0) and
    /// None (1) are different values.
    /// </summary>
    public enum TempDeviceType
    {
        Unknown = 0,
        None,
        OvenAir,
        OvenGas,
        OvenLN2,
        OvenLN2Air,
        OvenLN2Gas,
        OvenOff,
        Bath,
        Peltier,
        EHP,
        PeltierCou,
        DmaFurnace,
        DmaPurge,
        DmaNPC,
        DmaGCA,
        DmaACS2,
        DmaACS3,
        DmaACS4,
        DmaRH,
        DMARHInvld,
        RSAImmersion = 32,
        // flow-controlled (FCP) devices
        FCPTcontainer,
        FCPTsolidfixture,
        FCP_LN2_p2,
        FCP_LN2_p3,
        FCP_LN2_TA0,
        FCP_TA0,
        // forced-convection oven (FCO) variants and APS; values follow on from FCP_TA0
        FCO,
        FCO_C,
        FCO_H,
        FCO_CH,
        FCO_CL,
        FCO_CM,
        FCO_HM,
        APS,
        // Further names the G3 control panels use (values follow the G2 enum of the same name).
        GOF = 49,
        LSTImmersionFluidCooling = 50
    }

    public enum TempFCOOpt
    {
        NoChng = 0,
        Disable,
        AirOn,
        GasOn,
        LN2On,
        LN2Air,
        LN2Gas,
        EnvGasOff,
        EnvGas1,
        EnvGas2,
        EnvGas12,
        CircOn,
        // Further names the G3 control panels use (values follow the G2 enum of the same name).
        Oven = 12
    }

    public enum TempOuterLoopCntrl
    {
        Default = 0,
        UpperLower,
        Upper,
        Lower,
        AuxTemp,
        SrcCntrl,
        UndefOne,
        UndefTwo
    }

    public enum LN2Status
    {
        Disabled = 0,
        Off,
        Ready,
        Filling,
        Run,
        RunRapid,
        Error,
        LN2Idle,
        FillLN2,
        RapidCoolLN2,
        PulsedFill,
        // Names the G3 temperature panel uses for the states above.
        CompLN2Cooling = Run,
        LN2Tank_Filled = Ready,
        LN2Tank_Filling = Filling,
        LN2_RapidChill = RunRapid
    }

    public enum OvenLN2Opt
    {
        None = 0,
        AresLN2,
        AresG2LN2,
        UnUsed3,
        AresChiller,
        // Names the G3 control panels use; where a member above does what the panel asks, the name is that member.
        Chiller = AresChiller,
        DewarAttached = 6,
        Fixed = 7,
        No = None
    }

    /// <summary>
    /// Temperature Accessory Types
    /// </summary>
    public enum TempAccyDevice
    {
        /// <summary>
        /// The TCorr values pair each Off with an On exactly 10 higher; for example, TCorrUpperOff
        /// = 11 and TCorrUpperOn = 21. The FCO entries use 0 to 2.
        /// </summary>
        FCOLight = 0x00,
        FCOCamLight = 0x01,
        FCOCamFocus = 0x02,
        TCorrAllOff  = 10,
        TCorrUpperOff,
        TCorrLowerOff,
        TCorrMidOff,
        TCorrPeltierOff,
        TCorrAllOn = 20,
        TCorrUpperOn,
        TCorrLowerOn,
        TCorrMidOn,
        TCorrPeltierOn,

        // only for IRD
        TCorrExtPRTOff = 25,
        /// <summary>
        /// The ExtPRT pair does not follow the +10 rule: Off is 25 and On is 26.
        /// </summary>
        TCorrExtPRTOn = 26,

        /// <summary>
        /// TCCorrUnDef is 0, the same value as FCOLight. A value of 0 cannot be told apart at
        /// runtime, and a switch cannot list both as separate cases.
        /// </summary>
        TCCorrUnDef = 0x00

    }

    public interface ITempControl : IInstrControlBase
    {
        bool DoCmd(TempControlCmd cmd);
        TempControlStat TempStat { get; } // Current Status
        TempDeviceType TempDevice { get; }
        TempControlOp TempCmdOp { get; }
        LN2Status LN2Stat { get; }
        OvenLN2Opt LN2Opt { get; }
        bool IsFCO { get; }
        bool IsFCOLN2 { get; }
        bool IsFCOImmersion { get; }
        bool IsTempCmdChecked(TempControlCmd cmd);
        /// <summary>
        /// SetPtTemp and RampRate report the values in effect. SetPtCmd and RampCmd are the
        /// editable command values.
        /// </summary>
        double SetPtTemp { get; }
        double RampRate { get; }
        double SampleTemp { get; }

        /// <summary>
        /// For Editing the uiSetPt only
        /// </summary>
        double SetPtCmd { get; set; }
        double RampCmd { get; set; }
        /// <summary>
        /// Get the Camera light level as percent
        /// </summary>
        int CameraLight{ get; }

        /// <summary>
        /// Set the Camera light level as percent [0-100]
        /// </summary>
        int CameraLightCmd { get; set; }

    }
}
