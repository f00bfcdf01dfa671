/*
 * Models the DSC autosampler on a Mercury instrument. The constructor sets the device's protocol
 * ids and registers the status, command and action-status definitions it needs. Incoming statuses
 * pass through StatusReceived, which copies return location, tray, held pan and lid values into
 * notifying properties, and re-reads the enabled flag when the instrument reports the enable
 * action. Init reads the enabled flag on a background task and ends initialization once that read
 * finishes. Pan moves, motor reset and enable changes also run on background tasks and report back
 * through property notifications or an optional completion callback.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercury.Nodes
{
    /// <summary>
    /// Thes Class is used to communicate with the DSC Autosampler and all components that could
    /// be part of the Autosampler
    /// </summary>
    public class MercuryAutoSamplerNode : MercuryNode, IMercuryAutoSampler
    {
        /// <summary>
        /// Fixed location used as the destination in LoadSample and as the source in UnloadSample.
        /// </summary>
        public const int SampleCellLocation = 500;

        /// <summary>
        /// Message code given to the lid-move command definition, which, unlike the other button
        /// commands, is registered with an empty response object.
        /// </summary>
        private const uint MoveLidActionCode = 0x01012006;
        /// <summary>
        /// Used twice: registered as a generic action in the constructor and sent as the last step
        /// of Reset.
        /// </summary>
        private const uint ResetMotorsActionCode = 0x0101200F;
        /// <summary>
        /// Action-status code; StatusReceived compares the Id of each incoming action status's
        /// command against it to detect enable changes.
        /// </summary>
        private const uint AutoSamplerEnabledActionCode = 0x0001001B;

        private bool _trayPresent = false;
        private bool _isEnabled;
        /// <summary>
        /// Holds the most recent value passed to the IsEnabled setter; each setter task reads it
        /// under the lock, so a burst of sets acts on the latest value only.
        /// </summary>
        private volatile bool _requestedEnabled;
        /// <summary>
        /// Serializes the IsEnabled setter tasks, so at most one set-enabled command is in flight
        /// and _isEnabled is compared and updated as one step.
        /// </summary>
        private readonly object _enabledLock = new object();
        private bool _overrideIsAvailable = false;
        private bool _isInMotion = false;
        public Boolean IsPanErrorActive { get; set; }

        /// <summary>
        /// Placeholder until the first MercuryASStatus arrives and SetDSCASStatusProperties
        /// replaces it.
        /// </summary>
        private MercuryMoveLidState _heartbeatLidStatus = MercuryMoveLidState.MERCURYMOVELIDSTATE_OFF_LEGACY;//will get set when it receives the status
        
        public MercuryAutoSamplerNode(IMercuryInstrument instrument)
            : base(instrument, MercuryNodeRole.SourcePrimary, 2)
        {

            // Device-specific ids written into fields inherited from MercuryNode; they are
            // assigned only after the base constructor has run.
            this._versionId               = 0x01002000;
            this._versionBootloaderId     = 0x01002004;
            this._activeErrorsId          = 0x01002002;
            this._upgradeId               = 0x01012008;
            this._upgradeBootloaderId     = 0x01012009;
            this._heartbeatStatusId       = 0x01022001;
            this._getHeartbeatStatusId    = 0x01002001;

            this.LocalizedName = ThermalResources.Properties.Resources.AutoSampler;

            // IsAvailable and CanEditPanLocations are computed from IsOnline, so a change to
            // IsOnline must re-raise both for bound views to refresh.
            this.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "IsOnline")
                {
                    RaisePropertyChanged("IsAvailable");
                    RaisePropertyChanged("CanEditPanLocations");
                }
            };

            // MercuryASStatus Status
            Instrument.AddStatusDefinition(this, new MercuryASStatus());
            // Registered with a paired response object, so SendCommand can return a typed response
            // for this request.
            Instrument.AddCommandDefinition(new MercuryCmdASGetTrayCapacityAction(), new MercuryCmdASGetTrayCapacityResponse(), 10000);

            //Create Individual Commands that can be sent from a button
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.InstrumentToController, "MercuryCmdASMovePanAction", new MercuryCmdASMovePanAction(), null, uint.MaxValue, ConnectAs.Controller, 300000));
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.InstrumentToController, "MercuryCmdASMoveLidAction", new MercuryCmdASMoveLidAction(), new MercuryEmptyResponse(), MoveLidActionCode, ConnectAs.Controller, 60000));
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.InstrumentToController, "MercuryCmdASSingleAxisGoToLocAction", new MercuryCmdASSingleAxisGoToLocAction(), null, uint.MaxValue, ConnectAs.Controller, 20000));
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.InstrumentToController, "MercuryCmdASSingleAxisHomeAction", new MercuryCmdASSingleAxisHomeAction(), null, uint.MaxValue, ConnectAs.Controller, 20000));
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.InstrumentToController, "MercuryCmdASSingleAxisMoveDistAction", new MercuryCmdASSingleAxisMoveDistAction(), null, uint.MaxValue, ConnectAs.Controller, 20000));
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.InstrumentToController, "MercuryCmdASSingleAxisResetHomeAction", new MercuryCmdASSingleAxisResetHomeAction(), null, uint.MaxValue, ConnectAs.Controller, 30000));

            Instrument.AddCommandDefinition(new MercuryGenericAction(ResetMotorsActionCode, "GenericAction"), null, 10000);
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.InstrumentToController, "MercuryCmdASSetEnabledCommand", new MercuryCmdASSetEnabledCommand(), null, uint.MaxValue, ConnectAs.Controller, 10000));
            Instrument.AddCommandDefinition(new MercuryCmdASGetEnabledCommand(), new MercuryCmdASGetEnabledResponse(), 10000);
            //setup the action status after the primary action defined
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(AutoSamplerEnabledActionCode, "MercuryCmdASSetEnabledCommand"));
        }

        /// <summary>
        /// Each value is copied and notified only when it differs from the current getter. Because
        /// the TrayPresent getter returns true while OverrideIsAvailable is set, a status reporting
        /// no tray still differs and is stored in the field.
        /// </summary>
        protected virtual void SetDSCASStatusProperties(MercuryASStatus status)
        {
            if (this.SampleReturnLocation != status.SampleReturnLocation)
            {
                SampleReturnLocation = status.SampleReturnLocation;
                RaisePropertyChanged(nameof(SampleReturnLocation));
            }

            if (this.TrayPresent != status.TrayPresent)
            {
                TrayPresent = status.TrayPresent;
                RaisePropertyChanged(nameof(TrayPresent));
            }

            if (this.CurrentPanHeld != status.CurrentPanHeld)
            {
                CurrentPanHeld = status.CurrentPanHeld;
                RaisePropertyChanged(nameof(CurrentPanHeld));
            }

            if (this.HeartbeatLidStatus != status.LidStatus)
            {
                HeartbeatLidStatus = status.LidStatus;
                RaisePropertyChanged(nameof(this.HeartbeatLidStatus));
            }
        }

        /// <summary>
        /// Public hook that lets other code refresh both availability notifications without
        /// changing any state.
        /// </summary>
        public void RaiseIsAvailable()
        {
            this.RaisePropertyChanged(nameof(IsAvailable));
            this.RaisePropertyChanged(nameof(CanEditPanLocations));
        }

        public override void StatusReceived(IMercuryStatus status)
        {
            // Base handling runs first, so the node's common status processing is done before the
            // autosampler fields are updated.
            base.StatusReceived(status);

            //handle your status here
            if (status is MercuryASStatus)
            {
                // The is-check above guarantees this cast is not null.
                var STATUS = status as MercuryASStatus;
                SetDSCASStatusProperties(STATUS);
                // The IsInMotion setter drops unchanged values, so a repeated busy flag raises no
                // notification.
                IsInMotion = STATUS.AutoSamplerBusy;
            }

            // When the instrument reports the enable action, the actual state is read back instead
            // of trusting the requested value. The read is synchronous on whichever thread
            // delivers the status.
            if (status is MercuryActionStatus && ((InstrumentItemBase)(status as MercuryActionStatus).Command).Id == AutoSamplerEnabledActionCode)
            {
                var cmd = Instrument.SendCommand(new MercuryCmdASGetEnabledCommand());
                if (cmd.Result == InstrumentCommandResult.Ok)
                {
                    var response = cmd.Response as MercuryCmdASGetEnabledResponse;
                    _isEnabled = response.Enabled;
                    RaisePropertyChanged(nameof(IsEnabled));
                    RaisePropertyChanged(nameof(IsAvailable));
                    RaisePropertyChanged(nameof(CanEditPanLocations));
                }
            }
        }


        /// <summary>
        /// StartInit is called before base.Init, and EndInit is called only inside the task, after
        /// the enabled read has either succeeded or failed.
        /// </summary>
        public override void Init()
        {
            this.StartInit();
            base.Init();

            Task.Factory.StartNew(() =>
            {
                var cmd = Instrument.SendCommand(new MercuryCmdASGetEnabledCommand());
                if (cmd.Result == InstrumentCommandResult.Ok)
                {
                    var response = cmd.Response as MercuryCmdASGetEnabledResponse;
                    _isEnabled = response.Enabled;
                    RaisePropertyChanged(nameof(IsEnabled));
                    RaisePropertyChanged(nameof(IsAvailable));
                    RaisePropertyChanged(nameof(CanEditPanLocations));
                }
                else
                {
                    // If the read fails, the node treats the autosampler as enabled, so
                    // IsAvailable then depends on IsOnline alone.
                    _isEnabled = true;
                    RaisePropertyChanged(nameof(IsEnabled));
                    RaisePropertyChanged(nameof(IsAvailable));
                    RaisePropertyChanged(nameof(CanEditPanLocations));
                    Instrument.Log.Debug($"Failed to get Autosampler Enabled from instrument.  Result = {cmd.Result.ToString()}");
                }
                this.EndInit();
            });
        }

        /// <summary>
        /// Reports true while OverrideIsAvailable is set; otherwise it returns the value from the
        /// last status.
        /// </summary>
        public bool TrayPresent
        {
            get
            {
                if (OverrideIsAvailable)
                {
                    return true;
                }

                return _trayPresent;
            }
            protected set
            {
                _trayPresent = value;

                RaisePropertyChanged(nameof(TrayPresent));
            }
        }

        /// <summary>
        /// Virtual so subclasses can add conditions; here it simply mirrors IsAvailable.
        /// </summary>
        public virtual bool CanEditPanLocations
        {
            get
            {
                return IsAvailable;
            }
        }

        /// <summary>
        /// Read by UnloadSample when its task runs, so an unload sends the pan to whatever location
        /// the most recent status reported.
        /// </summary>
        public Int32 SampleReturnLocation
        {
            get;
            protected set;
        }

        public Int32 CurrentPanHeld
        {
            get;
            private set;
        }

        /// <summary>
        /// The private setter drops unchanged values and raises a notification itself.
        /// </summary>
        public MercuryMoveLidState HeartbeatLidStatus
        {
            get { return _heartbeatLidStatus; }
            private set
            {
                if (_heartbeatLidStatus == value)
                {
                    return;
                }
                _heartbeatLidStatus = value;
                this.RaisePropertyChanged(nameof(this.HeartbeatLidStatus));
            }
        }

        public virtual Int32 NumberTrayLocations
        {
            get;
            private set;
        }

        /// <summary>
        /// For example, with the override off, the node online and the autosampler disabled, the
        /// result is false; turning the override on makes it true regardless of the other two.
        /// </summary>
        public Boolean IsAvailable
        {
            get
            {
                if (OverrideIsAvailable)
                {
                    return true;
                }

                return IsOnline && IsEnabled;
            }
        }

        /// <summary>
        /// The getter returns the confirmed state only. The setter returns immediately, and
        /// _isEnabled changes later, after the instrument accepts the command.
        /// </summary>
        public Boolean IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                // Stored before the task starts so the task sees the latest request. For example,
                // if _isEnabled is false and the setter is called with true and then false
                // quickly, both tasks may read false, match _isEnabled, and send nothing.
                _requestedEnabled = value;
                Task.Factory.StartNew(() =>
                {
                    lock (_enabledLock)
                    {
                        // The comparison runs inside the task against the current field and the
                        // latest requested value, so setting a value the node already holds sends
                        // no command and raises no notifications.
                        bool requested = _requestedEnabled;
                        if (_isEnabled == requested)
                        {
                            //return here to prevent infinite loop
                            return;
                        }

                        // Sent while holding the lock, so a slow instrument reply delays any
                        // queued setter tasks.
                        var cmd = Instrument.SendCommand(new MercuryCmdASSetEnabledCommand() { Enabled = requested });
                        if (cmd.Result == InstrumentCommandResult.Ok)
                        {
                            _isEnabled = requested;
                            RaisePropertyChanged(nameof(IsEnabled));
                            RaisePropertyChanged(nameof(IsAvailable));
                            RaisePropertyChanged(nameof(CanEditPanLocations));
                        }
                        else
                        {
                            //The change failed, so notify to set it back
                            RaisePropertyChanged(nameof(IsEnabled));
                            RaisePropertyChanged(nameof(IsAvailable));
                            RaisePropertyChanged(nameof(CanEditPanLocations));
                            // The log records both the result and the value that was attempted.
                            Instrument.Log.Debug($"Failed to set AutoSampler enabled on instrument.  Result = {cmd.Result.ToString()} Value attempted to send: {requested.ToString()}");
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Setting the override raises the availability notifications so views re-read IsAvailable
        /// and CanEditPanLocations at once.
        /// </summary>
        public bool OverrideIsAvailable
        {
            get
            {
                return _overrideIsAvailable;
            }
            set
            {
                _overrideIsAvailable = value;
                RaisePropertyChanged(nameof(IsAvailable));
                RaisePropertyChanged(nameof(CanEditPanLocations));
            }
        }

        /// <summary>
        /// Updated only from MercuryASStatus.AutoSamplerBusy in StatusReceived.
        /// </summary>
        public Boolean IsInMotion
        {
            get
            {
                return _isInMotion;
            }
            private set
            {
                if (_isInMotion == value)
                {
                    return;
                }

                _isInMotion = value;
                RaisePropertyChanged(nameof(IsInMotion));
            }
        }

        /// <summary>
        /// Base implementation reports no pending motion; subclasses can override it.
        /// </summary>
        public virtual Boolean IsAuxiliaryUiMotionPending
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true as soon as the task is queued, whatever the outcome. Success or failure
        /// reaches the caller only through onCompletion, which runs on the background task.
        /// </summary>
        public virtual Boolean UnloadSample(Action<bool> onCompletion = null, bool closeLid = true)
        {
            Instrument.Log.Debug("Unload Sample Pan sent to Instrument");
            Task.Factory.StartNew(() =>
            {
                // Moves a sample pan from the sample cell back to SampleReturnLocation.
                var cmd = Instrument.SendCommand(new MercuryCmdASMovePanAction() { FromLocation = SampleCellLocation, ToLocation = SampleReturnLocation, PanType = Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum.SAMPLEPAN });
                if (onCompletion != null)
                {
                    onCompletion(cmd.Result == InstrumentCommandResult.Ok);
                }
            });
            return true;
        }

        /// <summary>
        /// Like UnloadSample, this returns true immediately and reports the move result only
        /// through the callback.
        /// </summary>
        public virtual Boolean LoadSample(Int32 location, Action<bool> onCompletion = null)
        {
            Instrument.Log.Debug("Load Sample Pan sent to Instrument");
            Task.Factory.StartNew(() =>
            {
                // Moves a sample pan from the caller's location into the sample cell.
                var cmd = Instrument.SendCommand(new MercuryCmdASMovePanAction() { FromLocation = location, ToLocation = SampleCellLocation, PanType = Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum.SAMPLEPAN });
                if (onCompletion != null)
                {
                    onCompletion(cmd.Result == InstrumentCommandResult.Ok);
                }
            });
            return true;
        }

        /// <summary>
        /// Homes the X, Y, Lid and Z axes in that order, then sends the reset-motors generic
        /// action. It stops at the first failed step, and cmd keeps that step's result for the
        /// callback.
        /// </summary>
        public virtual Boolean Reset(Action<bool> onCompletion)
        {
            Task.Factory.StartNew(() =>
            {
                var cmd1 = new MercuryCmdASSingleAxisResetHomeAction() { MotorResetHome = MotorSelection.X };
                var cmd = Instrument.SendCommand(cmd1);
                // A single command object is reused. Its axis is switched to the next motor right
                // after each send, so the next send carries the next axis, but only if the
                // previous result was Ok.
                cmd1.MotorResetHome = MotorSelection.Y;
                if (cmd.Result == InstrumentCommandResult.Ok)
                {
                    cmd = Instrument.SendCommand(cmd1);
                    cmd1.MotorResetHome = MotorSelection.Lid;
                    if (cmd.Result == InstrumentCommandResult.Ok)
                    {
                        cmd = Instrument.SendCommand(cmd1);
                        cmd1.MotorResetHome = MotorSelection.Z;
                        if (cmd.Result == InstrumentCommandResult.Ok)
                        {
                            cmd = Instrument.SendCommand(cmd1);
                            //this starts a routine that sets up the lid/table paddle offsets, then home to the correct correct location
                            if (cmd.Result == InstrumentCommandResult.Ok)
                            {
                                cmd = Instrument.SendCommand(new MercuryGenericAction(ResetMotorsActionCode, "GenericAction"));
                            }
                        }
                    }
                }
                // For example, if the Y step fails, the later axes and the generic action are
                // never sent, and the callback receives false.
                if (onCompletion != null)
                {
                    onCompletion(cmd.Result == InstrumentCommandResult.Ok);
                }

                // Logged after the callback, whether or not the reset succeeded.
                Instrument.Log.Info(2513, string.Format(ThermalResources.Properties.Resources.ResetMotorsPressed));
            });
            return true;
        }
        /// <summary>
        /// A disabled autosampler never blocks an experiment; an enabled one defers to the
        /// heartbeat's readiness.
        /// </summary>
        public override bool IsReadyForExperiment
        {
            get
            {
                if (IsEnabled)
                {
                    return Heartbeat.IsReadyForExperiment;
                }
                return true;
            }
        }

    }
}
