namespace CalroVex.InstrumentMercuryTypesDsc
{
    /// <summary>
    /// Substatus of the FEP node's get records (the sub-command id of the get command).
    /// </summary>
    public enum KeywordsFEP : uint
    {
        GET_FEP_COOLER_TYPE = DSCCommsSubCommandId.DSCCmdGetFEPCoolerTypeCommand,
    }

    /// <summary>
    /// Substatus of the cortex node's DSC get records (the sub-command id of the get command).
    /// </summary>
    public enum KeywordsCortex : uint
    {
        GET_DSC_PROCEDURE = DSCCommsSubCommandId.DSCCmdGetProcedureAction,
        GET_DSC_HEAT_FLOW_TYPE = DSCCommsSubCommandId.DSCCmdGetHeatFlowTypeCommand,
    }

    /// <summary>
    /// Substatus of the GDM node's get records (the sub-command id of the get command,
    /// DSCCmdGDMGetStopOnFlowErrorAction).
    /// </summary>
    public enum KeywordsGDM : uint
    {
        GET_STOP_ON_FLOW_ERROR = 0x01008004,
    }
}
