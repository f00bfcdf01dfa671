namespace CalroVex.InstrumentMercuryTypesTma
{
    /// <summary>
    /// Ids of the calibration get commands whose replies a TMA results file keeps, by the
    /// calibration they read.
    /// </summary>
    public enum MercuryCommandID : uint
    {
        GetForceCal = TMACommsSubCommandId.TMAFEPGetForceCal,
        GetProbeCal = TMACommsSubCommandId.TmaCmdGetProbeCal,
        GetOCalMount = TMACommsSubCommandId.TMACmdGetOscillatoryCal,
        GetPhaseCal = TMACommsSubCommandId.TMACmdGetPhaseCal,
        GetStageMotorCal = TMACommsSubCommandId.TmaCmdGetStageMotorCal,
        GetCTECalConstants = TMACommsSubCommandId.TmaCmdGetCTECalConstant,
    }
}
