namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    /// <summary>
    /// DataRampType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum DataRampType
    {
        ConditioningTest = 0,
        PowderFlowabilityCondDown = 1,
        PowderFlowabilityUnconfined = 2,
        PowderFlowabilityConfined = 3,
        PowderFlowabilityCondUp = 4,
    }
}
