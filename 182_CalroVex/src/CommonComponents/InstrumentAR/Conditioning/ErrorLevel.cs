namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// ErrorLevel ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ErrorLevel
    {
        System_ConditioningStepRepeatTemperature = 31650,
    }
}
