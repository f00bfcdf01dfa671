using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.RibbonSupport;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.Graph.Interfaces;
using ObjectSelectionType = CalroVex.CommonComponents.Graph.ObjectSelectionType;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Analysis.Models;
using Trios.Graph;
using Trios.Analysis;
using Trios.Analysis.TTS;
using System.Linq;
using System.Drawing;
using CalroVex.Common.RenmeDor;

namespace Trios.DocTabs
{
    /// <summary>
    /// The GraphTab class holds the graph itself and exposes properties related to the visual display.
    /// </summary>
    public partial class GraphTab : ResultsTabBase, IViewPreferences, IPropertiesView, IHasPointData, IGraphAxisDefaults,
        IAnalyseableView, IAppView, ICmdConsumer, IEditableView, IPrintableView, ISelectableView, IHasTTSView,
        IImageExportSupport, IViewSelectionText, ICmdConsumerExtended, IViewInitialized, IAnalyseVariables,
        IGraphTabHelper, IGraphCommandAllowedHandler
    {
        #region members

        private const string DefaultContextMenuName = "GraphTab";

        private const NotificationLevel FailureNotificationLevel = (NotificationLevel)9;
        private const int FailureNotificationCode = 11915;
        private const AnalysisStepState VariablesEditLockedStateFirst = (AnalysisStepState)1;
        private const AnalysisStepState VariablesEditLockedStateSecond = (AnalysisStepState)4;

        Trios.Analysis.AnalysisWorkFlowMonitor _analysisWorkflowMonitor;

        private ResultsDoc _hostDocument;
        private bool _selectionChanging;
        private ContextMenuStrip _lastContextMenu;
        private bool _ignoreZoneChanged;
        private bool _flagDocumentDirty = true;
        private bool _deferredZoneChanged;
        private GraphSettingsSupport _viewSettingsHandler;
        private List<ICmdConsumer> _commandHandlers;
        private bool _ignoreDisplayedVariablesChanged;
        private readonly List<Guid> _analysesToLog = new List<Guid>();
        private readonly TTSGraphHelper _tts;

        private readonly GraphTabAnalysisSmooth _smoothHelper;
        private readonly GraphTabAnalysisDesmear _desmearHelper;
        private readonly GraphTabCurveManipulators _curveManipulatorHelper;
        private readonly List<IGraphTabAnalysisHelper> _graphTabAnalysisHelpers = new List<IGraphTabAnalysisHelper>();
        private readonly AnalysisGraphHelper _analysisHelper;
        readonly AutoAnalysisGraphHelper _autoAnalysisHelper;
        private GraphVariablesHelper _variablesHelper;
        private readonly GraphDataTableHelper _dataTableUiHelper;
        private string _selectionText;
        private readonly List<object> _undoCommands = new List<object>();
        private bool _dontCancelAnalysisOnVariableChange;
        private List<AnalysisModel> _reportAnalyses = new List<AnalysisModel>();
        private bool _disableComboUpdate;

        public const string GraphKey = "Graph";
        public const string GraphDefaultSubKey = "GraphDefault";
        public const string GraphHideAllStepsSubKey = "HideAllSteps";

        private object _localSelectedObject;

        #endregion members

        #region constructor

        /// <summary>
        /// Constructs a GraphTab with the specified document and settings.
        /// </summary>
        /// <param name="document">Specifies the document from which to create this GraphTab.</param>
        /// <param name="settings">Specifies the settings to apply to this GraphTab</param>
        public GraphTab(IAppDoc document, IAppViewSettings settings)
            : base(document, settings)
        {
            Title = ToolTipText = Trios.Properties.Resources.GraphPanelToolTip;
            Image = Trios.Properties.Resources.graphTab;
            // A single click is delayed by this amount so that a double click can be told apart
            // from it.
            DelayTime = 5;     // if the graph is doubleclicked, we would perform a singleclick first, we have to differentiate that.
            _hostDocument = document as ResultsDoc;
            // When file versioning is enforced, the host document takes the save-as name so saves
            // go to the versioned file.
            if (_hostDocument != null && MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.EnforceFileVersioning) && ((IAppDocEx)document).SaveAsFileName != _hostDocument.FileName)
                _hostDocument.FileName = ((IAppDocEx)document).SaveAsFileName;

            _viewSettingsHandler = new GraphSettingsSupport((settings as GraphViewSettings), this);
            _commandHandlers = new List<ICmdConsumer>() { new GraphShowHide(this) };

            _derivativeHelper = new GraphRuntimeDerivativeHelper(this);
            _analysisHelper = new AnalysisGraphHelper(this);
            _autoAnalysisHelper = new AutoAnalysisGraphHelper(this);
            _modelAnnotations = new AnalysisAnnotations(this);
            _nonAnalysisAnnotations = new NonAnalysisAnnotations(this);
            _tts = new TTSGraphHelper(this, _analysisHelper);
            _dataTableUiHelper = new GraphDataTableHelper(this);

            _smoothHelper = new GraphTabAnalysisSmooth(this);
            _desmearHelper = new GraphTabAnalysisDesmear(this);
            _curveManipulatorHelper = new GraphTabCurveManipulators(this);

            _graphTabAnalysisHelpers.Add(new GraphTabAnalysisBaselineSubtraction(this));
            _graphTabAnalysisHelpers.Add(new GraphTabAnalysisLinearTransform(this));
            _graphTabAnalysisHelpers.Add(new Trios.Analysis.GraphTabCurveRotateHelper(this));

            // Zone information and the title are set up only when the document, its results and
            // the view settings all exist; otherwise the default title stays.
            if (_hostDocument != null && _hostDocument.Results != null && _viewSettingsHandler.ViewSettings != null)
            {
                CacheZoneInformation();
                Title = MakeTitleString();
            }

            // Created last, after the settings handler that ViewSettings reads from.
            _analysisWorkflowMonitor = new AnalysisWorkFlowMonitor(ViewSettings);
        }
        #endregion constructor

