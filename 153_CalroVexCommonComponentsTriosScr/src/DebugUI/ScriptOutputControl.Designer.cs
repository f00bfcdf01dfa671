namespace CalroVex.CommonComponents.TriosScripting.DebugUI
{
    partial class ScriptOutputControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptOutputControl));
            this.toolStripNoDrag1 = new CalroVex.Utils.ToolStripNoDrag();
            this.enableLogBtn = new System.Windows.Forms.ToolStripButton();
            this.notifyBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.clearLogBtn = new System.Windows.Forms.ToolStripButton();
            this.saveLogBtn = new System.Windows.Forms.ToolStripButton();
            this.outputTextBox = new System.Windows.Forms.TextBox();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.toolStripNoDrag1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripNoDrag1
            // 
            this.toolStripNoDrag1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enableLogBtn,
            this.notifyBtn,
            this.toolStripSeparator1,
            this.clearLogBtn,
            this.saveLogBtn});
            this.toolStripNoDrag1.Location = new System.Drawing.Point(0, 0);
            this.toolStripNoDrag1.Name = "toolStripNoDrag1";
            this.toolStripNoDrag1.Size = new System.Drawing.Size(907, 25);
            this.toolStripNoDrag1.TabIndex = 1;
            this.toolStripNoDrag1.Text = "toolStripNoDrag1";
            // 
            // enableLogBtn
            // 
            this.enableLogBtn.Checked = true;
            this.enableLogBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableLogBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.enableLogBtn.Image = ((System.Drawing.Image)(resources.GetObject("enableLogBtn.Image")));
            this.enableLogBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.enableLogBtn.Name = "enableLogBtn";
            this.enableLogBtn.Size = new System.Drawing.Size(23, 22);
            this.enableLogBtn.Text = "Print output";
            this.enableLogBtn.ToolTipText = "Log print messages";
            this.enableLogBtn.Click += new System.EventHandler(this.onToggleLog);
            // 
            // notifyBtn
            // 
            this.notifyBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.notifyBtn.Image = ((System.Drawing.Image)(resources.GetObject("notifyBtn.Image")));
            this.notifyBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.notifyBtn.Name = "notifyBtn";
            this.notifyBtn.Size = new System.Drawing.Size(23, 22);
            this.notifyBtn.Text = "Notifications";
            this.notifyBtn.ToolTipText = "Log script notifications";
            this.notifyBtn.Click += new System.EventHandler(this.onShowNotifications);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // clearLogBtn
            // 
            this.clearLogBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.clearLogBtn.Image = ((System.Drawing.Image)(resources.GetObject("clearLogBtn.Image")));
            this.clearLogBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clearLogBtn.Name = "clearLogBtn";
            this.clearLogBtn.Size = new System.Drawing.Size(23, 22);
            this.clearLogBtn.Text = "Clear All";
            this.clearLogBtn.Click += new System.EventHandler(this.onClearLog);
            // 
            // saveLogBtn
            // 
            this.saveLogBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveLogBtn.Image = ((System.Drawing.Image)(resources.GetObject("saveLogBtn.Image")));
            this.saveLogBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveLogBtn.Name = "saveLogBtn";
            this.saveLogBtn.Size = new System.Drawing.Size(23, 22);
            this.saveLogBtn.Text = "Save...";
            this.saveLogBtn.ToolTipText = "Save text as...";
            this.saveLogBtn.Click += new System.EventHandler(this.onSaveLog);
            // 
            // outputTextBox
            // 
            this.outputTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outputTextBox.Location = new System.Drawing.Point(0, 25);
            this.outputTextBox.Multiline = true;
            this.outputTextBox.Name = "outputTextBox";
            this.outputTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.outputTextBox.Size = new System.Drawing.Size(907, 256);
            this.outputTextBox.TabIndex = 2;
            this.outputTextBox.WordWrap = false;
            // 
            // updateTimer
            // 
            this.updateTimer.Interval = 500;
            this.updateTimer.Tick += new System.EventHandler(this.onTick);
            // 
            // ScriptOutputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.outputTextBox);
            this.Controls.Add(this.toolStripNoDrag1);
            this.Name = "ScriptOutputControl";
            this.Size = new System.Drawing.Size(907, 281);
            this.toolStripNoDrag1.ResumeLayout(false);
            this.toolStripNoDrag1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private CalroVex.Utils.ToolStripNoDrag toolStripNoDrag1;
        private System.Windows.Forms.TextBox outputTextBox;
        private System.Windows.Forms.Timer updateTimer;
        private System.Windows.Forms.ToolStripButton enableLogBtn;
        private System.Windows.Forms.ToolStripButton saveLogBtn;
        private System.Windows.Forms.ToolStripButton clearLogBtn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton notifyBtn;
    }
}
