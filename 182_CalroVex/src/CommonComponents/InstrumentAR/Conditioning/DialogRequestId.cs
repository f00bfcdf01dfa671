namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// DialogRequestId ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum DialogRequestId
    {
        DialogMessage = 1,
    }
}
