/*
 * Declares a settable TzeroSummary and a read-only IsMultiSample flag.
 */
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Tzero
{
	public interface ITzeroCalViewModel
	{
        ICalibrationSummaryBase TzeroSummary { get; set; }

        bool IsMultiSample { get; }
	}
}
