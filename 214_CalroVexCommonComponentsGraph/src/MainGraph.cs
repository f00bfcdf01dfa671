/*
 * Builds and holds the main graph: its axes, scroll bars, title, legend, header, footer,
 * annotations, curves, cursors, drawing objects, background settings and the display object that
 * renders them, all created and wired in the constructor. Most public properties forward to one of
 * these parts, often after a null check, so callers work through MainGraph instead of the parts.
 * Some state sits directly on the graph: preview and revert operations, delayed updates, inline
 * editing, undo flags, counters for suspended redraws and open modal forms. The axis methods at
 * the end merge each axis with the curve display settings to produce the colours, symbols and line
 * styles used to draw axis labels.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Controls;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph
{
  internal partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
  {
    /// <summary>
    /// Public bounds of a fixed logical range of 0 to 10000.
    /// </summary>
    public const float MinLogical = 0f;
    public const float MaxLogical = 10000f;

    #region Fields

    private GraphLayout _graphLayout;

    private readonly GraphOptions _options;

    private GraphBackgroundSettings _backgroundSettings;

    private readonly GraphSettings _settings;

    private LegendDefinition _legend;

    private Title _title;

    private InformationText _informationText;

    private Header _header;

    private Footer _footer;

    private InsetGraphCollection _insetGraphs;

    private Annotations _annotations;

    private GraphAxes _axes;

    private GraphScrollBars _scrollBars;

    private GraphCurvesCollection _curves;

    private CurvesDisplaySettings _curvesSettings;

    private GraphCursors _cursors;

    private DrawingObjectCollection _drawingObjects;

    private readonly List<IShading> _shadingObjects;

    private Annotation _defaultAnnotation;

    private DrawingObject _defaultDrawingObject;

    private LineToPoint _defaultAnalysisLineToPoint;
    
    private ZoomHandler _zoomHandler;

    private CurveSettingsRibbonHandler _curveSettingsRibbonHandler;

    /// <summary>
    /// Flag for work done while the graph is being restored from serialized data.
    /// </summary>
    private bool _loadingFromSerialization;

    private ElteVan _parentControl;

    private MainGraphDisplay _mainGraphDisplay;

    private readonly GraphColorHandler _colorHandler = new GraphColorHandler();
    
    private readonly GraphRichTextHandler _graphRichTextHandler = new GraphRichTextHandler();

    /// <summary>
    /// Stays false through most of construction and is set to true only at the constructor's end,
    /// after events are connected.
    /// </summary>
    private bool _addCommandToUndo;

    /// <summary>
    /// Flag that lets the graph ignore axis variable change notifications while it is set.
    /// </summary>
    private bool _ignoreVariablesChange;

    private GraphBaseObjectCollection _graphObjects;

    private GraphBaseObject _objectBeingCreated;

    private bool _delayedUpdateEnabled;

    private GraphPreviewOperation _previewOperation;

    private GraphPreviewOperation _revertOperation;

    private System.Windows.Forms.Timer _revertTimer;

    /// <summary>
    /// A nesting counter rather than a bool, so redraw stays suspended until every suspend is
    /// matched; IsRedrawSuspended reads it as greater than zero.
    /// </summary>
    private int _suspendRedrawCount;

    /// <summary>
    /// Version number of the serialized layout this class writes.
    /// </summary>
    private const int SerializationVersion = 7;

    /// <summary>
    /// Serialized data older than this version holds no header.
    /// </summary>
    private const int FirstVersionWithHeader = 5;

    /// <summary>
    /// Starts with no X sorting until XSortOrder is set.
    /// </summary>
    private SortOrder _xSortOrder = SortOrder.None;

    /// <summary>
    /// Result matrices collected during a data reload; it is internal and mutable, so other classes
    /// in the assembly add to it and clear it.
    /// </summary>
    internal List<GraphResultsMatrix> DataReloadedMatrices = new List<GraphResultsMatrix>();

    /// <summary>
    /// Axis variable changes held back to be applied later.
    /// </summary>
    private List<AxisVariableDefinition> DeferredAxisVariableChanges { get; set; }

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Creates a new MainGraph object.
    /// </summary>
    public MainGraph(ElteVan parentControl) : base(null, GraphObjectActions.None, true)
    {
      // A null parent is rejected at once, since the options, the display and the zoom handler all
      // need it.
      CheckParameter.ForNull(parentControl, "parentControl");
      _parentControl = parentControl;
      _transactionManager = new TransactionManager();
      _graphLayout = new GraphLayout(this);
      _options = new GraphOptions { Preferences = parentControl.UserPreferences };

      // The axes must exist before the scroll bars, which take _axes in their constructor;
      // CreateAxes also hooks the axes' variable change events.
      CreateAxes();
      _scrollBars = new GraphScrollBars(this, _axes);
      _title = new Title(this);
      _legend = new LegendDefinition(this);
      _informationText = new InformationText(this);
      _header = new Header(this);
      _footer = new Footer(this);
      _insetGraphs = new InsetGraphCollection();
      _annotations = new Annotations(this);
      _shadingObjects = new List<IShading>();
      // The curves collection is created before CurvesDisplaySettings, which is built over it; the
      // ribbon handler at the end depends on those settings in turn.
      _curves = new GraphCurvesCollection(this);
      _curvesSettings = new CurvesDisplaySettings(this, _curves);
      _cursors = new GraphCursors(this);
      _drawingObjects = new DrawingObjectCollection();
      // The header, title, legend and information text must be created above this point, or the
      // collection initializer would add null entries.
      _graphObjects = new GraphBaseObjectCollection(this)
        {
          _header, _title, _legend, _informationText
        };
      _backgroundSettings = new GraphBackgroundSettings(this);
      _settings = new GraphSettings(this);

      // Default templates flagged with DefaultObject; the graph owns them and disposes them when
      // they are replaced through the property setters.
      _defaultAnnotation = new Annotation(this)
                             {
                               DefaultObject = true
                             };

      _defaultDrawingObject = new DrawingObject
                                {
                                  DefaultObject = true
                                };

      _defaultAnalysisLineToPoint = new LineToPoint(this);

      // The factory result is cast with 'as', so a display of any other type becomes null and
      // fails the check on the next line.
      _mainGraphDisplay = DisplayFactory.CreateDisplay(this, Parent) as MainGraphDisplay;
      CheckParameter.ForNull(_mainGraphDisplay, "Main graph display object");

      _zoomHandler = new ZoomHandler(this, _parentControl.Parent);

      // Events are connected only after every part they may touch has been created.
      ConnectEvents();
      _addCommandToUndo = true;

      _curveSettingsRibbonHandler = new CurveSettingsRibbonHandler(this, _curvesSettings);
    }

    #endregion Constructor

    #region Properties

    #region Settings

    public IGraphCursors Cursors => _cursors;

    public override GraphObjectType ObjectType => GraphObjectType.InsetGraph;

    public override DrawingPart ObjectDrawingPart => DrawingPart.InsetGraphs;

    #region Background Settings

    /// <summary>
    /// Each background property below forwards to _backgroundSettings and checks it for null first,
    /// because the field is not readonly; the values are stored only in that object, not in
    /// MainGraph.
    /// </summary>
    public BackgroundArea BackgroundArea
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.BackgroundArea;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.BackgroundArea = value;
      }
    }

    internal BackgroundSettings MainBackgroundSettings
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.MainBackgroundSettings;
      }
    }

    internal BackgroundSettings PlotBackgroundSettings
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.PlotBackgroundSettings;
      }
    }

    public BackgroundStyle BackgroundStyle
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.BackgroundStyle;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.BackgroundStyle = value;
      }
    }

    public GradientStyle BackgroundGradientStyle
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.BackgroundGradientStyle;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.BackgroundGradientStyle = value;
      }
    }

    public int BackgroundGradientDirection
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.BackgroundGradientDirection;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.BackgroundGradientDirection = value;
      }
    }

    public Color BackgroundColor1
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.BackgroundColor1;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.BackgroundColor1 = value;
      }
    }

    public Color BackgroundColor2
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.BackgroundColor2;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.BackgroundColor2 = value;
      }
    }

    public int BackgroundGradientAngle
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.BackgroundGradientAngle;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.BackgroundGradientAngle = value;
      }
    }

    public int BackgroundTransparency
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.BackgroundTransparency;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.BackgroundTransparency = value;
      }
    }

    public string BackgroundImageFilename
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.BackgroundImageFilename;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.BackgroundImageFilename = value;
      }
    }

    public ImageFillStyle BackgroundImageFillStyle
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.BackgroundImageFillStyle;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.BackgroundImageFillStyle = value;
      }
    }

    public BackgroundStyle PlotBackgroundStyle
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.PlotBackgroundStyle;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.PlotBackgroundStyle = value;
      }
    }

    public GradientStyle PlotBackgroundGradientStyle
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.PlotBackgroundGradientStyle;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.PlotBackgroundGradientStyle = value;
      }
    }

    public int PlotBackgroundGradientDirection
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.PlotBackgroundGradientDirection;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.PlotBackgroundGradientDirection = value;
      }
    }

    public Color PlotBackgroundColor1
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.PlotBackgroundColor1;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.PlotBackgroundColor1 = value;
      }
    }

    public Color PlotBackgroundColor2
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.PlotBackgroundColor2;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.PlotBackgroundColor2 = value;
      }
    }

    public int PlotBackgroundGradientAngle
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.PlotBackgroundGradientAngle;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.PlotBackgroundGradientAngle = value;
      }
    }

    public int PlotBackgroundTransparency
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.PlotBackgroundTransparency;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.PlotBackgroundTransparency = value;
      }
    }
    public string PlotBackgroundImageFilename
    {
       get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.PlotBackgroundImageFilename;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.PlotBackgroundImageFilename = value;
      }
    }

    public ImageFillStyle PlotBackgroundImageFillStyle
    {
      get
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        return _backgroundSettings.PlotBackgroundImageFillStyle;
      }
      set
      {
        CheckParameter.ForNull(_backgroundSettings, null);
        _backgroundSettings.PlotBackgroundImageFillStyle = value;
      }
    }
    #endregion

    /// <summary>
    /// Returns the first background colour only; the style, the gradient, the second colour, the
    /// transparency and the image are not considered.
    /// </summary>
    public override Color GetActualBackgroundColor()
    {   
      return BackgroundColor1;
    }

    public IGraphBackgroundSettings BackgroundSettings => _backgroundSettings;

    public IGraphSettings Settings => _settings;

    public ILegend Legend => _legend;

    public DrawingObjectCollection DrawingObjects => _drawingObjects;

    public ITitle Title => _title;

    public IHeader Header => _header;

    public InformationText InformationText => _informationText;

    public ElteVan ParentControl => _parentControl;

    public IGraphCurvesCollection Curves => _curves;

    /// <summary>
    /// Forwards to the curves collection after checking it exists.
    /// </summary>
    public int StandardFileCount
    {
      get
      {
        CheckParameter.ForNull(_curves, null);
        return _curves.StandardFileCount;
      }
    }

    public ICurvesDisplaySettings CurvesSettings => _curvesSettings;

    public IAnnotations Annotations => _annotations;

    public IAnnotation DefaultAnnotation
    {
      get
      {
        return _defaultAnnotation;
      }
      // The old annotation is disposed after the swap, so a caller must not keep using the
      // instance it replaced. A value that is not an Annotation is stored as null by the 'as'
      // cast.
      internal set
      {
        CheckParameter.ForNull(value, "DefaultAnnotation");
        var oldAnnotation = _defaultAnnotation;
        _defaultAnnotation = value as Annotation;
        if (oldAnnotation != null)
        {
          oldAnnotation.Dispose();
        }
      }
    }

    public ILineToPoint DefaultAnalysisLineToPoint
    {
      get { return _defaultAnalysisLineToPoint; }
      // Unlike the other two default objects, the replaced line-to-point object is not disposed
      // here.
      internal set
      {
        CheckParameter.ForNull(value, "DefaultAnalysisLineToPoint");
        _defaultAnalysisLineToPoint = value as LineToPoint;
      }
    }

    public DrawingObject DefaultDrawingObject
    {
      get { return _defaultDrawingObject; }
      // The graph takes ownership of the new object and disposes the one it replaces.
      internal set
      {
        CheckParameter.ForNull(value, "DefaultDrawingObject");
        var oldDrawingObject = _defaultDrawingObject;
        _defaultDrawingObject = value;
        if (oldDrawingObject != null)
        {
          oldDrawingObject.Dispose();
        }
      }
    }

    public bool DelayedUpdateEnabled
    {
      get { return _delayedUpdateEnabled; }
      // Only a real change has any effect. Turning delayed updates off runs OnDelayedUpdate at
      // once, so deferred work is flushed; the zoom handler is then given the same state.
      set
      {
        if (_delayedUpdateEnabled != value)
        {
          _delayedUpdateEnabled = value;
          if (!_delayedUpdateEnabled)
          {
            OnDelayedUpdate();
          }

          if (_zoomHandler != null)
          {
            _zoomHandler.DelayedUpdateEnabled = _delayedUpdateEnabled;
          }
        }
      }
    }

    internal GraphPreviewOperation PreviewOperation
    {
      get { return _previewOperation; }
      // A preview and a revert cannot both be pending: setting a preview clears the revert
      // operation.
      set
      {
        _previewOperation = value;
        ClearRevertOperation();
      }
    }

    internal GraphPreviewOperation RevertOperation
    {
      get { return _revertOperation; }
      // Setting a revert drops any preview; a non-null revert also starts the revert timer, while
      // null just clears it without starting the timer.
      set
      {
        _revertOperation = value;
        _previewOperation = null;
        if (_revertOperation != null)
        {
          StartRevertTimer();
        }
      }
    }

    internal GraphColorHandler ColorHandler
    {
      get
      {
        return _colorHandler;
      }
    }

    /// <summary>
    /// Work on a background thread during an update uses the handler carried by UpdateInformation;
    /// every other case, the UI thread included, gets the graph's own handler.
    /// </summary>
    internal GraphRichTextHandler GraphRichTextHandler
    {
      get
      {
        if (UpdateInformation != null && Thread.CurrentThread.IsBackground)
        {
          return UpdateInformation.GraphRichTextHandler;
        }
        return _graphRichTextHandler;
      }
    }

    internal GraphBaseObject InlineEditObject
    {
      get { return _mainGraphDisplay?.InlineEditObject; }
      // Ignored when there is no display object or the value is unchanged. The object passed to
      // the parent is the new one when editing starts and the previous one when editing ends:
      // setting A reports A, then setting null reports A again.
      set
      {
        if (_mainGraphDisplay != null)
        {
          if (_mainGraphDisplay.InlineEditObject != value)
          {
            var oldInlineEditObject = value ?? _mainGraphDisplay.InlineEditObject;

            _mainGraphDisplay.InlineEditObject = value;
            ParentControl?.OnInlineEditStateChanged(oldInlineEditObject, GraphRichTextHandler.InlineEditControl);
          }
        }
      }
    }


    internal GraphBaseObject ObjectBeingCreated
    {
      get { return _objectBeingCreated; }
      set { _objectBeingCreated = value; }
    }

    /// <summary>
    /// Custom colours, stored here as an array of ints.
    /// </summary>
    internal int[] CustomColors { get; set; }

    /// <summary>
    /// These flags read the display object's state and return false when no display exists.
    /// </summary>
    internal bool AnyCurvesMoving
    {
      get { return _mainGraphDisplay != null && _mainGraphDisplay.AnyCurvesMoving; }
    }

    internal bool AnyObjectsMoving
    {
      get { return _mainGraphDisplay != null && _mainGraphDisplay.AnyObjectsMoving; }
    }

    internal bool AnyForegroundObjects
    {
      get { return _mainGraphDisplay != null && _mainGraphDisplay.AnyForegroundObjects; }
    }

    internal bool AnyForegroundCurves
    {
      get { return _mainGraphDisplay != null && _mainGraphDisplay.AnyForegroundCurves; }
    }

    public GraphCurveSelection FirstCurve
    {
      get { return _mainGraphDisplay != null ? _mainGraphDisplay.FirstCurve : null; }
    }

    public bool IncludeBackgroundWhenCopying
    {
      get
      {
        CheckParameter.ForNull(_options, "options");
        return _options.IncludeBackgroundWhenCopying;
      }
    }

    public bool IncludeBackgroundWhenPrinting
    {
      get
      {
        CheckParameter.ForNull(_options, "options");
        return _options.IncludeBackgroundWhenPrinting;
      }
    }

    public bool AlreadyDisposed { get; private set; }

    public GraphOptions Options { get { return _options; } }

    /// <summary>
    /// With no parent control, the default is title display only.
    /// </summary>
    public GraphInformationDisplay InformationAllowed
    {
      get { return ParentControl != null ? ParentControl.InformationAllowed : GraphInformationDisplay.TitleDisplay; }
    }

    public GraphInformationDisplay InformationOnScreenDefault
    {
      get { return ParentControl != null ? ParentControl.InformationOnScreenDefault : GraphInformationDisplay.TitleDisplay; }
    }

    public bool HeaderAllowed
    {
      get
      {
        // Tests the header bit in the parent's allowed flags; the title and information text
        // checks below work the same way and return false when there is no parent.
        return ParentControl != null && (ParentControl.InformationAllowed & GraphInformationDisplay.HeaderDisplay) != 0;
      }
    }

    public bool TitleAllowed
    {
      get
      {
        return ParentControl != null && (ParentControl.InformationAllowed & GraphInformationDisplay.TitleDisplay) != 0;
      }
    }

    public bool InformationTextAllowed
    {
      get
      {
        return ParentControl != null && (ParentControl.InformationAllowed & GraphInformationDisplay.InformationText) != 0;
      }
    }

    /// <summary>
    /// Counts open modal forms so that nested dialogs keep IsModalFormShown true until the last one
    /// closes.
    /// </summary>
    private int ActiveModalFormCount {get;set;}

    public bool IsModalFormShown
    {
      get { return ActiveModalFormCount > 0; }
    }


    public PointStampContents PointStampContents
    {
      get
      {
        CheckParameter.ForNull(Options, null);
        return Options.PointStampContents;
      }
      set
      {
        CheckParameter.ForNull(Options, null);
        Options.PointStampContents = value;
      }
    }

    /// <summary>
    /// Pending invalidation and bitmap regeneration requests, held as flags and a rectangle until
    /// they are acted on.
    /// </summary>
    private bool DoInvalidate { get; set; }
    private bool DoInvalidateRectangle { get; set; }
    private RectangleF RectangleToInvalidate { get; set; }

    private RequireRegenerateBitmap DoRegenerateBitmap { get; set; }

    private bool ResettingToDefaults { get; set; }
    internal bool CacheingText { get; set; }

    /// <summary>
    /// Set only inside this class; read by GraphRichTextHandler to choose the background-thread
    /// handler.
    /// </summary>
    internal GraphUpdateInformation UpdateInformation { get; private set; }

    public StopDrawState StopDraw { get; set; }
    public bool IsRedrawSuspended
    {
      get { return _suspendRedrawCount > 0; }
    }

    #endregion Settings

    #region Counters

    public IAxesCommonSettings AxesCommonSettings { get { return _axes.AxesCommonSettings; } }

    public AxisDefinition AxisX1 { get { return _axes.AxisX1; } }

    public AxisDefinition AxisY1 { get { return _axes.AxisY1; } }

    public AxisDefinition AxisY2 { get { return _axes.AxisY2; } }

    public AxisDefinition AxisY3 { get { return _axes.AxisY3; } }

    public AxisDefinition AxisY4 { get { return _axes.AxisY4; } }

    public AxisDefinition ActiveXAxis
    {
      get { return _axes.ActiveXAxis; }
      set { _axes.ActiveXAxis = value; }
    }

    public AxisDefinition ActiveYAxis
    {
      get { return _axes.ActiveYAxis; }
      set { _axes.ActiveYAxis = value; }
    }

    public AxisDefinition[] AxesY { get { return _axes.AxesY; } }

    public AxisDefinition[] AxesX { get { return _axes.AxesX; } }

    /// <summary>
    /// Each read builds a new AxisCollection, so two reads return different instances; keep the
    /// result if it is used more than once.
    /// </summary>
    public IAxisCollection AllAxes
    {
      get { return new AxisCollection(this); }
    }
    public IAxisCollection XAxes
    {
      get { return new AxisCollection(this, AxisOrientation.Horizontal); }
    }
    public IAxisCollection YAxes
    {
      get { return new AxisCollection(this, AxisOrientation.Vertical); }
    }

    public GraphLayout GraphLayout
    {
      get { return _graphLayout; }
    }

    public bool Undoing { get; set; }

    public bool AddCommandToUndo
    {
      get { return _addCommandToUndo; }
      set { _addCommandToUndo = value; }
    }

    public SortOrder XSortOrder
    {
      get { return _xSortOrder; }
      set
      {
        // The curves collection must exist before a sort order is accepted, although only the
        // field is stored here.
        CheckParameter.ForNull(_curves, "curves");
        _xSortOrder = value;
      }
    }

    public bool IsThermal
    {
      get { return _curves.IsThermal; }
    }

    public bool AnyNormalizedAxes => _axes.AnyNormalizedAxes;

    internal ZoomControl ZoomControl
    {
      get
      {
        return _zoomHandler?.ZoomControl;
      }
    }

    internal ZoomHandler ZoomHandler
    {
      get { return _zoomHandler; }
    }

    /// <summary>
    /// A private object created once per graph and returned by Key as the same instance for the
    /// graph's life.
    /// </summary>
    private readonly object _key = new object();

    public object Key { get { return _key; } }

    public bool GeneratingBitmap { get; set; }

    public bool RepositionRequired { get; set; }
    /// <summary>
    /// Assigned in the constructor, before any other part is created.
    /// </summary>
    private readonly TransactionManager _transactionManager;
    public ITransactionManager TransactionManager
    {
      get { return _transactionManager; }
    }

    internal bool DraggingSelectionRectangle { get { return _mainGraphDisplay != null && _mainGraphDisplay.DraggingSelectionRectangle; } }

    #endregion Counters

    /// <summary>
    /// Hidden from property browsers. Throws through CheckParameter if the display was not created,
    /// instead of returning null.
    /// </summary>
    [Browsable(false)]
    public override GraphDisplayObject DisplayObject
    {
      get
      {
        CheckParameter.ForNull(_mainGraphDisplay, "The display object must be created in the constructor.");
        return _mainGraphDisplay;
      }
    }

    #endregion Properties

    #region Methods

    #region AxesRelated

    /// <summary>
    /// Hooks MainGraphDisplayedVariablesChanged to every X axis and every Y axis, skipping a null
    /// collection, then lays out the Y axes. The constructor calls it before the scroll bars are
    /// built.
    /// </summary>
    private void CreateAxes()
    {
      _axes = new GraphAxes(this);

      if(_axes.XAxes != null)
        for (int i = 0; i < _axes.XAxes.Count; i++)
        {
          _axes.GetXAxis(i).DisplayedVariablesChanged += MainGraphDisplayedVariablesChanged;
        }

      if (_axes.YAxes != null)
        for (int i = 0; i < _axes.YAxes.Count; i++)
        {
          _axes.GetYAxis(i).DisplayedVariablesChanged += MainGraphDisplayedVariablesChanged;
        }
      UpdateYAxesLayout();
    }

    public AxisDefinition[] GetAxes()
    {
      return _axes.GetAxes();
    }

    /// <summary>
    /// Merges an axis's own settings with the curve display settings into an AxisColors result for
    /// drawing. Axis and graphics must not be null. On every path useColorFromAxis comes back
    /// false.
    /// </summary>
    public AxisColors GetAxisDisplaySettings(AxisDefinition axis, Graphics graphics, Font font, out bool useColorFromAxis)
    {
      CheckParameter.ForNull(axis, "axis");
      CheckParameter.ForNull(graphics, null);

      int axisVariableCount = axis.DisplayedVariablesCount;
      // Capacity is at least one, so an axis with no displayed variables still has slot 0 for its
      // label colour; an axis colour of Color.Empty falls back to the background's axis line
      // colour.
      AxisColors retVal = new AxisColors(axisVariableCount == 0 ? 1 : axisVariableCount)
                            {
                              LineColor = axis.Color != Color.Empty ? axis.Color : BackgroundSettings.AxisLineColor
                            };


      // Only vertical axes get one label colour, symbol and line style per displayed variable;
      // horizontal axes set only slot 0 from the axis label colour.
      if (axis.Vertical)
      {
        for (int i = 0; i < axis.DisplayedVariablesCount; i++)
        {
          // The colour from the curve settings wins unless it is Color.Empty, in which case the
          // axis label colour is used.
          Color labelColor = _curvesSettings.GetAxisColor(axis, i);
          retVal.SetAxisLabelColor(i, labelColor != Color.Empty ? labelColor : axis.LabelColor);

          int symbol = _curvesSettings.GetAxisSymbol(axis, i);
          bool generateSymbol = _curvesSettings.AutoGenerateStyle && _curvesSettings.IsLineStyleInUse;
          LineSettings axisLineStyle = _curvesSettings.GetAxisLineStyle(axis, i);
          int generatedSymbol = symbol < 0 && generateSymbol ? -1 : symbol;

          // The symbol is drawn in the label colour just stored for slot i, then turned into a
          // rich text block kept beside it.
          var graphSymbol = GetAxisSymbol(graphics, font, retVal.GetAxisLabelColor(i), i, generatedSymbol, generateSymbol, axisLineStyle);
          var axisLabelSymbol = graphSymbol.MakeRichTextBlock(graphics, i);
          retVal.SetAxisSymbol(i, axisLabelSymbol, graphSymbol);
          retVal.SetAxisLineStyle(i, axisLineStyle);
        }
      }
      else
      {
        retVal.SetAxisLabelColor(0, axis.LabelColor);
      }

      // Tick marks and tick labels are always black, whatever the axis or curve colours.
      retVal.TickColor = System.Drawing.Color.Black;
      retVal.TickLabelColor = System.Drawing.Color.Black;

      useColorFromAxis = false;
      return retVal;
    }

    #endregion AxesRelated

    #endregion Methods
  }
}
