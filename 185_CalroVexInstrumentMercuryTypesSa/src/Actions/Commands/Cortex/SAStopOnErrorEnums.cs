namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    /// <summary>
    /// StopOnError word of SASetStopOnSauratorFluidCommand / SAGetStopOnSauratorFluidResponse:
    /// what a run does when the saturator reservoir runs low.
    /// </summary>
    public enum SAStopOnSauratorFluidEnum : uint
    {
        NoStopOnLowReservoir = 0,
        StopLowReservoirResumeNoFill = 1,
        StopLowReservoirResumeOnFillSat = 2,
    }

    /// <summary>
    /// StopOnError word of SASetStopOnAuxGasConcCommand: what a run does when the auxiliary gas
    /// concentration is low.
    /// </summary>
    public enum SAStopOnAuxGasConcEnum : uint
    {
        DontStopLowConc = 0,
        ResumeLowConc = 1,
        StopRunLowConc = 2,
    }

    /// <summary>
    /// PumpEnable value of SASetMakeupPumpEnableCommand / SAGetMakeupPumpEnableResponse.
    /// </summary>
    public enum SAPumpEnableEnum : uint
    {
        Disable = 0,
        Enable = 1,
    }
}
