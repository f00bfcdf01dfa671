namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.Enums
{
    /// <summary>
    /// Substatus codes of DSC get records: a get record carries the sub-command id of the get
    /// command that produced it.
    /// </summary>
    public enum MercuryDscSubStatusCode : uint
    {
        DSC_HEAT_FLOW_TYPE = DSCCommsSubCommandId.DSCCmdGetHeatFlowTypeCommand,
    }
}
