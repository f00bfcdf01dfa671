namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// ConditioningRealTimeRamp ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ConditioningRealTimeRamp
    {
        Conditioning_AutoTrim = 30,
    }
}
