/*
 * Holds the form's shared fields and builds its controls. InitializeComponent creates the
 * instrument context menu, the picture flow panel, the checked four-column list view, the buttons,
 * two timers and an owner-drawn tooltip. It applies localized resources to each and hooks their
 * events to the handlers in the other part of the class. Dispose releases the components
 * container, which owns the menu, timers and tooltip.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Net.NetworkInformation;
using CalroVex;
using CalroVex.Utils;
using QuadaRio.Properties;

namespace QuadaRio
{
    #region InstrumentVeiw UI part
    public sealed partial class InstrumentVeiw : Form
    {
        /// <summary>
        /// Maps a dotted IP to its lower-case first host-name label, so IsMyDotIP asks DNS only
        /// once per address.
        /// </summary>
        private Dictionary<string,string> IPvsPCNameDic=new Dictionary<string, string>(); 
        private readonly Color hotPanelBorderColor = Color.FromArgb(255, 184, 214, 251);
        private static readonly Padding panelPadding = new Padding(5, 5, 5, 5);
        /// <summary>
        /// Static, so it is shared by every form; IsTypeListChanged replaces or patches it, and
        /// comType indexes into it.
        /// </summary>
        private static List<string> typeList = new List<string>();
        private List<TAPictureButton> instPopupImages;

        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private ContextMenuStrip InstrumentPopup;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem createDesktopShortcutToolStripMenuItem;
        /// <summary>
        /// Starts at 10000 ms; other handlers set it to 500 ms, and the tick handler raises it to
        /// 1000 ms after the thirtieth tick.
        /// </summary>
        public System.Windows.Forms.Timer timerRefresh;
        private Button btnConnect;
        private Button btnMore;
        private ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.Panel panelMore;
        private ListView listView1;
        private System.Windows.Forms.Label label1;
        private ComboBox comType;
        private Button btnCancel;
        private Button btnAdd;
        internal ToolTip toolTip1;
        private FlowLayoutPanel pnlPrompt;
        private System.Windows.Forms.Label labelPrompt;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem showLargeIconToolStripMenuItem;
        private ToolStripMenuItem InstConnect;
        private System.Windows.Forms.Timer timerTooltip;
        private ToolStripMenuItem InstConnectOffline;
        private Button removeAllBtn;
        private ToolStripSeparator toolStripSeparatorLanguage;
        private ToolStripMenuItem LanguageToolStripMenuItem;
        private ToolStripMenuItem englishToolStripMenuItem;
        private ToolStripMenuItem ChineseToolStripMenuItem;
        private ComboBox comboBoxSort;
        private ToolStripMenuItem createAutoPilotShortcutToolStripMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// LocationChanged shares the SizeChanged handler, so moving the form also saves its
        /// bounds.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ColumnHeader hSerialNo;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InstrumentVeiw));
            this.InstConnect = new ToolStripMenuItem();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.InstrumentPopup = new ContextMenuStrip(this.components);
            this.InstConnectOffline = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.removeToolStripMenuItem = new ToolStripMenuItem();
            this.createDesktopShortcutToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.showLargeIconToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparatorLanguage = new ToolStripSeparator();
            this.LanguageToolStripMenuItem = new ToolStripMenuItem();
            this.englishToolStripMenuItem = new ToolStripMenuItem();
            this.ChineseToolStripMenuItem = new ToolStripMenuItem();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.btnConnect = new Button();
            this.btnMore = new Button();
            this.panelMore = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.comType = new ComboBox();
            this.listView1 = new ListView();
            this.pnlPrompt = new FlowLayoutPanel();
            this.labelPrompt = new System.Windows.Forms.Label();
            this.comboBoxSort = new ComboBox();
            this.btnCancel = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.btnAdd = new Button();
            this.timerTooltip = new System.Windows.Forms.Timer(this.components);
            this.removeAllBtn = new Button();
            this.createAutoPilotShortcutToolStripMenuItem = new ToolStripMenuItem();
            hSerialNo = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader hLocation = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader hName = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader hIPAddress = new System.Windows.Forms.ColumnHeader();
            this.InstrumentPopup.SuspendLayout();
            this.panelMore.SuspendLayout();
            this.pnlPrompt.SuspendLayout();
            this.SuspendLayout();
            // 
            // column headers
            // 
            resources.ApplyResources(hSerialNo, "hSerialNo");
            resources.ApplyResources(hLocation, "hLocation");
            resources.ApplyResources(hName, "hName");
            resources.ApplyResources(hIPAddress, "hIPAddress");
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
            this.flowLayoutPanel1.BackColor = SystemColors.Window;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.TabStop = true;
            this.flowLayoutPanel1.Scroll += new ScrollEventHandler(this.flowLayoutPanel1_Scroll);
            // 
            // InstrumentPopup
            // 
            this.InstrumentPopup.ImageScalingSize = new Size(32, 32);
            this.InstrumentPopup.Items.AddRange(new ToolStripItem[] {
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
            this.InstrumentPopup.Closed += new ToolStripDropDownClosedEventHandler(this.InstrumentPopup_Closed);
            this.InstrumentPopup.Opening += new CancelEventHandler(this.InstrumentPopup_Opening);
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
            this.LanguageToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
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
            this.btnConnect.BackColor = SystemColors.Window;
            this.btnConnect.DialogResult = DialogResult.Cancel;
            this.btnConnect.ForeColor = SystemColors.ControlText;
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnMore
            // 
            resources.ApplyResources(this.btnMore, "btnMore");
            this.btnMore.BackColor = SystemColors.Window;
            this.btnMore.ForeColor = SystemColors.ControlText;
            this.btnMore.Name = "btnMore";
            this.btnMore.UseVisualStyleBackColor = true;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // panelMore
            // 
            resources.ApplyResources(this.panelMore, "panelMore");
            this.panelMore.BackColor = SystemColors.Window;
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
            this.comType.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comType, "comType");
            this.comType.FormattingEnabled = true;
            this.comType.Name = "comType";
            this.comType.SelectedIndexChanged += new System.EventHandler(this.comboType_SelectedIndexChanged);
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.BackColor = SystemColors.Window;
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                hSerialNo,
                hLocation,
                hName,
                hIPAddress});
            this.listView1.ForeColor = SystemColors.WindowText;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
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
            this.labelPrompt.BackColor = Color.Transparent;
            this.labelPrompt.ForeColor = SystemColors.HotTrack;
            this.labelPrompt.Name = "labelPrompt";
            this.labelPrompt.UseMnemonic = false;
            // 
            // comboBoxSort
            // 
            resources.ApplyResources(this.comboBoxSort, "comboBoxSort");
            this.comboBoxSort.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxSort.FormattingEnabled = true;
            this.comboBoxSort.Name = "comboBoxSort";
            this.comboBoxSort.SelectedIndexChanged += new System.EventHandler(this.comboBoxSort_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackColor = SystemColors.Window;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.ForeColor = SystemColors.ControlText;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 200;
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.BackColor = Color.White;
            this.toolTip1.InitialDelay = 200;
            this.toolTip1.OwnerDraw = true;
            this.toolTip1.ReshowDelay = 40;
            this.toolTip1.ToolTipTitle = "Instrument Information";
            this.toolTip1.UseAnimation = false;
            this.toolTip1.Draw += new DrawToolTipEventHandler(this.toolTip1_Draw);
            this.toolTip1.Popup += new PopupEventHandler(this.toolTip1_Popup);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.BackColor = SystemColors.Window;
            this.btnAdd.ForeColor = SystemColors.ControlText;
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
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLight;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pnlPrompt);
            this.Controls.Add(this.removeAllBtn);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnMore);
            this.Controls.Add(this.panelMore);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstrumentVeiw";
            this.FormClosing += new FormClosingEventHandler(this.InstrumentVeiw_FormClosing);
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
    }
#endregion
}
