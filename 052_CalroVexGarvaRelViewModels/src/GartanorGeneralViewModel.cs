using System;
using System.Windows.Input;
using JetBrains.Annotations;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentJalraRix;
using CalroVex.InstrumentJalraRix.Nodes;
using CalroVex.InstrumentJalraRix.Nodes;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.InstrumentRuboTga.Nodes;
using IRuboTgaCortex = CalroVex.InstrumentRuboTGA.Nodes.IRuboTgaCortex;

namespace CalroVex.GarvaRel.ViewModels
{
    internal class GartanorGeneralViewModel : ViewModel<IMercuryInstrument>, IRuboGeneralViewModel
    {
        #region Private Fields
        /// <summary>
        /// Stays null until the cortex first reports a ProcedureRunStatus change, and the furnace
        /// command stays disabled until then.
        /// </summary>
        MercuryProcedureRunStatus? _procedureStatus;
        private INotificationService _notificationService;
        private ITestService _testService;
        private IJalraRixInstrument _instrument = null;
        /// <summary>
        /// Node that both toggles the furnace and reports whether it is moving or open and whether
        /// the VCR is open.
        /// </summary>
        private ITPVMFCNode _tpvmfc = null;
        private IRuboTgaCortex _cortex = null;
        #endregion
        #region Properties
      
        public string Gas1
        {
            get
            {
                if (_cortex.GasTypeRecords == null || _cortex.GasLineDictionary == null)
                    return "";
                int key = _cortex.GasLineDictionary.ContainsKey(1) ? _cortex.GasLineDictionary[1] : -1;
                if (!_cortex.SupportedGases(1).ContainsKey(key))
                    return "";
                return _cortex.SupportedGases(1)[key];
            }
            

        }
        public string Gas2
        {
            get
            {
                if (_cortex.GasTypeRecords == null || _cortex.GasLineDictionary == null)
                    return "";
                int key = _cortex.GasLineDictionary.ContainsKey(2) ? _cortex.GasLineDictionary[2] : -1;
                if (!_cortex.SupportedGases(2).ContainsKey(key))
                    return "";
                return _cortex.SupportedGases(2)[key];
            }

        }
        public string Gas3
        {
            get
            {
                if (_cortex.GasTypeRecords == null || _cortex.GasLineDictionary == null)
                    return "";
                int key = _cortex.GasLineDictionary.ContainsKey(3) ? _cortex.GasLineDictionary[3] : -1;
                if (!_cortex.SupportedGases(3).ContainsKey(key))
                    return "";
                return _cortex.SupportedGases(3)[key];
            }

        }
        public string Gas4
        {
            get
            {
                if (_cortex.GasTypeRecords == null || _cortex.GasLineDictionary == null)
                    return "";
                int key = _cortex.GasLineDictionary.ContainsKey(4) ? _cortex.GasLineDictionary[4] : -1;
                if (!_cortex.SupportedGases(4).ContainsKey(key))
                    return "";
                return _cortex.SupportedGases(4)[key];
            }

        }
        /// <summary>
        /// True for both the TGA750 and the HpTGA750 model values.
        /// </summary>
        public bool IsHPTGA750 => _cortex.Model == MercuryInstrumentModels.TGA750 || _cortex.Model == MercuryInstrumentModels.HpTGA750;
        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="GartanorGeneralViewModel"/> class</summary>
        /// <param name="notificationService">The notification service.</param>
        /// <param name="testService">The Test service</param>
        public GartanorGeneralViewModel([NotNull] INotificationService notificationService, [NotNull] ITestService testService) : base()
        {
            // Both services are required, and a null service throws here instead of failing later
            // inside a command handler.
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            _testService = testService ?? throw new ArgumentNullException(nameof(testService));
            // Model must be an JalraRix instrument with an JalraRix cortex; otherwise the following
            // dereferences throw.
            _instrument = Model as IJalraRixInstrument;
            _cortex = _instrument.Cortex as IRuboTgaCortex;
            // The cortex and TPVMFC references are taken once here, so the properties and commands
            // below keep using these instances.
            _tpvmfc = _instrument.TPVMFC;
            FurnaceCommand = new StrongDelegateCommand<object>(OnFurnace, CanFurnace);
            SettingsCommand = new StrongDelegateCommand<object>(OnSettings, CanSettings);
            EventCommand = new StrongDelegateCommand<object>(OnClock, CanClock);

            // The gas and model properties have no notification of their own, so this handler is
            // what refreshes them in bound views.
            Model.Cortex.RealTimeSignalStatusChanged += (sender, args) =>
            {
                RaisePropertyChanged(nameof(Gas1));
                RaisePropertyChanged(nameof(Gas2));
                RaisePropertyChanged(nameof(Gas3));
                RaisePropertyChanged(nameof(Gas4));
                RaisePropertyChanged(nameof(IsHPTGA750));
                AssertCanExecuteChanges();
                
            };

            Model.Cortex.PropertyChanged += (sender, args) =>
            {
                // Only three property names matter here. Any other change on the cortex is
                // ignored.
                if (args.PropertyName == nameof(Model.Cortex.ProcedureRunStatus))
                {
                    _procedureStatus = Model.Cortex.ProcedureRunStatus;
                    AssertCanExecuteChanges();
                }
                if (args.PropertyName == nameof(Model.Cortex.InstrumentIsBusy))
                    AssertCanExecuteChanges();
                if (args.PropertyName == nameof(Model.Cortex.Event1On))
                {
                    RaisePropertyChanged(nameof(EventToolTip));
                    AssertCanExecuteChanges();
                }
            };
        }
        #endregion

