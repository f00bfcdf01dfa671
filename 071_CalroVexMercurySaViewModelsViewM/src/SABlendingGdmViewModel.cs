/*
 * Exposes blending gas-delivery inputs and live flow readouts for a Mercury instrument model. The
 * constructor builds a flow variable with mL/min-only units through the signals factory, creates
 * two range-checked input properties, and subscribes to two model events. Cortex real-time signal
 * changes refresh GasFlow and BalanceFlow on a background task. Gas type changes on the blending
 * model refresh the matching gas text. Dispose unhooks both events and releases the inputs, so it
 * must be called once the view model is no longer used.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
// ReSharper disable UnusedMember.Global

namespace CalroVex.MercurySaViewModels.ViewModels
{
    public class SABlendingGdmViewModel : ViewModel<IMercuryInstrument>, ISABlendingGdmViewModel
    {
        private INotificationService _notificationService;
        private ISignalsService _signalsService;
        private readonly IApplicationService _applicationService;
        private ISACortexNode _saCortexNode;
        private readonly IMercuryVariable _mercuryVariable;
        private ITestService _testService;
        private IUnitsService _unitsService;
        private VelroLio.SupportClasses.Validators.IValidatableProperty _gdmFlowControlInput;
        private VelroLio.SupportClasses.Validators.IValidatableProperty _gdmPercentBControlInput;
        
        public SABlendingGdmViewModel(IApplicationService applicationService, INotificationService notificationService, ISignalsService signalsService, ITestService testService, IUnitsService unitsService)
        {
            // Each service is required; any null argument makes the constructor throw
            // ArgumentNullException before any subscription is made.
            _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            _signalsService = signalsService ?? throw new ArgumentNullException(nameof(signalsService));
            _testService = testService ?? throw new ArgumentNullException(nameof(testService));
            _unitsService = unitsService ?? throw new ArgumentNullException(nameof(unitsService));
            
            // This must run before the inputs are built, since the flow input takes its display id
            // and every flow readout formats through this variable.
            _mercuryVariable = _signalsService.Factory.Create(_applicationService.VariablesHandler, ThermalVariableConstants.mLPerMinOnly, "", "");
            // Flow input accepts 0 to 500, starts at the model's default GDM flow and uses the
            // flow variable's display id for its units.
            GDMFlowControlInput = new ValidatableVariableProperty(0, 500, Model.GetDefaultGdmFlow(), _mercuryVariable.VariableDisplay.Id);
            // Percent B input accepts 0 to 100 and starts at 50; Guid.Empty means it is tied to no
            // unit variable.
            GDMPercentBControlInput = new ValidatableVariableProperty(0, 100, 50, Guid.Empty, true, 2);

            Model.Cortex.RealTimeSignalStatusChanged += CortexOnRealTimeSignalStatusChanged;
            Model.BlendingGdm.PropertyChanged += BlendingGdmOnPropertyChanged;

            // The as cast leaves _saCortexNode null when the cortex is not an ISACortexNode, and
            // GasFlow and BalanceFlow read it without a check.
            _saCortexNode = Model.Cortex as ISACortexNode;
        }

        #region MVVM Properties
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
        /// Recomputed on every read; BlendingGdmOnPropertyChanged raises its change when Gas3Type
        /// changes.
        /// </summary>
        public string Gas3Text => LocalizedEnums.GasSourceTypeToUserString(Model.BlendingGdm.Gas3Type);

        public string Gas4Text => LocalizedEnums.GasSourceTypeToUserString(Model.BlendingGdm.Gas4Type);

        private void CortexOnRealTimeSignalStatusChanged(object sender, EventArgs eventArgs)
        {
            // UpdateUI runs on a thread-pool task, so the change notifications are raised off the
            // thread that fired the event.
            Task.Factory.StartNew(UpdateUI);
        }

        private void BlendingGdmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // Only the two gas type names are handled; any other property change on the
                // blending model is ignored.
                switch (e.PropertyName)
                {
                    case nameof(IMercuryBlendingGDM.Gas3Type):
                        RaisePropertyChanged(nameof(Gas3Text));
                        break;
                    case nameof(IMercuryBlendingGDM.Gas4Type):
                        RaisePropertyChanged(nameof(Gas4Text));
                        break;
                }
            });
        }

        /// <summary>
        /// Formats the model's default flow, not the value typed into GDMFlowControlInput, and
        /// appends the units after a space; UpdateUI never raises this name.
        /// </summary>
        public string GDMFlowControl => _signalsService.Formatter.Format(_applicationService.VariablesHandler.VariablePreferences, _mercuryVariable, Model.GetDefaultGdmFlow()) + " " +
                                        _mercuryVariable.Units;

        public IValidatableProperty GDMFlowControlInput
        {
            get => _gdmFlowControlInput;
            private set
            {
                _gdmFlowControlInput = value;
                // The literal must match the property name for bindings to refresh.
                RaisePropertyChanged("GDMFlowControlInput");
            }
        } 
        
        public IValidatableProperty GDMPercentBControlInput
        {
            get => _gdmPercentBControlInput;
            private set
            {
                _gdmPercentBControlInput = value;
                RaisePropertyChanged("GDMPercentBControlInput");
            }
        }

        public string FlowUnits => _unitsService.GetDisplayUnits(_mercuryVariable.VariableDisplay.Id);

        /// <summary>
        /// Total flow rate from the cortex node with units appended, e.g. a formatted value
        /// followed by a space and the unit text.
        /// </summary>
        public string GasFlow => _signalsService.Formatter.Format(_applicationService.VariablesHandler.VariablePreferences, _mercuryVariable, _saCortexNode.TotalFlowRate) + " " + _mercuryVariable.Units;

        /// <summary>
        /// Unlike GasFlow, no unit text is appended here.
        /// </summary>
        public string BalanceFlow => _signalsService.Formatter.Format(_applicationService.VariablesHandler.VariablePreferences, _mercuryVariable, _saCortexNode.BalanceFlowRate);

        #endregion
        
        public override void Dispose()
        {
            base.Dispose();
            // Unsubscribing stops the model events from starting tasks that raise changes on a
            // disposed view model.
            Model.Cortex.RealTimeSignalStatusChanged -= CortexOnRealTimeSignalStatusChanged;
            Model.BlendingGdm.PropertyChanged -= BlendingGdmOnPropertyChanged;
            // Going through the private setter raises a change with a null value, so bound views
            // see the input removed.
            GDMFlowControlInput?.Dispose(); GDMFlowControlInput = null;
            GDMPercentBControlInput?.Dispose(); GDMPercentBControlInput = null;
        }

        private void UpdateUI()
        {
            // Only change names are raised; the getters reread the cortex flow rates when bindings
            // query them again.
            RaisePropertyChanged("GasFlow");
            RaisePropertyChanged("BalanceFlow");
        }
    }
}
