/*
 * Declares the service page contract over IMercuryInstrument. It gathers the application,
 * calibration, signal and test services, apply and reset commands, tab selection, instrument file
 * clearing options, and GDM calibration tables. Each of the eight gas line tables appears twice
 * under matching names. The first form is an observable collection of GdmCalTableRepresentation
 * rows. The second, prefixed Instrument, is a Dictionary keyed by float.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface ICommonServicePageViewModel : IViewModel<IMercuryInstrument>
	{
        ICommand Apply { get; }
		ICommand Reset { get; }
		
		string InstrumentSerialNumber { set; get; }

		/// <summary>
		/// Takes the selection as an int index, and unlike the other members it is a method, not a
		/// property.
		/// </summary>
		void RefreshGDM(int SelectedItem);

		IApplicationService ApplicationService { get; }

		ICalibrationService CalibrationService { get; }
		ISignalsService SignalService { get; }
		ITestService TestService { get; }

		int SelectedTabIndex { get; set; }
		ObservableCollection<MercuryKnownFileType> InstrumentFileClearOptions { get; }
		/// <summary>
		/// Nullable so that no file type can be selected. Valid choices come from
		/// InstrumentFileClearOptions.
		/// </summary>
		MercuryKnownFileType? SelectedInstrumentFileClearFileType { get; set; }
		ICommand CsvFile { get; }
		ObservableCollection<GdmCalTableRepresentation> BaseNitrogen { get; set; }
		ObservableCollection<GdmCalTableRepresentation> BaseHelium { get; set; }
		ObservableCollection<GdmCalTableRepresentation> SampleNitrogen { get; set; }
		ObservableCollection<GdmCalTableRepresentation> SampleHelium { get; set; }
		ObservableCollection<GdmCalTableRepresentation> WetLine1Nitrogen { get; set; }
		ObservableCollection<GdmCalTableRepresentation> WetLine2Nitrogen { get; set; }
		ObservableCollection<GdmCalTableRepresentation> DryLine1Nitrogen { get; set; }
		ObservableCollection<GdmCalTableRepresentation> DryLine2Nitrogen { get; set; }
		/// <summary>
		/// Float keys are matched by exact equality, so two readings that differ only in their last
		/// bits land in separate entries. Callers must look up with the identical float value.
		/// </summary>
		Dictionary<float,int> InstrumentBaseNitrogen { get; set; }
		Dictionary<float,int> InstrumentBaseHelium { get; set; }
		Dictionary<float,int> InstrumentSampleNitrogen { get; set; }
		Dictionary<float,int> InstrumentSampleHelium { get; set; }
		Dictionary<float,int> InstrumentWetLine1Nitrogen { get; set; }
		Dictionary<float,int> InstrumentWetLine2Nitrogen { get; set; }
		Dictionary<float,int> InstrumentDryLine1Nitrogen { get; set; }
		Dictionary<float,int> InstrumentDryLine2Nitrogen { get; set; }

		DisplayPanelTypes TypeToSend { get; set; }
	}
}
