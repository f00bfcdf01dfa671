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
        GapHoldStop = 34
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
        Calibrating = 3,
        OscillationManual = 4,
        Ideling = 5,
        Idle = 6,
        Nothing = 7,
        SingleFrequencySweepTestRunning = 8,
        ManualOscillation = 9,
        None = 10,
        RunningExperiment = 11,
        ManualSegments = 12,
    }

    /// <summary>
    /// these are the same order numbers as the standard version of this app
    /// </summary>
    public enum GapSettingType
    {
        UseMeasuredGap = 0, MatchGap = 1, TareGap = 2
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

    #endregion Enums
}
