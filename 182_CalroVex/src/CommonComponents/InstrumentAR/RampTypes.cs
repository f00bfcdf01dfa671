namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// RampTypes ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum RampTypes
    {
        RampFlowSinusoidalTemperature = 0,
        ManualOscillation = 1,
        OscillationTimeSweep = 2,
    }
}
