/*
 * Steps of a weight calibration. The first 31 members take 0 to 30 by order, so inserting one
 * would renumber every member after it, and explicit values resume at 31.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum WeightCalibrationStates
    {
        Idle,
        Failed,
        OpenFurnace,
        UnloadSample,
        UserLoad,
        Load,
        CloseFurnace,
        Stabilize,
        ReadWeight,
        NextCycle,
        Verify,
        Finish,
        PanToFront,
        SetRange,
        Complete,
        CycleComplete,
        Finished,
        FurnaceClosing,
        FurnaceOpening,
        LoadPan,
        NoPan,
        /// <summary>
        /// None is 21, not 0; a field that is never assigned reads as Idle.
        /// </summary>
        None,
        RangeType,
        Ready,
        UnLoadPan,
        WaitingForUser,
        WeightCalIdle,
        WeightCalProcessSuccessful,
        WeightCalibrationBegin,
        WeightRangeStabilize,
        WeightStabilize,
        // Names the SA weight calibration screens use
        Fail = Failed,
        StateCycleComplete = CycleComplete,
        Stabilizing = Stabilize,
        CalibratingRange = SetRange,
        UserInput = 31,
        Calibrating = 32,
        FurnaceOpen = 33,
        UserFirstStepInput = 34,
        Manual = 35,
    };
}
