/*
 * Drives an autosampler control panel, with commands to reset, unload, load a pan, tare a pan,
 * bring a pan to the front and toggle the furnace, plus commands that only open the tray
 * configuration, options and tare or preweigh pages. Each autosampler action sets its own
 * in-progress flag, re-evaluates command availability, and clears the flag in the completion
 * callback it hands to the node. The constructor subscribes to cortex and autosampler change
 * events and Dispose removes the same four handlers. Each handler does its work on a Task.Factory
 * task, then re-evaluates commands through the Dispatcher or raises property changes for the view.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercurySaViewModels.ViewModels {
	internal class AutoSamplerViewModel: ViewModel<IMercuryInstrument>, IAutoSamplerViewModel {
		/// <summary>
		/// Null means no procedure status is known, and CanFurnace then enables the furnace button
		/// unconditionally.
		/// </summary>
		private MercuryProcedureRunStatus? _procedureStatus;
		/// <summary>
		/// Direction of the last furnace move stopped mid-travel. OnFurnace and FurnaceState both
		/// read it, so the button label matches what the next press will do.
		/// </summary>
		private MercuryMotionState _lastMotionState;
		private SAASNode _saAutoSampler;
		private INotificationService _notificationService;
		private IValidatableProperty _loadSamplePanNumber;
		private IValidatableProperty _panToFrontNumber;
		private IValidatableProperty _tarePanNumber;
		private ITestService _testService;
		/// <summary>
		/// These three flags are set while their operation runs and cleared by its completion
		/// callback, so the matching Can method refuses a second press meanwhile.
		/// </summary>
		private bool _isResetting;
		private bool _unloadingSample;
		private bool _loadingSample;

		public IApplicationService ApplicationService {
			get;
			set;
		}

		public AutoSamplerViewModel(IApplicationService applicationService, INotificationService notificationService, ITestService testService) {
			ApplicationService = applicationService ?? throw new ArgumentNullException("applicationService");
			_notificationService = notificationService ?? throw new ArgumentNullException("notificationService");
			_testService = testService ?? throw new ArgumentNullException("testService");
			// Takes the starting status before any subscription exists, and OnCortexChanged keeps
			// it current afterwards.
			_procedureStatus = Model.Cortex.ProcedureRunStatus;
			ResetCommand = new StrongDelegateCommand<object>(OnReset, CanReset);
			UnloadCommand = new StrongDelegateCommand<object>(OnUnload, CanUnload);
			LoadSamplePanNumberCommand = new StrongDelegateCommand<object>(OnLoadSamplePanNumber, CanLoadSamplePanNumber);
			FurnaceCommand = new StrongDelegateCommand<object>(OnFurnace, CanFurnace);
			SettingsCommand = new StrongDelegateCommand<object>(OnSettings, CanSettings);
			TarePageCommand = new StrongDelegateCommand<object>(OnTarePageCommand);
			PreweighPageCommand = new StrongDelegateCommand<object>(OnPreweighPageCommand);
			TareCommand = new StrongDelegateCommand<object>(OnTareCommand, CanTareCommand);
			TrayConfigCommand = new StrongDelegateCommand<object>(OnTrayConfigCommand);
			PanToFrontCommand = new StrongDelegateCommand<object>(OnPanToFrontCommand, CanPanToFrontCommand);
			// Cast with as, so this holds null when the model's autosampler is some other node
			// type. The PropertyChanged subscription below checks for that.
			_saAutoSampler = Model.AutoSampler as SAASNode;
			// The second argument is 10 for a Position10 tray and 25 for any other tray type.
			// OnAutoSamplerChanged rebuilds these three inputs the same way when the tray type
			// changes.
			LoadSamplePanNumber = new ValidatableProperty(0.0, _saAutoSampler.TrayType == TrayTypeEnum.Position10 ? 10 : 25, 1.0);
			PanToFrontNumber = new ValidatableProperty(0.0, _saAutoSampler.TrayType == TrayTypeEnum.Position10 ? 10 : 25, 1.0);
			TarePanNumber = new ValidatableProperty(0.0, _saAutoSampler.TrayType == TrayTypeEnum.Position10 ? 10 : 25, 1.0);
			Model.Cortex.PropertyChanged += OnCortexChanged;
			if (_saAutoSampler != null) {
				_saAutoSampler.PropertyChanged += OnAutoSamplerChanged;
			}
			Model.Cortex.ModeChanged += OnCortexModeChanged;
			if (Model.AutoSampler != null) {
				Model.AutoSampler.PropertyChanged += OnInstrumentAutoSamplerChanged;
			}
		}

		public IValidatableProperty LoadSamplePanNumber {
			get {
				return _loadSamplePanNumber;
			}
			set {
				_loadSamplePanNumber = value;
				RaisePropertyChanged("LoadSamplePanNumber");
			}
		}

		public IValidatableProperty PanToFrontNumber {
			get {
				return _panToFrontNumber;
			}
			set {
				_panToFrontNumber = value;
				RaisePropertyChanged("PanToFrontNumber");
			}
		}

		public IValidatableProperty TarePanNumber {
			get {
				return _tarePanNumber;
			}
			set {
				_tarePanNumber = value;
				RaisePropertyChanged("TarePanNumber");
			}
		}

		public ITestService TestService {
			get {
				return _testService;
			}
			protected set {
				RaisePropertyChanged(value, ref _testService, () => TestService);
			}
		}

		/// <summary>
		/// Toggles the furnace according to its current position: closed opens, open closes, and
		/// moving stops. A stop records the direction, so the next press while stationary reverses
		/// it. Opening closes next, and any other remembered direction opens.
		/// </summary>
		private void OnFurnace(object arg) {
			// The text only feeds the debug log entry written at the end.
			string text = "";
			if (!(Model.AutoSampler is ISAASNode)) {
				return;
			}
			switch (_saAutoSampler.FurnacePositionState) {
			case MercuryFurnacePositionState.Open:
				text = Resources.Close;
				_saAutoSampler.FurnaceClose();
				break;
			case MercuryFurnacePositionState.Closed:
				text = Resources.Open;
				_saAutoSampler.FurnaceOpen();
				break;
			case MercuryFurnacePositionState.Moving:
				switch (_saAutoSampler.FurnaceMotionState) {
				case MercuryMotionState.Opening:
					_lastMotionState = MercuryMotionState.Opening;
					text = Resources.stop;
					_saAutoSampler.StopMotion();
					break;
				case MercuryMotionState.Closing:
					text = Resources.stop;
					_lastMotionState = MercuryMotionState.Closing;
					_saAutoSampler.StopMotion();
					break;
				// Position Moving with motion Stopped means the furnace was halted partway. For
				// example, a stop while Opening stored Opening, so this press closes it.
				case MercuryMotionState.Stopped:
					if (_lastMotionState == MercuryMotionState.Opening) {
						text = Resources.Close;
						_saAutoSampler.FurnaceClose();
					} else {
						text = Resources.Open;
						_saAutoSampler.FurnaceOpen();
					}
					break;
				}
				break;
			}
			_notificationService.LogDebugButtonPressMessage("Furnace toggled to: " + text + " from control panel general view");
		}

		private bool CanFurnace(object arg) {
			// Raising FurnaceState here refreshes the button label every time command availability
			// is re-evaluated.
			RaisePropertyChanged("FurnaceState");
			if (!_procedureStatus.HasValue) {
				return true;
			}
			// A busy instrument disables the button, except when the busy state comes from the
			// furnace moving, so a moving furnace can still be stopped.
			if (Model.Cortex.InstrumentIsBusy && Model.Cortex.InstrumentIsBusy && !Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBFurnaceInMotion)) {
				return false;
			}
			_ = _saAutoSampler.FurnacePositionState;
			return true;
		}

		private void OnTrayConfigCommand(object arg) {
			ApplicationService.DisplayTrayConfig();
		}

		private void OnReset(object arg) {
			// The flag is set before re-evaluation so the Reset button disables at once. The
			// callback clears it and re-evaluates again.
			_isResetting = true;
			AssertCanExecuteChanges();
			_saAutoSampler.Reset(delegate {
				_isResetting = false;
				AssertCanExecuteChanges();
			});
		}

		private bool CanReset(object arg) {
			if (_isResetting) {
				return false;
			}
			return BaseCanMoveAutosampler();
		}

		private void OnUnload(object arg) {
			_unloadingSample = true;
			AssertCanExecuteChanges();
			_notificationService.LogDebugButtonPressMessage(string.Format(Resources.UnloadSamplePan, _saAutoSampler.SampleReturnLocation));
			_saAutoSampler.UnloadSample(delegate {
				_unloadingSample = false;
				AssertCanExecuteChanges();
			});
		}

		private bool CanUnload(object arg) {
			if (_unloadingSample) {
				return false;
			}
			// A return location of 0 disables unloading regardless of instrument state.
			if (_saAutoSampler.SampleReturnLocation == 0) {
				return false;
			}
			return BaseCanMoveAutosampler();
		}

		private void OnSettings(object arg) {
			ApplicationService.RequestOptions("OptionsAutoSampler");
		}

		private bool CanSettings(object arg) {
			return true;
		}

		private void OnLoadSamplePanNumber(object arg) {
			_loadingSample = true;
			AssertCanExecuteChanges();
			// The input's double value is truncated to int, so 3.0 loads pan 3 and 3.7 also loads
			// pan 3.
			_saAutoSampler.LoadSample((int)LoadSamplePanNumber.DoubleValue, delegate {
				_loadingSample = false;
				AssertCanExecuteChanges();
			});
		}

		private bool CanLoadSamplePanNumber(object arg) {
			if (_loadingSample) {
				return false;
			}
			return BaseCanMoveAutosampler();
		}

		/// <summary>
		/// Shared gate for every motion command: any of them is allowed only while the cortex
		/// reports the instrument not busy.
		/// </summary>
		private bool BaseCanMoveAutosampler() {
			return !Model.Cortex.InstrumentIsBusy;
		}

		private void OnTarePageCommand(object arg) {
			ApplicationService.MakeTarePreweighVisible(TarePreweigh.Tare);
		}

		private void OnPreweighPageCommand(object arg) {
			ApplicationService.MakeTarePreweighVisible(TarePreweigh.Preweigh);
		}

		private void OnTareCommand(object arg) {
			// Logs the input object's string form, then tares only when the FEP node is an
			// SAFepNode. Otherwise only the log entry is written.
			_notificationService.LogDebugButtonPressMessage("Tare pan " + TarePanNumber?.ToString() + " pressed from control panel");
			if (Model.FEP is SAFepNode sAFepNode) {
				sAFepNode.TareSinglePan((int)TarePanNumber.DoubleValue);
			}
		}

		private bool CanTareCommand(object arg) {
			return BaseCanMoveAutosampler();
		}

		private void OnPanToFrontCommand(object arg) {
			_notificationService.LogDebugButtonPressMessage("Pan to front pressed from control panel");
			// The pan number is truncated to int as in OnLoadSamplePanNumber, and nothing moves
			// unless the autosampler is an SAASNode.
			if (Model.AutoSampler is SAASNode sAASNode) {
				sAASNode.PanToFront((int)PanToFrontNumber.DoubleValue);
			}
		}

		private bool CanPanToFrontCommand(object arg) {
			return BaseCanMoveAutosampler();
		}

		public ICommand ResetCommand {
			get;
			private set;
		}

		public ICommand UnloadCommand {
			get;
			private set;
		}

		public ICommand FurnaceCommand {
			get;
			private set;
		}

		public ICommand SettingsCommand {
			get;
			private set;
		}

		public ICommand LoadSamplePanNumberCommand {
			get;
			private set;
		}

		public ICommand TareCommand {
			get;
			private set;
		}

		public ICommand TarePageCommand {
			get;
			private set;
		}

		public ICommand TrayConfigCommand {
			get;
			private set;
		}

		public ICommand PreweighPageCommand {
			get;
			private set;
		}

		public ICommand PanToFrontCommand {
			get;
			private set;
		}

		/// <summary>
		/// Reports the same SampleReturnLocation value that CanUnload and the unload tooltip use.
		/// </summary>
		public int SamplePanLoaded {
			get {
				return _saAutoSampler.SampleReturnLocation;
			}
		}

		/// <summary>
		/// The text describes the action the furnace button will take. When busy it shows the
		/// in-motion text or the progress mode's name. Otherwise Closed gives the open prompt, Open
		/// gives the close prompt, and Moving gives stop, or, once halted, the reverse of the
		/// stored direction.
		/// </summary>
		public string FurnaceState {
			get {
				if (Model.Cortex.InstrumentIsBusy) {
					if (Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBFurnaceInMotion)) {
						return Resources.FurnaceInMotion;
					}
					return Model.Cortex.ProgressMode.ToString();
				}
				if (Model.AutoSampler is ISAASNode sAASNode) {
					switch (sAASNode.FurnacePositionState) {
					case MercuryFurnacePositionState.Closed:
						return Resources.OpenTheFurnace;
					case MercuryFurnacePositionState.Open:
						return Resources.CloseTheFurnace;
					case MercuryFurnacePositionState.Moving:
						switch ((Model.AutoSampler as ISAASNode).FurnaceMotionState) {
						case MercuryMotionState.Opening:
						case MercuryMotionState.Closing:
							return Resources.StopTheFurnace;
						case MercuryMotionState.Stopped:
							if (_lastMotionState == MercuryMotionState.Opening) {
								return Resources.CloseTheFurnace;
							}
							return Resources.OpenTheFurnace;
						default:
							return Resources.FurnaceInMotion;
						}
					default:
						return Resources.Unknown;
					}
				}
				return "Unknown";
			}
		}

		/// <summary>
		/// The location is formatted with the invariant culture, so the number reads the same under
		/// any UI culture.
		/// </summary>
		public string UnloadSampleTooltip => string.Format(Resources.UnloadSamplePan, _saAutoSampler.SampleReturnLocation.ToString(CultureInfo.InvariantCulture));

		/// <summary>
		/// Re-evaluates the six autosampler action commands on the Dispatcher. The settings and
		/// page-navigation commands are not re-evaluated here.
		/// </summary>
		private void AssertCanExecuteChanges() {
			StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(UnloadCommand, Dispatcher);
			StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FurnaceCommand, Dispatcher);
			StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(LoadSamplePanNumberCommand, Dispatcher);
			StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ResetCommand, Dispatcher);
			StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(PanToFrontCommand, Dispatcher);
			StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(TareCommand, Dispatcher);
		}

		/// <summary>
		/// Unsubscribes the constructor's four handlers with the same null checks, disposes the
		/// base, then disposes the three pan-number inputs.
		/// </summary>
		public override void Dispose() {
			Model.Cortex.PropertyChanged -= OnCortexChanged;
			if (_saAutoSampler != null) {
				_saAutoSampler.PropertyChanged -= OnAutoSamplerChanged;
			}
			Model.Cortex.ModeChanged -= OnCortexModeChanged;
			if (Model.AutoSampler != null) {
				Model.AutoSampler.PropertyChanged -= OnInstrumentAutoSamplerChanged;
			}
			base.Dispose();
			((IDisposable)LoadSamplePanNumber)?.Dispose();
			((IDisposable)PanToFrontNumber)?.Dispose();
			((IDisposable)TarePanNumber)?.Dispose();
		}

		/// <summary>
		/// The handler body runs on a task-factory task, and commands are re-evaluated through the
		/// Dispatcher. The event args are captured by the closure.
		/// </summary>
		private void OnCortexChanged(object sender, PropertyChangedEventArgs args) {
			Task.Factory.StartNew(delegate {
				if (args.PropertyName == "ProcedureRunStatus") {
					_procedureStatus = Model.Cortex.ProcedureRunStatus;
					AssertCanExecuteChanges();
				}
				if (args.PropertyName == "InstrumentIsBusy") {
					AssertCanExecuteChanges();
				}
				// A temperature change re-evaluates only the furnace command, which also refreshes
				// the FurnaceState label through CanFurnace.
				if (args.PropertyName == "CurrentControlTemperature") {
					StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FurnaceCommand, Dispatcher);
				}
			});
		}

		private void OnAutoSamplerChanged(object sender, PropertyChangedEventArgs args) {
			Task.Factory.StartNew(delegate {
				switch (args.PropertyName) {
				case "SampleReturnLocation":
					RaisePropertyChanged("UnloadSampleTooltip");
					AssertCanExecuteChanges();
					break;
				case "IsAvailable":
				case "AutoSamplerIsMoving":
					AssertCanExecuteChanges();
					break;
				// New inputs replace the old ones, so entered pan numbers reset, and the setters
				// raise change notifications for the view.
				case "TrayType":
					LoadSamplePanNumber = new ValidatableProperty(0.0, _saAutoSampler.TrayType == TrayTypeEnum.Position10 ? 10 : 25, 1.0);
					PanToFrontNumber = new ValidatableProperty(0.0, _saAutoSampler.TrayType == TrayTypeEnum.Position10 ? 10 : 25, 1.0);
					TarePanNumber = new ValidatableProperty(0.0, _saAutoSampler.TrayType == TrayTypeEnum.Position10 ? 10 : 25, 1.0);
					AssertCanExecuteChanges();
					break;
				}
			});
		}

		/// <summary>
		/// Any cortex mode change re-evaluates all six action commands on a background task.
		/// </summary>
		private void OnCortexModeChanged(object sender, EventArgs args) {
			Task.Factory.StartNew(AssertCanExecuteChanges);
		}

		/// <summary>
		/// Furnace position, motion and IsInMotion changes refresh the label, and IsOnline changes
		/// re-evaluate the commands. This handler is attached to Model.AutoSampler, separate from
		/// the SAASNode handler.
		/// </summary>
		private void OnInstrumentAutoSamplerChanged(object sender, PropertyChangedEventArgs args) {
			Task.Factory.StartNew(delegate {
				if (args.PropertyName == "FurnacePositionState" || args.PropertyName == "FurnaceMotionState" || args.PropertyName == "IsInMotion") {
					RaisePropertyChanged("FurnaceState");
				}
				if (args.PropertyName == "IsOnline") {
					AssertCanExecuteChanges();
				}
			});
		}
	}
}
