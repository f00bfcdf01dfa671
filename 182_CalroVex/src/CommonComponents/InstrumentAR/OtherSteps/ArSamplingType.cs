namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>
    /// ArSamplingType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ArSamplingType
    {
        Log = 0,
    }
}
