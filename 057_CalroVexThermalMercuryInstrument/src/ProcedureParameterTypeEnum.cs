namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum ProcedureParameterTypeEnum : int
    {
        /// <summary>
        /// None is 0 and is the default value.
        /// </summary>
        None = 0,
        Force = 1,
        Stress = 2,
        Strain = 3,
        Displacement = 4,
        ParameterDensity = 5,
        // Names the TMA test uses for the same types
        NONE = None,
        FORCE = Force,
        STRESS = Stress,
        STRAIN = Strain
    };
}
