namespace CalroVex.AresLog.AresLogControls
{
    partial class ZedTartPlot
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && tart != null)
            {
                killFlag = true;
                tart.TartDic[CalroVex.AresLink.Toc09Def.TocDef.AnlzSeqMasterSig].OnValueChanged -= onSeq1StatChng;
                lock (lockFlag)
                {
                    foreach (var td in ppd.Keys)
                        tart.TartDic[td].OnValueChanged -= TartPlot_OnValueChanged;
                }
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZedTartPlot));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.autoSaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveBufferToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flushToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.symbolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripDropDownButton();
            this.buffer100 = new System.Windows.Forms.ToolStripMenuItem();
            this.buffer1000 = new System.Windows.Forms.ToolStripMenuItem();
            this.buffer10000 = new System.Windows.Forms.ToolStripMenuItem();
            this.buffer1000000 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton3 = new System.Windows.Forms.ToolStripDropDownButton();
            this.rate0 = new System.Windows.Forms.ToolStripMenuItem();
            this.rate1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.chartPanel = new ZedGraph.ZedGraphControl();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.axis1Box = new System.Windows.Forms.ToolStripTextBox();
            this.axis2Box = new System.Windows.Forms.ToolStripTextBox();
            this.axis3Box = new System.Windows.Forms.ToolStripTextBox();
            this.axis4Box = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.applyBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.resetBtn = new System.Windows.Forms.ToolStripButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.rate2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.toolStrip2);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.chartPanel);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(594, 409);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(594, 459);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip2
            // 
            this.toolStrip2.AutoSize = false;
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton1,
            this.toolStripSeparator1,
            this.toolStripDropDownButton2,
            this.toolStripSeparator4,
            this.toolStripDropDownButton3,
            this.toolStripSeparator5,
            this.statusLabel});
            this.toolStrip2.Location = new System.Drawing.Point(3, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(591, 25);
            this.toolStrip2.TabIndex = 0;
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoSaveToolStripMenuItem,
            this.saveBufferToolStripMenuItem,
            this.flushToolStripMenuItem1,
            this.pauseToolStripMenuItem,
            this.symbolsToolStripMenuItem});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(69, 22);
            this.toolStripDropDownButton1.Text = "Actions...";
            this.toolStripDropDownButton1.ToolTipText = "Actions ...";
            // 
            // autoSaveToolStripMenuItem
            // 
            this.autoSaveToolStripMenuItem.Name = "autoSaveToolStripMenuItem";
            this.autoSaveToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.autoSaveToolStripMenuItem.Text = "AutoSave: Off";
            this.autoSaveToolStripMenuItem.Click += new System.EventHandler(this.onToggleAutoSave);
            // 
            // saveBufferToolStripMenuItem
            // 
            this.saveBufferToolStripMenuItem.Name = "saveBufferToolStripMenuItem";
            this.saveBufferToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.saveBufferToolStripMenuItem.Tag = "save";
            this.saveBufferToolStripMenuItem.Text = "Save Buffer";
            this.saveBufferToolStripMenuItem.Click += new System.EventHandler(this.onCommand);
            // 
            // flushToolStripMenuItem1
            // 
            this.flushToolStripMenuItem1.Name = "flushToolStripMenuItem1";
            this.flushToolStripMenuItem1.Size = new System.Drawing.Size(147, 22);
            this.flushToolStripMenuItem1.Tag = "flush";
            this.flushToolStripMenuItem1.Text = "Flush";
            this.flushToolStripMenuItem1.Click += new System.EventHandler(this.onCommand);
            // 
            // pauseToolStripMenuItem
            // 
            this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
            this.pauseToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.pauseToolStripMenuItem.Tag = "pause";
            this.pauseToolStripMenuItem.Text = "Pause";
            this.pauseToolStripMenuItem.Click += new System.EventHandler(this.onCommand);
            // 
            // symbolsToolStripMenuItem
            // 
            this.symbolsToolStripMenuItem.Name = "symbolsToolStripMenuItem";
            this.symbolsToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.symbolsToolStripMenuItem.Tag = "symbols";
            this.symbolsToolStripMenuItem.Text = "Symbols: On";
            this.symbolsToolStripMenuItem.Click += new System.EventHandler(this.onCommand);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownButton2
            // 
            this.toolStripDropDownButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buffer100,
            this.buffer1000,
            this.buffer10000,
            this.buffer1000000});
            this.toolStripDropDownButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton2.Image")));
            this.toolStripDropDownButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            this.toolStripDropDownButton2.Size = new System.Drawing.Size(61, 22);
            this.toolStripDropDownButton2.Text = "Buffer:..";
            this.toolStripDropDownButton2.ToolTipText = "Buffer ...";
            // 
            // buffer100
            // 
            this.buffer100.Name = "buffer100";
            this.buffer100.Size = new System.Drawing.Size(126, 22);
            this.buffer100.Tag = "100";
            this.buffer100.Text = "100";
            this.buffer100.Click += new System.EventHandler(this.onCommand);
            // 
            // buffer1000
            // 
            this.buffer1000.Name = "buffer1000";
            this.buffer1000.Size = new System.Drawing.Size(126, 22);
            this.buffer1000.Tag = "1000";
            this.buffer1000.Text = "1000";
            this.buffer1000.Click += new System.EventHandler(this.onCommand);
            // 
            // buffer10000
            // 
            this.buffer10000.Name = "buffer10000";
            this.buffer10000.Size = new System.Drawing.Size(126, 22);
            this.buffer10000.Tag = "10000";
            this.buffer10000.Text = "10,000";
            this.buffer10000.Click += new System.EventHandler(this.onCommand);
            // 
            // buffer1000000
            // 
            this.buffer1000000.Name = "buffer1000000";
            this.buffer1000000.Size = new System.Drawing.Size(126, 22);
            this.buffer1000000.Tag = "1000000";
            this.buffer1000000.Text = "Unlimited";
            this.buffer1000000.Click += new System.EventHandler(this.onCommand);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownButton3
            // 
            this.toolStripDropDownButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rate0,
            this.rate1,
            this.rate2});
            this.toolStripDropDownButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton3.Image")));
            this.toolStripDropDownButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton3.Name = "toolStripDropDownButton3";
            this.toolStripDropDownButton3.Size = new System.Drawing.Size(52, 22);
            this.toolStripDropDownButton3.Text = "Rate...";
            this.toolStripDropDownButton3.ToolTipText = "Rate ...";
            // 
            // rate0
            // 
            this.rate0.Name = "rate0";
            this.rate0.Size = new System.Drawing.Size(180, 22);
            this.rate0.Tag = "0";
            this.rate0.Text = "10 pt/s";
            this.rate0.Click += new System.EventHandler(this.onCommand);
            // 
            // rate1
            // 
            this.rate1.Name = "rate1";
            this.rate1.Size = new System.Drawing.Size(180, 22);
            this.rate1.Tag = "1";
            this.rate1.Text = "1 pt/s";
            this.rate1.Click += new System.EventHandler(this.onCommand);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // statusLabel
            // 
            this.statusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(48, 20);
            this.statusLabel.Spring = true;
            this.statusLabel.Text = "Ready...";
            // 
            // chartPanel
            // 
            this.chartPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartPanel.Location = new System.Drawing.Point(0, 0);
            this.chartPanel.Name = "chartPanel";
            this.chartPanel.ScrollGrace = 0D;
            this.chartPanel.ScrollMaxX = 0D;
            this.chartPanel.ScrollMaxY = 0D;
            this.chartPanel.ScrollMaxY2 = 0D;
            this.chartPanel.ScrollMinX = 0D;
            this.chartPanel.ScrollMinY = 0D;
            this.chartPanel.ScrollMinY2 = 0D;
            this.chartPanel.Size = new System.Drawing.Size(594, 409);
            this.chartPanel.TabIndex = 0;
            this.chartPanel.UseExtendedPrintDialog = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.axis1Box,
            this.axis2Box,
            this.axis3Box,
            this.axis4Box,
            this.toolStripSeparator2,
            this.applyBtn,
            this.toolStripSeparator3,
            this.resetBtn});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(513, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // axis1Box
            // 
            this.axis1Box.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.axis1Box.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.axis1Box.Name = "axis1Box";
            this.axis1Box.Size = new System.Drawing.Size(100, 25);
            // 
            // axis2Box
            // 
            this.axis2Box.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.axis2Box.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.axis2Box.Name = "axis2Box";
            this.axis2Box.Size = new System.Drawing.Size(100, 25);
            // 
            // axis3Box
            // 
            this.axis3Box.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.axis3Box.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.axis3Box.Name = "axis3Box";
            this.axis3Box.Size = new System.Drawing.Size(100, 25);
            // 
            // axis4Box
            // 
            this.axis4Box.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.axis4Box.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.axis4Box.Name = "axis4Box";
            this.axis4Box.Size = new System.Drawing.Size(100, 25);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // applyBtn
            // 
            this.applyBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.applyBtn.Image = ((System.Drawing.Image)(resources.GetObject("applyBtn.Image")));
            this.applyBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.applyBtn.Name = "applyBtn";
            this.applyBtn.Size = new System.Drawing.Size(42, 22);
            this.applyBtn.Text = "Apply";
            this.applyBtn.Click += new System.EventHandler(this.onApply);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // resetBtn
            // 
            this.resetBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.resetBtn.Image = ((System.Drawing.Image)(resources.GetObject("resetBtn.Image")));
            this.resetBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.Size = new System.Drawing.Size(39, 22);
            this.resetBtn.Text = "Reset";
            this.resetBtn.Click += new System.EventHandler(this.onReset);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            // 
            // rate2
            // 
            this.rate2.Name = "rate2";
            this.rate2.Size = new System.Drawing.Size(180, 22);
            this.rate2.Tag = "2";
            this.rate2.Text = "10 s/pt";
            this.rate2.Click += new System.EventHandler(this.onCommand);
            // 
            // ZedTartPlot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "ZedTartPlot";
            this.Size = new System.Drawing.Size(594, 459);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripTextBox axis1Box;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton2;
        private System.Windows.Forms.ToolStripMenuItem buffer100;
        private System.Windows.Forms.ToolStripMenuItem buffer1000;
        private System.Windows.Forms.ToolStripTextBox axis2Box;
        private System.Windows.Forms.ToolStripTextBox axis3Box;
        private System.Windows.Forms.ToolStripTextBox axis4Box;
        private System.Windows.Forms.ToolStripButton applyBtn;
        private System.Windows.Forms.ToolStripButton resetBtn;
        private ZedGraph.ZedGraphControl chartPanel;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ToolStripMenuItem saveBufferToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flushToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem symbolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem buffer10000;
        private System.Windows.Forms.ToolStripMenuItem buffer1000000;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton3;
        private System.Windows.Forms.ToolStripMenuItem rate0;
        private System.Windows.Forms.ToolStripMenuItem rate1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem autoSaveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ToolStripMenuItem rate2;
    }
}
