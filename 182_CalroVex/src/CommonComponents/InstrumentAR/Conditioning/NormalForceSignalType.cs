namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// NormalForceSignalType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum NormalForceSignalType
    {
        NoSignal = 0,
        Force = 1,
    }
}
