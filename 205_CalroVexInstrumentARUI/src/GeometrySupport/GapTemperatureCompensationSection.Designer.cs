namespace CalroVex.InstrumentARUI.GeometrySupport
{
    partial class GapTemperatureCompensationSection
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel panelCurrentValues;
        private System.Windows.Forms.Label labelCurrentValue;
        private System.Windows.Forms.Label Link_GapTemperatureCompensation_E;
        private System.Windows.Forms.Label Link_GapTemperatureCompensation_U;
        private CalroVex.Misc.CustomControls.ControlExpander controlExpander;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button calibrateButton;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.FlowLayoutPanel panelDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Link_ARGeometryGapTemperatureCompensationCalibrationDate_E;
        private System.Windows.Forms.FlowLayoutPanel panelMain;
        private System.Windows.Forms.FlowLayoutPanel panelLocalValues;
        private System.Windows.Forms.FlowLayoutPanel panelCalibration;
        private CalroVex.InstrumentARUI.Panels.GapTemperatureCompensationCalibrationControl gapTemperatureCompensationCalibrationControl;
        private System.Windows.Forms.Label label2;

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GapTemperatureCompensationSection));
            this.panelCurrentValues = new System.Windows.Forms.FlowLayoutPanel();
            this.labelCurrentValue = new System.Windows.Forms.Label();
            this.Link_GapTemperatureCompensation_E = new System.Windows.Forms.Label();
            this.Link_GapTemperatureCompensation_U = new System.Windows.Forms.Label();
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.gapTemperatureCompensationCalibrationControl = new CalroVex.InstrumentARUI.Panels.GapTemperatureCompensationCalibrationControl();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.acceptButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.panelDate = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_ARGeometryGapTemperatureCompensationCalibrationDate_E = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.panelLocalValues = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.panelCurrentValues.SuspendLayout();
            this.panelCalibration.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.panelDate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panelLocalValues.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCurrentValues
            // 
            resources.ApplyResources(this.panelCurrentValues, "panelCurrentValues");
            this.panelCurrentValues.Controls.Add(this.labelCurrentValue);
            this.panelCurrentValues.Controls.Add(this.Link_GapTemperatureCompensation_E);
            this.panelCurrentValues.Controls.Add(this.Link_GapTemperatureCompensation_U);
            this.panelCurrentValues.Name = "panelCurrentValues";
            // 
            // labelCurrentValue
            // 
            resources.ApplyResources(this.labelCurrentValue, "labelCurrentValue");
            this.labelCurrentValue.Name = "labelCurrentValue";
            // 
            // Link_GapTemperatureCompensation_E
            // 
            resources.ApplyResources(this.Link_GapTemperatureCompensation_E, "Link_GapTemperatureCompensation_E");
            this.Link_GapTemperatureCompensation_E.Name = "Link_GapTemperatureCompensation_E";
            // 
            // Link_GapTemperatureCompensation_U
            // 
            resources.ApplyResources(this.Link_GapTemperatureCompensation_U, "Link_GapTemperatureCompensation_U");
            this.Link_GapTemperatureCompensation_U.Name = "Link_GapTemperatureCompensation_U";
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
            this.panelCalibration.Controls.Add(this.gapTemperatureCompensationCalibrationControl);
            this.panelCalibration.Controls.Add(this.buttonsPanel);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // gapTemperatureCompensationCalibrationControl
            // 
            resources.ApplyResources(this.gapTemperatureCompensationCalibrationControl, "gapTemperatureCompensationCalibrationControl");
            this.gapTemperatureCompensationCalibrationControl.BackColor = System.Drawing.SystemColors.Window;
            this.gapTemperatureCompensationCalibrationControl.CalibrationHandler = null;
            this.gapTemperatureCompensationCalibrationControl.Name = "gapTemperatureCompensationCalibrationControl";
            this.gapTemperatureCompensationCalibrationControl.ShowCurrentValue = false;
            this.gapTemperatureCompensationCalibrationControl.ShowPreviousValues = false;
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.calibrateButton);
            this.buttonsPanel.Controls.Add(this.acceptButton);
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Name = "buttonsPanel";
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
            // calibrateButton
            // 
            resources.ApplyResources(this.calibrateButton, "calibrateButton");
            this.calibrateButton.Name = "calibrateButton";
            this.calibrateButton.UseVisualStyleBackColor = true;
            this.calibrateButton.Click += new System.EventHandler(this.CalibrateButtonClick);
            // 
            // panelDate
            // 
            resources.ApplyResources(this.panelDate, "panelDate");
            this.panelDate.Controls.Add(this.label1);
            this.panelDate.Controls.Add(this.Link_ARGeometryGapTemperatureCompensationCalibrationDate_E);
            this.panelDate.Name = "panelDate";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_ARGeometryGapTemperatureCompensationCalibrationDate_E
            // 
            resources.ApplyResources(this.Link_ARGeometryGapTemperatureCompensationCalibrationDate_E, "Link_ARGeometryGapTemperatureCompensationCalibrationDate_E");
            this.Link_ARGeometryGapTemperatureCompensationCalibrationDate_E.Name = "Link_ARGeometryGapTemperatureCompensationCalibrationDate_E";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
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
            this.panelLocalValues.Controls.Add(this.label2);
            this.panelLocalValues.Name = "panelLocalValues";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // GapTemperatureCompensationSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "GapTemperatureCompensationSection";
            this.Load += new System.EventHandler(this.GapTemperatureCompensationSection2Load);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelCurrentValues.ResumeLayout(false);
            this.panelCurrentValues.PerformLayout();
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.panelDate.ResumeLayout(false);
            this.panelDate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelLocalValues.ResumeLayout(false);
            this.panelLocalValues.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
