/*
 * Exposes a remote instrument to the application's instrument interfaces as a data source only: it
 * cannot create experiments or run tests, and those members throw NotSupportedException. It is
 * online only when a comms factory is supplied. In that case Connect, reached through
 * OnInitializationComplete, starts a background task that opens a comms object, polls for an
 * active experiment and raises RunStateChanged as the poll goes on and ends. Experiment contexts
 * come from a PersistentContextManager, which hands finished results back through NewResults.
 * Connect, the polling task and CloseConnection share one cancellation source guarded by a lock,
 * and Dispose calls CloseConnection to cancel polling and wait for it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.Analysis;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.InstrumentElectroForce;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction;
using CalroVex.Rheology.EvmeLio.Ls1ClientComms;
using CalroVex.Utils;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public class Ls1Instrument : ICmdConsumer,
                                 IInstrument,
                                 IInstrumentDocumentSupport,
                                 IInstrumentInitialization,
                                 IDataSupportsIntelligentAnalysis,
                                 IInstrumentDataImportSupport,
                                 IInstrumentPointData,
                                 IToolWindowProvider,
                                 IDisposable
    {

        /// <summary>
        /// Starts as a completed task so CloseConnection can wait on it even when Connect never
        /// started polling, as for an offline instrument.
        /// </summary>
        private volatile Task                                             _commsTask           = Task.CompletedTask;
        private readonly CreateComms                                      _createComms;
        private readonly global::ElectroForce.FileSyncing.Tracking.ISyncTracker _syncTracker;
        /// <summary>
        /// Connect creates this source, the polling task reads it once, and CancelSourceAndRelease
        /// cancels, disposes and nulls it. All three hold _cancellationSourceLock, so the task sees
        /// either a live source or null.
        /// </summary>
        private volatile CancellationTokenSource                          _connectionCancellationSource;
        private readonly object                                           _cancellationSourceLock   = new object();
        private readonly ILs1AppViewFactory                               _appViewFactory;
        private readonly IVariablesManager                                _variablesManager;
        private readonly IPreferences                                     _preferences;
        private readonly INotifyable2                                     _logger;
        private readonly IExperimentContextManager                        _experimentContextManager;
        /// <summary>
        /// A fixed graph type, returned by LastPointGraphType and sent with every waveform change.
        /// </summary>
        private readonly Guid                                             _ls1PointGraphType = new Guid("7c3f2b91-4a6e-4d0b-9f21-5b8d6c1a2e47");

        /// <summary>
        /// A null createComms makes the instrument offline for its whole life, and a null
        /// syncTracker turns BeforeCloseDocument into a plain true. Only preferences is checked for
        /// null.
        /// </summary>
        public Ls1Instrument(
            IVariablesManager variablesManager,
            IPreferences preferences,
            INotifyable2 logger,
            ILs1AppViewFactory appViewFactory,
            string loggedInUser,
            CreateComms createComms = null,
            global::ElectroForce.FileSyncing.Tracking.ISyncTracker syncTracker = null)
        {
            _createComms = createComms;
            // IsOnline has no setter, so the mode chosen here cannot change later.
            IsOnline     = createComms != null;
            _syncTracker = syncTracker;
            _appViewFactory = appViewFactory;

            _variablesManager = variablesManager;
            _preferences      = preferences ?? throw new ArgumentNullException(nameof(preferences));
            _logger           = logger;
            // The context manager gets SendNewResultsSynchronous to publish results and a lambda
            // that reads Name and SerialNumber on each call, paired with the user captured here.
            // It also gets a reducer selector and a save callback that does nothing when the
            // results or their Doc is null.
            _experimentContextManager = new PersistentContextManager(
                _variablesManager,
                SendNewResultsSynchronous,
                _preferences,
                _logger,
                () => (Name, SerialNumber, loggedInUser),
                (IDocViewApp)MainApp.App,
                ApexDataProcessor.SelectReducerByTestSetup,
                results => ((IAppDocEx)results?.Doc)?.Save());
        }

        public void Connect()
        {
            // An offline instrument never starts polling and reports IsRunning as false.
            if (!IsOnline)
            {
                IsRunning = false;
                return;
            }

            IsRunning           = true;
            // The source must exist before the task starts, because the task returns at once if it
            // finds null.
            CreateCancellationTokenSource();
            // Task.Run keeps polling off the caller's thread, and the task is stored so
            // CloseConnection can wait for it.
            _commsTask          = Task.Run(FindActiveExperimentAsync);
        }

        private void CreateCancellationTokenSource()
        {
            lock (_cancellationSourceLock)
            {
                _connectionCancellationSource = new CancellationTokenSource();
            }
        }

        /// <summary>
        /// Makes a single poll call per run, and the task finishes when that call returns.
        /// </summary>
        private async Task FindActiveExperimentAsync()
        {
            try
            {
                CancellationToken token;
                // The token is copied under the lock. If CloseConnection has already run, the
                // source is null and the task exits without creating comms.
                lock (_cancellationSourceLock)
                {
                    if (_connectionCancellationSource == null)
                    {
                        return;
                    }
                    token = _connectionCancellationSource.Token;
                }

                // The comms object is disposed when polling returns, whatever status it gives.
                using (var comms = _createComms())
                {
                    // Passes GetExperimentContext for context lookup, a callback that raises
                    // Running to Idle, and the cancellation token.
                    var recordResult = await comms.PollForActiveExperimentAsync(
                        GetExperimentContext,
                        () => RunStateChanged?.Invoke(
                                  this,
                                  new RunStateEventArgs(RunState.Running, RunState.Idle)),
                        token);

                    // A closed experiment ends polling with Idle to End, while a transfer
                    // error is reported as Running to End.
                    if (recordResult == DataRetrievalStatus.ExperimentClosed)
                    {
                        _logger.NotifyNoDialogDebug("FindActiveExperimentAsync: failed to find active experiment.");
                        RunStateChanged?.Invoke(
                            this,
                            new RunStateEventArgs(RunState.Idle, RunState.End));
                        return;
                    }
                    else if (recordResult == DataRetrievalStatus.Error)
                    {
                        // Any status other than ExperimentClosed or Error ends the task without a
                        // final run-state event.
                        _logger.NotifyNoDialogDebug("FindActiveExperimentAsync: failed to transfer data.");
                        RunStateChanged?.Invoke(
                            this,
                            new RunStateEventArgs(RunState.Running, RunState.End));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from creating comms or polling are logged here, so the task still
                // completes normally and CloseConnection's Wait does not throw for them.
                _logger.NotifyNoDialog(
                    NotificationLevel.Error,
                    50009,
                    "Unexpected failure during data retrieval. Please consult the error logs and forward them to the development team." + ex,
                    ex);
            }
        }

        /// <summary>
        /// Called by the comms layer with its ids. It raises Idle to Running after the lookup,
        /// whatever FindContext returned.
        /// </summary>
        private IExperimentContext GetExperimentContext(long instrumentId, Guid experimentId)
        {
            var context = _experimentContextManager.FindContext(instrumentId, experimentId);

            RunStateChanged?.Invoke(
                this,
                new RunStateEventArgs(RunState.Idle, RunState.Running));

            return context;
        }

        /// <summary>
        /// Raises NewResults on the calling thread, asking for the graph view and suppressing auto
        /// analysis.
        /// </summary>
        private void SendNewResultsSynchronous(IResultsFile results)
        {
            NewResults?.Invoke(
                this,
                new NewResultsEventArgs(results, ResultsDocDefaultViewType.GraphView, suppressAutoAnalysis: true));
        }

        #region IInstrument implementations ----------------------------------

        /// <summary>
        /// Always null here, because results are delivered through NewResults events instead.
        /// </summary>
        public IResultsFile Results => null;
        public InstrumentType InstrumentType => InstrumentType.LS1;

        public string InstrumentTypeName => "APEX 1";

        /// <summary>
        /// Name is the type name and SerialNumber is empty, so the context manager's identity
        /// lambda always gets these fixed values.
        /// </summary>
        public string Name => InstrumentTypeName;

        public string SerialNumber => string.Empty;

        public string ConnectionPoint => string.Empty;

        public bool CanCreateExperiments => false;

        public IAppViewFactory AppViewFactory => _appViewFactory;

        public bool CanRun => false;

        /// <summary>
        /// Only Connect sets this value.
        /// </summary>
        public bool IsRunning { get; private set; }

        public bool IsOnline { get; }

        public bool IsMaster => false;

        /// <summary>
        /// Handlers are neither stored nor raised, which fits IsMaster always being false.
        /// </summary>
        public event EventHandler<EventArgs> MasterChanged
        {
            add    { }
            remove { }
        }

        public UserLevels UserLevel { get; set; }

        public event EventHandler<NewResultsEventArgs>   NewResults;
        public event EventHandler<RunStateEventArgs>     RunStateChanged;

        /// <summary>
        /// Cancels first so polling can stop, then waits up to ten seconds. If the task is still
        /// running after that, Wait returns false and the method returns anyway. A second call
        /// finds the source already null and only waits on the task.
        /// </summary>
        public void CloseConnection()
        {
            CancelSourceAndRelease();

            _commsTask?.Wait(TimeSpan.FromSeconds(10));
        }

        /// <summary>
        /// Cancel comes before Dispose because cancelling a disposed source throws. Nulling the
        /// field afterwards makes later calls do nothing and makes a not-yet-started polling task
        /// exit.
        /// </summary>
        private void CancelSourceAndRelease()
        {
            lock (_cancellationSourceLock)
            {
                _connectionCancellationSource?.Cancel();
                _connectionCancellationSource?.Dispose();
                _connectionCancellationSource = null;
            }
        }

        public IResultsFile CreateExperiment()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always reports FindingMaster, and actual run transitions are reported only through
        /// RunStateChanged.
        /// </summary>
        public RunState RunState => RunState.FindingMaster;

        /// <summary>
        /// Always reads false, and the setter discards its value.
        /// </summary>
        public bool IsBusy { get => false; set { } }

        /// <summary>
        /// Indicates the instrument only allows one instance per application
        /// </summary>
        public bool SingleInstanceOnly => true;

        #endregion

        #region IInstrument Stubs used

        public bool RunTest(IAppDoc runDoc)
        {
            throw new NotSupportedException();
        }
        public bool StopTest(bool stopOnError = false)
        {
            throw new NotSupportedException();
        }
        #endregion
        
        #region IDataSupportsIntelligentAnalysis

        public bool InitializationComplete => true;
        /// <summary>
        /// Polling starts once initialization is reported complete.
        /// </summary>
        public void OnInitializationComplete()
        {
            Connect();
        }

        public object GetUIRequest() => null;

        #endregion
        #region IInstrumentDataImportSupport
        /// <summary>
        /// A new list is built on every read, so callers can change the returned list without
        /// affecting later reads.
        /// </summary>
        public List<Guid> AllowedVariablesForImport => new List<Guid>()
            {
                VariableConstants.ExperimentTimeSeconds, 
                VariableConstants.Temperature, 
                VariableConstants.ExtensionalStrain, 
                VariableConstants.ExtensionalStress, 
                VariableConstants.ExtensionalModulus, 
                ElectroForceVariableConstants.DispChannel,
                ElectroForceVariableConstants.DispCompChannel,
                ElectroForceVariableConstants.LoadChannel,
                ElectroForceVariableConstants.LoadCompAcChannel,
                ElectroForceVariableConstants.LoadCompHChannel,
                ElectroForceVariableConstants.AccelHADSChannel,
                ElectroForceVariableConstants.AccelChannel,
            };

        public IResultsFile CreateResultsFileForImport()
        {
            // Import files use the mechanical analyzer range and this instrument's type.
            return new ResultsFileDataImport(InstrumentRange.MechanicalAnalyzer, InstrumentType, 13825);
        }

        /// <summary>
        /// The variables list is ignored, so every imported step gets the same procedure type and
        /// ramp type.
        /// </summary>
        public void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables)
        {
            step.ProcedureType = ProcedureType.LinearFreelyOscillationWithTemperature;
            step.RampType      = 3;
        }
        #endregion

        #region IToolWindowProvider
        /// <summary>
        /// Tool window calls are passed to the app view factory. With a null factory, comparing to
        /// true turns the null result into false.
        /// </summary>
        public bool HandlesToolWindow(string key)
        {
            return _appViewFactory?.HandlesToolWindow(key) == true;
        }

        public bool ShouldRestoreToolWindow(string key)
        {
            return _appViewFactory?.ShouldRestoreToolWindow(key) == true;
        }

        public IDockCntrl CreateToolWindow(string key)
        {
            // Returns null when there is no factory or when the created object is not an
            // IDockCntrl.
            return _appViewFactory?.CreateToolWindow(key) as IDockCntrl;
        }

        public bool CanCloseToolWindow(IDockCntrl control)
        {
            return _appViewFactory?.CanCloseToolWindow(control) == true;
        }

        #endregion

        #region ICmdConsumer

        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            // The geometry command is always hidden, while the procedure command is hidden only
            // when offline. Returning true marks the item as adjusted.
            if (mi.MenuCmd == "GeometryChunk" || (mi.MenuCmd == "HomeTabProcedureChunk" && !IsOnline))
            {
                mi.Enabled = false;
                mi.Visible = false;
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Returns false because this instrument handles no menu commands.
        /// </summary>
        public bool HandleCmd(MenuItemWrapper mi) => false;

        #endregion

        #region IInstrumentPointData
        
        public PointDataDefinition GetPointDataDefinition(Guid pointDataType, ResultsMatrix resultsMatrix)
        {
            // pointDataType is ignored, so the definition depends only on the results matrix.
            return ApexPointDataDefinitionFactory.Create(resultsMatrix);
        }

        public ResultsMatrix LastWaveformMatrix { get; set; }

        /// <summary>
        /// dataPointDef is ignored, and the event always carries the fixed LS1 graph type.
        /// </summary>
        public void SetLastWaveformMatrix(ResultsMatrix rm, Guid dataPointDef)
        {
            LastWaveformMatrix = rm;
            OnWaveformChange?.Invoke(rm, LastPointGraphType);
        }
  
        public Guid LastPointGraphType
        {
            get => _ls1PointGraphType;
            // The setter discards its value, so the graph type can never change.
            set { }
        }

        public bool DefaultToLiveDisplay => false;

        public event GeneralInstrument.WaveformMatrixChange OnWaveformChange;
        
        #endregion

        #region IInstrumentDocumentSupport

        public void BeforeSaveDocument(IAppDoc document)
        {
            // no operation - LS1 allows normal save behavior
        }

        public void AfterSaveDocument(IAppDoc document)
        {
            // no operation - LS1 allows normal save behavior after save
        }

        /// <summary>
        /// Called before a document is closed to check if it can be closed.
        /// Stops file synchronization if the document has active tracking.
        /// </summary>
        /// <param name="document">The document being closed</param>
        public bool BeforeCloseDocument(IAppDoc document)
        {
            // Tracking stops only when a tracker was supplied and the document's results are
            // syncable, and the full file name is used as the tracking key. Closing is never
            // blocked.
            if (_syncTracker != null && document is IResultsDoc resultsDoc && resultsDoc.Results is global::ElectroForce.FileSyncing.Syncing.ISyncableResults)
            {
                var filePath = resultsDoc.Results.FullFileName;
                _syncTracker.StopTracking(filePath);
            }
            return true;
        }

        /// <summary>
        /// Determines if the document can be closed based on LS1-specific rules.
        /// Always allows closing since no LS1-specific constraints exist.
        /// </summary>
        /// <param name="document">The document to check</param>
        /// <returns>Always returns true for LS1 documents</returns>
        public bool AllowCloseDocument(IAppDoc document)
        {
            return true; // LS1 allows all documents to be closed
        }

        /// <summary>
        /// Determines if the application can close based on LS1 instrument state.
        /// Always allows closing since LS1 doesn't have constraints on app closure.
        /// </summary>
        /// <returns>Always returns true for LS1 instrument</returns>
        public bool CanCloseApp()
        {
            return true; // LS1 allows the application to close at any time
        }
        #endregion

        /// <summary>
        /// Dispose only closes the connection, so it can block for up to ten seconds while polling
        /// finishes.
        /// </summary>
        public void Dispose()
        {
            CloseConnection();
        }
    }
}
