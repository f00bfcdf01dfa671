/*
 * Drives a form view for editing the current test of an ITestService model. When a current test
 * appears, it fills in a missing directory and .tri file path, then refreshes IsEnabled and the
 * queue-position title. It also sets up commands for segment editing, Prism dialogs, folder
 * selection and procedure save/load. The constructor subscribes to instrument, Cortex,
 * application-service, user-setting and active-document events and opens a notification-center
 * session; Dispose removes these subscriptions and ends the session. A "BlocklyProcedureLoaded"
 * notification sets a flag, and the next switch to a MercuryExperimentsDoc consumes it by posting
 * "RefreshExperiment".
 */
using Microsoft.Win32;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WPF;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.RenmeDor;
using CalroVex.InstrumentMercury;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.MercuryCommonContainer;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViewModels;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.UIComponents;
using CalroVex.Utils;
using ICommand = System.Windows.Input.ICommand;
using TANotificationCenter;


namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public class FormViewModel : ViewModel<ITestService>, IFormViewModel
    {
        /// <summary>
        /// One-shot flag. It is set on the UI thread by OnProcedureLoaded and cleared by
        /// OnActiveDocumentChanged once the refresh has been posted.
        /// </summary>
        private bool _procedureWasLoadedFromScript = false;
        /// <summary>
        /// Handle returned by startSession. The procedure-loaded observer is registered under it,
        /// and Dispose ends the session with it.
        /// </summary>
        private Int32 _notificationSessionID; 
        private IApplicationService _applicationService;
        private INotificationService _notificationService;
        private IDialogService _dialogService;
        /// <summary>
        /// Makes the startup firmware prompt in ApplicationServicePropertyChanged happen at most
        /// once, on the first ResumeCompleted change.
        /// </summary>
        private bool _seenOnce;
        private IMercuryInstrument _instrumentService;

        private ICalibrationService _calibrationService;

        /// <summary>
        /// Throws ArgumentNullException for any null service before any command or subscription is
        /// created, so a failed construction leaves no event handlers attached.
        /// </summary>
        public FormViewModel(IApplicationService applicationService, ICalibrationService calibrationService, IMercuryInstrument instrumentService, INotificationService notificationService, IDialogService dialogService)
		{
			_applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
			_calibrationService = calibrationService ?? throw new ArgumentNullException(nameof(calibrationService));
			_instrumentService = instrumentService ?? throw new ArgumentNullException(nameof(instrumentService));
			_notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
			_dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
			// Only EditSegments, SignalSelection, SaveProcedure and LoadProcedure get a CanExecute
			// predicate. The first three read the modify/save-procedures permission and are
			// re-queried by AssertCanExecuteChanges.
			EditSegmentsCommand = new StrongDelegateCommand<object>(OnEditSegments, CanEditSegments);
			CancelEditSegmentsCommand = new StrongDelegateCommand<object>(OnCancelEditSegments);
			SignalSelectionCommand = new StrongDelegateCommand<object>(OnSignalSelectionCommand, CanSignalSelectionCommand);
			TokenSelectionCommand = new StrongDelegateCommand<object>(OnTokenSelectButton);
			DefaultFilePathCommand = new StrongDelegateCommand<object>(OnDefaultFilePathCommand);
			SelectFilePathCommand = new StrongDelegateCommand<object>(OnSelectFilePathCommand);
			SaveProcedureCommand = new StrongDelegateCommand<object>(OnSaveProcedureCommand, CanSaveProcedureCommand);
			LoadProcedureCommand = new StrongDelegateCommand<object>(OnLoadProcedureCommand, CanLoadProcedureCommand);
			CreateNewCommand = new StrongDelegateCommand<object>(OnCreateNew);
			// Each handler attached here is detached in Dispose; InstrumentService returns the
			// _instrumentService field assigned just above.
			InstrumentService.PropertyChanged += InstrumentService_PropertyChanged;
            InstrumentService.Cortex.PropertyChanged += Cortex_PropertyChanged;
			_applicationService.PropertyChanged += ApplicationServicePropertyChanged;
			// Lets command enablement follow permission changes of the current user; see
			// CurrentUser_SettingChanged.
			_applicationService.Guardian.CurrentUser.SettingChanged += CurrentUser_SettingChanged;
            Title = GetTitleString();
            ((IDocViewApp) MainApp.App).ActiveDocumentChanged += OnActiveDocumentChanged;
            // The session must exist before addObserver, which registers the observer under its
            // ID.
            _notificationSessionID = NotificationCenter.Manager.startSession();
            NotificationCenter.Manager.addObserver(_notificationSessionID, "BlocklyProcedureLoaded", OnProcedureLoaded); 
        }

        private void OnProcedureLoaded(INotification obj)
        {
            // Dispatcher.Invoke runs the write on the UI thread, where OnActiveDocumentChanged
            // reads the flag. It also blocks the notifying thread until the write is done.
            System.Windows.Application.Current.Dispatcher.Invoke(() => { _procedureWasLoadedFromScript = true; }); 
        }

        /// <summary>
        /// Example: after one procedure load, the first switch to a MercuryExperimentsDoc posts
        /// RefreshExperiment and clears the flag, so a second switch posts nothing. Switches to
        /// other document types leave the flag set.
        /// </summary>
        private void OnActiveDocumentChanged(object sender, DocumentEventArgs e)
        {
            if (e.Document is MercuryExperimentsDoc && _procedureWasLoadedFromScript)
            {
                NotificationCenter.Manager.post("RefreshExperiment", null);
                _procedureWasLoadedFromScript = false;
            }
        }
        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Base handling runs first, then this view model reacts to the model properties that
            // affect its own bindings.
            base.Model_OnPropertyChanged(sender, e);
            switch (e.PropertyName)
            {
                case nameof(Model.Current):
                    {
                        if (Model.Current != null)
                        {
                            // A missing directory is filled from the application default first, so
                            // the path built below uses that default instead of a null directory.
                            if (Model.Current.FileDirectory == null)
                                Model.Current.FileDirectory = _applicationService.DefaultSavePath;
                            // An existing path is kept. Otherwise, with FileDirectory "C:\Data"
                            // and SampleName "Run1" the path becomes "C:\Data\Run1.tri"; with no
                            // sample name, the localized Resources.Default text replaces the name.
                            if (Model.Current.AbsoluteFilePath == null)
                            {
                                if (Model.Current.SampleName == null)
                                    Model.Current.AbsoluteFilePath = Model.Current.FileDirectory + "\\" + Resources.Default + ".tri";
                                else
                                    Model.Current.AbsoluteFilePath = Model.Current.FileDirectory + "\\" + Model.Current.SampleName + ".tri";
                            }
                            // The title is recomputed only when a current test exists. When
                            // Current becomes null, only IsEnabled is re-raised and the old title
                            // stays.
                            RaisePropertyChanged(nameof(IsEnabled));
                            Title = GetTitleString();
                        }
                        else
                        {
                            RaisePropertyChanged(nameof(IsEnabled));
                        }
                        break;
                    }


                case nameof(Model.Tests):
                    {
                        RaisePropertyChanged(nameof(IsEnabled));
                        break;
                    }
                // Re-raised under the same name so views bound to this view model see the model's
                // segment collection change.
                case nameof(Model.CurrentSegmentCollection): //Bubble up CurrentSegmentCollection
                    {
                        RaisePropertyChanged(e.PropertyName);
                        break;
                    }
            }
        }

        public IMercuryInstrument InstrumentService
        {
            get { return _instrumentService; }
            // The protected setter raises change notification through the base helper; Dispose
            // uses it to clear the reference.
            protected set { RaisePropertyChanged( value, ref _instrumentService, ()=> InstrumentService ); }
        }

        public ICalibrationService CalibrationService
        {
            get { return _calibrationService; }
            protected set { RaisePropertyChanged(value, ref _calibrationService, () => CalibrationService); }
        }
        
        /// <summary>
        /// False when there is no current test, when it is running, or when its status is complete
        /// or running; otherwise the form is editable. Change notification is raised on Current,
        /// Tests and Cortex ProcedureRunStatus changes.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                if (Model.Current == null)
                    return false;
                if (Model.Current.IsRunning)
                    return false;
                var status = Model.Current.Status;
                if (status == MercuryTestStatus.STATE_COMPLETE || status == MercuryTestStatus.STATE_RUNNING)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Re-queries CanExecute through the Dispatcher for the three commands whose predicates
        /// read the modify/save permission. LoadProcedure always returns true and so is not
        /// included.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(EditSegmentsCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(SignalSelectionCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(SaveProcedureCommand, Dispatcher);
        }
        /// <summary>
        /// Built anew on each read from the user level, so callers get the mode list for the
        /// current user level and heat-flow type. A change notification is raised when HeatFlowType
        /// changes.
        /// </summary>
        public List<KeyValuePair<MercuryTestMode, string>> TestModeList
        {
            get
            {
                return Model.TriosPluginDelegate.GetModeList(_applicationService.UserLevel);
            }
        }

        #region Commands
        public ICommand EditSegmentsCommand { get; private set; }
        public ICommand CancelEditSegmentsCommand { get; private set; }
        public ICommand SignalSelectionCommand { get; private set; }
        public ICommand TokenSelectionCommand { get; private set; }
        public ICommand CreateNewCommand { get; private set; }
        public ICommand DefaultFilePathCommand { get; private set; }
        public ICommand SelectFilePathCommand { get; private set; }
        public ICommand SaveProcedureCommand { get; private set; }
        public ICommand LoadProcedureCommand { get; private set; }

        /// <summary>
        /// The setter raises a change even when the value is unchanged, unlike Title, which goes
        /// through the ref-field helper.
        /// </summary>
        public GridLength StandardRowHeight
        {
            get { return _standardRowHeight; }
            set
            {
                _standardRowHeight = value;
                RaisePropertyChanged(nameof(StandardRowHeight));
            }
        }

        private string _title;
        private GridLength _standardRowHeight;

        

        public string Title
        {
            get { return _title; }
            set
            {
                RaisePropertyChanged(value, ref _title, () => Title);
            }
        }

        /// <summary>
        /// One command toggles the edit: while editing it applies the main segment collection,
        /// otherwise it starts editing it. Discarding goes through CancelEditSegmentsCommand
        /// instead.
        /// </summary>
        private void OnEditSegments(object arg)
        {
            if (Model.IsEditingSegments)
            {
                _notificationService.LogDebugButtonPressMessage("Apply Segment List pressed from the form view");
                Model.ApplyEdit(SegmentCollection.MainCollection);
            }
            else
            {
                _notificationService.LogDebugButtonPressMessage("Edit Segment List pressed from the form view");
                Model.BeginEdit(SegmentCollection.MainCollection);
            }
        }

        /// <summary>
        /// Uses the same permission check as CanSignalSelectionCommand and CanSaveProcedureCommand,
        /// so all three enable and disable together.
        /// </summary>
        private bool CanEditSegments(object arg)
        {
            return Model.ApplicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid);
        }

        private bool CanSignalSelectionCommand(object arg)
        {
            return Model.ApplicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid);
        }

        private void OnSignalSelectionCommand(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Saved Signal Selection pressed from form view");
            // The title goes in as a "title=..." query-style string; the empty callback means the
            // dialog's result is ignored.
            var parameters = new DialogParameters($"title={Resources.SignalSelection}");
            void SignalSelectionCallBack(IDialogResult r)
            {
            }
            _dialogService.ShowDialog("SignalSelectionDialog", parameters, SignalSelectionCallBack);
        }

        private void OnTokenSelectButton(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Token Selection pressed from form view");
            // Same pattern as the signal-selection dialog, with only the dialog name and title
            // text different.
            var parameters = new DialogParameters($"title={Resources.InsertTemplateToken}");
            void InsertTokenCallBack(IDialogResult r)
            {
            }
            _dialogService.ShowDialog("TokenSelectionDialog", parameters, InsertTokenCallBack);
        }

        private void OnDefaultFilePathCommand(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Default File Path button pressed from form view");
            // Only the directory is reset; AbsoluteFilePath is not rebuilt here.
            Model.Current.FileDirectory = _applicationService.DefaultSavePath;
        }

        private void OnSelectFilePathCommand(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Select File Path button pressed from form view");
            // GetInfo is handed to ShowDialogTAFolderBrowser. It asks the registered
            // default-result provider for a result and directory, based on the browser's
            // InitialDirectory.
            var folderBrowserDialog = new TAFolderBrowser();

            (System.Windows.Forms.DialogResult, string) GetInfo() =>
                ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                    .Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>()
                    .MercuryCommonViewModels_ViewModel_FormViewModel_GetDefaultDirectory(
                        folderBrowserDialog.InitialDirectory
                    );

            // The directory changes only on OK; cancelling leaves FileDirectory as it was.
            if (folderBrowserDialog.ShowDialogTAFolderBrowser(GetInfo) == System.Windows.Forms.DialogResult.OK)
            {
                Model.Current.FileDirectory = folderBrowserDialog.SelectedDirectory;
            }
        }

        private void OnCancelEditSegments(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Cancel Edit Segments pressed from form view");
            // Discards the pending edits to the main segment collection that OnEditSegments
            // started.
            Model.CancelEdit(SegmentCollection.MainCollection);
        }

        private void InstrumentService_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only a HeatFlowType change makes bindings re-read TestModeList; other instrument
            // property changes are ignored.
            if (args.PropertyName == nameof(IMercurySupportsHeatFlowType.HeatFlowType))
                RaisePropertyChanged(nameof(TestModeList));
        }

        private void ApplicationServicePropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == nameof(IApplicationService.ResumeCompleted))
            {
                //Need to make sure this is only handled on startup, because the firmware check does not happen during resume.
                if (!_seenOnce)
                {
                    _seenOnce = true;
                    // The application service is cast to IUpgradeFirmware, so it must implement
                    // that interface or the cast throws InvalidCastException. The prompt also
                    // needs both an available upgrade and the update-firmware permission.
                    if (((IUpgradeFirmware) _applicationService).UpgradeIsAvailable &&
                        _applicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.UpdateFirmwareSetting))
                    {
                        var parameters = new DialogParameters($"title={Resources.FirmwareInstall}");
                        void InstallFirmwareCallback(IDialogResult r)
                        {
                        }
                        // Show is non-modal, and the empty callback ignores the outcome.
                        _dialogService.Show("FirmwareUpgradeDialog", parameters, InstallFirmwareCallback);
                        
                    }
                }

            }
            // Later availability changes prompt only when an upgrade is available, none is in
            // progress, the user holds the firmware permission and updates are not being ignored.
            if (propertyChangedEventArgs.PropertyName == nameof(IUpgradeFirmware.UpgradeIsAvailable))
            {
                if (!((IUpgradeFirmware) _applicationService).UpgradeIsAvailable)
                    return;
                if (((IUpgradeFirmware) _applicationService).Upgrading)
                    return;
                if (_applicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.UpdateFirmwareSetting))
                {
                    if (!((IUpgradeFirmware) _applicationService).IgnoreUpdates)
                    {
                        // BeginInvoke queues the dialog on the UI thread without blocking the code
                        // that raised the property change.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(
                            () =>
                            {
                                var parameters = new DialogParameters($"title={Resources.FirmwareInstall}");
                                void InstallFirmwareCallback(IDialogResult r)
                                {
                                }
                                _dialogService.Show("FirmwareUpgradeDialog", parameters, InstallFirmwareCallback);

                            }));
                    }
                }
            }
        }

        private bool CanSaveProcedureCommand(object arg)
        {
            return Model.ApplicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid);
        }

        /// <summary>
        /// The wrapper's third lambda supplies a default result through the registered provider.
        /// The second lambda reads the file name whatever the outcome.
        /// </summary>
        private void OnSaveProcedureCommand(object arg)
        {
            (bool? Result, string FileName) resultInfo = WPFDialogWrapper.CreateFromFileDialog(new Microsoft.Win32.SaveFileDialog())
                .ShowDialog(
                    //Action to apply to the existing object before display
                    dlg =>
                    {
                        dlg.FileName = "Procedure"; // Default file name
                        dlg.DefaultExt = ".tprc"; // Default file extension
                        dlg.Filter = "Procedure files (.tprc)|*.tprc"; // Filter files by extension
                    },
                    //Get the data out of the dialog whether it passed or not
                    (res, dlg) => dlg.FileName,
                    //Dialog creator
                    () => ModalDialogDefaultResultProviderLocatorSingleton
                        .Instance.Get()
                        .Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>()
                        .MercuryCommonViewModels_ViewModel_FormViewModel_PromptSaveFileDialogOnSaveProcedureCommand()
                );
            // A null or false result counts as cancel, so nothing is logged or saved unless the
            // user confirmed.
            if (resultInfo.Result.GetValueOrDefault())
            {
                _notificationService.LogDebugButtonPressMessage("Save Procedure button pressed from form view");
                Model.SaveProcedure(resultInfo.FileName);
            }
        }

        private bool CanLoadProcedureCommand(object arg)
        {
            // Always true, so loading a procedure is not gated by the modify/save permission.
            return true;
        }

        private void OnLoadProcedureCommand(object arg)
        {
            (bool? Result, string FileName) resultInfo = WPFDialogWrapper.CreateFromFileDialog(new Microsoft.Win32.OpenFileDialog())
                .ShowDialog(
                    //Action to apply to the existing object before display
                    dlg =>
                    {
                        dlg.DefaultExt = ".tprc"; // Default file extension
                        dlg.Filter = "Procedure Files (.tprc)|*.tprc"; // Filter files by extension
                    },
                    //Get the data out of the dialog whether it passed or not
                    (res, dlg) => dlg.FileName,
                    //Dialog creator
                    () => ModalDialogDefaultResultProviderLocatorSingleton
                        .Instance.Get()
                        .Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>()
                        .MercuryCommonViewModels_ViewModel_FormViewModel_PromptOpenFileDialogOnLoadProcedureCommand()
                );
            // As with saving, a null or false result skips logging and loading.
            if (resultInfo.Result.GetValueOrDefault())
            {
                _notificationService.LogDebugButtonPressMessage("Load Procedure button pressed from form view");
                Model.LoadProcedure(resultInfo.FileName);
            }

        }

        private void OnCreateNew(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Create new button pressed on the Form View");
            // Connected instruments get the Running queue, otherwise the Design queue, before the
            // list is recreated.
            Model.FilterType = Model.InstrumentService.IsConnected ? FilterType.Running : FilterType.Design;

            // CreateClear is called with one as its argument before the selection pass below.
            Model.CreateClear(1u);
            foreach (var test in Model.Tests)
            {
                // Selection compares each test's Status cast to int against 1 for Running or 0 for
                // Design. Example: under Running, only tests whose status has numeric value 1
                // become selected.
                var filterIsLive = Model.FilterType == FilterType.Running ? 1 : 0;
                if ((int)test.Status == filterIsLive)
                    test.IsSelected = true;
            }
        }
        #endregion


        string GetTitleString()
        {
            // With several tests flagged IsCurrent, the loop keeps the last one in the filtered
            // list.
            List<ITest> RunsInEditor = Model.GetListFilteredTests(Model.FilterType);
            ITest run = null;
            foreach (var testRun in RunsInEditor.Where(r => r.IsCurrent))
                run = testRun;
            // An empty title is used when no test in the filtered list is current.
            if (run == null)
                return "";
            switch (Model.FilterType)
            {
                // Positions are 1-based: a current test third in the Design list gives
                // RunInDesignQueue formatted with 3. Filter types not listed also give an empty
                // title.
                case FilterType.Design: return string.Format(Resources.RunInDesignQueue, RunsInEditor.IndexOf(run) + 1);
                case FilterType.Running: return string.Format(Resources.RunInRunningQueue, RunsInEditor.IndexOf(run) + 1);
                case FilterType.Incomplete: return string.Format(Resources.RunInIncompleteQueue, RunsInEditor.IndexOf(run) + 1);
                default: return "";
            }
        }
        
        public override void Dispose()
        {
            // Base cleanup runs first. The null checks mean a second Dispose skips the service
            // unsubscriptions, but the document unsubscription and endSession run again.
            base.Dispose();
            if (_applicationService != null)
            {
                _applicationService.PropertyChanged -= ApplicationServicePropertyChanged;
                // The Guardian handler is removed before _applicationService is cleared, since
                // reaching it needs the service reference.
                _applicationService.Guardian.CurrentUser.SettingChanged -= CurrentUser_SettingChanged;
                _applicationService = null;
            }

            if (InstrumentService != null)
            {
                _instrumentService.PropertyChanged -= InstrumentService_PropertyChanged;
                _instrumentService.Cortex.PropertyChanged -= Cortex_PropertyChanged;
                // Cleared through the property setter, so a change notification is raised for
                // InstrumentService.
                InstrumentService = null;
            }

            ((IDocViewApp) MainApp.App).ActiveDocumentChanged -= OnActiveDocumentChanged; 
            // Ends the session opened in the constructor, which carries the procedure-loaded
            // observer.
            NotificationCenter.Manager.endSession(_notificationSessionID);

        }
        private void Cortex_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The property name is matched as a literal string. A change in the procedure run
            // status can flip IsEnabled, so bindings re-read it.
            if (args.PropertyName == "ProcedureRunStatus")
            {
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        private void CurrentUser_SettingChanged(object sender, ISettingChangedArgs args)
        {
            // Only the modify/save-procedures setting feeds the command predicates, so other
            // setting changes leave CanExecute untouched.
            if (args.NewSetting.ItemId == SettingConstants.Modify_SaveProceduresSettingGuid)
            {
                AssertCanExecuteChanges();
            }
        }
    }
}
