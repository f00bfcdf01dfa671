/*
 * Acts as the shared application service for the Mercury instrument front end. It links the host
 * application held in MainApp.App, the resolved firmware instrument and the UI through
 * property-change notifications. Many members only raise a named change such as "Tare",
 * "TrayConfig" or "HideTray" and switch the host view context, so views listening on this object
 * do the actual showing and hiding. Navigation methods store the current context in lastContext so
 * ReturnToContext can bring it back. Firmware checks read a manifest from the instrument's
 * firmware folder, compare it with each online node and publish the result through Manifest,
 * ItemsToUpgrade, UpgradeIsAvailable and InstallFilesAreDowngrade.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using CalroVex.TAHelpFactory;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonApplicationService
{
    /// <summary>
    /// Exposes itself through SelfService as IApplicationService; the Resolve call in
    /// FirmwareInstrument comes from that base.
    /// </summary>
    class ApplicationService : SelfService<IApplicationService>, IApplicationService
    {
        #region constructors
        public ApplicationService(IUnitsService unitsService)
        {
            // The units service is required because VariablesHandler forwards straight to it.
            UnitsService = unitsService ?? throw new ArgumentNullException(nameof(unitsService));
            // File-open requests bound from the UI arrive in OnOpen with either one path string or
            // a list of paths.
            OpenFileCommand = new StrongDelegateCommand<object>(OnOpen);

            // IsLoaderIdle is computed on demand, so the host's FinishedLoading event is the only
            // trigger that tells listeners to read it again.
            if (MainApp.App is IDocViewApp docViewApp)
            {
                docViewApp.FinishedLoading += ApplicationService_FinishedLoading;
            }

            // UserSettingsPath reads FirmwareInstrument, so this check already resolves and caches
            // the instrument before the constructor returns.
            if(!Directory.Exists(UserSettingsPath))
            {
                Directory.CreateDirectory(UserSettingsPath);
            }

            // Two host notifications drive IsAutoPilotScriptIdle: it becomes true when a script is
            // about to terminate and false when one is about to start.
            TANotificationCenter.NotificationCenter.Manager.addObserver("SH_ABOUTTOTERMINATE", n => { IsAutoPilotScriptIdle = true; });
            TANotificationCenter.NotificationCenter.Manager.addObserver("SH_ABOUTTOSTART", n => { IsAutoPilotScriptIdle = false; });
        }

        #endregion constructors

        #region services
        public IUnitsService UnitsService
        {
            get;
            set;
        }

        public IPreferences Prefs => MainApp.App.Prefs;

        /// <summary>
        /// Fallback returned by UserLevel only when no host application exists.
        /// </summary>
        ApplicationUserLevel _userLevel = ApplicationUserLevel.Scientist;

        #endregion services

        #region prioristatic

        public IntPtr AppMainWindowHandle { get; set; }

        /// <summary>
        /// Both protocol versions read through PluginDelegate, so they can be read only after a
        /// delegate has been assigned.
        /// </summary>
        public int ApplicationInstrumentProtocolVersion => PluginDelegate.TriosInstrumentProtocolVersion;

        public int ApplicationCommonInstrumentProtocolVersion => PluginDelegate.TriosCommonInstrumentprotocolVersion;

        private IApplicationServiceTriosPluginDelegate _pluginDelegate;
        public IApplicationServiceTriosPluginDelegate PluginDelegate
        {
            get
            {
                return _pluginDelegate;
            }

            set
            {
                _pluginDelegate = value;
                RaisePropertyChanged();
                // IsInstanceOffline is derived from the delegate, so its change is raised here as
                // well.
                RaisePropertyChanged(nameof(IsInstanceOffline));
            }
        }

        private IMercuryInstrument _firmwareInstrument;
        public IMercuryInstrumentBase FirmwareInstrument
        {
            get
            {
                // Resolved lazily once and cached; later reads return the same instance until the
                // setter replaces it.
                if (_firmwareInstrument != null)
                {
                    return _firmwareInstrument;
                }

                _firmwareInstrument = Resolve<IMercuryInstrument>();

                return _firmwareInstrument;
            }

            set
            {
                // A value that does not implement IMercuryInstrument is stored as null, so the
                // next read resolves a fresh instance.
                _firmwareInstrument = value as IMercuryInstrument;
                RaisePropertyChanged();
            }
        }

        public IVariablesHandler VariablesHandler
        {
            get
            {
                return UnitsService.VariablesHandler;
            }

            set
            {
                UnitsService.VariablesHandler = value;
            }
        }

        public ApplicationUserLevel UserLevel
        {
            get
            {
                if (MainApp.App != null)
                {
                    // Converts between the host's user-level enum and this one by member name, so
                    // both enums must share member names or Enum.Parse throws.
                    return (ApplicationUserLevel)Enum.Parse(typeof(ApplicationUserLevel), MainApp.App.UserLevel.ToString());

                }

                return _userLevel;
            }
        }

        /// <summary>
        /// Open Euphyllia application options dialog
        /// </summary>
        /// <param name="panelName">panelName is defined by options panel</param>
        public void RequestOptions(string panelName)
        {
            if (MainApp.App is ICmdConsumer consumer)
            {
                // The panel name travels as a parameter inside a "ToolsOptions" menu command
                // joined by the wrapper's separator.
                consumer.HandleCmd(new MenuItemWrapper("ToolsOptions" + MenuItemWrapper.ParameterSeperator + panelName));
            }
        }

        public void SetTriosViewContext(string context)
        {
            if (MainApp.App is IDocViewApp docViewApp)
            {
                docViewApp.CurrentContext = context;
            }
        }

        public string UserPath => MainApp.App.Prefs.UserPath;

        /// <summary>
        /// For a MercuryTGA instrument this gives "&lt;UserPath&gt;\Discovery
        /// MERCURYTGA\Settings\", with the upper-cased enum name in the folder.
        /// </summary>
        public string UserSettingsPath => $"{UserPath}\\Discovery {FirmwareInstrument.GetInstrumentType.ToString().ToUpper()}\\Settings\\";
        /// <summary>
        /// Firmware logs sit in a per-serial-number folder under the common "Notification"
        /// application data folder.
        /// </summary>
        public string FirmwareLogPath => $"{MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.Common, "Notification")}\\{FirmwareInstrument.SerialNumber}\\";

        public string DefaultSavePath
        {
            get
            {
                // Hosts that are not document-view apps have no save settings, so an empty path is
                // returned.
                if (!(MainApp.App is IDocViewApp docViewApp))
                {
                    return "";
                }

                return docViewApp.Settings.GetPreferenceValue("savepath").ToString();
            }
        }

        public void CloseApp()
        {
            if (MainApp.App is ICmdConsumer consumer)
            {
                consumer.HandleCmd(new MenuItemWrapper("Exit"));
            }
        }

        private bool _applicationInitialized;
        public bool ApplicationInitialized
        {
            get => _applicationInitialized;

            // Setting true caches the current save path and file name template, then listens for
            // host setting changes.
            set
            {
                _applicationInitialized = value;
                RaisePropertyChanged();

                if (value)
                {
                    _lastSavePath = DefaultSavePath;
                    _lastToken = DefaultTokens;
                    ((MainApp.App as IDocViewApp).Settings as INotifyPropertyChanged).PropertyChanged += (sender, args) =>
                    {
                        var newPath = (MainApp.App as IDocViewApp)
                            .Settings.GetPreferenceValue("savepath").ToString();

                        var newtoken = (MainApp.App as IDocViewApp)
                                        .Settings.GetPreferenceValue("savefilenametemplate").ToString();

                        // The cached values ensure that DefaultSavePath and DefaultTokens changes
                        // are raised only when the stored preference really differs, not on every
                        // settings notification.
                        if (_lastSavePath != newPath)
                        {
                            _lastSavePath = newPath;
                            RaisePropertyChanged(nameof(DefaultSavePath));
                        }

                        if (_lastToken != newtoken)
                        {
                            _lastToken = newtoken;
                            RaisePropertyChanged(nameof(DefaultTokens));
                        }
                    };

                    // Region views are swapped only after initialization, so PluginDelegate must
                    // already be set by then.
                    PluginDelegate.SwapViewsInRegions();
                }
            }
        }

        public void MakeTarePreweighVisible(TarePreweigh value)
        {
            SetTriosViewContext("Experiments");

            // Values other than Tare and Preweigh raise nothing, though the context is still
            // switched to Experiments.
            switch (value)
            {
                case TarePreweigh.Tare:
                    RaisePropertyChanged("Tare");
                    break;

                case TarePreweigh.Preweigh:
                    RaisePropertyChanged("Preweigh");
                    break;
            }
        }

        public void DisplayTrayConfig()
        {
            if (MainApp.App is IDocViewApp docViewApp)
            {
                // Remembers the current context so ReturnToContext can restore it after the tray
                // view closes.
                lastContext = docViewApp.CurrentContext;
            }

            // The MercuryTGA has no separate tray view and shows the Tare view instead.
            if (FirmwareInstrument.GetInstrumentType == MercuryInstrumentTypes.MercuryTGA)
            {
                // for Mercury TGA, Tray View == Tare/Preweigh
                MakeTarePreweighVisible(TarePreweigh.Tare);
            }
            else
            {
                SetTriosViewContext("Experiments");
                RaisePropertyChanged("TrayConfig");
            }
        }

        public void DisplayDesignQueue()
        {
            if (MainApp.App is IDocViewApp docViewApp)
            {
                lastContext = docViewApp.CurrentContext;
                SetTriosViewContext("Experiments");
                RaisePropertyChanged("DesignQueue");
            }
        }

        public void DisplayConnectBalance()
        {
            if (MainApp.App is IDocViewApp docViewApp)
            {
                lastContext = docViewApp.CurrentContext;
                SetTriosViewContext("Experiments");
                RaisePropertyChanged("ConnectBalance");
            }
        }

        public void HideConnectBalanceIfVisible()
        {
            // Raised under the method's own name, so listeners match on
            // "HideConnectBalanceIfVisible".
            RaisePropertyChanged(nameof(HideConnectBalanceIfVisible));
        }

        public void ReturnToContext()
        {
            if (MainApp.App is IDocViewApp docViewApp)
            {
                docViewApp.CurrentContext = lastContext;

                // Returning to Experiments raises "HideTray" so a tray view shown from that same
                // context closes.
                if(docViewApp.CurrentContext == "Experiments")
                {
                    RaisePropertyChanged("HideTray");
                }
            }
        }

        public void SetContextToScheduledView()
        {
            RaisePropertyChanged("ScheduleView");
            SetTriosViewContext("Experiments");
        }

        public void ShowHistoryPropertyWindow()
        {
            if (MainApp.App is IToolWindowHost hostManager)
            {
                // The panel is checked under one name and opened under another, so the presence
                // test and the show command use different identifiers.
                if (!hostManager.ToolWindowPresent("MercuryHistoryTablePropertiesPanel"))
                {
                    hostManager.ShowToolWindow("HistoryTableProperties");
                }
            }
        }

        /// <summary>
        /// Assumes the host is a document-view app; it reports idle while the host is not loading
        /// documents.
        /// </summary>
        public bool IsLoaderIdle { get => !(MainApp.App as IDocViewApp).Loading; }

        public string AllUsersInstrumentPath
        {
            get
            {
                // Without preferences or an instrument there is no instrument-type folder, so an
                // empty string is returned.
                if (MainApp.App.Prefs != null && (MainApp.App as IHasInstrument).Instrument != null)
                {
                    return MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.Common, (MainApp.App as IHasInstrument).Instrument.InstrumentTypeName);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Be mindful of the way the value is set.
        /// </summary>
        public bool InstallFilesAreDowngrade
        {
            get => _installFilesAreDowngrade;

            private set
            {
                _installFilesAreDowngrade = value;
                RaisePropertyChanged();
            }
        }

        private Dictionary<string, IMercuryNodeVersion> _itemsToUpgrade;
        public Dictionary<string, IMercuryNodeVersion> ItemsToUpgrade
        {
            get
            {
                return _itemsToUpgrade;
            }

            set
            {
                _itemsToUpgrade = value;
                RaisePropertyChanged();
            }
        }

        private IMercuryFirmwareUpgradeManifest _manifest;
        public IMercuryFirmwareUpgradeManifest Manifest
        {
            get
            {
                return _manifest;
            }

            set
            {
                _manifest = value;
                RaisePropertyChanged();
            }
        }

        private bool _upgradeIsAvailable;
        public bool UpgradeIsAvailable
        {
            get => _upgradeIsAvailable;
            // Set only by CheckForUpgrades.
            private set
            {
                _upgradeIsAvailable = value;

                // A new upgrade switches the user to the Experiments view unless an upgrade is
                // already running or the user chose to ignore updates.
                if (_upgradeIsAvailable && !Upgrading && !IgnoreUpdates)
                {
                    RaisePropertyChanged("ExperimentView");
                    SetTriosViewContext("Experiments");
                }
                RaisePropertyChanged(nameof(UpgradeIsAvailable));
            }
        }

        private bool _upgrading;
        public bool Upgrading
        {
            get => _upgrading;

            set
            {
                // Repeated sets of the same value are ignored, so the debug log and change event
                // fire only on real transitions.
                if (_upgrading == value)
                {
                    return;
                }

                _upgrading = value;

                FirmwareInstrument.Log.Debug($"{nameof(Upgrading)} Flag set to: {value.ToString()}");

                RaisePropertyChanged();
            }
        }

        public ICommand OpenFileCommand { get; private set; }

        #endregion

        #region protectric

        private bool _installFilesAreDowngrade;

        private string lastContext;
        //Save the things!
        private string _lastSavePath = "";
        private string _lastToken = "";
        private bool _autoPilotScriptIdle = true;

        #endregion
        #region privatistic

        #region Event Handlers

        private void ApplicationService_FinishedLoading(object sender, EventArgs e)
        {
            // Tells bindings to read IsLoaderIdle again once the host has finished loading.
            RaisePropertyChanged(nameof(IsLoaderIdle));
        }

        #endregion



        #endregion

        #region boosters

        #region properties

        public string DefaultTokens
        {
            get
            {
                // Missing host settings give an empty template instead of a failure.
                if (MainApp.App is IDocViewApp appAsDocView && appAsDocView.Settings != null)
                {
                    return appAsDocView.Settings.GetPreferenceValue("savefilenametemplate").ToString();
                }
                return "";
            }
        }

        private bool _resumeCompleted;
        private readonly HashSet<object> _subscribedNodes = new HashSet<object>();
        /// <summary>
        /// Setting true runs an upgrade check at once and subscribes to each node's version
        /// changes.
        /// </summary>
        public bool ResumeCompleted
        {
            get => _resumeCompleted;

            set
            {
                _resumeCompleted = value;
                RaisePropertyChanged();

                if (value)
                {
                    // Checks once on resume, then checks again on every node version change.
                    // Handlers are added once per node and are never removed.
                    CheckForUpgrades();

                    // Uses the cached instrument field, which the constructor's UserSettingsPath
                    // check has already filled through FirmwareInstrument.
                    foreach (var node in ((IMercuryInstrumentBase)_firmwareInstrument).Nodes)
                    {
                        // HashSet.Add returns false for nodes already subscribed, so setting
                        // ResumeCompleted true again adds no duplicate handlers.
                        if (!_subscribedNodes.Add(node))
                        {
                            continue;
                        }

                        ((INotifyPropertyChanged)node).PropertyChanged += (o, b) =>
                        {
                            if (b.PropertyName == nameof(node.Version))
                            {
                                // Version changes seen while the node is offline or during an
                                // instrument upgrade do not start a new check.
                                if (node.IsOnline && !_firmwareInstrument.IsUpgrading)
                                {
                                    CheckForUpgrades();
                                }
                            }
                        };
                    }
                }
            }
        }

        /// <summary>
        /// With no delegate assigned, the instance counts as offline.
        /// </summary>
        public bool IsInstanceOffline => PluginDelegate == null || PluginDelegate.IsOfflineInstance;

        public IGuardian Guardian { get => MainApp.App.Guardian; }

        private bool _ignoreUpdates;
        public bool IgnoreUpdates
        {
            get => _ignoreUpdates;

            set
            {
                _ignoreUpdates = value;
                RaisePropertyChanged();
            }
        }

        public bool IsAutoPilotScriptIdle
        {
            get => _autoPilotScriptIdle;

            set
            {
                _autoPilotScriptIdle = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        public void IncrementRunCounter()
        {
            if (MainApp.App is IDocViewApp appAsDocView)
            {
                // Passes false to the document manager's file counter adjustment.
                appAsDocView.DocumentManager.AdjustFileCounter(false);
            }
        }

        /// <summary>
        /// Writes 1 into the RunNumber preference through the editable settings interface.
        /// </summary>
        public void ResetRunCounter()
        {
            if (MainApp.App is IDocViewApp appAsDocView)
            {
                (appAsDocView.DocumentManager.Settings as IApplicationPropertiesEdit).SetPreferenceValue("RunNumber", 1);
            }
        }

        // IApplicationService

        public void OpenHelp(string mainPage, string specificPage)
        {
            // A false result means the help file could not be opened; the error text names the
            // combined main and specific page.
            bool result = TAHelper.OpenHelpFile(mainPage, specificPage);
            if (!result)
            {
                TAMessageBox.Show(MainApp.App.MainForm,
                        Resources.HelpFileMissingErrorTitle,
                        Resources.HelpFileMissingShortDescription,
                        MessageBoxIcon.Error,
                        string.Format(Resources.EuphylliaAppWrap_HandleCmd_,
                            Resources.HelpFileMissingLongDescription, (mainPage + specificPage)));
            }
            return;
        }

        #endregion // boosters


        // @note Use this method to handle Commands that were bound by the UI.
        private void OnOpen(object arg)
        {
            // Any argument other than a string or a List<string> is reported as a critical
            // notification without a dialog.
            if (!(arg is List<string>) && !(arg is string))
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Critical,
                                             (ushort)10000,
                                             "Application Service OnOpen parameter is not a string array");

                return;
            }

            var paths = new List<string>();
            // A single string is wrapped in a list so both forms follow the same path below.
            if (arg is List<string>)
            {
                paths = arg as List<string>;
            }
            else
            {
                paths.Add(arg as string);
            }

            // An empty list, or a single path that does not exist, ends with a file-not-found
            // message.
            if ((paths.Count == 0) ||
                ((arg is string) && !File.Exists(arg as string)))
            {
                TAMessageBox.Show(Resources.SourceDataFileNotFound,
                    Resources.FileNotFoundTitle,
                    MessageBoxIcon.Error,
                    "");
                return;
            }

            // Keeps only the paths found on disk; for example, three paths with one missing leave
            // two.
            var existingPaths = paths.Where(filePath => File.Exists(filePath)).ToList();
            if (existingPaths.Count == 0)
            {
                TAMessageBox.Show(Resources.SourceDataFileNotFound,
                            Resources.FileNotFoundTitle,
                            MessageBoxIcon.Error,
                            "");
                return;
            }

            // When only some files exist, the user must confirm before loading; the delegate
            // supplies the default answer for unattended runs, and a No answer stops here.
            if (paths.Count != existingPaths.Count && !TAMessageBox.ShowYesNOMessageBox(
                Resources.FileNotFoundTitle,
                Resources.SomeOfSourceDataFileNotFound,
                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().
                    Get<ICommon_MvvmApp_Model_MercuryCommonApplicationService_ModalDialogDefaultResultProvider>().
                    MercuryCommonApplicationService_PromptPowerOffWarning(),
                ""))
            {
                return;
            }

            if (MainApp.App is IDocViewApp appAsDocView)
            {
                var docManager = appAsDocView.DocumentManager;
                // Loads only the paths that exist, once the user has agreed to continue.
                foreach (var path in existingPaths)
                {
                    // Each remaining file is found if already open, otherwise loaded
                    // synchronously, in list order.
                    docManager.FindOrLoadSynchronous(path);
                }
            }
        }

        #region Firmware

        /// <summary>
        /// Returns true when at least one item differs from the manifest and may be installed at
        /// the current user level.
        /// </summary>
        public bool CheckForUpgrades()
        {
            var path = GetFirmwarePath() + "\\firmware_upgrade.manifest";

            // Without a manifest a significant notification is shown and the published upgrade
            // state is left unchanged.
            if (!File.Exists(path))
            {
                //panic
                MainAppNotify.NotifyDialog(NotificationLevel.Significant, (ushort)2009,
                    Resources.EmbeddedUpgrade_UpgradeEmbeddedIfNecessary_Trios_failed_to_check_for_firmware_updates__Failed_to_find_the_Firmware_folder_at_ + path);
                return false;
            }

            MercuryFirmwareUpgradeManifest mfum = new MercuryFirmwareUpgradeManifest(path);
            mfum.Parse();

            Dictionary<string, IMercuryNodeVersion> upgradeableItems = new Dictionary<string, IMercuryNodeVersion>();
            bool isDowngraded = false;
            foreach (var item in mfum.Versions)
            {
                // Each manifest entry is matched to the first node whose role equals its key;
                // roles with no initialized, online node are skipped.
                IMercuryNodeBase node = FirmwareInstrument.Nodes.FirstOrDefault(x => x.Role == item.Key);

                if (node != null && node.NodeInitialized && node.IsOnline)
                {

                    //Bootloaders
                    if (node.Role != MercuryNodeRole.None)//all have bootloaders except touch
                    {
                        if (mfum.OtherVersions.ContainsKey("bootloader") && !node.BootloaderVersion.Equals(mfum.OtherVersions["bootloader"]))
                        {
                            // A node newer than the manifest would be downgraded, which is offered
                            // only at user levels up to ProTA and marks the whole set as a
                            // downgrade.
                            if (node.BootloaderVersion.GreaterThan(mfum.OtherVersions["bootloader"]))
                            {
                                if (UserLevel <= ApplicationUserLevel.ProTA)
                                {
                                    isDowngraded = true;
                                    // Entries store the node's current version, not the manifest
                                    // target, keyed by role name plus ".bootloader".
                                    upgradeableItems.Add(node.Role.ToString() + ".bootloader", node.BootloaderVersion);
                                }
                            }
                            else
                            {
                                upgradeableItems.Add(node.Role.ToString() + ".bootloader", node.BootloaderVersion);
                            }
                        }
                    }
                    else
                    {
                        Debug.Assert(node.Role == MercuryNodeRole.None, "The None Node Role should host the USB driver.");

                        if (mfum.OtherVersions.ContainsKey("driver") && !node.BootloaderVersion.Equals(mfum.OtherVersions["driver"]))
                        {
                            if (node.BootloaderVersion.GreaterThan(mfum.OtherVersions["driver"]))
                            {
                                if (UserLevel <= ApplicationUserLevel.ProTA)
                                {
                                    isDowngraded = true;
                                    upgradeableItems.Add("driver", node.BootloaderVersion);
                                }
                            }
                            else
                            {
                                upgradeableItems.Add("driver", node.BootloaderVersion);
                            }
                        }
                    }
                    //firmware
                    if (!node.Version.Equals(mfum.Versions[node.Role]))
                    {
                        // Example: node firmware 2.1 against manifest 2.0 is a downgrade and is
                        // listed only for levels up to ProTA; node 1.9 against 2.0 is always
                        // listed.
                        if (node.Version.GreaterThan(mfum.Versions[node.Role]))
                        {
                            if (UserLevel <= ApplicationUserLevel.ProTA)
                            {
                                isDowngraded = true;
                                upgradeableItems.Add(node.Role.ToString(), node.Version);
                            }
                        }
                        else
                        {
                            upgradeableItems.Add(node.Role.ToString(), node.Version);
                        }
                    }
                }
            }

            // The touchscreen version comes from the instrument's Cortex, not from a node, and is
            // checked only when the manifest names one.
            if (mfum.OtherVersions.ContainsKey("touchscreen"))
            {
                var mc = _firmwareInstrument.Cortex;
                // A manifest touchscreen entry whose four components are all zero is skipped.
                if (mfum.OtherVersions["touchscreen"].Major != 0 || mfum.OtherVersions["touchscreen"].Minor != 0 || mfum.OtherVersions["touchscreen"].Patch != 0 || mfum.OtherVersions["touchscreen"].Build != 0)
                {
                    // An unknown touchscreen version on the instrument is not compared.
                    if (mc.TouchscreenVersion != null && !mc.TouchscreenVersion.Equals(mfum.OtherVersions["touchscreen"]))
                    {
                        if (mc.TouchscreenVersion.GreaterThan(mfum.OtherVersions["touchscreen"]))
                        {
                            if (UserLevel <= ApplicationUserLevel.ProTA)
                            {
                                isDowngraded = true;
                                upgradeableItems.Add("touchscreen", mc.TouchscreenVersion);
                            }
                        }
                        else
                        {
                            upgradeableItems.Add("touchscreen", mc.TouchscreenVersion);
                        }
                    }
                }

            }

            // Manifest and ItemsToUpgrade are set before UpgradeIsAvailable, so listeners reacting
            // to that flag already see the new items.
            Manifest = mfum;
            ItemsToUpgrade = upgradeableItems;
            UpgradeIsAvailable = (upgradeableItems.Count() > 0);
            InstallFilesAreDowngrade = isDowngraded;

            return UpgradeIsAvailable;

        }

        /// <summary>
        /// Gets the location of the current instruments firmware location.
        /// </summary>
        private string GetFirmwarePath()
        {
            // HPTGA firmware lives in an "HPTGA" folder; other types use the enum name, for
            // example FirmwarePath\MercuryTGA.
            if (FirmwareInstrument.GetInstrumentType == MercuryInstrumentTypes.MercuryHPTGA)
            {
                return MainApp.App.Prefs.FirmwarePath + "\\" + "HPTGA";
            }
            else
            {
                return MainApp.App.Prefs.FirmwarePath + "\\" + FirmwareInstrument.GetInstrumentType.ToString();
            }
        }
        #endregion
    }
}
