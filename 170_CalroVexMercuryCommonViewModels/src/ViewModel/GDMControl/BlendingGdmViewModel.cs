/*
 * Backs a control panel for a blending gas delivery module. It takes a total flow rate and a
 * percent-of-gas-B value, and lets the user pick two of four gas channels. Channels A and B come
 * from the GDM node, and C and D come from the blending GDM node. The constructor builds the
 * validated inputs and the two set commands, then subscribes to four model events. Those handlers
 * run on Task.Factory.StartNew worker tasks. They raise change notifications, mirror model values
 * back into the inputs and selections, and re-check whether the commands can run. Dispose removes
 * the same four subscriptions and disposes the two inputs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryCommonViewModels.ViewModel.GDMControl
{
    public class BlendingGdmViewModel : ViewModel<IMercuryInstrument>, IBlendingGdmViewModel
    {
        #region Private Properties

        private INotificationService _notificationService;
        private ISignalsService _signalsService;
        private readonly IApplicationService _applicationService;
        private readonly IMercuryVariable _mercuryVariable;
        private ITestService _testService;
        private IUnitsService _unitsService;
        /// <summary>
        /// Backing field for GasASelection. InitializeGdmItems and UpdateSelected write it
        /// directly, so the setter's validation and its write-back to the model are skipped.
        /// </summary>
        private BlendingChannelSelectionEnum _gasASelection;
        private BlendingChannelSelectionEnum _gasBSelection;
        private IValidatableProperty _gdmFlowControlInput;
        private IValidatableProperty _gdmPercentBControlInput;
        /// <summary>
        /// Validity flags for the two channel choices. Both start false until a selection setter
        /// runs.
        /// </summary>
        private bool _gasAIsValid;
        private bool _gasBIsValid;

        #endregion Private Properties
        
        #region Private Methods
        public BlendingGdmViewModel(IApplicationService applicationService, INotificationService notificationService, ISignalsService signalsService,
            ITestService testService, IUnitsService unitsService)
        {
            _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            _signalsService = signalsService ?? throw new ArgumentNullException(nameof(signalsService));
            _testService = testService ?? throw new ArgumentNullException(nameof(testService));
            _unitsService = unitsService ?? throw new ArgumentNullException(nameof(unitsService));
            // Creates the mL/min variable that GasFlow, BalanceFlow and FlowUnits use for
            // formatting and for their unit strings.
            _mercuryVariable = _signalsService.Factory.Create(_applicationService.VariablesHandler, ThermalVariableConstants.mLPerMinOnly, "", "");
            // The total flow input accepts 0 to 500, starts at the model's default GDM flow, and
            // is linked to the flow variable's display id.
            GDMFlowControlInput = new ValidatableVariableProperty(0, 500, Model.GetDefaultGdmFlow(), _mercuryVariable.VariableDisplay.Id, false, -1);
            // The percent B input accepts 0 to 100, starts at 50, and has no linked variable
            // (Guid.Empty).
            GDMPercentBControlInput = new ValidatableVariableProperty(0, 100, 50, Guid.Empty, true, 2);

            FlowrateSetCommand = new StrongDelegateCommand<object>(arg => OnFlowrateSet(arg), arg => CanFlowrateSet(arg));
            PercentSetCommand = new StrongDelegateCommand<object>(arg => OnPercentSet(arg), arg => CanPercentSet(arg));

            // Each of these subscriptions must stay paired with its removal in Dispose; otherwise
            // the model keeps this view model alive and keeps calling its handlers.
            Model.Cortex.PropertyChanged += CortexOnPropertyChanged;
            Model.Cortex.RealTimeSignalStatusChanged += CortexOnRealTimeSignalStatusChanged;
            Model.GDM.PropertyChanged += GdmOnPropertyChanged;
            Model.BlendingGdm.PropertyChanged += BlendingGdmOnPropertyChanged;
            // Loads the current channel selections now, because the IsOnline handler only fires on
            // a later change.
            InitializeGdmItems();
        }

        private void InitializeGdmItems()
        {
            // While the blending module is offline, both selections keep the enum's default value.
            if (!Model.BlendingGdm.IsOnline)
                return;
            // Raises the change notifications by hand, since the backing fields are assigned
            // directly rather than through the setters.
            _gasASelection = Model.BlendingGdm.PrimaryGas;
            RaisePropertyChanged(nameof(GasASelection));
            _gasBSelection= Model.BlendingGdm.SecondaryGas;
            RaisePropertyChanged(nameof(GasBSelection));
        }

        /// <summary>
        /// Exposed with a change-notifying protected setter. The constructor assigns only the
        /// backing field.
        /// </summary>
        public ITestService TestService
        {
            get => _testService;
            protected set => RaisePropertyChanged(value, ref _testService, () => TestService);
        }

        public IUnitsService UnitsService
        {
            get => _unitsService;
            protected set => RaisePropertyChanged(value, ref _unitsService, () => UnitsService);
        }

        /// <summary>
        /// Asks both commands to re-query CanExecute through the Dispatcher. The event handlers
        /// call this from worker tasks, so it cannot rely on running on the UI thread.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FlowrateSetCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(PercentSetCommand, Dispatcher);
        }

        private void OnFlowrateSet(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Blending GDM Total Flow rate button pressed from control panel", false);

            // The input holds a double, while the model stores a float, so the value is narrowed
            // here.
            Model.BlendingGdm.TotalFlowRate = (float)GDMFlowControlInput.DoubleValue;
        }

        private bool CanFlowrateSet(object arg)
        {
            // With no procedure run status, the command is enabled even when the instrument is
            // busy or the blending module is offline.
            if (Model.Cortex.ProcedureRunStatus == null)
                return true;

            return !Model.Cortex.InstrumentIsBusy && Model.BlendingGdm.IsOnline;
        }

        private void OnPercentSet(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Blending GDM Percentage button pressed from control panel", false);
            // The input shows the percentage of gas B, but the model stores the primary gas
            // percentage. For example, an input of 30 writes PrimaryGasPercent = 70.
            Model.BlendingGdm.PrimaryGasPercent = 100f-(float) GDMPercentBControlInput.DoubleValue;


        }

        private bool CanPercentSet(object arg)
        {
            if (Model.Cortex.ProcedureRunStatus == null)
                return true;

            return !Model.Cortex.InstrumentIsBusy && Model.BlendingGdm.IsOnline;
        }

        private void CortexOnRealTimeSignalStatusChanged(object sender, EventArgs eventArgs)
        {
            // Runs on a worker task. The real-time signal event only asks bindings to re-read the
            // live flow and temperature strings.
            Task.Factory.StartNew(() =>
            {
                RaisePropertyChanged(nameof(GasFlow));
                RaisePropertyChanged(nameof(BalanceFlow));
                RaisePropertyChanged("TemperatureReading");
            });
        }

        private void GdmOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            Task.Factory.StartNew(() =>
            {
                switch (propertyChangedEventArgs.PropertyName)
                {
                    // A change to either GDM gas type alters the ChannelList labels, so the list
                    // is re-announced and the current selections are re-resolved against the new
                    // list.
                    case nameof(IMercuryGDM.Gas2Type):
                    case nameof(IMercuryGDM.Gas1Type):
                        RaisePropertyChanged("GasLabel");
                        RaisePropertyChanged(nameof(ChannelList));
                        UpdateSelected();
                        break;
                    case nameof(IMercuryGDM.SampleGasInputState):
                        RaisePropertyChanged("GasLabel");
                        RaisePropertyChanged("SelectedGas");
                        break;
                    case nameof(IMercuryGDM.AirCool):
                        RaisePropertyChanged("AirCoolState");
                        break;
                    // The online state feeds the commands' CanExecute, so they are re-evaluated
                    // along with the state-dependent labels.
                    case nameof(IMercuryNode.IsOnline):
                        AssertCanExecuteChanges();
                        RaisePropertyChanged("AirCoolState");
                        RaisePropertyChanged("GasLabel");
                        RaisePropertyChanged("GdmList");
                        RaisePropertyChanged("SelectedGas");
                        break;
                }
            });
        }

        private void BlendingGdmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                switch (e.PropertyName)
                {
                    case nameof(IMercuryBlendingGDM.IsOnline):
                        // Coming online reloads both selections from the model without writing
                        // them back.
                        InitializeGdmItems();
                        AssertCanExecuteChanges();
                        break;
                    case nameof(IMercuryBlendingGDM.PrimaryGas):
                        // Routed through the GasASelection setter, so it is validated. When the
                        // value already matches, the setter returns at once, which stops the model
                        // echo from looping. If the model value is not a key in ChannelList,
                        // FirstOrDefault yields a default pair whose Key is the enum's default
                        // value.
                        GasASelection = ChannelList.FirstOrDefault(x => x.Key == Model.BlendingGdm.PrimaryGas).Key;
                        break;
                    case nameof(IMercuryBlendingGDM.SecondaryGas):
                        GasBSelection =  ChannelList.FirstOrDefault(x => x.Key == Model.BlendingGdm.SecondaryGas).Key;
                        break;
                    case nameof(IMercuryBlendingGDM.TotalFlowRate):
                        // Formatted with the invariant culture so the input's string Value parses
                        // the same way in any UI locale.
                        GDMFlowControlInput.Value = Model.BlendingGdm.TotalFlowRate.ToString(CultureInfo.InvariantCulture);
                        break;
                    case nameof(IMercuryBlendingGDM.PrimaryGasPercent):
                        // The reverse of OnPercentSet. A model PrimaryGasPercent of 70 shows as
                        // "30" in the percent B input.
                        GDMPercentBControlInput.Value = (100f - Model.BlendingGdm.PrimaryGasPercent).ToString(CultureInfo.InvariantCulture);
                        break;
                    case nameof(IMercuryBlendingGDM.Gas3Type):
                    case nameof(IMercuryBlendingGDM.Gas4Type):
                        RaisePropertyChanged("GasLabel");
                        RaisePropertyChanged(nameof(ChannelList));
                        UpdateSelected();
                        break;
                }
            });
        }

        private void UpdateSelected()
        {
            // Re-reads each selection's key from the freshly built ChannelList and re-raises it,
            // so bound selectors pick the matching entry in the new list instance.
            _gasASelection = ChannelList.FirstOrDefault(x => x.Key == _gasASelection).Key;
            RaisePropertyChanged(nameof(GasASelection));
            _gasBSelection = ChannelList.FirstOrDefault(x => x.Key == _gasBSelection).Key;
            RaisePropertyChanged(nameof(GasBSelection));
        }

        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            Task.Factory.StartNew(() =>
            {
                switch (propertyChangedEventArgs.PropertyName)
                {
                    // Busy state and run status are the other inputs to CanExecute, so either
                    // change re-evaluates the commands.
                    case nameof(IMercuryCortex.InstrumentIsBusy):
                    case nameof(IMercuryCortex.ProcedureRunStatus):
                        AssertCanExecuteChanges();
                        break;
                }
            });
        }

        #endregion Private Methods
        #region Public Properties
        public ICommand FlowrateSetCommand { get; private set; }
        public ICommand PercentSetCommand { get; private set; }

        /// <summary>
        /// Built anew on every read. Channels A and B are labelled from the GDM's Gas1Type and
        /// Gas2Type, and C and D from the blending GDM's Gas3Type and Gas4Type, for example "Gas 3:
        /// " followed by the localized type name.
        /// </summary>
        public List<KeyValuePair<BlendingChannelSelectionEnum, string>> ChannelList => 
            new List<KeyValuePair<BlendingChannelSelectionEnum, string>>()
            {
                new KeyValuePair<BlendingChannelSelectionEnum, string>(BlendingChannelSelectionEnum.DeviceA, Resources.Gas + " 1: " + LocalizedEnums.GasSourceTypeToUserString(Model.GDM.Gas1Type)),
                new KeyValuePair<BlendingChannelSelectionEnum, string>(BlendingChannelSelectionEnum.DeviceB, Resources.Gas + " 2: " + LocalizedEnums.GasSourceTypeToUserString(Model.GDM.Gas2Type)),
                new KeyValuePair<BlendingChannelSelectionEnum, string>(BlendingChannelSelectionEnum.DeviceC, Resources.Gas + " 3: " + LocalizedEnums.GasSourceTypeToUserString(Model.BlendingGdm.Gas3Type)),
                new KeyValuePair<BlendingChannelSelectionEnum, string>(BlendingChannelSelectionEnum.DeviceD, Resources.Gas + " 4: " + LocalizedEnums.GasSourceTypeToUserString(Model.BlendingGdm.Gas4Type))
            };

        /// <summary>
        /// Gas A is rejected when both choices fall in the A/B pair, or both are C, or both are D.
        /// For example, A = DeviceB with B = DeviceA is invalid, while A = DeviceC with B = DeviceA
        /// is valid.
        /// </summary>
        public BlendingChannelSelectionEnum GasASelection
        {
            get => _gasASelection;
            set
            {
                if (_gasASelection == value)
                    return;
                _gasASelection = value;
                RaisePropertyChanged(nameof(GasASelection));

                if ((value == BlendingChannelSelectionEnum.DeviceA || value == BlendingChannelSelectionEnum.DeviceB)
                    && (GasBSelection == BlendingChannelSelectionEnum.DeviceA || GasBSelection == BlendingChannelSelectionEnum.DeviceB) ||
                    (value == BlendingChannelSelectionEnum.DeviceC && GasBSelection == BlendingChannelSelectionEnum.DeviceC ||
                    value == BlendingChannelSelectionEnum.DeviceD && GasBSelection == BlendingChannelSelectionEnum.DeviceD))
                    GasAisValid = false;
                else
                {
                    // A valid A can also clear an earlier invalid B. Example: B = DeviceB was
                    // flagged invalid while A was DeviceA. A then changes to DeviceC, which
                    // matches the C branch below, so B becomes valid and is written to the model
                    // as SecondaryGas before PrimaryGas.
                    GasAisValid = true;
                    if (!GasBisValid)
                    {
                        if ((GasASelection == BlendingChannelSelectionEnum.DeviceA
                             && (GasBSelection != BlendingChannelSelectionEnum.DeviceA || GasBSelection != BlendingChannelSelectionEnum.DeviceB))
                             || (GasASelection == BlendingChannelSelectionEnum.DeviceB
                             && (GasBSelection != BlendingChannelSelectionEnum.DeviceA || GasBSelection != BlendingChannelSelectionEnum.DeviceB))
                             || (GasASelection == BlendingChannelSelectionEnum.DeviceC
                             && (GasBSelection == BlendingChannelSelectionEnum.DeviceB || GasBSelection == BlendingChannelSelectionEnum.DeviceA || GasBSelection == BlendingChannelSelectionEnum.DeviceD))
                             || (GasASelection == BlendingChannelSelectionEnum.DeviceD
                             && (GasBSelection == BlendingChannelSelectionEnum.DeviceB || GasBSelection == BlendingChannelSelectionEnum.DeviceA || GasBSelection == BlendingChannelSelectionEnum.DeviceC)))
                        {
                            GasBisValid = true;
                            Model.BlendingGdm.SecondaryGas = GasBSelection;
                        }
                    }
                }

                // Only a valid choice reaches the model. An invalid one stays visible in the UI
                // with GasAisValid set to false.
                if (GasAisValid)
                    Model.BlendingGdm.PrimaryGas = value;
                RaisePropertyChanged("ChannelBList");
            }
        }

        /// <summary>
        /// Mirrors GasASelection with the roles swapped. The same pairs are rejected, and a valid B
        /// can revalidate an invalid A and push it to PrimaryGas first.
        /// </summary>
        public BlendingChannelSelectionEnum GasBSelection
        {
            get => _gasBSelection;
            set
            {
                if (_gasBSelection == value)
                    return;
                _gasBSelection = value;
                RaisePropertyChanged(nameof(GasBSelection));
                if ((value == BlendingChannelSelectionEnum.DeviceA || value == BlendingChannelSelectionEnum.DeviceB)
                    && (GasASelection == BlendingChannelSelectionEnum.DeviceA || GasASelection == BlendingChannelSelectionEnum.DeviceB) ||
                    (value == BlendingChannelSelectionEnum.DeviceC && GasASelection == BlendingChannelSelectionEnum.DeviceC ||
                    value == BlendingChannelSelectionEnum.DeviceD && GasASelection == BlendingChannelSelectionEnum.DeviceD))
                    GasBisValid = false;
                else
                {
                    GasBisValid = true;
                    if (!GasAisValid)
                    {
                        if ((GasASelection == BlendingChannelSelectionEnum.DeviceA
                              && (GasBSelection != BlendingChannelSelectionEnum.DeviceA || GasBSelection != BlendingChannelSelectionEnum.DeviceB))
                                || (GasASelection == BlendingChannelSelectionEnum.DeviceB
                                && (GasBSelection != BlendingChannelSelectionEnum.DeviceA || GasBSelection != BlendingChannelSelectionEnum.DeviceB))
                                || (GasASelection == BlendingChannelSelectionEnum.DeviceC
                                && (GasBSelection == BlendingChannelSelectionEnum.DeviceB || GasBSelection == BlendingChannelSelectionEnum.DeviceA || GasBSelection == BlendingChannelSelectionEnum.DeviceD))
                                || (GasASelection == BlendingChannelSelectionEnum.DeviceD
                                && (GasBSelection == BlendingChannelSelectionEnum.DeviceB || GasBSelection == BlendingChannelSelectionEnum.DeviceA || GasBSelection == BlendingChannelSelectionEnum.DeviceC)))
                        {
                            GasAisValid = true;
                            Model.BlendingGdm.PrimaryGas = GasASelection;
                        }
                    }
                }
                

                // Writes SecondaryGas only when B is valid, so the model never receives a rejected
                // pair from this setter.
                if (GasBisValid)
                    Model.BlendingGdm.SecondaryGas = value;
            }
        }

        /// <summary>
        /// Assigned once in the constructor and set to null in Dispose. Each assignment raises a
        /// change notification.
        /// </summary>
        public IValidatableProperty GDMFlowControlInput
        {
            get => _gdmFlowControlInput;
            private set
            {
                _gdmFlowControlInput = value;
                RaisePropertyChanged(nameof(GDMFlowControlInput));
            }
        }

        public IValidatableProperty GDMPercentBControlInput
        {
            get => _gdmPercentBControlInput;
            private set
            {
                _gdmPercentBControlInput = value;
                RaisePropertyChanged(nameof(GDMPercentBControlInput));
            }
        }

        /// <summary>
        /// Looks up the display units for the mL/min variable on every read, so it reflects the
        /// current unit preferences.
        /// </summary>
        public string FlowUnits => _unitsService.GetDisplayUnits(_mercuryVariable.VariableDisplay.Id);

        /// <summary>
        /// Bound flag that the selection setters keep in step with the pair rules.
        /// </summary>
        public bool GasAisValid
        {
            get => _gasAIsValid;
            private set
            {
                _gasAIsValid = value;
                RaisePropertyChanged(nameof(GasAisValid));
            }
        }

        public bool GasBisValid
        {
            get => _gasBIsValid;
            private set
            {
                _gasBIsValid = value;
                RaisePropertyChanged(nameof(GasBisValid));
            }
        }

        /// <summary>
        /// Total delivered flow is the GDM sample flow plus both blending channel flows. For
        /// example, readings of 10, 20 and 5 are formatted as 35, followed by a space and the
        /// variable's units.
        /// </summary>
        public string GasFlow => _signalsService.Formatter.Format(_applicationService.VariablesHandler.VariablePreferences, _mercuryVariable,
                                     Model.GDM.SampleFlowRateReading + Model.BlendingGdm.Gas3FlowRateReading + Model.BlendingGdm.Gas4FlowRateReading) + " " + _mercuryVariable.Units;
        /// <summary>
        /// Formatted with the same variable and preferences as GasFlow, but without appending
        /// units.
        /// </summary>
        public string BalanceFlow => _signalsService.Formatter.Format(_applicationService.VariablesHandler.VariablePreferences, _mercuryVariable,
                                         Model.GDM.BalanceFlowRateReading);
        
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Removes exactly the four subscriptions made in the constructor. The casts to IDisposable
        /// throw InvalidCastException if an input's runtime type does not implement it.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Model.Cortex.PropertyChanged -= CortexOnPropertyChanged;
            Model.Cortex.RealTimeSignalStatusChanged -= CortexOnRealTimeSignalStatusChanged;
            Model.GDM.PropertyChanged -= GdmOnPropertyChanged;
            Model.BlendingGdm.PropertyChanged -= BlendingGdmOnPropertyChanged;
            ((IDisposable)GDMFlowControlInput).Dispose();
            GDMFlowControlInput = null;
            ((IDisposable)GDMPercentBControlInput).Dispose();
            GDMPercentBControlInput = null;

        }


        #endregion Public Methods
    }

}