        /// <summary>
        /// Creates the graph controls and hooks up the graph events.
        /// </summary>
        private void Initialize()
        {
            // The tab icon shows whether the experiment is still running.
            Image = Settings.IsRunning ? Trios.Properties.Resources.graphTabRunning : Trios.Properties.Resources.graphTab;
            InitializeComponent();
            if (this.Graph != null)
                this.Graph.ControlBitmapChanged += OnGraphControlBitmapChanged;
            if (graphPanel != null)
                UpdatePreferences();
            if (graphPanel != null)
            {
                _variablesHelper = new GraphVariablesHelper(this, graphVariableSelectionAxisX1, graphVariableSelectionAxisY1,
                    graphVariableSelectionAxisY2, graphVariableSelectionAxisY3, graphVariableSelectionAxisY4);
                // Attaching to components ties the panel's lifetime to this tab's container.
                graphPanel.Attach(components);
                if (graphPanel.Graph != null)
                {
                    graphPanel.Graph.AllowDrop = true;
                    // The tab supplies axis defaults to the graph and decides which additional
                    // commands are allowed.
                    graphPanel.Graph.AxisDefaultsProvider = this;
                    ContextMenus.Graph = this.Graph;
                    this.Graph.AdditionalGraphAllowedHandler = this;
                }
                else
                {
                    // A missing graph or panel is reported without a dialog, and initialization
                    // goes on with no graph; members that use Graph check for null.
                    EuphylliaAppWrap.Instance.NotifyNoDialog(FailureNotificationLevel, FailureNotificationCode,
                        DocumentManagers.DocumentManagerResources.GraphTab_Initialize_Failed_to_create_the_graph_control, null, false);
                }
            }
            else
            {
                EuphylliaAppWrap.Instance.NotifyNoDialog(FailureNotificationLevel, FailureNotificationCode,
                    DocumentManagers.DocumentManagerResources.GraphTab_Initialize_Failed_to_create_the_graph_panel, null, false);
            }
            // Subscribes to global variable changes; this handler is held by the shared
            // VariablesManager.
            VariablesManager.Instance.Events.OnChanged += Variables_Changed;
        }

        #region members

        private bool _disposing;
        private bool _showInstrumentEvents;
        private readonly List<IGraphCursor> _instrumentEventCursors = new List<IGraphCursor>();
        private readonly List<Guid> _selectedYVariablesId = new List<Guid>();
        private readonly List<IAxis> _selectedYAxes = new List<IAxis>();
        private Guid _selectedXVariableId;
        private IAxis _selectedXAxis;
        private Guid _selectedZoneId;
        private Guid _selectedAnalysisId;
        private List<Guid> _selectedZoneVariableIds = new List<Guid>();

