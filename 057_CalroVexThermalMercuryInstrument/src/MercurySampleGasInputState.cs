namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// None is 0. UnSet is 4.
    /// </summary>
    public enum MercurySampleGasInputState : int
    {
        None = 0,
        SourceOne = 1,
        SourceTwo = 2,
        AuxiliaryInput = 3,
        UnSet = 4
    }
}
