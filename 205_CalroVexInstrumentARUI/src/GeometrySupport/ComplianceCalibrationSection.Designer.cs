namespace CalroVex.InstrumentARUI.GeometrySupport
{
    partial class ComplianceCalibrationSection
    {
        private System.Windows.Forms.FlowLayoutPanel panelMain;
        private System.Windows.Forms.FlowLayoutPanel panelLocalValues;
        private System.Windows.Forms.FlowLayoutPanel panelCurrentValues;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Link_Compliance_E;
        private System.Windows.Forms.Label Link_Compliance_U;
        private System.Windows.Forms.FlowLayoutPanel panelDate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label Link_ARGeometryComplianceCalibrationDate_E;
        private CalroVex.Misc.CustomControls.ControlExpander controlExpander;
        private System.Windows.Forms.FlowLayoutPanel panelCalibration;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button calibrateButton;
        private CalroVex.InstrumentARUI.Panels.ComplianceCalibrationControl complianceCalibrationControl;
        private System.Windows.Forms.ErrorProvider errorProvider1;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComplianceCalibrationSection));
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.panelLocalValues = new System.Windows.Forms.FlowLayoutPanel();
            this.panelCurrentValues = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_Compliance_E = new System.Windows.Forms.Label();
            this.Link_Compliance_U = new System.Windows.Forms.Label();
            this.panelDate = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ARGeometryComplianceCalibrationDate_E = new System.Windows.Forms.Label();
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.complianceCalibrationControl = new CalroVex.InstrumentARUI.Panels.ComplianceCalibrationControl();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.acceptButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain.SuspendLayout();
            this.panelLocalValues.SuspendLayout();
            this.panelCurrentValues.SuspendLayout();
            this.panelDate.SuspendLayout();
            this.panelCalibration.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.panelLocalValues);
            this.panelMain.Controls.Add(this.controlExpander);
            this.panelMain.Controls.Add(this.panelCalibration);
            this.panelMain.Name = "panelMain";
            // 
            // panelLocalValues
            // 
            resources.ApplyResources(this.panelLocalValues, "panelLocalValues");
            this.panelLocalValues.Controls.Add(this.panelCurrentValues);
            this.panelLocalValues.Controls.Add(this.panelDate);
            this.panelLocalValues.Name = "panelLocalValues";
            // 
            // panelCurrentValues
            // 
            resources.ApplyResources(this.panelCurrentValues, "panelCurrentValues");
            this.panelCurrentValues.Controls.Add(this.label1);
            this.panelCurrentValues.Controls.Add(this.Link_Compliance_E);
            this.panelCurrentValues.Controls.Add(this.Link_Compliance_U);
            this.panelCurrentValues.Name = "panelCurrentValues";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_Compliance_E
            // 
            resources.ApplyResources(this.Link_Compliance_E, "Link_Compliance_E");
            this.Link_Compliance_E.Name = "Link_Compliance_E";
            // 
            // Link_Compliance_U
            // 
            resources.ApplyResources(this.Link_Compliance_U, "Link_Compliance_U");
            this.Link_Compliance_U.Name = "Link_Compliance_U";
            // 
            // panelDate
            // 
            resources.ApplyResources(this.panelDate, "panelDate");
            this.panelDate.Controls.Add(this.label2);
            this.panelDate.Controls.Add(this.Link_ARGeometryComplianceCalibrationDate_E);
            this.panelDate.Name = "panelDate";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ARGeometryComplianceCalibrationDate_E
            // 
            resources.ApplyResources(this.Link_ARGeometryComplianceCalibrationDate_E, "Link_ARGeometryComplianceCalibrationDate_E");
            this.Link_ARGeometryComplianceCalibrationDate_E.Name = "Link_ARGeometryComplianceCalibrationDate_E";
            // 
            // controlExpander
            // 
            this.controlExpander.AttachedPanel = this.panelCalibration;
            resources.ApplyResources(this.controlExpander, "controlExpander");
            this.controlExpander.BackColor = System.Drawing.Color.Transparent;
            this.controlExpander.ExclusiveOpen = true;
            this.controlExpander.ExpandedState = true;
            this.controlExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.controlExpander.ForwardFocus = false;
            this.controlExpander.Name = "controlExpander";
            this.controlExpander.SimpleExpander = true;
            // 
            // panelCalibration
            // 
            resources.ApplyResources(this.panelCalibration, "panelCalibration");
            this.panelCalibration.Controls.Add(this.complianceCalibrationControl);
            this.panelCalibration.Controls.Add(this.buttonsPanel);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // complianceCalibrationControl
            // 
            resources.ApplyResources(this.complianceCalibrationControl, "complianceCalibrationControl");
            this.complianceCalibrationControl.CalibrationHandler = null;
            this.complianceCalibrationControl.Name = "complianceCalibrationControl";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.calibrateButton);
            this.buttonsPanel.Controls.Add(this.acceptButton);
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // calibrateButton
            // 
            resources.ApplyResources(this.calibrateButton, "calibrateButton");
            this.calibrateButton.Name = "calibrateButton";
            this.calibrateButton.UseVisualStyleBackColor = true;
            this.calibrateButton.Click += new System.EventHandler(this.CalibrateButtonClick);
            // 
            // acceptButton
            // 
            resources.ApplyResources(this.acceptButton, "acceptButton");
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new System.EventHandler(this.AcceptButtonClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // ComplianceCalibrationSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "ComplianceCalibrationSection";
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelLocalValues.ResumeLayout(false);
            this.panelLocalValues.PerformLayout();
            this.panelCurrentValues.ResumeLayout(false);
            this.panelCurrentValues.PerformLayout();
            this.panelDate.ResumeLayout(false);
            this.panelDate.PerformLayout();
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
