namespace CalroVex.CommonComponents.RheologyGeneral
{
    #region Enums

    /// <summary>
    /// Flag bits for StageError, so several errors can be set at once.
    /// </summary>
    public enum StageErrorBits : int
    {
        None = 0,
        Stop = 1 << 0,
        Overload = 1 << 1,
        LowerLimit = 1 << 2,
        UpperLimit = 1 << 3,
        Timeout = 1 << 4
    }

    /// <summary>
    /// The numeric values are the command codes and must stay fixed; 23 is not used.
    /// </summary>
    public enum StageCommand : int
    {
        Idle = 0,
        SendToTop = 1,
        ZeroTool = 2,
        ZeroGap = 3,
        StepOff = 4,
        SingleStepUp = 5,
        SingleStepDn = 6,
        StepUp = 7,
        StepDn = 8,
        SlewUp = 9,
        SlewDn = 10,
        TareNormal = 11,
        Stop = 12,
        GotoGapCmd = 13,
        AdjustForce = 14,
        HoldForce = 15,
        AdjustCmdForce = 16,
        HoldCmdForce = 17,
        RemoveTare = 18,
        SetSlewRates = 19,
        SetMaxForce = 20,
        GotoGeomGap = 21,
        RaiseHead = 22,
        GotoLoadingGap = 24,
        TareToGeom = 25,
        GapCloseLinear = 26,
        GapCloseForce = 27,
        GapCloseLog = 28,
        GapCloseNudge = 29,
        GapClose = 30,
        GotoTrimGap = 31,
        GapForce = 32,
        GapHold = 33,
        GapHoldStop = 34,
        ClearTransducerTare = 35,
        DisableGap = 36,
        GoToGeometryGap = 37,
        GoToPosition = 38,
        HeadDown = 39,
        HeadStop = 40,
        HeadUp = 41,
        MoveToSafePos = 42,
        None = 43,
        SetGap = 44,
        Tare = 45,
        TareTransducer = 46,
        TrimGap = 47,
        AUTOTENSION = 48,
        BACKOFF = 49,
        BACKPRESSURE = 50,
        CRCL = 51,
        EITHERCLOSE = 52,
        EITHERTENSION = 53,
        FORCECLOSE = 54,
        FORCEHOLD = 55,
        GAPCMDS = 56,
        GAPFORCE = 57,
        GAPHENCKY = 58,
        GAPRATE = 59,
        GEOMGAPCMD = 60,
        GEOMGAPTARE = 61,
        GOTOZERO = 62,
        GetGEOMGAPCMD = 63,
        HOLD = 64,
        HOLD_STOP = 65,
        INCYCLE = 66,
        INIT = 67,
        MOVEP = 68,
        MOVEV = 69,
        NONE = 70,
        NUDGE = 71,
        SAFETENSION = 72,
        SETLOADINGGAP = 73,
        SETMAXFORCE = 74,
        SETSLEW = 75,
        SETTRIMGAP = 76,
        TARE = 77,
        TENSION = 78,
        ZEROCNTL = 79,
        GapJogDown = 80,
        GapJogUp = 81,
        GapNoop = 82,
        GapSet = 83,
        GapStop = 84,
        GapTare = 85,
        GapTranclude = 86,
        GapZero = 87,
        TareGap = 88,
        Zero = 89,
        MoveToFixtureAttachPosition = 90,
        MoveToToolSpecificPosition = 91,
        DoGapForce = 92,
        DoTareGap = 93,
        ForceSet = 94,
        GapPosition = 95,
        GoGapSmall = 96,
        GoToGap = 97,
        GoUpSmall = 98,
        HardStop = 99,
        LocateGap = 100,
        ZeroForce = 101,
        // Names the ARES G3 stage control uses; each alias is the same command as the member it names.
        NoCommand = Idle,
        DoGap = GotoGapCmd,
        GapStopCmd = GapStop,
        DoTension = TENSION,
        RateGap = GAPRATE,
        ForceGap = GAPFORCE,
        HenckyGap = GAPHENCKY,
        GapNudge = GapCloseNudge,
        TrimGapCmd = GotoTrimGap,
        SetMaxForceCmd = SetMaxForce,
        GeomGapCmd = GotoGeomGap,
        LoadingGapCmd = GotoLoadingGap,
        GapStepSlewCmd = SetSlewRates,
        SetStageStep = SetSlewRates,
        SetStageSlew = SetSlewRates,
        GeomGapTareCmd = TareToGeom,
        DoGapClose = GapClose,
        TransducerClear = ClearTransducerTare,
        ReturnZeroGap = GOTOZERO,
        TransducerTare = 102,
        SetPower = 103,
        ActivatePowerCntl = 104,
        DeactivatePowerCntl = 105,
        EngageGap = 106,
        DisengageGap = 107,
        CloseGap = 108,
        OpenGap = 109,
        DoRate = 110,
        // Names the ARES G3 control panel uses for its tare and remove-tare buttons.
        SetToForceControlSmartTare = TransducerTare,
        Default = ClearTransducerTare,
    }

