/*
 * Adds SA-specific commands, status handling and settings to the inherited GDM node, and exchanges
 * them with the device through Instrument.SendCommand. The constructor sets the inherited message
 * identifiers and registers command/response pairs and status definitions with the instrument.
 * Init then reads the current device settings on a background task. StatusReceived tracks mass
 * flow calibration state and re-reads standby humidity when the matching action status arrives.
 * The flow-rate setters update the field first, send on a task and revert on failure under one
 * shared lock with per-property sequence numbers, while the venturi setter stores its value only
 * after the device accepts it. The valve overrides choose a command by which valve reference is
 * passed and send it on a task without waiting.
 */
using System.Threading.Tasks;
using CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercurySa.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesSa.Statuses;
using CalroVex.InstrumentMercuryTypesSa.Actions;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm;
using CalroVex.ThermalResources.Properties;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm.MassFlowCalibration;
using System.Timers;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM;
using System.Windows.Forms;
using System.Windows.Threading;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercury;
using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercurySa.Nodes
{
    public class SAGdmNode : MercuryGDMNode, IMercurySaGdm
    {
        #region Constructor

        /// <summary>
        /// Sets the identifier fields before anything else and registers every SA command this
        /// class sends, so the instrument knows each request and, where one is given, the response
        /// type to decode.
        /// </summary>
        public SAGdmNode(IMercuryInstrument instrument)
            : base(instrument)
        {
            // Inherited identifier fields are overwritten with SA-specific values here; the
            // literals are used as given and nothing in this class reads them back.
            _versionId = 0x04008001;
            _versionBootloaderId = 0x04008002;
            _activeErrorsId = 0x04008004;
            _upgradeId = 0x04018001;
            _upgradeBootloaderId = 0x04018002;
            _heartbeatStatusId = 0x04028001;
            _getHeartbeatStatusId = 0x04008003;

            LocalizedName = Resources.GDM;
            
            //Custom Actions/Status
            Instrument.AddCommandDefinition(new SASetTotalGasFlowRateCommand());
            Instrument.AddCommandDefinition(new SAPulseMakeupOutputCommand());
            Instrument.AddCommandDefinition(new SASetStandbyHumidityCommand());
            Instrument.AddCommandDefinition(new SASetVenturiStateCommand());
            Instrument.AddCommandDefinition(new SAStartMassFlowCalibrationCommand());
            // Commands registered with a second argument expect a decoded reply, and the code
            // below reads it through command.Response; commands registered alone are only checked
            // for their Result.
            Instrument.AddCommandDefinition(new SAGetTotalGasFlowRate(), new SAGetTotalGasFlowRateResponse());
            Instrument.AddCommandDefinition(new SAGetStandbyHumidityCommand(), new SAGetStandbyHumidityResponse());
            Instrument.AddCommandDefinition(new SAGetBalancePurgeFlowRate(), new SAGetBalancePurgeFlowRateResponse());
            Instrument.AddCommandDefinition(new SAResetDryingPumpCommand());
            Instrument.AddCommandDefinition(new SAGetResetDryingPumpCommand(), new SAGetResetDryingPumpResponse());
            Instrument.AddCommandDefinition(new SAResetMakeupPumpCommand());
            Instrument.AddCommandDefinition(new SAGetMakeupPumpCounterCommand(), new SAGetMakeupPumpCounterResponse());
            Instrument.AddCommandDefinition(new SAGetMakeupPumpProcedureCounterCommand(), new SAGetMakeupPumpProcedureCounterResponse());
            Instrument.AddCommandDefinition(new SAGetDryingPumpProcedureCounterCommand(), new SAGetDryingPumpProcedureCounterResponse());

            //Mass Flow Status
            Instrument.AddStatusDefinition(this, new SAGdMassFlowCalibrationStatus());
            // This action id is the same 0x0401800E that StatusReceived compares against, so
            // completion of a standby humidity set triggers a re-read of the value from the
            // device.
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(0x0401800E, "SASetStandbyHumidityCommand"));

            
            this.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "GasType")
                {
                    RaisePropertyChanged("GasType");
                }
            };
        }
        #endregion

        #region Node Service
        /// <summary>
        /// StartInit runs before base.Init, and EndInit runs only at the end of the background
        /// task, so initialisation is complete only after all five reads have been attempted, not
        /// when this method returns.
        /// </summary>
        public override void Init()
        {
            StartInit();

            base.Init();

            // The five reads run one after another on a single task, so they reach the device in
            // this order; a failed read leaves that field at its previous value and moves on to
            // the next.
            Task.Factory.StartNew(() =>
            {
                InstrumentCommand command = Instrument.SendCommand(new SAGetTotalGasFlowRate());
                if (command.Result == InstrumentCommandResult.Success)
                {
                    SAGetTotalGasFlowRateResponse response = command.Response as SAGetTotalGasFlowRateResponse;
                    // The field is set directly with a change notification, so nothing is sent
                    // back to the device.
                    _totalVolumetricFlowRate = response.FlowRate;
                    RaisePropertyChanged("TotalVolumetricFlowRate");
                }

                command = Instrument.SendCommand(new SAGetBalancePurgeFlowRate());
                if (command.Result == InstrumentCommandResult.Success)
                {
                    SAGetBalancePurgeFlowRateResponse response = command.Response as SAGetBalancePurgeFlowRateResponse;
                    // Assigned through the field rather than the property, so the value read is not
                    // sent back to the device or logged as a setting change.
                    _balanceFlowRate = response.FlowRate;
                    RaisePropertyChanged("BalanceFlowRate");
                }

                // Standby humidity and both wear counters use the same pattern: write the field
                // directly and raise the notification, so nothing is sent back to the device.
                command = Instrument.SendCommand(new SAGetStandbyHumidityCommand());
                if (command.Result == InstrumentCommandResult.Success)
                {
                    SAGetStandbyHumidityResponse response = command.Response as SAGetStandbyHumidityResponse;
                    _standbyHumidity = response.StandbyHumidity;
                    RaisePropertyChanged("StandbyHumidity");
                }
                command = Instrument.SendCommand(new SAGetMakeupPumpCounterCommand());
                if (command.Result == InstrumentCommandResult.Success)
                {
                    SAGetMakeupPumpCounterResponse response = command.Response as SAGetMakeupPumpCounterResponse;
                    _makeupWearCounter = response.WearCounter;
                    RaisePropertyChanged("MakeupWearCounter");
                }

                // The drying counter is read with SAGetResetDryingPumpCommand, the same request
                // ResetDryingCounter uses for its read-back.
                command = Instrument.SendCommand(new SAGetResetDryingPumpCommand());
                if (command.Result == InstrumentCommandResult.Success)
                {
                    SAGetResetDryingPumpResponse response = command.Response as SAGetResetDryingPumpResponse;
                    _dryingWearCounter = response.WearCounter;
                    RaisePropertyChanged("DryingWearCounter");
                }

                // This is reached only at the end of the task body, after the last read's result
                // has been handled.
                EndInit();
            });
        }
        #endregion

        #region Parse Status
        /// <summary>
        /// Base handling runs first, so inherited status processing happens before the SA-specific
        /// checks below.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
            if (status.Id == 0x04028005)
            {
                SAGdMassFlowCalibrationStatus massFlowCalibrationStatus = status as SAGdMassFlowCalibrationStatus;
                // If id 0x04028005 arrives as some other type, the method returns here and also
                // skips the action-status check further down.
                if (massFlowCalibrationStatus == null)
                {
                    return;
                }
                // Assigning through the property raises MassFlowState change notifications as
                // calibration progresses after OnStartMassFlowCalibration.
                MassFlowState = massFlowCalibrationStatus.State;
            }

            if (status is MercuryActionStatus)
            {
                // Matches the action registered in the constructor; the re-read is synchronous and
                // runs on whatever thread delivers the status.
                if ((status as MercuryActionStatus).Command.Id == 0x0401800E)
                {
                    InstrumentCommand command = Instrument.SendCommand(new SAGetStandbyHumidityCommand());
                    if (command.Result == InstrumentCommandResult.Success)
                    {
                        SAGetStandbyHumidityResponse response = command.Response as SAGetStandbyHumidityResponse;
                        _standbyHumidity = response.StandbyHumidity;
                        RaisePropertyChanged("StandbyHumidity");
                    }

                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The getter divides the stored raw count by 60 twice with integer division, e.g. 7199
        /// gives 119 and then 1, while the setter stores its argument undivided.
        /// </summary>
        public uint MakeupWearCounter
        {
            get
            {
                return (_makeupWearCounter / 60) / 60;
            }
            set
            {
                _makeupWearCounter = value;
                base.RaisePropertyChanged("MakeupWearCounter");
            }
        }

        /// <summary>
        /// Same scaling as MakeupWearCounter: a stored 10800 reads back as 3.
        /// </summary>
        public uint DryingWearCounter
        {
            get
            {
                return (_dryingWearCounter / 60) / 60;
            }
            set
            {
                _dryingWearCounter = value;
                base.RaisePropertyChanged("DryingWearCounter");
            }
        }

        /// <summary>
        /// Set from StatusReceived when calibration status arrives; the setter only stores and
        /// notifies and sends nothing to the device.
        /// </summary>
        public MassFlowStatesEnum MassFlowState
        {
            get
            {
                return _massFlowState;
            }
            set
            {
                _massFlowState = value;
                base.RaisePropertyChanged("MassFlowState");
            }
        }

        /// <summary>
        /// Holds the method that OnStartMassFlowCalibration copies into its command; setting it
        /// sends nothing by itself.
        /// </summary>
        public TestMethodEnum TestMethod
        {
            get
            {
                return _testMethod;
            }
            set
            {
                _testMethod = value;
                base.RaisePropertyChanged("TestMethod");
            }
        }

        /// <summary>
        /// Returns true as soon as the reset command succeeds; the read-back of the new counter
        /// afterwards is optional, and if it fails the old count stays displayed.
        /// </summary>
        public bool ResetMakeupCounter()
        {
            SAResetMakeupPumpCommand command = new SAResetMakeupPumpCommand();
            InstrumentCommand reply = Instrument.SendCommand(command);
            if (reply.Result == InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Reseting Makeup Pump wear counter succeeded" + reply.Result.ToString(), true);
                InstrumentCommand result = Instrument.SendCommand(new SAGetMakeupPumpCounterCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    SAGetMakeupPumpCounterResponse response = result.Response as SAGetMakeupPumpCounterResponse;
                    _makeupWearCounter = response.WearCounter;
                    base.RaisePropertyChanged("MakeupWearCounter");
                }
                return true;
            }
            else
            {
                Instrument.Log.Debug("Failed to reset makeup pump wear counter" + reply.Result.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same flow as ResetMakeupCounter, with the drying pump reset and read-back commands.
        /// </summary>
        public bool ResetDryingCounter()
        {
            SAResetDryingPumpCommand command = new SAResetDryingPumpCommand();
            InstrumentCommand reply = Instrument.SendCommand(command);
            if (reply.Result == InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Reseting drying Pump wear counter succeeded" + reply.Result.ToString(), true);
                InstrumentCommand result = Instrument.SendCommand(new SAGetResetDryingPumpCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    SAGetResetDryingPumpResponse response = result.Response as SAGetResetDryingPumpResponse;
                    _dryingWearCounter = response.WearCounter;
                    base.RaisePropertyChanged("DryingWearCounter");
                }
                return true;
            }
            else
            {
                Instrument.Log.Debug("Failed to reset drying pump wear counter" + reply.Result.ToString());
                return false;
            }
        }

        /// <summary>
        /// Uses a direct cast, so a response of another type throws InvalidCastException here
        /// instead of giving null as the "as" casts elsewhere do.
        /// </summary>
        public void GetStandbyHumidity()
        {
            InstrumentCommand command = Instrument.SendCommand(new SAGetStandbyHumidityCommand());
            if (command.Result == InstrumentCommandResult.Success)
            {
                SAGetStandbyHumidityResponse response = (SAGetStandbyHumidityResponse)command.Response;
                _standbyHumidity = response.StandbyHumidity;
                RaisePropertyChanged("StandbyHumidity");
            }
        }

        /// <summary>
        /// Synchronous send on the caller's thread; the bool only reports whether the instrument
        /// accepted the pulse command.
        /// </summary>
        public bool OnPulseMakeupPump()
        {
            SAPulseMakeupOutputCommand command = new SAPulseMakeupOutputCommand();
            InstrumentCommand result = Instrument.SendCommand(command);
            if (result.Result == InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Makup pump pulse sent to the instrument" + result.Result.ToString(), true);
                return true;
            }
            else
            {
                Instrument.Log.Debug("Failed to send the makup pump pulse to instrument" + result.Result.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends the current inherited GasType value, so GasType must already hold the wanted gas
        /// before this is called.
        /// </summary>
        public  bool OnSetGasType()
        {
            MercuryGDMSetGasTypeCommand command = new MercuryGDMSetGasTypeCommand();
            command.Gas = GasType;

            InstrumentCommand result = base.Instrument.SendCommand(command);
            if( result.Result == InstrumentCommandResult.Success )
            {
                Instrument.Log.Debug("Gas type set to the instrument" + result.Result.ToString(), true);
                return true;
            }
            else
            {
                Instrument.Log.Debug("Failed to set the gas type" + result.Result.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends the current TestMethod; calibration progress is then reported through status
        /// 0x04028005 into MassFlowState, not through this return value.
        /// </summary>
        public bool OnStartMassFlowCalibration()
        {
            SAStartMassFlowCalibrationCommand command = new SAStartMassFlowCalibrationCommand();
            command.TestMethod = TestMethod;

            InstrumentCommand result     = base.Instrument.SendCommand(command);
            if( result.Result == InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Mass flow calibration sent to the instrument" + result.Result.ToString(), true);
                return true;
            }
            else
            {
                Instrument.Log.Debug("Failed to send the mass flow calibration to the instrument" + result.Result.ToString());
                return false;
            }
        }

        /// <summary>
        /// Only this class writes the field, it starts as false and nothing here reads it from the
        /// device, so on a new node a first set to false sends nothing.
        /// </summary>
        public bool VenturiStateEnable
        {
            get
            {
                return _venturiStateEnable;
            }
            set
            {
                SASetVenturiStateCommand command = new SASetVenturiStateCommand();
                // An unchanged value returns before any command is sent.
                if (value == _venturiStateEnable)
                {
                    return;
                }
                if (value == true)
                {
                    command.State = 1;
                }
                else
                {
                    command.State = 0;
                }

                // Sent synchronously, and the field and notification change only after success, so
                // on failure the property keeps its old value and raises no event.
                InstrumentCommand result = Instrument.SendCommand(command);

                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set the venturi state command: " + value.ToString(), false);
                    return;
                }
                _venturiStateEnable = value;
                base.RaisePropertyChanged("VenturiStateEnable");
            }
        }

        /// <summary>
        /// Unlike the flow rates, this setter updates optimistically without an equality check, so
        /// setting the same value still sends a command.
        /// </summary>
        public float StandbyHumidity
        {
            get
            {
                return _standbyHumidity;
            }
            set
            {
                // temp keeps the previous value so a failed send can restore it.
                float temp = _standbyHumidity;
                _standbyHumidity = value;
                base.RaisePropertyChanged("StandbyHumidity");
                SASetStandbyHumidityCommand command = new SASetStandbyHumidityCommand();
                command.StandbyHumidity = value;
                // The send blocks the calling thread until the instrument replies.
                InstrumentCommand result = Instrument.SendCommand(command);
                if (result.Result != InstrumentCommandResult.Success)
                {
                    // The restore is queued with BeginInvoke on the dispatcher of the thread
                    // running the setter rather than run inline, so the old value returns only
                    // when that dispatcher processes the queue.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new MethodInvoker(
                    () =>
                    {
                        _standbyHumidity = temp;
                        RaisePropertyChanged("StandbyHumidity");
                    }));
                }
            }

        }

        #endregion

        #region fields
        uint _makeupWearCounter;
        uint _dryingWearCounter;
        MassFlowStatesEnum _massFlowState;
        TestMethodEnum _testMethod;
        
        bool _venturiStateEnable;

        float _standbyHumidity;
        #endregion

        /// <summary>
        /// Chooses a command by reference comparison with the inherited valve properties; both wet
        /// valves share one command and both dry valves share another, and any other valve falls
        /// through and nothing is sent.
        /// </summary>
        public override void SetValveVoltage(IPropValve valve, float voltage)
        {
            if (valve == BalanceValve)
            {
                // The log line is written before the task starts, so it records the request even
                // when the send later fails.
                Instrument.Log.Debug("Setting Balance Valve Voltage to: " + voltage.ToString(), false);

                // Fire-and-forget: the caller does not wait for the result, and a failure is only
                // logged, with no state to roll back.
                Task.Factory.StartNew(() =>
                {
                    MercuryGDMSetBalanceValveVoltageCommand command = new MercuryGDMSetBalanceValveVoltageCommand();
                    command.Voltage = voltage;

                    InstrumentCommand result = Instrument.SendCommand(command);
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Balance Voltage on the instrument", false);
                        return;
                    }
                });
            }
            else if (valve == WetLineValve1 || valve == WetLineValve2)
            {
                Instrument.Log.Debug("Setting Wet line Valve Voltage to: " + voltage.ToString(), false);

                Task.Factory.StartNew(() =>
                {
                    MercuryGDMSetWetLineDACCommand command = new MercuryGDMSetWetLineDACCommand();
                    command.DACVolatage = voltage;

                    InstrumentCommand result = Instrument.SendCommand(command);
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Wet line Voltage on the instrument", false);
                        return;
                    }
                });
            }
            else if (valve == DryLineValve1 || valve == DryLineValve2)
            {
                Instrument.Log.Debug("Setting Dry Valve Voltage to: " + voltage.ToString(), false);

                Task.Factory.StartNew(() =>
                {
                    MercuryGDMSetDryLineDACCommand command = new MercuryGDMSetDryLineDACCommand();
                    command.DACVolatage = voltage;

                    InstrumentCommand result = Instrument.SendCommand(command);
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Dry line Voltage on the instrument", false);
                        return;
                    }
                });
            }
        }

        /// <summary>
        /// Sends on a task without local state; on failure it raises a change notification named
        /// after this method so listeners can react, and on success it only logs.
        /// </summary>
        public override void SetGasControlValveControlSetting(ValveConfigurationEnum setting)
        {
            Task.Factory.StartNew(() =>
            {
                MercuryGDMSetControlValveSetting command = new MercuryGDMSetControlValveSetting();
                command.Solenoid = setting;

                InstrumentCommand result = Instrument.SendCommand(command);
                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Setting valve control setting FAILED!! Value = " + setting.ToString() + " Result: " + result.Result.ToString(), false);
                    RaisePropertyChanged("SetGasControlValveControlSetting");
                    return;
                }
                Instrument.Log.Debug("Setting valve control setting to:  " + setting.ToString() + " Result: " + result.Result.ToString(), false);
            });
        }

        /// <summary>
        /// Same routing as SetValveVoltage; the balance branch sends the same command as the
        /// BalanceFlowRate setter but leaves _balanceFlowRate and its notification untouched.
        /// </summary>
        public override void SetFlowRateSetting(IPropValve valve, float flowRate)
        {
            if (valve == WetLineValve1 || valve == WetLineValve2)
            {
                Instrument.Log.Debug("Setting Wet line Valve flow rate setting to: " + flowRate.ToString(), false);

                Task.Factory.StartNew(() =>
                {
                    MercuryGDMSetWetLineFlowRateCommand command = new MercuryGDMSetWetLineFlowRateCommand();
                    command.FlowRate = flowRate;

                    InstrumentCommand result = Instrument.SendCommand(command);
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Wet line flow rate setting on the instrument", false);
                        return;
                    }
                });
            }
            else if (valve == DryLineValve1 || valve == DryLineValve2)
            {
                Instrument.Log.Debug("Setting Dry Valve flow rate setting to: " + flowRate.ToString(), false);
                
                Task.Factory.StartNew(() =>
                {
                    MercuryGDMSetDryLineFlowRateCommand command = new MercuryGDMSetDryLineFlowRateCommand();
                    command.FlowRate = flowRate;

                    InstrumentCommand result = Instrument.SendCommand(command);
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Dry line flow rate setting on the instrument", false);
                        return;
                    }
                });
            }
            else if (valve == BalanceValve)
            {
                Instrument.Log.Debug("Setting Balance Valve flow rate setting to: " + flowRate.ToString(), false);

                Task.Factory.StartNew(() =>
                {
                    MercuryGDMSetBalanceFlowRateCommand command = new MercuryGDMSetBalanceFlowRateCommand();
                    command.FlowRate = flowRate;

                    InstrumentCommand result = Instrument.SendCommand(command);
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Balance line flow rate setting on the instrument", false);
                        return;
                    }
                });
            }
        }

        /// <summary>
        /// Set from the UI or code; Init loads the starting value from the device through the field
        /// without sending it back.
        /// </summary>
        public float TotalVolumetricFlowRate
        {
            get
            {
                return _totalVolumetricFlowRate;
            }
            set
            {
                float temp;
                // The comparison reads the field outside the lock; only the swap and the sequence
                // bump below are done atomically.
                if (_totalVolumetricFlowRate != value)
                {
                    // temp is captured here because the task below runs later, after further sets
                    // may have changed the field; on failure it restores the value held just
                    // before this particular change, unless a later change has been made since.
                    int seq;
                    lock (_flowRateLock)
                    {
                        temp = _totalVolumetricFlowRate;
                        _totalVolumetricFlowRate = value;
                        seq = ++_totalVolumetricFlowRateSeq;
                    }
                    base.RaisePropertyChanged("TotalVolumetricFlowRate");
                    Instrument.Log.Debug("Total volumetric Flow Rate changed to " + value.ToString(), false);

                    // Sent on a thread-pool task so the caller does not block on instrument I/O.
                    // Several quick changes can run concurrently, so their order of arrival at the
                    // device is not ordered; a failed change is reverted only if it is the latest.
                    Task.Factory.StartNew(() =>
                    {
                        SASetTotalGasFlowRateCommand command = new SASetTotalGasFlowRateCommand();
                        // value is captured by the lambda, so each task sends the value of its own
                        // set call, not the field's current value.
                        command.FlowRate = value;

                        InstrumentCommand result = Instrument.SendCommand(command);
                        if (result.Result != InstrumentCommandResult.Success)
                        {
                            lock (_flowRateLock)
                            {
                                if (seq != _totalVolumetricFlowRateSeq)
                                {
                                    return;
                                }
                                _totalVolumetricFlowRate = temp;
                            }
                            RaisePropertyChanged("TotalVolumetricFlowRate");
                            return;
                        }
                        // Logged only after the device accepted the new rate.
                        Instrument.Log.Info(2559, string.Format(Resources.TotalVolumetricFlowRateChanged, value));
                      
                    });
                }
            }
        }
       
        /// <summary>
        /// Same optimistic pattern as TotalVolumetricFlowRate. Example: set 10 to 20 gives seq 1,
        /// then 20 to 30 gives seq 2; if the first send fails, 1 differs from 2 and nothing is
        /// reverted; if the second fails, the field goes back to 20.
        /// </summary>
        public float BalanceFlowRate
        {
            get
            {
                return _balanceFlowRate;
            }
            set
            {
              
                float temp;
                if (_balanceFlowRate != value)
                {
                    int seq;
                    lock (_flowRateLock)
                    {
                        temp = _balanceFlowRate;
                        _balanceFlowRate = value;
                        // The sequence number is taken inside the same lock as the swap, so temp
                        // and seq always come from one change.
                        seq = ++_balanceFlowRateSeq;
                    }
                    base.RaisePropertyChanged("BalanceFlowRate");
                     Instrument.Log.Debug("Balance Flow Rate changed to " + value.ToString(), false);

                    Task.Factory.StartNew(() =>
                    {
                        MercuryGDMSetBalanceFlowRateCommand command = new MercuryGDMSetBalanceFlowRateCommand();
                        command.FlowRate = value;

                        InstrumentCommand result = Instrument.SendCommand(command);
                        // Only failure is handled here; after success the field already holds the
                        // new value.
                        if (result.Result != InstrumentCommandResult.Success)
                        {
                            lock (_flowRateLock)
                            {
                                // A later change has superseded this one, so reverting would
                                // overwrite the newer value; the notification is also skipped.
                                if (seq != _balanceFlowRateSeq)
                                {
                                    return;
                                }
                                _balanceFlowRate = temp;
                            }
                            // Raised outside the lock after the revert so handlers do not run
                            // while the lock is held.
                            RaisePropertyChanged("BalanceFlowRate");
                            return;
                        }
                        Instrument.Log.Info(2548, string.Format(Resources.BalanceFlowRateSettingChanged, value));
                    });
                }
            }
        }

        float _balanceFlowRate;
        float _totalVolumetricFlowRate;
        /// <summary>
        /// One lock guards both flow-rate fields and both sequence counters, so the two properties'
        /// updates and reverts serialise against each other.
        /// </summary>
        private readonly object _flowRateLock = new object();
        /// <summary>
        /// Incremented once per changed set; the failure path compares against it to revert only
        /// the most recent change.
        /// </summary>
        int _balanceFlowRateSeq;
        int _totalVolumetricFlowRateSeq;

    }
}
