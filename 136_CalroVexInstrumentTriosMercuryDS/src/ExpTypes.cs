using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    /// <summary>
    /// Procedure types of the DSC calibration analysis zones.
    /// </summary>
    public static class ExpTypes
    {
        /// <summary>
        /// The T1 (thermal T-zero) calibration zone.
        /// </summary>
        public const ProcedureType ThermalTzero = ProcedureType.TZeroCalibration;
    }
}
