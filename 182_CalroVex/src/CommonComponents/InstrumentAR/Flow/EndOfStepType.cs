namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// EndOfStepType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum EndOfStepType
    {
        Rotate = 0,
        Idle = 1,
    }
}
