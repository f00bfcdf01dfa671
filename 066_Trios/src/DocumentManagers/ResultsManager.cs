/*
 * Builds the docked Results pane around a navigation bar whose panes are kept or removed in the
 * constructor. The choice depends on whether the current instrument acts as a navigation provider
 * and which contexts it asks to show. Data files and experiments each get their own tree, model
 * and selection lists. The constructor then wires settings, the active results list, application
 * events, idle processing and request registration, so the instance reacts to application-wide
 * events from the moment it is built. Requests for the "ResultsManager" facility can switch the
 * selected pane, and toolbar buttons forward their Tag string as a command to the application.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.NavigationBar;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using RequestCenter;
using TANotificationCenter;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TriosScripting.DebugUI;
using CalroVex.CommonComponents.UI;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Trios.Bqr;
using Trios.Properties;
using Trios.Reports.Classes.Helpers;

#endregion Using Directives

namespace Trios.DocumentManagers
{
    public partial class ResultsManager : DockCntrlBase, IDocumentManager, ICmdConsumerExtended, IRequestHandler
    {
        /// <summary>
        /// Kept per tree: one list for the data tree and one for the experiments tree. Being
        /// readonly, each list is cleared and refilled in place rather than replaced.
        /// </summary>
        private readonly List<SelectedItem> _expandedSelectedItemsData = new List<SelectedItem>();
        private readonly List<SelectedItem> _expandedSelectedItemsExperiments = new List<SelectedItem>();

        /// <summary>
        /// Model data storing file and experiment information.
        /// </summary>
        private readonly ResultsManagerModel _modelData = new ResultsManagerModel();
        /// <summary>
        /// Model data storing file and experiment information.
        /// </summary>
        private readonly ResultsManagerModel _modelExperiments = new ResultsManagerModel();
        /// <summary>
        /// Set only in the constructor, where it is created with this manager and then offered to
        /// the documents manager if it has an active file.
        /// </summary>
        private readonly ResultsListDoc _activeResultsListDoc;
        /// <summary>
        /// Selection lists follow the same per-tree split as the expanded-item lists above, so the
        /// two trees never share selection state.
        /// </summary>
        private readonly List<SelectedItem> _selectedItemsData = new List<SelectedItem>();
        private readonly List<SelectedItem> _selectedItemsExperiments = new List<SelectedItem>();

        /// <summary>
        /// Created in the constructor from application preferences and the caller's defaults; every
        /// property change is routed to theApp_PropertiesChanged.
        /// </summary>
        private readonly ResultsManagerSettings _settings;
        private readonly ResultsDocTemplateUiHelper _documentTemplateHelper = new ResultsDocTemplateUiHelper();
        /// <summary>
        /// Built by a field initializer, which runs before the constructor body, so the application
        /// instance and its Guardian must already exist when this pane is constructed.
        /// </summary>
        private readonly ReportMenuHelper _reportMenuHelper = new ReportMenuHelper(EuphylliaAppWrap.Instance.Guardian);
        private readonly Dictionary<string, IAppDoc> _lastSelectedDocument = new Dictionary<string, IAppDoc>();

        private bool _zonesSelected = false;
        private ScriptManager _scriptManagerPane = null;

        /// <summary>
        /// Keep track of whether the UI is enabled or disabled so it can be restored.
        /// </summary>
        private bool _previousEnabledState = true;

        /// <summary>
        /// Passed to the base constructor as this pane's key.
        /// </summary>
        public const string Key = "Results";
        private const ParameterInformationExportMode ExportMode = ParameterInformationExportMode.DisplayName;

        private const bool ChangeSelectionOnDocChangedEvent = true;
        /// <summary>
        /// HandleRequest declines any request whose Facility is not exactly this string.
        /// </summary>
        private const string ResultsManagerMenuMarker = "ResultsManager";

        /// <summary>
        /// Key names for file-export options: one group key, then sub-keys per export format and
        /// option.
        /// </summary>
        private const string FileExportKey = "FileExport";
        private const string FileExportXmlSchemaSubKey = "XmlSchema";
        private const string FileExportTextIncludeHiddenPointsSubKey = "TextIncludeHiddenPoints";
        private const string FileExportTextIncludeParametersSubKey = "TextIncludeParameters";
        private const string FileExportTextIncludeAnalysesSubKey = "TextIncludeAnalyses";
        private const string FileExportExcelIncludeHiddenPointsSubKey = "ExcelIncludeHiddenPoints";
        private const string FileExportExcelIncludeParametersSubKey = "ExcelIncludeParameters";
        private const string FileExportExcelIncludeAnalysesSubKey = "ExcelIncludeAnalyses";
        private const string FileExportXmlIncludeHiddenPointsSubKey = "XmlIncludeHiddenPoints";
        private const string ToggleProcedureMode = "ToggleProcedureMode";
        private const int MaxDocsLeaveOpen = 5;

        private readonly List<Guid> _docIdListOfActive = new List<Guid>();

        private BqrMethodDocumentManager bqrMethodDocumentManager;
        private string[] _calFileList;
        private string _calTransformation;
        /// <summary>
        /// Exposed read-only through IgnoreDocChange.
        /// </summary>
        private bool _ignoreDocChange;
        private bool _ignoreNavBarChange;
        private bool _dontRegisterLastSelectedDoc;
        private ScriptStatusView scriptStatusView = null;
        /// <summary>
        /// Designer component container.
        /// </summary>
        private IContainer components = null;

        private NodeStateIcon stateIcon;
        private NodeStateIcon saveIcon;
        private NodeTextBox name;
        /// <summary>
        /// The "New" node controls belong to the experiments tree; the constructor detaches them
        /// when that pane is owner-drawn.
        /// </summary>
        private NodeStateIcon stateIconNew;
        private NodeStateIcon saveIconNew;
        private NodeTextBox nameNew;
        private ToolStripContainer toolStripContainer1;
        private ToolStripNoDrag toolStripExperiments;
        private ToolStripNoDrag toolStripData;
        private ToolStripNoDrag toolStripGeometries;
        private ToolStripNoDrag toolStripScript;
        private ToolStripButton fileToGraphButton;
        private TreeViewAdv treeData;
        private TreeViewAdv treeExperiments;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem toolStripMenuItem8;
        private ToolStripMenuItem toolStripMenuItem16;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripMenuItem toolStripMenuItem11;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripMenuItem toolStripMenuItem14;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem toolStripMenuItem17;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem toolStripMenuItem21;
        private ToolStripMenuItem toolStripMenuItem20;
        private ToolStripMenuItem toolStripMenuItem22;
        private ToolStripMenuItem rearrangeFreqSweepsToTempRamps;
        private ToolStripMenuItem toolStripMenuItem25;
        private ToolStripButton fileToNewGraphButton;
        private ToolStripButton fileOffGraphButton;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton fileToNewSpreadsheetButton;
        private ToolStripButton fileViewButton;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem toolStripMenuItem18;
        private ToolStripMenuItem toolStripMenuItem19;
        private ToolStripMenuItem toolStripMenuItem23;
        private ToolStripMenuItem toolStripMenuItem24;
        private ToolStripMenuItem toolStripMenuItem26;
        private ToolStripMenuItem toolStripMenuItem27;
        private ToolStripMenuItem reduceToolStripMenuItem;
        private ToolStripMenuItem cleanDataToolStripMenuItem;
        private ToolStripMenuItem splitToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem28;
        private ToolStripMenuItem toolStripMenuItem29;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripButton copyToNewExperimentButton;
        private ToolStripButton fileCloseButton;
        private ToolStripButton fileOpenButton;
        private NavigationBar navigationBar;
        private NavigationPane experimentsNavigationPane;
        private NavigationPane DataNavigationPane;
        private NavigationPane geometriesNavigationPane;
        private NavigationPane calibrationPane;
        private NavigationPane diagnosticPane;
        private ImageList imageListSmall;
        private ImageList imageListLarge;
        private ToolStripButton toolStripButtonCopyNew;
        private ToolStripButton toolStripButtonDefaultNew;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripButton toolStripButtonStart;
        private ToolStripButton fileOpenButton2;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem toolStripMenuItem30;
        private ToolStripMenuItem toolStripMenuItem31;
        private ToolStripMenuItem toolStripMenuItem32;
        private NavigationPane HistoryNavigationPane;
        private ToolStrip toolStripHistory;
        private ToolStripMenuItem toolStripMenuItem33;
        private ToolStripMenuItem GeneralFFTTransform;
        private ToolStripMenuItem toolStripMenuItem39;
        private ToolStripMenuItem multiSampleZoneSplitTransformationItem;
        private ToolStripMenuItem multiSampleFileSplitTransformationItem;
        private ToolStripMenuItem calibrationsToolStripMenuItem;
        private ToolStripMenuItem tZeroToolStripMenuItem;
        private ToolStripMenuItem tZeroMultiToolStripMenuItem;
        private ToolStripMenuItem cellConstantTempOffsetToolStripMenuItemMultiDsc;
        private ToolStripMenuItem cellConstantTempOffsetToolStripMenuItem;
        private ToolStripMenuItem cellConstantTempOffsetToolStripMenuItemDsc;
        private ToolStripMenuItem cellConstantTempOffsetToolStripMenuItemSdt;
        private ToolStripMenuItem heatCapacityCalibrationToolStripMenuItemMultiDsc;
        private ToolStripMenuItem heatCapacityCalibrationToolStripMenuItem;
        private ToolStripMenuItem saveAsOtherFormatsToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ToolStripMenuItem jsonToolStripMenuItem;
        private ToolStripMenuItem plainTextToolStripMenuItem;
        private ToolStripMenuItem toExcelToolStripMenuItem;
        private ToolStripMenuItem toXmlToolStripMenuItem;
        private ToolStripMenuItem allImagesToolStripMenuItem;
        private ToolStripMenuItem documentTemplatesToolStripMenuItem;
        private ToolStripMenuItem saveDocumentTemplateToolStripMenuItem;
        private ToolStripMenuItem loadDocumentTemplateToolStripMenuItem;
        private ToolStripMenuItem recentTemplatesToolStripMenuItem;
        private ToolStripMenuItem temToolStripMenuItem;
        private ToolStripMenuItem mRU2ToolStripMenuItem1;
        private ToolStripMenuItem mRU3ToolStripMenuItem1;
        private ToolStripMenuItem mRU4ToolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem35;
        private ToolStripMenuItem toolStripMenuItem37;
        private ToolStripMenuItem showResultsLogToolStripMenuItem;
        private ToolStripMenuItem resultsFileListsToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem openLastActiveToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem41;
        private ToolStripMenuItem newOverlayDocumentToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem42;
        private ToolStripMenuItem newAnalysisDocumentToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem43;
        private ToolStripMenuItem toolStripMenuItem38;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripMenuItem toolStripMenuItem40;
        private ToolStripMenuItem toolStripMenuItem47;
        private ToolStripMenuItem mergePotentiostatDataToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem51;
        private NodeStateIcon saveIcon2;
        private ToolStripMenuItem openFileLocationToolStripMenuItem;
        private ToolStripMenuItem convertToTempRampMenuItem;
        private ToolStripMenuItem convertToFreqRampMenuItem;
        private ToolStripMenuItem parametersToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem49;
        private ToolStripMenuItem t1CalibrationToolStripMenuItem;
        private ToolStripMenuItem baselineVerificationManufacturingMenuItem;
        private ToolStripMenuItem baselineVerificationManufacturingCoinCellMenuItem;
        private ToolStripMenuItem isothermalKCellCalCoinCellMenuItem;
        private ToolStripMenuItem baselineVerificationUserMenuItem;
        private ToolStripMenuItem dTABaselineCalibrationToolStripMenuItem;
        private ToolStripMenuItem tGAWeightCalibrationToolStripMenuItem;
        private ToolStripMenuItem tGAMagentCalibrationToolStripMenuItem;
        private ToolStripMenuItem tGADtaCalibrationToolStripMenuItem;
        private ToolStripMenuItem SdtMercuryHeatFlowCalibrationToolStripMenuItem;
        private ToolStripMenuItem stabilityVerificationManufacturingMenuItem;
        private NavigationPane scriptsPane;
        private ListBox listBoxScripts;
        private ToolStripMenuItem newReportToolStripMenuItem;
        private ToolStripMenuItem generateNewReportToolStripMenuItem;
        private ToolStripMenuItem generateNewReportFromTemplateToolStripMenuItem;
        private ToolStripMenuItem saveReportAsTemplateToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem newReportDocumentToolStripMenuItem1;
        private ToolStripButton scriptFileOpen;
        private ToolStripButton scriptFileExportPyFile;
        private ToolStripButton ScriptRunButton;
        private ToolStripButton scriptFileClose;
        private ToolStripButton scriptFileSaveAs;
        private ToolStripButton fileBatchAnalysis;
        private ToolStripMenuItem debugReopenToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem15;
        private ToolStripMenuItem autoDSCAllFilesDebugOnly;
        private ToolStripMenuItem CTECalibrationMenuItem1;
        private ToolStripMenuItem HPTGABuoyancyCorrection;
        private ToolStripMenuItem toolStripMenuItem52;
        private ToolStripMenuItem SorptionIsothermTmaRHTransformation;
        private ToolStripMenuItem SorptionIsothermSaTransformation;
        private ToolStripMenuItem HumidityVerSetTransformation;
        private ToolStripMenuItem SorptionIsothermGas4Transformation;
        private ToolStripMenuItem toFullTextToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem34;
        private ToolStripMenuItem OWChToOscillation;
        private ToolStripMenuItem SineStrainToOscillation;
        private NavigationPane BqrMethodNavigationPane;
        private ToolStripNoDrag toolStripBqrMethod;

        /// <summary>
        /// Win32 call that returns the id of the thread that created the window and writes the
        /// owning process id to the out parameter.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetWindowThreadProcessId([In] IntPtr hWnd, out int lpdwProcessId);

        /// <summary>
        /// Win32 call that returns how many GUI handles the given process holds; uiFlags selects
        /// the handle kind.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetGuiResources(IntPtr hProcess, int uiFlags);

        public ResultsManager(IResultsManagerDefaultSettings defaults)
            : base(Key)
        {
            // Closing the tool window leaves this control alive, which matches CanEverClose
            // returning false.
            DisposeOnToolWindowClosed = false;
            Title = Resources.Results_Title;
            DockSize = new Size(180, 240);
            DockPref = (DockOperationType)6;
            ImageName = "text_tree";

            // Must run first, because every line below refers to controls the designer code
            // creates.
            InitializeComponent();

            // Only these field references are cleared, so any later use of these fields in this
            // class sees null.
            toolStripButtonCopyNew = null;
            toolStripButtonDefaultNew = null;
            toolStripSeparator14 = null;
            toolStripButtonStart = null;
            fileOpenButton2 = null;
            toolStripSeparator15 = null;

            // Computed once. In each check below, a missing provider counts as "hide the context".
            // Script and BqrMethod reach the same result through ScriptingEnabled and a
            // null-conditional comparison.
            bool hasNavigation = InstrumentNavigation != null;

            if (!hasNavigation || !InstrumentNavigation.ShouldShowContext("History"))
            {
                RemoveNavigationPane("History");
            }

            if (!hasNavigation || !InstrumentNavigation.ShouldShowContext("Calibration"))
            {
                // The field is nulled along with the pane so it no longer points at a pane that
                // has left the bar.
                RemoveNavigationPane("Calibration");
                calibrationPane = null;
            }

            // The status observers need only the Script context and are independent of auto-pilot.
            if (ScriptingEnabled())
            {
                EnableScriptStatusIndicator();
            }

            // Showing the Script pane also needs auto-pilot. For example, with Script shown by the
            // provider but auto-pilot off, the observers are added above and the pane is still
            // removed below.
            if (AutoPilotSettings.Instance().AutoPilotEnabled && hasNavigation && InstrumentNavigation.ShouldShowContext("Script"))
            {
                ShowScriptManager();
            }
            else
            {
                RemoveNavigationPane("Script");
            }

            // Three cases. If the context is hidden, the pane goes. If the pane is owner-drawn,
            // the built-in tree is torn down. Otherwise the tree is bound to the experiments
            // model.
            if (!hasNavigation || !InstrumentNavigation.ShouldShowContext("Experiments"))
            {
                RemoveNavigationPane("Experiments");
            }
            else if (InstrumentNavigation.IsPaneOwnerDrawn("Experiments"))
            {
                // The tree is taken out of the pane before it is disposed. Its node controls are
                // then detached and the field is nulled, so nothing keeps pointing at the disposed
                // tree.
                GetNavigationPane("Experiments").Controls.Remove(treeExperiments);
                treeExperiments.Dispose();
                stateIconNew.Parent = null;
                nameNew.Parent = null;
                treeExperiments = null;
            }
            else
            {
                treeExperiments.Model = _modelExperiments;
            }

            if (!hasNavigation || !InstrumentNavigation.ShouldShowContext("Geometry"))
            {
                RemoveNavigationPane("Geometry");
                geometriesNavigationPane = null;
            }

            if (!hasNavigation || !InstrumentNavigation.ShouldShowContext("Diagnostics"))
            {
                RemoveNavigationPane("Diagnostics");
                diagnosticPane = null;
            }

            // "== true" turns a null provider into false, so the pane is removed when there is no
            // provider.
            if (InstrumentNavigation?.ShouldShowContext("BqrMethod") == true)
            {
                ConfigureMethodPane();
            }
            else
            {
                RemoveNavigationPane("BqrMethod");
            }

            Initialized = true;

            // Settings exist only from here on; the settings-backed properties would throw a null
            // reference if used earlier in the constructor.
            _settings = new ResultsManagerSettings(EuphylliaAppWrap.Instance.Prefs, defaults);
            _settings.PropertyChanged += theApp_PropertiesChanged;

            // Unlike the experiments tree, the data tree is always bound, because the constructor
            // never removes its pane.
            treeData.Model = _modelData;
            SetTreeProperties();
            name.ToolTipProvider = new ToolTipProvider();

            _activeResultsListDoc = new ResultsListDoc(this, true);
            // The documents manager is told about the results list only when it reports an active
            // file.
            if (_activeResultsListDoc.ActiveFileAvailable)
            {
                EuphylliaAppWrap.Instance.DocumentsManager.OnResultsListLoaded(_activeResultsListDoc);
            }

            // From here the application's events hold references to this instance's handlers.
            EuphylliaAppWrap.Instance.ActiveDocumentChanged += theApp_ActiveDocumentChanged;
            EuphylliaAppWrap.Instance.AttachContextMenu(treeData.ContextMenuStrip);

            // Called with null sender and arguments to apply the initially selected pane as if the
            // user had chosen it, so the handler must accept nulls.
            OnNavbarSelectionChange(null, null);

            if (EuphylliaAppWrap.Instance.IdleScheduler != null)
            {
                // application_idle is polled at a 500 ms interval, and only when the application
                // has an idle scheduler.
                EuphylliaAppWrap.Instance.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 0, 0, 500), application_idle);
            }

            // Runs after the unwanted panes are removed, so only the remaining panes get the font
            // change.
            RemoveBold();

            // Registration is what routes requests to HandleRequest.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);

            EuphylliaAppWrap.Instance.DocumentViewClosing += DocumentViewClosing;
            EuphylliaAppWrap.Instance.DocumentViewClosed += DocumentViewClosed;
        }

        public ReportMenuHelper ReportHelper
        {
            get { return _reportMenuHelper; }
        }

        public ScriptManager ScriptManagerPane
        {
            get { return _scriptManagerPane; }
            private set { _scriptManagerPane = value; }
        }

        /// <summary>
        /// Only one document is meant to be online. The getter returns the first document flagged
        /// online, stops searching there, and returns null if none is flagged.
        /// </summary>
        public ResultsDoc OnlineDoc
        {
            get
            {
                List<ResultsDoc> documents = _modelData.GetDocuments();
                ResultsDoc onlineDoc = null;
                for (int i = 0; i < documents.Count && ReferenceEquals(onlineDoc, null); i++)
                {
                    if (documents[i].IsOnline)
                    {
                        onlineDoc = documents[i];
                    }
                }
                return onlineDoc;
            }
            // Applies only when the value is already in the data model. Each document's flag is
            // then set from reference equality, so exactly one ends up online. For example, with
            // A, B, C and B online, setting C leaves A and B false and C true. A null value or an
            // unknown document changes nothing.
            set
            {
                List<ResultsDoc> documents = _modelData.GetDocuments();
                if (documents.Contains(value))
                {
                    for (int i = 0; i < documents.Count; i++)
                    {
                        documents[i].IsOnline = ReferenceEquals(documents[i], value);
                    }
                }
            }
        }

        public bool LoadViewSettingsOnOpen
        {
            get { return _settings.LoadViewSettingsOnOpen; }
        }

        public bool IgnoreDocChange
        {
            get { return _ignoreDocChange; }
        }

        public bool GraphVariablesToSpreadsheet
        {
            get { return _settings.GraphVariablesToSpreadsheet; }
        }

        public NavigationBar AppNavigationBar
        {
            get { return navigationBar; }
        }

        public bool InternalFileOpen { get; set; }

        public bool InternalFileClose { get; set; }

        /// <summary>
        /// Evaluated anew on each access; it is null whenever the current instrument does not
        /// implement the navigation interface.
        /// </summary>
        private INavigationProvider InstrumentNavigation
        {
            get { return EuphylliaAppWrap.Instance.Instrument as INavigationProvider; }
        }

        /// <summary>
        /// The pane reports that it can never be closed.
        /// </summary>
        protected override bool CanEverClose
        {
            get { return false; }
        }

        /// <summary>
        /// For the exact UI culture names "zh-CN" and "ja-JP", each remaining pane's button font
        /// becomes the regular-style system default. Other names, including "zh-TW" or a neutral
        /// "ja", keep the designer font.
        /// </summary>
        private void RemoveBold()
        {
            string cultureName = Thread.CurrentThread.CurrentUICulture.Name;
            if (cultureName == "zh-CN" || cultureName == "ja-JP")
            {
                foreach (NavigationPane pane in navigationBar.Panes)
                {
                    pane.ButtonFont = new Font(SystemFonts.DefaultFont.Name, SystemFonts.DefaultFont.Size, FontStyle.Regular);
                }
            }
        }

        /// <summary>
        /// Swaps the pane's placeholder list box for the method manager's UI and keeps the method
        /// document manager in a field. The old toolstrip is then replaced with the manager's own,
        /// tagged with the same "BqrMethod" string used to remove it.
        /// </summary>
        private void ConfigureMethodPane()
        {
            NavigationPane pane = GetNavigationPane("BqrMethod");
            pane.Controls.Remove(listBoxScripts);

            BqrMethodManager methodManager = BqrMethodManagersProvider.GetUIManager();
            bqrMethodDocumentManager = BqrMethodManagersProvider.GetDocumentManager();

            methodManager.Dock = DockStyle.Fill;
            // The control is hidden while it is added to the pane and shown again afterwards.
            methodManager.Visible = false;
            pane.Controls.Add(methodManager);
            methodManager.Visible = true;

            RemoveNavigationToolStrip("BqrMethod");
            toolStripBqrMethod = methodManager.ToolStrip;
            toolStripBqrMethod.Tag = "BqrMethod";
            AddNavigationToolStrip(toolStripBqrMethod);
        }

        private bool ScriptingEnabled()
        {
            return InstrumentNavigation != null && InstrumentNavigation.ShouldShowContext("Script");
        }

        /// <summary>
        /// Same swap as ConfigureMethodPane, using the script document manager's shared pane. The
        /// pane is also stored in ScriptManagerPane so callers can reach it.
        /// </summary>
        private void ShowScriptManager()
        {
            NavigationPane pane = GetNavigationPane("Script");
            pane.Controls.Remove(listBoxScripts);

            ScriptManager scriptManager = ScriptDocumentManager.Instance().ScriptManagerPane;
            scriptManager.Dock = DockStyle.Fill;
            scriptManager.Visible = false;
            pane.Controls.Add(scriptManager);
            scriptManager.Visible = true;
            ScriptManagerPane = scriptManager;

            RemoveNavigationToolStrip("Script");
            ToolStrip scriptToolStrip = scriptManager.ScriptToolStrip;
            scriptToolStrip.Tag = "Script";
            AddNavigationToolStrip(scriptToolStrip);
        }

        /// <summary>
        /// Both the about-to-start and the about-to-terminate notifications go to one handler,
        /// which sees each change of run state.
        /// </summary>
        private void EnableScriptStatusIndicator()
        {
            NotificationCenter.Manager.addObserver("SH_ABOUTTOSTART", new Action<INotification>(ScriptEventHost_RunStateChanged));
            NotificationCenter.Manager.addObserver("SH_ABOUTTOTERMINATE", new Action<INotification>(ScriptEventHost_RunStateChanged));
        }

        /// <summary>
        /// A request for another facility returns false at once without touching the UI thread.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            if (!request.Facility.Equals(ResultsManagerMenuMarker))
            {
                return false;
            }

            bool handled = false;
            // handled is set inside the delegate, so the return value is right only if InvokeForUI
            // runs the delegate before returning.
            App.InvokeForUI(new NoArgumentDelgate(() =>
            {
                // Any command other than SelectNavigationPane leaves handled false.
                if (request.Command != "SelectNavigationPane")
                {
                    return;
                }

                // If the lookup yields null, the selected pane stays as it is, yet the request
                // still counts as handled.
                NavigationPane pane = GetNavigationPane(request.Info["Pane"]);
                if (pane != null)
                {
                    navigationBar.SelectedPane = pane;
                }
                handled = true;
            }), Array.Empty<object>());
            return handled;
        }

        /// <summary>
        /// Drag events on the trees go straight to the application's own drag handling.
        /// </summary>
        private void tree_DragEnter(object sender, DragEventArgs e)
        {
            EuphylliaAppWrap.Instance.OnDragEnter(sender, e);
        }

        private void tree_DragDrop(object sender, DragEventArgs e)
        {
            EuphylliaAppWrap.Instance.OnDragDrop(sender, e);
        }

        /// <summary>
        /// Only ToolStripButton senders are handled, and the Tag is taken as the command. A
        /// non-string Tag throws an InvalidCastException, and a null Tag passes a null command on.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripButton)
            {
                string command = (string)(sender as ToolStripButton).Tag;
                EuphylliaAppWrap.Instance.HandleCmd(new MenuItemWrapper(command));
            }
        }
    }
}
