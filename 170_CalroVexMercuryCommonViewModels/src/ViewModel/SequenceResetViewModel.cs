/*
 * Drives the sequence reset dialog. The user picks one main action (delete all, delete all except
 * selected, delete all except scheduled, or create) and, for create, a sub-action (clear, append
 * or insert) with a count. The selection commands store their string argument in MainSelection and
 * SubSelection, and OK runs the matching model method before closing the dialog. Opening the
 * dialog resets every choice and checks the first delete action that has tests to act on, falling
 * back to Create. EnableOk follows EnableSubCommands and NumberToCreate, and a change of the
 * model's Current re-evaluates the sub-selection command.
 */
using Prism.Commands;
using Prism.Services.Dialogs;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public class SequenceResetViewModel : DialogAwareViewModel<ITestService>, ISequenceResetViewModel
    {
        /// <summary>
        /// These initial values are overwritten each time OnDialogOpened runs.
        /// </summary>
        private bool _enableOk = true;
        private bool _enableSubCommands;
        private uint _numberToCreate;
        private bool _deleteAllChecked = true;
        private bool _deleteAllExceptSelectedChecked = true;
        private bool _deleteAllExceptScheduledChecked = true;
        private bool _createChecked = true;
        private bool _clearChecked = true;
        private bool _appendChecked = true;
        private bool _insertChecked = true;
        private string MainSelection = "DeleteAll";
        private string SubSelection = "Clear";

        public SequenceResetViewModel()
        {
            OkCommand = new StrongDelegateCommand<object>(OnOk, CanOk);
            CancelCommand = new StrongDelegateCommand<object>(OnCancel);
            MainSelctionCommand = new StrongDelegateCommand<object>(OnMainSelection, CanMainSelection);
            SubSelctionCommand = new StrongDelegateCommand<object>(OnSubSelection, CanSubSelection);
            // A task is started for each model property change; only "Current" leads to
            // re-evaluation, which decides whether Insert is allowed.
            Model.PropertyChanged += (sender, args) =>
            {
                _ = Task.Factory.StartNew(() =>
                  {
                      if (args.PropertyName == "Current")
                      {
                          AssertCanExecuteChanges();
                      }    
                  });
            };  
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);

            // A zero count with Create chosen leaves OK disabled until a count is entered.
            NumberToCreate = 0;

            // set upfront the defaults ahead of time
            ClearChecked = true;
            AppendChecked = false;
            InsertChecked = false;
            // Clear is the default sub-action each time the dialog opens, whichever main action
            // ends up chosen.
            OnSubSelection("Clear");

            // turn off all radio selections
            DeleteAllChecked = false;
            // All main options are cleared first, so only the one picked below ends up checked.
            DeleteAllExceptSelectedChecked = false;
            DeleteAllExceptScheduledChecked = false;
            CreateChecked = false;

            // now turn on the most appropriate, taking into account which radio buttons are disable/enabled
            if (CanMainSelection("DeleteAll"))
            {
                // Delete options are tried in this order, and the first with a non-zero count
                // wins. When all counts are zero, Create is chosen and EnableSubCommands becomes
                // true; with NumberToCreate at 0, OK is then disabled.
                DeleteAllChecked = true;
                OnMainSelection("DeleteAll");
            }
            else if (CanMainSelection("DeleteAllExceptSelected"))
            {
                DeleteAllExceptSelectedChecked = true;
                OnMainSelection("DeleteAllExceptSelected");
            }
            else if (CanMainSelection("DeleteAllExceptScheduled"))
            {
                DeleteAllExceptScheduledChecked = true;
                OnMainSelection("DeleteAllExceptScheduled");
            }
            else
            {
                CreateChecked = true;
                OnMainSelection("Create");
            }

            // Setting the IsChecked explicitly requires us to re-evaluate teh can excute, otherwise
            // it will not be called due to race condition
            if (MainSelctionCommand is StrongDelegateCommand<object> c)
            {
                // Forces the radio buttons' enabled states to be requeried after the checked flags
                // were set directly.
                c.RaiseCanExecuteChanged();
            }
        }

        public ICommand OkCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand MainSelctionCommand { get; private set; }

        public ICommand SubSelctionCommand { get; private set; }

        #region  Public UI Properties

        public bool EnableSubCommands
        {
            get => _enableSubCommands;
            private set
            {
                RaisePropertyChanged(value, ref _enableSubCommands, () => EnableSubCommands);
                // Example: Create with NumberToCreate 0 gives EnableOk false, and with 3 gives
                // true; any delete action gives true whatever the count.
                EnableOk = !_enableSubCommands || NumberToCreate != 0;
            }
        }

        public bool EnableOk
        {
            get => _enableOk;
            private set => RaisePropertyChanged(value, ref _enableOk, () => EnableOk);
        }

        public uint NumberToCreate
        {
            get => _numberToCreate;
            set
            {
                RaisePropertyChanged(value, ref _numberToCreate, () => NumberToCreate);
                // Both setters recompute EnableOk, so the order in which the count and the main
                // action change does not matter.
                EnableOk = !EnableSubCommands || _numberToCreate != 0;
            }
        }

        public bool DeleteAllChecked
        {
            get => _deleteAllChecked;
            set =>  RaisePropertyChanged(value, ref _deleteAllChecked, () => DeleteAllChecked);
        }

        public bool DeleteAllExceptSelectedChecked
        {
            get => _deleteAllExceptSelectedChecked;
            set => RaisePropertyChanged(value, ref _deleteAllExceptSelectedChecked, () => DeleteAllExceptSelectedChecked);
        }

        public bool DeleteAllExceptScheduledChecked
        {
            get => _deleteAllExceptScheduledChecked;
            set => RaisePropertyChanged(value, ref _deleteAllExceptScheduledChecked, () => DeleteAllExceptScheduledChecked);
        }

        public bool CreateChecked
        {
            get => _createChecked;
            set => RaisePropertyChanged(value, ref _createChecked, () => CreateChecked);
        }

        public bool ClearChecked
        {
            get => _clearChecked;
            set => RaisePropertyChanged(value, ref _clearChecked, () => ClearChecked);
        }

        public bool AppendChecked
        {
            get => _appendChecked;
            set => RaisePropertyChanged(value, ref _appendChecked, () => AppendChecked);
        }

        public bool InsertChecked
        {
            get => _insertChecked;
            set => RaisePropertyChanged(value, ref _insertChecked, () => InsertChecked);
        }
        #endregion // Public UI Properties

        /// <summary>
        /// Each delete option is available only while the model has at least one test it would
        /// delete; Create and any other argument are always allowed.
        /// </summary>
        private bool CanMainSelection(object arg)
        {
            switch (arg as string)
            {
                case "DeleteAll":
                    return Model.CountAll() > 0;
                case "DeleteAllExceptSelected":
                    return Model.CountAllExceptSelected() > 0;
                case "DeleteAllExceptScheduled":
                    return Model.CountAllExceptScheduled() > 0;
                default:
                    return true;
            }
        }

        private void OnMainSelection(object arg)
        {
            MainSelection = (string)arg;
            EnableSubCommands = MainSelection == "Create";
        }

        /// <summary>
        /// Insert needs a current test that is not running; Clear and Append are always allowed.
        /// </summary>
        private bool CanSubSelection(object arg)
        {
            if ((string)arg == "Insert")
                if (Model.Current == null || Model.Current.Status == MercuryTestStatus.Running)
                    return false;
            return true;
        }

        private void OnSubSelection(object arg)
        {
            SubSelection = (string)arg;
        }

        /// <summary>
        /// Places no condition on OK; the EnableOk property is the only gate computed here.
        /// </summary>
        private bool CanOk(object arg)
        {
            return true;
        }

        private void OnOk(object arg)
        {
            // An unknown main or sub selection runs no model method, but the dialog still closes.
            switch (MainSelection)
            {
                case "DeleteAll":
                    Model.DeleteAll();
                    break;

                case "DeleteAllExceptSelected":
                    Model.DeleteAllExceptSelected();
                    break;

                case "DeleteAllExceptScheduled":
                    Model.DeleteAllExceptScheduled();
                    break;

                case "Create":
                    switch (SubSelection)
                    {
                        case "Clear": Model.CreateClear(NumberToCreate); break;
                        case "Append": Model.CreateAppend(NumberToCreate); break;
                        case "Insert": Model.CreateInsert(NumberToCreate); break;
                    }
                    break;
            }
            // Closes with a null result, the same as Cancel.
            RaiseRequestClose(null);
        }

        private void OnCancel(object arg)
        {
            RaiseRequestClose(null);
        }

        private void AssertCanExecuteChanges()
        {
            // The helper is given the Dispatcher because this runs on the background task started
            // by the model's PropertyChanged handler.
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(SubSelctionCommand, Dispatcher);
        }
    }
}
