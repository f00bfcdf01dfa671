/*
 * Codes the dielectric ramp kinds as the integers 0 to 11. Each value is given explicitly, so
 * reordering members keeps their values.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum DielectricRampType
    {
        PeakHold = 0,
        Sweep = 1,
        Transient = 2,
        Ramp = 3,
        FlowPeakHold = 4,
        FlowRateRamp = 5,
        FlowRateSweep = 6,
        FlowTransient = 7,
        FixedFrequency = 8,
        FixedTemperature = 9,
        FrequencySweep = 10,
        TimeSweep = 11,
    }
}
