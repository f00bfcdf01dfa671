using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Ookii.Dialogs.Wpf;
using CalroVex.BootstrapperUI.Bootstrapper;
using CalroVex.BootstrapperUI.Interfaces;
using CalroVex.BootstrapperUI.Mvvm;
using System.Collections.ObjectModel;

namespace CalroVex.BootstrapperUI.ViewModel
{
    /// <summary>
    /// Simple view model for the application.
    /// </summary>
    public class InstallerWizardViewModel : BindableBase
    {

        /// <summary>
        /// HRESULT returned by the engine when the user cancels; compared against plan and apply
        /// status to report Cancelled instead of Failed.
        /// </summary>
        protected const int E_CANCEL = -2147023294;

        private readonly Dispatcher dispatcher;

        public bool AlreadyInstalled { get; internal set; }

        /// <summary>
        /// Gets the Burn bootstrapper application.
        /// </summary>
        /// <value>The bootstrapper application.</value>
        public BootstrapperApplication Bootstrapper { get; }

        /// <summary>
        /// Gets the command to go back a page.
        /// </summary>
        /// <value>The back command.</value>
        public DelegateCommand BackCommand { get; }

        /// <summary>
        /// Gets the command to cancel the operation.
        /// </summary>
        /// <value>The cancel command.</value>
        public DelegateCommand CancelCommand { get; }

        /// <summary>
        /// Gets or sets the caption of the window.
        /// </summary>
        /// <value>The title.</value>
        public string Caption { get; protected set; } = "Product setup";

        /// <summary>
        /// Gets the command to close the application.
        /// </summary>
        /// <value>The close command.</value>
        public DelegateCommand CloseCommand { get; }

        /// <summary>
        /// Gets the command to start the installation.
        /// </summary>
        /// <value>The install command.</value>
        public DelegateCommand InstallCommand { get; }

        /// <summary>
        /// Gets the command to start the uninstall.
        /// </summary>
        /// <value>The uninstall command.</value>
        public DelegateCommand UninstallCommand { get; }

        /// <summary>
        /// Gets the command to modify an existing install.
        /// </summary>
        /// <value>The modify command.</value>
        public DelegateCommand ModifyCommand { get; }

        /// <summary>
        /// Gets the command to go to the next page.
        /// </summary>
        /// <value>The next command.</value>
        public DelegateCommand NextCommand { get; }

        /// <summary>
        /// Gets the product name of the software being installed or uninstalled.
        /// </summary>
        /// <value>The name of the product.</value>
        public string ProductName { get; protected set; } = "product";

        /// <summary>
        /// Gets the message box service
        /// </summary>
        /// <value>IMessageBoxService</value>
        protected IMessageBoxService MessageBoxService { get; }

        /// <summary>
        /// Gets the launch action being performed.
        /// </summary>
        /// <value>The launch action.</value>
        protected internal LaunchAction Action { get; internal set; }
        protected internal InstallResult InstallResult { get; internal set; }

        private string installFolder = "";

        /// <summary>
        /// Gets the show Browse file dialog command to browse to a folder to install the product in.
        /// </summary>
        /// <value>The browse installation folder command.</value>
        public DelegateCommand InstallFolderBrowseCommand { get; }

        /// <summary>
        /// Filled during detection on a fresh install, with one entry per absent package.
        /// </summary>
        public ObservableCollection<CalroVex.BootstrapperUI.Bootstrapper.Package> PreReqPackage { get; set; } = new ObservableCollection<CalroVex.BootstrapperUI.Bootstrapper.Package>(); 

        public DelegateCommand PreReqPackageList { get; internal set; }

        /// <summary>
        /// Gets the username to register the product to.
        /// </summary>
        /// <value>The username to register the product to.</value>
        public string Username { get { return username; } set {
                username = value;
                RaisePropertyChanged(nameof(Username));
                SetBurnVariable("Username", username);

            } }

        /// <summary>
        /// Gets the company to register the product to.
        /// </summary>
        /// <value>The company to register the product to.</value>
        public string CompanyName { get { return companyName; } set {
                companyName = value;
                RaisePropertyChanged(nameof(CompanyName));
                SetBurnVariable("CompanyName", companyName);
            }
        }

        private const string BurnBundleInstallDirectoryVariable = "InstallDir";

        public const string defaultInstallFolder = "CalroVex";
        public const string defaultDirectory = "[ProgramFiles64Folder]";


        /// <summary>
        /// Gets the folder to install the product in.
        /// </summary>
        /// <value>The folder to install the product in.</value>
        public string InstallFolder {
            get {
                return installFolder;
            }
            set {
                // The engine variable is written only when the value changes, and Plan completion
                // writes it again before Apply.
                if (installFolder != value) {
                    installFolder = value;
                    RaisePropertyChanged(nameof(InstallFolder));
                    SetBurnVariable(BurnBundleInstallDirectoryVariable, installFolder);
                }
            }
        }

