namespace CalroVex.CommonComponents.InstrumentAresG2
{
    // Enumerated values to support temp control variable selection
    // 
    // Project         : Ares
    // 
    // File            : ITempControlEnumTypes.cs
    // 
    // Created         : 2006

    /// <summary>
    /// Enumerated list of valid CommandTempStatus cmd codes
    /// </summary>
    public enum TempControlCmd
    {

        /// <summary>
        /// Zero is Unknown, not a command.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Temp on.
        /// </summary>
        TempOn,
        /// <summary>
        /// Temp off.
        /// </summary>
        TempOff,
        /// <summary>
        /// Isotherm.
        /// </summary>
        IsoTherm,
        /// <summary>
        /// Ramp.
        /// </summary>
        Ramp,

        // immersion mode

        FCOAir,
        /// <summary>
        /// FCO gas.
        /// </summary>
        FCOGas,
        /// <summary>
        /// FCO LN2.
        /// </summary>
        FCOLN2,
        /// <summary>
        /// FCO LN2 air.
        /// </summary>
        FCOLN2Air,
        /// <summary>
        /// FCO LN2 gas.
        /// </summary>
        FCOLN2Gas,

        // Commands

        CircToggle,
        /// <summary>
        /// FCO light toggle.
        /// </summary>
        FCOLightToggle,
        /// <summary>
        /// LN2 fill toggle.
        /// </summary>
        LN2FillToggle,   // 1518-7861
        /// <summary>
        /// LN2 rapid toggle.
        /// </summary>
        LN2RapidToggle,  // 1518-7863

        // 1527-3198

        PurgeGas1,
        /// <summary>
        /// Purge gas 2.
        /// </summary>
        PurgeGas2,
        /// <summary>
        /// Purge gas 1 and 2.
        /// </summary>
        PurgeGas12,
        FCO_Chiller = 17,
        FCO_Standard = 18,
        GOF_Solenoid = 19,
        LG_Solenoid = 20,
        LN2_OptFlash = 21,
        LN2_Rapid = 22,
        None = 23,
        OvenOff = 24,
        OvenOn = 25,
        Oven_Solenoid = 26,
        Toggle_OvenLight = 27,

    }


    /// <summary>
    /// Enumerated list of valid TempControlOp values
    /// </summary>
    public enum TempControlOp
    {

        /// <summary>
        /// Zero is Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Error.
        /// </summary>
        Error,
        /// <summary>
        /// Off.
        /// </summary>
        Off,
        /// <summary>
        /// Standby.
        /// </summary>
        StandBy,
        /// <summary>
        /// Isotherm.
        /// </summary>
        IsoTherm,
        /// <summary>
        /// Ramp.
        /// </summary>
        Ramp

    }


    /// <summary>
    /// Enumerated list of valid tempstatus values
    /// </summary>
    public enum TempControlStat
    {

        /// <summary>
        /// Zero is Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Temp off.
        /// </summary>
        TempOff,
        /// <summary>
        /// On temp.
        /// </summary>
        OnTemp,
        /// <summary>
        /// Temp low.
        /// </summary>
        TempLow,
        /// <summary>
        /// Temp high.
        /// </summary>
        TempHi,
        /// <summary>
        /// LN2 filling.
        /// </summary>
        LN2Fill,
        /// <summary>
        /// LN2 ready.
        /// </summary>
        LN2Rdy,
        /// <summary>
        /// Gas ok.
        /// </summary>
        GasOk,
        /// <summary>
        /// Oven closed.
        /// </summary>
        OvenClosed,
        /// <summary>
        /// Oven opened.
        /// </summary>
        OvenOpened,
        /// <summary>
        /// Oven not parked.
        /// </summary>
        OvenNotPark,
        /// <summary>
        /// Error.
        /// </summary>
        Error,
        /// <summary>
        /// Over user temp.
        /// </summary>
        OverUserTemp,
        /// <summary>
        /// Low pressure.
        /// </summary>
        LowPressure ,
        /// <summary>
        /// Circulator error.
        /// </summary>
        CircError,
        /// <summary>
        /// Temp power off.
        /// </summary>
        TempPwrOff,
        LN2insufficient = 16,
        Off = 17,

    }

    /// <summary>
    /// Enumerated list of valid TempDeviceID values
    /// </summary>
    public enum TempDeviceID
    {

        /// <summary>
        /// -1 marks no valid device; real devices start at 0.
        /// </summary>
        Invalid = -1,

        /// <summary>
        /// Oven.
        /// </summary>
        Oven = 0,

        /// <summary>
        /// Peltier.
        /// </summary>
        Peltier = 1,

        /// <summary>
        /// EHP.
        /// </summary>
        EHP = 2,

