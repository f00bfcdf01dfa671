using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// RampTypes ids used by the AR instrument code: the procedure ramp types the procedure factory
    /// makes these steps for.
    /// </summary>
    public enum RampTypes
    {
        RampFlowSinusoidalTemperature = (int)FlowRampType.TemperatureRamp,
        ManualOscillation = (int)OscillationRampType.Manual,
        OscillationTimeSweep = (int)OscillationRampType.Time,
    }
}
