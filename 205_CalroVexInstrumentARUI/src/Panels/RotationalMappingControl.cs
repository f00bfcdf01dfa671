/*
 * A calibration panel for rotational mapping, built on CalibrationControlBase, that hands its
 * designer-built panelMain and errorProvider to the base class through overrides. UpdateControls
 * shows or hides the progress, information and options areas from the calibration handler's state,
 * and locks the two mapping editors while a run is active. A change to the Failed state opens a
 * failure notice under the rotational mapping title.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.FormHelper;
using System.Drawing;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;
using ColorConverter = System.Windows.Media.ColorConverter;

namespace CalroVex.InstrumentARUI.Panels
{
    using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

    public class RotationalMappingControl : CalibrationControlBase
    {
        #region Constructor

        public RotationalMappingControl()
        {
            InitializeComponent();
            DoDisposeCalibrationHandler = false;
        }

        /// <summary>
        /// Read only by UpdateControls, so a new value shows up at the next refresh and not at the
        /// moment it is set.
        /// </summary>
        public bool DoHideOptions
        {
            get;
            set;
        }


        #endregion

        #region Overridden

        protected override Panel MainPanel
        {
            get { return panelMain; }
        }

        protected override ErrorProvider ErrorProvider
        {
            get { return errorProvider; }
        }

        protected override void UpdateControls()
        {
            // The progress area appears only while a calibration runs.
            calibratingPanel.Visible = CalibrationHandler.IsCalibrating;
            // Tests a single bit of WhatToDisplay and ignores the others: 65 & 64 = 64 shows the
            // panel, while 63 & 64 = 0 hides it.
            informationPanel.Visible = (CalibrationHandler.WhatToDisplay & 64) != 0;

            // Both editors stay disabled during a run so the mapping type and iteration count
            // cannot change partway through.
            Link_BearingMappingType_E.Enabled = !CalibrationHandler.IsCalibrating;
            Link_ArRotationalMappingNumberOfIterations_E.Enabled = !CalibrationHandler.IsCalibrating;
            optionsGroupBox.Visible = !DoHideOptions;
        }

        protected override void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            base.OnCalibrationStateChanged(oldState, newState);

            // Checked after the base call; only Failed leads to any action, and every other state
            // passes through unchanged.
            if (CalibrationHandler != null)
            {
                switch (newState)
                {
                    case CalibratingState.Failed:
                        InformCalibrationFailed(Properties.Resources.RotationalMappingTitle, false);
                        break;
                }
            }
        }

        #endregion

        #region Dispose Logic

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container holds errorProvider, so the provider is disposed here before the
                // base cleanup runs.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalroVex.InstrumentARUI.Panels.RotationalMappingControl));
            this.calibrationInformationPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ArCalibrationTime_V = new System.Windows.Forms.Label();
            this.unitsTime = new System.Windows.Forms.Label();
            this.Link_ARProgress_P = new System.Windows.Forms.ProgressBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.Link_BearingMappingType_E = new System.Windows.Forms.ComboBox();
            this.Link_ArRotationalMappingNumberOfIterations_E = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.calibratingPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.informationPanel = new System.Windows.Forms.Panel();
            this.Link_StatusText1_E = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.optionsGroupBox = new System.Windows.Forms.GroupBox();
            this.Link_ARDoPromptRotationalMapping_E = new System.Windows.Forms.CheckBox();
            this.calibrationInformationPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArRotationalMappingNumberOfIterations_E)).BeginInit();
            this.calibratingPanel.SuspendLayout();
            this.informationPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelMain.SuspendLayout();
            this.optionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // calibrationInformationPanel
            // 
            resources.ApplyResources(this.calibrationInformationPanel, "calibrationInformationPanel");
            this.calibrationInformationPanel.Controls.Add(this.label2);
            this.calibrationInformationPanel.Controls.Add(this.Link_ArCalibrationTime_V);
            this.calibrationInformationPanel.Controls.Add(this.unitsTime);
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
            // unitsTime
            // 
            resources.ApplyResources(this.unitsTime, "unitsTime");
            this.unitsTime.Name = "unitsTime";
            // 
            // Link_ARProgress_P
            // 
            resources.ApplyResources(this.Link_ARProgress_P, "Link_ARProgress_P");
            this.Link_ARProgress_P.Name = "Link_ARProgress_P";
            this.Link_ARProgress_P.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.Link_BearingMappingType_E, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.Link_ArRotationalMappingNumberOfIterations_E, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.label6, 0, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // Link_BearingMappingType_E
            // 
            this.Link_BearingMappingType_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_BearingMappingType_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_BearingMappingType_E, "Link_BearingMappingType_E");
            this.Link_BearingMappingType_E.Name = "Link_BearingMappingType_E";
            // 
            // Link_ArRotationalMappingNumberOfIterations_E
            // 
            resources.ApplyResources(this.Link_ArRotationalMappingNumberOfIterations_E, "Link_ArRotationalMappingNumberOfIterations_E");
            this.Link_ArRotationalMappingNumberOfIterations_E.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.Link_ArRotationalMappingNumberOfIterations_E.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Link_ArRotationalMappingNumberOfIterations_E.Name = "Link_ArRotationalMappingNumberOfIterations_E";
            this.Link_ArRotationalMappingNumberOfIterations_E.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // calibratingPanel
            // 
            resources.ApplyResources(this.calibratingPanel, "calibratingPanel");
            this.calibratingPanel.Controls.Add(this.label3);
            this.calibratingPanel.Controls.Add(this.Link_ARProgress_P);
            this.calibratingPanel.Name = "calibratingPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // informationPanel
            // 
            resources.ApplyResources(this.informationPanel, "informationPanel");
            this.informationPanel.Controls.Add(this.Link_StatusText1_E);
            this.informationPanel.Name = "informationPanel";
            // 
            // Link_StatusText1_E
            // 
            resources.ApplyResources(this.Link_StatusText1_E, "Link_StatusText1_E");
            this.Link_StatusText1_E.Name = "Link_StatusText1_E";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.groupBox1);
            this.panelMain.Controls.Add(this.calibrationInformationPanel);
            this.panelMain.Controls.Add(this.calibratingPanel);
            this.panelMain.Controls.Add(this.informationPanel);
            this.panelMain.Controls.Add(this.optionsGroupBox);
            this.panelMain.Name = "panelMain";
            // 
            // optionsGroupBox
            // 
            resources.ApplyResources(this.optionsGroupBox, "optionsGroupBox");
            this.optionsGroupBox.Controls.Add(this.Link_ARDoPromptRotationalMapping_E);
            this.optionsGroupBox.Name = "optionsGroupBox";
            this.optionsGroupBox.TabStop = false;
            // 
            // Link_ARDoPromptRotationalMapping_E
            // 
            resources.ApplyResources(this.Link_ARDoPromptRotationalMapping_E, "Link_ARDoPromptRotationalMapping_E");
            this.Link_ARDoPromptRotationalMapping_E.Name = "Link_ARDoPromptRotationalMapping_E";
            this.Link_ARDoPromptRotationalMapping_E.UseVisualStyleBackColor = true;
            // 
            // RotationalMappingControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Name = "RotationalMappingControl";
            this.calibrationInformationPanel.ResumeLayout(false);
            this.calibrationInformationPanel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArRotationalMappingNumberOfIterations_E)).EndInit();
            this.calibratingPanel.ResumeLayout(false);
            this.calibratingPanel.PerformLayout();
            this.informationPanel.ResumeLayout(false);
            this.informationPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.optionsGroupBox.ResumeLayout(false);
            this.optionsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Member Variables

        private System.Windows.Forms.FlowLayoutPanel calibrationInformationPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label Link_ArCalibrationTime_V;
        private System.Windows.Forms.Label unitsTime;
        private System.Windows.Forms.ProgressBar Link_ARProgress_P;
        private System.Windows.Forms.FlowLayoutPanel calibratingPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox Link_BearingMappingType_E;
        /// <summary>
        /// The designer limits this to 1–10 and starts it at 2.
        /// </summary>
        private System.Windows.Forms.NumericUpDown Link_ArRotationalMappingNumberOfIterations_E;
        private System.Windows.Forms.Panel informationPanel;
        private System.Windows.Forms.Label Link_StatusText1_E;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.FlowLayoutPanel panelMain;
        private System.Windows.Forms.GroupBox optionsGroupBox;
        private System.Windows.Forms.CheckBox Link_ARDoPromptRotationalMapping_E;
        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
