/*
 * Drives an autosampler over the Mercury instrument link: the constructor registers each command,
 * response, status and action status it uses with the instrument. After that, the properties and
 * methods send those commands, most of them on background tasks that report back through change
 * notifications, logging or an optional completion callback. Init must run after construction to
 * read tray type, current sample pan and pan punch setting from the device inside a
 * StartInit/EndInit bracket. Incoming statuses arrive through StatusReceived, which keeps motion,
 * furnace and sample pan state current. When a load or unload action finishes, it reads the pan
 * number back from the device.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesSa.Statuses;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System.ComponentModel;


namespace CalroVex.InstrumentMercurySa.Nodes
{
    /// <summary>
    /// Holds the autosampler's cached device state (tray type, pan punch setting, furnace position
    /// and motion, force calibration table) and keeps it in step with the device through commands
    /// and incoming statuses.
    /// </summary>
    public class SAASNode : MercuryAutoSamplerNode, ISAASNode
    {
        public SAASNode(IMercuryInstrument instrument) : base(instrument)
        {
            // These ids go into fields the base class declares; the base uses them for version,
            // bootloader, error, heartbeat and upgrade messages.
            _versionId = 67117057;
            _versionBootloaderId = 67117058;
            _activeErrorsId = 67117060;
            _heartbeatStatusId = 67248129;
            _getHeartbeatStatusId = 67117059;
            _upgradeId = 67182593;
            _upgradeBootloaderId = 67182594;

            LocalizedName = Resources.AutoSampler;

            // Commands that only act are registered with a null second argument, while read
            // commands such as SAASGetTrayTypeCommand are paired with their response object. The
            // third value is 2 * 60 * 1000 = 120000 for load, unload and pan-to-front, 60000 for
            // motor and furnace moves and the generic action, and 10000 for the short get and set
            // commands.
            Instrument.AddCommandDefinition(
                new SAASSetLoadSamplePanCommand(),
                null,
                2 * 60 * 1000);

            Instrument.AddCommandDefinition(
                new SAASSetUnLoadSamplePanCommand(),
                null,
                2 * 60 * 1000);

            Instrument.AddCommandDefinition(new SAASSetMotorMotionCommand(), null, 1 * 60 * 1000);

            // The ignore list given here matches the one FurnaceOpen builds for each command it
            // sends.
            Instrument.AddCommandDefinition(
                new SAASOpenFurnaceCommand() { IgnoreList = new List<uint> { 306 } }, 
                null, 
                1 * 60 * 1000);

            Instrument.AddCommandDefinition(
                new SAASCloseFurnaceCommand(),
                null,
                1 * 60 * 1000);

            Instrument.AddCommandDefinition(
                new SAASMovePanToFrontCommand(),
                null,
                2 * 60 * 1000);

            Instrument.AddCommandDefinition(new SAASStopMotionCommand(), null, 10 * 1000);
            Instrument.AddCommandDefinition(new SAASEnablePanPunchCommand(), null, 10 * 1000);
            Instrument.AddCommandDefinition(new SAASSetTrayTypeCommand(), null, 10 * 1000);
            Instrument.AddCommandDefinition(new SAASGetPanPunchEnableCommand(), new SAASGetPanPunchEnableResponse(),  10 * 1000);
            Instrument.AddCommandDefinition(new SAASGetPanPunchForceCalibration(), new SAASGetPanPunchForceCalibrationResponse(), 10 * 1000);
            Instrument.AddCommandDefinition(new SAASGetTrayTypeCommand(), new SAASGetTrayTypeResponse(), 10 * 1000);
            Instrument.AddCommandDefinition(new SAASGetLoadSamplePanCommand(), new SAASGetLoadSamplePanResponse(), 10 * 1000);
            Instrument.AddCommandDefinition(new SAASSetPanPunchForceCalibration(null), null, 10 * 1000);
            // This generic action id is the same one Reset sends, so it must be registered before
            // Reset is called.
            Instrument.AddCommandDefinition(new MercuryGenericAction(50409497, "GenericAction"),null,60*1000);

            Instrument.AddStatusDefinition(this, new SAASMotionStatus());
            Instrument.AddStatusDefinition(this, new SAASSampleStatus());
            
            // The load and unload action ids registered here are the ids StatusReceived checks, so
            // that it can read the pan number back when those actions finish.
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(50409490, "SAASSetLoadSamplePanCommand"));
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(50409491, "SAASSetUnLoadSamplePanCommand"));
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(67182609, "SAASSetTrayTypeCommand"));

            // IsEnable and IsAvailable are re-announced whenever IsOnline changes, so bindings to
            // them refresh when the link comes up or drops.
            this.PropertyChanged += delegate (object sender, PropertyChangedEventArgs args)
            {
                if (args.PropertyName == "IsOnline")
                {
                    RaisePropertyChanged("IsEnable");
                    RaisePropertyChanged("IsAvailable");
                }
            };
        }

        #region Members

        /// <summary>
        /// Starts at pan 1. Only LoadSamplePanNumber reads or writes it; LoadSample takes its pan
        /// number as a parameter instead.
        /// </summary>
        private uint _requestedSampleLocation = 1;
        /// <summary>
        /// Set by OnGetForceCal from the device response and by OnSetForceCal from the outgoing
        /// command.
        /// </summary>
        private DateTime _forceCalTimeApplied;
        public DateTime ForceCalTimeApplied
        {
            get { return this._forceCalTimeApplied; }
            set
            {
                this._forceCalTimeApplied = value;
                this.RaisePropertyChanged("ForceCalTimeApplied");
            }
        }

        private bool _panPunchDisable;

        private MercuryFurnacePositionState _furnacePositionState;
        private TrayTypeEnum _trayType = TrayTypeEnum.None;

        // force cal 
        private List<SAForceCalTable> _forceCalTable = new List<SAForceCalTable>();

       #endregion

        #region Public Properties

        /// <summary>
        /// Always true for this node.
        /// </summary>
        public override bool Optional
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Request to put the specified sample tray location on the turntable
        /// </summary>
        public uint LoadSamplePanNumber
        {
            // Stores the request only; no command is sent and no change notification is raised.
            get => _requestedSampleLocation;
            set =>_requestedSampleLocation = value;
        }

        /// <summary>
        /// The new value is applied and announced at once, before the device confirms it. The
        /// command then runs on a background task, and if it fails and no newer value has been set
        /// since, the field goes back to its previous value and a second change notification is raised.
        /// </summary>
        public bool PanPunchDisable
        {
            get => _panPunchDisable; 
            set
            {                
                // Assigning the current value does nothing, so no command is sent and no
                // notification is raised.
                if (_panPunchDisable != value)
                {
                    bool prevValue = _panPunchDisable;
                    _panPunchDisable = value;
                    RaisePropertyChanged(nameof(PanPunchDisable));

                    Task.Factory.StartNew(() =>
                    {
                        var command = new SAASEnablePanPunchCommand();

                        // The device field has the opposite sense to this property: disabling
                        // (true) sends PunchEnable = 0, enabling (false) sends 1. Example: going
                        // from false to true sets the field to true, announces it and sends 0; if
                        // that fails while the field is still true, it returns to false and is
                        // announced again.
                        if (value)
                        {
                            command.PunchEnable = 0;
                        }
                        else
                        {
                            command.PunchEnable = 1;
                        }
                        // Blocks only the background task, not the caller of the setter.
                        var commandResult = Instrument.SendCommand(command);

                        if (commandResult.Result != InstrumentCommandResult.Success)
                        {
                            // A newer assignment made while this command was in flight would leave
                            // the field different from value, and in that case the newer value is
                            // kept.
                            if (_panPunchDisable == value)
                            {
                                _panPunchDisable = prevValue;
                                RaisePropertyChanged(nameof(PanPunchDisable));
                            }
                        }
                        else
                        {
                            Instrument.Log.Info((ushort)2562, string.Format(Resources.PanPunchDisableChaned, value));
                        }
                    });
                }

            }
        }

        /// <summary>
        /// The current position of the Autosampler Furnace 
        /// </summary>
        public MercuryFurnacePositionState FurnacePositionState
        {
            get => _furnacePositionState;
            set
            {
                // Equal values return early, so a repeated status carrying the same position
                // raises no notification.
                if (value == _furnacePositionState)
                {
                    return;
                }

                _furnacePositionState = value;
                RaisePropertyChanged(nameof(FurnacePositionState));
            }
        }
        /// <summary>
        /// The Autosampler Tray Type 
        /// </summary>
        public TrayTypeEnum TrayType
        {
            get => _trayType;
            set
            {
                // Unlike PanPunchDisable, this setter sends its command synchronously on the
                // caller's thread and waits for the result before returning.
                if (_trayType == value)
                {
                    return;
                }

                var prevTrayType = _trayType;
                // The field is updated before the command is built because the command reads the
                // new value from it.
                _trayType = value;

                var command = new SAASSetTrayTypeCommand();
                command.TrayType = (uint)_trayType;

                var commandResult = Instrument.SendCommand(command);
                if (commandResult.Result != InstrumentCommandResult.Success)
                {
                    // On failure the previous tray type is restored. The notification below is
                    // raised in both cases, so listeners re-read whichever value ended up stored.
                    _trayType = prevTrayType;
                }
                else
                {
                    Instrument.Log.Info((ushort)2563, string.Format(Resources.TrayTypeChanged, value));
                }

                RaisePropertyChanged(nameof(TrayType));
            }
        }

        /// <summary>
        /// The Autosampler Force Calibration Table
        /// </summary>
        public List<SAForceCalTable> ForceCalTable
        {
            get => _forceCalTable;
            set
            {
                // Replaces the list reference and always raises a notification, even when the same
                // list is assigned again.
                _forceCalTable = value;
                RaisePropertyChanged(nameof(ForceCalTable));
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true at once; the outcome reaches the caller only through onCompletion, which
        /// gets true only when the command result is Success.
        /// </summary>
        public override bool LoadSample(int location, Action<bool> onCompletion = null)
        {
            Instrument.Log.Debug("Load Sample Pan sent to Instrument");

            Task.Factory.StartNew(() =>
            {
                // The int location is cast to uint; for example -1 would be sent as 4294967295.
                InstrumentCommand result = Instrument.SendCommand(new SAASSetLoadSamplePanCommand { PanNumber = (uint)location });
                if (result.Result == InstrumentCommandResult.Success)
                {
                    // Only the notification is raised here. The new pan number is read back in
                    // StatusReceived when the load action status arrives.
                    RaisePropertyChanged(nameof(SampleReturnLocation));
                }

                onCompletion?.Invoke(result.Result == InstrumentCommandResult.Success);
            });

            return true;
        }

        /// <summary>
        /// closeLid is not used; the unload command is sent without arguments.
        /// </summary>
        public override bool UnloadSample(Action<bool> onCompletion = null,bool closeLid=true)
        {
            Instrument.Log.Debug("Unload Sample Pan sent to Instrument");

            Task.Factory.StartNew(() =>
            {
                var result = Instrument.SendCommand(new SAASSetUnLoadSamplePanCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    RaisePropertyChanged(nameof(SampleReturnLocation));
                }

                onCompletion?.Invoke(result.Result == InstrumentCommandResult.Success);
            });

            return true;
        }

        /// <summary>
        /// Returns true as soon as the task is queued. The result appears only in the debug log,
        /// and no callback or notification reports it.
        /// </summary>
        public bool FurnaceOpen()
        {
            Instrument.Log.Debug("Furnace open command sent to instrument");

            Task.Factory.StartNew(() =>
            {
                // Each send builds a new command with its own ignore list, matching the one
                // registered in the constructor.
                var command =
                    new SAASOpenFurnaceCommand()
                    {
                        IgnoreList = new List<uint> { 306 }
                    };

                var commandResult = Instrument.SendCommand(command);
                if (commandResult.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Furnace open command sent successfully");
                }
                else
                {
                    Instrument.Log.Debug("Furnace open command failed");
                }
            });

            return true;
        }

        /// <summary>
        /// Works the same way as FurnaceOpen, without an ignore list. Furnace position and motion
        /// change only later, through door statuses in StatusReceived.
        /// </summary>
        public bool FurnaceClose()
        {
            Instrument.Log.Debug("Furnace close command sent to instrument");

            Task.Factory.StartNew(() =>
            {
                var command = new SAASCloseFurnaceCommand();
                var commandResult = Instrument.SendCommand(command);
                if (commandResult.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Furnace close command sent successfully");
                }
                else
                {
                    Instrument.Log.Debug("Furnace close command failed");
                }
            });

            return true;
        }

        /// <summary>
        /// Returns true right after queuing. The returns inside the task give nothing back to the
        /// caller, so success shows only as ForceCalTable and ForceCalTimeApplied notifications and
        /// in the log.
        /// </summary>
        public bool OnGetForceCal()
        {
            Task.Factory.StartNew(() =>
            {
                var commandResult = Instrument.SendCommand(new SAASGetPanPunchForceCalibration());

                if (commandResult.Result == InstrumentCommandResult.Success)
                {
                    // On success the response is cast with as, and its table and time replace the
                    // cached ones through their setters, so each raises its own notification.
                    var response = commandResult.Response as SAASGetPanPunchForceCalibrationResponse;
                    this.ForceCalTable = response.ForceTableList;
                    this.ForceCalTimeApplied = response.TimeApplied;

                    Instrument.Log.Debug("Get Pan Punch Force calibration request is successful" + commandResult.Result.ToString(), true);
                    return true;
                }
                else
                {
                    Instrument.Log.Debug("Get Pan Punch Force calibration request is failed" + commandResult.Result.ToString());
                    return false;
                }
            });

            return true;
        }

        /// <summary>
        /// Runs synchronously and returns the command outcome to the caller.
        /// </summary>
        public bool OnSetForceCal(SAASSetPanPunchForceCalibration cmd)
        {
            // The time is stored and announced before the send, so it stays set even if the
            // command fails.
            this.ForceCalTimeApplied = cmd.TimeApplied;

            var commandResult = Instrument.SendCommand(cmd);

            if (commandResult.Result == InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Set Pan Punch Force calibration request is successful" + commandResult.Result.ToString(), true);
                return true;
            }
            else
            {
                Instrument.Log.Debug("Set Pan Punch Force calibration request is failed" + commandResult.Result.ToString());
                return false;
            }
        }

        #region AutoSamplerMotion

        /// <summary>
        /// The location is passed as is, with no cast, and is included in the failure log so the
        /// rejected pan number can be traced.
        /// </summary>
        public bool PanToFront(int location, Action<bool> onCompletion = null)
        {

            Task.Factory.StartNew(() =>
            {
                var commandResult = Instrument.SendCommand(new SAASMovePanToFrontCommand { PanNumber = location });

                if (commandResult.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set Pan to Front Command on instrument.  Result = " + commandResult.Result + " Value attempted to send: " + location);
                }

                if (onCompletion != null)
                    onCompletion(commandResult.Result == InstrumentCommandResult.Success);
            });
            return true;
        }



        /// <summary>
        /// Hands a function to the inherited StartNew helper together with onCompletion; the
        /// function gives true only when the stop command result is Success.
        /// </summary>
        public void StopMotion(Action<bool> onCompletion = null)
        {
            StartNew(() => Instrument.SendCommand(new SAASStopMotionCommand()).Result == InstrumentCommandResult.Success, onCompletion);
        }

        /// <summary>
        /// Sends the enable command with PunchEnable left at its default value and does not change
        /// the PanPunchDisable property.
        /// </summary>
        public bool EnablePanPunch()
        {
            Instrument.Log.Debug("Enable pan punch command sent to instrument");

            Task.Factory.StartNew(() =>
            {
                 var command = new SAASEnablePanPunchCommand();

                var commandResult = Instrument.SendCommand(command);
                if (commandResult.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Enable pan punch command sent successfully");
                }
                else
                {
                    Instrument.Log.Debug("Enable pan punch command failed");
                }
            });

            return true;
        }



        #endregion

        #region State machine calls

        /// <summary>
        /// Reset sends the generic action registered in the constructor. It returns true at once
        /// and reports the outcome through onCompletion, when one is given.
        /// </summary>
        public override bool Reset(Action<bool> onCompletion)
        {
            Task.Factory.StartNew(() =>
            {
                var commandResult = Instrument.SendCommand(new MercuryGenericAction(50409497, "GenericAction"));

                if (commandResult.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set Reset Autosampler Command on instrument.  Result = " + commandResult.Result);
                }

                if (onCompletion != null)
                    onCompletion(commandResult.Result == InstrumentCommandResult.Success);
            });
            return true;
        }


        #endregion

        /// <summary>
        /// StartInit runs before base.Init, and EndInit runs at the end of the background task,
        /// after all three reads, whether or not each read succeeded.
        /// </summary>
        public override void Init()
        {
            StartInit();
            base.Init();

            Task.Factory.StartNew(() =>
            {
                var commandResult = Instrument.SendCommand(new SAASGetTrayTypeCommand());
                if (commandResult.Result == InstrumentCommandResult.Success)
                {
                    var response = commandResult.Response as SAASGetTrayTypeResponse;
                    // The field is written directly rather than through TrayType, so reading the
                    // tray type does not send SAASSetTrayTypeCommand back to the device.
                    _trayType = (TrayTypeEnum)response.TrayType;
                    RaisePropertyChanged(nameof(TrayType));
                }

                commandResult = Instrument.SendCommand(new SAASGetLoadSamplePanCommand());

                // If we successfully read what the current sample pan is, update it
                if (commandResult.Result == InstrumentCommandResult.Success)
                {
                    var response = commandResult.Response as SAASGetLoadSamplePanResponse;
                    // Runs only on success; after a failed read, SampleReturnLocation keeps its
                    // previous value.
                    SampleReturnLocation = (int)response.PanNumber;
                    RaisePropertyChanged(nameof(SampleReturnLocation));
                }

                commandResult = Instrument.SendCommand(new SAASGetPanPunchEnableCommand());
                if (commandResult.Result == InstrumentCommandResult.Success)
                {
                    var response = commandResult.Response as SAASGetPanPunchEnableResponse;
                    // A device value of 0 means the punch is disabled, the same inverted sense the
                    // PanPunchDisable setter uses when sending.
                    if(response.PanPunchDisable == 0)
                    {
                        // This goes through the property setter, so if the read value differs from
                        // the cached one, the setter also sends SAASEnablePanPunchCommand back to
                        // the device with the matching value.
                        PanPunchDisable = true;
                    }
                    else
                    {
                        PanPunchDisable = false;
                    }
                    // Raises a notification named Init only after the punch setting has been read
                    // successfully.
                    RaisePropertyChanged("Init");
                }

                EndInit();
            });
        }
        #endregion        

        /// <summary>
        /// Set only from motion statuses in StatusReceived, through the private setter.
        /// </summary>
        private MovingStatuses _motionStatuses;

        public MovingStatuses MotionStatus
        {
            get => _motionStatuses;
            private set
            {
                if (_motionStatuses == value)
                {
                    return;
                }

                _motionStatuses = value;
                RaisePropertyChanged(nameof(MotionStatus));
                // IsInMotion is announced together with MotionStatus so that anything bound to it
                // re-reads it after each motion state change.
                RaisePropertyChanged(nameof(IsInMotion));
            }
        }

        private MercuryMotionState _furnaceMotionState;

        public MercuryMotionState FurnaceMotionState
        {
            get => _furnaceMotionState;
            set
            {
                if (value == _furnaceMotionState)
                {
                    return;
                }

                _furnaceMotionState = value;
                // Each real change is logged with the numeric value and the enum name.
                Instrument.Log.Debug("Furnace Motion Status changes to: " + (int)_furnaceMotionState + " " + _furnaceMotionState.ToString());
                RaisePropertyChanged(nameof(FurnaceMotionState));
            }
        }

        /// <summary>
        /// The base class handles the status first. After that, the id selects a motion or sample
        /// status, and any action status also goes through the readback step at the end.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);

            switch (status.Id)
            {
                case 67248130:
                    {
                        // A status whose id matches but whose type does not causes a return before
                        // the action status check below.
                        if (!(status is SAASMotionStatus motionstatus))
                        {
                            return;
                        }

                        // MotionStatus is updated for every motion state, including the ones the
                        // switch below ignores.
                        MotionStatus = motionstatus.MotionState;

                        switch (motionstatus.MotionState)
                        {
                            // Error, mode, furnace action, load, unload and pan-to-front states
                            // leave furnace position and motion unchanged; only the door states
                            // below change them.
                            case MovingStatuses.Error_Invalid_Pan:
                            case MovingStatuses.Error_Move_Timeout:
                            case MovingStatuses.Error_Trigger_Proces_Error:
                            case MovingStatuses.Error_Move_Not_Safe:
                            case MovingStatuses.Error_Close_Not_Safe:
                            case MovingStatuses.Error_Punch_Not_Safe:
                            case MovingStatuses.Error_Motion_NotDone:
                            case MovingStatuses.Error_Open_Not_Safe:
                            case MovingStatuses.Error_Sample_Load_Not_Done:
                            case MovingStatuses.Error_Sample_Unload_Not_Done:
                            case MovingStatuses.Error_Sample_Unload_Not_Safe:
                            case MovingStatuses.Error_Move_Not_Safe_DeviceTemperature:
                            case MovingStatuses.Error_Move_Not_Safe_FurnaceTemperature:
                            case MovingStatuses.Error_Load_Not_Safe_DeviceTemperature:
                            case MovingStatuses.Error_Load_Not_Safe_FurnaceTemperature:
                            case MovingStatuses.Error_Unload_Not_Safe_DeviceTemperature:
                            case MovingStatuses.Error_Unload_Not_Safe_FurnaceTemperature:
                            case MovingStatuses.Error_IncorrectPans_Wait:
                            case MovingStatuses.Error_IncorrectPans_Asked:
                            case MovingStatuses.Error_Movement_Aborted:
                            case MovingStatuses.Error_Sense_Not_Found:
                            case MovingStatuses.Error_Validation_Failed:
                            case MovingStatuses.ASMode_MotorsPartialHomed:
                            case MovingStatuses.ASMode_MotorsNotHomed:
                            case MovingStatuses.ASMode_MotorsHomed:
                            case MovingStatuses.ASMode_MotorsAborting:
                            case MovingStatuses.ASMode_MotorsMoving:
                            case MovingStatuses.ASMode_SingleMotorMotionStart:
                            case MovingStatuses.FurnaceAction_Started:
                            case MovingStatuses.FurnaceAction_Done:
                            case MovingStatuses.FurnaceAction_Busy:
                            case MovingStatuses.FurnaceAction_Request:
                            case MovingStatuses.FurnaceAction_Aborted:
                            case MovingStatuses.FurnaceAction_Error:
                            case MovingStatuses.FurnaceAction_NoAction:
                            case MovingStatuses.LoadSample_Started:
                            case MovingStatuses.LoadSample_Done:
                            case MovingStatuses.LoadSample_Error:
                            case MovingStatuses.UnloadSample_Started:
                            case MovingStatuses.UnloadSample_Done:
                            case MovingStatuses.UnloadSample_Error:
                            case MovingStatuses.UnloadSample_NoMoveNecessary:
                            case MovingStatuses.PanToFront_Started:
                            case MovingStatuses.PanToFront_Done:
                            case MovingStatuses.PanToFront_Error:
                            case MovingStatuses.PanToFront_NoMoveNecessary:
                            case MovingStatuses.ASMode_Ready:
                                // ignore these
                                break;
                             // The door has stopped, so the position comes from the sensors, and
                             // the open sensor is checked first. If both sensors read Active the
                             // position is Open; if neither does it is Unknown.
                             case MovingStatuses.DoorStatus_Open:
                               FurnaceMotionState = MercuryMotionState.Stopped;
                               if (motionstatus.FurnaceOpenSensor == CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.SensorStates.Active)
                                  FurnacePositionState = MercuryFurnacePositionState.Open;
                               else if (motionstatus.FurnaceCloseSensor == CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.SensorStates.Active)
                                  FurnacePositionState = MercuryFurnacePositionState.Closed;
                              else
                                  FurnacePositionState = MercuryFurnacePositionState.Unknown;
                              break;
                            // While the door moves, the position is set to Unknown until a
                            // DoorStatus_Open status reports the sensors again.
                            case MovingStatuses.DoorStatus_Moving_Open:
                                FurnaceMotionState = MercuryMotionState.Opening;
                                FurnacePositionState = MercuryFurnacePositionState.Unknown;
                                break;
                            case MovingStatuses.DoorStatus_Moving_Close:
                                FurnaceMotionState = MercuryMotionState.Closing;
                                FurnacePositionState = MercuryFurnacePositionState.Unknown;
                                break;
                            case MovingStatuses.DoorStatus_NotDone:
                                FurnaceMotionState = MercuryMotionState.Moving;
                                FurnacePositionState = MercuryFurnacePositionState.Unknown;
                                break;

                        }

                        break;
                    }

                case 67248133:
                    {
                        if (!(status is SAASSampleStatus loadsampleStatus))
                        {
                            return;
                        }

                        // The notification is raised only when the pan number actually changes.
                        if (SampleReturnLocation != (int)loadsampleStatus.PanNumber)
                        {
                            SampleReturnLocation = (int)loadsampleStatus.PanNumber;
                            RaisePropertyChanged(nameof(SampleReturnLocation));
                        }

                        break;
                    }
            }

            // When a load or unload action finishes, read back the current sample pan
            if (status is MercuryActionStatus)
            {
                var actionStatus = status as MercuryActionStatus;
                // Completion of the load action registered in the constructor triggers a
                // synchronous read of the current pan. Because that read runs inside
                // StatusReceived, the call does not return until it finishes.
                if (actionStatus.Command.Id == 50409490)
                {
                    var commandResult = Instrument.SendCommand(new SAASGetLoadSamplePanCommand());
                    if (commandResult.Result == InstrumentCommandResult.Success)
                    {
                        var response = commandResult.Response as SAASGetLoadSamplePanResponse;
                        SampleReturnLocation = (int)response.PanNumber;
                        RaisePropertyChanged(nameof(SampleReturnLocation));
                    }
                }

                // The unload action is handled with the same readback, so SampleReturnLocation
                // follows the device after either action.
                if (actionStatus.Command.Id == 50409491)
                {
                    var commandResult = Instrument.SendCommand(new SAASGetLoadSamplePanCommand());
                    if (commandResult.Result == InstrumentCommandResult.Success)
                    {
                        var response = commandResult.Response as SAASGetLoadSamplePanResponse;
                        SampleReturnLocation = (int)response.PanNumber;
                        RaisePropertyChanged(nameof(SampleReturnLocation));
                    }
                }
            }
        }
    }
}
