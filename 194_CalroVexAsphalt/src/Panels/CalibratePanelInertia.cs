/*
 * A WinForms panel that hosts one inertia calibration run. On load it takes a calibration wrapper
 * from the AsphaltCalibrate handler, gives it to the embedded calibration control, the instrument
 * status panel and a scalar table view, and subscribes to calibration-state and instrument
 * run-state events. Those events are moved onto the UI thread and drive UpdateControls, which
 * picks the visible buttons, and CenterButtons, which lays out the current action button beside
 * Cancel. Button clicks are forwarded to the handler, some state transitions pop the panel, and
 * Dispose unhooks everything that Load hooked.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.Asphalt.Panels
{
    public class CalibratePanelInertia : UserControl
    {
        /// <summary>
        /// Passed by ref to CenterActionAndCancelButtons, so the helper can read and overwrite it
        /// between layout passes; it starts at int.MaxValue.
        /// </summary>
        int _spaceBetweenButtons = int.MaxValue;
        readonly string _titleText;
        private IContainer components;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
        private System.Windows.Forms.Panel calibratingPanel;
        private System.Windows.Forms.Panel buttonsPanel;
        private CalroVex.InstrumentARUI.Panels.InertiaCalibrationControl inertiaCalibrationControl;
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.Button continueButton;
        private System.Windows.Forms.Button cancelButton;

        public CalibratePanelInertia(AsphaltCalibrate handler, string title)
        {
            Handler = handler;
            _titleText = title;
            InitializeComponent();
            this.BackColor = Color.Transparent;
            AsphaltUtilities.SetGroupBoxForeColor(this, MainAsphaltForm.PrimaryButtonColor);
            this.SizeChanged += PanelSizeChanged;
        }

        AsphaltCalibrate Handler { get; set; }

        AsphaltCalibrationWrapper CalibrationHandler { get; set; }

        /// <summary>
        /// Null unless the running application implements IHasInstrument.
        /// </summary>
        protected IInstrument Instrument => CalroVex.Utils.MainApp.App is IHasInstrument ? ((IHasInstrument)CalroVex.Utils.MainApp.App).Instrument : null;

        protected IInstrumentAr InstrumentAr => Instrument as IInstrumentAr;
        protected WinFormScalarFormControlHelper ScalarPanelHelper { get; private set; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            CenterButtons();
        }

        private void ContinueButtonClick(object sender, EventArgs e)
        {
            if (Handler != null)
                Handler.Continue();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            if (Handler != null)
                Handler.Cancel();
        }

        private void AcceptButtonClick(object sender, EventArgs e)
        {
            if (Handler != null)
                Handler.AcceptCalibration();
        }

        /// <summary>
        /// Drawing is suspended while handlers, scalars and buttons are set up. If Handler is null,
        /// nothing is subscribed and UpdateControls takes its disabled-buttons branch.
        /// </summary>
        private void CalibratePanelLoad(object sender, EventArgs e)
        {
            AsphaltUtilities.SuspendDrawing(this);

            if (Handler != null)
            {
                CalibrationHandler = Handler.GetCalibrationHandler();
                CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");
                if (CalibrationHandler != null)
                {
                    // Removed again in DisposeMain, so the wrapper does not keep calling a
                    // disposed panel.
                    CalibrationHandler.CalibrationStateChanged += CalibrationHandlerCalibrationStateChanged;
                    inertiaCalibrationControl.CalibrationHandler = CalibrationHandler;
                    AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.CalibrationBase = CalibrationHandler;

                    // Scalars View
                    ScalarPanelHelper = PanelHelper.InitializePanelHelper(tableLayoutPanel1, CalibrationHandler.ScalarPool, this, null, false, true);
                }

                // Hooked only when a Handler exists, matching the unhook in DisposeMain.
                Instrument.RunStateChanged += Instrument_RunStateChanged;
            }

            UpdateControls();

            AsphaltUtilities.ResumeDrawing(this);
        }

        /// <summary>
        /// Visibility by state: idle with the instrument neither busy nor running shows Cancel and
        /// Continue; waiting for accept shows Cancel and Accept; completed shows only Continue, and
        /// only while the instrument is free.
        /// </summary>
        protected void UpdateControls()
        {
            if (CalibrationHandler != null)
            {
                bool isInstrumentBusy = Instrument.IsBusy || Instrument.IsRunning;
                cancelButton.Visible = (CalibrationHandler.IsWaitingForAccept) || CalibrationHandler.IsIdle;
                continueButton.Visible = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !isInstrumentBusy;
                acceptButton.Visible = CalibrationHandler.IsWaitingForAccept;

                CenterButtons();
            }
            else
            {
                // With no calibration wrapper, Cancel and Continue are disabled rather than
                // hidden.
                cancelButton.Enabled = false;
                continueButton.Enabled = false;
                acceptButton.Visible = false;
            }
        }

        /// <summary>
        /// Called from OnLayout, SizeChanged and UpdateControls; it does nothing until Load has set
        /// CalibrationHandler. Accept counts as the action button while waiting for accept, and
        /// Continue otherwise.
        /// </summary>
        private void CenterButtons()
        {
            if (CalibrationHandler != null)
                PanelHelper.CenterActionAndCancelButtons(
                    CalibrationHandler.IsWaitingForAccept ? acceptButton : continueButton, cancelButton,
                    buttonsPanel, ref _spaceBetweenButtons);
        }

        private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // Events where the state did not change are ignored. BeginInvoke queues the work onto
            // the UI thread when the event comes from another thread.
            if (e.OldState != e.NewState)
            {
                if (InvokeRequired)
                    BeginInvoke(new CalibrationStateChangedDelegate(ProcessCalibrationStateChanged), e.OldState, e.NewState);
                else
                    ProcessCalibrationStateChanged(e.OldState, e.NewState);
            }
        }

        private delegate void CalibrationStateChangedDelegate(CalibratingState oldState, CalibratingState newState);

        private void ProcessCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            var handler = Handler;
            if (handler != null)
            {
                // Returning to Idle from any other state, or reaching Rejected, closes the panel
                // at once without refreshing buttons or notifying the handler.
                if (((oldState != CalibratingState.Idle) && (newState == CalibratingState.Idle)) ||
                    (newState == CalibratingState.Rejected))
                {
                    handler.PopPanel();
                }
                else
                {
                    UpdateControls();
                    handler.HandleStateChanged(_titleText,oldState);
                    // Completed is reported to the handler first and the panel is popped
                    // afterwards.
                    if (newState == CalibratingState.Completed)
                    {
                        handler.PopPanel();
                    }
                }
            }
        }

        private void PanelSizeChanged(object sender, EventArgs e)
        {
            CenterButtons();
        }

        /// <summary>
        /// Runs on every Dispose call, whatever the disposing flag. Clearing Handler makes event
        /// callbacks already queued by BeginInvoke find null and do nothing.
        /// </summary>
        private void DisposeMain()
        {
            // Cleared unconditionally because Load handed this wrapper to the shared status panel.
            AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.CalibrationBase = null;
            if (CalibrationHandler != null)
            {
                CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerCalibrationStateChanged;
                CalibrationHandler = null;
            }

            if (Instrument != null)
                Instrument.RunStateChanged -= Instrument_RunStateChanged;

            if (ScalarPanelHelper != null)
            {
                ScalarPanelHelper.Dispose();
                ScalarPanelHelper = null;
            }

            Handler = null;
        }

        /// <summary>
        /// Hover colouring applies only to visible buttons, and OnMouseLeave restores the primary
        /// colour.
        /// </summary>
        private void OnMouseEnter(object sender, EventArgs e)
        {
            Button currentButton = sender as Button;
            if (currentButton != null && currentButton.Visible)
                currentButton.ForeColor = MainAsphaltForm.HoverButtonColor;
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            Button currentButton = sender as Button;
            if (currentButton != null && currentButton.Visible)
                currentButton.ForeColor = MainAsphaltForm.PrimaryButtonColor;
        }

        void Instrument_RunStateChanged(object sender, RunStateEventArgs e)
        {
            if (InvokeRequired)
            {
                // Calls itself again on the UI thread and leaves this call.
                BeginInvoke(new MethodInvoker(() => { Instrument_RunStateChanged(sender, e); }));
                return;
            }

            // Handler is null after disposal, so late run-state events do not touch the controls.
            if (Handler != null)
                UpdateControls();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal.
            if (disposing && (components != null))
                components.Dispose();

            DisposeMain();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CalibratePanelInertia));
            this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.continueButton = new System.Windows.Forms.Button();
            this.acceptButton = new System.Windows.Forms.Button();
            this.calibratingPanel = new System.Windows.Forms.Panel();
            this.inertiaCalibrationControl = new CalroVex.InstrumentARUI.Panels.InertiaCalibrationControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.calibratingPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.calibratingPanel, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Controls.Add(this.continueButton);
            this.buttonsPanel.Controls.Add(this.acceptButton);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackColor = System.Drawing.Color.Transparent;
            this.cancelButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.cancelButton.FlatAppearance.BorderSize = 0;
            this.cancelButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.cancelButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.cancelButton.ForeColor = System.Drawing.Color.White;
            this.cancelButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            this.cancelButton.MouseEnter += new System.EventHandler(OnMouseEnter);
            this.cancelButton.MouseLeave += new System.EventHandler(OnMouseLeave);
            // 
            // continueButton
            // 
            resources.ApplyResources(this.continueButton, "continueButton");
            this.continueButton.BackColor = System.Drawing.Color.Transparent;
            this.continueButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.continueButton.FlatAppearance.BorderSize = 0;
            this.continueButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.continueButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.continueButton.ForeColor = System.Drawing.Color.White;
            this.continueButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.continueButton.Name = "continueButton";
            this.continueButton.UseVisualStyleBackColor = false;
            this.continueButton.Click += new System.EventHandler(this.ContinueButtonClick);
            this.continueButton.MouseEnter += new System.EventHandler(OnMouseEnter);
            this.continueButton.MouseLeave += new System.EventHandler(OnMouseLeave);
            // 
            // acceptButton
            // 
            resources.ApplyResources(this.acceptButton, "acceptButton");
            this.acceptButton.BackColor = System.Drawing.Color.Transparent;
            this.acceptButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.acceptButton.FlatAppearance.BorderSize = 0;
            this.acceptButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.acceptButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.acceptButton.ForeColor = System.Drawing.Color.White;
            this.acceptButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.UseVisualStyleBackColor = false;
            this.acceptButton.Click += new System.EventHandler(this.AcceptButtonClick);
            this.acceptButton.MouseEnter += new System.EventHandler(OnMouseEnter);
            this.acceptButton.MouseLeave += new System.EventHandler(OnMouseLeave);
            // 
            // calibratingPanel
            // 
            resources.ApplyResources(this.calibratingPanel, "calibratingPanel");
            this.calibratingPanel.Controls.Add(this.inertiaCalibrationControl);
            this.calibratingPanel.Name = "calibratingPanel";
            // 
            // inertiaCalibrationControl
            // 
            resources.ApplyResources(this.inertiaCalibrationControl, "inertiaCalibrationControl");
            this.inertiaCalibrationControl.CalibrationHandler = null;
            this.inertiaCalibrationControl.Name = "inertiaCalibrationControl";
            // 
            // CalibratePanelInertia
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "CalibratePanelInertia";
            this.Load += new System.EventHandler(this.CalibratePanelLoad);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.calibratingPanel.ResumeLayout(false);
            this.calibratingPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
