#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentSupportComms;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Timer = System.Timers.Timer;
using CommandDefinitions = CalroVex.MercuryDeviceSupport.CommandDefinitions;
using StatusDefinitions = CalroVex.MercuryDeviceSupport.StatusDefinitions;
using MercuryGetVersionResponse = CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetVersionResponse;

#endregion

namespace CalroVex.MercuryCommsBase
{
    public abstract class MercuryInstrumentBase : IMercuryResponseTimerDelegate, IDisposable
    {
        #region Fields

        private IMercuryInstrumentLogDelegate _log;

        /// <summary>
        /// Lock object for async operations
        /// </summary>
        private readonly object _key = new object();

        /// <summary>
        /// Event indicating whether the communications channel is busy
        /// </summary>
        private readonly AutoResetEvent _commsBusy = new AutoResetEvent(true);

        /// <summary>
        /// IP address of connected instrument
        /// </summary>
        private IPAddress _ipAddress;

        /// <summary>
        /// Indicates whether communications are busy
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// List of commands that are currently in progress
        /// </summary>
        private readonly CommandsInProgress _commandsInProgress = new CommandsInProgress();

        /// <summary>
        /// Communications object
        /// </summary>
        private readonly IMercuryComms _comms;

        //-----------------
        // Constants

        /// <summary>
        /// Maximum amount of time to wait for communications to become available
        /// </summary>
        private const int WaitForIdleTimeout = 100000;

        //-------------------
        // Async Processing

        /// <summary>
        /// Last asynchronous exception generated
        /// </summary>
        private Exception _lastAsyncException;

        //------------------------------
        // Instrument connection support

        /// <summary>
        /// Manual reset event used to wait for login response
        /// </summary>
        private readonly ManualResetEvent _loginEvent = new ManualResetEvent(false);

        /// <summary>
        /// Indicates whether we are connected to this instrument and in what mode (Master/Slave)
        /// </summary>
        private ConnectAs _connectedAs;

        /// <summary>
        /// Received mode from last login response
        /// </summary>
        private ConnectAs _loginResponseConnectedAs;

        /// <summary>
        /// Login response timeout duration in milliseconds
        /// </summary>
        private const int LoginResponseTimeout = 5000;

        #region Command, Status, State Support

        /// <summary>
        /// Command dictionary
        /// </summary>
        private CommandDefinitions _commandDefinitions;

        /// <summary>
        /// Status dictionary
        /// </summary>
        private StatusDefinitions _statusDefinitions;
        private InstrumentConnectionState _connectionState;
        private Timer _timer;

        #endregion

        private bool _alreadyDisposed;

        #endregion

        /// <summary>
        /// Log property
        /// </summary>
        public IMercuryInstrumentLogDelegate Log
        {
            get { return _log ?? (_log = new NullApplicationLogger()); }
            set
            {
                _log = value;
                _comms.ApplicationLog = _log;
            }
        }

        // Instrument protocol version
        public int InstrumentProtocolVersion { get; set; }

        // IDD version
        public int CommonIDDVersion { get; set; }

        /// <summary>
        /// Our current connection mode (as Master or Slave)
        /// </summary>
        public bool IsMaster
        {
            get { return _connectedAs == ConnectAs.Master; }
        }

        /// <summary>
        /// Communications event log
        /// </summary>
        public CommsEventLog CommsEventLog
        {
            get { return _comms.Log; }
        }
        #region Communication and Connection


        /// <summary>
        /// Command definitions
        /// </summary>
        public CommandDefinitions CommandDefinitions
        {
            get { return _commandDefinitions; }
        }

        /// <summary>
        /// Status definitions
        /// </summary>
        public StatusDefinitions StatusDefinitions
        {
            get { return _statusDefinitions; }
        }

        /// <summary>
        /// Indicates whether communications are busy
        /// </summary>
        private bool IsBusy
        {
            get { return _isBusy; }

            set
            {
                if (value)
                {
                    // The event is reset before the flag is raised, so the gate is closed before
                    // anyone can read IsBusy as true.
                    _commsBusy.Reset();
                    _isBusy = true;
                }
                else
                {
                    _isBusy = false;
                    // Busy is cleared before the event is signalled, so a thread released by
                    // WaitForIdle never sees the flag still set from the previous owner.
                    _commsBusy.Set();
                }
            }
        }
        /// <summary>
        /// Indicates that this item is connected to an instrument
        /// </summary>
        public bool IsConnected => ConnectionState == InstrumentConnectionState.Connected;

        #endregion

