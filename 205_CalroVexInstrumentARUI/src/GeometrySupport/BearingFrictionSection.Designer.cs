namespace CalroVex.InstrumentARUI.GeometrySupport
{
    partial class BearingFrictionSection
    {
        private System.Windows.Forms.FlowLayoutPanel panelCurrentValues;
        private System.Windows.Forms.Label labelCurrentValue;
        private System.Windows.Forms.Label Link_BearingFriction_E;
        private System.Windows.Forms.Label Link_BearingFriction_U;
        private CalroVex.Misc.CustomControls.ControlExpander controlExpander;
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.FlowLayoutPanel panelCalibration;
        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button calibrateButton;
        private CalroVex.InstrumentARUI.Panels.BearingFrictionCalibrationControl bearingFrictionCalibrationControl1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.FlowLayoutPanel panelDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Link_ARGeometryBearingFrictionCalibrationDate_E;
        private System.Windows.Forms.FlowLayoutPanel panelMain;
        private System.Windows.Forms.FlowLayoutPanel panelLocalValues;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BearingFrictionSection));
            this.panelCurrentValues = new System.Windows.Forms.FlowLayoutPanel();
            this.labelCurrentValue = new System.Windows.Forms.Label();
            this.Link_BearingFriction_E = new System.Windows.Forms.Label();
            this.Link_BearingFriction_U = new System.Windows.Forms.Label();
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.bearingFrictionCalibrationControl1 = new CalroVex.InstrumentARUI.Panels.BearingFrictionCalibrationControl();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.acceptButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.panelDate = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_ARGeometryBearingFrictionCalibrationDate_E = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.panelLocalValues = new System.Windows.Forms.FlowLayoutPanel();
            this.panelCurrentValues.SuspendLayout();
            this.panelCalibration.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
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
            this.panelCurrentValues.Controls.Add(this.Link_BearingFriction_E);
            this.panelCurrentValues.Controls.Add(this.Link_BearingFriction_U);
            this.panelCurrentValues.Name = "panelCurrentValues";
            // 
            // labelCurrentValue
            // 
            resources.ApplyResources(this.labelCurrentValue, "labelCurrentValue");
            this.labelCurrentValue.Name = "labelCurrentValue";
            // 
            // Link_BearingFriction_E
            // 
            resources.ApplyResources(this.Link_BearingFriction_E, "Link_BearingFriction_E");
            this.Link_BearingFriction_E.Name = "Link_BearingFriction_E";
            // 
            // Link_BearingFriction_U
            // 
            resources.ApplyResources(this.Link_BearingFriction_U, "Link_BearingFriction_U");
            this.Link_BearingFriction_U.Name = "Link_BearingFriction_U";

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
            this.panelCalibration.Controls.Add(this.bearingFrictionCalibrationControl1);
            this.panelCalibration.Controls.Add(this.buttonsPanel);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // bearingFrictionCalibrationControl1
            // 
            resources.ApplyResources(this.bearingFrictionCalibrationControl1, "bearingFrictionCalibrationControl1");
            this.bearingFrictionCalibrationControl1.CalibrationHandler = null;
            this.bearingFrictionCalibrationControl1.Name = "bearingFrictionCalibrationControl1";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.flowLayoutPanel1);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.calibrateButton);
            this.flowLayoutPanel1.Controls.Add(this.acceptButton);
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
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
            // panelDate
            // 
            resources.ApplyResources(this.panelDate, "panelDate");
            this.panelDate.Controls.Add(this.label1);
            this.panelDate.Controls.Add(this.Link_ARGeometryBearingFrictionCalibrationDate_E);
            this.panelDate.Name = "panelDate";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_ARGeometryBearingFrictionCalibrationDate_E
            // 
            resources.ApplyResources(this.Link_ARGeometryBearingFrictionCalibrationDate_E, "Link_ARGeometryBearingFrictionCalibrationDate_E");
            this.Link_ARGeometryBearingFrictionCalibrationDate_E.Name = "Link_ARGeometryBearingFrictionCalibrationDate_E";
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
            this.panelLocalValues.Name = "panelLocalValues";
            // 
            // BearingFrictionSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "BearingFrictionSection";
            this.Load += new System.EventHandler(this.BearingFrictionSection2Load);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelCurrentValues.ResumeLayout(false);
            this.panelCurrentValues.PerformLayout();
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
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
