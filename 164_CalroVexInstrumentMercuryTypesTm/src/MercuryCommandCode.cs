namespace CalroVex.InstrumentMercuryTypesTma
{
    /// <summary>
    /// Ids of the get commands whose replies a TMA results file keeps, under the names the results
    /// file reads them by. Each takes the value of the TMA command of the same meaning.
    /// </summary>
    public enum MercuryCommandCode : uint
    {
        MCCGetProcedureAction = TMACommsSubCommandId.TMACmdGetProcedureAction,
        MCCGetInitialLength = TMACommsSubCommandId.TMACmdGetInitialLengthCommand,
        MCCGetProbeTypeId = TMACommsSubCommandId.TmaCmdGetProbeType,
        MCCGetPreLoadForce = TMACommsSubCommandId.TmaCmdGetPreloadForce,
        MCCGetPreferences = TMACommsSubCommandId.TMACmdGetPreferencesCommand,
        MCCGetFilmFiberOffset = TMACommsSubCommandId.TmaCmdGetFilmFiberOffset,
        MCHGetFepVersion = (uint)MercuryCommandIdsTma.GeneralProductInfoVersion,
        MCHGetFepCBootVersion = (uint)MercuryCommandIdsTma.GeneralProductInfoVersionBootload,
    }
}
