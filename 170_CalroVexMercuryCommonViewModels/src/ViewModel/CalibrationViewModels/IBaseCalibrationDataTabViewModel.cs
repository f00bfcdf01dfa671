/*
 * Declares the calibration data tab contract over ICalibrationService. It exposes the application
 * and instrument services, the selected calibration set and the last selected calibration data,
 * and commands to set, unset, apply from file, save to file, save a set and delete data.
 */
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels
{ 
	public interface IBaseCalibrationDataTabViewModel : IViewModel<ICalibrationService>
    {
        IApplicationService ApplicationService { get; }
        IMercuryInstrument InstrumentService { get; }
        /// <summary>
        /// SetCalibration and DeleteCalData have setters, unlike the other commands, so either can
        /// be replaced after construction.
        /// </summary>
        ICommand SetCalibration { get; set; }
        ICommand UnsetCalibration { get; }
        ICommand ApplyCalibrationsFromFile { get; }
        ICommand SaveAppliedCalibrationsToFile { get; }
        ICommand SaveSelectedCalSet { get; }
        ICalSet SelectedCalSet { get; set; }
        ICalibrationSummaryBase LastSelectedCalData { get; set; }
        ICommand DeleteCalData { get; set; }

    }
}
