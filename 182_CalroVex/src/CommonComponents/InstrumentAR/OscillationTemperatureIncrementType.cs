namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// OscillationTemperatureIncrementType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum OscillationTemperatureIncrementType
    {
        TemperatureDelta = 0,
        IncrementSize = 1,
        NumberOfSteps = 2,
    }
}
