/*
 * Drives the file-manager toolbar's reset and save commands against the shared test service model.
 * Reset opens the sequence-reset dialog and is enabled only when the current filter is the running
 * or design queue and that queue has tests. Save asks for a .tseq file name and passes the current
 * filter to the model's SaveSequence. Model property changes about queue counts, the filter or the
 * test list re-evaluate reset availability, while save availability depends only on the user's
 * save-procedures permission.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Services.Dialogs;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WPF;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public class FileManagerToolbarViewModel : ViewModel<ITestService>, IFileManagerToolbarViewModel
    {
        /// <summary>
        /// Arguments are checked before use; Model must already be set when the body runs, because
        /// its PropertyChanged is subscribed at the end.
        /// </summary>
        public FileManagerToolbarViewModel(IApplicationService applicationService, IExecutionService executionService, 
                                               INotificationService notificationService, IDialogService dialogService)
        {
            if (applicationService == null) throw new System.ArgumentNullException("applicationService");
            if (executionService == null) throw new System.ArgumentNullException("executionService");
            if (notificationService == null) throw new System.ArgumentNullException("notificationService");
            if (dialogService == null) throw new System.ArgumentNullException("dialogService");

            ApplicationService = applicationService;
            ExecutionService = executionService;
            NotificationService = notificationService;
            DialogService = dialogService;

            this.ResetCommand = new StrongDelegateCommand<object>(this.OnReset, this.CanReset);
            // Save uses Prism's DelegateCommand and reset uses StrongDelegateCommand; only reset
            // is re-evaluated when the model changes.
            this.SaveSequenceCommand = new DelegateCommand<object>(this.OnSaveSequenceCommand, this.CanSaveSequenceCommand);

            Model.PropertyChanged += ModelOnPropertyChanged;
        }

        #region Event
        private void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The four property names cover the queue counts, the filter and the test collection
            // that CanReset depends on; each triggers the same re-evaluation, and other names are
            // ignored.
            if (propertyChangedEventArgs.PropertyName == "NumberOfTestsRunningQueue")
            {
                this.AssertCanExecuteChanges();
            }

            if (propertyChangedEventArgs.PropertyName == "NumberOfTestsDesignQueue")
            {
                this.AssertCanExecuteChanges();
            }

            if (propertyChangedEventArgs.PropertyName == nameof(ITestService.FilterType))
            {
                this.AssertCanExecuteChanges();
            }

            if (propertyChangedEventArgs.PropertyName == nameof(ITestService.Tests))
            {
                this.AssertCanExecuteChanges();
            }
        }
        #endregion

        #region Properties

        protected IDialogService DialogService { get; }
        public IExecutionService ExecutionService { get; protected set; }
        public INotificationService NotificationService { get; protected set; }
        public IApplicationService ApplicationService { get; protected set; }
        public ICommand ResetCommand { get; private set; }
        public ICommand SaveSequenceCommand { get; private set; }
        

        public ICommand ViewLoaded { get; protected set; }

        #endregion Properties

        #region Commands

        private void OnReset(object arg)
        {
            NotificationService.LogDebugButtonPressMessage("Reset sequence pressed from file manager toolbar");

            DialogService.ShowDialog("SequenceResetDialog",
                new DialogParameters($"title={Resources.ResetSequenceOptions}"), r => { });
        }

        private bool CanReset(object arg)
        {
            // Any other filter value disables reset. The count checked is for the queue the filter
            // selects, so a non-empty running queue does not enable reset while the design queue
            // is shown and empty.
            var filterType = Model.FilterType;
            switch (filterType)
            {
                case FilterType.RunningQueue: // run queue view.

                    if (Model.GetListFilteredTests(FilterType.RunningQueue).Count > 0)
                    {
                        return true;
                    }

                    break;
                case FilterType.DesignQueue: // design queue view.

                    if (Model.GetListFilteredTests(FilterType.DesignQueue).Count > 0)
                    {
                        return true;
                    }

                    break;
            }

            return false;
        }

        private void  OnSaveSequenceCommand(object arg)
        {
            NotificationService.LogDebugButtonPressMessage("Save Sequence pressed from file manager toolbar");

            // The save dialog is set up here with the default name Sequence and a .tseq filter, so
            // this ShowDialog overload takes no configure action.
            var wpfDialog = WPFDialogWrapper.CreateFromFileDialog(new SaveFileDialog
            {
                FileName = "Sequence",
                DefaultExt = ".tseq",
                Filter = "Sequence files (.tseq)|*.tseq"
            });

            var result = wpfDialog.ShowDialog((res, dlg) => dlg.FileName, () =>
            {
                return ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                       .Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>().
                       MercuryCommonViewModels_ViewModel_FileManagerToolbarViewModel_PromptSaveFileDialogOnSaveSequenceCommand();
            });

            var bResult = result.Item1;
            string fileName = result.Item2;
            // A null result counts as cancel. The current FilterType, not a fixed queue, is logged
            // and passed to SaveSequence with the chosen file name.
            if (bResult ?? false)
            {
                NotificationService.LogDebugButtonPressMessage(
                    $"{Model.FilterType} Sequence saved to {fileName} from the File manager. File: {fileName}");
                Model.SaveSequence(Model.FilterType, fileName);
            }
        }

        private bool CanSaveSequenceCommand(object arg)
        {
            // Only the save-procedures permission is checked; an empty queue does not disable
            // saving.
            var data = Model.ApplicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid);
            return data;
        }

        #endregion Command

        #region Checks

        private void AssertCanExecuteChanges()
        {
            // Only ResetCommand is re-evaluated, with the Dispatcher handed to the re-evaluation
            // call.
            ResetCommand.ReEvaluateCanExecuteCommand(Dispatcher);


        }

        #endregion Checks
    }
}
