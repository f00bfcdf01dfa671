namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// How the points of a linear ramp are given (ProcedureLinearPointCountType): 0 is a step increment,
    /// as the ARES point counting reads it.
    /// </summary>
    public enum LinearPointCountType
    {
        Increment = 0,
    }
}