        /// <summary>
        /// Gets the license document.
        /// </summary>
        /// <value>FlowDocument</value>
        public FlowDocument LicenseDocument {
            get {
                return licenseDocument;
            }
            set {
                if (licenseDocument != value) {
                    licenseDocument = value;
                    RaisePropertyChanged(nameof(LicenseDocument));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the license is accepted or not.
        /// </summary>
        /// <value>True if accepted, false otherwise.</value>
        public bool LicenseAccepted {
            get {
                return licenseAccepted;
            }
            set {
                if (licenseAccepted != value) {
                    licenseAccepted = value;
                    RaisePropertyChanged(nameof(LicenseAccepted));
                }
            }
        }

        /// <summary>
        /// Gets or sets the current page of the wizard.
        /// </summary>
        /// <value>The current page.</value>
        public WizardPage CurrentPage {
            get {
                return currentPage;
            }
            set {
                if (currentPage != value) {
                    currentPage = value;
                    RaisePropertyChanged(nameof(CurrentPage));
                    InvalidateButtonState();
                }
            }
        }

        /// <summary>
        /// Keys include package-level entries (FeatureKey.FromPackage) as well as per-feature
        /// entries; both kinds drive planning.
        /// </summary>
        internal HashSet<FeatureKey> selectedFeatures = new HashSet<FeatureKey>();
        private bool licenseAccepted;

        /// <summary>
        /// Gets whether the application is busy or not.
        /// </summary>
        /// <value>True if busy, false otherwise.</value>
        public bool IsBusy {
            get {
                return isBusy;
            }
            private set {
                if (isBusy != value) {
                    isBusy = value;
                    RaisePropertyChanged(nameof(IsBusy));
                    InvalidateButtonState();
                }
            }
        }

        /// <summary>
        /// Gets whether the wizard is detecting the system state or not.
        /// </summary>
        /// <value>True if detecting, false otherwise.</value>
        public bool IsDetecting {
            get;
            private set;
        }

        /// <summary>
        /// Gets whole execution complete
        /// </summary>
        /// <value>True if complete , false otherwise.</value>
        public bool IsExecuting {
            get {
                return isExecuting;
            }
            set {
                if (isExecuting != value) {
                    isExecuting = value;
                    RaisePropertyChanged(nameof(IsExecuting));
                    RaisePropertyChanged(nameof(CancelAvailable));
                    RaisePropertyChanged(nameof(CloseAvailable));
                }
            }
        }

        /// <summary>
        /// Gets whole execution complete
        /// </summary>
        /// <value>True if complete , false otherwise.</value>
        public int OverallPercentage {
            get {
                return overallPercentage;
            }
            internal set {
                if (overallPercentage != value) {
                    overallPercentage = value;
                    RaisePropertyChanged(nameof(OverallPercentage));
                }
            }
        }

        /// <summary>
        /// Gets or sets the details text for the progress.
        /// </summary>
        /// <value>The progress details text.</value>
        public string ProgressDetailsText {
            get {
                return progressDetailsText;
            }
            set {
                if (progressDetailsText != value) {
                    progressDetailsText = value;
                    RaisePropertyChanged(nameof(ProgressDetailsText));
                }
            }
        }

        /// <summary>
        /// Gets the progress percentage.
        /// </summary>
        /// <value>The progress percentage.</value>
        public int ProgressPercentage {
            get {
                return progressPercentage;
            }
            internal set {
                if (progressPercentage != value) {
                    progressPercentage = value;
                    RaisePropertyChanged(nameof(ProgressPercentage));
                }
            }
        }

        /// <summary>
        /// Gets or sets the progress title.
        /// </summary>
        /// <value>The progress text.</value>
        public string ProgressText {
            get {
                return progressText;
            }
            set {
                if (progressText != value) {
                    progressText = value;
                    RaisePropertyChanged(nameof(ProgressText));
                }
            }
        }

        private List<ExecuteMsiMessageEventArgs> messages = new List<ExecuteMsiMessageEventArgs>();

        private List<ExecuteProgressEventArgs> executeProgresses = new List<ExecuteProgressEventArgs>();

        private List<ProgressEventArgs> bootstrapperProgresses = new List<ProgressEventArgs>();
        private bool isBusy;
        private bool isExecuting;
        /// <summary>
        /// Volatile because it is set on the UI thread and read from engine callbacks on the engine
        /// thread.
        /// </summary>
        private volatile bool cancelRequested;
        private WizardPage currentPage;
        private FlowDocument licenseDocument;
        private string username;
        private string companyName;
        internal Version relatedBundleVersion;
        private Version bundleVersion;
        private int overallPercentage;
        private string progressDetailsText;
        private int progressPercentage;
        private string progressText;

        public InstallerWizardViewModel(BootstrapperApplication bootstrapper, Dispatcher dispatcher, IMessageBoxService messageBoxService)
            : base(bootstrapper)
        {
            Bootstrapper = bootstrapper;
            this.dispatcher = dispatcher;
            MessageBoxService = messageBoxService;

            IsBusy = true;
            IsDetecting = true;

            Bootstrapper.DetectPackageComplete += Bootstrapper_DetectPackageComplete;
            Bootstrapper.DetectMsiFeature += Bootstrapper_DetectMsiFeature;
            Bootstrapper.PlanPackageBegin += Bootstrapper_PlanPackageBegin;
            Bootstrapper.PlanMsiFeature += Bootstrapper_PlanMsiFeature;
            Bootstrapper.PlanComplete += Bootstrapper_PlanComplete;
            Bootstrapper.DetectRelatedMsiPackage += Bootstrapper_DetectRelatedMsiPackage;
            Bootstrapper.ApplyComplete += Bootstrapper_ApplyComplete;
            Bootstrapper.DetectComplete += Bootstrapper_DetectComplete;
            Bootstrapper.DetectRelatedBundle += Bootstrapper_DetectRelatedBundle;
            Bootstrapper.PlanRelatedBundle += Bootstrapper_PlanRelatedBundle;

            Bootstrapper.ExecutePackageBegin += Bootstrapper_ExecutePackageBegin;
            Bootstrapper.Progress += Bootstrapper_Progress;
            Bootstrapper.ExecuteMsiMessage += Bootstrapper_ExecuteMsiMessage;
            Bootstrapper.ExecuteProgress += Bootstrapper_ExecuteProgress;

            Bootstrapper.ExecuteFilesInUse += Bootstrapper_ExecuteFilesInUse;

            // On the Install path the license must be accepted. Every command is disabled while
            // the wizard is busy, which includes the detection phase.
            InstallCommand = new DelegateCommand(Install, () => !IsBusy && InstallAvailable && (Action != LaunchAction.Install || LicenseAccepted));
            UninstallCommand = new DelegateCommand(Uninstall, () => !IsBusy && UninstallAvailable);
            ModifyCommand = new DelegateCommand(Modify, () => !IsBusy && ModifyAvailable);
            BackCommand = new DelegateCommand(Back, () => !IsBusy && BackAvailable);
            // Next cannot leave the license page on the Install path until the license is
            // accepted.
            NextCommand = new DelegateCommand(Next, () => !IsBusy && NextAvailable && (currentPage != WizardPage.LicenseAgreement || Action != LaunchAction.Install || LicenseAccepted));
            // Disabled after a cancel request so the confirmation dialog cannot be shown again.
            CancelCommand = new DelegateCommand(Cancel, () => CancelAvailable && !cancelRequested);
            CloseCommand = new DelegateCommand(TryClose);
            ShowLogCommand = new DelegateCommand(ShowLog);
            // Runs during construction, so a missing License.rtf resource fails construction of
            // the view model.
            ShowLicense();
            InstallFolderBrowseCommand = new DelegateCommand(ShowFileBrowserDialog);

            Action = Bootstrapper.Command.Action;

            // WixBundleInstalled is non-zero when this same bundle is already registered on the
            // machine.
            if (Bootstrapper.Engine.NumericVariables.Contains("WixBundleInstalled")) 
            {
                AlreadyInstalled = (Bootstrapper.Engine.NumericVariables["WixBundleInstalled"] != 0);
            }

            if (Bootstrapper.Engine.VersionVariables.Contains("WixBundleVersion")) {
                bundleVersion = Bootstrapper.Engine.VersionVariables["WixBundleVersion"] ?? new Version(0, 0, 0, 0);
            }
            else 
            {
                bundleVersion = new Version(0,0,0,0); 
            }


            switch (Action) 
            {
                case LaunchAction.Install:
                    currentPage = WizardPage.Welcome;
                    break;
                case LaunchAction.Modify:
                    currentPage = WizardPage.Modify;
                    break;
                case LaunchAction.Uninstall:
                    currentPage = WizardPage.ReadyToUninstall;
                    break;
                // Any other launch action, such as Help or Layout, is treated as an interactive
                // install.
                default:
                    currentPage = WizardPage.Welcome;
                    Action = LaunchAction.Install;
                    break;
            }

            //Do not use Burn engine's Automatic Mode, we handle that logically on a need basis with custom logic.

            Bootstrapper.Engine.Detect();
        }

        /// <summary>
        /// Loads the license document from the embedded RTF resource.
        /// </summary>
        public void ShowLicense()
		{
            using (Stream stream = typeof(InstallerWizardViewModel).GetTypeInfo().Assembly.GetManifestResourceStream("CalroVex.BootstrapperUI.Resources.License.rtf"))
            {
                var flowDocument = new FlowDocument();
                var tr = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
                tr.Load(stream, DataFormats.Rtf);

                LicenseDocument = flowDocument;
            }
        }

        /// <summary>
        /// Shows the File Browser Dialog to browse for a folder to install the product in.
        /// </summary>
        public void ShowFileBrowserDialog() {
            // Without an existing value, the dialog opens at its default location.
            var basePath = "";
            if (!string.IsNullOrEmpty(InstallFolder))
            {
                // Get the Folder (if ie user has already selected or chosen the sugguestion / default).
                basePath = Path.GetDirectoryName(InstallFolder);
            }

            var folderBrowserDialog = new VistaFolderBrowserDialog
            {
                SelectedPath = basePath
            };

            // The dialog result is ignored, so cancelling the dialog still applies the suffix to
            // its SelectedPath.
            folderBrowserDialog.ShowDialog();
            var folder = folderBrowserDialog.SelectedPath;

            // The product folder is appended unless the chosen path already ends with it. For
            // example, C:\Apps becomes C:\Apps\CalroVex.
            if (!(folder.EndsWith($"{Path.DirectorySeparatorChar}{defaultInstallFolder}", StringComparison.OrdinalIgnoreCase))) {

                folder = Path.Combine(folder, defaultInstallFolder);


            }

            InstallFolder = folder;
        }


        /// <summary>
        /// Gets the command to show log command.
        /// </summary>
        public DelegateCommand ShowLogCommand { get; }

        /// <summary>
        /// Show the built-in log associated with Burn\Bootstrapper if available.
        /// </summary>
        public void ShowLog() 
        {
            try 
            {
                var logFile = this.Engine.StringVariables["WixBundleLog"];
                if (!(string.IsNullOrEmpty(logFile))) {
                    // Opens the log with the file's associated application; the Process object is
                    // only disposed, not waited on.
                    System.Diagnostics.Process.Start(logFile).Dispose();
                }

            }
            catch (Exception ex) {
                this.Engine.Log(LogLevel.Error, string.Format("Critical bootstrapper exception: {0}", ex));

                //No logfile , warn
                MessageBoxService.Show("Failed to show log file.", Caption, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }

        }
        /// <summary>
        /// Gets if the back button should be enabled.
        /// </summary>
        public virtual bool BackAvailable => GetBackPage() != WizardPage.None;

        /// <summary>
        /// Gets if the cancel button should be enabled.
        /// </summary>
        public bool CancelAvailable => IsExecuting;
        /// <summary>
        /// The log link is shown only after a failure, not after a cancel.
        /// </summary>
        public bool LogInfoVisible => InstallResult == InstallResult.Failed;

        /// <summary>
        /// Gets if the close button should be enabled.
        /// </summary>
        public bool CloseAvailable => !IsExecuting;
        /// <summary>
        /// Gets if the install button should be enabled.
        /// </summary>
        public bool InstallAvailable => currentPage == WizardPage.ReadyToInstall;

        /// <summary>
        /// Gets if the modify button should be enabled.
        /// </summary>
        public virtual bool ModifyAvailable => currentPage == WizardPage.Modify && Action == LaunchAction.Modify;

        /// <summary>
        /// Gets if the next button should be enabled.
        /// </summary>
        public virtual bool NextAvailable => GetNextPage() != WizardPage.None;

        /// <summary>
        /// Gets if the uninstall button should be enabled.
        /// </summary>
        public bool UninstallAvailable => (currentPage == WizardPage.ReadyToUninstall || (currentPage == WizardPage.Modify && Action == LaunchAction.Modify));

        /// <summary>
        /// Confirmation is skipped on the Done page, where there is nothing left to cancel.
        /// </summary>
        public bool AllowCancel() => currentPage == WizardPage.Done || MessageBoxService.Show("Are you sure you want to cancel the " + ProductName + " installation?",
            Caption,
            MessageBoxButton.YesNo,
            MessageBoxImage.Warning,
            MessageBoxResult.Yes) == MessageBoxResult.Yes;

        /// <summary>
        /// Cancels the current action.
        /// </summary>
        public void Cancel() {
            // Cancellation only sets a flag; the engine stops at its next progress callback, which
            // returns Cancel.
            if (isBusy && AllowCancel())
                cancelRequested = true;
        }

        /// <summary>
        /// Goes to the previous page.
        /// </summary>
        public void Back() {
            var page = GetBackPage();
            if (page != WizardPage.None) {
                CurrentPage = page;
            }
        }

        /// <summary>
        /// Goes to the next page.
        /// </summary>
        public void Next() {
            var page = GetNextPage();
            if (page != WizardPage.None) {
                CurrentPage = page;
            }
        }

        /// <summary>
        /// Back and Next move through a fixed sequence only on the Install path; Modify and
        /// Uninstall have single pages with no Back or Next.
        /// </summary>
        internal virtual WizardPage GetBackPage() {
            if (Action == LaunchAction.Install) {
                switch (currentPage) {
                case WizardPage.LicenseAgreement:
                        return WizardPage.Welcome;
                    
                case WizardPage.CustomerInformation:
                        return WizardPage.LicenseAgreement;
                    
                case WizardPage.DestinationFolder:
                        return WizardPage.CustomerInformation;
                    
                case WizardPage.ReadyToInstall:
                        return WizardPage.DestinationFolder;
                    
                }
            }
            return WizardPage.None;
        }


        internal virtual WizardPage GetNextPage() {
            if (Action == LaunchAction.Install) {
                switch (currentPage) {
                case WizardPage.Welcome:
                        return WizardPage.LicenseAgreement;
                    
                case WizardPage.LicenseAgreement:
                        return WizardPage.CustomerInformation;
                    
                case WizardPage.CustomerInformation:
                        return WizardPage.DestinationFolder;
                    
                case WizardPage.DestinationFolder:
                        return WizardPage.ReadyToInstall;
                    
                }
            }

            return WizardPage.None;
        }

        /// <summary>
        /// This handler shows the dialog with MessageBox directly, not through MessageBoxService.
        /// Any answer other than OK cancels the operation.
        /// </summary>
        void Bootstrapper_ExecuteFilesInUse(object sender, ExecuteFilesInUseEventArgs executeFilesInUseEventArgs)
        {
            // The header has no line break, so the first file appears on the same line as the
            // header text.
            var fileListBuilder = new StringBuilder("The following files are in use. Please close the applications that are using them.");
            foreach (string currFile in executeFilesInUseEventArgs.Files) 
            {
                fileListBuilder.AppendLine(" - " + currFile);
            }
            if (MessageBox.Show(fileListBuilder.ToString(), "Files In Use", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
            {
                executeFilesInUseEventArgs.Result = Result.Cancel;
            }
        }

        protected Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Engine Engine => Bootstrapper.Engine;

        /// <summary>
        /// Gets the text of the result of the install.
        /// </summary>
        /// <value>The install result text.</value>
        public string InstallResultText {
            get {
                if (Action == LaunchAction.Uninstall) 
                {
                    switch (InstallResult) 
                    {
                        case CalroVex.BootstrapperUI.Bootstrapper.InstallResult.Failed:
                            return "Uninstall failed";
                        case CalroVex.BootstrapperUI.Bootstrapper.InstallResult.Cancelled:
                            return "Uninstall was cancelled";
                        default:
                            return ProductName + " was successfully uninstalled";
                    }
                }
				else 
                {

                    switch (InstallResult) {
                        case CalroVex.BootstrapperUI.Bootstrapper.InstallResult.Failed:
                            return "Installation failed";
                        case CalroVex.BootstrapperUI.Bootstrapper.InstallResult.Cancelled:
                            return "Installation was cancelled";
                        default:
                            return "Installation successfully completed";
                    }
                }
            }
        }

        /// <summary>
        /// Gets the text of the install/uninstall operation.
        /// </summary>
        /// <value>The install text.</value>
        public string InstallText {
            get {
                return Action == LaunchAction.Uninstall ? "Uninstall finished" : "Install finished";
            }
        }

        /// <summary>
        /// Closes the application.
        /// </summary>
        public void Close() {
            dispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
        }

        /// <summary>
        /// Starts the installation.
        /// </summary>
        public void Install() {
            ExecuteAction(LaunchAction.Install);
        }

        /// <summary>
        /// Starts the modify operation.
        /// </summary>
        public void Modify() {
            ExecuteAction(LaunchAction.Modify);
        }

        /// <summary>
        /// Starts the uninstall operation.
        /// </summary>
        public void Uninstall() {
            ExecuteAction(LaunchAction.Uninstall);
        }

        /// <summary>
        /// Returns true only when idle. While busy, a confirmed close becomes a cancel request and
        /// the window stays open until apply completes.
        /// </summary>
        public bool RequestClose() {
            if (AllowCancel()) {
                if (!isBusy) {
                    return true;
                }
                cancelRequested = true;
            }
            return false;
        }

        public void TryClose() {
            if (RequestClose()) {
                Close();
            }
        }

        protected virtual string GetPackageText(string packageId) => "";

        protected bool HasFeature(FeatureKey featureKey) => selectedFeatures.Contains(featureKey);

        /// <summary>
        /// Determines whether the given package should be planned.
        /// </summary>
        /// <param name="packageId">Product Package ID</param>
        /// <returns></returns>
        protected virtual bool ShouldPlanPackage(string packageId) => true;

        protected virtual void UpdateDetectedFeatures() { }

        protected void UpdateFeature(FeatureKey featureKey, bool value) {
            if (value) {
                selectedFeatures.Add(featureKey);
            }
            else {
                selectedFeatures.Remove(featureKey);
            }
        }

        /// <summary>
        /// Runs on the engine thread; all UI state changes are queued to the dispatcher. A
        /// non-negative status leaves InstallResult unchanged.
        /// </summary>
        void Bootstrapper_ApplyComplete(object sender, ApplyCompleteEventArgs e) 
        {
            dispatcher.BeginInvoke(new Action(() => 
            {

                if (e.Status == E_CANCEL)
                    InstallResult = CalroVex.BootstrapperUI.Bootstrapper.InstallResult.Cancelled;
                else if (e.Status < 0)
                    InstallResult = CalroVex.BootstrapperUI.Bootstrapper.InstallResult.Failed;

                // LogInfoVisible has no setter of its own, so it is raised here after
                // InstallResult may have changed.
                RaisePropertyChanged(nameof(LogInfoVisible));
                CurrentPage = WizardPage.Done;
                IsExecuting = false;
                IsBusy = false;

                // In silent or passive runs nothing waits for the Done page, so the application
                // shuts down as soon as apply ends.
                if (Bootstrapper.Command.Display != Display.Full)
                {
                    // If no display, just close when we're done.
                    Close();
                }


            }));
        }

        /// <summary>
        /// Uses Invoke rather than BeginInvoke, so the engine thread waits until the UI has
        /// processed detection before it continues.
        /// </summary>
        void Bootstrapper_DetectComplete(object sender, DetectCompleteEventArgs e) 
        {
            dispatcher.Invoke(HandleDetectComplete);
        }

        /// <summary>
        /// Feature states are only recorded for an existing install of this bundle, so Modify
        /// starts from what is already installed locally.
        /// </summary>
        void Bootstrapper_DetectMsiFeature(object sender, DetectMsiFeatureEventArgs e) {
            if (!AlreadyInstalled)
                return;
            if (e.State == FeatureState.Local)
                selectedFeatures.Add(new FeatureKey(e.PackageId, e.FeatureId));
            else
                selectedFeatures.Remove(new FeatureKey(e.PackageId, e.FeatureId));
        }

        /// <summary>
        /// On a fresh install, only packages that are absent are listed as prerequisites; present
        /// packages are not recorded. On an existing install, the package-level key tracks whether
        /// each package is present.
        /// </summary>
        void Bootstrapper_DetectPackageComplete(object sender, DetectPackageCompleteEventArgs e) 
        {
            var currPackage = new CalroVex.BootstrapperUI.Bootstrapper.Package();

            if (!AlreadyInstalled)
            {
                // Pre-Req

                if (e.State == PackageState.Absent)
                {
                    currPackage.PackageName = GetPackageText(e.PackageId);
                    currPackage.PackageCurrentState = e.State;
                    PreReqPackage.Add(currPackage);
                }
                return;
            }

            if (e.State == PackageState.Present)
                selectedFeatures.Add(FeatureKey.FromPackage(e.PackageId));
            else
                selectedFeatures.Remove(FeatureKey.FromPackage(e.PackageId));
        }

        void Bootstrapper_DetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e) {
            relatedBundleVersion = e.Version;
        }

        /// <summary>
        /// Skipped when this bundle is already installed; otherwise copies the local feature states
        /// of a related MSI product so a major upgrade keeps the same selection.
        /// </summary>
        void Bootstrapper_DetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e) {
            if (AlreadyInstalled)
                return;

            // On a major upgrade, carry over the feature selection of the installed prior version.
            var productCode = e.ProductCode;
            // ProductInstallation reads the product state from Windows Installer on this machine,
            // not from the bundle.
            var productInstallation = new ProductInstallation(productCode);

            if (productInstallation.IsInstalled)
            {
                // The package-level key is what PlanPackageBegin checks to request the package as
                // Present.
                selectedFeatures.Add(FeatureKey.FromPackage(e.PackageId));
                Log($"Migrating features for MajorUpgrade of Package {productCode}");

                foreach (var feature in productInstallation.Features) 
                {
                    if (feature.State == InstallState.Local) {
                        selectedFeatures.Add(new FeatureKey(e.PackageId, feature.FeatureName));
                    } else {
                        selectedFeatures.Remove(new FeatureKey(e.PackageId, feature.FeatureName));
                    }
                }
            }
            else {
                selectedFeatures.Remove(FeatureKey.FromPackage(e.PackageId));
            }
        }

        /// <summary>
        /// Every message is kept in the list. For ActionData, the second data field is used as the
        /// detail text when more than one field is present.
        /// </summary>
        void Bootstrapper_ExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e) 
        {
            dispatcher.BeginInvoke(new Action(() => 
            {

                messages.Add(e);

                if (e.MessageType == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.InstallMessage.ActionData) 
                {
                    if (e.Data?.Count > 1)
                        ProgressDetailsText = e.Data[1];
                }

            }));
        }

        /// <summary>
        /// Resets the per-package progress so the bar does not carry over the previous package's
        /// percentage.
        /// </summary>
        void Bootstrapper_ExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e) 
        {
            dispatcher.BeginInvoke(new Action(() => 
            {

                var packageName = GetPackageText(e.PackageId);

                if (!string.IsNullOrEmpty(packageName))
                    ProgressText = "Processing: " + packageName;
                else
                    ProgressText = "Processing";

                ProgressDetailsText = "";
                ProgressPercentage = 0;
            }));

        }

        /// <summary>
        /// Runs on the engine thread, so the cancel flag is read here directly and returned to Burn
        /// as Result.Cancel; the UI update is queued to the dispatcher.
        /// </summary>
        void Bootstrapper_ExecuteProgress(object sender, ExecuteProgressEventArgs e) 
        {
            if (cancelRequested)
                e.Result = Result.Cancel;

            dispatcher.BeginInvoke(new Action(() => {

                executeProgresses.Add(e);
                OverallPercentage = e.OverallPercentage;
                ProgressPercentage = e.ProgressPercentage;

            }));

        }

        /// <summary>
        /// Apply is started from here on the UI thread, only when both the engine's plan status and
        /// OnPlanComplete are non-negative. A negative value from either skips Apply and goes
        /// straight to the Done page.
        /// </summary>
        void Bootstrapper_PlanComplete(object sender, PlanCompleteEventArgs e) {
            dispatcher.BeginInvoke(new Action(() => 
            {
                var result = e.Status;

                if (result >= 0) 
                { 
                  result = OnPlanComplete();
                    
                    if (result >= 0) 
                    {
                        // Written again just before Apply so the engine gets the folder shown in
                        // the UI, even if the variable was changed after the property was last
                        // set.
                        Engine.StringVariables[BurnBundleInstallDirectoryVariable] = InstallFolder; //Folder Currently selected by the user.
                        Bootstrapper.Engine.Apply(IntPtr.Zero);
                    }
                }

                // Status codes follow HRESULT rules: any negative value is a failure, and E_CANCEL
                // is a failure that is reported as a cancel.
                if (result < 0) 
                {
                    if (result == E_CANCEL)
                        InstallResult = CalroVex.BootstrapperUI.Bootstrapper.InstallResult.Cancelled;
                    else if (result < 0)
                        InstallResult = CalroVex.BootstrapperUI.Bootstrapper.InstallResult.Failed;

                    CurrentPage = WizardPage.Done;
                    IsExecuting = false;
                    IsBusy = false;
                }
            
            }));
        }

        /// <summary>
        /// Not applied for uninstall or for packages excluded by ShouldPlanPackage, so the engine's
        /// default plan is used for those.
        /// </summary>
        void Bootstrapper_PlanMsiFeature(object sender, PlanMsiFeatureEventArgs e) 
        {
            if (Action != LaunchAction.Uninstall && ShouldPlanPackage(e.PackageId)) 
            { 
                if (selectedFeatures.Contains(new FeatureKey(e.PackageId, e.FeatureId)))
                    e.State = FeatureState.Local;
                else
                    e.State = FeatureState.Absent;
            }
        }

        /// <summary>
        /// A package is requested Present when any key for it is selected, including package-level
        /// keys, and Absent otherwise.
        /// </summary>
        void Bootstrapper_PlanPackageBegin(object sender, PlanPackageBeginEventArgs e) 
        {
            if (Action != LaunchAction.Uninstall && ShouldPlanPackage(e.PackageId)) 
            {
                if (selectedFeatures.Any(k => k.PackageId == e.PackageId))
                    e.State = RequestState.Present;
                else
                    e.State = RequestState.Absent;
            }
        }

        /// <summary>
        /// Every related bundle is planned for removal, so the previous bundle is removed when this
        /// one is applied.
        /// </summary>
        void Bootstrapper_PlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e) {
            e.State = RequestState.Absent;
        }

        /// <summary>
        /// Engine-thread callback; only its Result is used, to pass a pending cancel request back
        /// to Burn.
        /// </summary>
        void Bootstrapper_Progress(object sender, ProgressEventArgs e) 
        {
            if (cancelRequested) 
            {
                bootstrapperProgresses.Add(e);
                e.Result = Result.Cancel;
            }
        }

        /// <summary>
        /// Action is set before Plan because the plan callbacks read it to decide whether to
        /// override package and feature states.
        /// </summary>
        internal void ExecuteAction(LaunchAction action) {
            Action = action;
            IsExecuting = true;
            IsBusy = true;

            CurrentPage = WizardPage.Progress;
            ProgressText = "Initializing...";
            ProgressDetailsText = "";

            Bootstrapper.Engine.Plan(action);
        }

        protected virtual int OnPlanComplete()
            => 0;

        /// <summary>
        /// Clears the busy flags first, so commands are enabled again before any dialogs below are
        /// shown.
        /// </summary>
        internal void HandleDetectComplete() {
            IsDetecting = false;
            IsBusy = false;

            UpdateDetectedFeatures();

            // A null name refreshes every binding, including computed properties such as
            // AlreadyInstalled and the *Available flags.
            RaisePropertyChanged(null);

            if (Bootstrapper.Command.Display == Display.Full)
            { 
                //Our Burn application supports silent install, so no UI , Check if the invocation is UI mode.
                //Rest of the function , so this logic happens only on UI mode.

                var rejectLaunch = false;
                // A related bundle with the same version counts as a conflicting install; a higher
                // one is a downgrade and is always refused; a lower one asks whether to upgrade.
                if (relatedBundleVersion != null && !AlreadyInstalled && Action != LaunchAction.Uninstall) {
                    if (relatedBundleVersion == bundleVersion) {
                        if (MessageBoxService.Show("A conflicting version of " + ProductName + " is already installed. Do you want to re-install " + ProductName + " using this installer?",
                        Caption,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Warning,
                        MessageBoxResult.No) == MessageBoxResult.No) {
                            rejectLaunch = true;
                        }

                    }
                    else if (relatedBundleVersion > bundleVersion) { //Downgrade detected
                                                                     //Warn system already has a higher version installed. If installer proceeds it will downgrade the product.

                        MessageBoxService.Show($"A more recent version of {ProductName} is already installed. To downgrade to version {bundleVersion} of {ProductName}, please uninstall the currently installed version of {ProductName} first.",
                        Caption,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning,
                        MessageBoxResult.OK);

                        rejectLaunch = true;

                    } else if (relatedBundleVersion < bundleVersion) {
                        //System has a older copy installed.
                        //Propmt : Do you want to upgrade?.

                        //User Selected NO , So Exit Burn.
                        if (MessageBoxService.Show($"A older version of {ProductName} is already installed. Do you want to upgrade to version {bundleVersion} of {ProductName}?",
                        Caption,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Warning,
                        MessageBoxResult.No) == MessageBoxResult.No) {
                            rejectLaunch = true;
                        }
                    }
                }
                else if (AlreadyInstalled && Action == LaunchAction.Install && InstallResult == 0) {
                    if (MessageBoxService.Show("A same version of " + ProductName + " is already installed. Do you want to modify or uninstall " + ProductName + " ?",
                        Caption,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Warning,
                        MessageBoxResult.No) == MessageBoxResult.No) {
                        rejectLaunch = true;
                    }
                    else {
                        // When the user agrees to modify or uninstall, the wizard switches to the
                        // Modify page instead of starting the install flow.
                        Action = LaunchAction.Modify;
                        CurrentPage = WizardPage.Modify;
                    }
                }
                // A refused launch goes to the Done page marked Cancelled without calling Plan, so
                // the engine never applies anything.
                if (rejectLaunch) {
                    //Set Setup to Cancel
                    InstallResult = CalroVex.BootstrapperUI.Bootstrapper.InstallResult.Cancelled;
                    CurrentPage = WizardPage.Done;
                    return;
                }

      }
            else {
                //Fully unattended, No UI,Just Commandline

                if (Action == LaunchAction.Install || Action == LaunchAction.Uninstall || Action == LaunchAction.Modify)
                {
                    // In unattended mode, planning starts right after detection with the
                    // command-line action; any other action closes the application without
                    // running.
                    ExecuteAction(Action);
                }
                else 
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Besides refreshing all bindings, this prompts WPF to re-run every command's CanExecute
        /// check.
        /// </summary>
        private void InvalidateButtonState() {
            RaisePropertyChanged(null);
            CommandManager.InvalidateRequerySuggested();
        }

        void Log(string v) => this.Bootstrapper.Engine.Log(LogLevel.Standard, v);

        public void SetBurnVariable(string variableName, string value) {
            Engine.StringVariables[variableName] = value;
        }
    }
}
