using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using System.Windows.Forms;


namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal
{
    using Thermal.Mercury.InstrumentSupport;
    using CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal;

    /// <summary>
    /// Provides the main ViewModel for the Weight Calibrator Page.
    /// </summary>
    internal class WeightCalMainViewModel : ViewModel<IMercuryInstrument>, IWeightCalMainViewModel
    {
        /// <summary>
        /// The FEP node from the hardware tree
        /// </summary>
        private readonly SAFepNode _fepNode;

        #region Constructor

        /// <summary>
        /// Constructs an instance of the <see cref="WeightCalMainViewModel"/>
        /// </summary>
        public WeightCalMainViewModel()
        {
            // The cast yields null if the FEP is not an SA node, and every handler below would
            // then fail on first use.
            _fepNode = Model.FEP as SAFepNode;

            BalanceUiControl = new BalanceControl();

            //update our UI control when the weight is updated from the cortex
            Model.Cortex.PropertyChanged += (sender, args)=>
            {

                // Only weight changes are handled; other cortex properties are ignored.
                if (args.PropertyName == nameof(Model.Cortex.CurrentWeightValue))
                {
                    if (BalanceUiControl.InvokeRequired)//if the control creation is on a background thread (like happens when the user clicks an existing weight cal file and enters the Weight Cal screen, this wrapper is necessary
                    {
                        // Invoke blocks the cortex thread until the UI thread has set the weight.
                        BalanceUiControl.Invoke(new MethodInvoker(() =>
                        {
                            // Outside manual mode and while not idle, the reading is relative to
                            // the empty weight, so it is added back; for example 0.250 read with
                            // an empty weight of 12.000 shows 12.250.
                            if (_fepNode.WeightCal.CurrentCalMode != WeightCalibrationModes.Manual && _fepNode.CurrentCalibrationState != WeightCalibrationStates.Idle)
                            {
                                BalanceUiControl.Weight = Model.Cortex.CurrentWeightValue+_fepNode.WeightCal.AutoWeightParameters.AutoEmptyWeight; //must add emptyWeight in auto and post auto states to get the weight 'seen' by ui
                            }
                            else
                            {
                                BalanceUiControl.Weight = Model.Cortex.CurrentWeightValue;
                            }
                        }));
                    }
                    else
                    {
                        // On the control's own thread the same empty-weight offset rule applies.
                        if (_fepNode.WeightCal.CurrentCalMode != WeightCalibrationModes.Manual && _fepNode.CurrentCalibrationState != WeightCalibrationStates.Idle)
                        {
                            BalanceUiControl.Weight = Model.Cortex.CurrentWeightValue+_fepNode.WeightCal.AutoWeightParameters.AutoEmptyWeight;
                        }
                        else
                        {
                            BalanceUiControl.Weight = Model.Cortex.CurrentWeightValue;
                        }
                    }
                }
            };
            //update our UI control when the balance state is updated
            _fepNode.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(_fepNode.BalanceState))
                {
                    BalanceControl.BalanceStates uiControlState;
                    // The instrument and control enums are mapped by name so the control does not
                    // depend on instrument types.
                    switch (_fepNode.BalanceState)
                    {
                        case BalanceStates.StartupInProcess:
                            uiControlState = BalanceControl.BalanceStates.StartupInProcess;
                            break;
                        case BalanceStates.ShutDownInProcess:
                            uiControlState = BalanceControl.BalanceStates.ShutDownInProcess;
                            break;
                        case BalanceStates.ShutDown:
                            uiControlState = BalanceControl.BalanceStates.ShutDown;
                            break;
                        case BalanceStates.Running:
                            uiControlState = BalanceControl.BalanceStates.Running;
                            break;
                        // Any state not listed is shown as Running.
                        default:
                            uiControlState = BalanceControl.BalanceStates.Running;
                            break;
                    }

                    if (BalanceUiControl.InvokeRequired)//if the control creation is on a background thread (like happens when the user clicks an existing weight cal file and enters the Weight Cal screen, this wrapper is necessary
                    {
                        // State updates are sent to the control's thread the same way as weight
                        // updates.
                        BalanceUiControl.Invoke(new MethodInvoker(() =>
                        {
                            BalanceUiControl.BalanceState = uiControlState;
                        }));
                    }
                    else
                    {
                        BalanceUiControl.BalanceState = uiControlState;
                    }
                }
                
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// A user control used to display the weight 
        /// </summary>
        public BalanceControl BalanceUiControl
        {
            get => _balanceUiControl;
            private set
            {
                _balanceUiControl = value;
                RaisePropertyChanged(nameof(BalanceUiControl));
            }
        }
        private BalanceControl _balanceUiControl;

        #endregion
    }
}
