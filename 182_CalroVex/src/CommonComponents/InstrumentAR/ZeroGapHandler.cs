using System;
using System.ComponentModel;
using System.Threading;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Runs the zero gap calibration
    /// </summary>
    //because of the graphical nature of zero gap the calibration has to run in its own thread and communicate with the gui
    //through an event
    internal class ZeroGapHandler : CalibrationBase, IZeroGapHandler, IActivityHandler
    {
        /// <summary>
        /// Blocks the zero gap thread on user prompts; released by UserMovementComplete,
        /// PromptRaiseHeadComplete or CancelCalibration, so a wait never outlives a cancel.
        /// </summary>
        private readonly WaitForUser _waitForUser = new WaitForUser();

        #region Events

        /// <summary>
        /// Raised on the thread running the zero gap, not the GUI thread, so handlers that touch
        /// controls have to marshal the call themselves.
        /// </summary>
        public event EventHandler<ZeroGapEventArgs> GapStateChanged;

        #endregion

        #region Fields

        private bool _allowUserHeadMovement; //test value to determine if the user can move the head

        private GapStatus _gapState = GapStatus.Idle;

        #endregion

        #region Constructor

        public ZeroGapHandler(ArInstrument instrument) : base(instrument)
        {
        }

        #endregion

        #region Practical

        /// <summary>
        /// Values representing the different states of the ZeroGap routine
        /// </summary>
        public GapStatus GapState
        {
            get => _gapState;
            protected set
            {
                // The change test is taken before the store so that setting the same state again
                // posts nothing; WaitWhileGapState assigns on every poll and would otherwise flood
                // listeners.
                var changed = value != _gapState;
                _gapState = value;
                if (changed)
                {
                    System.Diagnostics.Trace.WriteLine("GapState changed " + _gapState);
                    // The external notification, the GapStateChanged event and the calibration
                    // state event all fire in this order and only on an actual change.
                    InstrControlNotify.Post("IC_GAPSTATE", "GapState", _gapState.ToString());
                    OnGapStateChanged(_gapState);
                    OnCalibrationStateChanged(CalibratingState);
                }
            }
        }

        /// <summary>
        /// /// Value representing the feature flag, specifying if the user can move the head
        /// </summary>
        public bool AllowUserHeadMovement
        {
            // Both the stored flag and the instrument capability must be true; setting the flag on
            // an instrument without ZeroGapUserMovement has no effect on reads.
            get => _allowUserHeadMovement && InstrumentLocal.Supports(InstrumentCapability.ZeroGapUserMovement);
            set => _allowUserHeadMovement = value;
        }

        /// <summary>
        /// Indicator to control whether temperature is set before the gap is zeroed. Required to avoid doing it
        /// when it is already at or above temperature and avoid display when timed execution is in progress
        /// </summary>
        public bool DoSetTemperature { get; set; }

        /// <summary>
        /// The temperature to be set
        /// </summary>
        public double Temperature { get; set; }

        /// <summary>
        /// Control whether temperature can be overrriden if not reached
        /// </summary>
        public bool AllowTemperatureOverride { get; set; }

        #region IZeroGapHandler

        /// <summary>
        /// /// Requested action for RaisiseHead.
        /// </summary>
        public ZeroGapRaiseHeadAction RaiseHeadAction { get; set; }

        #endregion IZeroGapHandler

        /// <summary>
        /// Specifies the setting key providing access to settings that drive the calibration
        /// </summary>
        public override string CalibrationSettingsKey => string.Empty;

        /// <summary>
        /// Enumeration provides indication if calibration is required
        /// </summary>
        public override CalibrationRequiredState CalibrationRequiredState => CalibrationRequiredState.None;

        /// <summary>
        /// Indicates if the Zero Gap calibration has its own wizard
        /// </summary>
        public virtual bool RequiresWizard => false;

        /// <summary>
        /// If set, provides the message text that should be displayed in the user prompt
        /// </summary>
        public string TextPrompt { get; set; }

        #endregion

        #region Properties

        [Localizable(false)]
        protected override string CalibrationName => "ZeroGap";

        /// <summary>
        /// No integer calibration constants
        /// </summary>
        protected override CalibrationScalarDefinition[] IntScalarDefinitions => null;

        /// <summary>
        /// No double calibration constants
        /// </summary>
        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions => null;

        #endregion

        #region Implementation

        /// <summary>
        /// Set for the whole of ZeroGap and cleared in its finally block; Perform checks it so a
        /// second request while zeroing is ignored rather than nested.
        /// </summary>
        private bool ZeroGapInProgress { get; set; } = false;

        /// <summary>
        /// Runs the calibration directly on the caller's thread after initialising, bypassing the
        /// ZeroGapInProgress check made by Perform.
        /// </summary>
        public void PerformOnThread()
        {
            InitializeForPerform();
            PerformCalibration();
        }

        /// <summary>
        /// Signal that the user movement is complete
        /// </summary>
        public void UserMovementComplete()
        {
            _waitForUser.Continue();
        }

        /// <summary>
        /// Signal that the action for the request to raise head has been determined
        /// </summary>
        public void PromptRaiseHeadComplete(bool doRaiseHead)
        {
            // The action must be stored before Continue; the waiting thread reads RaiseHeadAction
            // as soon as it is released.
            RaiseHeadAction = doRaiseHead ? ZeroGapRaiseHeadAction.Raise : ZeroGapRaiseHeadAction.None;
            _waitForUser.Continue();
        }

        public override void Perform()
        {
            System.Diagnostics.Trace.WriteLine("zeroGapHandler.perform !" + ZeroGapInProgress);
            if (!ZeroGapInProgress)
                base.Perform();
        }

        /// <summary>
        /// check if should use ZeroGap
        /// </summary>
        /// <returns>true if should use ZeroGap</returns>
        public bool PromptBeforeZeroGap()
        {
            return GeometryArHelper.PromptBeforeZeroGap(InstrumentLocal);
        }

        /// <summary>
        /// Cancels the calibration and releases any wait for the user
        /// </summary>
        protected override void CancelCalibration()
        {
            base.CancelCalibration();
            // The base cancel runs first, then the wait is released so a thread blocked on a user
            // prompt wakes and sees the cancelled state.
            _waitForUser.Cancel();
        }

        /// <summary>
        /// Run the calibration
        /// </summary>
        protected override void PerformCalibration()
        {
            System.Diagnostics.Trace.WriteLine("ZeroGap PerformCalibration");
            ZeroGap();
        }

        /// <summary>
        /// Dispose of resources
        /// </summary>
        /// <param name="isDisposing">If true the class is being disposed</param>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Kept although the field is readonly and initialised, so Dispose stays harmless
                // if construction failed before it was assigned.
                if (_waitForUser != null)
                {
                    _waitForUser.Dispose();
                }
            }
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Deliberately empty; zeroing the gap holds no connection of its own to close.
        /// </summary>
        protected override void Disconnect()
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Performs the ZeroGap procedure
        /// </summary>
        private void ZeroGap()
        {
            System.Diagnostics.Trace.WriteLine("ZeroGap");
            // Sequence: lock, optional temperature, reset interrupt, BeforeZeroGap, GAPZERO, wait
            // out Idle, optional user move, GAPCONT, wait out GapZeroInProgress, log and raise
            // head. Each step runs only if every earlier one passed CheckContinue, so the first
            // failure skips the rest but still reaches the abort, AfterZeroGap and the finally
            // block.
            ZeroGapInProgress = true;
            try
            {
                CalibratingState = CalibratingState.Calibrating; //let model know that we are calibrating
                // Marks gap control as zeroing for the whole run; cleared again in the finally
                // block whatever the outcome.
                InstrumentLocal.GapControl.ZeroingGap = true;

                // Forces a known starting state so that the first state the instrument reports
                // raises a change event.
                GapState = GapStatus.Idle;
                // Filled by BeforeZeroGap and handed to AfterZeroGap so both see the same results
                // bucket.
                var before = new ScalarBucket(); //for the results
                FailReason = InstrumentLocal.InstrumentLock(CommsRequestFlags.SkipInternalFlags); //lock the instrument
                if (CheckContinue(FailReason))
                {
                    if (DoSetTemperature)
                    {
                        System.Diagnostics.Trace.WriteLine("ZG set temp");
                        FailReason = SetTemperatureAndWait();
                    }
                }

                if (CheckContinue(FailReason))
                {
                    // Clears any earlier user interrupt on the instrument so it does not abort
                    // this run straight away.
                    FailReason = InstrumentLocal.SendCommsRequest("RESETNF", CommsRequestFlags.SkipInternalFlags); // reset user interrupt
                }
                if (CheckContinue(FailReason))
                {
                    FailReason = InstrumentLocal.BeforeZeroGap(before);
                }
                if (CheckContinue(FailReason))
                {
                    FailReason = InstrumentLocal.SendCommsRequest("GAPZERO", CommsRequestFlags.SkipInternalFlags); //command to zero gap
                }
                if (CheckContinue(FailReason))
                {
                    // After GAPZERO the instrument reports Idle while it sets up; the loop ends on
                    // the first other state or on a comms error.
                    FailReason = WaitWhileGapState(GapStatus.Idle); //wait while instrument sets up
                }
                // Only reached when the instrument itself asks for user movement; otherwise the
                // run goes straight on to GAPCONT.
                if (CheckContinue(FailReason) && GapState == GapStatus.UserMovement)
                {
                    System.Diagnostics.Trace.WriteLine("User move");
                    DisplayUserMovementButtonsIfRequired();
                }

                if (CheckContinue(FailReason))
                {
                    System.Diagnostics.Trace.WriteLine("Gap cont");
                    FailReason = InstrumentLocal.SendCommsRequest("GAPCONT", CommsRequestFlags.SkipInternalFlags); // if move head again
                    if (CheckContinue(FailReason))
                    {
                        // Polls until the instrument leaves GapZeroInProgress, meaning zeroing has
                        // ended one way or another.
                        FailReason = WaitWhileGapState(GapStatus.GapZeroInProgress);
                    }

                    System.Diagnostics.Trace.WriteLine("After waitwhilegapstate " + FailReason.ToString());

                    if (CheckContinue(FailReason))
                    {
                        // The log entry below needs the geometry name, so a missing geometry stops
                        // here before anything is logged.
                        CheckParameter.ForNull(InstrumentLocal.CurrentGeometry, null);
                        InstrumentLocal.LogEvent(DateTime.Now, Resources.GapZeroed,
                            (ushort)35229,
                            Resources.GapZeroedLog, InstrumentLocal.CurrentGeometry.Name);
                        System.Diagnostics.Trace.WriteLine("RaiseHead if required");
                        RaiseHeadIfRequired(); //raise the head if required
                    }

                }
                // On a user abort the head may still be moving, so it is told to stop; a failing
                // GAPABORT replaces the abort reason so the comms error is reported instead.
                if (FailReason.IsUserAborted) // stop gap move
                {
                    var r = InstrumentLocal.SendCommsRequest("GAPABORT", CommsRequestFlags.None); //command to abort gap movement
                    if (!r.IsNoError)
                    {
                         System.Diagnostics.Trace.WriteLine("Replace failreason GAPABORT " + r);
                        FailReason = r;

                    }
                }

                // Signals the GUI before AfterZeroGap and cleanup, so the display can close its
                // prompts while the instrument is finished off.
                GapState = GapStatus.Complete; //let the gui know we are done

                // AfterZeroGap is skipped only on a real comms error; it still runs after a user
                // abort or a failed check.
                if (!FailReason.IsActualCommsError)
                {
                    var r = InstrumentLocal.AfterZeroGap(before);
                    if (!r.IsNoError)
                    {
                        System.Diagnostics.Trace.WriteLine("Replace failreason AfterZeroGap " + r);
                        FailReason = r;

                    }
                }


            }
            finally //always runs at the end of zero gap
            {
                // Cleared before unlocking so the next operation does not inherit this abort.
                InstrumentLocal.UserAborted = false;

                InstrumentLocal.InstrumentUnlock(CommsRequestFlags.None); //unlock the instrument
                InstrumentLocal.GapControl.ZeroingGap = false;
                // A child handler leaves the forced update to the handler that owns it.
                if (!ChildHandler)
                {
                    System.Diagnostics.Trace.WriteLine("ZerGap - force update");
                    // Force an update or else we may not see minimum movement changes that are 'looped back'
                    // by the ForceGap() call inside of GapControl.UserMove()
                    FailReason = UpdateFailReason(InstrumentLocal.ForceControlObjectUpdate(true), FailReason);
                    System.Diagnostics.Trace.WriteLine("ZerGap - after force update " + FailReason.ToString());
                }
                // The user-abort test is made on the final FailReason, after the abort and cleanup
                // steps may have replaced it.
                OnCalibrationCompleted(FailReason, FailReason.IsUserAborted ? CalibratingState.Cancelled : CalibratingState.Complete);
                // Returns to Idle after the completion event so a later run starts from the state
                // the GUI expects.
                GapState = GapStatus.Idle;
                ZeroGapInProgress = false;
            }
            System.Diagnostics.Trace.WriteLine("Zerogap finished " + FailReason);
        }

        /// <summary>
        /// Raises the head to the required position if the gap is not past the limit
        /// </summary>
        private void RaiseHeadIfRequired()
        {
            // Reads the oven state and updates FailReason; a failed read gives false and leads to
            // the cannot-raise prompt.
            var moveHeadUp = CanMoveHeadUp(InstrumentLocal.BackoffDistance);
            if (moveHeadUp)
            {
                // A Prompt action blocks here until PromptRaiseHeadComplete changes it to Raise or
                // DoNotRaise, or the wait is cancelled.
                if (RaiseHeadAction == ZeroGapRaiseHeadAction.Prompt)
                {
                    GapState = GapStatus.PromptRaiseHead;
                    FailReason = _waitForUser.WaitToContinue();
                }
                // Check current gap reading
                if (FailReason.IsNoError && RaiseHeadAction == ZeroGapRaiseHeadAction.Raise)
                {
                    // Checked again because the user may have taken a while to answer and the oven
                    // state may have changed since the first check.
                    if (CanMoveHeadUp(InstrumentLocal.BackoffDistance))
                    {
                        FailReason = InstrumentLocal.GapControlBackground.SendGap(InstrumentLocal.BackoffDistance, CommsRequestFlags.SkipInternalFlags);
                    }
                }
            }
            else
            {
                 // The user is told the head cannot be raised only if raising was wanted or asked
                 // about; DoNotRaise stays silent.
                 if (RaiseHeadAction != ZeroGapRaiseHeadAction.None)
                 {
                     GapState = GapStatus.PromptCannotRaiseHead;
                     FailReason = _waitForUser.WaitToContinue();
                 }
            }
        }

        /// <summary>
        /// CHecks if the head can be moved up by the specified distance
        /// </summary>
        /// <param name="requiredGap">The required gap move</param>
        /// <returns>True if the move can be made</returns>
        private bool CanMoveHeadUp(double requiredGap)
        {
            var moveHeadUp = false;
            OvenState ovenState;
            // Sets FailReason as a side effect, so a failed read also fails the caller's step.
            FailReason = InstrumentLocal.ReadOvenStatus(CommsRequestFlags.SkipInternalFlags, out ovenState); //check oven state to see if head can be moved
            if (FailReason.IsNoError)
            {
                moveHeadUp = InstrumentLocal.GapControl.CanMoveHeadUp(ovenState, requiredGap);
            }
            return moveHeadUp;
        }

        /// <summary>
        /// Displays the buttons required to control the user head movement
        /// </summary>
        private void DisplayUserMovementButtonsIfRequired()
        {
            // When user movement is not allowed the instrument's UserMovement state is not waited
            // on and the run carries on.
            if (AllowUserHeadMovement)
                FailReason = _waitForUser.WaitToContinue();
        }

        /// <summary>
        /// If required, set the temperature and waits for it to reach the specified tolerance and dwells as per the experimental options.
        /// </summary>
        /// <returns>A commsError object indicating if the operation succeeded</returns>
        private ActualCommsError SetTemperatureAndWait()
        {
            var failReason = ActualCommsError.NoError;
            var tempControl = InstrumentLocal.TemperatureControlInternal;

            // Repeats the caller's check so this method can be called on its own without setting
            // temperature when it is not wanted.
            if (DoSetTemperature)
            {
                // Lets the GUI show the temperature stage while the blocking wait below runs.
                GapState = GapStatus.SetTemperature;
                failReason = tempControl.SetTemperatureAndWait(
                    Temperature,
                    true,
                    0, //maxTimeForStabilityMs (zero with this function takes it from from experimentOptions)
                    AllowTemperatureOverride ? CommonStep.AllowUserOverride.Yes : CommonStep.AllowUserOverride.No,
                    InstrumentLocal.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitTolerance,
                    0d, //stabilityTimeFixed (zero with this function takes it from from experimentOptions)
                    true,   //checkMaxTemp
                    false,  //alwaysWait (false so we don't wait if temperature is ok from a previous wait)
                    true);  //silent operation (no GUI displayed)
            }

            return failReason;
        }

        /// <summary>
        /// raises a GapStateChanged event.
        /// </summary>
        /// <param name="state">The state value being sent to listeners</param>
        private void OnGapStateChanged(GapStatus state)
        {
            // Copies the delegate so a handler removed on another thread between the null check
            // and the call cannot cause a null reference.
            var handler = GapStateChanged;
            if (handler != null)
                handler(this, new ZeroGapEventArgs(state));
        }

        /// <summary>
        /// Polls the gap status while it remains in the specified state
        /// </summary>
        /// <param name="waitState">The state to wait in</param>
        private ActualCommsError WaitWhileGapState(GapStatus waitState)
        {
            var failReason = ActualCommsError.NoError;
            var statusRequest = new CommsValueRequest("GAPSTAT", CommsRequestFlags.SkipInternalFlags, InstrumentLocal);
            bool cont;

            do
            {
                // Gives up the rest of the time slice on every poll so other threads, including
                // the GUI's, get to run while this loop spins.
                Thread.Sleep(0); //avoids a UI freeze when zeroing the gap
                failReason = statusRequest.Request(); // get gap status
                if (CheckContinue(failReason))
                {
                    // The status integer is cast directly to GapStatus, so its values must match
                    // the instrument's numbering.
                    GapState = (GapStatus)statusRequest.IntValue; // get gap status
                }

                // Keeps polling while the state stays the same and the request succeeds; a comms
                // error ends the loop and is returned.
                cont = waitState == GapState && failReason.IsNoError;
            }
            while (cont);

            return failReason;
        }

        #endregion Private Methods
    }

    /// <summary>
    /// Event to carry the outcome of a completed activity
    /// </summary>
    public class ActivityCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// completedOk and failReason are stored unchecked; failReason may be null or empty on
        /// success.
        /// </summary>
        public ActivityCompletedEventArgs(bool completedOk, string failReason)
        {
            CompletedOk = completedOk;
            FailReason = failReason;
        }

        /// <summary>
        /// Indicates whether or not the last action succeeded
        /// </summary>
        public bool CompletedOk { get; private set; }

        /// <summary>
        /// The reason the last action failed, if any
        /// </summary>
        public string FailReason { get; private set; }
    }
}
