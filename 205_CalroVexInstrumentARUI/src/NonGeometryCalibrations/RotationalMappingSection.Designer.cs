namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    partial class RotationalMappingSection
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RotationalMappingSection));
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.rotationalMappingControl = new CalroVex.InstrumentARUI.Panels.RotationalMappingControl();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.panelLocalValues = new System.Windows.Forms.FlowLayoutPanel();
            this.panelDate = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_ArLastCalibrationDate_E = new System.Windows.Forms.Label();
            this.panelGeometry = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ArLastCalibrationGeometry_E = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.panelDHRGeometry = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonGoToGeometry = new System.Windows.Forms.Button();
            this.panelCalibration.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.panelLocalValues.SuspendLayout();
            this.panelDate.SuspendLayout();
            this.panelGeometry.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panelDHRGeometry.SuspendLayout();
            this.SuspendLayout();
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
            this.panelCalibration.Controls.Add(this.rotationalMappingControl);
            this.panelCalibration.Controls.Add(this.buttonsPanel);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // rotationalMappingControl
            // 
            resources.ApplyResources(this.rotationalMappingControl, "rotationalMappingControl");
            this.rotationalMappingControl.CalibrationHandler = null;
            this.rotationalMappingControl.DoHideOptions = false;
            this.rotationalMappingControl.Name = "rotationalMappingControl";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.calibrateButton);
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
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // panelLocalValues
            // 
            resources.ApplyResources(this.panelLocalValues, "panelLocalValues");
            this.panelLocalValues.Controls.Add(this.panelDate);
            this.panelLocalValues.Controls.Add(this.panelGeometry);
            this.panelLocalValues.Name = "panelLocalValues";
            // 
            // panelDate
            // 
            resources.ApplyResources(this.panelDate, "panelDate");
            this.panelDate.Controls.Add(this.label1);
            this.panelDate.Controls.Add(this.Link_ArLastCalibrationDate_E);
            this.panelDate.Name = "panelDate";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_ArLastCalibrationDate_E
            // 
            resources.ApplyResources(this.Link_ArLastCalibrationDate_E, "Link_ArLastCalibrationDate_E");
            this.Link_ArLastCalibrationDate_E.Name = "Link_ArLastCalibrationDate_E";
            // 
            // panelGeometry
            // 
            resources.ApplyResources(this.panelGeometry, "panelGeometry");
            this.panelGeometry.Controls.Add(this.label2);
            this.panelGeometry.Controls.Add(this.Link_ArLastCalibrationGeometry_E);
            this.panelGeometry.Name = "panelGeometry";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ArLastCalibrationGeometry_E
            // 
            resources.ApplyResources(this.Link_ArLastCalibrationGeometry_E, "Link_ArLastCalibrationGeometry_E");
            this.Link_ArLastCalibrationGeometry_E.Name = "Link_ArLastCalibrationGeometry_E";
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
            this.panelMain.Controls.Add(this.panelDHRGeometry);
            this.panelMain.Name = "panelMain";
            // 
            // panelDHRGeometry
            // 
            resources.ApplyResources(this.panelDHRGeometry, "panelDHRGeometry");
            this.panelDHRGeometry.Controls.Add(this.label3);
            this.panelDHRGeometry.Controls.Add(this.buttonGoToGeometry);
            this.panelDHRGeometry.Name = "panelDHRGeometry";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonGoToGeometry
            // 
            resources.ApplyResources(this.buttonGoToGeometry, "buttonGoToGeometry");
            this.buttonGoToGeometry.Name = "buttonGoToGeometry";
            this.buttonGoToGeometry.UseVisualStyleBackColor = true;
            this.buttonGoToGeometry.Click += new System.EventHandler(this.ButtonGoToGeometryClick);
            // 
            // RotationalMappingSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "RotationalMappingSection";
            this.Load += new System.EventHandler(this.RotationalMappingSectionLoad);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.panelLocalValues.ResumeLayout(false);
            this.panelLocalValues.PerformLayout();
            this.panelDate.ResumeLayout(false);
            this.panelDate.PerformLayout();
            this.panelGeometry.ResumeLayout(false);
            this.panelGeometry.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelDHRGeometry.ResumeLayout(false);
            this.panelDHRGeometry.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private CalroVex.Misc.CustomControls.ControlExpander controlExpander;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button calibrateButton;
        private CalroVex.InstrumentARUI.Panels.RotationalMappingControl rotationalMappingControl;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.FlowLayoutPanel panelLocalValues;
        private System.Windows.Forms.FlowLayoutPanel panelDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Link_ArLastCalibrationDate_E;
        private System.Windows.Forms.FlowLayoutPanel panelCalibration;
        private System.Windows.Forms.FlowLayoutPanel panelMain;
        private System.Windows.Forms.FlowLayoutPanel panelGeometry;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label Link_ArLastCalibrationGeometry_E;
        private System.Windows.Forms.FlowLayoutPanel panelDHRGeometry;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonGoToGeometry;
    }
}
