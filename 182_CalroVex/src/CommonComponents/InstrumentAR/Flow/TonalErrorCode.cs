namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// TonalErrorCode ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum TonalErrorCode
    {
        NotSpecified = 31630,
    }
}
