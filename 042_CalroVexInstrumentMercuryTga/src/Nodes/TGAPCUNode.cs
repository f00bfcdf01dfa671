/*
 * Adapts the generic Mercury PCU node to a TGA autosampler and furnace, keeping local copies of
 * the instrument's settings and motion state and raising a change notification for each one. The
 * constructor registers the TGA status and command definitions with the instrument. Init then
 * reads the current settings on a background task, bracketed by StartInit and EndInit.
 * StatusReceived keeps motion, punch-sensor and loaded-pan values current from pushed statuses.
 * Settable options send a Set command before storing the new value, and pan and furnace actions
 * run in the background and report success through an optional callback.
 */
using System;
using System.Threading.Tasks;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTga.Nodes
{
    /// <summary>
    /// ThermalMercury Tga PCU Node
    /// </summary>
    public class TGAPCUNode : MercuryPCUNode, ITGAPCU, ITGAASNode
    {
        /// <summary>
        /// The autosampler node created in the constructor; IsEnabled and OverrideIsAvailable read
        /// and write through to it, and heartbeat notifications from this node are forwarded to it.
        /// </summary>
        private IMercuryAutoSampler _autoSampler;
        /// <summary>
        /// Cached autosampler mode, written by Init and by the SelectedAutoSamplerOption setter. It
        /// drives CanEditPanLocations, IsAvailable and NumberTrayLocations, which is 1 for
        /// NoAutoSampler and 25 for any other option.
        /// </summary>
        private TGAAutoSamplerOption _selectedAutoSamplerOption;
        private float _punchSensorVoltage;
        private float _punchSensorForce; 
        private int _sampleReturnLocation;
        private MercuryPanTypesEnum _loadedPanTypesEnum;
        /// <summary>
        /// Starts as true and stays true if the Init read fails or returns an unexpected response
        /// type.
        /// </summary>
        private bool _panPunchAvailable = true;
        private PanMoveStatuses _panMoveStatus;
        private int _currentMovingPan;
        /// <summary>
        /// Starts as true; like _panPunchAvailable, only a successful Init read or a successful Set
        /// command changes it.
        /// </summary>
        private bool _auxiliaryHeaterEnabled = true;
        /// <summary>
        /// Defaults to Curie, so HasCurieMagnet reports true until Init reads the furnace type from
        /// the instrument.
        /// </summary>
        private TgaFurnaceTypes _furnaceType = TgaFurnaceTypes.Curie;
        /// <summary>
        /// Backing field for ContinueSequencePanError, which the base ContinueSequenceOnError
        /// override returns.
        /// </summary>
        private bool _continueSequencePanError;

        /// <summary>
        /// PCU Node Constructor
        /// </summary>
        /// <param name="instrument">The parent instrument</param>
        public TGAPCUNode(IMercuryInstrument instrument) : base(instrument)
        {
            // StatusReceived casts incoming statuses to two of the types registered here,
            // TGAPCUPanMoveStatus and TGAPCUSampleStatus.
            Instrument.AddStatusDefinition(this, new TGAPCUPanMoveStatus());
            Instrument.AddStatusDefinition(this, new TGAPCUSampleStatus());
            Instrument.AddStatusDefinition(this, new TGAPCUPowerStatus());
            Instrument.AddStatusDefinition(this, new TGAPCUBoardParameterStatus());
            // A second argument pairs a command with its response class, and Init and
            // GetPanPunchCalibration test the response against exactly these types. Commands
            // registered with null or with no second argument have no typed response read in this
            // class.
            Instrument.AddCommandDefinition(new TGAPCUMotionControlCommand(), null);
            Instrument.AddCommandDefinition(new TGAPCUGetFurnaceTypeCommand(), new TGAPCUGetFurnaceTypeResponse());
            // Only the open and close furnace commands (30000), the load and unload pan commands
            // and the generic action (60000) receive this third argument.
            Instrument.AddCommandDefinition(new TGAPCUOpenFurnaceCommand(), null, 30000);
            Instrument.AddCommandDefinition(new TGAPCUCloseFurnaceCommand(), null, 30000);
            Instrument.AddCommandDefinition(new TGAPCUStopMotionCommand());
            Instrument.AddCommandDefinition(new TGAPCUSetPanToFrontCommand());
            Instrument.AddCommandDefinition(new TGAPCUSetLoadPanCommand(), null, 60000);
            Instrument.AddCommandDefinition(new TGAPCUSetUnloadPanCommand(), null, 60000);
            Instrument.AddCommandDefinition(new TGAPCUSetPunchPanCommand());
            Instrument.AddCommandDefinition(new TGAPCUSetAutoSamplerOption());
            Instrument.AddCommandDefinition(new TGAPCUGetAutoSamplerOption(), new TGAPCUGetAutoSamplerOptionResponse());
            Instrument.AddCommandDefinition(new TGAPCUSetPanPunchAvailableCommand());
            Instrument.AddCommandDefinition(new TGAPCUGetPanPunchAvailableCommand(), new TGAPCUGetPanPunchAvailableResponse());
            Instrument.AddCommandDefinition(new TGAPCUSetAuxiliaryHeaterEnableCommand());
            Instrument.AddCommandDefinition(new TGAPCUGetAuxiliaryHeaterEnableCommand(), new TGAPCUGetAuxiliaryHeaterEnableResponse());
            // Init sends a MercuryGenericGet with this same id and expects a
            // TGAPCUPanMoveStatusResponse, so the id here and the id in Init must stay identical.
            Instrument.AddCommandDefinition(new MercuryGenericGet(50343948u, "GenericGet"), new TGAPCUPanMoveStatusResponse());
            Instrument.AddCommandDefinition(new TGAPCUSetPanPunchCalCommand());
            Instrument.AddCommandDefinition(new TGAPCUGetPanPunchCalCommand(), new TGAPCUGetPanPunchCalResponse());
            // Reset sends a MercuryGenericAction with this same id, so the two values must match.
            Instrument.AddCommandDefinition(new MercuryGenericAction(50409497u, "GenericAction"), null, 60000);
            Instrument.AddCommandDefinition(new TGAPCUAutoSamplerSetContinueOnErrorCommand());
            Instrument.AddCommandDefinition(new TGAPCUAutoSamplerGetContinueOnErrorCommand(), new TGAPCUAutoSamplerGetContinueOnErrorResponse());
            // Created only after every definition is registered; the handler below and the
            // IsEnabled and OverrideIsAvailable properties depend on it being non-null.
            _autoSampler = new MercuryAutoSamplerNode(instrument);

            // Listens to this node's own notifications so that some property changes can be passed
            // on to other listeners.
            PropertyChanged += (sender, args) =>
            {
                // Re-raises IsAvailable whenever IsOnline changes.
                if(args.PropertyName == "IsOnline")
                {
                    RaisePropertyChanged("IsAvailable");
                }
                // The heartbeat notification is raised again on the autosampler node, so listeners
                // attached only to that node also see it.
                if (args.PropertyName == "HeartbeatChanged")
                {
                    _autoSampler.RaisePropertyChanged("HeartbeatChanged");
                }
            };
        }

        /// <summary>
        /// Continue Sequence On Error
        /// </summary>
        public override bool ContinueSequenceOnError => ContinueSequencePanError;

        /// <summary>
        /// Processes a Mercury Status item
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            // The base handling runs first for every status. The switch then handles only the
            // three ids below and leaves any other id untouched.
            base.StatusReceived(status);

            switch (status.Id)
            {
                case 50475020u:
                    // A status with a matching id but an unexpected type is ignored. Because the
                    // base has already processed it, returning here skips only the TGA-specific
                    // update.
                    if (!(status is TGAPCUPanMoveStatus panMoveStatus)) { return; }
                    // Both setters raise notifications only when the value changes, and they log
                    // the change. Repeating the same status therefore causes no notifications.
                    PanMoveStatus = panMoveStatus.PanMoveStatus;
                    CurrentMovingPan = panMoveStatus.PanNumber;
                    break;
                case 50475014u:
                    // The force and voltage setters have no equality guard, so every auto-motion
                    // status raises both notifications, even when the readings are unchanged.
                    if (!(status is MercuryPCUAutoMotionStatus autoMotionStatus)) { return; }
                    PunchSensorForce = autoMotionStatus.PunchSensorForce;
                    PunchSensorVoltage = autoMotionStatus.PunchSensorVoltage;
                    break;
                case 50475018u:
                    if (!(status is TGAPCUSampleStatus sampleStatus)) { return; }
                    // The sample status reports the loaded pan number, and that number is stored
                    // as the return location.
                    SampleReturnLocation = sampleStatus.LoadedPanNumber;
                    LoadedPanTypesEnum = sampleStatus.LoadedPanType;
                    break;
            }
        }

        /// <summary>
        /// Raises the IsAvailable Property Changed Event
        /// </summary>
        public void RaiseIsAvailable()
        {
            // Lets outside callers make listeners re-read IsAvailable without changing any state.
            RaisePropertyChanged("IsAvailable");
        }

        /// <summary>
        /// Init function.
        /// </summary>
        public override void Init()
        {
            // StartInit comes before base.Init, and EndInit runs only at the end of the background
            // task. Init therefore returns before any of the reads below have finished.
            StartInit();
            base.Init();
            // The six reads run one after another and do not depend on each other. A failed read
            // is logged and the next one still runs, so its value keeps its default or last value.
            Task.Factory.StartNew(() =>
            {
                // Get Whether we're using the locatable autosampler
                var result = Instrument.SendCommand(new TGAPCUGetAutoSamplerOption());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    // If the command succeeds but the response has another type, the field stays
                    // unchanged and the three notifications are still raised.
                    if (result.Response is TGAPCUGetAutoSamplerOptionResponse r)
                    {
                        _selectedAutoSamplerOption = r.Selection;
                    }

                    RaisePropertyChanged("SelectedAutoSamplerOption");
                    RaisePropertyChanged("CanEditPanLocations");
                    RaisePropertyChanged("IsAvailable");
                }
                else
                {
                    Instrument.Log.Debug("Failed to get Autosampler Enabled from instrument.  Result = " + result.Result);
                }

                // Goes through the generic get id registered in the constructor; the reply carries
                // the current pan move state.
                result = Instrument.SendCommand(new MercuryGenericGet(50343948u, "GenericGet"));
                if (result.Result == InstrumentCommandResult.Success)
                {
                    if (result.Response is TGAPCUPanMoveStatusResponse r)
                    {
                        // Written through the property setters, so a change is logged and also
                        // raises IsInMotion.
                        PanMoveStatus = r.MovePanStatus.PanMoveStatus;
                        CurrentMovingPan = r.MovePanStatus.PanNumber;
                    }
                    else
                    {
                        Instrument.Log.Debug("Failed to cast response to Get Pre Weigh Status Response");

                    }
                }
                else
                {
                    Instrument.Log.Debug("Get Pre Weigh Status Command Failed: Result = " + result.Result);
                }

                result = Instrument.SendCommand(new TGAPCUGetPanPunchAvailableCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    if (result.Response is TGAPCUGetPanPunchAvailableResponse r)
                    {
                        // Written to the field so the PanPunchAvailable setter does not send the
                        // value back to the instrument.
                        _panPunchAvailable = r.IsAvailable;
                    }

                    RaisePropertyChanged("PanPunchAvailable");
                }
                else
                {
                    Instrument.Log.Debug("Failed to get Pan Punch Available Property on instrument.  Result = " + result.Result);
                }

                result = Instrument.SendCommand(new TGAPCUGetAuxiliaryHeaterEnableCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    if (result.Response is TGAPCUGetAuxiliaryHeaterEnableResponse r)
                    {
                        // Written to the field for the same reason: the AuxiliaryHeaterEnabled
                        // setter would send a Set command and log an Info entry.
                        _auxiliaryHeaterEnabled = r.Enabled;
                    }

                    RaisePropertyChanged("AuxiliaryHeaterEnabled");
                }
                else
                {
                    Instrument.Log.Debug("Failed to get Auxiliary Heater Enabled Property on instrument.  Result = " + result.Result);
                }

                result = Instrument.SendCommand(new TGAPCUGetFurnaceTypeCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    if (result.Response is TGAPCUGetFurnaceTypeResponse r)
                    {
                        // This property's setter is private and sends no command. It raises
                        // FurnaceType and HasCurieMagnet only on a change, while the raise below
                        // always fires after a successful read.
                        FurnaceType = r.FurnaceType;
                    }

                    RaisePropertyChanged("FurnaceType");
                }
                else
                {
                    Instrument.Log.Debug("Failed to get Furnace Type Property on instrument.  Result = " + result.Result);
                }

                result = Instrument.SendCommand(new TGAPCUAutoSamplerGetContinueOnErrorCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    if (result.Response is TGAPCUAutoSamplerGetContinueOnErrorResponse r)
                    {
                        // Field write, not the property: the ContinueSequencePanError setter would
                        // send the value straight back to the instrument.
                        _continueSequencePanError = r.State;
                    }

                    RaisePropertyChanged("ContinueSequencePanError");
                }
                else
                {
                    Instrument.Log.Debug("Failed to get Continue Sequence on pan load/unload error property.  Result = " + result.Result);
                }

                // Reached after all six reads, whether each one succeeded or not.
                EndInit();
            });
        }

        /// <summary>
        /// Whether the pan locations can be edited
        /// </summary>
        public bool CanEditPanLocations => SelectedAutoSamplerOption == TGAAutoSamplerOption.Locatable;

        /// <summary>
        /// The location where a sample has been left after its sequence
        /// </summary>
        public int SampleReturnLocation
        {
            // Updated only from sample statuses; outside code can read it but not set it.
            get => _sampleReturnLocation;

            private set
            {
                // The guard stops repeated sample statuses for the same pan from raising
                // notifications.
                if (_sampleReturnLocation == value) { return; }

                _sampleReturnLocation = value;
                RaisePropertyChanged(nameof(SampleReturnLocation));
            }
        }

        /// <summary>
        /// The number of tray locations
        /// </summary>
        public int NumberTrayLocations => SelectedAutoSamplerOption == TGAAutoSamplerOption.NoAutoSampler ? 1 : 25;

        /// <summary>
        /// Whether the tray is present
        /// </summary>
        public bool TrayPresent => true;

        /// <summary>
        /// Whether the node is available
        /// </summary>
        public bool IsAvailable => SelectedAutoSamplerOption == TGAAutoSamplerOption.Locatable;

        /// <summary>
        /// Whether the Autosampler is enabled
        /// </summary>
        public bool IsEnabled
        {
            // Delegates entirely to the autosampler node; this class keeps no copy of its own.
            get => _autoSampler.IsEnabled;
            set
            {
                // Stores the value on the autosampler node first, then raises IsEnabled and
                // IsAvailable on this node.
                _autoSampler.IsEnabled = value;
                RaisePropertyChanged("IsEnabled");
                RaisePropertyChanged("IsAvailable");
            }
        }

        /// <summary>
        /// Overrides the available status
        /// </summary>
        public bool OverrideIsAvailable
        {
            // A pure pass-through that raises no notification from this class.
            get => _autoSampler.OverrideIsAvailable;
            set => _autoSampler.OverrideIsAvailable = value;
        }

        /// <summary>
        /// Whether the autosampler is busy in motion
        /// </summary>
        public bool IsInMotion => PanMoveStatus == PanMoveStatuses.Loading || 
                                  PanMoveStatus == PanMoveStatuses.Unloading || 
                                  MotionStatus != MovingStatuses.NotMoving;

        /// <summary>
        /// The selected autosampler mode
        /// </summary>
        public TGAAutoSamplerOption SelectedAutoSamplerOption
        {
            get => _selectedAutoSamplerOption;
            set
            {
                // When connected, the new option is cached only after the Set command succeeds. On
                // failure the log call gets an extra true argument, and the cached value and
                // listeners are left as they were.
                if (Instrument.IsConnected)
                {
                    var result = Instrument.SendCommand(new TGAPCUSetAutoSamplerOption { Selection = value });
                    if (result.Result == InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Autosampler type successfully changed to: " + value);
                        _selectedAutoSamplerOption = value;
                        RaisePropertyChanged("SelectedAutoSamplerOption");
                        RaisePropertyChanged("CanEditPanLocations");
                        RaisePropertyChanged("IsAvailable");
                    }
                    else
                    {
                        Instrument.Log.Debug("Failed to set AutoSampler Option on instrument.  Result = " + result.Result + " Value attempted to send: " + value, true);
                    }
                }
                else
                {
                    // When disconnected, nothing is sent and the value is cached straight away. A
                    // later successful Init read replaces it with the option the instrument
                    // reports.
                    _selectedAutoSamplerOption = value;
                    RaisePropertyChanged("SelectedAutoSamplerOption");
                    RaisePropertyChanged("CanEditPanLocations");
                    RaisePropertyChanged("IsAvailable");
                }
            }
        }

        /// <summary>
        /// The type of pan the autosampler is currently loaded with
        /// </summary>
        public MercuryPanTypesEnum LoadedPanTypesEnum
        {
            get => _loadedPanTypesEnum;
            private set
            {
                // The guard keeps repeated sample statuses with the same pan type from raising
                // notifications.
                if (_loadedPanTypesEnum == value) { return; }

                _loadedPanTypesEnum = value;
                RaisePropertyChanged("LoadedPanTypesEnum");
            }
        }
        
        /// <summary>
        /// Whether the instrument is configured to punch/pierce pans
        /// </summary>
        public bool PanPunchAvailable
        {
            get => _panPunchAvailable;
            set
            {
                // The equality guard means an unchanged value sends no command. Unlike
                // SelectedAutoSamplerOption, this setter does not check IsConnected first.
                if (_panPunchAvailable == value) { return; }

                // The instrument is asked first, and the field and notification change only on
                // Success. A failed send leaves the old value in place.
                var response =
                    Instrument.SendCommand(new TGAPCUSetPanPunchAvailableCommand {IsAvailable = value});
                if (response.Result == InstrumentCommandResult.Success)
                {
                    _panPunchAvailable = value;
                    RaisePropertyChanged("PanPunchAvailable");
                }
                else
                {
                    Instrument.Log.Debug("Failed to set Pan Punch Available Property on instrument.  Result = " + response.Result + " Value attempted to send: " + value);
                }
            }
        }

        /// <summary>
        /// Get the stage pan punch calibration data from the instrument
        /// </summary>
        public MercuryResponse GetPanPunchCalibration()
        {
            // Returns the typed calibration response. It returns null when the command fails, and
            // also when the response is not a TGAPCUGetPanPunchCalResponse, because the as cast
            // gives null.
            var result = Instrument.SendCommand(new TGAPCUGetPanPunchCalCommand());
            if (result.Result == InstrumentCommandResult.Success)
            {
                return result.Response as TGAPCUGetPanPunchCalResponse;
            }

            Instrument.Log.Debug("Failed to get the pan punch calibration: " + result.Result);
            return null;
        }

        /// <summary>
        /// The last punch voltage
        /// </summary>
        public float PunchSensorVoltage
        {
            get => _punchSensorVoltage;
            private set
            {
                // Has no equality guard, so each auto-motion status raises this notification.
                _punchSensorVoltage = value;
                RaisePropertyChanged("PunchSensorVoltage");
            }
        }

        /// <summary>
        /// The last punch force
        /// </summary>
        public float PunchSensorForce
        {
            get => _punchSensorForce;
            private set
            {
                // Has no equality guard, so the notification is raised for every auto-motion
                // status.
                _punchSensorForce = value;
                RaisePropertyChanged("PunchSensorForce");
            }
        }

        /// <summary>
        /// Whether the auxiliary heater should be enabled
        /// </summary>
        public bool AuxiliaryHeaterEnabled
        {
            get => _auxiliaryHeaterEnabled;
            set
            {
                // The guard avoids a round trip and an Info log entry when the value is unchanged.
                if (_auxiliaryHeaterEnabled == value) { return; }

                var response =
                    Instrument.SendCommand(new TGAPCUSetAuxiliaryHeaterEnableCommand {Enabled = value});
                if (response.Result == InstrumentCommandResult.Success)
                {
                    _auxiliaryHeaterEnabled = value;
                    RaisePropertyChanged("AuxiliaryHeaterEnabled");
                    // Logs at Info level with id 2549 and the formatted resource message, and only
                    // after the instrument has accepted the change.
                    Instrument.Log.Info(2549,
                        string.Format(Resources.AuxiliaryHeaterEnabledChanged, value));
                }
                else
                {
                    Instrument.Log.Debug("Failed to set Auxiliary Heater Enabled Property on instrument.  Result = " + response.Result + " Value attempted to send: " + value);
                }
            }
        }

        /// <summary>
        /// The Furnace Type
        /// </summary>
        public TgaFurnaceTypes FurnaceType
        {
            get => _furnaceType;
            private set
            {
                // HasCurieMagnet is derived from this value, so it must be raised too. For
                // example, a change from Curie to any other type makes HasCurieMagnet go from true
                // to false.
                if (_furnaceType == value) { return; }

                _furnaceType = value;
                RaisePropertyChanged("FurnaceType");
                RaisePropertyChanged("HasCurieMagnet");
            }
        }

        /// <summary>
        /// Whether the Autosampler is busy loading/unloading pans
        /// </summary>
        public PanMoveStatuses PanMoveStatus
        {
            get => _panMoveStatus;
            private set
            {
                // Set from pan move statuses and from Init. IsInMotion reads this value, so
                // IsInMotion is raised alongside it.
                if (_panMoveStatus == value) { return; }

                // Logs each change before storing it. Unchanged values return at the guard and are
                // not logged.
                Instrument.Log.Debug("Pan Movement Status changed to: " + value);
                _panMoveStatus = value;
                RaisePropertyChanged("PanMoveStatus");
                RaisePropertyChanged("IsInMotion");
            }
        }

        /// <summary>
        /// The current pan being moved by the Autosampler
        /// </summary>
        public int CurrentMovingPan
        {
            get => _currentMovingPan;
            private set
            {
                // Same guard-then-log pattern as PanMoveStatus; only real changes of the pan
                // number are logged and raised.
                if (_currentMovingPan == value) { return; }

                Instrument.Log.Debug("Current Pan Autosampler is moving changed to: " + value);
                _currentMovingPan = value;
                RaisePropertyChanged("CurrentMovingPan");
            }
        }

        /// <summary>
        /// The hardware has curie magnet or not
        /// </summary>
        public override bool HasCurieMagnet => FurnaceType == TgaFurnaceTypes.Curie;

        /// <summary>
        /// Whether to continue sequence on error
        /// </summary>
        public bool ContinueSequencePanError
        {
            get => _continueSequencePanError;
            set
            {
                // Same send-then-store pattern as the other settable options. The Info log reads
                // the property after the field has been updated, so it records the new value.
                if (_continueSequencePanError == value) return;

                var response =
                    Instrument.SendCommand(new TGAPCUAutoSamplerSetContinueOnErrorCommand {State = value});
                if (response.Result == InstrumentCommandResult.Success)
                {
                    _continueSequencePanError = value;
                    RaisePropertyChanged("ContinueSequencePanError");
                    Instrument.Log.Info(2576,
                        "Continue Sequence on Pan Load/Unload error changed to " +
                        ContinueSequencePanError);
                }
                else
                {
                    Instrument.Log.Debug(
                        "Failed to set Continue Sequence on Pan Load/Unload error Property on instrument.  Result = " +
                        response.Result + " Value attempted to send: " + value);
                }
            }
        }

        /// <summary>
        /// Whether pan load error is triggered
        /// </summary>
        public bool IsPanErrorActive { get; set; }

        /// <summary>
        /// Unload the sample pan
        /// </summary>
        /// <param name="onCompletion">Command Complete</param>
        /// <returns>True the command was requested</returns>
        public bool UnloadSample(Action<bool> onCompletion = null, bool closeLid = true)
        {
            // Returns true at once; that only means the work was queued. The real outcome arrives
            // later through onCompletion, which may be null.
            Task.Factory.StartNew(() =>
            {
                // Sends the unload command without any pan number.
                var result = Instrument.SendCommand(new TGAPCUSetUnloadPanCommand());
                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set Unload Pan Command on instrument.  Result = " + result.Result);
                }
                // Receives true only when the command result is Success. It runs inside the
                // background task, after any failure has been logged.
                onCompletion?.Invoke(result.Result == InstrumentCommandResult.Success);
            });
            return true;
        }
        
        /// <summary>
        /// Load the sample pan from the given tray location
        /// </summary>
        /// <param name="location">The tray location to load from</param>
        /// <param name="onCompletion">Command has completed notification</param>
        /// <returns>Command was requested</returns>
        public bool LoadSample(int location, Action<bool> onCompletion = null)
        {
            // Like UnloadSample, this returns true at once and reports the real result later
            // through onCompletion.
            Task.Factory.StartNew(() =>
            {
                // The location is passed through as PanNumber without any range check in this
                // method.
                var result = Instrument.SendCommand(new TGAPCUSetLoadPanCommand {PanNumber = location});
                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set Load Pan Command on instrument.  Result = " + result.Result + " Value attempted to send: " + location);
                }
                // Called with false on any non-Success result, after the attempted location has
                // been logged.
                onCompletion?.Invoke(result.Result == InstrumentCommandResult.Success);
            });
            return true;
        }

        /// <summary>
        /// A generic reset of items.
        /// </summary>
        /// <param name="onCompletion">A function to call upon completion of the command</param>
        /// <returns>Whether the command was requested</returns>
        public bool Reset(Action<bool> onCompletion)
        {
            Task.Factory.StartNew(() =>
            {
                // Uses the generic action id that was registered in the constructor with the 60000
                // argument.
                var result = Instrument.SendCommand(new MercuryGenericAction(50409497u, "GenericAction"));
                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set Reset Autosampler Command on instrument.  Result = " + result.Result);
                }
                // Reset has no default for onCompletion, but the null-conditional call still
                // tolerates null.
                onCompletion?.Invoke(result.Result == InstrumentCommandResult.Success);
            });
            return true;
        }

        /// <summary>
        /// Move the pan to the front of the tray
        /// </summary>
        /// <param name="location">The location of the pan to move</param>
        /// <param name="onCompletion">Command Complete</param>
        /// <returns>Task requested</returns>
        public bool PanToFront(int location, Action<bool> onCompletion = null)
        {
            Task.Factory.StartNew(() =>
            {
                // The location is sent as PanNumber unchanged, as in LoadSample.
                var result = Instrument.SendCommand(new TGAPCUSetPanToFrontCommand {PanNumber = location});
                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set Pan to Front Command on instrument.  Result = " + result.Result + " Value attempted to send: " + location);
                }
                onCompletion?.Invoke(result.Result == InstrumentCommandResult.Success);
            });
            return true;
        }

        /// <summary>
        /// Punch or pierce the pan from the bottom to allow gas to come into the furnace from it.
        /// </summary>
        /// <param name="location">The location of the pan</param>
        /// <param name="onCompletion">A function to call upon completion of the command</param>
        /// <returns>Whether the command was requested</returns>
        public bool PunchPan(int location, Action<bool> onCompletion = null)
        {
            Task.Factory.StartNew(() =>
            {
                // Same queued pattern; the punch command is sent whatever the PanPunchAvailable
                // setting is.
                var result = Instrument.SendCommand(new TGAPCUSetPunchPanCommand {PanNumber = location});
                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set Pan Punch Command on instrument.  Result = " + result.Result + " Value attempted to send: " + location);
                }
                onCompletion?.Invoke(result.Result == InstrumentCommandResult.Success);
            });
            return true;
        }

        /// <summary>
        /// Set the AutoSampler type
        /// </summary>
        /// <param name="option">The autosampler option to set</param>
        /// <returns>True if successful</returns>
        private bool SetAutoSamplerOption(TGAAutoSamplerOption option)
        {
            // Sends the same Set command as the SelectedAutoSamplerOption setter, but it neither
            // updates the cached option nor raises notifications. It only returns whether the
            // instrument accepted the option.
            var response = Instrument.SendCommand(new TGAPCUSetAutoSamplerOption{ Selection = option});
            if (response.Result == InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Autosampler type successfully changed to: " + option);
                return true;
            }
            Instrument.Log.Debug("Failed to set AutoSampler Option on instrument.  Result = " + response.Result + " Value attempted to send: " + option, true);
            return false;
        }

        /// <summary>
        /// Opens the furnace asynchronously.
        /// </summary>
        /// <param name="onCompletion">A function to call upon completion</param>
        public override void OpenFurnace(Action<bool> onCompletion = null)
        {
            // Passes a Func<bool> that sends the command and returns whether it succeeded,
            // together with onCompletion, to the inherited StartNew.
            StartNew(() =>
            {
                var response = Instrument.SendCommand(new TGAPCUOpenFurnaceCommand());
                return response.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }

        /// <summary>
        /// Closes the furnace asynchronously.
        /// </summary>
        /// <param name="onCompletion">A function to call upon completion</param>
        public override void CloseFurnace(Action<bool> onCompletion = null)
        {
            StartNew(() =>
            {
                // Unlike OpenFurnace, this passes an explicit null as the second SendCommand
                // argument.
                var response = Instrument.SendCommand(new TGAPCUCloseFurnaceCommand(), null);
                return response.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }


        /// <summary>
        /// An internal function to stop the motion asynchronously.
        /// </summary>
        /// <param name="onCompletion">A function to call upon completion</param>
        public override void StopMotion(Action<bool> onCompletion = null)
        {
            StartNew(() =>
            {
                // Follows the same pattern as CloseFurnace: the success of the stop command
                // becomes the bool handed to onCompletion.
                var response = Instrument.SendCommand(new TGAPCUStopMotionCommand(), null);
                return response.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }
    }
}
