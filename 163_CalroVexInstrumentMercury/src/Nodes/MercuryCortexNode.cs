/*
 * Mirrors the settings and live readings of one instrument node into cached properties that raise
 * change notifications, and sends the commands that change them on the device. The constructor
 * registers every command, status and action-status definition with the instrument before anything
 * is sent. Init then reads the starting values on a background task between StartInit and EndInit.
 * After that, StatusReceived and HeartbeatReceived keep the cache current. Most writable
 * properties update their field at once, send the new value on a background task, and restore the
 * old value if the command fails. Derived classes supply procedure reading and editing, the signal
 * lists, and the HiRes and DTA flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.Common;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using TANotificationCenter;
using CalroVex.ThermalResources.Properties;
namespace CalroVex.InstrumentMercury.Nodes
{
    /// <summary>
    /// Abstract base for Cortex nodes. Derived classes must implement ModifyProcedure,
    /// GetModifiedProcedure, GetInitialProcedure, the four signal-list methods, and the
    /// IsHiResEnabled and IsDtaEnabled properties. Everything else here is shared. Cached values
    /// are written either directly to backing fields, when the value came from the instrument, or
    /// through public setters, which push the value back to the instrument.
    /// </summary>
    public abstract class MercuryCortexNode : MercuryNode, IMercuryCortex, ICortexSignalSelection
    {

        /// <summary>
        /// Holds most recent real-time signal data.
        /// </summary>
        private IMercuryStatus _realTimeSignalStatus;

        /// <summary>
        /// Contains the current statuses
        /// </summary>
        public MercuryProcedureRunStatus? ProcedureRunStatus { get; private set; }
        /// <summary>
        /// Both procedure statuses are nullable and start as null. The first procedure status read
        /// by Init or received in StatusReceived therefore always counts as a change, so
        /// ProcedureEndStatus and ProcedureRunStatus notifications fire at least once.
        /// </summary>
        public MercuryProcedureEndStatus? ProcedureEndStatus { get; private set; }

        #region COMMAND IDs

        #endregion
        
        #region STATUS EVENTS
        /// <summary>
        /// Holds most recent real-time signal data.
        /// </summary>
        public IMercuryStatus RealTimeSignalsStatus
        {
            get { return _realTimeSignalStatus; }
            // The setter is private and is only called from the real-time task in StatusReceived.
            // It raises PropertyChanged before that task fires RealTimeSignalStatusChanged, so
            // property listeners are notified first.
            private set
            {
                _realTimeSignalStatus = value;
                RaisePropertyChanged("RealTimeSignalsStatus");
            }
        }

        /// <summary>
        /// Event raised when a real-time signal status changes.
        /// </summary>
        public event EventHandler RealTimeSignalStatusChanged;
        #endregion

        /// <summary>
        /// Holds most recent procedure status.
        /// </summary>
        public CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryProcedureStatus ProcedureStatus { get; private set; }

        /// <summary>
        /// Holds most recent data file status.
        /// </summary>
        public IMercuryStatus DataFileStatus { get; private set; }

        /// <summary>
        /// Contains the Common IDD Version of the instrument
        /// </summary>
        public int CommonIDDVersion { get; private set; }

        /// <summary>
        /// User-defined instrument location
        /// </summary>
        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                if (_location == value)
                {
                    return;
                }
                // The setter updates optimistically. The new value is stored and announced at
                // once, and the instrument is told afterwards. For example, changing "Lab A" to
                // "Lab B" shows "Lab B" immediately; if the command fails, temp restores "Lab A"
                // and a second Location notification fires.
                var temp = _location;
                _location = value;
                RaisePropertyChanged("Location");
                // The command runs on a thread-pool task, so the setter returns before the
                // instrument answers. Listeners can see two notifications for one assignment: the
                // new value, then the old value if the send fails.
                Task.Factory.StartNew(new Action(() =>
                {
                    MercurySetLocationCommand command = new MercurySetLocationCommand() { Location = value };
                    InstrumentCommand r = Instrument.SendCommand(command);
                    if (r.Result != InstrumentCommandResult.Success)
                    {
                        _location = temp;
                        RaisePropertyChanged("Location");
                    }
                }));
            }
        }
        /// <summary>
        /// Starts empty until Init reads the stored location from the instrument. That read writes
        /// this field directly, so nothing is sent back.
        /// </summary>
        private string _location = "";

        /// <summary>
        /// User-defined instrument name
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name == value)
                {
                    return;
                }
                // Uses the same optimistic pattern as Location. Setting the name on the device
                // also produces an action status for MercurySetNameCommand, which StatusReceived
                // answers by reading the name again.
                var temp = _name;
                _name = value;
                RaisePropertyChanged("Name");
                Task.Factory.StartNew(new Action(() =>
                {
                    MercurySetNameCommand command = new MercurySetNameCommand() { InstrumentName = value };
                    InstrumentCommand r = Instrument.SendCommand(command);
                    if (r.Result != InstrumentCommandResult.Success)
                    {
                        _name = temp;
                        RaisePropertyChanged("Name");
                    }
                }));
            }
        }
        private string _name = "";

        /// <summary>
        /// User-defined instrument serial number
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            set
            {
                // The equality check compares the unfiltered incoming value with the stored,
                // already-filtered value. Setting "AB/12" while "AB12" is stored therefore does
                // not return early, and the filtered value is sent again.
                if (_serialNumber == value)
                {
                    return;
                }
                var temp = _serialNumber;

                //remove any invalid characters.
                char[] invalidChars = Path.GetInvalidFileNameChars();
                // Removes every character that Path.GetInvalidFileNameChars reports for the
                // current platform. For example, "AB/12" becomes "AB12" because '/' is in that
                // set. An all-invalid input becomes an empty string, which is still stored and
                // sent.
                string validSerialNumber = new string(value.Where(x => !invalidChars.Contains(x)).ToArray());
                _serialNumber = validSerialNumber;
                RaisePropertyChanged("SerialNumber");

                //set new values in the base.
                Task.Factory.StartNew(() =>
                {
                    // The filtered string, not the caller's value, is what goes to the instrument.
                    // On success the cache and the device therefore hold the same text.
                    MercurySetSerialNumberCommand command = new MercurySetSerialNumberCommand() { SerialNumber = validSerialNumber };
                    InstrumentCommand r = Instrument.SendCommand(command);
                    if (r.Result != InstrumentCommandResult.Success)
                    {
                        _serialNumber = temp;
                        // Of the optimistic setters here, only the serial number and the
                        // unload-pans option log anything. The serial number logs the failure
                        // result here, before the rollback notification.
                        Instrument.Log.Debug("Failed to Set the serial number: " + r.Result.ToString(), true);
                        RaisePropertyChanged("SerialNumber");
                    }
                });
            }
        }
        private string _serialNumber = "";

        /// <summary>
        /// Sampling Interval in seconds
        /// </summary>
        public float SamplingInterval
        {
            get
            {
                return _samplingInterval;
            }
            set
            {
                if (_samplingInterval == value)
                {
                    return;
                }
                // Uses the same optimistic pattern. A float equality check skips the send only
                // when the new interval is bit-for-bit equal to the cached one.
                var temp = _samplingInterval;
                _samplingInterval = value;
                RaisePropertyChanged("SamplingInterval");
                Task.Factory.StartNew(new Action(() =>
                {
                    MercurySetDefaultSamplingIntervalCommand command = new MercurySetDefaultSamplingIntervalCommand() { SamplingInterval = value };
                    InstrumentCommand r = Instrument.SendCommand(command);
                    if (r.Result != InstrumentCommandResult.Success)
                    {
                        _samplingInterval = temp;
                        RaisePropertyChanged("SamplingInterval");
                    }
                    else
                    {
                        // On success this writes an Info log entry with id 2540, using the
                        // SamplingIntervalChanged resource format filled with the new value. A
                        // failure restores the old interval without logging.
                        Instrument.Log.Info((ushort)2540, string.Format(Resources.SamplingIntervalChanged, value), false);
                    }
                }));
            }
        }
        private float _samplingInterval;

        /// <summary>
        /// Touchscreen version.
        /// </summary>
        public MercuryNodeVersion TouchscreenVersion
        {
            get
            {
                return _touchscreenVersion;
            }
            set
            {
                // Assigned from RequestVersion and Init. The notification fires only when the !=
                // comparison reports a difference, so re-reading an unchanged version can stay
                // silent.
                if (_touchscreenVersion != value)
                {
                    _touchscreenVersion = value;
                    RaisePropertyChanged("TouchscreenVersion");
                }
            }
        }
        private MercuryNodeVersion _touchscreenVersion;

        /// <summary>
        /// The progress mode for an instrument that has multiple progress modes.
        /// </summary>
        private MercuryProgressMode _progressMode = new MercuryProgressMode(0);
        /// <summary>
        /// Readings equal to any entry here are dropped by the filtered Current* setters, which
        /// keep their previous value. List.Contains uses float.Equals, which treats NaN as equal to
        /// NaN, so NaN readings are caught even though the == check in each setter never matches
        /// NaN.
        /// </summary>
        private List<float> _badValues = new List<float>() { 1e37f, 1.01e37f, 1.02e37f, 1.03e37f, float.NaN, float.NegativeInfinity, float.PositiveInfinity };

        /// <summary>
        /// Effectively to be seen as "required for sequence".
        /// </summary>
        public override bool RequiredForExperiment
        {
            get
            {
                // Always true for every Cortex node, with no check of the instrument state.
                return true;
            }
        }
        #region Base Override Commands and Membes

        /// <summary>
        /// for cortex derived instruments, the base implementation here
        /// done to force the implementation of specified abstract members on all derived classes
        /// </summary>
        /// <param name="procedure"></param>
        /// <param name="onCompletion"></param>
        /// <returns></returns>
        public abstract bool ModifyProcedure(IMercuryProcedure procedure, Action< bool, CalroVex.MercuryDeviceSupport.InstrumentCommand> onCompletion = null);

        /// <summary>
        /// GetProcedure calls this first and only falls back to GetInitialProcedure when it returns
        /// null. Both are called with a null callback, so implementations must return their result
        /// directly in that case.
        /// </summary>
        public abstract IMercuryProcedure GetModifiedProcedure(Action<bool, IMercuryProcedure> onCompletion = null);

        public abstract IMercuryProcedure GetInitialProcedure(Action<bool, IMercuryProcedure> onCompletion = null);

        /// <summary>
        /// Passes the development node role and 0 to the base constructor. The body then fills the
        /// base id fields and registers definitions, so it must finish before any command, status
        /// or heartbeat is handled for this node.
        /// </summary>
        public MercuryCortexNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.NODEROLE_DEVELOPMENT, 0)
        {

            // Configure the URLs
            this._upgradeId = 0x00010012;
            this._versionId = 0x00000000;
            this._versionBootloaderId = 0x00000011;
            this._activeErrorsId = 0x0000000E;
            this._heartbeatStatusId = 0x00020004;
            this._getHeartbeatStatusId = 0x0000000D;

            //Add command definitions. All Cortex derived classes will have these command definitions
            this.Instrument.AddCommandDefinition(new MercuryGetFileSizeCommand(""), new MercuryGetFileSizeResponse());
            this.Instrument.AddCommandDefinition(new MercuryDeleteFileCommand(new MercuryFile("")), null);

            //Real-Time Signals
            this.Instrument.AddStatusDefinition(this, new MercuryRealTimeSignalsStatus());

            //Procedure Status.
            this.Instrument.AddStatusDefinition(this, new MercuryProcedureStatus());
            this.Instrument.AddStatusDefinition(this, new MercuryDataFileStatus());

            this.Instrument.AddCommandDefinition(new MercuryGetProcedureStatusCommand(), new MercuryGetProcedureStatusResponse());
            this.Instrument.AddCommandDefinition(new MercuryGetDataFileStatusAction(), new MercuryGetDataFileStatusResponse());

            // The generic get with id 27 is the same request Init sends to read CommonIDDVersion.
            // It is registered here with the response type that Init casts to.
            this.Instrument.AddCommandDefinition(new MercuryGenericGet(27, "Get COMMON IDD VERSION"), new MercuryGetCommonIDDVersionResponse());

            //TouchScreen Version
            this.Instrument.AddCommandDefinition(new MercuryGenericGet(18, "GetTouchscreenVersion"), new MercuryGetVersionResponse());

            //Cortex Clear Procedure
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(65561, "ClearProcedure"), null);

            //Cortex Sequence Complete
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(65566, "SequenceCompleted"), null);

            //Cortex Start Procedure
            this.Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Command, nameof(MercuryStartProcedureAction), new MercuryStartProcedureAction(), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            //Cortex Stop Procedure
            this.Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Command, nameof(MercuryStopProcedureAction), new MercuryStopProcedureAction(), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            //Cortex Event 1 Set command
            this.Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Command, nameof(MercuryCortexEvent1SetCommand), new MercuryCortexEvent1SetCommand(), null, uint.MaxValue, ConnectAs.Everyone, 10000));
            this.Instrument.AddCommandDefinition(new MercuryCortexEvent1GetCommand(), new MercuryCortexEvent1GetResponse());

            //Cortex IsModulatedEnabled
            this.Instrument.AddCommandDefinition(new MercuryCmdIsModulatedEnabledCommand(), new MercuryCmdIsModulatedEnabledCommandResponse());

            //Cortex Event 2 Set command
            this.Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Command, nameof(MercuryCortexEvent2SetCommand), new MercuryCortexEvent2SetCommand(), null, uint.MaxValue, ConnectAs.Everyone, 10000));
            this.Instrument.AddCommandDefinition(new MercuryCortexEvent2GetCommand(), new MercuryCortexEvent2GetResponse());

            //Cortex Unload Pan at End Set command
            this.Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Command, nameof(MercuryCortexUnloadPanEndSequenceSetCommand), new MercuryCortexUnloadPanEndSequenceSetCommand(), null, uint.MaxValue, ConnectAs.Everyone, 10000));
            this.Instrument.AddCommandDefinition(new MercuryCortexUnloadPanEndSequenceGetCommand(), new MercuryCortexUnloadPanEndSequenceGetResponse());

            // Action statuses registered here come back into StatusReceived as
            // MercuryActionStatus. The name "MercurySetLicenseCommand" and the ids 65559 and 65560
            // are exactly the ones StatusReceived compares against.
            this.Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(65558, "MercurySetLicenseCommand"));
            this.Instrument.AddActionStatusDefinition(this, new MercurySetNameCommand());
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(65557, "InstrumentShutdown"), null);
            this.Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(65559, nameof(MercuryCortexEvent1SetCommand)));
            this.Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(65560, nameof(MercuryCortexEvent2SetCommand)));

            // Id 65561 is registered twice: once as a sendable command and once as an action
            // status with the same name. ClearProcedure sends this id.
            this.Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(65561, "ClearProcedure"));

            this.Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Command, nameof(MercurySetDisplayTypeCommand), new MercurySetDisplayTypeCommand(), null, uint.MaxValue, ConnectAs.Everyone, 10000));
            this.Instrument.AddCommandDefinition(new MercuryGetDisplayTypeCommand(), new MercuryGetDisplayTypeResponse());

            this.Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Command, nameof(MercuryCmdASSetSequencingEnabled), new MercuryCmdASSetSequencingEnabled(), null, uint.MaxValue, ConnectAs.Everyone, 10000));
            this.Instrument.AddCommandDefinition(new MercuryCmdASGetSequencingEnabled(), new MercuryCmdASGetSequencingEnabledResponse());

            // Sets the display name from the localized resource string.
            LocalizedName = Resources.Instrument;
        }
        #endregion
        #region Base Required Members 
        /// <summary>
        /// All shared code  to request the version from the node.  Each derived class should call this
        /// function and then do any special code.
        /// </summary>
        /// <param name="onCompletion"></param>
        public override void RequestVersion(Action<bool> onCompletion = null)
        {
            // The base request runs first. The touchscreen read then runs on its own task, so this
            // method can return before TouchscreenVersion changes. On a failed result the version
            // is reset to a default MercuryNodeVersion. On success with an unexpected response
            // type, the version is left unchanged.
            base.RequestVersion(onCompletion);

            Task.Factory.StartNew(new Action(() =>
            {
                //request the touchscreen version data.
                InstrumentCommand r = Instrument.SendCommand(new MercuryGenericGet(18, "GetTouchscreenVersion"));
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryGetVersionResponse response = r.Response as MercuryGetVersionResponse;
                    if (response != null)
                    {
                        TouchscreenVersion = new MercuryNodeVersion(response.Major, response.Minor, response.Release, response.Build);
                    }
                }
                else
                {
                    TouchscreenVersion = new MercuryNodeVersion();
                }
            }));
        }

        /// <summary>
        /// Initialize the instrument.
        /// </summary>
        public override void Init()
        {
            // StartInit comes before base.Init, and EndInit is the last step of the background
            // task below. The init window therefore spans every read in this method, not only the
            // base status and version requests.
            StartInit();

            //call Init in Base to do a GetStatus and a GetVersion.
            base.Init();

            // Reads run one after another on one task, each independent of the others. A failed
            // read leaves that cached value as it was and moves on to the next. Most reads write
            // backing fields directly so the public setters do not send the same value back to the
            // instrument.
            Task.Factory.StartNew(new Action(() =>
            {
                //request the common idd version
                InstrumentCommand r = Instrument.SendCommand(new MercuryGenericGet(27, "Get COMMON IDD VERSION"));
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryGetCommonIDDVersionResponse response = r.Response as MercuryGetCommonIDDVersionResponse;
                    if (response != null)
                    {
                        // CommonIDDVersion is only assigned when the response has the expected
                        // type. The notification still fires on any successful result.
                        CommonIDDVersion = response.IDDVersion;
                    }

                    RaisePropertyChanged("CommonIDDVersion");
                }

                //request the instrument location
                r = Instrument.SendCommand(new MercuryGetLocationCommand());
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryGetLocationResponse response = r.Response as MercuryGetLocationResponse;
                    if (response != null)
                    {
                        // Written directly to the field: the Location setter would start a
                        // MercurySetLocationCommand with the value just read.
                        _location = ((MercuryGetLocationResponse)r.Response).Location;
                    }
                    RaisePropertyChanged("Location");
                }

                r = Instrument.SendCommand(new MercuryCmdIsModulatedEnabledCommand());
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryCmdIsModulatedEnabledCommandResponse response = r.Response as MercuryCmdIsModulatedEnabledCommandResponse;
                    // Goes through the protected setter, which logs and notifies only when the
                    // value differs. The response is not null-checked here, unlike the location
                    // and IDD reads above.
                    IsModulationEnabled = response.IsEnabled;

                }

                //request the instrument name
                r = Instrument.SendCommand(new MercuryGetNameCommand());
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryGetNameResponse response = r.Response as MercuryGetNameResponse;
                    // Name and serial number are written to their fields directly for the same
                    // reason as location. The serial number read from the device is stored as is,
                    // without the invalid-character filtering the setter applies.
                    _name = response.InstrumentName;
                    RaisePropertyChanged("Name");
                }

                //request the instrument serial number
                r = Instrument.SendCommand(new MercuryGetSerialNumberCommand());
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryGetSerialNumberResponse response = r.Response as MercuryGetSerialNumberResponse;
                    _serialNumber = response.SerialNumber;
                    RaisePropertyChanged("SerialNumber");
                }

                //request the procedure status
                r = Instrument.SendCommand(new MercuryGetProcedureStatusCommand());
                if (r.Result == InstrumentCommandResult.Success)
                {
                    // Uses a direct cast instead of as, so an unexpected response type throws on
                    // this task. The change checks match StatusReceived, but the status object is
                    // stored without Clone and no ProcedureStatus notification is raised here.
                    MercuryProcedureStatus status = ((MercuryGetProcedureStatusResponse)r.Response).MercuryProcedureStatus;
                    ProcedureStatus = status;
                    if (ProcedureEndStatus != status.ProcedureEndStatus)
                    {
                        ProcedureEndStatus = status.ProcedureEndStatus;
                        RaisePropertyChanged("ProcedureEndStatus");
                    }

                    if (ProcedureRunStatus != status.ProcedureRunStatus)
                    {
                        ProcedureRunStatus = status.ProcedureRunStatus;
                        Instrument.Log.Debug("Procedure Run Status changed to: " + status.ProcedureRunStatus, false);
                        RaisePropertyChanged("ProcedureRunStatus");
                        RaisePropertyChanged("InstrumentIsBusy");
                    }
                }

                //request the datafile status.
                r = Instrument.SendCommand(new MercuryGetDataFileStatusAction());
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryGetDataFileStatusResponse response = r.Response as MercuryGetDataFileStatusResponse;
                    // Stores a Clone of the response's data file status rather than the response's
                    // own object, just as StatusReceived does for pushed data file statuses.
                    DataFileStatus = (MercuryDataFileStatus)response.MercuryDataFileStatus.Clone();
                    RaisePropertyChanged("DataFileStatus");
                }

                r = Instrument.SendCommand(new MercuryGetDefaultSamplingIntervalCommand());
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryGetDefaultSamplingIntervalResponse response = r.Response as MercuryGetDefaultSamplingIntervalResponse;
                    // This sets the field rather than going through the public setter, so the value
                    // just read is not sent back and no change is logged. The explicit
                    // RaisePropertyChanged below notifies listeners.
                    _samplingInterval = response.SamplingInterval;
                    RaisePropertyChanged("SamplingInterval");
                }

                // Repeats the touchscreen read from RequestVersion, with the same reset-to-default
                // rule on a failed result.
                r = Instrument.SendCommand(new MercuryGenericGet(18, "GetTouchscreenVersion"));
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryGetVersionResponse response = r.Response as MercuryGetVersionResponse;
                    if (response != null)
                    {
                        TouchscreenVersion = new MercuryNodeVersion(response.Major, response.Minor, response.Release, response.Build);
                    }
                }
                else
                {
                    TouchscreenVersion = new MercuryNodeVersion();
                }

                r = Instrument.SendCommand(new MercuryCortexEvent1GetCommand());
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryCortexEvent1GetResponse response = r.Response as MercuryCortexEvent1GetResponse;
                    // Event flags are written to their fields because the Event1On and Event2On
                    // setters have no equality check and would send a set command on every
                    // assignment.
                    _event1On = response.Event1On;
                    RaisePropertyChanged("Event1On");
                }

                r = Instrument.SendCommand(new MercuryCortexEvent2GetCommand());
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryCortexEvent2GetResponse response = r.Response as MercuryCortexEvent2GetResponse;
                    _event2On = response.Event2On;
                    RaisePropertyChanged("Event2On");
                }

                r = Instrument.SendCommand(new MercuryCortexUnloadPanEndSequenceGetCommand());
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryCortexUnloadPanEndSequenceGetResponse response = r.Response as MercuryCortexUnloadPanEndSequenceGetResponse;
                    // Unlike the other values read here, this goes through the public setter. That
                    // setter notifies and then sends a MercuryCortexUnloadPanEndSequenceSetCommand
                    // with the value just read, on another background task.
                    UnloadPansEndOfSequence = response.UnloadPans;
                }

                r = Instrument.SendCommand(new MercuryGetInstrumentModelCommand());
                if (r.Result == InstrumentCommandResult.Success)
                {
                    MercuryGetInstrumentModelCommandResponse modelresponse = r.Response as MercuryGetInstrumentModelCommandResponse;
                    // Written to the field because the public Model setter ignores every write
                    // while IsOnline. A failed read sets Unknown, and both paths notify.
                    _model = modelresponse.Model;
                    RaisePropertyChanged("Model");
                }
                else
                {
                    _model = MercuryInstrumentModels.Unknown;
                    RaisePropertyChanged("Model");
                }

                // The sequencing flag is only queried when the instrument type is not Mechanical.
                // For Mechanical instruments _sequencingEnabled keeps its initial false and no
                // SequencingEnabled notification comes from Init.
                if (Instrument.GetInstrumentType != MercuryInstrumentTypes.Mechanical)
                {

                    r = Instrument.SendCommand(new MercuryCmdASGetSequencingEnabled());
                    if (r.Result == InstrumentCommandResult.Success)
                    {
                        MercuryCmdASGetSequencingEnabledResponse response = r.Response as MercuryCmdASGetSequencingEnabledResponse;
                        this._sequencingEnabled = response.SequencingEnabled;
                        RaisePropertyChanged("SequencingEnabled");
                    }
                    else
                    {
                        _sequencingEnabled = false;
                        RaisePropertyChanged("SequencingEnabled");
                        Instrument.Log.Debug("Failed to get Autosampler Sequencing Enabled from instrument.  Result = " + r.Result.ToString(), false);
                    }
                }                

                // Called only after every read above has finished, whether each read succeeded or
                // not. The task has no try block, so an exception in an earlier step ends the task
                // before this line.
                EndInit();
            }));
        }

        /// <summary>
        /// This function is here to send a sequencing enabled command to the instrument if the connection type is an AutoSampler.
        /// </summary>
        private bool _sequencingEnabled = false;

        /// <summary>
        /// Unlike the optimistic setters, this one sends synchronously on the caller's thread and
        /// changes the field only after a successful result. A failure is logged and the previous
        /// value stays, with no notification.
        /// </summary>
        public virtual bool SequencingEnabled
        {
            get
            {
                return _sequencingEnabled;
            }
            set
            {
                if (value != _sequencingEnabled)
                {
                    MercuryCmdASSetSequencingEnabled mercuryCmdASSetSequencingEnabled = new MercuryCmdASSetSequencingEnabled()
                    {
                        SequencingEnabled = value
                    };
                    InstrumentCommand r = Instrument.SendCommand(mercuryCmdASSetSequencingEnabled);
                    if (r.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to set the AutoSampler Sequencing Enabled to: " + value.ToString(), false);
                    }
                    else
                    {
                        _sequencingEnabled = value;
                        RaisePropertyChanged("SequencingEnabled");
                    }
                }
            }
        }

        /// <summary>
        /// The base handler runs first. The four type checks are independent if statements, not an
        /// else chain, so a status object matching several types would be handled by each matching
        /// block.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);

            if (status is MercuryProcedureStatus)
            {
                MercuryProcedureStatus mercuryProcedureStatus = status as MercuryProcedureStatus;
                // Stores the Clone() of the incoming status rather than the object itself. It then
                // compares end and run statuses against the cached nullable values, notifying only
                // on change. ProcedureStatus itself is notified every time.
                ProcedureStatus = (MercuryProcedureStatus)mercuryProcedureStatus.Clone();
                if (ProcedureEndStatus != mercuryProcedureStatus.ProcedureEndStatus)
                {
                    ProcedureEndStatus = mercuryProcedureStatus.ProcedureEndStatus;
                    RaisePropertyChanged("ProcedureEndStatus");
                }

                if (ProcedureRunStatus != mercuryProcedureStatus.ProcedureRunStatus)
                {
                    ProcedureRunStatus = mercuryProcedureStatus.ProcedureRunStatus;
                    Instrument.Log.Debug("Procedure Run Status changed to: " + mercuryProcedureStatus.ProcedureRunStatus, false);
                    RaisePropertyChanged("ProcedureRunStatus");
                    // InstrumentIsBusy is re-announced alongside the run status so bound views
                    // read it again. The base getter itself depends only on ProgressMode.
                    RaisePropertyChanged("InstrumentIsBusy");
                }

                RaisePropertyChanged("ProcedureStatus");
            }

            if (status is MercuryDataFileStatus)
            {
                DataFileStatus = (MercuryDataFileStatus)((ICloneable)status).Clone();
                RaisePropertyChanged("DataFileStatus");
            }

            // Real-time signals are processed on a thread-pool task, so StatusReceived returns
            // immediately. Property notifications for these readings arrive on that task's thread,
            // and tasks for quick successive statuses are not ordered against each other.
            if (status is MercuryRealTimeSignalsStatus)
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    var realTimeSignalsStatus = status as MercuryRealTimeSignalsStatus;
                    // The count is updated whenever the list length changes, before any signal is
                    // read. The RealTimeSignalCount setter also skips equal values, so the
                    // notification fires only on an actual change.
                    if (realTimeSignalsStatus.SignalList.Count != RealTimeSignalCount)
                    {
                        RealTimeSignalCount = realTimeSignalsStatus.SignalList.Count;
                    }

                    // The instrument's signal enums are 1-based positions, so enum n reads
                    // SignalList[n - 1]. For example, a temperature enum of 1 reads element 0.
                    CurrentTemperature = realTimeSignalsStatus.SignalList[Instrument.GetTemperatureEnum() - 1];
                    CurrentControlTemperature = realTimeSignalsStatus.SignalList[Instrument.GetControlTemperatureEnum() - 1];

                    int weightEnum = Instrument.GetWeightEnum();
                    // The condition Count + 1 > enum means enum <= Count. With 8 signals, a weight
                    // enum of 8 passes and reads index 7, while 9 is skipped. An enum of 0 or less
                    // means the instrument has no such signal, and the cached value is left alone.
                    if (weightEnum > 0 && realTimeSignalsStatus != null && (realTimeSignalsStatus.SignalList.Count + 1 > weightEnum))
                    {
                        CurrentWeightValue = realTimeSignalsStatus.SignalList[weightEnum - 1];
                    }

                    int controlHumidityEnum = Instrument.GetControlHumidityEnum();
                    if (controlHumidityEnum > 0 && realTimeSignalsStatus != null && (realTimeSignalsStatus.SignalList.Count + 1 > controlHumidityEnum))
                    {
                        CurrentControlHumidity = realTimeSignalsStatus.SignalList[controlHumidityEnum - 1];
                    }

                    int controlStressEnum = Instrument.GetControlStressEnum();
                    if (controlStressEnum > 0 && realTimeSignalsStatus != null && (realTimeSignalsStatus.SignalList.Count + 1 > controlStressEnum))
                    {
                        CurrentControlStress = realTimeSignalsStatus.SignalList[controlStressEnum - 1];
                    }

                    int controlStrainEnum = Instrument.GetControlStrainEnum();
                    if (controlStrainEnum > 0 && realTimeSignalsStatus != null && (realTimeSignalsStatus.SignalList.Count + 1 > controlStrainEnum))
                    {
                        CurrentControlStrain = realTimeSignalsStatus.SignalList[controlStrainEnum - 1];
                    }

                    int controlForceEnum = Instrument.GetControlForceEnum();
                    if (controlForceEnum > 0 && realTimeSignalsStatus != null && (realTimeSignalsStatus.SignalList.Count + 1 > controlForceEnum))
                    {
                        CurrentControlForce = realTimeSignalsStatus.SignalList[controlForceEnum - 1];
                    }

                    // Assigned after all Current* readings are updated, so handlers of the
                    // notification and of the event below see the readings from this same status.
                    RealTimeSignalsStatus = realTimeSignalsStatus;

                    // The event is raised with the status object as sender and null event
                    // arguments, not EventArgs.Empty. Handlers must not use the args parameter.
                    if (null != RealTimeSignalStatusChanged)
                    {
                        RealTimeSignalStatusChanged(RealTimeSignalsStatus,null);
                    }
                }));
            }

            if (status is MercuryActionStatus)
            {
                MercuryActionStatus action = status as MercuryActionStatus;
                // After a name change on the device, the name is read back through StartNew. The
                // field and notification change only if the device's name differs from the cached
                // one, which avoids a repeat notification after a local Name set.
                if (action.Command is MercurySetNameCommand)
                {
                    StartNew(() =>
                    {
                        InstrumentCommand ic = Instrument.SendCommand(new MercuryGetNameCommand());
                        if (ic.Result == InstrumentCommandResult.Success)
                        {
                            MercuryGetNameResponse response = ic.Response as MercuryGetNameResponse;
                            if (_name != response.InstrumentName)
                            {
                                _name = response.InstrumentName;
                                RaisePropertyChanged("Name");
                            }
                        }
                        return ic;
                    }, (ic) =>
                    {
                        var result = ic.Result; 
                    });
                }
                else if (action.Command.Name == "MercurySetLicenseCommand")
                {
                    GetAuthorizedOptions();

                    InstrumentCommand ic = Instrument.SendCommand(new MercuryGetInstrumentModelCommand());
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        MercuryGetInstrumentModelCommandResponse modelresponse = ic.Response as MercuryGetInstrumentModelCommandResponse;
                        _model = modelresponse.Model;
                        RaisePropertyChanged("Model");
                    }
                    else
                    {
                        _model = MercuryInstrumentModels.Unknown;
                        RaisePropertyChanged("Model");
                    }
                }
                else if (action.Command.Id == 65559)
                {
                    InstrumentCommand ic = Instrument.SendCommand(new MercuryCortexEvent1GetCommand());
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        MercuryCortexEvent1GetResponse response = ic.Response as MercuryCortexEvent1GetResponse;
                        _event1On = response.Event1On;
                        RaisePropertyChanged("Event1On");
                    }
                }
                else if (action.Command.Id == 65560)
                {
                    InstrumentCommand ic = Instrument.SendCommand(new MercuryCortexEvent2GetCommand());
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        MercuryCortexEvent2GetResponse response = ic.Response as MercuryCortexEvent2GetResponse;
                        _event2On = response.Event2On;
                        RaisePropertyChanged("Event2On");
                    }

                }
            }
        }

        /// <summary>
        /// Used to verify the upgrade file during the FVIG uploading process
        /// Base version of the function.  Will check that the instrument is online and that the bytes exist
        /// </summary>
        /// <param name="withBytes"></param>
        /// <param name="manifestVersion"></param>
        /// <param name="status"></param>
        /// <param name="type"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public override bool VerifyUpgrade(List<byte> withBytes, IMercuryNodeVersion manifestVersion, out MercuryNodeUpgradeStatus status, out MercuryNodeUpgradeType type, out IMercuryNodeVersion version)
        {
            // The checks run in order: online, non-empty bytes, version parsed from the image,
            // then a comparison with the manifest. version and type are given defaults first so
            // every early return leaves the out parameters assigned.
            version = null;
            type = MercuryNodeUpgradeType.UPGRADE_FLASH_1;
            if (!IsOnline)
            {
                status = MercuryNodeUpgradeStatus.STATUS_UPGRADE_FAIL;
                Instrument.Log.Debug("Failed upgrade: Node offline", false);
                return false;
            }
            if (withBytes.Count <= 0)
            {
                status = MercuryNodeUpgradeStatus.STATUS_UPGRADE_FAIL_NULL;
                Instrument.Log.Debug("Failed upgrade: Empty Bytes in file", false);
                return false;
            }

            //check that the version of the manifest file matches the version in the firmware image file.
            version = MercuryFirmwareUpgradeManifest.GetVersionFromBytes(withBytes, false, out status, out type);
            // The version comparison only happens when a manifest version is given. With a null
            // manifest the image is accepted even when no version could be read from it.
            if (manifestVersion != null)
            {
                if (version == null)
                {
                    status = MercuryNodeUpgradeStatus.STATUS_UPGRADE_FAIL_NO_VERSION;
                    Instrument.Log.Debug("Failed upgrade: Failed to find version number in file", false);
                    return false;
                }
                else if (!version.Equals(manifestVersion))
                {
                    status = MercuryNodeUpgradeStatus.STATUS_UPGRADE_FAIL_VERSION_MISMATCH;
                    Instrument.Log.Debug("Failed upgrade: Mismatch version.  Manifest version = " + manifestVersion + " File Version = " + version, false);
                    return false;
                }
            }
            status = MercuryNodeUpgradeStatus.STATUS_UPGRADE_IDLE;
            Instrument.Log.Debug("upgrade verification successful", false);
            return true;
        }
        #endregion Base Overridden Members

        /// <summary>
        /// Sends the Sequence Complete RUD to the Instrument
        /// </summary>
        public void SequenceCompleted()
        {
            // Sends id 65566 without waiting for the result, so failures are not seen here.
            Instrument.Log.Debug("Sending Sequence Complete to the Instrument", false);
            Instrument.SendCommandAsync(new MercuryGenericAction(65566, "SequenceCompleted"));
        }

        /// <summary>
        /// The progress mode for an instrument that has multiple progress modes.
        /// </summary>    
        public MercuryProgressMode ProgressMode
        {
            get { return _progressMode; }
            // The setter is protected and is assigned from HeartbeatReceived when the heartbeat
            // bits change. Every assignment logs, writes the value to the console and posts a
            // notification before the field changes.
            protected set
            {
                Instrument.Log.Debug("Cortex Heartbeat Progress Mode changed to: " + value, false);
                System.Console.WriteLine(value.ToString());
                // Posts on the "IN_PROGRESS_MODE" channel a notification named "PROGRESS_MODE",
                // carrying this node and the mode's string form under the "value" key.
                TANotificationCenter.NotificationCenter.Manager.post (
                    "IN_PROGRESS_MODE",
                    new TANotificationCenter.Notification()
                    {
                        name = "PROGRESS_MODE",
                        sender = this,
                        info = new Dictionary<string, string>() { { "value", value.ToString()} }
                    }
                );

                    
                var temp = _progressMode;
                _progressMode = value;
                // RaiseIsUpgrading fires when the mode goes from set to null, when
                // FIRMWARE_IN_PROGRESS switches on or off, or when it goes from null to set. A
                // change in other bits alone does not raise it.
                if (temp != null)
                {
                    if (value == null)
                    {
                        Instrument.RaiseIsUpgrading();
                    }
                    else if ((value.isSet(MercuryProgressModeEnum.FIRMWARE_IN_PROGRESS) && !temp.isSet(MercuryProgressModeEnum.FIRMWARE_IN_PROGRESS)) ||
                       (!value.isSet(MercuryProgressModeEnum.FIRMWARE_IN_PROGRESS) && temp.isSet(MercuryProgressModeEnum.FIRMWARE_IN_PROGRESS)))
                    {
                        Instrument.RaiseIsUpgrading();
                    }
                }
                else
                {
                    if (_progressMode != null)
                    {
                        Instrument.RaiseIsUpgrading();
                    }
                }
                RaisePropertyChanged("ProgressMode");
                RaisePropertyChanged("InstrumentIsBusy");
                // GetProgressModeString is announced together with the mode so bound text
                // refreshes. InstrumentIsBusy is announced because its getter reads this mode.
                RaisePropertyChanged("GetProgressModeString");
            }
        }

        public override void HeartbeatReceived(IMercuryHeartbeat heartbeat)
        {
            base.HeartbeatReceived(heartbeat);
            // Reserved3 supplies the low part and Reserved4, shifted left by 8, the high part. For
            // example, Reserved3 = 0x05 and Reserved4 = 0x02 give 0x0205, which is 517.
            ushort progressModeBits = heartbeat.Reserved3;
            progressModeBits += (ushort)((ushort)(heartbeat.Reserved4) << 8);
            // A new MercuryProgressMode is created only when the bits differ from the current
            // mode. The setter's log, notification and upgrade checks therefore run only on a
            // change.
            if (ProgressMode.bits != progressModeBits)
            {
                ProgressMode = new MercuryProgressMode(progressModeBits);
            }
        }

        /// <summary>
        /// Sets the procedure for an intrument node.
        /// </summary>
        /// <returns></returns>
        public virtual bool SetProcedure(IMercuryProcedure procedure)
        {
            // Always throws here, so any caller path needs a derived override.
            throw new NotImplementedException("SetProcedure is expected to be implemented in derived class!");
        }

        /// <summary>
        /// Starts the procedure for all instruments.   Virtual because the Dynamic Mechanical does not need to 
        /// know if that start happened or not.
        /// </summary>
        /// <returns></returns>
        public virtual bool StartProcedure(Action<bool, InstrumentCommand> onCompletion = null)
        {
            // Without a callback the start is sent without waiting. With a callback the send
            // blocks a thread-pool task and reports success and the command. Either way this
            // returns true at once, so the return value says nothing about the instrument's
            // answer.
            if (onCompletion == null)
            {
                Instrument.SendCommandAsync(new MercuryStartProcedureAction());
            }
            else
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    InstrumentCommand ic = Instrument.SendCommand(new MercuryStartProcedureAction());
                    onCompletion(ic.Result == InstrumentCommandResult.Success, ic);
                }));
            }
            return true;
        }

        /// <summary>
        /// Stops the procedure for all instruments.   Virtual because the Dynamic Mechanical does not need to 
        /// know if that stop happened or not.
        /// </summary>
        /// <returns></returns>
        public virtual bool StopProcedure()
        {

            // Sent without waiting, and true is returned regardless of the result.
            Instrument.SendCommandAsync(new MercuryStopProcedureAction());

            return true;
        }

        /// <summary>
        /// Clears the procedure for all instruments.
        /// </summary>
        /// <returns></returns>
        public virtual bool ClearProcedure()
        {
            // Sends id 65561 without waiting, the same id registered as both a command and an
            // action status.
            Instrument.SendCommandAsync(new MercuryGenericAction(65561, "ClearProcedure"));
            return true;
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. It only reads whether modulation is enabled;
        /// the setter itself skips unchanged values, so the outer comparison only avoids a
        /// redundant call.
        /// </summary>
        public virtual void GetAuthorizedOptions()
        {
            InstrumentCommand ic = Instrument.SendCommand(new MercuryCmdIsModulatedEnabledCommand());
            if (ic.Result == InstrumentCommandResult.Success)
            {
                MercuryCmdIsModulatedEnabledCommandResponse response = ic.Response as MercuryCmdIsModulatedEnabledCommandResponse;
                if (IsModulationEnabled != response.IsEnabled)
                {
                    IsModulationEnabled = response.IsEnabled;
                }
            }
        }
        /// <summary>
        /// Reads a file from an instrument node.
        /// </summary>
        /// <returns></returns>
        public bool ReadFile(IMercuryFile file, Action<bool, IMercuryFile> onCompletion = null)
        {
            // Reads a file in two requests: its size, then that many bytes from offset 0. In
            // callback mode the work runs on a task and this returns false at once, with the real
            // result passed to onCompletion. Without a callback it blocks and returns whether the
            // read succeeded.
            bool retVal = false;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    // The ignore list holds flag 0x00000001, the flag the inline comment calls the
                    // no log flag, so that flag on the size reply is not treated as a failure.
                    InstrumentCommand ic = Instrument.SendCommand(new MercuryGetFileSizeCommand(file.Filename) { IgnoreList = new List<uint>() { 0x00000001 } });//ignore the no log flag
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        MercuryGetFileSizeResponse response = ic.Response as MercuryGetFileSizeResponse;
                        ic = Instrument.SendCommand(new MercuryReadFileCommand(file.Filename) { FileOffset = 0, DataLengthRequested = response.Size });
                        if (onCompletion != null)
                        {
                            if (ic.Result == InstrumentCommandResult.Success)
                            {
                                MercuryReadFileResponse readFileResponse = ic.Response as MercuryReadFileResponse;
                                if (!file.InstrumentCreated)
                                {
                                    // Files not created by the instrument carry a 4-byte length
                                    // prefix, read with BitConverter in the machine's byte order.
                                    // For example, leading bytes 10 00 00 00 on a little-endian
                                    // machine give 16, and bytes 4 to 19 are appended to
                                    // file.Data.
                                    int length = BitConverter.ToInt32(readFileResponse.Data.GetRange(0, 4).ToArray(), 0);
                                    file.Data.AddRange(readFileResponse.Data.GetRange(4, length));
                                }
                                else
                                {
                                    // Instrument-created files have no prefix, so the first Size
                                    // bytes reported by the size request are appended as they are.
                                    file.Data.AddRange(readFileResponse.Data.GetRange(0, (int)response.Size));
                                }
                            }
                            onCompletion(ic.Result == InstrumentCommandResult.Success, file);
                        }
                    }
                    else
                    {
                        // A failed size request still calls onCompletion, with false and the
                        // unchanged file, so callers always get exactly one callback.
                        onCompletion(false, file);
                    }
                }));
            }
            else
            {
                //perform get file size
                InstrumentCommand ic = Instrument.SendCommand(new MercuryGetFileSizeCommand(file.Filename) { IgnoreList = new List<uint>() { 0x00000001 } });//ignore the no log flag
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    //perform the file read request
                    MercuryGetFileSizeResponse response = ic.Response as MercuryGetFileSizeResponse;
                    ic = Instrument.SendCommand(new MercuryReadFileCommand(file.Filename) { FileOffset = 0, DataLengthRequested = response.Size });
                    if (ic.Result == InstrumentCommandResult.Success)
                    {
                        MercuryReadFileResponse readFileResponse = ic.Response as MercuryReadFileResponse;
                        if (!file.InstrumentCreated)
                        {
                            int length = BitConverter.ToInt32(readFileResponse.Data.GetRange(0, 4).ToArray(), 0);
                            file.Data.AddRange(readFileResponse.Data.GetRange(4, length));
                        }
                        else
                        {
                            file.Data.AddRange(readFileResponse.Data.GetRange(0, (int)response.Size));
                        }
                    }
                    else
                    {
                        Instrument.Log.Debug("Failed to get file from instrument: " + file.FileType + " Result: " + ic.Result.ToString(), false);
                    }
                    // Only reached after a successful size request, so retVal stays false when the
                    // size read fails.
                    retVal = ic.Result == InstrumentCommandResult.Success;
                }
                else
                {
                    Instrument.Log.Debug("Failed to get file SIZE from instrument: " + file.FileType + " Result: " + ic.Result.ToString(), false);
                }
            }
            return retVal;

        }

        /// <summary>
        /// Writes a file to an instrument node.
        /// </summary>
        /// <returns></returns>
        public bool WriteFile(IMercuryFile file, Action<bool> onCompletion = null)
        {
            // When the instrument is not connected this returns false immediately, with no command
            // and no callback. Otherwise the send and the callback go through the base StartNew
            // helper.
            if (!Instrument.IsConnected) { return false; }

            return StartNew(() =>
            {
                MercuryWriteFileCommand command = new MercuryWriteFileCommand(file);
                InstrumentCommand r = Instrument.SendCommand(command);
                return (r.Result == InstrumentCommandResult.Success);
            }, onCompletion);
        }

        /// <summary>
        /// Deletes a file from an instrument node.
        /// </summary>
        /// <returns></returns>
        public bool DeleteFile(IMercuryFile file, Action<bool> onCompletion = null)
        {
            // Uses the same connected check and StartNew pattern as WriteFile, sending a
            // MercuryDeleteFileCommand for the file.
            if (!Instrument.IsConnected) { return false; }

            return StartNew(() =>
            {
                MercuryDeleteFileCommand command = new MercuryDeleteFileCommand(file);
                InstrumentCommand r = Instrument.SendCommand(command);
                return r.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }

        /// <summary>
        /// Gets the procedure for an intrument node.
        /// </summary>
        /// <returns></returns>
        public virtual IMercuryProcedure GetProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // The modified procedure is preferred, and the initial procedure is used only when
            // that returns null. In callback mode this returns null at once and reports through
            // onCompletion, with false when both lookups return null.
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    procedure = GetModifiedProcedure(null);
                    procedure = procedure ?? GetInitialProcedure(null);
                    onCompletion(procedure != null, procedure);
                }));
            }
            else
            {
                procedure = GetModifiedProcedure(null);
                procedure = procedure ?? GetInitialProcedure(null);
            }
            return procedure;
        }

        /// <summary>
        /// Current temperature in deg C.
        /// </summary>
        public float CurrentTemperature
        {
            get
            {
                return _currentTemperature;
            }
            private set
            {
                if (_currentTemperature == value)
                {
                    return;
                }
                // A reading equal to any _badValues entry leaves the previous temperature in place
                // and raises nothing, so the cache holds the last valid reading.
                if (!_badValues.Contains(value))
                {
                    _currentTemperature = value;
                    RaisePropertyChanged("CurrentTemperature");
                }
            }
        }
        private float _currentTemperature;

        /// <summary>
        /// Current control temperature in deg C.
        /// </summary>
        public float CurrentControlTemperature
        {
            get
            {
                return _currentControlTemperature;
            }
            private set
            {
                if (_currentControlTemperature == value)
                {
                    return;
                }
                if (!_badValues.Contains(value))
                {
                    _currentControlTemperature = value;
                    RaisePropertyChanged("CurrentControlTemperature");
                }
            }
        }
        private float _currentControlTemperature;

        /// <summary>
        /// Humidity, stress, strain and force follow the same equality and bad-value rules as
        /// temperature. Their setters are protected, so derived classes can assign them as well as
        /// the real-time handler.
        /// </summary>
        public float CurrentControlHumidity
        {
            get
            {
                return _currentControlHumidity;
            }
            protected set
            {
                if (_currentControlHumidity == value)
                {
                    return;
                }
                if (!_badValues.Contains(value))
                {
                    _currentControlHumidity = value;
                    RaisePropertyChanged("CurrentControlHumidity");
                }
            }
        }
        private float _currentControlHumidity;

        public float CurrentControlStress
        {
            get
            {
                return _currentControlStress;
            }
            protected set
            {
                if (_currentControlStress == value)
                {
                    return;
                }
                if (!_badValues.Contains(value))
                {
                    _currentControlStress = value;
                    RaisePropertyChanged("CurrentControlStress");
                }
            }
        }
        private float _currentControlStress;


        public float CurrentControlStrain
        {
            get
            {
                return _currentControlStrain;
            }
            protected set
            {
                if (_currentControlStrain == value)
                {
                    return;
                }
                if (!_badValues.Contains(value))
                {
                    _currentControlStrain = value;
                    RaisePropertyChanged("CurrentControlStrain");
                }
            }
        }
        private float _currentControlStrain;

        public float CurrentControlForce
        {
            get
            {
                return _currentControlForce;
            }
            protected set
            {
                if (_currentControlForce == value)
                {
                    return;
                }
                if (!_badValues.Contains(value))
                {
                    _currentControlForce = value;
                    RaisePropertyChanged("CurrentControlForce");
                }
            }
        }
        private float _currentControlForce;

        /// <summary>
        /// Current weight value in percent full scale
        /// </summary>
        public float CurrentWeightValue
        {
            get
            {
                return _currentWeightValue;
            }
            private set
            {
                // Unlike the other readings, weight has no equality check or bad-value filter.
                // Every real-time status with a valid weight enum stores the value and raises a
                // notification.
                _currentWeightValue = value;
                RaisePropertyChanged("CurrentWeightValue");
            }
        }
        private float _currentWeightValue;

        #region ICortexSegmentSelection Implementation

        public List<int> GetDefaultProcedureSignals(MercuryProcedureType type)
        {
            // Copies the procedure's SignalSection into a new list, so changes made by the caller
            // do not reach the instrument's procedure definition.
            return new List<int>(Instrument.GetProcedureOfType(type).SignalSection);
        }

        public virtual List<int> GetProcedureSegmentSignals(List<IMercurySegment> segments)
        {
            // Only modulated-temperature segments add signals here: if any exist, the modulated
            // basic signals are added once. Otherwise, and for an empty segment list, the result
            // is empty. Derived overrides can add more.
            List<int> retVal = new List<int>();
            //if any of the segments are modulated segments, add the modulated basic signals.

            if (segments.Any(x => x is MercuryModulateTemperatureSegment))
            {
                retVal.AddRange(GetModulatedBasicSignals());
            }

            return retVal;
        }

        #endregion

        public DisplayPanelTypes DisplayType
        {
            get { return _displayType; }
            set
            {
                // Unknown is refused before anything is sent. Any other value is sent
                // synchronously even when it equals the cached one, and the field changes only
                // after a successful result.
                if (value == DisplayPanelTypes.Unknown)
                {
                    Instrument.Log.Debug("Cannot Send a Value of Unknown to the instrument for display type", false);
                    return;
                }
                MercurySetDisplayTypeCommand command = new MercurySetDisplayTypeCommand() { DisplayType = value };
                InstrumentCommand r = Instrument.SendCommand(command);
                if (r.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set the display type: " + r.Result.ToString(), false);
                    return;
                }
                // Skipping the assignment and notification when the value is unchanged comes after
                // the send, so an unchanged value is still sent to the instrument.
                if (_displayType == value)
                {
                    return;
                }
                _displayType = value;
                RaisePropertyChanged("DisplayType");
            }
        }
        private DisplayPanelTypes _displayType = DisplayPanelTypes.Unknown;

        /// <summary>
        /// Writes the field directly so the value read is not sent back through the DisplayType
        /// setter. The notification fires on every successful read, changed or not.
        /// </summary>
        public void RefreshDisplayType()
        {
            InstrumentCommand r = Instrument.SendCommand(new MercuryGetDisplayTypeCommand());
            if (r.Result == InstrumentCommandResult.Success)
            {
                MercuryGetDisplayTypeResponse response = r.Response as MercuryGetDisplayTypeResponse;
                if (response != null)
                {
                    _displayType = response.DisplayType;
                    RaisePropertyChanged("DisplayType");
                }
            }
        }

        #region Event1 and Event2 Members
        /// <summary>
        /// Turns Event 1 Marker On and Off
        /// </summary>
        public bool Event1On
        {
            get
            {
                return _event1On;
            }
            set
            {
                // There is no equality check, so every assignment notifies and sends a set
                // command, including assigning the current value. A failure restores the previous
                // flag and notifies again.
                var temp = _event1On;
                _event1On = value;
                RaisePropertyChanged("Event1On");
                Task.Factory.StartNew(new Action(() =>
                {
                    MercuryCortexEvent1SetCommand command = new MercuryCortexEvent1SetCommand() { Event1On = value };
                    InstrumentCommand r = Instrument.SendCommand(command);
                    if (r.Result != InstrumentCommandResult.Success)
                    {
                        _event1On = temp;
                        RaisePropertyChanged("Event1On");
                    }
                }));
            }
        }
        private bool _event1On;

        /// <summary>
        /// Turns Event 2 Marker On and Off
        /// </summary>
        public bool Event2On
        {
            get
            {
                return _event2On;
            }
            set
            {
                // Uses the same pattern as Event1On. StatusReceived refreshes this flag through
                // the field when action status 65560 arrives.
                var temp = _event2On;
                _event2On = value;
                RaisePropertyChanged("Event2On");
                Task.Factory.StartNew(new Action(() =>
                {
                    MercuryCortexEvent2SetCommand command = new MercuryCortexEvent2SetCommand() { Event2On = value };
                    InstrumentCommand r = Instrument.SendCommand(command);
                    if (r.Result != InstrumentCommandResult.Success)
                    {
                        _event2On = temp;
                        RaisePropertyChanged("Event2On");
                    }
                }));
            }
        }
        private bool _event2On;
        #endregion Event1/Event2 Members

        public virtual bool IsModulationEnabled
        {
            get
            {
                return _isModulationEnabled;
            }
            protected set
            {
                // The setter is protected and returns early on an unchanged value, so the log line
                // and notification mark real changes only. It is set from Init and
                // GetAuthorizedOptions.
                if (_isModulationEnabled == value) { return; }
                Instrument.Log.Debug("Instrument changed IsModulationEnabled to: " + value, false);
                _isModulationEnabled = value;
                RaisePropertyChanged("IsModulationEnabled");
            }
        }
        private bool _isModulationEnabled;

        public virtual bool UnloadPansEndOfSequence
        {
            get
            {
                return _unloadPansEndOfSequence;
            }
            set
            {
                // Optimistic like Location but without an equality check. Every assignment,
                // including the one Init makes with the value just read, sends a set command and
                // logs the option being sent.
                bool temp = _unloadPansEndOfSequence;
                _unloadPansEndOfSequence = value;              
                RaisePropertyChanged("UnloadPansEndOfSequence");
                Task.Factory.StartNew(new Action(() =>
                {
                    MercuryCortexUnloadPanEndSequenceSetCommand command = new MercuryCortexUnloadPanEndSequenceSetCommand() { UnloadPans = value };
                    Instrument.Log.Debug("Sending End of Sequence Option to instrument: " + value, false);
                    InstrumentCommand r = Instrument.SendCommand(command);
                    if (r.Result != InstrumentCommandResult.Success)
                    {
                        _unloadPansEndOfSequence = temp;
                        RaisePropertyChanged("UnloadPansEndOfSequence");
                    }
                }));               
            }
        }
        private bool _unloadPansEndOfSequence;

        public virtual bool InstrumentIsBusy
        {
            // Busy means the CORTEX_NORMAL bit is clear in the current progress mode. The initial
            // mode built from 0 has no bits set, so the node reads as busy until a heartbeat sets
            // that bit.
            get { return !ProgressMode.isSet(MercuryProgressModeEnum.CORTEX_NORMAL); }
        }

        /// <summary>
        /// Sends id 65557 synchronously, the same id registered in the constructor, and only logs
        /// the outcome. No cached state changes here.
        /// </summary>
        public void ShutDown()
        {
            InstrumentCommand response = Instrument.SendCommand(new MercuryGenericAction(65557, "GenericAction"));

            if (response.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Shutdown instrument command failed: result = " + response.Result.ToString(), false);
            }
            else
            {
                Instrument.Log.Debug("Shutdown instrument command successfully sent to the instrument", false);
            }

        }

        private int _realTimeSignalCount = 0;

        /// <summary>
        /// Set only from the real-time handler when the signal list length changes. The setter also
        /// skips equal values, so the notification marks a real change in the list length.
        /// </summary>
        public int RealTimeSignalCount
        {
            get
            {
                return _realTimeSignalCount;
            }
            private set
            {
                if (_realTimeSignalCount != value)
                {
                    _realTimeSignalCount = value;
                    RaisePropertyChanged(nameof(RealTimeSignalCount));
                }
            }
        }

        protected MercuryInstrumentModels _model = MercuryInstrumentModels.Unknown;

        /// <summary>
        /// Writes are ignored while the node is online, so the model can only be assigned from
        /// outside while offline. Init and the license status path write _model directly to bypass
        /// this.
        /// </summary>
        public virtual MercuryInstrumentModels Model
        {
            get { return _model; }
            set
            {
                if (IsOnline)
                {
                    return;
                }
                _model = value;
                RaisePropertyChanged("Model");
            }
        }

        #region ICortex Members that are instrument dependent

        /// <summary>
        /// Returns a list of signals that will need to be monitored to use a procedure type
        /// </summary>
        /// <returns></returns>
        public abstract List<int> GetModulatedBasicSignals();

        /// <summary>
        /// Returns a list of signals that will need to be monitored to use a procedure type
        /// </summary>
        /// <returns></returns>
        public abstract List<int> GetModulatedExtendedSignals();

        /// <summary>
        /// Returns a list of signals that will need to be monitored to use a procedure type
        /// </summary>
        /// <returns></returns>
        public abstract List<int> GetBasicSignals();

        /// <summary>
        /// Returns a list of signals that will need to be monitored to use a procedure type
        /// </summary>
        /// <returns></returns>
        public abstract List<int> GetExtendedSignals();


        /// <summary>
        /// Returns true if HiRes is an available option to be set.
        /// Returns false if it is not.
        /// </summary>
        public abstract bool IsHiResEnabled { get; protected set; }

        /// <summary>
        /// Returns true if DTA is an available option to be set.
        /// Returns false if it is not.
        /// </summary>
        public abstract bool IsDtaEnabled { get; protected set; }
        #endregion
    }
}
