/*
 * Public face of the instrument class. It covers the connect and disconnect lifecycle, the
 * ConnectionState notifications, the entry points for sending commands, procedure and settings
 * file helpers, and the node list. Connect logs in while holding _key and the comms gate and waits
 * up to 5 s for the login reply. It can then block until the connect task marks the nodes
 * initialised and check that the Cortex model fits the derived class's type. Commands are sent
 * either blocking or on a background task, and all of them go through the comms gate. Node
 * property changes drive the CanRun and CanTare notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Timers;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentSupportComms;
using CalroVex.MercuryCommsBase;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.Common;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Task = System.Threading.Tasks.Task;

namespace CalroVex.InstrumentMercury 
{
    public abstract partial class MercuryInstrument : IMercuryInstrument, IMercuryInstrumentBase, INotifyPropertyChanged, IMercuryResponseTimerDelegate, IDisposable
    {
        // Callbacks for UI's etc.
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the handler to a local before the null check, so a handler removed on another
        /// thread between the check and the call does not cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }

        // This is the status updated for non-sequence updates
        // It's an unsolicited message from the FEP mainly, (although can happen sometimes in response to a realtime request
        void OnStatusChanged(IInstrumentItem status)
        {
            if (StatusChanged != null)
            {
                StatusChanged(status);
            }
        }

        /// <summary>
        /// On first read, falls back to a NullApplicationLogger so callers never get null. Only an
        /// explicitly set logger is passed on to the comms object.
        /// </summary>
        public IMercuryInstrumentLogDelegate Log
        {
            get
            {
                if (_log == null)
                    _log = new NullApplicationLogger();
                return _log;
            }
            set
            {
                _log = value;
                _comms.ApplicationLog = _log;
            }
        }

        // This is called when the instrument connects/disconnects
        public event Action<InstrumentConnectionState> ConnectionStateChanged;

        public event Action<IInstrumentItem> StatusChanged;

        // This is called when asynchronous command done
        public event Action<uint, InstrumentCommand> CommandFinished;


        
        /// <summary>
        /// Restores the default temperature and enthalpy of a known standard and returns the same
        /// object. Standards without a case come back unchanged. The listed cases cast with as, so
        /// for them the object must be a MercuryTemperatureKCellStandard.
        /// </summary>
        public MercuryStandard ResetStandard(MercuryStandard standard)
        {
            switch (standard.Standard)
            {
                // the values are in °C
 
                case DefaultStandardsEnum.Indium:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = 156.6f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 28.71f;
                    break;

                case DefaultStandardsEnum.Mercury:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = -38.83f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 11.44f;
                    break;

                case DefaultStandardsEnum.Water:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = 0.01f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 335f;
                    break;

                case DefaultStandardsEnum.Benzoic_acid:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = 231.93f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 60.6f;
                    break;

                case DefaultStandardsEnum.Tin:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = 327.5f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 23.1f;
                    break;

                case DefaultStandardsEnum.Bismuth:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = 419.53f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 108f;
                    break;

                case DefaultStandardsEnum.Aluminium:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = 660.33f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 400.1f;
                    break;

                case DefaultStandardsEnum.Trichloroethene:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = -65.54f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 20.57f;
                    break;

                case DefaultStandardsEnum.Aniline:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = -93.5f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 8.6f;
                    break;

                case DefaultStandardsEnum.Cu:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = 961.78f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 104.57f;
                    break;

                case DefaultStandardsEnum.Ni:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = 1064.18f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 64.58f;
                    break;

                case DefaultStandardsEnum.Au:
                    (standard as MercuryTemperatureKCellStandard).DefaultTemperature = 1084.62f;
                    (standard as MercuryTemperatureKCellStandard).DefaultEnthalpy = 203.47f;
                    break;
            }
            return standard;
        }

        /// <summary>
        /// Connects as master, discards the granted role and any exception, and does not wait for
        /// nodes.
        /// </summary>
        public InstrumentConnectResult Connect(string ipAddressText)
        {
            ConnectAs cAs;
            Exception e;
            return Connect(ipAddressText, ConnectAs.ConnectMaster, out cAs, out e);
        }

        /// <summary>
        /// Holds _key for the whole call, including the optional node wait, so Disconnect and any
        /// other Connect queue behind it. The steps are: parse the address, take the comms gate,
        /// open the link, reset _loginEvent, send the login, and wait for LoginResponseReceived or
        /// AsyncException to set the event. Any failure sets Disconnected and drops the link;
        /// success records the granted role and turns auto properties on.
        /// </summary>
        public InstrumentConnectResult Connect(string ipAddressText, ConnectAs connectAs, out ConnectAs connectedAs,
            out Exception exception, bool waitForNodesInitialized = false, string username = "")
        {
            lock (_key)
            {
                CheckParameter.ForNull(ipAddressText, "ipAddressText");
                connectAs.CheckParameterBadConnectAs();
                // Reported when the connect fails. It is overwritten with the login reply's role
                // on success.
                connectedAs = ConnectAs.ConnectMaster;
                exception = null;
                InstrumentConnectResult result = InstrumentConnectResult.NoError;

                CheckInitialized();
                // IPAddress.Parse throws on text that is not an address. This happens before the
                // gate is taken.
                _ipAddress = IPAddress.Parse(ipAddressText);

                

                if (WaitForIdle())
                {
                    ConnectionState = InstrumentConnectionState.Connecting;
                    try
                    {
                        _lastAsyncException = null;
                        if (_comms.ConnectToInstrument(_ipAddress, out exception))
                        {
                            _loginEvent.Reset();
                            // The local address sent with the login is the last entry in this
                            // host's DNS address list.
                            var ipHostInfo = Dns.GetHostEntry(Dns.GetHostName());
                            var ipAddress = ipHostInfo.AddressList[ipHostInfo.AddressList.Length - 1];

                            if (_comms.SendLogin(ipAddress, connectAs, username, Environment.MachineName, out exception))
                            {
                                // Waits up to 5000 ms. If nothing sets the event in that time, the
                                // result is LoginFailedTimeout.
                                if (_loginEvent.WaitOne(LoginResponseTimeout))
                                {
                                    // AsyncException also sets _loginEvent, so the wait returns
                                    // early and this check separates an error from a real reply.
                                    if ((exception = _lastAsyncException) == null)
                                    {
                                        _connectedAs = _loginResponseConnectedAs;
                                        connectedAs = _loginResponseConnectedAs;
                                        ConnectionState = InstrumentConnectionState.Connected;
                                        Log.Debug(string.Format("Connected to {0} as {1}", _ipAddress, _connectedAs));
                                        // From here on, decoded property statuses are stored and
                                        // can be read through GetStateItem.
                                        AutoPropertiesEnabled = true;
                                    }
                                    else
                                    {
                                        result = InstrumentConnectResult.CommsLoginFailed;
                                    }
                                }
                                else result = InstrumentConnectResult.LoginFailedTimeout;
                            }
                            else result = InstrumentConnectResult.CommsLoginFailed;
                        }
                        else result = InstrumentConnectResult.CommsConnectFailed;
                    }
                    finally
                    {
                        // The gate is released before the failure handling and the node wait
                        // below, so the connect task can send its commands.
                        IsBusy = false;
                    }
                }
                else result = InstrumentConnectResult.Busy;

                if (result != InstrumentConnectResult.NoError)
                {
                    ConnectionState = InstrumentConnectionState.Disconnected;
                    Exception e;
                    // Drops the link directly rather than through Disconnect, so in-progress
                    // commands are not finished here.
                    _comms.DisconnectFromInstrument(out e);
                    Log.Debug(string.Format("Failed to connect: {0}", result), exception: exception);
                }

                // Waits for the connect task to set NodesInitialized. There is no timeout on this
                // wait.
                if (result == InstrumentConnectResult.NoError && waitForNodesInitialized)
                {
                    var waitForNodesInitializedEvent = new ManualResetEvent(false);
                    PropertyChangedEventHandler handler = null;
                    handler = (sender,args) =>
                    {
                        if (args.PropertyName == nameof(NodesInitialized))
                        {
                            // The handler removes itself so it fires only once.
                            PropertyChanged -= handler;
                            waitForNodesInitializedEvent.Set();
                        }
                    };
                    // Subscribes first and checks the current value afterwards, so a change
                    // between the two is not missed. If the value is already true, the handler is
                    // removed and the event is set here.
                    PropertyChanged += handler;
                    if (NodesInitialized)
                    {
                        PropertyChanged -= handler;
                        waitForNodesInitializedEvent.Set();
                    }
                    
                    waitForNodesInitializedEvent.WaitOne();
                    // Once the nodes are up, the Cortex model must belong to this class's
                    // instrument type. A mismatch turns the successful connect into
                    // CommsConnectFailed with state ConnectError and drops the link.
                    if (!ModelMatchesType())
                    {
                        ConnectionState = InstrumentConnectionState.ConnectError;
                        result = InstrumentConnectResult.CommsConnectFailed;
                        Exception e;
                        _comms.DisconnectFromInstrument(out e);
                        Log.Debug("Failed to connect.  Mismatch in dll type vs reported model.  Dll Type:  " + GetInstrumentType + " Model: " + Cortex.Model);
                    }
                }


                return result;
            }
        }

        private void NodePropertyChangedDuringInit(object sender, PropertyChangedEventArgs args)
        {
            // Reacts only to NodeInitialized changes, releasing the connect task's wait on the
            // current node.
            if (args.PropertyName == nameof(IMercuryNode.NodeInitialized))
                initEvent.Set();
        }

        /// <summary>
        /// Checks Cortex.Model against the models allowed for GetInstrumentType, and gives false
        /// for any type without a case. For example, type DSC accepts X3DSC and COINCELLDSC, while
        /// TGA55 gives false.
        /// </summary>
        private bool ModelMatchesType()
        {

            if (Cortex == null)
                return false;

            switch (GetInstrumentType)
            {
                case MercuryInstrumentTypes.DSC:
                    return Cortex.Model == MercuryInstrumentModels.DSC25P ||
                           Cortex.Model == MercuryInstrumentModels.DSC25M || Cortex.Model == MercuryInstrumentModels.DSC250M ||
                           Cortex.Model == MercuryInstrumentModels.DSC25JPN || Cortex.Model == MercuryInstrumentModels.X3DSC ||
                           Cortex.Model == MercuryInstrumentModels.DSC25 || Cortex.Model == MercuryInstrumentModels.DSC2500 ||
                           Cortex.Model == MercuryInstrumentModels.DSC25L || Cortex.Model == MercuryInstrumentModels.DSC250 || Cortex.Model == MercuryInstrumentModels.COINCELLDSC;

                case MercuryInstrumentTypes.TGA:
                    return Cortex.Model == MercuryInstrumentModels.TGA5500 || Cortex.Model == MercuryInstrumentModels.TGA550 || Cortex.Model == MercuryInstrumentModels.TGA55;

                case MercuryInstrumentTypes.SDT:
                    return Cortex.Model == MercuryInstrumentModels.SDT650 || Cortex.Model == MercuryInstrumentModels.SDT65 || Cortex.Model == MercuryInstrumentModels.SDT650LT;

                case MercuryInstrumentTypes.DTGA:
                    return Cortex.Model == MercuryInstrumentModels.HPTGA750 || Cortex.Model == MercuryInstrumentModels.HPTGA75 || Cortex.Model == MercuryInstrumentModels.HPTGA7500;

                case MercuryInstrumentTypes.TMA:
                    return Cortex.Model == MercuryInstrumentModels.TMA450 || Cortex.Model == MercuryInstrumentModels.TMA450EM || Cortex.Model == MercuryInstrumentModels.TMA4500;

                case MercuryInstrumentTypes.SA:
                    return Cortex.Model == MercuryInstrumentModels.SA;
                
                case MercuryInstrumentTypes.TMARH:
                    return Cortex.Model == MercuryInstrumentModels.TMARH;
                
            };
            return false;
        }




        public void TogglePing()
        {
            // Starts or stops the ping timer depending on whether it is running now.
            if (_timer.Enabled)
                StopPing();
            else
                StartPing();
        }

        private void StartPing()
        {
            Log.Debug("START PING");
            _timer.Start();
        }

        private void StopPing()
        {
            Log.Debug("STOP PING");
            _timer.Stop();
        }

        /// <summary>
        /// Stops pings before taking _key. DisconnectFromInstrument is called only if the gate was
        /// obtained. The finally block always sets Disconnected and finishes every in-progress
        /// command with NotConnected, and releases the gate only if this call took it.
        /// </summary>
        public void Disconnect()
        {
            StopPing();
            
            lock (_key)
            {
                var acquired = false;
                try
                {
                    acquired = WaitForIdle();
                    if (acquired)
                    {
                        Exception e;
                        _comms.DisconnectFromInstrument(out e);
                    }
                }
                finally
                {
                    ConnectionState = InstrumentConnectionState.Disconnected;
                    if (acquired)
                        IsBusy = false;
                    _commandsInProgress.AllCommandsFinished(InstrumentCommandResult.NotConnected);
                    Log.Debug(string.Format("Disconnected from {0}", _ipAddress));
                    
                }
            }
        }

        public InstrumentConnectionState ConnectionState
        {
            get { return _connectionState; }
            // On each real change, runs ConnectionStateChange synchronously and then raises
            // IsConnected, ConnectionState and ConnectionStateChanged on a task. Those listeners
            // run off the caller's thread and read _connectionState at that time, so they can see
            // a later state.
            set
            {
                var oldState = _connectionState;
                _connectionState = value;
                if (oldState != _connectionState)
                {
                    ConnectionStateChange();
                    if (ConnectionStateChanged != null || PropertyChanged != null)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            OnPropertyChanged(nameof(IsConnected));
                            OnPropertyChanged(nameof(ConnectionState));
                            if (ConnectionStateChanged != null)
                                ConnectionStateChanged(_connectionState);
                        });
                    }
                }

                // Runs on every set to a state that is not Connected, even an unchanged one.
                // PropertyChanged with a null name signals that every property may have changed.
                if (_connectionState != InstrumentConnectionState.Connected)
                {
                    _autoProperties.Clear();
                    OnPropertyChanged(null);
                }
            }
        }

        /// <summary>
        /// Overridable hook. It runs on each real state change and once from InitializeInstrument.
        /// </summary>
        protected virtual void ConnectionStateChange()
        {
            ValidateInstrumentCanRun();
        }

        public bool IsConnected
        {
            get { return ConnectionState == InstrumentConnectionState.Connected; }
        }

        public List<MessageInfo> SystemLogMessages { get; set; }

        public ConnectAs ConnectedAs
        {
            get { return _connectedAs; }
        }


        // IMercuryAppInstrument operations
        public List<string> GetStateKeys()
        {
            // Makes sure the tables exist before listing the keys of property statuses.
            CheckInitialized();
            return StatusDefinitions.GetPropertyKeys();
        }

        public List<string> GetCommandKeys(InstrumentCommandType commandType)
        {
            // Uses the role granted at the last login to filter the command keys.
            return GetCommandKeys(commandType, _connectedAs);
        }

        public IInstrumentItem GetStateItem(string itemKey)
        {
            // Null when no value has been stored since auto properties were last cleared, which
            // happens whenever the state is not Connected.
            var request = GetAutoProperty(itemKey);
            if (request == null)
                return null;
            return request.Item;
        }

        public List<IInstrumentItem> GetStateItems(List<string> itemKeys)
        {
           var items = new List<IInstrumentItem>();
            // A null entry from the store becomes a null item at the same position.
            foreach (ReceivedInstrumentItem request in GetAutoProperties(itemKeys))
                items.Add(request != null ? request.Item : null);

            return items;
        }

        public uint SendCommandAsync(InstrumentCommandType commandType, string commandKey, IInstrumentItemBinaryWritable parameters)
        {
            // Returns the sequence number at once and sends on a task. OnCommandFinished later
            // raises CommandFinished with that number. Only types in the range Action to Control
            // pass the check.
            CheckParameter.ForOutOfRange((int)commandType, (int)InstrumentCommandType.Action, (int)InstrumentCommandType.Control);
            var command = new InstrumentCommand(commandKey, commandType, parameters);
            Task.Factory.StartNew(() => SendACommandAsync(command, OnCommandFinished));
            return command.SequenceNumber;
        }

        public uint SendCommandAsync(IInstrumentItemBinaryWritable parameters)
        {
            // Type and key come from the parameters object itself. A Null type is rejected before
            // the range check.
            if (parameters.Type == InstrumentCommandType.Null)
                throw new ArgumentException("Command type not set in SendCommandAsync(IIInstrumentItem)");
            CheckParameter.ForOutOfRange((int)parameters.Type, (int)InstrumentCommandType.Action, (int)InstrumentCommandType.Control);
            var command = new InstrumentCommand(parameters.Name, parameters.Type, parameters);
            Task.Factory.StartNew(() => SendACommandAsync(command, OnCommandFinished));
            return command.SequenceNumber;
        }

        [Obsolete("SendCommand(commandType,commandKey,commandParameters) is obsolete, use SendCommand(parameters)")]
        public InstrumentCommand SendCommand(InstrumentCommandType commandType, string commandKey, IInstrumentItemBinaryWritable parameters)
        {
            CheckParameter.ForOutOfRange((int)commandType, (int)InstrumentCommandType.Action, (int)InstrumentCommandType.Control);
            var command = new InstrumentCommand(commandKey, commandType, parameters);
            SendACommand(command);
            return command;
        }

        /// <summary>
        /// Blocking send. On failure it logs a formatted message unless the command turns off
        /// NotifyCommunicationsFailure or its IgnoreList holds the error code. The command is
        /// returned either way, so callers must check Result.
        /// </summary>
        public InstrumentCommand SendCommandImpl(IInstrumentItemBinaryWritable parameters)
        {
            if (parameters.Type == InstrumentCommandType.Null)
                throw new ArgumentException("Command type not set in SendCommandAsync(IIInstrumentItem)");
            CheckParameter.ForOutOfRange((int)parameters.Type, (int)InstrumentCommandType.Action, (int)InstrumentCommandType.Control);
            var command = new InstrumentCommand(parameters.Name, parameters.Type, parameters);
            SendACommand(command);

            if (command.Result != InstrumentCommandResult.NoError)
            {
                var p = command.Parameters as IMercuryCommand;
                var result = string.Format(ThermalResources.Properties.Resources.CommunicationsErrorGeneral,
                    command.Parameters.Name, command.Parameters.Id, command.Result.ToString(), command.ErrorCode);

                var inTroubleshootingMode = false;
                if (p.NotifyCommunicationsFailure && !p.IgnoreList.Contains(command.ErrorCode))
                    Log.Debug(result, inTroubleshootingMode);
            }

            return command;
        }

        /// <summary>
        /// Without a delegate, this blocks and returns the command. With a delegate it returns null
        /// at once, sends on a task, and always calls the delegate.
        /// </summary>
        public InstrumentCommand SendCommand(IInstrumentItemBinaryWritable parameters, Action<InstrumentCommand> onCompletionDelegate = null)
        {
            InstrumentCommand retval = null;

            if (onCompletionDelegate != null)
            {
                Task.Factory.StartNew(() =>
                {
                    InstrumentCommand res = null;
                    try
                    {
                        res = SendCommandImpl(parameters);
                    }
                    catch (Exception ex)
                    {
                        Log.Debug("Failed to send command", exception: ex);
                        // Stands in for the command when the send threw, with Result
                        // FailedException and type Action whatever the real type was.
                        res = new InstrumentCommand(parameters.Name, InstrumentCommandType.Action, parameters) { Result = InstrumentCommandResult.FailedException, Exception = ex };
                    }
                    onCompletionDelegate(res);
                });
            }
            else
            {
                retval = SendCommandImpl(parameters);
            }

            return retval;
        }

        
        // Procedure helper functions 
        public uint SetProcedure(IInstrumentItemBinaryWritable procedure, IInstrumentItemBinaryWritable preamble,
            IInstrumentItemBinaryWritable epilogue)
        {
            // Preamble and epilogue are sent as file writes on their own tasks, so their send
            // order is not fixed and a failure in either does not stop the procedure. Only the
            // procedure's sequence number is returned.
            if (preamble != null)
            {
                var cpreamble = new MercuryWriteFileCommand(MercuryKnownFileType.Preamble, preamble);
                SendCommandAsync(cpreamble);
            }
            if (epilogue != null)
            {
                var cepilogue = new MercuryWriteFileCommand(MercuryKnownFileType.Epilogue, epilogue);
                SendCommandAsync(cepilogue);
            }
            return SendCommandAsync(procedure);
        }

        /// <summary>
        /// Sends preamble, epilogue and procedure in that order, each waiting for completion, and
        /// returns the first failed command. For example, if the epilogue write fails, the
        /// procedure is never sent and the epilogue command is returned.
        /// </summary>
        public InstrumentCommand SetProcedureBlocking(IInstrumentItemBinaryWritable procedure, IInstrumentItemBinaryWritable preamble,
            IInstrumentItemBinaryWritable epilogue)
        {
            InstrumentCommand command;

            if (preamble != null)
            {
                var cpreamble = new MercuryWriteFileCommand(MercuryKnownFileType.Preamble, preamble);
                command = SendCommand(cpreamble);
                if (command.Result != InstrumentCommandResult.NoError)
                    return command;
            }
            if (epilogue != null)
            {
                var cepilogue = new MercuryWriteFileCommand(MercuryKnownFileType.Epilogue, epilogue);
                command = SendCommand(cepilogue);
                if (command.Result != InstrumentCommandResult.NoError)
                    return command;
            }
            return SendCommand(procedure);
        }

        public InstrumentCommand StartProcedureBlocking(List<IMercuryCalibrationBinaryReadableWritable> calibrationDataList = null, Action<bool> onCompletion = null)
        {
            InstrumentCommand ic = null;
            // With calibrations, the start action is sent from SetCalibrations' callback and only
            // when the calibrations were set; otherwise ic stays null. onCompletion is called only
            // on this path.
            if ((calibrationDataList != null) && (calibrationDataList.Count != 0))
            {
                using (var resetEvent = new ManualResetEvent(false))
                {
                    Cortex.SetCalibrations(calibrationDataList, t =>
                    {
                        if (t)
                        {
                            Log.Debug("Start Procedure sent to instrument");
                            ic = SendCommand(new MercuryStartProcedureAction());
                        }
                        if (onCompletion != null)
                            onCompletion(ic != null && ic.Result == InstrumentCommandResult.NoError);
                        resetEvent.Set();
                    });
                    // Waits with no timeout for the SetCalibrations callback, which sets the event
                    // on both outcomes.
                    resetEvent.WaitOne();
                }
            }
            else
            {
                // Without calibrations, the start action is sent directly and onCompletion is not
                // called.
                Log.Debug("Start Procedure sent to instrument");
                ic = SendCommand(new MercuryStartProcedureAction());
            }
            return ic;
        }

        /// <summary>
        /// Returns a clone, so a caller can fill in parameters without changing the template in the
        /// table. Returns null when GetParameters finds nothing.
        /// </summary>
        public IInstrumentItemBinaryWritable CreateCommandParameters(InstrumentCommandType commandType, string commandKey)
        {
            CheckInitialized();
            var command = _commandDefinitions.GetParameters(commandType, commandKey);
            return command != null ? (IInstrumentItemBinaryWritable)((ICloneable)command).Clone() : null;
        }

        public IMercuryInstrumentCommsLog CommsLog
        {
            get { return _comms.Log; }
        }

        public uint SubCommandIdFromCommandKey(string commandKey)
        {
            // Looks up Action commands only.
            return _commandDefinitions.GetSubCommandNumber(InstrumentCommandType.Action, commandKey);
        }

        /// <summary>
        /// The base returns 0; derived types may override it.
        /// </summary>
        public virtual float GetIdleHumidity()
        {
            return 0;
        }

        public virtual float GetIdleStress()
        {
            return 0;
        }

        public virtual float GetIdleStrain()
        {
            return 0;
        }

        /// <summary>
        /// These control enum getters return -1 in the base class; derived types may override them.
        /// </summary>
        public virtual int GetControlHumidityEnum()
        {
            return -1;
        }

        public virtual int GetControlStressEnum()
        {
            return -1;
        }

        public virtual int GetControlStrainEnum()
        {
            return -1;
        }

        public virtual int GetControlForceEnum()
        {
            return -1;
        }

        /// <summary>
        /// Dispose(true) disposes it, so it must be set before the instance is disposed.
        /// </summary>
        public MercuryInstrumentLimits Limits { get; protected set; }

        private PropertyChangedEventHandler _settingsChangedHandler;

        public IMercuryInstrumentSettings Settings
        {
            get { return _settings; }
            set
            {
                // The handler is unhooked from the old settings object first, so changes to it no
                // longer write the file.
                if (_settings != null)
                    _settings.PropertyChanged -= _settingsChangedHandler;
                _settings = value;
                // The handler is moved from the old settings object to the new one on every set.
                // Any property change writes the whole settings file back to the instrument.
                _settingsChangedHandler = (sender, args) =>
                {
                    if (args.PropertyName == nameof(IMercuryInstrumentSettings.AutoSamplerEnabled))
                    {
                        // A change to AutoSamplerEnabled also makes the AutoSampler node re-raise
                        // its availability.
                        AutoSampler.RaiseIsAvailable();
                    }
                            
                    WriteSettingsFile(b =>
                    {
                        if (b)
                        {
                            Log.Debug("Settings file saved to instrument successfully!");
                        }
                        else
                        {
                            Log.Debug("ERROR saving settings file to instrument!");
                        }
                    });
                    // Raised right after the write is started, not when it finishes.
                    OnPropertyChanged("Settings");
                };
                _settings.PropertyChanged += _settingsChangedHandler;
            }
        }

        public bool WriteSettingsFile(Action<bool> onCompletionDelegate = null)
        {
            // Wraps the current _settings as the settings file and writes it through the Cortex
            // node. The delegate receives the outcome.
            var cSettings = new MercuryFile((IMercuryInstrument)this, MercuryKnownFileType.Settings, _settings);
           
            return Cortex.WriteFile(cSettings, onCompletionDelegate);
        }

        public bool LoadSettingsFile()
        {
            var cCommandFile = new MercuryFile((MercuryKnownFileType.Settings));
            // Blocking read, which returns false if the read fails.
            if (!Cortex.ReadFile(cCommandFile))
                return false;
            Exception e;
            // Decodes into the existing _settings object, so the change handler attached by the
            // Settings setter stays in place.
            InstrumentItemBase.FromBinary(_settings, cCommandFile.Data, InstrumentProtocolVersion, out e);
            if (e == null)
                return true;

            Log.Debug("Failed to load settings file from instrument: " + e.InnerException);
            return false;
        }



        // Called by derivative classes when Nodes are added/changed etc
        public IReadOnlyList<IMercuryNodeBase> Nodes
        {
            get
            {
                return _nodes;
            }
            protected set
            {
                // Moves NodeOnPropertyChanged from the old list's nodes to the new list's nodes,
                // so nodes dropped from the list no longer drive CanRun checks.
                if (_nodes != null)
                {
                    foreach (var node in _nodes)
                    {
                        node.PropertyChanged -= NodeOnPropertyChanged;
                    }
                }

                _nodes = value;

                if (_nodes != null)
                {
                    foreach (var node in _nodes)
                    {
                        node.PropertyChanged += NodeOnPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Ignores all changes from nodes that are not yet initialised. Changes to AutoSampler
        /// availability and the Cortex busy flag raise CanTare. The Cortex busy flag and any node's
        /// required, ready or enabled flags rerun ValidateInstrumentCanRun, and a Cortex
        /// SamplingMode change raises SensorLocationList.
        /// </summary>
        protected virtual void NodeOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!((IMercuryNode)sender).NodeInitialized)
            {
                //don't do any actions (no ValidateInstrumentCanRun etc) until init is completed (because validate will call node.IsReady which fails if not init)
                return;
            }

            if (sender is IMercuryAutoSampler && propertyChangedEventArgs.PropertyName == nameof(IMercuryAutoSampler.IsAvailable))
            {
                OnPropertyChanged(nameof(CanTare));
            }
            if (sender is IMercuryCortex)
            {
                if (propertyChangedEventArgs.PropertyName == nameof(Cortex.InstrumentIsBusy))
                {
                    OnPropertyChanged(nameof(CanTare));
                    ValidateInstrumentCanRun();
                }
                if (propertyChangedEventArgs.PropertyName == "SamplingMode")
                {
                    OnPropertyChanged("SensorLocationList");
                }
            }
            if (propertyChangedEventArgs.PropertyName == nameof(IMercuryNode.RequiredForExperiment) ||
                propertyChangedEventArgs.PropertyName == nameof(IMercuryNode.IsReadyForExperiment) ||
                propertyChangedEventArgs.PropertyName == nameof(IMercuryAutoSampler.IsEnabled))
            {
                // Note this is called if properties change as a node is turned on or off its network (broadcast)
                ValidateInstrumentCanRun();
            }
        }

        public bool NodesInitialized
        {
            get { return _nodesInitialized; }
            // A real change logs, raises the property change that a waiting Connect watches for,
            // and reruns the CanRun check.
            private set
            {
                if (_nodesInitialized != value)
                {
                    _nodesInitialized = value;
                    Log.Debug("All Nodes Initialized = " + value);
                    OnPropertyChanged(nameof(IMercuryInstrument.NodesInitialized));
                    ValidateInstrumentCanRun();
                }
            }
        }

        public CommsEventLog CommsEventLog {
            // Same comms log object as CommsLog, exposed under a different type.
            get { return _comms.Log; }
        }

        // Derrived class specifics
        public abstract string InstrumentTypeName { get; }

        /// <summary>
        /// Minor version from the instrument's version reply. It is used to decode items that are
        /// not marked IsCommonIDD.
        /// </summary>
        public int InstrumentProtocolVersion { get; set; }
        /// <summary>
        /// Read from the Cortex after node initialisation and used to decode items marked
        /// IsCommonIDD.
        /// </summary>
        public int CommonIDDVersion { get; set; }

        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector that no finalizer needs to run for this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unhooks comms events so the comms object no longer holds this instance alive, stops the
        /// ping timer and releases the wait handles. A second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                _comms.AsyncException -= AsyncException;
                _comms.AsyncStatusReceived -= AsyncStatusReceived;
                _comms.CommandResponseReceived -= CommandResponseReceived;
                _comms.LoginResponseReceived -= LoginResponseReceived;
                // Disposed after the comms handlers are removed, so replies arriving later no
                // longer reach it through this instance.
                _commandsInProgress.Dispose();
                Limits.Dispose();
                _timer.Stop();
                _timer.Dispose();
                _loginEvent.Dispose();
                _commsBusy.Dispose();
            }

            // Set on both paths, so any later call returns at once.
            _alreadyDisposed = true;
        }

    }
}
