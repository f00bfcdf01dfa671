namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// CreepType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum CreepType
    {
        VariableStress = 0,
        RepeatedCreepRecovery = 1,
    }
}
