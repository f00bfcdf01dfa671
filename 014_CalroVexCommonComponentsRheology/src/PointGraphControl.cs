using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneralUI.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.RheologyGeneralUI
{
    /// <summary>
    /// Curve(s) composed from functions of a results matrix's vector tuples.
    /// Used to show waveform data as time passes, and the instrument is moving.
    /// </summary>
    public class PointGraphControl : UserControl
    {
        /// <summary>
        /// Width to height ratio; a 500 pixel wide client gives a graph 500 / 1.618 = 309 pixels
        /// high.
        /// </summary>
        const double GoldenRatio = 1.618;

        /// <summary>
        /// New on every instance, so two controls never share this id.
        /// </summary>
        readonly Guid _pointGraphTypeId = Guid.NewGuid();
        ResultsMatrix _resultsMatrix = null;
        IVariablesHandler _variablesHandler = null;
        IVariablePreferences _variablePreferences = null;
        PointDataDefinition _definition;

        PointGraphTitleType _pointGraphTitleType = PointGraphTitleType.None;

        bool _alreadyDisposed = false;


        /// <summary>
        /// Returns a helper class that manages the new/change/delete
        /// sort of events, and other pieces that ought to be common
        /// between PointGraphControl and PointGraphControlManager...
        /// for the *current* graph of *this* object.
        /// </summary>
        PointGraphHelper GraphHelper { get; set; }

        #region WhatToDoWithThese
        /// <summary>
        /// Fields below are shared between the instrument's waveform event and the idle tick; _key
        /// guards the pending waveform fields.
        /// </summary>
        IInstrumentPointData _instrument         = null;
        ResultsMatrix        _newWaveformMatrix  = null;
        Guid                 _newWaveformId      = Guid.Empty;
        bool                 _doClearLiveData    = false;
        Guid                 _livePointDataType  = Guid.Empty;
        readonly object      _key                = new object();
        #endregion

        /// <summary>
        /// Initializes a new instance of the PointGraphControl class.
        /// </summary>
        public PointGraphControl()
        {
            InitializeComponent();

            GraphHelper = new PointGraphHelper(graph);

            Graph.UserPreferences = MainApp.App.Prefs; 
        }

        /// <summary>
        /// Raised when the view switches between the graph and the information text.
        /// </summary>
        public event EventHandler ViewChanged;

        #region -> Properties

        /// <summary>
        /// Gets the type identifier for this point graph...
        /// </summary>
        /// <value>
        /// The type of the data for point graph.
        /// </value>
        public Guid PointGraphTypeId => _pointGraphTypeId;

        /// <summary>
        /// How the user fills out / expresses this graph...  Is its name its title, or just a label?
        /// </summary>
        /// <value>
        /// The type of the title.
        /// </value>
        public PointGraphTitleType TitleType
        {
            get
            {
                return _pointGraphTitleType;
            }
            set
            {
                // Only the three known values are accepted; anything else throws before any state
                // changes.
                if ((value != PointGraphTitleType.None) && 
                    (value != PointGraphTitleType.Title) && 
                    (value != PointGraphTitleType.Label))
                {
                    throw new System.ArgumentOutOfRangeException("value", value,
                        Properties.Resources.PointGraphControl_TitleType_Invalid_point_graph_title_type_);
                }

                if (_pointGraphTitleType != value)
                {
                    _pointGraphTitleType = value;

                    // Title not selected means there's no title / label displayed...
                    if (_pointGraphTitleType == PointGraphTitleType.None)
                    {
                        // Choosing None hides the title, but choosing Title or Label does not show
                        // it again here.
                        graph.Title.Visible = false;
                    }
                }
            }
        }

        public IInstrumentPointData Instrument
        {
            get
            {
              return _instrument;
            }
            set
            {
                // in case control has been initialized for a different instrument.
                if(_instrument != null)
                    _instrument.OnWaveformChange -= new GeneralInstrument.WaveformMatrixChange(instrument_OnWaveformChange);

                _instrument = value;
                // A null value detaches the control without subscribing.
                if(_instrument != null)
                    _instrument.OnWaveformChange += new GeneralInstrument.WaveformMatrixChange(instrument_OnWaveformChange);
            }
        }

        /// <summary>
        /// Gets or sets the variables handler for this object to use.
        /// </summary>
        /// <value>
        /// The variables handler.
        /// </value>
        public IVariablesHandler VariablesHandler
        {
            get
            {
                return _variablesHandler;
            }
            set
            {
                _variablesHandler = value;

                graph.VariablesHandler = _variablesHandler;
            }
        }

        /// <summary>
        /// Gets or sets the variable preferences for this object to use.
        /// </summary>
        /// <value>
        /// The variables preferences.
        /// </value>
        public IVariablePreferences VariablesPreferences
        {
            get
            {
                return _variablePreferences;
            }
            set
            {
                _variablePreferences = value;

                graph.Preferences = _variablePreferences;
            }
        }

        /// <summary>
        /// Exposes the raw results this graph has, for external detection.
        /// </summary>
        public ResultsMatrix ResultsMatrix 
        { 
            get 
            { 
                return _resultsMatrix; 
            } 
        }

        /// <summary>
        /// First curve's color.
        /// </summary>
        public Color Y1Color
        {
            get
            {
                return PointGraphHelper.GetCurveColor(0, graph);
            }
            set
            {
                PointGraphHelper.SetCurveColor(0, value, graph);
            }
        }

        /// <summary>
        /// Second curve's color.
        /// </summary>
        public Color Y2Color
        {
            get
            {
                return PointGraphHelper.GetCurveColor(1, graph);
            }
            set
            {
                PointGraphHelper.SetCurveColor(1, value, graph);
            }
        }

        /// <summary>
        /// Thickness of the first curve's line.
        /// </summary>
        public int Y1LineThickness
        {
            get
            {
                return PointGraphHelper.GetCurveThickness(0, graph);
            }
            set
            {
                PointGraphHelper.SetCurveThickness(0, value, graph);
            }
        }

        /// <summary>
        /// Thickness of the second curve's line.
        /// </summary>
        public int Y2LineThickness
        {
            get
            {
                return PointGraphHelper.GetCurveThickness(1, graph);
            }
            set
            {
                PointGraphHelper.SetCurveThickness(1, value, graph);
            }
        }

        /// <summary>
        /// Gets the graph from this wrapping control
        /// </summary>
        public ElteVan Graph
        {
            get
            {
                return graph;
            }
        }

        #endregion

        /// <summary>
        /// Puts this point graph into the starting configuration
        /// </summary>
        public void SetVariables( PointDataDefinition dataDefinition)
        {
            // The graph is set up from the definition first; any previous data is dropped because
            // it may not match the new variables.
            GraphHelper.CopyVariablesToGraph(dataDefinition);
            _resultsMatrix = null;
            _definition = dataDefinition;
        }

        /// <summary>
        /// Clears out the data for this graph, and shows the no data text.
        /// </summary>
        public void ClearData()
        {
            _resultsMatrix = null;
            ShowInformationText(Resources.PointGraph_NoData);
        }

        /// <summary>
        /// Sets the results data shown by this point graph.
        /// </summary>
        public void SetData(ResultsMatrix resultsMatrixToSet, Guid attachmentId, IInstrumentPointData instrumentToUse)
        {
            // Called before the disposed check, so a null matrix throws even on a disposed
            // control.
            CheckParameter.ForNull(resultsMatrixToSet, null);

            if (_alreadyDisposed)
            {
                return;
            }

            try
            {
                // Redraw is held off while the definition and curves change, and resumed in
                // finally even if setup throws.
                graph.SuspendRedraw();

                SetPointGraphTypeId(attachmentId, resultsMatrixToSet, instrumentToUse);

                // If we found a point data definition, use its target graph description to draw the graph.
                if (_definition != null)
                {
                    // Data is kept and shown only when a definition was found; otherwise
                    // SetPointGraphTypeId has already shown the unknown data text.
                    _resultsMatrix = resultsMatrixToSet;
                    GraphHelper.SetCurveOnGraph(resultsMatrixToSet, _definition);
                    ShowData();
                }
            }            
            finally
            {
                graph.ResumeRedraw();
            }
        }

        /// <summary>
        /// Copies the image of this graph to the clipboard.
        /// </summary>
        public void Copy()
        {
            // Copies the graph image to the clipboard; the -1 arguments are passed to the graph
            // control unchanged.
            Graph.Copy(-1, -1);
        }

        /// <summary>
        /// Adds an annotation to this curve, returning it to the caller so it can be formatted further if desired.
        /// </summary>
        /// <param name="text">Text the annotation should say.</param>
        /// <param name="color">Color of the annotation.</param>
        /// <param name="logicalPosition">Logical x/y position the annotation should be parked at.</param>
        /// <returns>The text of the annotation we created.</returns>
        public IAnnotation AddAnnotation(string text, Color color, PointF logicalPosition)
        {
            if(Graph.Annotations != null)
            {
                return Graph.Annotations.AddAnnotation(text, color, logicalPosition, true, false);
            }

            // Null when the graph has no annotation collection, so callers must check the result.
            return null;
        }

        /// <summary>
        /// Removes (i.e. deletes) all annotations on this graph.
        /// </summary>
        public void RemoveAllAnnotations()
        {
            if(Graph.Annotations != null)
            {
                Graph.Annotations.RemoveAll();
            }
        }

        /// <summary>
        /// When this control loads...
        /// </summary>
        void PointGraphControlLoad(object sender, EventArgs e)
        {
            // With no data yet the control starts on the no data message instead of an empty
            // graph.
            if (_resultsMatrix == null)
            {
                ShowInformationText(Resources.PointGraph_NoData);
            }

            // Notice when / who will handle data arrival when the the instrument isn't moving...
            MainApp.App.IdleScheduler.AddClientForIdleProcessing(
                    10, new TimeSpan(0, 0, 2), OnIdleTick);
        }

        /// <summary>
        /// When this control is resized...
        /// </summary>
        void PointGraphControlSizeChanged(object sender, EventArgs e)
        {
            Size s = this.ClientSize;
            // Height is capped at the width, so the graph is never taller than it is wide; for
            // example a 300 by 500 client gives a 300 by 300 graph.
            if (s.Height > s.Width)
            {
                s.Height = s.Width;
            }

            graph.Size = s;
            graph.Location = new Point(0, 0);
        }

        /// <summary>
        /// Looks up the point data definition for the given type and sets up the graph for it.
        /// </summary>
        /// <param name="pointGraphTypeIdToSet"></param>
        /// <param name="results"></param>
        /// <param name="instrumentToUse"></param>
        void SetPointGraphTypeId(Guid pointGraphTypeIdToSet, ResultsMatrix results, IInstrumentPointData instrumentToUse)
        {
            PointDataDefinition newDef = null;

            if (instrumentToUse != null)
            {
                newDef = instrumentToUse.GetPointDataDefinition(pointGraphTypeIdToSet, results);
            }

            // Setup runs again only when the definition changes, so repeated data of the same type
            // reuses the current graph setup.
            if ((_definition == null) || (_definition != newDef))
            {
                // The new definition is accepted only if it has a graph at this helper's index and
                // that graph either has an X variable or the current definition defines no
                // variables for it.
                if ((newDef != null) && (newDef.GraphDefinitionCount > GraphHelper.GraphIndex) &&
                    ((newDef.GetGraphDefinition(GraphHelper.GraphIndex).XVariable != Guid.Empty) ||
                      !GraphHelper.AnyVariablesDefinedForGraph(_definition)))
                {
                    SetVariables(newDef);
                    // Delayed update is turned on for the definition before the graph is built
                    // from it.
                    newDef.UseDelayedUpdate = true;
                    GraphHelper.InitializeGraph(newDef);
                }
                else
                {
                    // Clearing the definition makes the next data set look up a definition again.
                    _definition = null;
                    ClearData();
                    // Replaces the no data text that ClearData has just set.
                    ShowInformationText(Resources.UnknownPointDataText);
                }
            }
        }

        /// <summary>
        /// Makes the graph visible and tells it to do its thing...
        /// </summary>
        void ShowData()
        {
            PositionGraph();
            ShowGraph();
        }

        /// <summary>
        /// Sizes the graph to the control's width in the golden ratio.
        /// </summary>
        void PositionGraph()
        {
            // Uses the golden ratio height, unlike the resize handler, which caps the height at
            // the width.
            graph.Size = new Size(ClientSize.Width, (int)(ClientSize.Width / GoldenRatio));
            graph.Location = new Point(0, 0);
        }

        /// <summary>
        /// Makes the *graph* visible.
        /// </summary>
        void ShowGraph()
        {
            graph.Visible = true;

            informationText.Visible = false;  // Other controls visibility...

            graph.Visible = true;             // The graph's visibility...

            OnViewChanged();                  // Announce the change in getting ready for...
        }

        /// <summary>
        /// Makes the *information label* visible.
        /// </summary>
        /// <param name="text">Text to display</param>
        void ShowInformationText(string text)
        {
            graph.Visible = false;            // Other controls' visibility...
            
            informationText.Text = text;      // The label's text / applicability...

            informationText.Visible = true;   // The label's visibility...
            // Fill lets the message cover the whole control while the graph is hidden.
            informationText.Dock = DockStyle.Fill;

            OnViewChanged();                  // Announce the change in getting ready for...
        }

        /// <summary>
        /// Announces the visibility change has changed and await its reception for 
        /// further modifications to the *view* of this user control, vs. its *data set*.
        /// </summary>
        void OnViewChanged()
        {
            ViewChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// This is what the dispose does for this object.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> disposing.</param>
        protected void DisposeMain(bool disposing)
        {
            // Set first so that SetData called later returns without touching the disposed graph.
            _alreadyDisposed = true;

            GraphHelper.DisconnectDelayedUpdate();

            if (_instrument != null)
            {
                _instrument.OnWaveformChange -= new GeneralInstrument.WaveformMatrixChange(instrument_OnWaveformChange);
            }

            // Without this the scheduler would keep calling a disposed control.
            MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);
        }

        void instrument_OnWaveformChange(ResultsMatrix rm, Guid id)
        {
            lock (_key)
            {
                // Runs on the instrument's thread; it only stores the newest waveform, and the
                // idle tick applies it on the UI side.
                _newWaveformMatrix = rm;
                _newWaveformId = id;

                // A null matrix with a non-empty id asks for the live data to be cleared; null
                // with an empty id changes nothing.
                _doClearLiveData = ((_newWaveformMatrix == null) && (_newWaveformId != Guid.Empty));
            }
        }

        /// <summary>
        /// Idle tick handler.
        /// </summary>
        void OnIdleTick(object sender, EventArgs e)
        {
            bool doSetLiveData         = false;
            ResultsMatrix newMat       = null;
            Guid          newMatGuid   = Guid.Empty;
            bool          doClearData  = false;

            try
            {
                lock (_key)
                {
                    if ((_newWaveformId != Guid.Empty) && (_newWaveformMatrix != null))
                    {
                        // A matrix is taken only if a transaction opens; otherwise it stays
                        // pending and is tried again on a later tick.
                        doSetLiveData = (_newWaveformMatrix.StartTransaction(false, 50) > 0);

                        if (doSetLiveData)
                        {
                            newMat = _newWaveformMatrix;
                            newMatGuid = _newWaveformId;
                            // Pending fields are cleared only after the matrix is taken, so a
                            // waveform arriving later is not lost.
                            _newWaveformMatrix = null;
                            _newWaveformId = Guid.Empty;
                        }
                    }
                    else
                    {
                        // The clear flag is read and reset, so one clear request clears the data
                        // once.
                        doClearData = _doClearLiveData;
                        _doClearLiveData = false;
                    }
                }

                if (doSetLiveData)
                {
                    // Graph work happens outside the lock so the instrument thread is not blocked
                    // while drawing.
                    SetLiveData(newMat, newMatGuid);
                }
                else if (doClearData)
                {
                    SetLiveData(null, Guid.Empty);
                }
            }
            catch (Exception ex)
            {
                // Failures are reported without a dialog so an error here does not interrupt the
                // user on every tick.
                MainAppNotify.NotifyNoDialog(NotificationLevel.DebugError, 14300,
                    Resources.PointGraphControlIdleFailed, ex, false);
            }
            finally
            {
                // The transaction opened above is always ended, even when drawing fails.
                if (doSetLiveData && (newMat != null))
                {
                    newMat.EndTransaction();
                }
            }
        }

        /// <summary>
        /// Used on group headers and anything else that uses BindingSource objects for live waveform data.
        /// </summary>
        public void SetLiveData(ResultsMatrix resultsMatrixToSet, Guid pointDataType)
        {
            _livePointDataType = pointDataType;
            if (resultsMatrixToSet != null)
            {
                // Without an instrument no definition can be looked up, so live data is ignored
                // and the current display stays.
                if (_instrument != null)
                {
                    // Live updates go through the graph's delayed update, unlike the setting made
                    // in InitializeComponent.
                    graph.DelayedUpdateEnabled = true;
                    SetData(resultsMatrixToSet, _livePointDataType, _instrument);
                }
            }
            else
            {
                ClearData();
            }
        }

        #region Form Designer

        CalroVex.CommonComponents.Graph.ElteVan graph;
        System.Windows.Forms.Label informationText;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Dispose windows, etc.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Runs whether or not disposing is true, so events and idle processing are always
            // detached.
            DisposeMain(disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Create the components of the control.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointGraphControl));
            graph = new ElteVan();
            informationText = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(graph)).BeginInit();
            this.SuspendLayout();
            // 
            // graph
            // 
            this.graph.AutoSizeAxes = true;
            this.graph.AxisToLabelSpacing = 800;
            this.graph.BackgroundArea = CalroVex.CommonComponents.Graph.BackgroundArea.CurveArea;
            this.graph.BackgroundColor1 = System.Drawing.SystemColors.Window;
            this.graph.BackgroundColor2 = System.Drawing.SystemColors.Window;
            this.graph.DelayedUpdateEnabled = false;
            this.graph.GraphNotDefinedString = "The graph has not been defined yet";
            resources.ApplyResources(this.graph, "graph");
            this.graph.Name = "graph";
            this.graph.UseLocalBuffering = true;
            this.graph.YAxesLayout = CommonComponents.Graph.YAxesLayout.ContentBased;
            // 
            // informationText
            // 
            this.informationText.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.informationText, "informationText");
            this.informationText.Name = "informationText";
            // 
            // PointGraphControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.informationText);
            this.Controls.Add(this.graph);
            this.Name = "PointGraphControl";
            this.Load += new System.EventHandler(this.PointGraphControlLoad);
            this.SizeChanged += new System.EventHandler(this.PointGraphControlSizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
