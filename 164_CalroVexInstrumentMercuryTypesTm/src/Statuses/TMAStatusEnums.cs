namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    /// <summary>
    /// Ids of the TMA statuses, as listed in TMACommsSubCommandId.
    /// </summary>
    public enum TMAStatusEnum : uint
    {
        TmaProbeControlStatus = TMACommsSubCommandId.TMAProbeControlStatus,
        TmaProbeCalibrationStatus = TMACommsSubCommandId.TMAProbeCalibrationStatus,
        TmaPhaseCalStatus = TMACommsSubCommandId.TMAPhaseCalStatus,
    }

    /// <summary>
    /// Ids of the TMA RH statuses, as listed in TMACommsSubCommandId.
    /// </summary>
    public enum TMARHStatusEnum : uint
    {
        TmaRhFepSensorStatus = TMACommsSubCommandId.TMARHFEPSensorStatus,
        TmaRhFepPurgeRingFlowCalStatus = TMACommsSubCommandId.TmaRHFEPPurgeRingFlowCalStatus,
    }

    /// <summary>
    /// Furnace position reported by the FEP.
    /// </summary>
    public enum FurnaceDownStateEnum : uint
    {
        FurnaceDownStateEnumMin = 0,
        Up,
        Down,
        Open,
        Closed,
        eFurnaceDown,
    }

    /// <summary>
    /// Step of the phase calibration reported by TMAPhaseCalStatus.
    /// </summary>
    public enum PhaseCalStateEnum
    {
        Idle = 0,
        PhaseCalStart,
        PhaseProbeCalStart,
        PhaseProbeCalEnd,
        PhaseWaitForContinuePhaseProbeCalStart,
        PhaseZeroProbeStart,
        PhaseZeroing,
        PhaseZeroingProbeDone,
        PhaseWaitingForCloseDone,
        PhaseFurnaceLowing,
        PhaseFurnaceLowingDone,
        PhaseMeasuring,
        PhaseWaitMeasureDone,
        PhaseSaveValues,
        PhaseDone,
        Error,
        PhaseCalOff,
        PhaseCalGoing,
        PhaseCalPreContactWait,
        PhaseCalPreContactMeasure,
        PhaseCalContactWait,
        PhaseCalContactMeasure,
        PhaseCalCoeff1Calc,
        PhaseCalCoeff2Calc,
        PhaseCalCoeff3Calc,
        PhaseCalSuccess,
        PhaseCalFail,
        PhaseCalCoeff1Error,
        PhaseCalCoeff2Error,
        PhaseCalCoeff3Error,
        PhaseCalExcitationError,
        PhaseCalPreContactLowForceError,
    }

    /// <summary>
    /// Outcome reported by TMAProbeCalibrationStatus.
    /// </summary>
    public enum DoneStateEnum : uint
    {
        CalibrationDone = 0,
        Passed,
    }

    /// <summary>
    /// Probe control state reported by TMAProbeControlStatus.
    /// </summary>
    public enum ProbeControlStateEnum : uint
    {
        Ready = 0,
        ProbeDown,
        ProbeUp,
        ProbeMeasuring,
        ProbeZeroing,
        ControlStop,
        Calibrating,
        ProbeUpLimitSwitch,
        ProbeDownLimitSwitch,
        ProbeInsertGaugeBlock,
        ControlStateEnumStarting,
        ControlStateEnumStopping,
        Max,
    }

    /// <summary>
    /// Probe position state reported by TMAProbeControlStatus.
    /// </summary>
    public enum ProbePositionStateEnum : uint
    {
        PositionStateEnumRetracted = 0,
        PositionStateEnumExtended,
        PositionStateEnumMoving,
        Moving,
    }

    /// <summary>
    /// Probe calibration state reported by TMAProbeControlStatus.
    /// </summary>
    public enum ProbeCalibrationStateEnum : uint
    {
    }

    /// <summary>
    /// Probe close state reported by TMAProbeControlStatus.
    /// </summary>
    public enum CloseProbeStateEnum : uint
    {
    }

    /// <summary>
    /// Probe open state reported by TMAProbeControlStatus.
    /// </summary>
    public enum OpenProbeStateEnum : uint
    {
    }

    /// <summary>
    /// State of the purge ring mass flow calibration reported by TmaRHFEPPurgeRingFlowCalStatus.
    /// </summary>
    public enum PurgeRingMassFlowStateEnum : uint
    {
        IDLE = 0,
        STARTING,
        TARING,
        SETPOINT,
        STABILIZING,
        MEASURING,
        DONE,
        FAILED,
        STOPPED,
        StateDone,
    }

    /// <summary>
    /// Step of the force calibration reported by TMAForceCalibrationStatus.
    /// </summary>
    public enum ForceStateEnum : uint
    {
        Idle = 0,
        StateInit,
        WaitZeroStart,
        ZeroingProbe,
        Starting,
        Raising,
        Averaging,
        Done,
        WaitingForUser,
        Failed,
        UserStoppedCal,
        WaitForUnclamp,
        CalibrateAt0,
        ClampAt0,
        ApplyW1,
        CalibrateAtW1,
        ClampAtW1,
        Steady,
        W1toW2,
        Cancelled,
    }

    /// <summary>
    /// Weight phase of the force calibration.
    /// </summary>
    public enum ForceWeightPhaseEnum : uint
    {
        Weight0 = 0,
        W1toW2,
        Force1toForce2,
    }

    /// <summary>
    /// Furnace motion reported by TMAFepSensorStatus (CurrentFurnaceState/PreviousFurnaceState).
    /// </summary>
    public enum FurnaceMotionStateEnum : uint
    {
        PositionEnumMin = 0,
        FurnaceDownStateEnumMin,
        Opened,
        Closed,
        Opening,
        Closing,
        OpeningFurnace,
        ClosingFurnace,
        FurnaceAtPosition,
        MovingUp,
        MovingDown,
        SlippingUp,
        SlippingDown,
        TimedOut,
        Unknown,
        FurnaceDownStateEnumMax,
    }

    /// <summary>
    /// Transition type shown on the TMA service page (TmaServicePageViewModel.TransitionTypeViewModel).
    /// </summary>
    public enum TransitionTypeEnum
    {
    }
}
