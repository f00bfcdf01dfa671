namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// CreepMode ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum CreepMode
    {
        StressRelax = 0,
    }
}
