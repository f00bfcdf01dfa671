using CalroVex.InstrumentMercuryTypesTma;

namespace CalroVex.InstrumentTriosTma
{
    /// <summary>
    /// Substatus ids of the get records a TMA results file keeps, by what they hold.
    /// </summary>
    internal enum MercuryGetKind : uint
    {
        InstanceProcedure = TMACommsSubCommandId.TMACmdGetProcedureAction,
        ProcedureGeoFactorInstrument = TMACommsSubCommandId.TmaCmdGetGeometryFactorCommand,
        ProcedureStressFactorInstrument = TMACommsSubCommandId.TmaCmdGetStressFactorCommand,
        ProcedureStrainFactorInstrument = TMACommsSubCommandId.TmaCmdGetStrainFactorCommand,
    }
}