        /// <summary>
        /// Lock for status received handler
        /// </summary>
        private object _statusReceivedLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        protected MercuryInstrumentBase()
        {
            _comms = new MercuryCommsLess();
            (_comms as MercuryCommsLess).ResponseTimerDelegate = this;
            InitializeInstrument();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="commsObject">Communications object to use (dependency injection pattern -- allows create mock
        /// communications object when testing</param>
        protected MercuryInstrumentBase(IMercuryCommsEx commsObject)
        {
            _comms = commsObject;
            InitializeInstrument();
        }

        /// <summary>
        /// Initialize the instrument communications
        /// </summary>
        private void InitializeInstrument()
        {
            (_comms as IMercuryCommsEx).Connect += () =>
            {
                // The connect handler runs on a task, so the comms thread raising Connect is not
                // blocked by the synchronous version query below. That query waits for a response
                // delivered on that same comms path.
                Task.Factory.StartNew(() =>
                {
                    // Tell the instrument what time it is
                    SendCommandAsync(new MercurySetSystemTimeCommand());
                    SendCommandAsync(new MercurySetCombinedSystemTimeCommand());
                    
                    // Get the version of the instrument
                    var command = SendCommand(new MercuryGetInstrumentVersionCommand(), null);
                    if (command.Result == InstrumentCommandResult.Ok)
                    {
                        var version = command.Response as MercuryGetVersionResponse;
                        // Only the minor number of the reported version is used as the protocol
                        // version. If the query fails, the previous value (0 on first connect)
                        // stays in place.
                        InstrumentProtocolVersion = version.Minor;
                        (_comms as IMercuryCommsEx).InstrumentProtocolVersion = InstrumentProtocolVersion;
                    }

                    // The state is marked Connected before InitializeNodes. Derived node setup can
                    // then send commands and see IsConnected as true.
                    ConnectionState = InstrumentConnectionState.Connected;

                    InitializeNodes();

                    // The common IDD version is read after the nodes are initialized, since
                    // derived overrides may rely on node data. The base default is -1.
                    CommonIDDVersion =  GetCommonIDDVersion();
                    (_comms as IMercuryCommsEx).CommonIDDVersion = CommonIDDVersion;

                    // start pinging the instrument
                    StartPing();
                });
            };

            (_comms as IMercuryCommsEx).Disconnect += () =>
            {
                // Disconnect handling is moved to a task so the comms thread raising the event
                // does not block on timer shutdown or on state-change listeners.
                Task.Factory.StartNew(() =>
                {
                    StopPing();
                    ConnectionState = InstrumentConnectionState.Disconnected;
                });
            };

            (_comms as IMercuryCommsEx).DisconnectWarning += () => { ConnectionState = InstrumentConnectionState.Warning; };

            (_comms as IMercuryCommsEx).DisconnectError += () => { ConnectionState = InstrumentConnectionState.Error; };

            // Check initialized
            CheckInitialized();

            // wire communications events
            _comms.AsyncException += AsyncException;
            _comms.AsyncStatusReceived += AsyncStatusReceived;
            _comms.CommandResponseReceived += CommandResponseReceived;
            _comms.LoginResponseReceived += LoginResponseReceived;

            // setup periodic ping (3s rate) to avoid instrument time-outs
            _timer = new Timer(3000);
            // The ping timer fires every 3000 ms on a thread-pool thread and sends a ping with a
            // completion callback, so each tick returns at once. The callback only reads the
            // result.
            _timer.Elapsed += (sender, args) =>
            {
                try
                {
                    SendCommand(new MercuryPingConnectionCommand(),
                        ic =>
                        {
                            var c = ic.Result;
                        });
                }
                catch (Exception)
                {
                    // swallow the exception so it doesn't disconnect.
                    _timer.Enabled = false;
                }
            };

            // set the intial connection state
            ConnectionStateChange();

        }

        /// <summary>
        /// Override in derived class to initialize derived class nodes
        /// </summary>
        protected virtual void InitializeNodes()
        {

        }

        /// <summary>
        /// Override in derive class to initialize common IDD version
        /// </summary>
        protected virtual int GetCommonIDDVersion()
        {
            return -1;
        }
        /// <summary>
        /// Called when a node has been initialized
        /// </summary>
        protected virtual void NodeOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Override in derived class to set specific instrument node definitions
        }

        /// <summary>
        /// Determines if the instrument is in a state that allows running.
        /// </summary>
        /// <returns>true if the instrument can runs; false otherwise.</returns>
        public virtual bool ValidateInstrumentCanRun()
        {
            // Override in derived class to validate the specific instrument
            return true;
        }

        /// <summary>
        /// Property change event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Get commands currently in progress 
        /// </summary>
        /// <param name="type">Command type to get</param>
        /// <returns>List of in progress commands</returns>
        private List<string> GetCommandsInProgress(InstrumentCommandType type)
        {
            return _commandsInProgress.GetCommandKeys(type);
        }