    public enum AutoTensionModeType
    {
        Disabled = 0,
        SetNew = 1,
        HoldCurrent = 2,
        ThermalComp = 3,
        fromCommandedForce = 4,
        fromCurrentForce = 5,
        BackoffGap = 6,
        ZeroGap = 7,
        Hold = 8,
        Off = 9,
        Release = 10,
        Set = 11,
    }

    public enum GapForceDirType
    {
        Tension = 0,
        Compression = 1,
        Compressive = 2,
    }

    public enum RheologyInstrumentActivity
    {
        /// <summary>
        /// Explicit values, so the numbers do not change if the list is reordered.
        /// </summary>
        Normal = 0, Calibration = 1, Manual = 2,
        Calibrating = Calibration,
        OscillationManual = 4,
        Ideling = Normal,
        Idle = Normal,
        Nothing = Normal,
        SingleFrequencySweepTestRunning = 8,
        ManualOscillation = Manual,
        None = Normal,
        RunningExperiment = 11,
        ManualSegments = Manual,
        Recording = 13,
        Oscillation = Manual,
        Acq_Calibration = 15,
        RateControl = 16,
        TransducerCalibration = 17,
        ManualOscillationCritical = 18,
    }

    /// <summary>
    /// these are the same order numbers as the standard version of this app
    /// </summary>
    public enum GapSettingType
    {
        UseMeasuredGap = 0, MatchGap = 1, TareGap = 2,
        ByVelocity = 3,
        DefaultSetting = 4,
        Off = 5,
        OnHardGap = 6,
    }

    // Control what is shown in the live data message pane
    [System.Flags]
    public enum StatusDisplayItems : int
    {
        /// <summary>
        /// Single-bit flags that select items to show in the live data pane.
        /// </summary>
        None = 0, Text1 = (1 << 0), Text2 = (1 << 1), Text3 = (1 << 2), PointNumber = (1 << 3), TimeLeft = (1 << 4),
        Override = (1 << 5),
        Values = (1 << 6),

        /// <summary>
        /// These combinations add bit values, which acts like OR only because no bit is added
        /// twice: 64+1 = 65, then +16 = 81, then +32 = 113.
        /// </summary>
        WaitForValueOutsideLimits = Values + (1 << 0),
        WaitForValueInsideLimits = WaitForValueOutsideLimits + TimeLeft,
        WaitForValueInsideLimitsWithOverride = WaitForValueInsideLimits + Override,
        /// <summary>
        /// Text1 plus TimeLeft, which is 17.
        /// </summary>
        TimeToGo = (1 << 0) + TimeLeft,
        /// <summary>
        /// Names the status panel uses for the single items above.
        /// </summary>
        Text1Line = Text1, Text2Line = Text2, Text3Line = Text3, PointInfoLine = PointNumber,
        TimeLineWithOverrides = TimeLeft, TimeLineOverrideButton = Override, ValueLine = Values
    }

    /// <summary>
    /// Version stamped into ProcedureCreatedVersion and ScriptVersionId of a converted procedure.
    /// Ares_G3 is the current procedure version (2), so the G3 procedure migration does not
    /// convert the step a second time.
    /// </summary>
    public enum ScriptVersionGenioId : int
    {
        Ares_G3 = 2
    }

    /// <summary>
    /// Values of the controlled strain variable: 0 is strain, 1 is strain percent.
    /// </summary>
    public enum ControlledStrainVariable : int
    {
        Cartesian = 0,
        ControlledPercentStrain = 1
    }

    /// <summary>
    /// Values of the controlled stress variable: 0 is torque, 1 is shear stress.
    /// </summary>
    public enum ControlledStressVariable : int
    {
        Cartesian = 1,
        ControlledStress = 1
    }

    /// <summary>
    /// Int form of the dielectric and electrorheology active flags.
    /// </summary>
    public enum DielectricActive : int
    {
        Inactive = 0,
        Active = 1
    }

    /// <summary>
    /// Flow controlled variable of a step that holds the motor position.
    /// </summary>
    public enum ProcedureControlledVariable : int
    {
        ConstantDisplacement = 2
    }

    /// <summary>
    /// Flow sweep controlled variable: 2 is stress, 3 is the rate-swept torque slot.
    /// </summary>
    public enum FlowControlledVariableOptions : int
    {
        Stress = 2,
        SweepRate = 3
    }

    /// <summary>
    /// Orthogonal superposition amplitude mode (value of our own choosing).
    /// </summary>
    public enum OSPAmplModes
    {
        FixedStrainMgnitude = 1,
    }

    /// <summary>
    /// Orthogonal superposition shear mode (value of our own choosing).
    /// </summary>
    public enum OSPShearModes
    {
        Orthogonal = 1,
    }

    /// <summary>
    /// How the points of a sweep are spread (values of our own choosing).
    /// </summary>
    public enum RheologyDataPointGenerationModes
    {
        Uniform = 1,
        Log,
    }

    #endregion Enums
}
