/*
 * Runs the clamp compliance calibration panel. It picks prompt text and a typical value for the
 * mounted clamp geometry, then starts a zero daemon on the instrument. It then walks a run-state
 * machine from CalStart through Calibrate, CalDone and CalCommit to CalEnd, or through CalReset to
 * Idle. PushCalState is the hub: each case does its hardware or UI work and, if that succeeded,
 * hands the state to the base class and recurses into the follow-on state. Daemon events and the
 * instrument touchscreen button feed states back into PushCalState on the UI thread, and
 * setCompliance copies the daemon's results onto the clamp.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.TartUI.GeometrySupport;
using SimpleStepGeometry = CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal
{
    /// <summary>
    /// Panel for one compliance run. Film and fiber tension and 3-point bend clamps report a
    /// reference displacement in millimetres, while all other clamps report compliance in microns
    /// per newton.
    /// </summary>
    public class ComplianceClampCal : ClampCalBase
    {
        /// <summary>
        /// Created in the CalStart case and set to null in CalReset. SetCalibrationText and
        /// setCompliance read its results, so they depend on a CalStart having run first.
        /// </summary>
        protected CalroVex.CommonComponents.InstrumentAresG2.IDmaZeroDaemon complCal;
        /// <summary>
        /// Set when the Calibrate state is reached and cleared on reset. UpdateUI uses it so that
        /// Cancel is enabled only after zeroing has started successfully.
        /// </summary>
        protected bool CalStartFlag { get; private set; }

        /// <summary>
        /// Offset taken off the reference displacement of film and fiber tension clamps, both for
        /// display and when storing FilmRefDisplacement. A reference of 0.030 is shown as 0.030 -
        /// 0.025 = 0.005.
        /// </summary>
        private const double motorFullRange = 0.025;
        /// <summary>
        /// True while the daemon, LCD and touchscreen handlers are attached. HandleCalSectionEvents
        /// checks it so that hiding the section resets only a run that is still live.
        /// </summary>
        private bool daemonHandled = false;

        #region construct

        /// <summary>
        /// Initializes a new instance of the ComplianceClampCal class.
        /// </summary>
        public ComplianceClampCal()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the ComplianceClampCal class.
        /// </summary>
        public ComplianceClampCal(CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.IDMACalSection calSection)
            : base(calSection)
        {
            InitializeComponent();
            // Cancel stays disabled until PushCalState reaches Calibrate.
            CalStartFlag = false;
        }

        /// <summary>
        /// OnExpandoClose
        /// </summary>
        public override void OnExpandoClose()
        {
            ForceReset();
        }

        #endregion

        #region base functions

        /// <summary>
        /// Set the image and text of the cal.  Abstract.
        /// </summary>
        public override void InitCalibrationText()
        {
            // The image depends on the clamp. The time label defaults to the one-minute text, and
            // only the film and fiber cases below replace it.
            SetImage(ClampImageFactory.ComplianceCalImage(calSection.DmaClamp));

            CalTimeLabel = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalResources.MassClampCal_Time1Minutes;
            // Geometries that share a prompt are grouped. Any geometry not listed gets the
            // bad-clamp-type prompt, while the image, time label, typical value and bar are still
            // set.
            switch (calSection.DmaClamp.GeomType)
            {
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_COMPRESSION:
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_SHEAR:
                    CalPrompt = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalResources.ComplClampCal_ClampType1;
                    break;
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_SINGLE_CANTILEVER:
                    CalPrompt = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalResources.ComplClampCal_ClampType2;
                    break;
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_DUAL_CANTILEVER:
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_3_POINT_BEND:
                    CalPrompt = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalResources.ComplClampCal_ClampType3;
                    break;
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_SERIAL_SINGLE_TORSION:
                    CalPrompt = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalResources.ComplClampCal_ClampType6;
                    break;
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_FILM_TENSION:
                    CalPrompt = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalResources.ComplianceCal_PartOne;
                    // Film tension time text depends on screw type: Single selects the
                    // single-screw text, and any other screw type selects the dual text.
                    CalTimeLabel = calSection.DmaClamp.ScrewType == CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.FilmClampScrewType.Single
                                    ? DMACalResources.ComplianceCal_PartTwo
                                    : DMACalResources.ComplianceCal_PartTwo_dual;
                    break;
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_FIBER_TENSION:
                    CalPrompt = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalResources.ComplianceCal_PartOne;
                    CalTimeLabel = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalResources.ComplianceCalFiber_PartTwo;
                    break;
                default:
                    CalPrompt = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalResources.ComplClampCal_ClampTypeBad;
                    break;
            }

            // ShowTypicalValue leaves the typical value empty for film and fiber tension.
            // HandleComplianceBar is given the same clamp the prompt was chosen for.
            ShowTypicalValue();

            HandleComplianceBar(calSection.DmaClamp);
        }

        /// <summary>
        /// Set the image and text of the cal.  Abstract.
        /// </summary>
        public override void SetCalibrationText()
        {
            var cs = calSection.RunState;

            // There are three displays. Film and fiber tension show a reference displacement
            // shifted by motorFullRange, 3-point bend shows the raw reference displacement, and
            // every other clamp shows compliance. In each branch, a calculated compliance of zero
            // or less is shown as an error, even where the number displayed is a displacement.
            if (calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_FIBER_TENSION
                || calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_FILM_TENSION)
            {
                // New and current values lose the same 0.025 offset, so a calculated zero position
                // of 0.031 is shown as 0.006.
                double newRefDis = complCal.CalculatedZeroPosition - motorFullRange;
                double curRefDis = calSection.DmaClamp.ClampRefDisplacement - motorFullRange;

                setCurrent(DMACalResources.ComplianceClampCal_Current,
                    DMAPanelHelpers.FormatDimension(curRefDis),
                    DMACalResources.ComplianceClampCal_mm);

                if (complCal.CalculatedCompliance <= 0)
                    setCalculatedError(
                        DMACalResources.ComplianceClampCal_New,
                        DMAPanelHelpers.FormatDimension(newRefDis),
                        DMACalResources.ComplianceClampCal_mm,
                        DMACalResources.ComplClampCal_negative);
                else
                    setCalculated(
                        DMACalResources.ComplianceClampCal_New,
                        DMAPanelHelpers.FormatDimension(newRefDis),
                        DMACalResources.ComplianceClampCal_mm);
            }
            else if (calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_3_POINT_BEND)
            {
                double newRefDis = complCal.CalculatedZeroPosition;
                double curRefDis = calSection.DmaClamp.ClampRefDisplacement;

                setCurrent(DMACalResources.ComplianceClampCal_Current,
                    DMAPanelHelpers.FormatDimension(curRefDis),
                    DMACalResources.ComplianceClampCal_mm);

                if (complCal.CalculatedCompliance <= 0)
                    setCalculatedError(
                        DMACalResources.ComplianceClampCal_New,
                        DMAPanelHelpers.FormatDimension(newRefDis),
                        DMACalResources.ComplianceClampCal_mm,
                        DMACalResources.ComplClampCal_negative);
                else
                    setCalculated(
                        DMACalResources.ComplianceClampCal_New,
                        DMAPanelHelpers.FormatDimension(newRefDis),
                        DMACalResources.ComplianceClampCal_mm);
            }
            else
            {
                double newCompl = complCal.CalculatedCompliance;
                double curCompl = calSection.DmaClamp.ClampCompliance;

                setCurrent(DMACalResources.ComplianceClampCal_Current1,
                    DMAPanelHelpers.FormatCompliance(curCompl),
                    DMACalResources.ComplianceClampCal_micronsPerNewton);

                if (complCal.CalculatedCompliance <= 0)
                    setCalculatedError(
                        DMACalResources.ComplianceClampCal_New1,
                        DMAPanelHelpers.FormatCompliance(newCompl),
                        DMACalResources.ComplianceClampCal_micronsPerNewton,
                        DMACalResources.ComplClampCal_negative);
                else
                    setCalculated(
                        DMACalResources.ComplianceClampCal_New1,
                        DMAPanelHelpers.FormatCompliance(newCompl),
                        DMACalResources.ComplianceClampCal_micronsPerNewton);
            }
        }

        /// <summary>
        /// UpdateUI
        /// </summary>
        protected override void UpdateUI()
        {
            base.UpdateUI();
            // Cancel needs both a non-Idle run state and CalStartFlag. While the CalStart case is
            // still running, before Calibrate is reached, Cancel stays off.
            CanCancelButton = (calSection.RunState != CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.Idle && CalStartFlag);
        }

        /// <summary>
        /// Add the current state, do any needed object cleanup.
        /// </summary>
        protected override bool PushCalState(CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState runState)
        {
            // ret decides whether the state is recorded by the base class and whether nextState is
            // pushed. When ret stays false, neither happens.
            bool ret = false;
            // None means there is no follow-on state. Any other value is pushed recursively after
            // the base call, so one call can run a chain such as CalCommit then CalEnd.
            CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState nextState = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.None;

            switch (runState)
            {
                case CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalStart:
                    // A new run clears the completed flag and the test type before a fresh daemon
                    // is created. The daemon gets the clamp, and its events are attached before
                    // position limits are turned off and zeroing begins.
                    CompletedFlag = false;
                    calSection.ZapTestType();
                    complCal = createDaemon();
                    complCal.DmaClamp = (SimpleStepGeometry.IDmaClamp)calSection.DmaClamp;
                    handleDaemonEvents(true);
                    UpdateComplianceBar();
                    // Limits are turned back on in the CalDone case.
                    complCal.TogglePositionLimits(false);

                    // DoZero gets the clamp and the gap spacer for it; a true result leads on to
                    // Calibrate.
                    ret = complCal.DoZero(
                        (SimpleStepGeometry.IDmaClamp)calSection.DmaClamp,
                        CalroVex.CommonComponents.InstrumentAresG2.Geometries.DMAClampComplianceBar.GetGapSpacer(calSection.DmaClamp));
                    nextState = ret ? CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.Calibrate : CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalReset;
                    break;

                case CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.Calibrate:
                    // Calibrate only resets the time text and marks the run as started. The run
                    // then waits for the daemon to report ZS_DONE, which pushes CalDone.
                    CalTimeLabel = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalResources.MassClampCal_Time1Minutes;
                    CalStartFlag = true;
                    ret = true;
                    break;

                case CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalDone:
                    // CalDone gives the LCD buttons back, stops the daemon and restores position
                    // limits. A positive calculated compliance moves on to CalCommit, and zero or
                    // negative goes to CalReset. The results are shown by SetCalibrationText
                    // before the follow-on state is pushed, which happens only when AbortZero
                    // returned true.
                    calSection.DmaInstr.DMAControl.HandleLCDButtons = true;
                    ret = complCal.AbortZero();
                    complCal.TogglePositionLimits(true);
                    nextState = complCal.CalculatedCompliance > 0 ? CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalCommit : CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalReset;
                    SetCalibrationText();
                    break;

                case CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalCommit:
                    // CalCommit writes the results to the clamp, refreshes the header and always
                    // continues to CalEnd, since ret is set true before nextState is chosen.
                    setCompliance();
                    calSection.ShowCurrentValueInHeader();
                    ret = true;
                    nextState = ret ? CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalEnd : CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalReset;
                    CompletedFlag = true;
                    break;

                case CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalReset:
                    // With no daemon, ret stays false, so the reset neither reaches the base class
                    // nor pushes Idle. With a daemon, it is aborted and its handlers are detached,
                    // which also gives the LCD buttons back. The field is then cleared before Idle
                    // is pushed.
                    if (complCal != null)
                    {
                        ret = complCal.AbortZero();
                        handleDaemonEvents(false);
                        CalStartFlag = false;
                        complCal = null;
                    }
                    nextState = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.Idle;
                    break;

                default:
                    // Other states, such as CalEnd and Idle, need no local work and are passed
                    // straight to the base class.
                    ret = true;
                    break;
            }

            if (ret)
            {
                // The base class records this state before any follow-on state is pushed, so
                // states reach it in the order they happen.
                base.PushCalState(runState);

                if (nextState != CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.None)
                    PushCalState(nextState);
            }

            return ret;
        }

        /// <summary>
        /// createDaemon
        /// </summary>
        /// <returns></returns>
        protected virtual CalroVex.CommonComponents.InstrumentAresG2.IDmaZeroDaemon createDaemon()
        {
            CalroVex.CommonComponents.InstrumentAresG2.IDmaZeroDaemon daemon;

            // Compression and shear clamps use the compliance daemon, and all other geometries use
            // the general zero daemon.
            switch (calSection.DmaClamp.GeomType)
            {
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_COMPRESSION:
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_SHEAR:
                    // Both daemons are built on the database of the section's instrument, which
                    // the cast requires to be a TartInstrumentBase.
                    daemon = new CalroVex.CommonComponents.InstrumentAresG2.DMAClampComplianceDaemon(((CalroVex.CommonComponents.InstrumentAresG2.TartInstrumentBase)(calSection.DmaInstr)).SuperTart);
                    break;
                default:
                    daemon = new CalroVex.CommonComponents.InstrumentAresG2.DMAZeroDaemon(((CalroVex.CommonComponents.InstrumentAresG2.TartInstrumentBase)(calSection.DmaInstr)).SuperTart);
                    break;
            }

            // IsTension is true only for film and fiber tension clamps.
            daemon.IsTension = calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_FIBER_TENSION || calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_FILM_TENSION;

            // Tension, dual cantilever and 3-point bend runs use turbo mode with MaxRate 0.002.
            // MaxRate is set through the DMAZeroDaemon type, which is the type the switch above
            // creates for these geometries.
            if (daemon.IsTension
                || calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_DUAL_CANTILEVER
                || calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_3_POINT_BEND)
            {
                daemon.TurboMode = true;
                (daemon as CalroVex.CommonComponents.InstrumentAresG2.DMAZeroDaemon).MaxRate = 0.002;
            }

            // Dual cantilever, serial single torsion and 3-point bend skip the initial offset, and
            // all other geometries keep it.
            daemon.SkipInitialOffset = calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_DUAL_CANTILEVER
                                        || calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_SERIAL_SINGLE_TORSION
                                        || calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_3_POINT_BEND;

            return daemon;
        }

        /// <summary>
        /// setCompliance
        /// </summary>
        /// <returns></returns>
        protected virtual bool setCompliance()
        {
            // The bar update runs before the clamp values below are overwritten.
            UpdateComplianceBar();

            // Compliance, zero position and the calibration time are stored on the clamp. Tension
            // clamps also get FilmRefDisplacement, which is the new reference displacement less
            // motorFullRange.
            calSection.DmaClamp.ClampCompliance = complCal.CalculatedCompliance;
            calSection.DmaClamp.ClampRefDisplacement = complCal.CalculatedZeroPosition;
            calSection.DmaClamp.GeometryDMAComplianceCalDate = System.DateTime.Now;

            if (calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_FIBER_TENSION
                || calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_FILM_TENSION)
                calSection.DmaClamp.FilmRefDisplacement = calSection.DmaClamp.ClampRefDisplacement - motorFullRange;

            // The zero position is multiplied by 1000 and shown with three decimals, so 0.0312
            // becomes 31.200 in the notification.
            string refDisStr = DoubleFormatter.Format(
                complCal.CalculatedZeroPosition * 1000,
                DoubleFormatter.DoubleFormat.FORMAT_FLOAT_COMMA_SEPARATOR,
                12,
                3,
                false);

            string complStr = DMAPanelHelpers.FormatCompliance(complCal.CalculatedCompliance);

            // The notification text takes the formatted compliance first and the scaled zero
            // position second, and is raised at INFORMATION level on the instrument.
            string note = String.Format(Properties.Resources.DMAClampCompliance_Commit, complStr, refDisStr);
            ((CalroVex.CommonComponents.InstrumentAresG2.TartInstrumentBase)calSection.DmaInstr).Notify(
                CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.INFORMATION,
                CalroVex.CommonComponents.InstrumentAresG2.TartInstrError.TaAlertStartingPositionDriftStable,
                note);

            // The spacer length goes to the debug log only.
            CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug("ComplBar Length: " + calSection.DmaClamp.ClampSpacerLength.ToString(), null, false);

            // This redisplays current against new values. After the writes above, both read the
            // same result.
            SetCalibrationText();

            return true;
        }

        /// <summary>
        /// Handle the show/hide of the cal section.
        /// </summary>
        /// <param name="bHandle"></param>
        public override void HandleCalSectionEvents(bool bHandle)
        {
            // Base handling runs first. If the section stops handling events while daemon handlers
            // are still attached, a CalReset stops the run and detaches them.
            base.HandleCalSectionEvents(bHandle);

            if (!bHandle && daemonHandled)
                PushCalState(CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalReset);
        }

        #endregion base functions

        #region daemon stuff

        /// <summary>
        /// handleDaemonEvents
        /// </summary>
        /// <param name="bHandle"></param>
        private void handleDaemonEvents(bool bHandle)
        {
            // The touchscreen button value lives in the instrument database, so subscribing and
            // unsubscribing both go through the same TartDic entry.
            CalroVex.AresLink.TartDBWrapper.ISuperTartDB db = ((CalroVex.CommonComponents.InstrumentAresG2.TartInstrumentBase)(calSection.DmaInstr)).SuperTart;

            if (bHandle)
            {
                complCal.OnTickChange += new CalroVex.CommonComponents.InstrumentAresG2.DMABaseDaemon.TickChange(complCal_OnTickChange);
                complCal.OnZeroStateChange += new CalroVex.CommonComponents.InstrumentAresG2.DMABaseDaemon.ZeroStateChange(complCal_OnZeroStateChange);
                // While a run owns the daemon, LCD button handling is turned off and the
                // touchscreen button is watched here instead. The else branch reverses each of
                // these steps.
                calSection.DmaInstr.DMAControl.HandleLCDButtons = false;
                db.TartDic[CalroVex.AresLink.Toc09Def.TocDef.TOC_DMA_TOUCHSCREEN_BUTTON].OnValueChanged += new CalroVex.AresLink.TartDBWrapper.TartValue.ValueChanged(onDMATouchscreenButton);
                daemonHandled = true;
            }
            else
            {
                // Removal uses new delegates for the same methods, and C# matches delegates by
                // target and method, so the handlers attached above are the ones removed.
                complCal.OnTickChange -= new CalroVex.CommonComponents.InstrumentAresG2.DMABaseDaemon.TickChange(complCal_OnTickChange);
                complCal.OnZeroStateChange -= new CalroVex.CommonComponents.InstrumentAresG2.DMABaseDaemon.ZeroStateChange(complCal_OnZeroStateChange);
                calSection.DmaInstr.DMAControl.HandleLCDButtons = true;
                db.TartDic[CalroVex.AresLink.Toc09Def.TocDef.TOC_DMA_TOUCHSCREEN_BUTTON].OnValueChanged -= new CalroVex.AresLink.TartDBWrapper.TartValue.ValueChanged(onDMATouchscreenButton);
                daemonHandled = false;
            }
        }

        /// <summary>
        /// onDMATouchscreenButton
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="tdChng"></param>
        private void onDMATouchscreenButton(CalroVex.AresLink.TartDBWrapper.ITartWrap tw, CalroVex.AresLink.Toc09Def.TocDef tdChng)
        {
            CalroVex.AresLink.TartDBWrapper.ISuperTartDB db = ((CalroVex.CommonComponents.InstrumentAresG2.TartInstrumentBase)(calSection.DmaInstr)).SuperTart;
            // Only the abort value acts; any other button value is ignored.
            int val = db.PullIntObject(tdChng);

            if (val == (int)CalroVex.CommonComponents.InstrumentAresG2.TouchScreenControlButtons.TSCB_ABORT)
            {
                // AbortZero is called directly on the event's thread, before the reset is queued.
                complCal.AbortZero();
                CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState calState = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalReset;
                // This event arrives from the instrument database, so the state change is
                // marshalled to the UI thread. Pushing CalReset detaches handlers and then moves
                // to Idle.
                CalroVex.Utils.MainApp.App.BeginInvokeForUI(
                    new PushCalStateDelagete(this.PushCalState),
                    new object[] { calState });
            }
        }

        /// <summary>
        /// complCal_OnZeroStateChange
        /// </summary>
        /// <param name="state"></param>
        /// <param name="iPassCnt"></param>
        private void complCal_OnZeroStateChange(CalroVex.CommonComponents.InstrumentAresG2.GapZeroState state, int iPassCnt)
        {
            CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState calState = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.None;

            // Only ZS_DONE maps to a run state. All other zero states, and the pass count, are
            // ignored.
            if (state == CalroVex.CommonComponents.InstrumentAresG2.GapZeroState.ZS_DONE)
                calState = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.CalDone;

            if (calState != CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection.CalRunState.None)
            {
                // From a worker thread the push is queued to the UI thread; on the UI thread it
                // runs at once.
                if (CalroVex.Utils.MainApp.App.InvokeRequiredForUI)
                {
                    CalroVex.Utils.MainApp.App.BeginInvokeForUI(
                        new PushCalStateDelagete(this.PushCalState),
                        new object[] { calState });
                }
                else
                {
                    PushCalState(calState);//do it now, don't wait
                }
            }
        }

        /// <summary>
        /// Ticks
        /// </summary>
        /// <param name="tickCnt"></param>
        /// <param name="totalTicks"></param>
        private void complCal_OnTickChange(int tickCnt, int totalTicks)
        {
            // Forwards daemon progress to the base class tick display.
            UpdateTicks(tickCnt, totalTicks);
        }

        #endregion daemon stuff

        #region typical compliance prompt

        /// <summary>
        /// This is virtual so the film calibration can show a typical value for every clamp.
        /// </summary>
        protected virtual void ShowTypicalValue()
        {
            string prompt = string.Empty;

            // no nominal number available for film/fiber tension due to their
            // wide range.

            if (calSection.DmaClamp.GeomType != SimpleStepGeometry.SimpleStepGeomType.SSS_FILM_TENSION
                && !(calSection.DmaClamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SSS_FIBER_TENSION))
            {
                prompt = GetTypicalComplianceValuePrompt();
            }

            CalTypicalValue = prompt;
        }

        /// <summary>
        /// GetTypicalComplianceValuePrompt
        /// </summary>
        /// <returns></returns>
        protected string GetTypicalComplianceValuePrompt()
        {
            // A NaN from GetTypicalComplianceValue gives an empty prompt. Otherwise the value is
            // formatted with one decimal (0.8 for a shear clamp) and paired with the current
            // display units of the variable whose id came back through the out parameter.
            Guid gcEntireValue;
            Double complianceValue = GetTypicalComplianceValue(out gcEntireValue);
            string prompt;

            if (!double.IsNaN(complianceValue))
            {
                var complVarDispl = CalroVex.CommonComponents.Variables.VariablesManager.Instance.FindVariable(gcEntireValue);
                var handler = (CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.Variables.IVariablesApp).VariablesHandler;

                string typicalValue = DoubleFormatter.Format(complianceValue, DoubleFormatter.DoubleFormat.FORMAT_FLOAT_COMMA_SEPARATOR, 0, 1, false);
                string units = complVarDispl.GetCurrentUnits(handler.VariablePreferences, null);

                prompt = String.Format(Properties.Resources.ComplianceTypicalValue, typicalValue, units);
            }
            else
            {
                prompt = string.Empty;
            }

            return prompt;
        }

        /// <summary>
        /// GetTypicalComplianceValue
        /// </summary>
        /// <param name="variableId"></param>
        /// <returns></returns>
        protected double GetTypicalComplianceValue(out Guid variableId)
        {
            double ret = double.NaN;
            // Clamp compliance is the default variable. Film and fiber tension switch it to film
            // compliance, which sets the units shown. Serial single torsion and any unlisted
            // geometry return NaN.
            variableId = CalroVex.CommonComponents.InstrumentAres.TartVariableConstants.ClampCompliance;

            switch (calSection.DmaClamp.GeomType)
            {
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_SHEAR:
                    ret = 0.8; // from old software
                    break;
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_COMPRESSION:
                    ret = 0.2;
                    break;
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_SINGLE_CANTILEVER:
                    ret = 0.6;
                    break;
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_DUAL_CANTILEVER:
                    ret = 1.0;
                    break;
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_CLAMP_SERIAL_SINGLE_TORSION:
                    ret = double.NaN;
                    break;
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_FILM_TENSION:
                    ret = 0.5;
                    variableId = CalroVex.CommonComponents.InstrumentAres.TartVariableConstants.FilmCompliance;
                    break;
                case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.SSS_FIBER_TENSION:
                    ret = 0.4;
                    variableId = CalroVex.CommonComponents.InstrumentAres.TartVariableConstants.FilmCompliance;
                    break;
                default:
                    break;
            }

            return ret;
        }

        #endregion typical compliance prompt

        #region IDisposable Members

        /// <summary>
        /// dispose() routine.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose, and the base class
            // then disposes the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Code Entered at Design Time

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// put any code in here to override init*Comp*onent() functions
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ComplianceClampCal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ComplianceClampCal";
            this.ResumeLayout(false);
        }

        #endregion

    }
}
