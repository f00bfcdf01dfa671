namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// FlowEndOfStep ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum FlowEndOfStep
    {
        Continue = 0,
        Stop = 1,
    }
}