        /// <summary>
        /// Bath.
        /// </summary>
        Bath = 3,

        /// <summary>
        /// Peltier Couette.
        /// </summary>
        PeltierCou = 4,

        /// <summary>
        /// FCO EVF.
        /// </summary>
        FCOEVF = 5

    }

    /// <summary>
    /// Enumerated list of valid TempAccyDevice values
    /// </summary>
    public enum TempAccyDevice
    {

        /// <summary>
        /// FCOLight and TCCorrUnDef are both 0, so a 0 value cannot tell them apart.
        /// </summary>
        FCOLight=0,
        /// <summary>
        /// FCO camera light.
        /// </summary>
        FCOCamLight=1,
        /// <summary>
        /// FCO camera focus.
        /// </summary>
        FCOCamFocus=2,
        /// <summary>
        /// Off codes are 10 to 14, on codes 20 to 24.
        /// </summary>
        TCorrAllOff=10,
        /// <summary>
        /// Upper off.
        /// </summary>
        TCorrUpperOff=11,
        /// <summary>
        /// Lower off.
        /// </summary>
        TCorrLowerOff=12,
        /// <summary>
        /// Middle off.
        /// </summary>
        TCorrMidOff=13,
        /// <summary>
        /// Peltier off.
        /// </summary>
        TCorrPeltierOff=14,
        /// <summary>
        /// On codes mirror the off codes plus 10, e.g. TCorrUpperOff 11 and TCorrUpperOn 21.
        /// </summary>
        TCorrAllOn=20,
        /// <summary>
        /// Upper on.
        /// </summary>
        TCorrUpperOn=21,
        /// <summary>
        /// Lower on.
        /// </summary>
        TCorrLowerOn=22,
        /// <summary>
        /// Middle on.
        /// </summary>
        TCorrMidOn=23,
        /// <summary>
        /// Peltier on.
        /// </summary>
        TCorrPeltierOn=24,
        /// <summary>
        /// External PRT codes 25 and 26 follow.
        /// </summary>
        TCorrExtPRTOff=25,
        /// <summary>
        /// External PRT on.
        /// </summary>
        TCorrExtPRTOn = 26,
        /// <summary>
        /// Shares 0 with FCOLight.
        /// </summary>
        TCCorrUnDef = 0,
        AccyCorr = 27,
        AccyNoCorr = 28,
        ChillerCorr = 29,
        ChillerNoCorr = 30,
        LowerToolCorr = 31,
        LowerToolNoCorr = 32,
        OvenCorr = 33,
        OvenNoCorr = 34,
        UpperToolCorr = 35,
        UpperToolNoCorr = 36,
        Lower_TableOff = 37,
        Lower_TableOn = 38,
        Middle_TableOff = 39,
        Middle_TableOn = 40,
        Peltier_TableOff = 41,
        Peltier_TableOn = 42,
        Upper_TableOff = 43,
        Upper_TableOn = 44,

    }

    /// <summary>
    /// Enumerated list of valid OvenLN2Opt values
    /// </summary>
    public enum OvenLN2Opt
    {

        /// <summary>
        /// Values are positions; UnUsed3 holds 3 so AresChiller stays at 4.
        /// </summary>
        None = 0,
        /// <summary>
        /// Ares LN2.
        /// </summary>
        AresLN2,
        /// <summary>
        /// Ares G2 LN2.
        /// </summary>
        AresG2LN2,
        /// <summary>
        /// Placeholder keeping the next value at 4.
        /// </summary>
        UnUsed3,
        /// <summary>
        /// Ares chiller.
        /// </summary>
        AresChiller,
        Chiller = 5,
        DewarAttached = 6,
        Fixed = 7,
        No = 8,

    }

    /// <summary>
    /// Enumerated list of valid LN2Status values
    /// </summary>
    public enum LN2Status
    {

        /// <summary>
        /// Zero is Disabled.
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// Off.
        /// </summary>
        Off,

        /// <summary>
        /// Ready.
        /// </summary>
        Ready,

        /// <summary>
        /// Filling.
        /// </summary>
        Filling,

        /// <summary>
        /// Regular fill run.
        /// </summary>
        Run,           //september 2013, regular fill mode
        /// <summary>
        /// Rapid run.
        /// </summary>
        RunRapid,

        /// <summary>
        /// Error.
        /// </summary>
        Error,
        FillOn = 7,
        FillWaitStable = 8,
        AirRapidCool = 9,
        GasRapidCool = 10,
        RapidCool = 11,
        CompLN2Cooling = 12,
        LN2Tank_Filled = 13,
        LN2Tank_Filling = 14,
        LN2_RapidChill = 15,

    }
}
