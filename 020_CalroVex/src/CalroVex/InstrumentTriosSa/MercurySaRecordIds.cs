// Ids the SA instrument (TriosSAInstrument) reads records, segments and zones by, written from its
// caller. They stand in the namespace the caller names. MercurySubstatus: the GET record of the
// procedure (the SA get procedure id, 0x4000001) and the procedure status (MercuryProcedureStatus,
// 131075). MercurySegmentType.EqmAbort: the SA step humidity abort segment
// (Catalog.IN_SAStepHumidityAbort). MercuryRampType: zone ramp types; IsothermalRamp is the SA
// standard ramp type of that name (103), the others are of our own choosing, numbered on from the
// SA standard ramp types (SAStandardRampType ends at 108).
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercurySubstatus : uint
    {
        CorteXClient_Finished = 0x4000001,
        MercuryStatus_ProcedureEnd = 131075,
    }

    public enum MercurySegmentType : uint
    {
        EqmAbort = 196738,
    }

    public enum MercuryRampType
    {
        IsothermalRamp = 103,
        TemperatureCorrection = 109,
        HumidityRampIsothermalTemp = 110,
        TemperatureRampIsothermalHumidity = 111,
        TemperatureRampConstantHumidity = 112,
        Calibration = 113,
        StepSquare = 114,
        ResTempRampWithFreqReg = 115,
    }
}
