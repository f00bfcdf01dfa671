using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;

using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.General;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    ///     Provides access to an instrument.
    /// </summary>
    public partial class ArInstrument : ArInstrumentBase,
        IInstrumentPointData,
        ICmdConsumer,
        IToolWindowProvider,
        IArInstrumentGeometry,
        IInstrumentAr,
        IOnlineKeysProvider,
        IRealTimeProviderExtended,
        ICalibrationProvider,
        IArImageProvider,
        IInstrumentInitialization,
        IRheologyInstrumentActivity,
        IInstrumentRunExtended,
        IInstrumentDocumentSupport,
        IInstrumentGap,
        IDisposable,
        IInstrumentXmlExport,
        IArOptions,
        IInstrumentProcedureLimitsSupport,
        IArInstrumentControllers,
        IDeviceChangeHandler,
        IInstrumentAutomation,
        ITransactionable,
        IArInstrumentAccessories,
        IArInstrumentSettings,
        INavigationProvider,
        IInstrumentDataImportSupport,
        IInstrumentArRun,
        IFileTokens,
        IHasProcedureFactory,
        CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy,
        IInstrumentLocation,
        RequestCenter.IRequestHandler,
        IUIHandlerProvider,
        ISupportEndOfResultFileAction,
        IXAMLFormLoader,
        ISupportUnitPrefOverrides,
        IHasAutoPilotEnvironmentSettings,
        IOverriddenApplicationPropertyProvider,
        IRheoGuideGeneralSettingsProvider
    {
        /// <summary>
        ///     Handles a menu command. Returns false if cannot handle.
        /// </summary>
        /// <param name="mi"></param>
        /// <returns>bool</returns>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            var handled = false;

            // The document manager gets first chance, then the UI handler, then this switch; the
            // first to report handled wins.
            if (_documentManager != null)
            {
                handled = _documentManager.HandleCmd(mi);
            }

            if ((UserInterfaceHandler != null) && !handled)
            {
                handled = UserInterfaceHandler.HandleCmd(mi);
            }

            if (!handled)
            {
                // Assumed handled unless the default branch delegates to the current step and that
                // step declines.
                handled = true;

                switch (mi.MenuCmd)
                {
                    case "ControlStop":
                        // While a handler activity is in progress, Stop cancels that activity
                        // (only if it allows cancel) instead of stopping the test.
                        if ((ActiveHandler != null) && (Activity != RheologyInstrumentActivity.None))
                        {
                            if (ActiveHandler.AllowCancel)
                            {
                                ActiveHandler.Cancel();
                            }
                        }
                        else
                        {
                            StopTest();
                        }
                        break;

                    // The script stop clears the status display as well as aborting; the user Stop
                    // path only sets UserAborted through StopTest.
                    case "ScriptStopInstrument": // Indicates this command is initiated by script and not user.
                        StatusScalars[ScalarIds.StatusWhatToDisplay].SetValue(0);
                        UserAborted = true;
                        break;

                    case "GotoNext":
                        // Going to the next step also sets UserAborted; the runner is expected to
                        // read GoToNextStep to tell a skip from a stop.
                        UserAborted = true;
                        if (_testRunner != null)
                        {
                            _testRunner.GoToNextStep = true;
                        }
                        break;

                    case "Override":
                        UserOverridden = true;
                        break;

                    case "LaserOff":
                        RequiredControlInternal.SetLaser(0);
                        break;

                    case "LaserOn":
                        RequiredControlInternal.SetLaser(1);
                        break;

                    case "ARSampleLoad":
                        if (UserInterfaceHandler != null)
                        {
                            UserInterfaceHandler.ShowActivityForm(GetHandler(mi.MenuCmd));
                        }
                        break;

                    case "Demagnetize":
                        // The selected magnetorheology accessory is cast without a check; a
                        // different accessory type would give null and throw on Demagnetize.
                        var accessory = Accessories.GetSelectedAccessory(ArAccessoryType.MagnetoRheology);
                        if (accessory != null)
                        {
                            (accessory as MagnetoRheologyAccessory).Demagnetize();
                        }
                        break;

                    case "ARDeleteInstKeys":
                        DeleteAllKeysOnline();
                        break;

                    default:
                        // Pass to current step (if it's an ICmdConsumer) so it can see if it wants to handle
                        // the menu command.
                        var cc = CurrentStep as ICmdConsumer;
                        // Unknown commands are handled only if the current step is an ICmdConsumer
                        // and accepts the command.
                        handled = cc != null && cc.HandleCmd(mi);
                        break;
                }
            }

            return handled;
        }


        /// <summary>
        /// Gets an experiment option
        /// </summary>
        /// <param name="scalarId">id of the scalar</param>
        /// <returns>a <see cref="Scalar"/> with the experiment option value</returns>
        public Scalar GetExperimentOption(Guid scalarId)
        {
            return ExperimentOptionsInternal.GetExperimentOption(scalarId);
        }

        /// <summary>
        /// Sets an experiment option
        /// </summary>
        /// <param name="scalarId">id of the scalar to set</param>
        /// <param name="value">value to set</param>
        /// <param name="doSave">true if saving scalar call ExperimentOption save function</param>
        public void SetExperimentOption(Guid scalarId, double value, bool doSave)
        {
            ExperimentOptionsInternal.SetExperimentOption(scalarId, value);
            if (doSave)
            {
                SaveExperimentOptions();
            }
        }

        /// <summary>
        /// Sets gap options
        /// </summary>
        /// <param name="scalarPool">contains options</param>
        public void SetGapOptions(ScalarPool scalarPool)
        {
            InstrumentOptionsInternal.SendGapOptions(scalarPool);
            ExperimentOptionsInternal.UpdateScalars(ArInstrumentOptionsSection.Gap, scalarPool);
            SaveExperimentOptions();
        }

        /// <summary>
        /// Sets temperature options
        /// </summary>
        /// <param name="scalarPool">contains option</param>
        public void SetTemperatureOptions(ScalarPool scalarPool)
        {
            InstrumentOptionsInternal.SendTemperatureOptions(scalarPool);
            ExperimentOptionsInternal.UpdateScalars(ArInstrumentOptionsSection.Temperature, scalarPool);
            SaveExperimentOptions();
        }

        public List<ConverterOverride> GetUnitsPrefOverride()
        {
            // The override list is read once from the embedded resource and cached for later
            // calls.
            if (_unitsPrefOverride == null)
            {
                var executingAssembly = Assembly.GetExecutingAssembly();
                // build path to resource file' ex: "AppCommonOperation.PresetConverters.xml"
                var appFolder = "CalroVex.Rheology.AR.InstrumentAR";
                var converterOverrideListPath = $"{appFolder}.ConverterOverrideList.xml";
                // Open the file containing the data that we want.
                var stream =
                    executingAssembly.GetManifestResourceStream(converterOverrideListPath);
                _unitsPrefOverride =
                    ConverterManager.Instance.GetConverterOderList(stream);
            }

            return _unitsPrefOverride;
        }

        public bool TryGetInstrumentNumericValue(Guid scalarId, out double numericValue)
        {
            // Offline returns false with NaN so callers never read stale values.
            if (!IsOnline)
            {
                numericValue = double.NaN;
                return false;
            }

            // Sources are tried in order and short-circuit, so the first source that knows the
            // scalar id supplies the value.
            return _instrumentSettings.TryGetNumericValue(scalarId, out numericValue) ||
                   RequiredControlInternal.TryGetNumericValue(scalarId, out numericValue) ||
                   TemperatureControlInternal.TryGetNumericValue(scalarId, out numericValue) ||
                   GapControlInternal.TryGetNumericValue(scalarId, out numericValue) ||
                   MotorControlInternal.TryGetNumericValue(scalarId, out numericValue);
        }

        public List<string> GetInstrumentNumericValueNames()
        {
            var names = new List<string>();

            // Offline yields an empty list.
            if (!IsOnline) return names;
            names.AddRange(_instrumentSettings.GetNumericValueNames());
            names.AddRange(RequiredControlInternal.GetNumericValueNames());
            names.AddRange(TemperatureControlInternal.GetNumericValueNames());
            names.AddRange(GapControlInternal.GetNumericValueNames());
            names.AddRange(MotorControlInternal.GetNumericValueNames());
            return names;
        }

        /// <summary>
        ///     Run a test.
        /// </summary>
        /// <returns>bool-> Action ok</returns>
        public bool RunTest(IAppDoc runDoc)
        {
            return RunTest(runDoc, () => { });
        }

        /// <summary>
        ///     Run a test.
        /// </summary>
        /// <returns>bool-> Action ok</returns>
        public bool RunTest(IAppDoc runDoc, Action notifyExperimentAbleToBeStopped)
        {
            CheckParameter.ForNull(Comms, "A test cannot be run on an offline instrument");
            // Only results documents start a run, and only from Stopped; anything else returns
            // false without touching state.
            if (runDoc is IResultsDoc && RunState == RunState.Stopped)
            {
                CheckParameter.ForNull(((IResultsDoc)runDoc).Results, null);
                CheckParameter.ForNull(((IResultsDoc)runDoc).Options, null);

                ((IResultsFileEx)((IResultsDoc)runDoc).Results).InstrumentType = InstrumentType;
                // Procedure, geometry and document are captured here for the background thread,
                // which reads them after this method returns.
                _procedureBeingRun = ((IResultsDoc)runDoc).Procedure;
                _geometryBeingRun = ((IResultsDoc)runDoc).Geometry as RheologyGeometry;
                _runningDocument = runDoc;

                // A procedure with no instrument type is stamped with this instrument's type
                // before running.
                if (_procedureBeingRun.InstrumentType == InstrumentType.None)
                {
                    _procedureBeingRun.InstrumentType = InstrumentType;
                }

                InternalSampleOptions.CopyToSample(((IResultsDoc)runDoc).Sample);
                InternalSampleOptions.CopyToGeometry(_geometryBeingRun);
                ((IResultsFileEx)((IResultsDoc)runDoc).Results).BackupObjects();

                Comms.ClearLastError();
                UserAborted = false;

                ((IResultsDoc)runDoc).Options.ScalarPool.Clear();
                var ar = ((IResultsDoc)runDoc).Options as OptionsAr;
                if (ar != null)
                {
                    ar.CreateSubBuckets();
                }

                SetResults(((IResultsDoc)runDoc).Results);

                // setup test running
                InitializeTestRun();
                // Capture is only turned on when a camera is present and some enabled step asks
                // for images; leaving Running turns it off again.
                if (CheckIfCameraIsConnected() && CheckCameraRequired(_procedureBeingRun))
                {
                    UserInterfaceHandler.CaptureEnabled = true;
                }

                // notify the user that the experiment is starting.
                var fmt =
                    IsAutomated
                        ? CalroVex.CommonComponents.InstrumentAR.Properties.Resources.NotifyAutomatedExperimentStarted
                        : CalroVex.CommonComponents.InstrumentAR.Properties.Resources.NotifyExperimentStarted;
                var strMessage = string.Format(fmt, Path.GetFileNameWithoutExtension(runDoc.FileName));
                MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10120, strMessage, null);
                // start the thread
                var theThread = new Thread(() => RunTestOnInstrument(notifyExperimentAbleToBeStopped)) 
                    { Name = "AR Test Run" };
                theThread.Start();
                return true;
            }

            return false;
        }

        /// <summary>
        ///     Stop the test that is running.
        /// </summary>
        /// <para>
        ///     May take some time to stop the test.
        /// </para>
        /// <returns>bool-> Action ok</returns>
        public bool StopTest(bool stopOnError = false)
        {
            UserAborted = true;
            return true;
        }

        /// <summary>
        /// Stops the test if is running and waits until it stops till the test is not running or the procedure should be waited.
        /// </summary>
        private void StopTestAndWait()
        {
            StopTest();
            int counter = 10;
            // Waits at most about 12 polls of 500 ms (counter runs 10 down to -1), roughly 6
            // seconds, then returns even if the run is still going; StopTest only sets
            // UserAborted, so the runner thread must notice it.
            while (IsRunning && !(counter-- < 0))
            {
                Thread.Sleep(500);
            }
        }

        /// <summary>
        ///     Set the results of the test being run.
        /// </summary>
        /// <param name="resultsFile"></param>
        /// <para>
        ///     This should be called soon after the test is started. This can be called multiple times if resultsFile is changed.
        /// </para>
        private void SetResults(IResultsFile resultsFile)
        {
            // NewResults fires only when the results object reference changes, so repeated calls
            // with the same file are silent.
            var changedResultsObject = resultsFile != _results;
            _results = resultsFile;

            if (changedResultsObject && NewResults != null)
            {
                NewResults(this, new NewResultsEventArgs(_results, ResultsDocDefaultViewType.TestRun));
            }
        }

        /// <summary>
        ///     Set the results of the test being run.
        /// </summary>
        /// <param name="resultsFile"></param>
        /// <param name="defaultViewType"></param>
        /// <param name="useResultsFileName"></param>
        /// <param name="doPromptSaveFile"></param>
        /// <para>
        ///     This should be called soon after the test is started. This can be called multiple times if resultsFile is changed.
        /// </para>
        public void SetResults(IResultsFile resultsFile, ResultsDocDefaultViewType defaultViewType,
            bool useResultsFileName, bool doPromptSaveFile)
        {
            var changedResultsObject = resultsFile != _results;
            _results = resultsFile;

            if (changedResultsObject && NewResults != null)
            {
                NewResults(
                    this,
                    new NewResultsEventArgs(
                        _results,
                        defaultViewType,
                        useResultsFileName,
                        doPromptSaveFile));
            }
        }

        #region Test Status

        /// <summary>
        ///     Returns true if the instrument has a test running.
        /// </summary>
        /// <returns></returns>
        public bool IsRunning => RunState == RunState.Running;

        /// <summary>
        ///     Returns false if the instrument has a test running or is suspended.
        /// </summary>
        /// <returns></returns>
        public bool CanRun => RunState == RunState.Stopped;

        /// <summary>
        ///     Returns true if connected to a instrument
        /// </summary>
        public bool IsOnline => Comms != null && Comms.IsConnected;

        /// <summary>
        /// Indicate if the instrument is connected or not.
        /// </summary>
        /// <returns>True if instrument is connected.</returns>
        public bool IsConnected => Comms != null && Comms.IsConnected;

        /// <summary>
        /// Determines if this instrument is the master instrument
        /// </summary>
        public bool IsMaster => IsOnline && !_isInRheoGuideMode;

        /// <summary>
        ///     Returns the current status of the TestRun;
        /// </summary>
        public RunState RunState
        {
            get => _runState;
            protected set
            {
                var oldRunState = _runState;
                _runState = value;

                // Going to Stopped clears any error message shown in the status display.
                if (_runState == RunState.Stopped)
                {
                    //clear possible error-message when changing the runstate
                    StatusScalars[ScalarIds.StatusWhatToDisplay].SetValue(0);
                }

                // Any state other than Running drops the running document and disables image
                // capture.
                if (_runState != RunState.Running)
                {
                    // Prevents scripted pause from being weirdly paused somehow.
                    _runningDocument = null;
                    UserInterfaceHandler.CaptureEnabled = false;
                }
                else
                {
                    // Read the status now. Otherwise, we risk being in the situation that a comm is failed intermittently 
                    // and nothing executed the periodic task to check it.
                    _backgroundComms.ClearMessageState();
                }

                OnRunStateChanged(oldRunState);
            }
        }

        public bool IsBusy
        {
            get => _busyFlag;
            set
            {
                _busyFlag = value;
                // Changing the busy flag raises RunStateChanged with the same old and new state,
                // so listeners refresh even without a real state change.
                OnRunStateChanged(RunState);
            }
        }

        /// <summary>
        ///     For allowing Save-Operations (Geometry or Gapcorrection and location-tests) while Instrument is Busy
        /// </summary>
        public bool EnableGapControlsIfBusy { get; set; }

        /// <summary>
        ///     For allowing Save-Operations (Force Zero) while Instrument is Busy
        /// </summary>
        public bool EnableNormalForceControlsIfBusy { get; set; }

        /// <summary>
        ///     Run-Status of the Instrument has changed
        /// </summary>
        public event EventHandler<RunStateEventArgs> RunStateChanged;

        /// <summary>
        ///     Master state of the Instrument has changed
        /// </summary>
        public event EventHandler<EventArgs> MasterChanged;

        /// <summary>
        ///     Get a value indicating whether the specified procedure can be run on this instrument. If this method returns false,
        ///     the specified procedure cannot be run on this instrument.
        /// </summary>
        /// <param name="procedureToCheck">The procedure to check.</param>
        /// <param name="geometryToCheck">The geometry to use for testing whether the given procedure can be run.</param>
        /// <returns>If true, the procedure can be run. If false, the procedure cannot be run.</returns>
        public bool CanRunProc(IProcedure procedureToCheck, IGeometry geometryToCheck)
        {
            var checker = new CanRunChecker(this);
            return checker.CanRunProc(procedureToCheck, geometryToCheck, _testRunner != null);
        }

        /// <summary>
        ///     Check if camera is required
        /// </summary>
        /// <param name="procedure"></param>
        private static bool CheckCameraRequired(IProcedure procedure)
        {
            CheckParameter.ForNull(procedure);
            CheckParameter.ForNull(procedure.ScalarPool);

            var cameraRequired = false;

            // If this is a real (enabled) procedure, check procedure-save-image scalar.  Top level procedure is always file-open.
            if (procedure.ProcedureType != ProcedureType.FileOpen && !procedure.ScalarPool[ScalarIds.Disabled].GetBool())
            {
                if (procedure.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureSaveImage))
                {
                    if (procedure.ScalarPool.MainBucket[RheologyScalarIds.ProcedureSaveImage].GetBool())
                    {
                        cameraRequired = true;
                    }
                }
                else if (procedure.ProcedureType == ProcedureType.StepandHold && procedure.RampType == 15)
                {
                    cameraRequired = ConditioningMicroscopeStep.GetStepRequiresCamera(procedure);
                }
            }

            if (!cameraRequired)
            {
                // Recurses depth-first into sub-steps and stops at the first one that needs a
                // camera.
                for (var i = 0; i < procedure.StepCount && !cameraRequired; i++)
                {
                    var subStep = procedure.GetStep(i);
                    cameraRequired = CheckCameraRequired(subStep);
                }
            }

            return cameraRequired;
        }


        #endregion

        #region Scalars

        /// <summary>
        ///     Time when the current test was started.
        /// </summary>
        /// <returns></returns>
        public DateTime TestStartTime => _testRunner?.TestStartTime ?? DateTime.MinValue;

        /// <summary>
        ///     Control scalars are intended to be modified by scripting or by user interactions.
        /// </summary>
        public ScalarPool ControlScalars => _controlScalars;

        /// <summary>
        /// Get/Set UserLevel
        /// </summary>
        public UserLevels UserLevel
        {
            get => MainApp.App.UserLevel;
            // The setter ignores the value; the user level always comes from the application.
            set {/*do nothing */}
        }

        #endregion

        #region Implementation

        /// <summary>
        ///     Disconnect from the instrument.
        /// </summary>
        public void Disconnect()
        {
            Comms.Disconnect();
        }

        /// <summary>
        ///     Reconnect to the instrument specified at creation of this object
        /// </summary>
        public void Reconnect()
        {
            // Reconnects only when ConnectionPoint parses as an IP address; otherwise nothing
            // happens.
            if (IPAddress.TryParse(ConnectionPoint, out _ipAddress))
            {
                Comms.Connect(_ipAddress, ConnectionTypes.ProgramRun);
            }
        }

        /// <summary>
        /// Runs the test be run on instrument.
        /// </summary>
        /// <param name="notifyExperimentAbleToBeStopped">The notification method for when experiment able to be stopped.</param>
        private void RunTestOnInstrument(Action notifyExperimentAbleToBeStopped)
        {
            var experimentStarted = false;
            try
            {
                LastRunFailReason = ActualCommsError.NoError;

                RunState = RunState.Running;
                notifyExperimentAbleToBeStopped();
                experimentStarted = true;

                //Creating the runner object creates a geometry transaction, so must be done after we inform the notifyExperimentAbleToBeStopped.
                _testRunner = new ArInstrumentRun(this, _procedureBeingRun);
                var fileName = _runningDocument != null ? _runningDocument.FileName : string.Empty;
                _testRunner.RunTest(fileName);
            }
            catch (Exception e)
            {
                // Guarantees the caller's callback fires exactly once: if RunState or the callback
                // itself threw before experimentStarted was set, it is invoked here instead.
                if (!experimentStarted)
                {
                    notifyExperimentAbleToBeStopped();
                }

                MainAppNotify.NotifyDialog(
                    NotificationLevel.Error,
                    10126,
                    CalroVex.CommonComponents.InstrumentAR.Properties.Resources.ExperimentFailed,
                    e, true, false);
            }
            finally
            {
                // Runs even on failure so RunState always returns to Stopped; if the exception
                // came before the runner was created, _testRunner is null and the cleanup path
                // reports it through the cleanup error dialog.
                CompleteTestRun();
            }
        }

        /// <summary>
        /// End the test run
        /// </summary>
        private void CompleteTestRun()
        {
            try
            {
                // The fail reason and run trail must be read before Dispose, because the runner is
                // discarded right after.
                LastRunFailReason = _testRunner.FailReason;
                var runTrail = _testRunner.RunTrail;
                ForceTrackingHandler forceTrackingHandler = null;
                if (runTrail != null)
                {
                    forceTrackingHandler = runTrail.FindLastItem(-1) as ForceTrackingHandler;
                }

                _testRunner.Dispose();
                _testRunner = null;

                // When the last run item was force tracking, normal force control is skipped here
                // and instead updated below with that handler's tolerance and gap limits.
                ForceControlObjectUpdate(forceTrackingHandler == null);
            
                if (forceTrackingHandler != null && IsOnline)
                {
                    forceTrackingHandler.AfterLastPoint();

                    GapControlBackground.ForceUpdateNormalForce(
                        forceTrackingHandler.Tolerance,
                        forceTrackingHandler.GapChangeLimitDown,
                        forceTrackingHandler.GapChangeLimitUp);
                }
                SaveInstrumentSettings();
            }
            catch (Exception exception)
            {
                MainAppNotify.NotifyDialog(
                    NotificationLevel.Error,
                    32086,
                    CalroVex.CommonComponents.InstrumentAR.Properties.ExceptionResources.ArInstrument_CompleteTestRun_The_experiment_failed_to_complete_the_clean_up_successfully_, 
                    exception,
                    true,
                    false);
            }
            finally
            {
                // Stopped is set in finally so the instrument can accept a new run even when
                // cleanup threw; setting it also clears the status display and capture flag.
                RunState = RunState.Stopped;
                if (MotorControl != null)
                {
                    (MotorControl as ArMotorControl).ReadMotorControlState(out var motorIsOn);
                    if (motorIsOn)
                    {
                        TAMessageBox.ShowWithRequest(
                            CalroVex.CommonComponents.InstrumentAR.Properties.Resources
                                .EndOfTestFreeSpinMessage,
                            "CalroVex TRIOS",
                            System.Windows.Forms.MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Forces an update of the temperature, gap and motor control objects
        /// </summary>
        /// <param name="updateNormalForceControl">when true normal force control will be updated</param>
        /// <returns>An ActualCommsError object if there is an indication that our assumptions about SMT and THERM normal force modes are not as expected.</returns>
        public ActualCommsError ForceControlObjectUpdate(bool updateNormalForceControl = true)
        {
            if (IsOnline)
            {
                var temperatureControlError = TemperatureControlInternal.ForceUpdate();
                GapControlBackground.ForceUpdate(updateNormalForceControl);
                // Returns only the temperature control error; gap and motor updates report
                // nothing.
                MotorControl.ForceUpdate();
                return temperatureControlError;
            }

            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Notify user that instrument communication failed with given reason.
        /// </summary>
        /// <param name="failReason">Error reason</param>
        // When attempting to communicate with an instrument that's no longer connected to the network, THERM will
        // attempt to reconnect and eventually timeout, giving up. We normally display that in a dialog, however it would be
        // nice if we could prevent the use of that dialog when it occurs due to a background status call.
        public void NotifyCommsFailure(ActualCommsError failReason)
        {
            // Error 31008 is dropped here, so background status timeouts never reach the dialog
            // path.
            if (failReason.ErrorCode != 31008)
            {
                // Notification is marshalled to the UI thread when called from a background
                // thread.
                if (MainApp.App.InvokeRequiredForUI)
                {
                    MainApp.App.BeginInvokeForUI(
                        new PerformNotifyDelegate(NotifyCommsFailureMethod),
                        new object[] { failReason });
                }
                else
                {
                    NotifyCommsFailureMethod(failReason);
                }
            }
        }

        /// <summary>
        /// Notifies the communications failure method.
        /// </summary>
        /// <param name="failReason">The failure reason.</param>
        private void NotifyCommsFailureMethod(ActualCommsError failReason)
        {
            // 30006 is shown as an information dialog, other codes as error dialogs; the 31008
            // branch is only reachable if called directly.
            if (failReason.ErrorCode == 30006)
            {
                MainAppNotify.NotifyDialog(
                    NotificationLevel.Information,
                    failReason.ErrorCode,
                    failReason.DisplayText,
                    null);
            }
            else if (failReason.ErrorCode != 31008)
            {
                MainAppNotify.NotifyDialog(
                    NotificationLevel.Error,
                    failReason.ErrorCode,
                    failReason.DisplayText,
                    null);
            }
            else
            {
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Information,
                    failReason.ErrorCode,
                    failReason.DisplayText,
                    null);
            }
        }
        private void InitializeTestRun()
        {
            UserAborted = false;
        }

        internal ProcedureStep CreateStepToRun(IProcedure step, bool offline = false)
        {
            var factory = ProcedureFactory as ArProcedureFactory;
            return factory?.CreateStepToRun(step, offline);
        }

        private void OnRunStateChanged(RunState oldRunState)
        {
            if (IsOnline)
            {
                RealTimeHost?.OnStateChanged();
                RequiredControlInternal.OnRunStateChanged();
                if (GapControl != null)
                {
                    // Checks the GapControl property but calls the _gapControl field.
                    _gapControl.OnRunStateChanged();
                }
                _motorControl?.OnRunStateChanged();
                _temperatureControl?.OnRunStateChanged();

                // Settings changed during the run are saved on any run state change while online.
                if (_instrumentSettings != null && _instrumentSettings.AnyScalarsChanged)
                {
                    SaveInstrumentSettings();
                }
            }

            // The handler is copied to a local so a concurrent unsubscribe cannot null it between
            // the check and the call.
            var runStateChanged = RunStateChanged;
            if (runStateChanged != null)
            {
                runStateChanged(this, new RunStateEventArgs(oldRunState, _runState, LastRunFailReason));
            }
        }

        /// <summary>
        ///     Calling this routine with a procedure has the affect that the last step for the procedure
        ///     is that procedure. Normally procedures call this to become the last step in a list.
        ///     Conditioning will use the step's values to control itself.
        /// </summary>
        /// <param name="procedure">the new last step in the procedure list</param>
        internal void UpdateLastExecutedStep(IProcedure procedure)
        {
            // One entry per procedure type; a later step of the same type replaces the earlier
            // one.
            _lastExecutedSteps[procedure.ProcedureType] = procedure;
        }

        /// <summary>
        /// Will get the last executed step of same type
        /// </summary>
        /// <param name="procedureType">procedure type</param>
        /// <returns>last procedure again, or null if not found</returns>
        internal IProcedure GetLastExecutedStepOfSameType(ProcedureType procedureType)
        {
            return _lastExecutedSteps.ContainsKey(procedureType) ? _lastExecutedSteps[procedureType] : null;
        }

        internal void ResetLastExecutedSteps()
        {
            _lastExecutedSteps.Clear();
        }

        /// <summary>
        ///     Creates a step to run from the last executed step of the same type.
        /// </summary>
        /// <param name="step">a conditioning or a method step (that has Frequency or Strain.)</param>
        /// <returns>The step to run, or null if none was found.</returns>
        internal ProcedureStep GetLastStepOfSameType(IProcedure step)
        {
            ProcedureStep ArProcedureStep = null;
            if (_procedureBeingRun != null)
            {
                IProcedure outputStep = null;
                outputStep = GetLastExecutedStepOfSameType(step.ProcedureType);
                if (outputStep != null)
                {
                    // Builds a fresh runnable step from the last executed step of this type, and
                    // returns null when no run is active or none has run yet.
                    ArProcedureStep = CreateStepToRun(outputStep);
                }
            }

            return ArProcedureStep;
        }

        /// <summary>
        /// Find last step on procedure that has same procedure type
        /// </summary>
        /// <param name="procedure">The entire procedure.</param>
        /// <param name="step">The step we want to check </param>
        /// <param name="lastStep"></param>
        private static bool GetLastStepOfSameType(IProcedure procedure, IProcedure step, ref IProcedure lastStep)
        {
            var foundIt = false;
            using (Transaction.On(procedure))
            {
                // Disabled steps and file-open containers are skipped, but their children are
                // still searched.
                if (procedure.ProcedureType != ProcedureType.FileOpen && !procedure.Disabled)
                {
                    if (procedure.ProcedureType == step.ProcedureType)
                    {
                        if (procedure.Id == step.Id)
                        {
                            foundIt = true;
                        }
                        else
                        {
                            // Remembers the most recent earlier step of the same type, so when the
                            // target is found lastStep holds its predecessor of that type.
                            lastStep = procedure;
                        }
                    }
                }

                // The search stops at the first match, so later steps cannot overwrite lastStep.
                for (var i = 0; !foundIt && i < procedure.StepCount; i++)
                {
                    foundIt = GetLastStepOfSameType(procedure.GetStep(i), step, ref lastStep);
                }
            }

            return foundIt;
        }

        /// <summary>
        /// Get the index of the given <see cref="IProcedure" /> in the Procedure property.
        /// </summary>
        /// <param name="step">The current procedure.</param>
        /// <returns>The step index or 0 if no procedure is being run.</returns>
        internal int GetStepIndexInProcedure(IProcedure step)
        {
            var curIndex = 0;
            if (_procedureBeingRun != null)
            {
                GetStepIndexInProcedure(_procedureBeingRun, step, ref curIndex);
            }

            return curIndex;
        }

        /// <summary>
        /// Get the index of the given procedure.
        /// This will always return at least zero, even if procedure cannot be found.
        /// </summary>
        /// <param name="procedure">The entire procedure to search in.</param>
        /// <param name="step">The procedure we want to index of.</param>
        /// <param name="stepIndex">The index of the procedure.</param>
        private static bool GetStepIndexInProcedure(IProcedure procedure, IProcedure step, ref int stepIndex)
        {
            var foundIt = false;
            using (Transaction.On(procedure))
            {
                if (procedure.ProcedureType != ProcedureType.FileOpen && !procedure.Disabled)
                {
                    if (procedure.ProcedureType == step.ProcedureType)
                    {
                        if (procedure.Id == step.Id)
                        {
                            foundIt = true;
                        }
                    }

                    // Counts each enabled non-container step visited before the match; for
                    // example, with two steps before the target the index ends at 2.
                    if (!foundIt)
                    {
                        stepIndex++;
                    }
                }

                for (var i = 0; !foundIt && i < procedure.StepCount; i++)
                {
                    foundIt = GetStepIndexInProcedure(procedure.GetStep(i), step, ref stepIndex);
                }
            }

            return foundIt;
        }

        /// <summary>
        ///     Show a tool window
        /// </summary>
        /// <param name="menuCommand">window to change</param>
        public void ShowToolWindow(string menuCommand)
        {
            UserInterfaceHandler.ShowToolWindow(menuCommand);
        }

        /// <summary>
        ///     Hide a tool window
        /// </summary>
        /// <param name="menuCommand">window to change</param>
        public void HideToolWindow(string menuCommand)
        {
            UserInterfaceHandler.HideToolWindow(menuCommand);
        }

        /// <summary>
        ///     Converts a displacement to Strain for the current instrument
        /// </summary>
        /// <param name="value"> displacement to convert to strain</param>
        /// <returns>Strain</returns>
        public double DisplacementToStrain(double value)
        {
            return ArInstrumentConversion.DisplacementToStrain(value, this);
        }

        /// <summary>
        ///     Converts a displacement to Strain for the current instrument
        /// </summary>
        /// <param name="value"> displacement to convert to strain</param>
        /// <param name="gap">current gapvalue</param>
        /// <returns>Strain</returns>
        public double DisplacementToStrain(double value, GapValue gap)
        {
            return ArInstrumentConversion.DisplacementToStrain(value, gap, this);
        }

        /// <summary>
        ///     Converts a Strain to Displacement for the current instrument
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public double StrainToDisplacement(double value)
        {
            return ArInstrumentConversion.StrainToDisplacement(value, this);
        }

        /// <summary>
        ///     Converts a Strain to Displacement for the current instrument
        /// </summary>
        /// <param name="value"></param>
        /// <param name="gap">current gapvalue</param>
        /// <returns></returns>
        public double StrainToDisplacement(double value, GapValue gap)
        {
            return ArInstrumentConversion.StrainToDisplacement(value, gap, this);
        }

        /// <summary>
        ///     Converts a Displacement to Strain For the current instrument
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public double DisplacementToPercentStrain(double value)
        {
            // Percent strain is strain times 100, so a strain of 0.005 gives 0.5.
            return DisplacementToStrain(value) * 100;
        }

        /// <summary>
        ///     Converts a Displacement to Strain For the current instrument
        /// </summary>
        /// <param name="value"></param>
        /// <param name="gap">current gapvalue</param>
        /// <returns></returns>
        public double DisplacementToPercentStrain(double value, GapValue gap)
        {
            return ArInstrumentConversion.DisplacementToPercentStrain(value, gap, this);
        }

        /// <summary>
        ///     Converts a Strain to Displacement For the current instrument
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public double PercentStrainToDisplacement(double value)
        {
            return ArInstrumentConversion.PercentStrainToDisplacement(value, this);
        }
        #endregion
    }
}
