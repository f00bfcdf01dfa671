namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    partial class KineticsConversionTransformForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Dispose and initialize component

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KineticsConversionTransformForm));
            this.ConvMasterPanel = new System.Windows.Forms.Panel();
            this.optionBtn = new System.Windows.Forms.Button();
            this.optionPanel = new System.Windows.Forms.Panel();
            this.logCombo = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.numPtsBox = new System.Windows.Forms.TextBox();
            this.convTypeCombo = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.isoConvPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.convLevelBox = new System.Windows.Forms.TextBox();
            this.convModeCombo = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.convInitBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.convFinalBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.convIncrBox = new System.Windows.Forms.TextBox();
            this.labelUserVariablesHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.isoThermPanel = new System.Windows.Forms.Panel();
            this.isoThermRangePanel = new System.Windows.Forms.Panel();
            this.tempRangeStringBox = new System.Windows.Forms.TextBox();
            this.stepTempUnitsLbl = new System.Windows.Forms.Label();
            this.startTempLbl = new System.Windows.Forms.Label();
            this.startTempBox = new System.Windows.Forms.TextBox();
            this.startTempUnitsLbl = new System.Windows.Forms.Label();
            this.endTempLbl = new System.Windows.Forms.Label();
            this.endTempBox = new System.Windows.Forms.TextBox();
            this.endTempUnitsLbl = new System.Windows.Forms.Label();
            this.stepTempLbl = new System.Windows.Forms.Label();
            this.stepTempBox = new System.Windows.Forms.TextBox();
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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.isoConvModePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.isoConvTempPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.isoConvRangePanel = new System.Windows.Forms.TableLayoutPanel();
            this.ConvMasterPanel.SuspendLayout();
            this.optionPanel.SuspendLayout();
            this.isoConvPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.isoThermPanel.SuspendLayout();
            this.isoThermRangePanel.SuspendLayout();
            this.isoThermTempPanel.SuspendLayout();
            this.isoThermModePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.isoConvModePanel.SuspendLayout();
            this.isoConvTempPanel.SuspendLayout();
            this.isoConvRangePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ConvMasterPanel
            // 
            resources.ApplyResources(this.ConvMasterPanel, "ConvMasterPanel");
            this.ConvMasterPanel.BackColor = System.Drawing.SystemColors.Window;
            this.ConvMasterPanel.BackgroundImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisHeader;
            this.ConvMasterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ConvMasterPanel.Controls.Add(this.flowLayoutPanel2);
            this.ConvMasterPanel.Controls.Add(this.optionPanel);
            this.ConvMasterPanel.Controls.Add(this.optionBtn);
            this.ConvMasterPanel.Controls.Add(this.isoConvPanel);
            this.ConvMasterPanel.Controls.Add(this.labelUserVariablesHeader);
            this.ConvMasterPanel.Controls.Add(this.pictureBox1);
            this.ConvMasterPanel.Controls.Add(this.isoThermPanel);
            this.ConvMasterPanel.Name = "ConvMasterPanel";
            // 
            // optionBtn
            // 
            resources.ApplyResources(this.optionBtn, "optionBtn");
            this.optionBtn.Name = "optionBtn";
            this.optionBtn.UseVisualStyleBackColor = true;
            this.optionBtn.Click += new System.EventHandler(this.onOptions);
            // 
            // optionPanel
            // 
            resources.ApplyResources(this.optionPanel, "optionPanel");
            this.optionPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.optionPanel.Controls.Add(this.tableLayoutPanel1);
            this.optionPanel.Name = "optionPanel";
            // 
            // logCombo
            // 
            this.logCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.logCombo.FormattingEnabled = true;
            this.logCombo.Items.AddRange(new object[] {
            resources.GetString("logCombo.Items"),
            resources.GetString("logCombo.Items1")});
            resources.ApplyResources(this.logCombo, "logCombo");
            this.logCombo.Name = "logCombo";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // numPtsBox
            // 
            resources.ApplyResources(this.numPtsBox, "numPtsBox");
            this.numPtsBox.Name = "numPtsBox";
            // 
            // convTypeCombo
            // 
            this.convTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.convTypeCombo.FormattingEnabled = true;
            this.convTypeCombo.Items.AddRange(new object[] {
            resources.GetString("convTypeCombo.Items"),
            resources.GetString("convTypeCombo.Items1")});
            resources.ApplyResources(this.convTypeCombo, "convTypeCombo");
            this.convTypeCombo.Name = "convTypeCombo";
            this.convTypeCombo.SelectedIndexChanged += new System.EventHandler(this.onConvTypeChng);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // isoConvPanel
            // 
            resources.ApplyResources(this.isoConvPanel, "isoConvPanel");
            this.isoConvPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.isoConvPanel.Controls.Add(this.isoConvRangePanel);
            this.isoConvPanel.Controls.Add(this.isoConvTempPanel);
            this.isoConvPanel.Controls.Add(this.isoConvModePanel);
            this.isoConvPanel.Name = "isoConvPanel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // convLevelBox
            // 
            resources.ApplyResources(this.convLevelBox, "convLevelBox");
            this.convLevelBox.Name = "convLevelBox";
            // 
            // convModeCombo
            // 
            this.convModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.convModeCombo.FormattingEnabled = true;
            this.convModeCombo.Items.AddRange(new object[] {
            resources.GetString("convModeCombo.Items"),
            resources.GetString("convModeCombo.Items1")});
            resources.ApplyResources(this.convModeCombo, "convModeCombo");
            this.convModeCombo.Name = "convModeCombo";
            this.convModeCombo.SelectedIndexChanged += new System.EventHandler(this.onIsoConvModeChng);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // convInitBox
            // 
            resources.ApplyResources(this.convInitBox, "convInitBox");
            this.convInitBox.Name = "convInitBox";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // convFinalBox
            // 
            resources.ApplyResources(this.convFinalBox, "convFinalBox");
            this.convFinalBox.Name = "convFinalBox";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // convIncrBox
            // 
            resources.ApplyResources(this.convIncrBox, "convIncrBox");
            this.convIncrBox.Name = "convIncrBox";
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
            this.isoThermPanel.Controls.Add(this.isoThermRangePanel);
            this.isoThermPanel.Controls.Add(this.isoThermTempPanel);
            this.isoThermPanel.Controls.Add(this.isoThermModePanel);
            resources.ApplyResources(this.isoThermPanel, "isoThermPanel");
            this.isoThermPanel.Name = "isoThermPanel";
            // 
            // isoThermRangePanel
            // 
            this.isoThermRangePanel.BackColor = System.Drawing.SystemColors.Window;
            this.isoThermRangePanel.Controls.Add(this.tempRangeStringBox);
            this.isoThermRangePanel.Controls.Add(this.stepTempUnitsLbl);
            this.isoThermRangePanel.Controls.Add(this.startTempLbl);
            this.isoThermRangePanel.Controls.Add(this.startTempBox);
            this.isoThermRangePanel.Controls.Add(this.startTempUnitsLbl);
            this.isoThermRangePanel.Controls.Add(this.endTempLbl);
            this.isoThermRangePanel.Controls.Add(this.endTempBox);
            this.isoThermRangePanel.Controls.Add(this.endTempUnitsLbl);
            this.isoThermRangePanel.Controls.Add(this.stepTempLbl);
            this.isoThermRangePanel.Controls.Add(this.stepTempBox);
            resources.ApplyResources(this.isoThermRangePanel, "isoThermRangePanel");
            this.isoThermRangePanel.Name = "isoThermRangePanel";
            // 
            // tempRangeStringBox
            // 
            this.tempRangeStringBox.BackColor = System.Drawing.SystemColors.Window;
            this.tempRangeStringBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tempRangeStringBox, "tempRangeStringBox");
            this.tempRangeStringBox.Name = "tempRangeStringBox";
            this.tempRangeStringBox.ReadOnly = true;
            this.tempRangeStringBox.TabStop = false;
            // 
            // stepTempUnitsLbl
            // 
            resources.ApplyResources(this.stepTempUnitsLbl, "stepTempUnitsLbl");
            this.stepTempUnitsLbl.Name = "stepTempUnitsLbl";
            // 
            // startTempLbl
            // 
            resources.ApplyResources(this.startTempLbl, "startTempLbl");
            this.startTempLbl.Name = "startTempLbl";
            // 
            // startTempBox
            // 
            resources.ApplyResources(this.startTempBox, "startTempBox");
            this.startTempBox.Name = "startTempBox";
            // 
            // startTempUnitsLbl
            // 
            resources.ApplyResources(this.startTempUnitsLbl, "startTempUnitsLbl");
            this.startTempUnitsLbl.Name = "startTempUnitsLbl";
            // 
            // endTempLbl
            // 
            resources.ApplyResources(this.endTempLbl, "endTempLbl");
            this.endTempLbl.Name = "endTempLbl";
            // 
            // endTempBox
            // 
            resources.ApplyResources(this.endTempBox, "endTempBox");
            this.endTempBox.Name = "endTempBox";
            // 
            // endTempUnitsLbl
            // 
            resources.ApplyResources(this.endTempUnitsLbl, "endTempUnitsLbl");
            this.endTempUnitsLbl.Name = "endTempUnitsLbl";
            // 
            // stepTempLbl
            // 
            resources.ApplyResources(this.stepTempLbl, "stepTempLbl");
            this.stepTempLbl.Name = "stepTempLbl";
            // 
            // stepTempBox
            // 
            resources.ApplyResources(this.stepTempBox, "stepTempBox");
            this.stepTempBox.Name = "stepTempBox";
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
            this.isothermModeCombo.SelectedIndexChanged += new System.EventHandler(this.onIsoThermModeChng);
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
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.logCombo, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label12, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label13, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.numPtsBox, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label11);
            this.flowLayoutPanel2.Controls.Add(this.convTypeCombo);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // isoConvModePanel
            // 
            resources.ApplyResources(this.isoConvModePanel, "isoConvModePanel");
            this.isoConvModePanel.Controls.Add(this.label4);
            this.isoConvModePanel.Controls.Add(this.convModeCombo);
            this.isoConvModePanel.Name = "isoConvModePanel";
            // 
            // isoConvTempPanel
            // 
            resources.ApplyResources(this.isoConvTempPanel, "isoConvTempPanel");
            this.isoConvTempPanel.Controls.Add(this.label1);
            this.isoConvTempPanel.Controls.Add(this.convLevelBox);
            this.isoConvTempPanel.Name = "isoConvTempPanel";
            // 
            // isoConvRangePanel
            // 
            resources.ApplyResources(this.isoConvRangePanel, "isoConvRangePanel");
            this.isoConvRangePanel.Controls.Add(this.convInitBox, 1, 0);
            this.isoConvRangePanel.Controls.Add(this.convIncrBox, 1, 2);
            this.isoConvRangePanel.Controls.Add(this.convFinalBox, 1, 1);
            this.isoConvRangePanel.Controls.Add(this.label6, 0, 0);
            this.isoConvRangePanel.Controls.Add(this.label8, 0, 1);
            this.isoConvRangePanel.Controls.Add(this.label10, 0, 2);
            this.isoConvRangePanel.Name = "isoConvRangePanel";
            // 
            // KineticsConversionTransformForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.ConvMasterPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KineticsConversionTransformForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ConvMasterPanel.ResumeLayout(false);
            this.ConvMasterPanel.PerformLayout();
            this.optionPanel.ResumeLayout(false);
            this.optionPanel.PerformLayout();
            this.isoConvPanel.ResumeLayout(false);
            this.isoConvPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.isoThermPanel.ResumeLayout(false);
            this.isoThermRangePanel.ResumeLayout(false);
            this.isoThermRangePanel.PerformLayout();
            this.isoThermTempPanel.ResumeLayout(false);
            this.isoThermTempPanel.PerformLayout();
            this.isoThermModePanel.ResumeLayout(false);
            this.isoThermModePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.isoConvModePanel.ResumeLayout(false);
            this.isoConvModePanel.PerformLayout();
            this.isoConvTempPanel.ResumeLayout(false);
            this.isoConvTempPanel.PerformLayout();
            this.isoConvRangePanel.ResumeLayout(false);
            this.isoConvRangePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel ConvMasterPanel;
        private System.Windows.Forms.Label labelUserVariablesHeader;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel isoThermRangePanel;
        private System.Windows.Forms.Label startTempLbl;
        private System.Windows.Forms.TextBox startTempBox;
        private System.Windows.Forms.Label startTempUnitsLbl;
        private System.Windows.Forms.Label endTempLbl;
        private System.Windows.Forms.TextBox endTempBox;
        private System.Windows.Forms.Label modeLabel;
        private System.Windows.Forms.Label endTempUnitsLbl;
        private System.Windows.Forms.Label stepTempLbl;
        private System.Windows.Forms.TextBox stepTempBox;
        private System.Windows.Forms.ComboBox isothermModeCombo;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label stepTempUnitsLbl;
        private System.Windows.Forms.Panel isoThermTempPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tempBox;
        private System.Windows.Forms.Label tempUnitsLbl;
        private System.Windows.Forms.Panel isoThermPanel;
        private System.Windows.Forms.Panel isoThermModePanel;
        private System.Windows.Forms.Panel isoConvPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox convLevelBox;
        private System.Windows.Forms.ComboBox convModeCombo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox convInitBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox convFinalBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox convIncrBox;
        private System.Windows.Forms.ComboBox convTypeCombo;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button optionBtn;
        private System.Windows.Forms.Panel optionPanel;
        private System.Windows.Forms.ComboBox logCombo;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox numPtsBox;
        private System.Windows.Forms.TextBox tempRangeStringBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel isoConvRangePanel;
        private System.Windows.Forms.FlowLayoutPanel isoConvTempPanel;
        private System.Windows.Forms.FlowLayoutPanel isoConvModePanel;
    }
}
