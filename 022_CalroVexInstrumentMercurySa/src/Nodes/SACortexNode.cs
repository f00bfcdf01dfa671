/*
 * Wraps the SA node of a Cortex instrument: it registers this node's get/set command and action
 * definitions, then exposes the makeup pump, heat exchanger, saturator-fluid and auxiliary-gas
 * stop options as properties that send a command on each change. Setters change the backing field
 * first, send the set command, restore the old value if the send fails, and only log and raise
 * PropertyChanged on success. Init reads the four settings back from the instrument on a
 * background task between StartInit and EndInit. StatusReceived parses real-time flow signals and,
 * after an action report for a pump or heat-exchanger set, re-reads that value so the property
 * follows the device. Procedures are read with generic get commands and written by sending the
 * procedure itself under the modify command id.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercurySa.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.ThermalResources.Properties;
using System.Linq;
using System.Threading.Tasks;
namespace CalroVex.InstrumentMercurySa.Nodes
{
    #region Description
    /// <summary>
    /// This Class allow us to communicate with the SA Node in Cortex Instrument. And encapsulate all the element and commands related to SA Cortex.
    /// </summary>
    #endregion
    public class SACortexNode : MercuryCortexNode, ISACortexNode
    {
        /// <summary>
        /// Instrument command ids: the two get ids go into MercuryGenericGet requests,
        /// ModifyProcedureCommandId is written into a procedure before it is sent, and the two set
        /// ids are registered as action statuses and matched again in StatusReceived.
        /// </summary>
        private const uint GetProcedureCommandId = 67108865u;
        private const uint GetModifyProcedureCommandId = 67108866u;
        private const uint ModifyProcedureCommandId = 67174402u;
        private const uint SetMakeupPumpEnableCommandId = 67174403u;
        private const uint SetHeatExchangerEnableCommandId = 33619982u;

        /// <summary>
        /// Event ids passed to Instrument.Log.Info when the matching setter succeeds.
        /// </summary>
        private const ushort MakeupPumpEnableChangedLogId = 2560;
        private const ushort HeatExchangerEnableChangedLogId = 2573;
        private const ushort SaturatorOptionChangedLogId = 2574;
        private const ushort AuxGasConcOptionChangedLogId = 2575;

        /// <summary>
        /// Backing fields; the four device settings keep these defaults until the background task
        /// in Init reads them, and keep them when a read fails.
        /// </summary>
        float _totalFlowRate = 0;
        float _balanceFlowRate = 0;
        bool _isHiResEnabled;
        bool _pumpEnable;
        bool _heatExchangerEnable = false;
        StopRunEnum _saturatorOption = StopRunEnum.ContinueRunningQueue;
        StopRunEnum _auxGasConcOption = StopRunEnum.ContinueRunningQueue;

        /// <summary>
        /// Readings equal to any of these values are dropped by the flow-rate setters, so the last
        /// good value stays visible. NaN is caught too, because List.Contains compares with
        /// float.Equals, which treats NaN as equal to NaN even though == does not.
        /// </summary>
        List<float> _badValues = new List<float>() { 1e+37f, 1.01e+37f, 1.02e+37f, 1.03e+37f, float.NaN, float.NegativeInfinity, float.PositiveInfinity };
        #region Constructor
        /// <summary>
        /// This constructor is the base of all operations with the Instrument.
        /// It is overridden because this node has some special commands
        /// </summary>
        /// <param name="instrument">The Instrument that create this node</param>
        #endregion
        public SACortexNode(IMercuryInstrument instrument) : base(instrument)
        {
            //SET PROCEDURE COMMAND
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "SACmdModifyProcedureCommand", new SACmdModifyProcedureCommand(), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            //GET PROCEDURE COMMAND
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "SACmdGetModifyProcedureCommand", new MercuryGenericGet(GetModifyProcedureCommandId, "SACmdGetModifyProcedureCommand"), new SACmdModifyProcedureCommand(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            //SASetMakeupPumpEnableCommand
            Instrument.AddCommandDefinition(new SASetMakeupPumpEnableCommand(), null, 10000, null);

            //SASetStopOnSauratorFluidCommand
            Instrument.AddCommandDefinition(new SASetStopOnSauratorFluidCommand(), null, 10000, null);

            //SASetStopOnAuxGasConcCommand
            Instrument.AddCommandDefinition(new SASetStopOnAuxGasConcCommand(), null, 10000, null);

            // The heat-exchanger set and get use Mercury command types, unlike the SA types
            // registered around them; their set id is the one StatusReceived watches.
            Instrument.AddCommandDefinition(new MercuryCmdSetHeatExchangerEnableCommand(), null, 10000, null);

            //SAGetMakeupPumpEnableCommand
            Instrument.AddCommandDefinition(new SAGetMakeupPumpEnable(), new SAGetMakeupPumpEnableResponse(), 10000, null);

            //SAGetStopOnSauratorFluidCommand
            Instrument.AddCommandDefinition(new SAGetStopOnSauratorFluidCommand(), new SAGetStopOnSauratorFluidResponse(), 10000, null);

            //SAGetStopOnAuxGasConcCommand
            Instrument.AddCommandDefinition(new SAGetStopOnAuxGasConcCommand(), new SAGetStopOnAuxGasConcResponse(), 10000, null);
            Instrument.AddCommandDefinition(new MercuryCmdGetHeatExchangerEnableCommand(), new MercuryCmdGetHeatExchangerEnableCommandResponse(), 10000, null);


            // Registering these two ids as action statuses lets StatusReceived see the
            // instrument's action reports for the pump and heat-exchanger set commands.
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(SetMakeupPumpEnableCommandId, "SASetMakeupPumpEnableCommand"));
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(SetHeatExchangerEnableCommandId, "MercuryCmdSetHeatExchangerEnableCommand"));

        }


        #region StatusReceived
        /// <summary>
        /// This is a virtual Method that is called every time that a subscribed status is received.
        /// Or for evry response of the 'get' command
        /// </summary>
        /// <param name="status">The current status.</param>
        #endregion
        public override void StatusReceived(IMercuryStatus status)
        {
            // The base class handles the status first; this override only adds SA-specific
            // handling.
            base.StatusReceived(status);

            if (status is MercuryRealTimeSignalsStatus)
            {
                // Signal parsing runs on a thread-pool task, so TotalFlowRate and BalanceFlowRate
                // change notifications are raised from that thread, and two quick statuses may be
                // processed in either order.
                Task.Factory.StartNew(() =>
                {
                    MercuryRealTimeSignalsStatus signalStatus = status as MercuryRealTimeSignalsStatus;

                    #region TOTAL FLOW RATE
                    // The enum value is a one-based position in SignalList. The check Count + 1 >
                    // index equals index <= Count, so index - 1 is always a valid slot; for an
                    // index of 3, a list of 3 entries passes and entry [2] is read, while a list
                    // of 2 is skipped.
                    int totalFlowRateIndex = Convert.ToInt32(SATotalFlowRateEnum.NodeRateFM8InSLM);
                    if (totalFlowRateIndex > 0 && signalStatus != null && signalStatus.SignalList.Count + 1 > totalFlowRateIndex)
                    {
                        // Going through the property applies the unchanged-value check and the
                        // bad-value filter before anything is stored or notified.
                        TotalFlowRate = signalStatus.SignalList[totalFlowRateIndex - 1];
                    }
                    #endregion

                    #region BALANCE FLOW RATE
                    // Same one-based lookup as the total flow rate, using the balance-rate
                    // position.
                    int balanceFlowRateIndex = Convert.ToInt32(SATotalFlowRateEnum.BalanceRateMFC2InSLM);
                    if (balanceFlowRateIndex > 0 && signalStatus != null && signalStatus.SignalList.Count + 1 > balanceFlowRateIndex)
                    {
                        BalanceFlowRate = signalStatus.SignalList[balanceFlowRateIndex - 1];
                    }
                    #endregion

                });



            }

            #region Action Status
            // Action statuses for other command ids fall through with nothing done here.
            if (status is MercuryActionStatus)
            {
                MercuryActionStatus actionStatus = status as MercuryActionStatus;
                // After the instrument reports the pump-enable action, the state is read back with
                // a synchronous get on the thread that delivered the status, so the property shows
                // what the device holds, not just what was requested.
                if (actionStatus.Command.Id == SetMakeupPumpEnableCommandId)
                {
                    var result = Instrument.SendCommand(new SAGetMakeupPumpEnable());
                    if (result.Result == InstrumentCommandResult.Success)
                    {
                        SAGetMakeupPumpEnableResponse response = result.Response as SAGetMakeupPumpEnableResponse;
                        // The response carries the state as a float, so it is compared with the
                        // enum value cast to float; any value but Enable counts as disabled.
                        _pumpEnable = response.PumpEnable == (float)SAPumpEnableEnum.Enable;
                        // The field is written directly, bypassing the PumpEnable setter so no new
                        // set command is sent, and the change is then announced by hand.
                        RaisePropertyChanged(nameof(PumpEnable));
                    }
                }
                // Same read-back for the heat exchanger; the field is set directly so no command
                // goes out.
                if (actionStatus.Command.Id == SetHeatExchangerEnableCommandId)
                {
                    var result = Instrument.SendCommand(new MercuryCmdGetHeatExchangerEnableCommand());
                    if (result.Result == InstrumentCommandResult.Success)
                    {
                        MercuryCmdGetHeatExchangerEnableCommandResponse response = result.Response as MercuryCmdGetHeatExchangerEnableCommandResponse;
                        _heatExchangerEnable = response.IsEnabled;
                        RaisePropertyChanged(nameof(HeatExchangerEnable));
                    }
                }
            }
            #endregion
        }
        #region TotalFlowRate
        /// <summary>
        /// This Property expose the Total Flow Rate Signal.
        /// </summary>
        #endregion
        public float TotalFlowRate
        {
            get
            {
                return _totalFlowRate;
            }

            private set
            {
                // Unchanged readings return early, so repeated status updates raise no
                // PropertyChanged.
                if (_totalFlowRate == value)
                    return;

                // A value in _badValues is ignored and no event is raised.
                if (!_badValues.Contains(value))
                {
                    _totalFlowRate = value;
                    RaisePropertyChanged(nameof(TotalFlowRate));
                }
            }
        }
        #region BalanceFlowRate
        /// <summary>
        /// This Property expose the Balance gas flow rate signal.
        /// </summary>
        #endregion
        public float BalanceFlowRate
        {
            get
            {
                return _balanceFlowRate;
            }

            private set
            {
                // Same filtering as TotalFlowRate: equal or bad readings leave the field and
                // listeners untouched.
                if (_balanceFlowRate == value)
                    return;

                if (!_badValues.Contains(value))
                {
                    _balanceFlowRate = value;
                    RaisePropertyChanged(nameof(BalanceFlowRate));
                }
            }
        }

        #region IsHiResEnabled
        /// <summary>
        /// This property check if curent Node can have a high resolution procedure for Heating/Cooling
        /// </summary>
        #endregion
        public override bool IsHiResEnabled
        {
            get
            {
                return _isHiResEnabled;
            }

            // Only the derived class or base class can change this; a real change is logged at
            // debug level and announced.
            protected set
            {
                if (_isHiResEnabled == value)
                    return;
                Instrument.Log.Debug($"Instrument {nameof(IsHiResEnabled)} changed to: {value.ToString()}");

                _isHiResEnabled = value;
                RaisePropertyChanged(nameof(IsHiResEnabled));
                // IsDtaEnabled is announced with it so listeners re-read both flags, even though
                // IsDtaEnabled always returns false in this class.
                RaisePropertyChanged(nameof(IsDtaEnabled));


            }
        }
        #region IsDtaEnabled
        /// <summary>
        /// This property check if curent Node can have a DTA procedure
        /// </summary>
        #endregion
        public override bool IsDtaEnabled
        {
            // DTA is reported as unavailable for this node; the setter discards any value.
            get { return false; }
            protected set { }
        }

        #region PumpEnable
        /// <summary>
        /// Turns on and off the mkake-up pump
        /// </summary>
        #endregion
        public bool PumpEnable
        {
            get
            {
                return _pumpEnable;
            }
            set
            {
                // Nothing is sent when the value is unchanged.
                if (_pumpEnable != value)
                {
                    var oldVal = _pumpEnable;
                    // The field takes the new value before the command goes out and is put back if
                    // the send fails, in which case no event is raised or logged.
                    _pumpEnable = value;


                    Instrument.Log.Debug("Setting the makeup pump disable: " + value.ToString());

                    SASetMakeupPumpEnableCommand command = new SASetMakeupPumpEnableCommand();

                    // true maps to SAPumpEnableEnum.Enable and false to Disable, sent as a uint.
                    if (value)
                    {
                        command.PumpEnable = (uint)SAPumpEnableEnum.Enable;
                    }
                    else
                    {
                        command.PumpEnable = (uint)SAPumpEnableEnum.Disable;
                    }

                    // SendCommand is awaited synchronously here, so setting the property blocks
                    // the caller until the instrument answers or the command's timeout passes.
                    InstrumentCommand result = Instrument.SendCommand(command);

                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        _pumpEnable = oldVal;
                    }
                    else
                    {
                        // On success the change is also confirmed later by StatusReceived, which
                        // re-reads the pump state after the action report.
                        RaisePropertyChanged(nameof(PumpEnable));
                        Instrument.Log.Info(MakeupPumpEnableChangedLogId, string.Format(Resources.PumpEnableChanged, value));
                    }
                }
            }
        }


        #region HeatExchangerEnable
        /// <summary>
        /// Turns on and off the heat exchanger
        /// </summary>
        #endregion
        public bool HeatExchangerEnable
        {
            get
            {
                return _heatExchangerEnable;
            }
            set
            {
                // Same optimistic pattern as PumpEnable: write the field, send, restore on
                // failure.
                if (_heatExchangerEnable != value)
                {
                    var oldVal = _heatExchangerEnable;
                    _heatExchangerEnable = value;


                    MercuryCmdSetHeatExchangerEnableCommand command = new MercuryCmdSetHeatExchangerEnableCommand();

                    command.IsEnabled = value;

                    // The call blocks until the instrument replies; on success StatusReceived
                    // re-reads the heat-exchanger state when its action report arrives.
                    InstrumentCommand result = Instrument.SendCommand(command);

                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        _heatExchangerEnable = oldVal;
                    }
                    else
                    {
                        Instrument.Log.Info(HeatExchangerEnableChangedLogId, string.Format(Resources.HeatExchangerEnableChanged, value));
                        RaisePropertyChanged(nameof(HeatExchangerEnable));
                    }
                }
            }
        }
        #region SaturatorOption
        /// <summary>
        /// This property allow to set or aget the condition for stop the procedure when the saturator fluid reservoir is low.
        /// </summary>
        #endregion
        public StopRunEnum SaturatorOption
        {
            get
            {
                return _saturatorOption;
            }
            set
            {
                // Same optimistic write-then-send pattern as the other setters.
                if (_saturatorOption != value)
                {
                    StopRunEnum oldVal = _saturatorOption;
                    _saturatorOption = value;
                    SASetStopOnSauratorFluidCommand command = new SASetStopOnSauratorFluidCommand();
                    // StopImmediately maps to StopLowReservoirResumeOnFillSat, StopAfterRun to
                    // StopLowReservoirResumeNoFill, and any other value, including
                    // ContinueRunningQueue, to NoStopOnLowReservoir. Init applies the reverse of
                    // this mapping.
                    if (value == StopRunEnum.StopImmediately)
                    {
                        command.StopOnError = (uint)SAStopOnSauratorFluidEnum.StopLowReservoirResumeOnFillSat;
                    }
                    else if (value == StopRunEnum.StopAfterRun)
                    {
                        command.StopOnError = (uint)SAStopOnSauratorFluidEnum.StopLowReservoirResumeNoFill;
                    }
                    else
                    {
                        command.StopOnError = (uint)SAStopOnSauratorFluidEnum.NoStopOnLowReservoir;
                    }

                    InstrumentCommand result = Instrument.SendCommand(command);

                    // A failed send restores the previous option with no log entry or event.
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        _saturatorOption = oldVal;
                    }
                    else
                    {
                        Instrument.Log.Info(SaturatorOptionChangedLogId, string.Format(Resources.SaturatorEmptyChanged, value));
                        RaisePropertyChanged(nameof(SaturatorOption));
                    }
                }
            }
        }
        #region AuxGasConcOption
        /// <summary>
        /// This property allow to set or aget the condition for stop the procedure when the Auxiliary Gas concentration is low.
        /// </summary>
        #endregion
        public StopRunEnum AuxGasConcOption
        {
            get
            {
                return _auxGasConcOption;
            }
            set
            {
                // Same optimistic write-then-send pattern as SaturatorOption.
                if (_auxGasConcOption != value)
                {
                    StopRunEnum oldVal = _auxGasConcOption;
                    _auxGasConcOption = value;
                    SASetStopOnAuxGasConcCommand command = new SASetStopOnAuxGasConcCommand();
                    // StopImmediately maps to StopRunLowConc, StopAfterRun to ResumeLowConc, and
                    // anything else to DontStopLowConc; Init maps these codes back.
                    if (value == StopRunEnum.StopImmediately)
                    {
                        command.StopOnError = (uint)SAStopOnAuxGasConcEnum.StopRunLowConc;
                    }
                    else if (value == StopRunEnum.StopAfterRun)
                    {
                        command.StopOnError = (uint)SAStopOnAuxGasConcEnum.ResumeLowConc;
                    }
                    else
                    {
                        command.StopOnError = (uint)SAStopOnAuxGasConcEnum.DontStopLowConc;
                    }

                    InstrumentCommand result = Instrument.SendCommand(command);

                    // A failed send restores the previous option with no log entry or event.
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        _auxGasConcOption = oldVal;
                    }
                    else
                    {
                        Instrument.Log.Info(AuxGasConcOptionChangedLogId, string.Format(Resources.Gas4ConcChanged, value));
                        RaisePropertyChanged(nameof(AuxGasConcOption));
                    }
                }
            }
        }
        #region GetBasicSignals
        /// <summary>
        /// This function return the list of acquisitable signals in Hi Resolution
        /// </summary>
        /// <returns>The list of signals id</returns>
        #endregion
        public override List<int> GetBasicSignals()
        {
            // A new list is built from SASignalLists.FundamentalList on each call, so a caller can
            // change the result without touching the shared list.
            return new List<int>(SASignalLists.FundamentalList);
        }
        #region GetExtendedSignals
        /// <summary>
        /// This function return the list of acquisitable signals in Hi Resolution
        /// </summary>
        /// <returns>The list of signals id</returns>
        #endregion
        public override List<int> GetExtendedSignals()
        {
            // A new list is built from SASignalLists.ExtendedList on each call, so callers cannot
            // change the shared list.
            return new List<int>(SASignalLists.ExtendedList);
        }



        #region GetInitialProcedure
        /// <summary>
        /// This method return the procedure that the instrument have programed.
        /// </summary>
        /// <param name="onCompletion">This is an Action that is called at the end of the task. If is null the request will be send as Synchronus.</param>
        /// <returns>The Procedure</returns>
        #endregion
        public override IMercuryProcedure GetInitialProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // Stays null unless the synchronous path succeeds, so with a callback the method
            // always returns null and the result only reaches the callback.
            IMercuryProcedure initialProc = null;
            if (onCompletion != null)
            {
                // The callback gets (true, procedure) on success, where the procedure is the
                // response cast with as, and (false, null) on any failure.
                Task.Factory.StartNew(() =>
                {
                    var result = Instrument.SendCommand(new MercuryGenericGet(GetProcedureCommandId, "SACmdGetProcedureAction"));
                    if (result.Result == InstrumentCommandResult.Success)
                    {
                        IMercuryProcedure proc = result.Response as IMercuryProcedure;
                        onCompletion?.Invoke(true, proc);
                        return;
                    }

                    onCompletion?.Invoke(false, null);

                });
            }
            else
            {
                // Without a callback the request blocks; null is returned on failure or when the
                // response is not an IMercuryProcedure.
                var result = Instrument.SendCommand(new MercuryGenericGet(GetProcedureCommandId, "SACmdGetProcedureAction"));
                if (result.Result == InstrumentCommandResult.Success)
                {
                    initialProc = result.Response as IMercuryProcedure;
                }
            }

            return initialProc;
        }
        #region GetModifiedProcedure
        /// <summary>
        /// This method return the procedure that the instrument have programed in the last ModifiyProcedure call.
        /// </summary>
        /// <param name="onCompletion">This is an Action that is called at the end of the task. If is null the request will be send as Synchronus.
        /// <para>Value: True for Success</para>
        /// <para>Value: false for Fail</para>
        /// <para>Then the value is the procedure.</para>
        /// </param>
        /// <returns>The Procedure is the node have one return it if not it will be null.</returns>
        #endregion
        public override IMercuryProcedure GetModifiedProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // As with GetInitialProcedure, a caller that passes a callback always gets null back
            // and the result comes through the callback.
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // The request is built with NotifyCommunicationsFailure set to false; the
                    // response is expected as the SACmdModifyProcedureCommand type registered as
                    // this get's response in the constructor.
                    var result = Instrument.SendCommand(new MercuryGenericGet(GetModifyProcedureCommandId, "SACmdGetModifyProcedureCommand") { NotifyCommunicationsFailure = false });
                    if (result.Result == InstrumentCommandResult.Success)
                    {
                        SACmdModifyProcedureCommand proc = result.Response as SACmdModifyProcedureCommand;
                        onCompletion?.Invoke(true, proc);
                    }
                    else
                    {
                        onCompletion?.Invoke(false, null);
                    }
                });
            }
            else
            {
                // The blocking path returns null on failure or when the response is not an
                // SACmdModifyProcedureCommand.
                var result = Instrument.SendCommand(new MercuryGenericGet(GetModifyProcedureCommandId, "SACmdGetModifyProcedureCommand") { NotifyCommunicationsFailure = false });
                if (result.Result == InstrumentCommandResult.Success)
                {
                    procedure = result.Response as SACmdModifyProcedureCommand;
                }
            }
            return procedure;
        }


        /// <summary>
        /// This node reports no modulated signals; each call returns a new empty list.
        /// </summary>
        public override List<int> GetModulatedBasicSignals()
        {
            return new List<int>();
        }


        public override List<int> GetModulatedExtendedSignals()
        {
            return new List<int>();
        }


        public override void Init()
        {
            // StartInit is called before base.Init, and EndInit only at the end of the background
            // task, so initialization covers the reads below.
            StartInit();

            base.Init();

            // The four settings are read in turn on a background task, so Init returns before they
            // are known. Each read that fails leaves its field at its current value.
            Task.Factory.StartNew(() =>
            {
                // Fields are set directly rather than through the setters, so no set command is
                // sent back to the device and no PropertyChanged is raised for these values.
                var result = Instrument.SendCommand(new SAGetMakeupPumpEnable());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    // Only a value equal to Enable turns the pump on; any other returned value
                    // reads as disabled.
                    if ((result.Response as SAGetMakeupPumpEnableResponse).PumpEnable == (float)SAPumpEnableEnum.Enable)
                    {
                        _pumpEnable = true;
                    }
                    else
                    {
                        _pumpEnable = false;
                    }
                }
                result = Instrument.SendCommand(new MercuryCmdGetHeatExchangerEnableCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    MercuryCmdGetHeatExchangerEnableCommandResponse response = result.Response as MercuryCmdGetHeatExchangerEnableCommandResponse;
                    _heatExchangerEnable = response.IsEnabled;
                }
                result = Instrument.SendCommand(new SAGetStopOnSauratorFluidCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    // Reverse of the SaturatorOption mapping; a code not listed here leaves
                    // _saturatorOption unchanged.
                    switch ((result.Response as SAGetStopOnSauratorFluidResponse).StopOnError)
                    {
                        case (int)SAStopOnSauratorFluidEnum.NoStopOnLowReservoir:
                            _saturatorOption = StopRunEnum.ContinueRunningQueue;
                            break;
                        case (int)SAStopOnSauratorFluidEnum.StopLowReservoirResumeNoFill:
                            _saturatorOption = StopRunEnum.StopAfterRun;
                            break;
                        case (int)SAStopOnSauratorFluidEnum.StopLowReservoirResumeOnFillSat:
                            _saturatorOption = StopRunEnum.StopImmediately;
                            break;
                    }
                }
                result = Instrument.SendCommand(new SAGetStopOnAuxGasConcCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    // Reverse of the AuxGasConcOption mapping; an unlisted code leaves
                    // _auxGasConcOption unchanged.
                    switch (((SAGetStopOnAuxGasConcResponse)result.Response).StopOnError)
                    {
                        case (int)SAStopOnAuxGasConcEnum.DontStopLowConc:
                            _auxGasConcOption = StopRunEnum.ContinueRunningQueue;
                            break;
                        case (int)SAStopOnAuxGasConcEnum.ResumeLowConc:
                            _auxGasConcOption = StopRunEnum.StopAfterRun;
                            break;
                        case (int)SAStopOnAuxGasConcEnum.StopRunLowConc:
                            _auxGasConcOption = StopRunEnum.StopImmediately;
                            break;
                    }
                }

                // Reached after all four reads whether they succeeded or failed.
                EndInit();

            });
        }

        public override bool ModifyProcedure(IMercuryProcedure procedure, Action<bool, InstrumentCommand> onCompletion = null)
        {
            // The caller's Id is saved so it can be put back after the send.
            uint initialId = procedure.Id;

            // The Id is overwritten with the modify command id so the procedure goes out as that
            // command; until the task restores it, the caller's object holds this id.
            procedure.Id = ModifyProcedureCommandId;
            Task.Factory.StartNew(() =>
            {
                procedure.Id = ModifyProcedureCommandId;

                // The procedure must also implement IInstrumentItemBinaryWritable; the cast throws
                // otherwise.
                var result = Instrument.SendCommand((IInstrumentItemBinaryWritable)procedure);

                if (onCompletion != null)
                {
                    // The callback gets true only when the send succeeded, along with the full
                    // command result.
                    onCompletion(result.Result == InstrumentCommandResult.Success, result);
                }
                // The original Id is restored after the callback has run.
                procedure.Id = initialId;
            });

            // Returns true as soon as the task is queued; the real outcome is only available
            // through onCompletion.
            return true;
        }
    }
}
