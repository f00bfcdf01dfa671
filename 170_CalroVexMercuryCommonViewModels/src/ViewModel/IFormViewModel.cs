/*
 * Declares the procedure form contract over ITestService. It exposes instrument and calibration
 * services, a test mode list and commands for segment editing, token and signal selection, file
 * paths, creating, saving and loading. It also carries a settable title and row height.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface IFormViewModel : IViewModel<ITestService>
    {
        IMercuryInstrument InstrumentService {get;}
        ICalibrationService CalibrationService { get; }
        /// <summary>
        /// Each entry pairs a MercuryTestMode value with a string.
        /// </summary>
        List<KeyValuePair<MercuryTestMode, string>> TestModeList { get; }
        bool IsEnabled { get; }
        ICommand EditSegmentsCommand { get; }
        ICommand CancelEditSegmentsCommand { get; }
        ICommand TokenSelectionCommand { get; }
        ICommand SignalSelectionCommand { get; }
        ICommand DefaultFilePathCommand { get; }
        ICommand SelectFilePathCommand { get; }
        ICommand CreateNewCommand { get; }
        /// <summary>
        /// GridLength is the WPF grid sizing type, so this value can be bound directly to a row
        /// height in a Grid.
        /// </summary>
        GridLength StandardRowHeight { get; set; }
        string Title { get; set; }
        ICommand SaveProcedureCommand { get; }

        ICommand LoadProcedureCommand { get; }
    }
}
