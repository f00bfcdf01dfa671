/*
 * Runs one test procedure on a connected instrument and restores the instrument afterwards.
 * RunTest locks the instrument, sends pre-test settings, zeroes displacement, copies the
 * instrument and experiment options into the results, and saves the A7 enable configuration value.
 * It then walks the procedure tree and, in its finally block, restores state, unlocks the
 * instrument, sends INIT when needed and reports any failure. PerformProcedure walks the top-level
 * children through PerformStep, which splits each child into runnable ProcedureSteps and follows
 * conditioning repeats kept in the run trail. PerformSteps recurses the whole tree and handles
 * per-step repeat counts. CurrentStep, _currentTopLevelStep and _stepsRun are read by
 * GetStepRunState and GetStepIndex while a run is going, and ramp events record the first and last
 * data steps that ResetAtEndOfTest reads.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.OtherSteps;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

#endregion

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Holds the state for one run of one procedure; Dispose releases the run trail that RunTest
    /// creates.
    /// </summary>
    internal class ArInstrumentRun : IDisposable
    {
        #region Fields

        /// <summary>
        /// Backing field for TestStartTime, set in UTC just before the first step of a run is
        /// performed.
        /// </summary>
        private DateTime _testStartTime;
        /// <summary>
        /// First step in this run whose ramp started as a first stage; StepRampStarted writes the
        /// run time at start to the results only for this step.
        /// </summary>
        private ProcedureStep _firstDataStep;
        /// <summary>
        /// Most recent step whose ramp started; ResetAtEndOfTest uses it to decide whether to send
        /// INIT.
        /// </summary>
        private ProcedureStep _lastDataStep;

        /// <summary>
        /// Only element 0 is ever used: the CNF_PARAM_A7_ENABLE value read by
        /// StoreStateBeforeExperiment. It is null when that read failed or has not run, and after
        /// ReinstateStateAfterExperiment or RunTest's finally block clears it.
        /// </summary>
        private int[] _experimentStates; // A stack, using the element at end as the top

        /// <summary>
        ///     This is the top level procedure step that might result in sub-steps being run
        ///     A step is only non-null whilst being run
        /// </summary>
        private IProcedure _currentTopLevelStep;

        /// <summary>
        ///     The set of step that have been told to run
        /// </summary>
        private readonly List<IProcedure> _stepsRun = new List<IProcedure>();

        #endregion

        #region Code

        /// <summary>
        /// Only stores references; nothing is sent to the instrument until RunTest is called.
        /// </summary>
        public ArInstrumentRun(ArInstrument instrument, IProcedure procedureBeingRun)
        {
            Instrument = instrument;
            ProcedureBeingRun = procedureBeingRun;
        }

        #region Properties

        /// <summary>
        /// Set once per run, just before the steps start; the setter writes the time with
        /// milliseconds to the trace output.
        /// </summary>
        public DateTime TestStartTime
        {
            get => _testStartTime;

            private set
            {
                _testStartTime = value;
                Trace.WriteLine("Test start time " + _testStartTime.ToLongTimeString() + "." +
                                _testStartTime.Millisecond);
            }
        }

        /// <summary>
        ///     This is set true when the user has asks to move to the next step
        /// </summary>
        /// <remarks>
        ///     This will be reset afyer the next step has been aborted</remarks>
        public bool GoToNextStep { get; set; }

        /// <summary>
        /// Non-null only while a ProcedureStep is being performed; InjectCommsError writes to it
        /// and StepZoneAdded passes it to the real-time parameters.
        /// </summary>
        public ProcedureStep CurrentStep { get; private set; }

        /// <summary>
        /// Written in RunTest's finally block as the combined error of the whole run, including a
        /// user abort and any cleanup failure.
        /// </summary>
        public ActualCommsError FailReason { get; private set; }

        /// <summary>
        /// Stays null if setup fails before the options are stored, and the accessory hooks in
        /// RunTest are then skipped.
        /// </summary>
        public ArInstrumentRunTrail RunTrail { get; private set; }

        private ArInstrument Instrument { get; set; }

        /// <summary>
        /// Root of the procedure tree that the performers walk and that GetStepIndex and
        /// HasEventStep search.
        /// </summary>
        private IProcedure ProcedureBeingRun { get; set; }

        #endregion Properties

        /// <summary>
        ///     Run the test represented by the procedure in ArCommsInformation
        /// </summary>
        /// <param name="fileName">eg the file being run if doing a data run. The full path</param>
        /// <guaranteeOnFail>Reset the background because the experiment finished</guaranteeOnFail>
        public void RunTest(string fileName)
        {
            // Throws before anything is sent, so when the instrument is not connected nothing
            // needs restoring.
            CheckParameter.ForNull(Instrument.Comms, "The instrument must be connected to start a run");

            // Each setup call below runs only while this is still NoError, so the first failure
            // skips the remaining setup and all steps, but the TestEnd state and the finally
            // cleanup still run.
            ActualCommsError errorStatus = ActualCommsError.NoError;

            // Cleared so that the accessory hooks in the finally block never act on a trail left
            // over from an earlier run.
            RunTrail = null;

            // Set true only after every setup step has succeeded; the finally block restores the
            // saved pre-test state only when this is true.
            bool usingPreTestState = false;

            try
            {
                // so we calculate it from scratch
                Instrument.LastWaveformMatrix = null;
                // Clears any error left on the connection so that the first request of this run
                // does not report an old failure.
                Instrument.Comms.ClearLastError();

                // Stale next-step or abort flags from an earlier run would otherwise make
                // CanContinue stop this run at once.
                GoToNextStep = false;
                Instrument.UserAborted = false;

                // With both cleared, StepRampStarted treats the first first-stage ramp of this run
                // as the first data step.
                _firstDataStep = null;
                _lastDataStep = null;

                Instrument.RealTimeParametersInternal.SetShowLastPointText(false, string.Empty);

                // The lock is taken first; the finally block releases it only when
                // DoUnlockKeyboardAtEndOfRun is set.
                if (errorStatus.IsNoError)
                    errorStatus = Instrument.InstrumentLock(CommsRequestFlags.TempNoClearPendingOpsFlag);

                if (errorStatus.IsNoError)
                    errorStatus = Instrument.SetState(DhrInstrumentState.TestStart);

                if (errorStatus.IsNoError)
                    errorStatus = SendSettingsBeforeTest();

                // Displacement is zeroed before the options are read and before the optional
                // encoder zero further down.
                if (errorStatus.IsNoError)
                    errorStatus = Instrument.MotorControlInternal.ZeroDisplacement();

                if (errorStatus.IsNoError)
                {
                    // May send MAPON first, which ReinstateStateAfterExperiment later undoes with
                    // MAPOFF.
                    errorStatus = StoreInstrumentOptions();

                    if (errorStatus.IsNoError)
                    {
                        StoreExperimentOptions();

                        // The trail is created only once the options are stored, and is tied to
                        // the data file path passed in.
                        RunTrail = new ArInstrumentRunTrail(fileName);

                        errorStatus = StoreStateBeforeExperiment();

                        // The encoder zero is optional and is controlled by the experiment options
                        // of all steps.
                        if (errorStatus.IsNoError && Instrument.AllStepsOptions.ARExperimentZeroEncoderOnStart)
                            errorStatus = ZeroDisplacementInEncoder();

                        // A strain gauge reset happens when any node in the procedure tree is a
                        // one-shot creep step.
                        if (errorStatus.IsNoError && ZeroStrainGaugeRequired(ProcedureBeingRun))
                            errorStatus = Instrument.MotorControlInternal.ResetStrainGauge();

                        if (errorStatus.IsNoError)
                        {
                            usingPreTestState = true;

                            // The trace start time is kept in UTC, while the results record local
                            // time as the run date.
                            TestStartTime = DateTime.UtcNow;
                            Instrument.Results.RunDateTime = DateTime.Now;

                            Instrument.Results.LoggedInUserAtRunStart = MainApp.App.GetCurrentUserName();

                            bool nonConditioningStepFound = false;
                            // Any repeat scalar set anywhere in the tree selects PerformSteps,
                            // which handles per-step repeats; otherwise PerformProcedure is used.
                            bool topLevelRepeatEnabled = RepeatOptionEnabled(ProcedureBeingRun);

                            // PerformProcedure walks the top-level children and then runs the
                            // trail's AfterExperiment; PerformSteps recurses the tree itself.
                            // After either one returns, the external display's running step id is
                            // cleared with Guid.Empty.
                            var (terminationReason, actualCommsError) =  !topLevelRepeatEnabled
                                ? PerformProcedure(ProcedureBeingRun, ref nonConditioningStepFound, RunTrail)
                                : PerformSteps(ProcedureBeingRun, ref nonConditioningStepFound, RunTrail);

                            ((RequestCenter.IRequestHandler)RequestCenter.RequestCenter.Manager).HandleRequest(
                                new RequestCenter.Request
                                {
                                    Facility = "ExternalDisplay",
                                    Command = "RunningStepId",
                                    InfoEx = new Dictionary<string, object> { { "RunningStepId", Guid.Empty } }
                                });

                            // Only a user abort and a comms error become the run's error status;
                            // other reasons, such as InvalidStep or GeneralError, leave it as
                            // NoError here. A CommsError reason always carries the step's error
                            // value.
                            if (terminationReason == StepTerminationReason.UserAborted)
                                errorStatus = ActualCommsError.UserAbort;
                            else if (terminationReason == StepTerminationReason.CommsError)
                                errorStatus = actualCommsError.Value;

                            // Accessory hook before the TestEnd state is set, skipped when setup
                            // failed before the trail existed.
                            if (RunTrail != null)
                                if (Instrument.Accessories is ArAccessories arAccessories)
                                    errorStatus = ActualCommsError.UpdateFailReason(arAccessories.BeforeEndRun(Instrument.Results, RunTrail), errorStatus);

                            // The real-time parameters are told the test ended only when the steps
                            // were reached.
                            Instrument.RealTimeParametersInternal.OnTestEnded();
                        }
                    }
                }

                // TestEnd is sent even after a setup failure; its own error counts only when
                // nothing failed earlier.
                ActualCommsError actualCommsErrorStatus = Instrument.SetState(DhrInstrumentState.TestEnd);
                if (errorStatus.IsNoError)
                    errorStatus = actualCommsErrorStatus;

            }
            finally
            {
                // we finish then with these always so it restores - if they failed show the failure
                // message
                if (usingPreTestState)
                    errorStatus = ActualCommsError.UpdateFailReason(ReinstateStateAfterExperiment(), errorStatus);

                // UpdateFailReason keeps the earlier error when there is one, so cleanup failures
                // never hide the first cause.
                if (Instrument.DoUnlockKeyboardAtEndOfRun)
                    errorStatus = ActualCommsError.UpdateFailReason(
                        Instrument.InstrumentUnlock(CommsRequestFlags.None), errorStatus);

                // ResetAtEndOfTest may send INIT, which returns the instrument to its hold state.
                errorStatus = ActualCommsError.UpdateFailReason(ResetAtEndOfTest(), errorStatus);

                // A user abort is reported as information and is not written to the results log;
                // every other failure is notified and logged as an error.
                if (errorStatus.IsNoError == false)
                {
                    // if the user hit stop then we tell the user this trace file may be incomplete - the
                    // instrument does stop in an orderly fashion though
                    if (errorStatus.IsUserAborted)
                    {
                        // Stays empty when there is no results document, so the message is shown
                        // without a file name.
                        string docFileName = string.Empty;
                        if (Instrument.Results.Doc != null)
                            docFileName = Path.GetFileNameWithoutExtension(
                                Instrument.Results.Doc.FileName);

                        MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10121,
                            string.Format(Resources.ExperimentStoppedByUser, docFileName), null, false);
                    }
                    else
                    {
                        // Logged against the results document, if any, with the error's code and
                        // display text.
                        Instrument.NotifyCommsFailure(errorStatus);
                        AddResultsLogRecord(ResultsLogItemType.Error, errorStatus.ErrorCode,
                            errorStatus.DisplayText);
                    }
                }

                // The accessory end hook runs after reporting, and its error still reaches
                // FailReason.
                if (RunTrail != null)
                    if (Instrument.Accessories is ArAccessories arAccessories)
                        errorStatus = ActualCommsError.UpdateFailReason(arAccessories.OnEndRun(RunTrail), errorStatus);

                FailReason = errorStatus;

                // Cleared even when an exception is propagating, so a later run starts without a
                // saved A7 value.
                _experimentStates = null;
            }

            // Reached only when no exception escaped the try block.
            CurrentStep = null;
            _currentTopLevelStep = null;
            Instrument.UserAborted = false;

            // Background work is forced back on if it was off when the run ended.
            if (!Instrument.BackgroundEnabled) Instrument.ForceBackgroundEnabled(true);
        }

        /// <summary>
        ///     Check if the step is being repeated or a child step is being repeated
        /// </summary>
        public static bool RepeatOptionEnabled(IProcedure procedure)
        {
            // Recursive: a composite returns true as soon as any child, at any depth, has repeat
            // on. For example, children [A without the scalar, B with it true] return true at B. A
            // composite with no enabled child still checks its own scalar.
            if (procedure.ProcedureType == ProcedureType.Composite)
                for (int childIndex = 0; childIndex < procedure.StepCount; childIndex++)
                    if (RepeatOptionEnabled(procedure.GetStep(childIndex)))
                        return true;

            // A node without the repeat scalar counts as not repeating.
            return procedure.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatOn)
                ? procedure.ScalarPool.GetScalar(RheologyScalarIds.ProcedureStepRepeatOn).GetBool()
                : false;
        }

        public void AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message)
        {
            // Throws on a null message; a missing results file or document makes the call do
            // nothing.
            CheckParameter.ForNull(message, null);

            IResultsFile results = Instrument.Results;
            IResultsDoc resultsDoc = results?.Doc;
            resultsDoc?.AddResultsLogRecord(itemType, messageCode, message, string.Empty);
        }

        /// <summary>
        /// Sets UserAborted so that CanContinue stops the procedure loops once the current step
        /// ends; the injected error is attached only if a step is running.
        /// </summary>
        public void InjectCommsError(ActualCommsError failReason)
        {
            if (CurrentStep != null) CurrentStep.InjectedCommsError = failReason;

            Instrument.UserAborted = true;
        }

        /// <summary>
        /// Only the run trail is released; the instrument and the procedure are not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (RunTrail != null) RunTrail.Dispose();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Find what state a step is in
        /// </summary>
        /// <param name="step">a step in the procedure being run</param>
        /// <returns>the state for the step</returns>
        internal ProcRunState GetStepRunState(IProcedure step)
        {
            // Running applies only to the step stored by PerformStep; under PerformSteps that
            // field stays null, so a started step reports Complete because it is added to
            // _stepsRun before being performed.
            using (Transaction.On(step))
            {
                if (_currentTopLevelStep != null && SameStep(step, _currentTopLevelStep))
                    return ProcRunState.Running;

                // Linear scan of the steps started so far, matched by main bucket Id rather than
                // by reference.
                bool stepFound = false;
                foreach (IProcedure curStep in _stepsRun)
                    if (SameStep(curStep, step))
                    {
                        stepFound = true;
                        break;
                    }

                return stepFound ? ProcRunState.Complete : ProcRunState.Ready;
            }
        }

        /// <summary>
        ///     Searches a procedure (typically Current Top Level Step) and returns the position of
        ///     the specified step.
        /// </summary>
        /// <param name="step"> Step to be located</param>
        /// <returns> Index of the step within the procedure. -1 if the step isn't found.</returns>
        internal int GetStepIndex(IProcedure step)
        {
            // The counter starts at 0 for the root, so the result is the step's pre-order position
            // in the whole tree.
            int stepCount = 0;
            return GetStepIndex(ProcedureBeingRun, step, ref stepCount);
        }

        /// <summary>
        ///     Checks for two steps being the same
        /// </summary>
        /// <param name="step1">a step to check</param>
        /// <param name="step2">another step to check</param>
        /// <returns>true if they are the same</returns>
        private static bool SameStep(IProcedure step1, IProcedure step2)
        {
            using (Transaction.On(step1))
            using (Transaction.On(step2))
            {
                // Two procedure objects count as the same step when their scalar pools' main
                // buckets share an Id.
                return step1.ScalarPool.MainBucket.Id == step2.ScalarPool.MainBucket.Id;
            }
        }

        /// <summary>
        ///     Some ar instruments need the geometry break protection setting set iprto the test
        /// </summary>
        private ActualCommsError SendSettingsBeforeTest()
        {
            ActualCommsError errorStatus = ActualCommsError.NoError;

            // Sent only when the instrument supports the parameter: 1 when the current geometry
            // has break protection enabled, otherwise 0.
            if (Instrument.SupportsConfigurationParameter(ConfigurationParameterConstant.AR2K_8185))
                errorStatus = Instrument.SendNewCnfValue(ConfigurationParameterConstant.AR2K_8185,
                    GeometryArHelper.GetGeometryBreakProtectionEnabled(Instrument.CurrentGeometry) ? 1 : 0,
                    CommsRequestFlags.TempNoClearPendingOpsFlag);

            // UHP modelling is requested only after the break protection setting went through.
            if (errorStatus.IsNoError) errorStatus = Instrument.EnableUhpModellingIfRequired();

            return errorStatus;
        }

        private ActualCommsError StoreStateBeforeExperiment()
        {
            // The value is saved only on success; if the read fails, _experimentStates stays unset
            // and nothing is restored later.
            ActualCommsError actualCommsError =
                Instrument.ReadCnfValue(ConfigurationParameterConstant.CNF_PARAM_A7_ENABLE,
                                        CommsRequestFlags.TempNoClearPendingOpsFlag,
                                        out int outputParam);
            if (actualCommsError.IsNoError)
            {
                _experimentStates = new int[1];
                _experimentStates[0] = outputParam;
            }

            return actualCommsError;
        }

        private ActualCommsError ReinstateStateAfterExperiment()
        {
            ActualCommsError errorStatus = ActualCommsError.NoError;

            // MAPOFF matches the MAPON sent in BeforeStoreInstrumentOptions for geometries that
            // need the map only while running.
            if (Instrument.GeometryOnlyRequiresMapDuringRun)
                errorStatus = Instrument.SendCommsRequest("MAPOFF",
                    CommsRequestFlags.None);

            // Only a saved value of 0 or 1 is written back; any other value read before the run is
            // left unrestored.
            if (_experimentStates != null)
                // first the state is the original before experiment started
                if (_experimentStates[0] == 0 || _experimentStates[0] == 1)
                    errorStatus = ActualCommsError.UpdateFailReason(
                        Instrument.SendNewCnfValue(ConfigurationParameterConstant.CNF_PARAM_A7_ENABLE,
                            _experimentStates[0],
                            CommsRequestFlags.None), errorStatus);
            // Cleared so that a second call cannot send the saved value again.
            _experimentStates = null;

            // When the procedure contains an event step (Other, ramp type 5), both event channels, 0 and
            // 1, are reset with zero values after the run.
            if (HasEventStep())
            {
                // Channel 0 is cleared first and then channel 1; both are sent even if the first
                // fails, and the errors are combined.
                errorStatus = ActualCommsError.UpdateFailReason(
                    Instrument.SendCommsRequest(EventStep.MakeEventCommand(0, 0d, 0d, 0),
                        CommsRequestFlags.None), errorStatus);
                errorStatus = ActualCommsError.UpdateFailReason(
                    Instrument.SendCommsRequest(EventStep.MakeEventCommand(1, 0d, 0d, 0),
                        CommsRequestFlags.None), errorStatus);
            }

            return errorStatus;
        }

        /// <summary>
        /// Returns false when no procedure is set.
        /// </summary>
        private bool HasEventStep()
        {
            bool hasEvent = false;
            if (ProcedureBeingRun != null) hasEvent = HasEventStep(ProcedureBeingRun);

            return hasEvent;
        }

        /// <summary>
        /// Depth-first search that stops at the first matching node, so the rest of the tree is not
        /// visited.
        /// </summary>
        private static bool HasEventStep(IProcedure procedure)
        {
            ProcedureType procType;
            int rampType;

            using (Transaction.On(procedure))
            {
                procType = procedure.ProcedureType;
                rampType = procedure.RampType;
            }

            bool hasEvent = procType == ProcedureType.Other &&
                            rampType == 5;
            // The loop condition ends the search as soon as any child reports an event step.
            for (int childIndex = 0; !hasEvent && childIndex < procedure.StepCount; childIndex++)
                hasEvent = HasEventStep(procedure.GetStep(childIndex));

            return hasEvent;
        }

        /// <summary>
        /// Runs BeforeStoreInstrumentOptions, then reads the instrument options into the
        /// InstrumentOptions bucket of the results options. The status display is switched to mode
        /// 1 while reading and then put back.
        /// </summary>
        private ActualCommsError StoreInstrumentOptions()
        {
            ActualCommsError actualCommsError = BeforeStoreInstrumentOptions();
            if (actualCommsError.IsNoError)
            {
                Instrument.StatusScalarPool[ScalarIds.StatusText1].SetValue(Resources.ReadingInstrumentOptions);

                // The previous display mode is saved so that it can be restored whether or not the
                // read succeeds.
                int whatToDisplay = Instrument.StatusScalarPool[ScalarIds.StatusWhatToDisplay].GetInt();
                Instrument.StatusScalarPool[ScalarIds.StatusWhatToDisplay].SetValue(1);

                ScalarPool staticConfigurationInfo;
                actualCommsError = Instrument.InstrumentOptionsInternal.ReadInstrumentOptions(
                    out staticConfigurationInfo);
                if (actualCommsError.IsNoError)
                    Instrument.Results.Options.ScalarPool.InsertPool(
                        Instrument.Results.Options.ScalarPool.GetChildBucket(ArOptions
                                                                                 .InstrumentOptionsBucketId),
                        staticConfigurationInfo);

                // The read pool is disposed after it is inserted, and also when the read failed;
                // the null check covers a read that returned no pool.
                staticConfigurationInfo?.Dispose();

                Instrument.StatusScalarPool[ScalarIds.StatusWhatToDisplay].SetValue(whatToDisplay);
                Instrument.StatusScalarPool[ScalarIds.StatusText1].SetValue(string.Empty);
                
                // Firmware version and instrument type are written even when reading the options
                // failed; only a MAPON failure skips this.
                StoreSettingsToFileScalars();
            }

            return actualCommsError;
        }

        private void StoreSettingsToFileScalars()
        {
            // Does nothing when there is no results file.
            IResultsFile results = Instrument.Results;
            if (results != null)
            {
                results.ScalarPool[ARVariableConstants.ARFirmwareVersion]
                    .SetValue(Instrument.RequiredControl.FirmwareVersion);
                results.ScalarPool[VariableConstants.InstrumentTypeName]
                    .SetValue(Instrument.InstrumentTypeName);
            }
            
        }

        private ActualCommsError BeforeStoreInstrumentOptions()
        {
            ActualCommsError errorStatus = ActualCommsError.NoError;

            // MAPON is sent only for geometries that need the map during the run;
            // ReinstateStateAfterExperiment turns it off again.
            if (Instrument.GeometryOnlyRequiresMapDuringRun)
                errorStatus = Instrument.SendCommsRequest("MAPON",
                    CommsRequestFlags.TempNoClearPendingOpsFlag);

            return errorStatus;
        }

        private void StoreExperimentOptions()
        {
            // The experiment options pool is inserted into the ExperimentOptions bucket of the
            // results options, next to the instrument options stored just before.
            Instrument.Results.Options.ScalarPool.InsertPool(
                Instrument.Results.Options.ScalarPool.GetChildBucket(ArOptions.ExperimentOptionsBucketId),
                Instrument.ExperimentOptions.GetScalarPool());
        }

        /// <summary>
        ///     Run the steps by running the top level step - which is a procedure
        /// </summary>
        /// <param name="procedure">the procedure at this level</param>
        /// <param name="nonConditioningStepFound">
        ///     true if a non conditioning step has been found (= start of the main experiment)
        /// </param>
        private (StepTerminationReason termination, ActualCommsError? actualComms) PerformSteps(
            IProcedure procedure,
            ref bool nonConditioningStepFound,
            ArInstrumentRunTrail runTrail)
        {
            // Unknown lets CanContinue continue, so a composite node with children goes straight
            // to its child loop.
            StepTerminationReason termination = StepTerminationReason.Unknown;
            ActualCommsError? actualComms = null;

            ProcedureType procedureType;
            using (Transaction.On(procedure))
            {
                procedureType = procedure.ProcedureType;
            }

            string errorDescription = null;

            // Composite nodes run nothing themselves; every other node is built into a
            // ProcedureStep and performed before any children it has.
            if (procedureType != ProcedureType.Composite)
            {
                ProcedureStep step = CreateStepToRun(procedure, runTrail);
                if (step != null)
                {
                    // The first step that is not a conditioning step triggers FinishPreExperiment
                    // once per run, before the document check.
                    if (!nonConditioningStepFound)
                        if (!step.IsConditioningStep)
                        {
                            FinishPreExperiment();
                            nonConditioningStepFound = true;
                        }

                    // The results document must exist here; it can refuse a step that was
                    // modified, and the reason comes back in errorDescription.
                    bool canRunStep = Instrument.Results.Doc.CheckCanRunStepIfModified(procedure, out errorDescription);

                    if (canRunStep)
                    {
                        CurrentStep = step;

                        ConnectStepEvents(step);

                        // Added once per step however many repeats follow, so _stepsRun.Count
                        // gives the step number shown in the started message.
                        using (Transaction.On(ProcedureBeingRun)) _stepsRun.Add(procedure);

                        // With repeat enabled, StepRepeatCount 3 gives 4 runs, i = 0 to 3; the
                        // first run uses the step built above.
                        int numberInStepRepeat = 1;
                        bool stepRepeatFailed = false;
                        double stepRepeatValue = double.NaN;
                        if (step.AllowStepRepeat && step.StepRepeatEnabled)
                        {
                            numberInStepRepeat = step.StepRepeatCount + 1;
                            step.IsFirstRepeat = true;
                        }

                        // Repeats stop early on a failed parameter update, on a reason that
                        // CanContinue rejects, or on a next-step request.
                        for (int i = 0; i < numberInStepRepeat && !stepRepeatFailed && CanContinue(termination) && !GoToNextStep; ++i)
                        {
                            // recreate for step repeats
                            if (i > 0)
                            {
                                // Every repeat after the first gets a freshly created step; the
                                // old one is disposed and its events are unhooked.
                                DisposeStep(step);

                                step = CreateStepToRun(procedure, runTrail);
                                step.IsFirstRepeat = (i == 0);
                                CurrentStep = step;

                                ConnectStepEvents(step);

                                // Applies the running repeat value to the new step's parameters;
                                // on failure the step is not performed and errorDescription holds
                                // the reason.
                                StepRepeat stepRepeat = new StepRepeat(step);
                                stepRepeatFailed =
                                    !stepRepeat.UpdateStepRepeatParameters(Instrument, ref stepRepeatValue, out errorDescription);
                            }

                            if (!stepRepeatFailed)
                            {
                                Instrument.OnStepRunStarted();

                                string message = string.Format(Resources.NotifyStepStarted, step.Name,
                                    _stepsRun.Count);
                                MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10123,
                                    message, null, false);

                                ((RequestCenter.IRequestHandler)RequestCenter.RequestCenter.Manager).HandleRequest(
                                    new RequestCenter.Request
                                    {
                                        Facility = "ExternalDisplay",
                                        Command = "RunningStepId",
                                        InfoEx = new Dictionary<string, object> { { "RunningStepId", procedure.Id } }
                                    });

                                step.Perform();

                                // When next-step was requested during Perform, the termination
                                // reason is not taken from this run.
                                if (!GoToNextStep)
                                {
                                    termination = step.TerminationReason;
                                    actualComms = step.TerminationReasonActualCommsError;
                                }

                                // After the first run, the initial repeat value is read so that
                                // later repeats can update from it.
                                if (i == 0 && numberInStepRepeat > 1 && step.AllowStepRepeat && step.StepRepeatEnabled)
                                {
                                    StepRepeat stepRepeat = new StepRepeat(step);
                                    stepRepeatValue = stepRepeat.GetStepRepeatInitialValue();
                                }

                                Instrument.RealTimeParametersInternal.OnStepCompleted(step);
                            }
                        }

                        // A repeat failure ends the run as InvalidStep and is notified and logged.
                        if (stepRepeatFailed)
                        {
                            termination = StepTerminationReason.InvalidStep;
                            actualComms = null;
                            StepPerformFailed(Resources.RunStoppedAfterStepRepeatFailure, errorDescription, 31502);
                        }
                        else if (GoToNextStep) //this just means stop repeating
                        {
                            // A next-step request only ends this step's repeats; clearing both
                            // flags lets CanContinue run the following steps.
                            GoToNextStep = false;
                            Instrument.UserAborted = false;
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10122,
                                string.Format(Resources.StepStoppedByUser, step.Name),
                                null, false);
                        }
                        else
                        {
                            // The reason of the last run performed becomes the step's result.
                            termination = step.TerminationReason;
                            actualComms = step.TerminationReasonActualCommsError;
                        }

                        // Unhooks the events before disposing, so the instrument stops receiving
                        // this step's callbacks.
                        DisposeStep(step);
                        CurrentStep = null;
                    }
                    else
                    {
                        // The document refused the step, so the run stops with InvalidStep.
                        StepPerformFailed(Resources.RunStoppedAfterStepChanges, errorDescription, 31501);

                        termination = StepTerminationReason.InvalidStep;
                        actualComms = null;

                        DisposeStep(step);
                    }
                }
            }

            // Children run in order and each child's result replaces the one before it. For
            // children A, B and C, if B returns CommsError the loop stops before C and CommsError
            // is returned.
            for (int childIndex = 0; childIndex < procedure.StepCount && CanContinue(termination); ++childIndex)
            {
                var (nTermination, nActualComms) =
                    PerformSteps(procedure.GetStep(childIndex), ref nonConditioningStepFound, runTrail);

                (termination, actualComms) = (nTermination, nActualComms);
            }

            return (termination, actualComms);
        }

        // A step cannot hold references to _CurrentTopLevelStep & _StepsRun as this would mean that
        // at the time the report is iterating stuff and accessing a child step (moving from this to
        // another step in the list) the child step at the same time is trying to change the list it
        // is in the middle of enumerating, another threading issue. Always better to pass this by
        // parameter
        private (StepTerminationReason termination, ActualCommsError? actualComms) PerformProcedure(
            IProcedure procedure,
            ref bool nonConditioningStepFound,
            ArInstrumentRunTrail runTrail)
        {
            // Walks only the direct children; decomposing each one is left to PerformStep.
            ActualCommsError? actualComms = null;
            StepTerminationReason termination = StepTerminationReason.Unknown;

            int childIndex = 0;

            // Cleared here and then filled by UpdateLastExecutedStep after each decomposed part in
            // PerformStep.
            Instrument.ResetLastExecutedSteps();

            while (childIndex < procedure.StepCount && CanContinue(termination))
            {
                IProcedure nextChildStep = procedure.GetStep(childIndex);

                ProcedureType procedureType;
                int rampType;

                using (Transaction.On(nextChildStep))
                {
                    procedureType = nextChildStep.ProcedureType;
                    rampType = nextChildStep.RampType;
                }

                var (updTermination, updActualComms) =
                    PerformStep(nextChildStep, ref nonConditioningStepFound, runTrail);

                (termination, actualComms) = (updTermination, updActualComms);

                // After a conditioning step with ramp type 30, the run trail's repeat item decides
                // the next index. While it reports remaining repeats, the loop jumps back to
                // RepeatFromStepIndex and records that step's Id the first time; otherwise it
                // moves on.
                if (procedureType == ProcedureType.Conditioning &&
                    rampType == 30)
                {
                    ConditioningRepeatTrailItem item = RunTrail.GetRepeatTrailItem(nextChildStep.Id);
                    if (item != null && item.RemainingRepeatCount > 0)
                    {
                        // For example, RepeatFromStepIndex 1 with RemainingRepeatCount 2 sets
                        // childIndex to 1, so the children from index 1 run again.
                        childIndex = item.RepeatFromStepIndex;
                        if (item.RepeatFromStepId == Guid.Empty)
                            item.RepeatFromStepId = procedure.GetStep(childIndex).Id;
                    }
                    else
                    {
                        childIndex++;
                    }
                }
                else
                {
                    childIndex++;
                }
            }

            // The trail's AfterExperiment runs only when the children finished without a stopping
            // reason. A user abort, a comms error (with its value) and any other failure map to
            // UserAborted, CommsError and GeneralError.
            if (CanContinue(termination))
            {
                // smart user stuff
                ActualCommsError commsError = RunTrail.AfterExperiment(procedure);
                if (commsError.IsUserAborted)
                {
                    termination = StepTerminationReason.UserAborted;
                }
                else if (commsError.IsActualCommsError)
                {
                    termination = StepTerminationReason.CommsError;
                    actualComms = commsError;
                }
                else if (!commsError.IsNoError)
                {
                    termination = StepTerminationReason.GeneralError;
                }
            }

            return (termination, actualComms);
        }

        /// <summary>
        /// Compound steps are performed first so that their start and end temperatures and soak
        /// time shape the decomposition; other steps pass NaN.
        /// </summary>
        private (StepTerminationReason termination, ActualCommsError? actualComms) PerformStep(
            IProcedure procedure,
            ref bool nonConditioningStepFound,
            ArInstrumentRunTrail runTrail)
        {
            // These values come from estimateSoakTime relating to creep and one shot and choosing to determine if one shot.
            double bottomTemp = double.NaN;
            double topTemp = double.NaN;
            double soakTime = double.NaN;

            if (ArProcedureFactory.IsCompondStep(procedure))
            {
                ProcedureCompondStep procCompondStep = new ProcedureCompondStep(procedure, Instrument);
                procCompondStep.RunTrail = RunTrail;
                procCompondStep.Perform();
                bottomTemp = procCompondStep.StartTemperature;
                topTemp = procCompondStep.EndTemperature;
                soakTime = procCompondStep.SoakTime;
            }

            // The procedure is split into a list of runnable parts, each of which is built and
            // performed in turn below.
            var decomStepList = ((ArProcedureFactory)Instrument.ProcedureFactory).DecomposeStep(procedure, bottomTemp, topTemp, soakTime);

            // Decompose steps composite steps until the number of sub steps is 0 or 1.
            StepTerminationReason termination = StepTerminationReason.Unknown;
            ActualCommsError? actualComms = null;

            bool canContinue = true;
            string failMessage = null;

            // Parts run in order until one ends with a reason past InvalidStep, the document
            // refuses the step, or next-step is requested.
            for (int i = 0; i < decomStepList.Count && canContinue; ++i)
            {
                // The using block disposes the step even if Perform throws; DisposeStep below also
                // unhooks the events.
                using (ProcedureStep step = CreateStepToRun(decomStepList[i], runTrail))
                {
                    if (step != null)
                    {
                        if (!nonConditioningStepFound)
                            if (!step.IsConditioningStep)
                            {
                                FinishPreExperiment();
                                nonConditioningStepFound = true;
                            }

                        // The modification check is made on the original procedure, not on the
                        // decomposed part.
                        bool canRunStep = Instrument.Results.Doc.CheckCanRunStepIfModified(procedure, out failMessage);

                        if (canRunStep)
                        {
                            CurrentStep = step;

                            // Makes it visible that the current step id is a toplevel step
                            _currentTopLevelStep = procedure;

                            ConnectStepEvents(step);

                            // Only the first part records the step and sends the notifications, so
                            // a decomposed step counts once in _stepsRun.
                            if (i == 0)
                                using (Transaction.On(ProcedureBeingRun))
                                    _stepsRun.Add(procedure);

                            Instrument.OnStepRunStarted();

                            // only report once for each
                            if (i == 0)
                            {
                                string message = string.Format(Resources.NotifyStepStarted, step.Name,
                                    _stepsRun.Count);
                                MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10123,
                                    message, null, false);

                                ((RequestCenter.IRequestHandler)RequestCenter.RequestCenter.Manager).HandleRequest(
                                    new RequestCenter.Request
                                    {
                                        Facility = "ExternalDisplay",
                                        Command = "RunningStepId",
                                        InfoEx = new Dictionary<string, object> { { "RunningStepId", procedure.Id } }
                                    });
                            }

                            step.Perform();

                            Instrument.RealTimeParametersInternal.OnStepCompleted(step);

                            // A next-step request skips the remaining parts while the termination
                            // keeps its earlier value, which is Unknown on the first part, so
                            // PerformProcedure goes on to the next child.
                            if (GoToNextStep)
                            {
                                GoToNextStep = false;
                                Instrument.UserAborted = false;

                                MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10122,
                                    string.Format(Resources.StepStoppedByUser, step.Name),
                                    null, false);

                                canContinue = false;
                            }
                            else
                            {
                                termination = step.TerminationReason;
                                actualComms = step.TerminationReasonActualCommsError;
                                // The comparison uses the enum's order: any reason at or below
                                // InvalidStep lets the next part run.
                                canContinue = termination <= StepTerminationReason.InvalidStep;
                            }
                        }
                        else
                        {
                            StepPerformFailed(Resources.RunStoppedAfterStepChanges, failMessage, 31501);

                            termination = StepTerminationReason.InvalidStep;
                            actualComms = null;
                            canContinue = false;
                        }

                        DisposeStep(step);

                        CurrentStep = null;
                        _currentTopLevelStep = null;
                    }
                }                

                // Runs after every part, including parts for which no step could be created.
                Instrument.UpdateLastExecutedStep(procedure);
            }

            return (termination, actualComms);
        }

        /// <summary>
        /// Only UserAborted, CommsError and InvalidStep, or the instrument's abort flag, stop a
        /// loop; Unknown and GeneralError, for example, let it continue.
        /// </summary>
        private bool CanContinue(StepTerminationReason terminationReason)
        {
            return !Instrument.UserAborted &&
                   terminationReason != StepTerminationReason.UserAborted &&
                   terminationReason != StepTerminationReason.CommsError &&
                   terminationReason != StepTerminationReason.InvalidStep;
        }

        private ProcedureStep CreateStepToRun(IProcedure procedure, ArInstrumentRunTrail runTrail)
        {
            // Returns null when the instrument cannot build a step for this procedure;
            // PerformSteps and PerformStep then skip it.
            ProcedureStep step = Instrument.CreateStepToRun(procedure, false);
            if (step != null) step.RunTrail = runTrail;

            return step;
        }

        private void ConnectStepEvents(ProcedureStep step)
        {
            // Every subscription here is removed in DisposeStep before the step is disposed.
            step.ZoneAdded += StepZoneAdded;
            step.RampStarted += StepRampStarted;
        }

        private void DisposeStep(ProcedureStep step)
        {
            step.ZoneAdded -= StepZoneAdded;
            step.RampStarted -= StepRampStarted;
            step.Dispose();
        }

        private void StepPerformFailed(string fullMessageFormat, string failureMessage, ushort notificationNumber)
        {
            // The failure text fills the {0} placeholder of the format string; it is notified as a
            // CommsExceptionError and logged with the given number.
            string fullMessage = string.Format(fullMessageFormat, failureMessage);

            Instrument.NotifyCommsFailure(new ActualCommsError(ArCommsErrorCode.CommsExceptionError,
                fullMessage, string.Empty));
            AddResultsLogRecord(ResultsLogItemType.Error, notificationNumber, fullMessage);
        }

        private ActualCommsError FinishPreExperiment()
        {
            // Resets the normal force only when the motor control decides that a reset is needed.
            ActualCommsError actualCommsError = Instrument.MotorControlInternal.ResetNormalForceIfRequired();

            return actualCommsError;
        }

        /// <summary>
        ///     Occurs when the AR step calculates what calculated variables will need to be created and so
        ///     will tell what real time variables are needed
        /// </summary>
        private void StepZoneAdded(object sender, EventArgs e)
        {
            // just need to present the real time variables first time step is run - other times make
            // much smaller
            if (sender is ProcedureStep step)
                if (step.ResultsCount == 1)
                {
                    // Runs only when the step has exactly one result, which is its first zone; it
                    // refreshes the point panels only when a real-time host exists.
                    Instrument.RealTimeParametersInternal.OnNewStep(CurrentStep);
                    if (Instrument.RealTimeHost != null)
                    {
                        Instrument.UserInterfaceHandler.UpdatePointPanels(Instrument.RealTimeHost);
                        Instrument.RealTimeHost.OnStateChanged();
                    }
                }
        }

        private void StepRampStarted(object sender, RampStartedEventArgs e)
        {
            if (sender is ProcedureStep step)
            {
                // A step that is not multi-stage counts as its own first stage.
                bool isFirstStageOrNotMultiStage = step is IMultiStageStep multistage
                    ? multistage.IsFirstStage
                    : true;

                // don't provide a new test start time just because the step is the first stage of
                // a multi-stage step
                if ((_firstDataStep == null || step == _firstDataStep) && isFirstStageOrNotMultiStage)
                {
                    // Non-steady state - the file scalar is stored in the trace file and not done on
                    // the context thread and stored in runtimeparams
                    if (Instrument.Results != null)
                    {

                        // Written for the first data step, and again for later first-stage ramps
                        // of that same step.
                        Instrument.Results.ScalarPool[ScalarIds.RunTimeAtStart].SetValue(e.RunTimeAtStart);
                        Trace.WriteLine("File run time at start offset " + e.RunTimeAtStart + " time " +
                                        DateTime.Now.ToLongTimeString());
                    }

                    _firstDataStep = step;
                }

                // Updated on every ramp start, so it ends as the last step that started a ramp.
                _lastDataStep = step;
            }
        }

        /// <summary>
        ///     Search for the index of the step.
        ///     In this case, searching for the index of the step refers to calculating the 
        ///     position in the step list.  Important to note that it is the table position without
        ///     taking grouped steps into account.  
        /// </summary>
        private static int GetStepIndex(IProcedure procedure, IProcedure stepToFind, ref int stepCount)
        {
            // Pre-order count where every node, composite or not, adds one after its children. For
            // root [G = (A, B), C]: A is 0 and B is 1, G lifts the count to 3, and C is found at
            // 3.
            int stepIndex = -1;
            if (procedure.ProcedureType != ProcedureType.Composite)
            {
                if (SameStep(procedure, stepToFind)) stepIndex = stepCount;
            }

            // The search stops at the first match; -1 propagates when nothing matches.
            for (int idx = 0; idx < procedure.StepCount && stepIndex < 0; idx++)
                stepIndex = GetStepIndex(procedure.GetStep(idx), stepToFind, ref stepCount);

            stepCount = stepCount + 1;
            return stepIndex;
        }

        private ActualCommsError ResetAtEndOfTest()
        {
            // INIT is sent unless the last data step is an oscillation step with mapping active in
            // the instrument, or a Ramp step with ramp type 1, or the geometry is a bending
            // geometry.
            bool putIntoHoldState = true;
            if (_lastDataStep != null)
            {
                // when there is an oscillatory map we need to stop the map thread at the end
                // of the test.
                if (_lastDataStep is OscillationStep oscillationStep)
                {
                    putIntoHoldState = !(oscillationStep.UsesMapping &&
                                         Instrument.OscillatoryMapHandlerInternal.MappingActiveInInstrument);
                }
                else
                {
                    if (_lastDataStep.ProcedureType == ProcedureType.Ramp && _lastDataStep.RampType == 1)
                        putIntoHoldState = false;
                }
            }

            if (GeometryArHelper.IsBendingGeometry(Instrument.CurrentGeometry)) putIntoHoldState = false;

            ActualCommsError errorStatus = ActualCommsError.NoError;
            if (putIntoHoldState)
                errorStatus = ActualCommsError.UpdateFailReason(
                    Instrument.SendCommsRequest("INIT", CommsRequestFlags.None),
                    errorStatus);

            return errorStatus;
        }

        private ActualCommsError ZeroDisplacementInEncoder()
        {
            // Invoke the calibration function by writing the DS8.
            string command = PtBlockDataReader.MakeSampleCommand("SAMPLE",
                true);
            CommsRequest request =
                new CommsRequest(command, CommsRequestFlags.TempNoClearPendingOpsFlag, Instrument,
                    1);
            ActualCommsError errorStatus = request.Request();

            if (errorStatus.IsNoError)
            {
                request = new CommsRequest("SAMPLETRIG",
                    CommsRequestFlags.TempNoClearPendingOpsFlag, Instrument,
                    1);
                errorStatus = request.Request();
            }

            return errorStatus;
        }

        //Bug 23535, need to zero the StrainGauge if its a one shot creep (freq = 0).
        private bool ZeroStrainGaugeRequired(IProcedure ProcedureBeingRun)
        {
            // Recursive: true if any node in the tree, including the root, is a one-shot creep
            // step.
            if (ProcedureBeingRun.ProcedureType == ProcedureType.OneShotCreep) return true;
            for (int step = 0; step < ProcedureBeingRun.StepCount; step++)
                if (ZeroStrainGaugeRequired(ProcedureBeingRun.GetStep(step)))
                    return true;

            return false;
        }

        #endregion Code
    }
}
