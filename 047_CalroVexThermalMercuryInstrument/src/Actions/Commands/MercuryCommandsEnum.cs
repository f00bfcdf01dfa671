namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    /// <summary>
    /// Sub-command ids of node commands. The transducer node's ids are the same on every Mercury
    /// instrument (the TGA sub-command list uses these values): set-style commands sit at
    /// 0x0301xxxx and get-style ones at 0x0300xxxx.
    /// </summary>
    public enum MercuryCommandsEnum : uint
    {
        MercuryTransducerCmdClearTaringType = 0x03011006,
        MercuryTransducerCmdSetPanTypeForTaringType = 0x03011008,
        MercuryTransducerCmdSetPanListForPreWeighType = 0x0301101A,
        MercuryTransducerCmdGetWeightCalResultsType = 0x0300100D,
    }
}
