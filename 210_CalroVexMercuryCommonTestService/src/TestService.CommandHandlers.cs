/*
 * Command and event handlers for a list of tests that is shown as separate queues (design, running
 * and incomplete), with the queue picked by the test's status and the current FilterType. The
 * insert, delete, copy, move and reorder commands change the shared _tests collection through
 * BaseAddTest, BaseRemove and in-place Move calls, and their Can* partners decide when each
 * command is enabled. Handlers for test, collection, pan, gas-delivery and Cortex changes turn
 * those changes into property-changed notifications, segment updates and a renotification of the
 * first scheduled test. Most mutating paths end with AssertCanExecuteChanges so that command
 * availability is re-evaluated.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms.VisualStyles;
using System.Windows.Markup;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.Variables;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Utils;

namespace CalroVex.MercuryCommonTestService.Model
{
    public abstract partial class TestService : SelfService<ITestService>, ITestService
    {
        /// <summary>
        /// Inserts a clone of each selected test, walking the list from the end. Each insert lands
        /// at index i, one past its source, so indices still to be visited (all below i) never
        /// shift and a fresh clone is never revisited as a source.
        /// </summary>
        private void OnInsert(object arg)
        {
            NotificationService.LogDebugMessage("TS: Test Service Asked to Insert Selected");

            // Because the loop counts down, this ends as the lowest selected index; if nothing was
            // selected it stays 0.
            int selectedIndex = 0;
            for (int i = _tests.Count; i > 0; i--)
            {
                if (!_tests[i-1].IsSelected) continue;

                selectedIndex = i - 1;
                // The source is deselected so that only one row ends up selected after the loop.
                _tests[i-1].IsSelected = false;
                // Clone the selected row test - the source of the insert command
                var newTest = (ITest) ((ICloneable) _tests[i-1]).Clone();

                // for a cloned calibration test copy the guid of the linked check std test
                if (_tests[i-1].TestType == Thermal.Mercury.InstrumentSupport.MercuryProcedureType.Calibration)
                {
                    newTest.AutoCalibrationGuid = _tests[i-1].AutoCalibrationGuid;
                }

                // Set Unique Id based on our private counter.
                newTest.Id = _testId++;
                // The clone gets the next value of the private counter and starts unselected.
                newTest.IsSelected = false;

                // Do not allow a second running test to be inserted: a cloned
                // Running test takes the status matching the current queue.
                if (newTest.Status == MercuryTestStatus.Running)
                    newTest.Status = (MercuryTestStatus) Enum.Parse(typeof (MercuryTestStatus), FilterType.ToString());

                newTest.UpdateTestToCurrentParameters();
                BaseAddTest(new List<ITest> {newTest}, i);
            }
            // Reselects the topmost source row, which no insert has shifted, since every clone
            // went in below its own source.
            _tests[selectedIndex].IsSelected = true;
        }

        /// <summary>
        /// Inserting is not offered in the incomplete view, and needs at least one test visible in
        /// the current queue.
        /// </summary>
        public bool CanInsert(object arg)
        {
            if (FilterType == FilterType.Incomplete)
                return false;
            var filteredTests = GetListFilteredTests(FilterType);
            return filteredTests.Count != 0;
        }

        /// <summary>
        /// Removes the selected tests whose status name matches the current FilterType name, so
        /// selected tests from other queues are kept. Any pending edit on Current is cancelled
        /// before removal.
        /// </summary>
        public void OnDelete(object arg)
        {
            NotificationService.LogDebugMessage("TS: Test Service Asked to Delete Selected");
            Current.CancelEdit();
            var lisTests = new List<ITest>();
            for (int i = _tests.Count; i > 0; i--)
            {
                if (!_tests[i-1].IsSelected) continue;
                // Status and filter are compared by enum name, so a test is removed only when its
                // status is spelled exactly like the active filter.
                if (_tests[i-1].Status.ToString() == FilterType.ToString()) lisTests.Add(_tests[i-1]);
            }
            BaseRemove(lisTests);
            AssertCanExecuteChanges();
        }

        public bool CanDelete(object arg)
        {
            // Deleting needs a non-empty current queue and a current test that is not Running.
            if (GetListFilteredTests(FilterType).Count == 0)
                return false;
            if (Current == null || Current.Status == MercuryTestStatus.Running)
                return false;
            return true;
        }

        /// <summary>
        /// Clones every selected test into the other queue, walking forward so the clones keep
        /// their relative order, and adds them all in one BaseAddTest call with position -1.
        /// </summary>
        private void OnCopy(object arg)
        {
            NotificationService.LogDebugMessage("TS: Test Service Asked to Copy Tests From one queue to another");

            var listTests = new List<ITest>();

            for (int i = 0; i < _tests.Count; i++)
            {
                if (!_tests[i].IsSelected) continue;
                var newTest = (Test)((ICloneable)_tests[i]).Clone();
                newTest.Id = _testId++;
                newTest.IsSelected = false;
                // The calibration link is kept only for Calibration and VerificationThermal
                // clones; other types get an empty Guid.
                if (newTest.TestType != MercuryProcedureType.Calibration && newTest.TestType != MercuryProcedureType.VerificationThermal)
                {
                    newTest.AutoCalibrationGuid = Guid.Empty;
                }
                // Design clones become Scheduled, Scheduled and Running clones become Design, and
                // Incomplete clones become Scheduled. Any other status throws, and any clones
                // built so far are not added.
                switch (newTest.Status)
                {
                    case MercuryTestStatus.Design:
                        newTest.Status = MercuryTestStatus.Scheduled;
                        break;
                    case MercuryTestStatus.Scheduled:
                    case MercuryTestStatus.Running:
                        newTest.Status = MercuryTestStatus.Design;
                        break;
                    case MercuryTestStatus.Incomplete:
                        newTest.Status = MercuryTestStatus.Scheduled;
                        break;
                    default:
                        throw new Exception();
                }
                listTests.Add(newTest);
            }

            BaseAddTest(listTests, -1);
        }

        /// <summary>
        /// Moves the selected incomplete tests into the running queue (as Scheduled) or the design
        /// queue (as Design); arg must be the string "RunningQueue" or "DesignQueue", and anything
        /// else is reported and ignored.
        /// </summary>
        private void OnMove(object arg)
        {
            if (!(arg is string))
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                    (ushort)ErrorNotifications.InternalSoftwareNoticeError,
                    $"Invalid Parameter passed to OnMove method:{arg}");
                return;
            }
            NotificationService.LogDebugMessage($"TS: Test Service Asked to Move Tests from incomplete to {arg}");

            MercuryTestStatus status;
            switch (arg as String)
            {
                case "RunningQueue":
                    status = MercuryTestStatus.Scheduled;
                    break;
                case "DesignQueue":
                    status = MercuryTestStatus.Design;
                    break;
                default:
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                        (ushort)ErrorNotifications.InternalSoftwareNoticeError,
                        $"Unknown Parameter passed to OnMove method:{arg}");
                    return;
            }

            // The selection is snapshotted as an array first, because the loop below changes
            // statuses and positions.
            var selectedTests = GetListFilteredTests(FilterType.Incomplete).Where(x => x.IsSelected).ToArray();
            if (!selectedTests.Any()) return;
            for (int i = 0; i < selectedTests.Count(); i++)
            {
                // The destination list is fetched again on each pass, because the previous pass
                // already added a test to it; the status is set only after the Move, so the test
                // being moved is not yet part of this list.
                var filteredList = GetListFilteredTests(status == MercuryTestStatus.Design ? FilterType.DesignQueue : FilterType.RunningQueue);
                if (filteredList != null && filteredList.Count > 0)
                    _tests.Move(_tests.IndexOf(selectedTests[i]), _tests.IndexOf(filteredList.Last()));
                selectedTests[i].Status = status;
                // Moved tests lose their calibration link.
                selectedTests[i].AutoCalibrationGuid = Guid.Empty;
            }
            // Selects the last test of the destination queue, which triggers the current-test
            // handling in test_PropertyChanged.
            GetListFilteredTests(status == MercuryTestStatus.Scheduled ? FilterType.RunningQueue : FilterType.DesignQueue).Last().IsSelected = true;
        }

        private bool CanCopy(object arg)
        {
            var filteredItems = GetListFilteredTests(FilterType);
            return filteredItems.Count != 0;
        }

        /// <summary>
        /// Moves each visible selected block up by one visible row. iPrevious holds the index of
        /// the most recent visible unselected test; a selected test jumps to that index, and
        /// iPrevious becomes i, where that unselected test now sits. Example: visible A, B*, C* at
        /// 0,1,2 gives B, A, C after i=1 and B, C, A after i=2.
        /// </summary>
        private void OnMoveUp(object arg)
        {
            NotificationService.LogDebugMessage("TS: Test Service Asked to Move Selected Tests Up");
            if (Filter == null)
                return;
            int i = 0;
            int iPrevious = -1;
            for (; i < _tests.Count; i++)
            {
                var test = _tests[i];
                // Filter is checked on each test, so tests hidden by the current queue are skipped
                // and only shift when a move passes over them.
                if (Filter(test) && !test.IsSelected)
                {
                    iPrevious = i;
                }
                else if (Filter(test) && test.IsSelected && iPrevious != -1 && test.Status != MercuryTestStatus.Running)
                {
                    var testPrevious = _tests[iPrevious];
                    var testCurrent = _tests[i];
                    // Stops as soon as the unselected test to swap with is Running, leaving any
                    // moves already made in place and skipping AssertCanExecuteChanges.
                    if (testPrevious.Status == MercuryTestStatus.Running)
                    {
                        //we got Running (or currently active) test where expected to find tests that are not Running or Complete
                        //looks like we cross top=>down insertion point to bottom=>up insertion point
                        return;
                    }
                    _tests.Move(_tests.IndexOf(testCurrent), _tests.IndexOf(testPrevious));
                    // Reasserts the selection after the Move, which raises the collection's Move
                    // event.
                    testCurrent.IsSelected = true;
                    iPrevious = i;
                }
            }
            AssertCanExecuteChanges();
        }

        /// <summary>
        /// Moving up is refused in the incomplete view, with fewer than two visible tests, or when
        /// the top visible test is already selected.
        /// </summary>
        private bool CanMoveUp(object arg)
        {
            if (FilterType == FilterType.Incomplete)
                return false;
            var filteredItems = GetListFilteredTests(FilterType);
            if (filteredItems.Count < 2)
                return false;
            // When the top test is Running and the second is the current test, that second test
            // cannot move above the Running one.
            if (filteredItems[0].Status == MercuryTestStatus.Running && filteredItems[1].IsCurrent)
                return false;
            // In the running queue a selection that includes a Running test cannot move, and
            // neither can a selection that includes the test directly under a Running top test.
            if (FilterType == FilterType.RunningQueue)
            {
                var selected = filteredItems.Where(x => x.IsSelected).ToArray();
                if (selected.Any(x => x.Status == MercuryTestStatus.Running))
                    return false;

                if (((filteredItems[0].Status == MercuryTestStatus.Running) && selected.Any(test => (filteredItems).IndexOf(test) == 1)))
                    return false;
            }
            return !filteredItems[0].IsSelected;
        }

        /// <summary>
        /// Mirror of OnMoveUp walking from the end: iPrevious holds the nearest visible unselected
        /// test below, each selected non-Running test takes its index, and iPrevious then points at
        /// that unselected test's new position. Unlike OnMoveUp, a Running test in iPrevious does
        /// not stop the walk.
        /// </summary>
        private void OnMoveDown(object arg)
        {
            NotificationService.LogDebugMessage("TS: Test Service Asked to Move Selected Tests Down");
            if (Filter == null) return;
            int i = _tests.Count - 1;
            int iPrevious = -1;
            for (; i > -1; i--)
            {
                var test = _tests[i];
                if (Filter(test) && !test.IsSelected)
                {
                    iPrevious = i;
                }
                else if (Filter(test) && test.IsSelected && iPrevious != -1 && test.Status!=MercuryTestStatus.Running)
                {
                    var testPrevious = _tests[iPrevious];
                    var testCurrent = _tests[i];
                    _tests.Move(_tests.IndexOf(testCurrent), _tests.IndexOf(testPrevious));
                    testCurrent.IsSelected = true; 
                    iPrevious = i;
                }
            }
            AssertCanExecuteChanges();
        }

        /// <summary>
        /// Moving down is refused in the incomplete view, with fewer than two visible tests, or
        /// when the bottom visible test is the current one.
        /// </summary>
        private bool CanMoveDown(object arg)
        {
            if (FilterType == FilterType.Incomplete)
                return false;
            var filteredItems = GetListFilteredTests(FilterType);
            if (filteredItems.Count<2)
                return false;
            if (filteredItems[filteredItems.Count - 1].IsCurrent)
                return false;
            //so long as we can not move running test - means that we can not move down selection that includes running (moving running)/cross other running test
            return filteredItems.Where(x => x.IsSelected).All(x => x.Status != MercuryTestStatus.Running);
        }



        /// <summary>
        /// Logs the button press and shows the tray configuration through the application service.
        /// </summary>
        private void OnEditTrayConfigurationCommand(object arg)
        {
            _notificationService.LogDebugMessage("Button Press: Edit Tray Config Link pressed");
            ApplicationService.DisplayTrayConfig();
        }

        /// <summary>
        /// Runs on a thread-pool task, so the work here is off the calling thread. nameof yields
        /// just the member name (for example "IsOnline"), which is what PropertyName carries.
        /// </summary>
        private void BlendingGdmOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            Task.Factory.StartNew(() =>
            {
                if (propertyChangedEventArgs.PropertyName == nameof(_instrumentService.BlendingGdm.IsOnline))
                {
                    UpdateSegments();
                }
                if (propertyChangedEventArgs.PropertyName == nameof(_instrumentService.BlendingGdm.Gas3Type) || propertyChangedEventArgs.PropertyName == nameof(_instrumentService.BlendingGdm.Gas4Type))
                {
                    List<ITest> tests;
                    // Only the copy of the list is taken under TestListLock; the segment updates
                    // run afterwards on the snapshot, so tests added or removed meanwhile are not
                    // seen.
                    lock (TestListLock)
                    {
                        tests = _tests.Cast<ITest>().ToList();
                    }
                    // Every segment that supports channel selection gets all four gas names: the
                    // first two from the GDM and the third and fourth from the blending GDM.
                    foreach (var segment in tests.Select(test => test.Procedure.Segments.Where(x => x is ISupportGdmChannelSelection)).SelectMany(segments => segments))
                    {
                        ((ISupportGdmChannelSelection)segment).UpdateGasStrings(InstrumentService.GDM.Gas1Type, InstrumentService.GDM.Gas2Type, InstrumentService.BlendingGdm.Gas3Type, InstrumentService.BlendingGdm.Gas4Type);
                    }
                    // Segments that show the channel B gas get the blending GDM's GasBType.
                    foreach (var segment in tests.Select(test => test.Procedure.Segments.Where(x => x is IShowGasTypeB)).SelectMany(segments => segments))
                    {
                        ((IShowGasTypeB)segment).GasTypeForChannelB = InstrumentService.BlendingGdm.GasBType;
                    }
                }
            });


        }

        /// <summary>
        /// Any pan change refreshes Tray, Tests and SamplePans; only a SensorPosition change also
        /// raises TrayPanLocationChanged.
        /// </summary>
        protected virtual void PanOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RaisePropertyChanged(() => Tray);
            if (propertyChangedEventArgs.PropertyName.Equals(nameof(IThermalPan.SensorPosition)))

            {
                RaisePropertyChanged("TrayPanLocationChanged");
            }
            RaisePropertyChanged(() => Tests);
            RaisePropertyChanged(() => SamplePans);
        }

        /// <summary>
        /// Central handler for property changes on tests in the list. It is attached in
        /// TestsOnCollectionChanged and ignores events while disposing or from senders that are not
        /// ITest.
        /// </summary>
        protected virtual void test_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposing)
                return;

            if (!(sender is ITest test))
                return;
            switch (e.PropertyName)
            {
                case "IsSelected":
                    RaisePropertyChanged("TestSelected");
                    // TestSelected is raised for every selection change, but current-test tracking
                    // runs only while UpdateCurrent is true, and only when a test becomes
                    // selected.
                    if (!UpdateCurrent)
                        break;
                    if (test.IsSelected)
                    {
                        // Other tests lose IsCurrent under TestListLock, so that only the sender
                        // stays current.
                        lock (TestListLock)
                        {
                            if (!_disposing)
                                foreach (var item in _tests.Where(t => t.IsCurrent && t != sender))
                                    item.IsCurrent = false;
                            
                        }
                        // IsCurrent, Current and command state are set on the dispatcher thread;
                        // Invoke blocks until that work is done, so the filter check below sees
                        // the new Current.
                        if (!Dispatcher.CheckAccess())
                        {
                            Dispatcher.Invoke(() =>
                            {
                                    test.IsCurrent = true;
                                    Current = sender as ITest;
                                    AssertCanExecuteChanges();
                            });
                        }

                        else
                        {
                            test.IsCurrent = true;
                            Current = sender as ITest;
                            AssertCanExecuteChanges();
                        }

                        // When the newly selected test is hidden by the active filter, the view
                        // switches to its queue: Running or Scheduled go to the running queue and
                        // Design to the design queue.
                        if (!Filter(test))
                        {
                            if (test.Status == MercuryTestStatus.Running || test.Status == MercuryTestStatus.Scheduled)
                            {
                                FilterType = FilterType.RunningQueue;
                            }
                            if (test.Status == MercuryTestStatus.Design)
                            {
                                FilterType = FilterType.DesignQueue;
                            }
                        }
                    }
                    AssertCanExecuteChanges();
                    break;

                case nameof(ITest.IsEditing):
                    // Starting an edit on the first scheduled test, unless it is Running, clears
                    // the procedure loaded on the Cortex.
                    if (((ITest) sender) == FirstScheduled)
                    {
                        if (test.Status != MercuryTestStatus.Running && test.IsEditing)
                            _instrumentService.Cortex.ClearProcedure();
                    }
                    break;

                case nameof(ITest.Status):
                    if (test.Status == MercuryTestStatus.Running)
                    {
                        Running = test;
                    }
                    // A test that drops to Incomplete from Running, Aborted or Scheduled changes
                    // the head of the running queue. With an empty running queue the Cortex
                    // procedure is cleared; otherwise the new first scheduled test is notified.
                    switch (test.GetPreviousStatus())
                    {
                        //need to re-put test in queue, or fix it's status
                        case MercuryTestStatus.Running:
                        case MercuryTestStatus.Aborted:
                        case MercuryTestStatus.Scheduled:
                            //Running->Incomplete
                            //Scheduled->Incomplete
                            //Aborted->Incomplete
                            if (test.Status == MercuryTestStatus.Incomplete)
                            {
                                if (GetListFilteredTests(FilterType.RunningQueue).Count == 0)
                                {
                                    _instrumentService.Cortex.ClearProcedure();
                                }
                                else
                                {
                                    NotifyFirstScheduledIfPresent();
                                }
                            }
                            break;
                    }
                    // Queue status is raised for both the old and the new status, so both affected
                    // queues refresh; for example, Scheduled to Design raises RunningStatus and
                    // then DesignStatus.
                    switch (test.GetPreviousStatus())
                    {
                        case MercuryTestStatus.Design:
                            RaisePropertyChanged("DesignStatus");
                            break;
                        case MercuryTestStatus.Scheduled:
                            RaisePropertyChanged("RunningStatus");
                            break;
                        case MercuryTestStatus.Running:
                            RaisePropertyChanged("RunningStatus");
                            break;
                        case MercuryTestStatus.Incomplete:
                            RaisePropertyChanged("IncompleteStatus");
                            break;
                    }
                    switch (test.Status)
                    {
                        case MercuryTestStatus.Design:
                            RaisePropertyChanged("DesignStatus");
                            break;
                        case MercuryTestStatus.Scheduled:
                            RaisePropertyChanged("RunningStatus");
                            break;
                        case MercuryTestStatus.Running:
                            RaisePropertyChanged("RunningStatus");
                            break;
                        case MercuryTestStatus.Incomplete:
                            RaisePropertyChanged("IncompleteStatus");
                            break;
                    }
                    // now this property raise tells views to call there handlers
                    RaisePropertyChanged(() => Tests);
                    break;

                case nameof(ITest.Procedure):
                {
                    // Segment collections are refreshed only for the views the test feeds: the
                    // current one, the running one, or both.
                    if (test.IsCurrent)
                        RaisePropertyChanged(() => CurrentSegmentCollection);
                    if (test.IsRunning)
                        RaisePropertyChanged(() => RunningSegmentCollection);
                    break;
                }

                case "ProcedureEstimatedSegmentTimes":
                    // Only the remaining time of the queue holding the test is refreshed: Design
                    // counts for the design queue, Scheduled and Running for the running queue.
                    if (test.Status == MercuryTestStatus.Design) RaisePropertyChanged(() => RemainingDesignQueueTime);
                    if (test.Status == MercuryTestStatus.Scheduled || test.Status == MercuryTestStatus.Running) RaisePropertyChanged(() => RemainingRunningQueueTime);
                    break;

                case "ProcedureSegments":

                    // dont raise for editing tests
                    if (((ITest)sender).IsEditing) break;

                    if (test.IsCurrent)
                        RaisePropertyChanged(() => CurrentSegmentCollection);
                    if (test.IsRunning)
                        RaisePropertyChanged(() => RunningSegmentCollection);
                    break;

                case "ProcedureEditingSegments":
                    if (test.IsCurrent)
                        RaisePropertyChanged(() => CurrentSegmentCollection);
                    if (test.IsRunning)
                        RaisePropertyChanged(() => RunningSegmentCollection);
                    break;

                case "CheckBox1":
                case "CheckBox2":
                case "CheckBox3":
                case "TestType":
                    // Options and test type change estimated times, so both queue totals are
                    // refreshed; CurrentTestTypeChanged fires only for the current test and only
                    // when it has subscribers.
                    if (test.IsCurrent && CurrentTestTypeChanged != null)
                        CurrentTestTypeChanged(this, null);

                    RaisePropertyChanged(() => RemainingRunningQueueTime);
                    RaisePropertyChanged(() => RemainingDesignQueueTime);
                    break;
            }

            // don't send notification for modified tests, only for running/scheduled or first in queue tests
            // do not notify if the scheduled running is editing
            if (e.PropertyName == "ProcedureId")
            {
                // do not want to process an edit of the first scheduled test, only the original for now
                if (((ITest) sender).IsEditing) return;
                // interested only in the first running test
                if (sender == FirstTestInRunningQueue)
                {
                    NotifyFirstScheduledIfPresent();
                }
            }
        }

        /// <summary>
        /// Keeps the per-test subscriptions in step with the collection and renotifies the first
        /// scheduled test when it may have changed; Replace and Reset actions are not handled.
        /// </summary>
        private void TestsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            switch (notifyCollectionChangedEventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    foreach (var test in notifyCollectionChangedEventArgs.NewItems.Cast<ITest>())
                    {
                        test.IsEditing = false;
                        // Removing before adding keeps exactly one subscription of this handler
                        // even when a test is added again.
                        test.PropertyChanged -= test_PropertyChanged;
                        test.PropertyChanged += test_PropertyChanged;
                        test.Procedure.ForceRemainingTimeRefresh();

                        // A test added at the head of the running queue becomes the one to notify.
                        if (FirstTestInRunningQueue == test)
                            NotifyFirstScheduledIfPresent();

                        //The purpose of this line is to mark anomalies in all added new tests
                        test.ValidateTest();
                    }
                    break;
                }
                // Removed tests are detached, so they no longer raise queue notifications.
                case NotifyCollectionChangedAction.Remove:
                {
                    foreach (var item in notifyCollectionChangedEventArgs.OldItems)
                        ((ITest)item).PropertyChanged -= test_PropertyChanged;        
                    break;
                }
                case NotifyCollectionChangedAction.Move:
                {
                    // For a Move event the moved item appears in NewItems as well as OldItems, so
                    // either list gives the moving test.
                    var oldItems = notifyCollectionChangedEventArgs.NewItems;
                    if (oldItems == null || oldItems.Count < 1)
                        break;
                    var movingTest = oldItems[0] as ITest;
                    if (movingTest == null)
                        break;
                    // Only moves of Scheduled tests can change which test heads the running queue.
                    if (movingTest.Status != MercuryTestStatus.Scheduled)
                        break;
                    var oldFirstScheduled = FirstScheduled;
                    if (oldFirstScheduled == null)
                        break;
                    // The first scheduled test is renotified when the Cortex reports no procedure
                    // status, or when its ProcedureId differs from the procedure the Cortex holds;
                    // if they match, nothing is sent.
                    var procedureStatus = _instrumentService?.Cortex?.ProcedureStatus as MercuryProcedureStatus;
                    if (procedureStatus == null)
                        NotifyFirstScheduledIfPresent();
                    else
                    {
                        var currentId = procedureStatus.ProcedureID;
                        if(oldFirstScheduled.ProcedureId != currentId)
                            NotifyFirstScheduledIfPresent();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Modulation and sampling mode changes refresh segments on a thread-pool task; other
        /// Cortex properties are ignored.
        /// </summary>
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "IsModulationEnabled")
                Task.Factory.StartNew(UpdateSegments);

            if(propertyChangedEventArgs.PropertyName == "SamplingMode")
                Task.Factory.StartNew(UpdateSegments);
        }

        /// <summary>
        /// Signal status changes trigger CheckStatus on a thread-pool task, but only while the
        /// Cortex reports a running procedure.
        /// </summary>
        private void CortexOnRealTimeSignalStatusChanged(object sender, EventArgs eventArgs)
        {
            if(_instrumentService.Cortex.ProcedureRunStatus!=MercuryProcedureRunStatus.Running)
                return;

            Task.Factory.StartNew(CheckStatus);

        }

    }
}
