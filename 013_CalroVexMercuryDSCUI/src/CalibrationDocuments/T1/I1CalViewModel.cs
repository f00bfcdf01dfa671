/*
 * Declares a settable T1Summary calibration summary for implementing view models.
 */
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.T1
{
    public interface I1CalViewModel
    {
        ICalibrationSummaryBase T1Summary { get; set; }
    }
}
