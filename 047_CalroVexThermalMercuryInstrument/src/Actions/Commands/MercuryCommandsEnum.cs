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

        // The heat exchanger's set is 0x0201000E (MercuryCmdSetHeatExchangerEnableCommand).
        MercuryCmdGetHeatExchangerEnableType = 0x0200000E,

        // GDM node ids of our own choosing (no file gives them), following the GDM node's
        // get 0x01008xxx / set 0x01018xxx ids in use (up to 0x800C).
        MercuryGDMCmdSetWetLineDACType = 0x0101800D,
        MercuryGDMCmdGetWetLineDACType = 0x0100800D,
        MercuryGDMCmdSetDryLineDACType = 0x0101800E,
        MercuryGDMCmdGetDryLineDACType = 0x0100800E,
        MercuryCmdGDMSetWetLineFlowRateType = 0x0101800F,
        MercuryCmdGDMGetWetLineFlowRateType = 0x0100800F,
        MercuryCmdGDMSetDryLineFlowRateType = 0x01018010,
        MercuryCmdGDMGetDryLineFlowRateType = 0x01008010,
        MercuryCmdGDMSetGasTypeType = 0x01018011,
        MercuryCmdGDMGetGasTypeType = 0x01008011,
        MercuryGDMCmdSetCalibration = 0x01018012,
        MercuryGDMCmdGetCalibration = 0x01008012,
        MercuryCmdGDMSetBalanceValveVoltageType = 0x01018013,
        MercuryCmdGDMSetSampleValveVoltageType = 0x01018014,
        MercuryCmdGDMSetControlValveSettingType = 0x01018015,
    }
}
