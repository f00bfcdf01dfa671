/*
 * Shows remembered instruments as clickable picture tiles, keeps their status current and returns
 * the chosen one through DialogResult and the selected tile's Tag. The constructor reads marker
 * files and settings to choose test, sortable and service modes, and fixes accessedPath, the XML
 * file that persists AccessedDic. Load builds one PanelWithBorder per AccessedDic entry, reloading
 * the dictionary from that file when it is empty, and then runs the first refresh tick. Each
 * timerRefresh tick sends discovery queries on the UI thread and hands the merge of replies into
 * tiles to a background task, which marshals control changes back with BeginInvoke. The static
 * AccessedDic, blockUpdate, szMax/szMin and selection colors are shared by the UI handlers and
 * these background tasks.
 */
namespace QuadaRio
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using QuadaRio.Properties;
    using Microsoft.Win32;

    public sealed partial class InstrumentVeiw : Form
    {
        public static int MOUSEEVENTF_LEFTDOWN = 0x2;
        public static int MOUSEEVENTF_LEFTUP = 0x4;

        /// <summary>
        /// The active and inactive pairs are swapped into selColor and selPanelBorderColor by
        /// TabOnPicButtonEnalbled, so a selected tile is drawn blue while the keyboard is on the
        /// tiles and grey once focus has moved to the buttons.
        /// </summary>
        internal static readonly Color inactiveSelColor = Color.FromArgb(0xFF, 0xF0, 0xF0, 0xF0);
        internal static readonly Color inactiveSelBorderColor = Color.FromArgb(0xFF, 0xD9, 0xD9, 0xD9);
        internal static readonly Color activeSelColor = Color.FromArgb(0xFF, 0xDA, 0xE9, 0xFC);
        internal static readonly Color activeSelBorderColor = Color.FromArgb(0xFF, 0x7D, 0xA2, 0xCE);
        /// <summary>
        /// Mutable and static, so every open view and every later repaint picks up the pair chosen
        /// by the last change of TabOnPicButtonEnalbled.
        /// </summary>
        internal static Color selColor = activeSelColor;
        internal static Color selPanelBorderColor = activeSelBorderColor;
        internal static readonly Color focusColor = Color.FromArgb(0xFF, 0xEE, 0xF5, 0xFD);
        internal static readonly Color backColor = Color.White;
        /// <summary>
        /// One of these two sizes becomes szMax. szMin is always three quarters of it: 224 gives
        /// 168 and 128 gives 96.
        /// </summary>
        private readonly Size largeIconSize = new Size(224, 224);
        private readonly Size smallIconSize = new Size(128, 128);
        private static readonly Padding panelPadding = new Padding(5, 5, 5, 5);
        /// <summary>
        /// Cached type list that IsTypeListChanged replaces or patches in place. FillListView
        /// indexes it by comType.SelectedIndex, so it must stay in the same order as the combo
        /// items.
        /// </summary>
        private static List<string> typeList = new List<string>();
        /// <summary>
        /// Snapshot of the last instrument list shown in listView1. IsInstListChanged compares it
        /// with fresh data and refreshes it.
        /// </summary>
        private List<INSTRUMENT_DATA> instList = new List<INSTRUMENT_DATA>();
        private List<TAPictureButton> instPopupImages;
        private bool tabOnPicButtonEnalbled = true;
        /// <summary>
        /// Cache of reverse DNS results for IsMyDotIP, keyed by dotted IP, so each address is
        /// looked up only once.
        /// </summary>
        private Dictionary<string, string> IPvsPCNameDic = new Dictionary<string, string>();
        /// <summary>
        /// Assigned once in the constructor. It names the XML file that holds AccessedDic, and
        /// GetLastAccessedInstrumentSerialFromFile derives the LastAccess.Txt path from it.
        /// </summary>
        internal readonly string accessedPath;
        private readonly Color hotPanelBorderColor = Color.FromArgb(0xFF, 0xB8, 0xD6, 0xFB);
        /// <summary>
        /// The tile under the mouse or keyboard focus. Write it only through HotInstPicButton so
        /// the old and new tiles are recolored.
        /// </summary>
        private TAPictureButton hotInstPicButton;
        /// <summary>
        /// True when the command line ends with "-i", compared after ToLower. It forces IsTestMode
        /// to true on every read.
        /// </summary>
        private static bool startedAsExe;
        private TAPictureButton selectedInstPicButton;
        private string lastAccessedInstSerial;
        /// <summary>
        /// Set on every mouse up over a tile. The context menu handlers act on it, so it holds the
        /// tile that was right-clicked.
        /// </summary>
        private TAPictureButton clickedPicButton;
        /// <summary>
        /// Static, but each constructor creates a new instance. The static GetInstrumentTypes
        /// depends on it, so it must be set before any combo is filled.
        /// </summary>
        private static InstInfoAccess infoAccessor;
        /// <summary>
        /// Counts refresh ticks since the last rebuild. When it reaches 30 the interval slows to
        /// one second, and after 20 ticks instruments still unheard are probed directly or drawn as
        /// disconnected.
        /// </summary>
        private int timerCount;
        [Localizable(false)]
        private static object isTest   = null;
        /// <summary>
        /// Shared icon sizes. szMax comes from settings or the large-icon menu item, and szMin is
        /// three quarters of it.
        /// </summary>
        private static Size szMax;
        private static Size szMin;
        /// <summary>
        /// Set by FormClosing so the background refresh loop stops at its next check instead of
        /// touching controls that are being closed.
        /// </summary>
        private bool closing;
        /// <summary>
        /// Border width used for hot and selected tiles. Unmarked tiles get width 0, which hides
        /// the border.
        /// </summary>
        private const float panelBorderWidth = 0.3f;
        /// <summary>
        /// Transparent spacer that AppendBlankPanelAtEnd keeps as the last control of
        /// flowLayoutPanel1. Its width follows the panel width minus 30.
        /// </summary>
        private Panel emptyPanel;
        private readonly string userLevelFile;
        /// <summary>
        /// True while the sort list is dropped down, and set by btnAdd_Click. While it is set, tile
        /// updates, clicks and mouse-enter handling are skipped. Each refresh tick that finds the
        /// sort list closed sets it back to false.
        /// </summary>
        internal static bool blockUpdate;
        /// <summary>
        /// Guards against overlapping runs of timerRefresh_Tick_impl. Every tick starts a new task,
        /// and a slow pass can still be running when the next one begins.
        /// </summary>
        private bool inTimer;
        /// <summary>
        /// Cleared again by comboBoxSort_SelectedIndexChanged, so changing the filter allows one
        /// more round of direct probes.
        /// </summary>
        private bool attemptedUnheardOnce = false;//If this becomes true, then at least message for query all will be sent once for all instrument.        
        /// <summary>
        /// Native DNS query used by DnsGetPtrRecord. It returns a Win32 status and a linked record
        /// list that must be released with DnsRecordListFree.
        /// </summary>
        [Localizable(false)][DllImport("Dnsapi.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "DnsQuery_W", ExactSpelling = true)]
        private static extern int DnsQuery(String lpstrName, Int16 wType, Int32 options, IntPtr pExtra, ref IntPtr ppQueryResultsSet, IntPtr pReserved);
        /// <summary>
        /// Releases a record list returned by DnsQuery. DnsGetPtrRecord calls it in its finally
        /// block.
        /// </summary>
        [Localizable(false)][DllImport("Dnsapi.dll", SetLastError = true)]
        private static extern void DnsRecordListFree(IntPtr pRecordList, Int32 freeType);
        [Localizable(false)]
        private static object isNoGlobalQuery = null;
        /// <summary>
        /// When false, ProcessDialogKey ignores the service key combination and leaves the prompt
        /// text alone.
        /// </summary>
        public static bool DetectServiceKey { get; set; }
        public static bool ServiceKeyCombinationPressed { get; set; }
        /// <summary>
        /// True when a NoGlobalQuery subkey exists under the current user's registry hive. The
        /// result is cached for the process, so creating the key later has no effect until restart.
        /// When true, refresh ticks send no discovery queries.
        /// </summary>
        public static bool IsNoGlobalQuery
        {
            get
            {

                if (isNoGlobalQuery == null)
                {
                    if (Registry.CurrentUser.OpenSubKey(@"Software\CalroVex\Trios\1.0\NoGlobalQuery") != null)
                        isNoGlobalQuery = "bypass50500";
                }

                if (isNoGlobalQuery == null)
                    isNoGlobalQuery = string.Empty;
                return !string.IsNullOrEmpty(isNoGlobalQuery as string);
            }
        }

        /// <summary>
        /// The order of the steps matters. startedAsExe must be set before IsTestMode is first
        /// read, and infoAccessor must exist before FillTypeComboBox calls GetInstrumentTypes.
        /// </summary>
        public InstrumentVeiw()
        {
            InitializeComponent();
            // The "Normal" default is replaced at once by the level read from file. The prompt
            // text and ProcessDialogKey compare this field with "Normal".
            userLevelFile = "Normal";
            userLevelFile = ConnectionHelper.GetUserLevelFromFile();
            pnlPrompt.Visible = true;
            emptyPanel = new Panel
            {
                Size = new Size(flowLayoutPanel1.Width - 30, 7),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                BackColor = Color.Transparent
            };
            flowLayoutPanel1.Text = "___TAINSTRUMENTVIEW___";
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();
            this.MouseWheel += flowLayoutPanel1_MouseWheel;
            // Must come before the IsTestMode reads below, because IsTestMode ORs this flag in on
            // every call.
            startedAsExe = Environment.CommandLine.ToLower().EndsWith("-i");
            btnMore.Visible = IsTestMode;
            removeAllBtn.Visible = IsTestMode;
            // GetInstrumentTypes reads types through this static instance, and FillTypeComboBox a
            // few lines below depends on it.
            infoAccessor = new InstInfoAccess();
            // The mere presence of ServiceMode.txt starts the view in service mode. The file
            // content is never read.
            string serviceModeFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\CalroVex\InstrumentAccessCache\ServiceMode.txt";
            if (File.Exists(serviceModeFile))
                ServiceKeyCombinationPressed = true;
            // A non-Normal level is shown in parentheses, so a level of "SuperUser" gives "Connect
            // to Instrument (SuperUser)". Otherwise the text depends on whether service mode is
            // on.
            labelPrompt.Text = userLevelFile != "Normal" ? "Connect to Instrument (" + userLevelFile + ")" : (ServiceKeyCombinationPressed ? Resources.ConnectToService : Resources.ConnctToNormal);
            // Test mode hides the sort filter and Cancel, moves Add into Cancel's place and shows
            // the checkbox list used for choosing instruments by hand.
            if (IsTestMode)
            {
                comboBoxSort.Visible = false;
                btnAdd.Location = btnCancel.Location;
                btnCancel.Visible = false;
                panelMore.Visible = true;
            }
            // Fills the filter combo and restores the saved choice. IndexOf returns -1 when the
            // saved name is no longer listed, which leaves nothing selected.
            if (IsSortable && !IsTestMode)
            {
                comboBoxSort.Visible = true;
                panelMore.Visible = false;
                FillTypeComboBox(comboBoxSort);
                if (!string.IsNullOrEmpty(Settings.Default.SortModule))
                {
                    comboBoxSort.SelectedIndex = comboBoxSort.Items.IndexOf(Settings.Default.SortModule);
                }
                removeAllBtn.Visible = true;
            }
            else
            {
                comboBoxSort.Visible = false;
            }
            // Gives the columns the same names as the resource keys the designer used for them.
            listView1.Columns[0].Name = "hSerialNo";
            listView1.Columns[1].Name = "hLocation";
            listView1.Columns[2].Name = "hName";
            listView1.Columns[3].Name = "hIPAddress";
            // Builds the path from an optional prefix. With ExtraFileName "Lab" the file is
            // "<AppData>\...\InstrumentAccessCache\LabAccessList.xml", and with a null prefix it
            // is just "AccessList.xml" in that folder.
            string cacheFolder = MakeupFolder(Environment.SpecialFolder.ApplicationData, "InstrumentAccessCache");
            string extraFileName = ConnectionHelper.ExtraFileName ?? string.Empty;
            accessedPath = cacheFolder + @"\" + extraFileName + "AccessList.xml";
            // Sends a first discovery query right away, so replies can arrive before the first
            // tick merges them into tiles.
            ConnectionHelper.QueryInstrumentAll();
        }

        /// <summary>
        /// When the value flips, the selection colors are swapped and the selected tile is set to
        /// null and back. The setter repaints the old tile only when the new value differs, so this
        /// round trip is what redraws it in the new colors.
        /// </summary>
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
                        TAPictureButton recentSelButton = this.SelectedInstPicButton;
                        this.SelectedInstPicButton = null;
                        this.SelectedInstPicButton = recentSelButton;
                    }
                }
            }
        }

        public INSTRUMENT_DATA InstInfo { get; set; }

        public bool showHotObjects { get; set; }

        public bool mouseInsideInstPic { get; set; }

        /// <summary>
        /// The marker file is checked only once, but startedAsExe is reread on every call. Either
        /// one turns test mode on.
        /// </summary>
        public static bool IsTestMode
        {
            get
            {
                if (isTest == null)
                {
                    string tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\CalroVex\InstrumentAccessCache\ManualSort.txt";
                    if (File.Exists(tmp))
                    {
                        isTest = "Test";
                    }
                }

                if (isTest == null)
                    isTest = string.Empty;

                return (startedAsExe || !string.IsNullOrEmpty(isTest as string));
            }
        }

        public static bool IsSortable
        {
            get
            {
                string tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\CalroVex\InstrumentAccessCache\Sortable.txt";
                if (File.Exists(tmp))
                    return true;
                else
                    return true;
            }
        }

        /// <summary>
        /// DefaultSerialNo takes precedence over the LastAccess file. An empty result is not
        /// cached, so the file is read again on the next get.
        /// </summary>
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

        /// <summary>
        /// The dictionary is shared with UDPMessageListener and is read and written by both UI
        /// handlers and background tasks. Its keys are instrument serial numbers, the same strings
        /// used as tile and panel Names.
        /// </summary>
        public static DictionarySr<string, INST_ACCESS> AccessedDic
        {
            get
            {
                return UDPMessageListener.AccessedDic;
            }
        }

        /// <summary>
        /// Restores the previous hot tile to its selected or plain colors and clears its
        /// BlockRedraw, then paints the new one in focusColor, or in selColor if it is the selected
        /// tile. Assigning null first and then the same tile forces a full restore and repaint.
        /// </summary>
        public TAPictureButton HotInstPicButton
        {
            get
            {
                return hotInstPicButton;
            }
            set
            {
                if (hotInstPicButton != null)
                {
                    hotInstPicButton.BlockRedraw = false;
                    if (value != hotInstPicButton)
                    {
                        hotInstPicButton.BackColor = hotInstPicButton == selectedInstPicButton ? selColor : backColor;

                        PanelWithBorder hotPanel = hotInstPicButton.Parent as PanelWithBorder;
                        if (hotPanel != null)
                        {
                            hotPanel.BackColor = hotInstPicButton == selectedInstPicButton ? selColor : backColor;
                            hotPanel.BorderColor = hotInstPicButton == selectedInstPicButton ? selPanelBorderColor : hotPanelBorderColor;
                            hotPanel.BorderWidth = hotInstPicButton == selectedInstPicButton ? panelBorderWidth : 0;
                            hotPanel.Invalidate();
                        }
                    }
                }

                hotInstPicButton = value;
                if (value == null)
                {
                    Trace.WriteLine("Set hostInstPicButton to null ");
                }
                else
                {
                    hotInstPicButton.BackColor = hotInstPicButton == selectedInstPicButton ? selColor : focusColor;
                    PanelWithBorder hotPanel = hotInstPicButton.Parent as PanelWithBorder;

                    if (hotPanel != null)
                    {
                        hotPanel.BackColor = hotInstPicButton == selectedInstPicButton ? selColor : focusColor;
                        hotPanel.BorderColor = hotInstPicButton == selectedInstPicButton ? selPanelBorderColor : hotPanelBorderColor;
                        hotPanel.BorderWidth = panelBorderWidth;
                        hotPanel.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Reading this property with nothing selected selects the first control's tile, and does
        /// so through the setter. Panels keep their TAPictureButton in Tag, while each button keeps
        /// its INST_ACCESS in Tag.
        /// </summary>
        public TAPictureButton SelectedInstPicButton
        {
            get
            {
                if (selectedInstPicButton == null && flowLayoutPanel1.Controls.Count > 0)
                    this.SelectedInstPicButton = flowLayoutPanel1.Controls[0].Tag as TAPictureButton;
                return selectedInstPicButton;
            }
            // Unpaints the previous tile, paints the new one and refreshes btnConnect from its
            // data. Null disables Connect, because an INST_ACCESS with an empty serial is passed.
            set
            {
                if (selectedInstPicButton != null && value != selectedInstPicButton)
                {
                    PanelWithBorder p = selectedInstPicButton.Parent as PanelWithBorder;
                    if (p != null)
                    {
                        p.BackColor = backColor;
                        p.BorderStyle = System.Windows.Forms.BorderStyle.None;
                        p.BorderWidth = 0;
                        p.Invalidate();
                    }

                    selectedInstPicButton.BackColor = backColor;
                    selectedInstPicButton.BorderStyle = System.Windows.Forms.BorderStyle.None;
                }

                selectedInstPicButton = value;
                if (selectedInstPicButton != null)
                {
                    PanelWithBorder p = selectedInstPicButton.Parent as PanelWithBorder;
                    
                    if (p != null)
                    {
                        p.BackColor = selColor;
                        p.BorderWidth = panelBorderWidth;
                        p.BorderColor = selPanelBorderColor;
                    }
                    selectedInstPicButton.BackColor = selColor;

                    // The cast requires the tile's Tag to hold an INST_ACCESS at this point.
                    // btnCancel_Click sets Tag to null only after the last selection.
                    INST_ACCESS sIA = (INST_ACCESS)SelectedInstPicButton.Tag; 
                    if (!String.IsNullOrEmpty(sIA.instSerialNo))
                    {                     
                        UpdateConnectButtonStatus(sIA);
                    }
                }
                else
                    UpdateConnectButtonStatus(new INST_ACCESS());
            }
        }

        /// <summary>
        /// Decides whether Connect is usable for iA. An empty serial disables it. DSC, TGA, SDT or
        /// TMA types are enabled outright for a SuperUser level. With no accessed instruments it is
        /// disabled. Otherwise an instrument that no other PC holds and that has been heard from,
        /// or is local, enables it; one held by another PC disables it; and in tile mode an unheard
        /// remote one disables it.
        /// </summary>
        private void UpdateConnectButtonStatus(INST_ACCESS iA)
        {
            if (String.IsNullOrEmpty(iA.instSerialNo))
                btnConnect.Enabled = false;
            else if ((iA.InstTypeName.Contains("DSC") || iA.InstTypeName.Contains("TGA") || iA.InstTypeName.Contains("SDT") || iA.InstTypeName.Contains("TMA")) && ConnectionHelper.GetUserLevelFromFile().Contains("SuperUser"))
                btnConnect.Enabled = true;
            else
            {
                if (AccessedDic.Count == 0)
                {
                    btnConnect.Enabled = false;
                    return;
                }

                // This branch runs only while the button is disabled. An already enabled button
                // falls through to the later checks and keeps its state unless one of them
                // disables it.
                if (!btnConnect.Enabled && String.IsNullOrEmpty(iA.masterPC) && (iA.connected != DateTime.MinValue || iA.dotIP == "localhost"))
                {
                    btnConnect.Enabled = true;
                    btnConnect.Text = Resources.Connect;
                    btnConnect.Focus();
                }  
                else if (!String.IsNullOrEmpty(iA.masterPC))
                {
                    btnConnect.Enabled = false;
                    btnConnect.Text = Resources.Connect;
                }
                else if (TabOnPicButtonEnalbled)
                {
                    // connected still equal to DateTime.MinValue means no reply has been recorded
                    // since the list was loaded.
                    if (iA.connected == DateTime.MinValue && iA.dotIP!="localhost")
                        btnConnect.Enabled = false;
                    else
                    {
                        btnConnect.Focus();
                        btnConnect.Text = Resources.Connect;
                    }
                }
            }
        }

        public static List<string> TypeList
        {
            get
            {
                return typeList;
            }
        }

        /// <summary>
        /// When set, it overrides the LastAccess file as the tile selected when the tiles are
        /// built.
        /// </summary>
        public string DefaultSerialNo { get; set; }

        /// <summary>
        /// Write-only. It just shows or hides the auto-pilot shortcut item in the tile context
        /// menu.
        /// </summary>
        public bool AutoPilotEnabled
        {
            set
            {
                createAutoPilotShortcutToolStripMenuItem.Visible = value;
            }
        }

        /// <summary>
        /// Set by toolTip1_Popup. StopTooltipTimer uses it to clear BlockRedraw and unhook
        /// MouseLeave.
        /// </summary>
        public Control TooltipAssociatedControl { get; set; }

        /// <summary>
        /// Ctrl+Alt+F12, with or without Shift, toggles service mode. A non-Normal level read fresh
        /// from file forces it back on. The prompt is recomputed on every dialog key while
        /// detection is enabled.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if(DetectServiceKey)
            {
                if( keyData == (Keys.F12 | Keys.Shift | Keys.Control | Keys.Alt)
                    || keyData == (Keys.F12 | Keys.Control | Keys.Alt))
                    ServiceKeyCombinationPressed = !ServiceKeyCombinationPressed;
                if (ConnectionHelper.GetUserLevelFromFile() != "Normal")
                    ServiceKeyCombinationPressed = true;

                labelPrompt.Text = userLevelFile != "Normal" ? "Connect to Instrument (" + userLevelFile + ")" : (ServiceKeyCombinationPressed?Resources.ConnectToService:Resources.ConnctToNormal);  
                
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Tab leaves tile mode when the keyboard is on the tiles and lets normal tabbing proceed.
        /// From the buttons, the Tab is processed first, and if focus lands on btnCancel the key is
        /// swallowed and tile mode resumes on the selected tile, or on the first one.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Tab)
            {
                if (TabOnPicButtonEnalbled)
                {
                    TabOnPicButtonEnalbled = false;
                    return base.ProcessCmdKey(ref msg, keyData);
                }
                else
                {
                    base.ProcessCmdKey(ref msg, keyData);
                    TabOnPicButtonEnalbled = btnCancel.Focused;
                    if (TabOnPicButtonEnalbled)
                    {
                        if (flowLayoutPanel1.Controls.Count > 0)
                        {
                            PanelWithBorder p1 = flowLayoutPanel1.Controls[0] as PanelWithBorder;
                            if(p1 != null)
                            {
                                if (SelectedInstPicButton != null)
                                {
                                    p1 = SelectedInstPicButton.Parent as PanelWithBorder;
                                }
                                if (p1 != null)
                                {
                                    // The chained assignment clears both the selected and hot
                                    // tiles, so the assignments below repaint them from scratch.
                                    this.SelectedInstPicButton =
                                    this.HotInstPicButton = null;
                                    this.HotInstPicButton = p1.Tag as TAPictureButton;
                                    this.SelectedInstPicButton = p1.Tag as TAPictureButton;
                                }
                            }
                        }
                        return true;
                    }
                    else
                        return base.ProcessCmdKey(ref msg, keyData);
                    
                }
            }
            // Left and Right move to the neighbouring control, clamped at both ends, so Left on
            // index 0 stays at 0. A holder whose Tag is not a TAPictureButton, such as the spacer,
            // leaves no hot tile and no click is simulated.
            if ((keyData == Keys.Left || keyData == Keys.Right) && TabOnPicButtonEnalbled && SelectedInstPicButton != null)
            {
                int index = flowLayoutPanel1.Controls.IndexOf(SelectedInstPicButton.Parent);
                int newIndex = index;
                if (keyData == Keys.Right && index < flowLayoutPanel1.Controls.Count - 1)
                {
                    newIndex = index + 1;
                }
                else if (keyData == Keys.Left && index > 0)
                {
                    newIndex = index - 1;
                }
                Control buttonHolder = flowLayoutPanel1.Controls[newIndex];
                HotInstPicButton = null;
                HotInstPicButton = buttonHolder.Tag as TAPictureButton;

                if (HotInstPicButton != null)
                {
                    Cursor.Position = HotInstPicButton.PointToScreen(new System.Drawing.Point(5, 5)); //To be consisitent while rending as a focused object use the point (5,5)

                    // Reuses the mouse click path with a synthetic left click at (5,5), so
                    // selection and tile mode are set exactly as a real click would set them.
                    OnPictureButtonClicked(HotInstPicButton, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 1));
                }
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Toggles between the tile view and the checkbox list, choosing the branch by comparing
        /// the button text with the localized More text. Leaving the list saves the checked items
        /// into AccessedDic, rebuilds the tiles and restarts fast 500 ms polling with the tick
        /// counter at zero.
        /// </summary>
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
                panelMore.Visible = false;
                btnCancel.Visible = true;
                UpdateCheckedIntstrumentItems();
                InitialHotObjectsForPictureBox();
                UpdateHotPictureButtons(SelectedInstPicButton);
                toolTip1.Active = true;
                timerRefresh.Interval = 500;
                timerCount = 0;
            }
        }
        /// <summary>
        /// The combo is filled first, so FillListView sees a valid SelectedIndex.
        /// </summary>
        private void UpdateInstrumentList()
        {
            FillTypeComboBox(comType);
            FillListView();
        }

        /// <summary>
        /// Does nothing while no type is selected. The offline entry lists one synthetic
        /// localhost:8080 instrument per supported type. Any other type lists known instruments of
        /// that type, rebuilding only when IsInstListChanged reports a difference. Check marks
        /// mirror membership in AccessedDic.
        /// </summary>
        private void FillListView()
        {
            if (comType.SelectedIndex < 0)
            {
                return;
            }
            // Saves the current check marks before the items may be cleared, so user choices are
            // not lost when the list is rebuilt.
            UpdateCheckedIntstrumentItems();
            if (comType.Text == Resources.OfflineType)
            {
                listView1.SuspendLayout();
                listView1.Items.Clear();

                foreach (string type in TypeList)
                {
                    // The " Any Type" entry is a filter choice, not a real instrument type, so it
                    // gets no offline row.
                    if (type == " Any Type")
                        continue;
                    if (!IsInstrumentTypeSupported(type))
                    {
                        continue;
                    }
                        // Synthetic serials take the form of the localized Offline text, a dash
                        // and the raw type. This serial is the key checked against AccessedDic.
                        string SerialNo = Resources.Offline + "-" + type;
                        INST_ACCESS iAOffline = new INST_ACCESS
                        {
                            instSerialNo = SerialNo,
                            dotIP = "localhost",
                            portNo = 8080,
                            name = INST_ACCESS.GetInstTypeName(type) + " " + Resources.Offline,
                            type = type,
                            language = "en-US",
                            editable = true,
                            userLevel = Program.DoScramble("Normal",true),
                            offline = true
                        };

                        var itemOffline = listView1.Items.Add(iAOffline.instSerialNo);
                        itemOffline.SubItems.Add(iAOffline.location);
                        itemOffline.SubItems.Add(iAOffline.name);
                        itemOffline.SubItems.Add(string.Format("{0}:{1}", iAOffline.dotIP, iAOffline.portNo));
                        itemOffline.Tag = iAOffline;
                        itemOffline.Checked = AccessedDic.ContainsKey(iAOffline.instSerialNo);
                }
                listView1.ResumeLayout();
            }
            else
            {
                // Indexing TypeList by the combo index relies on the combo holding one item per
                // TypeList entry in the same order. The offline item comes last and is handled by
                // the branch above.
                var instArr = InstInfoAccess.GetInstInfoArray(TypeList[comType.SelectedIndex], " Any Location");
                // When nothing changed, the existing rows and their check marks are left
                // untouched.
                if (IsInstListChanged(instArr))
                {
                    listView1.SuspendLayout();
                    listView1.Items.Clear();

                    //fill info to List view
                    foreach (INSTRUMENT_DATA idInst in instArr)
                    {
                        INST_ACCESS iA = INST_ACCESS.GetInstAccess(idInst);

                        if (!IsInstrumentTypeSupported(iA.type))
                        {
                            continue;
                        }

                        if (String.IsNullOrEmpty(iA.language))
                            iA.language = "en-US";
                        iA.editable = true;
                        iA.userLevel = Program.DoScramble("Normal",true);

                        var item = listView1.Items.Add(iA.instSerialNo);
                        item.SubItems.Add(iA.location);
                        item.SubItems.Add(iA.name);
                        item.SubItems.Add(string.Format("{0}:{1}", iA.dotIP, iA.portNo));
                        item.Tag = iA;
                        item.Checked = AccessedDic.ContainsKey(iA.instSerialNo);

                        
                    }
                    // Sorts the rows ascending by item text, which is the serial number.
                    listView1.Sorting = SortOrder.Ascending;
                    listView1.Sort();
                    listView1.ResumeLayout();
                }
            }
        }
       
        /// <summary>
        /// Syncs AccessedDic with the list. A checked row is added if absent and then marked
        /// lastAccessed and editable, with en-US filled in for an empty language. An unchecked row
        /// is removed. The whole dictionary is written to accessedPath on every call, even when
        /// nothing changed.
        /// </summary>
        private void UpdateCheckedIntstrumentItems()
        {
            foreach (ListViewItem item in listView1.Items)
            {
                if (item.Checked)
                {
                    if (!AccessedDic.ContainsKey(item.Text) && item.Tag != null)
                        AccessedDic[item.Text] = (INST_ACCESS)item.Tag;

                    INST_ACCESS iA;
                    if (AccessedDic.TryGetValue(item.Text, out iA))
                    {
                        iA.lastAccessed = true;
                        if (string.IsNullOrEmpty(iA.language))
                            iA.language = "en-US";
                        iA.editable =  true;

                        // The updated iA is stored back under the same key, so the changes are
                        // kept in the dictionary.
                        AccessedDic[item.Text] = iA;
                    }
                }
                else
                {
                    if (AccessedDic.ContainsKey(item.Text))
                        AccessedDic.Remove(item.Text);
                }
            }
            Program.SerializeObjectToXmlFile(accessedPath, AccessedDic);
        }

        /// <summary>
        /// Rebuilds the combo only when the type list changed or the combo is empty. A combo named
        /// cmbInstType gets neither " Any Type" nor the offline entry. comboBoxSort gets its saved
        /// text restored, and any other combo gets its first item. With no types at all the combo
        /// stays empty.
        /// </summary>
        public static void FillTypeComboBox(ComboBox cmbBox)
        {
            if (cmbBox == null)
            {
                throw new ArgumentNullException("cmbBox");
            }

            var updatedTypeList = GetInstrumentTypes();

            // IsTypeListChanged updates the shared static list. A second combo filled with the
            // same types afterwards sees no change and is rebuilt only if it is empty.
            if (IsTypeListChanged(updatedTypeList)  || cmbBox.Items.Count == 0)
            {
                cmbBox.Items.Clear();
                if (updatedTypeList.Count == 0)
                    return;

                foreach (string type in updatedTypeList)
                {
                    if (type == " Any Type" && cmbBox.Name == "cmbInstType")
                        continue;
                    else
                        cmbBox.Items.Add(INST_ACCESS.GetInstTypeName(type));
                }

                if(cmbBox.Name != "cmbInstType")
                    cmbBox.Items.Add(Resources.OfflineType);

                if (cmbBox.Items.Count > 0)
                {
                    if (cmbBox.Name == "comboBoxSort")
                    {
                        cmbBox.Text = Settings.Default.SortModule;
                    }
                    else
                        cmbBox.Text = cmbBox.Items[0] as string;
                }
            }
        }

        /// <summary>
        /// Keeps " Any Type" unconditionally. Every other type is kept only when the display filter
        /// allows it and it has a non-empty display name.
        /// </summary>
        public static List<string> GetInstrumentTypes()
        {
            var instTypes = infoAccessor.GetTypesFromXmlFile();


            var filteredInstTypes = new List<string>();

            foreach (var type in instTypes)
            {
                if (type == " Any Type")
                {
                    filteredInstTypes.Add(type);
                    continue;
                }

                var typeName = INST_ACCESS.GetInstTypeName(type);
                if (IsInstrumentTypeSupported(type) && !string.IsNullOrEmpty(typeName))
                {
                    filteredInstTypes.Add(type);
                }
            }

            return filteredInstTypes;
        }

        /// <summary>
        /// An empty dispFilter allows every type. Otherwise it is a semicolon list matched exactly:
        /// with "NGDSC;NGTGA", "NGDSC" passes while "ngdsc" and "NGSDT" do not.
        /// </summary>
        private static bool IsInstrumentTypeSupported(string instrumentType)
        {
            if (string.IsNullOrEmpty(ConnectionHelper.dispFilter))
            {
                return true;
            }

            var knownSupportedTypes = ConnectionHelper.dispFilter.Split(';');
            return knownSupportedTypes.Any(type => string.CompareOrdinal(instrumentType, type) == 0);
        }

        /// <summary>
        /// A null list counts as unchanged. A different count replaces the snapshot and reports a
        /// change. An equal count compares position by position on IP, port, name, location and
        /// module id, copying in any differing entry, so the same instruments in a new order also
        /// count as changed.
        /// </summary>
        private  bool IsInstListChanged(List<INSTRUMENT_DATA> instlist)
        {
            if (instlist == null)
            {
                return false;
            }
                

            bool ret = false;
            if (instList.Count != instlist.Count)
            {
                instList = instlist;
                return true;

            }

            for (int i = 0; i < instList.Count; i++)
            {
                if (instList[i].nInstIp != instlist[i].nInstIp ||
                    instList[i].PortNumber != instlist[i].PortNumber ||
                    instList[i].sInstName != instlist[i].sInstName ||
                    instList[i].sInstLocation != instlist[i].sInstLocation ||
                    instList[i].nInstModuleId != instlist[i].nInstModuleId)
                {
                    instList[i] = instlist[i];
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same scheme as IsInstListChanged, applied to the static type list: a differing length
        /// replaces the list and equal lengths are patched entry by entry.
        /// </summary>
        private static bool IsTypeListChanged(List<string> typelist)
        {
            if (typelist == null) return false;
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

        /// <summary>
        /// Hooked to the form's MouseWheel in the constructor. One notch up gives a Delta of 120,
        /// so a Value of 50 would become -70 and is clamped to Minimum. Values past Maximum are
        /// clamped the same way.
        /// </summary>
        private void flowLayoutPanel1_MouseWheel(object sender, MouseEventArgs e)
        {
            if ((flowLayoutPanel1.VerticalScroll.Value - e.Delta) > flowLayoutPanel1.VerticalScroll.Maximum)
                flowLayoutPanel1.VerticalScroll.Value = flowLayoutPanel1.VerticalScroll.Maximum;
            else if ((flowLayoutPanel1.VerticalScroll.Value - e.Delta) < flowLayoutPanel1.VerticalScroll.Minimum)
                flowLayoutPanel1.VerticalScroll.Value = flowLayoutPanel1.VerticalScroll.Minimum;
            else
                flowLayoutPanel1.VerticalScroll.Value -= e.Delta;

            flowLayoutPanel1.Update();
        }

        /// <summary>
        /// Restores the saved bounds, but CenterToScreen then moves the form and keeps only the
        /// size. The tiles are built and one tick is run at once, so data appears without waiting
        /// for the first 10 second interval.
        /// </summary>
        private void InstrumentVeiw_Load(object sender, EventArgs e)
        {
            this.Bounds = Settings.Default.FormRectangle;
            szMax = Settings.Default.PictureSize;
            // Integer three-quarter scaling: a saved 224x224 gives 168x168 and 128x128 gives
            // 96x96.
            szMin = new Size(szMax.Width * 3 / 4, szMax.Height * 3 / 4);
            this.MinimumSize = szMax == largeIconSize?new Size(550,415):new Size(380,318);
            CenterToScreen();
            InitialHotObjectsForPictureBox();
            btnConnect.Focus();

            timerRefresh_Tick(timerRefresh, EventArgs.Empty);
        }

        /// <summary>
        /// Selects the right-clicked tile and connects through the double-click path, which does
        /// nothing unless Connect is enabled.
        /// </summary>
        private void InstConnect_Click(object sender, EventArgs e)
        {
            if (clickedPicButton != null)
            {
                this.SelectedInstPicButton = clickedPicButton;
                if (AccessedDic.ContainsKey(clickedPicButton.Name))
                    PbOnDoubleClick(clickedPicButton, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Replaces the tile's Tag with a synthetic offline entry of the same type at
        /// localhost:8080 and closes with OK, so the returned selection describes the offline entry
        /// rather than the real instrument.
        /// </summary>
        private void InstConnectOffline_Click(object sender, EventArgs e)
        {
            if (clickedPicButton != null)
            {
                this.SelectedInstPicButton = clickedPicButton;
                if (AccessedDic.ContainsKey(clickedPicButton.Name))
                {
                    INST_ACCESS iA = AccessedDic[clickedPicButton.Name];
                    // The serial here is built from the type's display name, while FillListView
                    // builds offline serials from the raw type.
                    string SerialNo = Resources.Offline + "-" + INST_ACCESS.GetInstTypeName(iA.type);
                    INST_ACCESS iAOffline = new INST_ACCESS
                    {
                        instSerialNo = SerialNo,
                        dotIP = "localhost",
                        portNo = 8080,
                        name = INST_ACCESS.GetInstTypeName(iA.type) + " " + Resources.Offline,
                        type = iA.type,
                        language = "en-US",
                        userLevel = Program.DoScramble("Normal",true)
                    };
                    SelectedInstPicButton.Tag = iAOffline;
                    timerRefresh.Enabled = false;
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Shared by the desktop and auto-pilot menu items. Comparing sender with the auto-pilot
        /// item supplies the last argument to CreateShortcut.
        /// </summary>
        private void createDesktopShortcutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (clickedPicButton != null && AccessedDic.ContainsKey(clickedPicButton.Name))
            {
                INST_ACCESS iA = AccessedDic[clickedPicButton.Name];
                ConnectionHelper.CreateShortcut(iA, false, sender== createAutoPilotShortcutToolStripMenuItem);
            }
        }

        /// <summary>
        /// Runs on the UI thread. An open sort list blocks updates and skips the whole tick. The
        /// counter check uses the value before the increment, so the interval becomes one second on
        /// the tick that finds 30. Queries go out only when the incremented count is even, which is
        /// every second tick.
        /// </summary>
        internal void timerRefresh_Tick(object sender, EventArgs e)
        {
            if(comboBoxSort.DroppedDown)
            {
                blockUpdate = true;
                return;
            }
            else
            {
                blockUpdate = false;
            }
            if (timerCount++ == 30)
            {
                timerRefresh.Interval = 1000;
            }
            if (timerCount % 2 == 0)
            {
                if (!IsNoGlobalQuery)
                {
                    // With no filter, a broadcast query for all instruments is sent. Otherwise
                    // only the type matching the sort choice is queried, off the UI thread.
                    if (string.IsNullOrEmpty(ConnectionHelper.dispFilter))
                    {
                        Task.Factory.StartNew(() =>
                        {
                            ConnectionHelper.QueryInstrumentAll();
                        });
                    }
                    else
                    {
                        string InstType = GetLazyInstrumentStringFromComboText();
                        Task.Factory.StartNew(() =>
                        {
                            ConnectionHelper.QueryInstrumentType(InstType);
                            
                            //if the instrument type is x3 send message for all x3 instrument types
                            if (InstType == "X3DSC")
                            {
                                ConnectionHelper.QueryInstrumentType("DSC2500M");
                                ConnectionHelper.QueryInstrumentType("DSC250M");
                                ConnectionHelper.QueryInstrumentType("DSC25M");
                            }
                                
                        });
                    }
                }
            }
            // The merge into tiles runs on a pool thread. The impl guards itself against
            // overlapping runs with inTimer.
            Task.Factory.StartNew(() => timerRefresh_Tick_impl(sender, e));
        }
        /// <summary>
        /// Merges fresh discovery data into the tiles. It adds tiles for newly heard instruments
        /// outside test mode, refreshes each tile's data from AccessedDic, polls editable
        /// instruments, and after 20 ticks probes remote instruments that still have not answered.
        /// </summary>
        internal void timerRefresh_Tick_impl(object sender, EventArgs e)
        {
            if (inTimer)
                return;
            inTimer = true;
            try
            {
                if (blockUpdate) return;
                if (flowLayoutPanel1.Visible && !blockUpdate)
	            {
                    DictionarySr<string, INSTRUMENT_DATA> instInfoDic = InstInfoAccess.GetNGInstInfoDic(string.IsNullOrEmpty(ConnectionHelper.dispFilter) ? " Any Type" : ConnectionHelper.dispFilter);
                    // The entries are read out in ascending sModel order and re-added, so the
                    // adding loop below walks the dictionary after it has been refilled in that
                    // order.
                    List<KeyValuePair<string, INSTRUMENT_DATA>> tmp = instInfoDic.OrderBy(o => o.Value.sModel).ToList();
                    instInfoDic.Clear();
                    foreach (KeyValuePair<string, INSTRUMENT_DATA> kp in tmp)
                    {
                        instInfoDic.Add(kp.Key, kp.Value);
                    }
                    // The same lock is taken by removeToolStripMenuItem_Click, so removing a tile
                    // cannot interleave with this merge.
                    lock (this)
                    {
                        // Outside test mode, any newly heard instrument of a supported type is
                        // added to AccessedDic and gets a tile automatically. In test mode only
                        // the checkbox list adds instruments.
                        if (!IsTestMode)
                        {
                            bool badd = false;
                            foreach (KeyValuePair<string, INSTRUMENT_DATA> kp in instInfoDic)
                            {
                                if (closing)
                                    return;
                                if (AccessedDic.ContainsKey(kp.Key))
                                {
                                    continue;
                                }
                                else
                                {
                                    INST_ACCESS iA = INST_ACCESS.GetInstAccess(kp.Value);
                                    Panel p = CreatePicPanel(szMax, szMax, 0, iA, szMin);
                                    if (IsInstrumentTypeSupported(iA.type))
                                    {
                                        if (UDPMessageListener.SubInfoDic.ContainsKey(kp.Key))
                                        {
                                            // The editable flag comes from UDPMessageListener's
                                            // sub-info when present. Otherwise the value from
                                            // GetInstAccess is kept.
                                            iA.editable = UDPMessageListener.SubInfoDic[kp.Key].editable;
                                        }
                                        AccessedDic[kp.Key] = iA;
                                        // Controls can only be changed on the UI thread, so the
                                        // add is posted with BeginInvoke when this runs on the
                                        // pool thread.
                                        if (flowLayoutPanel1.InvokeRequired)
                                        {
                                            flowLayoutPanel1.BeginInvoke(new MethodInvoker(() => flowLayoutPanel1.Controls.Add(p)));
                                        }
                                        else
                                            flowLayoutPanel1.Controls.Add(p);

                                        badd = true;
                                    }
                                    else
                                    {
                                        if (flowLayoutPanel1.Controls.Contains(p))
                                        {
                                            if (flowLayoutPanel1.InvokeRequired)
                                            {
                                                flowLayoutPanel1.BeginInvoke(new MethodInvoker(() => flowLayoutPanel1.Controls.Remove(p)));
                                            }
                                            else
                                                flowLayoutPanel1.Controls.Remove(p);
                                        }
                                    }
                                }
                            }
                            // After any addition the spacer is moved back to the end so it stays
                            // below the tiles.
                            if (badd) AppendBlankPanelAtEnd(flowLayoutPanel1);
                            
                        }
                        // Direct probes are allowed only until one has been started. Once
                        // attemptedUnheardOnce is set, later passes skip them until the filter
                        // changes and clears the flag.
                        bool attempbedAlready = true;
                        if (attemptedUnheardOnce)
                            attempbedAlready = false;
                        foreach (Control p in flowLayoutPanel1.Controls)
                        {
                            if (closing)
                                return;
                            if (!(p is Panel))
                                continue;
                            PanelWithBorder panel = p as PanelWithBorder;
                            if (panel != null)
                            {
                                TAPictureButton pct = panel.Tag as TAPictureButton;
                                if (pct != null)
                                {
                                    INST_ACCESS existIA;
                                    if (AccessedDic.TryGetValue(pct.Name, out existIA))
                                    {
                                        pct.Tag = existIA;
                                        // Local offline entries have nothing to poll or probe.
                                        if (existIA.dotIP == "localhost")
                                        {
                                            continue;
                                        }
                                        if (existIA.editable)
                                        {
                                            string targetIpAddress = existIA.type.StartsWith("NG")
                                                ? existIA.dotIP + ":" + existIA.portNo.ToString(CultureInfo.InvariantCulture)
                                                : AddInstForm.GetTargetUDPIPAddress(existIA.dotIP, existIA.type, string.Empty);
                                            ConnectionHelper.GetInstDataFromIP(targetIpAddress);

                                        }
                                        // An instrument present in the fresh data is updated from
                                        // it. Otherwise, once past 20 ticks, it is probed directly
                                        // at its IP without the port, and on failure its tile is
                                        // drawn as disconnected.
                                        if (instInfoDic.ContainsKey(pct.Name))
                                        {
                                            INSTRUMENT_DATA info = instInfoDic[pct.Name];
                                            UpdateInstAccessInfo(pct, info);
                                        }
                                        else
                                        {

                                            if (((timerCount > 20 && existIA.dotIP != "localhost")) && attempbedAlready)
                                            {
                                                attemptedUnheardOnce = true;
                                                // The panel's position is captured now, because the
                                                // probe finishes later on another task and finds the
                                                // tile again by this index.
                                                int indexOfPic = flowLayoutPanel1.Controls.IndexOf(panel);
                                                Task.Factory.StartNew(() =>
                                                {
                                                    string newTargetIP =existIA.dotIP;
                                                    if (existIA.dotIP.Contains(":"))
                                                        newTargetIP = existIA.dotIP.Split(':')[0];
                                                    if (!UDPMessageListener.SendQueryByInstrumentIpDirect(newTargetIP))
                                                    {
                                                        if (flowLayoutPanel1.Controls.Count > indexOfPic)
                                                        {
                                                            TAPictureButton pic = flowLayoutPanel1.Controls[indexOfPic].Tag as TAPictureButton;
                                                            if (pic != null)
                                                                pic.BeginInvoke(new MethodInvoker(() => pic.BackGroundType = BackGroundTypeEnum.Disconnected));
                                                        }
                                                    }
                                                });
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The spacer is a plain Panel, so it fails the PanelWithBorder
                                    // cast and never reaches this branch. Every tile panel's Tag
                                    // is expected to hold its button.
                                    Debug.Assert(false, "Should never be here!");
                                }
                            }
                        }
                    }
                    if (flowLayoutPanel1.InvokeRequired)
                    {
                        flowLayoutPanel1.BeginInvoke(new MethodInvoker(() => flowLayoutPanel1.Update()));
                    }
                    else
                        flowLayoutPanel1.Update();
	            }
            }
            finally
            {
                // Clears the guard on every exit path, including the early returns for blockUpdate
                // and closing.
                inTimer = false;
            }
        }

        /// <summary>
        /// Under the same lock as the refresh merge, the entry is removed from AccessedDic, its
        /// panel is removed, the list is cleared and the dictionary is saved. Clearing the
        /// selection then disables Connect. If the key was not in the dictionary, nothing changes.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (clickedPicButton != null && clickedPicButton.Parent is Panel)
            {
                PanelWithBorder panel = clickedPicButton.Parent as PanelWithBorder;

                lock (this)
                {
                    if (AccessedDic.Remove(clickedPicButton.Name))
                    {
                        listView1.Items.Clear();
                        if (panel != null)
                        {
                            flowLayoutPanel1.Controls.Remove(panel);
                        }
                        Program.SerializeObjectToXmlFile(accessedPath, AccessedDic);
                        this.SelectedInstPicButton = null;                        
                    }
                }
            }

        }

        /// <summary>
        /// Clears the selected tile's Tag so a cancelled dialog carries no instrument data. The
        /// field is used instead of the property, which would auto-select a tile.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if(selectedInstPicButton != null)
                selectedInstPicButton.Tag = null;
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Fired for both moves and resizes. Bounds are saved only while the form is visible, and
        /// the spacer width is kept in step with the panel.
        /// </summary>
        private void InstrumentVeiw_SizeChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                Settings.Default.FormRectangle = this.Bounds;
                Settings.Default.Save();
            }
            showLargeIconToolStripMenuItem_Click(null, System.EventArgs.Empty);
            if (emptyPanel != null)
                emptyPanel.Width = flowLayoutPanel1.Width-30;
        }

        /// <summary>
        /// Stops polling, then closes with OK. FormClosing sees the OK result and saves
        /// AccessedDic.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            timerRefresh.Enabled = false;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Re-enables redraw on the tile that the Opening handler froze while the menu was shown.
        /// </summary>
        private void InstrumentPopup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            clickedPicButton.BlockRedraw = false;
        }

        private void flowLayoutPanel1_Scroll(object sender, ScrollEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
        }

        /// <summary>
        /// Freezes tile updates and clicks while the add form is shown, with this form as owner.
        /// The next refresh tick that finds the sort list closed sets blockUpdate back to false.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            blockUpdate = true;
            AddInstForm ad = new AddInstForm(this);
            ad.Visible = false;
            ad.Show(this);
        }

        /// <summary>
        /// A null sender returns at once, which is what the size-changed handler passes. A checked
        /// item selects 224x224 icons with szMin 168x168, otherwise 128x128 with 96x96. The size is
        /// saved, the minimum form size adjusted, the tiles rebuilt and the tooltip recreated.
        /// </summary>
        private void showLargeIconToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsm = sender as ToolStripMenuItem;
            if (tsm == null)
                return;
            szMax = tsm.Checked ? largeIconSize : smallIconSize;
            szMin = new Size(szMax.Width * 3 / 4, szMax.Height * 3 / 4);
            Settings.Default.PictureSize = szMax;
            Settings.Default.Save();
            this.MinimumSize = szMax == largeIconSize ? new Size(550, 415) : new Size(380, 318);
            this.SuspendLayout();
            InitialHotObjectsForPictureBox();
            UpdateHotPictureButtons(SelectedInstPicButton);
            this.ResumeLayout();

            RecreateToolTip();
        }

        /// <summary>
        /// Selects the hot tile and reloads its data from AccessedDic. It counts as offline when it
        /// was last heard more than 20 seconds ago. The Connect item is hidden for local editable
        /// entries and otherwise mirrors btnConnect. The language submenu is rebuilt on every
        /// opening.
        /// </summary>
        private void InstrumentPopup_Opening(object sender, CancelEventArgs e)
        {
            SelectedInstPicButton = HotInstPicButton;
            createDesktopShortcutToolStripMenuItem.Visible = !ConnectionHelper.forNavigatorOnly;
            InstConnectOffline.Visible = !ConnectionHelper.forNavigatorOnly;
            if (SelectedInstPicButton!=null && SelectedInstPicButton.Tag != null)
            {
                SelectedInstPicButton.BlockRedraw = true;
                INST_ACCESS iA;
                if (AccessedDic.TryGetValue(selectedInstPicButton.Name, out iA))
	            {
                    SelectedInstPicButton.Tag = iA;
                    iA.offline = (DateTime.Now - iA.connected).TotalSeconds > 20;
                    UpdateConnectButtonStatus(iA);
                    if (iA.editable && iA.dotIP == "localhost")
                    {
                        InstConnect.Visible = false;
                    }
                    else
                    {
                        InstConnect.Visible = true;
                    }
                        
	            }
                InstConnect.Enabled = btnConnect.Enabled;
                // Keeps the check mark in step with the current icon size, since 224 is the large
                // size.
                showLargeIconToolStripMenuItem.Checked = szMax.Width >= 224;
            }
            AddLanguageMenuItems(LanguageToolStripMenuItem);
        }

        /// <summary>
        /// Lists culture folders of the form xx-YY under the current directory. Each one becomes an
        /// item whose text is the resource string named after the folder with '-' turned into '_',
        /// and folders without such a string are skipped. A folder "ja-JP" uses key "ja_JP" and
        /// flag image "fja_JP".
        /// </summary>
        private void AddLanguageMenuItems(ToolStripMenuItem languageMenuItem)
        {
            string currentID = Settings.Default.LanguageID.Replace('-', '_');
            // Clearing removes the designer's English and Chinese items, so only the cultures
            // found on disk remain.
            languageMenuItem.DropDownItems.Clear();
            languageMenuItem.Image = Resources.ResourceManager.GetObject(String.Format("f{0}", currentID)) as Image;

            string[] directories = Directory.GetDirectories(Directory.GetCurrentDirectory(), "*-*");
            foreach (var s in directories)
            {
                string str = s;
                int idx = s.LastIndexOf('\\');
                if (idx > 0)
                    str = s.Substring(idx + 1);
                string val = Resources.ResourceManager.GetString(str.Replace('-', '_'));
                if (string.IsNullOrEmpty(val))
                {
                    continue;
                }
                ToolStripItem ti = languageMenuItem.DropDownItems.Add(val, null, LocalLanguageToolStripMenuItem_Click);
                ti.Image = Resources.ResourceManager.GetObject(String.Format("f{0}", str.Replace('-', '_'))) as Image;
                if (ti is ToolStripMenuItem)
                    (ti as ToolStripMenuItem).Checked = (str == Settings.Default.LanguageID);
                ti.Tag = str;
            }
            // English is appended only when at least one other language was found. Otherwise the
            // menu and its separator are hidden.
            if (languageMenuItem.DropDownItems.Count > 0)
            {
                ToolStripItem ti = languageMenuItem.DropDownItems.Add("English", null, LocalLanguageToolStripMenuItem_Click);
                ti.Image = Resources.ResourceManager.GetObject(String.Format("f{0}", "en_US")) as Image;
                ti.Tag = "en-US";
                if (ti is ToolStripMenuItem)
                    (ti as ToolStripMenuItem).Checked = ("en-US" == Settings.Default.LanguageID);
            }
            toolStripSeparatorLanguage.Visible = (languageMenuItem.DropDownItems.Count > 0);
            languageMenuItem.Visible = (languageMenuItem.DropDownItems.Count > 0);
        }

        /// <summary>
        /// Because toolTip1 is owner-drawn, its size has to be supplied here. The timer stops the
        /// tip after AutoPopDelay, and the tile is frozen while the tip is up.
        /// </summary>
        private void toolTip1_Popup(object sender, PopupEventArgs e)
        {
            TooltipAssociatedControl = e.AssociatedControl;
            e.ToolTipSize = GetSizeOfToolTip(toolTip1.GetToolTip(e.AssociatedControl));
            this.TooltipAssociatedControl.MouseLeave += control_MouseLeave;
            timerTooltip.Interval = toolTip1.AutoPopDelay;
            timerTooltip.Start();
            if (e.AssociatedControl is TAPictureButton)
                (e.AssociatedControl as TAPictureButton).BlockRedraw = true;
        }

        /// <summary>
        /// Draws the title in bold, or regular for Chinese and Japanese UIs, with a rule under it.
        /// Each body line has the form "label\tvalue". Labels start at x+5, values start at the
        /// longest label's width plus 15, and rows are 20 px apart.
        /// </summary>
        private void toolTip1_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            FontStyle fontStyle;
            if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "zh"
                || Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ja")
            {
                fontStyle = FontStyle.Regular;
            }
            else
            {
                fontStyle = FontStyle.Bold;
            }
            SizeF size;
            using (Font font = new Font(SystemFonts.DefaultFont.Name, SystemFonts.DefaultFont.Size, fontStyle))
            {
                size = e.Graphics.MeasureString(toolTip1.ToolTipTitle, font);
                e.Graphics.DrawString(toolTip1.ToolTipTitle, font, Brushes.Black, e.Bounds.X + 5, e.Bounds.Y + 5);
                e.Graphics.DrawLine(Pens.Black, e.Bounds.X + 5, e.Bounds.Y + size.Height + 6, e.Bounds.Width, e.Bounds.Y + size.Height + 6);
            }
            List<string> seperte = e.ToolTipText.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // The longest label is chosen by character count, not drawn width, and only the part
            // before the first tab counts.
            string longestString = seperte.Select(entry => entry.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries)[0]).Where(s => s.Any()).OrderByDescending(n => n.Length).FirstOrDefault();
            if (longestString != null)
            {
                SizeF lsSize = e.Graphics.MeasureString(longestString, SystemFonts.DefaultFont);
                int offset = 10;
                foreach (var entry in seperte)
                {
                    var str = entry.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (str.Any())
                    {
                        e.Graphics.DrawString(str[0].Trim(), SystemFonts.DefaultFont, Brushes.Black, e.Bounds.X + 5, size.Height + offset);
                        if (str.Count() > 1)
                        {
                            e.Graphics.DrawString(str[1].Trim(), SystemFonts.DefaultFont, Brushes.Black, lsSize.Width + 15, size.Height + offset);
                        }
                        offset += 20;
                    }
                }
            }
        }

        /// <summary>
        /// The width is the measured longest line plus 50 and the height is 20 per line plus 40, so
        /// five lines give a height of 140. Empty text gives Size.Empty.
        /// </summary>
        private Size GetSizeOfToolTip(string toolTipText)
        {
            List<string> seperte = toolTipText.Split(new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries).ToList();
            
            string longestString = seperte.Where(s => s.Any()).OrderByDescending(n => n.Length).FirstOrDefault();

            if (longestString == null)
                return new Size();
            using (Graphics g = CreateGraphics())
            {
                return new Size((int)g.MeasureString(longestString, SystemFonts.DefaultFont).Width+50, (int)seperte.Count * 20 + 40);
            }
        }

        /// <summary>
        /// The leave is ignored while the cursor point, shifted by 5 px, still falls inside the
        /// button's Bounds. Otherwise redraw is re-enabled and the tooltip timer is stopped.
        /// </summary>
        private void control_MouseLeave(object sender, EventArgs e)
        {
            TAPictureButton tp = sender as TAPictureButton;
            if (tp != null)
            {
                Point p = tp.PointToClient(Cursor.Position);
                p = new Point(p.X + 5, p.Y + 5);
                if (tp.Bounds.Contains(p))
                    return;
                tp.BlockRedraw = false;
            }
            StopTooltipTimer();
        }

        private void timerTooltip_Tick(object sender, EventArgs e)
        {
            StopTooltipTimer();
        }

        /// <summary>
        /// Does nothing while updates are blocked or when picBut is null. Every tile except picBut
        /// is reset to its selected or plain look and restored to its normal size, and every tile
        /// panel is invalidated.
        /// </summary>
        internal void UpdateHotPictureButtons(TAPictureButton picBut)
        {
            if (blockUpdate) return;
            foreach (Control p in flowLayoutPanel1.Controls)
            {
                if (!(p is Panel) )
                    continue;
                PanelWithBorder panel = p as PanelWithBorder;

                if (picBut == null)
                    continue;

                if (panel != null && panel.Name != picBut.Name )
                {
                    TAPictureButton pic = panel.Tag as TAPictureButton;
                    if (pic != null)
                    {
                        panel.BackColor = pic == selectedInstPicButton ? selColor : backColor;
                        panel.BorderWidth = pic == selectedInstPicButton ? panelBorderWidth : 0f;
                        pic.RestoreButtonMinmized();
                    }
                }
                if (panel != null)
                {
                    panel.Invalidate();
                }
            }
        }

        private void OnHotObjectsWillStay(object sender, HotSpotEventArg e)
        {
        }

        /// <summary>
        /// Only unblocked, non-dragging left clicks count. The tile's data is refreshed from
        /// AccessedDic by its Name before selecting it, and the keyboard returns to tile mode.
        /// </summary>
        private void OnPictureButtonClicked(object sender, EventArgs e)
        {
            if (blockUpdate)
                return;
            TAPictureButton pictureButton = sender as TAPictureButton;
            if ( pictureButton != null && !pictureButton.Dragging && ((MouseEventArgs)e).Button == MouseButtons.Left)
            {
                pictureButton.Tag = AccessedDic[pictureButton.Name];
                this.SelectedInstPicButton = pictureButton;
                TabOnPicButtonEnalbled = true;
            }
        }

        /// <summary>
        /// While BlockRedraw is set, because a tooltip or context menu is showing, the hot look is
        /// kept. Clearing the tip text makes the next enter set fresh text.
        /// </summary>
        private void OnMouseLeaveInstIcon(object sender, EventArgs e)
        {
            TAPictureButton pictureButton = sender as TAPictureButton;
            if (pictureButton != null)
            {
                if (pictureButton.BlockRedraw)
                    return;
                pictureButton.BackColor = pictureButton == selectedInstPicButton ? selColor : backColor;
                PanelWithBorder p = pictureButton.Parent as PanelWithBorder;
                if (p != null)
                {
                    p.BackColor = pictureButton == selectedInstPicButton ? selColor : backColor;
                    p.BorderColor = hotInstPicButton == selectedInstPicButton ? selPanelBorderColor : hotPanelBorderColor;
                    p.BorderWidth = hotInstPicButton == selectedInstPicButton ? panelBorderWidth : 0f;
                }
                toolTip1.SetToolTip(pictureButton, string.Empty);
            }
            mouseInsideInstPic = false;
        }

        /// <summary>
        /// Makes the tile hot and builds its tooltip from AccessedDic. The text is assigned only
        /// when it differs, so an unchanged tip is not reset.
        /// </summary>
        private void OnMouseEnterInstIcon(object sender, EventArgs e)
        {
            if (blockUpdate)
                return;
            TAPictureButton pictureButton = sender as TAPictureButton;
            
           
            if (pictureButton != null)
            {
                HotInstPicButton = pictureButton;
                if (HotInstPicButton != null)
                {
                    INST_ACCESS iA = AccessedDic[HotInstPicButton.Name];
                    string tooltipText = GetToolTipText(iA);
                    if (toolTip1.GetToolTip(HotInstPicButton) != tooltipText)
                        toolTip1.SetToolTip(HotInstPicButton, tooltipText);
                }
            }
            else
            {
                Debug.Assert(false, "Should never be here!");
                return;
            }
            mouseInsideInstPic = true;
        }
        /// <summary>
        /// Remembers the tile for the context menu handlers. A drag without Shift moves every
        /// active hot object by the drag offset: Location (40,30) with DragLocation (10,10) moves
        /// each by (30,20). The dragged tile itself is skipped unless it is named "TaiePicture".
        /// </summary>
        private void OnPicMouseUp(object sender, MouseEventArgs e)
        {
            TAPictureButton pictureButton = sender as TAPictureButton;

            if (pictureButton != null)
            {
                clickedPicButton = pictureButton;
                bool skipSameOne = pictureButton.Name == "TaiePicture";

                if (Control.ModifierKeys != Keys.Shift && pictureButton.Location != pictureButton.DragLocation && !pictureButton.DragLocation.IsEmpty && pictureButton.Dragging)
                {
                    Point offset = new Point(pictureButton.Location.X - pictureButton.DragLocation.X, pictureButton.Location.Y - pictureButton.DragLocation.Y);
                    object[] activeHotObject = pictureButton.GetActiveHotObject();
                    if (activeHotObject == null)
                        return;
                    foreach (object obj in activeHotObject)
                    {
                        if (!skipSameOne && obj.Equals(pictureButton))
                        {
                            continue;
                        }

                        TAPictureButton pB = obj as TAPictureButton;
                        if (pB != null)
                        {
                            pB.Location = new Point(pB.Location.X + offset.X, pB.Location.Y + offset.Y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Connects only when btnConnect is enabled, by selecting the tile and running the same
        /// handler as the button.
        /// </summary>
        private void PbOnDoubleClick(object sender, EventArgs eventArgs)
        {
            TAPictureButton pb = sender as TAPictureButton;
            if (pb != null && btnConnect.Enabled)
            {
                this.SelectedInstPicButton = pb;
                btnConnect_Click(btnConnect, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Scrolls fp so the selected tile's panel shows. A panel above the view scrolls up one
        /// tile height, clamped at Minimum, and one near the top scrolls to the top padding. One
        /// below scrolls by its overflow: with Value 100, Y 300, height 274, padding 0 and view
        /// height 400, Value grows by 174. Past Maximum, Left falls back to Minimum and Right to
        /// Maximum.
        /// </summary>
        private static void EnsureSelectedPanelVisible(FlowLayoutPanel fp, TAPictureButton selectedPic, Keys keyData)
        {
            if (selectedPic == null)
            { return; }
            PanelWithBorder panelHolder = selectedPic.Parent as PanelWithBorder;
            if (panelHolder == null)
                return;
            if (fp.Top <= panelHolder.Top && fp.Left <= panelHolder.Left && fp.Width > panelHolder.Right && fp.Height >= panelHolder.Bottom)
            {//If panel is visible within the flowpanel, then no need to scroll
                return;
            }
            if (panelHolder.Location.Y < 0)
            {
                if (fp.VerticalScroll.Value - selectedPic.Height >= fp.VerticalScroll.Minimum)
                    fp.VerticalScroll.Value -= selectedPic.Height;
                else
                    fp.VerticalScroll.Value = fp.VerticalScroll.Minimum;
            }
            else if (panelHolder.Location.Y < panelHolder.Height)
            {
                fp.VerticalScroll.Value = fp.Padding.Top;
            }
            else if ((panelHolder.Location.Y + panelHolder.Height) > fp.Height)
            {
                if (keyData == Keys.Left)
                {
                    if (fp.VerticalScroll.Value + panelHolder.Location.Y + panelHolder.Height + fp.Padding.Top - fp.Height < fp.VerticalScroll.Maximum)
                        fp.VerticalScroll.Value += panelHolder.Location.Y + panelHolder.Height + fp.Padding.Top - fp.Height;
                    else
                        fp.VerticalScroll.Value = fp.VerticalScroll.Minimum;
                }
                else if (keyData == Keys.Right)
                {
                    if (fp.VerticalScroll.Value + panelHolder.Location.Y + panelHolder.Height + fp.Padding.Top - fp.Height < fp.VerticalScroll.Maximum)
                        fp.VerticalScroll.Value += panelHolder.Location.Y + panelHolder.Height + fp.Padding.Top - fp.Height;
                    else
                        fp.VerticalScroll.Value = fp.VerticalScroll.Maximum;
                }
            }

            fp.Update();
        }

        /// <summary>
        /// Creates the company folder and then the subfolder under the given special folder when
        /// absent, and returns the full path. An empty subfolder name throws.
        /// </summary>
        private static string MakeupFolder(Environment.SpecialFolder enuFolder, string subFolderName)
        {
            if (string.IsNullOrEmpty(subFolderName))
            {
                throw new ArgumentNullException("subFolderName");
            }
            string strAppDataPath = Environment.GetFolderPath(enuFolder);
            strAppDataPath += @"\CalroVex";
            if (!Directory.Exists(strAppDataPath))
                Directory.CreateDirectory(strAppDataPath);
            strAppDataPath = strAppDataPath + @"\" + subFolderName;
            if (!Directory.Exists(strAppDataPath))
                Directory.CreateDirectory(strAppDataPath);
            return strAppDataPath;
        }

        /// <summary>
        /// The timer is stopped while the tiles are replaced so no tick walks the controls
        /// mid-rebuild. Resetting the counter restarts the 20-tick grace period and the 30-tick
        /// slowdown.
        /// </summary>
        public void InitialHotObjectsForPictureBox()
        {
            timerRefresh.Enabled = false;
            BuildInstrumentPictures(false);
            EnsureSelectedPanelVisible(flowLayoutPanel1, SelectedInstPicButton, Keys.Right);
            timerCount = 0;
            timerRefresh.Enabled = true;
        }

        /// <summary>
        /// Clears the tiles and, when AccessedDic is empty, reloads it from accessedPath. It then
        /// adds one tile per supported entry in serial order, selects the last accessed instrument
        /// and appends the spacer. Any exception is shown in a message box, and the buttons created
        /// so far are returned.
        /// </summary>
        internal List<TAPictureButton> BuildInstrumentPictures(bool favoriteOnly)
        {
            instPopupImages = new List<TAPictureButton>();

            flowLayoutPanel1.Controls.Clear();
            try
            {
                if (AccessedDic.Count == 0)
                {
                    if (File.Exists(accessedPath))
                    {
                        DictionarySr<string, INST_ACCESS> xX = Program.DeserializeXmlFileToObject<DictionarySr<string, INST_ACCESS>>(accessedPath);
                        foreach (KeyValuePair<string, INST_ACCESS> keyValuePair in xX)
                        {
                            INST_ACCESS iAx = xX[keyValuePair.Key];
                            // Loaded entries start as never heard, so Connect stays disabled for
                            // remote instruments until a reply arrives.
                            iAx.connected = DateTime.MinValue;
                            AccessedDic[keyValuePair.Key] = iAx;
                        }
                    }
                }

                if (AccessedDic.Count == 0)
                    return instPopupImages;

                // Drops any form-level control named after an accessed serial, so tiles exist only
                // inside the flow panel.
                foreach (var entry in AccessedDic)
                {
                    if (this.Controls.ContainsKey(entry.Key))
                        this.Controls.Remove(this.Controls[entry.Key]);
                }

                int index = 0;
                string lastAccessedInstrument = LastAccessedInstSerial;
                
                List<KeyValuePair<string, INST_ACCESS>> temp1 = AccessedDic.ToList();
                DictionarySr<string, INST_ACCESS> accessedDicClone = new DictionarySr<string, INST_ACCESS>();


                // The sorted copy fixes the tile order and the tab indexes by serial number,
                // independent of dictionary order.
                temp1 = temp1.OrderBy(o => o.Value.instSerialNo).ToList();
                foreach (KeyValuePair<string, INST_ACCESS> kp in temp1)
                {
                    accessedDicClone.Add(kp.Key, kp.Value);
                }

                foreach (KeyValuePair<string, INST_ACCESS> entry in accessedDicClone)
                {
                    if (IsInstrumentTypeSupported(entry.Value.type))
                    {
                        Panel a = this.CreatePicPanel(szMax, szMax, index++, entry.Value,szMin);
                        flowLayoutPanel1.Controls.Add(a);

                        instPopupImages.Add(a.Tag as TAPictureButton);
                        if (lastAccessedInstrument == entry.Key)
                        {
                            this.SelectedInstPicButton = a.Tag as TAPictureButton;
                        }
                    }
                }
                AppendBlankPanelAtEnd(flowLayoutPanel1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return instPopupImages;
        }

        /// <summary>
        /// Removing and re-adding the spacer puts it last. Both steps are posted to the UI thread
        /// when called from the refresh task, while the width is set on the calling thread.
        /// </summary>
        private void AppendBlankPanelAtEnd(FlowLayoutPanel flowPanel)
        {
            if (flowLayoutPanel1.InvokeRequired)
            {
                flowLayoutPanel1.BeginInvoke(new MethodInvoker(() =>flowPanel.Controls.Remove(emptyPanel)));
            }
            else
                flowPanel.Controls.Remove(emptyPanel);
            emptyPanel.Width = flowPanel.Width - 30;
            if (flowLayoutPanel1.InvokeRequired)
            {
                flowLayoutPanel1.BeginInvoke(new MethodInvoker(() => flowPanel.Controls.Add(emptyPanel)));
            }
            else
            {
                flowPanel.Controls.Add(emptyPanel);
            }
        }

        /// <summary>
        /// The panel is named by serial and sized icon plus (10, 50), so a 224 icon gives 234x274.
        /// Local entries always show PermanentOffline. CreateInstrumentPB fills the panel and
        /// stores the button in panel.Tag.
        /// </summary>
        private Panel CreatePicPanel(Size sz, Size szMaxIn, int index, INST_ACCESS iA, Size szMinIn)
        {
            BackGroundTypeEnum backImg = GetBackImage(iA);
            if (iA.dotIP == "localhost")
            {
                backImg = BackGroundTypeEnum.PermanentOffline;
            }
            Bitmap instImg = ConnectionHelper.GetInstrumentImage(iA.type, iA.nAccy);

            PanelWithBorder panel = new PanelWithBorder()
            {
                Name = iA.instSerialNo,
                Size = new Size(szMaxIn.Width + 10, szMaxIn.Height + 50),
                BackColor = backColor,
                Padding = panelPadding,
                BorderColor = hotPanelBorderColor,
                BorderWidth = 0f,
            };
            panel.MouseDoubleClick += PanelOnMouseDoubleClick;
            CreateInstrumentPB(panel, index, iA, InstrumentPopup, backImg, instImg, new Point(0, 0), sz, szMaxIn, szMinIn, TitleLocations.bottom, new Point(0, 0));
            return panel;
        }

        private void PanelOnMouseDoubleClick(object sender, MouseEventArgs mouseEventArgs)
        {
            PanelWithBorder panel = sender as PanelWithBorder;
            if (panel != null && panel.Tag is TAPictureButton)
            {
                TAPictureButton pp = panel.Tag as TAPictureButton;
                this.PbOnDoubleClick(pp, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps status to a background: offline and editable gives Unknown, offline otherwise gives
        /// Disconnected, online and unheld gives Available, and held by a master PC gives
        /// ConnectedAlready.
        /// </summary>
        private BackGroundTypeEnum GetBackImage(INST_ACCESS iA)
        {
            BackGroundTypeEnum backImg;
            if (iA.offline)
            {
                if (iA.editable)
                {
                    backImg = BackGroundTypeEnum.Unknown;
                }
                else
                {
                    backImg = BackGroundTypeEnum.Disconnected;
                }
            }
            else if (String.IsNullOrEmpty(iA.masterPC))
            {
                backImg = BackGroundTypeEnum.Available;
            }
            else
            {
                backImg = BackGroundTypeEnum.ConnectedAlready;
            }
            return backImg;
        }

        /// <summary>
        /// Returns true when the reverse-resolved host name's first label matches this machine's
        /// name, ignoring case. Input without a dot is rejected, and results are cached per IP. DNS
        /// failures propagate as exceptions.
        /// </summary>
        private bool IsMyDotIP(string dotIP)
        {
            if (dotIP == null)
            {
                return false;
            }

            if (!dotIP.Contains('.'))
                return false;

            //This is really slow...
            string inPCName;
            if (!IPvsPCNameDic.TryGetValue(dotIP, out inPCName))
            {
                IPHostEntry pcc = Dns.GetHostEntry(dotIP);
                inPCName = pcc.HostName.Split('.')[0].ToLower();
                IPvsPCNameDic[dotIP] = inPCName;
            }

            return inPCName == Environment.MachineName.ToLower();

        }

        /// <summary>
        /// LastAccess.Txt sits next to the access list with the same prefix. Its text is split on
        /// ';' and the fourth field is the serial, so "a;b;c;SN123" gives "SN123". With fewer than
        /// four fields the whole text is returned.
        /// </summary>
        private string GetLastAccessedInstrumentSerialFromFile()
        {
            if (accessedPath == null) return "";
            string lastAccessedInstrumentSerial = "";
            string lastInstrumentAccessedFile = accessedPath.Replace("AccessList.xml", "LastAccess.Txt");
            if (File.Exists(lastInstrumentAccessedFile))
            {
                using (TextReader tr = new StreamReader(lastInstrumentAccessedFile))
                {
                    lastAccessedInstrumentSerial = tr.ReadToEnd();
                    tr.Close();
                    var lastAccessArr = lastAccessedInstrumentSerial.Split(';');
                    if(lastAccessArr.Length > 3)
                    {
                        lastAccessedInstrumentSerial = lastAccessArr[3];
                    }
                }
            }
            return lastAccessedInstrumentSerial;
        }

        /// <summary>
        /// Needs a PanelWithBorder parent whose Tag already holds its button, and returns null for
        /// any other parent. '@' is trimmed from both ends and '&amp;' doubled so it shows
        /// literally. The label sits below the icon and its height is the panel height minus szMax,
        /// 274 - 224 = 50.
        /// </summary>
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
                text = text.Replace("&", "&&");
            PanelWithBorder panel = parent as PanelWithBorder;
            if (panel != null)
            {
                TAPictureButton pb = panel.Tag as TAPictureButton;
                if (pb == null)
                {
                    Debug.Assert(false);
                    return null;
                }
                Label lb = new Label
                {
                    AutoSize = false,
                    Font = new Font(ft, 8.25f, FontStyle.Regular),
                    ForeColor = Color.Black,
                    BackColor = Color.Transparent,
                    Name = "embeddedLabel",
                    TextAlign = ContentAlignment.MiddleCenter,
                    Visible = pb.TitleAlwaysOn,
                    Margin = new System.Windows.Forms.Padding(5, 0, 5, 0),
                    Text = text,
                    Tag = pb,
                    Location = new Point(0, szMax.Height + 5),
                    Size = new Size(panel.Width, panel.Height - szMax.Height),
                    Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
                };
                panel.Controls.Add(lb);
                return lb;
            }
            return null;
        }

        /// <summary>
        /// Forwards a double-click on a tile's caption to the tile's own double-click handler.
        /// </summary>
        private void RetLabelOnMouseDoubleClick(object sender, MouseEventArgs mouseEventArgs)
        {
            Label retLabel = sender as Label;
            if (retLabel != null && retLabel.Parent is Panel)
            {
                    PanelWithBorder panel = retLabel.Parent as PanelWithBorder;
                if (panel != null)
                {
                    TAPictureButton pb = panel.Tag as TAPictureButton;
                    if (pb != null)
                        this.PbOnDoubleClick(pb, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Treats the top-left pixel's color as the background and makes it transparent in the
        /// given bitmap, which is then returned.
        /// </summary>
        private Bitmap MakeBitmapTransparent(Bitmap image)
        {
            if (image == null) return null;
            image.MakeTransparent((Color)image.GetPixel(0, 0));
            return image;
        }

        /// <summary>
        /// Builds the tile's picture button. Remote instruments start as Private until the first
        /// refresh sets their real background. Name must equal the serial, because AccessedDic
        /// lookups and the panel Name use it. panel.Tag is set before CreateInstrumentLabel, which
        /// reads it.
        /// </summary>
        private void CreateInstrumentPB(Control panel, int index, INST_ACCESS iA, ContextMenuStrip ctxMenu, BackGroundTypeEnum backImage, Bitmap instImage, Point location, Size sz, Size szMaxIn, Size szMinIn,
            TitleLocations tl, Point tlOffset)
        {
            if (panel == null)
            {
                throw new ArgumentNullException("panel");
            }
            TAPictureButton p = new TAPictureButton()
            {
                ActivatedHotKey = "",
                AllowDragToNewPosition = false,
                BackColor = panel.BackColor,
                backBrush = new SolidBrush(backColor),
                focusedBrush = new SolidBrush(focusColor),
                selectedBrush = new SolidBrush(selColor),
                BackGroundType = iA.dotIP == "localhost"? backImage:BackGroundTypeEnum.Private,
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
            p.MouseEnterHotSpot += OnHotObjectsWillStay;
            p.MouseLeave += OnMouseLeaveInstIcon;
            p.MouseEnter += OnMouseEnterInstIcon;
            p.Click += OnPictureButtonClicked;
            p.MouseUp += OnPicMouseUp;
            p.DoubleClick += PbOnDoubleClick;
            
            panel.Tag = p;
            p.EmbeddedLabel = CreateInstrumentLabel(panel, iA.name + " @" + iA.location, panel.Font.FontFamily);
            p.EmbeddedLabel.MouseDoubleClick += RetLabelOnMouseDoubleClick;
            p.EmbeddedLabel.MouseClick += EmbeddedLabel_MouseClick;
            panel.Controls.Add(p.EmbeddedLabel);
        }

        private void EmbeddedLabel_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Fills the localized tooltip format with ten values in order: name, serial, type,
        /// version, IP, ":port" or nothing when the port is 0, temperature, unit, status or the
        /// Offline text, and holder. A status "State.Running" shows "Running". The type checks run
        /// in sequence, so the last group that matches supplies the type text.
        /// </summary>
        private string GetToolTipText(INST_ACCESS iA)
        {
            var instStatusDescription = String.IsNullOrEmpty(iA.instStatus) ? string.Empty : 
                iA.instStatus.LastIndexOf('.') > 0 ? iA.instStatus.Substring(iA.instStatus.LastIndexOf('.') + 1) : iA.instStatus;

            toolTip1.ToolTipTitle = Resources.InstrumentVeiw_GetToolTipText_Instrument_Information;
            var tooltipformat = Resources.InstrumentVeiw_GetToolTipText_;
            var mst = String.Empty;
            string instType = null;
            if ((iA.InstTypeName.Contains("DSC250") || iA.InstTypeName.Contains("DSC25") || iA.InstTypeName.Contains("DSC2500") || iA.InstTypeName.Contains("DSC25P") || iA.InstTypeName.Contains("DSC250M") || iA.InstTypeName.Contains("DSC25M") || iA.InstTypeName.Contains("DSC2500M")) || iA.InstTypeName.Contains("X3DSC"))
            {
                instType = Resources.DSC;
            }
            if ((iA.InstTypeName.Contains("TGA550") || iA.InstTypeName.Contains("TGA5500")) || iA.InstTypeName.Contains("TGA55"))
            {
                instType = Resources.TGA;
            }
            if ((iA.InstTypeName.Contains("SDT650") || iA.InstTypeName.Contains("SDT650LT")) || iA.InstTypeName.Contains("SDT65"))
            {
                instType = Resources.SDT;
            }
            mst = String.Format(tooltipformat, new object[]
            {
                iA.name,
                iA.instSerialNo,
                instType??iA.InstTypeName,
                iA.instVersion,
                iA.dotIP,
                iA.portNo == 0 ? "" : ":" + iA.portNo.ToString(CultureInfo.InvariantCulture),
                iA.temperature,
                iA.tempUnit,
                iA.offline ? Resources.Offline : instStatusDescription,
                iA.type.Contains("Mercury")?iA.masterUserName + "@" + iA.masterMachineName:getMasterNameByIP(iA.masterPC)
            });
            return mst;
        }

        /// <summary>
        /// After 20 seconds without a reply, a direct probe is started in the background unless the
        /// entry is already offline. Offline is reported only after 30 seconds. An entry heard 25
        /// seconds ago is probed but still online, and a never-heard entry counts as offline.
        /// </summary>
        public bool IsInstrumentOffline(INST_ACCESS iA)
        {
            double timeDiff = (DateTime.Now - iA.connected).TotalSeconds;
            if (timeDiff > 20 && !iA.offline)
            {
                Task.Factory.StartNew(() =>
                {

                    string newTargetIP = iA.dotIP;
                    if (iA.dotIP.Contains(":"))
                        newTargetIP = iA.dotIP.Split(':')[0];

                    UDPMessageListener.SendQueryByInstrumentIpDirect(newTargetIP);
                });
            }
            if (timeDiff < 30)
                return false;
            return true;
        }

        /// <summary>
        /// Lets GetReverseDns run Dns.GetHostEntry asynchronously and wait on it with a timeout.
        /// </summary>
        private delegate IPHostEntry GetHostEntryHandler(string ip);

        /// <summary>
        /// Always finishes on the UI thread. The entry is rebuilt from fresh data or kept as is,
        /// keeping the editable flag and recomputing offline. If the IP or port changed, the list
        /// is saved and the shortcut is recreated. With no data after 20 ticks the tile is drawn as
        /// disconnected.
        /// </summary>
        private void UpdateInstAccessInfo(TAPictureButton pctButton, INSTRUMENT_DATA instInfo)
        {
            if (blockUpdate) return;
            if (pctButton.InvokeRequired)
            {
                pctButton.BeginInvoke(new MethodInvoker(() => UpdateInstAccessInfo(pctButton, instInfo)));
                return;
            }
            INST_ACCESS existIA;
            if (AccessedDic.TryGetValue(pctButton.Name, out existIA))
            {
                INST_ACCESS newIA = instInfo != null ? INST_ACCESS.GetInstAccess(instInfo) : existIA;
                newIA.editable = existIA.editable;
                newIA.offline = IsInstrumentOffline(newIA);
                if(AccessedDic.ContainsKey(pctButton.Name))
                    AccessedDic[pctButton.Name] = newIA;
                if (newIA.dotIP != existIA.dotIP || newIA.portNo != existIA.portNo)
                {
                    Program.SerializeObjectToXmlFile(accessedPath, AccessedDic);
                    ConnectionHelper.CreateShortcut(newIA, true, false);
                }
                if (instInfo == null && timerCount>20)
                    pctButton.BackGroundType = BackGroundTypeEnum.Disconnected;
                else
                    pctButton.BackGroundType = GetBackImage(newIA);
                if (pctButton == SelectedInstPicButton)
                    UpdateConnectButtonStatus(newIA);
                pctButton.Tag = newIA;
                pctButton.Title = newIA.name + " @" + newIA.location;
                
            }
        }

        /// <summary>
        /// Raising closing stops the background loops. The access list is saved only when the
        /// dialog is accepted.
        /// </summary>
        private void InstrumentVeiw_FormClosing(object sender, FormClosingEventArgs e)
        {
            closing = true;
            timerRefresh.Enabled = false;
            if(DialogResult == DialogResult.OK)
                Program.SerializeObjectToXmlFile(accessedPath, AccessedDic);
        }

        /// <summary>
        /// Replaces toolTip1 with a fresh instance that copies the listed timing settings, and
        /// moves the Popup subscription over before the old one is disposed. Tip texts set on the
        /// old instance are lost, and OnMouseEnterInstIcon assigns them again on the next enter.
        /// </summary>
        internal void RecreateToolTip()
        {
            ToolTip tmp = new ToolTip
            {
                AutoPopDelay = toolTip1.AutoPopDelay,
                AutomaticDelay = toolTip1.AutomaticDelay,
                InitialDelay = toolTip1.InitialDelay,
                ReshowDelay = toolTip1.ReshowDelay,
                ShowAlways = toolTip1.ShowAlways,
                UseAnimation = toolTip1.UseAnimation,
                UseFading = toolTip1.UseFading,
                Active = true
            };
            toolTip1.Popup -= toolTip1_Popup;
            toolTip1.Dispose();
            toolTip1 = tmp;
            toolTip1.Popup += toolTip1_Popup;
        }

        /// <summary>
        /// Ends the tooltip session started in toolTip1_Popup. It unfreezes the tile, stops the
        /// timer and unhooks the MouseLeave handler added there.
        /// </summary>
        private void StopTooltipTimer()
        {
            if (this.TooltipAssociatedControl is TAPictureButton)
                (this.TooltipAssociatedControl as TAPictureButton).BlockRedraw = false;
            timerTooltip.Stop();
            this.TooltipAssociatedControl.MouseLeave -= control_MouseLeave;
        }

        /// <summary>
        /// An empty input returns "" and IPv6 is returned as given. An IPv4 address is pinged with
        /// a 20 ms timeout and, if it answers, resolved through a PTR lookup. Any failure,
        /// including a parse error, returns the input unchanged.
        /// </summary>
        private string getMasterNameByIP(string masterIP)
        {
            if (String.IsNullOrEmpty(masterIP))
                return "";
            try
            {
                IPAddress hostIP = IPAddress.Parse(masterIP);
                if (hostIP.AddressFamily == AddressFamily.InterNetworkV6)
                    return masterIP;
                using (Ping pingSender = new Ping())
                {
                    PingOptions options = new PingOptions();

                    // Use the default Ttl value which is 128, 
                    // but change the fragmentation behavior.
                    options.DontFragment = true;

                    // Create a buffer of 32 bytes of data to be transmitted.
                    string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
                    byte[] buffer = Encoding.ASCII.GetBytes(data);
                    int timeout = 20;
                    PingReply reply = pingSender.Send(masterIP, timeout, buffer, options);
                    if (reply.Status == IPStatus.Success)
                    {
                        string str = ReverseIPLookup(IPAddress.Parse(masterIP));
                        if (str == null)
                            return masterIP;
                        return str;
                    }
                }
            }
            catch
            {
            }
            return masterIP;
        }
        #region --------------------P/Invoke Declarations (suspect)---------------------
        /// <summary>
        /// Managed view of the leading fields of a native DNS record. pNext chains the records, and
        /// pNameHost points to the host name of a PTR answer.
        /// </summary>
        private struct DnsRecordPtr
        {
            public IntPtr pNext;
            public String pName;
            public Int16 wType;
            public Int16 wDataLength;
            public Int32 flags;
            public Int32 dwTtl;
            public Int32 dwReserved;
            public IntPtr pNameHost;
        }

        /// <summary>
        /// Converts a given IP to an ARPA record and then queries the DNS server for the
        /// host name associated with that IP.
        /// </summary>
        /// <param name="ipAddress">IP Address to get the host name for</param>
        /// <returns>the host name for a given IP address</returns>
        public static string ReverseIPLookup(IPAddress ipAddress)
        {
            if (ipAddress.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                throw new ArgumentException("IP address is not IPv4.", "ipAddress");

            // Since IPv4 addresses are 32-bits spread across 4 bytes we
            // must combine all 4 using a . delimiter and reverse the order
            string addr = string.Join(".", ipAddress.GetAddressBytes().Reverse().Select(b => b.ToString()));

            // Reverse Lookup, such as getnameinfo, gethostbyaddr and 
            // gethostbyaddr_r, uses the IN-ADDR.ARPA domain. First the 
            // four octets of the IPv4 address are reversed, followed 
            // by .IN-ADDR.ARPA to make the name appear look like a 
            // fully qualified domain name.
            addr += ".in-addr.arpa";
            return DnsGetPtrRecord(addr);
        }
        /// <summary>
        /// Given a domain this will attempt to get assigned PTR record. The name
        /// must already be an ARPA record. This will not convert.
        /// </summary>
        /// <param name="domain">The ARPA record to look for, must be already an ARPA record</param>
        /// <returns>The results of the query, NULL if domain not found</returns>
        /// <exception cref="Win32Exception"></exception>
        private static string DnsGetPtrRecord(String domain)
        {
            // The record type is compared with each returned record, and the not-found status
            // returns null instead of throwing.
            const Int16 PTR = 12;
            const Int32 FREE = 1;
            const Int32 ERROR_NAME_NOT_FOUND = 9003;
            IntPtr ptrRecords = IntPtr.Zero;

            try // release ptr records in the finally block
            {
                // Any other nonzero status throws Win32Exception. The first PTR record's host name
                // is returned, and the finally block frees the list on every path.
                Int32 err = DnsQuery(domain, PTR, 0x00000000, IntPtr.Zero, ref ptrRecords, IntPtr.Zero);
                if (err == ERROR_NAME_NOT_FOUND)
                    return null;
                if (err != 0)
                    throw new Win32Exception(err);

                DnsRecordPtr ptrRecord;
                for (var pointer = ptrRecords; pointer != IntPtr.Zero; pointer = ptrRecord.pNext)
                {
                    ptrRecord = (DnsRecordPtr)Marshal.PtrToStructure(pointer, typeof(DnsRecordPtr));
                    if (ptrRecord.wType == PTR) // Just to make sure no error values, like record not found
                        return Marshal.PtrToStringUni(ptrRecord.pNameHost);
                }

                return null;
            }
            finally
            {
                if (ptrRecords != IntPtr.Zero) DnsRecordListFree(ptrRecords, FREE);
            }
        }
        #endregion
        /// <summary>
        /// Runs Dns.GetHostEntry on a delegate thread and waits up to timeout milliseconds. On
        /// success it returns the short host name before the first dot. A timeout or exception
        /// returns the IP itself.
        /// </summary>
        public string GetReverseDns(string ip, int timeout)
        {
            try
            {
                GetHostEntryHandler callback = Dns.GetHostEntry;
                IAsyncResult result = callback.BeginInvoke(ip, null, null);
                if (result.AsyncWaitHandle.WaitOne(timeout, false))
                {
                    return callback.EndInvoke(result).HostName.Split(new char[] { '.' })[0];
                }
                return ip;
            }
            catch (Exception)
            {
                return ip;
            }
        }

        /// <summary>
        /// Clears the dictionary, list and tiles, then saves the empty dictionary before
        /// rebuilding. The rebuild reloads that empty file, so no tiles appear.
        /// </summary>
        private void removeAllBtn_Click(object sender, EventArgs e)
        {
            AccessedDic.Clear();
            listView1.Items.Clear();
            flowLayoutPanel1.Controls.Clear();
            Program.SerializeObjectToXmlFile(accessedPath, AccessedDic);
            BuildInstrumentPictures(false);
        }
        /// <summary>
        /// Each language item carries its culture name in Tag, and items without one are ignored.
        /// The form and the popup menu are relocalized separately because the menu is not among the
        /// form's Controls.
        /// </summary>
        private void LocalLanguageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem ti = sender as ToolStripMenuItem;
            
            if (ti == null || string.IsNullOrEmpty(ti.Tag as string))
                return;
            ChangeLanguage(ti, this);
            ChangeLanguage(ti, InstrumentPopup);
        }

        private void ChangeLanguage(ToolStripMenuItem selMenuItem, Control ctrl)
        {
            var languageId = selMenuItem.Tag as string;
            ChangeLanguage(languageId, ctrl);
        }

        /// <summary>
        /// Switches and saves the UI culture only when it differs from the current one, and
        /// reapplies the form's own resources. The popup gets resources by item Name. Other
        /// controls are walked recursively, skipping every FlowLayoutPanel, which includes
        /// pnlPrompt with its label and sort combo.
        /// </summary>
        private void ChangeLanguage(string languageId, Control ctrl)
        {
            if (ctrl == null)
                return;
            var cdd = Resources.ResourceManager.GetString(languageId.Replace('-', '_'));
            var controls = ctrl.Controls;
            if (Thread.CurrentThread.CurrentUICulture.Name != languageId)
            {
                CultureInfo ci = CultureInfo.CreateSpecificCulture(languageId);
                CultureInfo.DefaultThreadCurrentUICulture = ci;
                Thread.CurrentThread.CurrentUICulture = ci;
                Settings.Default.LanguageID = languageId;
                Settings.Default.Save();
                ComponentResourceManager resources = new ComponentResourceManager(typeof(InstrumentVeiw));
                resources.ApplyResources(this, "$this");
            }
            // Reassigning the current tile repaints it and refreshes Connect after the
            // relocalization.
            SelectedInstPicButton = selectedInstPicButton;
            if (ctrl is ContextMenuStrip)
            {
                ComponentResourceManager resources = new ComponentResourceManager(typeof(InstrumentVeiw));
                foreach (ToolStripItem control in InstrumentPopup.Items)
                {
                    resources.ApplyResources(control, control.Name);
                }
            }
            else
            {
                foreach (Control item in controls)
                {
                    if (item is FlowLayoutPanel)
                        continue;
                    if (item.Controls.Count > 0)
                        ChangeLanguage(languageId, item);
                    else
                    {
                        ComponentResourceManager resources = new ComponentResourceManager(typeof(InstrumentVeiw));
                        resources.ApplyResources(item, item.Name, new CultureInfo(languageId));
                    }
                }
            }
        }

        /// <summary>
        /// " Any Type" removes the filter, and any other choice becomes the internal type code. The
        /// type is queried at once, the tiles are rebuilt with fast polling, the choice is saved,
        /// and direct probes are allowed once more.
        /// </summary>
        private void comboBoxSort_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(comboBoxSort.SelectedItem.ToString() == " Any Type")
                ConnectionHelper.dispFilter = null;
            else
                ConnectionHelper.dispFilter = GetInternalStringTypeFromLocalized();
            ConnectionHelper.QueryInstrumentType(GetLazyInstrumentStringFromComboText());
            flowLayoutPanel1.Controls.Clear();
            flowLayoutPanel1.Update();
            InitialHotObjectsForPictureBox();
            timerRefresh.Interval = 500;
            Properties.Settings.Default.SortModule = comboBoxSort.SelectedItem.ToString();
            Properties.Settings.Default.Save();

            attemptedUnheardOnce = false;
        }
        /// <summary>
        /// Maps the localized sort choice to the type code sent in discovery queries, for example
        /// the DiscoveryDSC text becomes "NGDSC". Choices not listed return "".
        /// </summary>
        private string GetLazyInstrumentStringFromComboText()
        {
            string selectedTxt = comboBoxSort.SelectedItem.ToString();
            string selectedInstType = "";
            if (selectedTxt == Resources.DiscoveryDSC)
                selectedInstType = "NGDSC";
            else if (selectedTxt == Resources.DiscoveryTGA)
                selectedInstType = "NGTGA";
            else if (selectedTxt == Resources.DiscoverySA)
                selectedInstType = "NGSA";
            else if (selectedTxt == Resources.DiscoverySDT)
                selectedInstType = "NGSDT";
            else if (selectedTxt == Resources.DiscoveryTMA)
                selectedInstType = "NGTMA";
            else if (selectedTxt == Resources.HPTGA75)
                selectedInstType = "HPTGA75";
            else if (selectedTxt == Resources.HPTGA750)
                selectedInstType = "HPTGA750";

            return selectedInstType;
        }
        /// <summary>
        /// Maps the localized choice to the code used as dispFilter. It covers more types than
        /// GetLazyInstrumentStringFromComboText and falls back to the displayed text itself. " Any
        /// Type" clears dispFilter and returns "".
        /// </summary>
        private string GetInternalStringTypeFromLocalized()
        {
            string selectedTxt = comboBoxSort.SelectedItem.ToString();
            string selectedInstType = "";
            if(selectedTxt == " Any Type")
                ConnectionHelper.dispFilter = null;
            else
            {
                if (selectedTxt == Resources.DiscoveryDSC)
                    selectedInstType = "NGDSC";
                else if (selectedTxt == Resources.DiscoveryTGA)
                    selectedInstType = "NGTGA";
                else if (selectedTxt == Resources.DiscoverySA)
                    selectedInstType = "NGSA";
                else if (selectedTxt == Resources.DiscoverySDT)
                    selectedInstType = "NGSDT";
                else if (selectedTxt == Resources.DiscoveryDMA)
                    selectedInstType = "NGDMA";
                else if (selectedTxt == Resources.DiscoveryTMA)
                    selectedInstType = "NGTMA";
                else if (selectedTxt == Resources.DiscoveryHR1)
                    selectedInstType = "DHR1";
                else if (selectedTxt == Resources.DiscoveryHR2)
                    selectedInstType = "DHR2";
                else if (selectedTxt == Resources.DiscoveryHR3)
                    selectedInstType = "DHR3";
                else if (selectedTxt == Resources.DiscoveryHR10)
                    selectedInstType = "HR10";
                else if (selectedTxt == Resources.DiscoveryHR20)
                    selectedInstType = "HR20";
                else if (selectedTxt == Resources.DiscoveryHR30)
                    selectedInstType = "HR30";
                else if (selectedTxt == Resources.HPTGA75)
                    selectedInstType = "HPTGA75";
                else if (selectedTxt == Resources.HPTGA750)
                    selectedInstType = "HPTGA750";
                else
                    selectedInstType = selectedTxt;
            }
            return selectedInstType;
        }
    }
}
