/*
 * Keeps an observable list of schedule items for one instrument, saves it to a binary file named
 * after the instrument's serial number, and reacts when an item reports that its scheduled time
 * has occurred. The commands and PopUpAddNewSchedule fill ItemToSchedule and the tests to save,
 * then raise the PopUpAddSchedule notification. OnApplyItemToList writes the sequence file and
 * adds the item to the list. Adding or removing items hooks or unhooks each item's PropertyChanged
 * handler, checks time conflicts and rewrites the list file. A due test-sequence item is loaded
 * into the test queue and the instrument is started, sometimes after a yes/no prompt and a bounded
 * wait for a procedure ID.
 */
using Immutable2;
using global::System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using Prism.Regions;
using CalroVex.Common.General;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using IVeryFastSerializable = CalroVex.CommonComponents.General.FastSerialization.IVeryFastSerializable;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using ThermalResources = CalroVex.ThermalResources;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.MercuryCommonSchedulingService
{
    /// <summary>
    /// Takes the instrument, test and execution services through the constructor and resolves the
    /// notification and application services itself.
    /// </summary>
    public class SchedulingService : SelfService<ISchedulingService>, ISchedulingService
    {
        public static string SchedulingTestSequenceExtension = ".tsseq";
        public static string SchedulingWeightCalExtension = ".swcal";
        public static string SchedulingListExtension = ".slist";
        public static string PopUpAddScheduleNotification="PopUpAddSchedule";
        public static string ScheduleItemsNotification = "ScheduleItems";
        /// <summary>
        /// Serializes StartInstrumentIfNecessary, so two items that come due together cannot poll
        /// and call Start at the same time.
        /// </summary>
        readonly object _startQueueLockObject = new object();
        protected readonly INotificationService NotificationService;
        protected readonly IMercuryInstrument InstrumentService;

        protected readonly IApplicationService ApplicationService;

        readonly IExecutionService _executionService;
        readonly ITestService _testService;

        /// <summary>
        /// Backing field whose CollectionChanged handler must move with it; only the ScheduledItems
        /// setter replaces it.
        /// </summary>
        ObservableCollection<IScheduleItem> _scheduledItems;

        IScheduleItem _itemToSchedule;

        /// <summary>
        /// Set by PopUpAddNewSchedule and the two test-service commands, and read by
        /// OnApplyItemToList, so a popup must come before each apply; the weight-cal command leaves
        /// the previous value in place.
        /// </summary>
        List<ITest> _listOfTestsToSave;
        
        public SchedulingService(IMercuryInstrument instrumentService, 
                                 ITestService testService, IExecutionService executionService)
        {
            InstrumentService = instrumentService;
            _testService = testService;
            _executionService = executionService;

            NotificationService = Resolve<INotificationService>();
            ApplicationService = Resolve<IApplicationService>();
            ScheduleTestServiceSequence = new StrongDelegateCommand<object>(OnScheduleTestServiceSequence, CanScheduleTestServiceSequence);
            ScheduleTestServiceSelected = new StrongDelegateCommand<object>(OnScheduleTestServiceSelected, CanScheduleTestServiceSelected);
            ScheduleCurrentWeightCal = new StrongDelegateCommand<object>(OnScheduleWeightCal, CanScheduleWeightCal);
            ApplyItemToScheduleToList = new StrongDelegateCommand<object>(OnApplyItemToList, CanApplyItemToList);
            _scheduledItems = new ObservableCollection<IScheduleItem>();
            // The handler is attached here to the initial empty collection and is moved by the
            // setter on every later replacement.
            ScheduledItems.CollectionChanged += ScheduledItemsOnCollectionChanged;
        }

        public void PopUpAddNewSchedule(IList<ITest> tests)
        {
            ItemToSchedule = new ScheduleItem(ScheduleType.TestServiceSequence);
            // Copies the caller's list, so later changes to that list do not change what gets
            // saved; a null argument throws from the List constructor.
            _listOfTestsToSave = new List<ITest>(tests);
            RaisePropertyChanged(PopUpAddScheduleNotification);
        }

        #region Commands

        public ICommand ApplyItemToScheduleToList { get; private set; }
        
        public ICommand ScheduleTestServiceSequence { get; private set; }

        public ICommand ScheduleTestServiceSelected { get; private set; }

        public ICommand ScheduleCurrentWeightCal { get; private set; }

        /// <summary>
        /// Gets the schedule list file full path.
        /// </summary>
        /// <value>The get schedule list file full path.</value>
        public string GetScheduleListFileFullPath
        {
            get
            {
                // With AllUsersInstrumentPath "P" and serial number "S1" this yields
                // "P\Sequences\Schedule\Settings\ScheduledList_S1", with no extension added.
                return
                    $"{ApplicationService.AllUsersInstrumentPath}\\Sequences\\Schedule\\Settings\\ScheduledList_{InstrumentService.SerialNumber}";
            }
        }

        /// <summary> Gets or sets the collection of Scheduled Items.</summary>
        public ObservableCollection<IScheduleItem> ScheduledItems
        {
            get
            {
                return _scheduledItems;
            }
            set
            {
                // Detaches from the current collection before swapping. A null value would throw
                // on the re-subscribe at the next step.
                ScheduledItems.CollectionChanged -= ScheduledItemsOnCollectionChanged;
                _scheduledItems = value;
                ScheduledItems.CollectionChanged += ScheduledItemsOnCollectionChanged;
                // Replacing the collection raises no Add events, so item-level handlers are not
                // hooked here; callers such as LoadInScheduleListToService hook them.
                RaisePropertyChanged(nameof(ScheduledItems));
            }
        }

        /// <summary>
        /// Gets or sets item to be scheduled.
        /// </summary>
        /// <value>The item to schedule.</value>
        public IScheduleItem ItemToSchedule
        {
            get
            {
                return _itemToSchedule;
            }
            set
            {
                _itemToSchedule = value;
                RaisePropertyChanged(nameof(ItemToSchedule));
            }
        }

        /// <summary>
        /// Updates the schedule list file.
        /// </summary>
        public void UpdateScheduleListFile()
        {
            // Same name that LoadInScheduleListToService reads, so the writer and the reader must
            // stay in step.
            string fileName =
                $"{ApplicationService.AllUsersInstrumentPath}\\Sequences\\Schedule\\Settings\\ScheduleList_{
                    InstrumentService.SerialNumber}{SchedulingListExtension}";

        try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                // FileMode.Create truncates any existing file. The layout is an Int32 count
                // followed by each item's FastWrite output, which ScheduleItem(BinaryReader) reads
                // back in the same order.
                using (var writer = new BinaryWriter(File.Open(fileName, FileMode.Create)))
                {
                    writer.Write(ScheduledItems.Count);
                    foreach (var scheduleItem in ScheduledItems)
                    {
                        ((IVeryFastSerializable)scheduleItem).FastWrite(writer, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so callers such as the collection handler
                // keep running; a failure partway through can leave a truncated file.
                NotificationService.LogErrorMessage((ushort)SchedulingServiceExceptionCodes.FailedScheduledListWrite, ThermalResources.Properties.Resources.FailedToUpdateTheScheduleList, true);
                NotificationService.LogDebugMessage("Failed to save the schedule list to disk: " + ex.Message);
            }
        }

        /// <summary>
        /// Loads the in schedule list.
        /// </summary>
        public void LoadInScheduleListToService()
        {
            // Clears the list first, so a missing file or a failed read leaves an empty schedule
            // rather than the previous one.
            ScheduledItems = new ObservableCollection<IScheduleItem>();
            // Items are collected in a separate collection with no handler attached, so each read
            // item does not trigger a conflict check or a rewrite of the file being read.
            var listOfScheduleItems = new ObservableCollection<IScheduleItem>();


            string fileName =
                $"{ApplicationService.AllUsersInstrumentPath}\\Sequences\\Schedule\\Settings\\ScheduleList_{
                    InstrumentService.SerialNumber}{SchedulingListExtension}";

            if (!File.Exists(fileName))
            {
                return;
            }

            try
            {

                using (var reader = new BinaryReader(File.Open(fileName,FileMode.Open, FileAccess.Read)))
                {
                    var numItems = reader.ReadInt32();
                    for (var i = 0; i < numItems; i++)
                    {
                        var item = new ScheduleItem(reader);
                        // Items whose sequence file no longer exists are dropped, and the next
                        // save leaves them out of the list file for good.
                        if (File.Exists(item.FilePath))
                        {
                            listOfScheduleItems.Add(item);
                            // Hooked by hand because the collection assignment at the end raises
                            // no Add event for these items.
                            item.PropertyChanged += ScheduleItemPropertyChanged;
                        }
                        else
                        {
                            NotificationService.LogDebugMessage("Failed to find file for schedule item.  Did not load into schedule. FilePath = " + item.FilePath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Items read before the failure stay in the local list and are still published
                // below.
                NotificationService.LogErrorMessage((ushort)SchedulingServiceExceptionCodes.FailedToLoadScheduledListRead, ThermalResources.Properties.Resources.FailedToUpdateTheScheduleList, true);
                NotificationService.LogDebugMessage("Failed to load the schedule list from disk: " + ex.Message);
            }

            // Goes through the setter, which moves the CollectionChanged handler and raises the
            // ScheduledItems property change.
            ScheduledItems = new ObservableCollection<IScheduleItem>(listOfScheduleItems);
        }

        #endregion

        #region Command Handlers

        bool CanScheduleWeightCal(object args)
        {
            return true;
        }
        void OnScheduleWeightCal(object args)
        {
            ItemToSchedule = new ScheduleItem(ScheduleType.WeightCal);
            RaisePropertyChanged(PopUpAddScheduleNotification);
        }
        /// <summary>
        /// Enabled only when the instance is online and at least one test in the current filter is
        /// selected.
        /// </summary>
        bool CanScheduleTestServiceSelected(object args)
        {
            if(ApplicationService.IsInstanceOffline)
            {
                return false;
            }
            return _testService.GetListFilteredTests(_testService.FilterType).Any(x => x.IsSelected);
        }

        void OnScheduleTestServiceSelected(object args)
        {
            ItemToSchedule = new ScheduleItem(ScheduleType.TestServiceSequence);
            // Takes the selected tests from the full Tests list, not from the filtered list that
            // CanScheduleTestServiceSelected checked.
            _listOfTestsToSave = new List<ITest>(_testService.Tests.Where(x=>x.IsSelected));
            RaisePropertyChanged(PopUpAddScheduleNotification);
        }

        bool CanScheduleTestServiceSequence(object args)
        {
            if (ApplicationService.IsInstanceOffline)
            {
                return false;
            }
            // Enabled only when the instance is online and the current filter yields at least one
            // test.
            return _testService.GetListFilteredTests(_testService.FilterType).Count != 0;
        }

        void OnScheduleTestServiceSequence(object args)
        {
            ItemToSchedule = new ScheduleItem(ScheduleType.TestServiceSequence);
            _listOfTestsToSave = new List<ITest>(_testService.GetListFilteredTests(_testService.FilterType));
            RaisePropertyChanged(PopUpAddScheduleNotification);
        }

        protected virtual void OnApplyItemToList(object args)
        {
            // Every item type gets the test-sequence extension. For example, if "Daily.tsseq"
            // already exists under Sequences\Schedule, GetUniqueFileName returns "Daily(1).tsseq".
            var path = GetUniqueFileName($"{ApplicationService.AllUsersInstrumentPath}\\Sequences\\Schedule\\"
                         + ItemToSchedule.Name + SchedulingTestSequenceExtension);

            // The path is stored on the item, and LoadInScheduleListToService later keeps the item
            // only if a file exists at this path.
            ItemToSchedule.FilePath = path;

            Directory.CreateDirectory(Path.GetDirectoryName(path));

            // Only test-sequence items write their tests here; a weight-cal item gets a path but
            // no file is written for it in this method.
            if (ItemToSchedule.Type == ScheduleType.TestServiceSequence)
            {
                _testService.SaveTests(_listOfTestsToSave, path);
            }

            // Adding raises CollectionChanged, which hooks the item's PropertyChanged, runs
            // CheckTimeConflict (which may disable the item) and saves the list.
            ScheduledItems.Add(ItemToSchedule);

            UpdateScheduleListFile();
        }

        bool CanApplyItemToList(object args)
        {
            return true;
        }

        #endregion

        #region Helper Methods

        #region Event Handlers

        /// <summary>
        /// Remove unhooks the items and Add hooks and conflict-checks them. Other actions such as
        /// Reset or Replace only reach the final save, and their items are neither hooked nor
        /// unhooked here.
        /// </summary>
        void ScheduledItemsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {

            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var action in notifyCollectionChangedEventArgs.OldItems)
                {
                    ((ScheduleItem)action).PropertyChanged -= ScheduleItemPropertyChanged;
                }

                RaisePropertyChanged(ScheduleItemsNotification);
            }
            else if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var promItem in notifyCollectionChangedEventArgs.NewItems)
                {
                    var scheduleItem = promItem as ScheduleItem;
                    scheduleItem.PropertyChanged += ScheduleItemPropertyChanged;
                    // The new item is already in the collection at this point, which is why
                    // CheckTimeConflict treats a match count above one as a conflict.
                    CheckTimeConflict(scheduleItem);
                }

                RaisePropertyChanged(ScheduleItemsNotification);
            }

            UpdateScheduleListFile();
        }

        /// <summary>
        /// Handles the <see cref="E:ScheduleItemPropertyChanged" /> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="propertyChangedEventArgs">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        void ScheduleItemPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Changes to the occurred notification, ScheduledDateTime or Time neither re-check
            // conflicts nor write to disk; every other property change does both.
            if (propertyChangedEventArgs.PropertyName != ScheduleItem.ScheduledTimeOccuredNotification
                && propertyChangedEventArgs.PropertyName != nameof(ScheduleItem.ScheduledDateTime)
                && propertyChangedEventArgs.PropertyName != nameof(ScheduleItem.Time))
            {
                CheckTimeConflict(sender as IScheduleItem);
                UpdateScheduleListFile();
            }

            // The item raises this notification when it comes due, and the item's Type picks the
            // action. A type other than the two cases does nothing.
            if (propertyChangedEventArgs.PropertyName == ScheduleItem.ScheduledTimeOccuredNotification)
            {
                if (!(sender is IScheduleItem item))
                {
                    return;
                }
                switch (item.Type)
                {
                    case ScheduleType.WeightCal:
                        StartWeightCalFromItem(item);
                        break;
                    case ScheduleType.TestServiceSequence:
                        SendItemsTestsToQueue(item);
                        break;
                }
            }

            // Raised for every item property change, including those filtered out above.
            RaisePropertyChanged("ScheduledItemChanged");
        }

        #endregion

        #region General Helpers

        /// <summary>
        /// Gets the unique name for a file by adding a "(x)" after it if the file name exist.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>System.String.</returns>
        protected static string GetUniqueFileName(string path)
        {
            // Trace: for "d\a.tsseq", if that file exists, count 0 replaces ".tsseq" with
            // "(1).tsseq"; if "a(1).tsseq" exists too, count 1 replaces "(1).tsseq" with
            // "(2).tsseq", and so on until a free name is found. Replace acts on every occurrence
            // of the text in the whole path.
            string extension = Path.GetExtension(path);
            var count = 0;
            while (File.Exists(path))
            {
                if (extension != null)
                {
                    path = (count) != 0 ? path.Replace("(" + (count).ToString() + ")" + extension, "(" + (count += 1).ToString() + ")" + extension) : path.Replace(extension, "(" + (count += 1).ToString() + ")" + extension);
                }
            }

            return path;
        }
        
        /// <summary>
        /// Starts a weight calibration for the schedule item.
        /// </summary>
        /// <param name="item">The schedule item.</param>
        protected virtual void StartWeightCalFromItem(IScheduleItem item)
        {
            // Virtual so a derived class can supply weight calibration. The base body throws
            // NotImplementedException, which propagates out of ScheduleItemPropertyChanged to
            // whatever raised the item's event.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Loads the item's tests into the queue and starts the instrument.
        /// </summary>
        /// <param name="item">The schedule item.</param>
        void SendItemsTestsToQueue(IScheduleItem item)
        {
            NotificationService.LogDebugMessage("Scheduling Service loading a sequence into the running queue");

            // Captured before the load: an empty procedure ID here means Start must wait until the
            // load sets a procedure.
            var waitToLoadForProcedure = InstrumentService.Cortex.ProcedureStatus.ProcedureID == Guid.Empty;

            // Nothing further happens if LoadSequenceSequential returns false.
            if (_testService.LoadSequenceSequential(MercuryTestStatus.NotRun, item.FilePath))
            {
                //This if is to make sure a user didn't hit start while the load was taking place
                if (!InstrumentService.Cortex.InstrumentIsBusy)
                {
                    // The confirmation prompt is shown only for a QSeries instrument that is not
                    // the DQ800_or_DSC25 model and whose autosampler SampleReturnLocation is
                    // nonzero; all other cases start without asking.
                    if ((InstrumentService.GetInstrumentType == MercuryInstrumentTypes.QSeries)

                        && (InstrumentService.Cortex.Model != MercuryInstrumentModels.DQ800_or_DSC25)

                        && (InstrumentService.AutoSampler.SampleReturnLocation != 0))
                    {
                        NotificationService.LogDebugMessage(
                            "Scheduling Service Asked user if they want to start queue since scheduled run occured, and we are a 550 and a pan was loaded");
                        // The delegate resolves the default-result provider declared at the end of
                        // this file through ModalDialogSentinel; answering No returns without
                        // starting.
                        if (!TAMessageBox.ShowYesNOMessageBox(ThermalResources.Properties.Resources.Warning,
                             ThermalResources.Properties.Resources.StartScheduledSequence,
                             () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance
                                 .Get().Get<IThermal_Mercury_MercuryCommonSchedulingService_ModalDialogDefaultResultProvider>()
                                 .MercuryCommonSchedulingService_SchedulingService_PromptStartScheduledSequence(), ThermalResources.Properties.Resources.ScheduledTestIsReady))
                        {
                            NotificationService.LogDebugMessage("User requested not to start the scheduled Test");
                            return;
                        }
                    }

                    NotificationService.LogDebugMessage("Scheduling Service started a sequence on the instrument");

                    StartInstrumentIfNecessary(waitToLoadForProcedure);
                }
            }
        }

        /// <summary>
        /// Runs on the thread that raised the item's event and can block it for about six seconds
        /// (300 polls of 20 ms) while waiting for a procedure ID.
        /// </summary>
        void StartInstrumentIfNecessary(bool waitForProcedureSet)
        {
            lock(_startQueueLockObject)
            {
                if (!waitForProcedureSet)
                {
                    // Start runs only if its CanExecute allows it; a refusal is not logged.
                    if (_executionService.Start.CanExecute(this))
                    {
                        _executionService.Start.Execute(this);
                    }
                    return;
                }

                int count = 0;
                while (InstrumentService.Cortex.ProcedureStatus.ProcedureID == Guid.Empty && count < 300)
                {
                    count++;
                    Thread.Sleep(20);
                }
                // Checked again after the loop, because the loop also ends when the poll limit is
                // reached.
                if (InstrumentService.Cortex.ProcedureStatus.ProcedureID == Guid.Empty)
                {
                    string failMessage = $"Never Saw procedure guid change from empty.  Cannot start from scheduling service";
                    NotificationService.LogDebugMessage(failMessage);
                    return;
                }

                if (_executionService.Start.CanExecute(this))
                {
                    _executionService.Start.Execute(this);
                }
            }
       
        }

        /// <summary>
        /// Checks the time conflict.
        /// </summary>
        /// <param name="item">The item.</param>
        void CheckTimeConflict(IScheduleItem item)
        {

            // Disabled items are never checked, so re-enabling an item through a property change
            // re-runs this check through ScheduleItemPropertyChanged.
            if (!item.Enabled)
            {
                return;
            }
            // Counts the enabled items whose date and time overlap the given item; this relies on
            // the item already being in the collection.
            var test = _scheduledItems.Where(x => x.Enabled && x.HasDateTimeOverlap(item)).ToList();
            if (test != null && test.Count > 1) //we started with one value
            {
                // For example, the new item plus one overlapping enabled item gives a count of 2,
                // so the item being checked is disabled while the earlier one stays enabled.
                item.Enabled = false;
                NotificationService.LogWarningMessage((ushort)SchedulingServiceExceptionCodes.TimeConflict, "This experiment is disabled due to possible time confiction.", true);
            }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Supplies the default DialogResult for the start-scheduled-sequence prompt.
    /// SendItemsTestsToQueue resolves it through ModalDialogSentinel.
    /// </summary>
    public interface IThermal_Mercury_MercuryCommonSchedulingService_ModalDialogDefaultResultProvider
    {
        global::System.Windows.Forms.DialogResult
            MercuryCommonSchedulingService_SchedulingService_PromptStartScheduledSequence();
    }
}
