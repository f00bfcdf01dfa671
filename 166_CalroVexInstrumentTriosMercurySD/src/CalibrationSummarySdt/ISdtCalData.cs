/*
 * Contract for SDT calibration summary data that adds a settable thermocouple type to the base
 * summary and legacy-format reading interfaces.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt
{
    public interface ISdtCalData : ICalibrationSummaryBase, ILegacyFormatReadable
    {
        MercuryThermocoupleTypeEnum ThermocoupleType { get; set; }
    }
}
