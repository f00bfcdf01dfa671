namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Sub-command ids of the instrument commands the single-value segments send; the same ids
    /// MercuryProcedureSegmentType reads back.
    /// </summary>
    public enum MvpCommand : uint
    {
        SetFCPurgeFlow = MercuryProcedureSegmentType.MassFlow,
        SetGas = MercuryProcedureSegmentType.SelectGas,
        SetAcessoryOnOff = MercuryProcedureSegmentType.AirCool,
        MoveMovableFurnace = MercuryProcedureSegmentType.MovePan,
        MoveLid = MercuryProcedureSegmentType.MoveLid,
        SetShutterOnOff = MercuryProcedureSegmentType.ShutterStop
    }
}
