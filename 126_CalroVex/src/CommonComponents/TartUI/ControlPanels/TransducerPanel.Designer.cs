namespace CalroVex.CommonComponents.TartUI.G3.ControlPanels
{
    partial class TransducerPanel
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransducerPanel));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Link_TransducerPanelStatus2_E = new System.Windows.Forms.Label();
            this.Link_TransducerPanelStatus_E = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.normalModeCombo = new System.Windows.Forms.ComboBox();
            this.tqTransLbl = new System.Windows.Forms.Label();
            this.torqueModeCombo = new System.Windows.Forms.ComboBox();
            this.label44 = new System.Windows.Forms.Label();
            this.expanderAdvanced = new CalroVex.Misc.CustomControls.ControlExpander();
            this.label49 = new System.Windows.Forms.Label();
            this.xducerRangeCombo = new System.Windows.Forms.ComboBox();
            this.toolStrip1 = new CalroVex.Utils.ToolStripNoDrag();
            this.stopACQ = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tareTransducerButton = new System.Windows.Forms.ToolStripButton();
            this.removeTareTransducerButton = new System.Windows.Forms.ToolStripButton();
            this.zeroDSPTorqueButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.OptionButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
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
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mainPanel.Controls.Add(this.groupBox1);
            this.mainPanel.Controls.Add(this.Link_TransducerPanelStatus2_E);
            this.mainPanel.Controls.Add(this.Link_TransducerPanelStatus_E);
            this.mainPanel.Controls.Add(this.panel1);
            this.mainPanel.Controls.Add(this.expanderAdvanced);
            this.mainPanel.Controls.Add(this.label49);
            this.mainPanel.Controls.Add(this.xducerRangeCombo);
            this.mainPanel.Name = "mainPanel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // Link_TransducerPanelStatus2_E
            // 
            resources.ApplyResources(this.Link_TransducerPanelStatus2_E, "Link_TransducerPanelStatus2_E");
            this.Link_TransducerPanelStatus2_E.Name = "Link_TransducerPanelStatus2_E";
            // 
            // Link_TransducerPanelStatus_E
            // 
            resources.ApplyResources(this.Link_TransducerPanelStatus_E, "Link_TransducerPanelStatus_E");
            this.Link_TransducerPanelStatus_E.Name = "Link_TransducerPanelStatus_E";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.normalModeCombo);
            this.panel1.Controls.Add(this.tqTransLbl);
            this.panel1.Controls.Add(this.torqueModeCombo);
            this.panel1.Controls.Add(this.label44);
            this.panel1.Name = "panel1";
            // 
            // normalModeCombo
            // 
            resources.ApplyResources(this.normalModeCombo, "normalModeCombo");
            this.normalModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.normalModeCombo.FormattingEnabled = true;
            this.normalModeCombo.Items.AddRange(new object[] {
            resources.GetString("normalModeCombo.Items"),
            resources.GetString("normalModeCombo.Items1")});
            this.normalModeCombo.Name = "normalModeCombo";
            this.normalModeCombo.DropDown += new System.EventHandler(this.onDropXducerRange);
            this.normalModeCombo.SelectedIndexChanged += new System.EventHandler(this.onXdModeComboChng);
            this.normalModeCombo.DropDownClosed += new System.EventHandler(this.onDropClosedXducerRange);
            // 
            // tqTransLbl
            // 
            resources.ApplyResources(this.tqTransLbl, "tqTransLbl");
            this.tqTransLbl.Name = "tqTransLbl";
            // 
            // torqueModeCombo
            // 
            this.torqueModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.torqueModeCombo.FormattingEnabled = true;
            this.torqueModeCombo.Items.AddRange(new object[] {
            resources.GetString("torqueModeCombo.Items"),
            resources.GetString("torqueModeCombo.Items1")});
            resources.ApplyResources(this.torqueModeCombo, "torqueModeCombo");
            this.torqueModeCombo.Name = "torqueModeCombo";
            this.torqueModeCombo.DropDown += new System.EventHandler(this.onDropXducerRange);
            this.torqueModeCombo.SelectedIndexChanged += new System.EventHandler(this.onXdModeComboChng);
            this.torqueModeCombo.DropDownClosed += new System.EventHandler(this.onDropClosedXducerRange);
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            // 
            // expanderAdvanced
            // 
            resources.ApplyResources(this.expanderAdvanced, "expanderAdvanced");
            this.expanderAdvanced.AttachedPanel = this.panel1;
            this.expanderAdvanced.BackColor = System.Drawing.Color.Transparent;
            this.expanderAdvanced.ExclusiveOpen = true;
            this.expanderAdvanced.ExpandedState = true;
            this.expanderAdvanced.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.expanderAdvanced.ForwardFocus = false;
            this.expanderAdvanced.Name = "expanderAdvanced";
            this.expanderAdvanced.SimpleExpander = false;
            // 
            // label49
            // 
            resources.ApplyResources(this.label49, "label49");
            this.label49.Name = "label49";
            // 
            // xducerRangeCombo
            // 
            this.xducerRangeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.xducerRangeCombo.FormattingEnabled = true;
            this.xducerRangeCombo.Items.AddRange(new object[] {
            resources.GetString("xducerRangeCombo.Items"),
            resources.GetString("xducerRangeCombo.Items1"),
            resources.GetString("xducerRangeCombo.Items2")});
            resources.ApplyResources(this.xducerRangeCombo, "xducerRangeCombo");
            this.xducerRangeCombo.Name = "xducerRangeCombo";
            this.xducerRangeCombo.DropDown += new System.EventHandler(this.onDropXducerRange);
            this.xducerRangeCombo.SelectedIndexChanged += new System.EventHandler(this.onXducerRangeChng);
            this.xducerRangeCombo.DropDownClosed += new System.EventHandler(this.onDropClosedXducerRange);
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stopACQ,
            this.toolStripSeparator3,
            this.tareTransducerButton,
            this.removeTareTransducerButton,
            this.zeroDSPTorqueButton,
            this.toolStripSeparator2,
            this.OptionButton});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // stopACQ
            // 
            this.stopACQ.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopACQ.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gear_stop;
            resources.ApplyResources(this.stopACQ, "stopACQ");
            this.stopACQ.Name = "stopACQ";
            this.stopACQ.Tag = "Stop";
            this.stopACQ.Click += new System.EventHandler(this.stopACQ_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // tareTransducerButton
            // 
            this.tareTransducerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tareTransducerButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.zeronormalforce_16;
            resources.ApplyResources(this.tareTransducerButton, "tareTransducerButton");
            this.tareTransducerButton.Name = "tareTransducerButton";
            this.tareTransducerButton.Tag = "ZeroNormalForce";
            // 
            // removeTareTransducerButton
            // 
            this.removeTareTransducerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeTareTransducerButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.clear_normalforce_16;
            resources.ApplyResources(this.removeTareTransducerButton, "removeTareTransducerButton");
            this.removeTareTransducerButton.Name = "removeTareTransducerButton";
            // 
            // zeroDSPTorqueButton
            // 
            this.zeroDSPTorqueButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zeroDSPTorqueButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.zeroTransducer;
            resources.ApplyResources(this.zeroDSPTorqueButton, "zeroDSPTorqueButton");
            this.zeroDSPTorqueButton.Name = "zeroDSPTorqueButton";
            this.zeroDSPTorqueButton.Tag = "";
            this.zeroDSPTorqueButton.Click += new System.EventHandler(this.zeroDSPTorqueButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // OptionButton
            // 
            this.OptionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OptionButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.form_green3;
            resources.ApplyResources(this.OptionButton, "OptionButton");
            this.OptionButton.Name = "OptionButton";
            this.OptionButton.Tag = "ToolsOptions";
            // 
            // TransducerPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = KeyStr;
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.Panel mainPanel;
        private CalroVex.Utils.ToolStripNoDrag toolStrip1;
        private System.Windows.Forms.ToolStripButton stopACQ;
        private System.Windows.Forms.ToolStripButton zeroDSPTorqueButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton OptionButton;
        private System.Windows.Forms.ComboBox normalModeCombo;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.ComboBox torqueModeCombo;
        private System.Windows.Forms.Label tqTransLbl;
        private System.Windows.Forms.ComboBox xducerRangeCombo;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Panel panel1;
        private CalroVex.Misc.CustomControls.ControlExpander expanderAdvanced;
        private System.Windows.Forms.Label Link_TransducerPanelStatus2_E;
        private System.Windows.Forms.Label Link_TransducerPanelStatus_E;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ToolStripButton removeTareTransducerButton;
        public System.Windows.Forms.ToolStripButton tareTransducerButton;
    }
}
