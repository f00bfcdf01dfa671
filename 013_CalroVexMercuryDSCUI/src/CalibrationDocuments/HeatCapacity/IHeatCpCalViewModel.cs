/*
 * Declares a settable heat capacity calibration summary property for view models.
 */
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity
{
    public interface IHeatCpCalViewModel
    {
        ICalibrationSummaryBase HeatCpSummary { get; set; }
    }
}
