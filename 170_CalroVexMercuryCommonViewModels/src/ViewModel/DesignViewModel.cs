/*
 * Backs the design-queue view: it shows only Designed tests, offers load, save, reset and
 * create-new commands, and copies one cell's value across rows of the current view. A fill reads
 * the value from the chosen test through GetObject. It then picks a range of row indices in
 * Tests.View relative to that test and hands each row to ModifyTest. ModifyTest writes the value,
 * sets pan numbers in the increment and decrement modes, revalidates the row and gives it a new
 * ProcedureId. A DesignStatus change on the model raises AbandonEdits and refreshes the view on
 * the dispatcher thread. Save and reset are gated on the current user's save-procedures
 * permission.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.ThermalResources.Properties;
using Prism.Services.Dialogs;
using CalroVex.MercuryCommonSchedulingService;
using System.ComponentModel;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WPF;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public class DesignViewModel : BaseTestViewModel, IDesignViewModel
    {
        private readonly INotificationService _notificationService;
        private readonly IApplicationService _applicationService;
        private IMercuryInstrument _instrumentService;
        private ISchedulingService _schedulingService;

        /// <summary>
        /// Every dependency is required; a null one throws ArgumentNullException naming it, before
        /// anything is stored, any command is built or any event is subscribed.
        /// </summary>
        public DesignViewModel(IApplicationService applicationService, IMercuryInstrument instrumentService, 
            INotificationService notificationService, ISchedulingService schedulingService, IDialogService dialogService)
        {
            if (applicationService == null) throw new ArgumentNullException("applicationService");
            if (instrumentService == null) throw new ArgumentNullException("instrumentService");
            if (notificationService == null) throw new ArgumentNullException("notificationService");
            if (schedulingService == null) throw new ArgumentNullException("schedulingService");
            if (dialogService == null) throw new ArgumentNullException("dialogService");


            _applicationService = applicationService;
            _instrumentService = instrumentService;
            _notificationService = notificationService;
            _schedulingService = schedulingService;
            _dialogService = dialogService; 

            SaveSequenceCommand = new StrongDelegateCommand<object>(this.OnSaveSequence, this.CanSaveSequence);
            ReadSequenceCommand = new StrongDelegateCommand<object>(this.OnReadSequence, this.CanReadSequence);
            ResetCommand = new StrongDelegateCommand<object>(this.OnReset, this.CanReset);
            CreateNewCommand = new StrongDelegateCommand<object>(this.OnCreateNew);

            // The subscription is made on the scheduling service passed in here, so its pop-up
            // request reaches ScheduleServiceOnPropertyChanged for the life of this view model.
            _schedulingService.PropertyChanged += ScheduleServiceOnPropertyChanged;

        }

        private void ScheduleServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only the add-schedule pop-up property name is acted on; other scheduling-service
            // property changes are ignored, and the dialog's result callback does nothing.
            if (propertyChangedEventArgs.PropertyName == CalroVex.MercuryCommonSchedulingService.SchedulingService.PopUpAddScheduleNotification)
            {
                _dialogService.ShowDialog("ScheduleAddDialog",
                    new DialogParameters($"title={Resources.CalroVexTitle}"), r => { });


            }
        }

        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // there is a backup here in case the view misses the abandon edits command
            if (e.PropertyName == "DesignStatus")
            {
               
                // Copying the delegate to a local before the null check means a handler removed on
                // another thread between the check and the call cannot cause a null invoke;
                // listeners receive null event arguments.
                var tmpAbandonEdits = AbandonEdits;
                tmpAbandonEdits?.Invoke(this, null);

                // Tests.View is bound to the UI, so a refresh requested from a background thread
                // goes through Dispatcher.Invoke, which waits until the refresh has run.
                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.Invoke(() =>
                    {
                        Tests.View.Refresh();
                    });
                }
                else
                    Tests.View.Refresh();

               

                
            }
            // The base handler runs for every property, DesignStatus included, after the local
            // handling.
            base.Model_OnPropertyChanged(sender, e);
        }
        /// <summary>
        /// Only tests whose Status is Designed pass; every other status, Design_Error included, is
        /// hidden from this view.
        /// </summary>
        protected override bool OnFilter(ITest test)
        {
            switch (test.Status)
            {
                case MercuryTestStatus.Designed:
                    return true;
            }
            return false;
        }

        #region Properties

        public ICommand SaveSequenceCommand
        {
            get;
            private set;
        }

        public ICommand ReadSequenceCommand
        {
            get;
            private set;
        }

        public ICommand ResetCommand
        {
            get; private set;
        }

        public ICommand CreateNewCommand
        {
            get; private set;
        }

        public IMercuryInstrument InstrumentService
        {
            get => _instrumentService;
            protected set { RaisePropertyChanged(value, ref this._instrumentService, () => InstrumentService); }
        }

        public ISchedulingService SchedulingService
        {
            get => _schedulingService;
            protected set { RaisePropertyChanged(value, ref this._schedulingService, () => SchedulingService); }
        }

        /// <summary>
        /// Set once in the constructor; used for the schedule-add and sequence-reset dialogs.
        /// </summary>
        private IDialogService _dialogService { get; set; }



        #endregion Properties

        /// <summary>
        /// Copies one field from the selected test to every test in rows, the selected test
        /// included if it is in the list. If GetObject throws, the selected test object itself
        /// becomes the value written. For TestType with a ramp-isothermal or sawtooth selection,
        /// each other row also has its segments cleared and the selected procedure copied in.
        /// </summary>
        public void FillField(string field, Test selected, List<Test> rows)
        {
            object i = null;
            try
            {
                i = selected.GetObject(selected, field);
            }
            catch (Exception e)
            {
                i = selected;
            }


            foreach (Test test in rows)
            {
                test.SetObject(test, field, i);

                if (field == "TestType")
                {
                    if (test != selected) // don't change the current item, only the selected items.
                    {
                        if (selected.TestType == MercuryProcedureType.RampIsothermal ||
                            selected.TestType == MercuryProcedureType.RampIsothermalSawtooth)
                        {
                            test.Procedure.ClearSegments();
                            test.Procedure.CopyFrom(selected.Procedure);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a field across rows of Tests.View relative to the selected test, in the direction
        /// and mode given by fill; any fill value not handled below returns without changes.
        /// </summary>
        public void FillField(string field, Test selected, FillType fill)
        {
            var currentItem = selected;

            // i ends as the position of selected in the view; if it is not found, i equals the
            // item count, so the down modes write nothing and FillUpSelectedData covers every row.
            var i = 0;
            foreach (var x in Tests.View)
            {
                if ((Test)x == selected)
                {
                    break;
                }

                i++;
            }

            // currentItem is the same reference as selected, so this returns when no test is
            // selected, after the search above has walked the whole view.
            if (currentItem == null)
            {
                return;
            }

            object newData = null;
            try
            {
                newData = selected.GetObject(currentItem, field);
            }
            catch (Exception e)
            {
                // As in the list overload, a failing GetObject makes the test object itself the
                // value to write.
                newData = selected;
            }

            int counter = 0;

            // Index access through GetItemAt needs a CollectionView; any other view type ends the
            // fill without changes.
            var view = Tests.View as System.Windows.Data.CollectionView;
            if (view == null)
            {
                return;
            }

            var len = view.Count;
            counter = 0;

            int baseIndex;
            switch (fill)
            {
                default:
                    return;
                case FillType.FillDownSelectedData:
                    // Writes only rows after the selected one; e.g. selected at index 2 in a
                    // five-row view updates indices 3 and 4.
                    baseIndex = i + 1;
                    



                    for (var index = baseIndex; index < len; index++)
                    {
                        ModifyTest(index, field, newData,currentItem, fill);
                        counter++;
                    }
                    return;
                case FillType.FillUpSelectedData:
                    // Writes rows 0 to i-1 above the selected one and leaves the selected row
                    // unchanged.
                    for (var index = 0; index < i; index++)
                    {
                        ModifyTest(index, field, newData, currentItem, fill);
                        counter++;
                    }

                    return;
                case FillType.ApplyToAllRows:
                    // Every row is written, the selected one included, and each is revalidated and
                    // given a new ProcedureId by ModifyTest.
                    for (var index = 0; index < len; index++)
                    {
                        ModifyTest(index, field, newData, currentItem, fill);
                        counter++;
                    }

                    return;
                case FillType.FillDownAndIncrement:

                    // The selected value is converted to int and clamped to 0..MaxPanNumber; e.g.
                    // with MaxPanNumber 110, 120 becomes 110 and -3 becomes 0. The loop starts at
                    // the selected row so it receives the clamped value and each later row can
                    // count on from the row above it.
                    int iData = Convert.ToInt32(newData);
                    newData = Math.Max(Math.Min(iData, 
                                Model.InstrumentService.MaxPanNumber),0);

                    baseIndex = i;

                    for (var index = baseIndex; index < len; index++)
                    {
                        ModifyTest(index, field, newData, currentItem, fill);
                        counter++;
                    }
                    return;
                case FillType.FillUpAndDecrement:

                    // The start value is reduced by the selected row's index, then its absolute
                    // value is clamped to 0..MaxPanNumber; e.g. value 5 at index 2 gives 3, and
                    // value 1 at index 4 gives |1-4| = 3.
                    iData = Convert.ToInt32(newData);
                    iData = iData - i;
                    newData = Math.Max(Math.Min(Math.Abs(iData), 
                        Model.InstrumentService.MaxPanNumber),0);

                    //110->0, 109-> 1, 108->2
                    for (var index = i; index >= 0; index--)
                    {
                        // Rows are visited from the selected one upward, so when ModifyTest reads
                        // index+1 that row already holds its new pan number; the selected row is
                        // skipped and keeps its value. E.g. selected at index 2 with pan 5 gives
                        // row 1 pan 4 and row 0 pan 3.
                        if (index != i)
                        {
                            ModifyTest(index, field, newData, currentItem, fill);
                        }
                    }

                    return;
            }
        }

        /// <summary>
        /// Applies one fill step to the row at index and returns early for rows in Design_Error.
        /// IsBeingReadFromDisk stays true from the write until after ValidateTest, including on the
        /// early return for the selected row in increment mode.
        /// </summary>
        private void ModifyTest(int index, string field, object test, Test current, FillType fill)
        {
            var t = ((Tests.View as System.Windows.Data.CollectionView).GetItemAt(index) as Test);

            // A skipped error row keeps its old pan number, and in the increment and decrement
            // modes the next row still counts from that unchanged number.
            if (t.Status == MercuryTestStatus.Design_Error) // we no longer care if the test is in error.
                return;
            
            t.IsBeingReadFromDisk = true; // kill warnings and erros, we are about to do a full revalidate.  Yes, I know this is a hack, but it is as good as others for now.
            current.SetObject(t, field, test);

            if (field == "TestType" && t != current)
            {
                // Unlike the list overload, the procedure is copied for any new test type, without
                // clearing segments first.
                t.Procedure.CopyFrom(current.Procedure);
            }


            switch (fill)
            {
                case FillType.FillDownAndIncrement:

                    // The selected row keeps its pan number. Returning here also skips the
                    // new ProcedureId below.
                    if (t == current)
                    {
                        t.ValidateTest();
                        t.IsBeingReadFromDisk = false; // put it back to normal operation.
                        return;
                    }

                    // index-1 always exists here: the loop starts at the selected row, which
                    // returned above, so only later rows reach this line. Pan numbers wrap: with
                    // MaxPanNumber 110 the sequence runs 109, 110, 1, 2.
                    var prev = (((Tests.View as System.Windows.Data.CollectionView).GetItemAt(index - 1)) as ITest);

                    if (prev.SamplePanNumber == Model.InstrumentService.MaxPanNumber)
                        t.SamplePanNumber = 1;
                    else
                        t.SamplePanNumber = prev.SamplePanNumber + 1;
                    break;
                case FillType.FillUpAndDecrement:
                    // index+1 is at most the selected row, since the caller walks upward from it
                    // and skips it. Pan numbers wrap the other way: the row above one with pan 1
                    // gets MaxPanNumber, e.g. 110.
                    var next = (((Tests.View as System.Windows.Data.CollectionView).GetItemAt(index + 1)) as ITest);
                    if (next.SamplePanNumber == 1)
                        t.SamplePanNumber = Model.InstrumentService.MaxPanNumber;
                    else
                        t.SamplePanNumber = next.SamplePanNumber - 1;
                    break;
            }

            t.ValidateTest();
            t.IsBeingReadFromDisk = false; // put it back to normal operation.

            // Each row that reaches this line gets a fresh ProcedureId; the selected row in
            // FillDownAndIncrement returned earlier and keeps its own.
            t.ProcedureId = Guid.NewGuid();
        }

        /// <summary>
        /// Raised with null arguments whenever the model's DesignStatus changes, so a listening
        /// view can drop pending edits.
        /// </summary>
        public event System.EventHandler AbandonEdits;

        #region Commands

        private void OnReadSequence(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Load Sequence button pressed on the Design Queue Context Menu");

            // The open dialog starts in the Sequences folder under the all-users instrument path
            // and lists only .tseq files.
            var initialDirectory =
                $"{_applicationService.AllUsersInstrumentPath}\\Sequences";

            var wpfDialog = WPFDialogWrapper.CreateFromFileDialog(new OpenFileDialog());

            // ShowDialog takes a configure action, a selector returning the chosen file name, and
            // a function that obtains a default result from the modal-dialog result provider
            // registry; the dialog result and file name come back as Item1 and Item2.
            var result = wpfDialog.ShowDialog(dlg =>
            {
                dlg.DefaultExt = ".tseq";
                dlg.Filter = $"{Resources.SequenceFiles} (.tseq)|*.tseq";
                dlg.InitialDirectory = initialDirectory;
            }, (res, dlg) => dlg.FileName, () =>
            {
                return ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                    .Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>().
                    MercuryCommonViewModels_ViewModel_DesignViewModel_PromptOpenFileDialogOnReadSequence(initialDirectory);
            });

            var bResult = result.Item1;
            string fileName = result.Item2;
            // A null dialog result counts as cancel; only an explicit true loads the file, with
            // Designed as the target status.
            if (bResult ?? false)
            {
                Model.LoadSequenceAsync(MercuryTestStatus.Designed, fileName);
            }
        }

        private bool CanReadSequence(object arg)
        {
            // Loading a sequence is allowed regardless of user permissions or queue contents.
            return true;
        }

        private void OnSaveSequence(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Save Sequence button pressed on the Design Queue Context Menu");

            var wpfDialog = WPFDialogWrapper.CreateFromFileDialog(new SaveFileDialog());

            // Unlike loading, no initial directory is set on this dialog.
            var result = wpfDialog.ShowDialog(dlg =>
            {
                dlg.DefaultExt = ".tseq";
                dlg.Filter = $"{Resources.SequenceFiles} (.tseq)|*.tseq";
            }, (res, dlg) => dlg.FileName, () =>
            {
                return ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                    .Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>().
                    MercuryCommonViewModels_ViewModel_DesignViewModel_PromptSaveFileDialogOnSaveSequence();
            });

            var bResult = result.Item1;
            string fileName = result.Item2;
            if (bResult ?? false)
            {
                // The design-queue filter is passed explicitly rather than the model's current
                // FilterType.
                Model.SaveSequence(FilterType.DesignQueue, fileName);
            }
        }

        private bool CanSaveSequence(object arg)
        {
            // Saving needs the current user's save-procedures permission and Model.HasDesigned to
            // be true.
            if (!Model.ApplicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid))
            {
                return false;
            }

            return Model.HasDesigned;
        }

        private void OnReset(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Reset Sequence button pressed on the Design Queue Context Menu");

            
            _dialogService.ShowDialog("SequenceResetDialog",
                new DialogParameters($"title={Resources.ResetSequenceOptions}"), r => { });

        }

        private bool CanReset(object arg)
        {
            // Reset needs only the save-procedures permission; unlike saving, it does not check
            // whether any designed tests exist.
            if (!Model.ApplicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid))
            {
                return false;
            }
            return true;
        }

        private void OnCreateNew(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Create new button pressed on the Design Queue Context Menu");

            Model.FilterType = FilterType.DesignQueue;
            Model.CreateClear(1U);

            // After CreateClear, every Designed test in the model is marked selected, not only one
            // just created.
            foreach (ITest test in Model.Tests)
            {
                 if (test.Status == MercuryTestStatus.Designed)
                {
                    test.IsSelected = true;
                }
            }
        }

        



        #endregion Commands
    }
}
