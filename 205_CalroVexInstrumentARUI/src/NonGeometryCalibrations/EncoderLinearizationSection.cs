/*
 * Builds the section's designer layout. An expander is attached to the calibration panel, and a
 * table holds a before-calibration notice, a status label and a grid of average and peak error
 * labels. A calibrate button sits below. The constructor passes the expander and error provider to
 * the base class, and MasterForm exposes the main panel.
 */
#region using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Misc.CustomControls;

#endregion using directives

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    public partial class EncoderLinearizationSection : ArCalibrationSectionBase
    {
        private ControlExpander controlExpander;
        private FlowLayoutPanel panelMain;
        private FlowLayoutPanel panelCalibration;
        private Panel resultsPanel;
        private GroupBox resultsGroupBox;
        private TableLayoutPanel resultsValuesPanel;
        private Label Link_ARAverageError_D;
        private Label Link_ARAverageError_E;
        private Label Link_ARAverageError_U;
        private Label Link_ARPeakError_D;
        private Label Link_ARPeakError_E;
        private Label Link_ARPeakError_U;
        private FlowLayoutPanel buttonsPanel;
        private Button calibrateButton;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel statusPanel;
        private Label Link_StatusText1_E;
        private GroupBox groupBoxBeforeCalibration;
        private Label label4;
        private Label label1;
        private Label label2;
        private ErrorProvider errorProvider;
        private Label label3;
        private IContainer components = null;

        #region Construction and Destruction

        public EncoderLinearizationSection()
        {
            InitializeComponent();

            // This must follow InitializeComponent, since both fields are null until it creates
            // them.
            Expander = controlExpander;
            ErrorProvider = errorProvider;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null ) )
            {
                // The components container owns the error provider, so disposing it releases that
                // too.
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        protected override Control MasterForm { get { return panelMain; } }

        #endregion Construction and Destruction

        /// <summary>
        /// Each container's SuspendLayout is paired with a ResumeLayout and PerformLayout at the
        /// end. ApplyResources takes texts, sizes and positions from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncoderLinearizationSection));
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxBeforeCalibration = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.statusPanel = new System.Windows.Forms.Panel();
            this.Link_StatusText1_E = new System.Windows.Forms.Label();
            this.resultsPanel = new System.Windows.Forms.Panel();
            this.resultsGroupBox = new System.Windows.Forms.GroupBox();
            this.resultsValuesPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ARAverageError_D = new System.Windows.Forms.Label();
            this.Link_ARAverageError_E = new System.Windows.Forms.Label();
            this.Link_ARAverageError_U = new System.Windows.Forms.Label();
            this.Link_ARPeakError_D = new System.Windows.Forms.Label();
            this.Link_ARPeakError_E = new System.Windows.Forms.Label();
            this.Link_ARPeakError_U = new System.Windows.Forms.Label();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelCalibration.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxBeforeCalibration.SuspendLayout();
            this.statusPanel.SuspendLayout();
            this.resultsPanel.SuspendLayout();
            this.resultsGroupBox.SuspendLayout();
            this.resultsValuesPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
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
            this.panelCalibration.Controls.Add(this.tableLayoutPanel1);
            this.panelCalibration.Controls.Add(this.buttonsPanel);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBoxBeforeCalibration, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.statusPanel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.resultsPanel, 0, 7);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBoxBeforeCalibration
            // 
            resources.ApplyResources(this.groupBoxBeforeCalibration, "groupBoxBeforeCalibration");
            this.groupBoxBeforeCalibration.Controls.Add(this.label3);
            this.groupBoxBeforeCalibration.Controls.Add(this.label2);
            this.groupBoxBeforeCalibration.Controls.Add(this.label4);
            this.groupBoxBeforeCalibration.Controls.Add(this.label1);
            this.groupBoxBeforeCalibration.Name = "groupBoxBeforeCalibration";
            this.groupBoxBeforeCalibration.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // statusPanel
            // 
            resources.ApplyResources(this.statusPanel, "statusPanel");
            this.statusPanel.Controls.Add(this.Link_StatusText1_E);
            this.statusPanel.Name = "statusPanel";
            // 
            // Link_StatusText1_E
            // 
            resources.ApplyResources(this.Link_StatusText1_E, "Link_StatusText1_E");
            this.Link_StatusText1_E.Name = "Link_StatusText1_E";
            // 
            // resultsPanel
            // 
            resources.ApplyResources(this.resultsPanel, "resultsPanel");
            this.resultsPanel.Controls.Add(this.resultsGroupBox);
            this.resultsPanel.Name = "resultsPanel";
            // 
            // resultsGroupBox
            // 
            resources.ApplyResources(this.resultsGroupBox, "resultsGroupBox");
            this.resultsGroupBox.Controls.Add(this.resultsValuesPanel);
            this.resultsGroupBox.Name = "resultsGroupBox";
            this.resultsGroupBox.TabStop = false;
            // 
            // resultsValuesPanel
            // 
            resources.ApplyResources(this.resultsValuesPanel, "resultsValuesPanel");
            this.resultsValuesPanel.Controls.Add(this.Link_ARAverageError_D, 0, 0);
            this.resultsValuesPanel.Controls.Add(this.Link_ARAverageError_E, 1, 0);
            this.resultsValuesPanel.Controls.Add(this.Link_ARAverageError_U, 2, 0);
            this.resultsValuesPanel.Controls.Add(this.Link_ARPeakError_D, 0, 1);
            this.resultsValuesPanel.Controls.Add(this.Link_ARPeakError_E, 1, 1);
            this.resultsValuesPanel.Controls.Add(this.Link_ARPeakError_U, 2, 1);
            this.resultsValuesPanel.Name = "resultsValuesPanel";
            // 
            // Link_ARAverageError_D
            // 
            resources.ApplyResources(this.Link_ARAverageError_D, "Link_ARAverageError_D");
            this.Link_ARAverageError_D.Name = "Link_ARAverageError_D";
            // 
            // Link_ARAverageError_E
            // 
            resources.ApplyResources(this.Link_ARAverageError_E, "Link_ARAverageError_E");
            this.Link_ARAverageError_E.Name = "Link_ARAverageError_E";
            // 
            // Link_ARAverageError_U
            // 
            resources.ApplyResources(this.Link_ARAverageError_U, "Link_ARAverageError_U");
            this.Link_ARAverageError_U.Name = "Link_ARAverageError_U";
            // 
            // Link_ARPeakError_D
            // 
            resources.ApplyResources(this.Link_ARPeakError_D, "Link_ARPeakError_D");
            this.Link_ARPeakError_D.Name = "Link_ARPeakError_D";
            // 
            // Link_ARPeakError_E
            // 
            resources.ApplyResources(this.Link_ARPeakError_E, "Link_ARPeakError_E");
            this.Link_ARPeakError_E.Name = "Link_ARPeakError_E";
            // 
            // Link_ARPeakError_U
            // 
            resources.ApplyResources(this.Link_ARPeakError_U, "Link_ARPeakError_U");
            this.Link_ARPeakError_U.Name = "Link_ARPeakError_U";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.calibrateButton);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // calibrateButton
            // 
            resources.ApplyResources(this.calibrateButton, "calibrateButton");
            this.calibrateButton.Name = "calibrateButton";
            this.calibrateButton.UseVisualStyleBackColor = true;
            this.calibrateButton.Click += new System.EventHandler(this.CalibrateButtonClick);
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.controlExpander);
            this.panelMain.Controls.Add(this.panelCalibration);
            this.panelMain.Name = "panelMain";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // EncoderLinearizationSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "EncoderLinearizationSection";
            this.Load += new System.EventHandler(this.EncoderLinearizationSectionLoad);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxBeforeCalibration.ResumeLayout(false);
            this.groupBoxBeforeCalibration.PerformLayout();
            this.statusPanel.ResumeLayout(false);
            this.statusPanel.PerformLayout();
            this.resultsPanel.ResumeLayout(false);
            this.resultsPanel.PerformLayout();
            this.resultsGroupBox.ResumeLayout(false);
            this.resultsGroupBox.PerformLayout();
            this.resultsValuesPanel.ResumeLayout(false);
            this.resultsValuesPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