        private readonly List<Guid> _presentYVariableIds = new List<Guid>();
        private readonly List<Guid> _currentNonAnalysisZoneIds = new List<Guid>();
        private readonly List<Guid> _currentNonAnalysisZoneVariableIds = new List<Guid>();
        private readonly List<IResultsFile> _currentForeignResultsFiles =
            new List<IResultsFile>();
        private readonly Dictionary<Guid, List<IGraphCursor>> _modelCursors = new Dictionary<Guid, List<IGraphCursor>>();
        private readonly Dictionary<Guid, List<IGraphCursor>> _secondaryModelCursors = new Dictionary<Guid, List<IGraphCursor>>();
        private readonly Dictionary<Guid, List<IGraphCursor>> _tertiaryModelCursors = new Dictionary<Guid, List<IGraphCursor>>();
        private int _cursorNextDoubleClickIndex;
        private Guid _cursorDoubleClickModelId = Guid.Empty;
        private readonly Dictionary<Guid, object> _modelShading = new Dictionary<Guid, object>();
        private readonly Dictionary<Guid, object> _modelAnalysedCurve = new Dictionary<Guid, object>();
        private readonly AnalysisAnnotations _modelAnnotations;
        private readonly NonAnalysisAnnotations _nonAnalysisAnnotations;

        private bool _ignoreAnalysisParameterChanged;
        private Guid _analysisDatabaseId;
        private bool _analysisDatabaseMirrorMode = AnalysisOptions.Instance.MirrorModeDefaultForView;
        private bool _analysisDatabaseAppendOnly = AnalysisOptions.Instance.AppendOnlyDefaultForView;

        private Guid _autoAdjustModelId = Guid.Empty;
        private bool _thisViewActive;
        private QueuedAnalyses _currentQueuedAnalyses;
        private Guid _lastLimitsXVariable = Guid.Empty;
        private Guid _lastLimitsYVariable = Guid.Empty;
        private Guid _lastLimitsModelId = Guid.Empty;
        private readonly List<double> _lastLimits = new List<double>();
        private bool _notDisplayingCursors;

        private static AnalysisModel _lastModel;
        private bool _reconsileSucceeded;
        private bool _applyingReportAnalyses;
        private readonly GraphRuntimeDerivativeHelper _derivativeHelper;
        private static DerivativeInputParametersForm _derivativeForm;
        private Guid _derivativeAnalyzedZone = Guid.Empty;
        private Guid _derivativeYVariable = Guid.Empty;
        private IAxis _derivativeYAxis;
        private Guid _derivativeZoneUpdated = Guid.Empty;
        private readonly List<Guid> _derivativeVariableUpdated = new List<Guid>();
        private readonly List<int> _derivativePointUpdated = new List<int>();
        private bool _mwdAvailable;
        private static AnalysisModel _mwdModel;

        private IContainer components;
        private GraphPanel graphPanel;
        private GraphVariableSelectionDropZone graphVariableSelectionAxisY3;
        private GraphVariableSelectionDropZone graphVariableSelectionAxisY1;
        private GraphVariableSelectionDropZone graphVariableSelectionAxisY2;
        private GraphVariableSelectionDropZone graphVariableSelectionAxisY4;
        private GraphVariableSelectionDropZone graphVariableSelectionAxisX1;
        private GraphVariableSelectionDropZone graphVariableSelectionAxisX2;
        #endregion members

        #region properties

        private bool CompletingModel { get; set; }

        /// <summary>
        /// Raised when the text describing the current selection changes.
        /// </summary>
        public event EventHandler SelectionTextChanged;

        private void OnSelectionTextChanged()
        {
            var selectionTextChanged = SelectionTextChanged;
            if (selectionTextChanged != null)
                selectionTextChanged(this, EventArgs.Empty);
        }

        private void Graph_InitiateVariablesEdit(object sender, CancelEventArgs e)
        {
            AnalysisModel wizardModel = ActiveWizardModel;
            // Variable editing is left as it is while the active wizard model sits in either of
            // the two locked states; otherwise the edit is cancelled unless the old-style setup
            // reports success.
            if (wizardModel == null
                || (wizardModel.State != VariablesEditLockedStateFirst && wizardModel.State != VariablesEditLockedStateSecond))
            {
                e.Cancel = !this.Graph.VariablesSetupOldStyle();
            }
        }

