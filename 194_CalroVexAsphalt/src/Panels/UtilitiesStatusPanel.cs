/*
 * Shows the current prompt of an AsphaltUtilities handler: the prompt's first line goes to the
 * main form's Message and any remaining lines go into promptLabel. The prompt is redrawn on load,
 * on the handler's stage changes, on calibration state changes and on status scalar changes
 * carrying the StatusWhatToDisplay id. Callbacks that arrive off the UI thread are queued onto it
 * with BeginInvoke before any control is touched. Button placement and the animated image are
 * delegated to a PanelControlsHelper. Dispose detaches the event handlers and releases the
 * helpers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.Utils;

namespace CalroVex.Asphalt.Panels
{
    public partial class UtilitiesStatusPanel : UserControl
    {
        /// <summary>
        /// Built only by the constructor that takes a handler, so it stays null with the
        /// parameterless constructor; every method that uses it checks for null first.
        /// </summary>
        private readonly PanelControlsHelper _buttons;

        protected WinFormScalarFormControlHelper ScalarPanelHelperPrompt
        {
            get;
            private set;
        }
        protected WinFormScalarFormControlHelper ScalarPanelHelperMapping
        {
            get;
            private set;
        }
        private ICalibrationBase RotationalMappingHandler { get; set; }

        public UtilitiesStatusPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cancel is disallowed on the handler, and the prompt text is cleared so nothing shows
        /// until the first ShowPrompt.
        /// </summary>
        public UtilitiesStatusPanel(AsphaltUtilities handler)
        {
            InitializeComponent();
            Handler = handler;
            Handler.DoAllowCancel = false;

            // Handler must already be assigned here, because the helper receives it together with
            // the four buttons.
            _buttons = new PanelControlsHelper(Handler, continueButton, cancelButton, yesButton, noButton, this);
            promptLabel.Text = string.Empty;
        }

        public AsphaltUtilities Handler { get; set; }


        /// <summary>
        /// Buttons are recentered after every layout pass, so their positions follow any change in
        /// child sizes.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            CenterButtons();
        }

        /// <summary>
        /// Runs from Dispose after the designer components are released. Each event handler is
        /// detached before its source reference is nulled. The status scalar pool handler is
        /// detached only when both ScalarPanelHelperPrompt and InstrumentAr are set.
        /// </summary>
        private void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                if (RotationalMappingHandler != null)
                {
                    RotationalMappingHandler.CalibrationStateChanged -= CalibrationHandlerCalibrationStateChanged;
                    RotationalMappingHandler = null;
                }
                if (Handler != null)
                {
                    Handler.StageChanged -= HandlerStageChanged;

                    if (ScalarPanelHelperPrompt != null && Handler.InstrumentAr != null)
                    {
                        Handler.InstrumentAr.StatusScalarPool.Events.OnChanged -= StatusScalarsChanged;
                    }
                    Handler = null;
                }
                if (ScalarPanelHelperPrompt != null)
                {
                    ScalarPanelHelperPrompt.Dispose();
                    ScalarPanelHelperPrompt = null;
                }
                if (ScalarPanelHelperMapping != null)
                {
                    ScalarPanelHelperMapping.Dispose();
                    ScalarPanelHelperMapping = null;
                }
            }
        }
        private void HandlerStageChanged(object sender, EventArgs e)
        {
            ShowPrompt();
        }

        private void ShowPrompt()
        {
            // BeginInvoke queues the same method on the UI thread and returns at once, so a
            // background caller is not blocked.
            if (this.InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(ShowPrompt));
                return;
            }

            SuspendAllLayout();
            try
            {
                if (Handler != null && _buttons != null)
                {
                    var text = Handler.CurrentPrompt;
                    // For "Heat sample\r\nPress Continue", breakPoint is 11, so Message becomes
                    // "Heat sample" and the label gets "Press Continue" once Trim strips the
                    // leading line break.
                    var breakPoint = text.IndexOf("\r\n", StringComparison.Ordinal);
                    // With no line break, the whole prompt goes to Message and the label is
                    // emptied, which hides promptPanel below.
                    if (breakPoint < 0)
                    {
                        AsphaltApp.Instance.MainAsphaltForm.Message = text;
                        promptLabel.Text = string.Empty;
                    }
                    else
                    {
                        AsphaltApp.Instance.MainAsphaltForm.Message = text.Substring(0, breakPoint).Trim();
                        promptLabel.Text = text.Substring(breakPoint).Trim();
                        // A height of 0 leaves the height unlimited, so the label wraps within the
                        // panel. For example, a 400-pixel panel with margins of 3 and 3 gives a
                        // maximum width of 394.
                        promptLabel.MaximumSize = new Size(promptPanel.Width - promptLabel.Margin.Left - promptLabel.Margin.Right, 0);
                    }
                    tableLayoutPanel1.Visible = true;
                    promptPanel.Visible = !string.IsNullOrEmpty(promptLabel.Text);

                    _buttons.UpdateImage(animatedPNGBox, imagePanel);
                    CenterPrompt();
                    _buttons.ShowHideButtons(false);
                }
            }
            finally
            {
                ResumeAllLayout();
            }
            
        }
        
        
        /// <summary>
        /// Uses integer division: a 400-pixel panel with a 150-pixel label puts the label's Left at
        /// 125. Nothing moves while the panel is hidden or the label is empty.
        /// </summary>
        private void CenterPrompt()
        {
            if (promptPanel.Visible && !string.IsNullOrEmpty(promptLabel.Text))
            {
                promptLabel.Left = (promptPanel.Width - promptLabel.Width) / 2;
            }
        }

        private void SuspendAllLayout()
        {
            
        }

        private void ResumeAllLayout()
        {
            
        }

        /// <summary>
        /// The stage handler is attached only here, so a panel that never loads never receives
        /// stage changes.
        /// </summary>
        private void UtilitiesStatusPanelLoad(object sender, EventArgs e)
        {
            ForeColor = MainAsphaltForm.PrimaryButtonColor;
            CenterButtons();
            // Subscribed before the first ShowPrompt, so no stage change is missed; it is skipped
            // when Handler is not set, as with the parameterless constructor.
            if (Handler != null)
            {
                Handler.StageChanged += HandlerStageChanged;
            }
            ShowPrompt();
        }

        private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // Events whose old and new states match are ignored. Otherwise both states are passed
            // as arguments to the queued call.
            if (e.OldState != e.NewState)
            {
                if (this.InvokeRequired)
                {
                    BeginInvoke(new CalibrationStateChangedDelegate(ProcessCalibrationStateChanged), e.OldState, e.NewState);
                    return;
                }
                ProcessCalibrationStateChanged(e.OldState, e.NewState);
            }
        }

        private void ProcessCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            ShowPrompt();
        }

        /// <summary>
        /// Responds to panel size changes (initially and manually)
        /// </summary>
        private void PanelSizeChanged(object sender, EventArgs e)
        {
            // Skipped when no helper exists. Otherwise the image is refitted to imagePanel and
            // both the buttons and the prompt are recentered.
            if (_buttons != null)
            {
                _buttons.UpdateImage(animatedPNGBox, imagePanel);
                CenterButtons();
                CenterPrompt();
            }
        }
        private void CenterButtons()
        {
            if (_buttons != null)
            {
                _buttons.CenterActiveButtons();
            }
        }


        private void StatusScalarsChanged(object sender, MultipleEventArgs e)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new ScalarsChangedDelegate(ProcessScalarsChanged), sender, e);
                return;
            }
            ProcessScalarsChanged(sender, e);
        }
        private void ProcessScalarsChanged(object sender, MultipleEventArgs e)
        {
            var pool = sender as ScalarPool;
            // Only changes from the handler's own status pool count; events from any other pool
            // are ignored.
            if (pool != null && Handler != null && Handler.InstrumentAr != null && pool == Handler.InstrumentAr.StatusScalarPool)
            {
                for (var i = 0; i < e.Count; i++)
                {
                    // ShowPrompt runs once for each matching entry, so a batch with two
                    // StatusWhatToDisplay changes redraws twice.
                    if (ScalarEventHelper.GetScalarIdFromEventArgs(e[i]) == ScalarIds.StatusWhatToDisplay)
                    {
                        ShowPrompt();
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // DisposeMain releases the panel's own references before the base class disposes the
            // control.
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// These delegates match the signatures that BeginInvoke needs to re-enter the same methods
        /// on the UI thread.
        /// </summary>
        private delegate void CalibrationStateChangedDelegate(CalibratingState oldState, CalibratingState newState);

        private delegate void NoParametersDelegate();

        private delegate void ScalarsChangedDelegate(object sender, MultipleEventArgs e);
    }
}
