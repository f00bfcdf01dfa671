namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// ControlledRampType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ControlledRampType
    {
        UniformControlledRate = 0,
    }
}
