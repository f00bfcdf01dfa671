/*
 * Connects the instrument's events to the comms object, keeps the tables of command and status
 * definitions, and sends every command through a single busy gate. A send registers the command in
 * _commandsInProgress, takes _commsBusy, writes through _comms and then starts the response
 * timeout. CommandResponseReceived matches each reply by sequence number, decodes it against
 * CommandDefinitions and finishes the registered entry. Unsolicited statuses go through
 * AsyncStatusReceived, which decodes them into a clone of the matching status item, stores
 * property statuses in _autoProperties and forwards them to nodes. When the link connects, a
 * background task syncs the clock, reads the protocol version, initialises the nodes one at a
 * time, starts the settings file read and then starts the 3-second ping timer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using CalroVex.Common;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentSupportComms;
using CalroVex.MercuryCommsBase;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Task = System.Threading.Tasks.Task;
using CommandDefinitions = CalroVex.Thermal.Mercury.InstrumentSupport.CommandDefinitions;
using StatusDefinitions = CalroVex.Thermal.Mercury.InstrumentSupport.StatusDefinitions;
using MercurySetSystemTimeCommand = CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercurySetSystemTimeCommand;
using MercurySetCombinedSystemTimeCommand = CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercurySetCombinedSystemTimeCommand;
using MercuryGetInstrumentVersionCommand = CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetInstrumentVersionCommand;
using MercuryGetSystemTimeCommand = CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetSystemTimeCommand;
using MercuryGetSystemTimeResponse = CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetSystemTimeResponse;
using MercuryPingConnectionCommand = CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryPingConnectionCommand;

namespace CalroVex.InstrumentMercury
{
    public abstract partial class MercuryInstrument
    {
        /// <summary>
        /// Locked by Connect and Disconnect so that a connect and a disconnect never overlap.
        /// AsyncException holds lock(this) while it calls both of them.
        /// </summary>
        private readonly object _key = new object();
        /// <summary>
        /// Gate for the comms link. It starts signalled so the first WaitForIdle gets through at
        /// once. WaitOne on an auto-reset event admits one waiter and unsignals the event again;
        /// the owner opens it for the next waiter by setting IsBusy to false.
        /// </summary>
        private readonly AutoResetEvent _commsBusy = new AutoResetEvent(true);
        /// <summary>
        /// Default WaitForIdle wait in milliseconds, which is 100 seconds. A sender that cannot get
        /// the gate within this time ends with Busy.
        /// </summary>
        private const int WaitForIdleTimeout = 100000;

        /// <summary>
        /// Registry of sent commands keyed by sequence number. Each entry holds the command's wait
        /// event or callback and its response timeout, and stays until a reply, a timeout or a
        /// disconnect finishes it.
        /// </summary>
        private readonly CommandsInProgress _commandsInProgress = new CommandsInProgress();
        private bool _isBusy;
        /// <summary>
        /// Latest decoded value of each property status, keyed by status key. AsyncStatusReceived
        /// fills it, and the ConnectionState setter clears it whenever the state is not Connected.
        /// </summary>
        private readonly AutoProperties _autoProperties;
        /// <summary>
        /// Turned on by Connect only after a successful login. Until then, decoded statuses are
        /// passed to nodes but are not stored as auto properties.
        /// </summary>
        private bool _autoPropertiesEnabled;

        /// <summary>
        /// Connect clears this before each attempt and reads it after the login wait. An error that
        /// arrives during login therefore becomes CommsLoginFailed.
        /// </summary>
        private Exception _lastAsyncException;
        private ConnectAs _connectedAs;
        private IPAddress _ipAddress;
        /// <summary>
        /// Manual-reset, so a login reply or an error that sets it before Connect starts waiting is
        /// not lost. Connect resets it just before it sends the login.
        /// </summary>
        private readonly ManualResetEvent _loginEvent = new ManualResetEvent(false);
        /// <summary>
        /// Role granted in the last login reply. Connect copies it into _connectedAs once it sees
        /// the login succeed.
        /// </summary>
        private ConnectAs _loginResponseConnectedAs;
        /// <summary>
        /// 5000 ms. It bounds both the login reply wait in Connect and each node's initialisation
        /// wait in the connect task.
        /// </summary>
        private const int LoginResponseTimeout = 5000;

        // Defining the commands:
        private CommandDefinitions _commandDefinitions;
        /// <summary>
        /// Created together with _commandDefinitions by CheckInitialized, and never one without the
        /// other.
        /// </summary>
        private StatusDefinitions _statusDefinitions;

        private InstrumentConnectionState _connectionState;
        private IReadOnlyList<IMercuryNodeBase> _nodes;
        private bool _nodesInitialized;
        /// <summary>
        /// Ping timer. InitializeInstrument creates it with a 3000 ms interval, and only StartPing
        /// starts it.
        /// </summary>
        private System.Timers.Timer _timer;
        private IMercuryInstrumentLogDelegate _log;
        /// <summary>
        /// The connect task replaces this for each node. NodePropertyChangedDuringInit sets
        /// whichever instance is current at that moment.
        /// </summary>
        private ManualResetEvent initEvent;
        private IMercuryInstrumentSettings _settings;
        /// <summary>
        /// Manual upgrade flag. IsUpgrading also reports true while the Cortex progress mode shows
        /// ComponentSwitchOver.
        /// </summary>
        private bool _isUpgrading;
        private bool _alreadyDisposed;


        // The interface implementation:
        private readonly IMercuryComms _comms;

        public CommandDefinitions CommandDefinitions
        {
            get { return _commandDefinitions; }
        }

        public StatusDefinitions StatusDefinitions
        {
            get { return _statusDefinitions; }
        }

        /// <summary>
        /// Mirrors the state of the _commsBusy gate for code that only needs to read it.
        /// </summary>
        private bool IsBusy
        {
            get { return _isBusy; }
            // When set to false, the flag is cleared before the event is signalled. If the order
            // were reversed, a thread admitted by the gate could set IsBusy to true in WaitForIdle
            // and then have it overwritten with false by the thread that is releasing the gate.
            set
            {
                if (value)
                {
                    _commsBusy.Reset();
                    _isBusy = true;
                }
                else
                {
                    _isBusy = false;
                    _commsBusy.Set();
                }
            }
        }

        // Construction
        protected MercuryInstrument()
        {
            // Creates its own comms object and registers this instance as its
            // ResponseTimerDelegate, which is the role ResponseReceived and MessageSent fill.
            _comms = new MercuryCommsLess();
            ((MercuryCommsLess)_comms).ResponseTimerDelegate = this;
            InitializeInstrument(out _autoProperties);
        }

        /// <summary>
        /// Uses the supplied comms object as it is. No response timer delegate is assigned on this
        /// path.
        /// </summary>
        protected MercuryInstrument(IMercuryCommsEx commsObject)
        {
            _comms = commsObject;
            InitializeInstrument(out _autoProperties);
        }

        /// <summary>
        /// Hooks the comms events, builds the definition tables and the ping timer, and runs the
        /// first CanRun check. The AutoProperties instance comes back through an out parameter
        /// because _autoProperties is readonly, and a readonly field can only be assigned from a
        /// constructor.
        /// </summary>
        private void InitializeInstrument(out AutoProperties autoProperties)
        {
            // Subscribe to all the comms events:
            ((IMercuryCommsEx)_comms).Connect += () =>
            {
                //This gets updated in the node validation anyhow, but have it here just in case there is a delay or they never update
                Task.Factory.StartNew(() =>
                {
                    // Both clock commands are sent fire-and-forget, and their results are never
                    // waited for.
                    SendCommandAsync(new MercurySetSystemTimeCommand());
                    SendCommandAsync(new MercurySetCombinedSystemTimeCommand());

                    // Blocking call, so InstrumentProtocolVersion is set before node
                    // initialisation and the settings decode below use it. If the request fails,
                    // the previous version stays.
                    var response = SendCommand(new MercuryGetInstrumentVersionCommand());
                    if (response.Result == InstrumentCommandResult.NoError)
                    {
                        var v = response.Response as MercuryGetVersionResponse;
                        InstrumentProtocolVersion = v.Minor;
                        ((IMercuryCommsEx)_comms).InstrumentProtocolVersion = InstrumentProtocolVersion;
                    }
                    // Connect also sets Connected. The setter raises change events only when the
                    // value actually changes, so setting it twice is harmless.
                    ConnectionState = InstrumentConnectionState.Connected;


                    // Nodes are brought up one at a time. Each one's heartbeat must mark it
                    // initialised before the next is asked. The wait is bounded, so a silent
                    // node is skipped and start-up continues.
                    foreach (IMercuryNode node in Nodes)
                    {
                        // Each node gets a new, unsignalled event. A ManualResetEvent left set by
                        // the previous node would otherwise let this wait return at once.
                        initEvent = new ManualResetEvent(false);
                        // Subscribes before requesting the heartbeat, so an initialisation change
                        // raised during the request is not missed.
                        node.PropertyChanged += NodePropertyChangedDuringInit;

                        node.RequestHeartbeatStatus();
                        // Skips the wait when the node already reports that it is initialised,
                        // including when it became initialised during the request.
                        if (!node.NodeInitialized)
                            initEvent.WaitOne(LoginResponseTimeout); // wait if NodePropertyChangedDuringInit is not called quickly enough

                        node.PropertyChanged -= NodePropertyChangedDuringInit;
                    }

                    var file = new MercuryFile(this, MercuryKnownFileType.Settings);

                    // The callback decodes the file into the existing Settings object in place. It
                    // raises a Settings change only when decoding succeeds; otherwise it logs the
                    // error.
                    Cortex.ReadFile(file, (b, f) =>
                    {
                        if (b)
                        {
                            Exception e;
                            if (InstrumentItemBase.FromBinary(Settings, file.Data, InstrumentProtocolVersion, out e))
                                OnPropertyChanged(nameof(Settings));
                            else
                                Log.Debug("Error reading settings file", exception: e);
                        }
                    });

                    // Set once ReadFile has returned, so NodesInitialized can become true while
                    // the settings callback is still pending. This is the change that a waiting
                    // Connect(…, waitForNodesInitialized: true) watches for.
                    NodesInitialized = true;
                    // Taken from the Cortex after node initialisation and passed to the comms
                    // object, so both sides decode common items with the same version.
                    CommonIDDVersion = Cortex.CommonIDDVersion;
                    ((IMercuryCommsEx)_comms).CommonIDDVersion = CommonIDDVersion;

                    // Pings start only after every node has been tried.
                    StartPing();
                });
            };

            ((IMercuryCommsEx)_comms).Disconnect += () =>
            {
                // Runs off the comms thread. Pings stop first so the timer no longer sends on a
                // lost link. ConnectionLost then clears auto properties, and resetting
                // NodesInitialized reruns the CanRun check.
                Task.Factory.StartNew(() =>
                {
                    StopPing();
                    ConnectionState = InstrumentConnectionState.ConnectionLost;
                    NodesInitialized = false;
                });
            };

            ((IMercuryCommsEx)_comms).DisconnectWarning += () => { ConnectionState = InstrumentConnectionState.Warning; };

            ((IMercuryCommsEx)_comms).DisconnectError += () => { ConnectionState = InstrumentConnectionState.ConnectError; };


            // Installs an empty node list before anything reads Nodes. Derived classes replace it
            // through the protected setter.
            Nodes = new List<IMercuryNodeBase>();

            // Builds the definition tables now. This calls the virtual InitializeDefinitions from
            // the base constructor, before any derived constructor body has run.
            CheckInitialized();
            _comms.AsyncException += AsyncException;
            _comms.AsyncStatusReceived += AsyncStatusReceived;
            _comms.CommandResponseReceived += CommandResponseReceived;
            _comms.LoginResponseReceived += LoginResponseReceived;

            autoProperties = new AutoProperties();


            // 3000 ms interval. A System.Timers.Timer has AutoReset true by default, so it keeps
            // firing until StopPing.
            _timer = new System.Timers.Timer(3000);
            _timer.Elapsed += (sender, args) =>
            {
                try
                {
                    // With a callback, SendCommand returns at once and sends on a task, so Elapsed
                    // never blocks on the reply. The callback only reads the result.
                    SendCommand(new MercuryPingConnectionCommand(),
                    (InstrumentCommand ic) =>
                    {
                        var result = ic.Result;
                    });
                }
                catch (Exception)
                {
                    // Only an exception thrown while starting the send reaches this catch, and it
                    // stops the timer.
                    _timer.Enabled = false;
                }


                
            };

            // ConnectionStateChange is virtual, so a derived override runs here, from the base
            // constructor.
            ConnectionStateChange();

        }

        public string Name => InstrumentTypeName;

        /// <summary>
        /// Delegates to the Cortex node. The Cortex getter throws when no node has that role.
        /// </summary>
        public string SerialNumber
        {
            get { return Cortex.SerialNumber; }
            set { Cortex.SerialNumber = value; }
        }

        /// <summary>
        /// Shows the address parsed by the last Connect call, or the localized Offline text while
        /// none has been set.
        /// </summary>
        public string ConnectionPoint => _ipAddress != null ? _ipAddress.ToString() : ThermalResources.Properties.Resources.Offline;

        public bool CanCreateExperiments
        {
            get { return false; }
        }

        private bool _canRun;
        public bool CanRun
        {
            get { return _canRun; }
            // Raises CanRun only when the value actually flips.
            protected set
            {
                var oldValue = _canRun;
                _canRun = value;
                if (CanRun != oldValue)
                    OnPropertyChanged("CanRun");
            }
        }


        /// <summary>
        /// Checks nodes in list order and stops at the first failure, so CanRunString names only
        /// that node. A node that is required and online but not ready is reported as not ready; a
        /// required node that is offline is reported as offline. Nodes that are not required never
        /// block a run. The upgrade check comes after all node checks, so a node problem takes
        /// precedence over the upgrade message. A pass clears CanRunString and sets CanRun to true.
        /// </summary>
        public virtual bool ValidateInstrumentCanRun()
        {
            foreach (IMercuryNode node in Nodes)
            {
                // Check all broadcast nodes are ready:
                if (node.IsOnline && node.RequiredForExperiment && !node.IsReadyForExperiment)
                {
                    CanRunString = string.Format("{0} {1}", node.LocalizedName, ThermalResources.Properties.Resources.NotReady);
                    CanRun = false;
                    return false;
                }


                // Check required nodes are online:
                if (!node.IsOnline && node.RequiredForExperiment)
                {
                    CanRunString = string.Format("{0} {1}", node.LocalizedName, ThermalResources.Properties.Resources.Offline);
                    CanRun = false;
                    return false;
                }
            }
            // IsUpgrading combines the manual upgrade flag with the Cortex node's progress mode.
            if (IsUpgrading)
            {
                CanRunString = ThermalResources.Properties.Resources.FirmwareInstall;
                CanRun = false;
                return false;
            }

            
            CanRunString = "";
            CanRun = true;
            return true;
        }


        private string _canRunString;
        public string CanRunString
        {
            get { return _canRunString; }
            // Raises CanRunString on every set, even when the text has not changed.
            set
            {
                _canRunString = value;
                OnPropertyChanged("CanRunString");
            }
        }

        public bool IsRunning
        {
            get
            {
                // Any run status other than Idle counts as running.
                return Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.Idle;
            }
        }

        public bool IsOnline
        {
            get { return IsConnected; }
        }

        public bool IsMaster
        {
            // True only when the last login reply granted the master role.
            get { return _connectedAs == ConnectAs.ConnectMaster; }
        }

        public bool HasAutoSampler
        {
            get
            {
                // Returns the online flag of the first node with the AutoSampler role, and false
                // when there is no such node.
                foreach (var node in Nodes)
                {
                    if (node.Role == MercuryNodeRole.AutoSampler)
                        return node.IsOnline;
                }
                return false;
            }
        }

        public bool HasLNP
        {
            get
            {
                // Same search as HasAutoSampler, but for the first node with the LNP role.
                foreach (var node in Nodes)
                {
                    if (node.Role == MercuryNodeRole.LNP)
                        return node.IsOnline;
                }
                return false;
            }
        }

        // IMercuryAppInstrument operations
        public object GetUIRequest()
        {
            // Always null here; no UI request is produced.
            return null;
        }

        public void CloseConnection()
        {
            // Same as Disconnect: pings stop, the link is dropped and in-progress commands are
            // finished.
            Disconnect();
        }

        /// <summary>
        /// Maps a type to display text. DSC, TGA and SDT come from localized resources, the rest
        /// are fixed strings, and DTGA shows as HPTGA. Any unlisted type gives the localized
        /// Unknown.
        /// </summary>
        public string GetLocalizedInstrumentType(MercuryInstrumentTypes type)
        {
            switch (type)
            {
                case MercuryInstrumentTypes.DSC:
                    return ThermalResources.Properties.Resources.DSC;
                    
                case MercuryInstrumentTypes.TGA:
                    return ThermalResources.Properties.Resources.TGA;
                    
                case MercuryInstrumentTypes.SDT:
                    return ThermalResources.Properties.Resources.SDT;
                
                case MercuryInstrumentTypes.DTGA:
                    return "HPTGA";
                
                case MercuryInstrumentTypes.TMA:
                    return "TMA";
                
                case MercuryInstrumentTypes.SA:
                    return "SA";
                
                case MercuryInstrumentTypes.TMARH:
                    return "TMARH";
                
                default:
                    return ThermalResources.Properties.Resources.Unknown;
            }
        }


        /// <summary>
        /// Groups each model under its family text. X3DSC has its own resource rather than DSC, and
        /// the HR models show as DHR. Any model without a case gives the localized Unknown.
        /// </summary>
        public string GetLocalizedInstrumentTypeFromModel(MercuryInstrumentModels model)
        {
            switch (model)
            {
                case MercuryInstrumentModels.DSC25P:
                case MercuryInstrumentModels.DSC250M:
                case MercuryInstrumentModels.DSC25M:
                case MercuryInstrumentModels.DSC25JPN:
                case MercuryInstrumentModels.DSC25:
                case MercuryInstrumentModels.DSC2500:
                case MercuryInstrumentModels.DSC25L:
                case MercuryInstrumentModels.DSC250:
                    return ThermalResources.Properties.Resources.DSC;
                case MercuryInstrumentModels.X3DSC:
                    return ThermalResources.Properties.Resources.X3DSC;
                case MercuryInstrumentModels.SDT65:
                case MercuryInstrumentModels.SDT650LT:
                case MercuryInstrumentModels.SDT650:
                    return ThermalResources.Properties.Resources.SDT;
                case MercuryInstrumentModels.SA:
                    return "SA";
                case MercuryInstrumentModels.DMA:
                    return "DMA";
                case MercuryInstrumentModels.TMA450EM:
                case MercuryInstrumentModels.TMA4500:
                case MercuryInstrumentModels.TMA450:
                    return "TMA";
                case MercuryInstrumentModels.TGA55:
                case MercuryInstrumentModels.TGA550:
                case MercuryInstrumentModels.TGA5500:
                    return ThermalResources.Properties.Resources.TGA;
                case MercuryInstrumentModels.HPTGA750:
                case MercuryInstrumentModels.HPTGA75:
                case MercuryInstrumentModels.HPTGA7500:
                    return "HPTGA";
                case MercuryInstrumentModels.HR20:
                case MercuryInstrumentModels.HR30:
                case MercuryInstrumentModels.HR10:
                    return "DHR";
                case MercuryInstrumentModels.TMARH:
                    return "TMARH";
                default:
                    return ThermalResources.Properties.Resources.Unknown;
            }
        }

        // IMercuryAppComms operations

        private List<string> GetCommandsInProgress(InstrumentCommandType type)
        {
            // Keys of the commands of this type that are still registered in the in-progress
            // registry.
            return _commandsInProgress.GetCommandKeys(type);
        }

        /// <summary>
        /// Completion callback used by the public SendCommandAsync overloads. A heartbeat-status
        /// reply is first replayed as a status, then the public CommandFinished event is raised,
        /// and finally the node named in the command's definition is told.
        /// </summary>
        private void OnCommandFinished(InstrumentCommand command)
        {
            // Check if this is a response to a ping command:
            if (command.Response is MercuryGetHeartbeatStatusResponse)
            {
                var mghsr = command.Response as MercuryGetHeartbeatStatusResponse;

                // The reply is re-encoded with InstrumentProtocolVersion and fed to
                // AsyncStatusReceived. Nodes therefore receive it exactly as they would an
                // unsolicited heartbeat, as a fresh item cloned from the status definition.
                AsyncStatusReceived((mghsr.MercuryHeartbeatStatus).Id, InstrumentItemBase.ToBinary(mghsr, InstrumentProtocolVersion));
            }

            // Notify external listeners of command completion:
            if (CommandFinished != null)
                CommandFinished(command.SequenceNumber, command);

            // Notify node listeners of command completion:
            var commandDefinition = CommandDefinitions.Find(command.CommandType, command.SubCommandId);
            // commandDefinition is used without a null check, so every command sent this way needs
            // a registered definition. Only its Node may be null.
            if (commandDefinition.Node != null)
                commandDefinition.Node.CommandFinished(command);
        }


        /// <summary>
        /// Runs under lock(this), so comms errors are handled one at a time. The order is: record
        /// the error, release any login wait, disconnect, mark in-progress commands as CommsError,
        /// and for SocketClosedUnexpectedlyException reconnect.
        /// </summary>
        private void AsyncException(Exception exception)
        {
            lock (this)
            {
                // Recorded before _loginEvent is set, so a waiting Connect sees the error and
                // reports a login failure. The login waiter is released before the disconnect
                // runs, because Connect holds _key while it waits.
                _lastAsyncException = exception;
                Log.Debug("Error receiving from instrument", exception: exception);

                _loginEvent.Set();

                // Disconnect also calls AllCommandsFinished, with NotConnected, before the
                // CommsError call below. It waits on _key, which is why the login waiter must
                // already have been released.
                Disconnect();

                //all commands in progress done with error
                _commandsInProgress.AllCommandsFinished(InstrumentCommandResult.CommsError, exception);

                //reconnect, boot from firmware upgrade mode to normal mode
                if (exception is SocketClosedUnexpectedlyException)
                {
                    // Reconnects synchronously on the error thread while lock(this) is held. It
                    // uses the last address and the last granted role, and does not wait for node
                    // initialisation.
                    Log.Debug("SocketClosedUnexceptedlyException:reconnecting!");
                    Exception e;
                    ConnectAs connectedAs;
                    Connect( _ipAddress.ToString(), ConnectedAs, out connectedAs, out e, false);
                }
            }
        }

        /// <summary>
        /// A heartbeat goes only to the node on this definition. Any other status goes to the node
        /// of every definition that shares the item's id. For example, two definitions registered
        /// for the same status id by two nodes both receive the same decoded object.
        /// </summary>
        private void PostStatus(StatusDefinition statusDefnition, IInstrumentItem status)
        {
            if (status is IMercuryHeartbeat && statusDefnition.Node != null)
            {
                (statusDefnition.Node).HeartbeatReceived(status as IMercuryHeartbeat);
            }

            if (status is IMercuryStatus)
            {
                var statusdefs = StatusDefinitions.FindAll(s => s.Item.Id == statusDefnition.Item.Id);
                foreach (var def in statusdefs)
                {
                    if (def.Node != null)
                    {
                        def.Node.StatusReceived(status as IMercuryStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Serialises status decoding, including heartbeat replies that OnCommandFinished replays
        /// while it runs on a send task.
        /// </summary>
        private readonly object _statusReceivedLock = new Object();

        /// <summary>
        /// Decodes into a clone of the definition's item, so each status is a new object and the
        /// template stays unchanged. The decode version is CommonIDDVersion for items marked
        /// IsCommonIDD and InstrumentProtocolVersion otherwise. Only a successfully decoded
        /// property status, received while auto properties are on, is stored, announced and
        /// returned. In every other case the result is null, although a good decode is still posted
        /// to nodes.
        /// </summary>
        private ReceivedStatusItem AsyncStatusReceived(uint subCommandId, List<byte> message)
        {
           lock (_statusReceivedLock)
           {
              
                ReceivedStatusItem rsi = null;
                // An unknown id leaves statusDefinition null and the status is dropped.
                var statusDefinition = StatusDefinitions.Find(subCommandId);
                if (statusDefinition == null)
                    return null;

                var status = (IInstrumentItemBinaryReadable)((ICloneable)statusDefinition.Item).Clone();
                Exception e;
                var ok = InstrumentItemBase.FromBinary(status, message, ((IInstrumentItem)status).IsCommonIDD ? CommonIDDVersion : InstrumentProtocolVersion, out e);

                // A failed decode never replaces the last stored value for the key.
                if (ok && statusDefinition.IsProperty && _autoPropertiesEnabled)
                {
                    rsi = new ReceivedStatusItem
                    {
                        Item = new ReceivedInstrumentItem(statusDefinition.StatusKey, (IInstrumentItem) status, DateTime.Now),
                        Exception = e
                    };
                    _autoProperties.Set(rsi.Item);
                    // The property name raised is the status key, so a binding can watch a single
                    // status by key.
                    OnPropertyChanged(statusDefinition.StatusKey);
                    OnStatusChanged((IInstrumentItem)status);
                }

                if (ok)
                    PostStatus(statusDefinition, (IInstrumentItem)status);

                return rsi;
            }
        }

        // Locking
        private bool WaitForIdle(bool timeout = true, int timeoutDuration = WaitForIdleTimeout)
        {
            var result = _commsBusy.WaitOne(timeout ? timeoutDuration : -1);
            if (result)
                IsBusy = true;
            return result;
        }

        private void CheckInitialized()
        {
            // Note: This is called because the constructor is called to early in the initialization
            // This makes sure everything is setup when it is time to use the definitions
            if (_commandDefinitions == null || _statusDefinitions == null)
            {
                // Both tables are replaced together, so if only one of them were null the other's
                // entries would be discarded as well.
                _commandDefinitions = new CommandDefinitions();
                _statusDefinitions = new StatusDefinitions();
                InitializeDefinitions();
            }
        }

        public void AddStatusDefinition(StatusDefinition statusDefinition)
        {
            StatusDefinitions.Add(statusDefinition);
        }

        public void AddCommandDefinition(CommandDefinition commandDefinition)
        {
            CommandDefinitions.Add(commandDefinition);
        }

        public void AddCommandDefinition(MercuryCommand command, MercuryResponse response = null, int timeout = 10000, IMercuryNode node = null)
        {
            // The command's own Type, Name and Id fill the definition. The response timeout
            // defaults to 10000 ms.
            CommandDefinitions.Add(new CommandDefinition(command.Type, command.Name, command, response, command.Id, timeout, node));
        }

        public void AddStatusDefinition(IMercuryNode node, IMercuryStatus status)
        {

            // Registers the node's status under the status's own Name and Id.
            StatusDefinitions.Add(new StatusDefinition(node, status.Name, status, status.Id, true));
        }

        public void AddActionStatusDefinition(IMercuryNode node, MercuryCommand command)
        {
            // The status item is built from the command and registered under the
            // MercuryActionStatus's Name and Id, with the given node as its owner.
            var statusAction = new MercuryActionStatus(command);
            StatusDefinitions.Add(new StatusDefinition(node, statusAction.Name, statusAction, statusAction.Id, true));

        }

        /// <summary>
        /// Base definitions that every instrument type gets; an override can add more. It runs from
        /// the base constructor through CheckInitialized. Every command here has a 10000 ms
        /// response timeout except MercuryWriteFileCommand. Entries given a response type have
        /// their replies decoded into that type; the others finish with no response object.
        /// </summary>
        protected virtual void InitializeDefinitions()
        {
            StatusDefinitions.Add(new StatusDefinition("MercurySyslogNotificationStatus", new MercurySyslogNotificationStatus(this), 0x00020000u, true));

            // Actions:
            AddCommandDefinition(new MercuryGenericAction(0x0001000C, "CaDropClient"), null);
            AddCommandDefinition(new MercuryGenericAction(0x0001000D, "CaResetCanbusStats"), null);
            AddCommandDefinition(new MercuryGenericAction(0x0001000E, "CaEnableSocketTrace"), null);
            AddCommandDefinition(new MercuryGenericAction(0x0001000F, "CaDisableSocketTrace"), null);
            AddCommandDefinition(new MercuryGenericAction(0x00010010, "CaPing"), null);
            
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryGetClientListCommand",
                new MercuryGetClientListCommand(),
                new MercuryGetClientListResponse()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercuryDropClientConnectionCommand",
                new MercuryDropClientConnectionCommand()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryReadFileCommand",
                new MercuryReadFileCommand(),
                new MercuryReadFileResponse()) { ResponseTimeout = 10000 });

            // 600000 ms, which is 10 minutes, because a file write can take far longer than the
            // other commands.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercuryWriteFileCommand",
                new MercuryWriteFileCommand()) { ResponseTimeout = 600000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercurySetSerialNumberCommand",
                new MercurySetSerialNumberCommand()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryGetSerialNumberCommand",
                new MercuryGetSerialNumberCommand(),
                new MercuryGetSerialNumberResponse()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercurySetDefaultSamplingIntervalCommand",
                new MercurySetDefaultSamplingIntervalCommand()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryGetDefaultSamplingIntervalCommand",
                new MercuryGetDefaultSamplingIntervalCommand(),
                new MercuryGetDefaultSamplingIntervalResponse()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercurySetNameCommand",
                 new MercurySetNameCommand()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryGetNameCommand",
                new MercuryGetNameCommand(),
                new MercuryGetNameResponse()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercurySetLocationCommand",
                 new MercurySetLocationCommand()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryGetLocationCommand",
                new MercuryGetLocationCommand(),
                new MercuryGetLocationResponse()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercurySetRealTimeSignalsCommand",
                new MercurySetRealTimeSignalsCommand()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryGetRealTimeSignalsCommand",
                new MercuryGetRealTimeSignalsCommand(),
                new MercuryGetRealTimeSignalsResponse()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryGetSystemTimeCommand",
                new MercuryGetSystemTimeCommand(), new MercuryGetSystemTimeResponse()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercurySetSystemTimeCommand",
                new MercurySetSystemTimeCommand()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercurySetInstrumentModelCommand",
                 new MercurySetInstrumentModelCommand()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercurySetCombinedSystemTimeCommand",
                new MercurySetCombinedSystemTimeCommand()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryGetInstrumentVersionCommand",
                new MercuryGetInstrumentVersionCommand(),
                new MercuryGetVersionResponse()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercurySetNetworkSettingsCommand",
                new MercurySetNetworkSettingsCommand()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryGetNetworkSettingsCommand",
                new MercuryGetNetworkSettingsCommand(),
                new MercuryGetNetworkSettingsResponse()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryGetInstrumentModelCommand",
                new MercuryGetInstrumentModelCommand(),
                new MercuryGetInstrumentModelCommandResponse()) { ResponseTimeout = 10000 });
                                                                                                
            AddCommandDefinition(new MercuryGenericAction(0x00010016, "LICENSE FILE SAVED REQUEST"), null);

            // Actions that have no response:
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Control, "MercuryPingConnectionCommand",
                new MercuryPingConnectionCommand()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercuryGoToNextSegmentAction",
                new MercuryGoToNextSegmentAction()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Action, "MercuryInstrumentRestartAction",
                new MercuryInstrumentRestartAction()) { ResponseTimeout = 10000 });
            
        }


        /// <summary>
        /// Hands the callback to the registry with no wait event and returns without waiting for
        /// the reply.
        /// </summary>
        protected void SendACommandAsync(InstrumentCommand command, Action<InstrumentCommand> callback)
        {
            DoSendCommand(command, null, callback);
        }

        /// <summary>
        /// Blocks until the command is finished. A failed or busy send has already been finished; one
        /// that a disconnect or a timeout finished on another thread is signalled by that thread, so
        /// the event is kept until then.
        /// </summary>
        protected void SendACommand(InstrumentCommand command)
        {
            using (var e = new ManualResetEvent(false))
            {
                DoSendCommand(command, e, null);
                e.WaitOne();
            }
        }

        /// <summary>
        /// Registers the command before sending it, so a reply that arrives before
        /// _comms.SendCommand returns can still find its entry. The response timeout starts only
        /// after a successful send, while the gate is still held, and the gate is released in
        /// finally in every case. If the gate is not obtained (Busy) or the send leaves any result
        /// other than NoError, the entry is finished at once. Returns true only for NoError.
        /// </summary>
        private bool DoSendCommand(InstrumentCommand command, ManualResetEvent thisEvent,
            Action<InstrumentCommand> callback)
        {
            _commandsInProgress.Register(command, thisEvent, callback,
                CommandDefinitions.GetResponseTimeout(command.CommandType, command.SubCommandId));

            if (WaitForIdle())
            {
                try
                {
                    if (_comms.SendCommand(command, command.SubCommandId) ==
                        InstrumentCommandResult.NoError)
                    {
                        _commandsInProgress.StartResponseTimeout(command.SequenceNumber);
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }
            //  Note:  SendCommand->sendcommand process is done=>next command to send
            // Note : any Send<command> thread needs to finish its job including StartResponseTimeout before it could load next Send<command> thread
            else command.Result = InstrumentCommandResult.Busy;

            if (command.Result != InstrumentCommandResult.NoError)
            {
                _commandsInProgress.CommandFinished(command.SequenceNumber);
            }

            return command.Result == InstrumentCommandResult.NoError;
        }

        /// <summary>
        /// Removes the registration. CommandResponseReceived ignores sequence numbers that have no
        /// entry.
        /// </summary>
        public void ForgetResponse(uint sequenceNumber)
        {
            _commandsInProgress.Unregister(sequenceNumber);
        }

        //This callback is used to inform an application layer of asynchronous status changes
        private InstrumentCommand CommandResponseReceived(uint commandNumber, uint subCommandId, uint responseStatus, List<byte> message)
        {

            // A sub-command 7 reply with no payload is finished with its error code and no
            // decoding, and no failure result is set.
            if (subCommandId == 7 && message == null)
            {
                //heartbeat wrong version, request failed, need legacy version of heartbeat
                var command = _commandsInProgress.Get(commandNumber);
                if (command != null)
                {
                    var responseObject = _commandDefinitions.GetResponse(command.Command.CommandType, subCommandId);
                    command.Command.Response = responseObject;
                    command.Command.SubCommandId = subCommandId;
                    command.Command.ErrorCode = responseStatus;
                    _commandsInProgress.CommandFinished(commandNumber);
                }
                return null;
            }

            var cip = _commandsInProgress.Get(commandNumber);
            if (cip != null)
            {
                var responseObject = _commandDefinitions.GetResponse(cip.Command.CommandType, subCommandId);

                // Will be false if no response object - for example 'OK' responses:
                if (responseObject != null)
                {

                    Exception exc;
                    var ok = InstrumentItemBase.FromBinary(responseObject, message, responseObject.IsCommonIDD ? CommonIDDVersion : InstrumentProtocolVersion, out exc);

                    if (!ok)
                    {
                        cip.Command.Result = InstrumentCommandResult.Exception;
                        cip.Command.Exception = exc;
                    }
                }
                cip.Command.Response = responseObject;
                cip.Command.SubCommandId = subCommandId;
                cip.Command.ErrorCode = responseStatus;

                // Any non-zero status fails the command even when the payload decoded. For
                // example, status 3 gives ResponseFail with ErrorCode 3.
                if (responseStatus != 0)
                {
                    cip.Command.Result = InstrumentCommandResult.ResponseFail;
                }

                _commandsInProgress.CommandFinished(commandNumber);
            }
            return cip?.Command; // can be null if AllCommandsFinished is set during this command

        }

        /// <summary>
        /// Stores the granted role before setting the event, so Connect reads the correct value as
        /// soon as its wait returns. Logins other than observer also get the clock sync commands.
        /// </summary>
        private void LoginResponseReceived(ConnectAs connectedAs)
        {
            _loginResponseConnectedAs = connectedAs;
            _loginEvent.Set();

            if (connectedAs != ConnectAs.ConnectObserver)
            {
                //This gets updated in the node validation anyhow, but have it here just in case there is a delay or they never update
                SendCommandAsync(new MercurySetSystemTimeCommand());
                SendCommandAsync(new MercurySetCombinedSystemTimeCommand());
            }
        }

        private List<string> GetCommandKeys(InstrumentCommandType commandType, ConnectAs connectedAs)
        {
            // Makes sure the tables exist, then lists only the commands allowed for the given
            // role.
            CheckInitialized();
            return _commandDefinitions.GetCommandKeys(commandType, connectedAs);
        }

        private ReceivedInstrumentItem GetAutoProperty(string key)
        {
            return _autoProperties.Get(key);
        }

        private List<ReceivedInstrumentItem> GetAutoProperties(List<string> keys)
        {
            return _autoProperties.Get(keys);
        }

        public void ResetInstrument()
        {
            // Clones the restart action's parameters and sends them fire-and-forget, returning
            // before the instrument acts.
            SendCommandAsync(CreateCommandParameters(InstrumentCommandType.Action, "MercuryInstrumentRestartAction"));
        }
    }
}
