namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// AceType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum AceType
    {
        StepStrainRamp = 0,
        VariableStressRamp = 1,
        Transient = 2,
    }
}
