/*
 * Extends the base calibration data tab with one selected calibration summary, chosen from a list
 * of available summaries, along with polynomials keyed by float and displayed rows.
 */
using System.Collections.Generic;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.CalData
{
	public interface IRuboTgaCalibrationDataTabViewModel : IBaseCalibrationDataTabViewModel
	{
		ICalibrationSummaryBase SelectedCurieCalData { get; set; }

		List<ICalibrationSummaryBase> AvailableCurieCalData { get; set; }

		/// <summary>
		/// Each float key maps to its own list of FloatPropertyChangeWrapper items.
		/// </summary>
		Dictionary<float, List<FloatPropertyChangeWrapper>> BindablePolynomials { get; set; }

		List<DisplayableCurie> DisplayedCurieCal { get; set; }
	}
}
