namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
    /// <summary>
    /// FlowSamplingRateType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum FlowSamplingRateType
    {
        Time = 0,
        Points = 1,
    }
}
