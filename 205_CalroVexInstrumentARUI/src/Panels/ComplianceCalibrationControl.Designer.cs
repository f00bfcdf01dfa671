namespace CalroVex.InstrumentARUI.Panels
{
    public class ComplianceCalibrationControl : CalibrationControlBase
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> Initializes a new instance of the <see cref="ComplianceCalibrationControl" /> class.</summary>
        public ComplianceCalibrationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the control that contains other controls; used to initialize the helper with.
        /// </summary>
        protected  override System.Windows.Forms.Panel MainPanel { get { return panelMain; } }

        /// <summary>
        /// Gets the error provider control that contains any list of errors for the control on the main panel.
        /// </summary>
        protected override System.Windows.Forms.ErrorProvider ErrorProvider { get { return errorProvider; } }

        private void ComplianceCalibrationControlLoad(object sender, System.EventArgs e)
        {
            if (DesignMode) return;

            if (CalibrationHandler != null)
            {
                progressBar1.Maximum = CalibrationHandler.CalibrationTime * 1000;
                progressBar1.Minimum = 0;
                progressBar1.Value = 0;
            }
        }

        /// <summary>
        /// Updates the current information displayed for the calibration control.
        /// </summary>
        protected override void UpdateControls()
        {
            var aInterface = CalibrationHandler as CommonComponents.InstrumentAR.IComplianceCal;

            label1.Visible = aInterface.ZeroGapRequired;
            labelZeroGap.Visible = CalibrationHandler.IsCalibrating && aInterface.SubState == CommonComponents.InstrumentAR.Calibrations.ComplianceCalSubState.TaCalZeroGapWait;
            calibratingPanel.Visible = aInterface.SubState ==
                                       CommonComponents.InstrumentAR.Calibrations.ComplianceCalSubState.
                                           TaCalRampingSample;
            CurrentValuePanelVisible(ShowCurrentValue);
            NewValuePanelVisible(CalibrationHandler.IsWaitingForAccept);
        }

        private void CurrentValuePanelVisible(bool show)
        {
            previousValueLabel.Visible = 
            Link_ArCompliancePreviousValue_E.Visible =
                Link_ArCompliancePreviousValue_U.Visible = show;
        }

        private void NewValuePanelVisible(bool show)
        {
            newValueLabel.Visible =
               Link_ArComplianceNewValue_E.Visible =
                Link_ArComplianceNewValue_U.Visible = show;
        }

        /// <summary>
        ///     Called when idle processing is to occur because the activity is stilll not finished
        /// </summary>
        protected override void OnIdleTick()
        {
            if (!CalibrationHandler.IsCalibrating)
                return;

            var timeSpan = (int)(System.DateTime.UtcNow - CalibrationHandler.TimeStarted).TotalMilliseconds;
            if (timeSpan > progressBar1.Maximum)
                return;

            progressBar1.Value = timeSpan;
        }

        /// <summary>Called when the calibration state changes.</summary>
        /// <param name="oldState">    State of the old.</param>
        /// <param name="newState">    State of the new.</param>
        protected override void OnCalibrationStateChanged(CommonComponents.InstrumentAR.CalibratingState oldState, CommonComponents.InstrumentAR.CalibratingState newState)
        {
            if (CalibrationHandler != null)
            {
                switch (CalibrationHandler.CalibratingState)
                {
                    case CommonComponents.InstrumentAR.CalibratingState.CalCalibrating:
                        if (newState != oldState)
                            progressBar1.Value = 0;
                        break;
                }
            }

            base.OnCalibrationStateChanged(oldState, newState);
        }

        /// <summary>Sets the control name Link_ArCompliancePreviousValue_E.</summary>
        /// <param name="name">Value to set.</param>
        public void SetName_Link_ArCompliancePreviousValue_E(string name)
        {
            this.Link_ArCompliancePreviousValue_E.Name = name;
        }

        /// <summary>Sets the control name Link_ArCompliancePreviousValue_U.</summary>
        /// <param name="name">Value to set.</param>
        public void SetName_Link_ArCompliancePreviousValue_U(string name)
        {
            this.Link_ArCompliancePreviousValue_U.Name = name;
        }
        ///<summary>Sets the control name Link_ArComplianceNewValue_E.</summary>
        /// <param name="name">Value to set.</param>
        public void SetName_Link_ArComplianceNewValue_E(string name)
        {
            this.Link_ArComplianceNewValue_E.Name = name;
        }

        /// <summary>Sets the control name Link_ArComplianceNewValue_U.</summary>
        /// <param name="name">Value to set.</param>
        public void SetName_Link_ArComplianceNewValue_U(string name)
        {
            this.Link_ArComplianceNewValue_U.Name = name;
        }
        /// <summary>
        /// Sets the Text property to the specified value on the labelInformationText.
        /// </summary>
        /// <param name="text">
        /// The value to set the Text property to.
        /// </param>
        public void SetText_labelInformationText(string text)
        {
            this.labelInformationText.Text = text;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>   Required method for Designer support - do not modify the contents of this method with the 
        ///             code editor. </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComplianceCalibrationControl));
            this.beforeCalibrationGroupBox = new System.Windows.Forms.GroupBox();
            this.labelInformationText = new System.Windows.Forms.Label();
            this.calibrationInformationPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ArCalibrationTime_V = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.calibratingPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArComplianceNewValue_E = new System.Windows.Forms.Label();
            this.newValueLabel = new System.Windows.Forms.Label();
            this.Link_ArCompliancePreviousValue_E = new System.Windows.Forms.Label();
            this.previousValueLabel = new System.Windows.Forms.Label();
            this.Link_ArCompliancePreviousValue_U = new System.Windows.Forms.Label();
            this.Link_ArComplianceNewValue_U = new System.Windows.Forms.Label();
            this.labelZeroGap = new System.Windows.Forms.Label();
            this.panelMain = new System.Windows.Forms.Panel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.beforeCalibrationGroupBox.SuspendLayout();
            this.calibrationInformationPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.calibratingPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // beforeCalibrationGroupBox
            // 
            resources.ApplyResources(this.beforeCalibrationGroupBox, "beforeCalibrationGroupBox");
            this.beforeCalibrationGroupBox.BackColor = System.Drawing.SystemColors.Window;
            this.beforeCalibrationGroupBox.Controls.Add(this.labelInformationText);
            this.beforeCalibrationGroupBox.Name = "beforeCalibrationGroupBox";
            this.beforeCalibrationGroupBox.TabStop = false;
            // 
            // labelInformationText
            // 
            resources.ApplyResources(this.labelInformationText, "labelInformationText");
            this.labelInformationText.Name = "labelInformationText";
            // 
            // calibrationInformationPanel
            // 
            resources.ApplyResources(this.calibrationInformationPanel, "calibrationInformationPanel");
            this.calibrationInformationPanel.Controls.Add(this.label2);
            this.calibrationInformationPanel.Controls.Add(this.Link_ArCalibrationTime_V);
            this.calibrationInformationPanel.Controls.Add(this.label1);
            this.calibrationInformationPanel.Name = "calibrationInformationPanel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ArCalibrationTime_V
            // 
            resources.ApplyResources(this.Link_ArCalibrationTime_V, "Link_ArCalibrationTime_V");
            this.Link_ArCalibrationTime_V.Name = "Link_ArCalibrationTime_V";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.beforeCalibrationGroupBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.calibratingPanel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.calibrationInformationPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelZeroGap, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // calibratingPanel
            // 
            resources.ApplyResources(this.calibratingPanel, "calibratingPanel");
            this.calibratingPanel.Controls.Add(this.label3);
            this.calibratingPanel.Controls.Add(this.progressBar1);
            this.calibratingPanel.Name = "calibratingPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.Link_ArComplianceNewValue_E, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.newValueLabel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArCompliancePreviousValue_E, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.previousValueLabel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArCompliancePreviousValue_U, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArComplianceNewValue_U, 2, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // Link_ArComplianceNewValue_E
            // 
            resources.ApplyResources(this.Link_ArComplianceNewValue_E, "Link_ArComplianceNewValue_E");
            this.Link_ArComplianceNewValue_E.Name = "Link_ArComplianceNewValue_E";
            // 
            // newValueLabel
            // 
            resources.ApplyResources(this.newValueLabel, "newValueLabel");
            this.newValueLabel.Name = "newValueLabel";
            // 
            // Link_ArCompliancePreviousValue_E
            // 
            resources.ApplyResources(this.Link_ArCompliancePreviousValue_E, "Link_ArCompliancePreviousValue_E");
            this.Link_ArCompliancePreviousValue_E.Name = "Link_ArCompliancePreviousValue_E";
            // 
            // previousValueLabel
            // 
            resources.ApplyResources(this.previousValueLabel, "previousValueLabel");
            this.previousValueLabel.Name = "previousValueLabel";
            // 
            // Link_ArCompliancePreviousValue_U
            // 
            resources.ApplyResources(this.Link_ArCompliancePreviousValue_U, "Link_ArCompliancePreviousValue_U");
            this.Link_ArCompliancePreviousValue_U.Name = "Link_ArCompliancePreviousValue_U";
            // 
            // Link_ArComplianceNewValue_U
            // 
            resources.ApplyResources(this.Link_ArComplianceNewValue_U, "Link_ArComplianceNewValue_U");
            this.Link_ArComplianceNewValue_U.Name = "Link_ArComplianceNewValue_U";
            // 
            // labelZeroGap
            // 
            resources.ApplyResources(this.labelZeroGap, "labelZeroGap");
            this.labelZeroGap.Name = "labelZeroGap";
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.SystemColors.Window;
            this.panelMain.Controls.Add(this.tableLayoutPanel1);
            this.panelMain.Name = "panelMain";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ComplianceCalibrationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Name = "ComplianceCalibrationControl";
            this.Load += new System.EventHandler(this.ComplianceCalibrationControlLoad);
            this.beforeCalibrationGroupBox.ResumeLayout(false);
            this.beforeCalibrationGroupBox.PerformLayout();
            this.calibrationInformationPanel.ResumeLayout(false);
            this.calibrationInformationPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.calibratingPanel.ResumeLayout(false);
            this.calibratingPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.GroupBox beforeCalibrationGroupBox;
        private System.Windows.Forms.Label labelInformationText;
        private System.Windows.Forms.FlowLayoutPanel calibrationInformationPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label Link_ArCalibrationTime_V;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label Link_ArComplianceNewValue_E;
        private System.Windows.Forms.Label newValueLabel;
        private System.Windows.Forms.Label Link_ArComplianceNewValue_U;
        private System.Windows.Forms.Label Link_ArCompliancePreviousValue_E;
        private System.Windows.Forms.Label previousValueLabel;
        private System.Windows.Forms.Label Link_ArCompliancePreviousValue_U;
        private System.Windows.Forms.FlowLayoutPanel calibratingPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label labelZeroGap;
        private System.Windows.Forms.Label label1;
    }
}
