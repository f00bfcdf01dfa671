using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using CalroVex.Common.ApplicationSupport;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PyThunk;
using CalroVex.Common.ResultsHandler;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.Common.TextImport;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.InstrumentAR.XmlExport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.ArTransientExtended;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Rheology.AR.InstrumentAR.OtherSteps;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;


namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Default instrument class for AR Instrument.
    /// </summary>
    public partial class ArInstrument : ArInstrumentBase,
                                IInstrumentAr,
                                IArOptions,
                                IArImageProvider
    {
        /// <summary>
        /// Raised when Step is started.
        /// </summary>
        public event EventHandler<StepRunEventArgs> StepRunStarted;

        /// <summary>
        /// Raises the StepRunStarted event
        /// </summary>
        public void OnStepRunStarted()
        {
            // The last-point text is hidden before subscribers are notified that the step has
            // started.
            _realTimeParameters.SetShowLastPointText(false, string.Empty);
            EventHandler<StepRunEventArgs> handler = StepRunStarted;
            if (handler != null)
            {
                handler(this, new StepRunEventArgs());
            }
        }

        /// <summary>
        /// Gets an IRunnableProc for the supplied procedure
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public IRunnableProc GetRunnableProcedure(IProcedure step)
        {
            // Returns null when no test runner is available.
            ArRunnableProcedureWrapper wrapper = null;
            if (_testRunner != null)
            {
                wrapper = new ArRunnableProcedureWrapper(step, _testRunner);
            }

            return wrapper;
        }

        /// <summary>
        /// Inform the Instrument that a remote run has started.
        /// </summary>
        public void RemoteRunStarted()
        {
            IsRemoteRun = true;
        }

        /// <summary>
        /// Inform the Instrument that a remote run has ended.
        /// </summary>
        public void RemoteRunEnded()
        {
            IsRemoteRun = false;
        }

        /// <summary>
        /// Informs the instrument that the document is about to be closed
        /// and gives it a chance to veto the close.
        /// Let MainApp handle base document types here.
        /// </summary>
        /// <param name="document">The document about to be closed.</param>
        /// <returns>True indicates the document can be closed; false means it cannot.</returns>
        public bool BeforeCloseDocument(IAppDoc document)
        {
            bool canClose = true;

            //If document is of type calibration, we need to make sure they wants to close.
            InstrumentBaseDoc doc = document as InstrumentBaseDoc;
            // Instrument base documents (such as calibration documents) decide for themselves and
            // take precedence over every other check in this method.
            if (doc != null)
            {
                //If any of the InstrumentBaseDocs are unsaved let them decide to close or not.
                canClose = doc.CanCloseDocument(Resources.CanCloseCalibrationDocPrompt);
            }
            else
            {
                IResultsDoc resultsDoc = document as IResultsDoc;
                // A results document that is not running falls through to the geometry and method
                // checks below, since it may also be one of those types. A running results
                // document is only questioned if the instrument itself reports a run; otherwise it
                // closes freely.
                if (resultsDoc != null && resultsDoc.RunningState == RunningState.Running)
                {
                    if (IsRunning)
                    {
                        canClose = PromptCloseRunningTest(Resources.CanCloseRunDocPrompt);
                    }
                }
                else
                {
                    IGeometryDoc geometryDoc = document as IGeometryDoc;
                    if (geometryDoc != null)
                    {
                        if (geometryDoc.IsCalibrating)
                        {
                            canClose = PromptCloseCalibratingGeometry(geometryDoc, Resources.CanCloseCalibrationDocPrompt);
                        }
                    }
                    else if (document.Type == AppDocType.Methodology && document.Dirty)
                    {
                        // During application shutdown a dirty method tab closes without a prompt
                        // and without saving; the app-level close path is expected to have asked
                        // already.
                        if (MainApp.App.IsShuttingDown)
                        {
                            return true;
                        }
                        // Yes saves and lets the close go ahead only if the save succeeds; No
                        // discards the changes; Cancel or any other result vetoes the close. The
                        // default-result provider supplies the answer when no user is present to
                        // click.
                        switch (TAMessageBox.Show(MainApp.App.MainForm,
                                                  Resources.CloseMethodTabWarningTitle, 
                                                  string.Format(Resources.CloseMethodTabWarning, document.DisplayFileName()),
                                                  MessageBoxButtons.YesNoCancel,
                                                  MessageBoxIcon.Warning,                                                  
                                                  () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_ArInstrument_BeforeCloseDocument_PromptCanCloseBqrMethodTab()))
                        {
                            case DialogResult.Yes:
                                return document.Save(null);
                            case DialogResult.No:
                                return true;
                            default:
                                return false;
                        }
                    }
                }
            }
            

            return canClose;
        }

        /// <summary>
        /// Asks the instrument whether a given document should be closed when the instrument is reset
        /// </summary>
        /// <param name="document">document being disposed</param>
        /// <returns>if false the document will not be closed/disposed</returns>
        public bool AllowCloseDocument(IAppDoc document)
        {
            // Experiment results documents survive an instrument reset; every other document,
            // including non-experiment results documents, may be closed.
            return !(document is IResultsDoc && ((IResultsDoc)document).IsExperimentDoc);
        }

        private bool PromptCloseCalibratingGeometry(IGeometryDoc geometryDoc, string message)
        {
            // The prompt is titled with the geometry name so the user can tell which calibration
            // would be cancelled.
            bool prompt = TAMessageBox.ShowWithRequest(MainApp.App.MainForm, geometryDoc.Geometry.Name,
                                                        message,
                                                        MessageBoxButtons.YesNo, 
                                                        MessageBoxIcon.None,
                                                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_ARInstrument_PromptCloseCalibratingGeometry()) == DialogResult.Yes;
            if (prompt)
            {
                // The active handler is cancelled only when something is actually in progress; a
                // Yes answer while idle just allows the close.
                if (ActiveHandler != null && Activity != RheologyInstrumentActivity.Idle)
                {
                    ActiveHandler.Cancel();
                }
            }
            return prompt;
        }

        private bool PromptCloseRunningTest(string message)
        {
            bool prompt = TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.ExperimentRunTitle,
                                                          message,
                                                          MessageBoxButtons.YesNo,
                                                          MessageBoxIcon.None,
                                                          () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_ARInstrument_PromptCloseRunningTest()) == DialogResult.Yes;
            if (prompt)
            {
                // Waits for the test to stop before returning true, so the document or app does
                // not close under a run that is still writing data.
                StopTestAndWait();
            }
            return prompt;
        }

        /// <summary>
        /// Allow the instrument to stop closing the app.  This also gives us a chance to 
        /// stop the test if the user decided to close the app. 
        /// </summary>
        /// <returns>false to cancel the app close.</returns>
        public bool CanCloseApp()
        {
            bool canClose = true;

            //Check if there is a run in progress first, and ask the user if they would like to stop the test and close ES.
            if (IsRunning)
            {
                if (_runningDocument != null)
                {
                    //If the instrument is in RheoGuide mode then just kill the test when closing the app.
                    if (IsInRheoGuideMode)
                    {
                        StopTestAndWait();
                        ((ICmdConsumer)UserInterfaceHandler).HandleCmd(new MenuItemWrapper("ForceTriosMode"));
                        return true;
                    }

                    // A running test with a running document takes priority; calibration is not
                    // checked in that case.
                    canClose = PromptCloseRunningTest(Resources.CanCloseRunAppPrompt);
                }
                else
                {
                    //Check if we are currently calibrating a geometry.
                    InstrumentBaseDoc calibratingDoc = null;
                    // The document manager may be absent, in which case only the geometry
                    // manager's selected geometry is checked for calibration.
                    if (_documentManager != null)
                    {
                        calibratingDoc = _documentManager.GetCalibratingDocument();
                    }

                    if (calibratingDoc != null)
                    {
                        canClose = calibratingDoc.CanCloseDocument(Resources.CanCloseCalibrationAppPrompt);
                    }
                    else
                    {
                        IGeometryManager geoManager = GeometryManager;
                        if (geoManager != null)
                        {
                            if (geoManager.SelectedGeometryDoc != null)
                            {
                                if (geoManager.SelectedGeometryDoc.IsCalibrating)
                                {
                                    // When IsRunning is true but there is no running document,
                                    // calibration in progress is the remaining reason to prompt.
                                    canClose = PromptCloseCalibratingGeometry(GeometryManager.SelectedGeometryDoc, Resources.CanCloseCalibrationAppPrompt);
                                }
                            }
                        }
                    }
                }

            }
            else if (IsInRheoGuideMode)
            {
                ((ICmdConsumer)UserInterfaceHandler).HandleCmd(new MenuItemWrapper("ForceTriosMode"));
            }
            return canClose;
        }

        private void RequiredControlInstrumentButtonPressed(object sender, InstrumentButtonEventArgs e)
        {
            // Presses while the instrument cannot run are ignored entirely, without queuing them
            // for later.
            if (CanRun)
            {
                if (MainApp.App.InvokeRequiredForUI)
                {
                    // Button events can arrive off the UI thread; the handling is posted to the UI
                    // thread because it issues UI commands. BeginInvoke returns at once, so the
                    // trace below can appear before the press is handled.
                    MainApp.App.BeginInvokeForUI(new InstrumentButtonPressedDelegate(InstrumentButtonPressed), e.Type);
                }
                else
                {
                    InstrumentButtonPressed(e.Type);
                }
                Trace.WriteLine("InstrumentButtonPressed");
            }
        }

        private void InstrumentButtonPressed(InstrumentButtonType buttonType)
        {
            switch (buttonType)
            {
                case InstrumentButtonType.Start:
                    InstrumentStartButtonPressed();
                    break;
                default:
                    break;
            }
        }

        private void InstrumentStartButtonPressed()
        {
            // Elapsed time between the physical press and handling here; the press may have been
            // queued through BeginInvokeForUI, so this can be large. Example: a press stamped at
            // 10:00:00.000 and handled at 10:00:06.200 gives 6200 ms, which is ignored.
            double ms = (DateTime.UtcNow - RequiredControlInternal.TimeStartButtonPressed).TotalMilliseconds;
            Trace.WriteLine("InstrumentStartButtonPressed - Time since button pressed " + ms);
            // The stored press time is cleared before the age check, so a stale press is discarded
            // rather than left to be picked up on a later call.
            RequiredControlInternal.ClearStartButtonPressed();
            // Only a press handled within 5000 ms starts a run; an older press is dropped so a
            // delayed UI queue cannot start a test long after the button was touched.
            if (ms < 5000)
            {
                // CanRun is checked again because it was last checked on the comms thread and may
                // have changed before this runs on the UI thread.
                if (CanRun)
                {
                    string cmdName = "ControlStartRemote";
                    ApplicationHelper.CommandConsumer.HandleCmd(new MenuItemWrapper(cmdName));
                }
            }
        }

        #region IGapConditions Members

        /// <summary>
        /// Gets the current instrument gap.
        /// </summary>
        public double InstrumentGap
        {
            get
            {
                return GapControl.CurrentGap.InstrumentGap; // m
            }
        }

        /// <summary>
        /// Gets the maximum tolerance to check for when the Gap is in range.
        /// </summary>
        public double GapTolerance
        {
            get
            {
                return ExperimentOptionsInternal.GapOptions.GapWaitTolerance; // m
            }
        }

        /// <summary>
        /// The required time gap must stay in range before continuing. (ms)
        /// </summary>
        public int GapTimeInTolerance
        {
            get
            {
                // The option is held in seconds and converted to milliseconds here; the fraction
                // is truncated. Example: 2.5 s becomes 2500 ms, and 0.0004 s becomes 0.
                return (int)(ExperimentOptionsInternal.GapOptions.GapWaitDuration * 1000d); // Convert to ms
            }
        }

        /// <summary>
        /// True if we should see if the gap is in range.
        /// </summary>
        public bool DoWaitForGap
        {
            get
            {
                // The option is an override flag, so waiting for the gap is on unless the user has
                // set the override.
                return !ExperimentOptionsInternal.GapOptions.OverrideWaitForGap;
            }
        }

        /// <summary>
        /// Determines if the instrument's gap is valid to run the specified rheology geometry.
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public bool CheckGap(IGeometry geometry)
        {
            // The checker is disposable and is released on every return path; a geometry that is
            // not a RheologyGeometry reaches it as null.
            using (ArGapChecker gapChecker = new ArGapChecker(geometry as RheologyGeometry, this))
            {
                string suggestedGapString;
                // The gap check may fail without suggesting a gap; only a failure that comes with
                // a suggestion raises the automation alarm.
                bool checkOk = gapChecker.CheckGap(ExperimentOptionsInternal.GapOptions.GetGapCheckingRequired(), out suggestedGapString);
                if (!checkOk && !string.IsNullOrEmpty(suggestedGapString))
                {
                    // Under remote automation no dialog can be answered, so a critical
                    // notification with an error code is raised in its place. Interactive use
                    // relies on the checker's own handling.
                    if (IsAutomated)
                    {
                        MainAppNotify.NotifyDialogWithRequest(
                            NotificationLevel.Critical,
                            (ushort)ArSystemAlarm.ArErrorCodes.Aerr_automation_InvalidGap,
                            string.Format(Resources.AutomationInvalidGap, suggestedGapString), null, false, false);
                    }
                }

                return checkOk;
            }
        }

        /// <summary>
        /// Moves the Rheometer to the specified gap
        /// </summary>
        /// <param name="geometry">the geometry to use to determine the gap</param>
        /// <returns>True if it moves the gap</returns>
        public bool SetGap(IGeometry geometry)
        {
            // Returns true as soon as the move has been requested; it does not report whether the
            // head reached the gap.
            GapControl.GoToGeometryGap(geometry as RheologyGeometry);
            return true;
        }

        /// <summary>
        /// Determine whether a guarded head-up is safe, based on the gap and the current motor velocities.
        /// </summary>
        /// <param name="requiredGap">optional required gap.  If NaN, then the current gap is used.</param>
        /// <returns>True if it is safe to allow a manual guarded move up.</returns>
        public bool CanMoveHeadUp(double requiredGap = double.NaN)
        {
            return GapControl.CanMoveHeadUp(RequiredControl.OvenStatus, requiredGap);
        }
        /// <summary>
        /// Indicates whether the instrument is automated from a remote computer. If so,
        /// the prompts won't be shown and a default "YES" response will be given.
        /// </summary>
        public bool IsAutomated
        {
            get
            {
                IAppAutomation appAutomation = MainApp.App as IAppAutomation;
                return appAutomation != null && appAutomation.IsAutomated;
            }
        }
        /// <summary>
        /// Indicates whether the gap prompt window should be shown to the user
        /// </summary>
        public bool DoPromptGoToGap
        {
            get
            {
                // We are focused on Automating the Mechanical tests over TriosX
                // For mechanical test is important to not display the "GoTo Gap" dialog.
                // Gap will be automatically updated.
                if (IsAutomated)
                {
                    return false;
                }

                // For remote runs the prompt is suppressed, except on DHR X instruments, which
                // always prompt when not automated.
                return !IsRemoteRun || IsDhrXInstrument;
            }
        }

        /// <summary>
        /// Gets or sets the setting to show the warning when Gap Tare is not Zero before UpdaterGap Tare.
        /// </summary>
        public bool ShowWarningWhenTaringGap
        {
            // The getter always returns false and the setter is ignored.
            get { return false; }
            set { }
        }
        #endregion

        /// <summary>
        /// Called when the sample options scalar changed event fires.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SampleOptionsChanged(object sender, MultipleEventArgs e)
        {
            var scalarBucket = sender as ScalarBucket;
            if (scalarBucket != null)
            {
                IGeometryScalars defaultGeometry = CurrentGeometry;
                // All changes in this batch are applied inside one transaction on the bucket.
                using (Transaction.On(scalarBucket))
                {
                    for (int i = 0; i < e.Count; i++)
                    {
                        Guid id = ScalarEventHelper.GetScalarIdFromEventArgs(e[i]);
                        // Events with no scalar id are skipped.
                        if (id != Guid.Empty)
                        {
                            if (defaultGeometry != null)
                            {
                                // Both the current geometry and the manual oscillation handler are
                                // told about each changed id; either one may be absent.
                                defaultGeometry.OnRelatedScalarChanged(id, InternalSampleOptions.GetScalarPool());
                            }
                            if (_manualOscillationHandler != null)
                            {
                                _manualOscillationHandler.OnSampleOptionsChanged(id, InternalSampleOptions.GetScalarPool());
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the instrument supports the given test type.
        /// </summary>
        /// <returns></returns>
        public bool CheckIfSupportsTestType(ProcedureType procedureType, int rampType)
        {
            // This option bit turns on steady-state oscillation even when the variant itself does
            // not list it. The bit is only consulted when a variant is present.
            if (_variant != null && procedureType == ProcedureType.Oscillation && rampType == (int)ArFlowRampType.Steadystate && CanRunOption(134217728L))
            {
                return true;
            }

            if (_variant != null)
            {
                return _variant.SupportsTestType(procedureType, rampType);
            }

            // With no variant loaded, every test type is reported as supported.
            return true;
        }

        /// <summary>
        /// Checks whether the instrument supports the given test type, whatever its ramp type
        /// (asked with the Undefined ramp type, 0).
        /// </summary>
        public bool CheckIfSupportsTestType(ProcedureType procedureType)
        {
            return CheckIfSupportsTestType(procedureType, 0);
        }

        /// <summary>
        /// Called when any watched variables have changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VariablesChanged(object sender, MultipleEventArgs e)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                // Variable changes can be raised off the UI thread; the handling is posted to the
                // UI thread.
                MainApp.App.BeginInvokeForUI(new VariablesChangedDelegate(OnVariablesChanged), e);
            }
            else
            {
                OnVariablesChanged(e);
            }
        }

        private void OnVariablesChanged(MultipleEventArgs e)
        {
            // When offline, the update runs even without a geometry manager, because no online
            // configuration will supply the geometry later.
            if (_geometryManager != null || !IsOnline)
            {
                //<HARDWARE_FOR_ES_TO_USE>
                //When ES is used offline, initial values of variables have to be determined earlier than for online (CurrentGeometry comes from online configuration).
                UpdateArVariables(true);
            }
        }

        private void UpdateArVariables(bool forceUpdate)
        {
            if (!_variablesInitialized || forceUpdate)
            {
                IGeometry geometry = null;
                bool needToDisposeGeometry = false;
                if (_geometryManager != null)
                {
                    geometry = _geometryManager.SelectedGeometry;
                }
                // With no selected geometry, a temporary cone geometry is used to derive the
                // variables, and it is disposed afterwards.
                if (geometry == null)
                {
                    //cone instrument or offline
                    geometry = GeometryFactory.Create(GeometryType.ConeAndPlate);
                    needToDisposeGeometry = true;
                }

                // The step-termination variables depend on the geometry, so they must be refreshed
                // before the geometry-specific real-time signals are initialized.
                ArStepTermination.UpdateArVariables(geometry, this);

                if (_realTimeParameters != null)
                {
                    _realTimeParameters.InitializeGeometrySpecificSignals();
                }

                if (needToDisposeGeometry)
                {
                    (geometry as IDisposable).SmartDispose();
                }
            }
            // The initialized flag is set even when nothing ran, so later non-forced calls return
            // without doing any work.
            _variablesInitialized = true;
        }

        /// <summary>
        /// Gets the current values for common Ar instrument variables.
        /// </summary>
        /// <param name="variableId">the variable Id</param>
        /// <returns>the current value in external SI units, or NaN if the variable is not supported by
        /// the instrument yet</returns>
        public double GetValue(Guid variableId)
        {
            // NaN is returned for any id not handled here; range variables pick up their defaults
            // at the variable-manager level.
            double value = double.NaN;

            if (variableId == Variables.VariableConstants.Gap)
            {
                //gap needs gap specific transformation
                value = GapControlInternal.CurrentGap.InstrumentGap;
            }
            else if (variableId == Variables.VariableConstants.Temperature)
            {
                //we have absolute temperature even when external temperature unit set to Celsius
                value = TemperatureControlInternal.CurrentTemperature;
            }
            else if (variableId == Variables.VariableConstants.Torque || variableId == Variables.VariableConstants.OscillatoryTorque)
            {
                //torque and oscillatory torque always have the same value
                value = MotorControlInternal.CurrentTorque;
            }
            else if (variableId == Variables.VariableConstants.Displacement || variableId == Variables.VariableConstants.OscillatoryDisplacement)
            {
                //displacement and oscillatory displacement always have the same value
                value = MotorControlInternal.CurrentDisplacement;
            }
            else if (variableId == Variables.VariableConstants.Velocity)
            {
                value = MotorControlInternal.CurrentVelocity;
            }
            else if (variableId == Variables.VariableConstants.NormalForce)
            {
                value = GapControlInternal.CurrentNormalForce;
            }
            else
            {
                //all range variables will use default, as listed in the variable, but this is handled at the VariableManager level.
            }

            return value;
        }

        private void CreateRequiredControl()
        {
            // Create control scalar pool.
            if (_controlScalars == null)
            {
                _controlScalars = new ScalarPool();
            }

            if (_requiredControl == null)
            {
                // The required-control object is created only once; its button and oven handlers
                // are attached here and detached in DisposeRequiredControl.
                _requiredControl = new ArRequiredControl(this);
                _requiredControl.Initialize();
                _requiredControl.InstrumentButtonPressed += RequiredControlInstrumentButtonPressed;
                _requiredControl.OvenStateChanged += OnOvenStateChanged;
            }
        }

        private void DisposeRequiredControl()
        {
            if (_requiredControl != null)
            {
                _requiredControl.InstrumentButtonPressed -= RequiredControlInstrumentButtonPressed;
                _requiredControl.OvenStateChanged -= OnOvenStateChanged;
                _requiredControl.Dispose();
                _requiredControl = null;
            }
        }

        private void CreateExperimentOptions()
        {
            if (_experimentOptions == null)
            {
                _experimentOptions = new ExperimentOptions(this);
                // Options are loaded before the instrument is attached to them, and the
                // sample-options handler is hooked up last, after both.
                LoadExperimentOptions();
                _experimentOptions.SetInstrument(this);
                InternalSampleOptions.GetScalarBucket().Events.OnChanged += SampleOptionsChanged;
            }
        }

        private void DisposeExperimentOptions()
        {
            if (_experimentOptions != null)
            {
                // The options object itself is not disposed here; only the change handler is
                // removed.
                InternalSampleOptions.GetScalarBucket().Events.OnChanged -= SampleOptionsChanged;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources held by the instrument.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            // A second Dispose call does nothing. The flag is set on both the disposing and the
            // finalizer paths.
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // These controls are disposed without null checks, so they are assumed to exist by
                // the time disposal runs.
                _gapControl.SmartDispose();
                _motorControl.SmartDispose();
                DisposeRequiredControl();

                _temperatureControl.SmartDispose();

                if (_scalars != null)
                {
                    _scalars.Dispose();
                }
                if (_controlScalars != null)
                {
                    _controlScalars.Dispose();
                }
                if (_experimentStatusScalars != null)
                {
                    _experimentStatusScalars.Dispose();
                }

                if (_userAbortEvent != null)
                {
                    _userAbortEvent.Close();
                }
                if (_userOverrideEvent != null)
                {
                    _userOverrideEvent.Close();
                }


                if (_limits != null)
                {
                    _limits.Dispose();
                }

                if (_documentManager != null)
                {
                    _documentManager.Dispose();
                }

                if (_manualOscillationHandler != null)
                {
                    _manualOscillationHandler.Dispose();
                }

                // Handlers are detached before the accessories are disposed so that no device
                // event reaches a half-disposed instrument.
                if (_accessories != null)
                {
                    _accessories.DeviceChanged -= AccessoriesDeviceChanged;
                    _accessories.DeviceValuesChanged -= AccessoriesDeviceValuesChanged;
                    _accessories.Dispose();
                }

                //just make sure the events are removed:
                DisposeExperimentOptions();

                // Geometry manager events are removed before disposal, and the field is cleared so
                // later calls that check for null skip it.
                if (_geometryManager != null)
                {
                    _geometryManager.SelectedGeometryChanged -= GeometryManagerSelectedGeometryChanged;
                    _geometryManager.Dispose();

                    _geometryManager = null;
                }

                if (_backgroundComms != null)
                {
                    _backgroundComms.Dispose();
                }

                if (_instrumentSettings != null)
                {
                    _instrumentSettings.ScalarsChanged -= InstrumentSettingsScalarsChanged;
                    _instrumentSettings.Dispose();
                    _instrumentSettings = null;
                }
                //the MercuryComms object should be disposed of after the settings have been disposed
                //so that any persistent variables can be saved before the communications object gets disposed of.
                if (Comms != null)
                {
                    Comms.Dispose();
                }
                //<HARDWARE_FOR_ES_TO_USE>
                VariablesManager.Instance.Events.OnChanged -= VariablesChanged;

                (UserInterfaceHandler as IDisposable).SmartDispose();
                if (_variant != null)
                {
                    _variant.Dispose();
                    _variant = null;
                }

                if (_imageFileManager!=null)
                    _imageFileManager.Dispose();

                if (_transactionManager != null)
                {
                    _transactionManager.OnStartTransaction -= OnStartTransaction;
                    _transactionManager.OnEndTransaction -= OnEndTransaction;                    
                }

                _transactionManager = null;

                // The lazy values are disposed only if they were ever created, so disposal does
                // not create an object just to dispose it.
                if (_sharedRotationalMappingHandler != null && _sharedRotationalMappingHandler.IsValueCreated)
                {
                    _sharedRotationalMappingHandler.Value.Dispose();
                }

                if (_rotationalMappingCalibrationScalarPool != null && _rotationalMappingCalibrationScalarPool.IsValueCreated)
                {
                    _rotationalMappingCalibrationScalarPool.Value.Dispose();
                }
            }

            _alreadyDisposed = true;
        }

        #endregion

        /// <summary>
        /// Gets the IResultsXmlExporter instance specific to the current instrument type.
        /// </summary>
        /// <returns>An instance of a class that can be used to Export results in Xml format.</returns>
        public IResultsXmlExporter GetResultsExporter()
        {
            return new ArXmlExporter();
        }

        /// <summary>
        /// returns true if the instrument supports IUPAC schema.
        /// </summary>
        public bool SupportsIUPACSchema { get { return true; } }

        /// <summary>
        /// Determine whether the specified bucket will be shown.
        /// </summary>
        /// <param name="bucketId">The bucket Id</param>
        /// <returns>True if the bucket should be shown.</returns>
        public bool DoShowSection(Guid bucketId)
        {
            // The main options bucket and the gap and temperature experiment-options buckets are
            // not shown on their own; the last two are shown together with their parent buckets in
            // GetBucketsToDisplayWith.
            return bucketId != ArOptions.OptionsBucketGuid
                && bucketId != ArOptions.GapExperimentOptionsBucketId
                && bucketId != ArOptions.TemperatureExperimentOptionsBucketId;
        }

        /// <summary>
        /// Gets an Ids of buckets that should be displayed with the given bucket
        /// </summary>
        /// <param name="bucketId">The bucket Id.</param>
        /// <returns>Read only list of guids representing the bucket Ids.</returns>
        public ReadOnlyCollection<Guid> GetBucketsToDisplayWith(Guid bucketId)
        {
            List<Guid> bucketIDs = new List<Guid>();

            if (bucketId == ArOptions.GapOptionsBucketId)
            {
                bucketIDs.Add(ArOptions.GapExperimentOptionsBucketId);
            }
            else if (bucketId == ArOptions.TemperatureOptionsBucketId)
            {
                bucketIDs.Add(ArOptions.TemperatureExperimentOptionsBucketId);
            }

            return new ReadOnlyCollection<Guid>(bucketIDs);
        }

        /// <summary>
        /// Returns a read only list of scalar Ids that should be hidden in the given bucket
        /// </summary>
        /// <param name="bucket"></param>
        /// <returns></returns>
        public ReadOnlyCollection<Guid> GetScalarsToHide(ScalarBucket bucket)
        {
            // The object-type scalar is hidden in every bucket; each bucket may add its own
            // scalars to hide on top of it.
            List<Guid> scalars = new System.Collections.Generic.List<Guid>() { ScalarIds.ObjectType };

            if (bucket.Id == ArOptions.GapOptionsBucketId)
            {
                scalars.AddRange(GapOptions.GetScalarsToHide(bucket, this));
            }
            if (bucket.Id == ArOptions.TemperatureOptionsBucketId)
            {
                scalars.AddRange(TemperatureOptions.GetScalarsToHide(bucket));
            }

            return new ReadOnlyCollection<Guid>(scalars);
        }

        /// <summary>
        /// Gets a procedure-specific limits object given the type of procedure at hand
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public ILimitsPool GetProcedureLimits(IProcedure step)
        {
            // Returns null when there is no step or the procedure type has no limits.
            ILimitsPool limits = null;

            if (step != null)
            {
                // The step is read inside one transaction so it does not change while its limits
                // are being built.
                using (Transaction.On(step))
                {
                    switch (step.ProcedureType)
                    {
                        case ProcedureType.Oscillation:
                            limits = CreateOscillationStepLimits(step);
                            break;
                        case ProcedureType.Flow:
                            limits = CreateFlowStepLimits(step);
                            break;
                        case ProcedureType.Other:
                            limits = CreateOtherStepLimits(step);
                            break;
                        case ProcedureType.Conditioning:
                            limits = CreateConditioningStepLimits(step);
                            break;
                        case ProcedureType.Powder:
                            double valueGapVelocity, valueTargetVelocity, valueNormalForceWarning;

                            // The powder limits are built from the instrument-wide gap-speed,
                            // steady-velocity and normal-force limits, read at the moment the step
                            // limits are built.
                            Limits.GetLimit(ArLimitId.GapSpeed, LimitCheck.HiError, out valueGapVelocity);

                            // Target velocity is the maximun safe velocity that the rheometer can reach.
                            Limits.GetLimit(RheologyLimitID.StdyVelocity, LimitCheck.HiError, out valueTargetVelocity);

                            // This value is the normal force warning limit, which is used to determine the prompt when Going To Gap.
                            Limits.GetLimit(ArLimitId.NormalForceLimit, LimitCheck.HiError, out valueNormalForceWarning);

                            limits = CreatePowderStepLimits(step, valueGapVelocity, valueTargetVelocity, valueNormalForceWarning);
                            break;
                        case ProcedureType.Dielectric:
                            // Dielectric limits come from the accessories and return directly from
                            // inside the transaction.
                            return new DielectricLimits(step, this.Accessories);
                        default:
                            break;
                    }
                }
            }

            return limits;
        }

        /// <summary>
        /// Gets an ArLimits object to be used for step validation before running
        /// </summary>
        /// <returns></returns>
        public ILimitsPool GetRunLimits()
        {
            ArLimits arLimits = new ArLimits(this);
            // The limits are loaded after the ArLimits object has been constructed.
            LoadLimits();

            if (CurrentGeometry != null)
            {
                // A clone is used, with its gap set to the live instrument gap, so the run is
                // validated against the real gap without changing the selected geometry.
                RheologyGeometry geom = (RheologyGeometry)CurrentGeometry.Clone();
                geom.Gap = InstrumentGap;
                arLimits.CurrentGeometry = geom;
            }

            return arLimits;
        }

    }

}
