namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// ConditioningTypes ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ConditioningTypes
    {
        HumidityConditioning = 0,
        InterfacialPumpConditioning = 1,
        ConditioningMicroscope = 4,
    }
}
