/*
 * Adds tests to and removes tests from the service's list, keeps the selection valid, and tears
 * the service down. Adding and removing take TestListLock, check _disposing again inside it, and
 * make the list edit on the Dispatcher thread, using a blocking Invoke when called from another
 * thread. After the edit they raise change notifications for the queue count and remaining time
 * that match the first given test's status. Removing also picks a new Current test when needed.
 * Dispose sets _disposing, detaches event handlers, disposes the tests, and waits on the lock
 * before replacing the lock object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using RequestCenter;
using CalroVex;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.ReportViews.Classes.Extenders;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Unity;

namespace CalroVex.MercuryCommonTestService.Model
{
    public abstract partial class TestService : SelfService<ITestService>, ITestService, ITestsManagement, ITestSupport, 
        ICurrenTestSupport, IRunningTestSupport, IQueueInfo, IRequestHandler
    {
        /// <summary>
        /// Wraps the anonymous methods handed to Dispatcher.Invoke, which needs a concrete delegate
        /// type.
        /// </summary>
        private delegate void NoArgumentDelgate();
        private delegate bool FilterDelegate (object test);

        #region UI Actions

        /// <summary>
        /// Deletes every given test except those whose status is Running. The status of tests[0]
        /// decides which queue notifications are raised. If Current was removed or no longer passes
        /// the filter, the first filtered test becomes Current; if no test passes the filter, the
        /// first test in the list does. If the list is now empty, Current becomes null.
        /// </summary>
        private void BaseRemove(List<ITest> tests)
        {
            if (_disposing)
                return;

            if (tests.Count == 0)
                return;

            var filterType = FilterType;
            // Computed before the loop below sets statuses to DELETED, since an ERROR test would
            // no longer match after that.
            var isFirstScheduledSelected = tests.Contains(FirstScheduled) || tests.Any(x => x.Status == MercuryTestStatus.ERROR);

            var status = tests[0].Status;

            lock (TestListLock)
            {
                // Checked again inside the lock because Dispose may have run while this thread
                // waited for it.
                if (_disposing)
                    return;

                if (!Dispatcher.CheckAccess())
                {
                    // Invoke blocks until the UI-thread edit finishes, so the lock is held for the
                    // whole edit.
                    Dispatcher.Invoke(new NoArgumentDelgate(
                                          delegate
                                              {
                                                  foreach (var test in tests.Where(t => t.Status != MercuryTestStatus.Running))
                                                  {
                                                      // Marked DELETED before removal and disposal, so any
                                                      // handler reacting to the status change still finds
                                                      // the test in the list.
                                                      test.Status = MercuryTestStatus.DELETED;
                                                      _tests.Remove(test);
                                                      test.Dispose();
                                                  }
                                              }));
                }
                else
                {
                    foreach (var test in tests.Where(t => t.Status != MercuryTestStatus.Running))
                    {
                        test.Status = MercuryTestStatus.DELETED;
                        _tests.Remove(test);
                        test.Dispose();
                    }
                }
            }

            if (isFirstScheduledSelected)
                NotifyFirstScheduledIfPresent();

            switch (status)
            {
                case MercuryTestStatus.Scheduled:
                    //fall through to below for same behavior
                case MercuryTestStatus.ERROR:
                    //fall through to below for same behavior
                case MercuryTestStatus.RUNNINGCAL:
                    RaisePropertyChanged("RemainingRunningQueueTime");
                    RaisePropertyChanged("NumberOfTestsRunningQueue");
                    break;
                case MercuryTestStatus.Design:
                    RaisePropertyChanged("RemainingDesignQueueTime");
                    RaisePropertyChanged("NumberOfTestsDesignQueue");
                    break;
            }

            // Nothing is left to select, so Current is cleared and the selection steps below are
            // skipped.
            if (_tests.Count == 0)
            {
                Current = null;
                return;
            }

            var filteredTests = GetListFilteredTests(filterType);

            // Current is kept when it is still visible under the filter captured before the
            // removal.
            if (Current != null && filteredTests.Contains(Current))
                return;

            if (filteredTests.Count != 0)
            {
                filteredTests.First().IsSelected = true;
                Current = filteredTests.First();
                NotifyCurrent();
            }
            else
            {
                _tests.First().IsSelected = true;
                Current = _tests.First();
                NotifyCurrent();
            }
        }

        /// <summary>
        /// An index of -1 appends the tests. Any other index inserts each test at that same
        /// position, so the order is reversed. For example, inserting [A, B] at 1 into [X, Y] gives
        /// [X, B, A, Y]. Tests that do not use run-based calibrations are given the summaries of
        /// the default calibration set before they join the list.
        /// </summary>
        private void BaseAddTest(List<ITest> tests, int index = -1)
        {
            if (_disposing)
                return;

            if (tests.Count == 0)
                return;

            if (index == -1)
            {
				lock (TestListLock)
				{
					if (_disposing)
						return;

					if (!Dispatcher.CheckAccess())
					{
						Dispatcher.Invoke(new NoArgumentDelgate(
											  delegate
											  {
												  foreach (var test in tests)
												  {
													  if (!test.UseRunBasedCalibrations)
													  {
														  test.AppliedCalibrations = CalibrationService.GetCalSummariesFromCalSet(CalibrationService.DefaultCalibrationSet);
													  }
												  }
												  _tests.AddRange(tests);
											  }));
					}
					else
					{
						foreach (var test in tests)
						{
							if (!test.UseRunBasedCalibrations)
							{
								test.AppliedCalibrations = CalibrationService.GetCalSummariesFromCalSet(CalibrationService.DefaultCalibrationSet);
							}
						}
						_tests.AddRange(tests);
					}
				}
            }
            else
            {
                // While a test is Running, nothing may be inserted at the head of the list, so the
                // call does nothing.
                if (_tests.Any(x => x.Status == MercuryTestStatus.Running) && index == 0) return;

				lock (TestListLock)
				{
					if (_disposing)
						return;

					if (!Dispatcher.CheckAccess())
					{
						Dispatcher.Invoke(new NoArgumentDelgate(
											  delegate
											  {
												  foreach (var test in tests)
												  {
													  if (!test.UseRunBasedCalibrations)
													  {
														  test.AppliedCalibrations = CalibrationService.GetCalSummariesFromCalSet(CalibrationService.DefaultCalibrationSet);
													  }
													  // The insert index stays fixed, so each later test
													  // lands in front of the one before it.
													  _tests.Insert(index, test);
												  }
											  }));
					}
					else
					{
						foreach (var test in tests)
						{
							if (!test.UseRunBasedCalibrations)
							{
								test.AppliedCalibrations = CalibrationService.GetCalSummariesFromCalSet(CalibrationService.DefaultCalibrationSet);
							}
							_tests.Insert(index, test);
						}
					}
				}
            }

            // Only tests[0] is checked, so a mixed list raises the notification for the first
            // test's queue only.
            if (tests.Count > 0 && tests[0].Status == MercuryTestStatus.Scheduled)
                RaisePropertyChanged("NumberOfTestsRunningQueue");
            else if (tests.Count > 0 && tests[0].Status == MercuryTestStatus.Design)
                RaisePropertyChanged("NumberOfTestsDesignQueue");

            // FirstOrDefault cannot return null here because an empty list has already returned
            // above.
            if (tests.FirstOrDefault().Status == MercuryTestStatus.Scheduled)
                RaisePropertyChanged("RemainingRunningQueueTime");

            if (tests.FirstOrDefault().Status == MercuryTestStatus.Design)
                RaisePropertyChanged("RemainingDesignQueueTime");
        }

        /// <summary>
        /// Clears the selection of each test whose status name differs from the filter's name. The
        /// two enums are compared through their string names, so with a Design filter a Scheduled
        /// test is unselected and a Design test keeps its selection.
        /// </summary>
        private void UnselectAllUnfiltered()
        {
            foreach (var test in _tests)
            {
                if (_filterType.ToString() != test.Status.ToString())
                    test.IsSelected = false;
            }
        }

        #endregion UI Actions

        /// <summary>
        ///     Clean up resources for TestService
        /// </summary>
        public override void Dispose()
        {
            // The base is disposed on every call. The _disposing guard below only stops the rest
            // of the teardown from running twice.
            base.Dispose();

            if (_disposing)
                return;

            _disposing = true;

            RequestCenter.RequestCenter.Manager.RemoveHandler(this);

            AppendCommand = null;
            InsertCommand = null;
            DeleteCommand = null;

            MoveUpCommand = null;
            MoveDownCommand = null;
            MoveCommand = null;
            CopyCommand = null;
            EditTrayConfigurationCommand = null;
            Filter = null;
            NotificationService = null;
            TriosPluginDelegate = null;
            SegmentSource = null;
            // Handlers are detached before the references are cleared, because the services would
            // otherwise keep this instance reachable and keep calling into it.
            ApplicationService.PropertyChanged -= ApplicationServiceOnPropertyChanged;
            UnitsService = null;
            ApplicationService = null;
            CalibrationService = null;
            _instrumentService.PropertyChanged -= InstrumentServiceOnPropertyChanged;
            if (_instrumentService.Limits != null)
                _instrumentService.Limits.PropertyChanged -= LimitsOnPropertyChanged;
            if (_instrumentService.GDM != null)
                _instrumentService.GDM.PropertyChanged -= GdmOnPropertyChanged;
            if (_instrumentService.BlendingGdm != null)
                _instrumentService.BlendingGdm.PropertyChanged -= BlendingGdmOnPropertyChanged;
            if (_instrumentService.Cortex != null)
            {
                _instrumentService.Cortex.RealTimeSignalStatusChanged -= CortexOnRealTimeSignalStatusChanged;
                _instrumentService.Cortex.PropertyChanged -= CortexOnPropertyChanged;
            }
            _instrumentService = null;
            // Each test loses its handler and is disposed here, so nothing else should dispose the
            // tests after this point.
            if (_tests != null)
            {
                _tests.CollectionChanged -= TestsOnCollectionChanged;
                foreach (var test in _tests)
                {
                    test.PropertyChanged -= test_PropertyChanged;
                    test.Dispose();
                }
                _tests = null;
            }
            _readOnlyTests = null;
            Tray = null;
            // Read before the dispatcher is cleared, because a thread holding the list lock may be
            // waiting on this dispatcher.
            var onDispatcherThread = Dispatcher.CheckAccess();
            Dispatcher = null;
            Container = null;

			// adding lock statement here so that threads still inside the list lock can leave it
			if (!onDispatcherThread)
			{
				lock (TestListLock)
				{
				}
			}
            // A fresh lock object replaces the old one so that later callers never lock on null;
            // they see the _disposing flag inside the lock and return.
            TestListLock = new object();
        }
        #region retired members

        private static readonly byte[] VersionedStringBytes = new[] {
			(byte)0x09, (byte)0x56, (byte)0x45, (byte)0x52, (byte)0x53,
			(byte)0x49, (byte)0x4F, (byte)0x4E, (byte)0x45, (byte)0x44,
	};

        /// <summary>
        /// Predicate for a blending channel entry: true when the entry's key is the blending GDM's
        /// primary gas.
        /// </summary>
        private bool IsPrimaryGasEntry(KeyValuePair<BlendingChannelSelectionEnum, string> x)
        {
            return x.Key == InstrumentService.BlendingGdm.PrimaryGas;
        }

        /// <summary>
        /// Predicate for a blending channel entry: true when the entry's key is the blending GDM's
        /// secondary gas.
        /// </summary>
        private bool IsSecondaryGasEntry(KeyValuePair<BlendingChannelSelectionEnum, string> x)
        {
            return x.Key == InstrumentService.BlendingGdm.SecondaryGas;
        }

        #endregion

        /// <summary>
        /// Notifies bindings that the running queue's remaining time may have changed.
        /// </summary>
        private void RaiseRemainingRunningQueueTimeChanged()
        {
            RaisePropertyChanged("RemainingRunningQueueTime");
        }

        /// <summary>
        /// Runs on each real-time signal status while a procedure runs: the running queue's
        /// remaining time follows the running procedure's progress.
        /// </summary>
        private void CheckStatus()
        {
            RaiseRemainingRunningQueueTimeChanged();
        }
    }
}
