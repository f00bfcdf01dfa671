namespace QuadaRio
{
    partial class InstrumentVeiw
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ColumnHeader colSerialNumber;
            System.Windows.Forms.ColumnHeader colLocation;
            System.Windows.Forms.ColumnHeader colName;
            System.Windows.Forms.ColumnHeader colIPAddress;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentVeiw));
            this.InstConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.InstrumentPopup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.InstConnectOffline = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createDesktopShortcutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.showLargeIconToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorLanguage = new System.Windows.Forms.ToolStripSeparator();
            this.LanguageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChineseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnMore = new System.Windows.Forms.Button();
            this.panelMore = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.comType = new System.Windows.Forms.ComboBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.pnlPrompt = new System.Windows.Forms.FlowLayoutPanel();
            this.labelPrompt = new System.Windows.Forms.Label();
            this.comboBoxSort = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnAdd = new System.Windows.Forms.Button();
            this.timerTooltip = new System.Windows.Forms.Timer(this.components);
            this.removeAllBtn = new System.Windows.Forms.Button();
            this.createAutoPilotShortcutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            colSerialNumber = new System.Windows.Forms.ColumnHeader();
            colLocation = new System.Windows.Forms.ColumnHeader();
            colName = new System.Windows.Forms.ColumnHeader();
            colIPAddress = new System.Windows.Forms.ColumnHeader();
            this.InstrumentPopup.SuspendLayout();
            this.panelMore.SuspendLayout();
            this.pnlPrompt.SuspendLayout();
            this.SuspendLayout();
            // 
            // colSerialNumber
            // 
            resources.ApplyResources(colSerialNumber, "hSerialNo");
            // 
            // colLocation
            // 
            resources.ApplyResources(colLocation, "hLocation");
            // 
            // colName
            // 
            resources.ApplyResources(colName, "hName");
            // 
            // colIPAddress
            // 
            resources.ApplyResources(colIPAddress, "hIPAddress");
            // 
            // InstConnect
            // 
            this.InstConnect.Name = "InstConnect";
            resources.ApplyResources(this.InstConnect, "InstConnect");
            this.InstConnect.Click += new System.EventHandler(this.InstConnect_Click);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.TabStop = true;
            this.flowLayoutPanel1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.flowLayoutPanel1_Scroll);
            // 
            // InstrumentPopup
            // 
            this.InstrumentPopup.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.InstrumentPopup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.InstConnect,
            this.InstConnectOffline,
            this.toolStripSeparator1,
            this.removeToolStripMenuItem,
            this.createDesktopShortcutToolStripMenuItem,
            this.createAutoPilotShortcutToolStripMenuItem,
            this.toolStripSeparator2,
            this.showLargeIconToolStripMenuItem,
            this.toolStripSeparatorLanguage,
            this.LanguageToolStripMenuItem});
            this.InstrumentPopup.Name = "InstrumentPopup";
            resources.ApplyResources(this.InstrumentPopup, "InstrumentPopup");
            this.InstrumentPopup.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.InstrumentPopup_Closed);
            this.InstrumentPopup.Opening += new System.ComponentModel.CancelEventHandler(this.InstrumentPopup_Opening);
            // 
            // InstConnectOffline
            // 
            this.InstConnectOffline.Name = "InstConnectOffline";
            resources.ApplyResources(this.InstConnectOffline, "InstConnectOffline");
            this.InstConnectOffline.Click += new System.EventHandler(this.InstConnectOffline_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // createDesktopShortcutToolStripMenuItem
            // 
            this.createDesktopShortcutToolStripMenuItem.Name = "createDesktopShortcutToolStripMenuItem";
            resources.ApplyResources(this.createDesktopShortcutToolStripMenuItem, "createDesktopShortcutToolStripMenuItem");
            this.createDesktopShortcutToolStripMenuItem.Click += new System.EventHandler(this.createDesktopShortcutToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // showLargeIconToolStripMenuItem
            // 
            this.showLargeIconToolStripMenuItem.CheckOnClick = true;
            this.showLargeIconToolStripMenuItem.Name = "showLargeIconToolStripMenuItem";
            resources.ApplyResources(this.showLargeIconToolStripMenuItem, "showLargeIconToolStripMenuItem");
            this.showLargeIconToolStripMenuItem.Click += new System.EventHandler(this.showLargeIconToolStripMenuItem_Click);
            // 
            // toolStripSeparatorLanguage
            // 
            this.toolStripSeparatorLanguage.Name = "toolStripSeparatorLanguage";
            resources.ApplyResources(this.toolStripSeparatorLanguage, "toolStripSeparatorLanguage");
            // 
            // LanguageToolStripMenuItem
            // 
            this.LanguageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.englishToolStripMenuItem,
            this.ChineseToolStripMenuItem});
            this.LanguageToolStripMenuItem.Name = "LanguageToolStripMenuItem";
            resources.ApplyResources(this.LanguageToolStripMenuItem, "LanguageToolStripMenuItem");
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.LocalLanguageToolStripMenuItem_Click);
            // 
            // ChineseToolStripMenuItem
            // 
            this.ChineseToolStripMenuItem.Name = "ChineseToolStripMenuItem";
            resources.ApplyResources(this.ChineseToolStripMenuItem, "ChineseToolStripMenuItem");
            this.ChineseToolStripMenuItem.Click += new System.EventHandler(this.LocalLanguageToolStripMenuItem_Click);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 10000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.BackColor = System.Drawing.SystemColors.Window;
            this.btnConnect.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnConnect.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnMore
            // 
            resources.ApplyResources(this.btnMore, "btnMore");
            this.btnMore.BackColor = System.Drawing.SystemColors.Window;
            this.btnMore.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnMore.Name = "btnMore";
            this.btnMore.UseVisualStyleBackColor = true;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // panelMore
            // 
            resources.ApplyResources(this.panelMore, "panelMore");
            this.panelMore.BackColor = System.Drawing.SystemColors.Window;
            this.panelMore.Controls.Add(this.label1);
            this.panelMore.Controls.Add(this.comType);
            this.panelMore.Controls.Add(this.listView1);
            this.panelMore.Name = "panelMore";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comType
            // 
            this.comType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comType, "comType");
            this.comType.FormattingEnabled = true;
            this.comType.Name = "comType";
            this.comType.SelectedIndexChanged += new System.EventHandler(this.comboType_SelectedIndexChanged);
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.BackColor = System.Drawing.SystemColors.Window;
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            colSerialNumber,
            colLocation,
            colName,
            colIPAddress});
            this.listView1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // pnlPrompt
            // 
            resources.ApplyResources(this.pnlPrompt, "pnlPrompt");
            this.pnlPrompt.BackgroundImage = global::QuadaRio.Properties.Resources.Header3;
            this.pnlPrompt.Controls.Add(this.labelPrompt);
            this.pnlPrompt.Controls.Add(this.comboBoxSort);
            this.pnlPrompt.Name = "pnlPrompt";
            // 
            // labelPrompt
            // 
            resources.ApplyResources(this.labelPrompt, "labelPrompt");
            this.labelPrompt.BackColor = System.Drawing.Color.Transparent;
            this.labelPrompt.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelPrompt.Name = "labelPrompt";
            this.labelPrompt.UseMnemonic = false;
            // 
            // comboBoxSort
            // 
            resources.ApplyResources(this.comboBoxSort, "comboBoxSort");
            this.comboBoxSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSort.FormattingEnabled = true;
            this.comboBoxSort.Name = "comboBoxSort";
            this.comboBoxSort.SelectedIndexChanged += new System.EventHandler(this.comboBoxSort_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackColor = System.Drawing.SystemColors.Window;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 200;
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.BackColor = System.Drawing.Color.White;
            this.toolTip1.InitialDelay = 200;
            this.toolTip1.OwnerDraw = true;
            this.toolTip1.ReshowDelay = 40;
            this.toolTip1.ToolTipTitle = "Instrument Information";
            this.toolTip1.UseAnimation = false;
            this.toolTip1.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.toolTip1_Draw);
            this.toolTip1.Popup += new System.Windows.Forms.PopupEventHandler(this.toolTip1_Popup);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.BackColor = System.Drawing.SystemColors.Window;
            this.btnAdd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // timerTooltip
            // 
            this.timerTooltip.Interval = 1000;
            this.timerTooltip.Tick += new System.EventHandler(this.timerTooltip_Tick);
            // 
            // removeAllBtn
            // 
            resources.ApplyResources(this.removeAllBtn, "removeAllBtn");
            this.removeAllBtn.Name = "removeAllBtn";
            this.removeAllBtn.UseVisualStyleBackColor = true;
            this.removeAllBtn.Click += new System.EventHandler(this.removeAllBtn_Click);
            // 
            // createAutoPilotShortcutToolStripMenuItem
            // 
            this.createAutoPilotShortcutToolStripMenuItem.Name = "createAutoPilotShortcutToolStripMenuItem";
            resources.ApplyResources(this.createAutoPilotShortcutToolStripMenuItem, "createAutoPilotShortcutToolStripMenuItem");
            this.createAutoPilotShortcutToolStripMenuItem.Click += new System.EventHandler(this.createDesktopShortcutToolStripMenuItem_Click);
            // 
            // InstrumentVeiw
            // 
            this.AcceptButton = this.btnConnect;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pnlPrompt);
            this.Controls.Add(this.removeAllBtn);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnMore);
            this.Controls.Add(this.panelMore);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstrumentVeiw";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InstrumentVeiw_FormClosing);
            this.Load += new System.EventHandler(this.InstrumentVeiw_Load);
            this.LocationChanged += new System.EventHandler(this.InstrumentVeiw_SizeChanged);
            this.SizeChanged += new System.EventHandler(this.InstrumentVeiw_SizeChanged);
            this.InstrumentPopup.ResumeLayout(false);
            this.panelMore.ResumeLayout(false);
            this.panelMore.PerformLayout();
            this.pnlPrompt.ResumeLayout(false);
            this.pnlPrompt.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ContextMenuStrip InstrumentPopup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem createDesktopShortcutToolStripMenuItem;
        public System.Windows.Forms.Timer timerRefresh;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnMore;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.Panel panelMore;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comType;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAdd;
        internal System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.FlowLayoutPanel pnlPrompt;
        private System.Windows.Forms.Label labelPrompt;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem showLargeIconToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem InstConnect;
        private System.Windows.Forms.Timer timerTooltip;
        private System.Windows.Forms.ToolStripMenuItem InstConnectOffline;
        private System.Windows.Forms.Button removeAllBtn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorLanguage;
        private System.Windows.Forms.ToolStripMenuItem LanguageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ChineseToolStripMenuItem;
        private System.Windows.Forms.ComboBox comboBoxSort;
        private System.Windows.Forms.ToolStripMenuItem createAutoPilotShortcutToolStripMenuItem;
    }
}
