/*
 * Backs an instrument service page where the user edits and applies calibration values, runs
 * transducer maintenance actions, reads cell-constant spline points, saves and loads autosampler
 * calibration points as CSV, and launches an external REST verification script. The constructor
 * reads the ECAL, room-temperature and furnace room-temperature values from the instrument and
 * falls back to zero-filled response objects when they are missing. It also subscribes to Cortex
 * property changes so background tasks keep those copies current. Real-time signal and busy-state
 * handlers are attached only between view load and unload. REST verification runs in a fixed
 * order: availability is refreshed into a URL and a status message, the run commands are enabled
 * from those values, the script starts through the first launch candidate that succeeds, and a
 * dispatcher callback records the result.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using System.Windows.Threading;
using Prism.Regions;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.MvvmApp;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Utils;

namespace CalroVex.MercurySdtViewModels.ViewModels
{
	/// <summary>
	/// Model supplies the Cortex, Transducer and AutoSampler nodes that every command below talks
	/// to. Calibration results are shown to the user in message boxes rather than returned.
	/// </summary>
	internal class ServicePageViewModel : ViewModel<IMercuryInstrument>, IServicePageViewModel {

        #region FIELDS
        /// <summary>
        /// Set on the launched script process with the value "configuration" or "full", so one
        /// script can serve both verification commands.
        /// </summary>
        private const string TriosRestVerificationModeEnvironmentVariable = "TRIOS_REST_VERIFICATION_MODE";

        private IApplicationService _applicationService;

        private readonly INotificationService        _notificationService;
        /// <summary>
        /// Records whether a non-null signal list has arrived. Command availability is then
        /// re-evaluated only on a change from null to non-null, not on every signal update.
        /// </summary>
        private          bool      _gotSignals;
        /// <summary>
        /// Kept as typed fields rather than only as ICommand so that RaiseCanExecuteChanged and
        /// ReEvaluateCanExecuteCommand can be called on them. Their public properties expose them
        /// as ICommand.
        /// </summary>
        private readonly StrongDelegateCommand<object> _runSdtRestApiVerification;
        private readonly StrongDelegateCommand<object> _runSdtRestApiVerificationConfigurationOnly;
        private readonly StrongDelegateCommand<object> _openSdtRestApiVerificationReport;
        /// <summary>
        /// The three REST verification strings start empty, and their setters turn null into "", so
        /// the IsNullOrWhiteSpace checks in the CanExecute methods see either a real value or an
        /// empty one.
        /// </summary>
        private string                               _sdtRestApiVerificationInstrumentUrl = "";
        private string                               _sdtRestApiVerificationStatusMessage = "";
        private string                               _sdtRestApiVerificationLastReportPath = "";

        #endregion

        #region PUBLIC_PROPERTIES


        /// <summary>
        /// Holds a clone of the instrument's ECAL calibration rather than the object GetCalibration
        /// returns. Edits made on the page therefore go to this copy, and Apply sends it.
        /// </summary>
        private IMercuryCalibrationBinaryReadableWritable               _ecal;
        /// <summary>
        /// The editable room-temperature calibration sent by the apply command. It is separate from
        /// _roomTemperatureOnInstrument, which only mirrors what the instrument reports.
        /// </summary>
        private IMercuryCalibrationBinaryReadableWritable               _roomTemperature;
        private List<float>                                             _realTimeSignals;
        private IMercuryCalibration                                     _roomTemperatureOnInstrument;
        private SDTCmdGetFurnaceRoomTempResponse                        _furnaceRoomTemperatureOnInstrument;
        private KCellConstantsSpline                                    _kCellSplinePoints;

        #endregion

        #region CONSTRUCTORS

        public ServicePageViewModel() {
            _applicationService        = Resolve<IApplicationService>();
            _notificationService       = Resolve<INotificationService>();
            Apply                      = new StrongDelegateCommand<object>(OnApply, CanApply);
            ApplyEcalCommand           = new StrongDelegateCommand<object>(OnApplyEcal, CanApplyEcal);
            ApplyEcalSignalsCommand    = new StrongDelegateCommand<object>(OnApplyEcalSignals, CanApplyEcalSignals);
            ApplyRoomTemperatureCommand= new StrongDelegateCommand<object>(OnApplyRoomTemperatureCommand, CanApplyRoomTemperature);
            ViewLoaded                 = new StrongDelegateCommand<object>(OnViewLoaded);
            ViewUnloaded               = new StrongDelegateCommand<object>(OnViewUnloaded);
            ForceTareCommand           = new StrongDelegateCommand<object>(OnForceTare);
            ResetFurnaceLife           = new StrongDelegateCommand<object>(OnResetFurnaceTime);
            RefreshKCellSpline         = new StrongDelegateCommand<object>(OnRefreshKCell);
            _runSdtRestApiVerification = new StrongDelegateCommand<object>(OnRunSdtRestApiVerification, CanRunSdtRestApiVerification);
            _runSdtRestApiVerificationConfigurationOnly =
                new StrongDelegateCommand<object>(OnRunSdtRestApiVerificationConfigurationOnly, CanRunSdtRestApiVerification);
            _openSdtRestApiVerificationReport = new StrongDelegateCommand<object>(OnOpenSdtRestApiVerificationReport, CanOpenSdtRestApiVerificationReport);
	        // Calibrations are read only when the Cortex is online. Offline, Ecal and
	        // RoomTemperatureOnInstrument stay null and the zero defaults below take over.
	        if (Model.Cortex.IsOnline) {
		        // A null calibration passes through both casts, and ?.Clone() then leaves Ecal
		        // null.
		        Ecal = (IMercuryCalibrationBinaryReadableWritable) ((ICloneable) Model.Cortex.GetCalibration(CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.ECAL))?.Clone();
		        RoomTemperatureOnInstrument = Model.Cortex.GetCalibration(CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.RoomTemperature);
	        }

		    // Gives the page a zero-offset ECAL object to bind to when nothing was read from the
		    // instrument.
		    if (Ecal == null)
		    {
                Ecal = new SDTCmdGetEcalResponse
                {
	                ReferenceTemperatureOffset = 0, 
	                DeltaTOffset               = 0, 
	                FurnaceTemperatureOffset   = 0
                };
		    }

		    // The editable copy takes only CorrectTemperature from the instrument, and
		    // MeasuredTemperature keeps its default. For example, an instrument CorrectTemperature
		    // of 23.5 yields an editable object with CorrectTemperature 23.5.
		    RoomTemperature = new SDTCmdGetRoomTempResponse();
            if (RoomTemperatureOnInstrument == null)
            {
                RoomTemperature = new SDTCmdGetRoomTempResponse()
                {
                    CorrectTemperature = 0,
                    MeasuredTemperature = 0
                };
            }
		    else
		    {
			    ((SDTCmdGetRoomTempResponse)RoomTemperature).CorrectTemperature = ((SDTCmdGetRoomTempResponse) RoomTemperatureOnInstrument).CorrectTemperature;
		    }

            // Subscribed once per instance, apart from the load and unload handlers. Each change
            // is handled on a background task and ignored until the Cortex node is initialized. An
            // "Ecal" change re-clones the calibration, a "RoomTemperature" change re-queries both
            // room-temperature values, and an "IsOnline" change re-evaluates command availability.
            Model.Cortex.PropertyChanged += (sender, args) =>
            {
	            Task.Factory.StartNew(() => {

	            if (!Model.Cortex.NodeInitialized) return;

	            if (args.PropertyName == "Ecal")
	            {
		            Ecal = (IMercuryCalibrationBinaryReadableWritable) ((ICloneable) Model.Cortex.GetCalibration(CalibrationTypes.ECAL)).Clone();
	            }

	            if (args.PropertyName == "RoomTemperature")
	            {
		            // Only an OK result replaces the stored value, so a failed query keeps the
		            // previous reading on screen.
		            var result = Model.SendCommand(new SDTCmdGetRoomTempCommand());
		            if (result.Result == CalroVex.MercuryDeviceSupport.InstrumentCommandResult.OK)
		            {
			            RoomTemperatureOnInstrument = result.Response as IMercuryCalibration;
		            }

		            result = Model.SendCommand(new SDTCmdGetFurnaceRoomTempCommand());
		            if (result.Result == CalroVex.MercuryDeviceSupport.InstrumentCommandResult.OK)
		            {
			            FurnaceRoomTemperatureOnInstrument =
				            result.Response as SDTCmdGetFurnaceRoomTempResponse;
		            }
	            }

	            if (args.PropertyName == "IsOnline") 
	            {
		            AssertCanExecuteChanges();
	            }
                });
            };

            // Read at construction whether or not the Cortex is online. On a non-OK result the
            // property stays null.
            var fr = Model.SendCommand(new SDTCmdGetFurnaceRoomTempCommand());
            if (fr.Result == CalroVex.MercuryDeviceSupport.InstrumentCommandResult.OK)
            {
	            FurnaceRoomTemperatureOnInstrument =
		            fr.Response as SDTCmdGetFurnaceRoomTempResponse;
            }
        }

        /// <summary>
        /// Called on view load and by RefreshKCellSpline. On a failed command the user is told and
        /// the previous spline points stay. A response of another type is ignored silently.
        /// </summary>
        private void OnRefreshKCell(object obj)
        {
	        var cmd = new SDTCmdGetCellConstantsSplineCommand();
            var res = Model.SendCommand(cmd);

            if (res.Result != MercuryDeviceSupport.InstrumentCommandResult.OK)
            {
	            TAMessageBox.Show("Values Failed", "Failed to get the KCEll spline values",
		            MessageBoxIcon.Asterisk, "Instrument get failed");
	            return;
            }

            var r = res.Response as SDTCmdGetCellConstantsSplineResponse;
            if (r != null)
            {
	            KCellSplinePoints = r.SplineValues;
            }
        }

        /// <summary>
        /// Apply is always enabled. Each branch of OnApply does its own checks.
        /// </summary>
        private bool CanApply(object arg) => true;

        /// <summary>
        /// The command parameter string selects the action. A null or unrecognized parameter falls
        /// through the switch and does nothing.
        /// </summary>
        private void OnApply(object obj)
        {
	        switch (obj as string)
	        {
		        case "ApplyFactoryDefault":
		        {
			        // The last argument is a delegate that fetches a default answer from the
			        // provider registered with the modal dialog locator. Factory defaults are
			        // applied only on a yes.
			        if (TAMessageBox.ShowYesNOMessageBox("AutoSampler Options", "Are you sure you want to apply the Factory Defaults to this autosampler?",
				        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
					        .Get<IThermal_Mercury_Sdt_MercurySdtViewModels_ModalDialogDefaultResultProvider>()
					        .MercurySdtViewModels_ViewModels_ServicePageViewModel_PromptFactoryDefaultToAutoSampler()))
			        {
				        (Model.AutoSampler as SDTASNode).ApplyMfgDefaultsToUserCalibration();
			        }

			        break;
		        }
		        case "SaveAutoSamplerCSV":
		        {
			        // The wrapper takes three delegates: one configures the dialog, one maps the
			        // result to the chosen file name, and one supplies a default result. A result
			        // other than OK leaves without writing anything.
			        using var saveFileDialog     = DialogWrapper.CreateFromCommonDialog(new System.Windows.Forms.SaveFileDialog());
			        var       (result, filePath) = saveFileDialog.ShowDialog<string>(
						        dlg =>
			                    {
				                    dlg.Filter          = "csv files (*.csv)|*.csv";
				                    dlg.FilterIndex     = 0;
				                    dlg.RestoreDirectory = true;
			                    },
						        (res, dlg) => dlg.FileName,
			                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
				                    .Get<IThermal_Mercury_Sdt_MercurySdtViewModels_ModalDialogDefaultResultProvider>()
				                    .MercurySdtViewModels_ViewModels_ServicePageViewModel_PromptSaveFileDialogOnSaveAutoSamplerCSV());

			        if (result != System.Windows.Forms.DialogResult.OK)
				        return;

			        // Creates the target folder first, so a path typed into a folder that does not
			        // exist can still be written.
			        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));
			        var    builder = new StringBuilder();

			        // Writes one "Name,Value" row per public property of the user calibration
			        // points, read through reflection in GetProperties order. For example, a float
			        // property P holding 12.5 becomes the row "P,12.5".
			        builder.AppendLine("Position,Value");
			        var userPositions = (Model.AutoSampler as SDTASNode).UserCalibrationPoints;
			        foreach (var propertyInfo in userPositions.GetType().GetProperties().ToList())
			        {
				        builder.AppendLine(propertyInfo.Name + "," + propertyInfo.GetValue(userPositions)?.ToString());
			        }

			        File.WriteAllText(filePath, builder.ToString());

			        break;
		        }
		        case "LoadAutoSamplerCSV":
		        {
			        using var openFileDialog     = DialogWrapper.CreateFromCommonDialog(new System.Windows.Forms.OpenFileDialog());
			        var       (result, filePath) = openFileDialog.ShowDialog<string>(
						        dlg =>
			                    {
				                    dlg.Filter          = "csv files (*.csv)|*.csv";
				                    dlg.FilterIndex     = 0;
				                    dlg.RestoreDirectory = true;
			                    },
						        (res, dlg) => dlg.FileName,
			                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
				                    .Get<IThermal_Mercury_Sdt_MercurySdtViewModels_ModalDialogDefaultResultProvider>()
				                    .MercurySdtViewModels_ViewModels_ServicePageViewModel_PromptOpenFileDialogOnLoadAutoSamplerCSV());

			        if (result != System.Windows.Forms.DialogResult.OK)
				        return;

			        // Lines are split on '\n' only, so any trailing '\r' stays on the value and is
			        // removed before conversion.
			        var fileContent = File.ReadAllText(filePath)
				        .Split(new[] {'\n'})
				        .Select(line => line.Split(new[] {','}).ToArray());

			        // Property names are looked up on the runtime type of the current user
			        // calibration points, and values are written into a new
			        // AutoSamplerPositionData. Rows whose first field matches no property,
			        // including the header unless a property is named Position, are skipped.
			        // Properties missing from the file keep their defaults.
			        var properties = (Model.AutoSampler as SDTASNode).UserCalibrationPoints.GetType().GetProperties().ToList();
			        var positions  = new AutoSamplerPositionData();
			        foreach (var line in fileContent)
			        {
				        var property = properties.FirstOrDefault(x => x.Name == line[0]);
				        if (property != null)
				        {
					        // Convert.ChangeType parses the text into the property's type using
					        // the current culture. For example, "12.5\r" becomes "12.5" and then
					        // 12.5 for a float property.
					        property.SetValue(positions, Convert.ChangeType(line[1].Replace("\r", ""), property.PropertyType));
				        }
			        }

			        // Only success is logged here. A false result produces no message.
			        if ((Model.AutoSampler as SDTASNode).ApplyCalPointsToUserCalibration(positions))
			        {
				        _notificationService.LogDebugMessage("Successfully set autosampler values on the instrument", true, null);
			        }

			        break;
		        }
	        }
        }

        private void OnResetFurnaceTime(object obj)
        {
	        // The boolean returned by the transducer only chooses which message text is shown.
	        var reset = ((ISDTTransducer) Model.Transducer).ResetFurnaceLife();

	        TAMessageBox.Show(reset ? "Furnace Life successfuly reset" : "Furnace Life failed to reset", "Reset Hours",
		        MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Sends the edited Ecal object as it stands, then raises "Ecal" so bindings re-read it
        /// after the attempt, whether or not it succeeded.
        /// </summary>
        public void OnApplyEcal(object arg)
        {
	        _notificationService.LogDebugButtonPressMessage("Apply ECAL button pressed from service page", false, null);

	        if (Model.Cortex.SetCalibration(Ecal))
	        {
		        TAMessageBox.Show("Successfully sent the ECAL values to the instrument", "Success",
			        MessageBoxIcon.Asterisk);
	        }
	        else
	        {
		        TAMessageBox.Show("Failed to send the ECAL values to the instrument", "Failed",
			        MessageBoxIcon.Warning);
	        }

	        RaisePropertyChanged("Ecal");
        }

        private void OnForceTare(object obj)
        {
	        var res = ((ISDTTransducer) Model.Transducer).ForceTare();

	        TAMessageBox.Show("Force Tare " + (res ? "Successful" : "Failed"), "Force Tare",
		        MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Overwrites the three offsets of the current Ecal object in place with real-time signal
        /// values at indices 84, 83 and 85, then sends it. The values stay in Ecal even if sending
        /// fails. Only an SDTCmdGetEcalResponse can be filled this way.
        /// </summary>
        public void OnApplyEcalSignals(object arg)
        {
	        _notificationService.LogDebugButtonPressMessage("Apply ECAL with real time signals button pressed from service page", false, null);
	        var cortexEcal = Ecal as SDTCmdGetEcalResponse;
	        if (cortexEcal != null)
	        {
		        cortexEcal.DeltaTOffset              = RealTimeSignals[84];
		        cortexEcal.ReferenceTemperatureOffset = RealTimeSignals[83];
		        cortexEcal.FurnaceTemperatureOffset   = RealTimeSignals[85];
		        if (Model.Cortex.SetCalibration(Ecal))
		        {
			        TAMessageBox.Show("Successfully sent the ECAL values to the instrument", "Success",
				        MessageBoxIcon.Asterisk);
		        }
		        else
		        {
			        TAMessageBox.Show("Failed to send the ECAL values to the instrument", "Failed",
				        MessageBoxIcon.Warning);
		        }
	        }
	        else
	        {
		        TAMessageBox.Show("Failed to Create the instrument command from the ECAL Interface",
			        "Failed", MessageBoxIcon.Warning);
	        }
	        RaisePropertyChanged("Ecal");
        }

        /// <summary>
        /// Enabled only while the Cortex reports online. Re-evaluated through
        /// AssertCanExecuteChanges when IsOnline changes.
        /// </summary>
        public bool CanApplyEcal(object arg)
        {
	        if (!Model.Cortex.IsOnline)
	        {
		        return false;
	        }

	        return true;
        }

        public bool CanApplyEcalSignals(object arg)
        {
	        if (!Model.Cortex.IsOnline)
	        {
		        return false;
	        }

	        // The signal list must be present and hold at least 86 entries, because
	        // OnApplyEcalSignals reads index 85. For example, 85 signals disable the command and
	        // 86 enable it.
	        return RealTimeSignals != null && !(RealTimeSignals.Count < 86);
        }

        /// <summary>
        /// Each apply stamps a new GUID and the local time on the editable object before sending
        /// it. The cast relies on the constructor having made RoomTemperature an
        /// SDTCmdGetRoomTempResponse.
        /// </summary>
        private void OnApplyRoomTemperatureCommand(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Apply Room temperature button pressed from service page", false, null);

	        var responze = (SDTCmdGetRoomTempResponse) RoomTemperature;
			responze.GUID = Guid.NewGuid();
            responze.TimeApplied = DateTime.Now;

            if (Model.Cortex.SetCalibration(responze))
	        {
                TAMessageBox.Show("Successfully Applied Room Temperature Cal", "Calibration Applied",
			        MessageBoxIcon.Asterisk);
	        }
	        else
	        {
                TAMessageBox.Show("Failed to apply Room Temperature Cal", "Calibration Failed",
			        MessageBoxIcon.Asterisk, "Instrument set failed");
            }
        }

        private bool CanApplyRoomTemperature(object arg)
        {
            if (!Model.Cortex.IsOnline)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Public Methods

        #endregion

        #region IViewModel implementation

        #endregion

        #region Public Properties

        public ICommand       Apply                       { get; private set; }
        public ICommand       ApplyEcalCommand            { get; private set; }
        public ICommand       ApplyEcalSignalsCommand     { get; private set; }
        public ICommand       ApplyRoomTemperatureCommand { get; private set; }
        public ICommand       ForceTareCommand            { get; private set; }
        public ICommand       ViewLoaded                  { get; protected set; }
        public ICommand       ViewUnloaded                { get; protected set; }

        /// <summary>
        /// Raises the change event on every set, even when the value is unchanged, so OnApplyEcal's
        /// explicit raise and this setter both refresh bindings.
        /// </summary>
        public IMercuryCalibrationBinaryReadableWritable Ecal
        {
	        get { return _ecal; }
	        set
	        {
		        _ecal = value;
		        RaisePropertyChanged("Ecal");
	        }
        }
        public IMercuryCalibrationBinaryReadableWritable RoomTemperature
        {
	        get { return _roomTemperature; }
	        set
	        {
                _roomTemperature = value;
                RaisePropertyChanged("RoomTemperature");
	        }
        }

        public IMercuryCalibration RoomTemperatureOnInstrument
        {
	        get => _roomTemperatureOnInstrument;
	        set
	        {
		        _roomTemperatureOnInstrument = value;
		        RaisePropertyChanged("RoomTemperatureOnInstrument");
	        }
        }

        /// <summary>
        /// Only a change from null to a list triggers AssertCanExecuteChanges, and a null value
        /// re-arms that trigger. For example, the sequence null, list, list, null, list
        /// re-evaluates commands twice. Usually set from a background task in
        /// RealTimeSignalChanged.
        /// </summary>
        public List<float> RealTimeSignals
        {
	        get => _realTimeSignals;
	        set
	        {
		        _realTimeSignals = value;
		        if (value != null)
		        {
			        if (!_gotSignals) 
			        {
				        _gotSignals = true;
				        AssertCanExecuteChanges();
			        }
		        }
		        else 
		        {
			        _gotSignals = false;
		        }
		        RaisePropertyChanged("RealTimeSignals");
	        }
        }
        public ICommand       ResetFurnaceLife            { get; private set; }

        /// <summary>
        /// Set only inside this class, from the constructor's initial query and from the background
        /// handler for room-temperature changes.
        /// </summary>
        public SDTCmdGetFurnaceRoomTempResponse FurnaceRoomTemperatureOnInstrument
        {
	        get => _furnaceRoomTemperatureOnInstrument;
	        private set
	        {
		        _furnaceRoomTemperatureOnInstrument = value;
		        RaisePropertyChanged("FurnaceRoomTemperatureOnInstrument");
	        }
        }
        public ICommand       RefreshKCellSpline          { get; private set; }
        public KCellConstantsSpline KCellSplinePoints
        {
	        get => _kCellSplinePoints;
	        private set
	        {
		        _kCellSplinePoints = value;
		        RaisePropertyChanged(nameof(KCellSplinePoints));
	        }
        }

        public ICommand RunSdtRestApiVerification => _runSdtRestApiVerification;

        public ICommand RunSdtRestApiVerificationConfigurationOnly => _runSdtRestApiVerificationConfigurationOnly;

        public ICommand OpenSdtRestApiVerificationReport => _openSdtRestApiVerificationReport;

        /// <summary>
        /// An equal value returns early, so no change event is raised when the availability refresh
        /// leaves the URL unchanged.
        /// </summary>
        public string SdtRestApiVerificationInstrumentUrl
        {
	        get => _sdtRestApiVerificationInstrumentUrl;
	        private set
	        {
		        if (_sdtRestApiVerificationInstrumentUrl == value)
			        return;
		        _sdtRestApiVerificationInstrumentUrl = value ?? "";
		        RaisePropertyChanged(nameof(SdtRestApiVerificationInstrumentUrl));
	        }
        }

        public string SdtRestApiVerificationStatusMessage
        {
	        get => _sdtRestApiVerificationStatusMessage;
	        private set
	        {
		        if (_sdtRestApiVerificationStatusMessage == value)
			        return;
		        _sdtRestApiVerificationStatusMessage = value ?? "";
		        RaisePropertyChanged(nameof(SdtRestApiVerificationStatusMessage));
	        }
        }

        public string SdtRestApiVerificationLastReportPath
        {
	        get => _sdtRestApiVerificationLastReportPath;
	        private set
	        {
		        if (_sdtRestApiVerificationLastReportPath == value)
			        return;
		        _sdtRestApiVerificationLastReportPath = value ?? "";
		        RaisePropertyChanged(nameof(SdtRestApiVerificationLastReportPath));
	        }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called from background tasks and setters. It passes Dispatcher so each command
        /// re-queries CanExecute on the UI thread. Commands created without a CanExecute delegate
        /// are not included.
        /// </summary>
        private void AssertCanExecuteChanges()
        {

            ApplyEcalCommand           .ReEvaluateCanExecuteCommand(Dispatcher);
            ApplyEcalSignalsCommand    .ReEvaluateCanExecuteCommand(Dispatcher);
            ApplyRoomTemperatureCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            _runSdtRestApiVerification .ReEvaluateCanExecuteCommand(Dispatcher);

            _runSdtRestApiVerificationConfigurationOnly.ReEvaluateCanExecuteCommand(Dispatcher);

            _openSdtRestApiVerificationReport.ReEvaluateCanExecuteCommand(Dispatcher);
        }

        /// <summary>
        /// Clears the URL first, so any failed check below leaves it empty and
        /// CanRunSdtRestApiVerification returns false. The checks run in order (option key,
        /// license, host support, base URL), and the first failure sets the status message and
        /// stops. A missing script still lets the URL be set, but the run commands stay disabled
        /// through their file check.
        /// </summary>
        public void RefreshSdtRestApiVerificationAvailability()
        {
	        SdtRestApiVerificationInstrumentUrl = "";

	        // Applies only when the application implements IKeyedOptionsApp. Other hosts skip this
	        // check.
	        if (CalroVex.Utils.MainApp.App is IKeyedOptionsApp keyed && !keyed.IsOptionKeysEnabled(8589934592L))
	        {
		        SdtRestApiVerificationStatusMessage =
			        "REST API verification requires the REST API option key. Enable the option in TRIOS licensing.";
		        _runSdtRestApiVerification.RaiseCanExecuteChanged();
		        _runSdtRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
		        _openSdtRestApiVerificationReport.RaiseCanExecuteChanged();
		        return;
	        }

	        // Likewise skipped unless the application implements IRestApiLicenseContext.
	        if (MainApp.App is IRestApiLicenseContext licenseContext &&
	            !licenseContext.IsRestApiHttpListenerPermitted())
	        {
		        SdtRestApiVerificationStatusMessage =
			        "REST API is not licensed for the current instrument connection. Use a serial-matched key, a demo key, disconnect the instrument, or use offline mode.";
		        _runSdtRestApiVerification.RaiseCanExecuteChanged();
		        _runSdtRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
		        _openSdtRestApiVerificationReport.RaiseCanExecuteChanged();
		        return;
	        }

	        // Unlike the two checks above, this interface is required, because it is the only
	        // source of the instrument base URL.
	        if (!(MainApp.App is ISdtRestApiVerificationHost verificationHost))
	        {
		        SdtRestApiVerificationStatusMessage = "This application host does not support REST API verification.";
		        _runSdtRestApiVerification.RaiseCanExecuteChanged();
		        _runSdtRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
		        _openSdtRestApiVerificationReport.RaiseCanExecuteChanged();
		        return;
	        }

	        // The host's reason text becomes the status message as given.
	        if (!verificationHost.TryGetSdtInstrumentRestVerificationBaseUrl(out var baseUrl, out var reason))
	        {
		        SdtRestApiVerificationStatusMessage = reason;
		        _runSdtRestApiVerification.RaiseCanExecuteChanged();
		        _runSdtRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
		        _openSdtRestApiVerificationReport.RaiseCanExecuteChanged();
		        return;
	        }

	        SdtRestApiVerificationInstrumentUrl = baseUrl;
	        var scriptPath              = GetSdtRestApiVerificationScriptPath();
	        if (!System.IO.File.Exists(scriptPath))
	        {
		        SdtRestApiVerificationStatusMessage =
			        "Verification script was not found next to TRIOS (expected RestApiVerification\\Sdt\\run_sdt_rest_validation_report.py).";
	        }
	        else
	        {
		        SdtRestApiVerificationStatusMessage =
			        "Ready. “Configuration only” runs list/validate/add/remove without furnace, gas, autosampler, or experiment start. " +
			        "“Full verification” adds furnace, gas, autosampler, and control/start|stop. Save the HTML report when prompted.";
	        }

	        _runSdtRestApiVerification.RaiseCanExecuteChanged();
	        _runSdtRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
	        _openSdtRestApiVerificationReport.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Resolved against the application's base directory, so the script must ship in a
        /// RestApiVerification\Sdt folder beside the executable.
        /// </summary>
        private static string GetSdtRestApiVerificationScriptPath()
        {
	        return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RestApiVerification", "Sdt",
		        "run_sdt_rest_validation_report.py");
        }

        /// <summary>
        /// Both run commands share this check. The file is tested on each call, so availability
        /// follows the script appearing or disappearing once CanExecute is re-queried.
        /// </summary>
        private bool CanRunSdtRestApiVerification(object _)
        {
	        if (string.IsNullOrWhiteSpace(SdtRestApiVerificationInstrumentUrl))
		        return false;
	        return System.IO.File.Exists(GetSdtRestApiVerificationScriptPath());
        }

        /// <summary>
        /// Becomes true only after a run has recorded a report path and the file exists at that
        /// path, for example when the script wrote it before timing out.
        /// </summary>
        private bool CanOpenSdtRestApiVerificationReport(object _)
        {
	        return !string.IsNullOrWhiteSpace(SdtRestApiVerificationLastReportPath) &&
	               File.Exists(SdtRestApiVerificationLastReportPath);
        }

        /// <summary>
        /// Shell execution opens the report in the program associated with its extension. The
        /// returned process is disposed at once without waiting, and start failures are shown as an
        /// error message.
        /// </summary>
        private void OnOpenSdtRestApiVerificationReport(object _)
        {
	        try
	        {
		        var psi = new ProcessStartInfo
		        {
			        FileName        = SdtRestApiVerificationLastReportPath,
			        UseShellExecute = true
		        };
		        Process.Start(psi)?.Dispose();
	        }
	        catch (Exception ex)
	        {
		        TAMessageBox.Show("Could not open the report: " + ex.Message, "REST API verification",
			        MessageBoxIcon.Error);
	        }
        }

        private void OnRunSdtRestApiVerification(object _)
        {
	        RunSdtRestApiVerificationCore(false);
        }

        private void OnRunSdtRestApiVerificationConfigurationOnly(object _)
        {
	        RunSdtRestApiVerificationCore(true);
        }

        private void RunSdtRestApiVerificationCore(bool configurationOnly)
        {
	        // Re-checks availability at run time rather than trusting the state computed at view
	        // load, because license or connection state may have changed since then.
	        RefreshSdtRestApiVerificationAvailability();
	        if (!CanRunSdtRestApiVerification(null))
	        {
		        TAMessageBox.Show(SdtRestApiVerificationStatusMessage,
			        "REST API verification", MessageBoxIcon.Asterisk);
		        return;
	        }

	        var scriptPath = GetSdtRestApiVerificationScriptPath();
	        // The default file name and title follow the mode, so reports from the two modes do
	        // not overwrite each other by default. Cancelling leaves quietly without starting
	        // anything.
	        using var dialog = new System.Windows.Forms.SaveFileDialog
	        {
		        Filter   = "HTML report (*.html)|*.html|All files (*.*)|*.*",
		        FileName = configurationOnly
			        ? "sdt_rest_queue_verification_report.html"
			        : "sdt_rest_full_verification_report.html",
		        Title = configurationOnly
			        ? "Save SDT REST queue-only verification report"
			        : "Save SDT REST full verification report"
	        };

	        if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
		        return;

	        var reportPath = dialog.FileName;
	        // Falls back to the application base directory if the script path has no directory
	        // part.
	        var scriptDir  = System.IO.Path.GetDirectoryName(scriptPath) ?? AppDomain.CurrentDomain.BaseDirectory;
	        Process proc = null;
	        // Candidates are tried in the order the resolver yields them. Each gets the base URL
	        // and mode variables before it starts. The first launch that returns a process wins,
	        // and an exception only moves on to the next candidate.
	        foreach (var candidate in TriosBundledPython312Resolver.EnumerateRestApiVerificationPythonVisibleConsoleCandidates(
		        scriptPath, reportPath, scriptDir))
		 {
		        candidate.EnvironmentVariables["TRIOS_SDT_BASE_URL"]          = SdtRestApiVerificationInstrumentUrl;
		        candidate.EnvironmentVariables[TriosRestVerificationModeEnvironmentVariable] =
			        configurationOnly
			        ? "configuration"
			        : "full";
		        try
		        {
			        proc = Process.Start(candidate);
			        if (proc != null)
				        break;
		        }
		        catch
		        {
			        proc = null;
		        }
	        }

	        if (proc == null)
	        {
		        TAMessageBox.Show(
			        "Could not start the verification script (no Python launch succeeded). Install Python 3.12.x, ensure PATH includes python312.exe or the py launcher, " +
			        "or set environment variable TRIOS_PYTHON312_EXE to your python.exe before starting TRIOS.",
			        "REST API verification", MessageBoxIcon.Warning);
		        return;
	        }

	        try
	        {
		        // The runner waits up to ten minutes and delivers its callback through
		        // Dispatcher.BeginInvoke, so the status and report-path setters run on the UI
		        // thread.
		        RestApiVerificationProcessRunner.StartWaitAndNotify(proc, TimeSpan.FromMinutes(10), "SDT",
			        dispatcherAction => Dispatcher.BeginInvoke(dispatcherAction),
			        (timedOut, exitCode) =>
			        {
				        try
				        {
					        // A timeout still records the report path, so the open command can
					        // find a partial report if the script wrote one.
					        if (timedOut)
					        {
						        SdtRestApiVerificationStatusMessage = "Verification timed out after 10 minutes.";
						        SdtRestApiVerificationLastReportPath = reportPath;
						        TAMessageBox.Show(SdtRestApiVerificationStatusMessage, "REST API verification",
							        MessageBoxIcon.Warning);
						        return;
					        }

					        SdtRestApiVerificationLastReportPath = reportPath;
					        SdtRestApiVerificationStatusMessage  =
						        RestApiVerificationExitCodes.FormatCompletionStatusMessage(exitCode, reportPath);
					        // Exit code 0 shows an information icon, and any other code shows a
					        // warning with the formatted status text.
					        TAMessageBox.Show(SdtRestApiVerificationStatusMessage, "REST API verification",
						        exitCode == 0 ? MessageBoxIcon.Asterisk : MessageBoxIcon.Warning);
				        }
				        catch (Exception ex)
				        {
					        SdtRestApiVerificationStatusMessage = "Error running verification: " + ex.Message;
					        TAMessageBox.Show(SdtRestApiVerificationStatusMessage, "REST API verification",
						        MessageBoxIcon.Error);
				        }
				        finally
				        {
					        // Runs on every outcome of the callback, so the open command picks up
					        // the new report path.
					        NotifyRestVerificationCommands();
				        }
			        });
	        }
	        catch (Exception ex)
	        {
		        // Covers failures raised while handing the process to the runner. The process has
		        // already started at this point.
		        SdtRestApiVerificationStatusMessage = "Error starting verification: " + ex.Message;
		        TAMessageBox.Show(SdtRestApiVerificationStatusMessage, "REST API verification",
			        MessageBoxIcon.Error);
		        NotifyRestVerificationCommands();
	        }
        }

        /// <summary>
        /// Re-queries all three REST verification commands directly, without the dispatcher that
        /// AssertCanExecuteChanges uses.
        /// </summary>
        private void NotifyRestVerificationCommands()
        {
	        _runSdtRestApiVerification.RaiseCanExecuteChanged();
	        _runSdtRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
	        _openSdtRestApiVerificationReport.RaiseCanExecuteChanged();
        }

        #endregion
        #region Window Event Methods

        /// <summary>
        /// Signal and busy-state handlers are attached here and removed in OnViewUnloaded, so they
        /// work only while the page is loaded. The spline and REST availability are refreshed on
        /// each load.
        /// </summary>
        private void OnViewLoaded(object obj) {

			Model.Cortex.RealTimeSignalStatusChanged += RealTimeSignalChanged;
			Model.Cortex.PropertyChanged += CortexOnPropertyChanged;
            OnRefreshKCell(null);
            RefreshSdtRestApiVerificationAvailability();
        }

        /// <summary>
        /// Only the "InstrumentIsBusy" change refreshes the furnace time, on a background task so
        /// the transducer call stays off the event thread.
        /// </summary>
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
			Task.Factory.StartNew(() =>
            {
	            if (propertyChangedEventArgs.PropertyName == "InstrumentIsBusy")
	            {
		            ((ISDTTransducer) Model.Transducer).RefreshFurnaceTime();
	            }
            });
        }

        /// <summary>
        /// Casts the Cortex's status to MercuryRealTimeSignalsStatus and assigns its list on a
        /// background task, which feeds the RealTimeSignals setter and its availability trigger.
        /// </summary>
        private void RealTimeSignalChanged(object sender, EventArgs e)
        {
			Task.Factory.StartNew(() =>
            {
	            RealTimeSignals = ((MercuryRealTimeSignalsStatus) Model.Cortex.RealTimeSignalsStatus).SignalList;
            });
        }

        /// <summary>
        /// Removes the same two handlers OnViewLoaded attached. The constructor's PropertyChanged
        /// subscription is separate and stays.
        /// </summary>
        private void OnViewUnloaded(object obj)
        {
            Model.Cortex.RealTimeSignalStatusChanged -= RealTimeSignalChanged;
            Model.Cortex.PropertyChanged -= CortexOnPropertyChanged;
        }


        #endregion
    }
}
