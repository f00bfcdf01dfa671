using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels
{
	/// <summary>
	/// Service calibration tab; everything it shows comes from the calibration service.
	/// </summary>
	public interface IServiceTabViewModel : IViewModel<ICalibrationService>
	{
	}
}
