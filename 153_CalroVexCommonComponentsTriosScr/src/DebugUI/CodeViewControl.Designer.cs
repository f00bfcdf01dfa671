namespace CalroVex.CommonComponents.TriosScripting.DebugUI
{
    partial class CodeViewControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodeViewControl));
            this.codeLineView = new CalroVex.Common.LightListView.PrintableLightListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.actionButtonStrip = new CalroVex.Utils.ToolStripNoDrag();
            this.stopButton = new System.Windows.Forms.ToolStripButton();
            this.breakButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.stepButton = new System.Windows.Forms.ToolStripButton();
            this.continueButton = new System.Windows.Forms.ToolStripButton();
            this.lineLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.statusLabel = new System.Windows.Forms.ToolStripLabel();
            this.actionButtonStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // codeLineView
            // 
            this.codeLineView.AlternateDataColor = false;
            this.codeLineView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.codeLineView.CellSelected = new System.Drawing.Point(-1, -1);
            this.codeLineView.ColumnSorted = 0;
            this.codeLineView.ColumnsRearrangable = false;
            this.codeLineView.ColumnsSizable = false;
            this.codeLineView.ColumnsSortable = false;
            this.codeLineView.ColumnWidths = null;
            this.codeLineView.CustomDrawFilter = null;
            this.codeLineView.DisableMouseSelection = false;
            this.codeLineView.EmptyRowMarker = "DO NOT TRANSLATE";
            this.codeLineView.FrozenView = null;
            this.codeLineView.HasHyperLinkColumn = false;
            this.codeLineView.HideSelection = false;
            this.codeLineView.HotTracking = false;
            this.codeLineView.HyperLinkColumnID = 0;
            this.codeLineView.ICE_enabled = true;
            this.codeLineView.LightData = ((System.Collections.ArrayList)(resources.GetObject("codeLineView.LightData")));
            this.codeLineView.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("codeLineView.LightHeaders")));
            this.codeLineView.Location = new System.Drawing.Point(0, 31);
            this.codeLineView.LockPaintingToImage = false;
            this.codeLineView.MasterTitle = false;
            this.codeLineView.MasterTitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.codeLineView.Name = "codeLineView";
            this.codeLineView.PromptClickInFirstBlankRow = false;
            this.codeLineView.ShowIcons = true;
            this.codeLineView.Size = new System.Drawing.Size(1370, 386);
            this.codeLineView.SmallImageList = this.imageList1;
            this.codeLineView.StretchLast = true;
            this.codeLineView.TabIndex = 2;
            this.codeLineView.Title = null;
            this.codeLineView.UseTreeExpanders = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "arrow_right_green.png");
            this.imageList1.Images.SetKeyName(1, "media_stop_red.png");
            this.imageList1.Images.SetKeyName(2, "arrow_red.png");
            // 
            // actionButtonStrip
            // 
            this.actionButtonStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.actionButtonStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.actionButtonStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stopButton,
            this.breakButton,
            this.toolStripSeparator1,
            this.stepButton,
            this.continueButton,
            this.toolStripSeparator2,
            this.lineLabel,
            this.statusLabel});
            this.actionButtonStrip.Location = new System.Drawing.Point(0, 3);
            this.actionButtonStrip.Name = "actionButtonStrip";
            this.actionButtonStrip.Size = new System.Drawing.Size(373, 25);
            this.actionButtonStrip.TabIndex = 3;
            // 
            // stopButton
            // 
            this.stopButton.Image = ((System.Drawing.Image)(resources.GetObject("stopButton.Image")));
            this.stopButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.stopButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.stopButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(51, 22);
            this.stopButton.Text = "Stop";
            this.stopButton.Click += new System.EventHandler(this.StopButton_Click);
            // 
            // breakButton
            // 
            this.breakButton.Image = ((System.Drawing.Image)(resources.GetObject("breakButton.Image")));
            this.breakButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.breakButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.breakButton.Name = "breakButton";
            this.breakButton.Size = new System.Drawing.Size(56, 22);
            this.breakButton.Text = "Break";
            this.breakButton.Click += new System.EventHandler(this.breakButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // stepButton
            // 
            this.stepButton.Image = ((System.Drawing.Image)(resources.GetObject("stepButton.Image")));
            this.stepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stepButton.Name = "stepButton";
            this.stepButton.Size = new System.Drawing.Size(50, 22);
            this.stepButton.Text = "Step";
            this.stepButton.Click += new System.EventHandler(this.toolStripButtonStep_Click);
            // 
            // continueButton
            // 
            this.continueButton.Image = ((System.Drawing.Image)(resources.GetObject("continueButton.Image")));
            this.continueButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.continueButton.Name = "continueButton";
            this.continueButton.Size = new System.Drawing.Size(76, 22);
            this.continueButton.Text = "Continue";
            this.continueButton.Click += new System.EventHandler(this.toolStripButtonContinue_Click);
            // 
            // lineLabel
            // 
            this.lineLabel.Name = "lineLabel";
            this.lineLabel.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lineLabel.Size = new System.Drawing.Size(42, 22);
            this.lineLabel.Text = "Line:";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.statusLabel.Size = new System.Drawing.Size(52, 22);
            this.statusLabel.Text = "Status:";
            // 
            // CodeViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.actionButtonStrip);
            this.Controls.Add(this.codeLineView);
            this.Name = "CodeViewControl";
            this.Size = new System.Drawing.Size(1370, 420);
            this.actionButtonStrip.ResumeLayout(false);
            this.actionButtonStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CalroVex.Common.LightListView.PrintableLightListView codeLineView;
        private CalroVex.Utils.ToolStripNoDrag actionButtonStrip;
        private System.Windows.Forms.ToolStripButton stopButton;
        private System.Windows.Forms.ToolStripButton breakButton;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton stepButton;
        private System.Windows.Forms.ToolStripButton continueButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel lineLabel;
        private System.Windows.Forms.ToolStripLabel statusLabel;
    }
}
