/*
 * Drives a firmware upgrade dialog. When the dialog opens, it turns each key of the application
 * service's items-to-upgrade into an upgrade item: a node role, a bootloader, the driver or the
 * touchscreen software. It also flags an instrument whose protocol versions are newer than the
 * application's. Pressing install loads the manifest binaries into memory and starts a chain:
 * PerformUpgrade starts the item at _upgradeIndex, and the instrument calls OnCompletion, which
 * either advances the index and calls PerformUpgrade again or stops at the first failure and
 * offers Retry. Button texts double as state that the command handlers compare against, and
 * closing the dialog resets the index. GdmCalTableRepresentation is a small bindable pair of a
 * flow rate and an ADC value.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using Prism.Services.Dialogs;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.InstrumentMercury;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using ICommand = System.Windows.Input.ICommand;
using CalroVex.MercuryCommonViewModels.Annotations;
using JetBrains.Annotations;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryCommonTestService;


// ReSharper disable InconsistentNaming

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    /// <summary>
    /// Bindable flow-rate/ADC pair; each property setter raises PropertyChanged on every
    /// assignment, even when the value is unchanged.
    /// </summary>
    public class GdmCalTableRepresentation : INotifyPropertyChanged
    {
        private float _flowRate;

        public float FlowRate
        {
            get
            {
                return _flowRate;
            }
            set
            {
                _flowRate = value;
                OnPropertyChanged(nameof(FlowRate));
            }
        }

        private int _adcValue;

        public int AdcValue
        {
            get
            {
                return _adcValue;
            }
            set
            {
                _adcValue = value;
                OnPropertyChanged(nameof(AdcValue));
            }
        }

        /// <summary>
        /// Assigns through the property setters rather than the fields, so each assignment goes
        /// through OnPropertyChanged.
        /// </summary>
        public GdmCalTableRepresentation(float flowRate, int adcValue)
        {
            this.FlowRate = flowRate;
            this.AdcValue = adcValue;
        }

        public GdmCalTableRepresentation()
        { }

        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Uses the injected ApplicationService in some places and the base class's
    /// Model.ApplicationService, Model.NotificationService and Model.InstrumentService in others,
    /// so changes must keep both routes pointing at usable services.
    /// </summary>
    public class FirmwareUpgradeViewModel : DialogAwareViewModel<ITestService>, IFirmwareUpgradeViewModel
    {
        private readonly INotificationService _notificationService;
        private bool _showUpgradeButton = true;
        private ObservableCollection<IUpgradeItem> _upgradeItems;
        public IApplicationService ApplicationService { get; }
        private bool _hasErrors;
        private bool _enableCloseButton = true;
        /// <summary>
        /// The close button starts as Cancel; OnClosePressed compares this text against resource
        /// strings to choose between ignoring updates, closing the application, or unloading
        /// binaries.
        /// </summary>
        private string _closeButtonText = Resources.Cancel;
        IMercuryInstrument _instrumentService;
        private bool _incompatible;
        /// <summary>
        /// Upgrade item that is being or was upgraded
        /// </summary>
        private int _upgradeIndex;

        /// <summary>
        /// Commands are created before anything else so the bindings exist from construction; the
        /// instrument resolved here must already have a Cortex, because the subscription below
        /// dereferences it.
        /// </summary>
        public FirmwareUpgradeViewModel(IApplicationService appService)
        {
            BeginUpgradeCommand = new StrongDelegateCommand<object>(OnBeginUpgrade);
            CloseButtonPress = new StrongDelegateCommand<object>(OnClosePressed);
            ApplicationService = appService;

            _notificationService = Resolve<INotificationService>();
            InstrumentService = Resolve<IMercuryInstrument>();
            InstallButtonText = Resources.Install;

            // This subscription is removed again in Dispose.
            InstrumentService.Cortex.PropertyChanged += CortexOnPropertyChanged;
        }

        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
        }

        private string _installButtonText;
        /// <summary>
        /// Holds Install on the first attempt and Retry after a failure; OnBeginUpgrade branches on
        /// this text, so it must match the resource strings exactly.
        /// </summary>
        public string InstallButtonText
        {
            get
            {
                return _installButtonText;
            }
            set
            {
                _installButtonText = value;
                RaisePropertyChanged(nameof(InstallButtonText));
            }
        }

        public ICommand BeginUpgradeCommand { get; private set; }
        public ICommand CloseButtonPress { get; private set; }

        public bool ShowUpgradeButton
        {
            get
            {
                return _showUpgradeButton;
            }
            set
            {
                _showUpgradeButton = value;
                RaisePropertyChanged(nameof(ShowUpgradeButton));
            }
        }

        public bool EnableCloseButton
        {
            get
            {
                return _enableCloseButton;
            }
            set
            {
                _enableCloseButton = value;
                RaisePropertyChanged(nameof(EnableCloseButton));
            }
        }

        bool _isDowngrade;
        /// <summary>
        /// Copied from ApplicationService.InstallFilesAreDowngrade when the dialog opens; it only
        /// prompts for confirmation while the button still reads Install, so a retry does not ask
        /// again.
        /// </summary>
        public bool IsDowngrade
        {
            get
            {
                return _isDowngrade;
            }
            set
            {
                 _isDowngrade = value;
                RaisePropertyChanged(nameof(IsDowngrade));
            }
        }

        public bool HasErrors
        {
            get
            {
                return _hasErrors;
            }
            set
            {
                _hasErrors = value;
                RaisePropertyChanged(nameof(HasErrors));
            }
        }

        public IMercuryInstrument InstrumentService
        {
            get
            {
                return _instrumentService;
            }
            set
            {
                _instrumentService = value;
                RaisePropertyChanged(nameof(InstrumentService));
            }
        }

        /// <summary>
        /// Set when the instrument's protocol versions are newer than the application's; in that
        /// case the close button is also relabelled to close the application.
        /// </summary>
        public bool Incompatible
        {
            get
            {
                return _incompatible;
            }
            set
            {
                _incompatible = value;
                RaisePropertyChanged(nameof(Incompatible));
            }
        }

        public string CloseButtonText
        {
            get
            {
                return _closeButtonText;
            }
            set
            {
                _closeButtonText = value;
                RaisePropertyChanged(nameof(CloseButtonText));
            }
        }

        public ObservableCollection<IUpgradeItem> UpgradeItems
        {
            get
            {
                return _upgradeItems;
            }
            set
            {
                _upgradeItems = value;
                RaisePropertyChanged(nameof(UpgradeItems));
            }
        }

        /// <summary>
        /// Handles both the first install and a retry, chosen by the button text, then loads
        /// binaries and starts the chained upgrade at the current _upgradeIndex.
        /// </summary>
        private void OnBeginUpgrade(object o)
        {
            // Check if in case of downgrade, user wants to continue
            if (InstallButtonText == Resources.Install && IsDowngrade)
            {
                // A No answer returns before any button, status or file state changes, so the
                // dialog stays as it was.
                if (!TAMessageBox.ShowYesNOMessageBox(Resources.Warning, Resources.SomeVersionsOnInstrumentAreNewerThanFilesOnDisk,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>().MercuryCommonViewModels_ViewModel_Scheduling_SchedulingTabViewModel_PromptSomeVersionsOnInstrumentAreNewerThanFilesOnDisk(), ""))
                {
                    return;
                }
            }

            // On retry, _upgradeIndex still points at the failed item because OnCompletion does
            // not advance it on failure. With four items where index 2 failed, only items 2 and 3
            // are reset, and items 0 and 1 keep their Success status.
            if (InstallButtonText == Resources.Retry)
            {
                HasErrors = false;
                foreach (var item in UpgradeItems.Skip(_upgradeIndex))
                {
                    item.Status = MercuryNodeUpgradeStatus.Busy;
                    // Any status without its own case in GetLocalizedStatus, such as Busy, gets
                    // that method's default text.
                    item.LocalizedStatus = GetLocalizedStatus(item.Status);

                }
                // Raised for the collection property itself so bindings re-read the items whose
                // status text changed.
                RaisePropertyChanged(nameof(UpgradeItems));

                // Somehow visual update of items is extremely slow. Give it some time to update 
                // display before resuming more lengthy operation below, i.e. loading bins from disk
                Thread.Sleep(100);
            }

            // Both buttons are locked for the duration of the chain; only OnCompletion turns the
            // close button back on, after a failure or after the last item.
            ShowUpgradeButton = false;
            EnableCloseButton = false;

            // Load binary data from disk to memory before upgrade
            _notificationService.LogDebugMessage("Loading in Binary Bin files from disk for upgrade", false);
            // The binaries must be in memory before PerformUpgrade, which reads BinaryFiles,
            // OtherFiles and OtherFilesBinary from the manifest; a retry loads them again.
            ApplicationService.Manifest.LoadBinBinaryFiles();
            _notificationService.LogDebugMessage("Loading in Binary Other files from disk for upgrade", false);
            ApplicationService.Manifest.LoadOtherBinaryFiles();
            // Paired with InstrumentService.UpgradeFinished, which OnCompletion calls either on
            // the first failure or after the last item.
            InstrumentService.UpgradeStarted();
            PerformUpgrade();
        }

        /// <summary>
        /// Cancel sets IgnoreUpdates and then also unloads the binaries, because it is not
        /// CloseTrios. CloseTrios closes the application without unloading. Close and Ok only
        /// unload. Every path then requests the dialog to close.
        /// </summary>
        private void OnClosePressed(object obj)
        {
            if(CloseButtonText == Resources.Cancel)
            {
                Model.ApplicationService.IgnoreUpdates = true;
            }

            if(CloseButtonText == Resources.CloseTrios)
            {
                ApplicationService.CloseApp();
            }
            else
            {
                Model.NotificationService.LogDebugMessage("Removing Binary Bin files from memory on upgrade Success", false);
                Model.ApplicationService.Manifest.UnloadBinBinaryFiles();
                Model.NotificationService.LogDebugMessage("Removing Binary Other files from memory on upgrade Success", false);
                Model.ApplicationService.Manifest.UnloadOtherFiles();
            }
            RaiseRequestClose(null);
        }

        /// <summary>
        /// Called after a firmware upgrade install (or attempt to)
        /// Checks if installs of all firmware items are done
        /// During upgrade, returns false and updates index
        /// At end of upgrade, returns true and updates appropriate flags
        /// </summary>
        /// <param name="node"> not used? </param>
        /// <param name="status"> Status reported back from a mercuryNode
        /// so we will know if it was successful or if it failed </param>
        private void OnCompletion(IMercuryNode node, MercuryNodeUpgradeStatus status)
        {
            // The callback writes to the item at the current index, so _upgradeIndex must not
            // change between PerformUpgrade starting an item and its completion arriving.
            UpgradeItems[_upgradeIndex].LocalizedStatus = GetLocalizedStatus(status);
            UpgradeItems[_upgradeIndex].Status = status;

            // Any status other than Success ends the chain. The index is left on the failed item,
            // the close button is relabelled to close the application, and the install button
            // becomes Retry.
            if(status != MercuryNodeUpgradeStatus.Success)
            {
                _notificationService.LogErrorMessage(2013, string.Format(Resources.InstallModuleFailed, UpgradeItems[_upgradeIndex].LocalizedName));
                _notificationService.LogDebugMessage(UpgradeItems[_upgradeIndex].LocalizedName + ": Failure Status = " + status);
                HasErrors = true;
                EnableCloseButton = true;
                CloseButtonText = Resources.CloseTrios;
                ShowUpgradeButton = true;
                InstallButtonText = Resources.Retry;
                InstrumentService.UpgradeFinished();
                // The reboot notice is checked on both the failure path and the final success
                // path, so it appears whenever the chain stops.
                if (ApplicationService.Manifest.InstrumentRebootRequired)
                {
                    _notificationService.LogMessage(NotificationLevel.Notify, 2047, Resources.InstrumentRebootRequired, true);
                }
                return;
            }

            _notificationService.LogInfoMessage(2014, string.Format(Resources.CompletedUpgrade, UpgradeItems[_upgradeIndex].LocalizedName));
            _notificationService.LogDebugMessage(UpgradeItems[_upgradeIndex].InstrumentItemName + " upgrade status = " + status);

            // processes next appropriate increment
            _upgradeIndex++;
            // Equivalent to _upgradeIndex < UpgradeItems.Count. With three items, finishing index
            // 2 makes the index 3, and 4 <= 3 is false, so the finishing branch runs.
            if((_upgradeIndex + 1) <= UpgradeItems.Count)
            {
                // PerformUpgrade can call OnCompletion directly when files are missing, so
                // PerformUpgrade and OnCompletion may recurse into each other rather than wait for
                // the instrument.
                PerformUpgrade();
            }
            else
            {
                EnableCloseButton = true;
                CloseButtonText = Resources.Close;
                InstrumentService.UpgradeFinished();
                if (ApplicationService.Manifest.InstrumentRebootRequired)
                {
                    _notificationService.LogMessage(NotificationLevel.Notify, 2047, Resources.InstrumentRebootRequired, true);
                }
            }
        }

        /// <summary>
        /// Starts the install of the single item at _upgradeIndex and returns; the result always
        /// comes back through OnCompletion, either from the instrument or directly when files are
        /// missing.
        /// </summary>
        private void PerformUpgrade()
        {
            UpgradeItems[_upgradeIndex].LocalizedStatus = Resources.Installing;
            UpgradeItems[_upgradeIndex].Status = MercuryNodeUpgradeStatus.InProgress;

            IMercuryNode node;
            MercuryNodeRole nodeRole;
            // Item names that parse as a MercuryNodeRole are node firmware: the node is looked up
            // by role, and its binary and version come from the manifest's per-role BinaryFiles
            // and Versions.
            if (Enum.TryParse(UpgradeItems[_upgradeIndex].InstrumentItemName, out nodeRole))
            {
                node = Model.InstrumentService.Nodes.ToList().Find(n => n.Role == nodeRole) as IMercuryNode;
                _notificationService.LogDebugMessage("Installing " + nodeRole + " arm from version " + node.Version + " to version " + ApplicationService.Manifest.Versions[nodeRole]);
                // With no BinaryFiles loaded, the item is failed at once with NoFileProvided,
                // which stops the chain and offers Retry.
                if (ApplicationService.Manifest.BinaryFiles != null)
                {
                    node.Upgrade(ApplicationService.Manifest.BinaryFiles[nodeRole], ApplicationService.Manifest.Versions[nodeRole], OnCompletion);
                    return;
                }
                else
                {
                    _notificationService.LogDebugMessage("BinaryFiles object NULL!");
                    OnCompletion(node, MercuryNodeUpgradeStatus.NoFileProvided);
                    return;
                }                
            }
            else if (ApplicationService.Manifest.OtherFiles == null)
            {
                _notificationService.LogDebugMessage("OtherFiles object NULL!");
                // For non-node items a missing OtherFiles fails the item with the Node stored on
                // it; that Node is null for the driver and touchscreen items.
                OnCompletion(UpgradeItems[_upgradeIndex].Node, MercuryNodeUpgradeStatus.NoFileProvided);
                return;
            }

            // Handling bootloader
            if (UpgradeItems[_upgradeIndex].InstrumentItemName.Contains("bootloader"))
            {
                // The text before the first dot of the item name is logged as the node name; every
                // bootloader item uses the single bootloader entry of OtherFilesBinary and
                // OtherVersions, and the upgrade runs on the node saved on the item when the
                // dialog opened.
                _notificationService.LogDebugMessage("Installing " + UpgradeItems[_upgradeIndex].InstrumentItemName.Split('.')[0] + " bootloader from version " + UpgradeItems[_upgradeIndex].Node.BootloaderVersion + " to version " + ApplicationService.Manifest.OtherVersions["bootloader"]);
                UpgradeItems[_upgradeIndex].Node.Upgrade(ApplicationService.Manifest.OtherFilesBinary["bootloader"], ApplicationService.Manifest.OtherVersions["bootloader"], OnCompletion);
            }

            // Handling driver
            if (UpgradeItems[_upgradeIndex].InstrumentItemName == "driver")
            {
                UpgradeItems[_upgradeIndex].LocalizedStatus = Resources.Installing;
                UpgradeItems[_upgradeIndex].Status = MercuryNodeUpgradeStatus.InProgress;
                _notificationService.LogDebugMessage("Installing Driver from version " + ApplicationService.ItemsToUpgrade["driver"] + " to version " + ApplicationService.Manifest.OtherVersions["driver"]);
                // The driver and the touchscreen both go through Cortex.Upgrade and differ only in
                // which OtherFilesBinary and OtherVersions entries they pass.
                Model.InstrumentService.Cortex.Upgrade(ApplicationService.Manifest.OtherFilesBinary["driver"], ApplicationService.Manifest.OtherVersions["driver"], OnCompletion);
            }

            // Handling Touchscreen SW
            if (UpgradeItems[_upgradeIndex].InstrumentItemName == "touchscreen")
            {
                UpgradeItems[_upgradeIndex].LocalizedStatus = Resources.Installing;
                UpgradeItems[_upgradeIndex].Status = MercuryNodeUpgradeStatus.InProgress;
                _notificationService.LogDebugMessage("Installing touchscreen from version " + Model.InstrumentService.Cortex.TouchscreenVersion + " to version " + ApplicationService.Manifest.OtherVersions["touchscreen"]);
                Model.InstrumentService.Cortex.Upgrade(ApplicationService.Manifest.OtherFilesBinary["touchscreen"], ApplicationService.Manifest.OtherVersions["touchscreen"], OnCompletion);
            }
        }

        /// <summary>
        /// Resets the button state and the incompatibility flag, then rebuilds the whole item list
        /// on every opening. The order in which ItemsToUpgrade yields its keys becomes the install
        /// order.
        /// </summary>
        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            
            ShowUpgradeButton = true;
            CloseButtonText = Resources.Cancel;
            IsDowngrade = ApplicationService.InstallFilesAreDowngrade;

            // display upgrade items
            _notificationService.LogDebugMessage("Firmware Upgrade window is visible");

            // Check if incompatible with this TRIOS version
            if (_instrumentService.InstrumentProtocolVersion > ApplicationService.ApplicationInstrumentProtocolVersion
                || _instrumentService.Cortex.CommonIDDVersion > ApplicationService.ApplicationCommonInstrumentProtocolVersion)
            {
                Incompatible = true;
                CloseButtonText = Resources.CloseTrios;
                
                if (_instrumentService.InstrumentProtocolVersion > ApplicationService.ApplicationInstrumentProtocolVersion)
                {
                    _notificationService.LogDebugMessage("Current Firmware Protocol " + _instrumentService.InstrumentProtocolVersion + " incompatible with current TRIOS protocol " + ApplicationService.ApplicationInstrumentProtocolVersion + " firmware must be installed or different TRIOS installed");
                }
                else
                {
                    _notificationService.LogDebugMessage("Current Common Firmware Protocol " + _instrumentService.Cortex.CommonIDDVersion + " incompatible with current TRIOS Common protocol " + ApplicationService.ApplicationCommonInstrumentProtocolVersion + " firmware must be installed or different TRIOS installed");
                }
            }

            // Stays true while the dialog is open; OnDialogClosed sets it back to false.
            ApplicationService.Upgrading = true;

            UpgradeItems = new ObservableCollection<IUpgradeItem>();

            foreach (var key in ApplicationService.ItemsToUpgrade.Keys)
            {
                MercuryNodeRole nodeRole;
                if (Enum.TryParse(key, out nodeRole))
                {
                    // Node items are created with a null Node, because PerformUpgrade looks the
                    // node up again by role; their current version comes from the node itself.
                    var naNode = Model.InstrumentService.Nodes.ToList().Find(n => n.Role == nodeRole) as IMercuryNode;
                    UpgradeItems.Add(new UpgradeItem(naNode.LocalizedName, Resources.InstallAvailable, naNode.Version,
                    ApplicationService.Manifest.Versions[nodeRole], key, null));
                }
                else
                {
                    if (key.Contains("bootloader"))
                    {
                        // A bootloader key names its node in the text before the first dot; here
                        // the node is stored on the item, and the current version is the
                        // dictionary value for the key.
                        Enum.TryParse(key.Split('.')[0], out nodeRole);
                        var naNode = Model.InstrumentService.Nodes.ToList().Find(n => n.Role == nodeRole) as IMercuryNode;
                        UpgradeItems.Add(new UpgradeItem(naNode.LocalizedName + " bootloader", Resources.InstallAvailable, ApplicationService.ItemsToUpgrade[key],
                        ApplicationService.Manifest.OtherVersions["bootloader"], key, naNode));
                    }

                    if (key == "driver")
                    {
                        // Driver and touchscreen items take their current version from the
                        // ItemsToUpgrade value and their target from OtherVersions.
                        UpgradeItems.Add(new UpgradeItem(Resources.Driver, Resources.InstallAvailable, ApplicationService.ItemsToUpgrade["driver"],
                            ApplicationService.Manifest.OtherVersions["driver"], key, null));
                    }

                    if (key == "touchscreen")
                    {
                        UpgradeItems.Add(new UpgradeItem(Resources.TouchscreenSoftware, Resources.InstallAvailable, ApplicationService.ItemsToUpgrade["touchscreen"],
                            ApplicationService.Manifest.OtherVersions["touchscreen"], key, null));
                    }
                }
            }

            // A busy instrument gets no install button, and the close button reads Ok, so pressing
            // it unloads the binaries and closes the dialog.
            if (InstrumentService.Cortex.InstrumentIsBusy)
            {
                ShowUpgradeButton = false;
                CloseButtonText = Resources.Ok;
            }
        }

        /// <summary>
        /// _upgradeIndex is reset only here, so a later opening starts from the first item, while a
        /// retry within the same opening keeps the failed position.
        /// </summary>
        public override void OnDialogClosed()
        {
            base.OnDialogClosed();
            _notificationService.LogDebugMessage("Firmware Upgrade window is closed");
            ApplicationService.Upgrading = false;
            _upgradeIndex = 0;
        }

        /// <summary>
        /// Maps an upgrade status to the text shown for an item; statuses without a case here fall
        /// to the unknown-error text.
        /// </summary>
        private string GetLocalizedStatus(MercuryNodeUpgradeStatus status)
        {
            switch (status)
            {
                case MercuryNodeUpgradeStatus.Success:
                    return Resources.InstallComplete;
                case MercuryNodeUpgradeStatus.NoFileProvided:
                    return Resources.MissingFile;
                case MercuryNodeUpgradeStatus.FileNameIncorrect:
                    return Resources.IncorrectFile;
                case MercuryNodeUpgradeStatus.FileContainsOldVersion:
                    return Resources.VersionMismatch;
                case MercuryNodeUpgradeStatus.Failure:
                    return Resources.InstallFailed;
                case MercuryNodeUpgradeStatus.FileContainsBadData:
                    return Resources.CorruptFile;
                case MercuryNodeUpgradeStatus.VersionDataNotFound:
                    return Resources.VersionNotFound;
                case MercuryNodeUpgradeStatus.InProgress:
                    return Resources.AlreadyInProgress;
                case MercuryNodeUpgradeStatus.UnknownType:
                    return Resources.UnknownType;
                case MercuryNodeUpgradeStatus.NotReady:
                    return Resources.FailInstallOffline;
                default:
                    return Resources.UnknownError;
            }
        }

        /// <summary>
        /// Removes the handler added in the constructor so that the Cortex event no longer
        /// references this view model once it is disposed.
        /// </summary>
        public override void Dispose()
        {
            InstrumentService.Cortex.PropertyChanged -= CortexOnPropertyChanged;
            base.Dispose();
        }
    }
}
