/*
 * Shows the auto-trimmer status in a status bar label, refreshed through Tick. Each call reads the
 * command and operating states from the instrument's required-control interface. It rewrites the
 * label text only when either state differs from the last one seen, or on the first call.
 */
using CalroVex.CommonComponents.InstrumentAR.AutoTrimmer;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.InstrumentARUI;
using CalroVex.InstrumentARUI.StatusBar;
using CalroVex.Utils;

namespace CalroVex.Rheology.AR.InstrumentARUI.StatusBar
{
    class ArAutoTrimmerPanel : ArStatusLabelPanelBase
    {
        /// <summary>
        /// The last states seen, compared on each Tick so the label is only rewritten when
        /// something changes.
        /// </summary>
        private CalroVex.CommonComponents.InstrumentAR.AutoTrimmer.AutoTrimmer.CommandState _lastCommandState = AutoTrimmer.CommandState.Idle;
        private CalroVex.CommonComponents.InstrumentAR.AutoTrimmer.AutoTrimmer.OperatingState _lastOperatingState = AutoTrimmer.OperatingState.Idle;

        public ArAutoTrimmerPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
        }

        public override void Tick()
        {
            bool gotNew = false;

            IArInstrumentControllers instrCntrls = ArInstrumentHelper.GetInstrumentControllers(Instrument);
            IArRequiredControl requiredControl = instrCntrls.RequiredControl;

            AutoTrimmer.CommandState newCmdState = requiredControl.AutoTrimmerCommandState;
            AutoTrimmer.OperatingState newOpState = requiredControl.AutoTrimmerOperatingState;

            if ((newCmdState != _lastCommandState) || (newOpState != _lastOperatingState))
            {
                _lastCommandState = newCmdState;
                _lastOperatingState = newOpState;
                gotNew = true;
            }
            if (gotNew || this.FirstTime)
            {
                // Relies on the enum order: any command state at or below IdlePendingNewCommand
                // blanks the label, and any later state shows the operating-state text.
                if (newCmdState <= AutoTrimmer.CommandState.IdlePendingNewCommand)
                {
                    TheLabel.Text = string.Empty;
                }
                else
                {
                    TheLabel.Text = string.Format("AutoTrim: {0}",
                                                  AutoTrimmer.GetText(newOpState));
                }

                this.FirstTime = false;
            }
        }
    }
}
