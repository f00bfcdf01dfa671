/*
 * Drives the TGA cortex of a Mercury instrument by sending typed commands and caching the answers
 * as observable properties. The constructor registers the command, status and action-status
 * definitions that the later sends and StatusReceived rely on. Init loads the gas table, the gas
 * assigned to each line, the refined model and the model-specific standby or 750 conditions.
 * Setters send a command and log it, and when the instrument reports the matching action status,
 * StatusReceived re-reads the affected values so the cache follows the hardware. Procedure methods
 * read and write procedures by fixed command ids, either blocking or through a background task and
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentRuboTGA.ProcedureClasses;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using System.Threading.Tasks;
using CalroVex.ThermalResources.Properties;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentGartanorTypesTga.Statuses;

namespace CalroVex.InstrumentRuboTGA.Nodes
{
    /// <summary>
    /// Cortex node for the TGA family; model checks pick how many gas lines and which condition
    /// commands and signal lists apply.
    /// </summary>
    public class TGACortexNode : MercuryCortexNode, IRuboTgaCortex
    {
        /// <summary>
        /// Backing field for WeightCalData so its setter can raise a change notification.
        /// </summary>
        private GetWeightCalResponse _weightCalData;
        /// <summary>
        /// Every definition must be registered here before any method sends that command type or
        /// receives that status.
        /// </summary>
        public TGACortexNode(IMercuryInstrument instrument)
            : base(instrument)
        {
            // Keys are gas line numbers 1 to 4 and values are gas ids; filled by Init and
            // GetLineGasConfiguration.
            GasLineDictionary = new Dictionary<int, int>();
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "StartTareProcessCommand", new StartTareProcessCommand()) { ResponseTimeout = 10000 });
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "SetLineGasCommand", new SetLineGasCommand()) { ResponseTimeout = 10000 });
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "GetLineGasCommand", new GetLineGasCommand(), new GetLineGasResponse()) { ResponseTimeout = 10000 });
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "GetStandbyConditionsCommand", new GetStandbyConditionsCommand(), new GetStandbyConditionsResponse()) { ResponseTimeout = 10000 });
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "SetStandbyConditionsCommand", new SetStandbyConditionsCommand()) { ResponseTimeout = 10000 });
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "GetConditions750Command", new GetConditions750Command(), new GetConditions750Response()) { ResponseTimeout = 10000 });
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "SetStandbyConditions750Command", new SetStandbyConditions750Command()) { ResponseTimeout = 10000 });
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "SetRoomConditions750Command", new SetRoomConditions750Command()) { ResponseTimeout = 10000 });
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "GetGasTypeTableCommand", new GetGasTypeTableCommand(), new GetGasTypeTableResponse()) { ResponseTimeout = 10000 });

            // The modify-procedure type is registered both as a plain set and, below, as the reply
            // shape for a generic get.
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "TGACmdModifyProcedureCommand", new TGACmdModifyProcedureCommand()) { ResponseTimeout = 10000 });
            // The get is a MercuryGenericGet with id 33554434, and its reply is parsed into a
            // TGACmdModifyProcedureCommand; GetModifiedProcedure sends the same id and name.
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "TGACmdGetModifyProcedureCommand", new MercuryGenericGet(33554434, "TGACmdGetModifyProcedureCommand"), 
                                                                new TGACmdModifyProcedureCommand()) 
                                                                { ResponseTimeout = 10000 });

            Instrument.AddCommandDefinition(new TGACmdSetRoomTemperatureCommand(), null);
            Instrument.AddCommandDefinition(new TGACmdGetRoomTemperatureCommand(), new TGACmdGetRoomTemperatureResponse());

            // Status definition for the weight calibration status that StatusReceived matches by
            // id.
            this.Instrument.AddStatusDefinition(this, (IMercuryStatus)new WeightCalibrationStatus());
            // Action-status definitions for these four set commands let StatusReceived see their
            // completion and refresh the cached values they change.
            this.Instrument.AddActionStatusDefinition(this, (MercuryCommand)new SetLineGasCommand());
            this.Instrument.AddActionStatusDefinition(this, (MercuryCommand)new SetStandbyConditionsCommand());
            this.Instrument.AddActionStatusDefinition(this, (MercuryCommand)new SetStandbyConditions750Command());
            this.Instrument.AddActionStatusDefinition(this, (MercuryCommand)new SetRoomConditions750Command());

            Instrument.AddCommandDefinition(new GartanorCmdSetTemperatureCalibrationCommand(), null);
            Instrument.AddCommandDefinition(new GartanorCmdGetTemperatureCalibrationCommand(), new RuboCmdGetTemperatureCalibrationResponse());
            Instrument.AddCommandDefinition(new GartanorCmdSetTemperatureCalibrationPolynomialCommand(), null);
            Instrument.AddCommandDefinition(new GartanorCmdGetTemperatureCalibrationPolynomialCommand(), new RuboCmdGetTemperatureCalibrationPolynomialResponse());

            // Maps each supported calibration type to its get and set request pair; temperature
            // uses the polynomial commands, not the plain calibration ones registered above.
            SupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>{
               { CalibrationTypes.Temperature, new MercuryCalibrationCommand { GetRequest = new GartanorCmdGetTemperatureCalibrationPolynomialCommand(), SetRequest = new GartanorCmdSetTemperatureCalibrationPolynomialCommand() } },
               { CalibrationTypes.RoomTemperature, new MercuryCalibrationCommand { GetRequest = new TGACmdGetRoomTemperatureCommand(), SetRequest = new TGACmdSetRoomTemperatureCommand() } }
            };
        }

        #region IRuboTgaCortex Implementation
        /// <summary>
        /// Set only by StatusReceived when a status with id 0x0302A008 arrives.
        /// </summary>
        public WeightCalibrationStatus WeightCalibrationStatus { get; private set; }
        /// <summary>
        /// Stays null until the gas type table command in Init succeeds; SupportedGases and the
        /// SetLineGas log read it with that in mind.
        /// </summary>
        public List<GartanorGasTypeRecord> GasTypeRecords { get; private set; }

        public GetWeightCalResponse WeightCalData
        {
            get => _weightCalData;
            // Raises a change notification on each assignment, unlike the other cached properties
            // here.
            private set { _weightCalData = value; RaisePropertyChanged(nameof(WeightCalData)); }
        }

        public StandbyConditions StandbyConditions { get; private set; }
        public Dictionary<int, int> GasLineDictionary { get; private set; }

        /// <summary>
        /// Sends every field of sc as one command, logs the values and returns whether the command
        /// succeeded; the cached StandbyConditions is refreshed later, when the action status
        /// arrives in StatusReceived.
        /// </summary>
        public bool SetStandbyConditions(StandbyConditions sc)
        {
            return StartNew(() =>
            {
                InstrumentCommand ic = Instrument.SendCommand(new SetStandbyConditionsCommand()
                {
                    GasLine = sc.GasLine,
                    Flow = sc.Flow,
                    Pressure = sc.Pressure,
                    Temperature = sc.Temperature,
                    FlowOff = sc.FlowOff,
                    HeaterOff = sc.HeaterOff,
                    PControlOff = sc.PControlOff,
                    RoomGasLine = sc.RoomGasLine,
                    RoomFlow = sc.RoomFlow,
                    RoomPressure = sc.RoomPressure,
                    RoomTemperature = sc.RoomTemperature
                });
                // Logged whether or not the command succeeded; only the return value reflects the
                // result.
                Instrument.Log.Info(2550, string.Format(Resources.StandbyConditionsChanged, sc.GasLine, sc.Flow, sc.Pressure, sc.Temperature, sc.FlowOff, sc.HeaterOff, sc.PControlOff, sc.RoomGasLine, sc.RoomFlow, sc.RoomPressure, sc.RoomTemperature));
                return ic.Result == InstrumentCommandResult.Success;
            });
        }

        /// <summary>
        /// The bool built by the task is discarded here, so callers learn of the change only
        /// through StatusReceived refreshing GasLineDictionary.
        /// </summary>
        public void SetLineGas(int gasLine, int gasNumber)
        {
            StartNew(() =>
            {
                InstrumentCommand ic = Instrument.SendCommand(new SetLineGasCommand()
                {
                    GasLine = gasLine,
                    GasNumber = gasNumber
                });
                // GasTypeRecords is searched for the record whose Id is gasNumber, and
                // is read whether or not the command succeeded.
                Instrument.Log.Info(2551, string.Format(Resources.LineGasChanged, gasLine, GasTypeRecords?.FirstOrDefault(r => r.Id == gasNumber)?.Name));
          return ic.Result == InstrumentCommandResult.Success;
            });
        }

        /// <summary>
        /// Builds a gas id to name map of the gases the table allows on the given line, returning
        /// an empty map when the table is not loaded, the line is unknown or the map cannot be
        /// built.
        /// </summary>
        public Dictionary<int, string> SupportedGases(int lineNumber)
        {
            if (GasTypeRecords == null)
            {
                return new Dictionary<int, string>();
            }

            IEnumerable<GartanorGasTypeRecord> supportedGas = null;

            switch (lineNumber)
            {
                case 1:
                    supportedGas = GasTypeRecords.Where(record => record.IsGasLine1Supported);
                    break;

                case 2:
                    supportedGas = GasTypeRecords.Where(record => record.IsGasLine2Supported);
                    break;

                case 3:
                    supportedGas = GasTypeRecords.Where(record => record.IsGasLine3Supported);
                    break;

                case 4:
                    if (Model == MercuryInstrumentModels.RuboTGA750 || Model == MercuryInstrumentModels.RuboTGA7500)
                    {
                        supportedGas = GasTypeRecords.Where(record => record.IsGasLine4Supported);
                    }
                    break;
            }

            // The filter is lazy, so it runs inside this try when ToDictionary enumerates it.
            try
            {
                if (supportedGas == null)
                {
                    return new Dictionary<int, string>();
                }

                // ToDictionary throws on a repeated id, for example two records with Id 3, and the
                // catch then returns an empty map instead of a partial one.
                return supportedGas.Select(r => System.Tuple.Create(r.Id, r.Name)).ToDictionary(x => x.Item1, x => x.Item2);
            }
            catch (Exception)
            {
                return new Dictionary<int, string>();
            }
        }

        /// <summary>
        /// Sends the tare start command in the background; the completion callback is empty, so its
        /// result is not used here.
        /// </summary>
        public void StartTareProcess()
        {
            StartNew<InstrumentCommand>(() =>
            {
                var ic = SendStartTareProcessCommand();
                return ic;
                
            }, (ic) =>
            {
            });
        }
        #endregion


        #region #7
        /// <summary>
        /// Both 750 properties come from one GetConditions750 reply, split into a standby and a
        /// room view.
        /// </summary>
        public Conditions750 StandbyConditions750 { get; private set; }
        public Conditions750 RoomConditions750 { get; private set; }

        /// <summary>
        /// Sends pressure, temperature, heater and pressure-control flags and the gas lines, logs
        /// them and returns whether the command succeeded.
        /// </summary>
        public bool SetStandbyConditions750(Conditions750 condition)
        {
            return StartNew(() =>
            {
                var ic = Instrument.SendCommand(new SetStandbyConditions750Command()
                {
                    Pressure = condition.Pressure,
                    Temperature = condition.Temperature,
                    HeaterOff = condition.HeaterOff,
                    PControlOff = condition.PControlOff,
                    GasLines = condition.GasLines,
                });
                Instrument.Log.Info(2552, string.Format(Resources.StandbyConditionsChanged750, condition.Pressure, condition.Temperature, condition.HeaterOff, condition.PControlOff));
                // Each gas line gets its own log entry with code 2554, after the summary entry.
                foreach (var gasLine in condition.GasLines)
                {
                    Instrument.Log.Info(2554, string.Format(Resources.GasLineChanged, gasLine.Enabled, gasLine.Flow, gasLine.Slop));
                }
                return ic.Result == InstrumentCommandResult.Success;
            });
        }

        /// <summary>
        /// The room command carries only pressure, temperature and gas lines; it is logged and its
        /// success returned the same way as the standby variant.
        /// </summary>
        public bool SetRoomConditions750(Conditions750 condition)
        {
            return StartNew(() =>
            {
                var ic = Instrument.SendCommand(new SetRoomConditions750Command()
                {
                    Pressure = condition.Pressure,
                    Temperature = condition.Temperature,
                    GasLines = condition.GasLines,
                });
                Instrument.Log.Info(2553, string.Format(Resources.RoomConditionsChanged750, condition.Pressure, condition.Temperature, condition.HeaterOff, condition.PControlOff));
                foreach (var gasLine in condition.GasLines)
                {
                    Instrument.Log.Info(2554, string.Format(Resources.GasLineChanged, gasLine.Enabled, gasLine.Flow, gasLine.Slop));
                }
                return ic.Result == InstrumentCommandResult.Success;
            });
        }

        #endregion
        private void GetLineGasConfiguration()
        {
            StartNew(() =>
            {

                InstrumentCommand ic = Instrument.SendCommand(new GetLineGasCommand()
                {
                    GasLine = 1
                });
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    var response = ic.Response as GetLineGasResponse;
                    GasLineDictionary[1] = response.GasId;
                }

                ic = Instrument.SendCommand(new GetLineGasCommand()
                {
                    GasLine = 2
                });
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    var response = ic.Response as GetLineGasResponse;
                    GasLineDictionary[2] = response.GasId;
                }

                ic = Instrument.SendCommand(new GetLineGasCommand()
                {
                    GasLine = 3
                });
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    var response = ic.Response as GetLineGasResponse;
                    GasLineDictionary[3] = response.GasId;
                }

                if (Model == MercuryInstrumentModels.RuboTGA750 || Model == MercuryInstrumentModels.RuboTGA7500)
                {
                    ic = Instrument.SendCommand(new GetLineGasCommand()
                    {
                        GasLine = 4
                    });
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        var response = ic.Response as GetLineGasResponse;
                        GasLineDictionary[4] = response.GasId;
                    }
                }
                // Notified once after all lines are read, even if some reads failed.
                RaisePropertyChanged("GasLineDictionary");
                // Reflects only the last command sent, so an earlier failed line does not change
                // the result.
                return (ic.Result == InstrumentCommandResult.Success);
            });
        }
        /// <summary>
        /// Called from StatusReceived after a SetStandbyConditionsCommand action status;
        /// StandbyConditions is replaced only on success.
        /// </summary>
        private void GetStandbyConditions()
        {
            StartNew(() =>
            {
                InstrumentCommand ic = Instrument.SendCommand(new GetStandbyConditionsCommand());
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    StandbyConditions = new StandbyConditions(ic.Response as GetStandbyConditionsResponse);
                }
                return (ic.Result == InstrumentCommandResult.Success);
            });
        }
        /// <summary>
        /// Sends GetCalibrationFactor and stores the reply through the notifying WeightCalData
        /// setter on success.
        /// </summary>
        public void GetWeightCalData()
        {
            StartNew(() =>
            {
                InstrumentCommand ic = Instrument.SendCommand(new GetCalibrationFactor());
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    WeightCalData = ic.Response as GetWeightCalResponse;
                }
                return (ic.Result == InstrumentCommandResult.Success);
            });
        }
        /// <summary>
        /// One reply feeds both condition sets, built with the "standby" and "room" selectors.
        /// </summary>
        private void GetConditions750()
        {
            StartNew(() =>
            {
                InstrumentCommand ic = Instrument.SendCommand(new GetConditions750Command());
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    StandbyConditions750 = new Conditions750(ic.Response as GetConditions750Response, "standby");
                    RoomConditions750 = new Conditions750(ic.Response as GetConditions750Response, "room");
                }
                return (ic.Result == InstrumentCommandResult.Success);
            });
        }
        /// <summary>
        /// Both features are reported off for this node and their setters ignore any value.
        /// </summary>
        public override bool IsHiResEnabled { get { return false; } protected set { } }
        public override bool IsDtaEnabled { get { return false; } protected set { } }
        /// <summary>
        /// StartInit runs before base.Init and EndInit runs at the end of the background task.
        /// </summary>
        public override void Init()
        {
            StartInit();
            base.Init();
            // Queries run in sequence and each is independent: a failure leaves its property or
            // dictionary entry unchanged and the next query still runs.
            StartNew(() =>
            {
                InstrumentCommand ic = Instrument.SendCommand(new GetGasTypeTableCommand());
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    var response = ic.Response as GetGasTypeTableResponse;
                    GasTypeRecords = response.GasTypeRecords;
                }

                ic = Instrument.SendCommand(new GetLineGasCommand()
                {
                    GasLine = 1
                });
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    var response = ic.Response as GetLineGasResponse;
                    GasLineDictionary[1] = response.GasId;
                }

                ic = Instrument.SendCommand(new GetLineGasCommand()
                {
                    GasLine = 2
                });
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    var response = ic.Response as GetLineGasResponse;
                    GasLineDictionary[2] = response.GasId;
                }

                ic = Instrument.SendCommand(new GetLineGasCommand()
                {
                    GasLine = 3
                });
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    var response = ic.Response as GetLineGasResponse;
                    GasLineDictionary[3] = response.GasId;
                }
                // When only the generic model is known, the instrument is asked for its exact
                // model before the model-specific checks below, which read Model again.
                if (Model == MercuryInstrumentModels.RuboTGA)
                {
                    ic = Instrument.SendCommand(new MercuryGetInstrumentModelCommand());
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        var response = ic.Response as MercuryGetInstrumentModelCommandResponse;
                        _model = response.Model;
                        RaisePropertyChanged(nameof(Model));
                    }
                }
                // Only the 75 model uses the single standby conditions command.
                if (Model == MercuryInstrumentModels.RuboTGA75)
                {
                    ic = Instrument.SendCommand(new GetStandbyConditionsCommand());
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        StandbyConditions = new StandbyConditions(ic.Response as GetStandbyConditionsResponse);
                    }
                }
                if (Model == MercuryInstrumentModels.RuboTGA750 || Model == MercuryInstrumentModels.RuboTGA7500)
                {
                    ic = Instrument.SendCommand(new GetLineGasCommand()
                    {
                        GasLine = 4
                    });
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        var response = ic.Response as GetLineGasResponse;
                        GasLineDictionary[4] = response.GasId;
                    }
                    ic = Instrument.SendCommand(new GetConditions750Command());
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        StandbyConditions750 = new Conditions750(ic.Response as GetConditions750Response, "standby");
                        RoomConditions750 = new Conditions750(ic.Response as GetConditions750Response, "room");
                    }
                }

                EndInit();
                // The result is that of the last command sent, which depends on the model.
                return (ic.Result == InstrumentCommandResult.Success);
            });
        }

        /// <summary>
        /// Both modulated lists return the same TGA list regardless of model.
        /// </summary>
        public override List<int> GetModulatedBasicSignals()
        {
            return RuboTgaSignalLists.ModulatedTGASignals;
        }

        public override List<int> GetModulatedExtendedSignals()
        {
            return RuboTgaSignalLists.ModulatedTGASignals;
        }

        /// <summary>
        /// A model not matched here, such as the generic model before Init refines it, gets
        /// ExtendedList75.
        /// </summary>
        public override List<int> GetBasicSignals()
        {
            switch (Model)
            {
                case MercuryInstrumentModels.RuboTGA75:
                    return RuboTgaSignalLists.StandardCustomList75;
                case MercuryInstrumentModels.RuboTGA750:
                    return RuboTgaSignalLists.StandardCustomList750;
                case MercuryInstrumentModels.RuboTGA7500:
                    return RuboTgaSignalLists.StandardCustomList7500;
                default:
                    return RuboTgaSignalLists.ExtendedList75;
            }
        }

        /// <summary>
        /// Same model mapping as GetBasicSignals, using the extended lists.
        /// </summary>
        public override List<int> GetExtendedSignals()

        {
            switch (Model)
            {
                case MercuryInstrumentModels.RuboTGA75:
                    return RuboTgaSignalLists.ExtendedList75;
                case MercuryInstrumentModels.RuboTGA750:
                    return RuboTgaSignalLists.ExtendedList750;
                case MercuryInstrumentModels.RuboTGA7500:
                    return RuboTgaSignalLists.ExtendedList7500;
                default:
                    return RuboTgaSignalLists.ExtendedList75;
            }
        }

        /// <summary>
        /// Base handling runs first, then action statuses for the registered set commands trigger a
        /// background re-read of the values they change.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);

            if (status is MercuryActionStatus)
            {
                MercuryActionStatus mas = status as MercuryActionStatus;
                if (mas.Command is SetLineGasCommand)
                {
                    GetLineGasConfiguration();
                }

                if (mas.Command is SetStandbyConditionsCommand)
                {
                    GetStandbyConditions();
                }
                // Either 750 setter refreshes both standby and room 750 conditions, since one
                // command returns both.
                if (mas.Command is SetRoomConditions750Command || mas.Command is SetStandbyConditions750Command)
                {
                    GetConditions750();
                }
            }
            switch (status.Id)
            {
                // This id is the one given to the status registered as WeightCalibrationStatus in
                // the constructor.
                case 0x0302A008:
                    WeightCalibrationStatus = status as WeightCalibrationStatus;
                    RaisePropertyChanged("WeightCalibrationStatus");
                    break;
            }
        }
        /// <summary>
        /// Returns true at once; the send result is delivered only through onCompletion.
        /// </summary>
        public override bool ModifyProcedure(IMercuryProcedure procedure, Action<bool, InstrumentCommand> onCompletion = null)
        {
            var id = procedure.Id;
            // The caller's procedure keeps the id 33619970 until the background send finishes and
            // the saved id is put back.
            procedure.Id = 33619970;
            Task.Factory.StartNew(() =>
            {
                procedure.Id = 33619970;
                // Sending the procedure object itself makes it the command body, using the id set
                // just before.
                var ic = Instrument.SendCommand(procedure);
                onCompletion?.Invoke(ic.Result == InstrumentCommandResult.Success, ic);
                procedure.Id = id;
            });
            return true;
        }

        /// <summary>
        /// With a callback the send runs in the background and this returns null at once; without
        /// one it blocks and returns the reply, or null on failure.
        /// </summary>
        public override IMercuryProcedure GetModifiedProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // NotifyCommunicationsFailure is turned off for this read.
                    var ic = Instrument.SendCommand(new MercuryGenericGet(33554434, "TGACmdGetModifyProcedureCommand") { NotifyCommunicationsFailure = false });
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        // A reply of another type gives null but is still reported to the callback
                        // as success.
                        var resultProcedure = ic.Response as TGACmdModifyProcedureCommand;
                        onCompletion(true, resultProcedure);
                    }
                    else
                    {
                        onCompletion(false, null);
                    }
                });
            }
            else
            {
                var ic = Instrument.SendCommand(new MercuryGenericGet(33554434, "TGACmdGetModifyProcedureCommand") { NotifyCommunicationsFailure = false });
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    procedure = ic.Response as TGACmdModifyProcedureCommand;
                }
            }
            return procedure;
        }

        /// <summary>
        /// Same blocking or callback pattern as GetModifiedProcedure, using generic get id
        /// 33554433.
        /// </summary>
        public override IMercuryProcedure GetInitialProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(() =>
                {
                    var ic = Instrument.SendCommand(new MercuryGenericGet(33554433, "TGACmdGetProcedureAction"));
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        var resultProcedure = ic.Response as IMercuryProcedure;
                        onCompletion?.Invoke(true, resultProcedure);
                    }
                    else
                    {
                        onCompletion?.Invoke(false, null);
                    }
                    return;
                });
            }
            else
            {
                var ic = Instrument.SendCommand(new MercuryGenericGet(33554433, "TGACmdGetProcedureAction"));
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    procedure = ic.Response as IMercuryProcedure;
                }
            }
            return procedure;
        }

        /// <summary>
        /// Prefers the modified procedure and falls back to the initial one when that read gives
        /// null; the callback form reports success as a non-null result.
        /// </summary>
        public override IMercuryProcedure GetProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // The helper calls have no callback, so they block inside this task and return
                    // their result directly.
                    procedure = GetModifiedProcedure();
                    if (procedure == null)
                    {
                        procedure = GetInitialProcedure();
                    }
                    onCompletion(procedure != null, procedure);
                });
            }
            else
            {
                procedure = GetModifiedProcedure();
                if (procedure == null)
                {
                    procedure = GetInitialProcedure();
                }
            }
            return procedure;
        }

		/// <summary>
		/// Used by StartTareProcess so the tare send runs inside its background task.
		/// </summary>
		private InstrumentCommand SendStartTareProcessCommand()
        {
            var ic = Instrument.SendCommand(new StartTareProcessCommand());
            return ic;
        }
    }
}
