namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    /// <summary>
    /// ArDynamicOscillationRampType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ArDynamicOscillationRampType
    {
        Linear = 0,
        Log = 1,
    }
}
