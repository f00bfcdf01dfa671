namespace CalroVex.CommonComponents.TriosScripting.DebugUI
{
    partial class ScriptLocalControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptLocalControl));
            this.toolStripNoDrag1 = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.lightListView1 = new CalroVex.Common.LightListView.LightListViewControl();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.toolStripNoDrag1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripNoDrag1
            // 
            this.toolStripNoDrag1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1});
            this.toolStripNoDrag1.Location = new System.Drawing.Point(0, 0);
            this.toolStripNoDrag1.Name = "toolStripNoDrag1";
            this.toolStripNoDrag1.Size = new System.Drawing.Size(306, 25);
            this.toolStripNoDrag1.TabIndex = 2;
            this.toolStripNoDrag1.Text = "toolStripNoDrag1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "toolStripButton1";
            // 
            // lightListView1
            // 
            this.lightListView1.AlternateDataColor = false;
            this.lightListView1.CellSelected = new System.Drawing.Point(-1, -1);
            this.lightListView1.ColumnSorted = 0;
            this.lightListView1.ColumnsRearrangable = false;
            this.lightListView1.ColumnsSizable = false;
            this.lightListView1.ColumnsSortable = false;
            this.lightListView1.ColumnWidths = null;
            this.lightListView1.CustomDrawFilter = null;
            this.lightListView1.DisableMouseSelection = false;
            this.lightListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lightListView1.EmptyRowMarker = "DO NOT TRANSLATE";
            this.lightListView1.FrozenView = null;
            this.lightListView1.HasHyperLinkColumn = false;
            this.lightListView1.HideSelection = false;
            this.lightListView1.HotTracking = false;
            this.lightListView1.HyperLinkColumnID = 0;
            this.lightListView1.ICE_enabled = false;
            this.lightListView1.LightData = ((System.Collections.ArrayList)(resources.GetObject("lightListView1.LightData")));
            this.lightListView1.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("lightListView1.LightHeaders")));
            this.lightListView1.Location = new System.Drawing.Point(0, 25);
            this.lightListView1.LockPaintingToImage = false;
            this.lightListView1.MasterTitle = false;
            this.lightListView1.MasterTitleColor = System.Drawing.Color.FromArgb(21, 66, 139);
            this.lightListView1.Name = "lightListView1";
            this.lightListView1.PromptClickInFirstBlankRow = false;
            this.lightListView1.ShowIcons = true;
            this.lightListView1.Size = new System.Drawing.Size(306, 478);
            this.lightListView1.SmallImageList = null;
            this.lightListView1.StretchLast = true;
            this.lightListView1.TabIndex = 3;
            this.lightListView1.Title = null;
            this.lightListView1.UseTreeExpanders = false;
            // 
            // updateTimer
            // 
            this.updateTimer.Interval = 500;
            this.updateTimer.Tick += new System.EventHandler(this.onTick);
            // 
            // ScriptLocalControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lightListView1);
            this.Controls.Add(this.toolStripNoDrag1);
            this.Name = "ScriptLocalControl";
            this.Size = new System.Drawing.Size(306, 503);
            this.toolStripNoDrag1.ResumeLayout(false);
            this.toolStripNoDrag1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private CalroVex.Utils.ToolStripNoDrag toolStripNoDrag1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private CalroVex.Common.LightListView.LightListViewControl lightListView1;
        private System.Windows.Forms.Timer updateTimer;
    }
}
