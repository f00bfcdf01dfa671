/*
 * Runs the UV irradiance calibration as two blocking user prompts on top of the shared calibration
 * base. Perform either starts a run or releases the prompt currently waited on, so both share the
 * single WaitForUser instance. PerformCalibration moves through the warning and radiometer
 * prompts, and a failure at either one drops to the failed or aborted branch. SetSubState keeps
 * the sub-state and the WhatToDisplay mask in step, and Accept and CancelCalibration return both
 * to the initial display.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// UV irradiance calibration of the UV curing accessory. The user is guided through two
    /// prompts: the safety warning, then the radiometer reading; Continue (Perform) moves on from
    /// each, and the result waits for Accept.
    /// </summary>
    internal class UvIrradianceCalibrationHandler : InstrumentCalibrationBase, IUvIrradianceCalibration
    {
        #region Constants and Fields

        private const string SettingsKey = "ARUvIrradianceCalibration";

        /// <summary>
        /// No calibration scalars are defined; both arrays are empty but are still registered and
        /// returned by the definition properties.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] DoubleScalars = new CalibrationScalarDefinition[]
        {
        };

        private static readonly CalibrationScalarDefinition[] IntScalars = new CalibrationScalarDefinition[]
        {
        };

        /// <summary>
        /// Shared between PerformCalibration, which blocks on it, and Perform and
        /// CancelCalibration, which release or cancel that wait; owned and disposed by this
        /// handler.
        /// </summary>
        private readonly WaitForUser _waitForUser = new WaitForUser();
        private UvIrradianceCalibrationSubState _subState;

        #endregion Constants and Fields

        #region Constructors

        public UvIrradianceCalibrationHandler(IInstrumentAr instrument)
            : base(instrument)
        {
            AddScalars(DoubleScalars);
            AddScalars(IntScalars);
            // Runs after both scalar sets are added, and the initial display is set only after
            // that.
            OnFinishInitializingScalars();
            SetShowInitialSettings();
        }

        #endregion Constructors

        #region Public Properties

        public override string CalibrationSettingsKey
        {
            get { return SettingsKey; }
        }

        public UvIrradianceCalibrationSubState SubState
        {
            get { return _subState; }
        }

        public override CalibrationRequiredState CalibrationRequiredState
        {
            get { return CalibrationRequiredState.Required; }
        }

        public override ArInstrumentDocumentType DocumentType
        {
            get { return ArInstrumentDocumentType.AccessoryCalibrations; }
        }

        protected override string CalibrationName
        {
            get { return "UV irradiance"; }
        }

        protected override CalibrationScalarDefinition[] IntScalarDefinitions
        {
            get { return IntScalars; }
        }

        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
        {
            get { return DoubleScalars; }
        }

        private static int InitialSettings
        {
            // Instructions only; this is the display used whenever the calibration is idle.
            get { return (int)CalibrationDisplayItems.Instructions; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Starts the calibration, or continues from the prompt being shown.
        /// </summary>
        public override void Perform()
        {
            // When not calibrating, the base starts a run; during a run, the same call releases
            // the prompt currently being waited on.
            if (!IsCalibrating)
            {
                base.Perform();
            }
            else
            {
                _waitForUser.Continue();
            }
        }

        public override void Accept()
        {
            // Ignored unless a finished run is waiting; the display returns to idle before
            // completion is reported.
            if (IsWaitingForAccept)
            {
                SetSubState(UvIrradianceCalibrationSubState.Idle, InitialSettings);
                OnCalibrationCompleted(ActualCommsError.NoError, CalibratingState.Completed);
            }
        }

        #endregion Public Methods

        #region Methods

        protected override void PerformCalibration()
        {
            SaveSettings();
            OnCalibrationStarted();

            SetSubState(UvIrradianceCalibrationSubState.ShowWarning, (int)UvIrradianceDisplayItems.Warning);
            // Blocks until the user continues or the wait ends otherwise, and returns why it
            // ended.
            ActualCommsError failReason = _waitForUser.WaitToContinue();

            // A failure at the warning skips the radiometer prompt, and the second check then
            // sends it to the failure branch.
            if (CheckContinue(failReason))
            {
                SetSubState(UvIrradianceCalibrationSubState.RadiometerReading, (int)UvIrradianceDisplayItems.RadiometerReading);
                failReason = _waitForUser.WaitToContinue();
            }

            if (CheckContinue(failReason))
            {
                SetSubState(UvIrradianceCalibrationSubState.Completed, (int)CalibrationDisplayItems.Status);
                OnCalibrationCompleted(failReason, CalibratingState.WaitingForAccept);
            }
            else
            {
                SetSubState(UvIrradianceCalibrationSubState.Idle, InitialSettings);
                // A user abort is reported apart from other failures, and both leave the handler
                // idle.
                OnCalibrationCompleted(failReason, failReason.IsUserAborted ? CalibratingState.UserAborted : CalibratingState.Failed);
            }
        }

        protected override void CancelCalibration()
        {
            // The wait is only cancelled during a run; the display is reset before the base cancel
            // runs.
            if (IsCalibrating)
            {
                _waitForUser.Cancel();
            }
            SetShowInitialSettings();
            base.CancelCalibration();
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _waitForUser.Dispose();
            }

            base.Dispose(isDisposing);
        }

        protected override void Disconnect()
        {
        }

        private void SetSubState(UvIrradianceCalibrationSubState newSubState, int newWhatToDisplay)
        {
            // Compared before assigning; for example, going from ShowWarning with Warning to
            // RadiometerReading raises one event, while setting Idle with InitialSettings again
            // raises none.
            bool stateChanged = newSubState != _subState || WhatToDisplay != newWhatToDisplay;

            _subState = newSubState;
            WhatToDisplay = newWhatToDisplay;

            if (stateChanged)
            {
                OnCalibrationStateChanged(CalibratingState);
            }
        }

        private void SetShowInitialSettings()
        {
            // Unlike SetSubState, this leaves the sub-state alone and raises no state-changed
            // event.
            WhatToDisplay = InitialSettings;
        }

        #endregion Methods
    }
}
