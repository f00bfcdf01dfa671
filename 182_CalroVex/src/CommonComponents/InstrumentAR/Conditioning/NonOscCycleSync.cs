namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// NonOscCycleSync ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum NonOscCycleSync
    {
        None = 0,
    }
}