        /// <summary>
        /// Raised when the report analyses are finishing.
        /// </summary>
        public event EventHandler ReportAnalysesFinishing;

        public bool AnalysesRunning { get; private set; }

        /// <summary>
        /// Gets or sets whether all analyses are hidden on this graph.
        /// </summary>
        public bool HideAllAnalyses
        {
            get
            {
                return ViewSettings != null && ViewSettings.AnalysisViewSettings != null && ViewSettings.AnalysisViewSettings.HideAllAnalyses;
            }
            set
            {
                if (ViewSettings != null && ViewSettings.AnalysisViewSettings != null)
                    ViewSettings.AnalysisViewSettings.HideAllAnalyses = value;
            }
        }

        /// <summary>
        /// Text describing the current selection.
        /// </summary>
        public string SelectionText
        {
            get { return _selectionText; }
            private set
            {
                // The event fires only when the text really changes, compared case-sensitively
                // under the current culture.
                if (string.Compare(_selectionText, value, false, CultureInfo.CurrentCulture) != 0)
                {
                    _selectionText = value;
                    OnSelectionTextChanged();
                }
            }
        }

        internal GraphViewSettings ViewSettings
        {
            get { return _viewSettingsHandler != null ? _viewSettingsHandler.ViewSettings : null; }
        }

        internal GraphDataSettings GraphDataSettings
        {
            get { return _viewSettingsHandler != null ? _viewSettingsHandler.GraphDataSettings : null; }
        }

        private IResultsZone Results
        {
            // Goes through graphPanel with no null check, so this must not be used before the
            // panel exists.
            get { return graphPanel.Results; }
            set { graphPanel.Results = value; }
        }

        /// <summary>
        /// The graph control hosted by this tab, or null if the graph panel is not created.
        /// </summary>
        public ElteVan Graph
        {
            get { return graphPanel == null ? null : graphPanel.Graph; }
        }

        private int ActiveModalFormCount { get; set; }

        private int DelayTime { get; set; }

        private string AutoCurveSettingsListFileName
        {
            // The auto curve settings list is shared by all instruments.
            get { return Path.Combine(GetSettingsDirectoryAllInstruments(), "AutoCurveSettings.trsga"); }
        }

        public List<Guid> CurrentNonAnalysisZoneVariableIds
        {
            get { return _currentNonAnalysisZoneVariableIds; }
        }

        internal GraphTabCurveManipulators CurveManipulatorHelper
        {
            get { return _curveManipulatorHelper; }
        }

        /// <summary>
        /// Size of the graph without its visible scroll bars.
        /// </summary>
        public Size ActualGraphSize
        {
            // Without a graph control, the tab's own size is used.
            get { return this.Graph != null ? this.Graph.Size - this.Graph.VisibleScrollBarSizes : Size; }
        }

        public bool ReportAnalysesFinished { get; set; }

        public event EventHandler BitmapChanged;

        #endregion properties

        #region public methods

        /// <summary>
        /// Checks whether a command is allowed; only graph object manipulation depends on the guardian option.
        /// </summary>
        /// <param name="command">Command to be checked.</param>
        /// <returns>false if object manipulation is not allowed by the guardian option, otherwise true.</returns>
        public bool CommandAllowed(string command)
        {
            // Only object manipulation depends on the guardian option; every other command is
            // allowed.
            if (command == "GraphObjectManipulate")
                return AnnotationCommandAllowedByGuardianOption();

            return true;
        }

