/*
 * Drives editing of the segments of the procedure that is currently running. Its commands begin or
 * apply an edit of the running segment collection, cancel that edit, skip through the execution
 * service, switch the view context, or open a segment selection dialog. Whether editing is
 * possible depends on the execution service's run status, the user's permission and errors in the
 * running segments. Changes to the run status and to the model's running collection are therefore
 * watched, and they re-evaluate the edit command and raise the derived IsRunning and AllowEdit
 * properties.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    internal class RunningMethodCustomViewModel : ViewModel<ITestService>, IRunningMethodCustomViewModel
    {
        public IExecutionService ExecutionService { get; protected set; }

        public INotificationService NotificationService { get; protected set; }

        public IDialogService DialogService { get; }

        public ICommand EditCommand { get; private set; }

        public ICommand SkipCommand => ExecutionService.Skip;

        public ICommand CancelCommand { get; private set; }

        public ICommand ShowProcedureCommand { get; private set; }

        public ICommand PopupSegmentsCommand { get; private set; }

        /// <summary>
        /// True while the model holds a running segment collection; it is raised again whenever
        /// that collection changes.
        /// </summary>
        public bool IsRunning => Model.RunningSegmentCollection != null;

        public bool AllowEdit => ExecutionService.ProcedureRunStatus == Thermal.Mercury.InstrumentSupport.MercuryProcedureRunStatus.ProcedureStatusRunning;


        public RunningMethodCustomViewModel()
        {
            EditCommand = new StrongDelegateCommand<object>(OnEdit, CanEdit);
            CancelCommand = new StrongDelegateCommand<object>(OnCancel, CanCancel);
            ShowProcedureCommand = new StrongDelegateCommand<object>(OnShowProcedureCommand);
            PopupSegmentsCommand = new StrongDelegateCommand<object>(OnPopupSegments, CanPopupSegments);
            NotificationService = Resolve<INotificationService>();
            ExecutionService = Resolve<IExecutionService>();
            DialogService = Resolve<IDialogService>();
            // These two subscriptions let EditCommand and AllowEdit follow changes to the run
            // status and to the running segment collection.
            ExecutionService.PropertyChanged += ExecutionService_PropertyChanged;
            Model.PropertyChanged += ModelOnPropertyChanged;
        }

        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var modelPropertyName = propertyChangedEventArgs.PropertyName;
            if (modelPropertyName == nameof(Model.RunningSegmentCollection))
            {
                StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(EditCommand, Dispatcher);
            }
        }

        private void ExecutionService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The work runs on a task rather than in the event handler itself, and the command
            // re-evaluation helper is passed the Dispatcher.
            Task.Factory.StartNew(() =>
            {
                if (e.PropertyName == nameof(ExecutionService.ProcedureRunStatus))
                {
                    RaisePropertyChanged(nameof(AllowEdit));
                    StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(EditCommand, Dispatcher);
                }
            });
        }

        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);

            if (e.PropertyName == nameof(ITestService.RunningSegmentCollection))
            {
                RaisePropertyChanged(nameof(IsRunning));
            }
        }

        private void OnEdit(object arg)
        {

            // A press while the running segments are being edited applies the edit, and any other
            // press starts one. No procedure validation happens here; instead CanEdit blocks the
            // command while any running segment has errors.
            if (Model.IsEditingRunningSegments)
            {
                NotificationService.LogDebugButtonPressMessage("Apply Segment List pressed on Modify Running Method in the Control Panel");
                Model.ApplyEdit(SegmentCollection.Running);
            }
            else
            {
                NotificationService.LogDebugButtonPressMessage("Edit Segment List pressed on Modify Running Method in the Control Panel");
                Model.BeginEdit(SegmentCollection.Running);
            }
        }

        private bool CanEdit(object arg)
        {
            // A running segment with errors disables editing, so an invalid list cannot be
            // applied. Otherwise the current user needs the modify-running-method setting and the
            // procedure must be running; with no running collection, only the permission and the
            // run status count.
            if (Model.RunningSegmentCollection != null && Model.RunningSegmentCollection.Any(x => x.HasErrors))
                return false;
            return Model.ApplicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSettingGuid) && ExecutionService.ProcedureRunStatus == Thermal.Mercury.InstrumentSupport.MercuryProcedureRunStatus.ProcedureStatusRunning;
        }

        private void OnCancel(object arg)
        {
            NotificationService.LogDebugButtonPressMessage("Cancel Modify Segment List pressed on Modify Running Method in the Control Panel");
            // Discards the pending edit of the running collection.
            Model.CancelEdit(SegmentCollection.Running);
        }

        private bool CanCancel(object arg)
        {
            return true;
        }

        private void OnShowProcedureCommand(object arg)
        {
            // Switches the application's view context to the experiments view.
            Model.ApplicationService.SetTriosViewContext("Experiments");
        }

        private void OnPopupSegments(object arg)
        {
            // Opens the segment selection dialog, passing its title as a dialog parameter.
            DialogService.ShowDialog("RunningMethodSegmentSelectionDialog", new DialogParameters("title=" + Resources.SelectSegments), r =>
            {
              
            });
        }

        private bool CanPopupSegments(object arg)
        {
            return true;
        }
    }
}
