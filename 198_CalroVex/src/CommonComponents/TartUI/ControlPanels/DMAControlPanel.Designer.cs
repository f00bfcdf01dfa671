namespace CalroVex.CommonComponents.TartUI.ControlPanels
{
    partial class DMAControlPanel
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DMAControlPanel));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.motorGroup = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.motorPosPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_LinearEnteredOsc_E = new System.Windows.Forms.TextBox();
            this.Link_LinearEnteredOsc_U = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.toolStrip1 = new CalroVex.Utils.ToolStripNoDrag();
            this.envOnBtn = new System.Windows.Forms.ToolStripButton();
            this.buttonToggleOvenLight = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.stopHeadButton = new System.Windows.Forms.ToolStripButton();
            this.tareGapBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.motorGroup.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.motorPosPanel.SuspendLayout();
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
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.motorGroup);
            this.mainPanel.Name = "mainPanel";
            // 
            // motorGroup
            // 
            resources.ApplyResources(this.motorGroup, "motorGroup");
            this.motorGroup.Controls.Add(this.flowLayoutPanel1);
            this.motorGroup.Name = "motorGroup";
            this.motorGroup.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.motorPosPanel);
            this.flowLayoutPanel1.Controls.Add(this.button2);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // motorPosPanel
            // 
            resources.ApplyResources(this.motorPosPanel, "motorPosPanel");
            this.motorPosPanel.Controls.Add(this.Link_LinearEnteredOsc_E);
            this.motorPosPanel.Controls.Add(this.Link_LinearEnteredOsc_U);
            this.motorPosPanel.Name = "motorPosPanel";
            // 
            // Link_LinearEnteredOsc_E
            // 
            resources.ApplyResources(this.Link_LinearEnteredOsc_E, "Link_LinearEnteredOsc_E");
            this.Link_LinearEnteredOsc_E.Name = "Link_LinearEnteredOsc_E";
            // 
            // Link_LinearEnteredOsc_U
            // 
            resources.ApplyResources(this.Link_LinearEnteredOsc_U, "Link_LinearEnteredOsc_U");
            this.Link_LinearEnteredOsc_U.BackColor = System.Drawing.SystemColors.Window;
            this.Link_LinearEnteredOsc_U.Name = "Link_LinearEnteredOsc_U";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.BackColor = System.Drawing.SystemColors.Control;
            this.button2.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.Enter;
            this.button2.Name = "button2";
            this.button2.Tag = "SetGap";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.onSetPosition);
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.envOnBtn,
            this.buttonToggleOvenLight,
            this.toolStripSeparator3,
            this.stopHeadButton,
            this.tareGapBtn,
            this.toolStripSeparator1});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // envOnBtn
            // 
            this.envOnBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.envOnBtn.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.temp_disable;
            resources.ApplyResources(this.envOnBtn, "envOnBtn");
            this.envOnBtn.Name = "envOnBtn";
            this.envOnBtn.Tag = "TempToggle";
            this.envOnBtn.Click += new System.EventHandler(this.onButtonClick);
            // 
            // buttonToggleOvenLight
            // 
            this.buttonToggleOvenLight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonToggleOvenLight.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.lightbulb_on;
            resources.ApplyResources(this.buttonToggleOvenLight, "buttonToggleOvenLight");
            this.buttonToggleOvenLight.Name = "buttonToggleOvenLight";
            this.buttonToggleOvenLight.Tag = "UnTareForce";
            this.buttonToggleOvenLight.Click += new System.EventHandler(this.onButtonClick);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // stopHeadButton
            // 
            this.stopHeadButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopHeadButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.stopgap;
            resources.ApplyResources(this.stopHeadButton, "stopHeadButton");
            this.stopHeadButton.Name = "stopHeadButton";
            this.stopHeadButton.Tag = "MotorStop";
            this.stopHeadButton.Click += new System.EventHandler(this.onButtonClick);
            // 
            // tareGapBtn
            // 
            this.tareGapBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tareGapBtn.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.zerogap_offsite_16;
            resources.ApplyResources(this.tareGapBtn, "tareGapBtn");
            this.tareGapBtn.Name = "tareGapBtn";
            this.tareGapBtn.Tag = "ZeroGap";
            this.tareGapBtn.Click += new System.EventHandler(this.onButtonClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // buttonImageList
            // 
            this.buttonImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("buttonImageList.ImageStream")));
            this.buttonImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.buttonImageList.Images.SetKeyName(0, "FloatIcon.png");
            this.buttonImageList.Images.SetKeyName(1, "LockIcon.png");
            this.buttonImageList.Images.SetKeyName(2, "UnlockIcon.png");
            // 
            // DMAControlPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = DMAControlPanel.KeyStr;
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.motorGroup.ResumeLayout(false);
            this.motorGroup.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.motorPosPanel.ResumeLayout(false);
            this.motorPosPanel.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private Utils.ToolStripNoDrag toolStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton envOnBtn;
        private System.Windows.Forms.GroupBox motorGroup;
        private System.Windows.Forms.ToolStripButton buttonToggleOvenLight;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox Link_LinearEnteredOsc_E;
        private System.Windows.Forms.Label Link_LinearEnteredOsc_U;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton stopHeadButton;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.ToolStripButton tareGapBtn;
        private System.Windows.Forms.FlowLayoutPanel motorPosPanel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ImageList buttonImageList;
    }
}
