namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// UppTemperatureControlMode ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum UppTemperatureControlMode
    {
        Manual = 0,
    }
}
