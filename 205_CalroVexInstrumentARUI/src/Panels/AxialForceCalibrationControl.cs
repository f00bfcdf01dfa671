/*
 * Shows an axial force calibration's state and flashes one label to draw the user's eye.
 * UpdateControls reads the handler's state and stage to show or hide the group boxes and panels,
 * set the activity text and choose which label flashes. The base idle tick moves the progress bar
 * along from the stage start time. A separate idle client toggles the colours of FlashingControl,
 * and UpdateControls also writes that property, so the two share it together with HighlightText.
 * Load registers the flash client only when a handler is already set, and DisposeMain removes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.InstrumentARUI.Panels;


namespace CalroVex.InstrumentARUI.Panels
{
    /// <summary>
    /// Calibration control
    /// </summary>
    public class AxialForceCalibrationControl : CalibrationControlBase
    {
        /// <summary>
        /// Initialize a new instance of the <see cref="AxialForceCalibrationControl"/>
        /// </summary>
        public AxialForceCalibrationControl()
        {
            // Creates the child controls and wires Load to AxialForceCalibrationControlLoad, so it
            // must run before any override reads these fields.
            InitializeComponent();
        }

        #region Overrides

        /// <summary>
        /// Gets the error provider
        /// </summary>
        protected override ErrorProvider ErrorProvider
        {
            // Hands the designer-created error provider, whose container is this control, to the
            // base class.
            get { return errorProvider; }
        }

        /// <summary>
        /// Gets the main panel
        /// </summary>
        protected override Panel MainPanel
        {
            get { return panelMain; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets whether the text is currently highlighted
        /// </summary>
        private bool HighlightText { get; set; }

        /// <summary>
        /// Gets and sets the flashing control
        /// </summary>
        private Control FlashingControl { get; set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles form being loaded
        /// </summary>
        private void AxialForceCalibrationControlLoad(Object sender, EventArgs e)
        {
            // Skips setup in the designer so that no idle client is registered there.
            if (!DesignMode)
            {
                // Flashing starts only if a handler is set when the control loads. FlashingControl
                // is assigned after registration, which is harmless because the tick handler
                // checks it for null.
                if (CalibrationHandler != null)
                {
                    // Set up the progress bar
                    InitializeProgressBar(progressBar1);

                    // Begin flashing the information text
                    StartFlashIdleProcessing();

                    // Begin flashing information control
                    FlashingControl = labelInformationText;
                }
            }
        }

        /// <summary>
        /// Override to get notification when calibration is changed
        /// </summary>
        protected override void OnCalibrationHandlerChanged()
        {
            // Set up the progress bar
            InitializeProgressBar(progressBar1);

            // The progress bar is reset for the new handler before the base implementation runs.
            base.OnCalibrationHandlerChanged();
        }

        /// <summary>
        /// This function called to update the controls so their state represents that of this Calibration Object.
        /// </summary>
        protected override void UpdateControls()
        {
            // Update controls
            beforeCalibrationGroupBox.Visible = CalibrationHandler.IsIdle || CalibrationHandler.IsAborted;

            // Get initialization calibration
            IAxialForceCalibration initialize = CalibrationHandler as IAxialForceCalibration;
            // A handler that is not an IAxialForceCalibration only hides the attach-fixture group
            // box. The null check further down then also keeps the calibrating panel hidden.
            // UpdateControls assumes CalibrationHandler itself is non-null.
            if (initialize != null)
            {
                // Each refresh that shows the bar also re-initializes it, so it restarts for the
                // current stage.
                if (initialize.DoDisplayProgressBar)
                {
                    // Set up the progress bar
                    InitializeProgressBar(progressBar1);
                    progressBar1.Visible = true;
                }
                else
                {
                    progressBar1.Visible = false;
                }

                // Initialize text highlight
                HighlightText = false;

                // The attach-fixture group box appears only while calibrating in the AttachFixture
                // stage. That same stage hides the calibrating panel, so the two never show
                // together.
                afterCalibratingInstrumentGroupBox.Visible = (CalibrationHandler.IsCalibrating && (initialize.Stage == AxialForceCalibrationStage.AttachFixture));

                if (CalibrationHandler.IsCalibrating)
                {
                    // Get whether reading gap or reading force
                    switch (initialize.Stage)
                    {
                        // Both normal force stages show the same reading text. Every other stage
                        // clears the activity label.
                        case AxialForceCalibrationStage.NormalForce1:
                        case AxialForceCalibrationStage.NormalForce2:
                            {
                                // Reading normal force
                                labelActivity.Text = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.ReadingNormalForce;
                            }
                            break;
                        default:
                            {
                                labelActivity.Text = String.Empty;
                            }
                            break;
                    }

                    // Restores the colours of the previously flashing label before a new one is
                    // chosen, so it is not left highlighted. Stages other than Initial and
                    // AttachFixture leave FlashingControl null, so nothing flashes during them.
                    ClearFlashingControl();

                    // This calibration is active
                    switch (initialize.Stage)
                    {
                        case AxialForceCalibrationStage.Initial:
                            {
                                FlashingControl = labelInformationText;
                            }
                            break;
                        case AxialForceCalibrationStage.AttachFixture:
                            {
                                FlashingControl = attachFixtureLabel;
                            }
                            break;
                    }
                }
                else
                {
                    ClearFlashingControl();

                    // An idle or aborted handler matches neither branch, so labelActivity keeps
                    // its previous text.
                    if (CalibrationHandler.IsWaitingForAccept)
                    {
                        // Calibration succeeded
                        labelActivity.Text = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.CalibrationCompleted;
                    }
                    else if (CalibrationHandler.IsFailed)
                    {
                        // Calibration failed
                        labelActivity.Text = String.Format(global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.CalibrationFailed, CalibrationHandler.FailReason.DisplayText);
                    }

                    // Whenever no calibration is running, the information label flashes, whatever
                    // the outcome.
                    FlashingControl = labelInformationText;
                }
            }
            else
            {
                // This is not a calibration
                afterCalibratingInstrumentGroupBox.Visible = false;
            }

            // Update the calibrating panel visibility
            calibratingPanel.Visible = ((initialize != null) &&
                                          (((CalibrationHandler.IsCalibrating && initialize.Stage != AxialForceCalibrationStage.AttachFixture) ||
                                            (CalibrationHandler.IsWaitingForAccept)) ||
                                            CalibrationHandler.IsFailed));

            // Update results panel visibility
            resultsPanel.Visible = (CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept) || CalibrationHandler.IsFailed;
        }

        /// <summary>
        /// Puts the label back to normal system colours and drops the reference. It does nothing if
        /// no label is flashing. HighlightText is left as it is; UpdateControls resets it before
        /// choosing a label.
        /// </summary>
        private void ClearFlashingControl()
        {
            if (FlashingControl != null)
            {
                FlashingControl.BackColor = SystemColors.Control;
                FlashingControl.ForeColor = SystemColors.ControlText;
                FlashingControl = null;
            }
        }

        /// <summary>
        /// This function called on the regular idle processing tick
        /// </summary>
        protected override void OnIdleTick()
        {
            // Passes the current stage's start time to the base helper that moves the bar.
            // Handlers of any other type leave the bar unchanged.
            if (CalibrationHandler != null)
            {
                // Get initialization calibration
                IAxialForceCalibration initialize = CalibrationHandler as IAxialForceCalibration;
                if (initialize != null)
                {
                    // Update the progress bar
                    UpdateProgressBarTime(progressBar1, initialize.TimeStageStarted);
                }
            }
        }

        /// <summary>
        /// This function updates the controls to represent the state of this calibration object
        /// </summary>
        public void ForceUpdateControls()
        {
            // Update the controls
            UpdateControls();
        }

        /// <summary>
        /// This function to handle the flash idle tick
        /// </summary>
        private void OnFlashIdleTick(Object sender, EventArgs e)
        {
            // Update text highlight
            UpdateTextHighlight();
        }

        /// <summary>
        /// This function starts up the idle processing for flash
        /// </summary>
        protected void StartFlashIdleProcessing()
        {
            // Registers OnFlashIdleTick, passing 5 and a 500 ms TimeSpan. StopFlashIdleProcessing
            // removes the client by the same handler method.
            App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 0, 0, 500), OnFlashIdleTick);
        }

        /// <summary>
        /// This function stops the idle processing for flash
        /// </summary>
        protected void StopFlashIdleProcessing()
        {
            // DisposeMain calls this so the scheduler stops calling into a disposed control.
            App.IdleScheduler.RemoveClientForIdleProcessing(OnFlashIdleTick);
        }

        /// <summary>
        /// This function updates the text highlighting when calibrating
        /// </summary>
        private void UpdateTextHighlight()
        {
            // Update highlighting regardless
            IAxialForceCalibration initialize = CalibrationHandler as IAxialForceCalibration;
            // Nothing toggles unless the handler is an axial force calibration and the chosen
            // label is visible. A hidden label keeps its current phase until it is shown again.
            if (initialize != null)
            {
                if (FlashingControl != null && FlashingControl.Visible)
                {
                    // Each tick flips the phase. Starting from false, the first tick sets
                    // highlight colours and the second restores control colours, so one blink
                    // takes two ticks.
                    HighlightText = !HighlightText;

                    FlashingControl.BackColor = (HighlightText ? SystemColors.Highlight : SystemColors.Control);
                    FlashingControl.ForeColor = (HighlightText ? SystemColors.HighlightText : SystemColors.ControlText);
                }
            }
        }

        /// <summary>
        /// This function called to perform all the dispose of disposables
        /// </summary>
        protected override void DisposeMain(Boolean disposing)
        {
            // Release managed resources
            if (DesignMode)
            {
                // do nothing
            }
            else
            {
                // The flash client is removed before base disposal. In design mode neither call is
                // made, matching Load, which registered nothing there.
                StopFlashIdleProcessing();
                base.DisposeMain(disposing);
            }
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Dispose the user controls
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(Boolean disposing)
        {
            // Disposes the designer container, which holds the error provider.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Control Initialization.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AxialForceCalibrationControl));
            beforeCalibrationGroupBox = new System.Windows.Forms.GroupBox();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            label1 = new System.Windows.Forms.Label();
            Link_ArAxialForceCalibrationCertifiedMass_E = new System.Windows.Forms.TextBox();
            Link_ArAxialForceCalibrationCertifiedMass_U = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            labelInformationText = new System.Windows.Forms.Label();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            resultsPanel = new System.Windows.Forms.Panel();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            Link_ArAxialForceCalibrationValue_U = new System.Windows.Forms.Label();
            Link_ArAxialForceCalibrationCertifiedMass__U = new System.Windows.Forms.Label();
            Link_ArAxialForceCalibrationValue_E = new System.Windows.Forms.Label();
            Link_ArAxialForceCalibrationCertifiedMass__E = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            Link_ArAxialForceCalibrationNormalForce1_U = new System.Windows.Forms.Label();
            Link_ArAxialForceCalibrationNormalForce1_E = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            normalForce1Label = new System.Windows.Forms.Label();
            Link_ArAxialForceCalibrationNormalForce2_U = new System.Windows.Forms.Label();
            Link_ArAxialForceCalibrationNormalForce2_E = new System.Windows.Forms.Label();
            fixtureInertiaLabel = new System.Windows.Forms.Label();
            afterCalibratingInstrumentGroupBox = new System.Windows.Forms.GroupBox();
            attachFixtureLabel = new System.Windows.Forms.Label();
            calibratingPanel = new System.Windows.Forms.FlowLayoutPanel();
            labelActivity = new System.Windows.Forms.Label();
            progressBar1 = new System.Windows.Forms.ProgressBar();
            panelMain = new System.Windows.Forms.Panel();
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            beforeCalibrationGroupBox.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            resultsPanel.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            afterCalibratingInstrumentGroupBox.SuspendLayout();
            calibratingPanel.SuspendLayout();
            panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).BeginInit();
            SuspendLayout();
            // 
            // beforeCalibrationGroupBox
            // 
            resources.ApplyResources(beforeCalibrationGroupBox, "beforeCalibrationGroupBox");
            beforeCalibrationGroupBox.Controls.Add(flowLayoutPanel1);
            beforeCalibrationGroupBox.Controls.Add(label2);
            beforeCalibrationGroupBox.Controls.Add(labelInformationText);
            beforeCalibrationGroupBox.Name = "beforeCalibrationGroupBox";
            beforeCalibrationGroupBox.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(label1);
            flowLayoutPanel1.Controls.Add(Link_ArAxialForceCalibrationCertifiedMass_E);
            flowLayoutPanel1.Controls.Add(Link_ArAxialForceCalibrationCertifiedMass_U);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // Link_ArAxialForceCalibrationCertifiedMass_E
            // 
            resources.ApplyResources(Link_ArAxialForceCalibrationCertifiedMass_E, "Link_ArAxialForceCalibrationCertifiedMass_E");
            Link_ArAxialForceCalibrationCertifiedMass_E.Name = "Link_ArAxialForceCalibrationCertifiedMass_E";
            Link_ArAxialForceCalibrationCertifiedMass_E.Tag = "Link_ArAxialForceCalibrationCertifiedMass_E";
            // 
            // Link_ArAxialForceCalibrationCertifiedMass_U
            // 
            resources.ApplyResources(Link_ArAxialForceCalibrationCertifiedMass_U, "Link_ArAxialForceCalibrationCertifiedMass_U");
            Link_ArAxialForceCalibrationCertifiedMass_U.Name = "Link_ArAxialForceCalibrationCertifiedMass_U";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // labelInformationText
            // 
            resources.ApplyResources(labelInformationText, "labelInformationText");
            labelInformationText.Name = "labelInformationText";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(resultsPanel, 0, 3);
            tableLayoutPanel1.Controls.Add(afterCalibratingInstrumentGroupBox, 0, 1);
            tableLayoutPanel1.Controls.Add(beforeCalibrationGroupBox, 0, 0);
            tableLayoutPanel1.Controls.Add(calibratingPanel, 0, 2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // resultsPanel
            // 
            resources.ApplyResources(resultsPanel, "resultsPanel");
            resultsPanel.Controls.Add(tableLayoutPanel2);
            resultsPanel.Name = "resultsPanel";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(Link_ArAxialForceCalibrationValue_U, 2, 2);
            tableLayoutPanel2.Controls.Add(Link_ArAxialForceCalibrationCertifiedMass__U, 5, 1);
            tableLayoutPanel2.Controls.Add(Link_ArAxialForceCalibrationValue_E, 1, 2);
            tableLayoutPanel2.Controls.Add(Link_ArAxialForceCalibrationCertifiedMass__E, 4, 1);
            tableLayoutPanel2.Controls.Add(label3, 0, 2);
            tableLayoutPanel2.Controls.Add(Link_ArAxialForceCalibrationNormalForce1_U, 2, 0);
            tableLayoutPanel2.Controls.Add(Link_ArAxialForceCalibrationNormalForce1_E, 1, 0);
            tableLayoutPanel2.Controls.Add(label5, 3, 1);
            tableLayoutPanel2.Controls.Add(normalForce1Label, 0, 0);
            tableLayoutPanel2.Controls.Add(Link_ArAxialForceCalibrationNormalForce2_U, 2, 1);
            tableLayoutPanel2.Controls.Add(Link_ArAxialForceCalibrationNormalForce2_E, 1, 1);
            tableLayoutPanel2.Controls.Add(fixtureInertiaLabel, 0, 1);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // Link_ArAxialForceCalibrationValue_U
            // 
            resources.ApplyResources(Link_ArAxialForceCalibrationValue_U, "Link_ArAxialForceCalibrationValue_U");
            Link_ArAxialForceCalibrationValue_U.Name = "Link_ArAxialForceCalibrationValue_U";
            // 
            // Link_ArAxialForceCalibrationCertifiedMass__U
            // 
            resources.ApplyResources(Link_ArAxialForceCalibrationCertifiedMass__U, "Link_ArAxialForceCalibrationCertifiedMass__U");
            Link_ArAxialForceCalibrationCertifiedMass__U.Name = "Link_ArAxialForceCalibrationCertifiedMass__U";
            // 
            // Link_ArAxialForceCalibrationValue_E
            // 
            resources.ApplyResources(Link_ArAxialForceCalibrationValue_E, "Link_ArAxialForceCalibrationValue_E");
            Link_ArAxialForceCalibrationValue_E.Name = "Link_ArAxialForceCalibrationValue_E";
            // 
            // Link_ArAxialForceCalibrationCertifiedMass__E
            // 
            resources.ApplyResources(Link_ArAxialForceCalibrationCertifiedMass__E, "Link_ArAxialForceCalibrationCertifiedMass__E");
            Link_ArAxialForceCalibrationCertifiedMass__E.Name = "Link_ArAxialForceCalibrationCertifiedMass__E";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // Link_ArAxialForceCalibrationNormalForce1_U
            // 
            resources.ApplyResources(Link_ArAxialForceCalibrationNormalForce1_U, "Link_ArAxialForceCalibrationNormalForce1_U");
            Link_ArAxialForceCalibrationNormalForce1_U.Name = "Link_ArAxialForceCalibrationNormalForce1_U";
            // 
            // Link_ArAxialForceCalibrationNormalForce1_E
            // 
            resources.ApplyResources(Link_ArAxialForceCalibrationNormalForce1_E, "Link_ArAxialForceCalibrationNormalForce1_E");
            Link_ArAxialForceCalibrationNormalForce1_E.Name = "Link_ArAxialForceCalibrationNormalForce1_E";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // normalForce1Label
            // 
            resources.ApplyResources(normalForce1Label, "normalForce1Label");
            normalForce1Label.Name = "normalForce1Label";
            // 
            // Link_ArAxialForceCalibrationNormalForce2_U
            // 
            resources.ApplyResources(Link_ArAxialForceCalibrationNormalForce2_U, "Link_ArAxialForceCalibrationNormalForce2_U");
            Link_ArAxialForceCalibrationNormalForce2_U.Name = "Link_ArAxialForceCalibrationNormalForce2_U";
            // 
            // Link_ArAxialForceCalibrationNormalForce2_E
            // 
            resources.ApplyResources(Link_ArAxialForceCalibrationNormalForce2_E, "Link_ArAxialForceCalibrationNormalForce2_E");
            Link_ArAxialForceCalibrationNormalForce2_E.Name = "Link_ArAxialForceCalibrationNormalForce2_E";
            // 
            // fixtureInertiaLabel
            // 
            resources.ApplyResources(fixtureInertiaLabel, "fixtureInertiaLabel");
            fixtureInertiaLabel.Name = "fixtureInertiaLabel";
            // 
            // afterCalibratingInstrumentGroupBox
            // 
            resources.ApplyResources(afterCalibratingInstrumentGroupBox, "afterCalibratingInstrumentGroupBox");
            afterCalibratingInstrumentGroupBox.Controls.Add(attachFixtureLabel);
            afterCalibratingInstrumentGroupBox.Name = "afterCalibratingInstrumentGroupBox";
            afterCalibratingInstrumentGroupBox.TabStop = false;
            // 
            // attachFixtureLabel
            // 
            resources.ApplyResources(attachFixtureLabel, "attachFixtureLabel");
            attachFixtureLabel.Name = "attachFixtureLabel";
            // 
            // calibratingPanel
            // 
            resources.ApplyResources(calibratingPanel, "calibratingPanel");
            calibratingPanel.Controls.Add(labelActivity);
            calibratingPanel.Controls.Add(progressBar1);
            calibratingPanel.Name = "calibratingPanel";
            // 
            // labelActivity
            // 
            resources.ApplyResources(labelActivity, "labelActivity");
            labelActivity.Name = "labelActivity";
            // 
            // progressBar1
            // 
            resources.ApplyResources(progressBar1, "progressBar1");
            progressBar1.Name = "progressBar1";
            progressBar1.Style = ProgressBarStyle.Continuous;
            // 
            // panelMain
            // 
            resources.ApplyResources(panelMain, "panelMain");
            panelMain.Controls.Add(tableLayoutPanel1);
            panelMain.Name = "panelMain";
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // AxialForceCalibrationControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelMain);
            Name = "AxialForceCalibrationControl";
            Load += AxialForceCalibrationControlLoad;
            beforeCalibrationGroupBox.ResumeLayout(false);
            beforeCalibrationGroupBox.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            resultsPanel.ResumeLayout(false);
            resultsPanel.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            afterCalibratingInstrumentGroupBox.ResumeLayout(false);
            afterCalibratingInstrumentGroupBox.PerformLayout();
            calibratingPanel.ResumeLayout(false);
            calibratingPanel.PerformLayout();
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private GroupBox beforeCalibrationGroupBox;
        /// <summary>
        /// Flashes in the Initial stage and whenever no calibration is running.
        /// </summary>
        private Label labelInformationText;
        private TableLayoutPanel tableLayoutPanel1;
        private Label Link_ArAxialForceCalibrationNormalForce2_E;
        private Label fixtureInertiaLabel;
        private Label Link_ArAxialForceCalibrationNormalForce2_U;
        private Label Link_ArAxialForceCalibrationNormalForce1_E;
        private Label normalForce1Label;
        private Label Link_ArAxialForceCalibrationNormalForce1_U;
        private FlowLayoutPanel calibratingPanel;
        /// <summary>
        /// Shows the reading text while calibrating, and the completed or failed message
        /// afterwards.
        /// </summary>
        private Label labelActivity;
        /// <summary>
        /// Its visibility follows DoDisplayProgressBar, and its position is advanced on each base
        /// idle tick.
        /// </summary>
        private ProgressBar progressBar1;
        private Panel panelMain;
        private ErrorProvider errorProvider;
        /// <summary>
        /// The only editable control in the layout. The designer also sets its Tag to its own name.
        /// </summary>
        private TextBox Link_ArAxialForceCalibrationCertifiedMass_E;
        private Label label1;
        private Label Link_ArAxialForceCalibrationCertifiedMass_U;
        private Label Link_ArAxialForceCalibrationValue_E;
        private Label label3;
        private Label Link_ArAxialForceCalibrationCertifiedMass__E;
        private Label Link_ArAxialForceCalibrationCertifiedMass__U;
        private Label label5;
        private Panel resultsPanel;
        private GroupBox afterCalibratingInstrumentGroupBox;
        /// <summary>
        /// The flashing label during the AttachFixture stage.
        /// </summary>
        private Label attachFixtureLabel;
        private Label Link_ArAxialForceCalibrationValue_U;
        private Label label2;
        private TableLayoutPanel tableLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Owns the components created with it, such as the error provider, and is disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
