/*
 * Represents one node of a Mercury instrument and keeps a cached copy of its state in step with
 * the device. Heartbeats arrive through HeartbeatReceived, where a clone of the new one is
 * compared with a clone of the previous one. Each change is passed on as Online, ModeChanged,
 * ActiveErrorsChanged and PropertyChanged events and as instrument-level notifications. Coming
 * online runs Init, which reads firmware versions and, when SupportedCalibrations is set,
 * calibrations on a background task. RequestHeartbeatStatus must be called before other commands,
 * because its first call registers the command and status definitions. An upgrade sends the
 * firmware bytes as one action, then blocks on a static event that StatusReceived sets when the
 * node reports upgrade post-processing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.Common;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using TANotificationCenter;

namespace CalroVex.InstrumentMercury.Nodes
{
    /// <summary>
    /// Base node implementation; subclasses assign the id fields and may override the virtual
    /// members to add roles, calibrations or experiment rules.
    /// </summary>
    public class MercuryNode : IMercuryNode
    {
        #region Ids
        /// <summary>
        /// Command and status identifiers; nothing in this class assigns them. SetCommands
        /// registers definitions with whatever values they hold at its first run, so they must be
        /// set before the first RequestHeartbeatStatus call.
        /// </summary>
        public uint _upgradeId;
        public uint _upgradeBootloaderId;
        public uint _versionId;
        public uint _versionBootloaderId;
        /// <summary>
        /// A value of zero turns off the active-errors fetch in HeartbeatReceived.
        /// </summary>
        public uint _activeErrorsId;
        public uint _heartbeatStatusId;
        public uint _getHeartbeatStatusId;
        /// <summary>
        /// Set only by the constructor (default 0). GetVersionFromBytes receives it when
        /// VerifyUpgrade parses a firmware file.
        /// </summary>
        public uint _canAddress;

        /// <summary>
        /// Tests bit 3 (value 8) of Reserved3 in the heartbeat. When that bit is set and the
        /// instrument has an autosampler, HeartbeatReceived sets the pan error flag. This class
        /// never clears that flag.
        /// </summary>
        private const uint PAN_ERROR_BIT_MASK = 8;
        #endregion

        #region Properties

        public IMercuryHeartbeat Heartbeat { get; private set; }
        protected IMercuryInstrument Instrument { get; private set; }

        public MercuryCommand GetHeartbeatStatusCommand { get; protected set; }

        /// <summary>
        /// IsOnline needs both the heartbeat and this flag to be true. The flag starts true and no
        /// code here changes it, so in practice IsOnline follows the heartbeat.
        /// </summary>
        private bool _isOnline = true; //defaults to online by default.
        public bool IsOnline { get { return Heartbeat.IsOnline == true && this._isOnline == true; } }

        /// <summary>
        /// Becomes true the first time a heartbeat reports a change to online. Nothing here resets
        /// it.
        /// </summary>
        private bool _isPresent = false;
        public bool IsPresent { get { return this._isPresent; } }

        /// <summary>
        /// Subclasses override this. The base node does not continue a sequence after an error.
        /// </summary>
        public virtual bool ContinueSequenceOnError { get { return false; } }

        private bool _isUpgrading = false;
        public bool IsUpgrading
        {
            get { return this._isUpgrading; }
            set
            {
                this._isUpgrading = value;
            }
        }
        /// <summary>
        /// Unlike the node state properties below, this one allows a null Heartbeat and then
        /// reports no errors.
        /// </summary>
        public bool HasActiveErrors { get { return Heartbeat == null ? false : Heartbeat.HasActiveErrors; } }

        public virtual bool RequiredForExperiment { get { return false; } }

        /// <summary>
        /// The setter always raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        protected bool _optional = false;
        public virtual bool Optional
        {
            get { return this._optional; }

            protected set
            {
                this._optional = value;
                this.RaisePropertyChanged("Optional");
            }
        }
        private bool _nodeInitialized = false;
        /// <summary>
        /// Raises PropertyChanged only on a real change. StartInit and a disconnect set it to
        /// false. EndInit, RequestVersion, a failed heartbeat request and a heartbeat that stays
        /// offline set it to true.
        /// </summary>
        public bool NodeInitialized
        {
            get { return this._nodeInitialized; }
            set
            {
                if (this._nodeInitialized != value)
                {
                    this._nodeInitialized = value;
                    this.RaisePropertyChanged("NodeInitialized");
                }
            }
        }
        /// <summary>
        /// Cleared on each processed heartbeat and refilled on a background task from the
        /// active-errors response.
        /// </summary>
        public List<CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercurySyslogNotificationStatus> Errors { get; private set; }
        public MercuryNodeRole Role { get; private set; }

        private IMercuryNodeVersion _version;
        /// <summary>
        /// If null the version has not been retrieved otherwise version contains the node version.
        /// </summary>
        public IMercuryNodeVersion Version
        {
            get { return _version; }
            protected set
            {
                if (_version != value)
                {
                    this._version = value;

                    this.RaisePropertyChanged("Version");
                }
            }
        }

        private IMercuryNodeVersion _bootloaderVersion;
        /// <summary>
        /// If null the version has not been retrieved otherwise version contains the node version.
        /// </summary>
        public IMercuryNodeVersion BootloaderVersion
        {
            get { return _bootloaderVersion; }
            protected set
            {
                if (_bootloaderVersion != value)
                {
                    this._bootloaderVersion = value;
                    this.RaisePropertyChanged("Version");
                }
            }
        }
        public string LocalizedName { get; protected set; }

        /// <summary>
        /// Holds the last calibration the node confirmed for each type. The Calibrations property
        /// exposes this same dictionary instance, so callers see every add and remove made here.
        /// </summary>
        private readonly Dictionary<CalibrationTypes, IMercuryCalibrationBinaryReadableWritable> _calibrations = new Dictionary<CalibrationTypes, IMercuryCalibrationBinaryReadableWritable>();
        /// <summary>
        /// Maps each calibration type to its get and set request commands. When it is null, Init
        /// does not read calibrations. The set and unset methods index it directly, so a type
        /// missing from the map throws KeyNotFoundException.
        /// </summary>
        protected Dictionary<CalibrationTypes, MercuryCalibrationCommand> SupportedCalibrations { get; set; }

        /// <summary>
        /// Reads only the local cache, without contacting the node, and returns null when the type
        /// is absent.
        /// </summary>
        public IMercuryCalibrationBinaryReadableWritable GetCalibration(CalibrationTypes type)
        {
            IMercuryCalibrationBinaryReadableWritable data = null;
            if (Calibrations.TryGetValue(type, out data))
            {
                return data;
            }
            else return null;
        }

        /// <summary>
        /// The command is built and TimeApplied is copied onto the data on the caller's thread,
        /// before sending. The data therefore carries the command's timestamp even if the send then
        /// fails. The send runs through StartNew: with a callback, this returns false at once and
        /// the callback gets the real result.
        /// </summary>
        public bool SetCalibration(IMercuryCalibrationBinaryReadableWritable calibrationData, Action<bool> onCompletion = null)
        {
            var command = SupportedCalibrations[calibrationData.CalibrationType].SetRequest;
            command.InitWithCalibration(calibrationData);
            calibrationData.TimeApplied = command.TimeApplied;
            return StartNew(() =>
            {
                return SendCalibration(command, calibrationData);
            }, onCompletion);

        }

        /// <summary>
        /// Sends the calibrations in list order and stops at the first failure. Entries that
        /// already succeeded stay in Calibrations. Init reruns only when every send succeeded, and
        /// an empty list returns true and still runs Init. Unlike SetCalibration, it does not copy
        /// TimeApplied from the command.
        /// </summary>
        public bool SetCalibrations(List<IMercuryCalibrationBinaryReadableWritable> calibrationDataList, Action<bool> onCompletion = null)
        {
            return StartNew(() =>
            {
                bool result = true;
                foreach (var calibrationData in calibrationDataList)
                {
                    IMercuryCalibrationCommand command = null;
                    command = SupportedCalibrations[calibrationData.CalibrationType].SetRequest;
                    command.InitWithCalibration(calibrationData);
                    var ic = Instrument.SendCommand(command as MercuryCommand);
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        Calibrations[calibrationData.CalibrationType] = calibrationData;
                        Instrument.Log.Debug(String.Format(ThermalResources.Properties.Resources.CalibrationSetSuccessful, calibrationData.CalibrationType));
                        RaisePropertyChanged(calibrationData.CalibrationType.ToString());

                    }
                    else
                    {
                        this.Instrument.Log.Debug(String.Format(ThermalResources.Properties.Resources.CalibrationSetFailure, calibrationData.CalibrationType));
                        result = false;
                        break;
                    }
                }
                // Init rereads versions and calibrations from the node, so the cache reflects what
                // the device now holds.
                if (result == true) Init();
                return result;

            }, onCompletion);


        }

        /// <summary>
        /// Clears a calibration by sending the type's set request with its GUID set to new Guid().
        /// GetCalibrations also treats a response carrying that GUID as no calibration. On success
        /// the type is removed from the cache and Init rereads the node.
        /// </summary>
        public bool UnsetCalibration(CalibrationTypes type, Action<bool> onCompletion = null)
        {
            IMercuryCalibrationCommand command = null;
            InstrumentCommand ic = null;
            command = SupportedCalibrations[type].SetRequest;
            // The GUID is assigned on the caller's thread, before the send is scheduled.
            command.GUID = new Guid();

            return StartNew(() =>
            {
                ic = Instrument.SendCommand(command as MercuryCommand);

                if (ic.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug(String.Format(ThermalResources.Properties.Resources.CalibrationUnSetSuccessful, type));
                    Calibrations.Remove(type);
                    RaisePropertyChanged(type.ToString());

                    Init();
                }
                else
                {
                    Instrument.Log.Debug("Failed to unset " + type.ToString() + " calibration.  Command result = " + ic.Result.ToString());

                }
                return ic.Result == InstrumentCommandResult.Success;
            }, onCompletion);

        }

        public Dictionary<CalibrationTypes, IMercuryCalibrationBinaryReadableWritable> Calibrations { get { return this._calibrations; } }
        #endregion

        public event EventHandler<bool> Online;
        public event EventHandler ModeChanged;
        public event EventHandler ActiveErrorsChanged;

        #region Node State Properties

        public bool IsDiagMode
        {
            get
            {
                return Heartbeat.IsDiagMode;
            }
        }
        public bool IsCriticalErrorActive
        {
            get
            {
                return Heartbeat.IsCriticalErrorActive;
            }
        }
        public bool IsMajorErrorActive
        {
            get
            {
                return Heartbeat.IsMajorErrorActive;
            }
        }
        public bool IsMinorErrorActive
        {
            get
            {
                return Heartbeat.IsMinorErrorActive;
            }
        }

        public virtual bool IsReadyForExperiment
        {
            get
            {
                return Heartbeat.IsReadyForExperiment;
            }
        }

        public bool IsExperimentActive
        {
            get
            {
                return Heartbeat.IsExperimentActive;
            }
        }
        #endregion

        #region Init handling
        /// <summary>
        /// StartInit and EndInit keep a nesting counter, so overlapping Init runs report a single
        /// initialising period. Example with two overlapping runs: 0 to 1 sets NodeInitialized
        /// false, 1 to 2 and 2 to 1 change nothing, and 1 to 0 sets it true.
        /// </summary>
        protected void StartInit()
        {
            if (this._initing == 0)
            {
                this.NodeInitialized = false;
            }
            this._initing++;
        }
        protected void EndInit()
        {
            this._initing--;
            if (this._initing == 0)
            {
                this.NodeInitialized = true;
            }
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies in this order: local Online subscribers, the instrument, the log, then
        /// PropertyChanged for IsOnline.
        /// </summary>
        private void RaiseOnline(bool isOnline)
        {
            if (Online != null)
            {
                Online(this, isOnline);
            }


            Instrument.RaiseNodeOnlineStatusChanged(this);

            Instrument.Log.Debug(this.Role.ToString() + " Changed state, isOnline = " + isOnline.ToString());

            RaisePropertyChanged("IsOnline");
        }
        private void RaiseModeChanged()
        {
            if (ModeChanged != null)
            {
                ModeChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Local subscribers are notified first, then the instrument, then bound listeners through
        /// HasActiveErrors.
        /// </summary>
        private void RaiseActiveErrorsChanged()
        {
            if (ActiveErrorsChanged != null)
            {
                ActiveErrorsChanged(this, EventArgs.Empty);
            }
            Instrument.RaiseNodeActiveErrorsChanged(this);
            RaisePropertyChanged("HasActiveErrors");
        }

        /// <summary>
        /// The default name comes from CallerMemberName. Most callers here pass a name explicitly,
        /// including names that are not properties, such as "HeartbeatChanged", "Errors" or a
        /// calibration type's name.
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Without a callback, runs the function on the caller's thread and returns its result.
        /// With a callback, it queues the function on a task and returns false at once, so the true
        /// outcome reaches only the callback. If the function throws inside the task, the callback
        /// is never called and the caller is not told.
        /// </summary>
        protected bool StartNew(Func<bool> aFunc, Action<bool> onCompletion = null)
        {
            if (onCompletion == null)
            {
                return aFunc();
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    var result = aFunc();
                    onCompletion(result);

                });
                return false;
            }
        }
        /// <summary>
        /// Same pattern as the bool overload. On the callback path, the method returns default(T)
        /// before the task assigns returnValue, so the caller never sees the computed value.
        /// </summary>
        protected T StartNew<T>(Func<T> aFunc, Action<T> onCompletion = null)
        {
            T returnValue = default(T);
            if (onCompletion != null)
            {
                Task.Factory.StartNew(() =>
                {
                    returnValue = aFunc();
                    onCompletion(returnValue);
                });
            }
            else
            {
                returnValue = aFunc();
            }
            return returnValue;

        }

        /// <summary>
        /// Shared by SetCalibration. On success it caches the data, raises a change named after the
        /// calibration type and reruns Init. On failure it logs the command result and leaves the
        /// cache unchanged.
        /// </summary>
        private bool SendCalibration(IMercuryCalibrationCommand command, IMercuryCalibrationBinaryReadableWritable calibrationData)
        {
            var ic = Instrument.SendCommand(command as MercuryCommand);
            if (ic.Result == InstrumentCommandResult.Success)
            {
                Calibrations[calibrationData.CalibrationType] = calibrationData;
                Instrument.Log.Debug(String.Format(ThermalResources.Properties.Resources.CalibrationSetSuccessful, calibrationData.CalibrationType));
                RaisePropertyChanged(calibrationData.CalibrationType.ToString());
                Init();
            }
            else
            {
                Instrument.Log.Debug(String.Format(ThermalResources.Properties.Resources.CalibrationSetFailure, calibrationData.CalibrationType));
                Instrument.Log.Debug("Command Result = " + ic.Result.ToString());
            }
            return ic.Result == InstrumentCommandResult.Success;
        }
        #endregion

        #region Init

        /// <summary>
        /// Heartbeat starts as a placeholder status with id 0, so the state properties do not
        /// dereference null before the first real heartbeat. Both version properties start as
        /// default-constructed MercuryNodeVersion instances. The post-processing status is
        /// registered here, so StatusReceived can receive upgrade completion even before
        /// SetCommands runs.
        /// </summary>
        public MercuryNode(IMercuryInstrument instrument, MercuryNodeRole role, uint canAddress = 0)
        {
            this.Instrument = instrument;
            this.Role = role;
            this.Version = new MercuryNodeVersion();
            this.BootloaderVersion = new MercuryNodeVersion();
            this.Errors = new List<CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercurySyslogNotificationStatus>();
            _canAddress = canAddress;
            Heartbeat = new MercuryHeartbeatStatus(0, this.Role);
            this.Instrument.AddStatusDefinition(this, new MercuryUpgradePostProcessingStatus());
        }

        /// <summary>
        /// Guards SetCommands, so definitions and the connection handler are registered only once.
        /// </summary>
        private bool _firstInit = true;
        private object _initLock = new object();
        private int _initing = 0;

        /// <summary>
        /// Static, so one event is shared by every node instance. Upgrade resets it and waits on
        /// it, and StatusReceived on whichever node handles a post-processing status sets it, which
        /// releases any pending wait.
        /// </summary>
        private static ManualResetEvent _upgradingEvent = new ManualResetEvent(false);

        #endregion Init

        /// <summary>
        /// IsUpgrading is set before verification. With a callback, the transfer runs on a task and
        /// the method returns UpgradeSuccessful at once, which means only that the transfer was
        /// started. Without a callback, the caller blocks until post-processing completes or the
        /// wait times out.
        /// </summary>
        public MercuryNodeUpgradeStatus Upgrade(List<byte> withBytes, IMercuryNodeVersion manifestVersion = null, Action<IMercuryNode, MercuryNodeUpgradeStatus> onCompletion = null)
        {
            this.IsUpgrading = true;

            MercuryNodeUpgradeStatus finalStatus;
            MercuryNodeUpgradeType type;
            IMercuryNodeVersion binVersion;
            if (this.VerifyUpgrade(withBytes, manifestVersion, out finalStatus, out type, out binVersion) == false)
            {
                //Very risky to continue on with a failed bin file.

                if (onCompletion != null) { onCompletion(this, finalStatus); }
                return finalStatus;
            }

            // Chooses which action id carries the bytes, based on the image type that
            // VerifyUpgrade read from the file header.
            uint? whichUpgradeId = null;
            switch (type)
            {
                case MercuryNodeUpgradeType.Application:
                    whichUpgradeId = this._upgradeId;
                    break;
                case MercuryNodeUpgradeType.Bootloader:
                    whichUpgradeId = this._upgradeBootloaderId;
                    break;
                // A verified file whose type resolves to None stops here, and the callback
                // receives UpgradeTypeNotFound.
                case MercuryNodeUpgradeType.None:
                    if (onCompletion != null) { onCompletion(this, MercuryNodeUpgradeStatus.UpgradeTypeNotFound); }
                    return finalStatus;
            }


            if (onCompletion != null)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    MercuryGenericAction upgradeAction = new MercuryGenericAction(whichUpgradeId.Value, "GenericAction");
                    upgradeAction.Bytes.AddRange(withBytes.ToArray());
                    // Reset before sending, so an earlier Set does not satisfy this wait.
                    _upgradingEvent.Reset();
                    System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
                    this.Instrument.Log.Debug(String.Format("UPGRADE: SENDING {0}...", this.Role));
                    var ic = this.Instrument.SendCommand(upgradeAction);

                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        // Waits up to 120000 ms for StatusReceived to signal post-processing. On
                        // timeout, heartbeats are requested again so cached states catch up: for a
                        // cortex node, every node of the instrument; otherwise only this node.
                        if (_upgradingEvent.WaitOne(120000) == false)
                        {
                            this.Instrument.Log.Debug(string.Format("TIMEDOUT"));
                            this.Instrument.Log.Debug(string.Format("UPGRADE FAILED: {0} {1}", this.Role, ic.Result));
                            this.Instrument.Log.Debug(string.Format("UPGRADE: {0} TIMEDOUT", this.Role));
                            if (this is IMercuryCortex)
                            {
                                foreach (IMercuryNodeBase node in this.Instrument.Nodes)
                                {
                                    (node as IMercuryNode).RequestHeartbeatStatus();
                                }
                            }
                            else
                            {
                                this.RequestHeartbeatStatus();
                            }
                            onCompletion(this, MercuryNodeUpgradeStatus.UpgradeRequestFailed);
                        }
                        else
                        {

                            if (ic.Result == InstrumentCommandResult.Success)
                            {
                                this.Instrument.Log.Debug(string.Format("UPGRADE SUCCESSFUL: {0}", this.Role));
                                // Rereads the versions, so Version reflects the firmware just
                                // installed.
                                this.RequestVersion();
                                onCompletion(this, MercuryNodeUpgradeStatus.UpgradeSuccessful);
                            }
                        }
                        // The duration is logged only when the send itself succeeded. It includes
                        // the wait for post-processing.
                        sw.Stop();
                        var duration = sw.ElapsedMilliseconds;
                        this.Instrument.Log.Debug(String.Format("UPGRADE: {0}", duration));

                    }
                    else
                    {
                        this.Instrument.Log.Debug(string.Format("UPGRADE FAILED: {0} {1}", this.Role, ic.Result));
                        this.Instrument.Log.Debug(string.Format("UPGRADE: {0} REQUEST FAILED!", this.Role));
                        onCompletion(this, MercuryNodeUpgradeStatus.UpgradeRequestFailed);
                    }

                });
            }
            else
            {
                //act synchronously
                MercuryGenericAction upgradeAction = new MercuryGenericAction(whichUpgradeId.Value, "GenericAction");
                upgradeAction.Bytes.AddRange(withBytes.ToArray());
                // In this path the event is waited on whatever the send returned. A timeout gives
                // UpgradeRequestFailed, and otherwise the send result decides the status.
                _upgradingEvent.Reset();
                var ic = this.Instrument.SendCommand(upgradeAction);

                //This is an action not a command - very long timeout of 2 minutes.
                if (_upgradingEvent.WaitOne(120000) == false)
                {
                    return MercuryNodeUpgradeStatus.UpgradeRequestFailed;
                }
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    return MercuryNodeUpgradeStatus.UpgradeSuccessful;
                }

                return MercuryNodeUpgradeStatus.UpgradeRequestFailed;
            }

            // Reached only on the callback path, after the task has been queued.
            return MercuryNodeUpgradeStatus.UpgradeSuccessful;

        }

        /// <summary>
        /// Parses the file before any other check, then checks in order: node online, byte list not
        /// empty, version found in the file, and version equal to the manifest version. The first
        /// failure logs, writes its own status code and returns false. Success sets
        /// UpgradeSuccessful.
        /// </summary>
        public virtual bool VerifyUpgrade(List<byte> withBytes, IMercuryNodeVersion manifestVersion, out MercuryNodeUpgradeStatus status, out MercuryNodeUpgradeType type, out IMercuryNodeVersion binVersion)
        {
            type = MercuryNodeUpgradeType.None;
            status = MercuryNodeUpgradeStatus.UpgradeTypeNotFound;
            // The status and type out values set above are overwritten here by the parser's own
            // out values. The type that Upgrade switches on comes from this call.
            binVersion = MercuryFirmwareUpgradeManifest.GetVersionFromBytes(withBytes, true, out status, out type, this._canAddress);
            if (this.IsOnline == false)
            {
                status = MercuryNodeUpgradeStatus.Unknown;
                this.Instrument.Log.Debug("Failed upgrade: Node offline");
                return false;
            }
            if (withBytes.Count <= 0)
            {
                status = MercuryNodeUpgradeStatus.NodeNotOnline;
                this.Instrument.Log.Debug("Failed upgrade: Empty Byte List");
                return false;
            }
            if (binVersion == null)
            {
                // Keeps the parser's more specific InvalidBinType or BinHeaderNotFound status. Any
                // other parse failure becomes BinVersionNotFound.
                if (status == MercuryNodeUpgradeStatus.InvalidBinType)
                {
                    this.Instrument.Log.Debug("Failed upgrade: Bin type mismatch");
                }
                else if (status == MercuryNodeUpgradeStatus.BinHeaderNotFound)
                {
                    this.Instrument.Log.Debug("Failed upgrade: No header found in file");
                }
                else
                {
                    status = MercuryNodeUpgradeStatus.BinVersionNotFound;
                    this.Instrument.Log.Debug("Failed upgrade: Failed to find version number in file");
                }

                return false;
            }

            // The manifest version is optional, and null skips the comparison.
            if (manifestVersion != null)
            {
                if (binVersion.Equals(manifestVersion) == false)
                {
                    status = MercuryNodeUpgradeStatus.ManifestMismatch;
                    this.Instrument.Log.Debug("Failed upgrade bootloader: Mismatch version.  Manifest Version: " + manifestVersion.ToString() + " File version: " + binVersion?.ToString());
                    return false;

                }
            }

            status = MercuryNodeUpgradeStatus.UpgradeSuccessful;
            return true;
        }

        #region Comms
        /// <summary>
        /// Runs once, through the _firstInit guard. It registers this node's version, upgrade,
        /// post-processing acknowledgement, active-errors and heartbeat definitions, plus the
        /// heartbeat status, using the current id values. Without the guard, every heartbeat
        /// request would register them again and add another disconnect handler.
        /// </summary>
        private void SetCommands()
        {
            if (this._firstInit == false)
            {
                return;
            }
            this._firstInit = false;

            this.Instrument.AddCommandDefinition(new MercuryGenericGet(this._versionId, "MercuryGetVersionCommand"), new MercuryGetVersionResponse(), 10000, this);
            this.Instrument.AddCommandDefinition(new MercuryGenericGet(this._versionBootloaderId, "MercuryGetVersionCommand ( bootloader )"), new MercuryGetVersionResponse(), 10000, this);
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(this._upgradeId, "Upgrade application command"), null, 600000, null);
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(this._upgradeBootloaderId, "upgrade bootloader command"), null, 600000, null);
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(65556, "UpgradePostProcessingAck"), null, 10000, null);

            this.Instrument.AddCommandDefinition(new MercuryGenericGet(this._activeErrorsId, "get active errors command"), new MercuryGetActiveErrorsResponse(this.Instrument), 10000, null);

            this.Instrument.AddStatusDefinition(this, new MercuryHeartbeatStatus(this._heartbeatStatusId, this.Role));
            this.Instrument.AddCommandDefinition(new MercuryGenericGet(this._getHeartbeatStatusId, "get heartbeat status command"), new MercuryGetHeartbeatStatusResponse(this._heartbeatStatusId, this.Role), 10000, null);

            // On disconnect, NodeInitialized is cleared. The heartbeat is replaced by a fresh id-0
            // status that keeps only Reserved2 to Reserved6 from a clone of the old one. Online
            // listeners are then told the node is offline.
            this.Instrument.ConnectionStateChanged += (state) =>
            {
                if (state == InstrumentConnectionState.Disconnected)
                {
                    this.NodeInitialized = false;
                    var hbsCopy = (Heartbeat as ICloneable).Clone() as MercuryHeartbeatStatus;

                    this.Heartbeat = new MercuryHeartbeatStatus(0, this.Role, hbsCopy.Reserved2, hbsCopy.Reserved3, hbsCopy.Reserved4, hbsCopy.Reserved5, hbsCopy.Reserved6);

                    this.RaiseOnline(false);
                    this.Instrument.RaiseNodeOnlineStatusChanged(this);
                }
            };
        }

        /// <summary>
        /// Returns at once. The work runs on a background task between StartInit and EndInit, so
        /// NodeInitialized stays false while versions and calibrations are read.
        /// </summary>
        public virtual void Init()
        {


            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                this.StartInit();

                GetVersions();

                if (this.SupportedCalibrations != null)
                    GetCalibrations();

                this.EndInit();
            });



        }

        /// <summary>
        /// Two reads, one after the other, with no result returned. A failed or non-version
        /// response leaves the previous Version or BootloaderVersion in place.
        /// </summary>
        private void GetVersions()
        {
            var ic = Instrument.SendCommand(new MercuryGenericGet(this._versionId, "MercuryGetVersionCommand"));

            if (ic.Result == InstrumentCommandResult.Success)
            {
                var response = ic.Response as MercuryGetVersionResponse;
                if (response != null)
                {
                    this.Version = new MercuryNodeVersion(response.Major, response.Minor, response.Release, response.Build);
                }
            }

            ic = Instrument.SendCommand(new MercuryGenericGet(this._versionBootloaderId, "get bootloader version command"));

            if (ic.Result == InstrumentCommandResult.Success)
            {
                var response = ic.Response as MercuryGetVersionResponse;
                if (response != null)
                {
                    this.BootloaderVersion = new MercuryNodeVersion(response.Major, response.Minor, response.Release, response.Build);
                }
            }

        }

        /// <summary>
        /// Reads every supported calibration and reconciles it with the cache. A null or
        /// non-calibration response removes the entry without raising a change. A response whose
        /// GUID matches the cached entry is ignored, so repeated Init runs raise no events. Any
        /// other response either replaces the entry or removes it, and raises a change named after
        /// the type.
        /// </summary>
        private void GetCalibrations()
        {
            foreach (var kvp in this.SupportedCalibrations)
            {
                var ic = Instrument.SendCommand(kvp.Value.GetRequest);

                if (ic.Result == InstrumentCommandResult.Success)
                {
                    IMercuryCalibrationBinaryReadableWritable data = ic.Response as IMercuryCalibrationBinaryReadableWritable;
                    if (data == null)
                    {
                        Calibrations.Remove(kvp.Key);
                    }
                    else
                    {
                        IMercuryCalibrationBinaryReadableWritable current = null;

                        if (Calibrations.TryGetValue(data.CalibrationType, out current))
                        {
                            if (current.GUID != data.GUID)
                            {
                                // A GUID equal to new Guid(), which UnsetCalibration writes, is
                                // treated as no calibration on the node.
                                if (data.GUID == new Guid())
                                {
                                    Calibrations.Remove(kvp.Key);
                                    this.RaisePropertyChanged(kvp.Key.ToString());
                                }
                                else
                                {
                                    // A timestamp whose year is earlier than the cutoff in this
                                    // check is replaced with DateTime.MinValue before the data is
                                    // cached.
                                    if (data.TimeApplied.Year < 2017)
                                    {
                                        data.TimeApplied = DateTime.MinValue;
                                    }

                                    Calibrations[data.CalibrationType] = data;
                                    this.RaisePropertyChanged(kvp.Key.ToString());
                                }

                            }
                        }
                        else
                        {
                            // No cached entry exists, so the same rules apply without a GUID
                            // comparison.
                            if (data.GUID == new Guid())
                            {
                                Calibrations.Remove(kvp.Key);
                                this.RaisePropertyChanged(kvp.Key.ToString());
                            }
                            else
                            {
                                if (data.TimeApplied.Year < 2017)
                                {
                                    data.TimeApplied = DateTime.MinValue;
                                }

                                Calibrations[data.CalibrationType] = data;
                                this.RaisePropertyChanged(kvp.Key.ToString());
                            }

                        }

                    }
                }
            }
        }

        /// <summary>
        /// Calls SetCommands first, so this is the call that registers the node's definitions. A
        /// successful reply goes through HeartbeatReceived, the same path as pushed heartbeats. On
        /// failure NodeInitialized becomes true, so a node that does not answer is not left
        /// reported as initialising.
        /// </summary>
        public virtual bool RequestHeartbeatStatus(Action<bool> onCompletion = null)
        {
            SetCommands();
            return StartNew(() =>
            {

                var ic = Instrument.SendCommand(new MercuryGenericGet(this._getHeartbeatStatusId, "get heartbeat status command"));

                if (ic.Result == InstrumentCommandResult.Success)
                {
                    var response = (ic.Response as MercuryGetHeartbeatStatusResponse);
                    MercuryHeartbeatStatus hbs = response.MercuryHeartbeatStatus as MercuryHeartbeatStatus;
                    this.HeartbeatReceived(hbs);
                    return true;
                }
                else
                {
                    this.NodeInitialized = true;
                    return false;
                }
            }, onCompletion);

        }

        /// <summary>
        /// Same two reads as GetVersions, but it also sets NodeInitialized and combines both
        /// results. The method returns void, so the combined result reaches only the callback.
        /// Without a callback, it runs on the caller's thread.
        /// </summary>
        public virtual void RequestVersion(Action<bool> onCompletion = null)
        {
            StartNew(() =>
            {

                var ic = Instrument.SendCommand(new MercuryGenericGet(this._versionId, "MercuryGetVersionCommand"));

                if (ic.Result == InstrumentCommandResult.Success)
                {
                    var response = ic.Response as MercuryGetVersionResponse;
                    if (response != null)
                    {
                        this.Version = new MercuryNodeVersion(response.Major, response.Minor, response.Release, response.Build);
                    }
                }
                bool result = ic.Result == InstrumentCommandResult.Success;

                ic = Instrument.SendCommand(new MercuryGenericGet(this._versionBootloaderId, "get bootloader version command"));

                if (ic.Result == InstrumentCommandResult.Success)
                {
                    var response = ic.Response as MercuryGetVersionResponse;
                    if (response != null)
                    {
                        this.BootloaderVersion = new MercuryNodeVersion(response.Major, response.Minor, response.Release, response.Build);
                    }
                }
                this.NodeInitialized = true;
                return result && ic.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }
        #endregion

        /// <summary>
        /// Stores a clone of the incoming heartbeat and compares the incoming values with a clone
        /// of the previous one, so each change below is detected once per transition. The pan error
        /// flag and the HeartbeatChanged notification are updated before the upgrade check, so they
        /// apply even during an upgrade.
        /// </summary>
        public virtual void HeartbeatReceived(IMercuryHeartbeat heartbeat)
        {
            var hbsCopy = (this.Heartbeat as ICloneable).Clone() as IMercuryHeartbeat;
            this.Heartbeat = (heartbeat as ICloneable).Clone() as IMercuryHeartbeat;

            if (((this.Heartbeat.Reserved3 & PAN_ERROR_BIT_MASK) == PAN_ERROR_BIT_MASK) && this.Instrument.AutoSampler != null)
            {
                Instrument.AutoSampler.IsPanErrorActive = true;
            }

            this.RaisePropertyChanged("HeartbeatChanged");

            // While the instrument is upgrading, only the stored heartbeat is updated. Errors,
            // online transitions, mode and error events are skipped.
            if (Instrument.IsUpgrading == true)
            {
                return;
            }

            // Cleared on every processed heartbeat, then refilled on a background task below.
            // Readers can briefly see an empty list while the node reports errors.
            this.Errors.Clear();

            if (hbsCopy.IsOnline != heartbeat.IsOnline)
            {
                // Going online marks the node present and starts Init before listeners are told,
                // so NodeInitialized is already false when Online fires.
                if (heartbeat.IsOnline == true)
                {
                    this._isPresent = true;
                    this.Init();
                }
                this.RaiseOnline(heartbeat.IsOnline);

                Instrument.RaiseNodeOnlineStatusChanged(this);
            }
            else
            {
                // A node that stays offline has nothing to initialise, so it is reported
                // initialised.
                if (hbsCopy.IsOnline == false)
                {
                    //offline therefore safe to say we're initialized
                    this.NodeInitialized = true;
                }
            }

            if (hbsCopy.ModeStatus != heartbeat.ModeStatus)
            {
                this.RaiseModeChanged();
            }

            // Errors are fetched on every online heartbeat that reports errors or a user message,
            // not only when that state changes. A zero _activeErrorsId turns the fetch off.
            if ((heartbeat.IsOnline == true) && (heartbeat.HasActiveErrors || heartbeat.IsUserMsgActive))
            {
                if (this._activeErrorsId != 0)
                {
                    Task.Factory.StartNew(() =>
                    {

                        var ic = Instrument.SendCommand(new MercuryGenericGet(this._activeErrorsId, "get active errors command"));

                        if (ic.Result == InstrumentCommandResult.Success)
                        {
                            var response = ic.Response as MercuryGetActiveErrorsResponse;
                            if (response.Errors.Count > 0)
                            {
                                Errors.AddRange(response.Errors);
                            }
                            this.RaiseActiveErrorsChanged();
                            this.RaisePropertyChanged("Errors");
                        }

                    });
                }
            }
            // Raised from the heartbeat flag alone, whether or not the fetch above has finished.
            if (hbsCopy.HasActiveErrors != heartbeat.HasActiveErrors)
            {
                this.RaiseActiveErrorsChanged();
                this.RaisePropertyChanged("Errors");
            }

            // The instrument is told through its online-status notification, so it can reevaluate
            // overall readiness.
            if (hbsCopy.IsReadyForExperiment != heartbeat.IsReadyForExperiment)
            {
                this.RaisePropertyChanged(nameof(this.IsReadyForExperiment));
                Instrument.RaiseNodeOnlineStatusChanged(this);
            }
        }

        /// <summary>
        /// Handles only upgrade post-processing statuses whose CiiId matches one of this node's
        /// upgrade ids; everything else is ignored. If no upgrade is in progress, the node is
        /// acknowledged asynchronously and the wait event is left unset.
        /// </summary>
        public virtual void StatusReceived(IMercuryStatus status)
        {
            if (status is MercuryUpgradePostProcessingStatus)
            {
                var mupps = status as MercuryUpgradePostProcessingStatus;
                if ((mupps.CiiId != this._upgradeId) && (mupps.CiiId != this._upgradeBootloaderId))
                {
                    return;
                }

                if (IsUpgrading == false)
                {
                    //The upgrading flag was not being turned off, so the acknowledgement is pushed from the node.
                    var icr = Instrument.SendCommand(new MercuryGenericAction(65556, "UpgradePostProcessingAcknowledgement") { NotifyCommunicationsFailure = false }, (ic) =>
                    {
                        if (ic.Result != InstrumentCommandResult.Success)
                        {
                            this.Instrument.Log.Debug(string.Format("UPGRADE: DONE STATUS REQUEST WAS NAKKED!"));
                        }
                    });
                    return;
                }

                // Clears the flag, acknowledges synchronously and refreshes heartbeats (all nodes
                // for a cortex node, otherwise this one). Only then does it set the event, so
                // Upgrade's follow-up version read runs after these steps.
                IsUpgrading = false;
                this.RaisePropertyChanged("UpgradePostProcessingStatus");

                var ic2 = Instrument.SendCommand(new MercuryGenericAction(65556, "UpgradePostProcessingAcknowledgement") { NotifyCommunicationsFailure = false });

                if (ic2.Result != InstrumentCommandResult.Success)
                {
                    this.Instrument.Log.Debug(string.Format("UPGRADE: DONE STATUS REQUEST WAS NAKKED!"));
                }
                if (this is IMercuryCortex)
                {
                    foreach (IMercuryNodeBase node in this.Instrument.Nodes)
                    {
                        (node as IMercuryNode).RequestHeartbeatStatus();
                    }
                }
                else
                {
                    this.RequestHeartbeatStatus();
                }
                _upgradingEvent.Set();
            }

        }

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void CommandFinished(InstrumentCommand ic)
        {
        }

        /// <summary>
        /// Returns the current heartbeat's text, so it depends on Heartbeat never being null.
        /// </summary>
        public override string ToString()
        {
            return this.Heartbeat.ToString();
        }
    }
}
