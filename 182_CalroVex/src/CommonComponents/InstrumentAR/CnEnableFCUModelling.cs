namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// CnEnableFCUModelling ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum CnEnableFCUModelling
    {
        DISABLED = 0,
        ENABLED = 1,
    }
}
