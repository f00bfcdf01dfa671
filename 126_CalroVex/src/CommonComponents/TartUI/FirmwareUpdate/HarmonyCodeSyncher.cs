/*
 * Keeps an instrument's embedded firmware in step with a local firmware folder. It finds the
 * single manifest file in that folder, asks a firmware manager for the delta between that manifest
 * and the instrument, and turns the delta into a synch state, an update list and availability
 * flags. RefreshStatus does that lookup on a background task and then recomputes state.
 * DoPICUpdate and DoKernelUpdate open an update form that is handed this object, and
 * UpdateFirmwareAsync uploads the marked components while turning the manager's progress callbacks
 * into status and percent events. Nearly all mutable state is read and written through
 * RunCriticalSection on _lock, which gives up with a TimeoutException after 60 seconds, and
 * in-progress flags keep refreshes and each kind of update from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Immutable2;
using CalroVex.Common.General;
using CalroVex.Common.Response;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider.TartDBProvider;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.FirmwareUpdate
{
    // ReSharper disable once InconsistentNaming
    public sealed class HarmonyCodeSyncher : IAresCodeSynch
    {
        /// <summary>
        /// Raised from FirmwareManagerUpdateHandler with a 0 to 100 value and the component's file
        /// name while a component uploads, and with 100 when its upload succeeds or fails.
        /// </summary>
        public event PercentDoneChange OnPercentDoneChanged;
        /// <summary>
        /// Raised from FirmwareManagerUpdateHandler for each progress status it maps.
        /// Component-level statuses carry the component's file name; manifest and finalize stages
        /// carry an empty string.
        /// </summary>
        public event UpdateStatusChange OnUpdateStatusChanged;
        /// <summary>
        /// Raised by the SynchRunStatus setter when the run status changes: Running, then Success
        /// or Failed, during the private UpdateFirmwareAsync.
        /// </summary>
        public event EventHandler<SynchRunStatus> OnSynchRunStatusChanged;
        /// <summary>
        /// Raised by the SynchStatus setter on a change, and also on the very first assignment even
        /// when the value equals the default.
        /// </summary>
        public event EventHandler<SynchState> OnSynchStatusChanged;

        /// <summary>
        /// Relative folder that FirmwarePath joins onto the preferences' ExePath to locate the
        /// manifest and firmware files.
        /// </summary>
        public const string DEFAULT_ARES_FIRMWARE_DIRECTORY = @"Firmware\Ares-G3";
        /// <summary>
        /// Port used by the shorter constructor, which also turns server certificate validation
        /// off.
        /// </summary>
        public const UInt16 DEFAULT_PORT_NUMBER = 38001;
        /// <summary>
        /// True only when the instrument is online and no manifest delta is held yet. Once a
        /// refresh stores a non-null delta, further refreshes are refused until DoPICUpdate clears
        /// it; a failed lookup leaves the delta null, so refreshing stays possible.
        /// </summary>
        public bool CanRefreshStatus
        {
            get { return RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => Instrument.IsOnline && _manifestDelta == null); }
        }
        /// <summary>
        /// Same condition as CanDoKernelUpdate: the instrument is online and a manifest delta is
        /// present, so an update needs a successful RefreshStatus first.
        /// </summary>
        public bool CanDoPICUpdate
        {
            get
            {
                return RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => Instrument.IsOnline && (_manifestDelta != null));
            }
        }
        public bool CanDoKernelUpdate
        {
            get { return RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => Instrument.IsOnline && (_manifestDelta != null)); }
        }

        /// <summary>
        /// Starts a refresh without waiting for it. The caller returns as soon as the background
        /// task is queued, and the new state appears later through UpdateSynchState and the status
        /// events.
        /// </summary>
        public void RefreshStatus()
        {
            if (!CanRefreshStatus)
            {
                return;
            }

            // The check and the set of _isRefreshInProgress happen in one locked step, so two
            // callers cannot both start a refresh; the one that finds the flag already set simply
            // returns.
            var refreshInProgress = RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () =>
            {
                if (_isRefreshInProgress)
                {
                    return true;
                }

                _isRefreshInProgress = true;
                return false;
            });

            if (refreshInProgress)
            {
                return;
            }

            // The task is not awaited. Exceptions inside it are caught and logged, so the caller
            // never observes them.
            Task.Run(async () =>
            {
                var cancellationTokenSource = new CancellationTokenSource();

                try
                {
                    // One timeout helper spans both the manifest path lookup and the delta
                    // request, so together they share one 60 second budget rather than each
                    // getting its own.
                    var timeoutHelper = _timeoutHelperFactory.CreateNew(GET_MANIFEST_DELTA_TIMEOUT_MS);

                    var manifestFilePath = await GetManifestFilePathAsync(timeoutHelper.GetRemainingTime(), cancellationTokenSource.Token);

                    // A null result from a missing manifest, a manager error or an exception is
                    // stored as-is, and UpdateSynchState then falls back to Unknown and empty
                    // lists.
                    _manifestDelta = await GetManifestDeltaAsync(manifestFilePath, _firmwareFolderPath, _ipAddress, _portNumber, _validateServerCertificate, GetInstrument, _firmwareManagerFactoryFunc, timeoutHelper, cancellationTokenSource.Token);

                    // The recompute runs under _lock, and the property setters inside it take the
                    // same lock again. This works because Monitor is reentrant for the thread that
                    // owns it.
                    RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, UpdateSynchState);
                }
                catch (Exception ex)
                {
                    cancellationTokenSource.Cancel();
                    MainAppNotify.NotifyNoDialogDebug($"{ex}");
                }
                finally
                {
                    // Runs in finally so the flag is cleared even after a failure; otherwise every
                    // later RefreshStatus would return early.
                    RunCriticalSection<bool>(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () =>
                    {
                        _isRefreshInProgress = false;
                        return false;
                    });
                }
            }
            );
        }
        /// <summary>
        /// Runs action while holding lockObject, waiting at most timeoutMs to get it. If the wait
        /// runs out, action never runs and a TimeoutException names the calling file, member and
        /// line, which the compiler fills in through the caller-info attributes. The lock is
        /// released in finally, so an exception from action still frees it.
        /// </summary>
        public static void RunCriticalSection(object lockObject, int timeoutMs, Action action, [CallerFilePath] string filePath = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNumber = 0)
        {
            if (Monitor.TryEnter(lockObject, timeoutMs))
            {
                try
                {
                    action();
                }
                finally
                {
                    Monitor.Exit(lockObject);
                }
                return;
            }

            throw new TimeoutException(String.Format(CultureInfo.InvariantCulture, @"Could not obtain {0} in the alloted {1} milliseconds. {2}: '{3}', {4}: '{5}'. {6}, {7}", nameof(lockObject), timeoutMs, nameof(filePath), filePath, nameof(methodName), methodName, nameof(lineNumber), lineNumber));
        }

        /// <summary>
        /// Value-returning twin of the overload above, with the same wait, release and timeout
        /// rules. The result of action is returned after the lock is released.
        /// </summary>
        public static T RunCriticalSection<T>(object lockObject, int timeoutMs, Func<T> action, [CallerFilePath] string filePath = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNumber = 0)
        {
            if (Monitor.TryEnter(lockObject, timeoutMs))
            {
                try
                {
                    return action();
                }
                finally
                {
                    Monitor.Exit(lockObject);
                }
            }

            throw new TimeoutException(String.Format(CultureInfo.InvariantCulture, @"Could not obtain {0} in the alloted {1} milliseconds. {2}: '{3}', {4}: '{5}'. {6}, {7}", nameof(lockObject), timeoutMs, nameof(filePath), filePath, nameof(methodName), methodName, nameof(lineNumber), lineNumber));
        }

        /// <summary>
        /// Built once when the type initializes, with one entry per FirmwareComponents value. Each
        /// component is mapped to its TartDB table-of-contents definition, and that definition to
        /// the scalar id holding its version.
        /// </summary>
        public static IImmutableDictionary<FirmwareComponents, Guid> FIRMWARE_COMPONENT_TO_SCALARID_MAP = ImmutableDictionary<FirmwareComponents, Guid>.Create(Enum.GetValues(typeof(FirmwareComponents)).Cast<FirmwareComponents>().Select(BuildAssociativeEntry));

        /// <summary>
        /// Two chained lookups: component to TocDef through
        /// TartDBConfigurationProvider.COMPONENT_TO_TARTDB_MAP, then TocDef to version scalar id
        /// through Constants.VersionTocDefToScalarIdMap.
        /// </summary>
        public static AssociativeEntry<FirmwareComponents, Guid> BuildAssociativeEntry(FirmwareComponents firmwareComponentId)
        {
            var tocDef = ((ILookupValueStronglyTyped<FirmwareComponents, TocDef>)TartDBConfigurationProvider.COMPONENT_TO_TARTDB_MAP).Get(firmwareComponentId);
            var versionScalarId = ((ILookupValueStronglyTyped<TocDef, Guid>)Constants.VersionTocDefToScalarIdMap).Get(tocDef);
            return new AssociativeEntry<FirmwareComponents, Guid>(firmwareComponentId, versionScalarId);
        }

        #region Constructor

        /// <summary>
        /// Stays null when the constructor string does not parse as an IP address, because TryParse
        /// reports failure instead of throwing.
        /// </summary>
        readonly IPAddress _ipAddress;

        readonly UInt16 _portNumber;
        /// <summary>
        /// Invoked lazily by GetInstrument; the other factories receive that same instrument.
        /// </summary>
        readonly Func<IAresG3Instrument> _instrumentFactoryFunc;

        readonly Func<IAresG3Instrument, IScalarVariableHelper> _scalarVariableHelperFactoryFunc;

        readonly Func<IAresG3Instrument, IFirmwareManagerFactory> _firmwareManagerFactoryFunc;

        /// <summary>
        /// Builds the modal update form for DoPICUpdate and DoKernelUpdate, handing it the
        /// instrument and this object.
        /// </summary>
        readonly Func<IAresG3Instrument, IAresCodeSynch, ITartEmbeddedUpdateForm> _updateFormFactoryFunc;
        /// <summary>
        /// Injected message box callbacks, so this class does not show WPF dialogs directly. The
        /// fancy variant adds buttons and an icon and is used for the yes/no PIC prompt.
        /// </summary>
        readonly Func<string, string, MessageBoxResult> _showMessageFunc;
        readonly Func<string, string, MessageBoxButton, MessageBoxImage, MessageBoxResult> _showMessageFancyFunc;


        /// <summary>
        /// Serves both as the lock wait in every RunCriticalSection call here and as the total
        /// budget of a refresh; 60000 ms is one minute.
        /// </summary>
        public const int GET_MANIFEST_DELTA_TIMEOUT_MS = 60000;


        public const int DEFAULT_LOCK_TIMEOUT_MS = 60000;

        /// <summary>
        /// Convenience constructor that fills in port 38001 and turns server certificate validation
        /// off.
        /// </summary>
        public HarmonyCodeSyncher(string ipAddress, IPreferences preferences, IFileProvider fileProvider, ITimeoutHelperFactory timeoutHelperFactory, Func<IAresG3Instrument> instrumentFactoryFunc, Func<IAresG3Instrument, IScalarVariableHelper> scalarVariableHelperFactoryFunc, Func<IAresG3Instrument, IFirmwareManagerFactory> firmwareManagerFactoryFunc, Func<IAresG3Instrument, IAresCodeSynch, ITartEmbeddedUpdateForm> updateFormFactoryFunc, Func<string, string, MessageBoxResult> showMessageFunc, Func<string, string, MessageBoxButton, MessageBoxImage, MessageBoxResult> showMessageFancyFunc)
             : this(ipAddress, DEFAULT_PORT_NUMBER, false, preferences, fileProvider, timeoutHelperFactory, instrumentFactoryFunc, scalarVariableHelperFactoryFunc, firmwareManagerFactoryFunc, updateFormFactoryFunc, showMessageFunc, showMessageFancyFunc)
        {
        }

        public HarmonyCodeSyncher(string ipAddress, UInt16 portNumber, bool validateServerCertificate, IPreferences preferences, IFileProvider fileProvider, ITimeoutHelperFactory timeoutHelperFactory, Func<IAresG3Instrument> instrumentFactoryFunc, Func<IAresG3Instrument, IScalarVariableHelper> scalarVariableHelperFactoryFunc, Func<IAresG3Instrument, IFirmwareManagerFactory> firmwareManagerFactoryFunc, Func<IAresG3Instrument, IAresCodeSynch, ITartEmbeddedUpdateForm> updateFormFactoryFunc, Func<string, string, MessageBoxResult> showMessageFunc, Func<string, string, MessageBoxButton, MessageBoxImage, MessageBoxResult> showMessageFancyFunc)
        {
            // The return value is ignored. An unparsable address leaves _ipAddress null, and the
            // problem only surfaces when a firmware manager is built with it.
            IPAddress.TryParse(ipAddress, out _ipAddress);
            _portNumber = portNumber;
            _validateServerCertificate = validateServerCertificate;
            // Every dependency except preferences is required. Preferences may be null because
            // FirmwarePath then treats ExePath as empty.
            _fileProvider = fileProvider ?? throw new ArgumentNullException(nameof(fileProvider));
            _timeoutHelperFactory = timeoutHelperFactory ?? throw new ArgumentNullException(nameof(timeoutHelperFactory));
            _instrumentFactoryFunc = instrumentFactoryFunc ?? throw new ArgumentNullException(nameof(instrumentFactoryFunc));
            _scalarVariableHelperFactoryFunc = scalarVariableHelperFactoryFunc ?? throw new ArgumentNullException(nameof(scalarVariableHelperFactoryFunc));
            _firmwareManagerFactoryFunc = firmwareManagerFactoryFunc ?? throw new ArgumentNullException(nameof(firmwareManagerFactoryFunc));
            _updateFormFactoryFunc = updateFormFactoryFunc ?? throw new ArgumentNullException(nameof(updateFormFactoryFunc));
            _showMessageFunc = showMessageFunc ?? throw new ArgumentNullException(nameof(showMessageFunc));
            _showMessageFancyFunc = showMessageFancyFunc ?? throw new ArgumentNullException(nameof(showMessageFancyFunc));

            _firmwareFolderPath = FirmwarePath(preferences, DEFAULT_ARES_FIRMWARE_DIRECTORY);
            // This first assignment always raises OnSynchStatusChanged because
            // _synchStatusHasBeenSet is still false, though no handler can be attached yet inside
            // the constructor.
            SynchStatus = SynchState.Unknown;

            PICUpdateCount = 0;

            _lockSemaphore = new SemaphoreSlim(1,1);
        }

        /// <summary>
        /// Folder path where the firmware update files are located
        /// </summary>
        readonly string _firmwareFolderPath;

        /// <summary>
        /// The single monitor guarding the shared state in this class; access goes through
        /// RunCriticalSection with the 60 second wait.
        /// </summary>
        readonly object _lock = new object();
        readonly bool _validateServerCertificate;
        readonly IFileProvider _fileProvider;
        readonly ITimeoutHelperFactory _timeoutHelperFactory;
        /// <summary>
        /// Lets the first SynchStatus assignment count as a change even when it equals the field's
        /// default value. The next flag does the same for SynchRunStatus.
        /// </summary>
        bool _synchStatusHasBeenSet = false;
        bool _synchRunStatusHasBeenSet = false;

        readonly SemaphoreSlim _lockSemaphore;

        #endregion

        #region Properties

        /// <summary>
        /// Caches the manifest path only after a successful lookup. A failed lookup leaves it null,
        /// so the folder is searched again next time.
        /// </summary>
        string __manifestFilePath;

        /// <summary>
        /// Last delta between the local manifest and the instrument. Null means unknown or not yet
        /// fetched, and it gates CanRefreshStatus, CanDoPICUpdate and CanDoKernelUpdate.
        /// </summary>
        ManifestDelta _manifestDelta;


        /// <summary>
        /// Components that should be uploaded, Core included, rebuilt by UpdateSynchState; it stays
        /// empty until a delta is held.
        /// </summary>
        public IImmutableList<UpdateClassItem> UpdateList
        {
            get { return RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => _updateList); }
            private set { RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => _updateList = value); }
        }
        IImmutableList<UpdateClassItem> _updateList = ImmutableList<UpdateClassItem>.Empty;
        /// <summary>
        /// Display names per component, read from the instrument's version scalars and rebuilt on
        /// every state recompute.
        /// </summary>
        IImmutableDictionary<FirmwareComponents, string> _firmwareComponentNameMap;

        /// <summary>
        /// Each is created lazily by its matching Get method and kept for the life of this object.
        /// </summary>
        IAresG3Instrument __aresG3Instrument;
        IScalarVariableHelper __scalarVariableHelper;
        IFirmwareManagerFactory __firmwareManagerFactory;

        SynchState _synchStatus;
        SynchRunStatus _synchRunStatus;
        int _picUpdateCount;

        /// <summary>
        /// Creates the instrument through the factory on first use, so reading this property can
        /// invoke the factory.
        /// </summary>
        public IAresG3Instrument Instrument { get { return GetInstrument(); } }
        public SynchState SynchStatus {
            get { return RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => _synchStatus); }
            private set
            {
                var valueChanged = RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () =>
                {
                    // Skips the change only when the value is the same and has been set before, so
                    // a first set with the default value still reports a change.
                    if (_synchStatus == value && _synchStatusHasBeenSet)
                    {
                        return false;
                    }

                    _synchStatusHasBeenSet = true;
                    _synchStatus = value;
                    return true;
                });

                // The event is raised after the locked block returns, so the set itself does not
                // hold _lock while handlers run. A caller that already holds _lock, such as
                // UpdateSynchState, still holds it during the handlers.
                if (valueChanged)
                {
                    OnSynchStatusChanged?.Invoke(this, value);
                }
            }
        }

        public SynchRunStatus SynchRunStatus
        {
            get { return RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => _synchRunStatus); }
            // Same first-set and change rules as SynchStatus, but it raises
            // OnSynchRunStatusChanged; the private UpdateFirmwareAsync drives it through the
            // setRunStatus callback.
            private set
            {
                var valueChanged = RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () =>
                {
                    if (_synchRunStatus == value && _synchRunStatusHasBeenSet)
                    {
                        return false;
                    }

                    _synchRunStatusHasBeenSet = true;
                    _synchRunStatus = value;
                    return true;
                });

                if (valueChanged)
                {
                    OnSynchRunStatusChanged?.Invoke(this, value);
                }
            }
        }

        /// <summary>
        /// Number of non-Core components that ShouldUploadComponent marks for upload, set by
        /// UpdateSynchState; it is 0 when no delta is held.
        /// </summary>
        public int PICUpdateCount
        {
            get { return RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => _picUpdateCount); }
            private set { RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => _picUpdateCount = value); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Volatile, yet its reads and writes here happen inside RunCriticalSection; it keeps two
        /// refreshes from running at once.
        /// </summary>
        private volatile bool _isRefreshInProgress = false;


        /// <summary>
        /// Runs on the calling thread and blocks on the prompt and the modal form. It refuses
        /// unless a delta is held, claims the PIC flag, queues a refresh, asks yes/no and shows the
        /// update form. Only when the form reports Updated does it mark the state Current, tell the
        /// instrument's scalars about the new PIC code, announce the reset and drop the delta.
        /// </summary>
        public void DoPICUpdate()
        {
            if (!CanDoPICUpdate)
            {
                return;
            }

            // Atomic check-and-set of _isPICUpdateInProgress, so a second call while the form is
            // open returns at once.
            var UpateInProgress = RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () =>
            {
                if (_isPICUpdateInProgress)
                {
                    return true;
                }
                _isPICUpdateInProgress = true;
                return false;
            });
            if (UpateInProgress)
            {
                return;
            }

            try
            {
                // RefreshStatus only queues work and returns, so the prompt below does not wait on
                // it.
                RefreshStatus();

                if (ShowMessage(Resources.TartUpdatePICPrompt, Resources.TartUpdatePICTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }

                // The form receives this object and exposes Updated and UpdateStatus after it
                // closes.
                var updateForm = _updateFormFactoryFunc(Instrument, this);
                updateForm.ShowDialog();

                if (!updateForm.Updated)
                {
                    return;
                }

                // Set before the notifications so listeners see the instrument as current, even
                // though a reset is still required.
                SynchStatus = SynchState.Current;
                (Instrument.GeneralScalars as AresTartScalars).UpdatePICCode();
                ShowMessage(Resources.TartUpdatePICReset, Resources.TartUpdatePICTitle);
                Instrument.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.UserWarning, TartInstrError.TartCodeUpdateNeedsExit, Resources.TartUpdateResetRequired);
                // Clearing the delta turns CanDoPICUpdate and CanDoKernelUpdate off and
                // CanRefreshStatus back on, so a fresh refresh is needed before another update.
                _manifestDelta = null;
            }
            finally
            {
                // Runs in finally, so early returns (declined prompt, form not updated) and
                // exceptions all free the flag.
                RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => _isPICUpdateInProgress = false);
            }
        }

        /// <summary>
        /// The two update kinds have separate guard flags, so a running PIC update does not block
        /// the kernel check and vice versa.
        /// </summary>
        volatile bool _isPICUpdateInProgress = false;

        volatile bool _isKernelUpdateInProgress = false;




        /// <summary>
        /// Like DoPICUpdate but without the prompt, the refresh or any state change. It shows the
        /// form, reports an error if the form ended in DoneError and asks for a reset if the form
        /// reports Updated, leaving the delta in place.
        /// </summary>
        public void DoKernelUpdate()
        {
            if (!CanDoKernelUpdate)
            {
                return;
            }

            var UpateInProgress = RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () =>
            {
                if (_isKernelUpdateInProgress)
                {
                    return true;
                }
                _isKernelUpdateInProgress = true;
                return false;
            });
            if (UpateInProgress)
            {
                return;
            }

            try
            {
                var updateForm = _updateFormFactoryFunc(Instrument, this);
                updateForm.ShowDialog();

                // The two checks are independent, so a form that reports both DoneError and
                // Updated shows both messages.
                if (updateForm.UpdateStatus == FormUpdateStatus.DoneError)
                {
                    ShowMessage(Resources.AresCodeSyncher_DoKernelUpdate_Embedded_code_update_failed___See_notification_log_for_additional_information, Resources.TartUpdatePICTitle);
                }
                if (updateForm.Updated)
                {
                    ShowMessage(Resources.TartUpdateResetRequired, Resources.TartUpdatePICTitle);
                }
            }
            finally
            {
                RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => _isKernelUpdateInProgress = false);
            }
        }

        #endregion
        #region Private methods


        /// <summary>
        /// Sends the summary text for the current SynchStatus as a user warning, then one Info
        /// notification per update list entry using that entry's ToString text.
        /// </summary>
        public void NotifyMsg()
        {
            var message = Resources.TartUpdateStatusUnknown;
            // Unknown, and any state not listed below, keeps the default unknown-status text.
            switch (SynchStatus)
            {
                case SynchState.Current:
                    message = Resources.TartUpdateStatusNone;
                    break;
                case SynchState.UpdateKernel:
                    message = Resources.TartUpdateStatusKernel;
                    break;
                case SynchState.UpdateComponent:
                    message = Resources.TartUpdateStatusPIC;
                    break;
                case SynchState.Disabled:
                    message = Resources.TartUpdateStatusDisabled;
                    break;

            }
            Instrument.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.UserWarning, TartInstrError.TartCodeUpdateNeedsExit, message);

            // Reads the backing field directly rather than the locked UpdateList property.
            foreach (var cch in _updateList)
            {
                Instrument.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info,
                    TartInstrError.TartRevSynchCurrent, cch.ToString());
            }
        }

        /// <summary>
        /// Same mapping as NotifyMsg, but the text is returned instead of sent to the instrument.
        /// </summary>
        public string SynStateMsg
        {
            get
            {
                var message = Resources.TartUpdateStatusUnknown;
                switch (SynchStatus)
                {
                    case SynchState.Current:
                        message = Resources.TartUpdateStatusNone;
                        break;
                    case SynchState.UpdateKernel:
                        message = Resources.TartUpdateStatusKernel;
                        break;
                    case SynchState.UpdateComponent:
                        message = Resources.TartUpdateStatusPIC;
                        break;
                    case SynchState.Disabled:
                        message = Resources.TartUpdateStatusDisabled;
                        break;

                }
                return message;
            }

        }

        /// <summary>
        /// Decides the state from a delta, and a null delta gives the supplied default. Core is
        /// checked first, so a needed kernel update wins over component updates. Example: with Core
        /// and a second component both ClientVersionNewer the result is UpdateKernel; with only the
        /// second it is UpdateComponent; with neither it is Current.
        /// </summary>
        public static SynchState GetSynchState(ManifestDelta manifestDelta, SynchState defaultSyncState)
        {
            if (manifestDelta == null)
            {
                return defaultSyncState;
            }

            // Get on ComponentDeltas may give null for Core, and UpdateComponent treats null as no
            // update.
            var kernelComponentDelta = manifestDelta.ComponentDeltas.Get(FirmwareComponents.Core);

            if (UpdateComponent(kernelComponentDelta))
            {
                return SynchState.UpdateKernel;
            }
            if (manifestDelta.ComponentDeltas.Any(x => x.Key != FirmwareComponents.Core && UpdateComponent(x.Value)))
            {
                return SynchState.UpdateComponent;
            }
            return SynchState.Current;
        }


        /// <summary>
        /// Set by UpdateSynchState from ShouldUploadComponent applied to the Core delta.
        /// </summary>
        public bool IsKernalUpdateAvailable
        {
            get { return RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => __isKernelUpdateAvailable); }
            private set { RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => __isKernelUpdateAvailable = value); }
        }
        volatile bool __isKernelUpdateAvailable;

        /// <summary>
        /// The Core component's delta from the last recompute, or null when no delta is held.
        /// </summary>
        public ComponentDelta KernelVersions
        {
            get { return RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => __kernelVersions); }
            private set { RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => __kernelVersions = value); }
        }
        volatile ComponentDelta __kernelVersions;

        /// <summary>
        /// True when any non-Core component passes ShouldUploadComponent.
        /// </summary>
        public bool IsComponentUpdateAvailable
        {
            get { return RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => __isComponentUpdateAvailable); }
            private set { RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => __isComponentUpdateAvailable = value); }
        }
        volatile bool __isComponentUpdateAvailable;

        /// <summary>
        /// The nested property reads take _lock again on the same thread, which Monitor allows, so
        /// the two flags are read as one consistent pair.
        /// </summary>
        public bool IsUpdateAvailable { get { return RunCriticalSection(_lock, GET_MANIFEST_DELTA_TIMEOUT_MS, () => (IsKernalUpdateAvailable || IsComponentUpdateAvailable)); } }

        /// <summary>
        /// Decision used by GetSynchState. It returns false for null or a missing server version,
        /// and otherwise true when ForceReload is set or the status is ClientVersionNewer. Unlike
        /// ShouldUploadComponent it never looks at the client version, so a forced reload with a
        /// missing client version returns true here but false there.
        /// </summary>
        public static bool UpdateComponent(ComponentDelta componentDelta)
        {
            if (componentDelta == null)
            {
                return false;
            }

            if (componentDelta.ServerVersion == CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models.Version.MISSING_VERSION)
            {
                return false;
            }

            // Only a debug trace of both versions; it does not change the result.
            if (componentDelta.UpdateStatus == UpdateStatus.ClientVersionNewer)
            {
                MainAppNotify.NotifyNoDialogDebug($"UpdateComponent {componentDelta.FirmwareComponent} Server: {componentDelta.ServerVersion} Client{componentDelta.ClientVersion}");
            }

            return componentDelta.ForceReload || componentDelta.UpdateStatus == UpdateStatus.ClientVersionNewer;
        }

        /// <summary>
        /// Builds a firmware manager for this one request, asks it for the manifest delta within
        /// the timeout helper's remaining time, and disposes both the manager and its factory on
        /// the way out. Any failure, whether a non-Ok response or an exception, gives null instead
        /// of throwing. A non-Ok response also raises an instrument error notification with the
        /// error code and logs the detail.
        /// </summary>
        public static async Task<ManifestDelta> GetManifestDeltaAsync(string manifestFilePath, string firmwareFolderPath, IPAddress ipAddress, UInt16 portNumber, bool validateServerCertificate, Func<IAresG3Instrument> getInstrument, Func<IAresG3Instrument, IFirmwareManagerFactory> getFirmwareManagerFactory, ITimeoutHelper timeoutHelper, CancellationToken cancellationToken)
        {
            try
            {
                // getInstrument is called once, and that same instrument goes to the factory and
                // to the error notification.
                var aresG3Instrument = getInstrument();

                using (var firmwareManagerFactory = getFirmwareManagerFactory(aresG3Instrument))
                {
                    using (var firmwareManager = firmwareManagerFactory.BuildVersion1(manifestFilePath, firmwareFolderPath, ipAddress, portNumber, validateServerCertificate))
                    {
                        var response = await firmwareManager.GetManifestDeltaAsync(timeoutHelper.GetRemainingTime(), cancellationToken);

                        if (!response.Ok)
                        {
                            aresG3Instrument.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, TartInstrError.TartCodeConnection, $"Error Type: {response.Error.Code}");
                            MainAppNotify.NotifyNoDialogDebug(response.Error.Detail);
                        }

                        return response.Ok ? response.Data : null;
                    }
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialogDebug($"{ex}");
                return null;
            }
        }

        /// <summary>
        /// Created on the first call; later calls return the stored instance.
        /// </summary>
        private IAresG3Instrument GetInstrument()
        {
            return __aresG3Instrument ?? (__aresG3Instrument = _instrumentFactoryFunc());
        }
        /// <summary>
        /// Depends on GetInstrument, so the instrument is created first if needed.
        /// </summary>
        private IScalarVariableHelper GetScalarVariableHelper()
        {
            return __scalarVariableHelper ?? (__scalarVariableHelper = _scalarVariableHelperFactoryFunc(GetInstrument()));
        }

        /// <summary>
        /// Unlike the per-call factory in the static GetManifestDeltaAsync, this one is kept,
        /// reused by UpdateFirmwareAsync, and not disposed here.
        /// </summary>
        private IFirmwareManagerFactory GetFirmwareManagerFactory()
        {
            return __firmwareManagerFactory ?? (__firmwareManagerFactory = _firmwareManagerFactoryFunc(GetInstrument()));
        }


        /// <summary>
        /// Returns the cached path when known. Otherwise it searches the firmware folder within
        /// timeoutMs, logs the reason on failure and returns null.
        /// </summary>
        private async Task<string> GetManifestFilePathAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            if (__manifestFilePath != null)
            {
                return __manifestFilePath;
            }

            var (ok, manifestFilePath, errorMessage) = await GetManifestFilePathAsync(_firmwareFolderPath, _fileProvider, _timeoutHelperFactory.CreateNew(timeoutMs), cancellationToken);
            if (!ok)
            {
                MainAppNotify.NotifyNoDialogDebug(errorMessage);
            }
            __manifestFilePath = ok ? manifestFilePath : null;
            return __manifestFilePath;
        }

        /// <summary>
        /// Recomputes the synch state, update list and update availability from the current manifest delta
        /// </summary>
        private void UpdateSynchState()
        {
            // Names are built first because BuildUpdateClassItem reads them while building the
            // list below.
            _firmwareComponentNameMap = BuildComponentNameMap(GetScalarVariableHelper(), FIRMWARE_COMPONENT_TO_SCALARID_MAP);
            SynchStatus = GetSynchState(_manifestDelta, SynchState.Unknown);
            // Example: deltas for Core and two other components, where Core and one other are
            // ClientVersionNewer with both versions present. This gives a count of 1, an update
            // list of 2 items, both availability flags true, and state UpdateKernel.
            PICUpdateCount = _manifestDelta?.ComponentDeltas.Where(x => x.Key != FirmwareComponents.Core && ShouldUploadComponent(x.Value)).Count() ?? 0;
            // The list includes Core, unlike PICUpdateCount.
            UpdateList =
                _manifestDelta == null
                    ? ImmutableList<UpdateClassItem>.Empty
                    : ImmutableList<UpdateClassItem>.Create(_manifestDelta.ComponentDeltas.Where(x => ShouldUploadComponent(x.Value)).Select(y => BuildUpdateClassItem(y.Value, _manifestDelta.ClientManifest,_firmwareComponentNameMap)));

            KernelVersions = _manifestDelta?.ComponentDeltas.Get(FirmwareComponents.Core);
            IsKernalUpdateAvailable = KernelVersions != null && ShouldUploadComponent(KernelVersions);
            IsComponentUpdateAvailable = _manifestDelta?.ComponentDeltas.Any(x => x.Key != FirmwareComponents.Core && ShouldUploadComponent(x.Value)) ?? false;
        }

        /// <summary>
        /// Asks the scalar helper for the display name of each component's version scalar, giving
        /// one entry per FirmwareComponents value.
        /// </summary>
        public static IImmutableDictionary<FirmwareComponents, string> BuildComponentNameMap(IScalarVariableHelper scalarVariableHelper, IImmutableDictionary<FirmwareComponents, Guid> versionTocDefToScalarIdMap)
        {
            var assocList = new List<AssociativeEntry<FirmwareComponents, string>>();
            foreach (FirmwareComponents fwc in Enum.GetValues(typeof(FirmwareComponents)))
            {
                var versionScalarId = ((ILookupValueStronglyTyped<FirmwareComponents, Guid>)versionTocDefToScalarIdMap).Get(fwc);
                var componentName = scalarVariableHelper.GetVersionScalarDisplayName(versionScalarId);
                assocList.Add(new AssociativeEntry<FirmwareComponents, string>(fwc, componentName));
            }

            return ImmutableDictionary<FirmwareComponents, string>.Create(assocList);
        }

        /// <summary>
        /// The third constructor argument is the File value from the client manifest entry, while
        /// both version strings come from the delta. Every item is created with updateComponent
        /// true because only upload candidates reach this method.
        /// </summary>
        public static UpdateClassItem BuildUpdateClassItem(ComponentDelta componentDelta, Manifest clientManifest, IImmutableDictionary<FirmwareComponents, string> firmwareComponentNameMap)
        {
            var clientVersion = clientManifest.FirmwareComponents.Get(componentDelta.FirmwareComponent).File;
            return new UpdateClassItem(componentDelta.FirmwareComponent, firmwareComponentNameMap.Get(componentDelta.FirmwareComponent), clientVersion, componentDelta.ClientVersion.ToString(), componentDelta.ServerVersion.ToString(), updateComponent: true);
        }

        /// <summary>
        /// Thin wrappers over the injected message callbacks.
        /// </summary>
        private MessageBoxResult ShowMessage(string message, string caption)
        {
            return _showMessageFunc(message, caption);
        }

        private MessageBoxResult ShowMessage(string message, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return _showMessageFancyFunc(message, caption, button, icon);
        }

        #endregion

        /// <summary>
        /// Builds the path to the embedded code firmware repository.
        /// </summary>
        /// <param name="preferences">Used to get to <see cref="Preferences.ExePath"/></param>
        public static string FirmwarePath(IPreferences preferences, string aresFirmwareSubFolder)
        {
            // A null preferences or a null subfolder counts as empty. Example: ExePath "D:\App"
            // with the default subfolder gives "D:\App\Firmware\Ares-G3"; with null preferences
            // the result is just "Firmware\Ares-G3", a relative path.
            return Path.Combine(preferences?.ExePath ?? String.Empty, aresFirmwareSubFolder ?? String.Empty);
        }

        /// <summary>
        /// Upload decision behind the update list, the counts, the availability flags and the
        /// actual upload. It returns false for null or when either version is missing, true when
        /// ForceReload is set, and otherwise true only for ClientVersionNewer.
        /// </summary>
        public static bool ShouldUploadComponent(ComponentDelta componentDelta)
        {
            if (componentDelta == null)
            {
                return false;
            }

            if (componentDelta.ClientVersion == CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models.Version.MISSING_VERSION || componentDelta.ServerVersion == CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models.Version.MISSING_VERSION)
            {
                return false;
            }

            if (componentDelta.ForceReload)
            {
                return true;
            }

            return componentDelta.UpdateStatus == UpdateStatus.ClientVersionNewer;
        }

        /// <summary>
        /// Succeeds only when the folder exists and holds exactly one *.manifest file. Zero files,
        /// several files or a listing error each return ok false with a message naming the folder;
        /// none of these cases throws.
        /// </summary>
        public static async Task<(bool ok, string manifestFilePath, string errorMessage)> GetManifestFilePathAsync(string firmwareFolderPath, IFileProvider fileProvider, ITimeoutHelper timeoutHelper, CancellationToken cancellationToken)
        {
            if (!await fileProvider.DoesFolderExistAsync(firmwareFolderPath, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false))
            {
                return (ok: false, manifestFilePath: null, errorMessage: "the specified firmware folder path '" + firmwareFolderPath + "' does not exist.");
            }

            // Each file provider call gets the time left on the shared helper, so both calls
            // together stay within one budget.
            var (ok, filePaths) = await fileProvider.GetFilePathsInFolderAsync(firmwareFolderPath, "*.manifest", false, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);
            if (!ok)
            {
                return (ok: false, manifestFilePath: null, errorMessage: "Encountered an error attempting to find a *.manifest file in the folder '" + firmwareFolderPath + "'.");
            }
            if (filePaths.Count() == 0)
            {
                return (ok: false, manifestFilePath: null, errorMessage: "No *.manifest file was found in the folder '" + firmwareFolderPath + "'.");
            }
            if (filePaths.Count() > 1)
            {
                return (ok: false, manifestFilePath: null, errorMessage: "Multiple *.manifest file were found in the folder '" + firmwareFolderPath + "': " + string.Join(",", filePaths) + ".");
            }

            var manifestFilePath = filePaths.First();


            return (ok: true, manifestFilePath, errorMessage: string.Empty);
        }

        /// <summary>
        /// Fetches and stores a fresh delta directly, without the refresh flag or the state
        /// recompute. SynchStatus and the lists keep their old values until UpdateSynchState runs.
        /// </summary>
        public async Task<ManifestDelta> GetManifestDeltaAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);
            var manifestFilePath = await GetManifestFilePathAsync(timeoutHelper.GetRemainingTime(), cancellationToken);
            _manifestDelta = await GetManifestDeltaAsync(manifestFilePath, _firmwareFolderPath, _ipAddress, _portNumber, _validateServerCertificate, GetInstrument, _firmwareManagerFactoryFunc, timeoutHelper, cancellationToken);
            return _manifestDelta;
        }

        /// <summary>
        /// Uploads against the delta held from the last refresh, using the cached firmware manager
        /// factory. An exception here becomes ok false with the exception text.
        /// </summary>
        public async Task<(bool ok, string errorMessage)> UpdateFirmwareAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);
                var manifestFilePath = await GetManifestFilePathAsync(timeoutHelper.GetRemainingTime(), cancellationToken);
                var firmwareManagerFactory = GetFirmwareManagerFactory();
                // The lambda sends the run status through the property setter so that
                // OnSynchRunStatusChanged fires.
                return await UpdateFirmwareAsync(_manifestDelta, manifestFilePath, _firmwareFolderPath, _ipAddress, _portNumber, _validateServerCertificate, FirmwareManagerUpdateHandler, firmwareManagerFactory, x => SynchRunStatus = x, timeoutHelper, cancellationToken);
            }
            catch (Exception ex)
            {
                return (ok: false, errorMessage: $"{ex}");
            }
        }

        /// <summary>
        /// Maps each manager progress status to an UpdateSyncStatus and raises the events. The
        /// component name is its File in the client manifest, or empty when no delta is held.
        /// </summary>
        public void FirmwareManagerUpdateHandler(object sender, ComponentProgress componentProgress)
        {
            var componentName = _manifestDelta?.ClientManifest.FirmwareComponents.Get(componentProgress.FirmwareComponentId).File ?? String.Empty;

            switch (componentProgress.Status)
            {
                case ComponentProgressStatus.Unknown:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.Unknown, String.Empty);
                    break;
                case ComponentProgressStatus.ManifestUploadInProgress:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.Preparing, String.Empty);
                    break;
                case ComponentProgressStatus.ManifestUploadSuccess:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.PrepareSuccess, String.Empty);
                    break;
                case ComponentProgressStatus.ManifestUploadFailure:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.PrepareFailure, String.Empty);
                    break;
                case ComponentProgressStatus.ComponentUploadInProgress:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.Uploading, componentName);
                    OnPercentDoneChanged?.Invoke(CalculatePercentComplete(componentProgress), componentName);
                    break;
                case ComponentProgressStatus.ComponentUploadSuccess:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.UploadSuccess, componentName);
                    // A failed upload also reports 100, so the progress display completes for that
                    // component.
                    OnPercentDoneChanged?.Invoke(100, componentName);
                    break;
                case ComponentProgressStatus.ComponentUploadFailure:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.UploadFailure, componentName);
                    OnPercentDoneChanged?.Invoke(100, componentName);
                    break;
                case ComponentProgressStatus.ComponentApplyingInProgress:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.Applying, componentName);
                    break;
                case ComponentProgressStatus.ComponentAppliedSuccess:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.ApppliedSuccess, componentName);
                    break;
                case ComponentProgressStatus.ComponentAppliedFailure:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.AppliedFailure, componentName);
                    break;
                case ComponentProgressStatus.Finalizing:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.Finalizing, String.Empty);
                    break;
                case ComponentProgressStatus.FinalizeSuccess:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.FinalizeSuccess, String.Empty);
                    break;
                case ComponentProgressStatus.FinalizeFailure:
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.FinalizeFailure, String.Empty);
                    break;
            }
        }

        /// <summary>
        /// Returns a truncated integer percent. A zero max or a zero current gives 0, and current
        /// at or past max gives 100. Example: 250 of 1000 gives 25000 / 1000 = 25, and 999 of 1000
        /// gives 99. Widening to ulong before multiplying by 100 keeps the product from wrapping
        /// for large counts.
        /// </summary>
        public static int CalculatePercentComplete(ComponentProgress componentProgress)
        {
            if (componentProgress.MaxProgress == 0 || componentProgress.CurrentProgress == 0)
            {
                return 0;
            }
            if (!(componentProgress.CurrentProgress < componentProgress.MaxProgress))
            {
                return 100;
            }
            return (int)(((ulong)componentProgress.CurrentProgress * 100) / componentProgress.MaxProgress);
        }

        /// <summary>
        /// Updates any out of date components to the version in the manifest delta.
        /// </summary>
        public static async Task<(bool ok, string errorMessage)> UpdateFirmwareAsync(ManifestDelta manifestDelta, string manifestFilePath, string firmwareFolderPath, IPAddress ipAddress, ushort portNumber, EventHandler<ComponentProgress> firmwareManagerComponentProgressUpdateHandler, IFirmwareManagerFactory firmwareManagerFactory, Action<SynchRunStatus> setRunStatus, ITimeoutHelper timeoutHelper, CancellationToken cancellationToken)
        {
            // This public overload always passes false for certificate validation. The instance
            // UpdateFirmwareAsync reaches the private overload directly with the configured
            // setting.
            return await UpdateFirmwareAsync(manifestDelta, manifestFilePath, firmwareFolderPath, ipAddress, portNumber, false, firmwareManagerComponentProgressUpdateHandler, firmwareManagerFactory, setRunStatus, timeoutHelper, cancellationToken).ConfigureAwait(false);
        }

        private static async Task<(bool ok, string errorMessage)> UpdateFirmwareAsync(ManifestDelta manifestDelta, string manifestFilePath, string firmwareFolderPath, IPAddress ipAddress, ushort portNumber, bool validateServerCertificate, EventHandler<ComponentProgress> firmwareManagerComponentProgressUpdateHandler, IFirmwareManagerFactory firmwareManagerFactory, Action<SynchRunStatus> setRunStatus, ITimeoutHelper timeoutHelper, CancellationToken cancellationToken)
        {
            // The work runs on a pool thread, and every failure path sets Failed and returns a
            // tuple instead of throwing.
            return await Task.Run(async () =>
            {
                try
                {
                    // Set before anything else, so listeners see Running even if building the
                    // manager fails.
                    setRunStatus(SynchRunStatus.Running);

                    using (var firmwareManager = firmwareManagerFactory.BuildVersion1(manifestFilePath, firmwareFolderPath, ipAddress, portNumber, validateServerCertificate))
                    {
                        // The handler is attached only for this run and removed in finally, so it
                        // is not left attached to the manager.
                        firmwareManager.ComponentProgressUpdate += firmwareManagerComponentProgressUpdateHandler;
                        try
                        {
                            var clientManifest = manifestDelta.ClientManifest;
                            var componentsToUpdate = new List<FirmwareComponent>();
                            // Collects the client manifest entry of every component that
                            // ShouldUploadComponent marks, Core included, in the order of
                            // ComponentDeltas.
                            foreach (var componentEntry in manifestDelta.ComponentDeltas)
                            {
                                if (ShouldUploadComponent(componentEntry.Value))
                                {
                                    var firmwareComponentId = componentEntry.Value.FirmwareComponent;
                                    var firmwareComponent = clientManifest.FirmwareComponents.Get(firmwareComponentId);
                                    componentsToUpdate.Add(firmwareComponent);
                                }
                            }

                            var updateFirmwareResponse = await firmwareManager.UpdateFirmwareAsync(clientManifest, ImmutableList<FirmwareComponent>.Create(componentsToUpdate), timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);
                            if (!updateFirmwareResponse.Ok)
                            {
                                setRunStatus(SynchRunStatus.Failed);
                                MainAppNotify.NotifyNoDialogDebug(updateFirmwareResponse.Error.Detail);
                                // Besides the debug detail, a failed update also opens an
                                // error-level dialog for the user.
                                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 29214, "Firmware Update Failed");
                                return (ok: false, errorMessage: updateFirmwareResponse.Error.ToString());
                            }

                            setRunStatus(SynchRunStatus.Success);
                            return (ok: true, errorMessage: string.Empty);
                        }
                        finally
                        {
                            firmwareManager.ComponentProgressUpdate -= firmwareManagerComponentProgressUpdateHandler;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Also catches a null manifestDelta, which throws at its first use above.
                    setRunStatus(SynchRunStatus.Failed);
                    return (ok: false, errorMessage: $"{ex}");
                }
            }).ConfigureAwait(false);
        }
    }
}
