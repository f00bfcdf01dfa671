namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// RheologyTensionCompressionConditioningType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum RheologyTensionCompressionConditioningType
    {
        TensionOnly = 0,
        TensionOrCompression = 1,
    }
}
