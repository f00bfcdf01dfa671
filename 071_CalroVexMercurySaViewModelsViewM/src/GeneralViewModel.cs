/*
 * Drives the instrument's general control panel. It toggles the furnace between open, closed and
 * stopped through the autosampler node, and toggles two event outputs. It sends standby
 * temperature, humidity and gas 4 setpoints to their nodes, and turns the real-time signal list
 * into fluid-level flags and formatted readings. Property-change handlers on the nodes and
 * services, all but the units one run through Task.Factory.StartNew, update cached state such as
 * _procedureStatus and the standby inputs. They then call AssertCanExecuteChanges so the commands
 * re-evaluate their can-execute state through the Dispatcher. While _procedureStatus is still
 * null, CanFurnace and the three standby checks return true.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercurySa.Nodes;
using CalroVex.ThermalResources.Properties;
using IMercuryNodeBase = CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryNodeBase;
using MercuryProcedureRunStatus = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureRunStatus;
using MercuryProgressModeEnum = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProgressModeEnum;
using MercuryFurnacePositionState = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryFurnacePositionState;
using MercuryMotionState = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryMotionState;
using SAASNode = CalroVex.InstrumentMercurySa.Nodes.SAASNode;
using Task = System.Threading.Tasks.Task;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using Application = System.Windows.Application;

#endregion

namespace CalroVex.MercurySaViewModels.ViewModels
{
    /// <summary>
    /// Model is the IMercuryInstrument. Cortex, AutoSampler, FEP and BlendingGdm are read from it
    /// for state checks, while the typed node fields are the objects that commands are sent to.
    /// </summary>
    internal class GeneralViewModel : ViewModel<IMercuryInstrument>, IGeneralViewModel
    {
        private INotificationService _notificationService;
        private ISignalsService _signalsService;
        private readonly IApplicationService _applicationService;
        private readonly IRegionManager _regionManager;
        private ITestService _testService;
        private IUnitsService _unitsService;
        private SAASNode _saAsNode;
        /// <summary>
        /// Copied from Model.Cortex.ProcedureRunStatus whenever the Cortex reports that property
        /// changing. Null means no report has arrived yet, and the Can* checks treat that as
        /// permission.
        /// </summary>
        private MercuryProcedureRunStatus? _procedureStatus;
        private ISACortexNode _saCortexNode;
        private IMercurySAHumidity _saHcbNode;
        private IMercurySaGdm _saGdmNode;
        private CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercurySa.Nodes.IMercurySABlendingGDM _saBgdmNode;
        private const double _minValue = 0;
        private const double _maxStandbyGasValue = 100;
        private const double _maxStandbyTempValue = 85;
        private const double _maxStandbyHumidityValue = 85;
        private const double _maxFlowCotrolValue = 200;
        private const double _flowControlValue = 50;
        private bool _highFluidVisibility;
        private bool _lowFluidVisibility;
        /// <summary>
        /// True while the last RealTimeSignals value was non-null. This makes command re-evaluation
        /// happen only on the null-to-list transition, not on every update.
        /// </summary>
        private bool _gotSignals;
        private List<float> _realTimeSignals;
        private IValidatableVariableProperty _gdmFlowControlInput;
        /// <summary>
        /// Formatted readings built by RealTimeSignalChanged. Each becomes an empty string when the
        /// signal list is too short to contain its index.
        /// </summary>
        private string _relativeHumidity;
        private string _gas4Conc;

        public bool HighFluidVisibility
        {
            get { return _highFluidVisibility; }
            set
            {
                // Notifies only on a real change, because RealTimeSignalChanged writes this flag
                // on every signal update.
                if (value != _highFluidVisibility)
                {
                    _highFluidVisibility = value;
                    RaisePropertyChanged(nameof(HighFluidVisibility));
                }
            } 
        }

        public bool LowFluidVisibility
        {
            get { return _lowFluidVisibility; }
            set
            {
                if (value != _lowFluidVisibility)
                {
                    _lowFluidVisibility = value;
                    RaisePropertyChanged(nameof(LowFluidVisibility));
                }
            } 
        }

        public List<float> RealTimeSignals
        {
            get => _realTimeSignals;
            // The value is stored before any notification. A non-null list re-evaluates commands
            // only the first time after a null. A null list clears _gotSignals so the next list
            // triggers re-evaluation again. For example, the sequence null, list, list
            // re-evaluates once; list, null, list re-evaluates twice.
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
                    // The notification is still raised for null, so bindings see the list
                    // disappear.
                    _gotSignals = false;
                    RaisePropertyChanged(nameof(RealTimeSignals));
                    return;
                }
                RaisePropertyChanged(nameof(RealTimeSignals));
            }
        }

        private void RealTimeSignalChanged(object sender, EventArgs e)
        {
            // Runs on a background task. HighFluidVisibility and LowFluidVisibility are therefore
            // set off the calling thread, and the two reading strings are updated whenever that
            // task runs.
            Task.Factory.StartNew(() =>
            {
                // The as cast yields null when the Cortex status is not a
                // MercuryRealTimeSignalsStatus. The setter then resets _gotSignals, and the flags
                // and strings below keep their previous values.
                RealTimeSignals = (Model.Cortex.RealTimeSignalsStatus as
                    MercuryRealTimeSignalsStatus)?.SignalList;

                if (RealTimeSignals != null)
                {
                    // Reads the property once into a local so the index checks and reads below all
                    // use the same list instance.
                    var rsList = RealTimeSignals;
                    // Each flag needs its index to exist and to hold exactly 1. A list of 94
                    // entries can set HighFluidVisibility from index 93, but LowFluidVisibility is
                    // false because index 94 is out of range.
                    HighFluidVisibility = rsList.Count > 93 && rsList[93] == 1;
                    LowFluidVisibility = rsList.Count > 94 && rsList[94] == 1;

                    // N2 gives two decimals. A value of 45.678 at index 52 becomes "45.68",
                    // followed by a space and the humidity variable's units. The strings are
                    // stored directly, so RelativeHumidity and Gas4Conc are announced separately
                    // by OnSignalsUpdated.
                    _relativeHumidity = rsList.Count > 52 ? rsList[52].ToString("N2") + " " + _humidityVariable.Units : "";
                    _gas4Conc = rsList.Count > 103 ? rsList[103].ToString("N2") + " " + _gas4Variable.Units : "";
                }
            });
        }

        private void OnSettings(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Settings button pressed from control panel general view");
            // The request goes through the test service's ApplicationService, not through the
            // _applicationService field.
            _testService.ApplicationService.RequestOptions("OptionsGlobal");
        }

        /// <summary>
        /// Always true, so re-evaluating SettingsCommand never disables it.
        /// </summary>
        private bool CanSettings(object arg) => true;

        public IValidatableVariableProperty GDMFlowControlInput
        {
            get => _gdmFlowControlInput;
            private set
            {
                // Raises the notification on every assignment, even when the same object is
                // assigned again.
                _gdmFlowControlInput = value;
                RaisePropertyChanged(nameof(GDMFlowControlInput));
            }
        }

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

        public string FurnaceState
        {
            get
            {
                // While the instrument is busy, the label shows the furnace-in-motion text if that
                // progress flag is set. Otherwise it shows the progress mode's own text and
                // ignores the autosampler state.
                if (Model.Cortex.InstrumentIsBusy)
                {
                    return Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBFurnaceInMotion) ?
                        Resources.FurnaceInMotion : Model.Cortex.ProgressMode.ToString();
                }

                // Only an ISAASNode autosampler reports a furnace position. Any other autosampler
                // falls through to the literal "Unknown" at the end.
                if (Model.AutoSampler is ISAASNode node)
                {
                    switch (node.FurnacePositionState)
                    {
                        // Each label names the action the next OnFurnace press will take, not the
                        // current state. A closed furnace offers to open, and an open one offers
                        // to close.
                        case MercuryFurnacePositionState.Closed:
                            {
                                return Resources.OpenTheFurnace;
                            }
                        case MercuryFurnacePositionState.Open:
                            {
                                return Resources.CloseTheFurnace;
                            }
                        case MercuryFurnacePositionState.Moving:
                            {
                                switch ((Model.AutoSampler as ISAASNode)
                                    ?.FurnaceMotionState)
                                {
                                    case MercuryMotionState.Opening:
                                        {
                                            return Resources.StopTheFurnace;
                                        }
                                    case MercuryMotionState.Closing:
                                        {
                                            return Resources.StopTheFurnace;
                                        }
                                    // Mirrors OnFurnace's Stop case. After a stop during opening,
                                    // the next press closes the furnace. Any other recorded
                                    // direction leads to an open request.
                                    case MercuryMotionState.Stop:
                                        {
                                            return _lastMotionState == MercuryMotionState.Opening
                                                ? Resources.CloseTheFurnace
                                                : Resources.OpenTheFurnace;
                                        }
                                    default:
                                        return Resources.FurnaceInMotion;
                                }
                            }
                        default:
                            return Resources.Unknown;
                    }
                }

                // A plain literal rather than Resources.Unknown, so this case is not localized.
                return "Unknown";
            }
        }

        public string EventToolTip
        {
            get
            {
                // Depends only on Event1On. Event 2's state never changes this text.
                return !Model.Cortex.Event1On ? Resources.String_Enable_Event : Resources.Disable_Disable_Event;
            }
        }

        public string RelativeHumidity
        {
            get { return _relativeHumidity; }
        }

        public string Gas4Conc
        {
            get { return _gas4Conc;}
        }

        public IValidatableProperty StandbyTemperature
        {
            get => _standbyTemperature;
            set
            {
                // Raises unconditionally. The objects assigned here are disposed in Dispose.
                _standbyTemperature = value;
                RaisePropertyChanged(nameof(StandbyTemperature));
            }
        }

        public IValidatableProperty StandbyHumidity
        {
            get => _standbyHumidity;
            set
            {
                _standbyHumidity = value;
                RaisePropertyChanged(nameof(StandbyHumidity));
            }
        }

        public IValidatableProperty StandbyGas4
        {
            get => _standbyGas4;
            set
            {
                _standbyGas4 = value;
                RaisePropertyChanged(nameof(StandbyGas4));
            }
        }

        /// <summary>
        /// Called from background tasks after state changes. It passes the Dispatcher to each of
        /// the nine commands' re-evaluation. Re-evaluating FurnaceCommand also refreshes
        /// FurnaceState, because CanFurnace raises that notification.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            FurnaceCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            EventCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            FurnaceUpCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            FurnaceDownCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            FlowrateSetCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            StandbyTemperatureSetCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            StandbyHumiditySetCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            SettingsCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            StandbyGas4SetCommand.ReEvaluateCanExecuteCommand(Dispatcher);
        }

        private void OnClock(object arg)
        {
            // The command parameter is expected to be a string naming the event. A null parameter
            // is logged and nothing is toggled.
            var p = (string)arg;

            if (p == null)
            {
                _notificationService.LogDebugButtonPressMessage("Invalid Argument sent to Event method From control panel general view");
                return;
            }

            // The message is built before the toggle, so it states the new state. If Event1On is
            // currently true and p is "1", the log reads "Event 1 toggled to Off".
            _notificationService.LogDebugButtonPressMessage("Event " + p + " toggled to "
                + (p == "1" ? Model.Cortex.Event1On ? "Off" : "On" : Model.Cortex.Event2On ? "Off" : "On") +
                " From control panel general view");

            // Only "1" selects event 1. Every other non-null string, for example "2", toggles
            // event 2.
            if (p == "1")
            {
                Model.Cortex.Event1On = !Model.Cortex.Event1On;
            }
            else
            {
                Model.Cortex.Event2On = !Model.Cortex.Event2On;
            }
        }

        /// <summary>
        /// The event command depends only on the Cortex being online, not on procedure status.
        /// </summary>
        private bool CanClock(object arg) => Model.Cortex.IsOnline;

        private bool CanFurnace(object arg)
        {
            // A side effect: every can-execute evaluation also re-announces FurnaceState, which
            // keeps the furnace label in step with command re-evaluation.
            RaisePropertyChanged(nameof(FurnaceState));

            // Until a procedure status has been received, the furnace command is allowed without
            // looking at the busy state.
            if (_procedureStatus == null)
                return true;

            // Busy disables the command unless the busy state is the furnace moving. This leaves
            // the button usable to stop motion in progress.
            if (((Model.Cortex.InstrumentIsBusy) &&
                 (Model.Cortex.InstrumentIsBusy &&
                  !Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBFurnaceInMotion))))
                return false;

            var enable = _saAsNode.FurnacePositionState;

            // Every path past the busy check returns true, whatever the furnace position.
            return true;
        }

        private void OnStandbyTemperatureSet(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Standby Temperature pressed From control panel general view with value of: " + StandbyTemperature.DoubleValue);
            // Runs synchronously on the calling thread, unlike the humidity and gas 4 setters. The
            // double is narrowed to float for the node.
            _saHcbNode.StandbyTemperature = (float)StandbyTemperature.DoubleValue;
        }

        private bool CanStandbyTemperatureSet(object arg)
        {
            // The null-status shortcut comes before the validation check, so an input with errors
            // can still be sent before any status arrives.
            if (_procedureStatus == null)
                return true;

            if (StandbyTemperature.HasErrors)
                return false;

            // After the first status report, sending needs three things: the procedure to be
            // Stopped, FEP to be online, and no procedure-in-progress flag in the progress mode.
            if (_procedureStatus == MercuryProcedureRunStatus.Stopped &&
                Model.FEP.IsOnline &&
                !Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBProcedureInProgress))
            {
                return true;
            }

            return false;
        }

        private void OnStandbyHumiditySet(object arg)
        {
            // The write and the follow-up reads run on a background task, so the button handler
            // returns immediately.
            Task.Factory.StartNew(() =>
            {
                _notificationService.LogDebugButtonPressMessage("Standby Humidity pressed From control panel general view with value of: " + StandbyHumidity.DoubleValue);
                _saGdmNode.StandbyHumidity = (float)StandbyHumidity.DoubleValue;

                // After the humidity write, and only while the blending GDM is online, both
                // standby values are requested again. Any resulting StandbyHumidity or StandbyGas4
                // change is copied into the inputs by OnGdmPropertyChanged and
                // OnBlendingGdmPropertyChanged.
                if (_saBgdmNode != null && _saBgdmNode.IsOnline)
                {
                    _saGdmNode.GetStandbyHumidity();
                    _saBgdmNode.GetStandbyGas4();
                }
            });
        }

        private void OnStandbyGas4Set(object arg)
        {
            Task.Factory.StartNew(() =>
            {
                _notificationService.LogDebugButtonPressMessage("Standby Gas4 pressed From control panel general view with value of: " + StandbyGas4.DoubleValue);
                _saBgdmNode.StandbyGas4 = (float)StandbyGas4.DoubleValue;

                // Same read-back as the humidity setter, in the opposite order: gas 4 first, then
                // humidity.
                if (_saBgdmNode != null && _saBgdmNode.IsOnline)
                {
                    _saBgdmNode.GetStandbyGas4();
                    _saGdmNode.GetStandbyHumidity();
                }
            });
        }

        private bool CanStandbyHumiditySet(object arg)
        {
            if (_procedureStatus == null)
                return true;

            if (StandbyHumidity.HasErrors)
                return false;

            if (_procedureStatus == MercuryProcedureRunStatus.Stopped &&
                Model.FEP.IsOnline &&
                !Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBProcedureInProgress))
            {
                return true;
            }

            return false;
        }

        private bool CanStandbyGas4Set(object arg)
        {
            if (_procedureStatus == null)
                return true;

            if (StandbyGas4.HasErrors)
                return false;

            // Same rules as the humidity check, except that it needs the blending GDM online
            // instead of FEP.
            if (_procedureStatus == MercuryProcedureRunStatus.Stopped &&
                Model.BlendingGdm.IsOnline &&
                !Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBProcedureInProgress))
            {
                return true;
            }

            return false;
        }

        private IValidatableProperty _standbyTemperature;
        private IValidatableProperty _standbyHumidity;
        private IValidatableProperty _standbyGas4;
        private readonly IMercuryVariable _mercuryVariable;
        private readonly IMercuryVariable _temperatureVariable;
        /// <summary>
        /// Supplies the units text appended to the formatted humidity reading. _gas4Variable does
        /// the same for the gas 4 reading.
        /// </summary>
        private readonly IMercuryVariable _humidityVariable;
        private readonly IMercuryVariable _gas4Variable;

        private void OnFurnaceOpen(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Furnace open pressed from General Control Panel view");
            _saAsNode.FurnaceOpen();
        }

        private void OnFurnaceClose(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Furnace close pressed from General Control Panel view");
            _saAsNode.FurnaceClose();
        }

        /// <summary>
        /// Written only by OnFurnace when it stops a moving furnace. It is read by OnFurnace and
        /// FurnaceState to choose the action after a stop.
        /// </summary>
        private MercuryMotionState _lastMotionState;

        /// <summary>
        /// A closed furnace is opened and an open one is closed. During motion, the first press
        /// stops the furnace and records the direction of travel. Once stopped, the next press
        /// reverses that direction. If the autosampler is not an ISAASNode, nothing is sent or
        /// logged.
        /// </summary>
        private void OnFurnace(object arg)
        {
            // Stays empty if the position is not Open, Closed or Moving, or if the motion state
            // matches none of the three cases. In that case no command is sent and the log line
            // ends with an empty destination.
            string destination = "";

            if (Model.AutoSampler is ISAASNode)
            {
                switch (_saAsNode.FurnacePositionState)
                {
                    case MercuryFurnacePositionState.Open:
                        {
                            destination = Resources.Close;
                            _saAsNode.FurnaceClose();
                            break;
                        }
                    case MercuryFurnacePositionState.Closed:
                        {
                            destination = Resources.Open;
                            _saAsNode.FurnaceOpen();
                            break;
                        }
                    case MercuryFurnacePositionState.Moving:
                        {
                            switch (_saAsNode.FurnaceMotionState)
                            {
                                case MercuryMotionState.Opening:
                                    {
                                        _lastMotionState = MercuryMotionState.Opening;
                                        destination = Resources.stop;
                                        _saAsNode.StopMotion(null);
                                        break;
                                    }
                                case MercuryMotionState.Closing:
                                    {
                                        destination = Resources.stop;
                                        _lastMotionState = MercuryMotionState.Closing;
                                        _saAsNode.StopMotion(null);
                                        break;
                                    }
                                case MercuryMotionState.Stop:
                                    {
                                        if (_lastMotionState == MercuryMotionState.Opening)
                                        {
                                            destination = Resources.Close;
                                            _saAsNode.FurnaceClose();
                                        }
                                        else
                                        {
                                            destination = Resources.Open;
                                            _saAsNode.FurnaceOpen();
                                        }
                                        break;
                                    }
                            }

                            break;
                        }
                }
            }
            else
            {
                return;
            }

            // Reached only for an ISAASNode autosampler, so every furnace press on such a node is
            // logged, even when no command was sent.
            _notificationService.LogDebugButtonPressMessage("Furnace toggled to: " + destination + " from control panel general view");
        }

        public ICommand SettingsCommand { get; private set; }
        public ICommand FurnaceCommand { get; private set; }
        public ICommand EventCommand { get; private set; }
        public ICommand StandbyHumiditySetCommand { get; private set; }
        public ICommand StandbyTemperatureSetCommand { get; private set; }
        public ICommand StandbyGas4SetCommand { get; private set; }
        public ICommand FlowrateSetCommand { get; private set; }
        public ICommand FurnaceUpCommand { get; private set; }
        public ICommand FurnaceDownCommand { get; private set; }

        public override void Dispose()
        {
            // The base class is disposed first, then each standby input. Null-conditional calls
            // skip inputs that were never assigned.
            base.Dispose();
            StandbyTemperature?.Dispose();
            StandbyHumidity?.Dispose();
            StandbyGas4?.Dispose();
        }

        private void OnSignalsUpdated(object sender, EventArgs args)
        {
            // Refreshes the reading notifications by name and re-evaluates commands on a
            // background task, then hands off to RealTimeSignalChanged.
            Task.Factory.StartNew(() =>
            {
                RaisePropertyChanged("TemperatureReading");
                AssertCanExecuteChanges();
                RaisePropertyChanged("AirCoolState");
                // RealTimeSignalChanged starts its own task, so the RelativeHumidity and Gas4Conc
                // notifications below are raised independently of when those strings are
                // rewritten.
                RealTimeSignalChanged(sender, args);
                RaisePropertyChanged(nameof(RelativeHumidity));
                RaisePropertyChanged(nameof(Gas4Conc));
            });
        }

        private void OnCortexPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                if (args.PropertyName == "ProcedureRunStatus")
                {
                    // The cached status feeds CanFurnace and the three standby checks.
                    // Re-evaluating right away updates their enabled state.
                    _procedureStatus = Model.Cortex.ProcedureRunStatus;
                    AssertCanExecuteChanges();
                }

                // Only Event1On changes refresh the tooltip, matching EventToolTip's dependency on
                // event 1 alone.
                if (args.PropertyName == "Event1On")
                {
                    RaisePropertyChanged(nameof(EventToolTip));
                    AssertCanExecuteChanges();
                }
            });
        }

        private void OnHumidityNodePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                if (args.PropertyName == "StandbyTemperature")
                {
                    // Copies the node's value back into the input, so a value set elsewhere, or a
                    // read-back, appears in the field.
                    StandbyTemperature.DoubleValue = _saHcbNode.StandbyTemperature;
                    AssertCanExecuteChanges();
                }
            });
        }

        private void OnGdmPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                if (args.PropertyName == "StandbyHumidity")
                {
                    // Copies the GDM's standby humidity into the input, as the temperature handler
                    // does for its node.
                    StandbyHumidity.DoubleValue = _saGdmNode.StandbyHumidity;
                    AssertCanExecuteChanges();
                }
            });
        }

        private void OnAutoSamplerPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                // Either furnace property can change the label, and CanFurnace reads the
                // instrument state, so both are refreshed.
                if (args.PropertyName == "FurnacePositionState" || args.PropertyName == "FurnaceMotionState")
                {
                    RaisePropertyChanged(nameof(FurnaceState));
                    AssertCanExecuteChanges();
                }

                // Online and error changes affect no label here, only command re-evaluation.
                if (args.PropertyName == "IsOnline" || args.PropertyName == "HasActiveErrors")
                {
                    AssertCanExecuteChanges();
                }
            });
        }

        private void OnBlendingGdmPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                if (args.PropertyName == "StandbyGas4")
                {
                    // Copies the blending GDM's value into the gas 4 input, the target of the
                    // read-back requested by both standby setters.
                    StandbyGas4.DoubleValue = _saBgdmNode.StandbyGas4;
                    AssertCanExecuteChanges();
                }

                if (args.PropertyName == "IsOnline")
                {
                    // Region changes are queued on the Dispatcher because this handler runs on a
                    // background task. Going online navigates "SAGdmRegion" to
                    // "SABlendingGdmView".
                    if (Model.BlendingGdm.IsOnline)
                    {
                        Dispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                        {
                            _regionManager.RequestNavigate("SAGdmRegion", "SABlendingGdmView");
                        }));
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                        {
                            // Going offline removes the view only if the region currently holds
                            // it, so repeated offline reports do nothing more.
                            var region = _regionManager.Regions["SAGdmRegion"];
                            var view = region.GetView("SABlendingGdmView");
                            if (view != null)
                            {
                                region.Remove(view);
                            }
                        }));
                    }

                    // Runs after the navigation is queued, not after it completes, so
                    // CanStandbyGas4Set sees the new online state straight away.
                    AssertCanExecuteChanges();
                }
            });
        }

        private void OnUnitsServicePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Synchronous, with no task. A change to the units service's variables handler is
            // announced as a change of the FlowRateUnits property by name.
            if (args.PropertyName == "VariablesHandler")
            {
                RaisePropertyChanged("FlowRateUnits");
            }
        }
    }
}
