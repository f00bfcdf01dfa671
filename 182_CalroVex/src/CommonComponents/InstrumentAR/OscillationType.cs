namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// OscillationType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum OscillationType
    {
        FrequencyTime = 0,
        TimeSweeping = 1,
        Displacement = 2,
    }
}
