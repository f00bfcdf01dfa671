namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum ProcedureModeEnum : int
    {
        /// <summary>
        /// None is 0 and is the default value.
        /// </summary>
        None = 0,
        Creep = 1,
        Relaxation = 2
    };
}
