using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc
{
    /// <summary>
    /// The DSC test types a procedure preamble's Test_TestType is checked against.
    /// </summary>
    public static class TestOptionDSC
    {
        public const MercuryProcedureType Standard = MercuryProcedureType.Standard;
        public const MercuryProcedureType BaselineVerification = MercuryProcedureType.BaselineVerification;
        public const MercuryProcedureType BaselineVerificationManufacturing = MercuryProcedureType.BaselineVerificationManufacturing;
    }
}
