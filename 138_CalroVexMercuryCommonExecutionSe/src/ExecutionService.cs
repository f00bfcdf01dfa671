using RequestCenter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.TmaTestService;
using CalroVex.Utils;
using TANotificationCenter;
using SegmentStatus = CalroVex.MercuryCommonTestService.Enums.SegmentStatus;

namespace CalroVex.MercuryCommonExecutionService;

internal partial class ExecutionService : SelfService<IExecutionService>, IExecutionService, IRequestHandler
{
    /// <summary>
    /// Raised by NextProcedure just before a test's procedure is started, and by
    /// ResumeProcedureImpl when attaching to a procedure already on the instrument. In
    /// NextProcedure an exception from a handler cancels the procedure and ends the sequence
    /// instead of starting the test.
    /// </summary>
    public event Action<ITest> AboutToStartTest;

    /// <summary>
    /// The bool is true when raised from ResumeProcedureImpl, where the run is already on the
    /// instrument, and false when raised from StartProcedure. Raising it also sets Started before
    /// the handlers run.
    /// </summary>
    public event Action<IMercuryProcedure, bool> ProcedureStart;

    /// <summary>
    /// Forwarded from the MercuryRecord event of whichever data-record reader is current, once per
    /// record read from the trigger-records file.
    /// </summary>
    public event Action<IMercuryRecord> NewRecord;

    /// <summary>
    /// Passes the last procedure status stored by InstrumentOnStatusChanged along with the finished
    /// file. That status is null if no MercuryProcedureStatus has been received yet.
    /// </summary>
    public event Action<IMercuryFile, MercuryProcedureStatus> FinalResults;

    /// <summary>
    /// Only readers created in ResumeProcedureImpl forward their Ready event here. The reader built
    /// in StartProcedure does not subscribe to Ready.
    /// </summary>
    public event Action<IMercuryFile> Ready;

    /// <summary>
    /// Raised at the end of CancelProcedure, after the current test has been marked Incomplete and
    /// the reader has been stopped.
    /// </summary>
    public event Action CancelTest;

    /// <summary>
    /// True while a sequence is running or about to continue. CanRunEx refuses to start while it is
    /// set, and the autosampler heartbeat restart only runs while it is false. StopSequence(true)
    /// clears it, and so do the stop paths in NextProcedure and FinishReadingFile.
    /// </summary>
    public bool Started { get; private set; }

    /// <summary>
    /// False when no reader has been created yet.
    /// </summary>
    public bool IsReading =>
        _reader != null && _reader.IsReading;

    /// <summary>
    /// Many handlers wired in the constructor call _instrumentDelegate without a null check. It has
    /// to be assigned before scheduling or instrument events can reach them.
    /// </summary>
    public IExecutionServiceInstrumentDelegate InstrumentDelegate
    {
        get => _instrumentDelegate;
        set => _instrumentDelegate = value;
    }

    public IExecutionServiceErrorDelegate ErrorDelegate { get; set; }

    /// <summary>
    /// Mirrored from the instrument's procedure status in InstrumentOnStatusChanged. NextProcedure
    /// waits for this to become Idle before starting the next test, and CanRunEx refuses Running,
    /// Completed and Holding.
    /// </summary>
    public MercuryProcedureRunStatus ProcedureRunStatus
    {
        get => _procedureRunStatus;
        protected set => RaisePropertyChanged(value, ref _procedureRunStatus, () => ProcedureRunStatus);
    }

    public MercuryProcedureEndStatus ProcedureEndStatus
    {
        get => _procedureEndStatus;
        protected set => RaisePropertyChanged(value, ref _procedureEndStatus, () => ProcedureEndStatus);
    }

    public IMercuryInstrumentLogDelegate LoggerDelegate { get; set; }

    public ITest CurrentTest => _current;

    public ISegment CurrentSegment
    {
        get => _currentSegment;
        // The setter does nothing when the same reference is assigned again. The notification and
        // the property change go out only on a real change, inside a lock on this that
        // IsSequencePaused also takes.
        set
        {
            lock (this)
            {
                if (_currentSegment == value)
                {
                    return;
                }

                _currentSegment = value;

                // When the new segment is null, the "name" entry is posted as null because of the
                // null-conditional access.
                NotificationCenter.Manager.post("ES_SEGMENTCHANGED",
                    new Notification
                    {
                        name = "ES_SEGMENTCHANGED",
                        info = new Dictionary<string, string>
                        {
                            { "name", _currentSegment?.AsString },
                        }
                    });

                RaisePropertyChanged("CurrentSegment");
            }
        }
    }

    /// <summary>
    /// Set true by NextProcedure when the instrument delegate declines to continue with the next
    /// test, and cleared by ResumeSequence. While it is true, CanRunEx returns false, so the Start
    /// command is disabled.
    /// </summary>
    public bool IsSequencePaused
    {
        get => _isSequencePaused;
        set
        {
            lock (this)
            {
                RaisePropertyChanged(value, ref _isSequencePaused, () => IsSequencePaused);
            }
        }
    }

    #region Event Firing
    /// <summary>
    /// Started is set before the handlers run, so any handler that checks Started or CanRun already
    /// sees the sequence as running.
    /// </summary>
    private void FireProcedureStarted(IMercuryProcedure procedure, bool resume)
    {
        Started = true;

        if (ProcedureStart != null)
        {
            ProcedureStart(procedure, resume);
        }
    }

    private void FireAboutToStartTest(ITest test)
    {
        if (AboutToStartTest != null)
        {
            AboutToStartTest(test);
        }
    }

    private void FireNewRecord(IMercuryRecord record)
    {
        if (NewRecord != null)
        {
            NewRecord(record);
        }
    }

    private void FireFinalResults(IMercuryFile file)
    {
        if (FinalResults != null)
        {
            FinalResults(file, _procedureStatus);
        }
    }

    private void FireReady(IMercuryFile file)
    {
        if (Ready != null)
        {
            Ready(file);
        }
    }
    #endregion

    /// <summary>
    /// On a connection, the instrument is asked for its procedure status without waiting for the
    /// reply. On a disconnection during a running test, the test is given up. In both cases the
    /// Start command is re-evaluated, because CanRunEx depends on IsConnected.
    /// </summary>
    private void _instrument_ConnectionStateChanged(InstrumentConnectionState connectionState)
    {
        switch (connectionState)
        {
        case InstrumentConnectionState.Connected:
            _instrument.SendCommandAsync(new MercuryGetProcedureStatusCommand());
            break;
        case InstrumentConnectionState.Disconnected:
            // On a disconnect while running, the run status goes back to Idle and the reader is
            // stopped with its data abandoned. The test is marked Incomplete, so
            // FinishReadingFile, if it still runs, will not mark it Completed and remove it.
            if (_current != null && _current.Status == MercuryTestStatus.Running)
            {
                ProcedureRunStatus = MercuryProcedureRunStatus.Idle;
                CloseDataFile(true);
                _current.Status = MercuryTestStatus.Incomplete;
                this._notificationService.LogDebugMessage(
                    "Test Status changed to Incomplete from _instrument_ConnectionStateChanged method", false);
            }

            break;
        }

        Start.ReEvaluateCanExecuteCommand(Dispatcher);
    }

