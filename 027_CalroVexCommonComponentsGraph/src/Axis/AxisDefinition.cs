using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils.PropertyHandling;


namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// This class defines an axis on a graph.  It is responsible for defining axis scaling and layout.
    /// This indiviudal Axis class is aware of its orientation, and cannot be changed after construction.
    /// </summary>
    [TypeConverter(typeof(GraphPropertiesTypeConverter))]
    [DefaultProperty("ScalingProperties")]
    public partial class AxisDefinition : GraphBaseObject, IAxis, IAnalyseableViewAxis, IGridSettings, IVersionable, IAxisConvert, IFontMenuHandler, IAxisRange, IAxisFont,
        CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable,
        CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable
    {
        private readonly List<IVariableWithOverride> _variablesWithOverride = new List<IVariableWithOverride>();

        private AxisLine _line = new AxisLine();
        private TAColor _color = new TAColor(Color.Empty);
        private TAColor _labelColor = new TAColor(Color.Black);
        private TAColor _tickColor = new TAColor(Color.Black);
        private TAColor _tickLabelColor = new TAColor(Color.Black);
        private TAColor _backgroundColor = new TAColor(Color.Transparent);
        /// <summary>
        /// A value of 0 cast to the enum stands for the first format value.
        /// </summary>
        private DoubleFormatter.DoubleFormat _tickDisplayNumberFormat = 0;
        private int _tickDisplayPrecision = -1;

        private GridSettings _grid = new GridSettings();
        private TickPresentation _tickMarkPresentation;
        private AlternativeUnit _overriddenUnits;
        private TickLabelLocation _labelLocation;
        private TickCalculation _tickMarkCalculation;

        /// <summary>
        /// These limits are base-10 exponents matching MinLogScaleRange and MaxLogScaleRange: -30
        /// corresponds to 1e-30 and 30 to 1e30.
        /// </summary>
        public const double MinLogRange = -30;
        public const double MaxLogRange = 30;

        public const double MinLogScaleRange = 1e-30;
        public const double MaxLogScaleRange = 1e30;
        private AxisScaling _scaling;
        private AxisScaling _alternativeScaling;
        private readonly AxisOrientation _orientation;
        private AxisLinePosition _linePosition;
        private const string LabelPlaceHolder = "{0}";
        private string _labelOverride;
        private AxisAvailableVariables _availableVariables;
        private readonly DisplayedVariables _displayedVariables;
        private const int DefaultPrecision = -1;
        private const DoubleFormatter.DoubleFormat DefaultNumberFormat = DoubleFormatter.DoubleFormat.Normal;
        private IVariablePreferences _preferences;
        private AxisPosition _axisPosition;
        private const int ObjectVersion = 3;
        private bool _recalculateScaleRequired;
        private AxisDisplay _axisDisplay;
        private readonly int _axisIndex;
        private bool _zoomed;

        private readonly object _scalingKey = new object();
        private bool _disableEvents;
        private bool _ignoreVariablesChanged;
        private double _initialCachedMin;
        private double _initialCachedRange;
        private bool _inManualScaling;
        private TickLabelStyle _initialLabelStyle;

        /// <summary>
        /// Constructs an axis without attaching it to any graph.
        /// </summary>
        /// <param name="orientation">The orientation of the new axis.</param>
        public AxisDefinition(AxisOrientation orientation, int axisIndex) : this(null, orientation, axisIndex)
        {
        }

        /// <summary>
        /// Constructs a new Axis of a specified orientation and attaches it to a Graph object.
        /// </summary>
        /// <param name="parent">The parent Graph object to attach this axis to.</param>
        /// <param name="orientation">The orientation of the new axis.</param>
        public AxisDefinition(MainGraph parent, AxisOrientation orientation, int axisIndex)
            : base(parent, GraphObjectActions.Select | GraphObjectActions.Edit, true)
        {
            _displayedVariables = new DisplayedVariables(this);
            _scaling = new AxisScaling(this);

            // The displayed variables and the scaling are created before this check, so they
            // already exist when the exception is thrown.
            if (orientation != AxisOrientation.Horizontal && orientation != AxisOrientation.Vertical)
            {
                string msg = MakeAxisFailureString("Invalid axis orientation.");
                throw new ArgumentOutOfRangeException(nameof(orientation), orientation, msg);
            }

            _orientation = orientation;
            _axisIndex = axisIndex;
            // Vertical axes and any axis with index above 1 get true here, while X1 (index 0) and
            // X2 (index 1) get false. For example, a horizontal axis at index 2 (named "X3") is
            // treated like a vertical axis for its available variables.
            _availableVariables = new AxisAvailableVariables(orientation == AxisOrientation.Vertical || axisIndex > 1, this);
            _tickMarkPresentation = new TickPresentation(parent);
            _tickMarkCalculation = new TickCalculation(parent, _scaling);
            ConnectEvents();
        }

        /// <summary>
        /// This parameterless constructor produces a vertical axis at index 0 with no parent graph.
        /// </summary>
        protected AxisDefinition() : this(null, AxisOrientation.Vertical, 0) {} //Needed for UnitTesting
        #region Events

        public event EventHandler<AxisVariablesEventArgs> DisplayedVariablesChanging;

        public event EventHandler<AxisVariablesEventArgs> DisplayedVariablesChanged;

        public event EventHandler<AxisScaleTypeEventArgs> ScaleTypeChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the orientation of this axis.
        /// </summary>
        [Browsable(false)]
        public AxisOrientation Orientation => _orientation;
        /// <summary>
        /// Returns true if the axis is horizontal.
        /// </summary>
        [Browsable(false)]
        public bool Horizontal => _orientation == AxisOrientation.Horizontal;
        /// <summary>
        /// Returns true if the axis is vertical.
        /// </summary>
        [Browsable(false)]
        public bool Vertical => _orientation == AxisOrientation.Vertical;
        /// <summary>
        /// Gets whether this axis is visible on the graph.
        /// </summary>
        [Browsable(false)]
        public bool IsVisible => Visible && AnyVariablesDisplayed;

        /// <summary>
        /// Returns true if the axis has any variables assigned to it, ie, it has something it wants to display on the graph.
        /// </summary>
        [Browsable(false)]
        public bool AnyVariablesDisplayed
        {
            get
            {
                CheckParameter.ForNull(_displayedVariables);
                return _displayedVariables != null && _displayedVariables.AnyVariables;
            }
        }

        [Browsable(false)]
        public bool IsFullyDefined => AnyVariablesDisplayed && ScaleCalculated;

        [Browsable(false)]
        public Color Color
        {
            get => _color.Color;
            set
            {
                _color = new TAColor(value);
                ClearCache();
            }
        }

        [Browsable(false)]
        public Color LabelColor
        {
            get => _labelColor.Color;
            set
            {
                _labelColor = new TAColor(value);
                ClearCache();
            }
        }

        [Browsable(false)]
        public Color TickColor
        {
            get => _tickColor.Color;
            set
            {

                _tickColor = new TAColor(value);
                ClearCache();
            }
        }

        [Browsable(false)]
        public Color TickLabelColor
        {
            get => _tickLabelColor.Color;
            set
            {

                _tickLabelColor = new TAColor(value);
                ClearCache();
            }
        }

        [Browsable(false)]
        public Color BackgroundColor
        {
            get => _backgroundColor.Color;
            set
            {
                // Only an actual change triggers a redraw. The other colour setters just clear the
                // cache, and none of them records an undo command.
                if (_backgroundColor.Color != value)
                {
                    _backgroundColor = new TAColor(value);
                    OnAxisSettingsChanged(AxisAction.Redraw, AxisPartChanged.Presentation);
                }
            }
        }

        /// <summary>
        /// Used to allow an axis without an actual sampler limits to scroll as needed
        /// </summary>
        [Browsable(false)]
        public bool ScrollingAllowed { get; set; }

        [Browsable(false)]
        public IAxisScaling Scaling => _scaling;

        [Browsable(false)]
        internal IAxisScaling AlternativeScaling => _alternativeScaling;

        internal object ScalingKey => _scalingKey;

        internal PointRangeAcrossZones AlternativeScalingPointRange { get; set; }

        /// <summary>
        /// Gets or sets an object that can be used to create easily a copy of the scaling and tick mark calculation settings of an axis.
        /// </summary>
        [Browsable(false)]
        public AxisScalingProperties ScalingProperties
        {
            get
            {
                return new AxisScalingProperties(_scaling, _tickMarkCalculation);
            }
            set
            {
                // The scaling must already belong to this axis. This check runs before the
                // disposed check, so a scaling built for another axis throws even on a disposed
                // axis.
                if (value.AxisScaling.Axis != this)
                {
                    string msg = MakeAxisFailureString("The axis scaling is attached to the wrong axis.");
                    throw new ArgumentException(msg);
                }
                if (AlreadyDisposed) return;
                CheckParameter.ForNull(_scaling);
                // Passing the same scaling and tick calculation instances records no undo command
                // and causes no rescale.
                if (_scaling == value.AxisScaling && _tickMarkCalculation == value.TickMarkCalculation)
                {
                    return; // No change!
                }

                // The command is started before anything changes so that undo can capture the
                // earlier state; CompleteChangeAxisSettings then requests a rescale.
                AxisCommand cmd = StartChangeAxisSettings("ScalingProperties");
                // Only the reference swap happens under ScalingKey, so code that reads the scaling
                // under the same key sees either the old or the new scaling, never a half-made
                // change.
                lock (ScalingKey)
                {
                    _scaling = value.AxisScaling;
                }
                

                _tickMarkCalculation.SettingsChanged -= AxisSettingsChanged;
                _tickMarkCalculation = value.TickMarkCalculation;
                // Subscribing means that later edits made inside the new tick calculation reach
                // this axis as settings changes.
                _tickMarkCalculation.SettingsChanged += AxisSettingsChanged;

                CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, cmd);
            }
        }

        [Browsable(false)]
        public bool ScaleCalculated => _scaling != null && _scaling.ScaleCalculated;

        [Browsable(false)]
        public IAxisLine Line => _line;

        /// <summary>
        /// Indicates whether a line (including arrow) is required.
        /// </summary>
        [Browsable(false)]
        public bool LineRequired
        {
            get
            {
                CheckParameter.ForNull(_line);
                return _line.Required;
            }
        }

        /// <summary>
        /// Indicates whether an arrow should be drawn.
        /// </summary>
        [Browsable(false)]
        public bool DrawArrow
        {
            get
            {
                CheckParameter.ForNull(_line);
                return _line.DrawArrow;
            }
        }

        /// <summary>
        /// Gets the axis line pen width, returns 0 if not available
        /// </summary>
        [Browsable(false)]
        public int LineWidth
        {
            get
            {
                CheckParameter.ForNull(_line);
                // When the axis belongs to a graph, the graph's background settings decide the
                // width and the line's own width is ignored.
                return Parent != null ? Parent.BackgroundSettings.AxisLineWidth : _line.Width;
            }
        }

        /// <summary>
        /// Returns the line style for the axis.
        /// </summary>
        [Browsable(false)]
        public GraphLineStyle LineStyle
        {
            get
            {
                CheckParameter.ForNull(_line);
                // As with the width, the graph's setting takes precedence over the line's own
                // style.
                return Parent != null ? Parent.BackgroundSettings.AxisLineStyle : _line.Style;
            }
        }

        [Browsable(false)]
        public AxisLinePosition LinePosition
        {
            get => _linePosition;
            set
            {
                // Values outside TopOrRight..BottomOrLeft throw. A valid value is stored without
                // an undo command or redraw.
                if (value < AxisLinePosition.TopOrRight || value > AxisLinePosition.BottomOrLeft)
                {
                    string msg = MakeAxisFailureString("Invalid axis line position");

                    throw new ArgumentOutOfRangeException(nameof(value), value, msg);
                }
                _linePosition = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the line will stretch to a given custom value instead of Origin in data coordinates.
        /// </summary>
        [LocalizedCategory("Axis_Line_Category", CategoryOrder = (int) GraphCategoryOrder.Axis_Line)]
        [DefaultValue(false)]
        [PropertyOrder(81)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        public bool AxisDisplayLineAtValue
        {
            get
            {
                CheckParameter.ForNull(_line);
                return _line.DisplayLineAtValue;
            }
            set
            {
                CheckParameter.ForNull(_line);
                if (_line.DisplayLineAtValue == value)
                {
                    return;
                }
                AxisCommand cmd = StartChangeAxisSettings("AxisDisplayLineAtValue");

                _line.DisplayLineAtValue = value;

                CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.Presentation, cmd);
            }
        }

        /// <summary>
        /// Gets or sets the value for the custom number indicating where the axis line should be displayed.
        /// </summary>
        [LocalizedCategory("Axis_Line_Category", CategoryOrder = (int)GraphCategoryOrder.Axis_Line)]
        [DynamicAttributesProvider("LineAtValueAttributesProvider")]     
        [PropertyOrder(82)]
        public double AxisLineAtValue
        {
            get
            {
                CheckParameter.ForNull(_line);
                return _line.LineAtValue;
            }
            set
            {
                // DoubleRange tolerance is used for the comparison, so a value that counts as
                // equal records no undo command.
                if (!DoubleRange.AreValuesEqual(_line.LineAtValue, value))
                {
                    CheckParameter.ForNull(_line);
                    AxisCommand cmd = StartChangeAxisSettings("AxisLineAtValue");

                    _line.LineAtValue = value;

                    CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.Presentation, cmd);
                }
            }
        }

        [Browsable(false)]
        public AxisPosition AxisPosition
        {
            get => _axisPosition;
            set
            {
                if (value < AxisPosition.Outer && value > AxisPosition.Inner)
                {
                    string msg = MakeAxisFailureString("Invalid axis position");
                    throw new ArgumentOutOfRangeException(nameof(value), value, msg);
                }

                _axisPosition = value;
            }
        }

        [Browsable(false)]
        public IAxisAvailableVariables AvailableVariables => _availableVariables;

        [Browsable(false)]
        public IAxisVariables DisplayedVariables => _displayedVariables;

        [Browsable(false)]
        public int DisplayedVariablesCount
        {
            get
            {
                CheckParameter.ForNull(_displayedVariables);
                return _displayedVariables.Count;
            }
        }

        [Browsable(false)]
        public IVariablePreferences Preferences
        {
            get => _preferences;
            set
            {
                // A null value throws rather than clearing the preferences.
                CheckParameter.ForNull(value, "The preferences should not be set to null");
                _preferences = value;
            }
        }

        [Browsable(false)]
        public bool LogScale
        {
            get
            {
                return _scaling != null && _scaling.LogScale;
            }
            set
            {
                if (AlreadyDisposed) return;
                CheckParameter.ForNull(_scaling);
                if (_scaling.LogScale != value)
                {
                    AxisCommand cmd = StartChangeAxisSettings("LogScale");

                    _scaling.LogScale = value;

                    CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, cmd);
                    // The scale type event is raised only after the command completes, so handlers
                    // see the new scaling.
                    OnScaleTypeChanged();
                }
            }
        }

        [Browsable(false)]
        public LogBase LogBase
        {
            // A disposed axis reports Natural rather than touching its scaling.
            get => AlreadyDisposed ? LogBase.Natural : _scaling.LogBase;
            set
            {
                if (AlreadyDisposed) return;
                CheckParameter.ForNull(_scaling);
                if (_scaling.LogBase != value)
                {
                    AxisCommand cmd = StartChangeAxisSettings("LogBase");

                    _scaling.LogBase = value;

                    CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, cmd);
                    OnScaleTypeChanged();
                }
            }
        }

        [Browsable(false)]
        public bool AbsoluteScale
        {
            get
            {
                return _scaling != null && _scaling.AbsoluteScale;
            }
            set
            {
                if (AlreadyDisposed) return;
                CheckParameter.ForNull(_scaling);
                if (_scaling.AbsoluteScale != value)
                {
                    AxisCommand cmd = StartChangeAxisSettings("AbsoluteScale");

                    _scaling.AbsoluteScale = value;

                    CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, cmd);
                    OnScaleTypeChanged();
                }
            }
        }

        [Browsable(false)]
        public bool NormalizedScale
        {
            get
            {
                // Always reports false, and any value set here is ignored.
                return false;
            }
            set
            {
            }
        }

        [Browsable(false)]
        public bool InvertedScale
        {
            get
            {
                return _scaling != null && _scaling.InvertedScale;
            }
            set
            {
                if (AlreadyDisposed) return;
                CheckParameter.ForNull(_scaling);
                if (_scaling.InvertedScale != value)
                {
                    AxisCommand cmd = StartChangeAxisSettings("InvertedScale");

                    _scaling.InvertedScale = value;

                    CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, cmd);
                    OnScaleTypeChanged();
                }
            }
        }

        [Browsable(false)]
        public AxisScaleTypes ScaleType
        {
            get => _scaling != null ? _scaling.ScaleType : AxisScaleTypes.Linear;
            set
            {
                if (AlreadyDisposed) return;
                CheckParameter.ForNull(_scaling);
                if (_scaling.ScaleType != value)
                {
                    AxisCommand cmd = StartChangeAxisSettings("ScaleType");

                    _scaling.ScaleType = value;

                    CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, cmd);
                    OnScaleTypeChanged();
                }
            }
        }

        [Browsable(false)]
        public int Index => _axisIndex;

        /// <summary>
        /// Indicates when the major and minor tick marks that are drawn with the scale will automatically
        /// recalculate.
        /// </summary>
        [Browsable(false)]
        public bool RecalculateScaleRequired
        {
            get { return _recalculateScaleRequired; }
            set
            {
                _recalculateScaleRequired = value;
                // Only setting this to true clears the display cache; setting it to false leaves
                // cached drawing data in place.
                if (_recalculateScaleRequired && _axisDisplay != null)
                {
                    _axisDisplay.ClearCache();
                    
                }
            }
        }
        private bool InitialLinearSettingsStored { get; set; }

        private bool InitialLinearTickIntervalCountSpecified { get; set; }

        private int InitialLinearTickIntervalCount { get; set; }
        private double InitialLinearTickInterval { get; set; }

        private int InitialLinearSubTickIntervalCount { get; set; }
        private double InitialLinearSubTickInterval { get; set; }

        private bool LoadingSettings { get; set; }

        /// <summary>
        /// Gets the graphics model for this graph object.
        /// </summary>
        [Browsable(false)]
        public override GraphDisplayObject DisplayObject
        {
            get
            {
                // The display is created on first access and stored through the base setter; later
                // calls return the stored object.
                if (_axisDisplay == null)
                {
                    var display = DisplayFactory.CreateDisplay(this, Parent);
                    DisplayObject = display;
                    _axisDisplay = display as AxisDisplay;
                    return display;
                }
                return base.DisplayObject;
            }
        }

        /// <summary>
        /// Returns true if the horizontal axis is in the normal position at the top of the graph.
        /// </summary>
        [Browsable(false)]
        public bool AtTopOfGraph
        {
            get
            {
                // The same line position means opposite sides depending on AxisPosition:
                // BottomOrLeft with Outer, or TopOrRight with Inner, places a horizontal axis at
                // the top.
                return Horizontal && 
                       ((LinePosition == AxisLinePosition.BottomOrLeft && AxisPosition == AxisPosition.Outer) || 
                        (LinePosition == AxisLinePosition.TopOrRight && AxisPosition == AxisPosition.Inner));
            }
        }

        /// <summary>
        /// Returns true if the horizontal axis is in the inverted position at the bottom of the graph.
        /// </summary>
        [Browsable(false)]
        public bool AtBottomOfGraph
        {
            get
            {
                return Horizontal &&
                       ((LinePosition == AxisLinePosition.BottomOrLeft && AxisPosition == AxisPosition.Inner) ||
                        (LinePosition == AxisLinePosition.TopOrRight && AxisPosition == AxisPosition.Outer));
            }
        }

        /// <summary>
        /// Returns true if the vertical axis is in the normal position at the left of the graph.
        /// </summary>
        [Browsable(false)]
        public bool AtLeftOfGraph
        {
            get
            {
                // For vertical axes the pairing is reversed compared with horizontal ones:
                // TopOrRight with Outer places the axis at the left.
                return Vertical && 
                       ((LinePosition == AxisLinePosition.TopOrRight && AxisPosition == AxisPosition.Outer) ||
                        (LinePosition == AxisLinePosition.BottomOrLeft && AxisPosition == AxisPosition.Inner));
            }
        }

        /// <summary>
        /// Returns true if the vertical axis is in the inverted position at the right of the graph.
        /// </summary>
        [Browsable(false)]
        public bool AtRightOfGraph
        {
            get
            {
                return Vertical && 
                       ((LinePosition == AxisLinePosition.TopOrRight && AxisPosition == AxisPosition.Inner) ||
                        (LinePosition == AxisLinePosition.BottomOrLeft && AxisPosition == AxisPosition.Outer));
            }
        }

        /// <summary>
        /// Gets the user visible name for this axis.
        /// </summary>
        [Browsable(false)]        
        public string AxisName
        {
            get
            {
                if (Horizontal)
                {
                    // Names are 1-based, so index 0 gives "X1" and index 1 gives "X2".
                    return "X" + (Index + 1).ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    return "Y" + (Index + 1).ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        [Browsable(false)]
        public ITickSettings CurrentTickSettings
        {
            get
            {
                CheckParameter.ForNull(_scaling);
                return _scaling.GetCurrentTickSettings(_tickMarkCalculation);
            }
        }

        [Browsable(false)]
        public ISubTickSettings CurrentSubTickSettings
        {
            get
            {
                CheckParameter.ForNull(_scaling);
                return _scaling.GetCurrentSubTickSettings(_tickMarkCalculation);
            }
        }

        /// <summary>
        /// Gets or sets the style used to display the axis tick marks on the Graph area.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = (int)GraphCategoryOrder.Axis_TickMarks)]
        [PropertyOrder(50)]
        [DefaultValue(TickMarkStyle.Outside)]
        public TickMarkStyle TickMarkStyle
        {
            get =>_tickMarkPresentation != null ? _tickMarkPresentation.Style : TickMarkStyle.Outside;
            set
            {
                if (AlreadyDisposed) return;
                CheckParameter.ForNull(_tickMarkPresentation);
                _tickMarkPresentation.Style = value;
            }
        }

        /// <summary>
        /// Gets or sets the style used to display the labels for axis ticks marks on the Graph area.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = (int)GraphCategoryOrder.Axis_TickMarks)]
        [PropertyOrder(51)]
        [DefaultValue(TickLabelStyle.AllTicks)]
        public TickLabelStyle TickLabelStyle
        {
            get => _tickMarkPresentation != null ? _tickMarkPresentation.LabelStyle : TickLabelStyle.AllTicks;
            set
            {
                // When no presentation object exists, the value is discarded; no command or redraw
                // is raised here.
                if (_tickMarkPresentation != null)
                {
                    _tickMarkPresentation.LabelStyle = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how tick labels should be rendered when they overlap.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = (int)GraphCategoryOrder.Axis_TickMarks)]
        [DynamicAttributesProvider("XAxisAttributesProvider")]
        [PropertyOrder(55)]
        [DefaultValue(TickLabelOverlapStyle.Hide)]
        public TickLabelOverlapStyle TickLabelOverlap
        {
            get=> _tickMarkPresentation != null ? _tickMarkPresentation.LabelOverlapStyle : TickLabelOverlapStyle.Hide;
            set
            {
                if (_tickMarkPresentation != null)
                {
                    _tickMarkPresentation.LabelOverlapStyle = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether ticks will be displayed at the other side of the axis as well.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = (int)GraphCategoryOrder.Axis_TickMarks)]
        [DynamicAttributesProvider("XAxisAttributesProvider")]
        [PropertyOrder(56)]
        [DefaultValue(false)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        public bool DisplayTicksAtOtherSide
        {
            get => _tickMarkPresentation != null && _tickMarkPresentation.DisplayTicksAtOtherSide;
            set
            {
                if (_tickMarkPresentation != null)
                {
                    _tickMarkPresentation.DisplayTicksAtOtherSide = value;
                }
            }
        }

        /// <summary>
        /// Determines how the logarithmic scale tick labels are displayed.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = (int)GraphCategoryOrder.Axis_TickMarks)]
        [PropertyOrder(54)]
        [DefaultValue(LogTickLabelStyle.DisplayValue)]
        public LogTickLabelStyle LogTickLabelStyle
        {
            get => _tickMarkPresentation != null ? _tickMarkPresentation.LogLabelStyle : LogTickLabelStyle.DisplayPowerOfTenMultiplier;
            set
            {
                if (_tickMarkPresentation != null)
                {
                    _tickMarkPresentation.LogLabelStyle = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of digits to display after the decimal point (precision) for ticks on the axis.
        /// </summary>
        [Browsable(false)]
        public int TickDisplayPrecision
        {
            get { return _tickDisplayPrecision; }
            set
            {
                // The lower bound here is -1, so the "not overridden" value is accepted.
                // AxisPrecision uses 0 as its lower bound instead.
                CheckPrecision(value, DefaultPrecision, "TickDisplayPrecision");

                if (_tickDisplayPrecision != value)
                {
                    _tickDisplayPrecision = value;
                    // The override is pushed to the variables before the change is announced, so a
                    // reposition uses the new format.
                    MakeVariableOverride();
                    OnAxisSettingsChanged(AxisAction.Reposition, AxisPartChanged.TickPresentation);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number format used for ticks on the axis.
        /// </summary>
        [Browsable(false)]
        public DoubleFormatter.DoubleFormat TickDisplayNumberFormat
        {
            get { return _tickDisplayNumberFormat; }
            set
            {
                CheckNumberFormat(value);
                if (_tickDisplayNumberFormat != value)
                {
                    _tickDisplayNumberFormat = value;
                    MakeVariableOverride();
                    OnAxisSettingsChanged(AxisAction.Reposition, AxisPartChanged.TickPresentation);
                }
            }
        }

        /// <summary>
        /// Gets if a tick display override is in use.
        /// </summary>
        [Browsable(false)]
        public bool IsTickDisplayOverridden
        {
            // Only the number format decides whether an override is in use. A precision set while
            // the format is still Normal does not count as an override for AxisPrecision or
            // AxisFormat.
            get { return _tickDisplayNumberFormat != DefaultNumberFormat; }
        }

        /// <summary>
        /// Gets the number format used for date/time values on this axis.
        /// </summary>
        [Browsable(false)]
        public DoubleFormatter.DoubleFormat DateTimeNumberFormat
        {
            get
            {
                // Until the scale has been calculated, DateTime is used.
                if (ScaleCalculated)
                {
                    CheckParameter.ForNull(_scaling);
                    return _scaling.DateTimeNumberFormat;
                }

                return DoubleFormatter.DoubleFormat.DateTime;
            }
        }

        /// <summary>
        /// Gets or sets whether the axis tick options are overridden.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = (int)GraphCategoryOrder.Axis_TickMarks)]
        [RefreshProperties(RefreshProperties.All)]
        [PropertyOrder(61)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        public bool AxisOverrideNumberFormat
        {
            get { return IsTickDisplayOverridden; }
            set
            {
                if (value == IsTickDisplayOverridden)
                {
                    return;
                }

                AxisCommand cmd = StartChangeAxisSettings("AxisOverrideNumberFormat");

                if (value)
                {
                    // Switching the override on copies the variable's current format and
                    // precision, so the displayed ticks do not change at the moment of switching.
                    _tickDisplayNumberFormat = GetVariableNumberFormat();
                    _tickDisplayPrecision = GetVariablePrecision();
                }
                else
                {
                    // Switching it off restores Normal format and precision -1.
                    _tickDisplayNumberFormat = DefaultNumberFormat;
                    _tickDisplayPrecision = DefaultPrecision;
                }
                MakeVariableOverride();

                CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.Scaling, cmd);
            }
        }

        /// <summary>
        /// Gets or sets the report format for the scales (ticks) on the graph axis.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = (int)GraphCategoryOrder.Axis_TickMarks)]
        [DynamicAttributesProvider("FormatAttributesProvider")]
        [PropertyOrder(62)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(GraphLocalizedEnumConverter))]
        public DoubleFormatter.DoubleFormatForDisplay AxisFormat
        {
            get
            {
                if (IsTickDisplayOverridden)
                {
                    return DoubleFormatter.FormatToDisplay(_tickDisplayNumberFormat);
                }
                else
                {
                    return DoubleFormatter.FormatToDisplay(GetVariableNumberFormat());
                }
            }
            set
            {
                CheckNumberFormat(value);

                // The displayed choice is converted to the stored format before comparing, so
                // choosing the current format records no command.
                DoubleFormatter.DoubleFormat newFormat = DoubleFormatter.FormatFromDisplay(value);
                if (_tickDisplayNumberFormat != newFormat)
                {

                    AxisCommand cmd = StartChangeAxisSettings("AxisFormat");

                    _tickDisplayNumberFormat = newFormat;
                    MakeVariableOverride();

                    CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.Scaling, cmd);

                }
            }
        }


        /// <summary>
        /// Gets a value indicating whether the axis precision has been overridden.
        /// </summary>
        /// <returns>True when Precision is overridden, otherwise False.</returns>
        [Browsable(false)]
        public bool IsPrecisionOverridden
        {
            get
            {

                // -1 is the default and means the precision is not overridden; 0 and above are
                // explicit values.
                return (_tickDisplayPrecision >= 0);
            }
        }

        /// <summary>
        /// Gets or sets the number of digits to display after the decimal point (precision) for ticks on the axis.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = (int)GraphCategoryOrder.Axis_TickMarks)]
        [DynamicAttributesProvider("PrecisionAttributesProvider")]
        [PropertyOrder(63)]
        [IntValueRange(0, 15)]
        public int AxisPrecision
        {
            get
            {
                if (IsTickDisplayOverridden)
                {
                    return _tickDisplayPrecision;
                }
                else
                {
                    return GetVariablePrecision();
                }
            }
            set
            {
                CheckPrecision(value, 0, "Precision");
                if (_tickDisplayPrecision != value)
                {
                    AxisCommand cmd = StartChangeAxisSettings("AxisPrecision");

                    _tickDisplayPrecision = value;
                    MakeVariableOverride();

                    CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.Scaling, cmd);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the axis units have been overridden.
        /// </summary>
        [Browsable(false)]
        public bool IsUnitsOverridden => _overriddenUnits != null;
        #endregion
    }
}
