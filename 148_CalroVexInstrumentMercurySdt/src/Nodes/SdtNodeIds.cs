// Ids the SDT nodes use, written from their callers (SDTCortexNode, SDTTransducerNode).
// EventId: the log event numbers of the settings the cortex node logs, taken from the matching
// entries of CalroVex.ThermalResources.NotificationNumber (the DSC cortex logs the exotherm
// direction under 2538 too). ControlId: SDT transducer command and status ids; the status ids and
// the furnace life get id are those of the SDT status/command classes, the rest are of our own
// choosing (each get id pairs with its status id as 0x0300.... with 0x0302....; actions are free
// 0x0301.... ids).
namespace CalroVex.InstrumentMercurySdt.Nodes
{
    /// <summary>
    /// Log event numbers of the SDT cortex node.
    /// </summary>
    public enum EventId : ushort
    {
        ExoThermDownSet = 2538,
        LowSoftLimitChanged = 2565,
        HighSoftLimitChanged = 2566,
        sdtThermocoupleTypeChanged = 2567,
        InstrumentSamplingModeSet = 2568,
    }

    /// <summary>
    /// SDT transducer command and status ids.
    /// </summary>
    public enum ControlId : uint
    {
        CmdTransducerGetTareStatus = 0x03001003,
        CmdTransducerGetPreWeighStatus = 0x0300100D,
        CmdTransducerGetPreWeighData = 0x0300100E,
        CmdTransducerGetFurnaceLifeParameters = 0x0300102E,
        CmdTransducerStartTare = 0x0301100A,
        CmdTransducerForceTare = 0x0301100B,
        CmdTransducerStartPreWeigh = 0x0301102B,
        CmdTransducerStartPreWeighCal = 0x0301102C,
        CmdTransducerStopPreWeigh = 0x0301102D,
        CmdTransducerResetFurnaceLife = 0x0301102E,
        StatusTransducerTare = 0x03021003,
        StatusTransducerTareState = 0x03021004,
        StatusTransducerPreWeigh = 0x0302100D,
        StatusTransducerPreWeighData = 0x0302100E,
    }
}
