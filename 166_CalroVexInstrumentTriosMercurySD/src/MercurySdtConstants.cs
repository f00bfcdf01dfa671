// Constants the SDT instrument (TriosMercurySdtInstrument) reads records and signal lists by,
// written from their caller. MercurySubrecord.SUB_CHANGE_SEGMENT is the id of the GET record that
// carries the modified procedure, the id the SDT cortex node gets the modified procedure by
// (0x03000001). The MercuryConstants test types are of our own choosing: the SDT procedure types
// of SDTInstrument.GetProcedureOfType that match each name.
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentTriosMercurySDT
{
    /// <summary>
    /// Ids of the SDT GET records the instrument handles itself.
    /// </summary>
    public enum MercurySubrecord
    {
        SUB_CHANGE_SEGMENT = 0x03000001,
    }

    /// <summary>
    /// SDT test types that take the extended modulated signal lists in multi sampling mode.
    /// </summary>
    public static class MercuryConstants
    {
        public const MercuryProcedureType SDT_ISO_TYPE = MercuryProcedureType.ModulatedTGQuasiIsothermal;
        public const MercuryProcedureType SDT_STEP_TYPE = MercuryProcedureType.StandardStepwiseIsothermal;
        public const MercuryProcedureType SDT_HEAT_CAPACITY_TYPE = MercuryProcedureType.CalibrationRevHeatCapacity;
        public const MercuryProcedureType SDT_MDSC_TYPE = MercuryProcedureType.ModulatedConventional;
        public const MercuryProcedureType DSC_STEP_TYPE = MercuryProcedureType.ModulatedQuasiIsothermal;
        public const MercuryProcedureType DSC_HEAT_TYPE = MercuryProcedureType.ModulatedHeatOnly;
        public const MercuryProcedureType DSC_DOUBLE_STEP_TYPE = MercuryProcedureType.ModulatedTGConventional;
    }
}
