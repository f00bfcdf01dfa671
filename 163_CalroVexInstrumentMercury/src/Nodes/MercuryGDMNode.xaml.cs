/*
 * Represents the gas delivery module node. It registers its status and command definitions with
 * the instrument, mirrors incoming statuses into bindable properties, and turns property
 * assignments and method calls into instrument commands. Most writable settings follow one
 * pattern: the field changes and PropertyChanged is raised at once. A background task then sends
 * the matching command and restores the previous value if the result is not Success.
 * StatusReceived is the inbound path: it switches on the status Id and writes fields directly. Six
 * IPropValve objects describe the individual valves and are filled from the critical data status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentMercury.Mock;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System.Threading.Tasks;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercury.Nodes
{
    /// <summary>
    /// Acts both as the module node and as an IPropValve. The IPropValve members near the end of
    /// the class are separate from the six valve objects held in Valves.
    /// </summary>
    public class MercuryGDMNode: MercuryNode, IMercuryGDM, IPropValve
    {
        #region Fields

        /// <summary>
        /// Replaced in the constructor, and replaced again by a new list at the end of every
        /// StatusReceived call so that the Valves setter raises PropertyChanged.
        /// </summary>
        private List<IPropValve> _valves = new List<IPropValve>();
        /// <summary>
        /// Its entries are the solenoid values read in the constructor. StatusReceived swaps in a
        /// new list holding the same entries rather than re-reading the solenoid properties.
        /// </summary>
        private List<MercurySolenoidState> _solenoids = new List<MercurySolenoidState>();
        
        /// <summary>
        /// Each of the six valve fields is set once in the constructor and points at its own
        /// PropValve built from the shared propValve template.
        /// </summary>
        private IPropValve _wetLineValve1;
        private IPropValve _dryLineValve1;
        private IPropValve _wetLineValve2;
        private IPropValve _dryLineValve2;
        private IPropValve _sampleValve;
        private IPropValve _balanceValve;

        /// <summary>
        /// Written by its setter and by Init. Init stores the instrument's value without sending it
        /// back.
        /// </summary>
        private bool _stopOnFlowRateError;
        /// <summary>
        /// Has no initializer, so it holds the enum's default value until a control status, a short
        /// status or the setter changes it.
        /// </summary>
        private MercurySolenoidState _airCool;

        private float _sampleFlowRateSetting;
        private float _balanceFlowRateSetting;

        /// <summary>
        /// Kept in step with _balanceFlowRateReading by the purge, control and short status
        /// branches of StatusReceived.
        /// </summary>
        private float _basePurgeFlowReading;

        /// <summary>
        /// Gas 2 type and sample gas input start as NotUsed and None until a control or short
        /// status reports otherwise.
        /// </summary>
        private MercurySourceTwoGasType _gas2Type = MercurySourceTwoGasType.NotUsed;
        private MercurySampleGasInputState _sampleGasInputState = MercurySampleGasInputState.None;

        private MercurySourceTwoGasType _gas1Type = MercurySourceTwoGasType.NotUsed;
        /// <summary>
        /// These three solenoid states start as On and change only in the control status branch.
        /// Their properties expose no setters.
        /// </summary>
        private MercurySolenoidState _gas1BridgeSolenoidState = MercurySolenoidState.On;
        private MercurySolenoidState _gas2DriveSolenoidState = MercurySolenoidState.On;
        private MercurySolenoidState _vacuumDriveSolenoidState = MercurySolenoidState.On;

        /// <summary>
        /// Sample and balance gas types have no setters. Only the control status writes them.
        /// </summary>
        private MercurySourceTwoGasType _sampleGasType;
        private MercurySourceTwoGasType _balanceGasType;

        private float _sampleFlowRateReading;
        private float _balanceFlowRateReading;

        /// <summary>
        /// Gas2Adc is written by the control and sample flow branches. Gas1Adc is written by the
        /// purge and control branches.
        /// </summary>
        private int _gas2Adc;
        private int _gas1Adc;

        #endregion Fields
        /// <summary>
        /// Backing field for the node's own IPropValve.GasType.
        /// </summary>
        private MercurySourceTwoGasType _mercurySourceTwoGasType;
        
        /// <summary>
        /// These three DAC settings are copied from every critical data status. In this class they
        /// are read only by the trailing log line in SetValveVoltage.
        /// </summary>
        public int PropValveDACSettingWetLine { get; set; }
        public int PropValveDACSettingDryLine { get; set; }
        public int BalPropValveDACsetting { get; set; }

        /// <summary>
        /// The setter replaces the list and raises PropertyChanged. StatusReceived relies on this
        /// to notify observers after each status.
        /// </summary>
        public List<IPropValve> Valves
        {
            get { return _valves; }
            set { _valves = value; RaisePropertyChanged(nameof(Valves)); }
        }

        public List<MercurySolenoidState> Solenoids
        {
            get { return _solenoids; }
            set { _solenoids = value; RaisePropertyChanged(nameof(Solenoids)); }
        }

        /// <summary>
        /// The six valve properties raise PropertyChanged only when the valve object itself is
        /// replaced, not when members of the valve change.
        /// </summary>
        public IPropValve WetLineValve1
        {
            get { return _wetLineValve1; }
            set { _wetLineValve1 = value; RaisePropertyChanged(nameof(WetLineValve1)); }
        }

        public IPropValve DryLineValve1
        {
            get { return _dryLineValve1; }
            set { _dryLineValve1 = value; RaisePropertyChanged(nameof(DryLineValve1)); }
        }

        public IPropValve WetLineValve2
        {
            get { return _wetLineValve2; }
            set { _wetLineValve2 = value; RaisePropertyChanged(nameof(WetLineValve2)); }
        }

        public IPropValve DryLineValve2
        {
            get { return _dryLineValve2; }
            set { _dryLineValve2 = value; RaisePropertyChanged(nameof(DryLineValve2)); }
        }

        public IPropValve SampleValve
        {
            get { return _sampleValve; }
            set { _sampleValve = value; RaisePropertyChanged(nameof(SampleValve)); }
        }

        public IPropValve BalanceValve
        {
            get { return _balanceValve; }
            set { _balanceValve = value; RaisePropertyChanged(nameof(BalanceValve)); }
        }

        /// <summary>
        /// Ignores assignments of the current value. Otherwise it updates the field, notifies and
        /// logs at once, then sends the source two gas command on a background task. The caller
        /// returns before the instrument answers. A non-Success result restores the previous type,
        /// so bindings can briefly show a value that is later undone.
        /// </summary>
        public MercurySourceTwoGasType Gas2Type
        {
            get { return _gas2Type; }
            set
            {
                if (_gas2Type != value)
                {
                    // Captured before the change so the background task can roll back to it.
                    var temp = _gas2Type;
                    _gas2Type = value;
                    RaisePropertyChanged(nameof(Gas2Type));
                    Instrument.Log.Info((ushort)Events.GTP_SampleGasTypeChanged, string.Format(CalroVex.ThermalResources.Properties.Resources.GasTypeChanged, "2", value));

                    // Runs after the setter has returned. Any rollback and its PropertyChanged
                    // happen on the thread running this task.
                    Task.Factory.StartNew(() =>
                    {
                        var cmd = new MercuryGDMSetSourceTwoGasTypeCommand { SourceTwoSampleGas = value };
                        var response = Instrument.SendCommand(cmd, null);
                        if (response.Result != InstrumentCommandResult.Success)
                        {
                            _gas2Type = temp;
                            RaisePropertyChanged(nameof(Gas2Type));
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Uses the same optimistic update and rollback as Gas2Type, sending the set sample gas
        /// input command. The info log entry is written before the instrument confirms.
        /// </summary>
        public MercurySampleGasInputState SampleGasInputState
        {
            get { return _sampleGasInputState; }
            set
            {
                if (_sampleGasInputState != value)
                {
                    var temp = _sampleGasInputState;
                    _sampleGasInputState = value;
                    RaisePropertyChanged(nameof(SampleGasInputState));
                    Instrument.Log.Info((ushort)Events.GTP_SampleGasInputStateChanged,
                        String.Format(CalroVex.ThermalResources.Properties.Resources.SampleGasInputStateChanged, value));

                    Task.Factory.StartNew(() =>
                    {

                        var cmd = new MercuryGDMSetSampleGasInputCommand { SampleGasInput = value };
                        var response = Instrument.SendCommand(cmd, null);
                        if (response.Result != InstrumentCommandResult.Success)
                        {
                            _sampleGasInputState = temp;
                            RaisePropertyChanged(nameof(SampleGasInputState));
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Has no equality check, so assigning the current value still sends a command. Unlike the
        /// other setters, the info log is written only after a Success result. A failure logs at
        /// debug level with the result and restores the value held in temp.
        /// </summary>
        public bool StopOnFlowRateError
        {
            get { return _stopOnFlowRateError; }
            set
            {
                var temp = _stopOnFlowRateError;
                _stopOnFlowRateError = value;
                RaisePropertyChanged(nameof(StopOnFlowRateError));

                Task.Factory.StartNew(() =>
                {

                    var cmd = new MercuryGDMSetStopOnFlowErrorCommand { StopOnFlowError = value };
                    var response = Instrument.SendCommand(cmd, null);

                    if (response.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug($"Failed to set Stop on Flow to: {value} Result: {response.Result}");
                        _stopOnFlowRateError = temp;
                        RaisePropertyChanged(nameof(StopOnFlowRateError));
                        return;
                    }

                    Instrument.Log.Info((ushort)Events.GTP_StopOnFlowRateErrorChanged,
                        string.Format(CalroVex.ThermalResources.Properties.Resources.StopOnFlowRateDeviationFromSetChanged, value));
                });
            }
        }

        /// <summary>
        /// Same optimistic update and rollback as Gas2Type. The log text uses the ON or OFF
        /// resource depending on whether the new state is On.
        /// </summary>
        public MercurySolenoidState AirCool
        {
            get { return _airCool; }
            set
            {
                if (_airCool != value)
                {
                    var temp = _airCool;
                    _airCool = value;
                    RaisePropertyChanged(nameof(AirCool));

                    Instrument.Log.Info((ushort)Events.GTP_AirCoolChanged,
                        String.Format(CalroVex.ThermalResources.Properties.Resources.AirCoolPressed, value == MercurySolenoidState.On ? CalroVex.ThermalResources.Properties.Resources.ON : CalroVex.ThermalResources.Properties.Resources.OFF));

                    Task.Factory.StartNew(() =>
                    {

                        var cmd = new MercuryGDMSetAirCoolAction { Solenoid = value };
                        var response = Instrument.SendCommand(cmd, null);

                        if (response.Result != InstrumentCommandResult.Success)
                        {
                            _airCool = temp;
                            RaisePropertyChanged(nameof(AirCool));
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Sends the control valve setting on a background task and keeps no local copy of it, so
        /// nothing is rolled back. The outcome is only written to the debug log, and the call
        /// returns before it is known.
        /// </summary>
        public virtual void SetGasControlValveControlSetting(ValveConfigurationEnum setting)
        {
            Task.Factory.StartNew(() =>
            {
                var cmd = new MercuryGDMSetControlValveSetting() { Solenoid = setting };
                var response = Instrument.SendCommand(cmd, null);

                if (response.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug($"Setting valve control setting FAILED!! Value = {setting} Result: {response.Result}");
                    RaisePropertyChanged(nameof(SetGasControlValveControlSetting));
                    return;
                }

                Instrument.Log.Debug($"Setting valve control setting to:  {setting} Result: {response.Result}");
               
            });
        }

        /// <summary>
        /// Has no equality guard, like StopOnFlowRateError. Every assignment logs and sends the
        /// sample flow rate action, and a failed send restores the value captured in temp.
        /// </summary>
        public float SampleFlowRateSetting
        {
            get { return _sampleFlowRateSetting; }
            set
            {
                var temp = _sampleFlowRateSetting;

                _sampleFlowRateSetting = value;
                RaisePropertyChanged(nameof(SampleFlowRateSetting));
                Instrument.Log.Info((ushort)Events.GTP_SampleFlowRateChanged,
                    String.Format(CalroVex.ThermalResources.Properties.Resources.SampleFlowRateChangedTo, value));
                Task.Factory.StartNew(() =>
                {

                    var cmd = new MercuryGDMSetSampleFlowRateAction() { FlowRate = value };
                    var response = Instrument.SendCommand(cmd, null);
                    if (response.Result != InstrumentCommandResult.Success)
                    {
                        _sampleFlowRateSetting = temp;
                        RaisePropertyChanged(nameof(SampleFlowRateSetting));
                    }
                });
            }
        }

        /// <summary>
        /// The getter depends on instrument type. For Teweta it returns BalanceValve.FlowSetting,
        /// which the critical data status fills from BalancePurgeSetting. For other types it
        /// returns the field written here and by the control status. The setter compares only
        /// against the field, not against what the getter returns.
        /// </summary>
        public float BalanceFlowRateSetting
        {
            get
            {
                if (Instrument.GetInstrumentType == MercuryInstrumentTypes.Teweta)
                {
                    return BalanceValve.FlowSetting;
                }
                else
                {
                    return _balanceFlowRateSetting;
                }

            }
            set
            {
                if (_balanceFlowRateSetting != value)
                {
                    var temp = _balanceFlowRateSetting;
                    _balanceFlowRateSetting = value;
                    RaisePropertyChanged(nameof(BalanceFlowRateSetting));
                    Instrument.Log.Info((ushort)Events.GTP_SampleFlowRateChanged, string.Format(CalroVex.ThermalResources.Properties.Resources.BalanceFlowRateChangedTo, value));

                    Task.Factory.StartNew(() =>
                    {

                        var cmd = new MercuryGDMSetBalanceFlowRateCommand() { FlowRate = value };
                        var response = Instrument.SendCommand(cmd, null);

                        // On success a second info entry records the new setting. On failure the
                        // previous setting is restored and notified.
                        if (response.Result != InstrumentCommandResult.Success)
                        {
                            _balanceFlowRateSetting = temp;
                            RaisePropertyChanged(nameof(BalanceFlowRateSetting));
                        }
                        else
                        {
                            Instrument.Log.Info((ushort)Events.GTP_BalanceFlowRateSettingChanged,
                            string.Format(CalroVex.ThermalResources.Properties.Resources.BalanceFlowRateSettingChanged, value));
                        }
                    });

                }
            }
        }

        /// <summary>
        /// Only StatusReceived sets this. Changes smaller than 0.00001 are dropped without
        /// notification. For example, 2.000004 replacing 2.0 leaves 2.0 in place and raises
        /// nothing, while 2.0001 is stored and notified.
        /// </summary>
        public float BasePurgeFlowReading
        {
            get { return _basePurgeFlowReading; }
            private set
            {
                if (Math.Abs(value - _basePurgeFlowReading) < .00001)
                {
                    return;
                }

                _basePurgeFlowReading = value;
                RaisePropertyChanged(nameof(BasePurgeFlowReading));
            }
        }

        /// <summary>
        /// Same pattern as Gas2Type, but sends the source one gas command and logs with "1" as the
        /// gas number.
        /// </summary>
        public MercurySourceTwoGasType Gas1Type
        {
            get { return _gas1Type; }
            set
            {
                if (_gas1Type != value)
                {
                    var temp = _gas1Type;
                    _gas1Type = value;
                    RaisePropertyChanged(nameof(Gas1Type));
                    Instrument.Log.Info((ushort)Events.GTP_SampleGasTypeChanged, string.Format(CalroVex.ThermalResources.Properties.Resources.GasTypeChanged, "1", value));

                    Task.Factory.StartNew(() =>
                    {
                        var cmd = new MercuryGDMSetSourceOneGasCommand { SourceOneSampleGas = value };
                        var response = Instrument.SendCommand(cmd, null);
                        if (response.Result != InstrumentCommandResult.Success)
                        {
                            _gas1Type = temp;
                            RaisePropertyChanged(nameof(Gas1Type));
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Read-only views whose fields change only in StatusReceived.
        /// </summary>
        public MercurySolenoidState Gas1BridgeSolenoidState => _gas1BridgeSolenoidState;

        public MercurySolenoidState Gas2DriveSolenoidState => _gas2DriveSolenoidState;

        public MercurySolenoidState VacuumDriveSolenoidState => _vacuumDriveSolenoidState;

        public MercurySourceTwoGasType SampleGasType => _sampleGasType;

        public MercurySourceTwoGasType BalanceGasType => _balanceGasType;

        public float SampleFlowRateReading => _sampleFlowRateReading;

        public float BalanceFlowRateReading => _balanceFlowRateReading;

        /// <summary>
        /// The setter always notifies. StatusReceived checks for a change before calling it, except
        /// in the purge branch, which assigns unconditionally.
        /// </summary>
        public int Gas2Adc
        {
            get { return _gas2Adc; }
            private set
            {
                _gas2Adc = value;
                RaisePropertyChanged(nameof(Gas2Adc));
            }
        }

        public int Gas1Adc
        {
            get { return _gas1Adc; }
            private set
            {
                _gas1Adc = value;
                RaisePropertyChanged(nameof(Gas1Adc));
            }
        }

        #region PropertyValveFlowSettings
        /// <summary>
        /// The node's own IPropValve members. StatusReceived fills the six valve objects, not
        /// these, so these keep whatever callers assign.
        /// </summary>
        public float FlowSetting { get; set; }

        public double FlowReading { get; set; }
        /// <summary>
        /// The setter stores the value and writes an info log entry on every assignment, whether or
        /// not the value changed.
        /// </summary>
        public MercurySourceTwoGasType GasType
        {
            get
            {
                return _mercurySourceTwoGasType;
            }
            set
            {
                _mercurySourceTwoGasType = value;
                this.Instrument.Log.Info((ushort)Events.InstrumentManuallySetFlow,
                    string.Format(CalroVex.ThermalResources.Properties.Resources.SourceTwoGasTypeChanged, value));
            }
        }

        public int ADCCount { get; set; }

        public int CorrespondingPropValve { get; set; }
        #endregion

        /// <summary>
        /// Sets the message Ids the base node uses for version, error, upgrade and heartbeat
        /// traffic. It then builds the six valves and four solenoid entries. Finally it registers
        /// status and command definitions with the instrument, so all of that registration happens
        /// when the node is constructed.
        /// </summary>
        public MercuryGDMNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.GDM, 8)
        {
            _versionId = 0x01008003;
            _versionBootloaderId = 0x01008009;
            _activeErrorsId = 0x01008006;
            _upgradeId = 0x01018005;
            _upgradeBootloaderId = 0x01018006;
            _heartbeatStatusId = 0x01028002;
            _getHeartbeatStatusId = 0x01008005;

            // Assigned before the valves because each PropValve below is created from it.
            this.propValve = new PropValve();
            this.Valves = new List<IPropValve>();
            this.Solenoids = new List<MercurySolenoidState>();

            this.SampleValve = new PropValve(propValve);
            this.BalanceValve = new PropValve(propValve);
            this.WetLineValve1 = new PropValve(propValve);
            this.WetLineValve2 = new PropValve(propValve);
            this.DryLineValve1 = new PropValve(propValve);
            this.DryLineValve2 = new PropValve(propValve);
            
            // The list order is Sample, Balance, Wet 1, Wet 2, Dry 1, Dry 2.
            this.Valves.Add(this.SampleValve);
            this.Valves.Add(this.BalanceValve);
            this.Valves.Add(this.WetLineValve1);
            this.Valves.Add(this.WetLineValve2);
            this.Valves.Add(this.DryLineValve1);
            this.Valves.Add(this.DryLineValve2);

            // Adds the state values present at construction: the default AirCool value followed by
            // three On states.
            this.Solenoids.Add(this.AirCool);
            this.Solenoids.Add(this.Gas1BridgeSolenoidState);
            this.Solenoids.Add(this.Gas2DriveSolenoidState);
            this.Solenoids.Add(this.VacuumDriveSolenoidState);

            // Registers this node's status types. The critical data status, handled under its own
            // Id in StatusReceived, is added after the first command definition.
            Instrument.AddStatusDefinition(this, new MercuryGDMShortStatus());
            Instrument.AddStatusDefinition(this, new MercuryGDMPurgeFlowStatus());
            Instrument.AddStatusDefinition(this, new MercuryGDMControlStatus());
            Instrument.AddStatusDefinition(this, new MercuryGDMSampleFlowStatus());
            Instrument.AddStatusDefinition(this, new MercuryGDMDiagnosticStatus());

            // Set commands used by the property setters are registered as Poll definitions with
            // ConnectAs.Both. Get commands are paired with a response type, such as the ones Init
            // and GetCalibrationTable cast to.
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Poll, "MercuryGDMSetSourceTwoGasTypeCommand", new MercuryGDMSetSourceTwoGasTypeCommand(), null, uint.MaxValue,
                ConnectAs.Both));
            Instrument.AddStatusDefinition(this,new MercuryGDMCriticalDataStatus());
            Instrument.AddCommandDefinition(new MercuryGDMGetSourceTwoGasTypeCommand(), new MercuryGDMGetSourceTwoGasTypeResponse());
            Instrument.AddCommandDefinition(new MercuryGDMGetStopOnFlowErrorCommand(), new MercuryGDMGetStopOnFlowErrorResponse());
            Instrument.AddCommandDefinition(new MercuryGDMSetStopOnFlowErrorCommand());
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Poll, "MercuryGDMSetSampleFlowRateAction", new MercuryGDMSetSampleFlowRateAction(), null, uint.MaxValue, ConnectAs.Both));
            Instrument.AddCommandDefinition(new MercuryGDMGetSampleFlowRateAction(), new MercuryGDMGetSampleFlowRateResponse());

            Instrument.AddCommandDefinition(new MercuryGDMSetDryLineDACCommand());

            Instrument.AddCommandDefinition(new MercuryGDMSetControlValveSetting());

            Instrument.AddCommandDefinition(new MercuryGDMGetDryLineDACCommand(), new MercuryGDMGetDryLineDACResponse());
            Instrument.AddCommandDefinition(new MercuryGDMSetWetLineDACCommand());

            Instrument.AddCommandDefinition(new MercuryGDMGetWetLineDACCommand(), new MercuryGDMGetWetLineDACResponse());
            Instrument.AddCommandDefinition(new MercuryGDMSetDryLineFlowRateCommand());

            Instrument.AddCommandDefinition(new MercuryGDMGetDryLineFlowRateCommand(), new MercuryGDMGetDryLineFlowRateResponse());
            Instrument.AddCommandDefinition(new MercuryGDMSetWetLineFlowRateCommand());

            Instrument.AddCommandDefinition(new MercuryGDMGetWetLineFlowRateCommand(), new MercuryGDMGetWetLineFlowRateResponse());
            Instrument.AddCommandDefinition(new MercuryGDMSetGasTypeCommand());

            Instrument.AddCommandDefinition(new MercuryGDMGetGasTypeCommand(), new MercuryGDMGetGasTypeResponse());
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Poll, "MercuryGDMSetAirCoolAction", new MercuryGDMSetAirCoolAction(), null, uint.MaxValue, ConnectAs.Both));

            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Poll, "MercuryGDMSetSourceOneGasCommand", new MercuryGDMSetSourceOneGasCommand(), null, uint.MaxValue, ConnectAs.Both));
            Instrument.AddCommandDefinition(new MercuryGDMGetSourceOneGasCommand(), new MercuryGDMGetSourceOneGasResponse());
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Poll, "MercuryGDMSetSampleGasInputCommand", new MercuryGDMSetSampleGasInputCommand(), null, uint.MaxValue, ConnectAs.Both));
            Instrument.AddCommandDefinition(new MercuryGDMGetSampleGasInputCommand(), new MercuryGDMGetSampleGasInputResponse());

            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Poll, "MercuryGDMSetBalanceFlowRateCommand", new MercuryGDMSetBalanceFlowRateCommand(), null, uint.MaxValue, ConnectAs.Both));
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Poll, "MercuryGDMSetBalanceValveVoltageCommand", new MercuryGDMSetBalanceValveVoltageCommand(), null, uint.MaxValue, ConnectAs.Both));
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Poll, "MercuryGDMSetSampleValveVoltageCommand", new MercuryGDMSetSampleValveVoltageCommand(), null, uint.MaxValue, ConnectAs.Both));
            Instrument.AddCommandDefinition(new MercuryGDMGetBalanceFlowRateCommand(), new MercuryGDMGetBalanceFlowRateResponse());

            Instrument.AddCommandDefinition(new MercuryGDMGetCalibration(), new MercuryGDMGetCalibrationResponse());
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Poll, "MercuryGDMSetCalibration", new MercuryGDMSetCalibration(), null, uint.MaxValue, ConnectAs.Both));
            // Display name taken from the resource strings.
            this.LocalizedName = ThermalResources.Properties.Resources.GDM;

        }

        /// <summary>
        /// Raises PropertyChanged only when the value changes. Outside code reaches the protected
        /// setter through SetOptional.
        /// </summary>
        public override bool Optional
        {
            get
            {
                return _optional;
            }
            protected set
            {
                if (_optional == value)
                {
                    return;
                }
                _optional = value;

                RaisePropertyChanged(nameof(Optional));
            }
        }

        /// <summary>
        /// Lets the base node handle the status first, then updates local state by status Id. Each
        /// branch compares before writing and raises PropertyChanged per changed property, so an
        /// identical repeated status raises nothing for those fields. Ids 0x01028004, 0x01028005
        /// and unlisted Ids change nothing here, but the Valves and Solenoids lists are still
        /// replaced at the end.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);

            switch (status.Id)
            {
                // Purge flow status. The purge reading feeds both BasePurgeFlowReading and the
                // balance flow reading, so both report the same value after this branch.
                case 0x01028007:
                    var purgeStatus = status as MercuryGDMPurgeFlowStatus;

                    BasePurgeFlowReading = purgeStatus.PurgeGasFlowReading;
                    if (!_balanceFlowRateReading.Equals(purgeStatus.PurgeGasFlowReading))
                    {
                        _balanceFlowRateReading = purgeStatus.PurgeGasFlowReading;
                        RaisePropertyChanged(nameof(BalanceFlowRateReading));
                    }
                    // Assigned without a change check, so Gas1Adc notifies on every purge status.
                    Gas1Adc = (int)purgeStatus.PurgeGasADCReading;
                    break;
                // Control status carries the full control state. Each value below is mirrored only
                // if it differs from the stored one.
                case 0x01028003:
                    var controlStatus = status as MercuryGDMControlStatus;

                    if (_gas1Type != controlStatus.Gas1Type)
                    {
                        _gas1Type = controlStatus.Gas1Type;
                        RaisePropertyChanged(nameof(Gas1Type));
                    }
                    // This status supplies balance gas counts to Gas1Adc and sample gas counts to
                    // Gas2Adc.
                    if (_gas1Adc != controlStatus.BalanceGasMfcCounts)
                    {
                        Gas1Adc = controlStatus.BalanceGasMfcCounts;
                    }
                    if (_gas2Adc != controlStatus.SampleGasMfcCounts)
                    {
                        Gas2Adc = controlStatus.SampleGasMfcCounts;
                    }
                    if (SampleGasType != controlStatus.SampleGasType)
                    {
                        _sampleGasType = controlStatus.SampleGasType;
                        RaisePropertyChanged(nameof(SampleGasType));
                    }
                    if (BalanceGasType != controlStatus.BalanceGasType)
                    {
                        _balanceGasType = controlStatus.BalanceGasType;
                        RaisePropertyChanged(nameof(BalanceGasType));
                    }
                    if (Gas1BridgeSolenoidState != controlStatus.Gas1BridgeSolenoidSetting)
                    {
                        _gas1BridgeSolenoidState = controlStatus.Gas1BridgeSolenoidSetting;
                        RaisePropertyChanged(nameof(Gas1BridgeSolenoidState));
                    }
                    if (Gas2DriveSolenoidState != controlStatus.Gas2DriveSolenoidSetting)
                    {
                        _gas2DriveSolenoidState = controlStatus.Gas2DriveSolenoidSetting;
                        RaisePropertyChanged(nameof(Gas2DriveSolenoidState));
                    }
                    if (VacuumDriveSolenoidState != controlStatus.VacuumDriveSolenoidSetting)
                    {
                        _vacuumDriveSolenoidState = controlStatus.VacuumDriveSolenoidSetting;
                        RaisePropertyChanged(nameof(VacuumDriveSolenoidState));
                    }
                    if (_gas2Type != controlStatus.Gas2Type)
                    {
                        _gas2Type = controlStatus.Gas2Type;
                        RaisePropertyChanged(nameof(Gas2Type));
                    }
                    if (_sampleGasInputState != controlStatus.SampleGasInput)
                    {
                        _sampleGasInputState = controlStatus.SampleGasInput;
                        RaisePropertyChanged(nameof(SampleGasInputState));
                    }
                    if (_airCool != controlStatus.AirCoolSetting)
                    {
                        _airCool = controlStatus.AirCoolSetting;
                        RaisePropertyChanged(nameof(AirCool));
                    }
                    // Status values overwrite the setting fields directly, bypassing the setters.
                    // No command is sent back to the instrument and no rollback applies.
                    if (_balanceFlowRateSetting != controlStatus.BalanceGasFlowSetting)
                    {
                        _balanceFlowRateSetting = controlStatus.BalanceGasFlowSetting;
                        RaisePropertyChanged(nameof(BalanceFlowRateSetting));
                    }
                    if (_sampleFlowRateSetting != controlStatus.SampleGasFlowSetting)
                    {
                        _sampleFlowRateSetting = controlStatus.SampleGasFlowSetting;
                        RaisePropertyChanged(nameof(SampleFlowRateSetting));
                    }
                    if (!_sampleFlowRateReading.Equals(controlStatus.SampleGasMfcReading))
                    {
                        _sampleFlowRateReading = controlStatus.SampleGasMfcReading;
                        RaisePropertyChanged(nameof(SampleFlowRateReading));
                    }
                    // A changed balance reading also updates BasePurgeFlowReading, matching the
                    // purge branch.
                    if (!_balanceFlowRateReading.Equals(controlStatus.BalanceGasMfcReading))
                    {
                        _balanceFlowRateReading = controlStatus.BalanceGasMfcReading;
                        RaisePropertyChanged(nameof(BalanceFlowRateReading));
                        BasePurgeFlowReading = controlStatus.BalanceGasMfcReading;
                    }

                    break;
                // Sample flow status updates only the sample reading and Gas2Adc.
                case 0x01028006:
                    var flowStatus = status as MercuryGDMSampleFlowStatus;
                    if (!_sampleFlowRateReading.Equals(flowStatus.SampleGasFlowReading))
                    {
                        _sampleFlowRateReading = flowStatus.SampleGasFlowReading;
                        RaisePropertyChanged(nameof(SampleFlowRateReading));
                    }

                    if (_gas2Adc != flowStatus.SampleGasADCReading)
                    {
                        // If the reading is floating point, Convert.ToInt32 rounds to the nearest
                        // integer with halves going to the even number. For example, 2.5 becomes 2
                        // and 3.5 becomes 4.
                        Gas2Adc = System.Convert.ToInt32(flowStatus.SampleGasADCReading);
                    }
                    break;
                // Short status carries gas 2 type, sample gas input, air cool, and the base purge
                // and sample flow readings.
                case 0x01028000:
                    var shortStatus = status as MercuryGDMShortStatus;

                    if (_gas2Type != shortStatus.Gas2Type)
                    {
                        _gas2Type = shortStatus.Gas2Type;
                        RaisePropertyChanged(nameof(Gas2Type));
                    }
                    if (_sampleGasInputState != shortStatus.SampleGasInput)
                    {
                        _sampleGasInputState = shortStatus.SampleGasInput;
                        RaisePropertyChanged(nameof(SampleGasInputState));
                    }
                    if (_airCool != shortStatus.AirCoolState)
                    {
                        _airCool = shortStatus.AirCoolState;
                        RaisePropertyChanged(nameof(AirCool));
                    }
                    // The balance reading is overwritten here only when the base purge reading
                    // changes.
                    if (!_basePurgeFlowReading.Equals(shortStatus.BasePurgeFlowReading))
                    {
                        BasePurgeFlowReading = shortStatus.BasePurgeFlowReading;
                        _balanceFlowRateReading = shortStatus.BasePurgeFlowReading;
                        RaisePropertyChanged(nameof(BalanceFlowRateReading));
                    }
                    // The sample flow reading is updated only when the reported value differs from
                    // the current sample reading.
                    if (!_sampleFlowRateReading.Equals(shortStatus.SampleGasFlowReading))
                    {
                        var val = shortStatus.SampleGasFlowReading;
                        if (_sampleFlowRateReading != val)
                        {
                            _sampleFlowRateReading = shortStatus.SampleGasFlowReading;
                            RaisePropertyChanged(nameof(SampleFlowRateReading));
                        }
                    }
                    break;
                case 0x04028003:    // Crit Data Status (Prop Valve 1 & 2 Current Data)
                    var critdata = status as MercuryGDMCriticalDataStatus;

                    // Both wet line valves take the same wet DAC setting as their FlowSetting, and
                    // both dry valves take the dry setting. Every valve gets the same GasType.
                    // SampleValve is not touched by this status.
                    if (this.WetLineValve1.FlowSetting != critdata.PropValveDACSettingWetLine) { this.WetLineValve1.FlowSetting = (float)critdata.PropValveDACSettingWetLine; }
                    if (this.WetLineValve1.ADCCount != critdata.MFCWet1Counts) { this.WetLineValve1.ADCCount = critdata.MFCWet1Counts; }
                    if (this.WetLineValve1.CorrespondingPropValve != critdata.WetLine1PropValve) { this.WetLineValve1.CorrespondingPropValve = critdata.WetLine1PropValve; }
                    if (this.WetLineValve1.FlowReading != critdata.MFCWet1FlowRate_sccm) { this.WetLineValve1.FlowReading = critdata.MFCWet1FlowRate_sccm; }
                    if(this.WetLineValve1.GasType != critdata.GasType)
                    {
                        this.WetLineValve1.GasType = critdata.GasType;
                    }

                    // The balance valve FlowSetting comes from BalancePurgeSetting. The
                    // BalanceFlowRateSetting getter returns this value on Teweta instruments.
                    if(this.BalanceValve.CorrespondingPropValve != critdata.BalancePropValve) { this.BalanceValve.CorrespondingPropValve = critdata.BalancePropValve; }
                    if(this.BalanceValve.FlowSetting != critdata.BalancePurgeSetting) { this.BalanceValve.FlowSetting = (float)critdata.BalancePurgeSetting; }
                    if (this.BalanceValve.ADCCount != critdata.MFCBalanceCounts) { this.BalanceValve.ADCCount = critdata.MFCBalanceCounts; }
                    if (this.BalanceValve.GasType != critdata.GasType) { this.BalanceValve.GasType = critdata.GasType; }
                    if (this.BalanceValve.FlowReading != critdata.MFCBalanceFlowRate_sccm) { this.BalanceValve.FlowReading = critdata.MFCBalanceFlowRate_sccm; }
                    if (this.BalanceValve.GasType != critdata.GasType) { this.BalanceValve.GasType = critdata.GasType; }

                    if (this.WetLineValve2.CorrespondingPropValve != critdata.WetLine2PropValve) { this.WetLineValve2.CorrespondingPropValve = critdata.WetLine2PropValve; }
                    if (this.WetLineValve2.FlowSetting != critdata.PropValveDACSettingWetLine) { this.WetLineValve2.FlowSetting = critdata.PropValveDACSettingWetLine; }
                    if (this.WetLineValve2.ADCCount != critdata.MFCWet2Counts) { this.WetLineValve2.ADCCount = critdata.MFCWet2Counts; }
                    if (this.WetLineValve2.GasType != critdata.GasType) { this.WetLineValve2.GasType = critdata.GasType; }
                    if (this.WetLineValve2.FlowReading != critdata.MFCWet2FlowRate_sccm) { this.WetLineValve2.FlowReading = critdata.MFCWet2FlowRate_sccm; }

                    if(this.DryLineValve1.CorrespondingPropValve != critdata.DryLine1PropValve) { this.DryLineValve1.CorrespondingPropValve = critdata.DryLine1PropValve; }
                    if(this.DryLineValve1.FlowSetting != critdata.PropValveDACSettingDryLine) { this.DryLineValve1.FlowSetting = (float)critdata.PropValveDACSettingDryLine; }
                    if (this.DryLineValve1.ADCCount != critdata.MFCDry1Counts) { this.DryLineValve1.ADCCount = critdata.MFCDry1Counts; }
                    if (this.DryLineValve1.GasType != critdata.GasType) { this.DryLineValve1.GasType = critdata.GasType; }
                    if (this.DryLineValve1.FlowReading != critdata.MFCDry1FlowRate_sccm) { this.DryLineValve1.FlowReading = critdata.MFCDry1FlowRate_sccm; }

                    if (this.DryLineValve2.CorrespondingPropValve != critdata.DryLine2PropValve) { this.DryLineValve2.CorrespondingPropValve = critdata.DryLine2PropValve; }
                    if (this.DryLineValve2.FlowSetting != critdata.PropValveDACSettingDryLine) { this.DryLineValve2.FlowSetting = (float)critdata.PropValveDACSettingDryLine; }
                    if (this.DryLineValve2.ADCCount != critdata.MFCDry2Counts) { this.DryLineValve2.ADCCount = critdata.MFCDry2Counts; }
                    if (this.DryLineValve2.GasType != critdata.GasType) { this.DryLineValve2.GasType = critdata.GasType; }
                    if (this.DryLineValve2.FlowReading != critdata.MFCDry2FlowRate_sccm) { this.DryLineValve2.FlowReading = critdata.MFCDry2FlowRate_sccm; }

                    // Stored on every critical data status, without comparison.
                    this.PropValveDACSettingWetLine = critdata.PropValveDACSettingWetLine;
                    this.PropValveDACSettingDryLine = critdata.PropValveDACSettingDryLine;
                    this.BalPropValveDACsetting = critdata.BalPropValveDACsetting;

                    break;
                // These Ids need no local update. base.StatusReceived has already received them.
                case 0x01028004:
                    break;
                case 0x01028005:
                    break;
            }
            // Assigns new lists holding the same element references so the setters raise
            // PropertyChanged for Valves and Solenoids after every status. This lets views re-read
            // valve members that changed in place.
            this.Valves = this.Valves.Select(x => x).ToList();
            this.Solenoids = this.Solenoids.Select(x => x).ToList();
        }

        /// <summary>
        /// StartInit and EndInit bracket initialisation. EndInit runs inside the background task
        /// after the stop-on-flow-error query, whether or not that query succeeded, so Init returns
        /// before initialisation ends.
        /// </summary>
        public override void Init()
        {
            StartInit();
            base.Init();

            Task.Factory.StartNew(() =>
            {
                var response = Instrument.SendCommand(new MercuryGDMGetStopOnFlowErrorCommand(), null);
                if (response.Result == InstrumentCommandResult.Success)
                {
                    var update = response.Response as MercuryGDMGetStopOnFlowErrorResponse;
                    // Writes the field rather than the property, because the setter would send a
                    // set command back to the instrument.
                    _stopOnFlowRateError = update.StopOnFlowError;
                    RaisePropertyChanged(nameof(StopOnFlowRateError));
                }

                EndInit();
            });
        }
        /// <summary>
        /// Blocks on SendCommand and returns the calibration points. It returns null when the
        /// command fails or the response is not a MercuryGDMGetCalibrationResponse, so callers must
        /// handle null.
        /// </summary>
        public System.Collections.Generic.Dictionary<float, float> GetCalibrationTable(uint sensorNumber, CalibrationGasType gas)
        {
            System.Collections.Generic.Dictionary<float, float> ret = null;
            MercuryGDMGetCalibration cmd = new MercuryGDMGetCalibration() {
                SensorNumber = sensorNumber,
                GasType = gas
            };

            var response = Instrument.SendCommand(cmd, null);
            if (response.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug(string.Format("Failed to get the GDM calibration from the instrument: Sensor {0}, Gas Type {1}", sensorNumber, gas),true);
            }
            else
            {
                MercuryGDMGetCalibrationResponse gDMGetCalibrationResponse = response.Response as MercuryGDMGetCalibrationResponse;
                if (gDMGetCalibrationResponse != null)
                {
                    ret = gDMGetCalibrationResponse.CalibrationPoints;
                }
                else
                {
                    Instrument.Log.Debug("FAILED TO CAST RESPONSE TO GDM GET CALIBRATION RESPONSE");
                }
            }

            return ret;
        }

        /// <summary>
        /// Sends the same balance valve voltage command that SetValveVoltage uses for BalanceValve,
        /// on a background task. No local value is stored, and a failure is only logged.
        /// </summary>
        public void SetBalanceVoltage(float voltage)
        {
            this.Instrument.Log.Debug("Setting Balance Valve Voltage to: " + voltage.ToString());

            Task.Factory.StartNew(() =>
            {

                var cmd = new MercuryGDMSetBalanceValveVoltageCommand { Voltage = voltage };
                var response = Instrument.SendCommand(cmd, null);
                if (response.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to Set the Balance Voltage on the instrument");
                }

            });
        }
        /// <summary>
        /// Sample valve counterpart of SetBalanceVoltage, with the same fire-and-forget behaviour.
        /// </summary>
        public void SetSampleValveVoltage(float voltage)
        {
            this.Instrument.Log.Debug("Setting Sample Valve Voltage to: " + voltage.ToString());

            Task.Factory.StartNew(() =>
            {
                var cmd = new MercuryGDMSetSampleValveVoltageCommand { Voltage = voltage };
                var response = Instrument.SendCommand(cmd, null);
                if (response.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to Set the Sample Voltage on the instrument");
                }

            });
        }

        /// <summary>
        /// Chooses the command by valve identity. Either wet valve sends one wet line command that
        /// carries no valve index. Either dry valve sends the dry line command, and BalanceValve
        /// sends the balance command. For SampleValve or any other object no branch matches, and
        /// nothing is sent or logged.
        /// </summary>
        public virtual void SetFlowRateSetting(IPropValve valve, float flowRate)
        {
            if (valve == this.WetLineValve1 || valve == this.WetLineValve2)
            {
                this.Instrument.Log.Debug("Setting Wet line Valve flow rate setting to: " + flowRate.ToString());

                Task.Factory.StartNew(() =>
                {
                    MercuryGDMSetWetLineFlowRateCommand cmd = new MercuryGDMSetWetLineFlowRateCommand();
                    cmd.FlowRate = flowRate;
                    if (Instrument.SendCommand(cmd, null).Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Wet line flow rate setting on the instrument");
                    }
                });
            }
            else if (valve == this.DryLineValve1 || valve == this.DryLineValve2)
            {
                this.Instrument.Log.Debug("Setting Dry Valve flow rate setting to: " + flowRate.ToString());

                Task.Factory.StartNew(() =>
                {
                    MercuryGDMSetDryLineFlowRateCommand cmd = new MercuryGDMSetDryLineFlowRateCommand();
                    cmd.FlowRate = flowRate;
                    if (Instrument.SendCommand(cmd, null).Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Dry line flow rate setting on the instrument");
                    }
                });
            }
            else if (valve == this.BalanceValve)
            {
                this.Instrument.Log.Debug("Setting Balance Valve flow rate setting to: " + flowRate.ToString());
                
                Task.Factory.StartNew(() =>
                {
                    MercuryGDMSetBalanceFlowRateCommand cmd = new MercuryGDMSetBalanceFlowRateCommand();
                    cmd.FlowRate = flowRate;
                    if (Instrument.SendCommand(cmd, null).Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Balance line flow rate setting on the instrument");
                    }
                });
            }
        }        

        /// <summary>
        /// Sorts the points by key before building the command's dictionary. For example, a table
        /// given as {2.0: a, 0.5: b} is inserted as 0.5 then 2.0. Blocks until the instrument
        /// answers and returns true only on Success. A null dictionary throws from OrderBy.
        /// </summary>
        public bool SetCalibrationTable(uint sensorNumber, CalibrationGasType gas, System.Collections.Generic.Dictionary<float, float> values)
        {
            var orderedValues = values.OrderBy(x => x.Key);
            MercuryGDMSetCalibration cmd = new MercuryGDMSetCalibration() { 
                SensorNumber = sensorNumber,
                GasType = gas,
                CalibrationPoints = orderedValues.ToDictionary(x => x.Key,x => x.Value)
            };

            var response = Instrument.SendCommand(cmd, null);
            if (response.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug(string.Format("Failed to set the GDM calibration to the instrument: Sensor {0}, Gas Type {1}", sensorNumber, gas),true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Dispatches by valve identity like SetFlowRateSetting, but also handles SampleValve. Wet
        /// and dry valves are sent as line DAC voltages shared by both valves of that line.
        /// </summary>
        public virtual void SetValveVoltage(IPropValve valve, float voltage)
        {
            if (valve == this.BalanceValve)
            {
                this.Instrument.Log.Debug("Setting Balance Valve Voltage to: " + voltage.ToString());

                Task.Factory.StartNew(() =>
                {
                    var cmd = new MercuryGDMSetBalanceValveVoltageCommand { Voltage = voltage };
                    var response = Instrument.SendCommand(cmd, null);
                    if (response.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Balance Voltage on the instrument");
                    }
                });
            }
            else if (valve == this.SampleValve)
            {
                this.Instrument.Log.Debug("Setting Sample Valve Voltage to: " + voltage.ToString());

                Task.Factory.StartNew(() =>
                {
                    var cmd = new MercuryGDMSetSampleValveVoltageCommand { Voltage = voltage };
                    var response = Instrument.SendCommand(cmd, null);
                    if (response.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Sample Voltage on the instrument");
                    }
                });
            }
            else if (valve == this.WetLineValve1 || valve == this.WetLineValve2)
            {                
                this.Instrument.Log.Debug("Setting Wet line Valve Voltage to: " + voltage.ToString());

                Task.Factory.StartNew(() =>
                {
                    MercuryGDMSetWetLineDACCommand cmd = new MercuryGDMSetWetLineDACCommand();

                    cmd.DACVolatage = voltage;
                    if (Instrument.SendCommand(cmd, null).Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Wet line Voltage on the instrument");
                    }
                });
            }
            else if (valve == this.DryLineValve1 || valve == this.DryLineValve2)
            {
                this.Instrument.Log.Debug("Setting Dry Valve Voltage to: " + voltage.ToString());
                Task.Factory.StartNew(() =>
                {
                    MercuryGDMSetDryLineDACCommand cmd = new MercuryGDMSetDryLineDACCommand();
                    cmd.DACVolatage = voltage;
                    if (Instrument.SendCommand(cmd, null).Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Dry line Voltage on the instrument");
                    }
                });
            }
            // Runs on every call, whether or not a branch matched. The DAC values come from the
            // last critical data status, not from the voltage just queued, because the background
            // send may not have completed.
            this.Instrument.Log.Debug("Voltage: " + voltage.ToString() + " Wet DAC voltage: " + this.PropValveDACSettingWetLine.ToString() + " Dry DAC Voltage: " + this.PropValveDACSettingDryLine.ToString() + " Balance DAC Voltage: " + this.BalPropValveDACsetting.ToString()) ;
        }

        /// <summary>
        /// Public route to the protected Optional setter.
        /// </summary>
        public void SetOptional(bool isOptional)
        {
            Optional = isOptional;
        }

        /// <summary>
        /// Always true for this node, whatever Optional holds.
        /// </summary>
        public override bool RequiredForExperiment => true;
        /// <summary>
        /// Template from which the constructor builds each of the six PropValve instances.
        /// </summary>
        private readonly IPropValve propValve;
    }
}
