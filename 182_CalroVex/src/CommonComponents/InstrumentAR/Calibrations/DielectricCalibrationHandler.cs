/*
 * Runs the dielectric accessory's calibration on an AR instrument and stores the open, short and
 * confidence-check results, with their pass flags, as scalars in ScalarPool. Perform either starts
 * a run or, during a run, releases the current prompt. PerformCalibration then resets the meter
 * and takes one of two paths. In manual mode it disconnects the meter until Accept or
 * CancelCalibration reconnects it. Otherwise it runs open measurement, repeatable short
 * measurements, an optional clean-up and a confidence check, stopping at the first step that
 * CheckContinue rejects. The steps share _subState, WhatToDisplay and the _waitForUser gate, and a
 * finally block always returns the instrument to its idle gap unless a comms error occurred.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// Dielectric Calibration handler for AR tools.
    /// </summary>
    internal class DielectricCalibrationHandler : InstrumentCalibrationBase,
                                                   IDielectricCalibration
    {
        #region Constants and Fields

        /// <summary>
        /// Scalar IDs for each measured value and its pass flag. The constructor registers each of
        /// them so that the write-only properties below can index ScalarPool with them.
        /// </summary>
        private static readonly Guid OpenResultId                = RheologyScalarIds.DielectricCalibrationOpenResult;
        private static readonly Guid OpenResultOkId              = RheologyScalarIds.DielectricCalibrationOpenResultOk;
        private static readonly Guid ShortResultId               = RheologyScalarIds.DielectricCalibrationShortResult;
        private static readonly Guid ShortResultOkId             = RheologyScalarIds.DielectricCalibrationShortResultOk;
        private static readonly Guid ShortResultUncorrectedId    = RheologyScalarIds.DielectricCalibrationShortResultUncorrected;
        private static readonly Guid ShortResultUncorrectedOkId  = RheologyScalarIds.DielectricCalibrationShortResultUncorrectedOk;
        private static readonly Guid ConfidenceCheckCapacitanceId = RheologyScalarIds.DielectricCalibrationConfidenceCheckCapacitance;
        private static readonly Guid ConfidenceCheckLossTangentId = RheologyScalarIds.DielectricCalibrationConfidenceCheckLossTangent;
        private static readonly Guid ConfidenceCheckCapacitanceOkId = RheologyScalarIds.DielectricCalibrationConfidenceCheckCapacitanceResultOk;
        private static readonly Guid ConfidenceCheckLossTangentOkId = RheologyScalarIds.DielectricCalibrationConfidenceCheckLossTangentResultOk;

        private static readonly Guid ManualCalibrationId = RheologyScalarIds.DielectricCalibrationIsManual;

        /// <summary>
        /// The settings key.
        /// </summary>
        private const string SettingsKey = "DHRDielectricCalibration";

        private static readonly CalibrationScalarDefinition[] DoubleScalars = new CalibrationScalarDefinition[]
                                                                               {
                                                                               };

        /// <summary>
        /// Defines the only int-backed scalar: the manual-calibration flag that IsManual reads as a
        /// bool and that selects the manual or the measured path throughout the handler.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] IntScalars = new[]
                                                                            {
                                                                                new CalibrationScalarDefinition(ManualCalibrationId, "ManualCalibration"),
                                                                            };

        /// <summary>
        /// Gate that blocks the calibration sequence at user prompts in WaitToContinue. Perform and
        /// Accept release it with Continue, and CancelCalibration releases it with Cancel; it is
        /// disposed in Dispose.
        /// </summary>
        private readonly WaitForUser _waitForUser = new WaitForUser();
        /// <summary>
        /// Current calibration step. It is assigned only in SetSubState and read by ZeroingGap,
        /// Accept and the SubState property.
        /// </summary>
        private DielectricCalibrationSubState _subState;

        #endregion Constants and Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DielectricCalibrationHandler"/> class.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        public DielectricCalibrationHandler(IInstrumentAr instrument)
            : base(instrument)
        {
            // All scalar definitions and result IDs are registered before
            // OnFinishInitializingScalars is called and before the zero-gap handler is created.
            AddScalars(DoubleScalars);
            AddScalars(IntScalars);

            AddScalar(OpenResultId);
            AddScalar(OpenResultOkId);
            AddScalar(ShortResultId);
            AddScalar(ShortResultOkId);
            AddScalar(ShortResultUncorrectedId);
            AddScalar(ShortResultUncorrectedOkId);
            AddScalar(ConfidenceCheckCapacitanceId);
            AddScalar(ConfidenceCheckLossTangentId);
            AddScalar(ConfidenceCheckCapacitanceOkId);
            AddScalar(ConfidenceCheckLossTangentOkId);
            OnFinishInitializingScalars();
            CreateZeroGapHandler();

            // A new handler starts with only the instructions selected in the display mask.
            SetShowInitialSettings();
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Gets the settings key.
        /// </summary>
        /// <value>The settings key.</value>
        public override string CalibrationSettingsKey
        {
            get { return SettingsKey; }
        }

        /// <summary>
        /// Gets the sub state representing the current step.
        /// </summary>
        /// <value>
        /// The sub state.
        /// </value>
        public DielectricCalibrationSubState SubState
        {
            get { return _subState; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether allow multiple calibrations.
        /// </summary>
        /// <value><c>true</c> if allow multiple calibrations; otherwise, <c>false</c>.</value>
        public bool AllowMultipleCalibrations { get; set; }

        /// <summary>
        /// Gets the calibration required state.
        /// </summary>
        /// <value>
        /// The calibration required state.
        /// </value>
        public override CalibrationRequiredState CalibrationRequiredState
        {
            // Reports Required regardless of the stored results or the current state.
            get { return CalibrationRequiredState.Required; }
        }

        /// <summary>
        /// Gets a value indicating whether we are zeroing the gap.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [zeroing gap]; otherwise, <c>false</c>.
        /// </value>
        public bool ZeroingGap
        {
            // True only during the zero-gap phase of the open measurement. Perform and
            // CancelCalibration use it to send the user's action to ZeroGapHandler instead of the
            // wait gate.
            get { return SubState == DielectricCalibrationSubState.ZeroGapOpenMeasurement; }
        }

        /// <summary>
        /// Returns a value indicating what type of document this handler is recorded in.
        /// </summary>
        public override ArInstrumentDocumentType DocumentType
        {
            get { return ArInstrumentDocumentType.AccessoryCalibrations; }
        }

        /// <summary>
        /// The calibration name.
        /// </summary>
        /// <value>The calibration name.</value>
        protected override string CalibrationName
        {
            get { return ExceptionResources.DielectricCalibrationHandler_CalibrationName_Dielectric_calibration; }
        }

        /// <summary>
        /// Gets the int scalar definitions.
        /// </summary>
        protected override CalibrationScalarDefinition[] IntScalarDefinitions
        {
            get { return IntScalars; }
        }

        /// <summary>
        /// Gets the double scalar definitions.
        /// </summary>
        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
        {
            get { return DoubleScalars; }
        }

        /// <summary>
        /// Gets the initial settings.
        /// </summary>
        /// <value>The initial settings.</value>
        private static int InitialSettings
        {
            // Display-mask value (CalibrationDisplayItems flags cast to int). It is applied at
            // construction, on cancel and on a final accept, and after a failed run.
            get { return (int)CalibrationDisplayItems.Instructions; }
        }

        /// <summary>
        /// Write-only setters that store results in the pool. The measurement methods call them
        /// inside Transaction.On(ScalarPool) blocks, so each value and its flag are written
        /// together.
        /// </summary>
        private double OpenResult
        {
            set { ScalarPool[OpenResultId].SetNumericValue(value); }
        }

        private bool OpenResultOk
        {
            set { ScalarPool[OpenResultOkId].SetValue(value); }
        }

        private double ShortResultCorrected
        {
            set { ScalarPool[ShortResultId].SetNumericValue(value); }
        }

        private bool ShortResultCorrectedOk
        {
            set { ScalarPool[ShortResultOkId].SetValue(value); }
        }

        private double ShortResultUncorrected
        {
            set { ScalarPool[ShortResultUncorrectedId].SetNumericValue(value); }
        }

        private bool ShortResultUncorrectedOk
        {
            set { ScalarPool[ShortResultUncorrectedOkId].SetValue(value); }
        }

        private double ConfidenceCheckCapacitance
        {
            set { ScalarPool[ConfidenceCheckCapacitanceId].SetNumericValue(value); }
        }

        private double ConfidenceCheckLossTangent
        {
            set { ScalarPool[ConfidenceCheckLossTangentId].SetNumericValue(value); }
        }

        private bool ConfidenceCheckCapacitanceResultOk
        {
            set { ScalarPool[ConfidenceCheckCapacitanceOkId].SetValue(value); }
        }

        private bool ConfidenceCheckLossTangentResultOk
        {
            set { ScalarPool[ConfidenceCheckLossTangentOkId].SetValue(value); }
        }

        /// <summary>
        /// Read from the pool on every access, so each branch in Perform, Accept,
        /// PerformCalibration and CancelCalibration follows the current value of the manual scalar.
        /// </summary>
        private bool IsManual
        {
            get { return ScalarPool[ManualCalibrationId].GetBool(); }
        }

        /// <summary>
        /// The selected dielectric accessory, assigned at the start of PerformCalibration. Accept
        /// and CancelCalibration check it for null because they can run before any calibration has
        /// set it.
        /// </summary>
        private IDielectricBridgeCalibration Meter { get; set; }

        /// <summary>
        /// Set by Accept at the repeat prompt, cleared at the start of every pass of the
        /// short-measurement loop, and used as that loop's exit condition.
        /// </summary>
        private bool RepeatShortMeasurement { get; set; }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Performs this calibration.
        /// </summary>
        public override void Perform()
        {
            // Perform has three roles. When idle, it shows the starting status and starts the run
            // through the base class. While the gap is being zeroed, it tells ZeroGapHandler that
            // user movement is done. At any other step, it releases _waitForUser. For example,
            // pressing Continue at PromptBeforeShortMeasurement makes WaitToContinue return, and
            // the short measurement then runs.
            if (!IsCalibrating)
            {
                ShowStatus(IsManual ? Resources.DielectricPerformingManualCalibration : Resources.DielectricOpenMeasurement);

                base.Perform();
            }
            else if (ZeroingGap && ZeroGapHandler != null)
            {
                // A press during gap zeroing is ignored unless the handler is waiting for user
                // movement.
                if (ZeroGapHandler.GapState == GapStatus.UserMovement)
                {
                    ZeroGapHandler.UserMovementComplete();
                }
            }
            else
            {
                    _waitForUser.Continue();
            }
        }

        /// <summary>
        /// Accepts this Instance.
        /// </summary>
        public override void Accept()
        {
            // The manual path leaves the meter temporarily disconnected, so Accept reconnects it
            // first, whatever the outcome.
            if (IsManual && Meter != null)
            {
                Meter.Reconnect();
            }

            // After a failed run, Accept does nothing beyond the reconnect.
            if (FailReason.IsNoError)
            {
                // At the repeat prompt, Accept means "repeat": it sets the flag and releases the
                // gate so that the loop in PerformShortMeasurements runs again. Perform releases
                // the same gate without the flag, so the loop exits.
                if (_subState == DielectricCalibrationSubState.PromptRepeatShortMeasurementOrContinue)
                {
                    RepeatShortMeasurement = true;

                    _waitForUser.Continue();
                }
                else
                {
                    // Any other accept closes the run: the display returns to the instructions and
                    // the state goes to Idle.
                    SetShowInitialSettings();

                    OnCalibrationCompleted(ActualCommsError.NoError, CalibratingState.Idle);
                }
            }
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Performs the calibration.
        /// </summary>
        protected override void PerformCalibration()
        {
            // Starts as NoError. If no dielectric accessory is selected, the try body does nothing
            // and the finally block still restores the instrument with this value.
            ActualCommsError failReason = ActualCommsError.NoError;

            try
            {
                // An explicit cast, so an accessory that does not implement
                // IDielectricBridgeCalibration throws InvalidCastException, while a null accessory
                // passes through to the check below.
                Meter = (IDielectricBridgeCalibration) InstrumentLocal.Accessories.GetSelectedAccessory(ArAccessoryType.Dielectric);

                if (Meter != null)
                {
                    SaveSettings();

                    Meter.OnCalibrationStarted();

                    var whatToDisplayBase = CalibrationDisplayItems.Status;

                    if (IsManual)
                    {
                        // add this to the display
                        SetStatusText2(Resources.DielectricPerformingManualCalibrationFinishPrompt);
                        // In manual mode the information text (the finish prompt set just above)
                        // is added to the base status mask.
                        whatToDisplayBase |= CalibrationDisplayItems.InformationText;
                    }
                    // The override enables gap and normal-force controls while busy in manual
                    // mode, so the user can drive the instrument during the run.
                    OnCalibrationStarted();

                    ShowStatus(Resources.DielectricResettingMeter);
                    // Only the progress indicator is shown while the reset runs; after a
                    // successful reset the mask switches to whatToDisplayBase.
                    SetSubState(DielectricCalibrationSubState.BeforeCalibration, (int)CalibrationDisplayItems.ProgressIndicator);

                    failReason = ResetMeter();

                    if (CheckContinue(failReason))
                    {
                        SetSubState(DielectricCalibrationSubState.BeforeCalibration, (int)whatToDisplayBase);

                        ShowStatus(IsManual ? Resources.DielectricPerformingManualCalibration : Resources.DielectricOpenMeasurement);

                        // Manual path: no measurements are made. The meter is disconnected and the
                        // step is marked Completed; Accept or CancelCalibration reconnects the
                        // meter later.
                        if(IsManual)
                        {
                            Meter.TemporaryDisconnect();
                            SetSubState(DielectricCalibrationSubState.Completed, WhatToDisplay);
                        }
                        else
                        {
                            // The geometry selects the parameter set. The RheoImpedance parallel
                            // plate uses cable length 1, a 0.1 open gap, a 0.010 short gap with
                            // normal force 50, and a confidence range of 1.9 to 2.3. Any other
                            // geometry uses cable length 2, a 0.025 open gap, gap 0 with normal
                            // force 5, and a range of 4.2 to 4.7.
                            var isCablesConnectedToTool = InstrumentLocal.CurrentGeometry.Type == GeometryType.RheoImpedanceParallelPlate;
                            
                            double openCalibrationGap;
                            int cableLength;
                            string beforeShortMeasurementText;
                            string afterShortMeastuementText;
                            double minCapacitance;
                            double maxCapacitance;
                            double normalForce;
                            double gap;

                            if (isCablesConnectedToTool)
                            {
                                openCalibrationGap = 0.1; // 100 um
                                cableLength = 1;

                                beforeShortMeasurementText = Resources.DielectricBeforeShortMeasurementRheoImpedancePPText;
                                afterShortMeastuementText = Resources.DielectricShortMeasurementContinuePromptRheoImpedancePP;

                                minCapacitance = 1.9;
                                maxCapacitance = 2.3;
                                normalForce = 50;
                                gap = 0.010;
                            }
                            else
                            {
                                openCalibrationGap = 0.025; // 25um
                                cableLength = 2;

                                beforeShortMeasurementText = Resources.DielectricBeforeShortMeasurementText;
                                afterShortMeastuementText = Resources.DielectricShortMeasurementContinuePrompt;

                                minCapacitance = 4.2;
                                maxCapacitance = 4.7;
                                normalForce = 5;
                                gap = 0;
                            }

                            // INIT is sent immediately, ahead of the measurements. Its result is
                            // checked like every other step.
                            failReason = InstrumentLocal.SendCommsRequest("INIT", CommsRequestFlags.SendImmediately);

                            // Each step runs only if CheckContinue accepts the previous result, so
                            // the first failure or abort skips every later step and goes straight
                            // to the finally block.
                            if (CheckContinue(failReason))
                            {
                                failReason = PerformOpenMeasurement(openCalibrationGap, cableLength);
                            }

                            if (CheckContinue(failReason))
                            {
                                failReason = PerformShortMeasurements(beforeShortMeasurementText,
                                                                      gap, normalForce,
                                                                      cableLength,
                                                                      afterShortMeastuementText);
                            }

                            // The clean-up prompt is only needed for the RheoImpedance geometry.
                            if (CheckContinue(failReason) && isCablesConnectedToTool)
                            {
                                failReason = PerformShortMeasurementCleanUp();
                            }

                            if (CheckContinue(failReason))
                            {
                                failReason = PerformConfidenceCheck(minCapacitance, maxCapacitance);
                            }

                            if (CheckContinue(failReason))
                            {
                                // Marked Completed, with an information notification, only when
                                // every step has passed.
                                SetSubState(DielectricCalibrationSubState.Completed, WhatToDisplay);
                                AddNotificationMessage();
                            }
                        }
                    }
                }
            }
            finally
            {
                // The instrument is restored unless the run ended with an actual comms error. The
                // UserAborted flag set by CancelCalibration is cleared before the restoring
                // commands are sent.
                if (failReason.IsActualCommsError == false)
                {
                    InstrumentLocal.UserAborted = false;

                    // Each restoring command's result is combined with the current reason through
                    // UpdateFailReason, and the later commands are skipped once the reason is a
                    // comms error.
                    failReason = UpdateFailReason(InstrumentLocal.SendCommsRequest("INIT",
                                                                                   CommsRequestFlags.SendImmediately),
                                                  failReason);

                    if (InstrumentLocal.HasNormalForceTransducer && failReason.IsActualCommsError == false)
                    {
                        // The gap monitor is switched off only on instruments with a normal force
                        // transducer.
                        failReason = UpdateFailReason(InstrumentLocal.GapControlBackground.SendGapMonitorOff(GapMonitorOffSetting.SwitchOff),
                                                      failReason);
                    }

                    // retrieve instrument to idle gap
                    if (failReason.IsActualCommsError == false)
                    {
                        // Returns the head to the gap of the current geometry.
                        failReason = UpdateFailReason(InstrumentLocal.GapControlBackground.GoToCurrentGeometryGap(false), failReason);
                    }
                }

                // Every run ends in WaitingForAccept, so the user must accept or cancel. Because
                // the override only disables the manual controls for Completed or Failed, they
                // stay enabled here.
                OnCalibrationCompleted(failReason, CalibratingState.WaitingForAccept);

                // Final display mask. A successful manual run shows StatusText2 and the progress
                // indicator, a successful measured run shows the repeat text, and a failure
                // returns to the instructions.
                int whatToDisplay = 0;
                if(failReason.IsNoError)
                {
                    if(IsManual)
                    {
                        whatToDisplay |= (int)(CalibrationDisplayItems.StatusText2 | CalibrationDisplayItems.ProgressIndicator);
                    }
                    else
                    {
                        whatToDisplay |= (int)CalibrationDisplayItems.RepeatText;
                    }
                }
                else
                {
                    whatToDisplay = InitialSettings;
                }
                SetSubState(DielectricCalibrationSubState.Idle, whatToDisplay);

                if(!IsManual)
                {
                    // else wait to hide status until user accepts or cancels
                    ShowStatus(string.Empty);
                }

                // The error dialog is raised for genuine failures only, not when the user aborted.
                if(!failReason.IsNoError && !failReason.IsUserAborted)
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.Error, CalroVexRheologyNotificationID.CalibrationFailure,
                                               Resources.WarningOnDielectricCalibrationFailure,
                                               null, false, false);
                }
            }
        }

        /// <summary>
        /// Called when [calibration started].
        /// </summary>
        protected override void OnCalibrationStarted()
        {
            // Lets the user move the gap and apply normal force while the instrument is busy,
            // which the manual procedure relies on.
            if(IsManual)
            {
                InstrumentLocal.EnableGapControlsIfBusy = true;
                InstrumentLocal.EnableNormalForceControlsIfBusy = true;
            }
            base.OnCalibrationStarted();
        }

        /// <summary>
        /// Called when [calibration completed].
        /// </summary>
        /// <param name="localFailReason">The local fail reason.</param>
        /// <param name="newState">The new state.</param>
        protected override void OnCalibrationCompleted(ActualCommsError localFailReason, CalibratingState newState)
        {
            base.OnCalibrationCompleted(localFailReason, newState);
            // The controls are re-enabled or disabled only for Completed or Failed.
            // WaitingForAccept and Idle leave them as they are.
            if(newState == CalibratingState.Completed || newState == CalibratingState.Failed)
            {
                InstrumentLocal.EnableGapControlsIfBusy = false;
                InstrumentLocal.EnableNormalForceControlsIfBusy = false;
            }
        }

        /// <summary>
        /// Cancels the calibration.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "this method returns the guy that needs to be disposed.  We are not losing scope.")]
        protected override void CancelCalibration()
        {
            // Reconnects a meter left disconnected by the manual path before any other cancel
            // handling.
            if (IsManual && Meter != null)
            {
                Meter.Reconnect();
            }
            
            SetShowInitialSettings();

            // During a run: release any blocked WaitToContinue, stop gap zeroing, flag the abort
            // on the instrument, then stop any meter action that is still running.
            if(IsCalibrating)
            {
                _waitForUser.Cancel();

                if (ZeroingGap && ZeroGapHandler != null)
                {
                    ZeroGapHandler.Cancel();
                }

                InstrumentLocal.UserAborted = true;

                if (Meter != null)
                {
                    // The abort is sent only when a meter action is in progress, followed by the
                    // batched commands. The resulting reason is only traced and does not change
                    // the outcome.
                    if (Meter.CalibrationAction != null)
                    {
                        var failReason = Meter.AbortCommand();
                        failReason = Meter.SendBatchedCommands();
                        System.Diagnostics.Trace.WriteLine(@"Abort fail reason " + failReason);
                    }
                }
            }

            // The base cancel runs whether or not a calibration was in progress.
            base.CancelCalibration();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="isDisposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_waitForUser != null)
                {
                    // The wait gate is owned by this handler, so it is disposed here.
                    _waitForUser.Dispose();
                }
            }

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        protected override void Disconnect()
        {
        }

        /// <summary>
        /// Notifies the comms error.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="failReason">The fail reason.</param>
        private static void NotifyCommsError(string text, ActualCommsError failReason)
        {
            // Raises an Info notification, with no dialog, only when the reason is an error. The
            // text is the resource prefix, then the step text, then " - " and the reason.
            if(!failReason.IsNoError)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Info, CalroVexRheologyNotificationID.CalibrationFailure,
                                             ExceptionResources.DielectricCalibrationHandler_Notify_Dielectric_calibration_ + text + " - " + failReason, null, false);
            }
        }

        /// <summary>
        /// Runs a DielectricResetMeter action on the meter, blocks for up to 50000 in
        /// WaitForCalibrationComplete, and returns the action's own fail reason.
        /// </summary>
        private ActualCommsError ResetMeter()
        {
            var resetCalibration = new DielectricResetMeter
                                   {
                                       Instrument = InstrumentLocal,
                                       Meter = Meter.Meter,
                                   };

            Meter.StartNewCalibration(resetCalibration);

            resetCalibration.WaitForCalibrationComplete(50000);

            return resetCalibration.FailReason;
        }

        /// <summary>
        /// Three phases: zero the gap while the continue text is shown for user movement, drive to
        /// openCalibrationGap and wait, then run the open action and store its capacitance and pass
        /// flag. Each phase runs only if the previous one passed.
        /// </summary>
        private ActualCommsError PerformOpenMeasurement(double openCalibrationGap, int cableLength)
        {
            SetSubState(DielectricCalibrationSubState.ZeroGapOpenMeasurement, WhatToDisplay | (int)CalibrationDisplayItems.ContinueText);

            ShowStatus(Resources.DielectricOpenMeasurementZeroingGap);
            // While this runs the sub state is ZeroGapOpenMeasurement, so ZeroingGap is true and a
            // Perform or Cancel is routed to ZeroGapHandler.
            var failReason = ZeroGap(false, 0, false, null);
            NotifyCommsError(ExceptionResources.DielectricCalibrationHandler_PerformOpenMeasurement_Before_send_gap__open_, failReason);

            if (CheckContinue(failReason))
            {
                ShowStatus(Resources.DielectricOpenMeasurementSettingGap);

                // Clears the ContinueText bit once zeroing is over. For example, a mask with
                // ContinueText set loses only that bit and keeps the others.
                int whatToDisplay = WhatToDisplay & ~(int)CalibrationDisplayItems.ContinueText;
                SetSubState(DielectricCalibrationSubState.SetGapOpenMeasurement, whatToDisplay | (int)CalibrationDisplayItems.ProgressIndicator);

                // WaitForGap together with IgnoreOverrideWaitForGap makes SendGapAndWait block
                // until the gap is reached; its result is read back from the parameters.
                var gapParameters = new SendGapParameters(openCalibrationGap)
                                    {
                                        WaitForGap = true,
                                        IgnoreOverrideWaitForGap = true,
                                    };
                InstrumentLocal.GapControlBackground.SendGapAndWait(ref gapParameters);
                failReason = gapParameters.FailReason;
                NotifyCommsError(ExceptionResources.DielectricCalibrationHandler_PerformOpenMeasurement_After_send_gap__open_, failReason);
            }

            if (CheckContinue(failReason))
            {
                ShowStatus(Resources.DielectricOpenMeasurement);

                SetSubState(DielectricCalibrationSubState.PerformOpenMeasurement, WhatToDisplay);

                var openCalibration = new DielectricOpenMeasurement(cableLength)
                                      {
                                          Instrument = InstrumentLocal,
                                          Meter = Meter.Meter,
                                      };

                Meter.StartNewCalibration(openCalibration);

                // Blocks for up to 140000 while the meter performs the open correction.
                openCalibration.WaitForCalibrationComplete(140000);

                failReason = openCalibration.FailReason;

                if (CheckContinue(failReason))
                {
                    using (Transaction.On(ScalarPool))
                    {
                        OpenResult = openCalibration.Capacitance;
                        OpenResultOk = openCalibration.MeasurementOk;
                    }
                }
            }

            return failReason;
        }

        /// <summary>
        /// Runs the short measurement once, then repeats it for as long as the user chooses. Only
        /// the first pass shows the initial prompt and closes the gap under normal force, because
        /// isFirstTime is passed as doCloseGap; repeats measure at the position already reached.
        /// After each pass, the repeat prompt waits: Accept sets RepeatShortMeasurement and loops,
        /// Perform continues.
        /// </summary>
        private ActualCommsError PerformShortMeasurements(string beforeShortMeasurementText, double gap, double normalFoce, int cableLength, string afterShortMeasurementText)
        {
            bool isFirstTime = true;

            ActualCommsError failReason;
            do
            {
                RepeatShortMeasurement = false;

                if (isFirstTime)
                {
                    // Initial prompt...different than the repeat prompt
                    ShowStatus(beforeShortMeasurementText);
                    ScalarPool[ScalarIds.StatusText2].SetValue(Resources.DielectricShortMeasurementPressContinue);
                    SetSubState(DielectricCalibrationSubState.PromptBeforeShortMeasurement, (int)(CalibrationDisplayItems.StatusText2 | CalibrationDisplayItems.ProgressIndicator));

                    failReason = WaitToContinue();

                    // A failure or cancel at the first prompt returns immediately, without
                    // switching the gap monitor off.
                    if (CheckContinue(failReason) == false)
                        return failReason;
                }

                // Perform the actual short measurement
                failReason = PerformShortMeasurement(isFirstTime, gap, normalFoce, cableLength);

                if (CheckContinue(failReason))
                {
                    ShowStatus(Resources.DielectricShortMeasurementRepeatPrompt);
                    ScalarPool[ScalarIds.StatusText2].SetValue(afterShortMeasurementText);

                    SetSubState(DielectricCalibrationSubState.PromptRepeatShortMeasurementOrContinue,
                                (int)(CalibrationDisplayItems.StatusText2 | CalibrationDisplayItems.ProgressIndicator));

                    failReason = WaitToContinue();
                }

                // Cleared after the first pass, so later passes skip the prompt and the gap
                // closing.
                isFirstTime = false;
            }
            while (CheckContinue(failReason) && RepeatShortMeasurement);

            if (CheckContinue(failReason))
            {
                // Once the loop ends successfully, the gap monitor is switched off and its result
                // is merged into the reason.
                failReason = UpdateFailReason(InstrumentLocal.GapControlBackground.SendGapMonitorOff(GapMonitorOffSetting.SwitchOff), failReason);
            }

            return failReason;
        }

        /// <summary>
        /// Used only for the RheoImpedance geometry. It moves the gap to 0.025, waiting for it,
        /// then shows the clean-up prompt and returns the result of waiting for the user to
        /// continue.
        /// </summary>
        private ActualCommsError PerformShortMeasurementCleanUp()
        {
            int what = (int)CalibrationDisplayItems.StatusText2;
            var text = ScalarPool[ScalarIds.StatusText2];
            SetSubState(DielectricCalibrationSubState.CleanUpForShortMeasurement, what);
            text.SetValue(Resources.WaitingForGap);
            var gapParameters = new SendGapParameters(0.025)
                                {
                                    WaitForGap = true,
                                    IgnoreOverrideWaitForGap = true,
                                };
            InstrumentLocal.GapControlBackground.SendGapAndWait(ref gapParameters);

            SetSubState(DielectricCalibrationSubState.PromptAfterShortMeasurement, what);
            text.SetValue(Resources.DielectricShortMeasurementCleanUpPrompt);

            return WaitToContinue();
        }

        /// <summary>
        /// With doCloseGap set, it drives to the short gap, reduces the gap until a normal force is
        /// reached or a timeout occurs when the gap is positive, then holds compression at
        /// normalForce. It then runs the short action and stores the corrected and uncorrected
        /// resistances with their flags.
        /// </summary>
        private ActualCommsError PerformShortMeasurement(bool doCloseGap, double gap, double normalForce, int cableLength)
        {
            var failReason = ActualCommsError.NoError;

            if (doCloseGap)
            {
                NotifyCommsError(ExceptionResources.DielectricCalibrationHandler_PerformShortMeasurement_Before_send_gap__short_, failReason);
                if (CheckContinue(failReason))
                {
                    ShowStatus(Resources.DielectricShortMeasurementSettingGap);

                    SetSubState(DielectricCalibrationSubState.SetGapShortMeasurement, (int)CalibrationDisplayItems.ProgressIndicator);
                    var gapParameters = new SendGapParameters(gap)
                                        {
                                            WaitForGap = true,
                                            IgnoreOverrideWaitForGap = true,
                                        };
                    InstrumentLocal.GapControlBackground.SendGapAndWait(ref gapParameters);
                    failReason = gapParameters.FailReason;
                    NotifyCommsError(ExceptionResources.DielectricCalibrationHandler_PerformShortMeasurement_After_send_gap__short_, failReason);
                }

                // set the normal force
                if (CheckContinue(failReason) && gap > 0)
                {
                    failReason = InstrumentLocal.GapControlBackground.ReduceGapUntilNormalForceOrTimeOut(5, 50);
                }
                if (CheckContinue(failReason))
                {
                    // Applies compression at the given normal force, with the numeric arguments
                    // 0.01, 0.01 and 0.2, while showing the waiting-for-normal-force text.
                    failReason = InstrumentLocal.GapControlBackground.SetNormalForceAndWait(TensionOrCompression.Compression,
                                                                                            normalForce, 0.01, 0.01, 0.2,
                                                                                            Resources.WaitingForNormalForce);
                }
            }

            if (CheckContinue(failReason))
            {
                ShowStatus(Resources.DielectricShortMeasurement);

                SetSubState(DielectricCalibrationSubState.PerformShortMeasurement, (int)CalibrationDisplayItems.ProgressIndicator);

                var shortCalibration = new DielectricShortMeasurement(cableLength)
                                       {
                                           Instrument = InstrumentLocal,
                                           Meter = Meter.Meter,
                                       };

                Meter.StartNewCalibration(shortCalibration);

                shortCalibration.WaitForCalibrationComplete(140000);

                failReason = shortCalibration.FailReason;

                if (CheckContinue(failReason))
                {
                    // Both the corrected and uncorrected results and their flags are written in
                    // one transaction.
                    using (Transaction.On(ScalarPool))
                    {
                        ShortResultCorrected = shortCalibration.CorrectedResistance;
                        ShortResultCorrectedOk = shortCalibration.MeasurementOk;

                        ShortResultUncorrected = shortCalibration.UncorrectedResistance;
                        ShortResultUncorrectedOk = shortCalibration.UncorrectedMeasurementOk;
                    }
                }
            }

            return failReason;
        }

        /// <summary>
        /// Drives to a 0.001 gap with TimeToWait 5, then runs the confidence check against the
        /// geometry's capacitance range. It stores the capacitance and loss tangent with separate
        /// pass flags, but only if the check itself did not fail.
        /// </summary>
        private ActualCommsError PerformConfidenceCheck(double minCapacitance, double maxCapacitance)
        {
            ShowStatus(Resources.DielectricConfidenceCheckSettingGap);

            SetSubState(DielectricCalibrationSubState.SetGapConfidenceCheck, (int)CalibrationDisplayItems.ProgressIndicator);
            var gapParameters = new SendGapParameters(0.001)
                                {
                                    WaitForGap = true,
                                    TimeToWait = 5,
                                    IgnoreOverrideWaitForGap = true,
                                };
            InstrumentLocal.GapControlBackground.SendGapAndWait(ref gapParameters);
            var failReason = gapParameters.FailReason;
            NotifyCommsError(ExceptionResources.DielectricCalibrationHandler_PerformConfidenceCheck_After_send_gap__confidence_, failReason);

            if (CheckContinue(failReason))
            {
                ShowStatus(Resources.DielectricConfidenceCheck);

                SetSubState(DielectricCalibrationSubState.PerformConfidenceCheck, (int)CalibrationDisplayItems.ProgressIndicator);

                var confidenceCheck = new DielectricConfidenceCheck(minCapacitance, maxCapacitance)
                                      {
                                          Instrument = InstrumentLocal,
                                          Meter = Meter.Meter,
                                      };

                Meter.StartNewCalibration(confidenceCheck);

                confidenceCheck.WaitForCalibrationComplete(140000);

                failReason = confidenceCheck.FailReason;

                if (CheckContinue(failReason))
                {
                    using (Transaction.On(ScalarPool))
                    {
                        ConfidenceCheckCapacitance = confidenceCheck.Capacitance;
                        ConfidenceCheckLossTangent = confidenceCheck.LossTangent;

                        ConfidenceCheckCapacitanceResultOk = confidenceCheck.CapacitanceMeasurementOk;
                        ConfidenceCheckLossTangentResultOk = confidenceCheck.LossTangentMeasurementOk;
                    }
                }
            }

            return failReason;
        }

        /// <summary>
        /// Updates the step and the display mask together, and raises OnCalibrationStateChanged
        /// only if either one changed. For example, BeforeCalibration with ProgressIndicator
        /// followed by BeforeCalibration with Status raises twice, because the mask differs.
        /// </summary>
        private void SetSubState(DielectricCalibrationSubState newSubState, int newWhatToDisplay)
        {
            bool stateChanged = newSubState != _subState || WhatToDisplay != newWhatToDisplay;

            _subState = newSubState;
            WhatToDisplay = newWhatToDisplay;

            if (stateChanged)
            {
                OnCalibrationStateChanged(CalibratingState);
            }
        }

        /// <summary>
        /// Sets only the mask; unlike SetSubState, it raises no state-change event.
        /// </summary>
        private void SetShowInitialSettings()
        {
            WhatToDisplay = InitialSettings;
        }

        private void SetStatusText2(string status)
        {
            ScalarPool[ScalarIds.StatusText2].SetValue(status);
        }

        /// <summary>
        /// Blocks the calibration sequence until Perform, Accept or CancelCalibration releases the
        /// gate, and returns the reason that the gate reports.
        /// </summary>
        private ActualCommsError WaitToContinue()
        {
            return _waitForUser.WaitToContinue();
        }

        /// <summary>
        /// Adds the notification message.
        /// </summary>
        private void AddNotificationMessage()
        {
            // The message text depends on whether the run was manual.
            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, CalroVexRheologyNotificationID.Information,
                                         IsManual ? Resources.ManualDielectricCalibrationDone : Resources.DielectricCalibrationDone,
                                         null, false);
        }
        #endregion Methods
    }
}
