namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// Substatus of the get records a DSC data file holds: the sub-command id of the get command
    /// whose response the record stores.
    /// </summary>
    public enum MercuryDataGetObjectIdentifier : uint
    {
        PROCEDURE = DSCCommsSubCommandId.DSCCmdGetProcedureAction,
        KCELL = DSCCommsSubCommandId.DSCCmdGetCellConstantCalibrationCommand,
    }
}
