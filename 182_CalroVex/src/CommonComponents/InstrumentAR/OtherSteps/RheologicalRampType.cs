namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>
    /// RheologicalRampType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum RheologicalRampType
    {
        rhRepetitiveSequence = 0,
    }
}
