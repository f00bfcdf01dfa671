namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// ControlNormalForceSetInitialValue ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ControlNormalForceSetInitialValue
    {
        DoNotSetInitialValue = 0,
    }
}