    /// <summary>
    /// All five services are required, and a null throws ArgumentNullException before any handler
    /// is subscribed. The rest of the constructor wires the commands, the test-service, instrument,
    /// FEP and autosampler events, and the request-center registration.
    /// </summary>
    public ExecutionService(IMercuryInstrument instrument,
        ITestService testService,
        INotificationService notificationService,
        IApplicationService applicationService,
        IUnitsService unitsService)
    {
        _fifoSemaphore = new SemaphoreExecutesLast();

        _instrument = instrument ?? throw new ArgumentNullException(nameof(instrument));
        _testService = testService ?? throw new ArgumentNullException(nameof(testService));
        _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
        _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
        __unitService = unitsService ?? throw new ArgumentNullException(nameof(unitsService));

        // CanStart, CanStop and the other predicates are evaluated by the commands. Only Start is
        // re-evaluated explicitly, through AssertCanExecuteChanges.
        Start = new StrongDelegateCommand<object>(OnStart, CanStart);
        Stop = new StrongDelegateCommand<object>(OnStop, CanStop);
        StopAfterCurrent = new StrongDelegateCommand<object>(OnStopAfterCurrent, CanStopAfterCurrent);
        StopCurrentContinueNext = new StrongDelegateCommand<object>(
            OnStopCurrentContinueNext,
            CanStopCurrentContinueNext);

        Skip = new StrongDelegateCommand<object>(OnSkip, CanSkip);

        _stopSequence = false;
        _isSequencePaused = false;
        // Runs whenever the test service reports a change in NumberOfTestsRunningQueue. It
        // re-evaluates Start and then copies the queue out. _resumeSequenceUpdatesToInstrument is
        // false while a sequence is being loaded or a procedure is being resumed, so saves
        // triggered during that time are skipped.
        _testService.PropertyChanged += (sender, args) =>
        {
            if (args.PropertyName == "NumberOfTestsRunningQueue")
            {
                if (!(sender is ITestService))
                {
                    return;
                }

                AssertCanExecuteChanges();

                // On a service connection the running queue is written to the instrument. The
                // design queue is also saved to disk while any running or scheduled tests remain.
                if (_instrument is { IsConnected: true } &&
                    _instrument.ConnectedAs == ConnectAs.Service &&
                    _resumeSequenceUpdatesToInstrument)
                {
                    SaveSequenceToInstrument(
                        MercuryTestStatus.Scheduled);

                    if (_testService.GetListFilteredTests(FilterType.RunningAndScheduledTests).Count != 0)
                    {
                        SaveSequenceToDisk(MercuryTestStatus.Design);
                    }
                }

                // When offline, only the on-disk copy of the design queue is updated.
                if (_instrument is { IsConnected: false } && _resumeSequenceUpdatesToInstrument)
                {
                    SaveSequenceToDisk(MercuryTestStatus.Design);
                }

                // Once nothing is scheduled and the delegate reports ready, the procedure loaded
                // on the instrument is cleared, so a stale procedure cannot be started.
                if (_testService.GetListFilteredTests(FilterType.ScheduledTests).Count == 0 &&
                    _instrument is { IsConnected: true } &&
                    _instrumentDelegate.Ready())
                {
                    _instrument.Cortex.ClearProcedure();
                }
            }
        };

        // Until the instrument has reported a procedure status, preloading is skipped, because
        // setProcedure reads ProcedureID from that status inside its task.
        testService.FirstScheduledChanged += (test, args) =>
        {
            if (_instrument.Cortex.ProcedureStatus == null)
            {
                return;
            }

            if (_instrumentDelegate.Ready())
            {
                setProcedure(test);
            }
        };

        // Every ProcedureStatus change on Cortex goes through InstrumentOnStatusChanged, which
        // takes _statusChangedLock.
        _instrument.Cortex.PropertyChanged += (sender, args) =>
        {
            if (args.PropertyName == "ProcedureStatus")
            {
                InstrumentOnStatusChanged(_instrument.Cortex.ProcedureStatus);
            }
        };

        _instrument.ConnectionStateChanged += _instrument_ConnectionStateChanged;
        _applicationService.PropertyChanged += _applicationService_PropertyChanged;

        // If reading FEP or subscribing to it throws NotSupportedException, the
        // initial-temperature hook is simply not installed and construction goes on.
        try
        {
            if (_instrument.FEP != null)
            {
                _instrument.FEP.PropertyChanged += (sender, args) =>
                {
                    // Fires only when the current segment is an initial segment and the FEP has
                    // just reached its requested temperature. The delegate then gets the current
                    // test, for example to show the initial-temperature wait dialog that
                    // InitialTemperatureSegmentDismissed answers.
                    if (CurrentSegment != null
                        && args.PropertyName == "AtRequestedTemp"
                        && CurrentSegment.InstrumentItemSegment is MercuryInitialSegment
                        && _instrument.FEP.AtRequestedTemp)
                    {
                        _instrumentDelegate.InitialTemperatureSegmentEncountered(_current);
                    }
                };
            }
        }
        catch (NotSupportedException)
        {
        }

        if (_instrument.AutoSampler != null)
        {
            // Heartbeat changes from the autosampler can restart a sequence that was stopped by an
            // error. All other autosampler property changes are ignored.
            _instrument.AutoSampler.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName != "HeartbeatChanged")
                {
                    return;
                }

                // A restart needs all of these: the autosampler is available and set to continue
                // on error, the sequence is stopped, tests are still scheduled, no restart task is
                // running, Started is false, and the stop was not caused by a user stop button.
                if (_instrument.AutoSampler.IsAvailable && _instrument.AutoSampler.ContinueSequenceOnError &&
                    _stopSequence && _testService.HasScheduled && !_restartSequenceTaskRunning && !Started &&
                    this._stopButtonPressed == StopButton.None)
                {
                    _notificationService.LogDebugMessage($"ES: Heartbeat handler - conditions met for restart attempt. StopButtonPressed={this._stopButtonPressed}, StopSequence={_stopSequence}, HasScheduled={_testService.HasScheduled}", false);
                    // Setting the flag before the task starts keeps later heartbeats from queuing
                    // a second restart. The finally block clears it however the task ends.
                    _restartSequenceTaskRunning = true;
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // The conditions are checked again under _statusChangedLock because
                            // FinishReadingFile and InstrumentOnStatusChanged change the same
                            // state under that lock between the heartbeat and the task running.
                            lock (_statusChangedLock)
                            {
                                _notificationService.LogDebugMessage("ES: Attempting to restart sequence due to autosampler continue on error", false);
                                if (!_testService.HasScheduled)
                                {
                                    _notificationService.LogDebugMessage("ES: No scheduled tests remaining, not restarting sequence", false);
                                    return;
                                }

                                if (!_stopSequence)
                                {
                                    _notificationService.LogDebugMessage("ES: Stop sequence flag cleared, not restarting", false);
                                    return;
                                }

                                if (Started)
                                {
                                    _notificationService.LogDebugMessage("ES: Sequence already started, not restarting", false);
                                    return;
                                }

                                // StopSequence(false) clears _stopSequence without touching
                                // Started, so NextProcedure will not take its stop branch. Started
                                // is then set before the call, so CanRun stays false and
                                // heartbeats stop qualifying. NextProcedure runs while the lock is
                                // held and can wait up to about 30 seconds on its wait handles.
                                StopSequence(false);
                                _notificationService.LogDebugMessage("ES: NextProcedure Called due to AS continue on error", false);

                                Started = true;

                                NextProcedure(false, true);
                            }
                        }
                        finally
                        {
                            _restartSequenceTaskRunning = false;
                        }
                    });
                }
            };
        }


        // Registers with the request center, so that requests for the "ExecutionService" facility
        // reach HandleRequest.
        RequestCenter.RequestCenter.Manager.RegisterHandler(this);
    }

    /// <summary>
    /// Handles only requests whose Facility is "ExecutionService". It returns true for the four
    /// known commands and false for anything else, so unknown commands are left for other handlers.
    /// </summary>
    public bool HandleRequest(IRequest request)
    {
        if (!request.Facility.Equals("ExecutionService"))
        {
            return false;
        }

        var handled = false;

        switch (request.Command)
        {
        case "Stop":
            {
                // Marking the stop as coming from automation makes InstrumentOnStatusChanged skip
                // posting the ERROR notification for the user-stopped report that follows. That
                // handler then resets the flag.
                _stoppedByAutopilot = true;
                OnStop(null);
                handled = true;
            }
            break;
        case "StopAfterCurrent":
            {
                OnStopAfterCurrent(null);
                handled = true;
            }
            break;
        case "StopCurrentContinueNext":
            {
                OnStopCurrentContinueNext(null);
                handled = true;
            }
            break;
        case "GotoNextSegment":
            {
                OnSkip(null);
                handled = true;
            }
            break;
        }

        return handled;
    }

    /// <summary>
    /// Runs once, when the application service first reports ApplicationInitialized as true. If
    /// connected, it loads the running queue from the instrument, then loads the design queue from
    /// disk and selects the first scheduled test. Unsubscribing at the end keeps the loads from
    /// repeating.
    /// </summary>
    private void _applicationService_PropertyChanged(object sender, PropertyChangedEventArgs args)
    {
        if (args.PropertyName == "ApplicationInitialized")
        {
            if (!(sender is IApplicationService))
            {
                return;
            }

            if ((sender as IApplicationService).ApplicationInitialized)
            {
                if (_instrument.IsConnected)
                {
                    FetchSequence(MercuryTestStatus.Scheduled);
                    _testService.NotifyCurrent();
                }

                FetchSequenceFromDisk(MercuryTestStatus.Design);

                if (_testService.GetListFilteredTests(FilterType.ScheduledTests).Any())
                {
                    _testService.UnselectAll();
                    _testService.GetListFilteredTests(FilterType.ScheduledTests).First().IsSelected = true;
                }

                _applicationService.PropertyChanged -= _applicationService_PropertyChanged;
            }
        }
    }

    /// <summary>
    /// Preloads the first scheduled test's procedure onto an idle instrument in the background, so
    /// a later start can skip sending it. The copy passed in is disposed on every path that reaches
    /// the task. When the outer checks fail, it is not disposed here.
    /// </summary>
    private void setProcedure(ITest firstScheduledCopy)
    {
        if (_instrumentDelegate.Ready() && _instrument != null && firstScheduledCopy != null)
        {
            if (_instrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle)
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        this._fifoSemaphore.Enter();
                        // When the semaphore reports MoreToQueue, this request returns without
                        // touching the instrument. The finally block still disposes the copy and
                        // releases the semaphore.
                        if (this._fifoSemaphore.MoreToQueue)
                        {
                            return;
                        }

                        lock (_setstartprocedureLock)
                        {
                            // A running test owns the instrument, so nothing is preloaded until it
                            // finishes.
                            if (_current != null && _current.Status == MercuryTestStatus.Running)
                            {
                                return;
                            }

                            // Invalid, still-being-edited, or signal-less tests clear the
                            // instrument's procedure instead of leaving an older one loaded.
                            if (!firstScheduledCopy.IsValid)
                            {
                                _instrument.Cortex.ClearProcedure();
                                return;
                            }

                            if (firstScheduledCopy.IsEditing)
                            {
                                _instrument.Cortex.ClearProcedure();
                                return;
                            }

                            if (firstScheduledCopy.Procedure == null ||
                                firstScheduledCopy.Procedure.Signals.Count() == 0)
                            {
                                _instrument.Cortex.ClearProcedure();
                                return;
                            }

                            if (_instrument.IsUpgrading)
                            {
                                return;
                            }

                            // If the instrument already holds a procedure with this test's
                            // ProcedureId, the set is skipped. CanRunEx uses the same ID
                            // comparison.
                            var mProcedureStatus = _instrument.Cortex.ProcedureStatus as MercuryProcedureStatus;
                            if (firstScheduledCopy.ProcedureId == mProcedureStatus.ProcedureID)
                            {
                                return;
                            }

                            var procedure = firstScheduledCopy.ToInstrument(true);
                            var preamble = InstrumentDelegate.ProcedurePreambleFromTest(firstScheduledCopy);

                            // A blocking set. On failure the error is logged with code 10000, and
                            // an empty preamble-output file is written in place of the preamble.
                            var command = _instrument.SetProcedureBlocking(procedure, preamble, preamble);
                            if (command.Result != InstrumentCommandResult.Success)
                            {
                                LoggerDelegate.Error(10000,
                                    $"SET PROCEDURE FAILED IN EXECUTION SERVICE: {MercuryProcedure.ErrorCodeToString(command.ErrorCode)}", false);

                                var empty = new MercuryWriteFileCommand(MercuryKnownFileType.PreambleOutput, new EmptyFile());
                                command = _instrument.SendCommand(empty);
                            }

                            // DSC tests also get a preambleJson.dat file, ASCII-encoded, built by
                            // DscPreambleJsonBuilder. The command result is read but not acted on.
                            if (firstScheduledCopy is DscTest test)
                            {
                                var json = new MercuryFile("preambleJson.dat");
                                json.Data.AddRange(Encoding.ASCII.GetBytes(DscPreambleJsonBuilder.Build(test)));
                                var jsonCommand = new MercuryWriteFileCommand(json);
                                command = _instrument.SendCommand(jsonCommand);
                                var i = command.Result;
                            }

                            // For TMA tests the JSON is assembled by hand. For example, sample
                            // "S1", operator "Op" and project "P" give
                            // {"SampleName":"S1","Operator":"Op" ,"Project":"P"}.
                            if (firstScheduledCopy is TmaTest tmaTest)
                            {
                                var json = new StringBuilder();
                                json.Append("{\"SampleName\":\"" + tmaTest.SampleName + "\",");
                                json.Append("\"Operator\":\"" + tmaTest.Operator + "\" ,");
                                json.Append("\"Project\":\"" + tmaTest.Project + "\"}");

                                var file = new MercuryFile("preambleJson.dat");
                                file.Data.AddRange(Encoding.ASCII.GetBytes(json.ToString()));
                                var jsonCommand = new MercuryWriteFileCommand(file);
                                command = _instrument.SendCommand(jsonCommand);
                                var i = command.Result;
                            }
                        }
                    }
                    finally
                    {
                        // Runs on every exit from the task, including the early returns, so the
                        // semaphore is always released and the copy always disposed.
                        firstScheduledCopy.Dispose();
                        this._fifoSemaphore.Exit();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Shutdown order: stop the sequence, suppress the instrument end-of-sequence step once, and
    /// abandon any open data file. Then save the running queue to the instrument if it is
    /// connected, and save the design queue to disk either way.
    /// </summary>
    public void AboutToCloseApp()
    {
        NotificationCenter.Manager.post("ES_ABOUTTOCLOSE", null);
        StopSequence();
        _sendInstrumentEndOfSequence = false;
        CloseDataFile(true);
        if (_testService.InstrumentService.IsConnected)
        {
            SaveSequenceToInstrument(MercuryTestStatus.Scheduled);
            this._notificationService.LogDebugMessage(
                "Successfully Saved Queue to instrument before shutdown", false);
        }
        else
        {
            this._notificationService.LogDebugMessage(
                "Not saving Running queue during shutdown since instrument offline.", false);
        }

        SaveSequenceToDisk(MercuryTestStatus.Design);
    }

    /// <summary>
    /// Builds an instrument segment from the record with the given factory, maps it to the matching
    /// UI segment of the current test, and returns a clone of it. It returns null when there is no
    /// current test, no running segment collection, no match, or the clone is not a Segment. An
    /// empty collection is only logged.
    /// </summary>
    public ISegment SegmentForInstrumentSegmentId(MercurySgmtRecord sr,
        IInstrumentItemSegmentFactory segmentFactory)
    {
        if (_current == null)
        {
            LoggerDelegate.Debug("MercuryCommonExecutionService.SegmentForInstrumentSegmentId:CURRENT WAS NULL!!!!!!!!!!!!!!!!");
            return null;
        }

        if (this._testService == null)
        {
            LoggerDelegate.Debug("MercuryCommonExecutionService.SegmentForInstrumentSegmentId:_testService WAS NULL!!!!!!!!!!!!!!!!");
            return null;
        }

        if (_testService.RunningSegmentCollection == null)
        {
            LoggerDelegate.Debug("MercuryCommonExecutionService.SegmentForInstrumentSegmentId:RunningSegmentCollection WAS NULL!!!!!!!!!!!!!!!!");
            return null;
        }

        if (_testService.RunningSegmentCollection.Count == 0)
        {
            LoggerDelegate.Debug("MercuryCommonExecutionService.SegmentForInstrumentSegmentId:NO SEGMENTS!!!!!!!!!!!!!!!!");
        }

        var segment = TestService.GetUiSegmentFromInstrument(
            sr.CreateSegment(segmentFactory),
            __unitService, _instrument);
        if (segment == null)
        {
            LoggerDelegate.Debug(
                "MercuryCommonExecutionService.SegmentForInstrumentSegmentId:NO SEGMENTS!!!!!!!!!!!!!!!!");
            return null;
        }

        var clone = segment.Clone() as Segment;
        if (clone == null)
        {
            return null;
        }

        return clone;
    }

    /// <summary>
    /// Treats the user's continue on the initial-temperature dialog as a skip to the next segment
    /// on the instrument.
    /// </summary>
    public void InitialTemperatureSegmentDismissed(ITest test)
    {
        this._notificationService.LogDebugMessage(
            "User clicked continue on initial temp wait dialog", false);
        OnSkip(null);
    }

    /// <summary>
    /// Always clears the pause. Only with resumeNow is the next test started, and that happens
    /// synchronously through NextProcedure on the caller's thread, including its waits of up to 10
    /// seconds.
    /// </summary>
    public void ResumeSequence(bool resumeNow = false)
    {
        IsSequencePaused = false;
        if (resumeNow)
        {
            this._notificationService.LogDebugMessage(
                "ES: NextProcedure Called due to resume sequence", false);
            NextProcedure(local: true);
        }
    }

    /// <summary>
    /// True requests a stop and clears Started. False only clears the stop request and leaves
    /// Started as it is. NextProcedure and the heartbeat restart depend on that difference.
    /// </summary>
    public void StopSequence(bool disposition = true)
    {
        _notificationService.LogDebugMessage($"ES: StopSequence called with disposition={disposition}. Current StopButtonPressed={_stopButtonPressed}", false);
        _stopSequence = disposition;
        if (_stopSequence)
        {
            Started = false;
        }
    }

    public ITest PeekTest()
    {
        return _testService.FirstScheduled;
    }

    /// <summary>
    /// Index 0 puts the test at the front of the test service's queue.
    /// </summary>
    public void PushTest(ITest test, MercuryTestStatus status)
    {
        InsertTest(test, status, 0);
    }

    /// <summary>
    /// Gives the test the status and puts it into the test service's queue at the index.
    /// </summary>
    private void InsertTest(ITest test, MercuryTestStatus status, int index)
    {
        test.Status = status;
        _testService.InsertTest(index, test);
    }

    /// <summary>
    /// A no-op when no reader exists or it has already stopped. abandonData is passed through to
    /// the reader's Stop.
    /// </summary>
    public void CloseDataFile(bool abandonData = false)
    {
        if (_reader != null &&
            _reader.IsReading)
        {
            _reader.Stop(abandonData);
        }
    }

    /// <summary>
    /// ResumeProcedureImpl touches UI-bound test and segment state, so it is always run on the
    /// dispatcher thread, synchronously when called from elsewhere.
    /// </summary>
    public void ResumeProcedure(IMercuryProcedure procedure, ITest test = null, int offset = 0, bool fetch = false)
    {
        if (Dispatcher.CheckAccess())
        {
            ResumeProcedureImpl(procedure, test, offset, fetch);
        }
        else
        {
            Dispatcher.Invoke(() =>
            {
                ResumeProcedureImpl(procedure, test, offset, fetch);
            });
        }
    }

    /// <summary>
    /// Attaches the service to a procedure already loaded or running on the instrument. It finds or
    /// builds the matching test, restores the current segment, and starts reading the trigger
    /// records from offset. When fetch is true, the whole file is read in large blocks and the
    /// sequence is stopped afterwards.
    /// </summary>
    public void ResumeProcedureImpl(IMercuryProcedure procedure, ITest test = null, int offset = 0, bool fetch = false)
    {
        _stopButtonPressed = StopButton.None;
        // Queue saves stay off while the test is rebuilt and are turned back on only after the
        // reader has started.
        _resumeSequenceUpdatesToInstrument = false;
        if (_current != null)
        {
            _current.PropertyChanged -= this.EditAppliedEventHandler;
            if (_current.Procedure != null)
            {
                _current.Procedure.PropertyChanged -= this.ProcedureModifiedHandler;
            }
        }

        StopSequence(false);

        var ptest = PeekTest();
        // When the first scheduled test is not the procedure on the instrument, a new test is
        // created at the front of the queue from the instrument procedure.
        if (ptest is null || (ptest.ProcedureId != procedure.ProcedureGuid))
        {
            _testService.FilterType = FilterType.ScheduledTests;

            _testService.CreateAt(0);

            // The segment UniqueTags are collected from the instrument procedure first and then
            // written onto the rebuilt segments by position, so segment i gets tag i. The rebuilt
            // procedure needs at least as many segments as there are tags.
            List<uint?> tagsList = [];

            foreach (var item in procedure)
            {
                tagsList.Add(item.UniqueTag);
            }

            _testService.Current.FromInstrument(procedure);

            for (var i = 0; i < tagsList.Count; i++)
            {
                _testService.Current.Procedure.Segments[i].InstrumentItemSegment.UniqueTag = tagsList[i];
            }

            _testService.Current.Status = MercuryTestStatus.Running;
            _current = _testService.Current;
        }
        else
        {
            _current = ptest;
            _current.Status = MercuryTestStatus.Running;
        }

        if (test != null)
        {
            test.SerializeTo(_current);
        }

        procedure.TemplateType = _current.TestType;
        // The procedure counts as a calibration when the test type is among the tests listed for
        // FeperimentMenu at UserLevel1.
        procedure.IsCalibration = _testService.TriosPluginDelegate.GetTestList(
                MercuryTestMode.FeperimentMenu,
                ApplicationUserLevel.UserLevel1).Any(x => x.Key == _current.TestType);

        var mProcedureStatus = _instrument.Cortex.ProcedureStatus as MercuryProcedureStatus;
        // uint.MaxValue means no segment is active. Any other value indexes the running segment
        // collection, for example 2 selects the third running segment.
        if (mProcedureStatus.CurrentSegmentIndex != uint.MaxValue)
        {
            CurrentSegment = _testService.RunningSegmentCollection[(int)mProcedureStatus.CurrentSegmentIndex];
            CurrentSegment.Status = SegmentStatus.Ready;
            if (CurrentSegment.InstrumentItemSegment is MercuryInitialSegment)
            {
                _instrumentDelegate.InitialTemperatureSegmentEncountered(_current);
            }
        }

        this._currentProcedure = procedure;
        _current.PropertyChanged += this.EditAppliedEventHandler;
        if (_current.Procedure != null)
        {
            _current.Procedure.PropertyChanged += this.ProcedureModifiedHandler;
        }

        // When the delegate declines to continue with this test, the run is stopped on the
        // instrument right away instead of reading its data.
        if (!_instrumentDelegate.ContinueSequence(_current))
        {
            OnStop(null);
        }
        else
        {
            this._notificationService.LogDebugMessage(
                "ES: Firing About to Start Test and Procedure Started from ResumeProcedureImpl", false);

            FireAboutToStartTest(CurrentTest);
            FireProcedureStarted(procedure, true);

            // Fetch mode reads the finished file from offset in 10000000-byte reads and stops the
            // sequence. Clearing _sendInstrumentEndOfSequence makes the next stop branch in
            // NextProcedure skip PerformEndSequence once and re-arm the flag.
            if (fetch)
            {
                this._file = new MercuryFile(_instrument, MercuryKnownFileType.TrggerRecords);
                this._reader = new MercuryDataRecordReader(
                    _instrument,
                    _file,
                    2048,
                    0,
                    new MercuryFileReader(
                        _instrument,
                        _file,
                        readSize: 10000000,
                        offset: offset));

                StopSequence();
                _sendInstrumentEndOfSequence = false;
            }
            else
            {
                this._file = new MercuryFile(_instrument, MercuryKnownFileType.TrggerRecords);
                // Live mode reads the file as it grows, in 8192-byte records, starting at offset.
                this._reader = new MercuryDataRecordReader(
                    _instrument,
                    _file,
                    8192,
                    (uint)offset);
            }

            this._reader.Ready += (file) =>
            {
                FireReady(file);
            };
            this._reader.Finished += (file) =>
            {
                this.FinishReadingFile(file, "ResumeProcedure");
            };
            this._reader.MercuryRecord += record =>
            {
                FireNewRecord(record);
            };

            this._reader.Start(true);
            _resumeSequenceUpdatesToInstrument = true;
        }
    }

    /// <summary>
    /// An applied edit on the running test is sent to the instrument as a modification of the
    /// procedure it is running.
    /// </summary>
    private void EditAppliedEventHandler(object sender, PropertyChangedEventArgs args)
    {
        if (args.PropertyName == "EditApplied")
        {
            SendModifiedProcedure();
        }
    }

    private void ProcedureModifiedHandler(object sender, PropertyChangedEventArgs e)
    { }

    /// <summary>
    /// The new procedure keeps the GUID of the procedure already running, so the instrument gets a
    /// modification rather than a new procedure. The test's ProcedureId is set to the same GUID, so
    /// InstrumentOnStatusChanged does not see a GUID mismatch afterwards.
    /// </summary>
    private void SendModifiedProcedure()
    {
        var guid = new Guid(this._currentProcedure.ProcedureGuid.ToByteArray());
        var procedure = this._current.ToInstrument(true);
        procedure.ProcedureGuid = guid;
        this._current.ProcedureId = guid;
        _instrument.Cortex.ModifyProcedure(procedure, OnModifyProcedureCompleted);
    }

    /// <summary>
    /// On failure only the error is logged with code 10000. On success CurrentSegment is looked up
    /// again in the test's own segment list by the instrument's current index, so it refers to the
    /// edited segments. uint.MaxValue gives null.
    /// </summary>
    private void OnModifyProcedureCompleted(bool success, InstrumentCommand command)
    {
        if (!success)
        {
            LoggerDelegate.Error(10000,
                "SET PROCEDURE FAILED: " + MercuryProcedure.ErrorCodeToString(command.ErrorCode));
            return;
        }

        var mProcedureStatus = _instrument.Cortex.ProcedureStatus as MercuryProcedureStatus;
        if (mProcedureStatus.CurrentSegmentIndex != uint.MaxValue)
        {
            CurrentSegment = _current.Procedure.Segments[(int)mProcedureStatus.CurrentSegmentIndex];
        }
        else
        {
            CurrentSegment = null;
        }

        RaisePropertyChanged("CurrentSegment");
    }

    /// <summary>
    /// Writes the design or running queue to DesignQueue.dat or RunningQueue.dat on the instrument.
    /// Any other status throws ArgumentException. If serialization fails, it logs and returns. The
    /// write runs on a background task, and failures there are only logged.
    /// </summary>
    public void SaveSequenceToInstrument(MercuryTestStatus status)
    {
        // Nothing is written until FetchSequence has run once, so the queue stored on the
        // instrument is not overwritten before it has been read.
        if (!_sequenceFetched)
        {
            return;
        }

        MercuryWriteFileCommand sequenceFile;

        switch (status)
        {
        case MercuryTestStatus.Design:
            sequenceFile = new MercuryWriteFileCommand("DesignQueue.dat");
            break;
        case MercuryTestStatus.Scheduled:
            sequenceFile = new MercuryWriteFileCommand("RunningQueue.dat");
            break;
        default:
            throw new ArgumentException(
                $"MeruryExecutionService:SaveSequenceToInstrument Unsupported status({status})");
        }

        try
        {
            var bytes = _testService.GetSequence(status);
            sequenceFile.Data.AddRange(bytes);
        }
        catch (Exception ex)
        {
            LoggerDelegate.Debug($"Failed to serialize the sequence to instrument: {sequenceFile.Filename}{ex.InnerException}");
            return;
        }

        Task.Factory.StartNew(() =>
        {
            var command = _instrument.SendCommand(sequenceFile);
            if (command.Result != InstrumentCommandResult.Success)
            {
                LoggerDelegate.Debug($"Failed to save sequence file to insturment: {sequenceFile.Filename} Result: {command.Result}");
            }
        });
    }

    /// <summary>
    /// The file name is the settings path followed by the instrument serial with invalid file-name
    /// characters removed. For example, serial "AB/12" gives "&lt;path&gt;AB12_DesignQueue.dat".
    /// The path is joined without a separator, so UserSettingsPath has to end with one.
    /// </summary>
    private void SaveSequenceToDisk(MercuryTestStatus status)
    {
        var path = _testService.ApplicationService.UserSettingsPath;

        var serialnumber = _instrument.SerialNumber;
        var invalidChars = Path.GetInvalidFileNameChars();
        serialnumber = new string(serialnumber.Where(x => !invalidChars.Contains(x)).ToArray());
        string filename;

        switch (status)
        {
        case MercuryTestStatus.Design:
            filename = $"{path}{serialnumber}_DesignQueue.dat";
            break;
        case MercuryTestStatus.Scheduled:
            filename = $"{path}{serialnumber}_RunningQueue.dat";
            break;
        default:
            throw new ArgumentException(
                $"MeruryExecutionService:SaveSequenceToDisk Unsupported status({status})");
        }

        // The bytes are taken on the calling thread, so the file gets the queue as it was when the
        // save was requested. The write happens later on a background task.
        var bytes = _testService.GetSequence(status);
        Task.Factory.StartNew(() =>
        {
            try
            {
                // saveSeqLock keeps two background saves from writing the same file at once.
                // FileMode.Create replaces any earlier, longer content.
                lock (saveSeqLock)
                {
                    var fs = new FileStream(filename,
                        FileMode.Create,
                        FileAccess.Write);
                    fs.Write(bytes.ToArray(), 0, bytes.Count);
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                LoggerDelegate.Debug($"Failed to save sequence file to disk: {filename} {ex.InnerException}", true);
            }
        });
    }

    /// <summary>
    /// Returns the first scheduled test that passes validation, or null. Each failing test is set
    /// to Incomplete with its validation info logged, and the loop moves on only by reading
    /// FirstScheduled again after that status change. Tests still being edited have their edits
    /// cancelled before validation.
    /// </summary>
    private ITest FirstScheduledAndValid()
    {
        lock (_testService)
        {
            while (_testService.FirstScheduled != null)
            {
                ITest first = null;
                first = _testService.FirstScheduled;
                if (first.IsEditing)
                {
                    first.CancelEdit();
                }

                first.ValidateConfiguration();
                first.ValidateTest();
                if (first.IsValid)
                {
                    return first;
                }
                else
                {
                    LoggerDelegate.Log("Run sent to incomplete due to failing validation: " + first.IsValidInfo);
                    first.Status = MercuryTestStatus.Incomplete;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Advances the sequence by one test. fromStart is true only from the Start command, and local
    /// says whether the procedure is set and started from here. It waits up to 10 seconds for the
    /// instrument to go idle and up to 10 seconds for a pending stop, then starts the first valid
    /// scheduled test on a background task.
    /// </summary>
    private void NextProcedure(bool fromStart = false, bool local = true)
    {
        if (_current != null)
        {
            // The handlers on the previous test are removed first, so edits to it are no longer
            // sent to the instrument.
            _current.PropertyChanged -= this.EditAppliedEventHandler;
            if (_current.Procedure != null)
            {
                _current.Procedure.PropertyChanged -= this.ProcedureModifiedHandler;
            }
        }

        // A Start from the user clears any earlier stop request and any stale restart flag. This
        // is the only way past a set _stopSequence.
        if (fromStart)
        {
            StopSequence(false);
            _restartSequenceTaskRunning = false;
        }
        else if (_stopSequence)
        {
            _notificationService.LogDebugMessage("ES: Sequence stop flag set, not starting next experiment", false);

            if (_sendInstrumentEndOfSequence)
            {
                PerformEndSequence();
            }
            else
            {
                this._sendInstrumentEndOfSequence = true;
            }

            _notificationService.LogDebugMessage("ES: NextProcedure: Sequence stop flag set, returning from method", false);
            Started = false;
            return;
        }

        // _idleEvent is set by InstrumentOnStatusChanged when an Idle status arrives, so this
        // waits at most 10 seconds for the instrument to finish going idle.
        if (ProcedureRunStatus != MercuryProcedureRunStatus.Idle)
        {
            this._notificationService.LogDebugMessage("ES: NextProcedure ProcedureRunStatus is not idle, waiting 10 seconds for idle", false);
            this._idleEvent.Reset();
            this._idleEvent.WaitOne(10000);
            this._notificationService.LogDebugMessage($"ES: NextProcedure ProcedureRunStatus wait complete.  Status = {ProcedureRunStatus}", false);
        }

        // If the instrument is still not idle after the wait, the sequence is stopped rather than
        // starting a test on a busy instrument.
        if (ProcedureRunStatus != MercuryProcedureRunStatus.Idle)
        {
            this._notificationService.LogDebugMessage("ES: NextProcedure ProcedureRunStatus not idle, returning from method", false);
            StopSequence(true);
            return;
        }

        // _stopEvent is normally set. OnStopCurrentContinueNext resets it, and the user-stopped
        // status report sets it again, so after such a stop this waits up to 10 seconds for the
        // instrument to confirm.
        _stopEvent.WaitOne(10000);
        _stopButtonPressed = StopButton.None;
        if (_stopSequence)
        {
            this._notificationService.LogDebugMessage("ES: NextProcedure stop sequence flag set, not continuing sequence", false);
            return;
        }

        this._notificationService.LogDebugMessage("ES: NextProcedure about to determine firstScheduled", false);
        var firstScheduled = FirstScheduledAndValid();

        if (firstScheduled != null)
        {
            this._notificationService.LogDebugMessage("ES: NextProcedure have next scheduled", false);
            // The delegate decides whether this test may start. If it refuses, the sequence is
            // paused: Started is cleared and IsSequencePaused set, so Start stays disabled until
            // ResumeSequence is called.
            if (_instrumentDelegate.ContinueSequence(firstScheduled))
            {
                lock (_setstartprocedureLock)
                {
                    this._idleEvent.WaitOne(10000);
                    _notificationService.LogDebugMessage("ES: NextProcedure plugin says to continue sequence", false);
                    IMercuryProcedure procedure = firstScheduled.ToInstrument(true);
                    // True when the test's Tokens contain the runtime resource text with spaces
                    // removed and upper-cased. In that case the procedure is sent again even on a
                    // Start from the user.
                    var setProcedure = firstScheduled.Tokens.Contains(Resources.runtime.Replace(" ", "").ToUpper());

                    this._notificationService.LogDebugMessage("ES: NextProcedure about to change test status to Running", false);
                    if (firstScheduled.Status != MercuryTestStatus.Scheduled)
                    {
                        _notificationService.LogDebugMessage("First Scheduled test status before being set to running NOT SCHEDULED!!!: " +
                            firstScheduled.Status, false);
                    }

                    firstScheduled.Status = MercuryTestStatus.Running;
                    _restartSequenceTaskRunning = false;
                    this._notificationService.LogDebugMessage("ES: Setting current to first scheduled", false);
                    _current = firstScheduled;
                    this._currentProcedure = procedure;
                    _current.PropertyChanged += this.EditAppliedEventHandler;
                    if (_current.Procedure != null)
                    {
                        _current.Procedure.PropertyChanged += this.ProcedureModifiedHandler;
                    }

                    this._notificationService.LogDebugMessage("ES: NextProcedure about to notify plugin AboutToStartTest", false);

                    // A failing AboutToStartTest handler shows an error box, unless an automated
                    // REST context is active, where it is only logged. The procedure is then
                    // cancelled and the sequence ended, so the test is left Incomplete.
                    try
                    {
                        FireAboutToStartTest(CurrentTest);
                    }
                    catch (Exception e)
                    {
                        if (!RestApiAutomatedContext.IsActive)
                        {
                            TAMessageBox.Show(Resources.FailedToStartTest,
                                Resources.ErrorTitle,
                                System.Windows.Forms.MessageBoxIcon.Error);
                        }
                        else
                        {
                            _notificationService.LogDebugMessage("ES: Exception in AboutToStartTest (REST/automated, dialog suppressed): " + e, false);
                        }

                        _notificationService.LogDebugMessage($"ES: Exception in AboutToStartTest, cleaning up", false);
                        _notificationService.LogDebugMessage("Exception details: " + e.InnerException, false);

                        CancelProcedure();
                        PerformEndSequence();

                        _notificationService.LogDebugMessage("ES: NextProcedure: Exception in AboutToStartTest,, returning from method", false);
                        return;
                    }

                    // The start runs on its own task, outside _setstartprocedureLock, which
                    // StartProcedure then takes itself. withSet is true unless this came from
                    // Start without the runtime token. A Start from the user relies on the
                    // procedure preloaded by setProcedure, and StartProcedure still forces a set
                    // when the IDs differ.
                    var t = new Task(() =>
                    {
                        StartProcedure(procedure,
                            _instrumentDelegate.ProcedurePreamble,
                            InstrumentDelegate.ProcedureEpilogue, local, !fromStart | setProcedure);
                    });
                    t.Start();
                }
            }
            else
            {
                _notificationService.LogDebugMessage("ES: Started flag changed to false due first scheduled not passing continue sequence", false);
                Started = false;
                IsSequencePaused = true;
            }
        }
        else
        {
            this._notificationService.LogDebugMessage("ES: NextProcedure, END OF SEQUENCE!", false);
            StopSequence();
            PerformEndSequence();
            _notificationService.LogDebugMessage("ES: Started flag changed to false due first scheduled is null ", false);
        }

        _notificationService.LogDebugMessage("ES: NextProcedure: Method completed", false);
    }

    /// <summary>
    /// Gives up the current test. It detaches its edit handlers, marks it Incomplete, and moves it
    /// to _previousTest. It optionally stops the sequence, stops the reader without abandoning
    /// data, and raises CancelTest.
    /// </summary>
    private void CancelProcedure(bool stopSequence = true)
    {
        if (_current != null)
        {
            _current.PropertyChanged -= this.EditAppliedEventHandler;
            if (_current.Procedure != null)
            {
                _current.Procedure.PropertyChanged -= this.ProcedureModifiedHandler;
            }

            _current.Status = MercuryTestStatus.Incomplete;
            this._notificationService.LogDebugMessage(
                "Test Status changed to Incomplete from execution service CancelProcedure method", false);
        }

        _previousTest = _current;
        _current = null;
        _notificationService.LogDebugMessage("ES: Started flag changed to false due CancelProcedure ", false);
        if (stopSequence)
        {
            StopSequence();
        }

        if (_reader != null)
        {
            _reader.Stop(false);
        }

        if (CancelTest != null)
        {
            CancelTest();
        }
    }

    /// <summary>
    /// Sends, when needed, and starts one procedure, then starts the reader that collects its data.
    /// It returns without doing anything when a stop was requested after NextProcedure scheduled
    /// it.
    /// </summary>
    private void StartProcedure(IMercuryProcedure procedure, IInstrumentItemBinaryWritable preamble, IInstrumentItemBinaryWritable epilogue,
        bool local = true, bool withSet = false)
    {
        // A different ID from the last reported instrument status means the instrument does not
        // hold this procedure, so the set is forced whatever the caller passed.
        if (procedure.Id != _procedureStatus.Id)
        {
            withSet = true;
        }

        if (this._stopSequence)
        {
            return;
        }

        lock (_setstartprocedureLock)
        {
            if (local)
            {
                if (withSet)
                {
                    this._notificationService.LogDebugMessage("ES: StartProcedure about to send set procedure", false);

                    this._notificationService.LogDebugMessage("ES: Sending procedure before start: " + DateTime.Now.ToString("HH:mm:ss.fff"), false);

                    // A blocking set of the procedure with its preamble and epilogue. On failure
                    // it logs with code 10000, writes an empty preamble-output file, cancels the
                    // test, and ends the sequence.
                    var command = _instrument.SetProcedureBlocking(procedure, preamble, epilogue);

                    this._notificationService.LogDebugMessage("ES: Done sending procedure: " + DateTime.Now.ToString("HH:mm:ss.fff"), false);

                    if (command.Result != InstrumentCommandResult.Success)
                    {
                        this.LoggerDelegate.Error(10000,
                            $"SET PROCEDURE FAILED({command.ErrorCode}): {MercuryProcedure.ErrorCodeToString(command.ErrorCode)}");
                        var empty = new MercuryWriteFileCommand(MercuryKnownFileType.PreambleOutput,
                            new EmptyFile());
                        command = _instrument.SendCommand(empty);
                        CancelProcedure();
                        PerformEndSequence();

                        return;
                    }
                }
            }
            else
            {
                // When not local, the procedure itself is not sent. Only the preamble and epilogue
                // output files are written, asynchronously, and their completion callbacks are
                // ignored.
                this._notificationService.LogDebugMessage("ES: StartProcedure about to send preamble ( resume )", false);

                var preambleOut =
                    new MercuryFile(_instrument, MercuryKnownFileType.PreambleOutput, preamble);

                _instrument.Cortex.WriteFile(preambleOut,
                    (b) =>
                    {
                    });

                var epilogueOut =
                    new MercuryFile(_instrument, MercuryKnownFileType.EpilogueOutput, preamble);
                _instrument.Cortex.WriteFile(epilogueOut,
                    (b) =>
                    {
                    });
            }

            this._notificationService.LogDebugMessage("ES: StartProcedure about to notify ProcedureStarted", false);

            // Started and the ProcedureStart handlers are set up before the reader is created, so
            // records can reach subscribers that are already prepared.
            FireProcedureStarted(procedure, false);

            // A new reader over the trigger-records file, reading 8192-byte records from the
            // start. Its Finished event drives the rest of the sequence through FinishReadingFile.
            this._file = new MercuryFile(_instrument, MercuryKnownFileType.TrggerRecords);
            this._reader = new MercuryDataRecordReader(
                _instrument,
                _file,
                8192);
            this._reader.Finished += file =>
            {
                this.FinishReadingFile(file, "StartProcedure");
            };
            this._reader.MercuryRecord += record =>
            {
                FireNewRecord(record);
            };
            this._notificationService.LogDebugMessage("ES: StartProcedure starting reader", false);
            this._reader.Start();

            if (local)
            {
                this._notificationService.LogDebugMessage("ES: StartProcedure about to send start procedure", false);

                // Only calibrations applied to the test whose type is missing on the instrument,
                // or whose GUID differs from the instrument's, go with the start command. For
                // example, a test calibration whose GUID matches the instrument's copy is left
                // out.
                var calibrationsForProcedure = new List<IMercuryCalibrationBinaryReadableWritable>();
                if (_current.AppliedCalibrations != null)
                {
                    foreach (var summary in _current.AppliedCalibrations)
                    {
                        if (!_instrument.Cortex.Calibrations.ContainsKey(
                                summary.InstrumentResponse.CalibrationType) ||
                            _instrument.Cortex.Calibrations[summary.InstrumentResponse.CalibrationType].GUID !=
                            summary.InstrumentResponse.GUID)
                        {
                            calibrationsForProcedure.Add(summary.InstrumentResponse);
                        }
                    }
                }

                if (calibrationsForProcedure.Count != 0)
                {
                    _instrument.Log.Debug("Calibrations needed to be applied before running test: ");
                    foreach (var calibration in calibrationsForProcedure)
                    {
                        _instrument.Log.Debug("Type: " + calibration.CalibrationType + "Guid: " + calibration.GUID);
                    }
                }

                // A blocking start. On failure the test is cancelled and the sequence stopped, but
                // PerformEndSequence is not called here.
                var command = _instrument.StartProcedureBlocking(calibrationsForProcedure);
                if (command.Result != InstrumentCommandResult.Success)
                {
                    LoggerDelegate.Error(10000,
                        "START PROCEDURE FAILED: " + MercuryProcedure.ErrorCodeToString(command.ErrorCode));
                    CancelProcedure();
                    return;
                }

                // The run counter is incremented for every started run and then reset when the
                // test asks for it.
                _applicationService.IncrementRunCounter();

                if (_current.ResetRunNumberAtEnd)
                {
                    _applicationService.ResetRunCounter();
                }

                NotificationCenter.Manager.post("ES_START", new Notification
                {
                    name = "ES_START",
                    info = new Dictionary<string, string>
                    {
                        { "sample_name", _current.SampleName },
                    },
                    infoEx = new Dictionary<string, object>
                    {
                        { "test", _current },
                    }
                });
            }
        }
    }

    /// <summary>
    /// Runs when the reader finishes a file. Under _statusChangedLock it reports the final results,
    /// completes and removes the test unless it is Incomplete, and decides through Started whether
    /// the sequence goes on. After the lock is released it ends the sequence or calls
    /// NextProcedure.
    /// </summary>
    private void FinishReadingFile(IMercuryFile file, string logContext = "")
    {
        lock (_statusChangedLock)
        {
            this._notificationService.LogDebugMessage("ES: Finishing File Reading Begin", false);
            this._notificationService.LogDebugMessage("ES: Locked Procedure Status Handling inside Finish Reading File", false);
            this._notificationService.LogDebugMessage($"ES: Data reader completed about to notify plugin ({logContext})", false);

            FireFinalResults(file);

            this._notificationService.LogDebugMessage($"ES: Data reader completed about to raise finished reading ({logContext})", false);
            RaisePropertyChanged("FinishedReading");

            // Tests already marked Incomplete by a disconnect, an error end or a cancel stay in
            // the queue. Any other status becomes Completed and the test is removed.
            if (_current != null && _current.Status != MercuryTestStatus.Incomplete)
            {
                _current.Status = MercuryTestStatus.Completed;
                _testService.RemoveTest(_current);
            }

            if (_current != null)
            {
                _previousTest = _current;
            }

            this._current = null;

            // The checks are ordered. A stop request wins. Next comes a service-level user
            // (UserLevel of 2 or below) with sequencing enabled. Then an autosampler, which
            // continues if it is available or the instrument is of the XR type. Then the HPTGA
            // type. Otherwise the sequence stops. For example, at level 3 with an unavailable
            // autosampler on another instrument type, the sequence is stopped.
            if (_stopSequence)
            {
                Started = false;
            }
            else if ((int)_applicationService.UserLevel <= 2 && _instrument.Cortex.SequencingEnabled)
            {
                this._notificationService.LogDebugMessage("ES: Service User and Sequencing Enabled, continuing sequence.", false);
                Started = true;
            }
            else if (_instrument.AutoSampler != null)
            {
                if (_instrument.AutoSampler.IsAvailable || _instrument.GetInstrumentType == MercuryInstrumentTypes.TRIOSNativeXR)
                {
                    this._notificationService.LogDebugMessage("ES: Autosampler available, continuing sequence.", false);
                    Started = true;
                }
                else
                {
                    this._notificationService.LogDebugMessage("ES: Sequencing disabled due to unavailable autosampler, sequence not continued.", false);
                    StopSequence(true);
                    Started = false;
                }
            }
            else if (_instrument.GetInstrumentType == MercuryInstrumentTypes.TRIOSNativeHPTGA)
            {
                this._notificationService.LogDebugMessage("ES: Sequencing enabled due to instrument type: HPTGA. Continuing sequence.", false);
                Started = true;
            }
            else if (_instrument.AutoSampler == null)
            {
                this._notificationService.LogDebugMessage($"ES: Sequencing disabled due to null autosampler, sequence not continued. Called from ({logContext}).", false);
                StopSequence(true);
                Started = false;
            }

            this._notificationService.LogDebugMessage("ES: Data reader completed from (" + logContext + ")", false);

            if (_previousTest != null)
            {
                // Completion is posted for the test just finished, which may be an earlier one if
                // _current was already null. The status is "success" only when the last end status
                // was Completed.
                NotificationCenter.Manager.post("ES_COMPLETE",
                    new Notification
                    {
                        name = "ES_COMPLETE",
                        info = new Dictionary<string, string>
                        {
                            { "sample_name", _previousTest.SampleName },
                            { "file_path", _previousTest.AbsoluteFilePath },
                            { "status", this._procedureEndStatus == MercuryProcedureEndStatus.Completed  ? "success" : "failure"},
                        },
                        infoEx = new Dictionary<string, object>
                        {
                            { "test", _previousTest },
                        }
                    });
            }

            this._notificationService.LogDebugMessage("ES: Leaving finishing File Reading!", false);
            this._notificationService.LogDebugMessage("ES: Leaving Locked Procedure Status from Finish File Reading", false);
        }

        // Runs outside the lock because NextProcedure blocks on the wait handles. When the
        // sequence is not continuing and a stop was requested or nothing is scheduled, the
        // end-of-sequence step runs. Otherwise NextProcedure decides.
        if (!Started)
        {
            if (_stopSequence || _testService.FirstScheduled == null)
            {
                PerformEndSequence();
                return;
            }
        }

        NextProcedure();
    }

    /// <summary>
    /// Reads the design or running queue file from the instrument synchronously and adds it to the
    /// test service, with queue saves off during the load. _sequenceFetched is set even when the
    /// read fails, so later saves go ahead.
    /// </summary>
    private void FetchSequence(MercuryTestStatus status)
    {
        MercuryFile outSequenceFile = null;
        switch (status)
        {
        case MercuryTestStatus.Design:
            outSequenceFile = new MercuryFile("DesignQueue.dat");
            break;
        case MercuryTestStatus.Scheduled:
            outSequenceFile = new MercuryFile("RunningQueue.dat");
            break;
        default:
            throw new ArgumentException(
                $"MeruryExecutionService:FetchSequence Unsupported status({status})");
        }

        if (_instrument.Cortex.ReadFile(outSequenceFile, null))
        {
            _resumeSequenceUpdatesToInstrument = false;
            _testService.AddSequenceFromInstrument(status, outSequenceFile.Data);
            _resumeSequenceUpdatesToInstrument = true;
            // The first time this runs, _sequenceFetched is still false, so this call returns
            // without writing anything.
            SaveSequenceToInstrument(status);
        }
        else
        {
            LoggerDelegate.Error(11001, global::CalroVex.ThermalResources.Properties.Resources.FailedToFetchSequenceFileFromInstrument);
        }

        _sequenceFetched = true;
    }

    /// <summary>
    /// Loads the design or running queue from the per-serial file written by SaveSequenceToDisk.
    /// The serial is trimmed and cleaned before use. A missing file is silently skipped, read or
    /// parse errors are logged with code 11002, and the finally block always turns queue saves back
    /// on.
    /// </summary>
    private void FetchSequenceFromDisk(MercuryTestStatus status)
    {
        var path = _testService.ApplicationService.UserSettingsPath;

        var serialnumber = _instrument.SerialNumber;
        serialnumber = serialnumber.Trim();
        var invalidChars = Path.GetInvalidFileNameChars();
        serialnumber = new string(serialnumber.Where(x => !invalidChars.Contains(x)).ToArray());
        string filename;

        switch (status)
        {
        case MercuryTestStatus.Design:
            filename = $"{path}{serialnumber}_DesignQueue.dat";
            break;
        case MercuryTestStatus.Scheduled:
            filename = $"{path}{serialnumber}_RunningQueue.dat";
            break;
        default:
            throw new ArgumentException(
                $"MeruryExecutionService:FetchSequence Unsupported status({status})");
        }

        if (File.Exists(filename))
        {
            try
            {
                var bytes = File.ReadAllBytes(filename);
                _resumeSequenceUpdatesToInstrument = false;
                _testService.AddSequenceFromInstrument(status, new List<byte>(bytes));
                _resumeSequenceUpdatesToInstrument = true;
            }
            catch (Exception)
            {
                LoggerDelegate.Error(11002, Resources.FailedToFetchSequenceFileFromDisk);
            }
            finally
            {
                _resumeSequenceUpdatesToInstrument = true;
            }
        }
    }

    public ICommand Start { get; private set; }

    /// <summary>
    /// Clears any earlier stop-button state and starts from the top of the sequence. A null command
    /// parameter makes local false, so StartProcedure only writes the preamble and epilogue files
    /// instead of setting and starting the procedure.
    /// </summary>
    private void OnStart(object obj)
    {
        this._stopButtonPressed = StopButton.None;
        this._notificationService.LogDebugMessage("ES: NextProcedure Called due to OnStart", false);
        NextProcedure(true, obj != null);
    }

    /// <summary>
    /// _canRunLock serializes evaluations, because CanRunEx can trigger the test service's
    /// first-scheduled notification.
    /// </summary>
    public bool CanRun(bool fromHere = false)
    {
        var anyRun = false;
        lock (_canRunLock)
        {
            anyRun = CanRunEx(fromHere);
        }
        return anyRun;
    }

    /// <summary>
    /// The checks run in order and the first one that fails decides. They cover permission,
    /// Started, the diagnostics connection, being connected, instrument validation, pause, having
    /// scheduled tests, no running test, no edit in progress, procedure-ID matching, run status and
    /// an active reader. A fromHere of false also asks the Start command to re-evaluate, and
    /// CanStart passes true so that its own evaluation does not request another one.
    /// </summary>
    public bool CanRunEx(bool fromHere = false)
    {
        if (!_applicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSetting))
        {
            // You are in a place without permission.
            return false;
        }

        if (!fromHere)
        {
            AssertCanExecuteChanges();
        }

        if (Started)
        {
            return false;
        }

        // On a diagnostics connection the instrument validation still runs, but its result is
        // ignored and running is never allowed.
        if (_instrument.ConnectedAs == ConnectAs.Diags)
        {
            _instrument.ValidateInstrumentCanRun();
            return false;
        }

        if (!_instrument.IsConnected)
        {
            return false;
        }

        if (!_instrument.ValidateInstrumentCanRun())
        {
            return false;
        }

        if (_isSequencePaused)
        {
            return false;
        }

        if (_current == null && !_testService.HasScheduled)
        {
            return false;
        }

        if (_current != null && _current.Status == MercuryTestStatus.Running)
        {
            return false;
        }

        if (_testService.FirstScheduled != null && _testService.FirstScheduled.IsEditing)
        {
            return false;
        }

        // When the loaded procedure differs from the first scheduled test's, a valid test still
        // gets true after the first-scheduled notification is raised, which leads to the procedure
        // being preloaded. An invalid test gives false. If the IDs match and the test is valid,
        // the run-status checks below decide.
        var mStatus = _instrument.Cortex.ProcedureStatus as MercuryProcedureStatus;
        if (_testService.FirstScheduled != null)
        {
            if (!_testService.FirstScheduled.IsValid ||
                mStatus.ProcedureID != _testService.FirstScheduled.ProcedureId)
            {
                if (_testService.FirstScheduled == null)
                {
                    return false;
                }

                if (!_testService.FirstScheduled.IsValid)
                {
                    return false;
                }

                // this is to ensure that users don't accidentally run the old procedure with another experiment
                if (mStatus.ProcedureID != _testService.FirstScheduled.ProcedureId)
                {
                    _testService.NotifyFirstScheduledIfPresent();
                    return true;
                }

                return false;
            }
        }

        if (ProcedureRunStatus == MercuryProcedureRunStatus.Running ||
            ProcedureRunStatus == MercuryProcedureRunStatus.Completed ||
            ProcedureRunStatus == MercuryProcedureRunStatus.Holding)
        {
            return false;
        }

        if (_reader != null &&
            _reader.IsReading)
        {
            return false;
        }

        // With everything else passing, the result comes down to whether any test is scheduled.
        return _testService.HasScheduled;
    }

    public bool CanStart(object arg)
    {
        return CanRun(true);
    }

    public ICommand Stop { get; private set; }

    /// <summary>
    /// Returns true when the new status should be handled: either no status has been stored yet, or
    /// the run status, end status or current segment index differs. Reports that repeat all three
    /// are ignored by the main block of InstrumentOnStatusChanged.
    /// </summary>
    private bool CompareProcedureStatus(MercuryProcedureStatus status)
    {
        if (_procedureStatus == null)
        {
            _notificationService.LogDebugMessage("ES: CompareProcedureStatus returned true due to _procedureStatus == null", false);
            return true;
        }

        if (_procedureStatus.ProcedureRunStatus == status.ProcedureRunStatus &&
            _procedureStatus.ProcedureEndStatus == status.ProcedureEndStatus &&
            _procedureStatus.CurrentSegmentIndex == status.CurrentSegmentIndex)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Handles each procedure-status report under _statusChangedLock. It updates the run and end
    /// status, marks segments, signals _idleEvent and _stopEvent, handles error and user-stop ends,
    /// and gives up the current test when the instrument's procedure GUID no longer matches it.
    /// Reports that are not MercuryProcedureStatus are only logged.
    /// </summary>
    private void InstrumentOnStatusChanged(IInstrumentItem status)
    {
        lock (_statusChangedLock)
        {
            this._notificationService.LogDebugMessage("ES: Locked Procedure Status Handling inside Cortex Property Procedure Status changed", false);

            if (status == null)
            {
                this._notificationService.LogDebugMessage("ES: InstrumentOnStatusChanged status is NULL!!!", false);
            }

            if (status is MercuryProcedureStatus)
            {
                var mStatus = status as MercuryProcedureStatus;
                if (CompareProcedureStatus(mStatus))
                {
                    this._procedureStatus = mStatus;

                    ProcedureRunStatus = mStatus.ProcedureRunStatus;
                    ProcedureEndStatus = mStatus.ProcedureEndStatus;

                    if (ProcedureRunStatus == MercuryProcedureRunStatus.Completed)
                    {
                        // On completion the post-test segment statuses are applied to the current
                        // test's procedure, if both exist.
                        _current?.Procedure?.ApplyPostTestSegmentStatuses();
                    }

                    NotificationCenter.Manager.post(
                        "ES_PROCEDURESTATUS",
                        new Notification
                        {
                            name = "ES_PROCEDURESTATUS",
                            info = new Dictionary<string, string>
                            {
                                {
                                    "status", _procedureRunStatus.ToString()
                                },
                            }
                        });

                    // While running, the previous current segment is marked Running. The
                    // instrument's current index then selects the new current segment, which is
                    // marked Ready and passed to the delegate. Any edit in progress on the running
                    // segments is cancelled first.
                    if (ProcedureRunStatus == MercuryProcedureRunStatus.Running)
                    {
                        if (CurrentSegment != null)
                        {
                            CurrentSegment.Status = SegmentStatus.Running;
                        }

                        if (_current != null)
                        {
                            if (_testService.IsEditingRunningSegments)
                            {
                                _testService.CancelEdit(SegmentCollection.RunningSegments);
                            }

                            CurrentSegment = _testService.RunningSegmentCollection[(int)mStatus.CurrentSegmentIndex];
                            CurrentSegment.Status = SegmentStatus.Ready;
                            _instrumentDelegate.SegmentStart(CurrentSegment);
                        }
                    }

                    // Wakes NextProcedure, which resets this event and waits on it before starting
                    // the next test.
                    if (_procedureRunStatus == MercuryProcedureRunStatus.Idle)
                    {
                        _idleEvent.Set();
                    }

                    // On an error or user-stop end, a test whose data file is empty or still open
                    // is marked Incomplete, so FinishReadingFile keeps it in the queue.
                    if (mStatus.ErrorEndStatus)
                    {
                        if (_current != null)
                        {
                            var mDataFileStatus = _instrument.Cortex.DataFileStatus as MercuryDataFileStatus;
                            if (mDataFileStatus.FileLength == 0 || mDataFileStatus.State == MercuryDataFileStatus.StateType.Open)
                            {
                                _current.Status = MercuryTestStatus.Incomplete;
                                this._notificationService.LogDebugMessage(
                                    "Test Status changed to Incomplete from execution service InstrumentOnStatusChanged", false);
                            }
                        }

                        // An error end always stops the sequence. A user stop stops it only when
                        // the stop did not come from this service's own stop buttons, so
                        // StopCurrentContinueNext lets the sequence continue.
                        if (mStatus.EndedInError)
                        {
                            this.StopSequence();
                        }
                        else if (_stopButtonPressed == StopButton.None && mStatus.UserStopped)
                        {
                            this.StopSequence();
                        }

                        // Releases the wait in NextProcedure that OnStopCurrentContinueNext armed.
                        if (mStatus.UserStopped)
                        {
                            this._stopEvent.Set();
                        }

                        var reason = mStatus.EndedInError ? "ENDED_IN_ERROR" : "USER_STOPPED";
                        // A stop requested through the request center is not reported as an ERROR
                        // notification. The flag is consumed here, so only one report is skipped.
                        if (!_stoppedByAutopilot)
                        {
                            NotificationCenter.Manager.postOnError(
                              new Notification
                              {
                                  name = "ERROR",
                                  sender = this,
                                  info = new Dictionary<string, string>
                                  {
                                        { "facility", "ES" },
                                        { "type", "TEST" },
                                        { "message", reason },
                                  }
                              });
                        }
                        else
                        {
                            _stoppedByAutopilot = false;
                        }
                    }

                    AssertCanExecuteChanges();
                }

                // Compared with the status stored above, this re-evaluates Start when a report
                // with an unchanged run status, end status and segment index still carries a
                // different procedure ID.
                if (mStatus.ProcedureID != _procedureStatus.ProcedureID)
                {
                    AssertCanExecuteChanges();
                }

                // If the instrument is running a procedure whose GUID differs from the running
                // test's, the test is given up. The status goes Idle, the data is abandoned, the
                // test is marked Completed, and the instrument's procedure is stopped.
                if (_current != null &&
                    _current.Status == MercuryTestStatus.Running &&
                    mStatus.ProcedureEndStatus == MercuryProcedureEndStatus.Running &&
                    _current.ProcedureId != mStatus.ProcedureID)
                {
                    LoggerDelegate.Warning(2344, Resources.NotifyProcedureGuidMismatchEncountered);
                    if (_current.ProcedureId != mStatus.ProcedureID)
                    {
                        string msg = "Guid Mismatch! Test: " + _current.ProcedureId.ToString() + " Procedure: " +
                                     mStatus.ProcedureID.ToString();
                        _notificationService.LogDebugMessage(msg, false);
                    }

                    ProcedureRunStatus = MercuryProcedureRunStatus.Idle;
                    CloseDataFile(true);
                    _current.Status = MercuryTestStatus.Completed;
                    this._notificationService.LogDebugMessage(
                        "Test Status changed to Incomplete from execution service cortex property change", false);
                    _instrument.Cortex.StopProcedure();
                }
                else if (
                    _current != null &&
                    _current.Status == MercuryTestStatus.Running &&
                    mStatus.ProcedureID == Guid.Empty &&
                    mStatus.ProcedureEndStatus == MercuryProcedureEndStatus.Missing)
                {
                    LoggerDelegate.Warning(2343, Resources.NotifyUnexpectedNullProcedureGuidEncountered);
                    ProcedureRunStatus = MercuryProcedureRunStatus.Idle;
                    CloseDataFile(true);
                    _current.Status = MercuryTestStatus.Completed;
                    this._notificationService.LogDebugMessage(
                        "Test Status changed to Incomplete from execution service cortex property change", false);
                }
            }

            this._notificationService.LogDebugMessage("ES: Leaving Lock Procedure Status inside Cortex Property Procedure Status changed ", false);
        }
    }

    public void RemoveTest(ITest test)
    {
        test.Status = MercuryTestStatus.Completed;
        _testService.RemoveTest(test);
    }

    /// <summary>
    /// Finishes a sequence on the instrument. It notifies the delegate, marks the sequence
    /// completed, and restores the default calibration set. With an autosampler pan error,
    /// continue-on-error, scheduled tests and the native instrument type, it only clears the
    /// pan-error flag and returns, so the next end runs in full.
    /// </summary>
    private void PerformEndSequence()
    {
        if (_instrument.GetInstrumentType == MercuryInstrumentTypes.TRIOSNative &&
           this._instrument.AutoSampler != null &&
           this._instrument.AutoSampler.ContinueSequenceOnError &&
           _instrument.AutoSampler.IsPanErrorActive &&
           _testService.HasScheduled)
        {
            _instrument.AutoSampler.IsPanErrorActive = false;
            return;
        }
        if (_instrument.AutoSampler != null)
        {
            _instrument.AutoSampler.IsPanErrorActive = false;
        }

        _notificationService.LogDebugMessage("ES: Performing end of sequence.", false);
        _instrumentDelegate.SequenceEnd(_current);

        // After a Curie K-cell standard test on any model except HPTGA, the sequence is not marked
        // completed and the default calibrations are not restored.
        if (_previousTest != null &&
            _instrument.Cortex.Model != MercuryInstrumentModels.HPTGA &&
            _previousTest.Standard != null &&
            _previousTest.Standard is MercuryTemperatureKCellStandard)
        {
            var loader = _previousTest.Standard as MercuryTemperatureKCellStandard;
            if (loader is { IsCurie: true })
            {
                return;
            }
        }

        _instrument.Cortex.SequenceCompleted();

        var list = new List<IMercuryCalibrationBinaryReadableWritable>();

        var calSummarys = _testService.CalibrationService.GetCalSummariesFromCalSet(
            _testService.CalibrationService.DefaultCalibrationSet);

        if (_testService.CalibrationService.DefaultCalibrationSet != null)
        {
            // Only default calibrations whose type is missing on the instrument, or whose GUID
            // differs, are sent. When every one matches, nothing is sent.
            foreach (var summary in calSummarys)
            {
                if (!_instrument.Cortex.Calibrations.ContainsKey(
                        summary.InstrumentResponse.CalibrationType) ||
                    _instrument.Cortex.Calibrations[summary.InstrumentResponse.CalibrationType].GUID !=
                    summary.InstrumentResponse.GUID)
                {
                    list.Add(summary.InstrumentResponse);
                }
            }
        }

        if (list.Count != 0)
        {
            _notificationService.LogDebugMessage("Applying Default Calibrations on Instrument due to end of sequence.", false);
            _instrument.Cortex.SetCalibrations(list);
        }

        NotificationCenter.Manager.post("ES_SEQUENCEEND", null);
    }

    // ==============================================
    // Skip
    // ==============================================
    public ICommand Skip { get; private set; }

    /// <summary>
    /// Skipping is allowed only for users with permission to modify a running method.
    /// </summary>
    private bool CanSkip(object arg)
    {
        return _applicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSettingGuid);
    }

    /// <summary>
    /// Sent without waiting. The instrument moves to the next segment, and the change comes back
    /// through a procedure-status report.
    /// </summary>
    private void OnSkip(object obj)
    {
        _instrument.SendCommandAsync(_instrument.CreateCommandParameters(
            InstrumentCommandType.Action,
            "MercuryGoToNextSegmentAction"));
    }

    private bool CanStop(object arg)
    {
        return _instrument.IsConnected;
    }

    /// <summary>
    /// The stop request and the button state are set before the instrument command is sent, so the
    /// user-stopped report that follows sees a stopped sequence and a non-None button.
    /// </summary>
    private void OnStop(object obj)
    {
        this._notificationService.LogDebugMessage("ES: Stop test immediately requested", false);
        this.StopSequence();
        this._stopButtonPressed = StopButton.Stop;
        _instrument.SendCommandAsync(_instrument.CreateCommandParameters(
            InstrumentCommandType.Action,
            "MercuryStopProcedureAction"));
    }

    // ==============================================
    // StopAfterCurrent
    // ==============================================
    public ICommand StopAfterCurrent { get; private set; }

    private bool CanStopAfterCurrent(object arg)
    {
        return true;
    }

    /// <summary>
    /// No instrument command is sent. The current test runs to its end, and FinishReadingFile then
    /// sees the stop request and ends the sequence.
    /// </summary>
    private void OnStopAfterCurrent(object obj)
    {
        this._notificationService.LogDebugMessage("ES: Stop after current test requested", false);
        this.StopSequence();
        this._stopButtonPressed = StopButton.StopAfterCurrent;
    }

    // ==============================================
    // StopCurrentContinueNext
    // ==============================================
    public ICommand StopCurrentContinueNext { get; private set; }

    private bool CanStopCurrentContinueNext(object arg)
    {
        return true;
    }

    /// <summary>
    /// Stops only the running test. _stopSequence stays clear, and both wait handles are reset, so
    /// NextProcedure waits for the user-stopped and idle reports (up to 10 seconds each) before
    /// starting the next scheduled test.
    /// </summary>
    private void OnStopCurrentContinueNext(object obj)
    {
        this._notificationService.LogDebugMessage("ES: Stop current and continue to next requested", false);
        this._stopButtonPressed = StopButton.StopCurrentContinueNext;
        this._stopEvent.Reset();
        this._idleEvent.Reset();
        _instrument.SendCommandAsync(_instrument.CreateCommandParameters(
            InstrumentCommandType.Action,
            "MercuryStopProcedureAction"));
    }

    // ==========================
    // Private stuf
    // ==========================
    private void AssertCanExecuteChanges()
    {
        Start.ReEvaluateCanExecuteCommand(Dispatcher);
    }

    private readonly IMercuryInstrument _instrument;
    private readonly ITestService _testService;
    private readonly INotificationService _notificationService;
    private readonly IApplicationService _applicationService;
    private readonly IUnitsService __unitService;
    /// <summary>
    /// The test currently running or being started. It is null between tests and after a finish or
    /// a cancel. Many handlers check it before use.
    /// </summary>
    private ITest _current;
    private IMercuryProcedure _currentProcedure;
    private IMercuryFile _file;
    private IExecutionServiceInstrumentDelegate _instrumentDelegate;
    private bool _isSequencePaused;
    private IMercuryRecordReader _reader;
    /// <summary>
    /// A requested stop of the sequence. NextProcedure, StartProcedure, FinishReadingFile and the
    /// heartbeat restart all read it, and only StopSequence and the fromStart path of NextProcedure
    /// change it.
    /// </summary>
    private bool _stopSequence;
    /// <summary>
    /// Records which stop command started the current stop. InstrumentOnStatusChanged uses it to
    /// tell its own stops from other user stops, and NextProcedure and the Start and Resume paths
    /// reset it to None.
    /// </summary>
    private StopButton _stopButtonPressed;
    private bool _restartSequenceTaskRunning;
    private object _setstartprocedureLock = new object();
    /// <summary>
    /// When false, the queue-count handler does not save the queue. It is cleared while a sequence
    /// is loaded or a procedure resumed.
    /// </summary>
    private bool _resumeSequenceUpdatesToInstrument = true;
    private ISegment _currentSegment;
    private readonly SemaphoreExecutesLast _fifoSemaphore;
    private bool _stoppedByAutopilot;
    /// <summary>
    /// The last procedure status accepted by CompareProcedureStatus. StartProcedure compares IDs
    /// with it, and FinalResults passes it on.
    /// </summary>
    private MercuryProcedureStatus _procedureStatus;
    /// <summary>
    /// When false, the next stop branch of NextProcedure skips PerformEndSequence once and sets
    /// this back to true.
    /// </summary>
    private bool _sendInstrumentEndOfSequence = true;
    private readonly object _startStateLock = new object();
    private readonly object _statusChangedLock = new object();
    private object saveSeqLock = new object();
    /// <summary>
    /// Starts set. It is reset by OnStopCurrentContinueNext and set again by a user-stopped status
    /// report.
    /// </summary>
    private readonly ManualResetEvent _stopEvent = new ManualResetEvent(true);
    /// <summary>
    /// Starts set. NextProcedure and OnStopCurrentContinueNext reset it, and an Idle status report
    /// sets it.
    /// </summary>
    private readonly ManualResetEvent _idleEvent = new ManualResetEvent(true);
    private readonly ManualResetEvent _canRunEvent = new ManualResetEvent(true);
    private object _canRunLock = new object();
    private ITest _previousTest;
    /// <summary>
    /// Becomes true after the first FetchSequence, success or not, and stays true. Until then
    /// SaveSequenceToInstrument writes nothing.
    /// </summary>
    private bool _sequenceFetched = false;

    // Enumerations
    private MercuryProcedureEndStatus _procedureEndStatus;
    private MercuryProcedureRunStatus _procedureRunStatus;
}
