/*
 * Builds the input panel for crystallization kinetics and keeps its optional sub-panels in step
 * with two drop-down lists. The model constructor builds the controls and attaches the model. It
 * then runs both selection handlers once, so visibility matches the selections already present.
 * After that, SelectedIndexChanged on each list calls the same handlers. Each handler casts the
 * list's selected index straight to an enum, so the item order in InitializeComponent must stay
 * aligned with the enum values.
 */
using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics {
    public sealed partial class CrystallizationKineticsInputParametersForm : AnalysisFormThermal, IAnalysisInputParametersForm {
        private System.ComponentModel.IContainer components = null;

        public CrystallizationKineticsInputParametersForm(KineticsCrystallizationModel model)
            : base(model) {
            InitializeComponent();
            attachModel();
            // Called with null arguments, which the handlers never read, to apply visibility
            // before any user change raises the event.
            onConvOutputChng(null,null);
            onCalcModeChng(null,null);
        }

        /// <summary>
        /// Builds the controls only; no model is attached and panel visibility stays as
        /// InitializeComponent left it.
        /// </summary>
        public CrystallizationKineticsInputParametersForm():base(){
            InitializeComponent();
        }

        private void onConvOutputChng(object sender, EventArgs e) {
            ConvOutputMode om = (ConvOutputMode)ConversionStepType.SelectedIndex;
            // convPanel and its conversion-level box show only for the two conversion-level output
            // modes; every other output type hides them.
            convPanel.Visible = om == ConvOutputMode.RampConv || om == ConvOutputMode.IsoConv;
        }
        private void onCalcModeChng(object sender, EventArgs e) {
            CrystallizationCalcMode cm = (CrystallizationCalcMode)this.CrystallizationCalcMode.SelectedIndex;
            enthalpyPanel.Visible = cm == CalroVex.CommonComponents.Analysis.Models.Kinetics.CrystallizationCalcMode.Enthalpy;
            // enthalpyPanel and rangePanel sit at the same location, so at most one of them shows;
            // any other mode, such as None, hides both.
            rangePanel.Visible = cm == CalroVex.CommonComponents.Analysis.Models.Kinetics.CrystallizationCalcMode.FromLimits;
        }
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.convPanel = new System.Windows.Forms.Panel();
            this.ReferenceConversion = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ConversionStepType = new System.Windows.Forms.ComboBox();
            this.isoConvRangePanel = new System.Windows.Forms.Panel();
            this.rangePanel = new System.Windows.Forms.Panel();
            this.CrystallinityManimumLbl = new System.Windows.Forms.Label();
            this.CrystallinityMaximum = new System.Windows.Forms.TextBox();
            this.CrystallinityMaximumLbl = new System.Windows.Forms.Label();
            this.CrystallinityMinimum = new System.Windows.Forms.TextBox();
            this.enthalpyPanel = new System.Windows.Forms.Panel();
            this.CrystallizationEnthalpy = new System.Windows.Forms.TextBox();
            this.CrystallizationEnthalpyLbl = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.CrystallizationCalcMode = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.convPanel.SuspendLayout();
            this.isoConvRangePanel.SuspendLayout();
            this.rangePanel.SuspendLayout();
            this.enthalpyPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.isoConvRangePanel);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(602, 142);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Crystallization Kinetics";
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.convPanel);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.ConversionStepType);
            this.panel1.Location = new System.Drawing.Point(330, 20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 100);
            this.panel1.TabIndex = 21;
            // 
            // convPanel
            // 
            this.convPanel.AutoSize = true;
            this.convPanel.Controls.Add(this.ReferenceConversion);
            this.convPanel.Controls.Add(this.label2);
            this.convPanel.Location = new System.Drawing.Point(20, 34);
            this.convPanel.Name = "convPanel";
            this.convPanel.Size = new System.Drawing.Size(192, 31);
            this.convPanel.TabIndex = 11;
            // 
            // ReferenceConversion
            // 
            this.ReferenceConversion.Location = new System.Drawing.Point(94, 3);
            this.ReferenceConversion.Name = "ReferenceConversion";
            this.ReferenceConversion.Size = new System.Drawing.Size(86, 20);
            this.ReferenceConversion.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(3, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Conversion level";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(6, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Output Type";
            // 
            // ConversionStepType
            // 
            this.ConversionStepType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ConversionStepType.FormattingEnabled = true;
            this.ConversionStepType.Items.AddRange(new object[] {
            "Iso at Average",
            "Iso at Conversion level",
            "Average Ramp rate",
            "Ramp at Conversion level"});
            this.ConversionStepType.Location = new System.Drawing.Point(89, 10);
            this.ConversionStepType.Name = "ConversionStepType";
            this.ConversionStepType.Size = new System.Drawing.Size(140, 21);
            this.ConversionStepType.TabIndex = 8;
            this.ConversionStepType.SelectedIndexChanged += new System.EventHandler(this.onConvOutputChng);
            // 
            // isoConvRangePanel
            // 
            this.isoConvRangePanel.AutoSize = true;
            this.isoConvRangePanel.BackColor = System.Drawing.SystemColors.Window;
            this.isoConvRangePanel.Controls.Add(this.rangePanel);
            this.isoConvRangePanel.Controls.Add(this.enthalpyPanel);
            this.isoConvRangePanel.Controls.Add(this.label3);
            this.isoConvRangePanel.Controls.Add(this.CrystallizationCalcMode);
            this.isoConvRangePanel.Location = new System.Drawing.Point(24, 20);
            this.isoConvRangePanel.Margin = new System.Windows.Forms.Padding(2);
            this.isoConvRangePanel.Name = "isoConvRangePanel";
            this.isoConvRangePanel.Size = new System.Drawing.Size(301, 100);
            this.isoConvRangePanel.TabIndex = 18;
            // 
            // rangePanel
            // 
            this.rangePanel.AutoSize = true;
            this.rangePanel.Controls.Add(this.CrystallinityManimumLbl);
            this.rangePanel.Controls.Add(this.CrystallinityMaximum);
            this.rangePanel.Controls.Add(this.CrystallinityMaximumLbl);
            this.rangePanel.Controls.Add(this.CrystallinityMinimum);
            this.rangePanel.Location = new System.Drawing.Point(20, 34);
            this.rangePanel.Name = "rangePanel";
            this.rangePanel.Size = new System.Drawing.Size(236, 55);
            this.rangePanel.TabIndex = 15;
            // 
            // CrystallinityManimumLbl
            // 
            this.CrystallinityManimumLbl.AutoSize = true;
            this.CrystallinityManimumLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CrystallinityManimumLbl.Location = new System.Drawing.Point(3, 6);
            this.CrystallinityManimumLbl.Name = "CrystallinityManimumLbl";
            this.CrystallinityManimumLbl.Size = new System.Drawing.Size(101, 13);
            this.CrystallinityManimumLbl.TabIndex = 13;
            this.CrystallinityManimumLbl.Text = "Minimum crystallinity";
            // 
            // CrystallinityMaximum
            // 
            this.CrystallinityMaximum.Location = new System.Drawing.Point(116, 29);
            this.CrystallinityMaximum.Name = "CrystallinityMaximum";
            this.CrystallinityMaximum.Size = new System.Drawing.Size(86, 20);
            this.CrystallinityMaximum.TabIndex = 1;
            // 
            // CrystallinityMaximumLbl
            // 
            this.CrystallinityMaximumLbl.AutoSize = true;
            this.CrystallinityMaximumLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CrystallinityMaximumLbl.Location = new System.Drawing.Point(3, 32);
            this.CrystallinityMaximumLbl.Name = "CrystallinityMaximumLbl";
            this.CrystallinityMaximumLbl.Size = new System.Drawing.Size(104, 13);
            this.CrystallinityMaximumLbl.TabIndex = 0;
            this.CrystallinityMaximumLbl.Text = "Maximum crystallinity";
            // 
            // CrystallinityMinimum
            // 
            this.CrystallinityMinimum.Location = new System.Drawing.Point(116, 3);
            this.CrystallinityMinimum.Name = "CrystallinityMinimum";
            this.CrystallinityMinimum.Size = new System.Drawing.Size(86, 20);
            this.CrystallinityMinimum.TabIndex = 12;
            // 
            // enthalpyPanel
            // 
            this.enthalpyPanel.AutoSize = true;
            this.enthalpyPanel.Controls.Add(this.CrystallizationEnthalpy);
            this.enthalpyPanel.Controls.Add(this.CrystallizationEnthalpyLbl);
            this.enthalpyPanel.Location = new System.Drawing.Point(20, 34);
            this.enthalpyPanel.Name = "enthalpyPanel";
            this.enthalpyPanel.Size = new System.Drawing.Size(236, 32);
            this.enthalpyPanel.TabIndex = 14;
            // 
            // CrystallizationEnthalpy
            // 
            this.CrystallizationEnthalpy.Location = new System.Drawing.Point(116, 3);
            this.CrystallizationEnthalpy.Name = "CrystallizationEnthalpy";
            this.CrystallizationEnthalpy.Size = new System.Drawing.Size(86, 20);
            this.CrystallizationEnthalpy.TabIndex = 4;
            // 
            // CrystallizationEnthalpyLbl
            // 
            this.CrystallizationEnthalpyLbl.AutoSize = true;
            this.CrystallizationEnthalpyLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CrystallizationEnthalpyLbl.Location = new System.Drawing.Point(3, 6);
            this.CrystallizationEnthalpyLbl.Name = "CrystallizationEnthalpyLbl";
            this.CrystallizationEnthalpyLbl.Size = new System.Drawing.Size(107, 13);
            this.CrystallizationEnthalpyLbl.TabIndex = 3;
            this.CrystallizationEnthalpyLbl.Text = "Heat of crystallization";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(6, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Crystallinity Calculation";
            // 
            // CrystallizationCalcMode
            // 
            this.CrystallizationCalcMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CrystallizationCalcMode.FormattingEnabled = true;
            this.CrystallizationCalcMode.Items.AddRange(new object[] {
            "None",
            "From maximum",
            "From enthalpy"});
            this.CrystallizationCalcMode.Location = new System.Drawing.Point(137, 10);
            this.CrystallizationCalcMode.Name = "CrystallizationCalcMode";
            this.CrystallizationCalcMode.Size = new System.Drawing.Size(121, 21);
            this.CrystallizationCalcMode.TabIndex = 10;
            this.CrystallizationCalcMode.SelectedIndexChanged += new System.EventHandler(this.onCalcModeChng);
            // 
            // CrystallizationKineticsInputParametersForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(634, 190);
            this.Controls.Add(this.groupBox1);
            this.Name = "CrystallizationKineticsInputParametersForm";
            this.Text = "Form1";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.convPanel.ResumeLayout(false);
            this.convPanel.PerformLayout();
            this.isoConvRangePanel.ResumeLayout(false);
            this.isoConvRangePanel.PerformLayout();
            this.rangePanel.ResumeLayout(false);
            this.rangePanel.PerformLayout();
            this.enthalpyPanel.ResumeLayout(false);
            this.enthalpyPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GroupBox groupBox1;
        private Panel isoConvRangePanel;
        private Label CrystallinityMaximumLbl;
        private TextBox CrystallinityMaximum;
        private Label CrystallizationEnthalpyLbl;
        private TextBox CrystallizationEnthalpy;
        private Label CrystallinityManimumLbl;
        private TextBox CrystallinityMinimum;
        private Label label3;
        private ComboBox CrystallizationCalcMode;
        private Panel panel1;
        private Panel convPanel;
        private TextBox ReferenceConversion;
        private Label label2;
        private Label label1;
        private ComboBox ConversionStepType;
        private Panel rangePanel;
        private Panel enthalpyPanel;
    }
}
