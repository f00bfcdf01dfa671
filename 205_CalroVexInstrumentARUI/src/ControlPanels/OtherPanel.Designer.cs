using CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.ControlPanels
{
    partial class OtherPanel
    {
        /// <summary>
        ///   Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"> true if managed resources should be disposed; otherwise, false. </param>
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
        ///   Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OtherPanel));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.mainPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.panelBearingMode = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_BearingModeEntered_E = new System.Windows.Forms.ComboBox();
            this.groupBoxInterfacialPump = new System.Windows.Forms.GroupBox();
            this.panelInterfacialPump = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArPumpFlowRate_E = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_ArPumpFlowRate_U = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ArPumpDurationOrVolume_0 = new System.Windows.Forms.RadioButton();
            this.Link_ArPumpDurationOrVolume_1 = new System.Windows.Forms.RadioButton();
            this.Link_ArPumpDuration_D = new System.Windows.Forms.Label();
            this.Link_ArPumpDuration_E = new System.Windows.Forms.TextBox();
            this.Link_ArPumpDuration_U = new System.Windows.Forms.Label();
            this.Link_ArPumpTargetVolume_D = new System.Windows.Forms.Label();
            this.Link_ArPumpTargetVolume_E = new System.Windows.Forms.TextBox();
            this.Link_ArPumpTargetVolume_U = new System.Windows.Forms.Label();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ArPumpFlowDirection_0 = new System.Windows.Forms.RadioButton();
            this.Link_ArPumpFlowDirection_1 = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.Link_ARPumpConnectionStatus_E = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ArPumpSyringeCount_E = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.Link_ArPumpSyringeDiameter_E = new System.Windows.Forms.Label();
            this.Link_ArPumpSyringeDiameter_U = new System.Windows.Forms.Label();
            this.toolStrip = new CalroVex.Utils.ToolStripNoDrag();
            this.laserOnButton = new System.Windows.Forms.ToolStripButton();
            this.laserOffButton = new System.Windows.Forms.ToolStripButton();
            this.demagnetizeButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.OptionButton = new System.Windows.Forms.ToolStripButton();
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
            this.panelBearingMode.SuspendLayout();
            this.groupBoxInterfacialPump.SuspendLayout();
            this.panelInterfacialPump.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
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
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mainPanel.Controls.Add(this.panelBearingMode);
            this.mainPanel.Controls.Add(this.groupBoxInterfacialPump);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // panelBearingMode
            // 
            resources.ApplyResources(this.panelBearingMode, "panelBearingMode");
            this.panelBearingMode.Controls.Add(this.label1);
            this.panelBearingMode.Controls.Add(this.Link_BearingModeEntered_E);
            this.panelBearingMode.Name = "panelBearingMode";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_BearingModeEntered_E
            // 
            this.Link_BearingModeEntered_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_BearingModeEntered_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_BearingModeEntered_E, "Link_BearingModeEntered_E");
            this.Link_BearingModeEntered_E.Name = "Link_BearingModeEntered_E";
            this.Link_BearingModeEntered_E.SelectedIndexChanged += new System.EventHandler(this.BearingModeSelectedIndexChanged);
            // 
            // groupBoxInterfacialPump
            // 
            resources.ApplyResources(this.groupBoxInterfacialPump, "groupBoxInterfacialPump");
            this.groupBoxInterfacialPump.Controls.Add(this.panelInterfacialPump);
            this.groupBoxInterfacialPump.Name = "groupBoxInterfacialPump";
            this.groupBoxInterfacialPump.TabStop = false;
            // 
            // panelInterfacialPump
            // 
            resources.ApplyResources(this.panelInterfacialPump, "panelInterfacialPump");
            this.panelInterfacialPump.Controls.Add(this.tableLayoutPanel1);
            this.panelInterfacialPump.Controls.Add(this.flowLayoutPanel1);
            this.panelInterfacialPump.Controls.Add(this.Link_ARPumpConnectionStatus_E);
            this.panelInterfacialPump.Controls.Add(this.tableLayoutPanel2);
            this.panelInterfacialPump.Name = "panelInterfacialPump";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpFlowRate_E, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpFlowRate_U, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpDuration_D, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpDuration_E, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpDuration_U, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpTargetVolume_D, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpTargetVolume_E, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpTargetVolume_U, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel3, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Link_ArPumpFlowRate_E
            // 
            resources.ApplyResources(this.Link_ArPumpFlowRate_E, "Link_ArPumpFlowRate_E");
            this.Link_ArPumpFlowRate_E.Name = "Link_ArPumpFlowRate_E";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_ArPumpFlowRate_U
            // 
            resources.ApplyResources(this.Link_ArPumpFlowRate_U, "Link_ArPumpFlowRate_U");
            this.Link_ArPumpFlowRate_U.Name = "Link_ArPumpFlowRate_U";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel2, 3);
            this.flowLayoutPanel2.Controls.Add(this.Link_ArPumpDurationOrVolume_0);
            this.flowLayoutPanel2.Controls.Add(this.Link_ArPumpDurationOrVolume_1);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // Link_ArPumpDurationOrVolume_0
            // 
            resources.ApplyResources(this.Link_ArPumpDurationOrVolume_0, "Link_ArPumpDurationOrVolume_0");
            this.Link_ArPumpDurationOrVolume_0.Name = "Link_ArPumpDurationOrVolume_0";
            this.Link_ArPumpDurationOrVolume_0.TabStop = true;
            this.Link_ArPumpDurationOrVolume_0.UseVisualStyleBackColor = true;
            // 
            // Link_ArPumpDurationOrVolume_1
            // 
            resources.ApplyResources(this.Link_ArPumpDurationOrVolume_1, "Link_ArPumpDurationOrVolume_1");
            this.Link_ArPumpDurationOrVolume_1.Name = "Link_ArPumpDurationOrVolume_1";
            this.Link_ArPumpDurationOrVolume_1.TabStop = true;
            this.Link_ArPumpDurationOrVolume_1.UseVisualStyleBackColor = true;
            // 
            // Link_ArPumpDuration_D
            // 
            resources.ApplyResources(this.Link_ArPumpDuration_D, "Link_ArPumpDuration_D");
            this.Link_ArPumpDuration_D.Name = "Link_ArPumpDuration_D";
            // 
            // Link_ArPumpDuration_E
            // 
            resources.ApplyResources(this.Link_ArPumpDuration_E, "Link_ArPumpDuration_E");
            this.Link_ArPumpDuration_E.Name = "Link_ArPumpDuration_E";
            // 
            // Link_ArPumpDuration_U
            // 
            resources.ApplyResources(this.Link_ArPumpDuration_U, "Link_ArPumpDuration_U");
            this.Link_ArPumpDuration_U.Name = "Link_ArPumpDuration_U";
            // 
            // Link_ArPumpTargetVolume_D
            // 
            resources.ApplyResources(this.Link_ArPumpTargetVolume_D, "Link_ArPumpTargetVolume_D");
            this.Link_ArPumpTargetVolume_D.Name = "Link_ArPumpTargetVolume_D";
            // 
            // Link_ArPumpTargetVolume_E
            // 
            resources.ApplyResources(this.Link_ArPumpTargetVolume_E, "Link_ArPumpTargetVolume_E");
            this.Link_ArPumpTargetVolume_E.Name = "Link_ArPumpTargetVolume_E";
            // 
            // Link_ArPumpTargetVolume_U
            // 
            resources.ApplyResources(this.Link_ArPumpTargetVolume_U, "Link_ArPumpTargetVolume_U");
            this.Link_ArPumpTargetVolume_U.Name = "Link_ArPumpTargetVolume_U";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel3, 3);
            this.flowLayoutPanel3.Controls.Add(this.Link_ArPumpFlowDirection_0);
            this.flowLayoutPanel3.Controls.Add(this.Link_ArPumpFlowDirection_1);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // Link_ArPumpFlowDirection_0
            // 
            resources.ApplyResources(this.Link_ArPumpFlowDirection_0, "Link_ArPumpFlowDirection_0");
            this.Link_ArPumpFlowDirection_0.Name = "Link_ArPumpFlowDirection_0";
            this.Link_ArPumpFlowDirection_0.TabStop = true;
            this.Link_ArPumpFlowDirection_0.UseVisualStyleBackColor = true;
            // 
            // Link_ArPumpFlowDirection_1
            // 
            resources.ApplyResources(this.Link_ArPumpFlowDirection_1, "Link_ArPumpFlowDirection_1");
            this.Link_ArPumpFlowDirection_1.Name = "Link_ArPumpFlowDirection_1";
            this.Link_ArPumpFlowDirection_1.TabStop = true;
            this.Link_ArPumpFlowDirection_1.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.buttonStart);
            this.flowLayoutPanel1.Controls.Add(this.buttonStop);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonStop
            // 
            resources.ApplyResources(this.buttonStop, "buttonStop");
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // Link_ARPumpConnectionStatus_E
            // 
            resources.ApplyResources(this.Link_ARPumpConnectionStatus_E, "Link_ARPumpConnectionStatus_E");
            this.Link_ARPumpConnectionStatus_E.Name = "Link_ARPumpConnectionStatus_E";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArPumpSyringeCount_E, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label5, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArPumpSyringeDiameter_E, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArPumpSyringeDiameter_U, 2, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ArPumpSyringeCount_E
            // 
            resources.ApplyResources(this.Link_ArPumpSyringeCount_E, "Link_ArPumpSyringeCount_E");
            this.Link_ArPumpSyringeCount_E.Name = "Link_ArPumpSyringeCount_E";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // Link_ArPumpSyringeDiameter_E
            // 
            resources.ApplyResources(this.Link_ArPumpSyringeDiameter_E, "Link_ArPumpSyringeDiameter_E");
            this.Link_ArPumpSyringeDiameter_E.Name = "Link_ArPumpSyringeDiameter_E";
            // 
            // Link_ArPumpSyringeDiameter_U
            // 
            resources.ApplyResources(this.Link_ArPumpSyringeDiameter_U, "Link_ArPumpSyringeDiameter_U");
            this.Link_ArPumpSyringeDiameter_U.Name = "Link_ArPumpSyringeDiameter_U";
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.laserOnButton,
            this.laserOffButton,
            this.demagnetizeButton,
            this.toolStripSeparator1,
            this.OptionButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // laserOnButton
            // 
            this.laserOnButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.laserOnButton.Image = Resources.laser_on;
            resources.ApplyResources(this.laserOnButton, "laserOnButton");
            this.laserOnButton.Name = "laserOnButton";
            this.laserOnButton.Tag = "LaserOn";
            this.laserOnButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // laserOffButton
            // 
            this.laserOffButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.laserOffButton.Image = Resources.laser_off;
            resources.ApplyResources(this.laserOffButton, "laserOffButton");
            this.laserOffButton.Name = "laserOffButton";
            this.laserOffButton.Tag = "LaserOff";
            this.laserOffButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // demagnetizeButton
            // 
            this.demagnetizeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.demagnetizeButton.Image = Resources.demagnetize;
            this.demagnetizeButton.Name = "demagnetizeButton";
            resources.ApplyResources(this.demagnetizeButton, "demagnetizeButton");
            this.demagnetizeButton.Tag = "Demagnetize";
            this.demagnetizeButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // OptionButton
            // 
            this.OptionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OptionButton.Image = Resources.form_green;
            resources.ApplyResources(this.OptionButton, "OptionButton");
            this.OptionButton.Name = "OptionButton";
            this.OptionButton.Click += new System.EventHandler(this.OnOptionClick);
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
            // OtherPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.DockPref = (ActiproSoftware.UIStudio.Dock.DockOperationType)2;
            this.DockSize = new System.Drawing.Size(175, 200);
            this.Name = KeyStr;
            this.Load += new System.EventHandler(this.OtherPanelLoad);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.panelBearingMode.ResumeLayout(false);
            this.panelBearingMode.PerformLayout();
            this.groupBoxInterfacialPump.ResumeLayout(false);
            this.groupBoxInterfacialPump.PerformLayout();
            this.panelInterfacialPump.ResumeLayout(false);
            this.panelInterfacialPump.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel mainPanel;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBox7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBox8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private CalroVex.Utils.ToolStripNoDrag toolStrip;
        private System.Windows.Forms.ToolStripButton laserOnButton;
        private System.Windows.Forms.ToolStripButton laserOffButton;
        private System.Windows.Forms.ToolStripButton demagnetizeButton;
        private System.Windows.Forms.FlowLayoutPanel panelBearingMode;
        private System.Windows.Forms.ComboBox Link_BearingModeEntered_E;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel panelInterfacialPump;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox Link_ArPumpFlowRate_E;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label Link_ArPumpFlowRate_U;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.GroupBox groupBoxInterfacialPump;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.RadioButton Link_ArPumpDurationOrVolume_0;
        private System.Windows.Forms.RadioButton Link_ArPumpDurationOrVolume_1;
        private System.Windows.Forms.Label Link_ArPumpDuration_D;
        private System.Windows.Forms.TextBox Link_ArPumpDuration_E;
        private System.Windows.Forms.Label Link_ArPumpDuration_U;
        private System.Windows.Forms.Label Link_ArPumpTargetVolume_D;
        private System.Windows.Forms.TextBox Link_ArPumpTargetVolume_E;
        private System.Windows.Forms.Label Link_ArPumpTargetVolume_U;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.RadioButton Link_ArPumpFlowDirection_0;
        private System.Windows.Forms.RadioButton Link_ArPumpFlowDirection_1;
        private System.Windows.Forms.Label Link_ARPumpConnectionStatus_E;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton OptionButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label Link_ArPumpSyringeCount_E;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label Link_ArPumpSyringeDiameter_E;
        private System.Windows.Forms.Label Link_ArPumpSyringeDiameter_U;
    }
}
