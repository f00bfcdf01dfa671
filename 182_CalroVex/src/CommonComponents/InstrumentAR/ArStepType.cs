namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// ArStepType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ArStepType
    {
        Creep = 0,
        CreepModeCreep = 1,
    }
}
