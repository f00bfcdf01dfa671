/*
 * Hosts a single graph control in a panel and wires it to a results zone, a results document and
 * saved view settings. Assigning Results rebuilds the graph's curve and axis variables, and
 * assigning ResultsDoc supplies variable handlers and preferences. When the graph control raises
 * Load, redraw is suspended, saved view settings are applied if present, GraphLoaded is set, and
 * the active-view check may finish loading. The matching redraw resume is either done at once or
 * counted in RedrawCount until AllowResumeRedraw turns true. With a fixed aspect ratio the graph
 * is sized and centred manually instead of filling the panel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.Graph.Legend;

namespace Trios.Graph
{
    /// <summary>
    /// Panel that owns one graph control and keeps the flags that coordinate its loading with view
    /// settings, zones and the active view.
    /// </summary>
    public class GraphPanel : Panel
    {
        private IResultsZone _results;
        private ResultsDoc _resultsDoc;
        /// <summary>
        /// While false, the redraw resume at the end of the graph's Load handler is deferred and
        /// counted in RedrawCount instead of being performed.
        /// </summary>
        private bool _allowResumeRedraw;
        private GraphViewSettings _viewSettings;
        private bool _fixedAspectRatio;
        private SizeF _aspectRatio;

        /// <summary>
        /// Once true, LoadViewSettings returns without doing anything; no shown code sets it back
        /// to false.
        /// </summary>
        public bool ViewSettingsLoaded { get; private set; }

        private System.ComponentModel.IContainer components = null;
        private CalroVex.CommonComponents.Graph.ElteVan taGraph;

        public GraphPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This overload adds the graph to the panel's controls, while the parameterless
        /// constructor leaves registration and adding the graph to Attach.
        /// </summary>
        public GraphPanel(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
            Controls.Add(Graph);
        }

        public void Attach(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            Controls.Add(Graph);
        }

        #region public properties

        /// <summary>
        /// Every assignment, including null, re-runs InitializeGraph, so preferences and
        /// information objects are reapplied even when the zone is cleared.
        /// </summary>
        public IResultsZone Results
        {
            get
            {
                return _results;
            }
            set
            {
                _results = value;
                InitializeGraph();
            }
        }

        public bool LoadingGraph { get; private set; }
        public bool GraphLoaded { get; private set; }
        public bool SettingActiveView { get; set; }
        public bool ZonesLoaded { get; set; }

        public CalroVex.CommonComponents.Graph.ElteVan Graph
        {
            get
            {
                return taGraph;
            }
        }

        public string GraphTitle
        {
            get
            {
                return ((IGraphTextObject)Graph.Title).Text;
            }
            set
            {
                ((IGraphTextObject)Graph.Title).Text = value;
            }
        }

        #endregion

        /// <summary>
        /// A null assignment is ignored and the previous document, with its variables handler and
        /// preferences, stays in use.
        /// </summary>
        public ResultsDoc ResultsDoc
        {
            get
            {
                return _resultsDoc;
            }
            set
            {
                if (value != null)
                {
                    _resultsDoc = value;
                    Graph.VariablesHandler = _resultsDoc.VariablesHandler;
                    Graph.Preferences = _resultsDoc.VariablePreferences;
                }
            }
        }

        public bool AllowResumeRedraw
        {
            get
            {
                return _allowResumeRedraw;
            }
            // Pending resumes are replayed only on a false-to-true transition; for example, if the
            // graph loaded twice while resumes were disallowed, RedrawCount is 2 and ResumeRedraw
            // runs twice before the flag is stored.
            set
            {
                if (!_allowResumeRedraw & value)
                {
                    // process any pending resumes
                    while (RedrawCount > 0)
                    {
                        Graph.ResumeRedraw();
                        RedrawCount--;
                    }
                }
                _allowResumeRedraw = value;
            }
        }

        /// <summary>
        /// Number of ResumeRedraw calls owed to the graph, one for each Load that finished while
        /// AllowResumeRedraw was false.
        /// </summary>
        private int RedrawCount { get; set; }

        internal GraphViewSettings ViewSettings
        {
            get
            {
                return _viewSettings;
            }
            set
            {
                // Settings are loaded here only when they arrive after the graph has loaded; if
                // the graph has not loaded yet, TaGraphLoad applies them, and replacing one
                // non-null value with another does not reload.
                bool needToLoadSettings = _viewSettings == null && value != null && GraphLoaded;
                _viewSettings = value;
                if (needToLoadSettings)
                {
                    LoadViewSettings();
                }
            }
        }

        internal bool FixedAspectRatio
        {
            get
            {
                return _fixedAspectRatio;
            }
            set
            {
                // The graph is repositioned only when the flag actually changes.
                if (_fixedAspectRatio != value)
                {
                    _fixedAspectRatio = value;
                    PositionGraph();
                }
            }
        }

        internal SizeF AspectRatio
        {
            get
            {
                return _aspectRatio;
            }
            set
            {
                // Unlike FixedAspectRatio, any assignment repositions the graph, even with an
                // unchanged value.
                _aspectRatio = value;
                PositionGraph();
            }
        }

        #region events

        public event EventHandler GraphControlLoaded;
        private void OnGraphLoaded()
        {
            if (GraphControlLoaded != null)
            {
                GraphControlLoaded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs when the graph control loads. Redraw is suspended first so that the view settings
        /// and handlers are applied before the graph paints. GraphLoaded must be set before
        /// CheckActiveViewLoaded, which requires it. If an exception occurs, it is reported without
        /// a dialog and GraphLoaded stays false, but the finally block still balances the suspend.
        /// </summary>
        private void TaGraphLoad(object sender, EventArgs e)
        {
            LoadingGraph = true;
            try
            {
                Graph.SuspendRedraw();
                var title = Graph.Title as IGraphObjectDefaults;
                if (title != null)
                {
                    title.AfterResetToDefaults += TitleAfterResetToDefaults;
                }
                EnsureGraphUserPreferences();
                if (_viewSettings != null)
                {
                    LoadViewSettings();
                }
                Graph.DisplayedVariablesChanged += Graph_DisplayedVariablesChanged;
                GraphLoaded = true;
                CheckActiveViewLoaded();
            }
            catch (Exception ex)
            {
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, Properties.NotificationNumber.NotifyFailedLoadGraph, Properties.Resources.NotifyFailedLoadGraph, ex, false);
            }
            finally
            {
                // The suspend above is always matched: either resumed now or owed through
                // RedrawCount until AllowResumeRedraw is set.
                if (AllowResumeRedraw)
                {
                    Graph.ResumeRedraw();
                }
                else
                {
                    RedrawCount++;
                }
                LoadingGraph = false;
            }
        }

        #endregion

        /// <summary>
        /// Applies the saved presentation and axis settings at most once. ViewSettingsLoaded is set
        /// only after every step succeeds, so a call that throws can be retried later. The results
        /// log is suspended for the whole load and resumed in the finally block, even on failure.
        /// </summary>
        private void LoadViewSettings()
        {
            if (_viewSettings != null &&
                !ViewSettingsLoaded)
            {
                try
                {
                    SuspendResultsLog();
                    // Preferences are ensured before deserializing, because this can run from the
                    // ViewSettings setter as well as from the Load handler.
                    EnsureGraphUserPreferences();
                    GraphPresentationSettings presentationSettings = _viewSettings.PresentationSettings as GraphPresentationSettings;
                    if (presentationSettings != null)
                    {
                        if (presentationSettings.HasData)
                        {
                            GraphPresentationLoadInformation loadInformation = new GraphPresentationLoadInformation { IsDefault = presentationSettings.IsDefault };
                            presentationSettings.DeserializeSettingsIntoGraph(Graph, loadInformation);
                            // Default presentation settings take the legend entry limit from the
                            // user preference rather than from the stored data.
                            if (presentationSettings.IsDefault)
                            {
                                ApplyNewGraphLegendEntryLimitFromUserPreference();
                            }
                        }
                        if (presentationSettings.HasObjectsData)
                        {
                            presentationSettings.DeserializeObjectsIntoGraph(Graph, null);
                        }
                    }
                    GraphDataProcedureSettings procedureSettings = _viewSettings.DataProcedureSettings as GraphDataProcedureSettings;
                    if (procedureSettings != null && procedureSettings.AxisSettings != null)
                    {
                        // The graph receives a clone of the stored axis collection, not the
                        // collection itself.
                        CopyAxisSettingsToGraph(procedureSettings.AxisSettings.Clone());
                    }
                    ViewSettingsLoaded = true;
                }
                finally
                {
                    ResumeResultsLog();
                }
            }
        }

        private void SuspendResultsLog()
        {
            if (ResultsDoc != null && ResultsDoc.ResultsLog != null)
            {
                ResultsDoc.ResultsLog.Suspend();
            }
        }

        private void ResumeResultsLog()
        {
            if (ResultsDoc != null && ResultsDoc.ResultsLog != null)
            {
                ResultsDoc.ResultsLog.Resume();
            }
        }

        /// <summary>
        /// Pairs the graph's axes with settings by position: the n-th axis yielded by AllAxes gets
        /// entry n. The collection needs an entry for each axis position.
        /// </summary>
        private void CopyAxisSettingsToGraph(GraphAxisDefaultsCollection axisSettings)
        {
            int i = 0;
            foreach (var axis in Graph.AllAxes)
            {
                axis.SetToDefaults(axisSettings[i]);
                i++;
            }
        }

        /// <summary>
        /// Information objects are reapplied after the title is reset to defaults, so the title's
        /// visibility and font follow the current results file again.
        /// </summary>
        private void TitleAfterResetToDefaults(object sender, GraphObjectResetEventArgs e)
        {
            SetInformationObjects();
        }

        /// <summary>
        /// The preferences are assigned only when none are set, unlike InitializeGraph, which
        /// overwrites them.
        /// </summary>
        private void EnsureGraphUserPreferences()
        {
            if (Graph.UserPreferences == null)
            {
                Graph.UserPreferences = EuphylliaAppWrap.Instance.Prefs;
            }
        }

        private void TryApplyNewGraphLegendEntryLimitFromUserPreference()
        {
            GraphPresentationSettings presentationSettings = _viewSettings?.PresentationSettings as GraphPresentationSettings;
            if (presentationSettings != null && presentationSettings.IsDefault)
            {
                ApplyNewGraphLegendEntryLimitFromUserPreference();
            }
        }

        private void ApplyNewGraphLegendEntryLimitFromUserPreference()
        {
            LegendDefinition legend = Graph.Legend as LegendDefinition;
            if (legend != null)
            {
                legend.ApplyNewGraphLegendEntryLimitFromUserPreference();
            }
        }

        /// <summary>
        /// Refreshes preferences and then, when a results zone is present, replaces all curves with
        /// one curve over the zone's matrix and picks default axis variables. Information objects
        /// are set last, whether or not there are results.
        /// </summary>
        private void InitializeGraph()
        {
            Graph.UserPreferences = EuphylliaAppWrap.Instance.Prefs;
            TryApplyNewGraphLegendEntryLimitFromUserPreference();
            if (_resultsDoc != null)
            {
                Graph.Preferences = _resultsDoc.VariablePreferences;
            }
            if (Results != null)
            {
                Graph.Curves.RemoveAll();
                // The plotting source is null when the zone does not implement
                // IResultsPlottingDataHandler.
                IPlottingDataSource plottingDataSource = (Results as IResultsPlottingDataHandler)?.PlottingDataSource;
                Graph.Curves.Add(Results.Matrix, GraphCurveSelectionType.ContiguousPoints, GraphCurveMoveType.None, plottingDataSource);
                foreach (var axis in Graph.AllAxes)
                    AddVariables(axis);
                DefaultLayout();
            }
            SetInformationObjects();
        }

        /// <summary>
        /// Chooses which information areas are allowed and shown by default. Only a non-overlay
        /// document whose zone has a file uses that file's settings and header items; otherwise
        /// everything starts at Title, and Legend is added to the screen default. Visibility is
        /// then read from the screen flags; for example, Title|Legend shows the title and legend
        /// and hides the header.
        /// </summary>
        private void SetInformationObjects()
        {
            GraphInformationDisplay allowed = GraphInformationDisplay.Title;
            GraphInformationDisplay onScreenDefault = GraphInformationDisplay.Title;
            GraphInformationDisplay onPrinterDefault = GraphInformationDisplay.Title;

            if (ResultsDoc != null && !ResultsDoc.IsOverlayDoc && Results != null && Results.File != null)
            {
                onScreenDefault = Results.File.InformationOnScreenDefault;
                onPrinterDefault = Results.File.InformationOnPrinterDefault;
                allowed = Results.File.InformationAllowed;
                Graph.Header.Items = Results.File.GetDefaultHeaderItems();
            }
            else
            {
                onScreenDefault |= GraphInformationDisplay.Legend;
            }

            Graph.InformationAllowed = allowed;
            Graph.InformationOnScreenDefault = onScreenDefault;
            Graph.InformationOnPrinterDefault = onPrinterDefault;

            Graph.Title.Visible = (onScreenDefault & GraphInformationDisplay.Title) > 0;
            Graph.Header.Visible = (onScreenDefault & GraphInformationDisplay.Top) > 0;
            Graph.Legend.Visible = (onScreenDefault & GraphInformationDisplay.Legend) > 0;

            // The title font and border are set on every call, including after a reset to
            // defaults.
            Graph.Title.Font = new CalroVex.CommonComponents.General.FontSettings("Arial", 14);
            Graph.Title.BorderStyle = CalroVex.CommonComponents.Graph.BorderStyle.None;
        }

        private void AddVariables(IAxis axis)
        {
        }

        /// <summary>
        /// Assigns axis variables. The matrix's own defaults are tried first, and the simple
        /// fallback runs only if the matrix has no calculator or none of its default axes received
        /// a variable.
        /// </summary>
        private void DefaultLayout()
        {
            // Do a default setting (best settings based on algorithm within the matrix)
            bool settingsSet = false;
            if (Results.Matrix.CalculatorPresent)
            {
                GraphAxisDefaultsCollection axisDefaults = Results.Matrix.GetDefaultGraphVariables();
                Graph.SetAxisVariables(axisDefaults);
                // A single axis with at least one variable counts as a successful default layout.
                for (int i = 0; i < axisDefaults.Count; i++)
                {
                    if (axisDefaults[i].Variables.Count > 0)
                    {
                        settingsSet = true;
                    }
                }
            }
            if (!settingsSet)
            {
                int count = Results.Matrix.VariableCount;
                // We know we have at least x and y otherwise this routine
                // would not have been called so do a simple default here
                if (count > 1)
                {
                    // Fallback mapping: matrix variable 0 goes to axis index 0, variable 1 to
                    // index 2, and a third variable, if any, to index 3. With fewer than two
                    // variables nothing is assigned.
                    GraphAxisDefaultsCollection axisDefaults = new GraphAxisDefaultsCollection();
                    axisDefaults.AddVariable(0, Results.Matrix.GetVariable(0));
                    axisDefaults.AddVariable(2, Results.Matrix.GetVariable(1));
                    if (count > 2)
                        axisDefaults.AddVariable(3, Results.Matrix.GetVariable(2));
                    Graph.SetAxisVariables(axisDefaults);
                }
            }
        }

        /// <summary>
        /// Public entry point for applying view settings that were assigned before the graph loaded
        /// but not yet applied; it does nothing once they are loaded.
        /// </summary>
        public void EnsureSettingsLoaded()
        {
            LoadViewSettings();
        }

        public void ResetToDefaults()
        {
            Graph.ResetToDefaults();
        }

        public void ResetCurrentObjectToDefaults()
        {
            Graph.ResetCurrentObjectToDefaults();
        }

        #region CheckActiveViewLoaded

        /// <summary>
        /// FinishLoad runs only when the active view is being set, the zones have loaded and the
        /// graph has loaded, whichever of these happens last. Clearing SettingActiveView makes sure
        /// it runs once for each request.
        /// </summary>
        public void CheckActiveViewLoaded()
        {
            if (SettingActiveView && ZonesLoaded && GraphLoaded)
            {
                Graph.FinishLoad();
                SettingActiveView = false;
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Drops the references to the results and detaches the graph's event handlers; it is
        /// called from Dispose.
        /// </summary>
        protected void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                _resultsDoc = null;
                _results = null;
                DisconnectGraph();
            }
        }

        // some windows may need the graph disconnected for memory
        // cleanup so not handled within DisposeMain
        internal void DisconnectGraph()
        {
            // Removes the two handlers that TaGraphLoad subscribed, so the graph no longer calls
            // back into this panel.
            if (Graph != null)
            {
                var title = Graph.Title as IGraphObjectDefaults;
                if (title != null)
                {
                    title.AfterResetToDefaults -= TitleAfterResetToDefaults;
                }
                Graph.DisplayedVariablesChanged -= Graph_DisplayedVariablesChanged;
            }
        }
        #endregion

        /// <summary>
        /// Writes both backing fields directly, so a change to both values costs one PositionGraph
        /// call rather than two through the property setters.
        /// </summary>
        public void SetFixedAspectRatio(bool fixedAspectRatio, SizeF aspectRatio)
        {
            bool doLayout = fixedAspectRatio != FixedAspectRatio || aspectRatio != AspectRatio;
            if (doLayout)
            {
                _fixedAspectRatio = fixedAspectRatio;
                _aspectRatio = aspectRatio;
                PositionGraph();
            }
        }

        /// <summary>
        /// Fills the panel when no fixed ratio is set or either ratio dimension is not positive.
        /// Otherwise it fits the largest graph of the requested ratio into the client area minus
        /// the scroll bar sizes and centres it. Example: ratio 4:2 (2.0), client 800x600, no scroll
        /// bars: 800/600 is about 1.33, which is below 2, so the width decides; the graph is
        /// 800x400 at (0,100).
        /// </summary>
        private void PositionGraph()
        {
            SuspendLayout();
            if (FixedAspectRatio && AspectRatio.Width > 0 && AspectRatio.Height > 0)
            {
                double aspectRatio = AspectRatio.Width / AspectRatio.Height;
                Graph.Dock = DockStyle.None;
                // Measure the screen's resolution
                double screenResolution;
                using (Graphics graphics = CreateGraphics())
                {
                    screenResolution = graphics.DpiX / graphics.DpiY;
                }
                // the graph control size used to include the scroll bars which made things extra complex
                // vertical bar width is about 17, height about 12, but may vary by OS, theme etc
                // It is simpler to exclude them.
                Size barSize = Graph.VisibleScrollBarSizes;  // measured scroll bar sizes 
                int allotedWidth = ClientRectangle.Width - barSize.Width;
                int allotedHeight = ClientRectangle.Height - barSize.Height;
                // determines whether graphsize is determined by height or width
                double controlAspectRatio = (double)allotedWidth / allotedHeight;
                double graphHeight;
                double graphWidth;
                // Both branches pick the limiting dimension: the graph is bound by width when the
                // available area is relatively narrower than the target ratio, and by height
                // otherwise.
                if (aspectRatio > 1)
                {
                    // control wider than height
                    if (controlAspectRatio < aspectRatio)
                    {
                        // determined by width
                        graphWidth = allotedWidth; //control width;
                        graphHeight = graphWidth / aspectRatio;
                    }
                    else
                    {
                        // determined by height
                        graphHeight = allotedHeight; //control height;
                        graphWidth = graphHeight * aspectRatio;
                    }
                }
                else
                {
                    // graph height >= width
                    if (controlAspectRatio > aspectRatio)
                    {
                        // determined by height
                        graphHeight = allotedHeight; // control height;
                        graphWidth = graphHeight * aspectRatio;
                    }
                    else
                    {
                        // determined by width
                        graphWidth = allotedWidth; // control width;
                        graphHeight = graphWidth / aspectRatio;
                    }
                }
                // center settings account for the scroll bar sizes
                Graph.Location = new Point(
                    ClientRectangle.Left + (int)((ClientRectangle.Width - (graphWidth + barSize.Width)) / 2),
                    ClientRectangle.Top + (int)((ClientRectangle.Height - (graphHeight + barSize.Height)) / 2));
                // The size is truncated to whole pixels, so the drawn ratio can be off by a
                // fraction of a pixel.
                Graph.Size = new Size((int)graphWidth, (int)graphHeight);
                // The font ratio uses the full client size, not the fitted graph size.
                Graph.SetFontRatio(ClientRectangle.Size);
            }
            else
            {
                Graph.Dock = DockStyle.Fill;
                Graph.ResetFontRatio();
            }
            ResumeLayout();
        }

        /// <summary>
        /// Only a fixed ratio needs manual repositioning; with DockStyle.Fill the docking layout
        /// already resizes the graph.
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            if (FixedAspectRatio)
            {
                PositionGraph();
            }
            base.OnClientSizeChanged(e);
        }

        /// <summary>
        /// A change in displayed variables can alter the scroll bars, so a fixed-ratio layout is
        /// recomputed. Failures are reported at Info level without a dialog rather than thrown from
        /// the event.
        /// </summary>
        private void Graph_DisplayedVariablesChanged(object sender, AxisVariablesEventArgs e)
        {
            try
            {
                if (FixedAspectRatio)
                {
                    PositionGraph();
                }
            }
            catch (Exception ex)
            {
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, 10568, Properties.Resources.GraphDisplayedVariablesChangedFailed, ex, false);
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer components are disposed first, then the panel's own references and graph
        /// handlers are released, and finally the base class is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and configures the graph control and hooks its Load event to TaGraphLoad, which
        /// starts the loading sequence.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphPanel));
            taGraph = new CalroVex.CommonComponents.Graph.ElteVan();
            ((System.ComponentModel.ISupportInitialize)(taGraph)).BeginInit();
            SuspendLayout();
            // 
            // taGraph
            // 
            taGraph.AutoSizeAxes = true;
            taGraph.AxisToLabelSpacing = 800;
            taGraph.BackColor = System.Drawing.Color.White;
            taGraph.BackgroundArea = CalroVex.CommonComponents.Graph.BackgroundArea.PlotArea;
            taGraph.BackgroundColor1 = System.Drawing.SystemColors.Window;
            taGraph.BackgroundColor2 = System.Drawing.SystemColors.Window;
            taGraph.DelayedUpdateEnabled = false;
            resources.ApplyResources(taGraph, "taGraph");
            taGraph.GraphNotDefinedString = "The graph has not been defined yet";
            taGraph.IgnoreDataChangeIfWithinScaleRange = false;
            taGraph.InformationOnPrinterDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Title;
            taGraph.InformationOnScreenDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Title;
            taGraph.IsPrinting = false;
            taGraph.Name = "taGraph";
            taGraph.UseLocalBuffering = true;
            taGraph.YAxesLayout = CalroVex.CommonComponents.Graph.YAxesLayout.Default;
            taGraph.Load += TaGraphLoad;
            ((System.ComponentModel.ISupportInitialize)(taGraph)).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
