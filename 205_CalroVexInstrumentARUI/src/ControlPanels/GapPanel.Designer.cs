namespace CalroVex.InstrumentARUI.ControlPanels
{
    partial class GapPanel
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            this.DisposeMain(disposing);

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GapPanel));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.AutoTrimWarningLabel = new System.Windows.Forms.Label();
            this.zeroGapGroupBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonZeroGapStart = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.panelSetGap = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gapValuePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.LinkControlSetGap_E = new System.Windows.Forms.TextBox();
            this.Link_ControlSetGap_U = new System.Windows.Forms.Label();
            this.buttonGoToGap = new System.Windows.Forms.Button();
            this.closureProfilePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_SampleCompressionMode_E = new System.Windows.Forms.Label();
            this.toolStrip1 = new CalroVex.Utils.ToolStripNoDrag();
            this.stopHeadButton = new System.Windows.Forms.ToolStripButton();
            this.goToGeometryGapButton = new System.Windows.Forms.ToolStripButton();
            this.goToTrimGapButton = new System.Windows.Forms.ToolStripButton();
            this.raiseHeadButton = new System.Windows.Forms.ToolStripButton();
            this.zeroGapButton = new System.Windows.Forms.ToolStripButton();
            this.zeroNormalForceButton = new System.Windows.Forms.ToolStripButton();
            this.forceZeroGapButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.headUpButton = new System.Windows.Forms.ToolStripButton();
            this.headDownButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.OptionButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.TrimmerOffButton = new System.Windows.Forms.ToolStripButton();
            this.TrimmerUpButton = new System.Windows.Forms.ToolStripButton();
            this.TrimmerDownButton = new System.Windows.Forms.ToolStripButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.button2 = new System.Windows.Forms.Button();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.zeroGapGroupBox.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelSetGap.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.gapValuePanel.SuspendLayout();
            this.closureProfilePanel.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.mainPanel);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mainPanel.Controls.Add(this.AutoTrimWarningLabel);
            this.mainPanel.Controls.Add(this.zeroGapGroupBox);
            this.mainPanel.Controls.Add(this.panelSetGap);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // AutoTrimWarningLabel
            // 
            resources.ApplyResources(this.AutoTrimWarningLabel, "AutoTrimWarningLabel");
            this.AutoTrimWarningLabel.Name = "AutoTrimWarningLabel";
            // 
            // zeroGapGroupBox
            // 
            resources.ApplyResources(this.zeroGapGroupBox, "zeroGapGroupBox");
            this.zeroGapGroupBox.Controls.Add(this.flowLayoutPanel1);
            this.zeroGapGroupBox.Controls.Add(this.statusLabel);
            this.zeroGapGroupBox.Name = "zeroGapGroupBox";
            this.zeroGapGroupBox.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonZeroGapStart);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonZeroGapStart
            // 
            resources.ApplyResources(this.buttonZeroGapStart, "buttonZeroGapStart");
            this.buttonZeroGapStart.Name = "buttonZeroGapStart";
            this.buttonZeroGapStart.UseVisualStyleBackColor = true;
            this.buttonZeroGapStart.Click += new System.EventHandler(this.ButtonZeroGapStartClick);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // statusLabel
            // 
            resources.ApplyResources(this.statusLabel, "statusLabel");
            this.statusLabel.Name = "statusLabel";
            // 
            // panelSetGap
            // 
            resources.ApplyResources(this.panelSetGap, "panelSetGap");
            this.panelSetGap.BackColor = System.Drawing.SystemColors.Window;
            this.panelSetGap.Controls.Add(this.tableLayoutPanel1);
            this.panelSetGap.Controls.Add(this.closureProfilePanel);
            this.panelSetGap.Name = "panelSetGap";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.Controls.Add(this.gapValuePanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonGoToGap, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // gapValuePanel
            // 
            resources.ApplyResources(this.gapValuePanel, "gapValuePanel");
            this.gapValuePanel.BackColor = System.Drawing.SystemColors.Window;
            this.gapValuePanel.Controls.Add(this.label1);
            this.gapValuePanel.Controls.Add(this.LinkControlSetGap_E);
            this.gapValuePanel.Controls.Add(this.Link_ControlSetGap_U);
            this.gapValuePanel.Name = "gapValuePanel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // LinkControlSetGap_E
            // 
            resources.ApplyResources(this.LinkControlSetGap_E, "LinkControlSetGap_E");
            this.LinkControlSetGap_E.Name = "LinkControlSetGap_E";
            this.LinkControlSetGap_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ControlSetGapEKeyPress);
            // 
            // Link_ControlSetGap_U
            // 
            resources.ApplyResources(this.Link_ControlSetGap_U, "Link_ControlSetGap_U");
            this.Link_ControlSetGap_U.BackColor = System.Drawing.SystemColors.Window;
            this.Link_ControlSetGap_U.Name = "Link_ControlSetGap_U";
            // 
            // buttonGoToGap
            // 
            resources.ApplyResources(this.buttonGoToGap, "buttonGoToGap");
            this.buttonGoToGap.BackColor = System.Drawing.SystemColors.Control;
            this.buttonGoToGap.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.Enter;
            this.buttonGoToGap.Name = "buttonGoToGap";
            this.buttonGoToGap.Tag = "SetGap";
            this.buttonGoToGap.UseVisualStyleBackColor = true;
            this.buttonGoToGap.Click += new System.EventHandler(this.GapButtonClicked);
            // 
            // closureProfilePanel
            // 
            resources.ApplyResources(this.closureProfilePanel, "closureProfilePanel");
            this.closureProfilePanel.Controls.Add(this.label2);
            this.closureProfilePanel.Controls.Add(this.Link_SampleCompressionMode_E);
            this.closureProfilePanel.Name = "closureProfilePanel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_SampleCompressionMode_E
            // 
            resources.ApplyResources(this.Link_SampleCompressionMode_E, "Link_SampleCompressionMode_E");
            this.Link_SampleCompressionMode_E.Name = "Link_SampleCompressionMode_E";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stopHeadButton,
            this.goToGeometryGapButton,
            this.goToTrimGapButton,
            this.raiseHeadButton,
            this.zeroGapButton,
            this.zeroNormalForceButton,
            this.forceZeroGapButton,
            this.toolStripSeparator1,
            this.headUpButton,
            this.headDownButton,
            this.toolStripSeparator2,
            this.OptionButton,
            this.toolStripSeparator3,
            this.TrimmerOffButton,
            this.TrimmerUpButton,
            this.TrimmerDownButton});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // stopHeadButton
            // 
            this.stopHeadButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopHeadButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.stopgap;
            resources.ApplyResources(this.stopHeadButton, "stopHeadButton");
            this.stopHeadButton.Name = "stopHeadButton";
            this.stopHeadButton.Tag = "Stop";
            this.stopHeadButton.Click += new System.EventHandler(this.GapButtonClicked);
            // 
            // goToGeometryGapButton
            // 
            this.goToGeometryGapButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.goToGeometryGapButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.gotogap;
            resources.ApplyResources(this.goToGeometryGapButton, "goToGeometryGapButton");
            this.goToGeometryGapButton.Name = "goToGeometryGapButton";
            this.goToGeometryGapButton.Tag = "GoToGeometryGap";
            this.goToGeometryGapButton.Click += new System.EventHandler(this.GapButtonClicked);
            // 
            // goToTrimGapButton
            // 
            this.goToTrimGapButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.goToTrimGapButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.gototrimgap;
            resources.ApplyResources(this.goToTrimGapButton, "goToTrimGapButton");
            this.goToTrimGapButton.Name = "goToTrimGapButton";
            this.goToTrimGapButton.Tag = "GoToTrimGap";
            this.goToTrimGapButton.Click += new System.EventHandler(this.GapButtonClicked);
            // 
            // raiseHeadButton
            // 
            this.raiseHeadButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.raiseHeadButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.gotobackoff;
            resources.ApplyResources(this.raiseHeadButton, "raiseHeadButton");
            this.raiseHeadButton.Name = "raiseHeadButton";
            this.raiseHeadButton.Tag = "RaiseHead";
            this.raiseHeadButton.Click += new System.EventHandler(this.GapButtonClicked);
            // 
            // zeroGapButton
            // 
            this.zeroGapButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zeroGapButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.zerogap_16;
            resources.ApplyResources(this.zeroGapButton, "zeroGapButton");
            this.zeroGapButton.Name = "zeroGapButton";
            this.zeroGapButton.Tag = "ZeroGap";
            this.zeroGapButton.Click += new System.EventHandler(this.ButtonZeroGapClick);
            // 
            // zeroNormalForceButton
            // 
            this.zeroNormalForceButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zeroNormalForceButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.zeronormalforce_16;
            resources.ApplyResources(this.zeroNormalForceButton, "zeroNormalForceButton");
            this.zeroNormalForceButton.Name = "zeroNormalForceButton";
            this.zeroNormalForceButton.Tag = "ZeroNormalForce";
            this.zeroNormalForceButton.Click += new System.EventHandler(this.MotorButtonClicked);
            // 
            // forceZeroGapButton
            // 
            this.forceZeroGapButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.forceZeroGapButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.zerogap_offsite_16;
            resources.ApplyResources(this.forceZeroGapButton, "forceZeroGapButton");
            this.forceZeroGapButton.Name = "forceZeroGapButton";
            this.forceZeroGapButton.Tag = "ForceZeroGap";
            this.forceZeroGapButton.Click += new System.EventHandler(this.GapButtonClicked);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // headUpButton
            // 
            this.headUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.headUpButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.AdjustAnalysisParamSmallIncrease;
            resources.ApplyResources(this.headUpButton, "headUpButton");
            this.headUpButton.Name = "headUpButton";
            this.headUpButton.Tag = "Up";
            this.headUpButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeadButtonMouseDown);
            this.headUpButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HeadButtonMouseUp);
            this.headUpButton.MouseLeave += new System.EventHandler(this.HeadButtonMouseLeave);
            // 
            // headDownButton
            // 
            this.headDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.headDownButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.AdjustAnalysisParamSmalllDecrease;
            resources.ApplyResources(this.headDownButton, "headDownButton");
            this.headDownButton.Name = "headDownButton";
            this.headDownButton.Tag = "Down";
            this.headDownButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeadButtonMouseDown);
            this.headDownButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HeadButtonMouseUp);
            this.headDownButton.MouseLeave += new System.EventHandler(this.HeadButtonMouseLeave);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // OptionButton
            // 
            this.OptionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OptionButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.form_green;
            resources.ApplyResources(this.OptionButton, "OptionButton");
            this.OptionButton.Name = "OptionButton";
            this.OptionButton.Tag = "ToolsOptions";
            this.OptionButton.Click += new System.EventHandler(this.OnOptionsClick);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // TrimmerOffButton
            // 
            this.TrimmerOffButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.TrimmerOffButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.AutoStop;
            resources.ApplyResources(this.TrimmerOffButton, "TrimmerOffButton");
            this.TrimmerOffButton.Name = "TrimmerOffButton";
            this.TrimmerOffButton.Click += new System.EventHandler(this.TrimmerOffButton_Click);
            // 
            // TrimmerUpButton
            // 
            this.TrimmerUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.TrimmerUpButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.AutoUp;
            resources.ApplyResources(this.TrimmerUpButton, "TrimmerUpButton");
            this.TrimmerUpButton.Name = "TrimmerUpButton";
            this.TrimmerUpButton.Click += new System.EventHandler(this.TrimmerUpButton_Click);
            // 
            // TrimmerDownButton
            // 
            this.TrimmerDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.TrimmerDownButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.AutoDown;
            resources.ApplyResources(this.TrimmerDownButton, "TrimmerDownButton");
            this.TrimmerDownButton.Name = "TrimmerDownButton";
            this.TrimmerDownButton.Click += new System.EventHandler(this.TrimmerDownButton_Click);
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            // 
            // radioButton1
            // 
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Name = "radioButton1";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            // 
            // textBox5
            // 
            resources.ApplyResources(this.textBox5, "textBox5");
            this.textBox5.Name = "textBox5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBox6
            // 
            resources.ApplyResources(this.textBox6, "textBox6");
            this.textBox6.Name = "textBox6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // textBox7
            // 
            resources.ApplyResources(this.textBox7, "textBox7");
            this.textBox7.Name = "textBox7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // textBox8
            // 
            resources.ApplyResources(this.textBox8, "textBox8");
            this.textBox8.Name = "textBox8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // comboBox2
            // 
            resources.ApplyResources(this.comboBox2, "comboBox2");
            this.comboBox2.Name = "comboBox2";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.Dock;
            this.DockSize = new System.Drawing.Size(175, 1500);
            this.Name = global::CalroVex.InstrumentARUI.ControlPanels.GapPanel.KeyStr;
            this.Load += new System.EventHandler(this.GapPanelLoad);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.zeroGapGroupBox.ResumeLayout(false);
            this.zeroGapGroupBox.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelSetGap.ResumeLayout(false);
            this.panelSetGap.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.gapValuePanel.ResumeLayout(false);
            this.gapValuePanel.PerformLayout();
            this.closureProfilePanel.ResumeLayout(false);
            this.closureProfilePanel.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
