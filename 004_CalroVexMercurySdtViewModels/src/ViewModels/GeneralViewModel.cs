/*
 * Backs a general control panel for an instrument model: it offers commands to move the furnace,
 * toggle Event 1, toggle air cooling, open global options and start a tare, and exposes button
 * texts and a temperature reading as strings. The constructor subscribes to change events from the
 * Cortex, GDM, blending GDM, autosampler and, when present, the PCU. Each handler runs on a
 * background task, raises the matching display property and asks the dispatcher to re-evaluate the
 * command CanExecute states. The GDM region shows BlendingGdmView while the blending GDM is online
 * and BalanceGdmView otherwise. OnFurnace and FurnaceState share _lastMotionState to pick a
 * direction after a stop mid-travel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;

using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.ThermalResources.Properties;
using Prism.Regions;

namespace CalroVex.MercurySdtViewModels.ViewModels
{
	/// <summary>
	/// The Tare Command for SDT may need to perform the tare 
	/// calibration for multiple sample pans. 
	/// </summary>
	internal class GeneralViewModel : ViewModel<IMercuryInstrument>, IGeneralViewModel
	{
		#region Fields

		readonly INotificationService	_notificationService;
		readonly ISignalsService _signalsService;
		readonly IApplicationService _applicationService;
		private readonly IRegionManager _regionManager;
		private ITestService _testService;
		private IUnitsService _unitsService;
		private readonly IVariableDisplay _temperatureVariable;
		/// <summary>
		/// Written only by OnFurnace when it stops a furnace that is opening or closing. OnFurnace
		/// and FurnaceState read it when the furnace is stopped part way, so the next press resumes
		/// closing only if closing was interrupted.
		/// </summary>
		private MercuryMotionState _lastMotionState;
		#endregion

		#region Constructor

		public GeneralViewModel(IApplicationService applicationService, 
			INotificationService notificationService, 
			IRegionManager regionManager, 
			ISignalsService signalsService,
			ITestService testService, IUnitsService unitsService)
		{
			this._applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
			this._notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
			this._regionManager = regionManager ?? throw new ArgumentNullException(nameof(regionManager));
			this._signalsService = signalsService ?? throw new ArgumentNullException(nameof(signalsService));
			this._testService = testService ?? throw new ArgumentNullException(nameof(testService));
			this._unitsService = unitsService ?? throw new ArgumentNullException(nameof(unitsService));

			// Used by TemperatureReading both to convert the raw Cortex temperature and to look up
			// its display units.
			_temperatureVariable = AppVariablesHelper.VariablesHandler.GetVariable(VariableConstants.Temperature);

			// The commands are created before the model events are hooked, because the handlers
			// re-evaluate these command objects as soon as any event arrives.
			FurnaceCommand = new StrongDelegateCommand<object>(OnFurnace, CanFurnace);
			EventCommand = new StrongDelegateCommand<object>(OnClock, CanClock);
			AirCoolCommand = new StrongDelegateCommand<object>(OnAirCool, CanFan);
			SettingsCommand = new StrongDelegateCommand<object>(OnSettings, CanSettings);
			TareCommand = new StrongDelegateCommand<object>(OnTare, CanTare);
			
			// Posted to the dispatcher rather than run inline, so the first view is chosen from
			// BlendingGdm.IsOnline as it stands when the posted call runs.
			Dispatcher.BeginInvoke((MethodInvoker)delegate
			{
				// Load the control View on opening
				_regionManager.RequestNavigate("GdmRegion",
					Model.BlendingGdm.IsOnline ? "BlendingGdmView" : "BalanceGdmView");
			});
			// Events
			Model.Cortex.RealTimeSignalStatusChanged += OnCortexRealTimeSignalStatusChanged;
			Model.Cortex.PropertyChanged += OnCortexPropertyChanged;
			Model.GDM.PropertyChanged += OnGdmPropertyChanged;
			Model.BlendingGdm.PropertyChanged += OnBlendingGdmPropertyChanged;
			Model.AutoSampler.PropertyChanged += OnAutoSamplerPropertyChanged;
			// PCU may be null here, so its handler is attached only when present. CanFurnace and
			// CanFan treat a missing PCU as offline.
			if (Model.PCU != null)
			{
				Model.PCU.PropertyChanged += OnPCUPropertyChanged;
			}
		}
		/// <summary>
		/// The protected setter stores the new service and raises a change for TestService; the
		/// constructor assigns the field directly.
		/// </summary>
		public ITestService TestService
		{
			get { return _testService; }
			protected set { RaisePropertyChanged(value, ref _testService, () => TestService); }
		}

		public IUnitsService UnitsService
		{
			get { return _unitsService; }
			protected set { RaisePropertyChanged(value, ref _unitsService, () => UnitsService); }
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Re-evaluates four of the five commands through the dispatcher. SettingsCommand is left
		/// out because CanSettings always returns true.
		/// </summary>
		private void AssertCanExecuteChanges()
		{
			StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FurnaceCommand,Dispatcher);
			StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(EventCommand, Dispatcher);
			StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(AirCoolCommand, Dispatcher);
			StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(TareCommand, Dispatcher);
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Only raises the change; the TemperatureReading getter reads the current temperature
		/// again when the view asks for it.
		/// </summary>
		private void OnCortexRealTimeSignalStatusChanged(object sender, EventArgs args)
		{
			// Execute this next part as a task
			Task.Factory.StartNew(() =>
			{
				// Need to update the temperature property
				RaisePropertyChanged("TemperatureReading");
			});
		}
		private void OnCortexPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			Task.Factory.StartNew(() =>
			{
				switch (args.PropertyName)
				{
					case "ProcedureRunStatus":
						AssertCanExecuteChanges();
						break;
					case "InstrumentIsBusy":
					case "HasActiveErrors":
						AssertCanExecuteChanges();
						break;
					case "Event1On":
						RaisePropertyChanged("EventToolTip");
						AssertCanExecuteChanges();
						break;
					// A temperature change can only flip FurnaceCommand and AirCoolCommand, the
					// two whose checks compare CurrentControlTemperature with 600.
					case "CurrentControlTemperature":
						StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FurnaceCommand, Dispatcher);
						StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(AirCoolCommand, Dispatcher);
						break;
					default:
						break;
				}
			});
		}
		private void OnGdmPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			Task.Factory.StartNew(new Action(() =>
			{
				switch (args.PropertyName)
				{
					case "AirCool"://Updates the aircool icon
						RaisePropertyChanged("AirCoolState");
						break;
					// The view choice depends on the blending GDM's online flag, not this GDM's.
					// Example: GDM comes online while the blending GDM is offline, so
					// BalanceGdmView is requested.
					case "IsOnline":
						// Update the toolbox so GDM/BalanceGDM is updated
						RaisePropertyChanged("AirCoolState");
						if (Model.BlendingGdm != null && Model.BlendingGdm.IsOnline)
						{
							// Load the control View on opening
							Dispatcher.BeginInvoke((MethodInvoker)delegate
							{
								_regionManager.RequestNavigate("GdmRegion", "BlendingGdmView");
							});
						}
						else
						{
							// Load the control View on opening
							Dispatcher.BeginInvoke((MethodInvoker)delegate
							{
								_regionManager.RequestNavigate("GdmRegion", "BalanceGdmView");
							});
						}
						break;
					default:
						break;
				}
			}));
		}
		private void OnRegionLoadBlendingViewRequested()
		{
			// Load the control View on opening
			_regionManager.RequestNavigate("GdmRegion", "BlendingGdmView");
		}
		private void OnRegionLoadBalanceViewRequested()
		{
			// Load the control View on opening
			_regionManager.RequestNavigate("GdmRegion", "BalanceGdmView");
		}
		/// <summary>
		/// Reacts only to IsOnline. Navigation is posted to the dispatcher because this code runs
		/// on a background task.
		/// </summary>
		private void OnBlendingGdmPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			Task.Factory.StartNew(new Action(() =>
			{
				switch (args.PropertyName)
				{
					case "IsOnline":
						if (Model.BlendingGdm != null && Model.BlendingGdm.IsOnline)
						{
							// Load the control View on opening
							Dispatcher.BeginInvoke((MethodInvoker)delegate
							{
								_regionManager.RequestNavigate("GdmRegion", "BlendingGdmView");
							});
						}
						else
						{
							// Load the control View on opening
							Dispatcher.BeginInvoke((MethodInvoker)delegate
							{
								_regionManager.RequestNavigate("GdmRegion", "BalanceGdmView");
							});
						}
						break;
					default:
						break;
				}
			}));
		}
		/// <summary>
		/// Motion or availability changes re-evaluate every command except Settings; for example,
		/// Tare depends on Model.CanTare.
		/// </summary>
		private void OnAutoSamplerPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			Task.Factory.StartNew(new Action(() =>
			{
				switch (args.PropertyName)
				{
					case "IsAvailable":
					case "IsInMotion":
						AssertCanExecuteChanges();
						break;
					default:
						break;
				}
			}));
		}
		private void OnPCUPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			Task.Factory.StartNew(new Action(() =>
			{
				switch (args.PropertyName)
				{
					// Either furnace state change alters the FurnaceState text as well as the
					// furnace command's enabled state.
					case "FurnacePositionState":
					case "FurnaceMotionState":
						RaisePropertyChanged("FurnaceState");
						AssertCanExecuteChanges();
						break;
					case "IsOnline":
						AssertCanExecuteChanges();
						break;
					default:
						break;
				}
			}));
		}
		#endregion
		#region Tare Method  Commands
		/// <summary>
		/// Requires the transducer to be an SDTTransducerNode, or the cast throws. It chooses pans
		/// 1 and 2 first and then starts the tare calibration.
		/// </summary>
		void OnTare(object obj)
		{
			_notificationService.LogDebugButtonPressMessage("Tare pressed from control panel general view");
			((SDTTransducerNode)Model.Transducer).SetPansToTare(new List<int> { 1, 2 });
			Model.Transducer.StartTareCalibration();
		}
		bool CanTare(object arg)
		{
			return Model.CanTare;
		}
		#endregion
		#region Furnace Commands
		/// <summary>
		/// Toggles the furnace by its current position: Open sends close, Closed sends open,
		/// and while moving it stops the motion. Nothing happens unless the PCU is an ISDTPCU, and
		/// then no log message is written either.
		/// </summary>
		void OnFurnace(object arg)
		{
			// If the position or motion state matches no case below, nothing moves, and the log
			// still runs with this empty name.
			var stateName = "";
			if (!(Model.PCU is ISDTPCU))
				return;
			switch ((Model.PCU as ISDTPCU).FurnacePositionState)
			{
				//  Close the open furnace
				case MercuryFurnacePositionState.Open:
					stateName = Resources.Close; // "Close";
					Model.PCU.CloseFurnace(b => { });
					break;
				//   Open the closed furnace
				case MercuryFurnacePositionState.Closed:
					stateName = Resources.Open; // "Open";
					Model.PCU.OpenFurnace(b => { });
					break;
				//  Furnace position state initialized so we rely on Motion State to determine what to do 
				case MercuryFurnacePositionState.Moving:
					switch ((Model.PCU as ISDTPCU).FurnaceMotionState)
					{
						//  Stop the moving furnace that was closing
						case MercuryMotionState.Closing:
							// The direction is recorded before stopping, so a later press on the
							// stopped furnace closes it again.
							_lastMotionState = MercuryMotionState.Closing;
							stateName = Resources.stop; // "Stop";
							Model.PCU.StopMotion();
							break;
						case MercuryMotionState.Opening:
							stateName = Resources.stop; // "Stop";
							_lastMotionState = MercuryMotionState.Opening;
							Model.PCU.StopMotion();
							break;
						// stopped furnace that was closing stopped between fully open and fully closed
						case MercuryMotionState.Stopped:
							// Example: the furnace was closing and a press stopped it, so this is
							// Closing and the furnace is closed. If the last stop interrupted an
							// opening, or no stop was recorded, it opens.
							if (_lastMotionState == MercuryMotionState.Closing)
							{
								stateName = Resources.Close; // "Close";
								Model.PCU.CloseFurnace(b => { });
							}
							else
							{
								stateName = Resources.Open; // "Open";
								Model.PCU.OpenFurnace(b => { });
							}
							break;
					}
					break;
			}
			// The message shows the action taken: Close, Open or stop.
			_notificationService.LogInfoMessage(3510, string.Format(Resources.MoveFurnacePressed, stateName));
		}
		/// <summary>
		/// The checks run in order. With no procedure run status, the command is enabled even if
		/// the PCU is missing or offline. A busy instrument blocks it unless DryAir progress mode
		/// is set. Otherwise the PCU must be online and the control temperature below 600; at 650
		/// the command is disabled.
		/// </summary>
		bool CanFurnace(object arg)
		{
			if (!Model.Cortex.ProcedureRunStatus.HasValue)
				return true;
			if (Model.Cortex.InstrumentIsBusy && !Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.DryAir))
				return false;
			return Model.PCU != null && Model.PCU.IsOnline && Model.Cortex.CurrentControlTemperature < 600;
		}
		#endregion
		#region Event Commands
		void OnClock(object arg)
		{
			// The log text is built before the toggle, so it names the new state: if Event1On is
			// true, it logs "Off".
			_notificationService.LogDebugButtonPressMessage("Event 1 toggled to " + (Model.Cortex.Event1On ? "Off" : "On") + " From control panel general view");
			Model.Cortex.Event1On = !Model.Cortex.Event1On;
		}
		bool CanClock(object arg)
		{
			return Model.Cortex.IsOnline;
		}
		#endregion
		#region AirCool Commands
		void OnAirCool(object arg)
		{
			// Closed becomes Open, and any other solenoid state becomes Closed.
			var newState = Model.GDM.AirCool == MercurySolenoidState.Closed ? MercurySolenoidState.Open : MercurySolenoidState.Closed;
			Model.GDM.AirCool = newState;
		}
		bool CanFan(object arg)
		{
			// Unlike CanFurnace, a missing run status gives no early pass: null differs from
			// DryAir, so the PCU and temperature checks still apply.
			return Model.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.DryAir
			   && Model.PCU != null && Model.PCU.IsOnline && Model.Cortex.CurrentControlTemperature < 600;// Issue:0002483
		}
		#endregion
		#region Settings Commands
		void OnSettings(object arg)
		{
			// Opens the "OptionsGlobal" options through the test service's application service.
			_testService.ApplicationService.RequestOptions("OptionsGlobal");
		}
		bool CanSettings(object arg)
		{
			return true;
		}
		#endregion
		#region Interface

		public ICommand FurnaceCommand { get; private set; }

		public ICommand EventCommand { get; private set; }

		public ICommand AirCoolCommand { get; private set; }

		public ICommand SettingsCommand { get; private set; }

		public ICommand TareCommand { get; private set; }

		public ICommand TareSampleCommand { get; private set; }

		public ICommand TareReferenceCommand { get; private set; }

		/// <summary>
		/// Converted value, a space, then the display units. It is refreshed whenever the Cortex
		/// real-time signal status changes.
		/// </summary>
		public string TemperatureReading
		{
			get
			{
				return _unitsService.ConvertToDisplay(_temperatureVariable, Model.Cortex.CurrentTemperature)
					+ " " + _unitsService.GetDisplayUnits(_temperatureVariable);
			}
		}

		#region Temperature

		/// <summary>
		/// Describes what the next furnace press will do and follows the same cases as OnFurnace. A
		/// PCU that is null or not an ISDTPCU gives the literal "Unknown", not the resource text.
		/// </summary>
		public string FurnaceState
		{
			get
			{
				if (Model.PCU is ISDTPCU)
					switch ((Model.PCU as ISDTPCU).FurnacePositionState)
					{
						case MercuryFurnacePositionState.Closed:
							return Resources.OpenTheFurnace;// "Open the furnace";
						case MercuryFurnacePositionState.Open:
							return Resources.CloseTheFurnace; // "Close the furnace";
						case MercuryFurnacePositionState.Moving:
							switch ((Model.PCU as ISDTPCU).FurnaceMotionState)
							{
								case MercuryMotionState.Closing:
								case MercuryMotionState.Opening:
									return Resources.StopTheFurnace;// "Stop the furnace";
								case MercuryMotionState.Stopped:
									// If the last state was closing offer to close again
									if (_lastMotionState == MercuryMotionState.Closing)
										return Resources.CloseTheFurnace; // "Close the furnace";
									return Resources.OpenTheFurnace; // "Open the furnace";
								default:
									return Resources.FurnaceInMotion;// "Furnace in motion";
							}
						default:
							return Resources.Unknown;
					}
				return "Unknown";
			}
		}

		/// <summary>
		/// Describes the action of the next air-cool press: Closed offers to turn it on and Open
		/// offers to turn it off. It is raised on the GDM's AirCool and IsOnline changes.
		/// </summary>
		public string AirCoolState
		{
			get
			{
				switch (Model.GDM.AirCool)
				{
					case MercurySolenoidState.Closed:
						return Resources.TurnOnAirCool;
					case MercurySolenoidState.Open:
						return Resources.TurnOffAirCool;
					default:
						return Resources.Unknown;
				}
			}
		}

		/// <summary>
		/// Raised when Event1On changes, so the tooltip offers to enable the event while it is off
		/// and to disable it while it is on.
		/// </summary>
		public string EventToolTip
		{
			get
			{
				if (!Model.Cortex.Event1On)
					return Resources.String_Enable_Event;
				return Resources.Disable_Disable_Event;
			}
		}
		#endregion
		#endregion

	}

}
