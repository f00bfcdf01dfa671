/*
 * Runs a clamp mass calibration as a state machine driven by PushCalState. CalStart creates a
 * DMAMassCalDaemon, seeds it with the clamp's current mass in grams, and subscribes to its state
 * and tick events and to a function-key parameter before starting it. Daemon state changes may
 * arrive off the UI thread and are marshalled back into PushCalState. Done shows the old and new
 * mass, Commit stores the result and refreshes the section header, and Reset drops the daemon and
 * its subscriptions. Each successful state goes to the base, and then any chosen follow-up state
 * is pushed recursively.
 */
using System.Windows.Forms;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using static CalroVex.Utils.MainApp;

using DMACalResources = CalroVex.CommonComponents.TartUI.DMACalibration.DMACalResources;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal
{
    public class MassClampCal : ClampCalBase
    {
        #region private members

        /// <summary>
        /// Null until CalStart and again after CalReset. CalDone, CalCommit and the event handlers
        /// use it without a null check.
        /// </summary>
        private DMAMassCalDaemon massCal;
        /// <summary>
        /// True while handlers on massCal and the function-key parameter are attached, so they are
        /// removed only once.
        /// </summary>
        private bool daemonHandled = false;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region constructor 

        public MassClampCal()
        {
            InitializeComponent();
        }

        public MassClampCal(IDMACalSection calSection)
            : base(calSection)
        {
            InitializeComponent();
        }

        #endregion 

        #region ClampCalBase overrides

        public override void OnExpandoClose()
        {
            ForceReset();
        }

        public override void InitCalibrationText()
        {
            SetImage(ClampImageFactory.MassCalImage(calSection.DmaClamp));
            // Set3 clamps get their own prompt whatever their GeomType. Otherwise the three listed
            // Set2 types share one prompt and every other type gets the default.
            if (calSection.DmaClamp.GeomSet == CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomSet.Set3)
                CalPrompt = DMACalResources.MassClampCal_ClampType3;
            else
            {
                switch (calSection.DmaClamp.GeomType)
                {
                    case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.Set2_SingleCant:
                    case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.Set2_SS_Torsion:
                    case CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.Set2_DualCant:
                        CalPrompt = DMACalResources.MassClampCal_ClampType2;
                        break;
                    default:
                        CalPrompt = DMACalResources.MassClampCal_ClampType1;
                        break;
                }
            }

            HideCompliancePanel();
            CalTimeLabel = DMACalResources.MassClampCal_Time1Minutes;
        }

        public override void SetCalibrationText()
        {
            setCurrent(DMACalResources.MassClampCal_current, formatForce(massCal.ToolMassOld), "[g]");
            setCalculated(DMACalResources.MassClampCal_new, formatForce(massCal.ToolMassNew), "[g]");
        }

        protected override bool PushCalState(DMACalSection.CalRunState runState)
        {
            bool success = false;
            // None means there is no follow-up state to push after the base has been told.
            DMACalSection.CalRunState nextState = DMACalSection.CalRunState.None;

            switch (runState)
            {
                case DMACalSection.CalRunState.Idle:
                    success = true;
                    break;

                case DMACalSection.CalRunState.CalStart:        // user presses Start in the UI
                    CompletedFlag = false;
                    calSection.ZapTestType();
                    // A repeated Start without a Reset detaches the previous daemon's handlers
                    // before it is replaced.
                    if (daemonHandled)
                        handleDaemonEvents(false);
                    massCal = new DMAMassCalDaemon(calSection.DmaInstr, calSection.DmaClamp);
                    // The factor of 1000 means the clamp stores mass in kilograms. For example,
                    // 0.0125 becomes 12.5 g.
                    massCal.ToolMassOld = calSection.DmaClamp.Mass * 1000;    //to grams
                    handleDaemonEvents(true);
                    success = massCal.StartCal();
                    // When StartCal returns false, the code after the switch is skipped, so
                    // neither CalStart nor CalAbort reaches the base and the method returns false.
                    nextState = success ? DMACalSection.CalRunState.CalWaiting : DMACalSection.CalRunState.CalAbort;
                    break;

                case DMACalSection.CalRunState.CalDone:         // daemon indicates that the calibration has finished
                    SetCalibrationText();           // need to do it here, since all buttons on the instr would be grayed out after calibration is done
                    // With touchscreen handling back on, the function-key handler ignores key
                    // presses from here on.
                    calSection.DmaInstr.DMAControl.HandleLCDButtons = true;
                    // The daemon is reset after the results are shown, so the new value stays on
                    // screen while CalWaiting is pushed.
                    success = massCal.ResetCal();
                    nextState = DMACalSection.CalRunState.CalWaiting;
                    break;

                case DMACalSection.CalRunState.CalCommit:       // user has selected Commit in the UI
                    success = massCal.CommitCal();
                    SetCalibrationText();           //need to redo labels after commit
                    calSection.ShowCurrentValueInHeader();
                    nextState = success ? DMACalSection.CalRunState.CalReInit : DMACalSection.CalRunState.CalAbort;
                    // This is set whether or not the commit succeeded.
                    CompletedFlag = true;
                    break;

                case DMACalSection.CalRunState.CalReset:
                    if (massCal != null)
                    {
                        success = massCal.ResetCal();
                        handleDaemonEvents(false);
                        massCal = null;
                    }
                    // Reset always succeeds and returns to Idle, even when no daemon exists.
                    success = true;
                    nextState = DMACalSection.CalRunState.Idle;
                    break;

                default:
                    success = true;
                    break;
            }

            // For example, a successful CalStart passes CalStart to the base and then pushes
            // CalWaiting. CalWaiting falls to the default case, so only the base sees it.
            if (success)
            {
                base.PushCalState(runState);
                if (nextState != DMACalSection.CalRunState.None)
                    PushCalState(nextState);
            }
            return success;
        }

        public override void HandleCalSectionEvents(bool bHandle)
        {
            base.HandleCalSectionEvents(bHandle);

            // When the section stops handling events while a daemon is still attached, a Reset
            // tears the calibration down.
            if (!bHandle && daemonHandled)
                PushCalState(DMACalSection.CalRunState.CalReset);
        }

        #endregion

        #region handling and updating

        private void handleDaemonEvents(bool bHandle)
        {
            ISuperTartDB superTart = calSection.DmaInstr.SuperTart;

            if (bHandle)
            {
                massCal.OnCalStateChange += massCal_OnCalStateChange;
                massCal.OnTickChange += massCal_OnTickChange;

                //listening to the TouchScreen buttons
                calSection.DmaInstr.DMAControl.HandleLCDButtons = false;                    // don't allow any interference from the touchscreen during the cal
                // The touchscreen is turned off before the function-key listener is added, and the
                // handler only acts while the touchscreen stays off.
                superTart.TartDic[TocDef.eAresParamFuncKey1].OnValueChanged += onDMATouchscreenButton;

                daemonHandled = true;
            }
            else
            {
                massCal.OnCalStateChange -= massCal_OnCalStateChange;
                massCal.OnTickChange -= massCal_OnTickChange;
                superTart.TartDic[TocDef.eAresParamFuncKey1].OnValueChanged -= onDMATouchscreenButton;
                calSection.DmaInstr.DMAControl.HandleLCDButtons = true;

                daemonHandled = false;
            }
        }

        private void massCal_OnTickChange(int tickCnt, int totalTicks)
        {
            UpdateTicks(tickCnt, totalTicks);
        }

        private void onDMATouchscreenButton(ITartWrap tw, TocDef tdChng)
        {
            ISuperTartDB superTart = calSection.DmaInstr.SuperTart;
            int btnVal = superTart.PullIntObject(tdChng);
            // Reacts only to the value 4, and only between Start and Done while touchscreen
            // handling is off.
            if (btnVal == 4 && !calSection.DmaInstr.DMAControl.HandleLCDButtons)
            {
                massCal.ResetCal();             // go back to the first step
                // Queued on the UI thread. Idle only reaches the base, so the daemon and its
                // handlers remain attached.
                App.BeginInvokeForUI(new PushCalStateDelagete(PushCalState), DMACalSection.CalRunState.Idle);       //back to the start of the cal
            }
        }

        /// <summary>
        /// Maps Done to CalDone and Error to Idle. Other daemon states are ignored and leave
        /// TweakFlag unchanged.
        /// </summary>
        private void massCal_OnCalStateChange(DMAMassCalDaemon.calState state)
        {
            DMACalSection.CalRunState calState = DMACalSection.CalRunState.None;
            if (state == DMAMassCalDaemon.calState.Done)
                calState = DMACalSection.CalRunState.CalDone;
            else if (state == DMAMassCalDaemon.calState.Error)
                calState = DMACalSection.CalRunState.Idle;

            if (calState != DMACalSection.CalRunState.None)
            {
                if (App.InvokeRequiredForUI)
                    App.BeginInvokeForUI(new PushCalStateDelagete(PushCalState), calState);
                else
                    PushCalState(calState);
                TweakFlag = true;
            }
        }

        #endregion

        #region Helpers

        private string formatForce(double f)
        {
            // An unavailable (NaN) mass shows as an empty string rather than "NaN".
            if (double.IsNaN(f))
                return "";
            return General.DoubleFormatter.Format(f, General.DoubleFormatter.DoubleFormat.f, 10, 4, false);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MassClampCal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MassClampCal";
            this.ResumeLayout(false);
        }
    } 
}
