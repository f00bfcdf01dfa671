/*
 * Drives the force-calibration screen for the FEP node. The user sets weight inputs and starts a
 * run, then presses continue between stages while the node reports its progress through property
 * changes. The constructor takes the node from the model, builds the weight inputs and commands,
 * paints the current state and subscribes to the node. Each ForceCalStatus change goes through
 * ContinueActiveButton and then UIState. UIState maps the status, together with ForceWeightPhase,
 * onto progress bars, percentage strings, enabled inputs, button visibility and a status text. Any
 * weight change re-checks whether Start may run, whether the user typed it or the node pushed it
 * back.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using System.ComponentModel;
using CalroVex.ThermalResources.Properties;
using CalroVex.InstrumentMercuryTypesTma.Statuses;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public class ForceCalViewModel : ViewModel<IMercuryInstrument>, IForceCalViewModel
    {
        /// <summary>
        /// Taken from Model.FEP once in the constructor. Every command, ContinueActiveButton,
        /// UIState and RefreshUI read and write calibration state through this field.
        /// </summary>
        private TMAFEPNode fepNode;
        /// <summary>
        /// Counts ContinueActiveButton calls made while the status is W1toW2. Only that method and
        /// the constructor change it, and it cycles 0, 1, 2, then back to 1.
        /// </summary>
        int counter;
        /// <summary>
        /// Held by each thread-pool task that the node's PropertyChanged handler starts, so the
        /// handler bodies run one at a time.
        /// </summary>
        private readonly object handlerLock = new object();
        private readonly INotificationService NotificationService;

        /// <summary>
        /// Bounds and defaults for the weight inputs. Weight1 and Weight2 accept 25 to 200 and
        /// start at 50 and 100. Weight0 uses 0 to 200 and starts at 0. All use 2 decimal places,
        /// and the same defaults are restored when a run is Cancelled.
        /// </summary>
        private const double MinWeightLimit = 25;
        private const double MaxWeightLimit = 200;
        private const double Weight0Value = 0;
        private const double Weight1Value = 50;
        private const double Weight2Value = 100;
        private const int Precision = 2;

        public ForceCalViewModel()
        {
            NotificationService = Resolve<INotificationService>();
            fepNode = Model.FEP as TMAFEPNode;
            counter = 0;
            // Weight0 reuses its default of 0 as its lower bound, so only it may go below 25.
            Weight0 = new ValidatableProperty(Weight0Value, MaxWeightLimit, Weight0Value, Precision);
            Weight1 = new ValidatableProperty(MinWeightLimit, MaxWeightLimit, Weight1Value, Precision);
            Weight2 = new ValidatableProperty(MinWeightLimit, MaxWeightLimit, Weight2Value, Precision);
            // Only Start has a can-execute check. Both continue commands call the same handler and
            // pass nothing that tells them apart, so which stage continues depends on the node's
            // own state.
            ForceCal = new StrongDelegateCommand<object>(OnForceCal, CanForceCal);
            ContFirstForceCal = new StrongDelegateCommand<object>(OnContinueForceCal);
            ContSecondForceCal = new StrongDelegateCommand<object>(OnContinueForceCal);

            // UIState runs before the subscription so the screen already matches whatever status
            // the node has when the view model is created.
            UIState();
            ((INotifyPropertyChanged)Model.FEP).PropertyChanged += (sender, args) =>
                Task.Factory.StartNew(() =>
                {
                    lock (handlerLock)
                    {
                    // Notifications raised before the node reports NodeInitialized are ignored by
                    // this handler.
                    if (!((IMercuryNodeBase)Model.FEP).NodeInitialized)
                    {
                        return;
                    }
                    // The handler runs on a thread-pool task, serialized by handlerLock, and
                    // the UI properties are raised off the UI thread. ContinueActiveButton runs
                    // before UIState, so UIState's own W1toW2 branch has the final say on the
                    // buttons.
                    if (args.PropertyName == nameof(fepNode.ForceCalStatus))
                    {
                        ContinueActiveButton();
                        UIState();
                    }
                    if (args.PropertyName == nameof(fepNode.Weight1))
                    {
                        // A weight pushed by the node replaces the whole input property with one
                        // built from the node's value and the 25 to 200 bounds. The setter
                        // detaches the old property, and the Start check is re-run because
                        // HasErrors may now differ.
                        Weight1 = new ValidatableProperty(MinWeightLimit, MaxWeightLimit, fepNode.Weight1, Precision);
                        AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == nameof(fepNode.Weight2))
                    {
                        Weight2 = new ValidatableProperty(MinWeightLimit, MaxWeightLimit, fepNode.Weight2, Precision);
                        AssertCanExecuteChanges();
                    }
                    }
                });
        }


        #region Properties and Data

        #region UI settings
        // Text Boxes
        private bool _weight1TBEnable = true;
        public bool Weight1TBEnable
        {
            get
            {
                return this._weight1TBEnable;
            }
            set
            {
                this._weight1TBEnable = value;
                this.RaisePropertyChanged("Weight1TBEnable");
            }
        }
        private bool _weight2TBEnable = true;
        public bool Weight2TBEnable
        {
            get
            {
                return this._weight2TBEnable;
            }
            set
            {
                this._weight2TBEnable = value;
                this.RaisePropertyChanged("Weight2TBEnable");
            }
        }

        // Visibility Settings
        private bool _progress1Visibility = false;

        /// <summary>
        /// Unlike the other UI flags, the progress visibility setters raise PropertyChanged only
        /// when the value actually changes.
        /// </summary>
        public bool Progress1Visibility
        {
            get
            {
                return this._progress1Visibility;
            }
            set
            {
                if (value != this._progress1Visibility)
                {
                    this._progress1Visibility = value;
                    this.RaisePropertyChanged("Progress1Visibility");
                }
            }
        }
        private bool _progress2Visibility = false;

        public bool Progress2Visibility
        {
            get
            {
                return this._progress2Visibility;
            }
            set
            {
                if (value != this._progress2Visibility)
                {
                    this._progress2Visibility = value;
                    this.RaisePropertyChanged("Progress2Visibility");
                }
            }
        }
        private bool _progress3Visibility = false;

        public bool Progress3Visibility
        {
            get
            {
                return this._progress3Visibility;
            }
            set
            {
                if (value != this._progress3Visibility)
                {
                    this._progress3Visibility = value;
                    this.RaisePropertyChanged("Progress3Visibility");
                }
            }
        }

        private bool _resultsTabVisibility = false;
        public bool ResultsTabVisibility
        {
            get
            {
                return this._resultsTabVisibility;
            }
            set
            {
                this._resultsTabVisibility = value;
                this.RaisePropertyChanged("ResultsTabVisibility");
            }
        }

        private bool _contForceCalButtonVisibility = false;
        public bool ContForceCalButtonVisibility
        {
            get
            {
                return this._contForceCalButtonVisibility;
            }
            set
            {
                this._contForceCalButtonVisibility = value;
                this.RaisePropertyChanged("ContForceCalButtonVisibility");
            }
        }

        private bool _contForceCalButton2Visibility = false;
        public bool ContForceCalButton2Visibility
        {
            get
            {
                return this._contForceCalButton2Visibility;
            }
            set
            {
                this._contForceCalButton2Visibility = value;
                this.RaisePropertyChanged("ContForceCalButton2Visibility");
            }
        }

        private bool _startForceCalButtonVisibility = true;

        public bool StartForceCalButtonVisibility
        {
            get
            {
                return this._startForceCalButtonVisibility;
            }
            set
            {
                this._startForceCalButtonVisibility = value;
                this.RaisePropertyChanged("StartForceCalButtonVisibility");
            }
        }
        #endregion

        // Variables for updating View
        #region text components 

        private string _percentage1 = "0";

        /// <summary>
        /// In most steps UIState keeps each percentage string equal to its CurrentProgress value as
        /// a whole number, e.g. CurrentProgress2 = 28.00 pairs with "28".
        /// </summary>
        public string Percentage1
        {
            get
            {
                return _percentage1;
            }

            set
            {
                _percentage1 = value;
                RaisePropertyChanged(nameof(Percentage1));
            }
        }

        private string _percentage2 = "0";

        public string Percentage2
        {
            get
            {
                return _percentage2;
            }

            set
            {
                _percentage2 = value;
                RaisePropertyChanged(nameof(Percentage2));
            }
        }

        private string _percentage3 = "0";

        public string Percentage3
        {
            get
            {
                return _percentage3;
            }

            set
            {
                _percentage3 = value;
                RaisePropertyChanged(nameof(Percentage3));
            }
        }

        /// <summary>
        /// Holds the localized text for the current step. It is chosen by RefreshUI from the phase,
        /// or by UIState for idle, finished, waiting, failed and cancelled states.
        /// </summary>
        private string _forceCalProcess = "";

        public string ForceCalProcess
        {
            get
            {
                return _forceCalProcess;
            }

            set
            {
                _forceCalProcess = value;
                RaisePropertyChanged(nameof(ForceCalProcess));
            }
        }

        #endregion

        #region Command Methods

        // Commands
        public ICommand ForceCal { get; set; }
        /// <summary>
        /// Both continue commands are bound to OnContinueForceCal; the view decides which one is
        /// visible through the two ContForceCalButton flags.
        /// </summary>
        public ICommand ContFirstForceCal { get; set; }
        public ICommand ContSecondForceCal { get; set; }

        #endregion

        #endregion Properties and Data

        #region progress var
        // Variables for Progressbars.
        private bool _weight0TBEnable;
        /// <summary>
        /// Every branch in UIState and RefreshUI that assigns this flag sets it to false, so
        /// Weight0 is never enabled for editing by this view model.
        /// </summary>
        public bool Weight0TBEnable
        {
            get
            {
                return this._weight0TBEnable;
            }
            set
            {
                this._weight0TBEnable = value;
                this.RaisePropertyChanged("Weight0TBEnable");
            }
        }

        double _currentProgress1;
        public double CurrentProgress1
        {
            get
            {
                return _currentProgress1;
            }

            // Only UIState writes the three progress values, always on a 0 to 100 scale.
            private set
            {
                _currentProgress1 = value;
                RaisePropertyChanged(nameof(CurrentProgress1));
            }
        }

        double _currentProgress2;
        public double CurrentProgress2
        {
            get
            {
                return _currentProgress2;
            }

            private set
            {
                _currentProgress2 = value;
                RaisePropertyChanged(nameof(CurrentProgress2));
            }
        }

        double _currentProgress3;
        public double CurrentProgress3
        {
            get
            {
                return _currentProgress3;
            }

            private set
            {
                _currentProgress3 = value;
                RaisePropertyChanged(nameof(CurrentProgress3));
            }
        }
        #endregion

        IValidatableProperty _weight0;
        public IValidatableProperty Weight0
        {
            get
            {
                return _weight0;
            }
            set
            {
                _weight0 = value;
                RaisePropertyChanged(nameof(Weight0));
            }
        }
        IValidatableProperty _weight1;
        public IValidatableProperty Weight1
        {
            get
            {
                return _weight1;
            }

            set
            {
                // The outgoing input is detached and disposed before the swap, so a replaced
                // property stops calling WeightInputChanged. A null value is accepted and simply
                // leaves nothing subscribed.
                if (_weight1 != null)
                {
                    _weight1.PropertyChanged -= WeightInputChanged;
                    _weight1?.Dispose();
                }

                _weight1 = value;

                if (_weight1 != null)
                {
                    _weight1.PropertyChanged += WeightInputChanged;
                }

                RaisePropertyChanged(nameof(Weight1));
            }
        }

        IValidatableProperty _weight2;
        public IValidatableProperty Weight2
        {
            get
            {
                return _weight2;
            }

            set
            {
                // Same detach, dispose and subscribe sequence as Weight1.
                if (_weight2 != null)
                {
                    _weight2.PropertyChanged -= WeightInputChanged;
                    _weight2?.Dispose();
                }

                _weight2 = value;

                if (_weight2 != null)
                {
                    _weight2.PropertyChanged += WeightInputChanged;
                }
                RaisePropertyChanged(nameof(Weight2));
            }
        }

        /// <summary>
        /// Any PropertyChanged raised by the current Weight1 or Weight2 object re-checks whether
        /// Start may run.
        /// </summary>
        void WeightInputChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            AssertCanExecuteChanges();
        }

        /// <summary>
        /// Passes the view model's Dispatcher because callers include the node handler, which runs
        /// on a thread-pool task.
        /// </summary>
        void AssertCanExecuteChanges()
        {
            ForceCal.ReEvaluateCanExecuteCommand(Dispatcher);
        }

        /// <summary>
        /// Start is allowed only while the instrument is not busy and neither Weight1 nor Weight2
        /// reports validation errors. Weight0 is not part of the check.
        /// </summary>
        private bool CanForceCal(object arg)
        {
            return !Model.Cortex.InstrumentIsBusy &&
                !Weight1.HasErrors && !Weight2.HasErrors
             ;
        }

        #region ForceCal method
        /// <summary>
        /// The three weights are narrowed from double to float and written to the node before
        /// ForceCalNode is called, so the run starts with the values currently shown.
        /// </summary>
        private void OnForceCal(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Force Calibration Start button pressed");
            fepNode.Weight0 = (float)Weight0.DoubleValue;
            fepNode.Weight1 = (float)Weight1.DoubleValue;
            fepNode.Weight2 = (float)Weight2.DoubleValue;
            fepNode.ForceCalNode();
        }
        #endregion

        #region Continue Force Calibration 
        private void OnContinueForceCal(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Force Calibration Continue 1 button pressed");
            fepNode.OnContinueForceCal();
        }
        #endregion


        #region UpdateUI
        /// <summary>
        /// Called on every ForceCalStatus change; it returns false and changes nothing unless the
        /// status is W1toW2. In that status it hides Start and steps the continue buttons by
        /// counter. On the first call (0) it shows continue 1 and leaves 1. On the second (1) it
        /// swaps to continue 2 and leaves 2. On a third (2) it resets to 0 and increments to 1
        /// without touching visibility.
        /// </summary>
        public bool ContinueActiveButton()
        {
            NotificationService.LogDebugButtonPressMessage("Force Calibration Continue 2 button pressed");
            if (fepNode.ForceCalStatus == ForceStateEnum.W1toW2)
            {
                StartForceCalButtonVisibility = false;
                if (counter == 0)
                {
                    ContForceCalButtonVisibility = true;
                }
                else if (counter == 1)
                {
                    ContForceCalButtonVisibility = false;
                    ContForceCalButton2Visibility = true;
                }
                else
                {
                    counter = 0;
                }
                counter++;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Maps ForceCalStatus, refined by ForceWeightPhase, onto the whole screen. In the Weight0
        /// phase, bar 1 climbs through 9, 18, 27, 36, 45 and 54 across the calibrating statuses. In
        /// ApplyW1, CalibrateAtW1 and ClampAtW1, later phases move bar 2 (W1toW2) or bar 3 (any
        /// other phase) to 14, 28 and 42 and fill the earlier bars to 100. A status without a case
        /// leaves every property as it was.
        /// </summary>
        public void UIState()
        {
            switch (fepNode.ForceCalStatus)
            {
                // Idle hides all bars, re-enables Weight1 and Weight2 and zeroes bar 1 only; the
                // other bars and the percentage strings keep their last values.
                case ForceStateEnum.Idle:
                    Progress1Visibility = false;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    Weight0TBEnable = false;
                    Weight1TBEnable = true;
                    Weight2TBEnable = true;
                    StartForceCalButtonVisibility = true;
                    ContForceCalButtonVisibility = false;
                    ContForceCalButton2Visibility = false;
                    ForceCalProcess = Resources.ForceProcessStart;
                    CurrentProgress1 = 0.00;
                    ResultsTabVisibility = false;
                    break;
                // Each calibrating status first calls RefreshUI to lock the inputs, hide Start and
                // set the phase text, and then adjusts only the bars.
                case ForceStateEnum.WaitForUnclamp:
                    RefreshUI();
                    // This status has a view only in the Weight0 phase; in any other phase only
                    // RefreshUI's changes apply.
                    if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.Weight0)
                    {
                        StartForceCalButtonVisibility = false;
                        Progress1Visibility = true;
                        Weight1TBEnable = false;
                        Weight2TBEnable = false;
                        CurrentProgress1 = 9.00;
                        Percentage1 = "9";
                        CurrentProgress2 = 0.00;
                        Percentage2 = "0";
                        CurrentProgress3 = 0.00;
                        Percentage3 = "0";

                    }
                    break;
                case ForceStateEnum.CalibrateAt0:
                    RefreshUI();
                    if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.Weight0)
                    {
                        Progress1Visibility = true;
                        // As in the other steps, Percentage1 is kept equal to bar 1.
                        CurrentProgress1 = 18.00;
                        Percentage1 = "18";
                        CurrentProgress2 = 0.00;
                        CurrentProgress3 = 0.00;
                    }
                    break;
                case ForceStateEnum.ClampAt0:
                    RefreshUI();
                    if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.Weight0)
                    {
                        Progress1Visibility = true;
                        CurrentProgress1 = 27.00;
                        Percentage1 = "27";
                        CurrentProgress2 = 0.00;
                        Percentage2 = "0";
                        CurrentProgress3 = 0.00;
                        Percentage3 = "0";
                    }
                    break;
                // ApplyW1 occurs in all three phases, and the phase picks which bar moves. For
                // example, phase W1toW2 sets bar 1 to 100 and bar 2 to 14.
                case ForceStateEnum.ApplyW1:
                    RefreshUI();
                    if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.Weight0)
                    {
                        Progress1Visibility = true;
                        CurrentProgress1 = 36.00;
                        Percentage1 = "36";
                        CurrentProgress2 = 0.00;
                        Percentage2 = "0";
                        CurrentProgress3 = 0.00;
                        Percentage3 = "0";
                    }
                    else if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.W1toW2)
                    {
                        Progress1Visibility = false;
                        Progress2Visibility = true;
                        CurrentProgress1 = 100.00;
                        Percentage1 = "100";
                        CurrentProgress2 = 14.00;
                        Percentage2 = "14";
                        CurrentProgress3 = 0.00;
                        Percentage3 = "0";
                    }
                    else
                    {
                        Progress1Visibility = false;
                        Progress2Visibility = false;
                        Progress3Visibility = true;
                        CurrentProgress1 = 100.00;
                        Percentage1 = "100";
                        CurrentProgress2 = 100.00;
                        Percentage2 = "100";
                        CurrentProgress3 = 14.00;
                        Percentage3 = "14";
                    }
                    break;
                // Besides moving the bars, this step hides continue 1 in the W1toW2 phase and
                // continue 2 in the last branch, once the next stage's calibration is underway.
                case ForceStateEnum.CalibrateAtW1:
                    RefreshUI();
                    if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.Weight0)
                    {
                        Progress1Visibility = true;
                        CurrentProgress1 = 45.00;
                        Percentage1 = "45";
                        CurrentProgress2 = 0.00;
                        Percentage2 = "0";
                        CurrentProgress3 = 0.00;
                        Percentage3 = "0";
                    }
                    else if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.W1toW2)
                    {
                        Progress1Visibility = false;
                        Progress2Visibility = true;
                        ContForceCalButtonVisibility = false;
                        CurrentProgress1 = 100.00;
                        Percentage1 = "100";
                        CurrentProgress2 = 28.00;
                        Percentage2 = "28";
                        CurrentProgress3 = 0.00;
                        Percentage3 = "0";
                    }
                    else
                    {
                        Progress1Visibility = false;
                        Progress2Visibility = false;
                        Progress3Visibility = true;
                        ContForceCalButton2Visibility = false;
                        CurrentProgress1 = 100.00;
                        Percentage1 = "100";
                        CurrentProgress2 = 100.00;
                        Percentage2 = "100";
                        CurrentProgress3 = 28.00;
                        Percentage3 = "28";
                    }
                    break;
                case ForceStateEnum.ClampAtW1:
                    RefreshUI();
                    if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.Weight0)
                    {
                        Progress1Visibility = true;
                        CurrentProgress1 = 54.00;
                        Percentage1 = "54";
                        CurrentProgress2 = 0.00;
                        Percentage2 = "0";
                        CurrentProgress3 = 0.00;
                        Percentage3 = "0";
                    }
                    else if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.W1toW2)
                    {
                        Progress1Visibility = false;
                        Progress2Visibility = true;
                        CurrentProgress1 = 100.00;
                        Percentage1 = "100";
                        CurrentProgress2 = 42.00;
                        Percentage2 = "42";
                        CurrentProgress3 = 0.00;
                        Percentage3 = "0";
                    }
                    else
                    {
                        Progress1Visibility = false;
                        Progress2Visibility = false;
                        Progress3Visibility = true;
                        CurrentProgress1 = 100.00;
                        Percentage1 = "100";
                        CurrentProgress2 = 100.00;
                        Percentage2 = "100";
                        CurrentProgress3 = 42.00;
                        Percentage3 = "42";
                    }
                    break;
                // A finished run fills all three bars, shows the results tab, brings Start back
                // and re-enables Weight1 and Weight2. It then logs success under message id 10913.
                case ForceStateEnum.Steady:
                    Progress1Visibility = false;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    Weight0TBEnable = false;
                    Weight1TBEnable = true;
                    Weight2TBEnable = true;
                    Percentage1 = "100";
                    Percentage2 = "100";
                    Percentage3 = "100";
                    CurrentProgress3 = 100.00;
                    CurrentProgress1 = 100.00;
                    CurrentProgress2 = 100.00;
                    ResultsTabVisibility = true;

                    fepNode.SlopeLow = fepNode.SlopeLow;
                    fepNode.SlopeHigh = fepNode.SlopeHigh;
                    fepNode.AutoCellConstant = fepNode.AutoCellConstant;
                    fepNode.SlopeSpecLowerRange = fepNode.SlopeSpecLowerRange;
                    fepNode.SlopeSpecUpperRange = fepNode.SlopeSpecUpperRange;
                    fepNode.AutoCellConstantLowerRange = fepNode.AutoCellConstantLowerRange;
                    fepNode.AutoCellConstantUpperRange = fepNode.AutoCellConstantUpperRange;
                    fepNode.OffsetLow = fepNode.OffsetLow;
                    fepNode.OffsetHigh = fepNode.OffsetHigh;

                    ForceCalProcess = Resources.ForceProcessSuccess;
                    StartForceCalButtonVisibility = true;
                    NotificationService.LogInfoMessage(10913, Resources.TMAForceCalSuccess);
                    break;
                // Reached between stages. In the W1toW2 phase it shows the step-1-done text and
                // offers continue 1. In any other phase it shows the step-2-done text, fills bar 2
                // and offers continue 2. In both branches the inputs stay locked and Start stays
                // hidden.
                case ForceStateEnum.W1toW2:
                    if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.W1toW2)
                    {
                        Progress1Visibility = false;
                        CurrentProgress1 = 100.00;
                        Percentage1 = "100";
                        StartForceCalButtonVisibility = false;
                        Weight1TBEnable = false;
                        Weight2TBEnable = false;
                        ContForceCalButtonVisibility = true;
                        ForceCalProcess = Resources.ForceProcessStep1Done;
                    }
                    else
                    {
                        Progress1Visibility = false;
                        Progress2Visibility = false;
                        CurrentProgress1 = 100.00;
                        Percentage1 = "100";
                        CurrentProgress2 = 100.00;
                        Percentage2 = "100";
                        StartForceCalButtonVisibility = false;
                        Weight1TBEnable = false;
                        Weight2TBEnable = false;
                        ContForceCalButtonVisibility = false;
                        ContForceCalButton2Visibility = true;
                        ForceCalProcess = Resources.ForceProcessStep2Done;
                    }
                    break;
                // The phase at failure selects the step 1, 2 or 3 failure text and how many bars
                // are zeroed. Every branch brings Start back and makes Weight1 and Weight2
                // editable again.
                case ForceStateEnum.Failed:
                    if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.Weight0)
                    {
                        Progress1Visibility = false;
                        Progress2Visibility = false;
                        Progress3Visibility = false;
                        CurrentProgress1 = 0.00;
                        Percentage1 = "0";
                        StartForceCalButtonVisibility = true;
                        Weight0TBEnable = false;
                        Weight1TBEnable = true;
                        Weight2TBEnable = true;
                        ForceCalProcess = Resources.ForceProcessStep1Fail;
                    }
                    else if (fepNode.ForceWeightPhase == ForceWeightPhaseEnum.W1toW2)
                    {
                        Progress1Visibility = false;
                        Progress2Visibility = false;
                        Progress3Visibility = false;
                        CurrentProgress1 = 0.00;
                        Percentage1 = "0";
                        CurrentProgress2 = 0.00;
                        Percentage2 = "0";
                        Weight0TBEnable = false;
                        Weight1TBEnable = true;
                        Weight2TBEnable = true;
                        StartForceCalButtonVisibility = true;
                        ForceCalProcess = Resources.ForceProcessStep2Fail;
                    }
                    else
                    {
                        Progress1Visibility = false;
                        Progress2Visibility = false;
                        Progress3Visibility = false;
                        CurrentProgress1 = 0.00;
                        Percentage1 = "0";
                        CurrentProgress2 = 0.00;
                        Percentage2 = "0";
                        CurrentProgress3 = 0.00;
                        Percentage3 = "0";
                        StartForceCalButtonVisibility = true;
                        Weight0TBEnable = false;
                        Weight1TBEnable = true;
                        Weight2TBEnable = true;
                        ForceCalProcess = Resources.ForceProcessStep3Fail;
                    }
                    break;
                // Clears all bars and percentages, hides both continue buttons and shows Start. It
                // also restores the defaults 0, 50 and 100 by setting DoubleValue on the existing
                // input objects rather than replacing them.
                case ForceStateEnum.Cancelled:
                    Progress1Visibility = false;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    Weight0TBEnable = false;
                    Weight1TBEnable = true;
                    Weight2TBEnable = true;
                    CurrentProgress1 = 0.00;
                    CurrentProgress2 = 0.00;
                    CurrentProgress3 = 0.00;
                    Percentage1 = "0";
                    Percentage2 = "0";
                    Percentage3 = "0";
                    ForceCalProcess = Resources.ForceProcessStop;
                    StartForceCalButtonVisibility = true;
                    ContForceCalButtonVisibility = false;
                    ContForceCalButton2Visibility = false;
                    Weight0.DoubleValue = Weight0Value;
                    Weight1.DoubleValue = Weight1Value;
                    Weight2.DoubleValue = Weight2Value;
                    break;
            }
        }

        /// <summary>
        /// Shared by the calibrating statuses in UIState. It locks all three weight inputs, hides
        /// Start and sets the process text from the phase. A phase other than the three listed
        /// leaves ForceCalProcess unchanged.
        /// </summary>
        public void RefreshUI()
        {
            Weight0TBEnable = false;
            Weight1TBEnable = false;
            Weight2TBEnable = false;
            StartForceCalButtonVisibility = false;

            switch (fepNode.ForceWeightPhase)
            {
                case ForceWeightPhaseEnum.Weight0:
                    ForceCalProcess = Resources.ForceProcessProgress1;
                    break;
                case ForceWeightPhaseEnum.W1toW2:
                    ForceCalProcess = Resources.ForceProcessProgress2;
                    break;
                case ForceWeightPhaseEnum.Force1toForce2:
                    ForceCalProcess = Resources.ForceProcessProgress3;
                    break;
            }

        }

        #endregion

    }
}
