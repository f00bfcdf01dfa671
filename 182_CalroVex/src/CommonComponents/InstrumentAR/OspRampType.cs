namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// OspRampType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum OspRampType
    {
        OscillationFrequencySweep = 0,
        OscillationAmplitudeSweep = 1,
        OscillationTimeSweep = 2,
        OscillationTemperatureRamp = 3,
        OscillationPeakHold = 4,
        FlowFrequencySweep = 5,
        FlowAmplitudeSweep = 6,
        FlowTimeSweep = 7,
        FlowTemperatureRamp = 8,
        FlowPeakHold = 9,
    }
}