        /// <summary>
        /// Property changed event
        /// </summary>
        /// <param name="name">Name of changed property</param>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler eventHandler = PropertyChanged;
            if (null != eventHandler)
                eventHandler(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Issue a status changed event
        /// </summary>
        /// <param name="status">Status that changed</param>
        private void OnStatusChanged(IInstrumentItem status)
        {
            if (StatusChanged != null)
                StatusChanged(status);
        }

        /// <summary>
        /// Status changed event
        /// </summary>
        public event Action<IInstrumentItem> StatusChanged;


        /// <summary>
        /// Connection state changed event
        /// </summary>
        public event Action<InstrumentConnectionState> ConnectionStateChanged;

        /// <summary>
        /// Command finished event
        /// </summary>
        public event Action<uint, InstrumentCommand> CommandFinished;

        /// <summary>
        /// Issue a command finished event
        /// </summary>
        /// <param name="command">Command that finished</param>
        private void OnCommandFinished(InstrumentCommand command)
        {
            if (CommandFinished != null)
                CommandFinished(command.SequenceNumber, command);
        }

        /// <summary>
        /// Handle an asynchronous exception
        /// </summary>
        /// <param name="exception">Exception that occurred</param>
        private void AsyncException(Exception exception)
        {
            // The login waiter is released before the disconnect runs, because Connect may hold
            // _key while it waits. Disconnect takes _key and may wait up to WaitForIdleTimeout for
            // the channel.
            lock (this)
            {
                // The exception is stored before _loginEvent is set, so a Connect waiting on login
                // reads it and reports LoginFailed instead of success.
                _lastAsyncException = exception;
                Log.Debug(@"Error receiving from instrument", false, exception);
                _loginEvent.Set();
                // handle the error
                Disconnect();
                // Every pending command is completed with CommunicationError, releasing any
                // synchronous sender blocked in SendACommand.
                _commandsInProgress.AllCommandsFinished(InstrumentCommandResult.CommunicationError, exception);
            }
        }

        private void PostStatus(StatusDefinitionBase statusDefnition, IInstrumentItem status)
        {

        }
        
        /// <summary>
        /// Handle an asynchronous status received over the network
        /// </summary>
        /// <param name="subCommandId">Sub-command id of status</param>
        /// <param name="message">Message received from instrument</param>
        private ReceivedStatusItem AsyncStatusReceived(uint subCommandId, List<byte> message)
        {
            // This serializes status decoding, so property and status events for successive
            // messages are raised in arrival order.
            lock (_statusReceivedLock)
            {
                ReceivedStatusItem receivedItem = null;
                // The received subcommand id is looked up in the status dictionary. An id with no
                // registered definition is dropped and gives a null result.
                StatusDefinitionBase statusDefnition = StatusDefinitions.Find(subCommandId);
                if (statusDefnition == null)
                {
                    return null;
                }

                // The template item is cloned so each message decodes into a fresh instance, and
                // earlier ReceivedStatusItem values are never overwritten.
                var status = (IInstrumentItemBinaryReadable)statusDefnition.Item.Clone();

                Exception ex;
                // Common-IDD items decode with CommonIDDVersion and all others with
                // InstrumentProtocolVersion, so both versions must be set before statuses arrive.
                bool success = InstrumentItemBase.FromBinary(status, message, status.IsCommonIDD ? CommonIDDVersion : InstrumentProtocolVersion, out ex);

                // Only definitions marked IsProperty raise item, property and status events. For
                // any other status the result is null.
                if (success && statusDefnition.IsProperty)
                {
                    receivedItem = new ReceivedStatusItem
                    {
                        Item = new ReceivedInstrumentItem(statusDefnition.StatusKey, status, DateTime.Now),
                        Exception = ex
                    };
                    OnItemReceived(receivedItem);
                    OnPropertyChanged(statusDefnition.StatusKey);
                    OnStatusChanged(status);
                }

                if (success)
                {
                    PostStatus(statusDefnition, status);
                }

                return receivedItem;
            }
        }

        /// <summary>
        /// Called when an item has been received. Use to post/throttle status updates.
        /// </summary>
        /// <param name="receivedItem">Incoming message</param>
        protected virtual void OnItemReceived(ReceivedStatusItem receivedItem)
        {
        }

        /// <summary>
        /// Wait for communications manager to become idle before returning
        /// </summary>
        /// <param name="timeout">Indicates whether to timeout if unable to become idle after a while</param>
        /// <param name="timeoutDuration">Duration of timeout in milliseconds</param>
        private bool WaitForIdle(bool timeout = true, int timeoutDuration = WaitForIdleTimeout)
        {
            // The busy event is an AutoResetEvent that starts signalled, so a successful wait
            // consumes the signal and admits one caller at a time. The caller owns the channel
            // until it sets IsBusy to false. Passing timeout as false waits forever (-1).
            bool success = _commsBusy.WaitOne(timeout ? timeoutDuration : -1);
            if (success)
            {
                // Setting IsBusy here resets the event again. It is already unsignalled after the
                // successful wait, but this keeps the flag in step with the gate.
                IsBusy = true;
            }
            return success;
        }

        /// <summary>
        /// Check dictionaries have been initialized
        /// </summary>
        private void CheckInitialized()
        {
            // The dictionaries are built lazily, once. Because InitializeDefinitions is virtual,
            // it runs from the base constructor before derived field initializers and constructor
            // bodies have run.
            if (_commandDefinitions == null || _statusDefinitions == null)
            {
                _commandDefinitions = new CommandDefinitions();
                _statusDefinitions = new StatusDefinitions();
                InitializeDefinitions();
            }
        }

        /// <summary>
        /// Add a status definition
        /// </summary>
        /// <param name="statusDefinition">Status definition</param>
        public void AddStatusDefinition(StatusDefinitionBase statusDefinition)
        {
            StatusDefinitions.Add(statusDefinition);
        }

        /// <summary>
        /// Add a command definition
        /// </summary>
        /// <param name="commandDefinition">Command definition</param>
        public void AddCommandDefinition(CommandDefinitionBase commandDefinition)
        {
            CommandDefinitions.Add(commandDefinition);
        }

        /// <summary>
        /// Add a command
        /// </summary>
        /// <param name="command">Instrument command</param>
        /// <param name="response">Instrument response</param>
        /// <param name="timeout">Timeouf (milliseconds)</param>
        public void AddCommandDefinition(MercuryCommand command, MercuryResponse response, int timeout = 10000)
        {
            // The default response timeout is 10000 ms unless the caller passes another value.
            CommandDefinitions.Add(new CommandDefinitionBase(command.Type, command.Name, command, response, command.Id, timeout));
        }

        /// <summary>
        /// Add a status 
        /// </summary>
        /// <param name="status"></param>
        public void AddStatusDefinition(IInstrumentItemBinaryReadable status)
        {
            StatusDefinitions.Add(new StatusDefinitionBase(status.Name, status, status.Id, true));
        }

        /// <summary>
        /// Add a status that is a MercuryActionStatus
        /// </summary>
        /// <param name="command">The associated command (type MercuryCommand) that the status item corresponds to</param>
        public void AddActionStatusDefinition(MercuryCommand command)
        {
            var action = new MercuryActionStatus(command);
            StatusDefinitions.Add(new StatusDefinitionBase(action.Name, action, action.Id, true));
        }

        /// <summary>
        /// Derived classes should override this method to initialize the definitions for this instrument
        /// </summary>
        protected virtual void InitializeDefinitions()
        {
            // Add the built-in commands & statuses
            CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Settings, "MercuryGetSystemTimeCommand", new MercuryGetSystemTimeCommand(), new MercuryGetSystemTimeResponse(), uint.MaxValue, int.MaxValue) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "MercurySetSystemTimeCommand", new MercurySetSystemTimeCommand(), null, uint.MaxValue, int.MaxValue) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "MercurySetCombinedSystemTimeCommand", new MercurySetCombinedSystemTimeCommand(), null, uint.MaxValue, int.MaxValue) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Settings, "MercuryGetInstrumentVersionCommand", new MercuryGetInstrumentVersionCommand(), new MercuryGetVersionResponse(), uint.MaxValue, int.MaxValue) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Settings, "MercuryPingConnectionCommand", new MercuryPingConnectionCommand(), null, uint.MaxValue, int.MaxValue){ResponseTimeout = 10000});
        }

        /// <summary>
        /// Overloaded SendACommand version to send a command asynchronously
        /// </summary>
        /// <param name="command">Command to (asynchronously) send</param>
        /// <param name="callback">Callback to be invoked when command has finished</param>
        protected void SendACommandAsync(InstrumentCommand command, Action<InstrumentCommand> callback)
        {
            DoSendCommand(command, null, callback);
        }


        /// <summary>
        /// Overloaded SendACommand version to send a command synchronously
        /// </summary>
        /// <param name="command">Command to send</param>
        protected void SendACommand(InstrumentCommand command)
        {
            // This blocks with no timeout. It relies on the in-progress list signalling the event
            // on response, response timeout or disconnect. If the send fails, the command is
            // finished at once, or by the disconnect or timeout that finished it on another thread,
            // so the event is kept until it is signalled.
            using (var waitEvent = new ManualResetEvent(false))
            {
                DoSendCommand(command, waitEvent, null);
                waitEvent.WaitOne();
            }
        }

        /// <summary>
        /// Send a command to the instrument
        /// </summary>
        /// <param name="command">Command to issue</param>
        /// <param name="thisEvent">Event to trigger on command completion</param>
        /// <param name="callback">Callback to invoke on command completion</param>
        /// <returns>True if command successfully sent</returns>
        private bool DoSendCommand(InstrumentCommand command, ManualResetEvent thisEvent, Action<InstrumentCommand> callback)
        {
            // Add command to in progress list
            _commandsInProgress.Register(command, thisEvent, callback, _commandDefinitions.GetResponseTimeout(command.CommandType, command.SubCommandId));

            // Wait for communications channel to become idle
            if (WaitForIdle())
            {
                try
                {
                    if (_comms.SendCommand(command, command.SubCommandId) == InstrumentCommandResult.Ok)
                    {
                        _commandsInProgress.StartResponseTimeout(command.SequenceNumber);
                    }
                }
                finally
                {
                    // The channel is released even if SendCommand throws. Otherwise later senders
                    // would wait the full 100000 ms and then fail with Busy.
                    IsBusy = false;
                }

            }
            else
            {
                command.Result = InstrumentCommandResult.Busy;
            }

            // Any failure, including a Busy timeout, finishes the command at once. This fires its
            // callback or event so no caller waits for a response that will never come.
            if (command.Result != InstrumentCommandResult.Ok)
            {
                _commandsInProgress.CommandFinished(command.SequenceNumber);
            }

            return command.Result == InstrumentCommandResult.Ok;
        }

        /// <summary>
        /// Delete a response from the in progress list
        /// </summary>
        /// <param name="sequenceNumber">Sequence number of the response</param>
        public void ForgetResponse(uint sequenceNumber)
        {
            _commandsInProgress.Unregister(sequenceNumber);
        }

        /// <summary>
        /// Handle a command response received from the instrument
        /// </summary>
        /// <param name="commandNumber">Command number</param>
        /// <param name="subCommandId">SubCommand id of response</param>
        /// <param name="responseStatus">0=command was successful, else error</param>
        /// <param name="message">Message received from instrument</param>
        private InstrumentCommand CommandResponseReceived(uint commandNumber, uint subCommandId, uint responseStatus, List<byte> message)
        {
            // A response whose sequence number is no longer registered (forgotten, timed out or
            // already finished) is dropped, and the method returns null.
            var registeredCommand = _commandsInProgress.Get(commandNumber);
            if (registeredCommand != null)
            {
                // Turn message in object instance
                var convertTo = _commandDefinitions.GetResponse(registeredCommand.Command.CommandType, subCommandId);
                if (convertTo != null)
                {
                    Exception ex;
                    bool success = InstrumentItemBase.FromBinary(convertTo, message, convertTo.IsCommonIDD ? CommonIDDVersion : InstrumentProtocolVersion, out ex);
                    if (!success)
                    {
                        // A decode failure is marked IDDMismatch, but a non-zero responseStatus
                        // below overrides it with InstrumentError. The decode exception is kept in
                        // either case.
                        registeredCommand.Command.Result = InstrumentCommandResult.IDDMismatch;
                        registeredCommand.Command.Exception = ex;
                    }
                }

                registeredCommand.Command.Response = convertTo;
                registeredCommand.Command.SubCommandId = subCommandId;
                registeredCommand.Command.ErrorCode = responseStatus;
                if (responseStatus != 0)
                {
                    registeredCommand.Command.Result = InstrumentCommandResult.InstrumentError;
                }
                _commandsInProgress.CommandFinished(commandNumber);
            }
            return registeredCommand?.Command;
        }

        /// <summary>
        /// Handle login response...indicate we are connected as specified
        /// </summary>
        /// <param name="connectedAs">Connected as Master or Slave</param>
        private void LoginResponseReceived(ConnectAs connectedAs)
        {
            _loginResponseConnectedAs = connectedAs;
            _loginEvent.Set();
            // Any mode other than Slave pushes the host clock to the instrument right after login.
            if (connectedAs != ConnectAs.Slave)
            {
                // Tell the instrument what time it is
                SendCommandAsync(new MercurySetSystemTimeCommand());
                SendCommandAsync(new MercurySetCombinedSystemTimeCommand());
            }
        }

        /// <summary>
        /// Get command keys for specified command types and connection mode
        /// </summary>
        /// <param name="commandType">Command type to get keys for</param>
        /// <param name="connectedAs">Connection mode (Master/Slave)</param>
        /// <returns>List of command keys</returns>
        private List<string> GetCommandKeys(InstrumentCommandType commandType, ConnectAs connectedAs)
        {
            CheckInitialized();
            return _commandDefinitions.GetCommandKeys(commandType, connectedAs);
        }

        #region IDisposable members

        public void Dispose()
        {
            // This is the standard dispose pattern. Unhooking the comms events stops callbacks
            // into this object after disposal. The timer and the wait handles are released
            // here.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        protected virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed) return;

            if (isDisposing)
            {
                _comms.AsyncException -= AsyncException;
                _comms.AsyncStatusReceived -= AsyncStatusReceived;
                _comms.CommandResponseReceived -= CommandResponseReceived;
                _comms.LoginResponseReceived -= LoginResponseReceived;
                _commandsInProgress.Dispose();
                _timer.Stop();
                _timer.Dispose();
                _loginEvent.Dispose();
                _commsBusy.Dispose();
            }

            _alreadyDisposed = true;
        }

        public void MessageSent(uint sequenceNumber, DateTime sentTime)
        {
        }

        public void ResponseReceived(uint sequenceNumber, DateTime receivedTime)
        {
            // This is the response-timer callback. It only stamps arrival on a registered command,
            // and unknown sequence numbers are ignored.
            var inProgress = _commandsInProgress.Get(sequenceNumber);
            if (inProgress == null) return;

            // Update the time of the response
            inProgress.Received = true;
            inProgress.ReceivedTime = receivedTime;
        }

        #region API's

        /// <summary>
        /// Connect to an instrument
        /// </summary>
        /// <param name="ipAddressText">IP address to connect to</param>
        /// <returns>true if successful; false otherwise</returns>
        public InstrumentConnectResult Connect(string ipAddressText)
        {
            ConnectAs connectAs;
            Exception exception;
            return Connect(ipAddressText, ConnectAs.Any, out connectAs, out exception);
        }

        /// <summary>
        /// Connect to an instrument
        /// </summary>
        /// <param name="ipAddressText">IP address to connect to</param>
        /// <param name="connectAs">Mode to connect in (Master/Slave/Any)</param>
        /// <param name="connectedAs">Mode that connected in (Master/Slave)</param>
        /// <param name="exception">Exception that occurred on failure (null on success)</param>
        /// <param name="waitForNodesInitialized">If true, wait until all nodes in IIU are initialized before returning.</param>
        /// <param name="username">username when using shared mode</param>
        /// <returns>Result of connect attempt</returns>
        public InstrumentConnectResult Connect(string ipAddressText, ConnectAs connectAs, out ConnectAs connectedAs, out Exception exception, bool waitForNodesInitialized = false, string username = "")
        {
            // Holding _key for the whole connect serializes it with Disconnect. The comms channel
            // is also held busy from WaitForIdle until the finally block.
            lock (_key)
            {
                CheckParameter.ForNull(ipAddressText, "ipAddressText");
                CheckParameterHelper.ForBadConnectAs(connectAs);

                connectedAs = ConnectAs.Master;
                exception = null;

                var result = InstrumentConnectResult.Ok;
                CheckInitialized();

                // IPAddress.Parse throws FormatException for invalid text, before the channel is
                // taken or the state changes.
                _ipAddress = IPAddress.Parse(ipAddressText);

                // Wait for communications channel to become idle
                if (!WaitForIdle())
                {
                    // This returns before the state is set to Connecting, so a busy channel leaves
                    // the connection state unchanged.
                    return InstrumentConnectResult.ChannelBusy;
                }
                ConnectionState = InstrumentConnectionState.Connecting;

                try
                {
                    _lastAsyncException = null;

                    // Connect to the instrument
                    if (_comms.ConnectToInstrument(_ipAddress, out exception))
                    {
                        // Send login request
                        _loginEvent.Reset();
                        var hostEntry = Dns.GetHostEntry(Dns.GetHostName());
                        // The last address that DNS resolves for the local host name is reported
                        // as the client address in the login.
                        var address = hostEntry.AddressList[hostEntry.AddressList.Length - 1];

                        if (_comms.SendLogin(address, connectAs, username, Environment.MachineName, out exception))
                        {
                            // Wait for login response from instrument
                            if (_loginEvent.WaitOne(LoginResponseTimeout))
                            {

                                exception = _lastAsyncException;
                                if (exception == null)
                                {
                                    // Now we are connected
                                    _connectedAs = _loginResponseConnectedAs;
                                    connectedAs = _loginResponseConnectedAs;
                                    ConnectionState = InstrumentConnectionState.Connected;
                                    Log.Debug($@"Connected to {_ipAddress} as {_connectedAs}");
                                }
                                else
                                    result = InstrumentConnectResult.LoginFailed;
                            }
                            else
                                result = InstrumentConnectResult.NoResponse;
                        }
                        else
                        {
                            result = InstrumentConnectResult.LoginFailed;
                        }
                    }
                    else
                    {
                        result = InstrumentConnectResult.ConnectFailed;
                    }
                }
                finally
                {
                    IsBusy = false;
                }

                if (result != InstrumentConnectResult.Ok)
                {
                    ConnectionState = InstrumentConnectionState.Offline;
                    Exception e;
                    // Any failed step tears down the socket, so a half-open connection is never
                    // left behind.
                    _comms.DisconnectFromInstrument(out e);
                    Log.Debug($@"Failed to connect: {result}", false, exception);
                }

                // Wait until nodes initialized, if asked
                if ((result == InstrumentConnectResult.Ok) && waitForNodesInitialized)
                {
                    // Wait for nodes to come alive...
                    var waitForNodesInitializedEvent = new ManualResetEvent(false);
                    PropertyChangedEventHandler handler = null;
                    // The handler removes itself when NodesInitialized is raised. The wait has no
                    // timeout, so Connect blocks while holding _key until a derived class raises
                    // that property change.
                    handler = (sender, args) =>
                    {
                        if (args.PropertyName == "NodesInitialized")
                        {
                           PropertyChanged -= handler;
                           waitForNodesInitializedEvent.Set();
                        }
                    };
                    PropertyChanged += handler;
                    waitForNodesInitializedEvent.WaitOne();

                    // do any validation
                    if (!ValidateConnection())
                    {
                        ConnectionState = InstrumentConnectionState.Error;
                        result = InstrumentConnectResult.LoginFailed;
                        Exception e;
                        _comms.DisconnectFromInstrument(out e);
                        Log.Debug("Failed to connect.");
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Validate the connection while connecting
        /// </summary>
        /// <returns></returns>
        protected virtual bool ValidateConnection()
        {
            return true;
        }

        /// <summary>
        /// Connection point to display
        /// </summary>
        public string ConnectionPoint
        {
            get { return _ipAddress != null ? _ipAddress.ToString() : Resources.Offline; }
        }

        /// <summary>
        /// Toggle periodic ping 
        /// </summary>
        public void TogglePing()
        {
            if (_timer.Enabled)
            {
                StopPing();
            }
            else
            {
                StartPing();
            }
        }

        /// <summary>
        /// Start pinging the instrument
        /// </summary>
        protected void StartPing()
        {
            Log.Debug(@"START PING");
            _timer.Start();
        }
        /// <summary>
        /// Stop pinging the instrument
        /// </summary>
        protected void StopPing()
        {
            Log.Debug(@"STOP PING");
            _timer.Stop();
        }
        /// <summary>
        /// Disconnect from communications resources
        /// </summary>
        public void Disconnect()
        {
            // The ping is stopped outside the lock, so the timer stops queuing pings while
            // Disconnect waits for _key and for the channel.
            StopPing();

            lock (_key)
            {
                try
                {
                    // Wait for communications channel to become idle
                    if (WaitForIdle())
                    {
                        Exception e;
                        _comms.DisconnectFromInstrument(out e);
                    }
                }
                finally
                {
                    // The finally block always marks the state Offline, releases the channel and
                    // fails pending commands with Disconnected, even if the idle wait timed out
                    // and no disconnect was sent.
                    ConnectionState = InstrumentConnectionState.Offline;
                    IsBusy = false;
                    _commandsInProgress.AllCommandsFinished(InstrumentCommandResult.Disconnected);
                    Log.Debug($@"Disconnected from {_ipAddress}");
                }
            }
        }

        /// <summary>
        /// Connection state of instrument
        /// </summary>
        public InstrumentConnectionState ConnectionState
        {
            get { return _connectionState; }
            set
            {
                var temp = _connectionState;
                _connectionState = value;
                // The hook and the events fire only on a real change. The events are raised on a
                // task, so setting the state never blocks on listeners.
                if (temp != _connectionState)
                {
                    ConnectionStateChange();

                    if (ConnectionStateChanged != null || PropertyChanged != null)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            OnPropertyChanged("IsConnected");
                            OnPropertyChanged("ConnectionState");
                            if (ConnectionStateChanged != null)
                                ConnectionStateChanged(_connectionState);
                        });
                    }
                }

                // notify listeners that all states are off-line since they cannot be used
                if (_connectionState != InstrumentConnectionState.Connected)
                    OnPropertyChanged(null);
            }
        }

        protected virtual void ConnectionStateChange()
        {
        }

        /// <summary>
        /// Log messages for system log
        /// </summary>
        public List<MessageInfo> SystemLogMessages { get; set; }

        /// <summary>
        /// Connected as master or slave
        /// </summary>
        public ConnectAs ConnectedAs
        {
            get { return _connectedAs; }
        }

        /// <summary>
        /// Get a list of state keys (for the instrument status)
        /// </summary>
        /// <returns></returns>
        public List<string> GetStateKeys()
        {
            CheckInitialized();
            return _statusDefinitions.GetPropertyKeys();
        }

        /// <summary>
        /// Get a list of command keys for the currently selected command type
        /// </summary>
        /// <param name="commandType">Command type to get keys for</param>
        public List<string> GetCommandKeys(InstrumentCommandType commandType)
        {
            return GetCommandKeys(commandType, _connectedAs);
        }


        /// <summary>
        /// Send a command to the instrument asynchronously
        /// </summary>
        /// <param name="commandType">Type of command sending</param>
        /// <param name="commandKey">Command key</param>
        /// <param name="parameters">Command parameters</param>
        /// <returns>Sent command number (sequence number)</returns>
        public uint SendCommandAsync(InstrumentCommandType commandType, string commandKey, IInstrumentItemBinaryWritable parameters)
        {
            // The command type must lie between Action and Settings by enum value.
            CheckParameter.ForOutOfRange((int)commandType, (int)InstrumentCommandType.Action, (int)InstrumentCommandType.Settings, "Command Type");

            // Create the actual command
            InstrumentCommand command = new InstrumentCommand(commandKey, commandType, parameters);

            // Send it
            Task.Factory.StartNew(() => SendACommandAsync(command, OnCommandFinished));

            // The sequence number is assigned when the command is created, so it is returned
            // before the send starts. CommandFinished later reports it together with the command.
            return command.SequenceNumber;
        }

        /// <summary>
        /// Send a command to the instrument asynchronously
        /// </summary>
        /// <param name="parameters">Command parameters (name, type)</param>
        /// <returns>Sent command number (sequence number)</returns>
        public uint SendCommandAsync(IInstrumentItemBinaryWritable parameters)
        {
            if (parameters.Type == InstrumentCommandType.Unknown)
            {
                throw new ArgumentException(@"Command type not set in SendCommandAsync(IIInstrumentItem)");
            }

            CheckParameter.ForOutOfRange((int)parameters.Type, (int)InstrumentCommandType.Action, (int)InstrumentCommandType.Settings, "Command Type");

            // Create the actual command
            InstrumentCommand command = new InstrumentCommand(parameters.Name, parameters.Type, parameters);

            // Send it
            Task.Factory.StartNew(() => SendACommandAsync(command, OnCommandFinished));

            return command.SequenceNumber;
        }


        /// <summary>
        /// Send a command to the instrument
        /// </summary>
        /// <param name="commandType">Type of command sending</param>
        /// <param name="commandKey">Command key</param>
        /// <param name="parameters">Command parameters</param>
        /// <returns>Sent command</returns>
        [Obsolete(
            "SendCommand(commandType,commandKey,commandParameters) is obsolete, use SendCommand(parameters)")]
        public InstrumentCommand SendCommand(InstrumentCommandType commandType, string commandKey, IInstrumentItemBinaryWritable parameters)
        {
            CheckParameter.ForOutOfRange((int)commandType, (int)InstrumentCommandType.Action, (int)InstrumentCommandType.Settings, "Command Type");

            // Create the actual command and send it synchronously
            var command = new InstrumentCommand(commandKey, commandType, parameters);
            SendACommand(command);

            return command;
        }

        public InstrumentCommand SendCommandImpl(IInstrumentItemBinaryWritable parameters)
        {
            if (parameters.Type == InstrumentCommandType.Unknown)
            {
                throw new ArgumentException(@"Command type not set in SendCommandAsync(IIInstrumentItem)");
            }

            CheckParameter.ForOutOfRange((int)parameters.Type, (int)InstrumentCommandType.Action, (int)InstrumentCommandType.Settings, "Command Type");

            // Create the actual command and send it synchronously
            var command = new InstrumentCommand(parameters.Name, parameters.Type, parameters);
            SendACommand(command);

            if (command.Result != InstrumentCommandResult.Ok)
            {
                var mercuryParams = command.Parameters as IMercuryCommand;
                var expect = false;
                // A failure is logged only if the command asks for communications-failure
                // notification and its error code is not in the ignore list.
                if (mercuryParams != null && mercuryParams.NotifyCommunicationsFailure && !mercuryParams.IgnoreList.Contains(command.ErrorCode))
                {

                    Log.Debug(
                        string.Format(
                            Resources
                                .CommunicationsErrorGeneral,
                            command.Parameters.Name,
                            command.Parameters.Id,
                            command.Result.ToString(),
                            command.ErrorCode),
                        expect);
                }

            }

            return command;
        }

        /// <summary>
        /// Send a command to the instrument
        /// </summary>
        /// <param name="parameters">Command parameters</param>
        /// <param name="onCompletionDelegate">On completion callback to invoke when command is done</param>
        /// <returns>Sent command if no completion callback; null otherwise</returns>
        public InstrumentCommand SendCommand(IInstrumentItemBinaryWritable parameters, Action<InstrumentCommand> onCompletionDelegate = null)
        {
            InstrumentCommand command = null;
            // With a callback, the send and the callback run on a task and null is returned.
            // Without one, the call blocks and returns the finished command.
            if (onCompletionDelegate != null)
            {
                Task.Factory.StartNew(() =>
                {
                    var cmd = SendCommandImpl(parameters);
                    onCompletionDelegate(cmd);
                });
            }
            else
            {
                command = SendCommandImpl(parameters);
            }

            return command;
        }

        /// <summary>
        /// Return communications log instance
        /// </summary>
        public IMercuryInstrumentCommsLog CommsLog
        {
            get { return _comms.Log; }
        }

        /// <summary>
        /// Get the sub-command id of an action command
        /// </summary>
        /// <param name="commandKey"></param>
        /// <returns></returns>
        public uint SubCommandIdFromCommandKey(string commandKey)
        {
            return _commandDefinitions.GetSubCommandNumber(InstrumentCommandType.Action, commandKey);
        }

        #endregion

    }
}
