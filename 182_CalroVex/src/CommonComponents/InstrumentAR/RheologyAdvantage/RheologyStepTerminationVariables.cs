namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
    /// <summary>
    /// RheologyStepTerminationVariables ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum RheologyStepTerminationVariables
    {
        None = 0,
    }
}
