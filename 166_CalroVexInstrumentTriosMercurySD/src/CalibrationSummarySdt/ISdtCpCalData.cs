/*
 * Adds a settable MercuryHeatCpStandard selection to the SDT calibration data contract.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt
{
    internal interface ISdtCpCalData : ISdtCalData
    {
        MercuryHeatCpStandard SelectedStandard { get; set; }
    }
}
