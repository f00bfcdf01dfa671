namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// ActualErrors ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ActualErrors
    {
        InstrumentMeterMissingError = 31640,
        InstrumentNotEnabledError = 31641,
    }
}
