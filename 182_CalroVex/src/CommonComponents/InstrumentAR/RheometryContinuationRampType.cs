namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// RheometryContinuationRampType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum RheometryContinuationRampType
    {
        Flow = 0,
        DataSamplingWithDuration = 1,
    }
}