        /// <summary>
        /// Gets or sets the array of images and objects that are currently selected in this view
        /// </summary>
        public ArrayList Selection
        {
            get
            {
                ArrayList list = new ArrayList();
                if (this.Graph != null && this.Graph.Selection.AnySelected)
                {
                    GetSelection(list);
                }
                // Callers always get at least one entry; an empty graph selection returns a single
                // ViewSelectionData standing for the view itself.
                if (list.Count == 0)
                    list.Add(new ViewSelectionData());
                return list;
            }
            set
            {
                //do not need to handle when settings tab first active
                if (!this.firstActive)
                {
                    // A null selection is reported through CheckParameter before the guarded block
                    // runs.
                    CheckParameter.ForNull(value == null, DocumentManagers.DocumentManagerResources.GraphTab_Selection_The_selection_cannot_be_set_to_null_);
                    // _selectionChanging blocks re-entry: setting the selection can raise
                    // events that set it again, and this stops the recursion.
                    if (value != null && !_selectionChanging)
                    {
                        _selectionChanging = true;
                        try
                        {
                            SetSelection(value);
                        }
                        finally
                        {
                            // The flag is cleared in finally so that an exception in SetSelection does
                            // not block later selection changes.
                            _selectionChanging = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the current selection
        /// </summary>
        public void ClearSelection()
        {
            if (this.Graph != null)
            {
                this.Graph.Selection.ClearSelectedObjects(true, false);
            }
        }

        /// <summary>
        /// Reloads colors and line styles from the ResultsDoc.VariablePreferences and updates graph variables to match
        /// the variable preferences.
        /// </summary>
        public void UpdatePreferences()
        {
            // Preferences are applied only when both the results document and the graph control
            // exist.
            if (graphPanel.ResultsDoc != null && this.Graph != null)
            {
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.IfNotSuspended);
                    if (graphLock != null)
                        this.Graph.Preferences = graphPanel.ResultsDoc.VariablePreferences;
                }
                finally
                {
                    // UnlockGraph is called even when LockGraph returned null or threw, so the
                    // lock never stays held.
                    this.Graph.UnlockGraph(graphLock);
                }
            }
        }

        /// <summary>
        /// Return a list of objects describing selection of at least one claiming to have properties.
        /// </summary>
        /// <returns>Array of MultiViewObjectProperties, will return same as current selection if only one view object has selection</returns>
        public object[] GetSelectedObjects()
        {
            var selectedObjects = new List<object>();

            // A locally selected non-graph object, such as document preferences, takes the place
            // of the graph selection.
            if (_localSelectedObject != null)
            {
                selectedObjects.Add(_localSelectedObject);
            }
            else
            {
                if (this.Graph != null)
                {
                    for (int i = 0; i < this.Graph.Selection.Count; i++)
                    {
                        IGraphObject selected = this.Graph.Selection[i];
                        if (selected.HasProperties)
                            selectedObjects.Add(selected);
                    }

                    // The secondary selection is used only when no primary selected object has
                    // properties.
                    if (selectedObjects.Count == 0)
                    {
                        IGraphObject selected = this.Graph.Selection.SecondarySelection;
                        if (selected != null && selected.HasProperties)
                            selectedObjects.Add(selected);
                    }
                }
            }

            return selectedObjects.ToArray();
        }

        /// <summary>
        /// Returns a list of objects on the GraphControl which have properties.  This does not include the GraphControl.
        /// It does include all annotations and variables on the graph.
        /// </summary>
        /// <returns>An array of MultiViewObjectProperties</returns>
        public object[] GetAvailableObjects()
        {
            if (this.Graph != null)
            {
                IGraphObject[] availableObjects = this.Graph.Selection.GetAvailableObjects();
                var propertyObjects = new List<object>();
                for (int i = 0; i < availableObjects.Length; i++)
                {
                    IGraphObject availableObject = availableObjects[i];
                    if (availableObject != null)
                        if (availableObject.HasProperties)
                            propertyObjects.Add(availableObject);
                }

                return propertyObjects.ToArray();
            }

            return new List<object>().ToArray();
        }

        /// <summary>
        /// Given an object in the list passed to OnAvailablePropertiesChanged, make it the sole property object, and
        /// trigger OnSelectedObjectChanged with the object being removed from the list ( either the selected property
        /// or, if nothing was selected, the entire View )
        /// </summary>
        /// <param name="objectToSelect">Must be one of the objects contained in the available properties list passed to OnAvailablePropertiesChanged</param>
        public void SelectObject(object objectToSelect)
        {
            if (this.Graph != null)
            {
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.IfNotSuspended);
                    // A null lock means the graph could not be locked; the selection is then left
                    // unchanged and no change event is raised.
                    if (graphLock != null)
                    {
                        var graphObject = objectToSelect as IGraphObject;
                        // Only ResultsDocPreferences may be selected besides graph objects; any
                        // other type throws.
                        if (ReferenceEquals(null, graphObject))
                        {
                            if (objectToSelect is ResultsDocPreferences)
                            {
                                _localSelectedObject = objectToSelect;
                            }
                            else
                            {
                                throw new InvalidOperationException(DocumentManagers.DocumentManagerResources.GraphTab_SelectObject_Cannot_select_a_non_graph_object_on_the_graph_);
                            }
                        }
                        else
                        {
                            this.Graph.Selection.AddObjectToSelection(graphObject, ObjectSelectionType.ExistingMultipleSelectionAdd);
                            // Selecting a graph object drops the local object, so
                            // GetSelectedObjects goes back to reporting the graph selection.
                            _localSelectedObject = null;
                        }
                        OnSelectedObjectChanged(new SelectedObjectEventArgs());
                    }
                }
                finally
                {
                    this.Graph.UnlockGraph(graphLock);
                }
            }
        }

        /// <summary>
        /// Raised when one of the selected object in the list of available for properties emits the change event.
        /// </summary>
        public event EventHandler<SelectedObjectEventArgs> SelectedObjectChanged;

        /// <summary>
        /// Called when one of the objects in the list of available objects has its changed event signaled.  The
        /// new selected object is then passed to the SelectedObjectChanged event to be picked up by listeners.
        /// </summary>
        /// <param name="e">contains the new selected object in e.SelectedObject</param>
        public void OnSelectedObjectChanged(SelectedObjectEventArgs e)
        {
            if (this.Graph != null)
            {
                ContextMenus.OnSelectedObjectChanged();

                // Listeners hear about selected-object changes only when the graph capabilities
                // allow GraphObjectEdit; the context menus are updated either way.
                if (this.Graph.Capabilities.GetCommandAllowed("GraphObjectEdit"))
                {
                    var selectedObjectChanged = SelectedObjectChanged;
                    if (selectedObjectChanged != null)
                        selectedObjectChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Raised when the set of available properties objects changes ( they do not themselves change - a new list of object is available )
        /// </summary>
        public event EventHandler AvailableObjectsChanged;

        /// <summary>
        /// If there are listeners for the AvailablePropertiesChanged event, call them.
        /// </summary>
        /// <param name="e"></param>
        private void OnAvailableObjectsChanged(EventArgs e)
        {
            var availablePropertiesChanged = AvailableObjectsChanged;
            if (availablePropertiesChanged != null)
                availablePropertiesChanged(this, e);

            // Any change to the set of available objects also marks the document dirty.
            RegisterDocumentDirty();
        }

        /// <summary>
        /// Raised when the set of properties of one of the selected objects changes.  The selection does not
        /// change, but the AvailableProperties does, so this should cause a changedetection and display update
        /// </summary>
        public event EventHandler PropertiesChanged;

        /// <summary>
        /// if there are listeners for this event, call them.
        /// </summary>
        /// <param name="e"></param>
        private void OnPropertiesChanged(EventArgs e)
        {
            var propertiesChanged = PropertiesChanged;
            if (propertiesChanged != null)
                propertiesChanged(this, e);
        }


        /// <summary>
        /// Opens and applies graph settings from a file
        /// </summary>
        public void OpenSettingsFile()
        {
            // Whether data procedure settings can be stored depends on the current results zone.
            if (_viewSettingsHandler != null)
                _viewSettingsHandler.OpenSettingsFile(CanStoreDataProcedureSettings(Results), Results);
        }

        /// <summary>
        /// Saves current graph settings to a file
        /// </summary>
        public void SaveSettingsFile()
        {
            if (_viewSettingsHandler != null)
                _viewSettingsHandler.SaveSettingsFile(CanStoreDataProcedureSettings(Results), Results);
        }

        /// <summary>
        /// Load presentation settings (analyses and axis assignment) from the XML file associated with this data result type
        /// if the file exists, do nothing if it does not exist.
        /// Done when this document is created.
        /// </summary>
        private void LoadPresentationSettings()
        {
            if (_viewSettingsHandler != null)
                _viewSettingsHandler.LoadPresentationSettings();
        }

        /// <summary>
        /// Save presentation settings (analyses and axis assignment) into a XML file with name associated with the data result type
        /// </summary>
        private void SavePresentationSettings()
        {
            if (_viewSettingsHandler != null)
                _viewSettingsHandler.SavePresentationSettings();
        }

        public static string GetPresentationSettingsFileName()
        {
            // One presentation settings file is shared by all instruments.
            return Path.Combine(GetSettingsDirectoryAllInstruments(), "GraphSettings.trsg");
        }

        /// <summary>
        /// Remove obsolete derivative variables from the AxisSettings
        /// Called before Zone variable Changed (because we want to remove old variables before set a different zone variable)
        /// </summary>
        /// <returns>List of invalid variables (removed settings)</returns>
        private List<Guid> RemoveInvalidAxisVariables()
        {
            // Without a host document no zone can be looked up, so nothing is removed and an empty
            // list is returned.
            if (_hostDocument == null)
                return new List<Guid>();

            // Ids removed here are returned to the caller so matching derivatives can be added
            // back later.
            var paramsRemoved = new List<Guid>();
            var zoneVariables = new List<List<Guid>>();
            // Collects the variable lists of every zone in GraphDataSettings; a zone id the host
            // document cannot resolve is skipped, so its variables count as absent.
            for (int i = 0; i < GraphDataSettings.ZoneCount; i++)
            {
                var zoneId = GraphDataSettings.GetZone(i);
                var zone = _hostDocument.GetZone(zoneId);
                if (zone != null)
                {
                    var zoneVariablesForZone = zone.Matrix.GetVariables();
                    zoneVariables.Add(zoneVariablesForZone);
                }
            }

            if (DataProcedureSettings != null)
            {
                var axisSettings = DataProcedureSettings.AxisSettings;
                if (axisSettings != null)
                {
                    for (int i = 0; i < axisSettings.Count; i++)
                    {
                        var defaults = axisSettings[i];
                        if (defaults != null)
                        {
                            // Walks the variable list backwards so that RemoveAt(j) does not shift
                            // the indices still to be visited; a forward loop would skip the entry
                            // after each removal.
                            for (int j = defaults.Variables.Count - 1; j >= 0; j--)
                            {
                                var variableId = defaults.Variables[j];
                                var found = false;
                                for (int k = 0; k < zoneVariables.Count && !found; k++)
                                {
                                    if (zoneVariables[k].Contains(variableId))
                                        found = true;
                                }
                                if (!found)
                                {
                                    // Only derivative variables are dropped when no zone holds
                                    // them; any other variable missing from the zones stays in the
                                    // axis settings untouched.
                                    if (VariablesManager.Instance.Derivatives.IsDerivativeVariable(variableId))
                                    {
                                        paramsRemoved.Add(defaults.Variables[j]);
                                        defaults.Variables.RemoveAt(j);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return paramsRemoved;
        }

        /// <summary>
        /// Copies the axis settings from file to the graph control
        /// </summary>
        /// <param name="checkForInvalid">
        /// Removes the variables from the axis settings that is not available in the data
        /// </param>
        /// <returns>List of variables without no available data</returns>
        private List<Guid> CopyAxisSettingsToGraph(bool checkForInvalid)
        {
            var paramsRemoved = new List<Guid>();
            // Pruning runs before the settings are copied, so removed derivatives never reach the
            // graph.
            if (checkForInvalid)
            {
                paramsRemoved = RemoveInvalidAxisVariables();
            }

            GraphDataProcedureSettings graphDataProcedureSettings = DataProcedureSettings;
            if (this.Graph != null && graphDataProcedureSettings != null)
            {
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.IfNotSuspended);
                    if (graphLock != null)
                    {
                        try
                        {
                            // Suppresses the displayed-variables-changed handling while the axes
                            // are rebuilt; the finally block clears the flag even if
                            // SetAxesToSettings throws.
                            _ignoreDisplayedVariablesChanged = true;
                            // SetAxesToSettings is given a clone, so the stored AxisSettings are
                            // not altered directly; the state the graph ends up in is written back
                            // by UpdateSettings below.
                            GraphAxisDefaultsCollection adc = graphDataProcedureSettings.AxisSettings.Clone();
                            if (adc != null)
                            {
                                var variablesRemoved = this.Graph.SetAxesToSettings(adc);

                                // Merges the variables the graph could not place with those
                                // already removed from the settings, keeping each id once.
                                foreach (var v in variablesRemoved)
                                    if (!paramsRemoved.Contains(v))
                                        paramsRemoved.Add(v);
                            }
                        }
                        finally
                        {
                            _ignoreDisplayedVariablesChanged = false;
                        }

                        // SetAxesToSettings may change the settings, so store the resulting state
                        UpdateSettings(GraphPartsToStore.Axes | GraphPartsToStore.Variables);
                        // The selection is cached and listeners told of property changes only
                        // after the settings are stored, so they see the final axis state.
                        CacheSelection();
                        OnPropertiesChanged(EventArgs.Empty);
                    }
                }
                finally
                {
                    this.Graph.UnlockGraph(graphLock);
                }
            }

            return paramsRemoved;
        }

        /// <summary>
        /// Called by GraphSettingsSupport when it opens and applies settings.
        /// </summary>
        /// <param name="fileName">String containing the filename of the settings file that was opened</param>
        /// <param name="addToMru">True if the file path is to be added to the Mru list, false otherwise.</param>
        internal void OnDataProcedureSettingsLoaded(string fileName, bool addToMru)
        {
            if (this.Graph != null)
            {
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.IfNotSuspended);
                    if (graphLock != null)
                    {
                        // Invalid derivative variables are pruned while the graph is locked; any
                        // removed ids are handed to the derivative helper, which may recreate them
                        // without an immediate update.
                        List<Guid> variablesRemoved = CopyAxisSettingsToGraph(checkForInvalid: true);
                        if (variablesRemoved.Count > 0)
                        {
                            _derivativeHelper.CheckIfNeedToAddDerivatives(variablesRemoved, false);
                        }

                        // The file goes on the MRU list only when the caller asks, and only after
                        // the settings were applied under a lock.
                        if (addToMru)
                            GraphSettingsSupport.AddToVariableTemplatesMruList(fileName);
                    }
                }
                finally
                {
                    this.Graph.UnlockGraph(graphLock);
                }
            }
        }

        private void SaveDataProcedureSettings()
        {
            if (_viewSettingsHandler != null)
                _viewSettingsHandler.SaveDataProcedureSettings(Results);
        }

        /// <summary>
        /// Checks whether the specified settings have manual axes and, if so, asks the user whether to save them.
        /// </summary>
        /// <param name="dataProcedureSettings">The settings to be checked.</param>
        /// <returns>false if the user declined to save the manual scales, otherwise true.</returns>
        internal bool CheckManualScales(GraphDataProcedureSettings dataProcedureSettings)
        {
            // Null settings are rejected up front, since the loop below reads AxisSettings
            // directly.
            CheckParameter.ForNull(dataProcedureSettings, null);

            bool result = true;
            bool existsManualScales = false;
            // One manual axis is enough to prompt; the loop stops at the first one found.
            for (int i = 0; i < dataProcedureSettings.AxisSettings.Count; i++)
            {
                if (dataProcedureSettings.AxisSettings[i].IsManualScale)
                {
                    existsManualScales = true;
                    break;
                }
            }

            if (existsManualScales)
            {
                // The lambda supplies the answer used when the modal dialog is answered
                // automatically instead of by the user.
                if (TAMessageBox.Show(this, Trios.Properties.Resources.SaveVariableSettingsTitle, Trios.Properties.Resources.WarnSaveManualScales,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_DocTabs_GraphTab_PromptWarnSaveManualScales())
                    == DialogResult.No)
                {
                    result = false;
                }
            }

            return result;
        }

        public static string GetDataProcedureSettingsFileName(IResultsZone resultsZone)
        {
            // Graph data procedure settings use the Graph key and the .tadg extension.
            return GetDataProcedureSettingsFileName(resultsZone, GraphKey, ".tadg");
        }

        /// <summary>
        /// Resets axis variables and graph size to default by calling ResetAxisVariablesToDefaults and ResetPresentationToDefaults
        /// </summary>
        public void ResetToDefaults()
        {
            // Axis variables are reset before the presentation, so the presentation reset works on
            // the default axis assignment.
            ResetAxisVariablesToDefaults();
            ResetPresentationToDefaults();
        }

        /// <summary>
        /// Resets presentation (including graph size) to default values.
        /// </summary>
        internal void ResetPresentationToDefaults()
        {
            // With no settings handler, nothing is reset, not even the panel.
            if (_viewSettingsHandler != null)
            {
                // The graph panel's own reset is the fallback, used only when the settings handler
                // reports it did not reset the presentation.
                if (!_viewSettingsHandler.ResetPresentationToDefaults())
                {
                    graphPanel.ResetToDefaults();
                }
            }
        }

        #endregion
    }
}
