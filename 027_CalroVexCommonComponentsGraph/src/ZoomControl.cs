using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// A user controls that has a graph and a button that can be opened (fixed in one of the 4 corners of graph) and
    /// the graph can be closed so only the button is visible.
    /// </summary>
    public partial class ZoomControl : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Horizontal offset of the inner graph when docked in a right-hand corner.
        /// </summary>
        private const int BorderSize = 6;

        private ElteVan _originalGraph;
        private bool _allAxes;
        private AxisDefinition _originalActiveXAxis;
        private AxisDefinition _originalActiveYAxis;
        private bool _isOpen;
        private bool _loaded;
        private Size _initialSize;
        private ZoomControlDockStyle _dockedAt;

        private delegate void ShowZoomRectangleDelegate();

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Creates an instance of the graph and attaches it to the original graph.
        /// </summary>
        /// <param name="originalGraph">The graph that will be set to zoomControl1.</param>
        /// <param name="allAxes">
        /// If <see langword="true"/> then all the axes of the graph will be drawn otherwise
        /// only the active Y and X axes will be drawn.
        /// </param>
        public ZoomControl(ElteVan originalGraph, bool allAxes)
        {
            CheckParameter.ForNull(originalGraph, "The original graph cannot be null.");

            _originalGraph = originalGraph;

            // The button exists only after InitializeComponent, so its image is set afterwards.
            InitializeComponent();

            buttonOpenClose.Image = Properties.Resources.SouthEastArrow;

            // _allAxes must be set before ConnectEvents, which branches on it.
            _allAxes = allAxes;

            ConnectEvents();

            CurvesDisplaySettings displaySettings = originalGraph.CurvesDisplaySettings as CurvesDisplaySettings;
            if (displaySettings != null)
            {
                // Unsubscribed again in DisposeMain.
                displaySettings.SettingsChanged += OriginalCurvesSettingsSettingsChanged;
            }

            // The designer size becomes the open size, and the control starts collapsed to the
            // button.
            _initialSize = Size;
            Size = buttonOpenClose.Size;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomControl"/> class 
        /// for designer usages only.
        /// </summary>
        /// <seealso cref="OriginalGraph"/>
        public ZoomControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Events

        /// <summary>
        /// When the zoom rectangle is being moved then this event occurs.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The event is needed because you move the graph with the highlight rectangle in it and you want to
        /// know what the new X and Y axes are when it is moved, this way you can change them on the original 
        /// graph.
        /// </para>
        /// </remarks>
        public event EventHandler<HighlightRectangleEventArgs> ZoomRectangleMoving;

        /// <summary>
        /// When the zoom rectangle is moved then this event occurs.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The event is needed because you move the graph with the highlight rectangle in it and you want to
        /// know what the new X and Y axes are when it is moved, this way you can change them on the original 
        /// graph.
        /// </para>
        /// </remarks>
        public event EventHandler<HighlightRectangleEventArgs> ZoomRectangleMoved;

        /// <summary>
        /// When the zoom rectangle is being resized then this event occurs.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The event is needed because you move the graph with the highlight rectangle in it and you want to
        /// know what the new X and Y axes are when it is moved, this way you can change them on the original 
        /// graph.
        /// </para>
        /// </remarks>
        public event EventHandler<HighlightRectangleEventArgs> ZoomRectangleSizing;

        /// <summary>
        /// When the zoom rectangle is being resized then this event occurs.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The event is needed because you move the graph with the highlight rectangle in it and you want to
        /// know what the new X and Y axes are when it is moved, this way you can change them on the original 
        /// graph.
        /// </para>
        /// </remarks>
        public event EventHandler<HighlightRectangleEventArgs> ZoomRectangleSized;

        /// <summary>
        /// Forces an update of the <see cref="ZoomRectangleSizing"/> and <see cref="ZoomRectangleMoving"/> events.
        /// </summary>
        public event EventHandler<HighlightRectangleEventArgs> ZoomRectangleForceUpdate;

        /// <summary>
        /// Occurs when the open state is changed.
        /// </summary>
        public event EventHandler<EventArgs> OpenStateChanged;

        /// <summary>
        /// What to do when the position of the ZoomRectangle changes.
        /// </summary>
        public event EventHandler PositionChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// The original graph that is drawn microscopically in the ZoomControl.
        /// </summary>
        public ElteVan OriginalGraph
        {
            get
            {
                return _originalGraph;
            }
            set
            {
                _originalGraph = value;
            }
        }

        /// <summary>
        /// If <see langword="true"/> then all the axes of the graph will be drawn otherwise
        /// only the active Y and X axes will be drawn.
        /// </summary>
        public bool AllAxes
        {
            get
            {
                return _allAxes;
            }
            set
            {
                // DisconnectEvents branches on _allAxes, so it must run before the flag changes.
                // Otherwise it would unsubscribe from a different set of axes than was subscribed.
                DisconnectEvents();

                _allAxes = value;

                // Reconnecting also re-reads the original's active axes when switching to
                // single-axis mode.
                ConnectEvents();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the immediate update or
        /// delayed update is selected, if <see langword="true"/>, then delayed update is enabled,
        /// and if <see langword="false"/>, then immediate update is enabled.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is used only in the SmartTGA, when the user wants to use animations. Instead of using
        /// an animation every time an event occurs and the graph has to change, we use the delayed update. Instead
        /// of updating the graph immediately we update it only when the <see cref="OnDelayedUpdate"/> is called and
        /// subscribed.
        /// </para>
        /// <para>
        /// This event does not disable if the <see cref="ElteVan.DelayedUpdateEnabled"/> property is
        /// enabled, it just enables or disables delayed update or immediate update.
        /// </para>
        /// </remarks>
        public bool DelayedUpdateEnabled
        {
            set
            {
                if (graph != null)
                {
                    graph.DelayedUpdateEnabled = value;
                }
            }

            get
            {
                // Reports false when there is no inner graph.
                return ((graph != null) && graph.DelayedUpdateEnabled);
            }
        }

        /// <summary>
        /// The actual usercontrol being used (used for events).
        /// </summary>
        public UserControl Control
        {
            get
            {
                return graph;
            }
        }

        /// <summary>
        /// Does one of the controls of the ZoomControl have focus?
        /// </summary>
        public bool HasFocus
        {
            get
            {
                // Only direct children are checked; focus inside a nested control is not seen.
                foreach (Control c in Controls)
                {
                    if (c.Focused)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Internal use only.
        /// </summary>
        internal AxisDefinition OriginalActiveXAxis
        {
            get
            {
                return _originalActiveXAxis;
            }
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        internal AxisDefinition OriginalActiveYAxis
        {
            get
            {
                return _originalActiveYAxis;
            }
        }

        /// <summary>
        /// Internal open state value.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        internal bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                // Setting the same value does nothing, so OpenStateChanged fires only on a real
                // change. Layout is applied before the event so handlers see the new size and
                // position.
                if (_isOpen != value)
                {
                    _isOpen = value;
                    ShowOpenOrClosed();

                    OnOpenStateChanged();
                }
            }
        }

        /// <summary>
        /// The position that the zoom control is docked at.
        /// </summary>
        internal ZoomControlDockStyle DockedAt
        {
            get
            {
                return _dockedAt;
            }
            set
            {
                // Only the four corners are accepted; any other value throws
                // ArgumentOutOfRangeException. The layout is redone only when the corner actually
                // changes.
                if (value != ZoomControlDockStyle.BottomLeft &&
                    value != ZoomControlDockStyle.BottomRight &&
                    value != ZoomControlDockStyle.TopLeft &&
                    value != ZoomControlDockStyle.TopRight)
                {
                    throw new ArgumentOutOfRangeException("value", value, Properties.Resources.ZoomControl_DockedAt_Invalid_ZoomControlDockedStyle);
                }

                if (value != _dockedAt)
                {
                    _dockedAt = value;
                    ShowOpenOrClosed();
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the zoom rectangle in the zoom control.
        /// </summary>
        public void ShowZoomRectangle()
        {
            if (InvokeRequired)
            {
                // Marshals to the UI thread. BeginInvoke returns before the rectangle is shown.
                BeginInvoke(
                    new ShowZoomRectangleDelegate(ShowZoomRectangleMethod));
            }
            else
            {
                ShowZoomRectangleMethod();
            }
        }

        /// <summary>
        /// Draws a mini highlight rectangle looking at the graph. Used for the unit tests of the zoomcontrol.
        /// </summary>
        public void ShowZoomRectangleMethod()
        {
            if (graph != null)
            {
                AxisDefinition activeXAxis = graph.ActiveXAxis as AxisDefinition;
                // ConnectEvents fills the stored original axes only when not drawing all axes. In
                // all-axes mode they keep whatever was last stored, and when null the rectangle is
                // cleared.
                AxisDefinition originalActiveXAxis = OriginalActiveXAxis;
                AxisDefinition activeYAxis = graph.ActiveYAxis as AxisDefinition;
                AxisDefinition originalActiveYAxis = OriginalActiveYAxis;

                // In all-axes mode the first original axis that is both scale-calculated and
                // manually scaled wins. The preview axis at the same index is paired with it, so
                // both graphs must keep their axes in the same order. If no axis qualifies, the
                // stored active axes are used instead.
                if (_allAxes && (_originalGraph != null))
                {
                    IAxisCollection axes = _originalGraph.XAxes;
                    for (int i = 0; i < axes.Count; i++)
                    {
                        if (axes[i].ScaleCalculated && axes[i].Scaling.IsManualScale)
                        {
                            originalActiveXAxis = axes[i] as AxisDefinition;
                            activeXAxis = graph.XAxes[i] as AxisDefinition;
                            break;
                        }
                    }

                    axes = _originalGraph.YAxes;
                    for (int i = 0; i < axes.Count; i++)
                    {
                        if (axes[i].ScaleCalculated && axes[i].Scaling.IsManualScale)
                        {
                            originalActiveYAxis = axes[i] as AxisDefinition;
                            activeYAxis = graph.YAxes[i] as AxisDefinition;
                            break;
                        }
                    }
                }

                if ((originalActiveXAxis != null) && (originalActiveYAxis != null))
                {
                    bool xManual = originalActiveXAxis.Scaling.IsManualScale;
                    bool yManual = originalActiveYAxis.Scaling.IsManualScale;

                    if (xManual || yManual)
                    {
                        double x1;
                        double x2;

                        // X Axis.
                        if (xManual)
                        {
                            x1 = originalActiveXAxis.Scaling.ManualRange.Min;
                            x2 = originalActiveXAxis.Scaling.ManualRange.Max;
                        }
                        else
                        {
                            x1 = 1e+35;
                            x2 = 1e+35;
                        }

                        // Y Axis.
                        double y1;
                        double y2;

                        if (yManual)
                        {
                            y1 = originalActiveYAxis.Scaling.ManualRange.Min;
                            y2 = originalActiveYAxis.Scaling.ManualRange.Max;
                        }
                        else
                        {
                            y1 = 1e+35;
                            y2 = 1e+35;
                        }

                        // X goes in as (min, max) but Y goes in as (max, min). An axis without
                        // manual scale passes 1e+35 for both of its bounds instead of a range.
                        graph.SetZoomRectangle(activeXAxis, x1, x2, activeYAxis, y2, y1);
                    }
                    else
                    {
                        graph.ClearZoomRectangle();
                    }
                }
                else
                {
                    graph.ClearZoomRectangle();
                }
            }
        }

        /// <summary>
        /// Gets the zoom rectangle in the zoom control.
        /// </summary>
        public IHighlightRectangle GetZoomRectangle()
        {
            return (graph != null) ? graph.GetHighlightRectangle() : null;
        }

        /// <summary>
        /// Updates all the settings of the original graph to the one in the preview (except the ZoomRectangle).
        /// </summary>
        public void UpdateGraph()
        {
            InitializeZoomGraph();
        }

        /// <summary>
        /// Updates the curves of the graph.
        /// </summary>
        public void UpdateCurves()
        {
            if (graph != null)
            {
                graph.ForceUpdateCurves();
            }
        }

        /// <summary>
        /// Make all axes not have manual scale (not zoom).
        /// </summary>
        public void FixAxes()
        {
            if (graph != null)
            {
                // In single-axis mode this needs both stored original axes to be non-null.
                FixAxes(graph.XAxes, _originalActiveXAxis);
                FixAxes(graph.YAxes, _originalActiveYAxis);

                if ((graph != null) && (_originalGraph != null))
                {
                    graph.CopyActiveAxesToThis(_originalGraph);
                }
            }
        }

        /// <summary>
        /// When the active curves changed, update the ZoomControl selected axes.
        /// </summary>
        public void UpdateSelectedAxes()
        {
            if (!_allAxes)
            {
                if ((graph != null) && (_originalGraph != null) &&
                    (_originalActiveXAxis != null) && (_originalActiveYAxis != null))
                {
                    DisconnectEvents();

                    // Reconnecting re-reads the original's current active axes and moves the
                    // scale-type subscription to them.
                    ConnectEvents();

                    graph.CopyAxisSettingsToPreview(_originalGraph);

                    graph.SetActiveXAxis(_originalActiveXAxis.Index);
                    graph.SetActiveYAxis(_originalActiveYAxis.Index);

                    // FixAxes must precede CopyManualSettings, because color assignment depends on
                    // the axis visibility it sets.
                    FixAxes();

                    graph.CopyCurveDisplaySettingsToPreview(_originalGraph);

                    SetLinesToSolid();
                    CopyManualSettings();

                    CopyCurves();
                }
            }
        }

        /// <summary>
        /// Delayed update.
        /// </summary>
        public void OnDelayedUpdate()
        {
            if (graph != null)
            {
                graph.OnDelayedUpdate();
            }
        }

        /// <summary>
        /// Delayed update state changed.
        /// </summary>
        public void OnDelayedUpdateStateChanged()
        {
            if (graph != null)
            {
                graph.OnDelayedUpdateStateChanged();
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Main dispose function.
        /// </summary>
        /// <param name="disposing"><c>true</c> if disposing the class.</param>
        protected void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                if (_originalGraph != null)
                {
                    // Handlers attached to the original graph are removed here so the original no
                    // longer holds a reference to this control.
                    _originalGraph.BackgroundSettings.BackgroundSettingChanged -= BackgroundSettingChanged;

                    CurvesDisplaySettings displaySettings = _originalGraph.CurvesDisplaySettings as CurvesDisplaySettings;
                    if (displaySettings != null)
                    {
                        displaySettings.SettingsChanged -= OriginalCurvesSettingsSettingsChanged;
                    }

                    _originalGraph = null;
                }

                // DisconnectEvents unsubscribes through the stored axis fields, so it must run
                // before they are nulled below.
                DisconnectEvents();

                // After this every graph-null guard turns the public methods into no-ops. The
                // child control is still in Controls and is disposed by base.Dispose.
                graph = null;

                _originalActiveXAxis = null;
                _originalActiveYAxis = null;
            }
        }

        #endregion

        #region Private Events

        private void ZoomControlLoad(object sender, EventArgs e)
        {
            // This must be set before ShowOpenOrClosed, which does nothing until loaded.
            _loaded = true;

            InitializeZoomGraph();

            ShowOpenOrClosed();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the smallgraph from the original graph.
        /// </summary>
        private void InitializeZoomGraph()
        {
            if ((graph != null) && (_originalGraph != null))
            {
                try
                {
                    // Redraw is resumed in finally, so a failing copy still leaves the preview
                    // redrawing.
                    graph.SuspendRedraw();

                    graph.Preferences = _originalGraph.Preferences;
                    graph.VariablesHandler = _originalGraph.VariablesHandler;

                    graph.CopyAxisSettingsToPreview(_originalGraph);

                    // This runs right after the axis copy because the copy can bring the
                    // original's manual zoom and visibility with it.
                    FixAxes();

                    graph.CopyBackgroundSettingsToPreview(_originalGraph);

                    graph.CopyAxisVariablesToPreview(_originalGraph);

                    graph.CopyCurveDisplaySettingsToPreview(_originalGraph);

                    // The display settings copy restores the original's line styles, so they are
                    // forced back to thin solid after it.
                    SetLinesToSolid();

                    CopyCurves();

                    // Style generation is switched off before the manual colors are written.
                    graph.CurvesDisplaySettings.AutoGenerateStyle = false;
                    CopyManualSettings();

                    graph.GraphLayout.AutoSizeAxes = false;
                    // Two X axis slots and four Y axis slots, matching the counts used in
                    // CopyManualSettings.
                    for (int i = 0; i < 2; i++)
                    {
                        graph.GraphLayout.SetXAxisHeight(i, 250);
                    }

                    for (int i = 0; i < 4; i++)
                    {
                        graph.GraphLayout.SetYAxisWidth(i, 250);
                    }

                    // Set invisible axes.
                    IAxisCollection axes = graph.AllAxes;
                    // Axis lines are hidden in the preview.
                    foreach (IAxis axis in axes)
                    {
                        axis.Line.Style = GraphLineStyle.None;
                    }

                    // Set active axes if not to draw all.
                    if (!AllAxes)
                    {
                        // Single-axis mode requires both stored original axes to be non-null here.
                        graph.SetActiveXAxis(_originalActiveXAxis.Index);
                        graph.SetActiveYAxis(_originalActiveYAxis.Index);
                    }

                    InitializeWhatToDraw();

                    InitializeWhatToSelect();

                    ShowZoomRectangle();

                    // Removing before adding keeps repeated calls, such as through UpdateGraph,
                    // from subscribing twice. Removing a handler that was never added does
                    // nothing.
                    graph.ObjectsMoving -= GraphObjectsMoving;
                    graph.ObjectsMoved -= GraphObjectsMoved;
                    graph.ObjectsSizing -= GraphObjectsSizing;
                    graph.ObjectsSized -= GraphObjectsSized;
                    _originalGraph.BackgroundSettings.BackgroundSettingChanged -= BackgroundSettingChanged;

                    graph.ObjectsMoving += GraphObjectsMoving;
                    graph.ObjectsMoved += GraphObjectsMoved;
                    graph.ObjectsSizing += GraphObjectsSizing;
                    graph.ObjectsSized += GraphObjectsSized;

                    _originalGraph.BackgroundSettings.BackgroundSettingChanged += BackgroundSettingChanged;
                }
                finally
                {
                    graph.ResumeRedraw();
                }
            }
        }

        /// <summary>
        /// Set all lines to <see cref="LineSettings.ThinSolid"/>, setter of ZoomControl
        /// only.
        /// </summary>
        private void SetLinesToSolid()
        {
            if (graph != null)
            {
                // Manual settings
                ICurvesManualSettings manualStyle = graph.CurvesDisplaySettings as ICurvesManualSettings;

                if (manualStyle != null)
                {
                    for (int i = 0; i < manualStyle.ManualSettingsCount; i++)
                    {
                        manualStyle.SetManualLineStyle(i, LineSettings.ThinSolid);
                    }
                }
                // Predefined
                int predefinedSchemeLength = graph.CurvesDisplaySettings.PredefinedLineStyles.Length;
                for (int i = 0; i < predefinedSchemeLength; i++)
                {
                    graph.CurvesDisplaySettings.SetSchemeLineStyle(i, LineSettings.ThinSolid);
                }
            }
        }

        /// <summary>
        /// Copies the curves from the preview graph to the small graph.
        /// </summary>
        private void CopyCurves()
        {
            if ((graph != null) && (_originalGraph != null))
            {
                // The preview is rebuilt from scratch on every call.
                graph.Curves.RemoveAll();

                List<Guid> zoneIds = new List<Guid>(_originalGraph.Curves.Count);

                try
                {
                    // The resume is in finally so the collection is not left suspended if an Add
                    // throws. It receives one zone id per copied curve, duplicates included.
                    graph.Curves.SuspendUpdateAvailableVariables();

                    foreach (IGraphResultsMatrix curve in _originalGraph.Curves)
                    {
                        if (curve.IsSpecialCurve)
                        {
                            graph.Curves.AddSpecialCurve(curve, curve.SpecialCurveName, GraphCurveSelectionType.None, GraphCurveMoveType.None);
                        }
                        else
                        {
                            // Curves are added selectable by points, and the loop below then turns
                            // selection off for every preview curve.
                            graph.Curves.Add(curve, GraphCurveSelectionType.Points, GraphCurveMoveType.None);
                        }

                        zoneIds.Add(curve.ZoneId);
                    }
                }
                finally
                {
                    graph.Curves.ResumeUpdateAvailableVariables(zoneIds, false);
                }

                foreach (IGraphResultsMatrix curve in graph.Curves)
                {
                    curve.SelectionType = GraphCurveSelectionType.None;
                }
            }
        }

        #endregion

        #region Private Event Handlers

        /// <summary>
        /// When the background setting changes,
        /// </summary>
        private void BackgroundSettingChanged(object sender, EventArgs e)
        {
            if ((graph != null) && (_originalGraph != null))
            {
                graph.CopyBackgroundSettingsToPreview(_originalGraph);
                graph.Invalidate();
            }
        }

        /// <summary>
        /// When the highlight rectangle is being moved then we use this event to find
        /// if it is the highlightrectangle to report the change.
        /// </summary>
        private void GraphObjectsMoving(object sender, GraphObjectsEventArgs e)
        {
            // Only the first highlight rectangle among the moved objects is reported. Other
            // objects are ignored, and no event fires if none is found.
            for (int i = 0; i < e.Count; i++)
            {
                IHighlightRectangle tempRect = e[i] as IHighlightRectangle;

                if (tempRect != null)
                {
                    OnZoomRectangleMoving(new HighlightRectangleEventArgs(tempRect));
                    return;
                }
            }
        }

        /// <summary>
        /// Fires the <see cref="ZoomRectangleMoving"/> event.
        /// </summary>
        /// <param name="e">Event arguments used in the event.</param>
        private void OnZoomRectangleMoving(HighlightRectangleEventArgs e)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot leave a null delegate.
            EventHandler<HighlightRectangleEventArgs> handler = ZoomRectangleMoving;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// When the highlight rectangle is done moving then we use this event to find
        /// if it is the highlightrectangle to report the change.
        /// </summary>
        private void GraphObjectsMoved(object sender, GraphObjectsEventArgs e)
        {
            for (int i = 0; i < e.Count; i++)
            {
                IHighlightRectangle tempRect = e[i] as IHighlightRectangle;

                if (tempRect != null)
                {
                    OnZoomRectangleMoved(new HighlightRectangleEventArgs(tempRect));
                    return;
                }
            }
        }

        /// <summary>
        /// Fires the <see cref="ZoomRectangleMoved"/> event.
        /// </summary>
        /// <param name="e">Event arguments used in the event.</param>
        private void OnZoomRectangleMoved(HighlightRectangleEventArgs e)
        {
            EventHandler<HighlightRectangleEventArgs> handler = ZoomRectangleMoved;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// When the highlight rectangle is being resized then we use this event to find
        /// if it is the highlightrectangle to report the change.
        /// </summary>
        private void GraphObjectsSizing(object sender, GraphObjectsSizeEventArgs e)
        {
            for (int i = 0; i < e.Count; i++)
            {
                IHighlightRectangle tempRect = e[i] as IHighlightRectangle;

                if (tempRect != null)
                {
                    OnZoomRectangleSizing(new HighlightRectangleEventArgs(tempRect, e.SizedInX, e.SizedInY));

                    return;
                }
            }
        }

        /// <summary>
        /// Fires the <see cref="ZoomRectangleSizing"/> event.
        /// </summary>
        /// <param name="e">Event arguments used in the event.</param>
        private void OnZoomRectangleSizing(HighlightRectangleEventArgs e)
        {
            EventHandler<HighlightRectangleEventArgs> handler = ZoomRectangleSizing;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// When the highlight rectangle is done resizing then we use this event to find
        /// if it is the highlightrectangle to report the change.
        /// </summary>
        private void GraphObjectsSized(object sender, GraphObjectsSizeEventArgs e)
        {
            for (int i = 0; i < e.Count; i++)
            {
                IHighlightRectangle tempRect = e[i] as IHighlightRectangle;

                if (tempRect != null)
                {
                    OnZoomRectangleSized(new HighlightRectangleEventArgs(tempRect, e.SizedInX, e.SizedInY));
                    return;
                }
            }
        }

        /// <summary>
        /// Fires the <see cref="ZoomRectangleSized"/> event.
        /// </summary>
        /// <param name="e">Event arguments used in the event.</param>
        private void OnZoomRectangleSized(HighlightRectangleEventArgs e)
        {
            EventHandler<HighlightRectangleEventArgs> handler = ZoomRectangleSized;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Fires the <see cref="ZoomRectangleForceUpdate"/> event.
        /// </summary>
        /// <param name="e">Event arguments used in the event.</param>
        private void OnZoomRectangleForceUpdate(HighlightRectangleEventArgs e)
        {
            EventHandler<HighlightRectangleEventArgs> handler = ZoomRectangleForceUpdate;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Fires the <see cref="OpenStateChanged"/> event.
        /// </summary>
        private void OnOpenStateChanged()
        {
            EventHandler<EventArgs> handler = OpenStateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fires the <see cref="PositionChanged"/> event.
        /// </summary>
        private void OnPositionChanged()
        {
            EventHandler handler = PositionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Initializes the WhatToDraw property of the graph.
        /// </summary>
        private void InitializeWhatToDraw()
        {
            if (graph != null)
            {
                graph.WhatToDraw.DisableAll();

                graph.WhatToDraw.Set(DrawingPart.Axes, true);
                graph.WhatToDraw.Set(DrawingPart.Background, true);
                graph.WhatToDraw.Set(DrawingPart.FullColor, true);
                graph.WhatToDraw.Set(DrawingPart.Curves, true);
                graph.WhatToDraw.Set(DrawingPart.CurvesNotMoving, true);
                graph.WhatToDraw.Set(DrawingPart.AllowRepositioning, true);
            }
        }

        /// <summary>
        /// Initializes the WhatToSelect property of the graph.
        /// </summary>
        private void InitializeWhatToSelect()
        {
            if (graph != null)
            {
                graph.WhatCanBeSelected.DisableAll();
                graph.WhatCanBeSelected.Set(DrawingPart.HighlightRectangle, true);
            }
        }

        /// <summary>
        /// Makes the axes not manually scaled according to the current setting.
        /// </summary>
        /// <param name="originalActiveAxis">The original active axis.</param>
        /// <param name="axes">The graph axes.</param>
        private void FixAxes(IEnumerable<IAxis> axes, AxisDefinition originalActiveAxis)
        {
            // Each axis is cast to AxisDefinition, so any other IAxis implementation throws
            // InvalidCastException.
            foreach (AxisDefinition tempAxis in axes)
            {
                // Clearing manual scale makes the preview show the full range rather than the
                // zoomed one.
                tempAxis.Scaling.IsManualScale = false;
                // Single-axis mode shows only the axis whose index matches the original's active
                // axis, so originalActiveAxis must not be null there. All-axes mode shows every
                // axis that has displayed variables.
                if (!_allAxes)
                {
                    tempAxis.Visible = (tempAxis.Index == originalActiveAxis.Index);
                }
                else
                {
                    tempAxis.Visible = tempAxis.DisplayedVariablesCount > 0;
                }
            }
        }

        #region ShowOpenOrClosed

        /// <summary>
        /// Shows <see cref="ZoomControl"/> closed or opened.
        /// </summary>
        private void ButtonOpenCloseClick(object sender, EventArgs e)
        {
            IsOpen = !IsOpen;
        }

        /// <summary>
        /// Shows the open or closed.
        /// </summary>
        private void ShowOpenOrClosed()
        {
            // Until Load has run, changes to IsOpen or DockedAt are only stored. ZoomControlLoad
            // applies them once the control is loaded.
            if (_loaded && (graph != null))
            {
                SuspendLayout();

                Size newSize;

                if (_isOpen)
                {
                    newSize = _initialSize;

                    buttonOpenClose.Image = GetCloseButtonImage();
                    toolTip1.SetToolTip(buttonOpenClose, Properties.Resources.ZoomControl_Close);
                }
                else
                {
                    newSize = buttonOpenClose.Size;

                    buttonOpenClose.Image = GetOpenButtonImage();
                    toolTip1.SetToolTip(buttonOpenClose, Properties.Resources.ZoomControl_Open);
                }

                // Positions are computed before the graph is shown or hidden, and PositionChanged
                // is raised only after layout has resumed.
                ChangePositions(newSize);

                graph.Visible = _isOpen;

                ResumeLayout();
                PerformLayout();

                OnPositionChanged();
            }
        }

        /// <summary>
        /// Changes the positions when anchored at one of the 4 corners. This needs to be called every time the
        /// <paramref name="newSize"/> or the <see cref="DockedAt"/> value changes.
        /// </summary>
        /// <param name="newSize">The new size.</param>
        private void ChangePositions(Size newSize)
        {
            if (graph != null)
            {
                // Requires a parent. This is only reached after Load.
                Size parentSize = Parent.Size;

                // Children are placed using the current Width and Height, and only then is Size
                // changed to newSize. Setting the button anchor first keeps the button in its
                // corner while the control grows or shrinks.
                switch (_dockedAt)
                {
                    case ZoomControlDockStyle.BottomLeft:
                        buttonOpenClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                        graph.Location = new Point(0, Height - graph.Height);
                        buttonOpenClose.Location = new Point(0, Height - buttonOpenClose.Height);
                        Location = new Point(0, parentSize.Height - newSize.Height);
                        break;

                    case ZoomControlDockStyle.BottomRight:
                        buttonOpenClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                        // In the right-hand corners the graph starts BorderSize pixels in from the
                        // left edge. In the left-hand corners it starts at 0.
                        graph.Location = new Point(BorderSize, Height - graph.Height);
                        buttonOpenClose.Location = new Point(Width - buttonOpenClose.Width, Height - buttonOpenClose.Height);
                        // Example: with a 400x300 parent and a closed 24x24 size, the control goes
                        // to (376, 276).
                        Location = new Point(parentSize.Width - newSize.Width, parentSize.Height - newSize.Height);
                        break;

                    case ZoomControlDockStyle.TopLeft:
                        buttonOpenClose.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        graph.Location = new Point(0, 0);
                        buttonOpenClose.Location = new Point(0, 0);
                        Location = new Point(0, 0);
                        break;

                    case ZoomControlDockStyle.TopRight:
                        buttonOpenClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                        graph.Location = new Point(BorderSize, 0);
                        buttonOpenClose.Location = new Point(Width - buttonOpenClose.Width, 0);
                        Location = new Point(parentSize.Width - newSize.Width, 0);
                        break;
                }

                Size = newSize;
            }
        }

        /// <summary>
        /// Gets the image that is used for closing the zoomControl.
        /// </summary>
        /// <returns>The image used for closing the zoomControl.</returns>
        private Image GetCloseButtonImage()
        {
            // The close image points toward the docked corner. It is null only for a corner
            // outside the four handled here.
            Image returnValue = null;

            switch (_dockedAt)
            {
                case ZoomControlDockStyle.BottomLeft:
                    returnValue = Properties.Resources.SouthWestArrow;
                    break;

                case ZoomControlDockStyle.BottomRight:
                    returnValue = Properties.Resources.SouthEastArrow;
                    break;

                case ZoomControlDockStyle.TopLeft:
                    returnValue = Properties.Resources.NorthWestArrow;
                    break;

                case ZoomControlDockStyle.TopRight:
                    returnValue = Properties.Resources.NorthEastArrow;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the image that is used for opening the zoomControl.
        /// </summary>
        /// <returns>The image used for opening the zoomControl.</returns>
        private Image GetOpenButtonImage()
        {
            // The open image points away from the docked corner.
            Image returnValue = null;

            switch (_dockedAt)
            {
                case ZoomControlDockStyle.BottomLeft:
                    returnValue = Properties.Resources.NorthEastArrow;
                    break;

                case ZoomControlDockStyle.BottomRight:
                    returnValue = Properties.Resources.NorthWestArrow;
                    break;

                case ZoomControlDockStyle.TopLeft:
                    returnValue = Properties.Resources.SouthEastArrow;
                    break;

                case ZoomControlDockStyle.TopRight:
                    returnValue = Properties.Resources.SouthWestArrow;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Draws the entire zoom control.
        /// </summary>
        private void ZoomControlPaint(object sender, PaintEventArgs e)
        {
            // Graph has border, button not because it shows 3d,
            // so this only draws the border when the graph is visible.
            if (IsOpen)
            {
                // Only the left and top edges are drawn.
                Rectangle rect = ClientRectangle;
                e.Graphics.DrawLine(Pens.DarkGray, new Point(rect.Left, rect.Bottom), new Point(rect.Left, rect.Top));
                e.Graphics.DrawLine(Pens.DarkGray, new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top));
            }
        }

        #endregion

        /// <summary>
        /// What happens when the original graph axis type changed.
        /// </summary>
        private void OriginalAxisScaleTypeChanged(object sender, AxisScaleTypeEventArgs e)
        {
            if (graph != null)
            {
                AxisDefinition origAxis = sender as AxisDefinition;
                IHighlightRectangle highlightRectangle = graph.FindObject(GraphObjectType.HighlightRectangle) as IHighlightRectangle;

                if ((origAxis != null) && (highlightRectangle != null))
                {
                    // The offset of 2 treats the preview's AllAxes as holding its two X axes
                    // first, then the Y axes. For example, original Y axis index 1 maps to
                    // AllAxes[3]. This must stay in step with the two X and four Y slots sized in
                    // InitializeZoomGraph.
                    int index = origAxis.Index;

                    if (origAxis.Vertical)
                    {
                        index += 2;
                    }

                    if ((graph.AllAxes[index].Scaling != null) && (origAxis.Scaling != null))
                    {
                        graph.AllAxes[index].Scaling.ScaleType = origAxis.Scaling.ScaleType;
                        // LogBase is taken from the axis itself, not from its Scaling.
                        graph.AllAxes[index].Scaling.LogBase = origAxis.LogBase;
                    }

                    // Listeners are told to recompute the zoomed region after the scale type
                    // changes. This happens only when a highlight rectangle exists.
                    OnZoomRectangleForceUpdate(new HighlightRectangleEventArgs(highlightRectangle));
                }
            }
        }

        /// <summary>
        /// When the original curves settings changed then we need to update the curves manual settings of the zoomcontrol.
        /// </summary>
        private void OriginalCurvesSettingsSettingsChanged(object sender, CurvesDisplayEventArgs e)
        {
            CopyManualSettings();
        }

        /// <summary>
        /// Copies manual settings from the original curves (based on the displayed variables in the xaxis
        /// and the displayed variables in the yaxis) to the graphs manual settings.
        /// </summary>
        private void CopyManualSettings()
        {
            if ((graph != null) && (_originalGraph != null))
            {
                ICurvesManualSettings manual = graph.CurvesDisplaySettings as ICurvesManualSettings;

                if (manual != null)
                {
                    // All manual styles are reset to thin solid before colors are reassigned. This
                    // keeps slots left without a color from keeping an old style.
                    for (int i = 0; i < manual.ManualSettingsCount; i++)
                    {
                        manual.SetManualLineStyle(i, LineSettings.ThinSolid);
                    }

                    // Manual color slots are numbered in loop order across all curves. A curve
                    // with two displayed Y variables on one visible Y axis takes slots 0 and 1,
                    // and the next curve starts at 2. Special curves take no slot.
                    int curveNumber = 0;

                    foreach (IGraphResultsMatrix curve in _originalGraph.Curves)
                    {
                        if (curve.IsSpecialCurve)
                        {
                            // Dont fix special curves.
                        }
                        else
                        {
                            // Visibility is read from the preview's axes, so FixAxes must run
                            // before this to decide which variables get a color.
                            for (int xAxis = 0; xAxis < 2; xAxis++)
                            {
                                // Display is false so we dont select the variables, so we only select the 
                                // displayed variables for the curves.
                                AxisDefinition axisDef = graph.XAxes[xAxis] as AxisDefinition;
                                int columnIndex;
                                if ((axisDef != null) && axisDef.IsVisible && (axisDef.GetDisplayedVariableWithOverride(0) != null) &&
                                    curve.ContainsVariable(axisDef.GetDisplayedVariableWithOverride(0).Id, out columnIndex))
                                {
                                    // Now for the Y axes.
                                    for (int yAxis = 0; yAxis < 4; yAxis++)
                                    {
                                        AxisDefinition tempAxis = graph.YAxes[yAxis] as AxisDefinition;

                                        if ((tempAxis != null) && tempAxis.IsVisible)
                                        {
                                            // This index always equals i, and the found column
                                            // index is not used.
                                            int columnIndex2 = 0;
                                            for (int i = 0; i < tempAxis.DisplayedVariablesCount; i++)
                                            {
                                                IVariableDisplay varDisplay = tempAxis.DisplayedVariables[columnIndex2];

                                                if (curve.ContainsVariable(varDisplay.Id, out columnIndex))
                                                {
                                                    GraphCurveDisplaySettings displaySet = _originalGraph.GetCurveDisplaySettings(tempAxis, i, curve);
                                                    manual.SetManualColor(curveNumber, displaySet.Color);
                                                    curveNumber++;
                                                }

                                                columnIndex2++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Events Control

        /// <summary>
        /// Connects the events.
        /// </summary>
        private void ConnectEvents()
        {
            // In single-axis mode this stores the original's current active axes and subscribes
            // only to them. In all-axes mode it subscribes to every AxisDefinition and leaves the
            // stored fields untouched. It must be paired with DisconnectEvents under the same
            // _allAxes value.
            if (_originalGraph != null)
            {
                if (!_allAxes)
                {
                    _originalActiveXAxis = _originalGraph.ActiveXAxis as AxisDefinition;
                    if (_originalActiveXAxis != null)
                    {
                        _originalActiveXAxis.ScaleTypeChanged += OriginalAxisScaleTypeChanged;
                    }

                    _originalActiveYAxis = _originalGraph.ActiveYAxis as AxisDefinition;
                    if (_originalActiveYAxis != null)
                    {
                        _originalActiveYAxis.ScaleTypeChanged += OriginalAxisScaleTypeChanged;
                    }
                }
                else
                {
                    foreach (IAxis tempAxis in _originalGraph.AllAxes)
                    {
                        AxisDefinition axis = tempAxis as AxisDefinition;
                        if (axis != null)
                        {
                            axis.ScaleTypeChanged += OriginalAxisScaleTypeChanged;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Disconnects the events.
        /// </summary>
        private void DisconnectEvents()
        {
            // In single-axis mode this unsubscribes the axes stored at connect time, even if the
            // original's active axes have changed since.
            if (!_allAxes)
            {
                if (_originalActiveXAxis != null)
                {
                    _originalActiveXAxis.ScaleTypeChanged -= OriginalAxisScaleTypeChanged;
                }

                if (_originalActiveYAxis != null)
                {
                    _originalActiveYAxis.ScaleTypeChanged -= OriginalAxisScaleTypeChanged;
                }
            }
            else
            {
                if (_originalGraph != null)
                {
                    foreach (IAxis tempAxis in _originalGraph.AllAxes)
                    {
                        AxisDefinition axis = tempAxis as AxisDefinition;
                        if (axis != null)
                        {
                            axis.ScaleTypeChanged -= OriginalAxisScaleTypeChanged;
                        }
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
