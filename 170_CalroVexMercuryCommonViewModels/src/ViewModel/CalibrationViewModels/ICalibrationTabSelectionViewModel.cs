/*
 * Declares the calibration tab selection contract over ICalibrationService. Both services can be
 * set after construction, and CalSetupText is read-only.
 */
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels
{
	public interface ICalibrationTabSelectionViewModel : IViewModel<ICalibrationService>
	{
		IApplicationService ApplicationService { get; set; }

		IMercuryInstrument InstrumentService { get; set; }

		string CalSetupText { get; }
	}
}
