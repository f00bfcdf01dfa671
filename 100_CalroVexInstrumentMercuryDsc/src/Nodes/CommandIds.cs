using CalroVex.InstrumentMercuryTypesDsc;

namespace CalroVex.InstrumentMercuryDsc.Nodes
{
    /// <summary>
    /// Names of the DSC command ids the cortex node and service page send directly; each value is
    /// the matching id in DSCCommsSubCommandId, and ToString() gives the command name.
    /// </summary>
    public enum CommandIds : uint
    {
        CreateInitialProcedure = DSCCommsSubCommandId.DSCCmdGetProcedureAction,
        GetInitialMultiSampleProcedure = DSCCommsSubCommandId.DSCCmdGetMultiSampleProcedureAction,
        ModifyProcedure = DSCCommsSubCommandId.DSCCmdModifyProcedureCommand,
        ModifyMultiSampleProcedure = DSCCommsSubCommandId.DSCCmdModifyMultiSampleProcedureCommand,
        GetModifyProcedure = DSCCommsSubCommandId.DSCCmdGetModifyProcedureCommand,
        GetModifyMultiSampleProcedure = DSCCommsSubCommandId.DSCCmdGetModifyMultiSampleProcedureCommand,
        DSCCmdGetPanFactorsCommand = DSCCommsSubCommandId.DSCCmdGetPanFactorsCommand,
        DSCCmdGetEinsteinConstantsCommand = DSCCommsSubCommandId.DSCCmdGetEinsteinConstantsCommand,
        DSCCmdGetCellConstantCalibrationCommand = DSCCommsSubCommandId.DSCCmdGetCellConstantCalibrationCommand,
        DSCCmdGetIsoKcellCalibrationCommand = DSCCommsSubCommandId.DSCCmdGetIsoKcellCalibrationCommand,
    }
}
