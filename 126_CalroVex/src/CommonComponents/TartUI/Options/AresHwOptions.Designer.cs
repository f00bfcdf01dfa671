namespace CalroVex.CommonComponents.TartUI.G3.Options
{
    partial class AresHwOptions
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresHwOptions));
            this.aresOptionsPanel1 = new AresOptionsPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ospOptionBox = new CalroVex.Utils.OptionsBorderBox();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.enableOSPCheck = new System.Windows.Forms.CheckBox();
            this.uvPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.optionsBorderBox3 = new CalroVex.Utils.OptionsBorderBox();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.label16 = new System.Windows.Forms.Label();
            this.UVDeviceCombo = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.label12 = new System.Windows.Forms.Label();
            this.uvPowerCalBox = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.erPanel = new System.Windows.Forms.Panel();
            this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.label14 = new System.Windows.Forms.Label();
            this.ERDeviceCombo = new System.Windows.Forms.ComboBox();
            this.hvDetectBtn = new System.Windows.Forms.Button();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.label15 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.hvMaxVoltBox = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.hvMaxFreqBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.hvMinFreqBox = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.detaMaxFreqBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.detaMinFreqBox = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.detaMaxVoltBox = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.DetaDeviceCombo = new System.Windows.Forms.ComboBox();
            this.detaDetectBtn = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.activeOptionCombo = new System.Windows.Forms.ComboBox();
            this.gpibDetectLbl = new System.Windows.Forms.Label();
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.optionsBorderBox5 = new CalroVex.Utils.OptionsBorderBox();
            this.aresOptionsPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.flowLayoutPanel10.SuspendLayout();
            this.uvPanel.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.flowLayoutPanel9.SuspendLayout();
            this.erPanel.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // aresOptionsPanel1
            // 
            resources.ApplyResources(this.aresOptionsPanel1, "aresOptionsPanel1");
            this.aresOptionsPanel1.Controls.Add(this.panel2);
            this.aresOptionsPanel1.Controls.Add(this.uvPanel);
            this.aresOptionsPanel1.Controls.Add(this.erPanel);
            this.aresOptionsPanel1.Controls.Add(this.flowLayoutPanel4);
            this.aresOptionsPanel1.Controls.Add(this.flowLayoutPanel3);
            this.aresOptionsPanel1.Controls.Add(this.flowLayoutPanel2);
            this.aresOptionsPanel1.Controls.Add(this.flowLayoutPanel1);
            this.aresOptionsPanel1.Controls.Add(this.optionsBorderBox1);
            this.aresOptionsPanel1.Controls.Add(this.optionsBorderBox5);
            this.aresOptionsPanel1.Name = "aresOptionsPanel1";
            this.aresOptionsPanel1.PanelName = null;
            this.aresOptionsPanel1.ParentPanel = null;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.ospOptionBox);
            this.panel2.Controls.Add(this.flowLayoutPanel10);
            this.panel2.Name = "panel2";
            // 
            // ospOptionBox
            // 
            resources.ApplyResources(this.ospOptionBox, "ospOptionBox");
            this.ospOptionBox.BackColor = System.Drawing.SystemColors.Window;
            this.ospOptionBox.Name = "ospOptionBox";
            this.ospOptionBox.TabStop = false;
            // 
            // flowLayoutPanel10
            // 
            resources.ApplyResources(this.flowLayoutPanel10, "flowLayoutPanel10");
            this.flowLayoutPanel10.Controls.Add(this.enableOSPCheck);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            // 
            // enableOSPCheck
            // 
            resources.ApplyResources(this.enableOSPCheck, "enableOSPCheck");
            this.enableOSPCheck.Name = "enableOSPCheck";
            this.enableOSPCheck.UseVisualStyleBackColor = true;
            // 
            // uvPanel
            // 
            resources.ApplyResources(this.uvPanel, "uvPanel");
            this.uvPanel.Controls.Add(this.tableLayoutPanel1);
            this.uvPanel.Controls.Add(this.optionsBorderBox3);
            this.uvPanel.Controls.Add(this.flowLayoutPanel8);
            this.uvPanel.Controls.Add(this.flowLayoutPanel9);
            this.uvPanel.Name = "uvPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // optionsBorderBox3
            // 
            resources.ApplyResources(this.optionsBorderBox3, "optionsBorderBox3");
            this.optionsBorderBox3.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox3.Name = "optionsBorderBox3";
            this.optionsBorderBox3.TabStop = false;
            // 
            // flowLayoutPanel8
            // 
            resources.ApplyResources(this.flowLayoutPanel8, "flowLayoutPanel8");
            this.flowLayoutPanel8.Controls.Add(this.label16);
            this.flowLayoutPanel8.Controls.Add(this.UVDeviceCombo);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // UVDeviceCombo
            // 
            this.UVDeviceCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.UVDeviceCombo.FormattingEnabled = true;
            this.UVDeviceCombo.Items.AddRange(new object[] {
            resources.GetString("UVDeviceCombo.Items")});
            resources.ApplyResources(this.UVDeviceCombo, "UVDeviceCombo");
            this.UVDeviceCombo.Name = "UVDeviceCombo";
            // 
            // flowLayoutPanel9
            // 
            resources.ApplyResources(this.flowLayoutPanel9, "flowLayoutPanel9");
            this.flowLayoutPanel9.Controls.Add(this.label12);
            this.flowLayoutPanel9.Controls.Add(this.uvPowerCalBox);
            this.flowLayoutPanel9.Controls.Add(this.label17);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // uvPowerCalBox
            // 
            resources.ApplyResources(this.uvPowerCalBox, "uvPowerCalBox");
            this.uvPowerCalBox.Name = "uvPowerCalBox";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // erPanel
            // 
            resources.ApplyResources(this.erPanel, "erPanel");
            this.erPanel.Controls.Add(this.optionsBorderBox2);
            this.erPanel.Controls.Add(this.flowLayoutPanel5);
            this.erPanel.Controls.Add(this.flowLayoutPanel6);
            this.erPanel.Controls.Add(this.flowLayoutPanel7);
            this.erPanel.Name = "erPanel";
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.label14);
            this.flowLayoutPanel5.Controls.Add(this.ERDeviceCombo);
            this.flowLayoutPanel5.Controls.Add(this.hvDetectBtn);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // ERDeviceCombo
            // 
            this.ERDeviceCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ERDeviceCombo.FormattingEnabled = true;
            this.ERDeviceCombo.Items.AddRange(new object[] {
            resources.GetString("ERDeviceCombo.Items")});
            resources.ApplyResources(this.ERDeviceCombo, "ERDeviceCombo");
            this.ERDeviceCombo.Name = "ERDeviceCombo";
            // 
            // hvDetectBtn
            // 
            resources.ApplyResources(this.hvDetectBtn, "hvDetectBtn");
            this.hvDetectBtn.Name = "hvDetectBtn";
            this.hvDetectBtn.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Controls.Add(this.label15);
            this.flowLayoutPanel6.Controls.Add(this.label13);
            this.flowLayoutPanel6.Controls.Add(this.hvMaxVoltBox);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.UseWaitCursor = true;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            this.label15.UseWaitCursor = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.label13.UseWaitCursor = true;
            // 
            // hvMaxVoltBox
            // 
            resources.ApplyResources(this.hvMaxVoltBox, "hvMaxVoltBox");
            this.hvMaxVoltBox.Name = "hvMaxVoltBox";
            this.hvMaxVoltBox.ReadOnly = true;
            this.hvMaxVoltBox.UseWaitCursor = true;
            // 
            // flowLayoutPanel7
            // 
            resources.ApplyResources(this.flowLayoutPanel7, "flowLayoutPanel7");
            this.flowLayoutPanel7.Controls.Add(this.label11);
            this.flowLayoutPanel7.Controls.Add(this.label10);
            this.flowLayoutPanel7.Controls.Add(this.hvMaxFreqBox);
            this.flowLayoutPanel7.Controls.Add(this.label9);
            this.flowLayoutPanel7.Controls.Add(this.hvMinFreqBox);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // hvMaxFreqBox
            // 
            resources.ApplyResources(this.hvMaxFreqBox, "hvMaxFreqBox");
            this.hvMaxFreqBox.Name = "hvMaxFreqBox";
            this.hvMaxFreqBox.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // hvMinFreqBox
            // 
            resources.ApplyResources(this.hvMinFreqBox, "hvMinFreqBox");
            this.hvMinFreqBox.Name = "hvMinFreqBox";
            this.hvMinFreqBox.ReadOnly = true;
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.label8);
            this.flowLayoutPanel4.Controls.Add(this.label7);
            this.flowLayoutPanel4.Controls.Add(this.detaMaxFreqBox);
            this.flowLayoutPanel4.Controls.Add(this.label6);
            this.flowLayoutPanel4.Controls.Add(this.detaMinFreqBox);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // detaMaxFreqBox
            // 
            resources.ApplyResources(this.detaMaxFreqBox, "detaMaxFreqBox");
            this.detaMaxFreqBox.Name = "detaMaxFreqBox";
            this.detaMaxFreqBox.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // detaMinFreqBox
            // 
            resources.ApplyResources(this.detaMinFreqBox, "detaMinFreqBox");
            this.detaMinFreqBox.Name = "detaMinFreqBox";
            this.detaMinFreqBox.ReadOnly = true;
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.label2);
            this.flowLayoutPanel3.Controls.Add(this.label4);
            this.flowLayoutPanel3.Controls.Add(this.detaMaxVoltBox);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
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
            // detaMaxVoltBox
            // 
            resources.ApplyResources(this.detaMaxVoltBox, "detaMaxVoltBox");
            this.detaMaxVoltBox.Name = "detaMaxVoltBox";
            this.detaMaxVoltBox.ReadOnly = true;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label1);
            this.flowLayoutPanel2.Controls.Add(this.DetaDeviceCombo);
            this.flowLayoutPanel2.Controls.Add(this.detaDetectBtn);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // DetaDeviceCombo
            // 
            this.DetaDeviceCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DetaDeviceCombo.FormattingEnabled = true;
            this.DetaDeviceCombo.Items.AddRange(new object[] {
            resources.GetString("DetaDeviceCombo.Items")});
            resources.ApplyResources(this.DetaDeviceCombo, "DetaDeviceCombo");
            this.DetaDeviceCombo.Name = "DetaDeviceCombo";
            this.DetaDeviceCombo.SelectedIndexChanged += new System.EventHandler(this.onDetaBridgeChange);
            // 
            // detaDetectBtn
            // 
            resources.ApplyResources(this.detaDetectBtn, "detaDetectBtn");
            this.detaDetectBtn.Name = "detaDetectBtn";
            this.detaDetectBtn.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.activeOptionCombo);
            this.flowLayoutPanel1.Controls.Add(this.gpibDetectLbl);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // activeOptionCombo
            // 
            this.activeOptionCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.activeOptionCombo.FormattingEnabled = true;
            resources.ApplyResources(this.activeOptionCombo, "activeOptionCombo");
            this.activeOptionCombo.Name = "activeOptionCombo";
            // 
            // gpibDetectLbl
            // 
            resources.ApplyResources(this.gpibDetectLbl, "gpibDetectLbl");
            this.gpibDetectLbl.Name = "gpibDetectLbl";
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // optionsBorderBox5
            // 
            resources.ApplyResources(this.optionsBorderBox5, "optionsBorderBox5");
            this.optionsBorderBox5.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox5.Name = "optionsBorderBox5";
            this.optionsBorderBox5.TabStop = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.aresOptionsPanel1);
            this.Name = "AresHwOptions";
            this.aresOptionsPanel1.ResumeLayout(false);
            this.aresOptionsPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.flowLayoutPanel10.ResumeLayout(false);
            this.flowLayoutPanel10.PerformLayout();
            this.uvPanel.ResumeLayout(false);
            this.uvPanel.PerformLayout();
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            this.flowLayoutPanel9.ResumeLayout(false);
            this.flowLayoutPanel9.PerformLayout();
            this.erPanel.ResumeLayout(false);
            this.erPanel.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        [System.ComponentModel.Localizable(false)]
        public static string PanelName = "ARESHWOptions";

        private bool gpibDetected;


        private AresOptionsPanel aresOptionsPanel1;
        private Utils.OptionsBorderBox optionsBorderBox3;
        private Utils.OptionsBorderBox optionsBorderBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox DetaDeviceCombo;
        private System.Windows.Forms.TextBox detaMaxVoltBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private Utils.OptionsBorderBox optionsBorderBox5;
        private Utils.OptionsBorderBox optionsBorderBox2;
        private System.Windows.Forms.ComboBox activeOptionCombo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox detaMaxFreqBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox hvMaxVoltBox;
        private System.Windows.Forms.TextBox hvMinFreqBox;
        private System.Windows.Forms.TextBox hvMaxFreqBox;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox ERDeviceCombo;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox UVDeviceCombo;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox detaMinFreqBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label gpibDetectLbl;
        private System.Windows.Forms.TextBox uvPowerCalBox;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Button detaDetectBtn;
        private System.Windows.Forms.Button hvDetectBtn;
        private System.Windows.Forms.CheckBox enableOSPCheck;
        private Utils.OptionsBorderBox ospOptionBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel10;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel erPanel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel uvPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
