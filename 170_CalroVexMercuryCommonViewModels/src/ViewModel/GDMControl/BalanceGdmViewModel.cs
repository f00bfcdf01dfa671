/*
 * Presents a gas delivery module to the UI by wrapping the instrument Model. It shows sample and
 * balance flow readings, a gas label, a list of gas choices and an editable sample flow rate. The
 * flow rate can be set through FlowrateSetCommand, and the flow rate and gas source can also be
 * set by ControlPanel requests arriving through the RequestCenter manager. The constructor
 * subscribes to Cortex and GDM events and registers with that manager, and Dispose undoes each of
 * these steps. Event handlers do their work in Task.Factory.StartNew tasks, then raise
 * PropertyChanged or re-check the command's CanExecute through the Dispatcher.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

using Prism.Mvvm;

using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTga;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

using Timer = System.Timers.Timer;

using CalroVex.MercuryCommonTestService;

using CalroVex.InstrumentMercury;

using Instrument = CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument;
using CalroVex.Common.PrismUtility;

using RequestCenter;

using System.Windows.Input;
using CalroVex.InstrumentMercuryTga.Nodes;
using GdmSampleGasNames = System.Collections.Generic.KeyValuePair<CalroVex.Thermal.Mercury.InstrumentSupport.MercurySampleGasInputState, string>;
using Protocols = CalroVex.Thermal.Mercury.InstrumentSupport.MercurySampleGasInputState;
#endregion

namespace CalroVex.MercuryCommonViewModels.ViewModel.GDMControl
{
	/// <summary>
	/// GDM - Gas Delivery Module view model.
	/// </summary>
	public class BalanceGdmViewModel : Common.PrismUtility.ViewModel<Instrument>, IBalanceGdmViewModel, IRequestHandler

	{
        #region Privates
        private readonly ISignalsService _signalsService;
        private readonly IApplicationService _applicationService;
        private ITestService _testService;
        private IUnitsService _unitsService;
        private readonly IMercuryVariable _mercuryVariable;
        
        private IValidatableProperty _gdmFlowControlInput;

        #endregion // Privates

        
        #region Constructors
        public BalanceGdmViewModel(IApplicationService applicationService, ISignalsService signalsService, ITestService testService, IUnitsService unitsService)
        {
            _applicationService = applicationService ?? throw new ArgumentNullException("applicationService");
            _signalsService = signalsService ?? throw new ArgumentNullException("signalsService");
            _testService = testService ?? throw new ArgumentNullException("testService");
            _unitsService = unitsService ?? throw new ArgumentNullException("unitsService");

            // This variable fixes the display units for flow values, and it is reused later to
            // format the GasFlow and BalanceFlow readings and to supply FlowUnits.
            _mercuryVariable = _signalsService.Factory.Create(_applicationService.VariablesHandler, ThermalVariableConstants.mLPerMinOnly, "", "", null);
            // The input accepts 0 to 500 and starts at the instrument's default GDM flow. Model is
            // read here, so it must already be available when this constructor runs.
            GDMFlowControlInput = new ValidatableVariableProperty(0d, 500d, (double)Model.GetDefaultGdmFlow(), _mercuryVariable.VariableDisplay.Id, false, -1);


            FlowrateSetCommand = new StrongDelegateCommand<object>(OnFlowrateSet, CanFlowrateSet);

            // These subscriptions are removed in Dispose.
            Model.Cortex.RealTimeSignalStatusChanged += UpdateNotification;
            Model.Cortex.PropertyChanged += InstrumentService_PropertyChanged;
            Model.GDM.PropertyChanged += HandlePropertyChangeNotification;

            // Registering makes HandleRequest receive requests. Dispose removes the registration,
            // so a disposed instance no longer acts on them.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);

        }

        /// <summary>
        /// Only requests whose Facility is "ControlPanel" are acted on. bHandled is never changed,
        /// so the result is false on every path, including the ones that act on the request.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            var bHandled = false;

            if (request.Facility == "ControlPanel")
            {
                



                switch (request.Command)
                {
                    case "FLOW_RATE":
                        // The "RATE" entry is unboxed straight to float, so it must be stored as a
                        // boxed float. A boxed double or int here throws InvalidCastException. The
                        // value is written to the instrument and mirrored into the input so the UI
                        // matches.
                        Model.GDM.SampleFlowRateSetting = (float)((Dictionary<string, object>)request.InfoEx)["RATE"];
                        GDMFlowControlInput.DoubleValue = (float)((Dictionary<string, object>)request.InfoEx)["RATE"];
                        break;
                    case "SELECTED_GAS":
                        // A "SOURCE" of "ONE" or "TWO" selects the matching gas. Any other value
                        // leaves the selection unchanged.
                        switch (request.Info["SOURCE"])
                        {
                            case "ONE":
                                SelectedGas = MercurySampleGasInputState.GasOne; break;
                            case "TWO":
                                SelectedGas = MercurySampleGasInputState.GasTwo; break;

                        }
                        break;

                    default:
                        break;
                }

            }

            return bHandled;
        }

        #endregion // Constructors
        #region Non-binding Properties
        public ITestService TestService
        {
            get { return _testService; }
            protected set
            {
                RaisePropertyChanged(value, ref _testService, () => TestService);
            }

        }
        public IUnitsService UnitsService
        {
            get { return _unitsService; }
            protected set
            {
                RaisePropertyChanged(value, ref _unitsService, () => UnitsService);
            }

        }


        #endregion // Non-binding Properties


        #region Implementation
        /// <summary>
        /// Handlers call this from background tasks, so the CanExecute re-evaluation is routed
        /// through the Dispatcher.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FlowrateSetCommand, Dispatcher); ;
        }

        private void OnFlowrateSet(object arg)
        {
            // Sends the validated input to the instrument. The GDM change notification then copies
            // the stored setting back into the input.
            Model.GDM.SampleFlowRateSetting = (float)GDMFlowControlInput.DoubleValue;


        }


        /// <summary>
        /// The checks run in order. With no ProcedureRunStatus, setting the flow rate is always
        /// allowed, even when the instrument is busy or offline. Otherwise it is refused while the
        /// instrument is busy or the GDM is offline. On a TGA instrument it is also refused when
        /// the inert pan type is enabled and the furnace is Open. For example, inert pan on with
        /// the furnace Open gives false, and the same case with the furnace in any other position
        /// gives true.
        /// </summary>
        private bool CanFlowrateSet(object arg)
        {
            if (Model.Cortex.ProcedureRunStatus == null)
            {
                return true;
            }

            if (Model.Cortex.InstrumentIsBusy || !Model.GDM.IsOnline)
            {
                return false;
            }

            if (Model is TGAInstrument barrel)
            {
                return !((ITGACortex)barrel.Cortex).IsInertPanTypeEnabled || Model.PCU.FurnacePositionState != MercuryFurnacePositionState.Open;
            }

            return true;
        }
        
		


		/// <summary>
		/// Gets the Gas label.
		/// </summary>
		public string GasLabel
        {

            get
            {
                // When the input state is Both, a single auxiliary-gas label is shown. Otherwise
                // GasOne produces "1" with the Gas1Type name, and every other state produces "2"
                // with the Gas2Type name.
                if ((Model.GDM.SampleGasInputState == MercurySampleGasInputState.Both))
                {
                    return $"{Resources.AuxiliaryGas}:";

                }
                else
                {
                    return $"{Resources.Gas} {(Model.GDM.SampleGasInputState == MercurySampleGasInputState.GasOne ? "1" : "2")}" +
                    $" {( Model.GDM.SampleGasInputState == MercurySampleGasInputState.GasOne ? LocalizedEnums.GasSourceTypeToUserString(Model.GDM.Gas1Type) : LocalizedEnums.GasSourceTypeToUserString(Model.GDM.Gas2Type))}:";
                }
            }
        }
        /// <summary>
        /// Gets the Gas Flow.
        /// </summary>
        public string GasFlow => $"{_signalsService.Formatter.Format(_applicationService.VariablesHandler.VariablePreferences, _mercuryVariable, Model.GDM.SampleFlowRateReading)}" + " " +
            $"{_mercuryVariable.Units}";

        /// <summary>
        /// Sample flow rate setting set command.
        /// </summary>
        public ICommand FlowrateSetCommand { get; private set; }

        /// <summary>
        /// Gets/sets the selected Gas type.
        /// </summary>
        public MercurySampleGasInputState SelectedGas
        {
            // Reads and writes pass straight through to the GDM. The setter raises no notification
            // itself; SelectedGas is refreshed when the GDM reports a SampleGasInputState change.
            get { return Model.GDM.SampleGasInputState; }
            set { Model.GDM.SampleGasInputState = value; }
        }

        /// <summary>
        /// A new list is built on each read, so raising a change for GdmList makes the view pick up
        /// the current gas type names.
        /// </summary>
        public List<GdmSampleGasNames> GdmList => new List<GdmSampleGasNames>
        {
            new GdmSampleGasNames(Protocols.GasOne, $"{Resources.Gas} {"1"}: {LocalizedEnums.GasSourceTypeToUserString(Model.GDM.Gas1Type)}"),
            new GdmSampleGasNames(Protocols.GasTwo, $"{Resources.Gas} {"2"}: {LocalizedEnums.GasSourceTypeToUserString(Model.GDM.Gas2Type)}")
        };
  
        /// <summary>
        /// Gets/sets the GDM flow control input.
        /// </summary>
        public IValidatableProperty GDMFlowControlInput
        {
            get { return _gdmFlowControlInput; }
            private set
            {
                // The setter is private and is called only in the constructor. Later value changes
                // go through DoubleValue on the existing instance.
                _gdmFlowControlInput = value;
                RaisePropertyChanged(nameof(GDMFlowControlInput));
            }
        }


        /// <summary>
        /// Flow Units
        /// </summary>
        public string FlowUnits
        {
            get
            {
                return _mercuryVariable.Units;
            }
        }



        
		/// <summary>
        /// Gets the balance flow.
        /// </summary>
        public string BalanceFlow => $"{_signalsService.Formatter.Format(_applicationService.VariablesHandler.VariablePreferences, _mercuryVariable, Model.GDM.BalanceFlowRateReading)}" + " " +
            $"{_mercuryVariable.Units}";

        
		/// <summary>
		/// Unsubscribes the same three handlers and the request registration added in the
		/// constructor, before base disposal, so no handler runs against a disposed instance.
		/// </summary>
		public override void Dispose()
		{
			RequestCenter.RequestCenter.Manager.RemoveHandler(this);
			Model.Cortex.RealTimeSignalStatusChanged -= UpdateNotification;
			Model.Cortex.PropertyChanged -= InstrumentService_PropertyChanged;
			Model.GDM.PropertyChanged -= HandlePropertyChangeNotification;
			base.Dispose();
		}
        
        #endregion Public Methods

        #region Implementation

        #region subject notifications
        /// <summary>
        /// ResultSubject notification event handler.
        /// </summary>
        private void UpdateNotification(object sender, EventArgs args)
        {
            // The work runs on a separate task. Real-time signal updates only refresh the two
            // formatted flow readings.
            Task.Factory.StartNew(UpdateNotificationLogic);
        }

        private void UpdateNotificationLogic()
        {
            RaisePropertyChanged(nameof(GasFlow));
            RaisePropertyChanged(nameof(BalanceFlow));
        }

        /// <summary>
		/// Event handler for dealing with PropertyService events for CortexService.
		/// </summary>
		private void InstrumentService_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only InstrumentIsBusy changes affect this view model, because busy state is part of
            // CanFlowrateSet.
            Task.Factory.StartNew(() =>
            {
                if (args.PropertyName == "InstrumentIsBusy")
                {
                    AssertCanExecuteChanges();
                }
            });
        }

        /// <summary>
        /// PropertyChanged event handler.
        /// </summary>
        private void HandlePropertyChangeNotification(object sender, PropertyChangedEventArgs args)
        {

            // Maps each GDM property change to the view properties derived from it. A gas type
            // change alters the label and the list names, a selection change alters the label, an
            // online change alters whether the command can run, and a setting change is copied
            // into the input.
            Task.Factory.StartNew(() =>
            {
                // Implementation of rule B-7
                switch (args.PropertyName)
                {
                    // rule B-7
                    case nameof(Model.GDM.Gas2Type):
                    case nameof(Model.GDM.Gas1Type):
                        RaisePropertyChanged(nameof(GasLabel));
                        RaisePropertyChanged(nameof(GdmList));
                        RaisePropertyChanged(nameof(SelectedGas));
                        break;
                    // B-2 update gas label based on gas selection.
                    case nameof(Model.GDM.SampleGasInputState):
                        RaisePropertyChanged(nameof(SelectedGas));
                        RaisePropertyChanged(nameof(GasLabel));
                        break;
                    case nameof(Model.GDM.IsOnline):
                        AssertCanExecuteChanges();
                        RaisePropertyChanged(nameof(GdmList));
                        RaisePropertyChanged(nameof(SelectedGas));
                        break;
                    case nameof(Model.GDM.SampleFlowRateSetting):
                        // Keeps the input in step with the instrument whichever path changed the
                        // setting, whether the command, a request or the instrument itself.
                        GDMFlowControlInput.DoubleValue = (float)Model.GDM.SampleFlowRateSetting;
                        break;

                }
            });
        }
        #endregion
        #endregion Implementation


    }

}
