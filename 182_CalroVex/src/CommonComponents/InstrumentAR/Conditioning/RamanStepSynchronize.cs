namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// RamanStepSynchronize ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum RamanStepSynchronize
    {
        SynchronizeBtwnSteps = 0,
    }
}
