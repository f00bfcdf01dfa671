/*
 * Presents the scheduled and running tests of the test service and the commands that act on that
 * queue. Sequence files are read into the queue as scheduled tests, or written from the scheduled
 * tests, through file dialogs. Reset opens the sequence reset dialog. Create New adds one test and
 * selects the scheduled rows, and it also runs when the request center sends "OnCreateNew". The
 * two FillField overloads copy one test's field value onto other tests: either a given list, or a
 * range of rows in the filtered view chosen by FillType, with ModifyTest writing each row. A
 * change of RunningStatus raises AbandonEdits and re-filters the view.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Services.Dialogs;
using RequestCenter;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WPF;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public class QueuedViewModel : BaseTestViewModel, IQueuedViewModel, IRequestHandler
    {
        #region private data members

        /// <summary>
        /// Taken from the container via Resolve rather than the constructor; only OnReadSequence
        /// uses it, for the sequence folder path.
        /// </summary>
        private readonly IApplicationService _applicationService;
        private IMercuryInstrument _instrumentService;
        private ISchedulingService _schedulingService;

        #endregion // private data members

        public event EventHandler AbandonEdits;

        public QueuedViewModel(IMercuryInstrument instrumentService, INotificationService notificationService,
                               ISchedulingService schedulingService, IDialogService dialogService)
        {
            _instrumentService = instrumentService ?? throw new ArgumentNullException(nameof(instrumentService));
            NotificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            _schedulingService = schedulingService ?? throw new ArgumentNullException(nameof(schedulingService));
            DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            SaveSequenceCommand = new StrongDelegateCommand<object>(OnSaveSequence, CanSaveSequence);
            ReadSequenceCommand = new DelegateCommand<object>(OnReadSequence, CanReadSequence);
            ResetCommand = new DelegateCommand<object>(OnReset, CanReset);
            CreateNewCommand = new DelegateCommand<object>(OnCreateNew);

            _applicationService = Resolve<IApplicationService>();

            // Registering here lets the request center route requests to HandleRequest from
            // construction on.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }

        public bool HandleRequest(IRequest request)
        {
            // Only the "OnCreateNew" command is acted on, and the returned value stays false in
            // every case.
            var retval = false;

            if (request.Command == "OnCreateNew") OnCreateNew(null);

            return retval;
        }

        protected override bool OnFilter(ITest test)
        {
            return test.Status == MercuryTestStatus.Scheduled || test.Status == MercuryTestStatus.Running;
        }

        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RunningStatus")
            {
                // Listeners are told before the refresh, on whatever thread raised the model
                // event, and receive null event args.
                AbandonEdits?.Invoke(this, null);

                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.Invoke(() => { Tests.View.Refresh(); });
                }
                else
                {
                    Tests.View.Refresh();
                }
            }

            base.Model_OnPropertyChanged(sender, e);
        }

        #region Commands

        /// <summary>
        ///     The save sequence command
        /// </summary>
        public ICommand SaveSequenceCommand { get; private set; }

        /// <summary>
        ///     The read sequence command
        /// </summary>
        public ICommand ReadSequenceCommand { get; private set; }

        /// <summary>
        ///     The reset command
        /// </summary>
        public ICommand ResetCommand { get; private set; }

        /// <summary>
        ///     Gets the create new command.
        /// </summary>
        /// <value>The create new command.</value>
        public ICommand CreateNewCommand { get; private set; }

        #endregion

        #region  Public UI Properties

        public IMercuryInstrument InstrumentService
        {
            get => _instrumentService;
            protected set => RaisePropertyChanged(value, ref _instrumentService, () => InstrumentService);
        }

        public ISchedulingService SchedulingService
        {
            get => _schedulingService;
            protected set => RaisePropertyChanged(value, ref _schedulingService, () => SchedulingService);
        }

        public INotificationService NotificationService { get; protected set; }

        protected IDialogService DialogService { get; }

        #endregion // Public UI Properties

        #region FillField

        /// <summary>
        ///     Fills the field.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="selected">The selected.</param>
        /// <param name="rows">The rows.</param>
        public void FillField(string field, Test selected, System.Collections.Generic.List<Test> rows)
        {
            object value;
            try
            {
                // GetObject reads the named field from the selected test; if it throws, the test
                // object itself becomes the value to write.
                value = selected.GetObject(selected, field);
            }
            catch
            {
                value = selected;
            }

            // Each row in the list, including the selected test if it is there, gets the value, is
            // validated and then receives a fresh ProcedureId.
            foreach (var row in rows)
            {
                // The flag stays set while the value is written and the test validated, and is
                // cleared before the new ProcedureId is assigned.
                row.IsBeingReadFromDisk = true;
                selected.SetObject(row, field, value);

                if (field == "TestType" && row != selected)
                {
                    // Only for these two procedure types is the selected test's procedure
                    // deep-copied into the other rows after a TestType change.
                    if (selected.TestType == MercuryProcedureType.TGA ||
                        selected.TestType == MercuryProcedureType.RheologyMotionOverModulate)
                        ((IDeepCopyableFrom)row.Procedure).CopyFrom(selected.Procedure);
                }

                row.ValidateTest();
                row.IsBeingReadFromDisk = false;
                row.ProcedureId = Guid.NewGuid();
            }
        }

        /// <summary>
        ///     Fills the field.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="selected">The selected.</param>
        /// <param name="fill">The fill.</param>
        public void FillField(string field, Test selected, FillType fill)
        {
            //Get the original item.
            var current = selected;
            var index = 0;
            // Finds the selected test's position in the filtered view; if the test is absent,
            // index ends equal to the number of rows.
            foreach (Test test in Tests.View)
            {
                if (test == selected)
                {
                    break;
                }

                index++;
            }

            // A null selection returns here, after the scan, with nothing changed.
            if (current == null)
                return;

            object value;
            try
            {
                value = selected.GetObject(current, field);
            }
            catch
            {
                value = selected;
            }

            // Example ranges for five rows with the selection at index 2: FillDown covers rows 3
            // to 4, FillUp rows 0 to 1, and ApplyToAll rows 0 to 4, including the selected row.
            var count = ((Tests.View as CollectionView).Count);
            int? start;
            int? stop;
            var incr = 0;
            switch (fill)
            {
                case FillType.FillDownSelectedData:
                    start = index + 1;
                    stop = count;

                    break;
                case FillType.FillUpSelectedData:
                    start = 0;
                    stop = index;

                    break;
                case FillType.ApplyToAllRows:
                    start = 0;
                    stop = count;

                    break;
                case FillType.FillDownAndIncrement:
                {
                    // The value must convert to an integer (Convert.ToInt32 throws otherwise) and
                    // is clamped to 0..MaxPanNumber. Start is the selected row itself, which
                    // ModifyTest writes without renumbering.
                    incr = Convert.ToInt32(value);
                    value = Math.Max(Math.Min(incr, Model.InstrumentService.MaxPanNumber), 0);
                    start = index;
                    stop = count;

                    break;
                }

                case FillType.FillUpAndDecrement:
                {
                    incr = Convert.ToInt32(value);
                    // The written value is the selected number minus its row index, made positive
                    // and clamped; for example, pan 20 at index 3 gives 17.
                    incr = incr - index;
                    value = Math.Max(Math.Min(Math.Abs(incr), Model.InstrumentService.MaxPanNumber), 0);
                    stop = 0;
                    start = index;

                    break;
                }

                default:
                    return;
            }


            // Decrement runs upward from the selected row to row 0, skipping the selected row, so
            // each row is numbered from the row below it, which was already handled.
            if (fill == FillType.FillUpAndDecrement)
            {
                for (var i = start.Value; i >= stop.Value; i--)
                {
                    if (i != start.Value)
                        ModifyTest(i, field, value, current, fill);
                }
            }
            else
            {
                // For all other fill types, rows from start up to stop - 1 are written in view
                // order.
                for (var i = start.Value; i < stop.Value; i++)
                {
                    ModifyTest(i, field, value, current, fill);
                    incr++;
                }
            }
        }

        /// <summary>
        /// Writes one row of a range fill. A Running row is left untouched. Otherwise the field
        /// value is copied, the procedure is deep-copied after a TestType change, the pan number is
        /// renumbered for the increment and decrement fills, and the row is validated and given a
        /// new ProcedureId.
        /// </summary>
        private void ModifyTest(int index, string field, object testObj, Test current, FillType fill)
        {
            var test = (ITest)(Tests.View as CollectionView).GetItemAt(index);

            if (test.Status == MercuryTestStatus.Running)
                return;

            test.IsBeingReadFromDisk = true;
            current.SetObject(test, field, testObj);
            // Unlike the list overload, the procedure is copied here for every test type.
            if (field == "TestType" && test != current)
                ((IDeepCopyableFrom)test.Procedure).CopyFrom(current.Procedure);

            ITest prevTest;

            switch (fill)
            {
                case FillType.FillDownAndIncrement:
                {
                    // The selected row keeps the written value; only rows after it are renumbered.
                    if (test == current)
                        break;

                    // index - 1 never falls below the start row, since the start row breaks out
                    // above. Example with MaxPanNumber 50 and the selected row at pan 49: the next
                    // rows get 50, then 1, then 2. A skipped Running row keeps its number, and the
                    // row after it continues from that number.
                    prevTest = (ITest)(Tests.View as CollectionView).GetItemAt(index - 1);

                    if (prevTest.SamplePanNumber == Model.InstrumentService.MaxPanNumber)
                        test.SamplePanNumber = 1;
                    else
                        test.SamplePanNumber = prevTest.SamplePanNumber + 1;

                    break;
                }

                case FillType.FillUpAndDecrement:
                    // Row index + 1 was handled just before in the upward loop, or is the selected
                    // row itself; pan 1 wraps to MaxPanNumber.
                    prevTest = (ITest)(Tests.View as CollectionView).GetItemAt(index + 1);

                    if (prevTest.SamplePanNumber == 1)
                        test.SamplePanNumber = Model.InstrumentService.MaxPanNumber;
                    else
                        test.SamplePanNumber = prevTest.SamplePanNumber - 1;
                    break;
            }

            test.ValidateTest();
            test.IsBeingReadFromDisk = false;

            test.ProcedureId = Guid.NewGuid();
        }
        #endregion FillField

        private void OnReadSequence(object arg)
        {
            NotificationService.LogDebugButtonPressMessage(
                "Load Sequence button pressed on the Running Queue Context Menu");

            // Sequence files are looked for in the Sequences folder under the all-users instrument
            // path.
            var folder = $"{_applicationService.AllUsersInstrumentPath}\\Sequences";

            // The wrapper receives three delegates: dialog setup, extraction of the chosen file
            // name, and a default result from the modal dialog default result provider.
            var (res, fileName) = WPFDialogWrapper.CreateFromFileDialog(new OpenFileDialog())
                                                  .ShowDialog<string>(dlg =>
                                                                      {
                                                                          dlg.DefaultExt = ".tseq";
                                                                          dlg.Filter = Resources.SequenceFiles + " (.tseq)|*.tseq";
                                                                          dlg.InitialDirectory = folder;
                                                                      },
                                                                      (result, dlg) => dlg.FileName,
                                                                      () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                                                                .Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>()
                                                                                .MercuryCommonViewModels_ViewModel_QueuedViewModel_PromptOpenFileDialogOnReadSequence(
                                                                                     folder));

            // res is a nullable bool, so both false and null leave the queue unchanged; a chosen
            // file is loaded as scheduled tests.
            if (res == true)
                Model.LoadSequenceAsync(MercuryTestStatus.Scheduled, fileName);
        }

        private bool CanReadSequence(object arg)
        {
            return true;
        }

        private void OnSaveSequence(object arg)
        {
            NotificationService.LogDebugButtonPressMessage(
                "Save Sequence button pressed on the Running Queue Context Menu");

            // Unlike the open dialog, no initial directory is set here.
            var (res, fileName) = WPFDialogWrapper.CreateFromFileDialog(new SaveFileDialog())
                                                  .ShowDialog<string>(dlg =>
                                                                      {
                                                                          dlg.DefaultExt = ".tseq";
                                                                          dlg.Filter = Resources.SequenceFiles + " (.tseq)|*.tseq";
                                                                      },
                                                                      (result, dlg) => dlg.FileName,
                                                                      () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                                                                .Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>()
                                                                                .MercuryCommonViewModels_ViewModel_QueuedViewModel_PromptOpenFileDialogOnSaveSequence());

            // Only the tests under the scheduled filter are written to the file.
            if (res == true)
                Model.SaveSequence(FilterType.ScheduledTests, fileName);
        }

        private bool CanSaveSequence(object arg)
        {
            // Saving needs the current user to have the save-procedures setting enabled and the
            // model to have scheduled tests.
            if (!Model.ApplicationService.Guardian.CurrentUser.IsEnabled(
                    SettingConstants.Modify_SaveProceduresSettingGuid))
                return false;

            return Model.HasScheduled;
        }

        private void OnReset(object arg)
        {
            NotificationService.LogDebugButtonPressMessage(
                "Reset Sequence button pressed on the Running Queue Context Menu");
            // The result callback is empty; the reset itself is carried out by the dialog's own
            // view model when OK is pressed.
            DialogService.ShowDialog("SequenceResetDialog",
                                     new DialogParameters($"title={Resources.ResetSequenceOptions}"),
                                     result => { });
        }

        private bool CanReset(object arg)
        {
            // Reset uses the same save-procedures permission as saving, but does not require
            // scheduled tests.
            return Model.ApplicationService.Guardian.CurrentUser.IsEnabled(
                SettingConstants.Modify_SaveProceduresSettingGuid);
        }

        private void OnCreateNew(object arg)
        {
            NotificationService.LogDebugButtonPressMessage("Create new button pressed on the Running Queue Context Menu");

            // The filter type is switched to scheduled tests before one test is created with
            // CreateClear. Afterwards every scheduled test in the model is selected, not only the
            // new one.
            Model.FilterType = FilterType.ScheduledTests;
            Model.CreateClear(1);

            // Select the row
            foreach (var test in Model.Tests)
                if (test.Status == MercuryTestStatus.Scheduled)
                    test.IsSelected = true;
        }

    }
}
