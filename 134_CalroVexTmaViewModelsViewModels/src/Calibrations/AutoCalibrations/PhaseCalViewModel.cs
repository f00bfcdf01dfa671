/*
 * Backs a phase-calibration screen: it mirrors the instrument's FEP node state into bindable
 * properties and turns the screen's start, stop, continue and close buttons into calls on the
 * instrument. The constructor reads the current furnace position and probe type, calls UIState
 * once, then subscribes to the FEP node's PropertyChanged and replays each change on a chain of
 * background tasks. UIState is the single place that maps PhaseCalStatus to button visibility,
 * progress bars and percentage text. Starting sends a TMACmdStartPhaseCal carrying the three bound
 * coefficients; the other buttons call methods on the node directly.
 */
using Prism;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal;
using CalroVex.InstrumentMercuryTypesTma.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public class PhaseCalViewModel : ViewModel<IMercuryInstrument>, IPhaseCalViewModel
    {
        /// <summary>
        /// Typed view of Model.FEP, used for the node-specific reads (furnace, probe and
        /// calibration status) and the stop and continue calls; the untyped Model.FEP is still used
        /// for the event subscription and NodeInitialized.
        /// </summary>
        TMAFEPNode fepNode;
        /// <summary>
        /// Guards reassignment of _fepChangeTask so concurrent PropertyChanged raises each append
        /// to the latest link of the chain.
        /// </summary>
        private readonly object _fepChangeLock = new object();
        /// <summary>
        /// Starts the chain with an already completed task, so the first continuation is scheduled
        /// at once.
        /// </summary>
        private Task _fepChangeTask = Task.FromResult(0);

        private double _calCoeff1;
        private double _calCoeff2;
        private double _calCoeff3;
        /// <summary>
        /// These flags are set by UIState and only raise PropertyChanged when the value actually
        /// changes.
        /// </summary>
        private bool _progress1Visibility;
        private bool _progress2Visibility;
        private bool _progress3Visibility;
        private bool _warningVisible;
        private bool _warningVisible1;
        private bool _stopButtonVisibility;
        private double _currentProgress2;
        private double _currentProgress3;
        private string _startButtonToolTip;
        /// <summary>
        /// Percentage1 and Percentage2 are text copies of CurrentProgress2 and CurrentProgress3 as
        /// set in UIState, e.g. 25 and "25".
        /// </summary>
        private string _percentage1 = "0";
        private string _percentage2 = "0";
        /// <summary>
        /// Defaults to true, i.e. flexural, until the constructor reads the node's real probe type.
        /// </summary>
        private bool _probeType = true;
        private bool _furnaceOpen = true;
        private bool _startButtonVisibility = true;
        private bool _contButtonVisibility = true;
        private bool _closeButtonVisibility = true;
        /// <summary>
        /// For HalcyonAccessorySipper instruments the constructor skips the furnace block, so these
        /// open defaults are what the screen keeps.
        /// </summary>
        private string _furnaceOpenText = Properties.Resources.Open;
        /// <summary>
        /// Overwritten on the first read of ProbeTypeList, whose getter recomputes it from the
        /// node.
        /// </summary>
        private string _probeTypeList = Properties.Resources.None;

        #region Constructers

        /// <summary>
        /// Used for button-press debug logs and the numbered error messages 10908 and 10909.
        /// </summary>
        private readonly INotificationService NotificationService;

        public PhaseCalViewModel()
        {
            NotificationService = Resolve<INotificationService>();
            // The constructor requires Model.FEP to be a TMAFEPNode: with the as cast any other
            // node leaves fepNode null, and the probe check further down reads it on every
            // instrument type.
            fepNode = Model.FEP as TMAFEPNode;
            CalibratePhaseCommand = new StrongDelegateCommand<object>(OnCalibratePhaseCommand);
            StopCalibratePhaseCommand = new StrongDelegateCommand<object>(OnStopCalibratePhaseCommand);
            ContinueButtonCommand = new StrongDelegateCommand<object>(OnContinueButtonCommand);
            CloseButtonCommand = new StrongDelegateCommand<object>(OnCloseButtonCommand);

            // Set before the instrument check so that sipper instruments, which skip the whole
            // furnace block, still start with the furnace treated as open.
            FurnaceOpen = true;
            if (Model.GetInstrumentType != MercuryInstrumentTypes.HalcyonAccessorySipper)
            {
                // The order of this chain decides precedence: a furnace already down wins, then
                // DecomposeForceCal mode also counts as open, then furnace-in-motion, and only
                // otherwise is it shown closed with the warning. The in-motion branch leaves
                // WarningVisible1 at its default false.
                if (fepNode.FurnacePositionState == FurnaceDownStateEnum.eFurnaceDown)
                {
                    FurnaceOpen = true;
                    FurnaceOpenText = Properties.Resources.Open;
                    WarningVisible1 = false;
                }
                else if (Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.DecomposeForceCal))
                {
                    FurnaceOpen = true;
                    FurnaceOpenText = Properties.Resources.Open;
                    WarningVisible1 = false;
                }
                else if (Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBFurnaceInMotion))
                {
                    FurnaceOpen = false;
                    StartButtonToolTip = Properties.Resources.FurnaceInMotion;
                    FurnaceOpenText = Properties.Resources.Closed;
                }
                else
                {
                    FurnaceOpen = false;
                    FurnaceOpenText = Properties.Resources.Closed;
                    WarningVisible1 = true;
                    StartButtonToolTip = Properties.Resources.OpenFurnace;
                }
            }
            // Runs after the furnace block, so for a non-flexural probe its tooltip replaces any
            // furnace tooltip; e.g. furnace closed plus an Expansion probe ends with
            // FelxuralProbeNotSelected as the tooltip.
            if (fepNode.ProbeType == ProbeTypeEnum.Flexural)
            {
                ProbeType = true;
                WarningVisible = false;
            }
            else
            {
                ProbeType = false;
                WarningVisible = true;
                StartButtonToolTip = Properties.Resources.FelxuralProbeNotSelected;
            }

            // Called after the furnace and probe flags so the calibration status is applied last;
            // when kHBFurnaceInMotion is set it overwrites FurnaceOpenText with Moving instead of
            // the Closed text set above.
            UIState();
            // The handler queues each change onto a thread-pool task that runs after the previous
            // one, so changes are handled one at a time and in order. Every setter below can therefore raise
            // PropertyChanged from a background thread, not the UI thread.
            Model.FEP.PropertyChanged += (sender, args) =>
            {
                // The lock makes the read and replace of _fepChangeTask one step; each event's
                // args are captured by its own continuation, so every link handles exactly the
                // change that raised it. ContinueWith with default options runs the next link
                // whether the previous one completed or threw.
                lock (_fepChangeLock)
                _fepChangeTask = _fepChangeTask.ContinueWith(previous =>
                {
                    // Changes that arrive before the node is initialized are dropped, not
                    // deferred; nothing replays them later.
                    if (!Model.FEP.NodeInitialized)
                    {
                        return;
                    }

                    // Any status change refreshes the whole layout through UIState, the same
                    // method the constructor uses.
                    if (args.PropertyName == "PhaseCalStatus")
                    {
                        UIState();
                        
                    }
                    if (Model.GetInstrumentType != MercuryInstrumentTypes.HalcyonAccessorySipper)
                    {
                        // A position change only adjusts the furnace warning; FurnaceOpen and its
                        // text are updated by the FurnaceState branch below.
                        if (args.PropertyName == "FurnacePositionState")
                        {

                            // DecomposeForceCal mode is checked first and always clears the
                            // warning; in SelfTestWithFurnace mode the warning is shown only once
                            // the furnace has stopped at a position other than down. In any other
                            // mode this branch changes nothing.
                            if (Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.DecomposeForceCal))
                            {
                                WarningVisible1 = false;
                            }
                            else if (Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.SelfTestWithFurnace))
                            {

                                if (fepNode.FurnaceState == FurnaceMotionStateEnum.FurnaceAtPosition && fepNode.FurnacePositionState != FurnaceDownStateEnum.eFurnaceDown)
                                    WarningVisible1 = true;
                            }
                        }
                        if (args.PropertyName == "FurnaceState")
                        {
                            // While opening or closing, the start condition is cleared and the
                            // text reads Moving; statuses other than these two and
                            // FurnaceAtPosition leave all furnace properties as they are.
                            if (fepNode.FurnaceState == FurnaceMotionStateEnum.OpeningFurnace || fepNode.FurnaceState == FurnaceMotionStateEnum.ClosingFurnace)
                            {
                                FurnaceOpen = false;
                                StartButtonToolTip = Properties.Resources.FurnaceInMotion;
                                FurnaceOpenText = Properties.Resources.Moving;
                                WarningVisible1 = true;
                            }
                            // Once stopped, down means open with no warning, and any other
                            // position means closed with the warning shown.
                            if (fepNode.FurnaceState == FurnaceMotionStateEnum.FurnaceAtPosition)
                            {
                                if (fepNode.FurnacePositionState == FurnaceDownStateEnum.eFurnaceDown)
                                {
                                    FurnaceOpen = true;
                                    FurnaceOpenText = Properties.Resources.Open;
                                    WarningVisible1 = false;
                                }
                                else
                                {
                                    FurnaceOpen = false;
                                    FurnaceOpenText = Properties.Resources.Closed;
                                    WarningVisible1 = true;
                                }

                            }
                        }
                    }
                    // Same flexural check as the constructor: ProbeType is true only for a
                    // flexural probe, and any other probe shows the warning and the probe tooltip.
                    if (args.PropertyName == "ProbeType")
                    {
                        if (fepNode.ProbeType == ProbeTypeEnum.Flexural)
                        {
                            ProbeType = true;
                            WarningVisible = false;
                        }
                        else
                        {
                            ProbeType = false;
                            WarningVisible = true;
                            StartButtonToolTip = Properties.Resources.FelxuralProbeNotSelected;
                        }
                        // Same mapping as the ProbeTypeList getter. Because the getter recomputes
                        // the text from the node on every read, the value assigned here mainly
                        // serves to raise PropertyChanged so the view re-reads it.
                        switch (fepNode.ProbeType)
                        {
                            case ProbeTypeEnum.Expansion:
                                ProbeTypeList = Properties.Resources.Expansion;
                                break;
                            case ProbeTypeEnum.FilmORFiber:
                                ProbeTypeList = Properties.Resources.FilmORFiber;
                                break;
                            case ProbeTypeEnum.Penetration:
                                ProbeTypeList = Properties.Resources.Penetration;
                                break;
                            case ProbeTypeEnum.Hemispherical:
                                ProbeTypeList = Properties.Resources.Hemispherical;
                                break;
                            case ProbeTypeEnum.Flexural:
                                ProbeTypeList = Properties.Resources.Flexural;
                                break;
                            case ProbeTypeEnum.Macroexpansion:
                                ProbeTypeList = Properties.Resources.Macroexpansion;
                                break;
                            case ProbeTypeEnum.Volumetric:
                                ProbeTypeList = Properties.Resources.Volumetric;
                                break;
                            default:
                                ProbeTypeList = Properties.Resources.None;
                                break;
                        }
                       
                    }
                  } );
            };
        }

        #endregion

        #region Properties

     
        /// <summary>
        /// The three coefficients are read, not computed, here: OnCalibratePhaseCommand copies
        /// their current values into the start command.
        /// </summary>
        public double CalCoeff1
        {
            get { return _calCoeff1; }
            set
            {
                _calCoeff1 = value;
                RaisePropertyChanged("CalCoeff1");
            }
        }

        public double CalCoeff2
        {
            get { return _calCoeff2; }
            set
            {
                _calCoeff2 = value;
                RaisePropertyChanged("CalCoeff2");
            }
        }

        public double CalCoeff3
        {
            get { return _calCoeff3; }
            set
            {
                _calCoeff3 = value;
                RaisePropertyChanged("CalCoeff3");
            }
        }

        public string Percentage1
        {
            get { return _percentage1; }
            set
            {
                _percentage1 = value;
                RaisePropertyChanged("Percentage1");
            }
        }

        public string Percentage2
        {
            get { return _percentage2; }
            set
            {
                _percentage2 = value;
                RaisePropertyChanged("Percentage2");
            }
        }

        /// <summary>
        /// The progress and warning visibility setters raise PropertyChanged only on a real change;
        /// the button, coefficient and text setters raise it on every assignment, even of the same
        /// value.
        /// </summary>
        public bool Progress1Visibility
        {
            get { return _progress1Visibility; }
            set
            {
                if (value != _progress1Visibility)
                {
                    _progress1Visibility = value;
                    RaisePropertyChanged("Progress1Visibility");
                }
            }
        }

        public bool Progress2Visibility
        {
            get { return _progress2Visibility; }
            set
            {
                if (value != _progress2Visibility)
                {
                    _progress2Visibility = value;
                    RaisePropertyChanged("Progress2Visibility");
                }
            }
        }

        public bool Progress3Visibility
        {
            get { return _progress3Visibility; }
            set
            {
                if (value != _progress3Visibility)
                {
                    _progress3Visibility = value;
                    RaisePropertyChanged("Progress3Visibility");
                }
            }
        }

        public bool WarningVisible
        {
            get { return _warningVisible; }
            set
            {
                if (value != _warningVisible)
                {
                    _warningVisible = value;
                    RaisePropertyChanged("WarningVisible");
                }
            }
        }

        public bool WarningVisible1
        {
            get { return _warningVisible1; }
            set
            {
                if (value != _warningVisible1)
                {
                    _warningVisible1 = value;
                    RaisePropertyChanged("WarningVisible1");
                }
            }
        }

        /// <summary>
        /// True means the node reports a flexural probe; the start condition depends on it together
        /// with FurnaceOpen.
        /// </summary>
        public bool ProbeType
        {
            get
            {
                return _probeType;
            }
            set
            {
                _probeType = value;
                RaisePropertyChanged("ProbeType");
            }
        }

        /// <summary>
        /// True when the furnace is down, or when DecomposeForceCal mode is active at construction
        /// or a position change; false while the furnace moves or sits at any other position.
        /// </summary>
        public bool FurnaceOpen
        {
            get
            {
                return _furnaceOpen;
            }
            set
            {
                _furnaceOpen = value;
                RaisePropertyChanged("FurnaceOpen");
            }
        }

        public bool StartButtonVisibility
        {
            get { return _startButtonVisibility; }
            set
            {
                _startButtonVisibility = value;
                RaisePropertyChanged("StartButtonVisibility");
            }
        }

        public bool StopButtonVisibility
        {
            get { return _stopButtonVisibility; }
            set
            {
                _stopButtonVisibility = value;
                RaisePropertyChanged("StopButtonVisibility");
            }
        }

        public bool ContButtonVisibility
        {
            get { return _contButtonVisibility; }
            set
            {
                _contButtonVisibility = value;
                RaisePropertyChanged("ContButtonVisibility");
            }
        }

        public bool CloseButtonVisibility
        {
            get { return _closeButtonVisibility; }
            set
            {
                _closeButtonVisibility = value;
                RaisePropertyChanged("CloseButtonVisibility");
            }
        }

        /// <summary>
        /// Progress of the contact phases, set by UIState to 0, 25, 50, 75 or 100.
        /// </summary>
        public double CurrentProgress2
        {
            get { return _currentProgress2; }
            private set
            {
                _currentProgress2 = value;
                RaisePropertyChanged("CurrentProgress2");
            }
        }

        /// <summary>
        /// Progress of the coefficient calculation phases, set by UIState to 0, 33, 66, 80 or 100.
        /// </summary>
        public double CurrentProgress3
        {
            get { return _currentProgress3; }
            private set
            {
                _currentProgress3 = value;
                RaisePropertyChanged("CurrentProgress3");
            }
        }

        /// <summary>
        /// Compares through the getter and raises PropertyChanged only on change; the furnace and
        /// probe checks and UIState all write it, so the last writer wins.
        /// </summary>
        public string StartButtonToolTip 
        {
            get
            {
                return _startButtonToolTip;
            }
            private set
            {
                if (StartButtonToolTip != value)
                {
                    _startButtonToolTip = value;
                    RaisePropertyChanged("StartButtonToolTip");
                }
            }
        } 

        /// <summary>
        /// Holds one of the Open, Closed or Moving resource strings.
        /// </summary>
        public string FurnaceOpenText
        {
            get
            {
                return _furnaceOpenText;
            }
            private set
            {
                _furnaceOpenText = value;
                RaisePropertyChanged("FurnaceOpenText");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each command is a StrongDelegateCommand created in the constructor; the public setters
        /// allow a caller to replace them.
        /// </summary>
        public ICommand CalibratePhaseCommand { get; set; }

        public ICommand StopCalibratePhaseCommand { get; set; }

        public ICommand ContinueButtonCommand { get; set; }

        public ICommand CloseButtonCommand { get; set; }

        #endregion

        /// <summary>
        /// The getter ignores any stored value and derives the text from the node's current probe
        /// type on each read, writing it back to the field; a probe type not listed, such as one
        /// without a resource, falls to None.
        /// </summary>
        public string ProbeTypeList
        {
            get
            {
                switch (fepNode.ProbeType)
                {
                    case ProbeTypeEnum.Expansion:
                        _probeTypeList = Properties.Resources.Expansion;
                        break;
                    case ProbeTypeEnum.FilmORFiber:
                        _probeTypeList = Properties.Resources.FilmORFiber;
                        break;
                    case ProbeTypeEnum.Penetration:
                        _probeTypeList = Properties.Resources.Penetration;
                        break;
                    case ProbeTypeEnum.Hemispherical:
                        _probeTypeList = Properties.Resources.Hemispherical;
                        break;
                    case ProbeTypeEnum.Flexural:
                        _probeTypeList = Properties.Resources.Flexural;
                        break;
                    case ProbeTypeEnum.Macroexpansion:
                        _probeTypeList = Properties.Resources.Macroexpansion;
                        break;
                    case ProbeTypeEnum.Volumetric:
                        _probeTypeList = Properties.Resources.Volumetric;
                        break;
                    default:
                        _probeTypeList = Properties.Resources.None;
                        break;
                }

                return _probeTypeList;
            }

            set
            {
                _probeTypeList = value;
                RaisePropertyChanged("ProbeTypeList");
            }
        }



        #region Functions

        /// <summary>
        /// Builds a start command with a new GUID and the coefficients as currently bound, then
        /// sends it through the instrument. Screen updates for the run come back later as
        /// PhaseCalStatus changes handled by UIState, not from this method.
        /// </summary>
        private void OnCalibratePhaseCommand(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Phase Calibration Start button pressed");

            TMACmdStartPhaseCal cmd = new TMACmdStartPhaseCal();

            cmd.GUID = Guid.NewGuid();
            cmd.CalCoeff1 = this.CalCoeff1;
            cmd.CalCoeff2 = this.CalCoeff2;
            cmd.CalCoeff3 = this.CalCoeff3;

            // When ForceCalGUID equals Guid.Empty only error 10908 is logged; execution continues
            // and the command is still sent.
            if (fepNode.ForceCalGUID == Guid.Empty)
            {
                NotificationService.LogErrorMessage(10908, Properties.Resources.TMAPhaseCalWithoutForceCal, true);
            }

            var result = Model.SendCommand(cmd);

            // Any result other than Success logs user-facing error 10909 and a debug line
            // containing the actual result value.
            if (result.Result != InstrumentCommandResult.Success)
            {
                NotificationService.LogErrorMessage(10909, Properties.Resources.TMAPhaseCalFailed, true);
                NotificationService.LogDebugMessage($"Probe calibration failed: {result.Result}");
            }
        }


        /// <summary>
        /// Stopping is delegated to the node; the screen resets only when the node later reports a
        /// new PhaseCalStatus.
        /// </summary>
        private void OnStopCalibratePhaseCommand(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Phase Calibration Stop button pressed");

            fepNode.OnStopDTMAPhaseCal();
        }

        /// <summary>
        /// Continue and Close both call OnContinuePhaseCal on the node; they differ only in the
        /// debug text logged.
        /// </summary>
        private void OnContinueButtonCommand(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Phase Calibration Continue button pressed");

            fepNode.OnContinuePhaseCal();
        }

        private void OnCloseButtonCommand(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Phase Calibration Close button pressed");

            fepNode.OnContinuePhaseCal();
        }

        /// <summary>
        /// Runs on the UI thread from the constructor and on a background thread from the FEP
        /// change chain, and reads only the node's current status, so repeated calls with the same
        /// status give the same layout.
        /// </summary>
        private void UIState()
        {
            // Furnace Open and Closed Text display during Calibration.
            if (Model.GetInstrumentType != MercuryInstrumentTypes.HalcyonAccessorySipper && Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBFurnaceInMotion))
            {
                FurnaceOpen = false;
                StartButtonToolTip = Properties.Resources.FurnaceInMotion;
                FurnaceOpenText = Properties.Resources.Moving;
            }

            // Statuses not listed here leave every property unchanged. Contact phases advance
            // CurrentProgress2 by 25 per step, the coefficient phases advance CurrentProgress3 to
            // 33, 66 and 80, and Progress1Visibility is shown only for failure and error statuses.
            switch (fepNode.PhaseCalStatus)
            {
                // The idle layout: only Start is shown and all progress values and percentages are
                // reset to zero.
                case PhaseCalStateEnum.PhaseCalOff:
                    StartButtonVisibility = true;
                    StopButtonVisibility = false;
                    Progress1Visibility = false;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    CurrentProgress2 = 0;
                    Percentage1 = "0";
                    Percentage2 = "0";
                    CurrentProgress3 = 0;
                    break;
                case PhaseCalStateEnum.PhaseCalPreContactWait:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = false;
                    Progress2Visibility = true;
                    Progress3Visibility = false;
                    CurrentProgress2 = 25;
                    CurrentProgress3 = 0;
                    Percentage1 = "25";
                    Percentage2 = "0";
                    break;
                case PhaseCalStateEnum.PhaseCalPreContactMeasure:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = false;
                    Progress2Visibility = true;
                    Progress3Visibility = false;
                    CurrentProgress2 = 50;
                    CurrentProgress3 = 0;
                    Percentage1 = "50";
                    Percentage2 = "0";
                    break;
                case PhaseCalStateEnum.PhaseCalContactWait:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = false;
                    Progress2Visibility = true;
                    Progress3Visibility = false;
                    CurrentProgress2 = 75;
                    CurrentProgress3 = 0;
                    Percentage1 = "75";
                    Percentage2 = "0";
                    break;
                // Contact measurement completes the first bar at 100 and hides it, and is the only
                // status that shows the Continue button, which calls OnContinuePhaseCal on the
                // node.
                case PhaseCalStateEnum.PhaseCalContactMeasure:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = true;
                    CloseButtonVisibility = false;
                    Progress1Visibility = false;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    ContButtonVisibility = true;
                    CurrentProgress2 = 100;
                    CurrentProgress3 = 0;
                    Percentage1 = "100";
                    Percentage2 = "0";
                    break;
                // From here the second bar is shown and the first stays at 100.
                case PhaseCalStateEnum.PhaseCalCoeff1Calc:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = false;
                    Progress2Visibility = false;
                    Progress3Visibility = true;
                    ContButtonVisibility = false;
                    CurrentProgress2 = 100;
                    CurrentProgress3 = 33;
                    Percentage1 = "100";
                    Percentage2 = "33";
                    break;
                case PhaseCalStateEnum.PhaseCalCoeff2Calc:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = false;
                    Progress2Visibility = false;
                    Progress3Visibility = true;
                    CurrentProgress2 = 100;
                    CurrentProgress3 = 66;
                    Percentage1 = "100";
                    Percentage2 = "66";
                    break;
                case PhaseCalStateEnum.PhaseCalCoeff3Calc:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = false;
                    Progress2Visibility = false;
                    Progress3Visibility = true;
                    CurrentProgress2 = 100;
                    CurrentProgress3 = 80;
                    Percentage1 = "100";
                    Percentage2 = "80";
                    break;
                // Success fills both bars and is the only status that shows the Close button.
                case PhaseCalStateEnum.PhaseCalSuccess:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = true;
                    Progress1Visibility = false;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    CurrentProgress2 = 100;
                    CurrentProgress3 = 100;
                    Percentage1 = "100";
                    Percentage2 = "100";
                    CloseButtonVisibility = true;
                    break;
                
                // Unlike the error statuses below, this case sets only the percentage text to
                // "100" and leaves CurrentProgress2 and CurrentProgress3 at whatever the previous
                // status set.
                case PhaseCalStateEnum.PhaseCalFail:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = true;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    CloseButtonVisibility = false;
                    Percentage1 = "100";
                    Percentage2 = "100";
                    break;
                // Each error status below shows the same layout: Stop visible, Progress1 shown,
                // both bars and percentages at 100.
                case PhaseCalStateEnum.PhaseCalPreContactLowForceError:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = true;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    CurrentProgress2 = 100;
                    CurrentProgress3 = 100;
                    Percentage1 = "100";
                    Percentage2 = "100";
                    break;
                case PhaseCalStateEnum.PhaseCalExcitationError:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = true;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    CurrentProgress2 = 100;
                    CurrentProgress3 = 100;
                    Percentage1 = "100";
                    Percentage2 = "100";
                    break;
                case PhaseCalStateEnum.PhaseCalCoeff1Error:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = true;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    CurrentProgress2 = 100;
                    CurrentProgress3 = 100;
                    Percentage1 = "100";
                    Percentage2 = "100";
                    break;
                case PhaseCalStateEnum.PhaseCalCoeff2Error:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = true;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    CurrentProgress2 = 100;
                    CurrentProgress3 = 100;
                    Percentage1 = "100";
                    Percentage2 = "100";
                    break;
                // This status shows the same layout as the other error statuses. The failure
                // message is logged every time UIState runs while this status holds.
                case PhaseCalStateEnum.PhaseCalCoeff3Error:
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    Progress1Visibility = true;
                    Progress2Visibility = false;
                    Progress3Visibility = false;
                    CurrentProgress2 = 100;
                    CurrentProgress3 = 100;
                    Percentage1 = "100";
                    Percentage2 = "100";
                    NotificationService.LogErrorMessage(10909, Properties.Resources.TMAPhaseCalFailed, true);
                    break;
                // Shows Start again and resets the progress values, but leaves the three progress
                // visibilities as the previous status set them.
                case PhaseCalStateEnum.PhaseCalGoing:
                    StartButtonVisibility = true;
                    StopButtonVisibility = false;
                    ContButtonVisibility = false;
                    CloseButtonVisibility = false;
                    CurrentProgress2 = 0;
                    CurrentProgress3 = 0;
                    Percentage1 = "0";
                    Percentage2 = "0";
                    
                    break;
            }
        }

        #endregion
    }
}
