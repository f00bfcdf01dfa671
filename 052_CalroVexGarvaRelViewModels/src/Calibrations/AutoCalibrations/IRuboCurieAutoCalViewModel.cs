/*
 * Defines the bindable surface of a calibration view model over ICalibrationService: a test, add
 * and remove commands for a data grid, radio and checkbox flags, and a gas line combo index.
 */
using System.ComponentModel;
using System.Windows.Input;

using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.AutoCalibrations
{
	public interface IRuboCurieAutoCalViewModel : IViewModel<ICalibrationService>, INotifyPropertyChanged
	{
		ITest CommonTest { get; set; }
		ICommand DataGridAddCommand { get; set; }
		ICommand DataGridRemoveCommand { get; set; }
		bool CalibrationRadioChecked { get; set; }
		bool VerificationRadioChecked { get; set; }
		bool VerifyAfterCalChecked { get; set; }
		bool CalIfVerifyFailsChecked { get; set; }
		/// <summary>
		/// Ramp rate and gas flow are IValidatableProperty values rather than plain numbers.
		/// </summary>
		IValidatableProperty RampRate { get; set; }
		IValidatableProperty GasFlow { get; set; }
		int GasLineComboIndex { get; set; }
	}
}
