/*
 * Simulates firmware synchronisation for an ARES G3 instrument without contacting it. A refresh
 * waits on a background task and then fills the update list, its derived flags and SynchStatus
 * from a fixed table picked by the constructor's mode. An update run replays preparing,
 * per-component upload and finalize events, with sleeps to pace them. The instrument, scalar
 * helper, update form and message boxes all come from injected factories, and the instrument and
 * helper are created on first use and then cached. Until a refresh has finished, UpdateList is
 * empty and SynchStatus is Unknown. The static helpers work from a firmware manager, a manifest
 * folder or preferences that the caller passes in, and they do not touch any instance state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.Properties;
using Immutable2;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared;
using Resources = CalroVex.CommonComponents.TartUI.Properties.Resources;
using System.Windows;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;
using System.IO;
using CalroVex.Common.General;
using CalroVex.Common.Response;
using Version = CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models.Version;

namespace CalroVex.CommonComponents.TartUI.FirmwareUpdate
{
    /// <summary>
    /// Implements IAresCodeSynch with canned data, so update screens can run against it in place of
    /// a live synchroniser.
    /// </summary>
    public sealed class SimulatedCodeSyncher : IAresCodeSynch
    {
        #region non-static data and related class properties

        public const string DEFAULT_ARES_FIRMWARE_DIRECTORY = @"Firmware\Ares-G3";
        public const ushort DEFAULT_PORT_NUMBER = 38001;
        /// <summary>
        /// Maps each firmware component to the scalar id whose display name labels it in the update
        /// list. Each of the 15 components used by SetState1 and SetState2 has an entry here, so
        /// the lookup in BuildUpdateClassItem finds a key for every simulated item.
        /// </summary>
        public static IImmutableDictionary<FirmwareComponents, Guid> FirmwareCompomnentIdToScalarIdMap = ImmutableDictionary<FirmwareComponents, Guid>.Create(new AssociativeEntry<FirmwareComponents, Guid>[]
        {
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.Core, TartScalarIds.InfoVerG3Pkg),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.Touchscreen, TartScalarIds.InfoVerG3Display),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicPersonality, TartScalarIds.InfoVerG3Personality),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicPowerCtrlQ, TartScalarIds.InfoVerG3Power17),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicSuperchargerCtrlR, TartScalarIds.InfoVerG3Supercharger18),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicFcoPhaseFireCtrlS, TartScalarIds.InfoVerG3PhaseFire19),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicLowerPrtD, TartScalarIds.AresMotorVer),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicUpperPrtE, TartScalarIds.AresXducerPRTVer),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicEnvEhpG, TartScalarIds.AresEnvVer),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicFcoPrtH, TartScalarIds.AresFCOVer),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicGpibI, TartScalarIds.AresGPIBVer),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicExtBox0J, TartScalarIds.InfoVerExtPrt10),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicExtBox1K, TartScalarIds.InfoVerExtPrt11),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicExtBox2L, TartScalarIds.InfoVerExtPrt12),
            new AssociativeEntry<FirmwareComponents, Guid>(FirmwareComponents.PicExtBox3M, TartScalarIds.InfoVerExtPrt13)
        });

        private readonly IPAddress _ipAddress;
        private readonly Func<IAresG3Instrument, IScalarVariableHelper> _scalarVariableHelperFactoryFunc;
        private readonly Func<IAresG3Instrument> _instrumentFactoryFunc;
        private readonly Func<IAresG3Instrument, IFirmwareManagerFactory> _firmwareManagerFactoryFunc;
        private readonly Func<IAresG3Instrument, IAresCodeSynch, ITartEmbeddedUpdateForm> _updateFormFactoryFunc;
        private readonly Func<string, string, MessageBoxResult> _showMessageFunc;
        private readonly Func<string, string, MessageBoxButton, MessageBoxImage, MessageBoxResult> _showMessageFancyFunc;
        private readonly string _firmwareFolderPath;
        /// <summary>
        /// Created with an initial and maximum count of 1, so at most one holder at a time.
        /// </summary>
        private readonly SemaphoreSlim _lockSemaphore;
        /// <summary>
        /// Guards _isRefreshInProgress so that checking it and setting it happen as one step.
        /// </summary>
        private readonly object _lock;
        /// <summary>
        /// The two cache fields start null and are filled by GetAresG3Instument and
        /// GetScalarVariableHelper on first use. The same objects are then reused for the life of
        /// this instance.
        /// </summary>
        private IAresG3Instrument __aresG3InstrumentCache;
        private IScalarVariableHelper __scalarVariableHelperCache;

        #endregion

        public SimulatedCodeSyncher(uint mode,
                                 string ipAddress,
                                 Utils.IPreferences preferences,
                                 Func<IAresG3Instrument, IScalarVariableHelper> scalarVariableHelperFactoryFunc,
                                 Func<IAresG3Instrument> instrumentFactoryFunc,
                                 Func<IAresG3Instrument, IFirmwareManagerFactory> firmwareManagerFactoryFunc,
                                 Func<IAresG3Instrument, IAresCodeSynch, ITartEmbeddedUpdateForm> updateFormFactoryFunc,
                                 Func<string, string, MessageBoxResult> showMessageFunc,
                                 Func<string, string, MessageBoxButton, MessageBoxImage, MessageBoxResult> showMessageFancyFunc)
        {
            _mode = mode;
            // IPAddress.TryParse does not throw on a null or unparsable string. It leaves
            // _ipAddress null and the result is ignored, so construction goes on.
            IPAddress.TryParse(ipAddress, out _ipAddress);
            _scalarVariableHelperFactoryFunc = scalarVariableHelperFactoryFunc ?? throw new ArgumentNullException(nameof(scalarVariableHelperFactoryFunc));
            _instrumentFactoryFunc = instrumentFactoryFunc ?? throw new ArgumentNullException(nameof(instrumentFactoryFunc));
            _firmwareManagerFactoryFunc = firmwareManagerFactoryFunc ?? throw new ArgumentNullException(nameof(firmwareManagerFactoryFunc));
            _updateFormFactoryFunc = updateFormFactoryFunc ?? throw new ArgumentNullException(nameof(updateFormFactoryFunc));
            _showMessageFunc = showMessageFunc ?? throw new ArgumentNullException(nameof(showMessageFunc));
            _showMessageFancyFunc = showMessageFancyFunc ?? throw new ArgumentNullException(nameof(showMessageFancyFunc));
            // Resolves the firmware folder under the preferences' ExePath. With null preferences
            // the result is the relative path Firmware\Ares-G3 alone.
            _firmwareFolderPath = FirmwarePath(preferences, DEFAULT_ARES_FIRMWARE_DIRECTORY);

            // Initial state before any refresh: SynStateMsg reports the unknown text, and
            // UpdateList stays empty.
            SynchStatus = SynchState.Unknown;
            PICUpdateCount = 0;
            _lockSemaphore = new SemaphoreSlim(1, 1);
            _lock = new object();

            // Ties modes 1 and 2 to their canned states. Any other mode has no entry, so
            // RefreshStatus then finishes without changing any state.
            _setStateByModeMap = ImmutableDictionary<uint, Action>.Create(new[]
            {
                new AssociativeEntry<uint, Action>(1, SetState1),
                new AssociativeEntry<uint, Action>(2, SetState2)
            });
        }

        private const int _maxRetries = 50;
        private const int _sleepyTime = 50; //milliseconds passed to thread.sleep
        private readonly uint _mode;
        /// <summary>
        /// Read only by the refresh task, through TryGet with _mode as the key.
        /// </summary>
        private readonly IImmutableDictionary<uint, Action> _setStateByModeMap;
                
        /// <summary>
        /// Always replaced with a whole new list and never edited in place. A reader that iterates
        /// it keeps a consistent snapshot even if a refresh swaps it meanwhile.
        /// </summary>
        private IImmutableList<UpdateClassItem> _updateList = ImmutableList<UpdateClassItem>.Empty;
        /// <summary>
        /// True from the moment a refresh is scheduled until its background task ends, so repeated
        /// calls in that window do nothing.
        /// </summary>
        private volatile bool _isRefreshInProgress;

        #region GUI functions
        public event PercentDoneChange OnPercentDoneChanged;
        public event UpdateStatusChange OnUpdateStatusChanged;
        /// <summary>
        /// Raised only by SetState1, which runs on the refresh task's thread-pool thread, not on
        /// the caller's thread.
        /// </summary>
        public event EventHandler<SynchRunStatus> OnSynchRunStatusChanged;
        public event EventHandler<SynchState> OnSynchStatusChanged;
        #endregion

        /// <summary>
        /// Mode 1: a kernel update plus every component update. It first raises Unknown and NotRun,
        /// then builds 15 items, and each item fetches the cached scalar helper.
        /// </summary>
        private void SetState1()
        {
            OnSynchStatusChanged?.Invoke(this, SynchState.Unknown);
            OnSynchRunStatusChanged?.Invoke(this, SynchRunStatus.NotRun);
                                
            _updateList = ImmutableList<UpdateClassItem>.Create(new[]
            {
                BuildUpdateClassItem(FirmwareComponents.Core, "4.5.6.7", "1.2.3.4", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicEnvEhpG, "5.5.6.7", "1.2.3.5", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicExtBox0J, "6.5.6.7", "1.2.3.6", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicExtBox1K, "7.5.6.7", "1.2.3.7", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicExtBox2L, "8.5.6.7", "1.2.3.8", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicExtBox3M, "9.5.6.7", "1.2.3.9", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicFcoPhaseFireCtrlS, "10.5.6.7", "1.2.3.10", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicFcoPrtH, "11.5.6.7", "1.2.3.11", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicGpibI, "12.5.6.7", "1.2.3.12", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicLowerPrtD, "13.5.6.7", "1.2.3.13", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicPersonality, "14.5.6.7", "1.2.3.14", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicPowerCtrlQ, "15.5.6.7", "1.2.3.15", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicSuperchargerCtrlR, "16.5.6.7", "1.2.3.16", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicUpperPrtE, "17.5.6.7", "1.2.3.17", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.Touchscreen, "18.5.6.7", "1.2.3.18", true, GetScalarVariableHelper()),
            });
            // Of the 15 items, only one is Core, so PICUpdateCount becomes 14.
            PICUpdateCount = _updateList.Where(x => x.FirmwareComponentId != FirmwareComponents.Core).Count();
            IsKernalUpdateAvailable = _updateList.Any(x => x.FirmwareComponentId == FirmwareComponents.Core);
            IsComponentUpdateAvailable = _updateList.Any(x => x.FirmwareComponentId != FirmwareComponents.Core);
            // Kernel takes priority over components. Here Core is present, so the state is
            // UpdateKernel. A list with neither kind would give Current.
            SynchStatus = IsKernalUpdateAvailable ? SynchState.UpdateKernel : IsComponentUpdateAvailable ? SynchState.UpdateComponent : SynchState.Current;
            // These version numbers repeat the Core item's strings by hand. Changing one without
            // the other makes KernelVersions and UpdateList disagree.
            KernelVersions = IsKernalUpdateAvailable ? new ComponentDelta(FirmwareComponents.Core, new Version(4, 5, 6, 7), new Version(1, 2, 3, 4), UpdateStatus.ClientVersionNewer, false) : null;
        }

        /// <summary>
        /// Mode 2: components only. Unlike SetState1, it raises no status events before replacing
        /// the list.
        /// </summary>
        private void SetState2()
        {
            _updateList = ImmutableList<UpdateClassItem>.Create(new[]
            {
                BuildUpdateClassItem(FirmwareComponents.PicEnvEhpG, "5.5.6.7", "1.2.3.5", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicExtBox0J, "6.5.6.7", "1.2.3.6", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicExtBox1K, "7.5.6.7", "1.2.3.7", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicExtBox2L, "8.5.6.7", "1.2.3.8", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicExtBox3M, "9.5.6.7", "1.2.3.9", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicFcoPhaseFireCtrlS, "10.5.6.7", "1.2.3.10", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicFcoPrtH, "11.5.6.7", "1.2.3.11", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicGpibI, "12.5.6.7", "1.2.3.12", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicLowerPrtD, "13.5.6.7", "1.2.3.13", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicPersonality, "14.5.6.7", "1.2.3.14", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicPowerCtrlQ, "15.5.6.7", "1.2.3.15", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicSuperchargerCtrlR, "16.5.6.7", "1.2.3.16", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.PicUpperPrtE, "17.5.6.7", "1.2.3.17", true, GetScalarVariableHelper()),
                BuildUpdateClassItem(FirmwareComponents.Touchscreen, "18.5.6.7", "1.2.3.18", true, GetScalarVariableHelper()),
            });
            // Same derivation as in mode 1. With 14 items and no Core, the count is 14, the kernel
            // flag is false, the status becomes UpdateComponent, and KernelVersions becomes null.
            PICUpdateCount = _updateList.Where(x => x.FirmwareComponentId != FirmwareComponents.Core).Count();
            IsKernalUpdateAvailable = _updateList.Any(x => x.FirmwareComponentId == FirmwareComponents.Core);
            IsComponentUpdateAvailable = _updateList.Any(x => x.FirmwareComponentId != FirmwareComponents.Core);
            SynchStatus = IsKernalUpdateAvailable ? SynchState.UpdateKernel : IsComponentUpdateAvailable ? SynchState.UpdateComponent : SynchState.Current;
            KernelVersions = IsKernalUpdateAvailable ? new ComponentDelta(FirmwareComponents.Core, new Version(4, 5, 6, 7), new Version(1, 2, 3, 4), UpdateStatus.ClientVersionNewer, false) : null;
        }

        /// <summary>
        /// Builds one list entry. The label is the display name of the component's mapped scalar,
        /// and the file name is the enum name plus _file.bin, for example PicGpibI_file.bin.
        /// </summary>
        public static UpdateClassItem BuildUpdateClassItem(FirmwareComponents firmwareComponentId, string newVersion, string currentVersion, bool updateComponent, IScalarVariableHelper scalarVariableHelper)
        {
            return new UpdateClassItem(firmwareComponentId, scalarVariableHelper.GetVersionScalarDisplayName(FirmwareCompomnentIdToScalarIdMap.Get(firmwareComponentId)), $"{firmwareComponentId}_file.bin", newVersion, currentVersion, updateComponent);
        }

        #region Public facade functions
        /// <summary>
        /// Each access goes through the lazy cache, so the first read calls the instrument factory.
        /// </summary>
        public IAresG3Instrument Instrument => GetAresG3Instument();

        #region Backing fields & entirely supportive readonly data

        /// <summary>
        /// Written by the refresh task, by RefreshStatus when offline, and by DoPICUpdate after a
        /// successful update. It has a public setter, so callers can set it too.
        /// </summary>
        public SynchState SynchStatus { get; set; }
        #endregion

        /// <summary>
        /// Counts non-Core items in the current list. It stays 0 until a refresh completes.
        /// </summary>
        public int PICUpdateCount { get; private set; }
        #region Data derived from methods accessing or based on SynchStatus, and accessor methods
        public IImmutableList<UpdateClassItem> UpdateList => _updateList;
        /// <summary>
        /// Turns SynchStatus into the localized status text. Unknown and any value not listed fall
        /// back to the unknown text.
        /// </summary>
        public string SynStateMsg
        {
            get
            {
                var syncStatus = Resources.TartUpdateStatusUnknown;

                switch (SynchStatus)
                {
                    case SynchState.Current:
                        syncStatus = Resources.TartUpdateStatusNone;
                        break;
                    case SynchState.UpdateKernel:
                        syncStatus = Resources.TartUpdateStatusKernel;
                        break;
                    case SynchState.UpdateComponent:
                        syncStatus = Resources.TartUpdateStatusPIC;
                        break;
                    case SynchState.Disabled:
                        syncStatus = Resources.TartUpdateStatusDisabled;
                        break;
                    default:
                        syncStatus = Resources.TartUpdateStatusUnknown;
                        break;
                }
                return syncStatus;
            }
        }

        public bool IsKernalUpdateAvailable { get; private set; }
        #endregion
        #endregion
        public ComponentDelta KernelVersions { get; private set; }
        #region Data derived from methods accessing or based on SynchStatus, and accessor methods

        public bool IsComponentUpdateAvailable { get; private set; }
        /// <summary>
        /// True if either a kernel update or a component update is pending. Both flags are false
        /// until a refresh sets them.
        /// </summary>
        public bool IsUpdateAvailable => IsKernalUpdateAvailable || IsComponentUpdateAvailable;
        #endregion

        public SynchRunStatus SynchRunStatus => throw new NotImplementedException();

        public bool CanRefreshStatus => throw new NotImplementedException();
        public bool CanDoPICUpdate => throw new NotImplementedException();
        public bool CanDoKernelUpdate => throw new NotImplementedException();

        #region Job code throwing known exceptions
        /// <summary>
        /// Offline, it sets Current at once. Online, it schedules one delayed background refresh
        /// and returns straight away. State changes only after the delay, on a thread-pool thread.
        /// </summary>
        public void RefreshStatus()
        {
            // Reading Instrument here creates and caches the instrument on the first call.
            if (Instrument.IsOnline)
            {
                lock (_lock)
                {
                    // A refresh is already scheduled or running. Returning here keeps two tasks
                    // from applying a state at the same time.
                    if (_isRefreshInProgress)
                    {
                        return;
                    }

                    _isRefreshInProgress = true;

                    // The lock is released as soon as the task is queued. The task itself does its
                    // work outside the lock.
                    Task.Run(() =>
                    {
                        try
                        {
                            // Simulates a 10-second instrument round trip before the mode's state
                            // is applied.
                            Thread.Sleep(10000);
                            // An unknown mode skips the action. The finally block still clears the
                            // flag, so a later refresh can run.
                            if (_setStateByModeMap.TryGet(_mode, out var action))
                            {
                                action();
                            }
                        }
                        finally
                        {
                            // Clearing the flag under the same lock means a concurrent
                            // RefreshStatus sees either the old refresh still in progress or the
                            // flag already cleared, never a half-finished change.
                            lock (_lock)
                            {
                                _isRefreshInProgress = false;
                            }
                        }
                    });
                }
            }
            else
            {
                // An offline instrument is reported as up to date. The list and the update flags
                // keep whatever an earlier refresh left.
                SynchStatus = SynchState.Current;
            }
        }

        /// <summary>
        /// Asks the user to confirm, then runs the update form modally. Only if the form reports
        /// Updated does it mark the state current, reload PIC code data and tell the user that a
        /// reset is needed.
        /// </summary>
        public void DoPICUpdate()
        {
            // This only schedules a refresh and returns. The prompt and the form below see the
            // state from before this call's refresh completes.
            RefreshStatus();
            if (ShowMessage(Resources.TartUpdatePICPrompt, Resources.TartUpdatePICTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                var updFrm = _updateFormFactoryFunc.Invoke(Instrument, this);
                updFrm.ShowDialog();
                // Declining the prompt or closing the form without an update leaves SynchStatus
                // and the list as they were.
                if (updFrm.Updated)
                {
                    SynchStatus = SynchState.Current;

                    var aresTartScalars = Instrument.GeneralScalars as AresTartScalars;
                    aresTartScalars.UpdatePICCode();
                    ShowMessage(Resources.TartUpdatePICReset, Resources.TartUpdatePICTitle);
                    // Posts an information notification alongside the dialog, so the need for a
                    // reset is also recorded through the instrument.
                    Instrument.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information, TartInstrError.CommonAciStatusUpdateResetRequired, Resources.TartUpdateResetRequired);
                }
            }
        }

        /// <summary>
        /// Shows the update form without asking first. A message follows only when the form ends in
        /// DoneError; any other outcome is silent.
        /// </summary>
        public void DoKernelUpdate()
        {
            var updFrm = _updateFormFactoryFunc.Invoke(Instrument, this);

            updFrm.ShowDialog();
            if (updFrm.UpdateStatus == FormUpdateStatus.DoneError)
            {
                ShowMessage(Resources.AresCodeSyncher_DoKernelUpdate_Embedded_code_update_failed___See_notification_log_for_additional_information, Resources.TartUpdatePICTitle);
            }
        }
        /// <summary>
        /// Posts the current status text as one information notification, then one debug
        /// notification per item in the list. Before any refresh, the list is empty and only the
        /// status text goes out.
        /// </summary>
        public void NotifyMsg()
        {
            var syncStatus = Resources.TartUpdateStatusUnknown;

            switch (SynchStatus)
            {
                case SynchState.Current:
                    syncStatus = Resources.TartUpdateStatusNone;
                    break;
                case SynchState.UpdateKernel:
                    syncStatus = Resources.TartUpdateStatusKernel;
                    break;
                case SynchState.UpdateComponent:
                    syncStatus = Resources.TartUpdateStatusPIC;
                    break;
                case SynchState.Disabled:
                    syncStatus = Resources.TartUpdateStatusDisabled;
                    break;
                default:
                    syncStatus = Resources.TartUpdateStatusUnknown;
                    break;
            }
            Instrument.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information, TartInstrError.CommonAciStatusUpdateResetRequired, syncStatus);
            foreach (var item in _updateList)
            {
                Instrument.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Debug, TartInstrError.DebugNotifyMsg, item.ToString());
            }
        }
        public Task<ManifestDelta> GetManifestDeltaAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        #endregion
        /// <summary>
        /// Runs the simulated update on a thread-pool thread. It reports Preparing, waits 1 s,
        /// reports PrepareSuccess, uploads each flagged item, then reports FinalizeSuccess. Mode
        /// 1's 15 items take about 1 + 15 × 1.6 = 25 s in total.
        /// </summary>
        public Task<(bool ok, string errorMessage)> UpdateFirmwareAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                try
                {
                    // Simulate preparation phase
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.Preparing, string.Empty);
                    Thread.Sleep(1000); // 1 second delay
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.PrepareSuccess, string.Empty);

                    // Simulate updates for each component
                    Thread.Sleep(0);
                    // Iterates whichever list instance is current when the loop starts. A refresh
                    // that swaps the list during the run does not change this loop.
                    foreach (var updateClassItem in _updateList)
                    {
                        if (updateClassItem.UpdateComponent)
                        {
                            UpdateComponent(updateClassItem);
                        }
                    }
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.FinalizeSuccess, string.Empty);

                    // Success is returned as true with an empty message. Callers branch on ok and
                    // show the message only on failure.
                    return (true, "");
                }
                catch (Exception e)
                {
                    // Any exception, including one thrown by an event handler, ends the run with
                    // FinalizeFailure and returns the exception's full text rather than throwing.
                    OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.FinalizeFailure, string.Empty);
                    return (false, $"{e}");
                }
            });
        }

        /// <summary>
        /// Simulates one upload. It reports 0% and Uploading, steps the percentage in 200 ms
        /// intervals, then reports 100% and UploadSuccess, all keyed by the item's file name.
        /// </summary>
        private void UpdateComponent(UpdateClassItem updateClassItem)
        {
            // Simulate upload
            OnPercentDoneChanged?.Invoke(0, updateClassItem.FileName);
            OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.Uploading, updateClassItem.FileName);
            // Adds 13 per step: 13, 26, 39, 52, 65, 78, 91, then one more step ends the loop. That
            // is eight steps, or about 1.6 s per component.
            for (var p = 0; p <= 100;)  // Simulate file transfer
            {
                Thread.Sleep(200);
                p += 13;
                OnPercentDoneChanged?.Invoke(p, updateClassItem.FileName);
            }
            // Sends an explicit 100 so that the last progress value listeners receive for this
            // file is exactly 100.
            OnPercentDoneChanged?.Invoke(100, updateClassItem.FileName);
            OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.UploadSuccess, updateClassItem.FileName);
        }

        #region trivial properties wth no computation but use access functions
        /// <summary>
        /// Under the shared semaphore, asks a firmware manager for the manifest delta and filters
        /// it with ShouldUploadComponent. All outcomes, including exceptions and lock timeouts,
        /// come back as a tuple whose state is Current and whose list is empty.
        /// </summary>
        public static Task<(bool ok, SynchState synchState, IImmutableList<UpdateClassItem> updateList, string errorMessage)> DoSynchAsync(IAresG3Instrument instrument, Func<IAresG3Instrument, IFirmwareManagerFactory> firmwareManagerFactoryFunc, ITimeoutHelperFactory timeoutHelperFactory, SemaphoreSlim lockSemaphore, int timeoutMs, CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                try
                {
                    // A single timeout helper covers both the lock wait and the manifest request,
                    // so the total wait stays within timeoutMs.
                    var timeoutHelper = timeoutHelperFactory.CreateNew(timeoutMs);

                    // WaitAsync returns false when the remaining time runs out. A cancelled token
                    // makes it throw instead, and the outer catch turns that into a failure tuple.
                    if (
                            await lockSemaphore
                                .WaitAsync(timeoutHelper.GetRemainingTime(), cancellationToken)
                                .ConfigureAwait(false)
                       )
                    {
                        try
                        {
                            // All build inputs are null, zero or false, so the manager is built
                            // without a manifest file, a local firmware folder or a server
                            // endpoint.
                            string manifestFilePath = null; // We are not currently handling manifest files in this version
                            string firmwareFolderPath = null;
                            IPAddress serverIPAddress = null;
                            ushort serverPortNumber = 0;
                            bool validateServerCertificate = false; // For now we will not validate the servers certificate

                            // What we need to know is which components are on the instrument and what their version numbers are.
                            using (var firmwareManagerFactory = firmwareManagerFactoryFunc(instrument))
                            {
                                using (var firmwareManager = firmwareManagerFactory
                                    .BuildVersion1(
                                        manifestFilePath,
                                        firmwareFolderPath,
                                        serverIPAddress,
                                        serverPortNumber,
                                        validateServerCertificate))
                                {
                                    // Passing the token to GetRemainingTime as well lets the
                                    // helper account for cancellation when working out the time
                                    // left.
                                    var manifestDeltaResponse = await firmwareManager.GetManifestDeltaAsync(timeoutHelper.GetRemainingTime(cancellationToken),
                                            cancellationToken)
                                        .ConfigureAwait(false);
                                    // A failed delta request returns at once with the response's
                                    // error text. The finally block below still releases the
                                    // semaphore.
                                    if (!manifestDeltaResponse.Ok)
                                    {
                                        return (false, SynchState.Current, ImmutableList<UpdateClassItem>.Empty, manifestDeltaResponse.Error.ToString());
                                    }

                                    var manifestDelta = manifestDeltaResponse.Data;

                                    var clientManifest = manifestDelta.ClientManifest;
                                    var componentsToUpdate =
                                        new List<FirmwareComponent>();
                                    // Keeps the client manifest's entry for each component that
                                    // ShouldUploadComponent accepts. For example, a delta with
                                    // ClientVersionNewer and both versions present is kept.
                                    foreach (var componentEntry in manifestDelta.ComponentDeltas)
                                    {
                                        if (ShouldUploadComponent(componentEntry.Value))
                                        {
                                            var firmwareComponentId = componentEntry.Value.FirmwareComponent;
                                            var firmwareComponent = clientManifest.FirmwareComponents.Get(firmwareComponentId);
                                            componentsToUpdate.Add(firmwareComponent);
                                        }
                                    }

                                    // With nothing to upload, this is the only path that reports
                                    // ok as true.
                                    if (componentsToUpdate.Count == 0)
                                    {
                                        return (true, SynchState.Current, ImmutableList<UpdateClassItem>.Empty, manifestDeltaResponse.Error.ToString());
                                    }
                                }
                            }

                            return (false, SynchState.Current, ImmutableList<UpdateClassItem>.Empty, string.Empty);
                        }
                        finally
                        {
                            // Runs on every exit after a successful wait, including the early
                            // returns inside the using blocks. Each acquired slot is therefore
                            // released exactly once.
                            lockSemaphore.Release();
                        }
                    }
                    else
                    {
                        // Reports the full timeoutMs in the message, not the time actually spent
                        // waiting.
                        return (false, SynchState.Current, ImmutableList<UpdateClassItem>.Empty, $"Could not acquire the lock {nameof(lockSemaphore)} in {timeoutMs} ms.");
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from the factory, the build step or the request end up here as a
                    // failure tuple, so the returned task itself completes normally.
                    return (false, SynchState.Current, ImmutableList<UpdateClassItem>.Empty, $"{e}");
                }
            });
        }

        /// <summary>
        /// Decides whether one component needs uploading. The checks run in order: a null delta
        /// gives false, then either version missing gives false, then ForceReload gives true, then
        /// the result is whether the status is ClientVersionNewer.
        /// </summary>
        public static bool ShouldUploadComponent(ComponentDelta componentDelta)
        {
            if (componentDelta == null)
            {
                return false;
            }

            // Checked before ForceReload, so a forced reload is never requested for a component
            // whose client or server version is missing.
            if (componentDelta.ClientVersion == Version.MISSING_VERSION ||
                componentDelta.ServerVersion == Version.MISSING_VERSION)
            {
                return false;
            }

            if (componentDelta.ForceReload)
            {
                return true;
            }

            // Without a forced reload, every status other than ClientVersionNewer means no upload.
            return componentDelta.UpdateStatus == UpdateStatus.ClientVersionNewer;
        }

        // returns manifest path, or error message
        public static async Task<(bool ok, string manifestFilePath, string errorMessage)> GetManifestFileAsync(string firmwareFolderPath, Action<string> updateStatus, ITimeoutHelper timeoutHelper, CancellationToken cancellationToken)
        {
            // Returns ok with the path only when the folder exists and holds exactly one
            // *.manifest file. Every other case returns ok as false, a null path and a readable
            // reason. updateStatus is called once, after the provider is created.
            IFileProvider fileProvider = new FileProvider();
            updateStatus($"FileProvider created.");
            // The folder check and the search each take the time left on the same timeout helper,
            // so the two together share one budget.
            if (!await fileProvider.DoesFolderExistAsync(firmwareFolderPath, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false))
            {
                return (false, null, "the specified firmware folder path '" + firmwareFolderPath + "' does not exist.");
            }

            var (ok, filePaths) = await fileProvider.GetFilePathsInFolderAsync(firmwareFolderPath, "*.manifest", false, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);

            if (!ok)
            {
                return (false, null, "Encountered an error attempting to find a *.manifest file in the folder '" + firmwareFolderPath + "'.");
            }

            // The search result is counted separately for each check. Zero matches and more than
            // one match give different messages, and the second lists every path found.
            if (filePaths.Count() == 0)
            {
                return (false, null, "No *.manifest file was found in the folder '" + firmwareFolderPath + "'.");
            }

            if (filePaths.Count() > 1)
            {
                return (false, null, "Multiple *.manifest file were found in the folder '" + firmwareFolderPath + "': " + string.Join(",", filePaths) + ".");
            }

            var manifestFilePath = filePaths.First();

            return (true, manifestFilePath, string.Empty);
        }

        /// <summary>
        /// Joins the instrument's ExePath with the subfolder. A missing instrument, Prefs or
        /// ExePath counts as empty, so the result is then just the subfolder.
        /// </summary>
        public static string FirmwarePath(ITartInstrument tartInstrument, string aresFirmwareSubFolder)
        {
            return Path.Combine(tartInstrument?.Prefs?.ExePath ?? string.Empty, aresFirmwareSubFolder ?? string.Empty);
        }

        /// <summary>
        /// Same join as the instrument overload, but it reads ExePath directly from the
        /// preferences. The constructor uses this one.
        /// </summary>
        public static string FirmwarePath(Utils.IPreferences preferences, string aresFirmwareSubFolder)
        {
            return Path.Combine(preferences?.ExePath ?? string.Empty, aresFirmwareSubFolder ?? string.Empty);
        }

        /// <summary>
        /// Calls the factory only while the cache is null. After that, every caller gets the same
        /// instrument instance.
        /// </summary>
        private IAresG3Instrument GetAresG3Instument()
        {
            return __aresG3InstrumentCache ?? (__aresG3InstrumentCache = _instrumentFactoryFunc());
        }

        /// <summary>
        /// Builds the helper from the cached instrument, creating the instrument first if needed.
        /// The helper is cached too, so each item in a simulated list shares one helper.
        /// </summary>
        private IScalarVariableHelper GetScalarVariableHelper()
        {
            return __scalarVariableHelperCache ?? (__scalarVariableHelperCache = _scalarVariableHelperFactoryFunc(GetAresG3Instument()));
        }

        /// <summary>
        /// Both ShowMessage overloads pass straight through to the injected functions, so dialogs
        /// can be swapped out without a real message box.
        /// </summary>
        private MessageBoxResult ShowMessage(string message, string caption) => _showMessageFunc(message, caption);

        private MessageBoxResult ShowMessage(string message, string caption, MessageBoxButton button,
            MessageBoxImage icon) =>
            _showMessageFancyFunc(message, caption, button, icon);
        #endregion
    }
}
