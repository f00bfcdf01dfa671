#define TRACE
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using CalroVex;
using CalroVex.Utils;
using QuadaRio.Properties;
using ColumnHeader = System.Windows.Forms.ColumnHeader;
using FontStyle = System.Drawing.FontStyle;
using Label = System.Windows.Forms.Label;
using Timer = System.Windows.Forms.Timer;
using CalroVex.Common.QuadaRio;

namespace QuadaRio
{
    #region InstrumentVeiw UI part
    public sealed partial class InstrumentVeiw : Form
    {
        [DllImport("Dnsapi.dll", EntryPoint = "DnsQuery_W", CharSet = CharSet.Unicode, SetLastError = true,
            ExactSpelling = true)]
        private static extern int DnsQuery(string lpstrName, short wType, int options, IntPtr pExtra,
            ref IntPtr ppQueryResultsSet, IntPtr pReserved);

        [DllImport("Dnsapi.dll", EntryPoint = "DnsRecordListFree", SetLastError = true)]
        private static extern void DnsRecordListFree(IntPtr pRecordList, int freeType);

        public static int MOUSEEVENTF_LEFTDOWN = 0x0002;
        public static int MOUSEEVENTF_LEFTUP = 0x0004;
        internal static readonly Color inactiveSelColor = Color.FromArgb(255, 240, 240, 240);
        internal static readonly Color inactiveSelBorderColor = Color.FromArgb(255, 217, 217, 217);
        internal static readonly Color activeSelColor = Color.FromArgb(255, 218, 233, 252);
        internal static readonly Color activeSelBorderColor = Color.FromArgb(255, 125, 162, 206);
        internal static Color selColor = activeSelColor;
        internal static Color selPanelBorderColor = activeSelBorderColor;
        internal static readonly Color focusColor = Color.FromArgb(255, 238, 245, 253);
        internal static readonly Color backColor = Color.White;
        private readonly Size largeIconSize = new Size(224, 224);
        private readonly Size smallIconSize = new Size(128, 128);

        private List<INSTRUMENT_DATA> instList = new List<INSTRUMENT_DATA>();
        internal readonly string accessedPath;
        private TAPictureButton hotInstPicButton;
        private static bool startedAsExe;
        private TAPictureButton selectedInstPicButton;
        private string lastAccessedInstSerial;
        public static bool DetectServiceKey { get; set; }
        public static bool ServiceKeyCombinationPressed { get; set; }
        private TAPictureButton clickedPicButton;

        private static InstInfoAccess infoAccessor;
        private int timerCount;
        [Localizable(false)]
        private static object isTest;
        [Localizable(false)]
        private static object isNoGlobalQuery;
        internal static bool blockUpdate;
        private bool attemptedUnheardOnce;
        public static bool IsNoGlobalQuery
        {
            get
            {
                if (isNoGlobalQuery == null && Registry.CurrentUser.OpenSubKey(@"Software\CalroVex\Trios\1.0\NoGlobalQuery") != null)
                {
                    isNoGlobalQuery = "bypass50500";
                }
                if (isNoGlobalQuery == null)
                {
                    isNoGlobalQuery = string.Empty;
                }
                return !string.IsNullOrEmpty(isNoGlobalQuery as string);
            }
        }
        private static System.Drawing.Size szMax;
        private static System.Drawing.Size szMin;
        private bool closing;
        private bool tabOnPicButtonEnalbled = true;
        public bool TabOnPicButtonEnalbled
        {
            get { return tabOnPicButtonEnalbled; }
            set
            {
                if (tabOnPicButtonEnalbled != value)
                {
                    tabOnPicButtonEnalbled = value;
                    selColor = value ? activeSelColor : inactiveSelColor;
                    selPanelBorderColor = value ? activeSelBorderColor : inactiveSelBorderColor;
                    if (this.SelectedInstPicButton != null)
                    {
                        TAPictureButton t = this.SelectedInstPicButton;
                        this.SelectedInstPicButton = null;
                        this.SelectedInstPicButton = t;
                    }
                }
            }
        }
        public INSTRUMENT_DATA InstInfo { get; set; }
        public bool showHotObjects { get; set; }
        public bool mouseInsideInstPic { get; set; }

        private const float panelBorderWidth = 0.3f;

