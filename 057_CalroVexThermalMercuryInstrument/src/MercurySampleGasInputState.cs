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
        UnSet = 4,
        EPC_OUT1 = 5,
        EPC_OUT2 = 6,
        Gas1 = 7,
        Gas2 = 8,
        GasInput1 = 9,
        NoGas = 10,
        GasOne = Gas1,
        GasTwo = Gas2,
        // SDT names: the sample gas is source one, the purge gas source two.
        Sample = SourceOne,
        Purge = SourceTwo,
        Both = 11,
        // Names the TMA and SDT parts use for the same inputs
        SourceOneSelected = SourceOne,
        GasTypeNotSet = UnSet,
        Port1 = SourceOne,
        Port2 = SourceTwo,
        SampleGas1 = SourceOne,
        SampleGas2 = SourceTwo,
        Auxiliary = AuxiliaryInput,
    }
}
