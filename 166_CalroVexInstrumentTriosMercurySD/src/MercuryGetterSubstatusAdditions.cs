namespace CalroVex.InstrumentTriosMercurySDT
{
    /// <summary>
    /// Ids of the version get records an SDT results file reads: each is the version or bootloader
    /// version id of the node (MercuryTransducerNode, MercuryPCUNode, MercuryAutoSamplerNode).
    /// </summary>
    public enum MercuryGetterSubstatusAdditions : uint
    {
        TransducerVersion = 0x3001000,
        TransducerBootloaderVersion = 0x3001003,
        PCUVersion = 0x3003000,
        PCUBootLoaderVersion = 0x3003003,
        AutoSamplerVersion = 0x01002000,
        AutoSamplerBootLoaderVersion = 0x01002004,
    }
}