        private System.Windows.Forms.Panel emptyPanel;
        private readonly string userLevelFile;
        public static bool IsTestMode
        {
            get
            {
                if (isTest == null && File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\CalroVex\InstrumentAccessCache\ManualSort.txt"))
                {
                    isTest = "Test";
                }
                if (isTest == null)
                {
                    isTest = string.Empty;
                }
                return startedAsExe || !string.IsNullOrEmpty(isTest as string);
            }
        }

        public static bool IsSortable
        {
            get
            {
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\CalroVex\InstrumentAccessCache\Sortable.txt"))
                {
                    return true;
                }

                return false;
            }

        }

        public string LastAccessedInstSerial
        {
            get
            {
                if (string.IsNullOrEmpty(lastAccessedInstSerial))
                {
                    lastAccessedInstSerial = !string.IsNullOrEmpty(DefaultSerialNo) ? DefaultSerialNo : GetLastAccessedInstrumentSerialFromFile();
                }
                return lastAccessedInstSerial;
            }
            set
            {
                lastAccessedInstSerial = value;
            }
        }

        public static DictionarySr<string, INST_ACCESS> AccessedDic
        {
            get
            {
                return UDPMessageListener.AccessedDic;
            }
        }

        public TAPictureButton HotInstPicButton
        {
            get
            {
                return this.hotInstPicButton;
            }
            set
            {
                if (this.hotInstPicButton != null)
                {
                    this.hotInstPicButton.BlockRedraw = false;
                    if (value != this.hotInstPicButton)
                    {
                        this.hotInstPicButton.BackColor = this.hotInstPicButton == this.selectedInstPicButton ? selColor : backColor;
                        PanelWithBorder p = this.hotInstPicButton.Parent as PanelWithBorder;
                        if (p != null)
                        {
                            p.BackColor = this.hotInstPicButton == this.selectedInstPicButton ? selColor : backColor;
                            p.BorderColor = this.hotInstPicButton == this.selectedInstPicButton ? selPanelBorderColor : this.hotPanelBorderColor;
                            p.BorderWidth = this.hotInstPicButton == this.selectedInstPicButton ? panelBorderWidth : 0f;
                            p.Invalidate();
                        }
                    }
                }

                this.hotInstPicButton = value;

                if (value == null)
                {
                    Trace.WriteLine("Set hostInstPicButton to null ");
                    return;
                }
                this.hotInstPicButton.BackColor = this.hotInstPicButton == this.selectedInstPicButton ? selColor : focusColor;
                PanelWithBorder panel = this.hotInstPicButton.Parent as PanelWithBorder;
                if (panel != null)
                {
                    panel.BackColor = this.hotInstPicButton == this.selectedInstPicButton ? selColor : focusColor;
                    panel.BorderColor = this.hotInstPicButton == this.selectedInstPicButton ? selPanelBorderColor : this.hotPanelBorderColor;
                    panel.BorderWidth = panelBorderWidth;
                    panel.Invalidate();
                }
            }
        }

        public TAPictureButton SelectedInstPicButton
        {
            get
            {
                if (this.selectedInstPicButton == null && this.flowLayoutPanel1.Controls.Count > 0)
                {
                    this.SelectedInstPicButton = (this.flowLayoutPanel1.Controls[0]).Tag as TAPictureButton;
                }
                return this.selectedInstPicButton;
            }

            set
            {
                if (this.selectedInstPicButton != null && value != this.selectedInstPicButton)
                {
                    PanelWithBorder p = this.selectedInstPicButton.Parent as PanelWithBorder;
                    if (p != null)
                    {
                        p.BackColor = backColor;
                        p.BorderStyle = BorderStyle.None;
                        p.BorderWidth = 0f;
                        p.Invalidate();
                    }
                    this.selectedInstPicButton.BackColor = backColor;
                    this.selectedInstPicButton.BorderStyle = BorderStyle.None;
                }

                this.selectedInstPicButton = value;

                if (this.selectedInstPicButton != null)
                {
                    PanelWithBorder p = this.selectedInstPicButton.Parent as PanelWithBorder;
                    if (p != null)
                    {
                        p.BackColor = selColor;
                        p.BorderWidth = panelBorderWidth;
                        p.BorderColor = selPanelBorderColor;
                    }
                    this.selectedInstPicButton.BackColor = selColor;
                    INST_ACCESS iA = (INST_ACCESS)this.SelectedInstPicButton.Tag;
                    if (!string.IsNullOrEmpty(iA.instSerialNo))
                    {
                        this.UpdateConnectButtonStatus(iA);

                    }
                }
                else
                {
                    this.UpdateConnectButtonStatus(new INST_ACCESS());
                }
            }
        }

        private void UpdateConnectButtonStatus(INST_ACCESS iA)
        {
            if (string.IsNullOrEmpty(iA.instSerialNo))
            {
                this.btnConnect.Enabled = false;
                return;
            }
            if (AccessedDic.Count == 0)
            {
                this.btnConnect.Enabled = false;
                return;
            }
            if (!this.btnConnect.Enabled && string.IsNullOrEmpty(iA.masterPC) && (iA.connected != DateTime.MinValue || iA.dotIP == "localhost"))
            {
                this.btnConnect.Enabled = true;
                this.btnConnect.Text = Resources.Connect;
                this.btnConnect.Focus();
                return;
            }
            if (!string.IsNullOrEmpty(iA.masterPC))
            {
                this.btnConnect.Enabled = false;
                this.btnConnect.Text = Resources.Connect;
                return;
            }
            if (this.TabOnPicButtonEnalbled)
            {
                if (iA.connected == DateTime.MinValue && iA.dotIP != "localhost")
                {
                    this.btnConnect.Enabled = false;
                    return;
                }
                this.btnConnect.Focus();
                this.btnConnect.Text = Resources.Connect;
            }
        }

        public static List<string> TypeList
        {
            get
            {
                return typeList;
            }
        }
        public string DefaultSerialNo { get; set; }
        public bool AutoPilotEnabled { get; set; }

        public InstrumentVeiw()
        {
            this.InitializeComponent();
            this.userLevelFile = "Normal";
            this.pnlPrompt.Visible = true;
            this.emptyPanel = new System.Windows.Forms.Panel() { Size = new System.Drawing.Size(this.flowLayoutPanel1.Width - 30, 7), Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, BackColor = Color.Transparent };
            this.flowLayoutPanel1.Text = "___TAINSTRUMENTVIEW___";
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();
            this.MouseWheel += this.flowLayoutPanel1_MouseWheel;
            startedAsExe = Environment.CommandLine.ToLower().EndsWith("-i");
            btnMore.Visible = InstrumentVeiw.IsTestMode;
            this.removeAllBtn.Visible = InstrumentVeiw.IsTestMode;
            infoAccessor = new InstInfoAccess();
            if (File.Exists(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\CalroVex\InstrumentAccessCache\ServiceMode.txt"))
            {
                ServiceKeyCombinationPressed = true;
            }

            this.labelPrompt.Text = this.userLevelFile != "Normal"
                ? "Connect to Instrument (" + this.userLevelFile + ")"
                : ServiceKeyCombinationPressed ? Resources.ConnectToService : Resources.ConnctToNormal;
            if (InstrumentVeiw.IsTestMode)
            {
                this.comboBoxSort.Visible = false;
                this.btnAdd.Location = this.btnCancel.Location;
                this.btnCancel.Visible = false;
                this.panelMore.Visible = true;
            }
            if (IsSortable && !IsTestMode)
            {
                this.comboBoxSort.Visible = true;
                this.panelMore.Visible = false;

                InstrumentVeiw.FillTypeComboBox(this.comboBoxSort);

                if (!String.IsNullOrEmpty(global::QuadaRio.Properties.Settings.Default.SortModule))
                {
                    this.comboBoxSort.SelectedIndex = this.comboBoxSort.Items.IndexOf(global::QuadaRio.Properties.Settings.Default.SortModule);
                }
                removeAllBtn.Visible = true;
            }
            else
            {
                this.comboBoxSort.Visible = false;
            }
            listView1.Columns[0].Name = "hSerialNo";
            listView1.Columns[1].Name = "hLocation";
            listView1.Columns[2].Name = "hName";
            listView1.Columns[3].Name = "hIPAddress";

            string sPath = InstrumentVeiw.MakeupFolder(Environment.SpecialFolder.ApplicationData, "InstrumentAccessCache");
            string sExtra = ConnectionHelper.ExtraFileName ?? string.Empty;
            this.accessedPath = sPath + @"\" + sExtra + "AccessList.xml";
            ConnectionHelper.QueryInstrumentAll();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (DetectServiceKey)
            {
                if (keyData == (Keys.F12 | Keys.Shift | Keys.Control | Keys.Alt)
                    || keyData == (Keys.F12 | Keys.Control | Keys.Alt))
                {
                    ServiceKeyCombinationPressed = !ServiceKeyCombinationPressed;
                }

                if (ConnectionHelper.GetUserLevelFromFile() != "Normal")
                {
                    ServiceKeyCombinationPressed = true;
                }

                this.labelPrompt.Text = this.userLevelFile != "Normal"
                    ? "Connect to Instrument (" + this.userLevelFile + ")"
                    : ServiceKeyCombinationPressed ? Resources.ConnectToService : Resources.ConnctToNormal;
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Tab)
            {
                if (TabOnPicButtonEnalbled)
                {
                    TabOnPicButtonEnalbled = false;
                    return base.ProcessCmdKey(ref msg, keyData);
                }

                base.ProcessCmdKey(ref msg, keyData);

                TabOnPicButtonEnalbled = btnCancel.Focused;

                if (TabOnPicButtonEnalbled)
                {
                    if (flowLayoutPanel1.Controls.Count > 0)
                    {
                        PanelWithBorder p = flowLayoutPanel1.Controls[0] as PanelWithBorder;
                        if (p != null)
                        {
                            if (SelectedInstPicButton != null)
                            {
                                p = SelectedInstPicButton.Parent as PanelWithBorder;
                            }

                            if (p != null)
                            {
                                SelectedInstPicButton = HotInstPicButton = null;
                                HotInstPicButton = p.Tag as TAPictureButton;
                                SelectedInstPicButton = p.Tag as TAPictureButton;
                            }
                        }
                    }
                    return true;
                }

                return base.ProcessCmdKey(ref msg, keyData);
            }

            if (keyData == Keys.Left || keyData == Keys.Right)
            {
                if (TabOnPicButtonEnalbled && SelectedInstPicButton != null)
                {
                    int i = flowLayoutPanel1.Controls.IndexOf(SelectedInstPicButton.Parent);
                    int j = i;
                    if (keyData == Keys.Right && i < flowLayoutPanel1.Controls.Count - 1)
                    {
                        j = i + 1;
                    }
                    else if (keyData == Keys.Left && i > 0)
                    {
                        j = i - 1;
                    }

                    Control nextPic = flowLayoutPanel1.Controls[j];
                    HotInstPicButton = null;
                    HotInstPicButton = nextPic.Tag as TAPictureButton;
                    if (HotInstPicButton != null)
                    {
                        Cursor.Position = HotInstPicButton.PointToScreen(new Point(5, 5));
                        OnPictureButtonClicked(HotInstPicButton, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 1));
                    }

                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btnMore_Click(object sender, EventArgs e)
        {
            if (btnMore.Text == Resources.More)
            {
                flowLayoutPanel1.Visible = false;
                flowLayoutPanel1.Enabled = false;
                btnConnect.Visible = false;
                btnMore.Text = Resources.Done;
                panelMore.Visible = true;
                btnCancel.Visible = false;

                UpdateInstrumentList();
            }
            else
            {
                flowLayoutPanel1.Visible = true;
                flowLayoutPanel1.Enabled = true;
                btnConnect.Visible = true;
                btnMore.Text = Resources.More;
                this.panelMore.Visible = false;
                btnCancel.Visible = true;
                UpdateCheckedIntstrumentItems();

                InitialHotObjectsForPictureBox();
                this.UpdateHotPictureButtons(this.SelectedInstPicButton);

                this.toolTip1.Active = true;
                timerRefresh.Interval = 500;
                timerCount = 0;
            }
        }
        private void UpdateInstrumentList()
        {
            InstrumentVeiw.FillTypeComboBox(comType);
            FillListView();
        }

        private void FillListView()
        {
            if (comType.SelectedIndex < 0)
            {
                return;
            }
            UpdateCheckedIntstrumentItems();

            if (comType.Text == Resources.OfflineType)
            {
                listView1.SuspendLayout();
                listView1.Items.Clear();
                foreach (string infoType in InstrumentVeiw.TypeList)
                {
                    if (infoType == " Any Type")
                    {
                        continue;
                    }

                    if (!IsInstrumentTypeSupported(infoType))
                    {
                        continue;
                    }
                    string productSerialNo = Resources.Offline + "-" + infoType;
                    INST_ACCESS ia = new INST_ACCESS()
                    {
                        instSerialNo = productSerialNo,
                        dotIP = "localhost",
                        portNo = 8080,
                        name = INST_ACCESS.GetInstTypeName(infoType) + " " +Resources.Offline,
                        type = infoType,
                        language = "en-US",
                        editable = true,
                        userLevel = Program.DoScramble("Normal", true),
                        offline = true

                    };

                    ListViewItem li = listView1.Items.Add(ia.instSerialNo);
                    li.SubItems.Add(ia.location);
                    li.SubItems.Add(ia.name);
                    li.SubItems.Add(string.Format("{0}:{1}", ia.dotIP, ia.portNo));

                    li.Tag = ia;
                    li.Checked = AccessedDic.ContainsKey(ia.instSerialNo);
                }
                listView1.ResumeLayout();
            }
            else
            {
                List<INSTRUMENT_DATA> instList = InstInfoAccess.GetInstInfoArray(InstrumentVeiw.TypeList[comType.SelectedIndex], " Any Location");
                if (IsInstListChanged(instList))
                {
                    listView1.SuspendLayout();
                    listView1.Items.Clear();
                    foreach (INSTRUMENT_DATA iD in instList)
                    {
                        INST_ACCESS ia = INST_ACCESS.GetInstAccess(iD);
                        if (!IsInstrumentTypeSupported(ia.type))
                        {
                            continue;
                        }

                        if (string.IsNullOrEmpty(ia.language))
                        {
                            ia.language = "en-US";
                        }

                        ia.editable = true;
                        ia.userLevel = Program.DoScramble("Normal", true);
                        ListViewItem li = listView1.Items.Add(ia.instSerialNo);
                        li.SubItems.Add(ia.location);
                        li.SubItems.Add(ia.name);
                        li.SubItems.Add(string.Format("{0}:{1}", ia.dotIP, ia.portNo));
                        li.Tag = ia;
                        li.Checked = AccessedDic.ContainsKey(ia.instSerialNo);
                    }
                    listView1.Sorting = SortOrder.Ascending;
                    listView1.Sort();
                    listView1.ResumeLayout();
                }
            }
        }
        private void UpdateCheckedIntstrumentItems()
        {
            foreach (ListViewItem li in this.listView1.Items)
            {
                if (li.Checked)
                {
                    if (!AccessedDic.ContainsKey(li.Text))
                    {
                        if (li.Tag != null)
                        {
                            AccessedDic[li.Text] = (INST_ACCESS)li.Tag;
                        }
                    }

                    INST_ACCESS ia;
                    if (AccessedDic.TryGetValue(li.Text, out ia))
                    {
                        ia.lastAccessed = true;
                        if (string.IsNullOrEmpty(ia.language))
                        {
                            ia.language = "en-US";
                        }
                        ia.editable = true;
                        AccessedDic[li.Text] = ia;
                    }
                }
                else
                {
                    if (AccessedDic.ContainsKey(li.Text))
                    {
                        AccessedDic.Remove(li.Text);
                    }
                }
            }

            Program.SerializeObjectToXmlFile(this.accessedPath, AccessedDic);
        }
        public static void FillTypeComboBox(ComboBox cmbBox)
        {
            if (cmbBox == null)
            {
                throw new ArgumentNullException("cmbBox");
            }
            List<string> typeList = InstrumentVeiw.GetInstrumentTypes();
            if (IsTypeListChanged(typeList) || cmbBox.Items.Count == 0)
            {
                cmbBox.Items.Clear();
                if (typeList.Count == 0)
                {
                    return;
                }
                foreach (string type in typeList)
                {
                    if (type != " Any Type" || cmbBox.Name != "cmbInstType")
                    {
                        cmbBox.Items.Add(INST_ACCESS.GetInstTypeName(type));
                    }
                }
                if (cmbBox.Name != "cmbInstType")
                {
                    cmbBox.Items.Add(Resources.OfflineType);
                }

                if (cmbBox.Items.Count > 0)
                {
                    if (cmbBox.Name == "comboBoxSort")
                    {
                        cmbBox.Text = global::QuadaRio.Properties.Settings.Default.SortModule;
                    }
                    else
                    {
                        cmbBox.Text = (string)cmbBox.Items[0];
                    }
                }
            }
        }

        public static List<string> GetInstrumentTypes()
        {
            List<string> alltypes = infoAccessor.GetTypesFromXmlFile();

            List<string> types = new List<string>();
            foreach (string type in alltypes)
            {
                if (type == " Any Type")
                {
                    types.Add(type);
                    continue;
                }
                string name = INST_ACCESS.GetInstTypeName(type);
                if (IsInstrumentTypeSupported(type) && !string.IsNullOrEmpty(name))
                {
                    types.Add(type);
                }
            }
            return types;
        }

        private static bool IsInstrumentTypeSupported(string instrumentType)
        {
            if (string.IsNullOrEmpty(ConnectionHelper.dispFilter))
            {
                return true;
            }

            return ConnectionHelper.dispFilter.Split(';').Any(delegate(string type)
            {
                return string.CompareOrdinal(instrumentType, type) == 0;
            });
        }

        private static bool IsLegacyHrSimulatorEntry(INST_ACCESS access)
        {
            return !string.IsNullOrEmpty(access.instSerialNo) &&
                   access.instSerialNo.StartsWith("HR-SIMULATOR:", StringComparison.OrdinalIgnoreCase);
        }
        private bool IsInstListChanged(List<INSTRUMENT_DATA> instlist)
        {
            if (instlist == null)
            {
                return false;
            }
            bool ret = false;

            if (this.instList.Count != instlist.Count)
            {
                instList = instlist;
                return true;
            }

            for (int i = 0; i < this.instList.Count; i++)
            {
                if (this.instList[i].nInstIp != instlist[i].nInstIp ||
                    this.instList[i].PortNumber != instlist[i].PortNumber ||
                    this.instList[i].sInstName != instlist[i].sInstName ||
                    this.instList[i].sInstLocation != instlist[i].sInstLocation ||
                    this.instList[i].nInstModuleId != instlist[i].nInstModuleId)
                {
                    this.instList[i] = instlist[i];
                    ret = true;
                }
            }
            return ret;
        }
        private static bool IsTypeListChanged(List<string> typelist)
        {
            if (typelist == null)
            {
                return false;
            }
            bool ret = false;

            if (TypeList.Count != typelist.Count)
            {
                typeList = typelist;
                return true;
            }

            for (int i = 0; i < TypeList.Count; i++)
            {
                if (TypeList[i] != typelist[i])
                {
                    TypeList[i] = typelist[i];
                    ret = true;
                }
            }
            return ret;
        }
        private void comboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillListView();
        }
        private void flowLayoutPanel1_MouseWheel(object sender, MouseEventArgs e)
        {
            if (flowLayoutPanel1.VerticalScroll.Value - e.Delta > flowLayoutPanel1.VerticalScroll.Maximum)
            {
                flowLayoutPanel1.VerticalScroll.Value = flowLayoutPanel1.VerticalScroll.Maximum;
            }
            else
            {
                if (flowLayoutPanel1.VerticalScroll.Value - e.Delta < flowLayoutPanel1.VerticalScroll.Minimum)
                {
                    flowLayoutPanel1.VerticalScroll.Value = flowLayoutPanel1.VerticalScroll.Minimum;
                }
                else
                {
                    flowLayoutPanel1.VerticalScroll.Value -= e.Delta;
                }
            }
            flowLayoutPanel1.Update();
        }

        private void InstrumentVeiw_Load(object sender, EventArgs e)
        {
            this.Bounds = global::QuadaRio.Properties.Settings.Default.FormRectangle;
            szMax = global::QuadaRio.Properties.Settings.Default.PictureSize;
            szMin = new System.Drawing.Size(szMax.Width * 3 / 4, szMax.Height * 3 / 4);
            this.MinimumSize = szMax == this.largeIconSize ? new System.Drawing.Size(550, 415) : new System.Drawing.Size(380, 318);

            CenterToScreen();
            InitialHotObjectsForPictureBox();
            btnConnect.Focus();

            timerRefresh_Tick(timerRefresh, EventArgs.Empty);
        }
        private void InstConnect_Click(object sender, EventArgs e)
        {
            if (clickedPicButton != null)
            {
                this.SelectedInstPicButton = clickedPicButton;
                if (InstrumentVeiw.AccessedDic.ContainsKey(clickedPicButton.Name))
                {
                    PbOnDoubleClick(this.clickedPicButton, EventArgs.Empty);
                }
            }
        }

        private void InstConnectOffline_Click(object sender, EventArgs e)
        {
            if (clickedPicButton != null)
            {
                this.SelectedInstPicButton = clickedPicButton;
                if (InstrumentVeiw.AccessedDic.ContainsKey(clickedPicButton.Name))
                {
                    // offline
                    INST_ACCESS ia = InstrumentVeiw.AccessedDic[clickedPicButton.Name];
                    string offlineSerialNo = Resources.Offline + "-" + INST_ACCESS.GetInstTypeName(ia.type);
                    INST_ACCESS newIa = new INST_ACCESS()
                    {
                        instSerialNo = offlineSerialNo,
                        dotIP = "localhost",
                        portNo = 8080,
                        name = INST_ACCESS.GetInstTypeName(ia.type) + " " +Resources.Offline,
                        type = ia.type,
                        language = "en-US",
                        userLevel = Program.DoScramble("Normal", true)
                    };

                    this.SelectedInstPicButton.Tag = newIa;
                    this.timerRefresh.Enabled = false;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        private void createDesktopShortcutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (clickedPicButton != null &&
                InstrumentVeiw.AccessedDic.ContainsKey(clickedPicButton.Name))
            {
                INST_ACCESS ia = InstrumentVeiw.AccessedDic[clickedPicButton.Name];
                CalroVex.Common.QuadaRio.DesktopShortcutType sct = (sender == this.createAutoPilotShortcutToolStripMenuItem) ? CalroVex.Common.QuadaRio.DesktopShortcutType.QCView : CalroVex.Common.QuadaRio.DesktopShortcutType.Normal;
                ConnectionHelper.CreateShortcut(ia, false, sct);
            }
        }

        internal void timerRefresh_Tick(object sender, EventArgs e)
        {
            if (this.comboBoxSort.DroppedDown)
            {
                InstrumentVeiw.blockUpdate = true;
                return;
            }
            InstrumentVeiw.blockUpdate = false;
            if (timerCount++ == 30)
            {
                timerRefresh.Interval = 1000;
            }
            if (timerCount % 2 == 0)
            {
                if (!IsNoGlobalQuery)
                {
                    if (string.IsNullOrEmpty(ConnectionHelper.dispFilter))
                    {
                        Task.Factory.StartNew(() => ConnectionHelper.QueryInstrumentAll());
                    }
                    else
                    {
                        string s = GetLazyInstrumentStringFromComboText();
                        Task.Factory.StartNew(() =>
                        {
                            ConnectionHelper.QueryInstrumentType(s);
                            if (s == "X3DSC")
                            {
                                ConnectionHelper.QueryInstrumentType("DSC2500M");
                                ConnectionHelper.QueryInstrumentType("DSC250M");
                                ConnectionHelper.QueryInstrumentType("DSC25M");
                            }
                        }
                        );
                    }
                }
            }
            Task.Factory.StartNew(() => { timerRefresh_Tick_impl(sender, e); });
        }

        private bool inTimer = false;
        internal void timerRefresh_Tick_impl(object sender, EventArgs e)
        {
            if (inTimer)
            {
                return;
            }
            inTimer = true;
            try
            {
                if (blockUpdate)
                {
                    return;
                }
                if (flowLayoutPanel1.Visible && !blockUpdate)
                {
                    DictionarySr<string, INSTRUMENT_DATA> rInst = InstInfoAccess.GetNGInstInfoDic(
                        string.IsNullOrEmpty(ConnectionHelper.dispFilter) ? " Any Type" : ConnectionHelper.dispFilter);

                    List<KeyValuePair<string, INSTRUMENT_DATA>> newRInst = (from o in rInst
                                                                            orderby o.Value.sModel
                                                                            select o).ToList();

                    rInst.Clear();
                    foreach (KeyValuePair<string, INSTRUMENT_DATA> entry in newRInst)
                    {
                        rInst.Add(entry.Key, entry.Value);
                    }

                    lock (this)
                    {
                        if (!InstrumentVeiw.IsTestMode)
                        {
                            bool bNeedReLayout = false;
                            foreach (KeyValuePair<string, INSTRUMENT_DATA> pair in rInst)
                            {
                                if (closing)
                                {
                                    return;
                                }

                                if (!AccessedDic.ContainsKey(pair.Key))
                                {
                                    INST_ACCESS ia = INST_ACCESS.GetInstAccess(pair.Value);

                                    System.Windows.Forms.Panel panel = CreatePicPanel(szMax, szMax, 0, ia, szMin);
                                    if (IsInstrumentTypeSupported(ia.type))
                                    {
                                        if (UDPMessageListener.SubInfoDic.ContainsKey(pair.Key))
                                        {
                                            ia.editable = UDPMessageListener.SubInfoDic[pair.Key].editable;
                                        }
                                        InstrumentVeiw.AccessedDic[pair.Key] = ia;
                                        if (flowLayoutPanel1.InvokeRequired)
                                        {
                                            flowLayoutPanel1.BeginInvoke(new MethodInvoker(delegate
                                            {
                                                this.flowLayoutPanel1.Controls.Add(panel);
                                            }));
                                        }
                                        else
                                        {
                                            this.flowLayoutPanel1.Controls.Add(panel);
                                        }
                                        bNeedReLayout = true;
                                    }
                                    else
                                    {
                                        if (flowLayoutPanel1.Controls.Contains(panel))
                                        {
                                            if (flowLayoutPanel1.InvokeRequired)
                                            {
                                                flowLayoutPanel1.BeginInvoke(new MethodInvoker(delegate
                                                {
                                                    this.flowLayoutPanel1.Controls.Remove(panel);
                                                }));
                                            }
                                            else
                                            {
                                                this.flowLayoutPanel1.Controls.Remove(panel);
                                            }
                                        }
                                    }
                                }
                            }
                            if (bNeedReLayout)
                            {
                                AppendBlankPanelAtEnd(flowLayoutPanel1);
                            }
                        }

                        bool queryCached = true;
                        if (attemptedUnheardOnce)
                        {
                            queryCached = false;
                        }

                        foreach (Control c in flowLayoutPanel1.Controls)
                        {
                            if (closing)
                            {
                                return;
                            }

                            if (c is Panel)
                            {
                                PanelWithBorder p = c as PanelWithBorder;
                                if (p != null)
                                {
                                    TAPictureButton pp = p.Tag as TAPictureButton;
                                    INST_ACCESS ia;
                                    if (pp != null && AccessedDic.TryGetValue(pp.Name, out ia))
                                    {

                                        pp.Tag = ia;
                                        if (ia.dotIP != "localhost")
                                        {
                                            if (ia.editable)
                                            {
                                                ConnectionHelper.GetInstDataFromIP(ia.type.StartsWith("NG") ? ia.dotIP + ":" + ia.portNo.ToString(CultureInfo.InvariantCulture) : AddInstForm.GetTargetUDPIPAddress(ia.dotIP, ia.type, string.Empty));
                                            }

                                            if (rInst.ContainsKey(pp.Name))
                                            {
                                                INSTRUMENT_DATA instInfo = rInst[pp.Name];
                                                UpdateInstAccessInfo(pp, instInfo);
                                            }
                                            else
                                            {

                                                if (timerCount > 10 && ia.dotIP != "localhost" && queryCached)//if the dotIP is localhost, we don't need send the get Information request.
                                                {
                                                    string ipOnly = ia.dotIP;

                                                    // Both v4 and v6 dotIPs may have colons
                                                    if (ia.dotIP.Contains(":"))
                                                    {
                                                        ipOnly = ia.dotIP.Split(':')[0];
                                                    }

                                                    if (timerCount % 5 == 0)
                                                    {
                                                        UDPMessageListener.SendQueryByInstrumentIpDirect(ipOnly);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (flowLayoutPanel1.InvokeRequired)
                    {
                        flowLayoutPanel1.BeginInvoke(new MethodInvoker(delegate
                        {
                            flowLayoutPanel1.Update();
                        }));
                    }
                    else
                    {
                        flowLayoutPanel1.Update();
                    }
                }
            }
            finally
            {
                inTimer = false;
            }
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (clickedPicButton != null && clickedPicButton.Parent is System.Windows.Forms.Panel)
            {
                PanelWithBorder p = clickedPicButton.Parent as PanelWithBorder;

                lock (this)
                {
                    if (AccessedDic.Remove(clickedPicButton.Name))
                    {
                        listView1.Items.Clear();
                        if (p != null)
                        {
                            flowLayoutPanel1.Controls.Remove(p);
                        }
                        Program.SerializeObjectToXmlFile(this.accessedPath, AccessedDic);
                        this.SelectedInstPicButton = null;
                    }
                }
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (selectedInstPicButton != null)
            {
                selectedInstPicButton.Tag = null;
            }
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void InstrumentVeiw_SizeChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                global::QuadaRio.Properties.Settings.Default.FormRectangle = this.Bounds;
                global::QuadaRio.Properties.Settings.Default.Save();
            }
            showLargeIconToolStripMenuItem_Click(null, EventArgs.Empty);
            if (this.emptyPanel != null)
            {
                this.emptyPanel.Width = flowLayoutPanel1.Width - 30;
            }
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            this.timerRefresh.Enabled = false;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InstrumentPopup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (this.clickedPicButton != null)
            {
                this.clickedPicButton.BlockRedraw = false;
            }
        }

        private void flowLayoutPanel1_Scroll(object sender, ScrollEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            blockUpdate = true;
            AddInstForm f = new AddInstForm(this);
            f.Visible = false;
            f.Show(this);
        }

        private void showLargeIconToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;

            if (item == null)
            {
                return;
            }

            szMax = item.Checked ? this.largeIconSize : this.smallIconSize;
            szMin = new System.Drawing.Size(szMax.Width * 3 / 4, szMax.Height * 3 / 4);

            global::QuadaRio.Properties.Settings.Default.PictureSize = szMax;
            global::QuadaRio.Properties.Settings.Default.Save();
            this.MinimumSize = szMax == this.largeIconSize ? new System.Drawing.Size(550, 415) : new System.Drawing.Size(380, 318);

            SuspendLayout();
            InitialHotObjectsForPictureBox();
            this.UpdateHotPictureButtons(this.SelectedInstPicButton);
            ResumeLayout();
            RecreateToolTip();
        }

        private void InstrumentPopup_Opening(object sender, CancelEventArgs e)
        {
            SelectedInstPicButton = HotInstPicButton;
            createDesktopShortcutToolStripMenuItem.Visible = !ConnectionHelper.forNavigatorOnly;
            InstConnectOffline.Visible = !ConnectionHelper.forNavigatorOnly;

            if (this.SelectedInstPicButton != null && this.SelectedInstPicButton.Tag != null)
            {
                this.SelectedInstPicButton.BlockRedraw = true;

                INST_ACCESS ia;
                if (AccessedDic.TryGetValue(selectedInstPicButton.Name, out ia))
                {
                    this.SelectedInstPicButton.Tag = ia;
                    ia.offline = (DateTime.Now - ia.connected).TotalSeconds > 20;

                    this.UpdateConnectButtonStatus(ia);
                    this.createAutoPilotShortcutToolStripMenuItem.Visible = InstrumentSupportsGuidedMethods(ia.InstTypeName) || (AutoPilotEnabled && InstrumentSupportsAutoPilotButNotGuidedMethods(ia.InstTypeName));
                    if (ia.editable && ia.dotIP == "localhost") //The instrument is offline instrument
                    {
                        InstConnect.Visible = false;
                    }
                    else
                    {
                        InstConnect.Visible = true;
                    }
                }
                this.InstConnect.Enabled = this.btnConnect.Enabled;
                this.showLargeIconToolStripMenuItem.Checked = InstrumentVeiw.szMax.Width >= 224;
            }

            AddLanguageMenuItems(LanguageToolStripMenuItem);
        }

        private bool InstrumentSupportsGuidedMethods(string instTypeName)
        {
            switch (instTypeName)
            {
                case "DSC2500":
                case "TGA5500":
                case "DSC250":
                case "DSC25L":
                case "TGA550":
                case "DSC25":
                case "TGA55":
                case "DSC25JPN":
                case "DHR":
                case "Discovery HR-3":
                case "Discovery HR-2":
                case "Discovery HR-1":
                case "Discovery HR30":
                case "Discovery HR20":
                case "Discovery HR10":
                    return true;

                default:
                    break;
            }
            return false;
        }

        private bool InstrumentSupportsAutoPilotButNotGuidedMethods(string instTypeName)
        {
            if (instTypeName == "X3DSC" || instTypeName == "DSC25P")
            {
                return true;
            }
            return false;
        }

        private void AddLanguageMenuItems(ToolStripMenuItem languageMenuItem)
        {
            string defaultLanguageId = global::QuadaRio.Properties.Settings.Default.LanguageID.Replace("-", "_");
            languageMenuItem.DropDownItems.Clear();
            languageMenuItem.Image = Resources.ResourceManager.GetObject("f" + defaultLanguageId) as Image;
            string appRoot = System.IO.Directory.GetCurrentDirectory();
            foreach (string folder in Directory.GetDirectories(appRoot, "*-*"))
            {
                string ietfLanguageTag = folder;
                int index = folder.LastIndexOf('\\');
                if (index > 0)
                {
                    ietfLanguageTag = folder.Substring(index + 1);
                }
                string name = Resources.ResourceManager.GetString(ietfLanguageTag.Replace("-", "_"));
                if (!string.IsNullOrEmpty(name))
                {
                    var item = languageMenuItem.DropDownItems.Add(name, null, this.LocalLanguageToolStripMenuItem_Click);
                    item.Image = Resources.ResourceManager.GetObject("f" + ietfLanguageTag.Replace("-", "_")) as Image;
                    if (item is ToolStripMenuItem)
                    {
                        (item as ToolStripMenuItem).Checked = (ietfLanguageTag == Settings.Default.LanguageID);
                    }
                    item.Tag = ietfLanguageTag;
                }
            }
            if (languageMenuItem.DropDownItems.Count > 0)
            {
                var item = languageMenuItem.DropDownItems.Add("English", null, this.LocalLanguageToolStripMenuItem_Click);
                item.Image = Resources.ResourceManager.GetObject("fen_US") as Image;
                item.Tag = "en-US";
                if (item is ToolStripMenuItem)
                {
                    (item as ToolStripMenuItem).Checked = ("en-US" == Settings.Default.LanguageID);
                }
            }
            toolStripSeparatorLanguage.Visible = languageMenuItem.DropDownItems.Count > 0;
            languageMenuItem.Visible = languageMenuItem.DropDownItems.Count > 0;
            LanguageToolStripMenuItem.Visible = false;
        }


        private void toolTip1_Popup(object sender, PopupEventArgs e)
        {
            TooltipAssociatedControl = e.AssociatedControl;
            e.ToolTipSize = GetSizeOfToolTip(toolTip1.GetToolTip(e.AssociatedControl));
            TooltipAssociatedControl.MouseLeave += control_MouseLeave;

            timerTooltip.Interval = toolTip1.AutoPopDelay;
            timerTooltip.Start();
            if (e.AssociatedControl is TAPictureButton)
            {
                (e.AssociatedControl as TAPictureButton).BlockRedraw = true;
            }
        }
        public Control TooltipAssociatedControl { get; set; }

        private void toolTip1_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            FontStyle titleStyle = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "zh" ||
                                   System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ja"
                                       ? FontStyle.Regular
                                       : FontStyle.Bold;
            using (Font fTitle = new Font(SystemFonts.DefaultFont.Name, SystemFonts.DefaultFont.Size,
                                          titleStyle))
            {
                SizeF sizeOfTitle = e.Graphics.MeasureString(toolTip1.ToolTipTitle, fTitle);
                e.Graphics.DrawString(toolTip1.ToolTipTitle,
                                      fTitle,
                                      Brushes.Black,
                                      e.Bounds.X + 5, e.Bounds.Y + 5);
                e.Graphics.DrawLine(Pens.Black, e.Bounds.X + 5, e.Bounds.Y + sizeOfTitle.Height + 6, e.Bounds.Width,
                                    e.Bounds.Y + sizeOfTitle.Height + 6);
            }
            List<string> orderedEntries = e.ToolTipText.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            string longestItem = (from s in
                                      (from entry in orderedEntries
                                       select entry.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries)[0])
                                  where s.Any()
                                  orderby s.Length descending
                                  select s).FirstOrDefault();
            if (longestItem != null)
            {
                SizeF sizeOfItem = e.Graphics.MeasureString(longestItem, SystemFonts.DefaultFont);
                int y = 10;
                foreach (string item in orderedEntries)
                {
                    string[] items = item.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (items.Any())
                    {
                        e.Graphics.DrawString(items[0].Trim(), SystemFonts.DefaultFont,
                                              Brushes.Black,
                                              e.Bounds.X + 5, sizeOfItem.Height + y);
                        if (items.Count() > 1)
                        {
                            e.Graphics.DrawString(items[1].Trim(), SystemFonts.DefaultFont,
                                                  Brushes.Black,
                                                  sizeOfItem.Width + 15, sizeOfItem.Height + y);
                        }
                        y += 20;
                    }
                }
            }
        }

        private Size GetSizeOfToolTip(string toolTipText)
        {
            List<string> orderedEntries = toolTipText.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            string longestItem = (from s in orderedEntries
                                  where s.Any()
                                  orderby s.Length descending
                                  select s).FirstOrDefault();
            if (longestItem != null)
            {
                SizeF sizeOfItem;
                using (Graphics g = this.CreateGraphics())
                {
                    sizeOfItem = g.MeasureString(longestItem, SystemFonts.DefaultFont);
                }

                return new Size((int)sizeOfItem.Width + 50, orderedEntries.Count * 20 + 40);
            }
            return new Size();
        }

        private void control_MouseLeave(object sender, EventArgs e)
        {
            TAPictureButton tab = sender as TAPictureButton;
            if (tab != null)
            {
                Point p = tab.PointToClient(Cursor.Position);
                p = new Point(p.X + 5, p.Y + 5);
                if (tab.Bounds.Contains(p))
                {
                    return;
                }
                tab.BlockRedraw = false;
            }
            StopTooltipTimer();
        }

        private void timerTooltip_Tick(object sender, EventArgs e)
        {
            StopTooltipTimer();
        }

        internal void UpdateHotPictureButtons(TAPictureButton picBut)
        {
            if (blockUpdate)
            {
                return;
            }
            foreach (Control c in flowLayoutPanel1.Controls)
            {
                if (c is Panel)
                {
                    PanelWithBorder p = c as PanelWithBorder;
                    if (picBut != null)
                    {
                        if (p != null && p.Name != picBut.Name)
                        {
                            TAPictureButton pp = p.Tag as TAPictureButton;
                            if (pp != null)
                            {
                                p.BackColor = pp == this.selectedInstPicButton ? selColor : backColor;
                                p.BorderWidth = pp == this.selectedInstPicButton ? panelBorderWidth : 0f;
                                pp.RestoreButtonMinmized();
                            }
                        }
                        if (p != null)
                        {
                            p.Invalidate();
                        }
                    }
                }
            }
        }

        private void OnHotObjectsWillStay(object sender, HotSpotEventArg e) { }

        private void OnPictureButtonClicked(object sender, EventArgs e)
        {
            if (blockUpdate)
            {
                return;
            }
            TAPictureButton pbut = sender as TAPictureButton;
            if (pbut != null && !pbut.Dragging && ((MouseEventArgs)e).Button == global::System.Windows.Forms.MouseButtons.Left)
            {
                pbut.Tag = AccessedDic[pbut.Name];
                SelectedInstPicButton = pbut;
                TabOnPicButtonEnalbled = true;
            }
        }

        private void OnMouseLeaveInstIcon(object sender, EventArgs e)
        {
            TAPictureButton pbut = sender as TAPictureButton;
            if (pbut != null)
            {
                if (pbut.BlockRedraw)
                {
                    return;
                }
                pbut.BackColor = pbut == this.selectedInstPicButton ? selColor : backColor;

                PanelWithBorder p = pbut.Parent as PanelWithBorder;
                if (p != null)
                {
                    p.BackColor = pbut == this.selectedInstPicButton ? selColor : backColor;
                    p.BorderColor = hotInstPicButton == selectedInstPicButton ? selPanelBorderColor : hotPanelBorderColor;
                    p.BorderWidth = hotInstPicButton == selectedInstPicButton ? panelBorderWidth : 0f;
                }
                toolTip1.SetToolTip(pbut, string.Empty);
            }
            this.mouseInsideInstPic = false;
        }

        private void OnMouseEnterInstIcon(object sender, EventArgs e)
        {
            if (blockUpdate)
            {
                return;
            }
            TAPictureButton pbut = sender as TAPictureButton;
            if (pbut != null)
            {
                this.HotInstPicButton = pbut;
                if (HotInstPicButton != null)
                {
                    INST_ACCESS iA = AccessedDic[HotInstPicButton.Name];
                    string sTip = GetToolTipText(iA);
                    if (toolTip1.GetToolTip(HotInstPicButton) != sTip)
                    {
                        toolTip1.SetToolTip(HotInstPicButton, sTip);
                    }
                }
            }
            else
            {
                return;
            }
            this.mouseInsideInstPic = true;
        }

        private void OnPicMouseUp(object sender, MouseEventArgs e)
        {
            TAPictureButton pbut = sender as TAPictureButton;
            if (pbut != null)
            {
                clickedPicButton = pbut;

                bool bTaieCase = pbut.Name == "TaiePicture";
                if (ModifierKeys != Keys.Shift)
                {
                    if (pbut.Location != pbut.DragLocation)
                    {
                        if (!pbut.DragLocation.IsEmpty)
                        {
                            if (pbut.Dragging)
                            {
                                Point ptMovedDistance = new Point(pbut.Location.X - pbut.DragLocation.X, pbut.Location.Y - pbut.DragLocation.Y);
                                object[] hotObjs = pbut.GetActiveHotObject();
                                if (hotObjs == null)
                                {
                                    return;
                                }

                                foreach (object hotObj in hotObjs)
                                {
                                    if (!bTaieCase && hotObj.Equals(pbut))
                                    {
                                        continue;
                                    }
                                    TAPictureButton hotPicBut = hotObj as TAPictureButton;
                                    if (hotPicBut != null)
                                    {
                                        hotPicBut.Location = new Point(hotPicBut.Location.X + ptMovedDistance.X,
                                                                       hotPicBut.Location.Y + ptMovedDistance.Y);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void PbOnDoubleClick(object sender, EventArgs eventArgs)
        {
            TAPictureButton tb = sender as TAPictureButton;
            if (tb != null && btnConnect.Enabled)
            {
                this.SelectedInstPicButton = tb;
                btnConnect_Click(btnConnect, EventArgs.Empty);
            }
        }

        private static void EnsureSelectedPanelVisible(FlowLayoutPanel fp, TAPictureButton selectedPic, Keys keyData)
        {
            if (selectedPic == null)
            {
                return;
            }

            PanelWithBorder p = selectedPic.Parent as PanelWithBorder;
            if (p == null)
            {
                return;
            }

            if (fp.Top <= p.Top && fp.Left <= p.Left && fp.Width > p.Right && fp.Height >= p.Bottom)
            {
                return;
            }

            if (p.Location.Y < 0)
            {
                if (fp.VerticalScroll.Value - p.Height >= fp.VerticalScroll.Minimum)
                {
                    fp.VerticalScroll.Value -= p.Height;
                }
                else
                {
                    fp.VerticalScroll.Value = fp.VerticalScroll.Minimum;
                }
            }
            else if (p.Location.Y < p.Height)
            {
                fp.VerticalScroll.Value = fp.Padding.Top;
            }
            else if (p.Location.Y + p.Height > fp.Height)
            {
                if (keyData == Keys.Left)
                {
                    if (fp.VerticalScroll.Value + p.Location.Y + p.Height + fp.Padding.Top - fp.Height < fp.VerticalScroll.Maximum)
                    {
                        fp.VerticalScroll.Value = fp.VerticalScroll.Value + p.Location.Y + p.Height + fp.Padding.Top - fp.Height;
                    }
                    else
                    {
                        fp.VerticalScroll.Value = fp.VerticalScroll.Minimum;
                    }
                }
                else if (keyData == Keys.Right)
                {
                    if (fp.VerticalScroll.Value + p.Location.Y + p.Height + fp.Padding.Top - fp.Height < fp.VerticalScroll.Maximum)
                    {
                        fp.VerticalScroll.Value = fp.VerticalScroll.Value + p.Location.Y + p.Height + fp.Padding.Top - fp.Height;
                    }
                    else
                    {
                        fp.VerticalScroll.Value = fp.VerticalScroll.Maximum;
                    }
                }
            }
            fp.Update();
        }

        private static string MakeupFolder(Environment.SpecialFolder enuFolder, string subFolderName)
        {
            if (string.IsNullOrEmpty(subFolderName))
            {
                throw new ArgumentNullException("subFolderName");
            }

            string tempPath = Environment.GetFolderPath(enuFolder);
            tempPath = tempPath + @"\CalroVex";
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
            tempPath = tempPath + @"\" + subFolderName;
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }

            return tempPath;
        }

        public void InitialHotObjectsForPictureBox()
        {
            timerRefresh.Enabled = false;
            BuildInstrumentPictures(false);
            EnsureSelectedPanelVisible(this.flowLayoutPanel1, this.SelectedInstPicButton, Keys.Right);
            timerCount = 0;
            timerRefresh.Enabled = true;
        }

        internal List<TAPictureButton> BuildInstrumentPictures(bool favoriteOnly)
        {
            instPopupImages = new List<TAPictureButton>();
            DisposePictureControls();
            try
            {
                if (AccessedDic.Count == 0 && File.Exists(accessedPath))
                {
                    DictionarySr<string, INST_ACCESS> temp = Program.DeserializeXmlFileToObject<DictionarySr<string, INST_ACCESS>>(accessedPath);
                    foreach (KeyValuePair<string, INST_ACCESS> pair in temp)
                    {
                        INST_ACCESS ia = temp[pair.Key];
                        ia.connected = DateTime.MinValue;
                        if (ia.type.Equals("BQR", StringComparison.OrdinalIgnoreCase))
                        {
                            ia.type = "DCR";
                        }
                        if (string.Equals(ia.type, "CoinCell", StringComparison.Ordinal))
                        {
                            ia.type = "COINCELLDSC";
                        }
                        AccessedDic[pair.Key] = ia;
                    }
                }

                if (AccessedDic.Count == 0)
                {
                    return instPopupImages;
                }

                foreach (KeyValuePair<string, INST_ACCESS> pair in AccessedDic)
                {
                    if (this.Controls.ContainsKey(pair.Key))
                    {
                        this.Controls.Remove(this.Controls[pair.Key]);
                    }
                }

                int index = 0;

                string lastAccessed = LastAccessedInstSerial;

                List<KeyValuePair<string, INST_ACCESS>> access = (from o in AccessedDic orderby o.Value.instSerialNo select o).ToList();
                var newAccess = new DictionarySr<string, INST_ACCESS>();
                foreach (KeyValuePair<string, INST_ACCESS> iA in (from o in access orderby o.Value.instSerialNo select o).ToList())
                {
                    newAccess.Add(iA.Key, iA.Value);
                }

                foreach (KeyValuePair<string, INST_ACCESS> iA in newAccess)
                {
                    if (IsLegacyHrSimulatorEntry(iA.Value))
                    {
                        continue;
                    }
                    if (!IsInstrumentTypeSupported(iA.Value.type))
                    {
                        continue;
                    }

                    Panel newPan = CreatePicPanel(szMax, szMax, index++, iA.Value, szMin);
                    flowLayoutPanel1.Controls.Add(newPan);
                    instPopupImages.Add(newPan.Tag as TAPictureButton);

                    if (lastAccessed == iA.Key)
                    {
                        SelectedInstPicButton = newPan.Tag as TAPictureButton;
                    }
                }
                AppendBlankPanelAtEnd(flowLayoutPanel1);
            }
            catch (Exception exc)
            {
                TAMessageBox.Show(exc.ToString(), "CalroVex TRIOS", MessageBoxIcon.Information, "");
            }
            return instPopupImages;
        }

        private void DisposePictureControls()
        {
            List<Control> oldControls = flowLayoutPanel1.Controls.Cast<Control>().ToList();
            flowLayoutPanel1.Controls.Clear();
            foreach (Control c in oldControls)
            {
                if (c == emptyPanel)
                {
                    continue;
                }
                TAPictureButton pb = c.Tag as TAPictureButton;
                if (pb != null)
                {
                    foreach (object o in new object[] { pb.backBrush, pb.focusedBrush, pb.selectedBrush })
                    {
                        IDisposable d = o as IDisposable;
                        if (d != null)
                        {
                            d.Dispose();
                        }
                    }
                }
                foreach (Control child in c.Controls)
                {
                    if (child is Label && child.Name == "embeddedLabel")
                    {
                        child.Font.Dispose();
                    }
                }
                c.Dispose();
            }
        }

        private void AppendBlankPanelAtEnd(FlowLayoutPanel flowPanel)
        {
            if (flowLayoutPanel1.InvokeRequired)
            {
                flowLayoutPanel1.BeginInvoke(new MethodInvoker(delegate
                {
                    flowPanel.Controls.Remove(emptyPanel);
                    emptyPanel.Width = flowPanel.Width - 30;
                }));
            }
            else
            {
                flowPanel.Controls.Remove(emptyPanel);
                emptyPanel.Width = flowPanel.Width - 30;
            }
            if (flowLayoutPanel1.InvokeRequired)
            {
                flowLayoutPanel1.BeginInvoke(new MethodInvoker(delegate
                {
                    flowPanel.Controls.Add(emptyPanel);
                }));
            }
            else
            {
                flowPanel.Controls.Add(emptyPanel);
            }
        }

        private Panel CreatePicPanel(Size sz, Size szMaxIn, int index, INST_ACCESS iA, Size szMinIn)
        {
            BackGroundTypeEnum backImage = GetBackImage(iA);

            //If dotIP is "localhost", it is offline
            if (iA.dotIP == "localhost")
            {
                backImage = BackGroundTypeEnum.PermanentOffline;
            }

            Bitmap instImage = ConnectionHelper.GetInstrumentImage(iA.type, iA.nAccy);
            PanelWithBorder p = new PanelWithBorder()
            {
                Name = iA.instSerialNo,
                Size = new Size(szMaxIn.Width + 10, szMaxIn.Height + 50),
                BackColor = backColor,
                Padding = panelPadding,
                BorderColor = hotPanelBorderColor,
                BorderWidth = 0f
            };
            p.MouseDoubleClick += this.PanelOnMouseDoubleClick;
            CreateInstrumentPB(p, index, iA, InstrumentPopup, backImage, instImage, new Point(0, 0), sz, szMaxIn, szMinIn, TitleLocations.bottom, new Point(0, 0));

            return p;
        }

        private void PanelOnMouseDoubleClick(object sender, MouseEventArgs mouseEventArgs)
        {
            PanelWithBorder p = sender as PanelWithBorder;
            if (p != null && p.Tag is TAPictureButton)
            {
                TAPictureButton tb = p.Tag as TAPictureButton;
                PbOnDoubleClick(tb, EventArgs.Empty);
            }
        }
        private BackGroundTypeEnum GetBackImage(INST_ACCESS iA)
        {
            BackGroundTypeEnum backImage;
            if (iA.offline)
            {
                if (iA.editable)
                {
                    backImage = BackGroundTypeEnum.Unknown;
                }
                else
                {
                    backImage = BackGroundTypeEnum.Disconnected;
                }
            }
            else if (string.IsNullOrEmpty(iA.masterPC))
            {
                backImage = BackGroundTypeEnum.Available;
            }
            else
            {
                backImage = BackGroundTypeEnum.ConnectedAlready;
            }
            return backImage;
        }

        private bool IsMyDotIP(string dotIP)
        {
            if (dotIP == null)
            {
                return false;
            }
            if (!dotIP.Contains('.'))
            {
                return false;
            }

            string ip;
            if (!IPvsPCNameDic.TryGetValue(dotIP, out ip))
            {
                ip = Dns.GetHostEntry(dotIP).HostName.Split('.')[0].ToLower();
                IPvsPCNameDic[dotIP] = ip;
            }
            return ip == Environment.MachineName.ToLower();
        }

        private string GetLastAccessedInstrumentSerialFromFile()
        {
            if (accessedPath == null)
            {
                return @"";
            }
            string instSerial = @"";
            string path = accessedPath.Replace("AccessList.xml", "LastAccess.Txt");
            if (File.Exists(path))
            {
                using (TextReader tr = new StreamReader(path))
                {
                    instSerial = tr.ReadToEnd();
                    tr.Close();

                    string[] instSerials = instSerial.Split(';');
                    if (instSerials.Length > 3)
                    {
                        instSerial = instSerials[3];
                    }
                }
            }
            return instSerial;
        }

        public static Label CreateInstrumentLabel(Control parent, string text, FontFamily ft)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (ft == null)
            {
                throw new ArgumentNullException("ft");
            }

            text = text.Trim('@');
            if (text.Contains("&"))
            {
                text = text.Replace("&", "&&");
            }
            PanelWithBorder p = parent as PanelWithBorder;
            if (p != null)
            {
                TAPictureButton pButton = p.Tag as TAPictureButton;
                if (pButton == null)
                {
                    return null;
                }

                Label label = new Label
                {
                    AutoSize = false,
                    Font = new Font(ft, 8.25f, FontStyle.Regular),
                    ForeColor = Color.Black,
                    BackColor = Color.Transparent,
                    Name = "embeddedLabel",
                    TextAlign = ContentAlignment.MiddleCenter,
                    Visible = pButton.TitleAlwaysOn,
                    Margin = new Padding(5, 0, 5, 0),
                    Text = text,
                    Tag = pButton,
                    Location = new Point(0, szMax.Height + 5),
                    Size = new Size(p.Width, p.Height - szMax.Height),
                    Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom
                };
                p.Controls.Add(label);
                return label;
            }

            return null;
        }
        private void RetLabelOnMouseDoubleClick(object sender, MouseEventArgs mouseEventArgs)
        {
            Label label = sender as Label;
            if (label != null && label.Parent is Panel)
            {
                PanelWithBorder p = label.Parent as PanelWithBorder;
                if (p != null)
                {
                    TAPictureButton tb = p.Tag as TAPictureButton;
                    if (tb != null)
                    {
                        this.PbOnDoubleClick(tb, EventArgs.Empty);
                    }
                }
            }
        }


        private Bitmap MakeBitmapTransparent(Bitmap image)
        {
            if (image == null)
            {
                return null;
            }
            image.MakeTransparent(image.GetPixel(0, 0));
            return image;
        }

        private void CreateInstrumentPB(Control panel, int index, INST_ACCESS iA, ContextMenuStrip ctxMenu, BackGroundTypeEnum backImage, Bitmap instImage, Point location, Size sz, Size szMaxIn, Size szMinIn, TitleLocations tl, Point tlOffset)
        {
            if (panel == null)
            {
                throw new ArgumentNullException("panel");
            }

            TAPictureButton pbt = new TAPictureButton()
            {
                ActivatedHotKey = "",
                AllowDragToNewPosition = false,
                BackColor = panel.BackColor,
                backBrush = new SolidBrush(backColor),
                focusedBrush = new SolidBrush(focusColor),
                selectedBrush = new SolidBrush(selColor),
                BackGroundType = iA.dotIP == "localhost" ? backImage : BackGroundTypeEnum.Available,
                BackgroundImageLayout = ImageLayout.Zoom,
                ChildObjects = null,
                ClickEffect = false,
                ContextMenuStrip = ctxMenu,
                Cursor = Cursors.Hand,
                Dock = DockStyle.Top,
                Dragging = false,
                HotSpotObjects = null,
                Image = MakeBitmapTransparent(instImage),
                Location = location,
                MainForm = this,
                MaximumSize = szMaxIn,
                MinimumSize = szMinIn,
                Name = iA.instSerialNo,
                Size = sz,
                TabIndex = index,
                TabStop = true,
                Tag = iA,
                Title = iA.name + " @" + iA.location,
                TitleLocation = tl,
                TitleLocationOffset = tlOffset,
                TitleAlwaysOn = true,
                Visible = true,
                Parent = panel,
                viewForm = this
            };
            pbt.MouseEnterHotSpot += this.OnHotObjectsWillStay;
            pbt.MouseLeave += this.OnMouseLeaveInstIcon;
            pbt.MouseEnter += this.OnMouseEnterInstIcon;
            pbt.Click += this.OnPictureButtonClicked;
            pbt.MouseUp += this.OnPicMouseUp;
            pbt.DoubleClick += this.PbOnDoubleClick;
            panel.Tag = pbt;
            Label label = CreateInstrumentLabel(panel, iA.name + " @" + iA.location, panel.Font.FontFamily);
            label.MouseDoubleClick += this.RetLabelOnMouseDoubleClick;
            label.MouseClick += EmbeddedLabel_MouseClick;
            panel.Controls.Add(label);
            pbt.EmbeddedLabel = label;

        }

        private void EmbeddedLabel_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private string GetToolTipText(INST_ACCESS iA)
        {
            string status;
            if (!string.IsNullOrEmpty(iA.instStatus))
            {
                int index = iA.instStatus.LastIndexOf('.');
                status = index > 0 ? iA.instStatus.Substring(index + 1) : iA.instStatus;
            }
            else
            {
                status = string.Empty;
            }

            this.toolTip1.ToolTipTitle = Resources.InstrumentVeiw_GetToolTipText_Instrument_Information;
            string itemTemplate = Resources.InstrumentVeiw_GetToolTipText_;
            string category =
                null;
            if (iA.InstTypeName.Contains("DSC250")
                || iA.InstTypeName.Contains("DSC25")
                || iA.InstTypeName.Contains("DSC2500")
                || iA.InstTypeName.Contains("DSC25P")
                || iA.InstTypeName.Contains("DSC250M")
                || iA.InstTypeName.Contains("DSC25M")
                || iA.InstTypeName.Contains("DSC2500M")
                || iA.InstTypeName.Contains("X3DSC"))
            {
                category =
                    Resources.DSC;
            }

            if (iA.InstTypeName.Contains("TGA550")
                || iA.InstTypeName.Contains("TGA5500")
                || iA.InstTypeName.Contains("TGA55"))
            {
                category =
                    Resources.TGA;
            }

            if (iA.InstTypeName.Contains("SDT650")
                || iA.InstTypeName.Contains("SDT650LT")
                || iA.InstTypeName.Contains("SDT65"))
            {
                category =
                    Resources.SDT;
            }
            return string.Format(itemTemplate, iA.name, iA.instSerialNo, category ?? iA.InstTypeName, iA.instVersion, iA.dotIP, iA.portNo == 0 ? "" : ":" + iA.portNo.ToString(CultureInfo.InvariantCulture),
                iA.temperature, iA.tempUnit, iA.offline ? Resources.Offline : status, iA.masterUserName == null ? getMasterNameByIP(iA.masterPC) : iA.masterUserName + "@" + iA.masterMachineName);
        }

        public bool IsInstrumentOffline(INST_ACCESS iA)
        {
            TimeSpan ts = DateTime.Now - iA.connected;
            double offlineTime = ts.TotalSeconds;
            if (offlineTime > 20 && !iA.offline)
            {
                Task.Factory.StartNew(() =>
                {
                    string ipOnly = iA.dotIP;

                    // Both v4 and v6 dotIPs may have colons
                    if (iA.dotIP.Contains(":"))
                    {
                        ipOnly = iA.dotIP.Split(':')[0];
                    }

                    UDPMessageListener.SendQueryByInstrumentIpDirect(ipOnly);
                });
            }
            if (offlineTime < 30)
            {
                return false;
            }
            return true;
        }

        private void UpdateInstAccessInfo(TAPictureButton pctButton, INSTRUMENT_DATA instInfo)
        {
            if (blockUpdate)
            {
                return;
            }
            if (pctButton.InvokeRequired)
            {
                pctButton.BeginInvoke(new MethodInvoker(delegate
                {
                    UpdateInstAccessInfo(pctButton, instInfo);
                }));
                return;
            }
            INST_ACCESS iOldA;
            if (AccessedDic.TryGetValue(pctButton.Name, out iOldA))
            {
                if (IsLegacyHrSimulatorEntry(iOldA))
                {
                    return;
                }

                INST_ACCESS iA = instInfo != null ? INST_ACCESS.GetInstAccess(instInfo) : iOldA;
                iA.editable = iOldA.editable;

                iA.offline = IsInstrumentOffline(iA);

                if (AccessedDic.ContainsKey(pctButton.Name))
                {
                    AccessedDic[pctButton.Name] = iA;
                }

                if (iA.dotIP != iOldA.dotIP || iA.portNo != iOldA.portNo)
                {
                    Program.SerializeObjectToXmlFile(this.accessedPath, AccessedDic);
                    ConnectionHelper.CreateShortcut(iA, true, CalroVex.Common.QuadaRio.DesktopShortcutType.Normal);
                }

                if (instInfo == null && timerCount > 20)
                {
                    pctButton.BackGroundType = BackGroundTypeEnum.Disconnected;
                }
                else
                {
                    pctButton.BackGroundType = GetBackImage(iA);
                }

                if (pctButton == SelectedInstPicButton)
                {
                    UpdateConnectButtonStatus(iA);
                }

                pctButton.Tag = iA;
                pctButton.Title = iA.name + " @" + iA.location;
            }
        }

        private void InstrumentVeiw_FormClosing(object sender, FormClosingEventArgs e)
        {
            closing = true;
            this.timerRefresh.Enabled = false;
            if (this.DialogResult == DialogResult.OK)
            {
                Program.SerializeObjectToXmlFile(this.accessedPath, AccessedDic);
            }
        }
        internal void RecreateToolTip()
        {
            ToolTip newToolTip = new ToolTip()
            {
                AutomaticDelay = toolTip1.AutomaticDelay,
                AutoPopDelay = toolTip1.AutoPopDelay,
                InitialDelay = toolTip1.InitialDelay,
                ReshowDelay = toolTip1.ReshowDelay,
                ShowAlways = toolTip1.ShowAlways,
                UseAnimation = toolTip1.UseAnimation,
                UseFading = toolTip1.UseFading,
                BackColor = toolTip1.BackColor,
                OwnerDraw = true,
                Active = true
            };
            toolTip1.Popup -= this.toolTip1_Popup;
            toolTip1.Draw -= this.toolTip1_Draw;
            toolTip1.Dispose();
            toolTip1 = newToolTip;
            toolTip1.Popup += this.toolTip1_Popup;
            toolTip1.Draw += this.toolTip1_Draw;
        }

        private void StopTooltipTimer()
        {
            if (this.TooltipAssociatedControl is TAPictureButton)
            {
                (this.TooltipAssociatedControl as TAPictureButton).BlockRedraw = false;
            }
            timerTooltip.Stop();
            TooltipAssociatedControl.MouseLeave -= control_MouseLeave;
        }
        private string getMasterNameByIP(string masterIP)
        {
            if (string.IsNullOrEmpty(masterIP))
            {
                return @"";
            }
            try
            {
                if (IPAddress.Parse(masterIP).AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                {
                    return masterIP;
                }
                using (Ping pingSender = new Ping())
                {
                    PingOptions options = new PingOptions();
                    options.DontFragment = true;
                    string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
                    byte[] buffer = Encoding.ASCII.GetBytes(data);
                    int timeout = 20;
                    PingReply reply = pingSender.Send(masterIP, timeout, buffer, options);
                    if (reply.Status == IPStatus.Success)
                    {
                        return ReverseIPLookup(IPAddress.Parse(masterIP)) ?? masterIP;
                    }
                }
            }
            catch
            {
            }
            return masterIP;
        }
        /// <summary>
        /// 枚举反查名称
        /// </summary>
        public static string ReverseIPLookup(IPAddress ipAddress)
        {
            if (ipAddress.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
            {
                throw new ArgumentException("IP address is not IPv4.", "ipAddress");
            }

            return DnsGetPtrRecord(string.Join(".", Enumerable.Reverse(ipAddress.GetAddressBytes()).Select(b => b.ToString()).ToArray()) + ".in-addr.arpa");
        }

        private static string DnsGetPtrRecord(string domain)
        {
            IntPtr queryResult = IntPtr.Zero;

            // Query for pointer (PTR) records.
            int status = DnsQuery(domain, 12, 0, IntPtr.Zero, ref queryResult, IntPtr.Zero);
            try
            {
                if (status == /* DNS_INFO_NO_RECORDS */ 9003)
                {
                    // No ptr record found.
                    return null;
                }
                else if (status != 0 /*ERROR_SUCCESS */)
                {
                    throw new System.ComponentModel.Win32Exception(status);
                }

                // Walk through the returned list and retrieve the host names.
                IntPtr element = queryResult;
                while (element != IntPtr.Zero)
                {
                    DnsRecordPtr record = (DnsRecordPtr)System.Runtime.InteropServices.Marshal.PtrToStructure(element, typeof(DnsRecordPtr));
                    if (record.wType == 12 /*DNS_TYPE_PTR*/)
                    {
                        return System.Runtime.InteropServices.Marshal.PtrToStringUni(record.pNameHost);
                    }
                    else
                    {
                        element = record.pNext;
                    }
                }
                return null;
            }
            finally
            {
                // Be sure to free the native memory even if an error occurred.
                if (queryResult != IntPtr.Zero)
                {
                    DnsRecordListFree(queryResult, /* DnsFreeRecordList */1);
                }
            }
        }

        private struct DnsRecordPtr
        {
            public IntPtr pNext;
            public string pName;
            public short wType;
            public short wDataLength;
            public int flags;
            public int dwTtl;
            public int dwReserved;
            public IntPtr pNameHost;
        }

        private delegate IPHostEntry GetHostEntryHandler(string ip);

        public string GetReverseDns(string ip, int timeout)
        {
            try
            {
                GetHostEntryHandler callback = Dns.GetHostEntry;
                IAsyncResult result = callback.BeginInvoke(ip, null, null);
                if (result.AsyncWaitHandle.WaitOne(timeout, false))
                {
                    return callback.EndInvoke(result).HostName.Split('.')[0];
                }
                return ip;
            }
            catch (Exception)
            {
                return ip;
            }
        }

        private void removeAllBtn_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Resources.AreYouSureYouWantToRemoveAllHistoryOfConnnectedInstruments, Resources.Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
                return;
            }
            AccessedDic.Clear();
            listView1.Items.Clear();
            flowLayoutPanel1.Controls.Clear();
            Program.SerializeObjectToXmlFile(this.accessedPath, AccessedDic);

            BuildInstrumentPictures(false);
        }

        private void LocalLanguageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem selMenuItem = sender as ToolStripMenuItem;

            if (selMenuItem == null || string.IsNullOrEmpty(selMenuItem.Tag as string))
            {
                return;
            }

            ChangeLanguage(selMenuItem, this);
            ChangeLanguage(selMenuItem, this.InstrumentPopup);
        }

        private void ChangeLanguage(ToolStripMenuItem selMenuItem, Control ctrl)
        {
            var languageId = selMenuItem.Tag as string;
            ChangeLanguage(languageId, ctrl);
        }
        private void ChangeLanguage(string languageId, Control ctrl)
        {
            if (ctrl == null)
            {
                return;
            }

            string text = Resources.ResourceManager.GetString(languageId.Replace("-", "_"));
            var ctrls = ctrl.Controls;

            if (Thread.CurrentThread.CurrentUICulture.Name != languageId)
            {
                CultureInfo myCI = System.Globalization.CultureInfo.CreateSpecificCulture(languageId);
                CultureInfo.DefaultThreadCurrentUICulture = myCI;
                Thread.CurrentThread.CurrentUICulture = myCI;

                global::QuadaRio.Properties.Settings.Default.LanguageID = languageId;
                global::QuadaRio.Properties.Settings.Default.Save();
                ComponentResourceManager resources = new ComponentResourceManager(typeof(InstrumentVeiw));
                resources.ApplyResources(this, "$this");
            }
            this.SelectedInstPicButton = selectedInstPicButton;
            if (ctrl is ContextMenuStrip)
            {
                ComponentResourceManager resources = new ComponentResourceManager(typeof(InstrumentVeiw));
                foreach (var item in InstrumentPopup.Items)
                {
                    resources.ApplyResources(item, ((ToolStripItem)item).Name);
                }
                return;
            }
            foreach (Control subCtrl in ctrls)
            {
                if (!(subCtrl is FlowLayoutPanel))
                {
                    if (subCtrl.Controls.Count > 0)
                    {
                        ChangeLanguage(languageId, subCtrl);
                    }
                    else
                    {
                        ComponentResourceManager resources = new ComponentResourceManager(typeof(InstrumentVeiw));
                        resources.ApplyResources(subCtrl, subCtrl.Name, new CultureInfo(languageId));
                    }
                }
            }
        }

        private void comboBoxSort_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxSort.SelectedItem.ToString() == " Any Type")
            {
                ConnectionHelper.dispFilter = null;
            }
            else
            {
                ConnectionHelper.dispFilter = GetInternalStringTypeFromLocalized();
            }
            ConnectionHelper.QueryInstrumentType(GetLazyInstrumentStringFromComboText());
            DisposePictureControls();
            flowLayoutPanel1.Update();
            InitialHotObjectsForPictureBox();
            timerRefresh.Interval = 500;
            global::QuadaRio.Properties.Settings.Default.SortModule = comboBoxSort.SelectedItem.ToString();
            global::QuadaRio.Properties.Settings.Default.Save();
            this.attemptedUnheardOnce = false;
        }

        private string GetLazyInstrumentStringFromComboText()
        {
            if (comboBoxSort == null || comboBoxSort.Items.Count == 0 || comboBoxSort.SelectedItem == null)
            {
                return "";
            }

            string localizedLongString = comboBoxSort.SelectedItem.ToString();

            string dispFilterString = "";

            if (localizedLongString == Resources.DiscoveryDSC)
                dispFilterString = "NGDSC";
            else if (localizedLongString == Resources.DiscoveryTGA)
                dispFilterString = "NGTGA";
            else if (localizedLongString == Resources.DiscoverySA)
                dispFilterString = "NGSA";
            else if (localizedLongString == Resources.DiscoverySDT)
                dispFilterString = "NGSDT";
            else if (localizedLongString == Resources.DiscoveryTMA)
                dispFilterString = "NGTMA";
            else if (localizedLongString == Resources.HPTGA75)
                dispFilterString = "HPTGA75";
            else if (localizedLongString == Resources.HPTGA750)
                dispFilterString = "HPTGA750";
            else if (localizedLongString == Resources.HPTGA7500)
                dispFilterString = "HPTGA7500";
            else if (localizedLongString == Resources.CoinCellDSCInst)
                dispFilterString = "COINCELLDSC";
            else
                dispFilterString = localizedLongString;

            return dispFilterString;
        }

        private string GetInternalStringTypeFromLocalized()
        {
            if (comboBoxSort == null || comboBoxSort.Items.Count == 0 || comboBoxSort.SelectedItem == null)
            {
                return "";
            }

            string localizedLongString = comboBoxSort.SelectedItem.ToString();

            string dispFilterString = "";

            if (localizedLongString == " Any Type")
                ConnectionHelper.dispFilter = null;
            else if (localizedLongString == Resources.DiscoveryDSC)
                dispFilterString = "NGDSC";
            else if (localizedLongString == Resources.DiscoveryTGA)
                dispFilterString = "NGTGA";
            else if (localizedLongString == Resources.DiscoverySA)
                dispFilterString = "NGSA";
            else if (localizedLongString == Resources.DiscoverySDT)
                dispFilterString = "NGSDT";
            else if (localizedLongString == Resources.DiscoveryDMA)
                dispFilterString = "NGDMA";
            else if (localizedLongString == Resources.DiscoveryAresG2)
                dispFilterString = "AresG2";
            else if (localizedLongString == Resources.DiscoveryAresG3)
                dispFilterString = "AresG3";
            else if (localizedLongString == Resources.DiscoveryAresRDA)
                dispFilterString = "AresRDA";
            else if (localizedLongString == Resources.DiscoveryRSAG2)
                dispFilterString = "RSAG2";
            else if (localizedLongString == Resources.DiscoveryTMA)
                dispFilterString = "NGTMA";
            else if (localizedLongString == Resources.DiscoveryHR1)
                dispFilterString = "DHR1";
            else if (localizedLongString == Resources.DiscoveryHR2)
                dispFilterString = "DHR2";
            else if (localizedLongString == Resources.DiscoveryHR3)
                dispFilterString = "DHR3";
            else if (localizedLongString == Resources.DiscoveryHR10)
                dispFilterString = "HR10";
            else if (localizedLongString == Resources.DiscoveryHR20)
                dispFilterString = "HR20";
            else if (localizedLongString == Resources.DiscoveryHR30)
                dispFilterString = "HR30";
            else if (localizedLongString == Resources.HPTGA75)
                dispFilterString = "HPTGA75";
            else if (localizedLongString == Resources.HPTGA750)
                dispFilterString = "HPTGA750";
            else if (localizedLongString == Resources.HPTGA7500)
                dispFilterString = "HPTGA7500";
            else if (localizedLongString == Resources.CoinCellDSCInst)
                dispFilterString = "COINCELLDSC";
            else if (localizedLongString == Resources.DiscoveryBQR)
                dispFilterString = "DCR";
            else if (localizedLongString == Resources.Apex1Name)
                dispFilterString = "LS1";
            else
                dispFilterString = localizedLongString;

            return dispFilterString;
        }
    }
#endregion
}