        #region Instrument services

        /// <summary>Gets the test service.</summary>
        /// <value>The test service.</value>
        public ITestService TestService
        {
            get { return _testService; }
            protected set { RaisePropertyChanged(value, ref _testService, () => TestService); }
        }
        #endregion
        #region Methods
        private void AssertCanExecuteChanges()
        {
            // Each command's CanExecute is re-evaluated through the view model's Dispatcher, which
            // lets these handlers run from cortex event callbacks.
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FurnaceCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(SettingsCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(EventCommand, Dispatcher);
        }
        private void OnFurnace(object arg)
        {
            // Invert the current state of the furnace
            this._tpvmfc.ToggleFurnace();
        }



  
        /// <summary>
        /// The furnace command is enabled only after a procedure status has been received and only
        /// while the VCR is open. Raising FurnaceState first keeps the displayed state current with
        /// each re-evaluation.
        /// </summary>
        private bool CanFurnace(object arg)
        {
            RaisePropertyChanged(nameof(FurnaceState));
            if (_procedureStatus == null)
            {
                return false;
            }
            if(!_tpvmfc.IsVcrOpen())
            {
                return false;
            }
            return true;
        }

        private void OnSettings(object arg)
        {
            // The press is logged before the global options page is requested through the test
            // service's application service.
            _notificationService.LogDebugButtonPressMessage("Settings button pressed from control panel general view");
            _testService.ApplicationService.RequestOptions("OptionsGlobal");
        }

        private bool CanSettings(object arg)
        {
            return true;
        }

        private void OnClock(object arg)
        {
            // The log names the state Event 1 is about to take, so a current value of on is logged
            // as "Off". The flag is flipped directly on the cortex.
            _notificationService.LogDebugButtonPressMessage("Event 1 toggled to " + (Model.Cortex.Event1On ? "Off" : "On") + " From control panel general view");
            Model.Cortex.Event1On = ! Model.Cortex.Event1On;
        }

        /// <summary>
        /// The event command is enabled only while the cortex reports it is online.
        /// </summary>
        private bool CanClock(object arg)
        {
            return Model.Cortex.IsOnline;
        }
        #endregion

        #region Commands
        // Command Bindings
        public ICommand FurnaceCommand { get; private set; }
        public ICommand SettingsCommand { get; private set; }
        public ICommand EventCommand { get; private set; }


        //Part Command Bindings

        public string FurnaceState
        {
            get
            {
                // Moving takes priority over open, so a moving furnace shows "Moving" whatever its
                // open state. Otherwise the text is "Open" or "Closed".
                return _tpvmfc.IsFurnaceMoving() ? "Moving" : _tpvmfc.IsFurnaceOpen() ? "Open" : "Closed";
            }
        }
        public string EventToolTip
        {
            get
            {
                // The tooltip offers the opposite of the current state, enable when Event 1 is off
                // and disable when it is on.
                return !Model.Cortex.Event1On ? Resources.String_Enable_Event : Resources.Disable_Disable_Event;
            }
        }
        #endregion
    }
}
