using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.Graph.Text;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Controls;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Describes the main graph opbject, that is the main graph that graphs of a table 
    /// of results are displayed on.
    /// </summary>
    public partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
    {
        /// <summary>
        /// Minimum logical value constant
        /// </summary>
        public const float MinLogical = 0.0f;

        /// <summary>
        /// Maximum logical value constant
        /// </summary>
        public const float MaxLogical = 10000.0f;

        /// <summary>
        /// Graph display - an object used to work out layout and to draw the graph
        /// </summary>
        private GraphLayout _graphLayout;

        /// <summary>
        /// Display options
        /// </summary>
        private readonly GraphOptions _options;

        /// <summary>
        /// The background settings, these define the background colors and image.  
        /// </summary>
        private GraphBackgroundSettings _backgroundSettings;

        /// <summary>
        /// Specifies the settings for a graph, these are the non-serialized settings such as 
        /// the amount of transparency.
        /// </summary>
        private readonly GraphSettings _settings;

        /// <summary>
        /// The legend object
        /// </summary>
        private LegendDefinition _legend;

        /// <summary>
        /// The title above the graph, or null if not set
        /// </summary>
        private Title _title;

        /// <summary>
        /// The text between the title and the top of the plot area
        /// </summary>
        private InformationText _informationText;

        /// <summary>
        /// The heading in an area above the top of the plot area
        /// </summary>
        private Header _header;

        /// <summary>
        /// Information below the plot area
        /// </summary>
        private Footer _footer;

        /// <summary>
        /// The collection of inset graphs.  
        /// </summary>
        private InsetGraphCollection _insetGraphs;

        /// <summary>
        /// The collection of annotations for this graph
        /// </summary>
        private Annotations _annotations;

        /// <summary>
        /// The collection of axes associated with this graph
        /// </summary>
        private GraphAxes _axes;

        /// <summary>
        /// The scroll bars component of a graph
        /// </summary>
        private GraphScrollBars _scrollBars;

        /// <summary>
        /// The on graph curves collection
        /// </summary>
        private GraphCurvesCollection _curves;

        /// <summary>
        /// Allows filtering of curves to be displayed and allows
        /// control of various curve display settings (for example symbol settings).  
        /// </summary>
        private CurvesDisplaySettings _curvesSettings;

        /// <summary>
        /// The cursor settings
        /// </summary>
        private GraphCursors _cursors;

        /// <summary>
        /// The on graph drawing objects collection
        /// </summary>
        private DrawingObjectCollection _drawingObjects;

        /// <summary>
        /// A container for shading objects.  
        /// </summary>
        /// <remarks>
        /// This is not serialized because it is derived from the annotations.  
        /// </remarks>
        private readonly List<IShading> _shadingObjects;

        /// <summary>
        /// The default annotation object, which gives the default text settings for 
        /// newly added annotations.
        /// </summary>
        /// <remarks>For interprocess transfer</remarks>
        private Annotation _defaultAnnotation;

        /// <summary>
        /// The default drawing object settings.  
        /// </summary>
        /// <remarks>For interprocess transfer</remarks>
        private DrawingObject _defaultDrawingObject;

        /// <summary>
        /// The default analysis line to point object
        /// </summary>
        /// <remarks>For interprocess transfer</remarks>
        private LineToPoint _defaultAnalysisLineToPoint;

        /// <summary>
        /// A control for that handles the zoom control and the zoom to fit control
        /// </summary>
        private ZoomHandler _zoomHandler;

        /// <summary>
        /// Implements the curve setting features in the ribbon, and keeps the ribbon settings 
        /// synchronized with the graph settings.  
        /// </summary>
        private CurveSettingsRibbonHandler _curveSettingsRibbonHandler;

        /// <summary>
        /// A flag, true if the graph is being instantiated from serialization
        /// </summary>
        private bool _loadingFromSerialization;

        /// <summary>
        /// The control that owns the object displaying this graph
        /// </summary>
        private ElteVan _parentControl;

        /// <summary>
        /// The display object, set when this graph is displayed.     
        /// </summary>
        private MainGraphDisplay _mainGraphDisplay;

        /// <summary>
        /// Set to true if this action should add an undo command
        /// </summary>
        private bool _addCommandToUndo;

        /// <summary>
        /// Set to true when the display manager is changing all the variables
        /// </summary>
        private bool _ignoreVariablesChange;

        /// <summary>
        /// The text and other objects drawn around and outside the background area
        /// </summary>
        private GraphBaseObjectCollection _graphObjects;

        /// <summary>
        /// Reference to a newly created data object during interactive creation
        /// null if current is not being created
        /// </summary>
        private GraphBaseObject _objectBeingCreated;

        /// <summary>
        /// A list of matrices that have had their data reloaded.  
        /// </summary>
        /// <remarks>
        /// May be used in bitmap generation because of additional resources
        /// </remarks>
        internal List<GraphResultsMatrix> DataReloadedMatrices = new List<GraphResultsMatrix>();

        /// <summary>
        /// Invalidate the control after a while allowing points to be reloaded before the update.  
        /// </summary>
        private bool _delayedUpdateEnabled;

        /// <summary>
        /// Contains a preview operation for operations that are only temporary and can 
        /// be committed or cancelled. Currently this is just the equations editor.  
        /// </summary>
        private GraphPreviewOperation _previewOperation;

        /// <summary>
        /// Contains the "operation" that may be reverted to if the graph is not closed 
        /// in some way.
        /// </summary>
        /// <remarks>
        /// For example the equations tool graph preview may be moved to the revert operation,
        /// which will eventually be disposed by a timer.  
        /// </remarks>
        private GraphPreviewOperation _revertOperation;

        /// <summary>
        /// Timer used to dispose of revert operation after a delay
        /// </summary>
        private Timer _revertTimer;

        /// <summary>
        /// The color handler object.  
        /// Not serialized
        /// </summary>
        private readonly GraphColorHandler _colorHandler = new GraphColorHandler();

        /// <summary>
        /// A use count, redraws are suppressed unless the count is zero.
        /// </summary>
        private int _suspendRedrawCount;

        /// <summary>
        /// A singe key object for this object
        /// </summary>
        private readonly object _key = new object();

        /// <summary>
        /// Main graph rich text handler object - not used in concurrent display mode
        /// </summary>
        private readonly GraphRichTextHandler _graphRichTextHandler =
            new GraphRichTextHandler();

        /// <summary>
        /// A flag set to true if repositioning is required - cleared on regenerate bitmap 
        /// </summary>
        private bool _repositionRequired;

        /// <summary>
        /// Transaction Manager
        /// </summary>
        private readonly TransactionManager _transactionManager;

        /// <summary>
        /// The current serialization version
        /// </summary>
        private const int SerializationVersion = 7;

        /// <summary>
        /// The first serialization version that contains the header
        /// </summary>
        private const int FirstVersionWithHeader = 5;

        /// <summary>
        /// The content version a single graph is read and written with: the current
        /// serialization version.
        /// </summary>
        internal enum GraphContentVersion : byte
        {
            Version4WithWrite2 = SerializationVersion
        }

        #region Properties

        /// <summary>
        /// Gets or sets the deferred axis variable changes
        /// </summary>
        private List<AxisVariableDefinition> DeferredAxisVariableChanges { get; set; }

        /// <summary>
        /// Gets the cursors
        /// </summary>
        public IGraphCursors Cursors => _cursors;

        #endregion

        #region Properties - implementation of IGraphBaseObject

        /// <summary>
        /// Gets the type of the graph object
        /// </summary>
        public override GraphObjectType ObjectType => GraphObjectType.InsetGraph;

        /// <summary>
        /// Gets the part of drawing that this object is associated with
        /// </summary>
        public override DrawingPart ObjectDrawingPart => DrawingPart.InsetGraphs;

        #endregion

        #region Properties - implementation of background settings 

        /// <summary>
        /// Gets or sets which area is filled with the background appearance that is specified 
        /// by this object, or whether the fill background operation fills no area.  
        /// </summary>
        /// <seealso cref="BackgroundArea"/>
        public BackgroundArea BackgroundArea
        {
            get
            {
                // Every background accessor below checks the settings object first; all of them
                // forward straight to _backgroundSettings.
                CheckParameter.ForNull(_backgroundSettings, null);
                return _backgroundSettings.BackgroundArea;
            }
            set
            {
                CheckParameter.ForNull(_backgroundSettings, null);
                _backgroundSettings.BackgroundArea = value;
            }
        }

        /// <summary>
        /// Gets the main background settings, it will be one of the 2 public background 
        /// settings depending on which style has been selected, background or plot
        /// </summary>        
        internal BackgroundSettings MainBackgroundSettings
        {
            get
            {
                CheckParameter.ForNull(_backgroundSettings, null);
                return _backgroundSettings.MainBackgroundSettings;
            }
        }

        /// <summary>
        /// The actual plot background colors and pattern 
        /// </summary>
        internal BackgroundSettings PlotBackgroundSettings
        {
            get
            {
                CheckParameter.ForNull(_backgroundSettings, null);
                return _backgroundSettings.PlotBackgroundSettings;
            }
        }

        /// <summary>
        /// Gets or sets the background style - solid, gradient or image  
        /// </summary>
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

        /// <summary>
        /// Gets or sets the background gradient style - horizontal or vertical.  
        /// </summary>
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

        /// <summary>
        /// Gets or sets the background gradient direction, left to right or top to bottom etc. 
        /// </summary>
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

        /// <summary>
        /// Gets or sets the first of 2 colors specified for the background style.  This is used 
        /// for both solid and gradient style.
        /// </summary>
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

        /// <summary>
        /// Gets or sets the second of 2 colors specified for the background style.  This is used 
        /// only for gradient style.  
        /// </summary>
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

        /// <summary>
        /// Gets or sets the angle used to fill the background 
        /// </summary>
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

        /// <summary>
        /// Gets or sets the value representing background transparency.  
        /// </summary>
        /// <remarks>Zero is opaque.  255 is transparent.</remarks>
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

        /// <summary>
        /// Gets and sets the filename associated with the background image
        /// </summary>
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

        /// <summary>
        /// Gets and sets the image fill style - tile, center, stretch etc.  
        /// </summary>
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

        /// <summary>
        /// Gets or sets the plot background style - solid, gradient or image  
        /// </summary>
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

        /// <summary>
        /// Gets or sets the background gradient style - horizontal or vertical.  
        /// </summary>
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

        /// <summary>
        /// Gets or sets the plot background gradient direction, left to right or top to bottom etc. 
        /// </summary>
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

        /// <summary>
        /// Gets or sets the first of 2 colors specified for the background style.  This is used 
        /// for both solid and gradient style.
        /// </summary>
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

        /// <summary>
        /// Gets or sets the second of 2 colors specified for the background style.  This is used 
        /// only for gradient style.  
        /// </summary>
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

        /// <summary>
        /// Gets or sets the angle used to fill the background 
        /// </summary>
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

        /// <summary>
        /// Gets or sets the value representing plot background transparency.  
        /// </summary>
        /// <remarks>Zero is opaque.  255 is transparent.</remarks>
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

        /// <summary>
        /// Gets and sets the filename associated with the image used for the background
        /// </summary>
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

        /// <summary>
        /// Gets and sets the image fill style - tile, center, stretch etc.  
        /// </summary>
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

        /// <summary>
        /// Gets the actual background color to fill during printing/collation or editing.  
        /// This is usually derived from the background object.  
        /// </summary>
        /// <returns>The first background color.</returns>
        public override Color GetActualBackgroundColor()
        {
            // The first color is returned even for gradient styles, where the second color is
            // ignored here.
            return BackgroundColor1;
        }

        /// <summary>
        /// Gets the view of the background settings object
        /// </summary>
        public IGraphBackgroundSettings BackgroundSettings => _backgroundSettings;

        /// <summary>
        /// Gets the view of the general graph settings object
        /// </summary>
        public IGraphSettings Settings => _settings;

        /// <summary>
        /// Gets the legend object
        /// </summary>
        public ILegend Legend => _legend;

        #endregion

        /// <summary>
        /// Gets the drawing object collection of this object
        /// </summary>
        public DrawingObjectCollection DrawingObjects => _drawingObjects;

        /// <summary>
        /// Gets the title object if there is one, may return null if there is no title object.
        /// </summary>
        /// <seealso cref="Title"/>
        public ITitle Title => _title;

        /// <summary>
        /// Gets the header object if there is one, may return null.
        /// </summary>
        /// <seealso cref="Header"/>
        public IHeader Header => _header;

        /// <summary>
        /// Gets the text block containg text that is shown between the title and the plot area
        /// </summary>
        public InformationText InformationText => _informationText;

        /// <summary>
        /// Gets the control that contains this graph object
        /// </summary>
        public ElteVan ParentControl => _parentControl;

        /// <summary>
        /// Gets the collection of curves that is part of this graph object
        /// </summary>
        public IGraphCurvesCollection Curves => _curves;

        /// <summary>
        /// Gets the number of visible standard curves in this collection.  
        /// </summary>
        public int StandardFileCount
        {
            get
            {
                CheckParameter.ForNull(_curves, null);
                return _curves.StandardFileCount;
            }
        }

        /// <summary>
        /// Gets the settings for curves that are displayed (not just on this graph, but across 
        /// the application for curves of the same type.    
        /// </summary>
        public ICurvesDisplaySettings CurvesSettings => _curvesSettings;

        /// <summary>
        /// Gets the collection of annotation shapes in this graph
        /// </summary>
        public IAnnotations Annotations => _annotations;

        /// <summary>
        /// Gets or sets the default annotation settings object, this will be copied into any new 
        /// annotation object without any tracking or undo.
        /// </summary>
        public IAnnotation DefaultAnnotation
        {
            get
            {
                return _defaultAnnotation;
            }
            internal set
            {
                CheckParameter.ForNull(value, nameof(DefaultAnnotation));
                // The old default is held aside and disposed only after the field has been
                // replaced, so the field never refers to a disposed object. Anyone still holding
                // the previous default must not use it after this setter runs.
                Annotation temp = _defaultAnnotation;
                _defaultAnnotation = value as Annotation;
                temp?.Dispose();
            }
        }

        /// <summary>
        /// Gets or sets the default analysis line to point object
        /// </summary>
        public ILineToPoint DefaultAnalysisLineToPoint
        {
            get
            {
                return _defaultAnalysisLineToPoint;
            }
            internal set
            {
                CheckParameter.ForNull(value, nameof(DefaultAnalysisLineToPoint));
                _defaultAnalysisLineToPoint = value as LineToPoint;
            }
        }

        /// <summary>
        /// Gets or sets the default drawing object settings object, this will be copied into any 
        /// newly created drawing object without any tracking or undo.
        /// </summary>
        public DrawingObject DefaultDrawingObject
        {
            get => _defaultDrawingObject;
            internal set
            {
                CheckParameter.ForNull(value, nameof(DefaultDrawingObject));
                // As with the default annotation, the replaced drawing object is disposed after
                // the swap, so old references become unusable.
                DrawingObject temp = _defaultDrawingObject;
                _defaultDrawingObject = value;
                temp?.Dispose();
            }
        }

        /// <summary>
        /// Gets or sets whether to delay the update to allow time to update the 
        /// points again, this reduces the number of unnessecary repaints.  
        /// </summary>
        public bool DelayedUpdateEnabled
        {
            get
            {
                return _delayedUpdateEnabled;
            }
            set
            {
                // This acts only on a real change, so setting the same value again neither flushes
                // an update nor touches the zoom handler.
                if (_delayedUpdateEnabled != value)
                {
                    _delayedUpdateEnabled = value;
                    // Turning the delay off runs the pending delayed update at once, so a change
                    // held back while delaying is not lost.
                    if (_delayedUpdateEnabled == false)
                    {
                        OnDelayedUpdate();
                    }
                    // The zoom handler is kept in step with this flag; it may be null.
                    if (_zoomHandler != null)
                    {
                        _zoomHandler.DelayedUpdateEnabled = _delayedUpdateEnabled;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the preview operation.  
        /// Disposes of any previous revert operation.   
        /// </summary>
        internal GraphPreviewOperation PreviewOperation
        {
            get
            {
                return _previewOperation;
            }
            set
            {
                // Setting a new preview discards any revert operation still waiting, so only one
                // of the two is in play.
                _previewOperation = value;
                ClearRevertOperation();
            }
        }

        /// <summary>
        /// Gets or sets the revert operation.    
        /// This starts the timer after the preview operation has been committed.  
        /// </summary>
        internal GraphPreviewOperation RevertOperation
        {
            get
            {
                return _revertOperation;
            }
            set
            {
                // Moving an operation into revert ends the preview. The timer that disposes it
                // later starts only for a non-null operation.
                _revertOperation = value;
                _previewOperation = null;
                if (_revertOperation != null)
                {
                    StartRevertTimer();
                }
            }
        }

        /// <summary>
        /// Gets the color handler object
        /// </summary>
        internal GraphColorHandler ColorHandler => _colorHandler;

        /// <summary>
        /// Gets a reference to the rich text handler, null if one has not yet been created.
        /// </summary>
        internal GraphRichTextHandler GraphRichTextHandler
        {
            get
            {
                // Bitmap generation on a background thread uses the rich text handler from the
                // update information, so it does not share the UI thread's handler.
                if (UpdateInformation != null && System.Threading.Thread.CurrentThread.IsBackground)
                    return UpdateInformation.GraphRichTextHandler;
                return _graphRichTextHandler;
            }
        }

        /// <summary>
        /// Gets and sets the GraphObject that is being edited, this should write anything before 
        /// the selection is changed.  Null when not editing.  
        /// </summary>
        internal GraphBaseObject InlineEditObject
        {
            get
            {
                return _mainGraphDisplay?.InlineEditObject;
            }
            set
            {
                if (_mainGraphDisplay != null)
                {
                    // This only acts on a change, so the parent control is notified once per
                    // transition.
                    if (_mainGraphDisplay.InlineEditObject != value)
                    {
                        // When editing ends (value null), the object that was being edited is
                        // reported rather than null, so the control knows which edit finished.
                        var inlineEditObject = value ?? _mainGraphDisplay.InlineEditObject;
                        _mainGraphDisplay.InlineEditObject = value;

                        ParentControl?.OnInlineEditStateChanged(inlineEditObject, GraphRichTextHandler.InlineEditControl);
                    }
                }
            }
        }

        /// <summary>
        /// Gets and sets the GraphObject that is being created.  Null when not editing.  
        /// </summary>
        internal GraphBaseObject ObjectBeingCreated
        {
            get => _objectBeingCreated;
            set => _objectBeingCreated = value;
        }

        /// <summary>
        /// These four flags read false when no display object is attached.
        /// </summary>
        internal bool AnyCurvesMoving => _mainGraphDisplay != null && _mainGraphDisplay.AnyCurvesMoving;

        internal bool AnyObjectsMoving => _mainGraphDisplay != null && _mainGraphDisplay.AnyObjectsMoving;

        internal bool AnyForegroundObjects => _mainGraphDisplay != null && _mainGraphDisplay.AnyForegroundObjects;

        internal bool AnyForegroundCurves => _mainGraphDisplay != null && _mainGraphDisplay.AnyForegroundCurves;

        /// <summary>
        /// Gets/Sets the list of colors that are displayed in various palettes,
        /// by default these are supplied.  
        /// </summary>
        internal int[] CustomColors { get; set; }

        /// <summary>
        /// Gets the first curve data object.  If no curves are selected this property is null.  
        /// If more than one curve is selected one of those selected is returned.  
        /// </summary>
        public GraphCurveSelection FirstCurve => _mainGraphDisplay?.FirstCurve;

        /// <summary>
        /// Gets whether background should be included when grabbing an image for the clipboard
        /// </summary>
        public bool IncludeBackgroundWhenCopying
        {
            get
            {
                CheckParameter.ForNull(_options, "options");
                return _options.IncludeBackgroundWhenCopying;
            }
        }

        /// <summary>
        /// Gets whether background should be included when printing or grabbing an image for multi-copy files
        /// </summary>
        public bool IncludeBackgroundWhenPrinting
        {
            get
            {
                CheckParameter.ForNull(_options, "options");
                return _options.IncludeBackgroundWhenPrinting;
            }
        }

        /// <summary>
        /// Gets a flag used in disposal of this object and controls from controls.
        /// </summary>
        public bool AlreadyDisposed { get; private set; }

        /// <summary>
        /// Gets the view of the options object containing display options
        /// </summary>
        public GraphOptions Options => _options;

        /// <summary>
        /// Gets what information should be displayed.  
        /// If this graph is not owned by a control then the value is one (title only).
        /// </summary>
        public GraphInformationDisplay InformationAllowed => ParentControl != null
            ? ParentControl.InformationAllowed
            : GraphInformationDisplay.Title;

        /// <summary>
        /// Gets the default value for information displayed on the graph
        /// </summary>
        public GraphInformationDisplay InformationOnScreenDefault => ParentControl != null
            ? ParentControl.InformationOnScreenDefault
            : GraphInformationDisplay.Title;

        /// <summary>
        /// Gets a flag that tells if the header type of information is allowed to be displayed.  
        /// This is only allowed in Edit Specimen.  
        /// </summary>
        public bool HeaderAllowed => ParentControl != null &&
                                     (ParentControl.InformationAllowed & GraphInformationDisplay.Header) != 0;

        /// <summary>
        /// Gets a flag that tells if the title information is allowed to be displayed.  
        /// This is allowed in Analysis, Import, Compare and multi curve Edit Specimen.  
        /// </summary>
        public bool TitleAllowed => ParentControl != null &&
                                    (ParentControl.InformationAllowed & GraphInformationDisplay.Title) != 0;

        /// <summary>
        /// Gets a flag that tells if the information text (aka footer) type of information is allowed 
        /// to be displayed.  
        /// This is allowed in Analysis, Import and Compare but not in edit specimen.  
        /// </summary>
        public bool InformationTextAllowed => ParentControl != null &&
                                              (ParentControl.InformationAllowed & GraphInformationDisplay.InformationText) != 0;

        /// <summary>
        /// Gets a value that tells if the graph is displaying any kind of modal form.     
        /// May return false if no modal form is being displayed.  
        /// </summary>
        public bool IsModalFormShown => ActiveModalFormCount > 0;

        /// <summary>
        /// Gets or sets the point stamp contents object specifying point stamp contents for all 
        /// curves on this graph.  
        /// </summary>
        public PointStampContents PointStampContents
        {
            get
            {
                // Point stamp contents live in the options object, so they apply to all curves on
                // this graph.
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
        /// Gets update information, used during bitmap generation, null when not generating a bitmap
        /// </summary>
        internal GraphUpdateInformation UpdateInformation { get; private set; }

        /// <summary>
        /// Gets or sets the state of StopDraw to not stop (never) or after a needed point (FixedPoint)
        /// </summary>
        /// <remarks>
        /// This is useful during time certain point loading
        /// </remarks>
        public StopDrawState StopDraw { get; set; }

        /// <summary>
        /// Gets whether redraw is suspended
        /// </summary>
        public bool IsRedrawSuspended => _suspendRedrawCount > 0;

        /// <summary>
        /// Gets the key object, this is used to get the temporal graph axes (not GraphAxes which 
        /// can be put into the transaction manager))
        /// </summary>
        public object Key => _key;

        /// <summary>
        /// Gets/Sets true if the image is for exporting to zip file
        /// </summary>
        /// <remarks>
        /// In this case the bitmap is not initialized on the exporting computer
        /// </remarks>
        public bool GeneratingBitmap { get; set; }

        /// <summary>
        /// Gets or sets a flag showing that repositioning is required.  
        /// </summary>
        public bool RepositionRequired
        {
            get { return _repositionRequired; }
            set { _repositionRequired = value; }
        }

        /// <summary>
        /// Gets transaction manager
        /// </summary>
        public ITransactionManager TransactionManager => _transactionManager;

        #region Properties - internal

        /// <summary>
        /// Gets the associated graph display object
        /// </summary>
        [Browsable(false)]
        public override GraphDisplayObject DisplayObject {
            // This checks the display object on every access because the constructor is required
            // to create it.
            get
            {
                // The graph display object is required and should have been created 
                // in the constructor.  
                CheckParameter.ForNull(_mainGraphDisplay, "The display object must be created in the constructor.");

                return _mainGraphDisplay;
            }
        }

        /// <summary>
        /// Gets a flag that is true if this object is a thermal object (DTA, DSC, TGA, TMA)
        /// </summary>
        public bool IsThermal => _curves.IsThermal;

        /// <summary>
        /// Gets whether the mouse is dragging the selection rectangle
        /// </summary>
        internal bool DraggingSelectionRectangle => _mainGraphDisplay != null && _mainGraphDisplay.DraggingSelectionRectangle;

        /// <summary>
        /// Gets/sets a use count for displayed modal forms.  
        /// If a modal form is displayed, various editing actions are disabled.  
        /// </summary>
        private int ActiveModalFormCount { get; set; }

        /// <summary>
        /// Gets/sets flag causing invalidation of the entire window and graph object.
        /// </summary>
        private bool DoInvalidate { get; set; }

        /// <summary>
        /// Gets/sets flag causing invalidation of the RectangleToInvalidate
        /// </summary>
        private bool DoInvalidateRectangle { get; set; }

        /// <summary>
        /// Gets/sets the rectangle to be invalidated if the rectangle's flag is set.  
        /// </summary>
        private RectangleF RectangleToInvalidate { get; set; }

        /// <summary>
        /// Gets/sets the bitmap invalidation type to invalidate - full, bitmap only or curves only    
        /// </summary>
        private RequireRegenerateBitmap DoRegenerateBitmap { get; set; }

        /// <summary>
        /// Gets/Sets flag indicating this graph is resetting and so updating should be 
        /// suppressed.  
        /// </summary>
        private bool ResettingToDefaults { get; set; }

        /// <summary>
        /// Gets or sets true when this object is being cached, ie the visible 
        /// text is not shown.  
        /// </summary>
        /// <remarks>Used in caching rich text object sets to determine the size of a graph object 
        /// without taking into account the visible part.</remarks>
        internal bool CacheingText { get; set; }

        #endregion

        #region Properties - GraphAxes

        /// <summary>
        /// Gets the Common Axes settings, these are shared unless Separate Axis Settings is on
        /// </summary>
        public IAxesCommonSettings AxesCommonSettings => _axes.AxesCommonSettings;

        /// <summary>
        /// Gets AxisX1
        /// </summary>
        public AxisDefinition AxisX1 => _axes.AxisX1;

        /// <summary>
        /// Gets AxisY1
        /// </summary>
        public AxisDefinition AxisY1 => _axes.AxisY1;

        /// <summary>
        /// Gets AxisY2
        /// </summary>
        public AxisDefinition AxisY2 => _axes.AxisY2;

        /// <summary>
        /// Gets AxisY3
        /// </summary>
        public AxisDefinition AxisY3 => _axes.AxisY3;

        /// <summary>
        /// Gets AxisY4
        /// </summary>
        public AxisDefinition AxisY4 => _axes.AxisY4;

        /// <summary>
        /// Gets or sets the index of the active column X axis, the axis used in lining up curves and 
        /// points for number-based curves    
        /// </summary>
        public AxisDefinition ActiveXAxis
        {
            get
            {
                return _axes.ActiveXAxis;
            }
            set
            {
                _axes.ActiveXAxis = value;
            }
        }

        /// <summary>
        /// Gets or sets the index of the active column Y axis, the active axis determines the units that 
        /// the curve is displayed in and determines the color of the curve and axis.  
        /// </summary>
        public AxisDefinition ActiveYAxis
        {
            get
            {
                return _axes.ActiveYAxis;
            }
            set
            {
                _axes.ActiveYAxis = value;
            }
        }

        /// <summary>
        /// Gets all Y axes
        /// </summary>
        public AxisDefinition[] AxesY => _axes.AxesY;

        /// <summary>
        /// Gets all X axes
        /// </summary>
        public AxisDefinition[] AxesX => _axes.AxesX;

        /// <summary>
        /// Gets a collection of all X any Y axes
        /// </summary>
        public IAxisCollection AllAxes => new AxisCollection(this);

        /// <summary>
        /// Gets a collection of all X axes
        /// </summary>
        public IAxisCollection XAxes => new AxisCollection(this, AxisOrientation.Horizontal);
        
        /// <summary>
        /// Gets a collection of all Y axes
        /// </summary>
        public IAxisCollection YAxes => new AxisCollection(this, AxisOrientation.Vertical);

        /// <summary>
        /// Gets the layout
        /// </summary>
        public GraphLayout GraphLayout => _graphLayout;

        #endregion

        /// <summary>
        /// Gets or sets a flag that tells action such as DataReloaded that the result is from an 
        /// undo and a new reload is unnessecary.  
        /// </summary>
        public bool Undoing { get; set; }

        /// <summary>
        /// Gets or sets a flag used specifying whether an undo command should be created after
        /// the change is made.   
        /// </summary>
        /// <remarks><code>True</code> is the default value.</remarks>
        public bool AddCommandToUndo
        {
            get { return _addCommandToUndo; }
            set { _addCommandToUndo = value; }
        }

        /// <summary>
        /// Gets and sets whether the X coordinates should be sorted in ascending order or 
        /// descending order.  For example for DMA temperature and frequency sweeps (which are 
        /// usually in ascending temperature order) could be sorted.  
        /// Set to None to display data in the order in which it was logged or stored.  
        /// </summary>
        public SortOrder XSortOrder
        {
            get
            {
                return _xSortOrder;
            }
            set
            {
                // Curves must exist before a sort order is accepted, even though only the order is
                // stored here.
                CheckParameter.ForNull(_curves, "curves");
                _xSortOrder = value;
            }
        }

        /// <summary>
        /// Gets or sets the sort order - none, ascending or descending
        /// </summary>
        private SortOrder _xSortOrder = SortOrder.None;

        /// <summary>
        /// Gets whether any axes are normalized
        /// </summary>
        public bool AnyNormalizedAxes => _axes.AnyNormalizedAxes;

        /// <summary>
        /// Gets the zoom control - caution as of version 6.1 this may be null.  
        /// </summary>
        internal ZoomControl ZoomControl => _zoomHandler?.ZoomControl;

        /// <summary>
        /// Gets the zoom handler, this contains the zoom control and some control
        /// /misc stuff related to the zoom features of a graph.  
        /// </summary>
        internal ZoomHandler ZoomHandler => _zoomHandler;

        /// <summary>
        /// Creates the axes objects
        /// </summary>
        private void CreateAxes()
        {
            // Axes must be created before the scroll bars, which are built from _axes in the
            // constructor.
            _axes = new GraphAxes(this);

            // Hook up the displayed variables changed even of the axes
            if (_axes.XAxes != null)
            {
                // Every X and Y axis forwards its displayed-variables change to this graph. An
                // axis added later through another path would not be hooked here.
                for (int count = 0; count < _axes.XAxes.Count; count++)
                {
                    _axes.GetXAxis(count).DisplayedVariablesChanged +=
                        MainGraphDisplayedVariablesChanged;
                }
            }
            if (_axes.YAxes != null)
            {
                for (int count = 0; count < _axes.YAxes.Count; count++)
                {
                    _axes.GetYAxis(count).DisplayedVariablesChanged +=
                        MainGraphDisplayedVariablesChanged;
                }
            }

            // The Y axis layout is updated once, after all handlers are attached.
            UpdateYAxesLayout();
        }

        /// <summary>
        /// Gets an array containing all axes X and Y, uses the independent X axis settings 
        /// property to get X axis objects.
        /// </summary>
        /// <remarks>The standard Y axis will always be the first object.  </remarks>
        public AxisDefinition[] GetAxes() => _axes.GetAxes();

        /// <summary>
        /// Gets the axis display settings specified by the axis object in the specified graphics 
        /// object and font.  
        /// </summary>
        /// <param name="axis">The axis definition to determine settings for.</param>
        /// <param name="graphics">Graphics object for calculating pen width and font metrics.</param>
        /// <param name="font">The font used to construct numeric or variable symbols.</param>
        /// <param name="useColorFromAxis">An output value specifying whether the color specified 
        /// in the axis should be used for its line color rather than using any other restrictions 
        /// that preview display may impose.</param>
        /// <returns>An <code>AxisColors</code> object containing the colors specified by the axis.</returns>
        public AxisColors GetAxisDisplaySettings(AxisDefinition axis,
                                                 Graphics graphics,
                                                 Font font,
                                                 out bool useColorFromAxis)
        {
            CheckParameter.ForNull(axis, nameof(axis));
            CheckParameter.ForNull(graphics, null);

            int variablesNumber = axis.DisplayedVariablesCount;

            // At least one slot is always allocated, so index 0 exists for the horizontal branch
            // and for a vertical axis with no displayed variables. For example, 3 variables give 3
            // slots, and 0 variables give 1 slot.
            AxisColors axisColors = new AxisColors(variablesNumber == 0 ? 1 : variablesNumber)
            {
                LineColor = axis.Color != Color.Empty ? axis.Color : BackgroundSettings.AxisLineColor
            };

            if (axis.Vertical)
            {
                // Each displayed variable on a vertical axis gets its own label color, symbol and
                // line style, so the label shows which curve it belongs to.
                for (int colorIndex = 0; colorIndex < axis.DisplayedVariablesCount; colorIndex++)
                {
                    // Reset to default if not set.

                    var labelColor = _curvesSettings.GetAxisColor(axis, colorIndex);

                    axisColors.SetAxisLabelColor(
                        colorIndex, labelColor != Color.Empty ? labelColor : axis.LabelColor);

                    int symbol = _curvesSettings.GetAxisSymbol(axis, colorIndex);

                    bool useLineStyle =
                        _curvesSettings.AutoGenerateStyle && _curvesSettings.IsLineStyleInUse;

                    var lineStyle = _curvesSettings.GetAxisLineStyle(axis, colorIndex);

                    // A negative symbol becomes -1 only when generated line styles are in use;
                    // otherwise the symbol id is passed through unchanged. For example, symbol -2
                    // with line styles in use gives -1, and without them stays -2. Both operands
                    // are plain bools, so the non-short-circuit & gives the same result as &&.
                    int symbolId = symbol < 0 & useLineStyle ? -1 : symbol;

                    GraphSymbol symbolObject = GetAxisSymbol(graphics, font,
                        axisColors.GetAxisLabelColor(colorIndex), colorIndex, symbolId,
                        useLineStyle, lineStyle);

                    // The symbol is turned into a rich text block so it can sit inline with the
                    // axis label text for the same variable index.
                    string symbolRichText = symbolObject.MakeRichTextBlock(graphics, colorIndex);
                    axisColors.SetAxisSymbol(colorIndex, symbolRichText, symbolObject);
                    axisColors.SetAxisLineStyle(colorIndex, lineStyle);
                }
            }
            else
            {
                // Horizontal axes get no symbols and use only the axis label color in slot 0.
                axisColors.SetAxisLabelColor(0, axis.LabelColor);
            }

            // Tick marks and tick labels are black whatever the axis or curve colors are.
            axisColors.TickColor       = Color.Black;
            axisColors.TickLabelColor  = Color.Black;

            // This method always reports false, so callers apply their own display restrictions
            // rather than the axis color.
            useColorFromAxis = false;

            return axisColors;
        }

        /// <summary>
        /// Returns a temporary symbol object (not for use in displaying on graphs) with id, color ...
        /// </summary>
        public GraphSymbol GetAxisSymbol(Graphics graphics, Font font, Color color,
            int colorIndex, int symbolId, bool useLineStyle, LineSettings lineSettings)
        {
            CheckParameter.ForNull(graphics, null);
            CheckParameter.ForNull(font, null);

            // The symbol size is the font size in points cast to int, which truncates. For
            // example, a 9.75 pt font gives size 9.
            GraphSymbol symbol =
                GraphSymbol.GetGraphSymbol(symbolId, color, _curvesSettings.CustomSymbols, (int)font.SizeInPoints);

            // The line settings are applied only when line styles are used; otherwise the symbol
            // keeps whatever GetGraphSymbol gave it.
            if (useLineStyle)
            {
                symbol.LineSettings = lineSettings;
            }
            // The bitmap is built in pixels at scale 1.0 for the given graphics object, so it
            // matches on-screen axis labels.
            symbol.GenerateBitmap(graphics, false, RectangleUnits.Pixels, 1.0F);

            return symbol;
        }

        #region Construction and initialization

        /// <summary>
        /// Initializes a new instance of the MainGraph class
        /// </summary>
        /// <param name="parentControl">The control that owns this graph.</param>
        public MainGraph(ElteVan parentControl): base(null, GraphObjectActions.None, true)
        {
            // The parent control is required because the options, zoom handler and information
            // flags read from it.
            CheckParameter.ForNull(parentControl, nameof(parentControl));

            _parentControl = parentControl;

            _transactionManager = new TransactionManager();

            _graphLayout = new GraphLayout(this);

            // The options take their preferences from the parent control, so they share the user's
            // settings.
            _options = new GraphOptions { Preferences = parentControl.UserPreferences };

            // Create the axes
            CreateAxes();

            // The scroll bars depend on the axes created just above.
            _scrollBars = new GraphScrollBars(this, _axes);

            _title = new Title(this);
            _legend = new LegendDefinition(this);
            _informationText = new InformationText(this);
            _header = new Header(this);
            _footer = new Footer(this);

            _insetGraphs = new InsetGraphCollection();
            _annotations = new Annotations(this);
            _shadingObjects = new List<IShading>();

            _curves = new GraphCurvesCollection(this);
            // The curve display settings wrap the curve collection, so the curves must be created
            // first.
            _curvesSettings = new CurvesDisplaySettings(this, _curves);

            _cursors = new GraphCursors(this);

            _drawingObjects = new DrawingObjectCollection();

            // Create the graph objects collection and set the creation order
            _graphObjects = new GraphBaseObjectCollection(this) { _header, _title, _legend, _informationText};

            _backgroundSettings = new GraphBackgroundSettings(this);
            _settings = new GraphSettings(this);

            // Create the default settings objects
            _defaultAnnotation = new Annotation(this) { DefaultObject = true };
            _defaultDrawingObject = new DrawingObject() { DefaultObject = true };
            _defaultAnalysisLineToPoint = new LineToPoint(this);

            // Create the display object or look it up.  If no display object is created 
            // there is an error.  
            _mainGraphDisplay = DisplayFactory.CreateDisplay(this, Parent) as MainGraphDisplay;
            CheckParameter.ForNull(_mainGraphDisplay, "Main graph display object");

            // Create the zoom handler
            _zoomHandler = new ZoomHandler(this, _parentControl.Parent);

            // Connect any events
            ConnectEvents();

            // Undo recording is on by default; callers turn it off for changes that must not be
            // undoable.
            _addCommandToUndo = true;

            // The ribbon handler is created last because it synchronizes with the curve display
            // settings, which must already exist.
            _curveSettingsRibbonHandler = new CurveSettingsRibbonHandler(this, _curvesSettings);
        }

        #endregion
    } // End of class MainGraph
} // End of namespace CalroVex.CommonComponents.Graph
