namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum ProcedureModeEnum : int
    {
        /// <summary>
        /// None is 0 and is the default value.
        /// </summary>
        None = 0,
        Creep = 1,
        Relaxation = 2,
        // Names the TMA procedure uses: a stress parameter holds the load (creep), a strain or
        // displacement parameter holds the deformation (relaxation)
        NA = None,
        Static = Creep,
        Dynamic = Relaxation
    };
}
