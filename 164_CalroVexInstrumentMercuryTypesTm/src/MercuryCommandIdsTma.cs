namespace CalroVex.InstrumentMercuryTypesTma
{
    /// <summary>
    /// Command ids the TMA FEP node sends and matches replies on. The TMA commands take their
    /// values from TMACommsSubCommandId; the general node ids (version, errors, upgrade,
    /// heartbeat) follow the furnace node's numbering in MercuryFEPNode.
    /// </summary>
    public enum MercuryCommandIdsTma : uint
    {
        GeneralProductInfoVersion = 0x1006004,
        GeneralProductInfoVersionBootload = 0x1006007,
        GeneralActiveErrors = 0x1006006,
        GeneralUpgradeActiveEnableCommand = 0x1016004,
        GeneralUpgradeBootloadEnableCommand = 0x1016005,
        GeneralHeartbeat = 0x1026004,
        GeneralHeartbeatRequest = 0x1006005,

        TmaFEPStartForceCal = TMACommsSubCommandId.TmaFEPStartForceCal,
        TmaFEPGetForceCal = TMACommsSubCommandId.TMAFEPGetForceCal,
        TmaCmdZeroProbeLength = TMACommsSubCommandId.TmaCmdZeroProbeLength,
        TmaCmdStartProbeCal = TMACommsSubCommandId.TmaCmdStartProbeCal,
        TmaCmdSetProbeType = TMACommsSubCommandId.TmaCmdSetProbeType,
        TmaCmdSetTemp = TMACommsSubCommandId.TmaCmdSetTemp,
        TmaCmdsetStandByTemp = TMACommsSubCommandId.TmaCmdsetStandByTemp,
        TmaCmdSetPreloadForce = TMACommsSubCommandId.TmaCmdSetPreloadForce,
        TmaCmdMeasureSampleLength = TMACommsSubCommandId.TmaCmdMeasureSampleLengthCommand,
        TMACmdGetPhaseCal = TMACommsSubCommandId.TMACmdGetPhaseCal,
        TMACmdGetOscillatoryCal = TMACommsSubCommandId.TMACmdGetOscillatoryCal,
    }
}
