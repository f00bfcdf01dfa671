/*
 * Builds the parameter panel for an isothermal kinetics model: a model-type list beside a fixed
 * equation display, and m and n boxes that each have a Lock check box. Choosing the first list
 * entry hides the m row, and checking Lock makes the matching box read-only. The model constructor
 * attaches the model and selects the first entry, so the form opens with only the n row visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.Common.GeneralUI;


namespace CalroVex.CommonComponents.Analysis.Models.Kinetics {
    public partial class IsoCrystallizationKineticsInputParametersForm : AnalysisFormThermal , IAnalysisInputParametersForm{
        private IsoKineticsModel model;
        /// <summary>
        /// Collects the m and n boxes, in that order, when the model constructor runs; the
        /// parameterless constructor leaves it empty.
        /// </summary>
        private List<TextBox> textBoxes = new List<TextBox>();
        private IContainer components = null;

        public IsoCrystallizationKineticsInputParametersForm(IsoKineticsModel model)
            : base(model) {
            InitializeComponent();
            // Turned off so the form can be hosted as a child control inside another container.
            this.SetTopLevel(false);
            // Setting the index raises SelectedIndexChanged, so onModelChng runs here and hides
            // mPanel.
            modelCombo.SelectedIndex = 0;
            textBoxes.Add(mBox);
            textBoxes.Add(nBox);
            Attach(model);
            formatEquation();
        }
        public IsoCrystallizationKineticsInputParametersForm(): base() {
            InitializeComponent();
        }
        private void formatEquation() {
        }
        public void Attach(IsoKineticsModel m) {
            model = m;
            if (model != null) {
            }
        }


        /// <summary>
        /// Shared by both check boxes, so each change re-applies both lock states.
        /// </summary>
        private void onCheckLock(object sender, EventArgs e) {
            mBox.ReadOnly = mChk.Checked;
            nBox.ReadOnly = nChk.Checked;
        }
        private void onModelChng(object sender, EventArgs e) {
            // Only the first entry, Nth Order, hides the m row; Autocatalytic shows it.
            mPanel.Visible = modelCombo.SelectedIndex != 0;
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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.equationRtfBox = new System.Windows.Forms.RichTextBox();
            this.modelCombo = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.nPanel = new System.Windows.Forms.Panel();
            this.nBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nChk = new System.Windows.Forms.CheckBox();
            this.mPanel = new System.Windows.Forms.Panel();
            this.mBox = new System.Windows.Forms.TextBox();
            this.mChk = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.nPanel.SuspendLayout();
            this.mPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.Controls.Add(this.flowLayoutPanel1);
            this.groupBox1.Location = new System.Drawing.Point(5, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(559, 147);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "IsoThermal Kinetics Model";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.groupBox3);
            this.flowLayoutPanel1.Controls.Add(this.groupBox2);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 17);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(541, 111);
            this.flowLayoutPanel1.TabIndex = 12;
            // 
            // groupBox3
            // 
            this.groupBox3.AutoSize = true;
            this.groupBox3.Controls.Add(this.equationRtfBox);
            this.groupBox3.Controls.Add(this.modelCombo);
            this.groupBox3.Location = new System.Drawing.Point(3, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(312, 66);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Model type";
            // 
            // equationRtfBox
            // 
            this.equationRtfBox.BackColor = System.Drawing.SystemColors.Window;
            this.equationRtfBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.equationRtfBox.Location = new System.Drawing.Point(145, 19);
            this.equationRtfBox.Name = "equationRtfBox";
            this.equationRtfBox.ReadOnly = true;
            this.equationRtfBox.Size = new System.Drawing.Size(161, 28);
            this.equationRtfBox.TabIndex = 0;
            this.equationRtfBox.Text = "dC/dt = kC^m(1-c)^n";
            // 
            // modelCombo
            // 
            this.modelCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.modelCombo.FormattingEnabled = true;
            this.modelCombo.Items.AddRange(new object[] {
            "Nth Order",
            "Autocatalytic"});
            this.modelCombo.Location = new System.Drawing.Point(15, 26);
            this.modelCombo.Name = "modelCombo";
            this.modelCombo.Size = new System.Drawing.Size(115, 21);
            this.modelCombo.TabIndex = 2;
            this.modelCombo.SelectedIndexChanged += new System.EventHandler(this.onModelChng);
            // 
            // groupBox2
            // 
            this.groupBox2.AutoSize = true;
            this.groupBox2.Controls.Add(this.nPanel);
            this.groupBox2.Controls.Add(this.mPanel);
            this.groupBox2.Location = new System.Drawing.Point(321, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(214, 105);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Parameters";
            // 
            // nPanel
            // 
            this.nPanel.AutoSize = true;
            this.nPanel.Controls.Add(this.nBox);
            this.nPanel.Controls.Add(this.label3);
            this.nPanel.Controls.Add(this.nChk);
            this.nPanel.Location = new System.Drawing.Point(6, 51);
            this.nPanel.Name = "nPanel";
            this.nPanel.Size = new System.Drawing.Size(202, 35);
            this.nPanel.TabIndex = 13;
            // 
            // nBox
            // 
            this.nBox.Location = new System.Drawing.Point(43, 7);
            this.nBox.Name = "nBox";
            this.nBox.Size = new System.Drawing.Size(100, 20);
            this.nBox.TabIndex = 1;
            this.nBox.Text = "0.5";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(13, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "n";
            // 
            // nChk
            // 
            this.nChk.AutoSize = true;
            this.nChk.Location = new System.Drawing.Point(149, 9);
            this.nChk.Name = "nChk";
            this.nChk.Size = new System.Drawing.Size(50, 17);
            this.nChk.TabIndex = 10;
            this.nChk.Text = "Lock";
            this.nChk.UseVisualStyleBackColor = true;
            this.nChk.CheckedChanged += new System.EventHandler(this.onCheckLock);
            // 
            // mPanel
            // 
            this.mPanel.AutoSize = true;
            this.mPanel.Controls.Add(this.mBox);
            this.mPanel.Controls.Add(this.mChk);
            this.mPanel.Controls.Add(this.label2);
            this.mPanel.Location = new System.Drawing.Point(6, 12);
            this.mPanel.Name = "mPanel";
            this.mPanel.Size = new System.Drawing.Size(202, 35);
            this.mPanel.TabIndex = 12;
            // 
            // mBox
            // 
            this.mBox.Location = new System.Drawing.Point(43, 7);
            this.mBox.Name = "mBox";
            this.mBox.Size = new System.Drawing.Size(100, 20);
            this.mBox.TabIndex = 4;
            this.mBox.Text = "1.0";
            // 
            // mChk
            // 
            this.mChk.AutoSize = true;
            this.mChk.Location = new System.Drawing.Point(149, 9);
            this.mChk.Name = "mChk";
            this.mChk.Size = new System.Drawing.Size(50, 17);
            this.mChk.TabIndex = 9;
            this.mChk.Text = "Lock";
            this.mChk.UseVisualStyleBackColor = true;
            this.mChk.CheckedChanged += new System.EventHandler(this.onCheckLock);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "m";
            // 
            // IsoCrystallizationKineticsInputParametersForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(571, 156);
            this.Controls.Add(this.groupBox1);
            this.Name = "IsoCrystallizationKineticsInputParametersForm";
            this.Text = "Form1";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.nPanel.ResumeLayout(false);
            this.nPanel.PerformLayout();
            this.mPanel.ResumeLayout(false);
            this.mPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private GroupBox groupBox1;
        private TextBox mBox;
        private ComboBox modelCombo;
        private TextBox nBox;
        private RichTextBox equationRtfBox;
        private GroupBox groupBox3;
        private GroupBox groupBox2;
        private CheckBox nChk;
        private Label label3;
        private Label label2;
        private CheckBox mChk;
        private Panel nPanel;
        private Panel mPanel;
        private FlowLayoutPanel flowLayoutPanel1;
    }
}
