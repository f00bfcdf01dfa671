namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// ControlRampType ids used by the AR instrument code (values of our own choosing; they follow ConditioningTypes so
    /// the conditioning ramp types stay distinct).
    /// </summary>
    public enum ControlRampType
    {
        Dielectric = 2,
        ElectroRheology = 3,
    }
}
