namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    partial class ModelFreeKineticsTransformForm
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelFreeKineticsTransformForm));
            this.ConvMasterPanel = new System.Windows.Forms.Panel();
            this.isoConvPanel = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.isoConvRangePanel = new System.Windows.Forms.Panel();
            this.rampRangeStringBox = new System.Windows.Forms.TextBox();
            this.rateIncrUnitsLbl = new System.Windows.Forms.Label();
            this.rateMaxUnitsLbl = new System.Windows.Forms.Label();
            this.rateMinUnitsLbl = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lowerRateBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.upperRateBox = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.rateIncrBox = new System.Windows.Forms.TextBox();
            this.sourceChk = new System.Windows.Forms.CheckBox();
            this.rateChk = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.isoThermRangePanel = new System.Windows.Forms.Panel();
            this.tempRangeStringBox = new System.Windows.Forms.TextBox();
            this.tempIncrUnitsLbl = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lowerTempBox = new System.Windows.Forms.TextBox();
            this.tempMinUnitsLbl = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.upperTempBox = new System.Windows.Forms.TextBox();
            this.tempMaxUnitsLbl = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tempIncrBox = new System.Windows.Forms.TextBox();
            this.tempChk = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.upperConvLbl = new System.Windows.Forms.Label();
            this.lowerConvLbl = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.numIntervalsBox = new System.Windows.Forms.TextBox();
            this.lowerConvBox = new System.Windows.Forms.TextBox();
            this.upperConvBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.labelUserVariablesHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.isoThermPanel = new System.Windows.Forms.Panel();
            this.isoThermTempPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.tempBox = new System.Windows.Forms.TextBox();
            this.tempUnitsLbl = new System.Windows.Forms.Label();
            this.isoThermModePanel = new System.Windows.Forms.Panel();
            this.isothermModeCombo = new System.Windows.Forms.ComboBox();
            this.modeLabel = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.ConvMasterPanel.SuspendLayout();
            this.isoConvPanel.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.isoConvRangePanel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.isoThermRangePanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.isoThermPanel.SuspendLayout();
            this.isoThermTempPanel.SuspendLayout();
            this.isoThermModePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ConvMasterPanel
            // 
            resources.ApplyResources(this.ConvMasterPanel, "ConvMasterPanel");
            this.ConvMasterPanel.BackColor = System.Drawing.SystemColors.Window;
            this.ConvMasterPanel.BackgroundImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisHeader;
            this.ConvMasterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ConvMasterPanel.Controls.Add(this.isoConvPanel);
            this.ConvMasterPanel.Controls.Add(this.labelUserVariablesHeader);
            this.ConvMasterPanel.Controls.Add(this.pictureBox1);
            this.ConvMasterPanel.Controls.Add(this.isoThermPanel);
            this.ConvMasterPanel.Name = "ConvMasterPanel";
            // 
            // isoConvPanel
            // 
            resources.ApplyResources(this.isoConvPanel, "isoConvPanel");
            this.isoConvPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.isoConvPanel.Controls.Add(this.groupBox3);
            this.isoConvPanel.Controls.Add(this.groupBox2);
            this.isoConvPanel.Controls.Add(this.groupBox1);
            this.isoConvPanel.Name = "isoConvPanel";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.flowLayoutPanel1);
            this.groupBox3.Controls.Add(this.isoConvRangePanel);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // isoConvRangePanel
            // 
            resources.ApplyResources(this.isoConvRangePanel, "isoConvRangePanel");
            this.isoConvRangePanel.BackColor = System.Drawing.SystemColors.Window;
            this.isoConvRangePanel.Controls.Add(this.tableLayoutPanel3);
            this.isoConvRangePanel.Controls.Add(this.label4);
            this.isoConvRangePanel.Name = "isoConvRangePanel";
            // 
            // rampRangeStringBox
            // 
            this.rampRangeStringBox.BackColor = System.Drawing.SystemColors.Window;
            this.rampRangeStringBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel3.SetColumnSpan(this.rampRangeStringBox, 3);
            resources.ApplyResources(this.rampRangeStringBox, "rampRangeStringBox");
            this.rampRangeStringBox.Name = "rampRangeStringBox";
            this.rampRangeStringBox.ReadOnly = true;
            this.rampRangeStringBox.TabStop = false;
            // 
            // rateIncrUnitsLbl
            // 
            resources.ApplyResources(this.rateIncrUnitsLbl, "rateIncrUnitsLbl");
            this.rateIncrUnitsLbl.Name = "rateIncrUnitsLbl";
            // 
            // rateMaxUnitsLbl
            // 
            resources.ApplyResources(this.rateMaxUnitsLbl, "rateMaxUnitsLbl");
            this.rateMaxUnitsLbl.Name = "rateMaxUnitsLbl";
            // 
            // rateMinUnitsLbl
            // 
            resources.ApplyResources(this.rateMinUnitsLbl, "rateMinUnitsLbl");
            this.rateMinUnitsLbl.Name = "rateMinUnitsLbl";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lowerRateBox
            // 
            resources.ApplyResources(this.lowerRateBox, "lowerRateBox");
            this.lowerRateBox.Name = "lowerRateBox";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // upperRateBox
            // 
            resources.ApplyResources(this.upperRateBox, "upperRateBox");
            this.upperRateBox.Name = "upperRateBox";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // rateIncrBox
            // 
            resources.ApplyResources(this.rateIncrBox, "rateIncrBox");
            this.rateIncrBox.Name = "rateIncrBox";
            // 
            // sourceChk
            // 
            resources.ApplyResources(this.sourceChk, "sourceChk");
            this.sourceChk.Name = "sourceChk";
            this.sourceChk.UseVisualStyleBackColor = true;
            // 
            // rateChk
            // 
            resources.ApplyResources(this.rateChk, "rateChk");
            this.rateChk.Name = "rateChk";
            this.rateChk.UseVisualStyleBackColor = true;
            this.rateChk.CheckedChanged += new System.EventHandler(this.onRateChkChng);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.isoThermRangePanel);
            this.groupBox2.Controls.Add(this.tempChk);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // isoThermRangePanel
            // 
            resources.ApplyResources(this.isoThermRangePanel, "isoThermRangePanel");
            this.isoThermRangePanel.BackColor = System.Drawing.SystemColors.Window;
            this.isoThermRangePanel.Controls.Add(this.tableLayoutPanel2);
            this.isoThermRangePanel.Name = "isoThermRangePanel";
            // 
            // tempRangeStringBox
            // 
            this.tempRangeStringBox.BackColor = System.Drawing.SystemColors.Window;
            this.tempRangeStringBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel2.SetColumnSpan(this.tempRangeStringBox, 4);
            resources.ApplyResources(this.tempRangeStringBox, "tempRangeStringBox");
            this.tempRangeStringBox.Name = "tempRangeStringBox";
            this.tempRangeStringBox.ReadOnly = true;
            this.tempRangeStringBox.TabStop = false;
            // 
            // tempIncrUnitsLbl
            // 
            resources.ApplyResources(this.tempIncrUnitsLbl, "tempIncrUnitsLbl");
            this.tempIncrUnitsLbl.Name = "tempIncrUnitsLbl";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // lowerTempBox
            // 
            resources.ApplyResources(this.lowerTempBox, "lowerTempBox");
            this.lowerTempBox.Name = "lowerTempBox";
            // 
            // tempMinUnitsLbl
            // 
            resources.ApplyResources(this.tempMinUnitsLbl, "tempMinUnitsLbl");
            this.tempMinUnitsLbl.Name = "tempMinUnitsLbl";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // upperTempBox
            // 
            resources.ApplyResources(this.upperTempBox, "upperTempBox");
            this.upperTempBox.Name = "upperTempBox";
            // 
            // tempMaxUnitsLbl
            // 
            resources.ApplyResources(this.tempMaxUnitsLbl, "tempMaxUnitsLbl");
            this.tempMaxUnitsLbl.Name = "tempMaxUnitsLbl";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tempIncrBox
            // 
            resources.ApplyResources(this.tempIncrBox, "tempIncrBox");
            this.tempIncrBox.Name = "tempIncrBox";
            // 
            // tempChk
            // 
            resources.ApplyResources(this.tempChk, "tempChk");
            this.tempChk.Name = "tempChk";
            this.tempChk.UseVisualStyleBackColor = true;
            this.tempChk.CheckedChanged += new System.EventHandler(this.onTempChkChng);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // upperConvLbl
            // 
            resources.ApplyResources(this.upperConvLbl, "upperConvLbl");
            this.upperConvLbl.Name = "upperConvLbl";
            // 
            // lowerConvLbl
            // 
            resources.ApplyResources(this.lowerConvLbl, "lowerConvLbl");
            this.lowerConvLbl.Name = "lowerConvLbl";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // numIntervalsBox
            // 
            resources.ApplyResources(this.numIntervalsBox, "numIntervalsBox");
            this.numIntervalsBox.Name = "numIntervalsBox";
            // 
            // lowerConvBox
            // 
            resources.ApplyResources(this.lowerConvBox, "lowerConvBox");
            this.lowerConvBox.Name = "lowerConvBox";
            // 
            // upperConvBox
            // 
            resources.ApplyResources(this.upperConvBox, "upperConvBox");
            this.upperConvBox.Name = "upperConvBox";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // labelUserVariablesHeader
            // 
            resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
            this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelUserVariablesHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisLimits;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // isoThermPanel
            // 
            this.isoThermPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.isoThermPanel.Controls.Add(this.isoThermTempPanel);
            this.isoThermPanel.Controls.Add(this.isoThermModePanel);
            resources.ApplyResources(this.isoThermPanel, "isoThermPanel");
            this.isoThermPanel.Name = "isoThermPanel";
            // 
            // isoThermTempPanel
            // 
            this.isoThermTempPanel.BackColor = System.Drawing.SystemColors.Window;
            this.isoThermTempPanel.Controls.Add(this.label2);
            this.isoThermTempPanel.Controls.Add(this.tempBox);
            this.isoThermTempPanel.Controls.Add(this.tempUnitsLbl);
            resources.ApplyResources(this.isoThermTempPanel, "isoThermTempPanel");
            this.isoThermTempPanel.Name = "isoThermTempPanel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tempBox
            // 
            resources.ApplyResources(this.tempBox, "tempBox");
            this.tempBox.Name = "tempBox";
            // 
            // tempUnitsLbl
            // 
            resources.ApplyResources(this.tempUnitsLbl, "tempUnitsLbl");
            this.tempUnitsLbl.Name = "tempUnitsLbl";
            // 
            // isoThermModePanel
            // 
            this.isoThermModePanel.Controls.Add(this.isothermModeCombo);
            this.isoThermModePanel.Controls.Add(this.modeLabel);
            resources.ApplyResources(this.isoThermModePanel, "isoThermModePanel");
            this.isoThermModePanel.Name = "isoThermModePanel";
            // 
            // isothermModeCombo
            // 
            this.isothermModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.isothermModeCombo.FormattingEnabled = true;
            this.isothermModeCombo.Items.AddRange(new object[] {
            resources.GetString("isothermModeCombo.Items"),
            resources.GetString("isothermModeCombo.Items1")});
            resources.ApplyResources(this.isothermModeCombo, "isothermModeCombo");
            this.isothermModeCombo.Name = "isothermModeCombo";
            // 
            // modeLabel
            // 
            resources.ApplyResources(this.modeLabel, "modeLabel");
            this.modeLabel.Name = "modeLabel";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.numIntervalsBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.upperConvLbl, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lowerConvLbl, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lowerConvBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.upperConvBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.tempIncrUnitsLbl, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.tempRangeStringBox, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.tempMaxUnitsLbl, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.tempMinUnitsLbl, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.lowerTempBox, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.upperTempBox, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.tempIncrBox, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.label9, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label11, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label13, 0, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.rateIncrUnitsLbl, 2, 2);
            this.tableLayoutPanel3.Controls.Add(this.rampRangeStringBox, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.rateMaxUnitsLbl, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.rateMinUnitsLbl, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.label5, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.lowerRateBox, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.rateIncrBox, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.upperRateBox, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.label14, 0, 2);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.rateChk);
            this.flowLayoutPanel1.Controls.Add(this.sourceChk);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.okButton);
            this.flowLayoutPanel2.Controls.Add(this.cancelButton);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // ModelFreeKineticsTransformForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.flowLayoutPanel2);
            this.Controls.Add(this.ConvMasterPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModelFreeKineticsTransformForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ConvMasterPanel.ResumeLayout(false);
            this.ConvMasterPanel.PerformLayout();
            this.isoConvPanel.ResumeLayout(false);
            this.isoConvPanel.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.isoConvRangePanel.ResumeLayout(false);
            this.isoConvRangePanel.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.isoThermRangePanel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.isoThermPanel.ResumeLayout(false);
            this.isoThermTempPanel.ResumeLayout(false);
            this.isoThermTempPanel.PerformLayout();
            this.isoThermModePanel.ResumeLayout(false);
            this.isoThermModePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel ConvMasterPanel;
        private System.Windows.Forms.Label labelUserVariablesHeader;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label modeLabel;
        private System.Windows.Forms.ComboBox isothermModeCombo;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Panel isoThermTempPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tempBox;
        private System.Windows.Forms.Label tempUnitsLbl;
        private System.Windows.Forms.Panel isoThermPanel;
        private System.Windows.Forms.Panel isoThermModePanel;
        private System.Windows.Forms.Panel isoConvPanel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox lowerConvBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox upperConvBox;
        private System.Windows.Forms.TextBox numIntervalsBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox tempChk;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox sourceChk;
        private System.Windows.Forms.CheckBox rateChk;
        private System.Windows.Forms.Panel isoThermRangePanel;
        private System.Windows.Forms.TextBox tempRangeStringBox;
        private System.Windows.Forms.Label tempIncrUnitsLbl;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox lowerTempBox;
        private System.Windows.Forms.Label tempMinUnitsLbl;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox upperTempBox;
        private System.Windows.Forms.Label tempMaxUnitsLbl;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tempIncrBox;
        private System.Windows.Forms.Panel isoConvRangePanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox lowerRateBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox upperRateBox;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox rateIncrBox;
        private System.Windows.Forms.Label lowerConvLbl;
        private System.Windows.Forms.Label upperConvLbl;
        private System.Windows.Forms.TextBox rampRangeStringBox;
        private System.Windows.Forms.Label rateIncrUnitsLbl;
        private System.Windows.Forms.Label rateMaxUnitsLbl;
        private System.Windows.Forms.Label rateMinUnitsLbl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    }
}
