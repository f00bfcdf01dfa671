#define TRACE

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.Graph.SciTech.UI.Plots;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using DoubleFormat = CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat;
using DoubleFormatForDisplay = CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormatForDisplay;
using Resources = CalroVex.CommonComponents.Graph.Properties.Resources;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// One axis of a MainGraph, fixed at construction as horizontal (an X axis) or vertical (a Y
    /// axis) with an index within that orientation. A parentless instance is allowed, but members
    /// that touch Parent then fall back to defaults or throw through CheckParameter.
    /// </summary>
    [TypeConverter(typeof(GraphPropertiesTypeConverter))]
    [DefaultProperty("ScalingProperties")]
    internal class AxisDefinition : GraphBaseObject, IAxis, IGridSettings, IVersionable, IAxisConvert, IFontMenuHandler, IAxisRange, IAxisFont
    {
        /// <summary>
        /// The log-space limits are applied to scale values after Log, in OnRelativeRangeChange and
        /// OffsetManualRange; with base-10 logs, -30 and 30 match the value limits 1e-30 and 1e+30
        /// below.
        /// </summary>
        public const double MinLogRange = -30d;
        public const double MaxLogRange = 30d;
        public const double MinLogScaleRange = 1e-30;
        public const double MaxLogScaleRange = 1e+30;
        /// <summary>
        /// A precision of -1 means "not overridden": IsPrecisionOverridden tests for values of 0 or
        /// more, and CheckPrecision accepts -1 only through TickDisplayPrecision.
        /// </summary>
        private const int DefaultPrecision = -1;
        /// <summary>
        /// Holding this value means the axis keeps the first variable's own number format;
        /// IsTickDisplayOverridden compares against it.
        /// </summary>
        private const DoubleFormat DefaultNumberFormat = DoubleFormat.Default;
        /// <summary>
        /// Written into every serialized header; FastReadContent reads the number format, precision
        /// and units block only when the stored version is greater than 1.
        /// </summary>
        private const int ObjectVersion = 3;
        private readonly AxisOrientation _orientation;
        private readonly DisplayedVariables _displayedVariables;
        private readonly int _axisIndex;
        /// <summary>
        /// Composite-format slot that string.Format fills with the label text once a colour
        /// selector has been put in front of it.
        /// </summary>
        private const string LabelPlaceHolder = "{0}";
        private TickPresentation _tickMarkPresentation;
        private AlternativeUnit _overriddenUnits;
        private TickLabelLocation _labelLocation;
        private TickCalculation _tickMarkCalculation;
        private AxisScaling _scaling;
        private AxisScaling _alternativeScaling;
        private AxisLinePosition _linePosition;
        private string _labelOverride;
        private AxisAvailableVariables _availableVariables;
        private IVariablePreferences _preferences;
        private AxisPosition _axisPosition;
        /// <summary>
        /// Set by Rescale, CheckRescaleRequired and the RecalculateScaleRequired setter, and
        /// cleared at the end of CalculateScale; Draw and CalculateScaleIfRequired read it to
        /// decide whether to recompute.
        /// </summary>
        private bool _recalculateScaleRequired;
        private AxisDisplay _axisDisplay;
        /// <summary>
        /// Set by Zoom and cleared by ClearZoom; CalculateScale passes it on, together with manual
        /// scaling, as the last argument to AxisScaling.CalculateScale.
        /// </summary>
        private bool _zoomed;
        /// <summary>
        /// While true, OnAxisSettingsChanged and CompleteChangeGridSettings do not notify the
        /// parent or copy grid settings to other axes; MatchAllGridPresentationToThis sets it on
        /// the other axes while it writes their grid fields.
        /// </summary>
        private bool _disableEvents;
        /// <summary>
        /// Suppresses the DisplayedVariablesChanging event and the whole of
        /// OnDisplayedVariablesChanged; SetToDefaults raises it while it replaces variables and
        /// scaling in several steps.
        /// </summary>
        private bool _ignoreVariablesChanged;
        /// <summary>
        /// Snapshot of the cached scale minimum taken by OnManualScaleBegin; OnRelativeRangeChange
        /// measures new ranges from the middle of this snapshot and not from the current scale.
        /// </summary>
        private double _initialCachedMin;
        /// <summary>
        /// Cached scale span captured with the minimum; OnScroll multiplies it by the scroll amount
        /// and OnManualScaleEnd compares it with the current span to see whether the range changed.
        /// </summary>
        private double _initialCachedRange;
        /// <summary>
        /// True between OnManualScaleBegin and OnManualScaleEnd, so the end handler does nothing
        /// unless a begin came first.
        /// </summary>
        private bool _inManualScaling;
        /// <summary>
        /// Label style before a manual range drag; OnManualRangeChangeBegin may switch to outer
        /// ticks only and OnManualScaleEnd puts this value back.
        /// </summary>
        private TickLabelStyle _initialLabelStyle;

        /// <summary>
        /// The Initial… properties hold the linear tick settings as they were before the first
        /// Zoom, so ClearZoom can restore them however many zooms follow.
        /// </summary>
        private bool InitialLinearSettingsStored { get; set; }
        private bool InitialLinearTickIntervalCountSpecified { get; set; }
        private int InitialLinearTickIntervalCount { get; set; }
        private double InitialLinearTickInterval { get; set; }
        private int InitialLinearSubTickIntervalCount { get; set; }
        private double InitialLinearSubTickInterval { get; set; }
        /// <summary>
        /// True only while FastReadContent runs, so OnDisplayedVariablesChanging skips its stacking
        /// checks for variable ids loaded from a stream.
        /// </summary>
        private bool LoadingSettings { get; set; }

        /// <summary>
        /// Creates an axis with no parent graph; orientation and index are still checked and
        /// stored.
        /// </summary>
        public AxisDefinition(AxisOrientation orientation, int axisIndex)
            : this(null, orientation, axisIndex)
        {
        }

        /// <summary>
        /// Copies of the displayed variables that carry this axis's overrides, rebuilt by
        /// MakeVariableOverride and owned by the axis (disposed in ClearVariablesWithOverride).
        /// Entry 0 is the variable the conversions use by default; on the first X axis a variable
        /// list at slot 0 expands into one entry per listed id.
        /// </summary>
        private readonly List<IVariableWithOverride> _variablesWithOverride = new List<IVariableWithOverride>();
        private AxisLine _line = new AxisLine();
        private TAColor _color = new TAColor(Color.Empty);
        private TAColor _labelColor = new TAColor(Color.Black);
        private TAColor _tickColor = new TAColor(Color.Black);
        private TAColor _tickLabelColor = new TAColor(Color.Black);
        private TAColor _backgroundColor = new TAColor(Color.Transparent);
        private DoubleFormat _tickDisplayNumberFormat = DefaultNumberFormat;
        private int _tickDisplayPrecision = DefaultPrecision;
        private GridSettings _grid = new GridSettings();
        /// <summary>
        /// Lock object held whenever _scaling is replaced or set to null (ScalingProperties,
        /// CopyAlternativeScaling, Dispose).
        /// </summary>
        private readonly object _scalingKey = new object();

        /// <summary>
        /// Order matters here: _scaling must exist before TickCalculation, which is given it, and
        /// ConnectEvents runs last because it subscribes to every part created above. The
        /// orientation check comes after the displayed variables and scaling are built, so an
        /// invalid orientation still throws before anything is stored.
        /// </summary>
        public AxisDefinition(MainGraph parent, AxisOrientation orientation, int axisIndex)
            : base(parent, GraphObjectActions.Select | GraphObjectActions.Edit, true)
        {
            _displayedVariables = new DisplayedVariables(this);
            _scaling = new AxisScaling(this);
            if (orientation != AxisOrientation.Horizontal && orientation != AxisOrientation.Vertical)
            {
                string message = MakeAxisFailureString("Invalid axis orientation.");
                throw new ArgumentOutOfRangeException("orientation", orientation, message);
            }
            _orientation = orientation;
            _axisIndex = axisIndex;
            // The first argument is false only for horizontal axes with index 0 or 1; e.g. a
            // horizontal axis with index 2 passes true, and every vertical axis passes true.
            _availableVariables = new AxisAvailableVariables(orientation != AxisOrientation.Horizontal || axisIndex > 1, this);
            _tickMarkPresentation = new TickPresentation(parent);
            _tickMarkCalculation = new TickCalculation(parent, _scaling);
            ConnectEvents();
        }

        /// <summary>
        /// Parameterless construction yields a vertical axis with index 0 and no parent.
        /// </summary>
        protected AxisDefinition()
            : this(null, AxisOrientation.Vertical, 0)
        {
        }

        public event EventHandler<AxisVariablesEventArgs> DisplayedVariablesChanging;
        public event EventHandler<AxisVariablesEventArgs> DisplayedVariablesChanged;
        public event EventHandler<AxisScaleTypeEventArgs> ScaleTypeChanged;

        [Browsable(false)]
        public AxisOrientation Orientation
        {
            get { return _orientation; }
        }

        [Browsable(false)]
        public bool Horizontal
        {
            get { return _orientation == AxisOrientation.Horizontal; }
        }

        [Browsable(false)]
        public bool Vertical
        {
            get { return _orientation == AxisOrientation.Vertical; }
        }

        [Browsable(false)]
        public bool IsVisible
        {
            // An axis counts as visible only when it is switched on and has at least one displayed
            // variable.
            get { return Visible && AnyVariablesDisplayed; }
        }

        [Browsable(false)]
        public bool AnyVariablesDisplayed
        {
            get
            {
                CheckParameter.ForNull(DisplayedVariables != null, null);
                return DisplayedVariables != null && DisplayedVariables.AnyVariables;
            }
        }

        [Browsable(false)]
        public bool IsFullyDefined
        {
            // Fully defined means there are variables to show and _scaling holds a calculated
            // scale for them.
            get { return AnyVariablesDisplayed && ScaleCalculated; }
        }

        [Browsable(false)]
        public Color Color
        {
            get { return _color.Color; }
            // Replaces the colour and clears the cached drawing, with no undo command and no
            // settings notification; LabelColor, TickColor and TickLabelColor below behave the
            // same way.
            set
            {
                _color = new TAColor(value);
                ClearCache();
            }
        }

        [Browsable(false)]
        public Color LabelColor
        {
            get { return _labelColor.Color; }
            set
            {
                _labelColor = new TAColor(value);
                ClearCache();
            }
        }

        [Browsable(false)]
        public Color TickColor
        {
            get { return _tickColor.Color; }
            set
            {
                _tickColor = new TAColor(value);
                ClearCache();
            }
        }

        [Browsable(false)]
        public Color TickLabelColor
        {
            get { return _tickLabelColor.Color; }
            set
            {
                _tickLabelColor = new TAColor(value);
                ClearCache();
            }
        }

        [Browsable(false)]
        public Color BackgroundColor
        {
            get { return _backgroundColor.Color; }
            set
            {
                // Only a real change creates a new colour and requests a redraw; the null command
                // means the parent gets the settings-changed call but no action event.
                if (_backgroundColor.Color != value)
                {
                    _backgroundColor = new TAColor(value);
                    OnAxisSettingsChanged(AxisAction.Redraw, AxisPartChanged.Presentation, null);
                }
            }
        }

        [Browsable(false)]
        public bool ScrollingAllowed { get; set; }

        [Browsable(false)]
        public IAxisScaling Scaling
        {
            get { return _scaling; }
        }

        /// <summary>
        /// Second scaling built by CalculateAlternativeScale when the first X axis shows a variable
        /// list; null until then and after dispose.
        /// </summary>
        [Browsable(false)]
        internal IAxisScaling AlternativeScaling
        {
            get { return _alternativeScaling; }
        }

        internal object ScalingKey
        {
            get { return _scalingKey; }
        }

        /// <summary>
        /// Point range set together with AlternativeScaling by CalculateAlternativeScale.
        /// </summary>
        internal PointRangeAcrossZones AlternativeScalingPointRange { get; set; }

        [Browsable(false)]
        public AxisScalingProperties ScalingProperties
        {
            // Each read builds a fresh wrapper around the current scaling and tick calculation, so
            // editing the returned object acts on the live parts.
            get { return new AxisScalingProperties(_scaling, _tickMarkCalculation); }
            set
            {
                // The incoming scaling must have been created for this axis; scaling copied from
                // another axis is refused with an ArgumentException.
                if (!ReferenceEquals(value.AxisScaling.Axis, this))
                {
                    string message = MakeAxisFailureString("The axis scaling is attached to the wrong axis.");
                    throw new ArgumentException(message);
                }
                if (!AlreadyDisposed)
                {
                    CheckParameter.ForNull(_scaling, null);
                    // Reference comparison: assigning back the same pair of objects records no
                    // undo step and triggers no rescale.
                    if (_scaling != value.AxisScaling || _tickMarkCalculation != value.TickMarkCalculation)
                    {
                        AxisCommand command = StartChangeAxisSettings("ScalingProperties");
                        // The swap is locked so code that also locks ScalingKey never sees a
                        // scaling that is half replaced.
                        lock (ScalingKey)
                        {
                            _scaling = value.AxisScaling;
                        }
                        _tickMarkCalculation = value.TickMarkCalculation;
                        // The incoming tick calculation is hooked to AxisSettingsChanged so its
                        // later edits reach this axis.
                        _tickMarkCalculation.SettingsChanged += AxisSettingsChanged;
                        // Rescale asks the parent to rescale every axis, since one axis's scaling
                        // affects the others' layout and stacking.
                        CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, command);
                    }
                }
            }
        }

        [Browsable(false)]
        public bool ScaleCalculated
        {
            // Reads as false after dispose, when _scaling is null.
            get { return _scaling != null && _scaling.ScaleCalculated; }
        }

        [Browsable(false)]
        public IAxisLine Line
        {
            get { return _line; }
        }

        [Browsable(false)]
        public bool LineRequired
        {
            get
            {
                CheckParameter.ForNull(_line, null);
                return _line.Required;
            }
        }

        [Browsable(false)]
        public bool DrawArrow
        {
            get
            {
                CheckParameter.ForNull(_line, null);
                return _line.DrawArrow;
            }
        }

        [Browsable(false)]
        public int LineWidth
        {
            get
            {
                CheckParameter.ForNull(_line, null);
                // With a parent, width and style come from the graph's shared background settings
                // and _line's own values are ignored; the same holds for LineStyle below.
                return Parent != null ? Parent.BackgroundSettings.AxisLineWidth : _line.Width;
            }
        }

        [Browsable(false)]
        public GraphLineStyle LineStyle
        {
            get
            {
                CheckParameter.ForNull(_line, null);
                return Parent != null ? Parent.BackgroundSettings.AxisLineStyle : _line.Style;
            }
        }

        [Browsable(false)]
        public AxisLinePosition LinePosition
        {
            get { return _linePosition; }
            set
            {
                if (value < AxisLinePosition.Left && value > AxisLinePosition.Left)
                {
                    string message = MakeAxisFailureString("Invalid axis line position");
                    throw new ArgumentOutOfRangeException("value", value, message);
                }
                _linePosition = value;
            }
        }

        [LocalizedCategory("Axis_Line_Category", CategoryOrder = 8)]
        [DefaultValue(false)]
        [PropertyOrder(81)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        public bool AxisDisplayLineAtValue
        {
            // Turning on a line at a fixed value is undoable and causes a reposition, since the
            // axis line moves.
            get
            {
                CheckParameter.ForNull(_line, null);
                return _line.DisplayLineAtValue;
            }
            set
            {
                CheckParameter.ForNull(_line, null);
                if (_line.DisplayLineAtValue != value)
                {
                    AxisCommand command = StartChangeAxisSettings("AxisDisplayLineAtValue");
                    _line.DisplayLineAtValue = value;
                    CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.Presentation, command);
                }
            }
        }

        [LocalizedCategory("Axis_Line_Category", CategoryOrder = 8)]
        [DynamicAttributesProvider("LineAtValueAttributesProvider")]
        [PropertyOrder(82)]
        public double AxisLineAtValue
        {
            get
            {
                CheckParameter.ForNull(_line, null);
                return _line.LineAtValue;
            }
            set
            {
                // An unchanged value (as judged by DoubleRange.AreValuesEqual) records no undo
                // step; NaN is handled by GetAxisLineDisplayPosition as "middle of the scale".
                if (!DoubleRange.AreValuesEqual(_line.LineAtValue, value))
                {
                    CheckParameter.ForNull(_line, null);
                    AxisCommand command = StartChangeAxisSettings("AxisLineAtValue");
                    _line.LineAtValue = value;
                    CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.Presentation, command);
                }
            }
        }

        [Browsable(false)]
        public AxisPosition AxisPosition
        {
            get { return _axisPosition; }
            set
            {
                if (value < AxisPosition.Outer && value > AxisPosition.Inner)
                {
                    string message = MakeAxisFailureString("Invalid axis position");
                    throw new ArgumentOutOfRangeException("value", value, message);
                }
                _axisPosition = value;
            }
        }

        [Browsable(false)]
        public IAxisAvailableVariables AvailableVariables
        {
            get { return _availableVariables; }
        }

        [Browsable(false)]
        public IAxisVariables DisplayedVariables
        {
            get { return _displayedVariables; }
        }

        [Browsable(false)]
        public int DisplayedVariablesCount
        {
            get
            {
                CheckParameter.ForNull(_displayedVariables, null);
                return _displayedVariables.Count;
            }
        }

        [Browsable(false)]
        public IVariablePreferences Preferences
        {
            get { return _preferences; }
            set
            {
                // Null is rejected because conversions and labels pass _preferences to every
                // variable call.
                CheckParameter.ForNull(value, "The preferences should not be set to null");
                _preferences = value;
            }
        }

        /// <summary>
        /// Each scale-type setter follows the same pattern: skip if disposed or unchanged, record
        /// undo, change _scaling, rescale every axis, then raise ScaleTypeChanged so listeners see
        /// the new state.
        /// </summary>
        [Browsable(false)]
        public bool LogScale
        {
            get { return _scaling != null && _scaling.LogScale; }
            set
            {
                if (!AlreadyDisposed)
                {
                    CheckParameter.ForNull(_scaling, null);
                    if (_scaling.LogScale != value)
                    {
                        AxisCommand command = StartChangeAxisSettings("LogScale");
                        _scaling.LogScale = value;
                        CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, command);
                        OnScaleTypeChanged();
                    }
                }
            }
        }

        [Browsable(false)]
        public LogBase LogBase
        {
            // After dispose _scaling is null, so the getter answers base 10 instead of
            // dereferencing it.
            get { return !AlreadyDisposed ? _scaling.LogBase : LogBase.Base10; }
            set
            {
                if (!AlreadyDisposed)
                {
                    CheckParameter.ForNull(_scaling, null);
                    if (_scaling.LogBase != value)
                    {
                        AxisCommand command = StartChangeAxisSettings("LogBase");
                        _scaling.LogBase = value;
                        CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, command);
                        OnScaleTypeChanged();
                    }
                }
            }
        }

        [Browsable(false)]
        public bool AbsoluteScale
        {
            get { return _scaling != null && _scaling.AbsoluteScale; }
            set
            {
                if (!AlreadyDisposed)
                {
                    CheckParameter.ForNull(_scaling, null);
                    if (_scaling.AbsoluteScale != value)
                    {
                        AxisCommand command = StartChangeAxisSettings("AbsoluteScale");
                        _scaling.AbsoluteScale = value;
                        CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, command);
                        OnScaleTypeChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Reads as false and drops writes, so the normalized branch of
        /// DisplayValueToDisplayPositionNoConvert and the NormalizedScale check in TweakMenuItem
        /// see false through this property.
        /// </summary>
        [Browsable(false)]
        public bool NormalizedScale
        {
            get { return false; }
            set { }
        }

        [Browsable(false)]
        public bool InvertedScale
        {
            get { return _scaling != null && _scaling.InvertedScale; }
            set
            {
                if (!AlreadyDisposed)
                {
                    CheckParameter.ForNull(_scaling, null);
                    if (_scaling.InvertedScale != value)
                    {
                        AxisCommand command = StartChangeAxisSettings("InvertedScale");
                        _scaling.InvertedScale = value;
                        CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, command);
                        OnScaleTypeChanged();
                    }
                }
            }
        }

        [Browsable(false)]
        public AxisScaleTypes ScaleType
        {
            get { return _scaling != null ? _scaling.ScaleType : AxisScaleTypes.Normal; }
            set
            {
                if (!AlreadyDisposed)
                {
                    CheckParameter.ForNull(_scaling, null);
                    if (_scaling.ScaleType != value)
                    {
                        AxisCommand command = StartChangeAxisSettings("ScaleType");
                        _scaling.ScaleType = value;
                        CompleteChangeAxisSettings(AxisAction.Rescale, AxisPartChanged.Scaling, command);
                        OnScaleTypeChanged();
                    }
                }
            }
        }

        [Browsable(false)]
        public int Index
        {
            get { return _axisIndex; }
        }

        /// <summary>
        /// Setting true also clears the display's cached drawing; Rescale and CheckRescaleRequired
        /// write the field directly and so leave that cache alone.
        /// </summary>
        [Browsable(false)]
        public bool RecalculateScaleRequired
        {
            get { return _recalculateScaleRequired; }
            set
            {
                _recalculateScaleRequired = value;
                if (_recalculateScaleRequired && _axisDisplay != null)
                {
                    _axisDisplay.ClearCache();
                }
            }
        }

        /// <summary>
        /// The display object is created on first read through DisplayFactory, stored in the base
        /// class and cached in _axisDisplay; later reads return the base value.
        /// </summary>
        [Browsable(false)]
        public override GraphDisplayObject DisplayObject
        {
            get
            {
                if (_axisDisplay == null)
                {
                    GraphDisplayObject display = DisplayFactory.CreateDisplay(this, Parent);
                    DisplayObject = display;
                    _axisDisplay = display as AxisDisplay;
                    return display;
                }
                return base.DisplayObject;
            }
        }

        /// <summary>
        /// Side of the plot area follows from line position and axis position together: for a
        /// horizontal axis Left+Outer or Right+Inner is the top, which is what SetTopXAxis sets
        /// (Left, Outer).
        /// </summary>
        [Browsable(false)]
        public bool AtTopOfGraph
        {
            get
            {
                return Horizontal &&
                    (LinePosition == AxisLinePosition.Left && AxisPosition == AxisPosition.Outer ||
                     LinePosition == AxisLinePosition.Right && AxisPosition == AxisPosition.Inner);
            }
        }

        /// <summary>
        /// Right+Outer, as set by SetBottomXAxis, or Left+Inner puts a horizontal axis at the
        /// bottom.
        /// </summary>
        [Browsable(false)]
        public bool AtBottomOfGraph
        {
            get
            {
                return Horizontal &&
                    (LinePosition == AxisLinePosition.Left && AxisPosition == AxisPosition.Inner ||
                     LinePosition == AxisLinePosition.Right && AxisPosition == AxisPosition.Outer);
            }
        }

        /// <summary>
        /// For a vertical axis Right+Outer or Left+Inner is the left side; SetLeftYAxis with Outer
        /// gives Right+Outer.
        /// </summary>
        [Browsable(false)]
        public bool AtLeftOfGraph
        {
            get
            {
                return Vertical &&
                    (LinePosition == AxisLinePosition.Right && AxisPosition == AxisPosition.Outer ||
                     LinePosition == AxisLinePosition.Left && AxisPosition == AxisPosition.Inner);
            }
        }

        /// <summary>
        /// Right+Inner or Left+Outer puts a vertical axis on the right; SetRightYAxis with Outer
        /// gives Left+Outer.
        /// </summary>
        [Browsable(false)]
        public bool AtRightOfGraph
        {
            get
            {
                return Vertical &&
                    (LinePosition == AxisLinePosition.Right && AxisPosition == AxisPosition.Inner ||
                     LinePosition == AxisLinePosition.Left && AxisPosition == AxisPosition.Outer);
            }
        }

        /// <summary>
        /// One-based display name: horizontal index 0 gives "X1", vertical index 2 gives "Y3";
        /// ToString uses the zero-based index instead.
        /// </summary>
        [Browsable(false)]
        public string AxisName
        {
            get
            {
                if (Horizontal)
                {
                    return "X" + (Index + 1).ToString(CultureInfo.CurrentCulture);
                }
                return "Y" + (Index + 1).ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Tick settings are resolved by _scaling from the tick calculation, so they reflect the
        /// current scale type and range.
        /// </summary>
        [Browsable(false)]
        public ITickSettings CurrentTickSettings
        {
            get
            {
                CheckParameter.ForNull(_scaling, null);
                return _scaling.GetCurrentTickSettings(_tickMarkCalculation);
            }
        }

        [Browsable(false)]
        public ISubTickSettings CurrentSubTickSettings
        {
            get
            {
                CheckParameter.ForNull(_scaling, null);
                return _scaling.GetCurrentSubTickSettings(_tickMarkCalculation);
            }
        }

        /// <summary>
        /// The tick style setter has no undo step of its own; any notification comes through the
        /// presentation's SettingsChanged handler wired in ConnectEvents.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = 5)]
        [PropertyOrder(50)]
        [DefaultValue(CalroVex.CommonComponents.Graph.Axis.TickMarkStyle.Outside)]
        public TickMarkStyle TickMarkStyle
        {
            get { return _tickMarkPresentation != null ? _tickMarkPresentation.Style : TickMarkStyle.Outside; }
            set
            {
                if (!AlreadyDisposed)
                {
                    CheckParameter.ForNull(_tickMarkPresentation, null);
                    _tickMarkPresentation.Style = value;
                }
            }
        }

        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = 5)]
        [PropertyOrder(51)]
        [DefaultValue(CalroVex.CommonComponents.Graph.Axis.TickLabelStyle.AllTicks)]
        public TickLabelStyle TickLabelStyle
        {
            get { return _tickMarkPresentation != null ? _tickMarkPresentation.LabelStyle : TickLabelStyle.AllTicks; }
            set
            {
                if (_tickMarkPresentation != null)
                {
                    _tickMarkPresentation.LabelStyle = value;
                }
            }
        }

        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = 5)]
        [DynamicAttributesProvider("XAxisAttributesProvider")]
        [PropertyOrder(55)]
        [DefaultValue(TickLabelOverlapStyle.Hide)]
        public TickLabelOverlapStyle TickLabelOverlap
        {
            get { return _tickMarkPresentation != null ? _tickMarkPresentation.LabelOverlapStyle : TickLabelOverlapStyle.Hide; }
            set
            {
                if (_tickMarkPresentation != null)
                {
                    _tickMarkPresentation.LabelOverlapStyle = value;
                }
            }
        }

        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = 5)]
        [DynamicAttributesProvider("XAxisAttributesProvider")]
        [PropertyOrder(56)]
        [DefaultValue(false)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        public bool DisplayTicksAtOtherSide
        {
            get { return _tickMarkPresentation != null && _tickMarkPresentation.DisplayTicksAtOtherSide; }
            set
            {
                if (_tickMarkPresentation != null)
                {
                    _tickMarkPresentation.DisplayTicksAtOtherSide = value;
                }
            }
        }

        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = 5)]
        [PropertyOrder(54)]
        [DefaultValue(CalroVex.CommonComponents.Graph.Axis.LogTickLabelStyle.DisplayValue)]
        public LogTickLabelStyle LogTickLabelStyle
        {
            get { return _tickMarkPresentation != null ? _tickMarkPresentation.LogLabelStyle : LogTickLabelStyle.DisplayValue; }
            set
            {
                if (_tickMarkPresentation != null)
                {
                    _tickMarkPresentation.LogLabelStyle = value;
                }
            }
        }

        /// <summary>
        /// Accepts -1 (no override) up to 15; a change rebuilds the variable overrides and
        /// repositions, reporting a TickPresentation change with no command.
        /// </summary>
        [Browsable(false)]
        public int TickDisplayPrecision
        {
            get { return _tickDisplayPrecision; }
            set
            {
                CheckPrecision(value, DefaultPrecision, "TickDisplayPrecision");
                if (_tickDisplayPrecision != value)
                {
                    _tickDisplayPrecision = value;
                    MakeVariableOverride();
                    OnAxisSettingsChanged(AxisAction.Reposition, AxisPartChanged.TickPresentation, null);
                }
            }
        }

        /// <summary>
        /// CheckNumberFormat refuses DateTime here, so a date-time format can reach the axis only
        /// through the variable itself.
        /// </summary>
        [Browsable(false)]
        public DoubleFormat TickDisplayNumberFormat
        {
            get { return _tickDisplayNumberFormat; }
            set
            {
                CheckNumberFormat(value);
                if (_tickDisplayNumberFormat != value)
                {
                    _tickDisplayNumberFormat = value;
                    MakeVariableOverride();
                    OnAxisSettingsChanged(AxisAction.Reposition, AxisPartChanged.TickPresentation, null);
                }
            }
        }

        /// <summary>
        /// Overriding is decided by format alone: a precision set while the format is still Default
        /// is stored and applied, yet AxisPrecision keeps showing the variable's precision.
        /// </summary>
        [Browsable(false)]
        public bool IsTickDisplayOverridden
        {
            get { return _tickDisplayNumberFormat != DefaultNumberFormat; }
        }

        /// <summary>
        /// Before a scale exists the plain DateTime format is returned; afterwards _scaling picks
        /// the date-time format.
        /// </summary>
        [Browsable(false)]
        public DoubleFormat DateTimeNumberFormat
        {
            get
            {
                if (ScaleCalculated)
                {
                    CheckParameter.ForNull(_scaling, null);
                    return _scaling.DateTimeNumberFormat;
                }
                return DoubleFormat.DateTime;
            }
        }

        /// <summary>
        /// Turning the override on copies the first variable's current format and precision, so the
        /// labels look the same at the moment of switching; turning it off restores both defaults.
        /// Either way the override list is rebuilt and the change is undoable.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = 5)]
        [RefreshProperties(RefreshProperties.All)]
        [PropertyOrder(61)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        public bool AxisOverrideNumberFormat
        {
            get { return IsTickDisplayOverridden; }
            set
            {
                if (value != IsTickDisplayOverridden)
                {
                    AxisCommand command = StartChangeAxisSettings("AxisOverrideNumberFormat");
                    if (value)
                    {
                        _tickDisplayNumberFormat = GetVariableNumberFormat();
                        _tickDisplayPrecision = GetVariablePrecision();
                    }
                    else
                    {
                        _tickDisplayNumberFormat = DefaultNumberFormat;
                        _tickDisplayPrecision = DefaultPrecision;
                    }
                    MakeVariableOverride();
                    CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.Scaling, command);
                }
            }
        }

        /// <summary>
        /// The getter shows the overriding format when there is one, otherwise the first variable's
        /// format, both mapped to the display enum.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = 5)]
        [DynamicAttributesProvider("FormatAttributesProvider")]
        [PropertyOrder(62)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(GraphLocalizedEnumConverter))]
        public DoubleFormatForDisplay AxisFormat
        {
            get
            {
                if (IsTickDisplayOverridden)
                {
                    return DoubleFormatter.FormatToDisplay(_tickDisplayNumberFormat);
                }
                return DoubleFormatter.FormatToDisplay(GetVariableNumberFormat());
            }
            set
            {
                CheckNumberFormat(value);
                // The display enum is mapped back before comparing, so picking the format already
                // stored records nothing.
                DoubleFormat format = DoubleFormatter.FormatFromDisplay(value);
                if (_tickDisplayNumberFormat != format)
                {
                    AxisCommand command = StartChangeAxisSettings("AxisFormat");
                    _tickDisplayNumberFormat = format;
                    MakeVariableOverride();
                    CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.Scaling, command);
                }
            }
        }

        [Browsable(false)]
        public bool IsPrecisionOverridden
        {
            get { return _tickDisplayPrecision >= 0; }
        }

        /// <summary>
        /// Property-grid precision must lie in 0..15, so -1 cannot be set here; the getter shows
        /// the stored value only while the format is overridden.
        /// </summary>
        [LocalizedCategory("Axis_TickMarks_Category", CategoryOrder = 5)]
        [DynamicAttributesProvider("PrecisionAttributesProvider")]
        [PropertyOrder(63)]
        [IntValueRange(0, 15)]
        public int AxisPrecision
        {
            get { return IsTickDisplayOverridden ? _tickDisplayPrecision : GetVariablePrecision(); }
            set
            {
                CheckPrecision(value, 0, "Precision");
                if (_tickDisplayPrecision != value)
                {
                    AxisCommand command = StartChangeAxisSettings("AxisPrecision");
                    _tickDisplayPrecision = value;
                    MakeVariableOverride();
                    CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.Scaling, command);
                }
            }
        }

        [Browsable(false)]
        public bool IsUnitsOverridden
        {
            get { return _overriddenUnits != null; }
        }

        /// <summary>
        /// Reference comparison: assigning an equal but distinct AlternativeUnit still counts as a
        /// change. Units change both values and label text, so the axis requests a rescale with an
        /// AxisLabel part and then tells the parent.
        /// </summary>
        [Browsable(false)]
        public AlternativeUnit OverriddenUnits
        {
            get { return _overriddenUnits; }
            set
            {
                if (!ReferenceEquals(_overriddenUnits, value))
                {
                    _overriddenUnits = value;
                    MakeVariableOverride();
                    OnAxisSettingsChanged(AxisAction.Rescale, AxisPartChanged.AxisLabel, null);
                    if (Parent != null)
                    {
                        Parent.OnAxisUnitsOverrideChanged(this);
                    }
                }
            }
        }

        /// <summary>
        /// Only LeftOrBottom and RightOrTop pass; the setter is used by the Set…Axis placement
        /// methods.
        /// </summary>
        [Browsable(false)]
        public TickLabelLocation LabelLocation
        {
            get { return _labelLocation; }
            protected set
            {
                if (value != TickLabelLocation.LeftOrBottom && value != TickLabelLocation.RightOrTop)
                {
                    string message = MakeAxisFailureString("Invalid label location");
                    throw new ArgumentOutOfRangeException("value", value, message);
                }
                _labelLocation = value;
            }
        }

        /// <summary>
        /// A new wrapper on each read, with a null second argument.
        /// </summary>
        [Browsable(false)]
        public AxisVariablesWrapper AxisVariables
        {
            get { return new AxisVariablesWrapper(this, null); }
        }

        [Browsable(false)]
        public bool DisableEvents
        {
            get { return _disableEvents; }
            set { _disableEvents = value; }
        }

        [Browsable(false)]
        public bool Zoomed
        {
            get { return _zoomed; }
            set { _zoomed = value; }
        }

        [Browsable(false)]
        public override bool ShowPropertiesIfHidden
        {
            get { return true; }
        }

        [Browsable(false)]
        public bool IgnoreVariablesChanged
        {
            get { return _ignoreVariablesChanged; }
            set { _ignoreVariablesChanged = value; }
        }

        /// <summary>
        /// Wraps the first override copy with no extra per-call overrides; null when the override
        /// list is empty.
        /// </summary>
        [Browsable(false)]
        public VariableWrapper VariableForDisplay
        {
            get
            {
                IVariableDisplay variable = FirstDisplayVariable;
                if (variable == null)
                {
                    return null;
                }
                return new VariableWrapper(variable, Preferences, (VariableOverride)null);
            }
        }

        /// <summary>
        /// Read from the override list, not the raw displayed list, so the result carries the axis
        /// overrides; it is empty until MakeVariableOverride has run with a parent control, and
        /// after dispose.
        /// </summary>
        [Browsable(false)]
        public IVariableDisplay FirstDisplayVariable
        {
            get
            {
                CheckParameter.ForNull(_variablesWithOverride, null);
                if (_variablesWithOverride.Count > 0)
                {
                    return _variablesWithOverride[0] as IVariableDisplay;
                }
                return null;
            }
        }

        /// <summary>
        /// Relies on the DoubleFormat enum placing every date and time format between DateTime and
        /// ElapsedTime inclusive.
        /// </summary>
        [Browsable(false)]
        public bool IsDateTimeDisplayed
        {
            get
            {
                bool isDateTime = false;
                CheckParameter.ForNull(_variablesWithOverride, null);
                if (_variablesWithOverride.Count > 0)
                {
                    IVariableSettings settings = _variablesWithOverride[0] as IVariableSettings;
                    if (settings != null)
                    {
                        CheckParameter.ForNull(_preferences, null);
                        DoubleFormat format = settings.GetOutputStyle(_preferences, null);
                        isDateTime = format >= DoubleFormat.DateTime && format <= DoubleFormat.ElapsedTime;
                    }
                }
                return isDateTime;
            }
        }

        [Browsable(false)]
        public byte Version
        {
            get { return ObjectVersion; }
        }

        /// <summary>
        /// Fixed type id passed with Version to the fast-serialization helpers, which check it when
        /// reading.
        /// </summary>
        [Browsable(false)]
        public short ObjectTypeId
        {
            get { return 8706; }
        }

        [Browsable(false)]
        public override string ObjectName
        {
            get { return string.Format(Resources.AxisName, AxisName); }
        }

        [Browsable(false)]
        public bool AnyGridlines
        {
            get
            {
                CheckParameter.ForNull(_grid, null);
                return _grid.AnyGridlines;
            }
        }

        [Browsable(false)]
        public Pen GridPen
        {
            get
            {
                CheckParameter.ForNull(_grid, null);
                return _grid.GridPen;
            }
        }

        /// <summary>
        /// Grid setters use the grid-only memento path; CompleteChangeGridSettings then copies
        /// colour, line style and width to every other axis.
        /// </summary>
        [Browsable(false)]
        public GridStyles GridStyle
        {
            get
            {
                CheckParameter.ForNull(_grid, null);
                return _grid.GridStyle;
            }
            set
            {
                CheckParameter.ForNull(_grid, null);
                if (_grid.GridStyle != value)
                {
                    AxisCommand command = StartChangeGridSettings("Axis_GridStyle");
                    _grid.GridStyle = value;
                    CompleteChangeGridSettings(command);
                }
            }
        }

        /// <summary>
        /// Width is one of the three grid settings copied to all axes, which is why it sits in the
        /// all-axes category.
        /// </summary>
        [LocalizedCategory("Axis_GridAllAxes_Category", CategoryOrder = 4)]
        [PropertyOrder(42)]
        [Editor(typeof(LineWidthEditor), typeof(UITypeEditor))]
        [DefaultValue(1)]
        public int GridWidth
        {
            get
            {
                CheckParameter.ForNull(_grid, null);
                return _grid.GridWidth;
            }
            set
            {
                CheckParameter.ForNull(_grid, null);
                if (_grid.GridWidth != value)
                {
                    AxisCommand command = StartChangeGridSettings("GridWidth");
                    _grid.GridWidth = value;
                    CompleteChangeGridSettings(command);
                }
            }
        }

        /// <summary>
        /// Major, minor and zero grid lines stay per axis: MatchAllGridPresentationToThis copies
        /// only colour, style and width.
        /// </summary>
        [LocalizedCategory("Axis_Grid_Category", CategoryOrder = 3)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        [PropertyOrder(30)]
        [DefaultValue(false)]
        public bool MajorGridLine
        {
            get
            {
                CheckParameter.ForNull(_grid, null);
                return _grid.MajorGridLine;
            }
            set
            {
                CheckParameter.ForNull(_grid, null);
                if (_grid.MajorGridLine != value)
                {
                    AxisCommand command = StartChangeGridSettings("MajorGridLine");
                    _grid.MajorGridLine = value;
                    CompleteChangeGridSettings(command);
                }
            }
        }

        [LocalizedCategory("Axis_Grid_Category", CategoryOrder = 3)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        [PropertyOrder(31)]
        [DefaultValue(false)]
        public bool MinorGridLine
        {
            get
            {
                CheckParameter.ForNull(_grid, null);
                return _grid.MinorGridLine;
            }
            set
            {
                CheckParameter.ForNull(_grid, null);
                if (_grid.MinorGridLine != value)
                {
                    AxisCommand command = StartChangeGridSettings("MinorGridLine");
                    _grid.MinorGridLine = value;
                    CompleteChangeGridSettings(command);
                }
            }
        }

        [LocalizedCategory("Axis_Grid_Category", CategoryOrder = 3)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        [PropertyOrder(32)]
        [DefaultValue(false)]
        public bool ZeroGridLine
        {
            get
            {
                CheckParameter.ForNull(_grid, null);
                return _grid.ZeroGridLine;
            }
            set
            {
                CheckParameter.ForNull(_grid, null);
                if (_grid.ZeroGridLine != value)
                {
                    AxisCommand command = StartChangeGridSettings("ZeroGridLine");
                    _grid.ZeroGridLine = value;
                    CompleteChangeGridSettings(command);
                }
            }
        }

        [Browsable(false)]
        public Color GridColor
        {
            get
            {
                CheckParameter.ForNull(_grid, null);
                return _grid.GridColor;
            }
            set
            {
                CheckParameter.ForNull(_grid, null);
                if (_grid.GridColor != value)
                {
                    AxisCommand command = StartChangeGridSettings("GridColorProperty");
                    _grid.GridColor = value;
                    CompleteChangeGridSettings(command);
                }
            }
        }

        /// <summary>
        /// The getter returns a new wrapper each time, so editing that object does not reach the
        /// grid; assign it back through the setter. Null is rejected.
        /// </summary>
        [LocalizedCategory("Axis_GridAllAxes_Category", CategoryOrder = 4)]
        [PropertyOrder(40)]
        public TAColorProperty GridColorProperty
        {
            get
            {
                CheckParameter.ForNull(_grid, null);
                return new TAColorProperty(_grid.GridColor);
            }
            set
            {
                CheckParameter.ForNull(_grid, null);
                CheckParameter.ForNull(value, null);
                if (_grid.GridColor != value.Color)
                {
                    AxisCommand command = StartChangeGridSettings("GridColorProperty");
                    _grid.GridColor = value.Color;
                    CompleteChangeGridSettings(command);
                }
            }
        }

        [LocalizedCategory("Axis_GridAllAxes_Category", CategoryOrder = 4)]
        [PropertyOrder(41)]
        [Editor(typeof(LineStyleEditor), typeof(UITypeEditor))]
        [DefaultValue(0)]
        public GraphLineStyle GridLineStyle
        {
            get
            {
                CheckParameter.ForNull(_grid, null);
                return _grid.GridLineStyle;
            }
            set
            {
                CheckParameter.ForNull(_grid, null);
                if (_grid.GridLineStyle != value)
                {
                    AxisCommand command = StartChangeGridSettings("GridLineStyle");
                    _grid.GridLineStyle = value;
                    CompleteChangeGridSettings(command);
                }
            }
        }

        [Browsable(false)]
        public override GraphObjectType ObjectType
        {
            get { return GraphObjectType.Axis; }
        }

        [Browsable(false)]
        public override DrawingPart ObjectDrawingPart
        {
            get { return DrawingPart.Axes; }
        }

        /// <summary>
        /// Reads _axisDisplay directly, so DisplayObject must already have been created when the
        /// menu name is asked for.
        /// </summary>
        [Browsable(false)]
        public override string MenuName
        {
            get { return _axisDisplay.IsLabelSelected ? "GraphTabAxisLabel" : "GraphTabAxis"; }
        }

        [Browsable(false)]
        public ITickPresentation TickMarkPresentation
        {
            get { return _tickMarkPresentation; }
        }

        [Browsable(false)]
        public ITickCalculation TickMarkCalculation
        {
            get { return _tickMarkCalculation; }
        }

        /// <summary>
        /// Raw access with no undo step or notification; AxisLabelText is the undoable path.
        /// </summary>
        [Browsable(false)]
        public string LabelOverride
        {
            get { return _labelOverride; }
            set { _labelOverride = value; }
        }

        /// <summary>
        /// Fonts shared by all axes; FastWriteContent and the font members dereference it, so it
        /// must be assigned before any of them is used.
        /// </summary>
        [Browsable(false)]
        public AxesCommonSettings AxesCommonSettings { get; set; }

        /// <summary>
        /// Filled while reading a stream with the tick fonts and, for the first X axis, the label
        /// font, creating the object on first need.
        /// </summary>
        [Browsable(false)]
        public AxesCommonSettings LoadedAxesCommonSettings { get; set; }

        /// <summary>
        /// Null or whitespace clears the override, otherwise the untrimmed value is stored.
        /// Examples: current null and "  " gives no change; current "Temp" and " " clears it to
        /// null; current "Temp" and "Temp " stores "Temp " with its trailing space.
        /// </summary>
        [Browsable(false)]
        public string AxisLabelText
        {
            get { return _labelOverride; }
            set
            {
                string trimmed = null;
                if (value != null)
                {
                    trimmed = value.Trim();
                }
                if ((_labelOverride == null && !string.IsNullOrEmpty(trimmed)) ||
                    (_labelOverride != null && (string.IsNullOrEmpty(trimmed) || _labelOverride != value)))
                {
                    AxisCommand command = StartChangeAxisSettings("AxisLabelText");
                    _labelOverride = string.IsNullOrEmpty(trimmed) ? null : value;
                    CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.AxisLabel, command);
                }
            }
        }

        /// <summary>
        /// Needs a parent; compares with the parent's active X or Y axis by reference.
        /// </summary>
        [Browsable(false)]
        public bool IsActiveAxis
        {
            get
            {
                CheckParameter.ForNull(Parent, null);
                return Horizontal ? ReferenceEquals(this, Parent.ActiveXAxis) : ReferenceEquals(this, Parent.ActiveYAxis);
            }
        }

        [Browsable(false)]
        public bool IsLabelSelected
        {
            get { return AxisDisplay.IsLabelSelected; }
        }

        /// <summary>
        /// Transparent stands for "no label selected".
        /// </summary>
        [Browsable(false)]
        public Color SelectedLabelColor
        {
            get
            {
                if (IsLabelSelected)
                {
                    return AxisDisplay.GetAxisLabelColor(AxisDisplay.SelectedLabelIndex);
                }
                return Color.Transparent;
            }
        }

        [Browsable(false)]
        public bool IsLabelOverridden
        {
            get { return !string.IsNullOrEmpty(LabelOverride); }
        }

        [Browsable(false)]
        public int SelectedLabelIndex
        {
            get { return AxisDisplay.SelectedLabelIndex; }
        }

        [Browsable(false)]
        public bool AlreadyDisposed { get; private set; }

        [Browsable(false)]
        public float MaxLabelHeight
        {
            get { return AxisDisplay.MaxLabelHeight; }
        }

        /// <summary>
        /// Dual X axis means a horizontal axis whose override list expanded to more than one entry,
        /// which MakeVariableOverridesDualAxis does for a variable list.
        /// </summary>
        [Browsable(false)]
        public bool IsDualXAxis
        {
            get { return Horizontal && VariablesWithOverrideCount > 1; }
        }

        [Browsable(false)]
        public int VariablesWithOverrideCount
        {
            get { return _variablesWithOverride.Count; }
        }

        /// <summary>
        /// Goes through DisplayObject, so reading it creates the display on first use.
        /// </summary>
        [Browsable(false)]
        private AxisDisplay AxisDisplay
        {
            get { return DisplayObject as AxisDisplay; }
        }

        /// <summary>
        /// A null filter means draw everything; each static helper below follows that rule for its
        /// drawing part.
        /// </summary>
        public static bool GetDoDrawAxisLabel(IGraphObjectsEnabled whatToDraw)
        {
            return whatToDraw == null || whatToDraw.Enabled(DrawingPart.AxisLabels);
        }

        public static bool GetDoDrawActiveAxisIndicators(IGraphObjectsEnabled whatToDraw)
        {
            return whatToDraw == null || whatToDraw.Enabled(DrawingPart.ActiveAxes);
        }

        public static bool GetDoDrawAxis(IGraphObjectsEnabled whatToDraw)
        {
            return whatToDraw == null || whatToDraw.Enabled(DrawingPart.Axes);
        }

        public static bool GetDoDrawSymbolWithBitmap(IGraphObjectsEnabled whatToDraw)
        {
            return whatToDraw == null || whatToDraw.Enabled(DrawingPart.SymbolsUsingBitmap);
        }

        /// <summary>
        /// Finds the graph wrapper for a raw results matrix; undefined if the matrix is not among
        /// the parent's curves or the axis is disposed.
        /// </summary>
        public DoubleRange GetRange(ResultsMatrix resultsMatrix)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(Parent, null);
                CheckParameter.ForNull(Parent.Curves, null);
                CheckParameter.ForNull(_scaling, null);
                IGraphResultsMatrix graphMatrix = Parent.Curves.Find(resultsMatrix);
                return graphMatrix != null ? GetRange(graphMatrix, _scaling.ScaleType) : DoubleRange.Undefined;
            }
            return DoubleRange.Undefined;
        }

        /// <summary>
        /// Only a matrix whose original matrix belongs to the parent's curves contributes; others
        /// give an undefined range.
        /// </summary>
        public DoubleRange GetRange(IGraphResultsMatrix graphMatrix)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(Parent, null);
                CheckParameter.ForNull(Parent.Curves, null);
                CheckParameter.ForNull(_scaling, null);
                return Parent.Curves.Contains(graphMatrix.OriginalResultsMatrix) ? GetRange(graphMatrix, _scaling.ScaleType) : DoubleRange.Undefined;
            }
            return DoubleRange.Undefined;
        }

        /// <summary>
        /// With no variables the sizes are empty; otherwise the scale is computed first, since tick
        /// labels and their sizes depend on it.
        /// </summary>
        public AxisSizes GetSize(Graphics graphics, RectangleF graphRect, IGraphObjectsEnabled whatToDraw)
        {
            if (!AnyVariablesDisplayed)
            {
                return new AxisSizes();
            }
            CalculateScaleIfRequired();
            return AxisDisplay != null ? AxisDisplay.GetSize(graphics, graphRect, whatToDraw) : new AxisSizes();
        }

        /// <summary>
        /// Moves the change subscription from the old presentation to the new one, so exactly one
        /// presentation reports to this axis.
        /// </summary>
        public void AttachTickPresentation(TickPresentation tickPresentation)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(tickPresentation, null);
                _tickMarkPresentation.SettingsChanged -= TickPresentationSettingsChanged;
                _tickMarkPresentation = tickPresentation;
                _tickMarkPresentation.SettingsChanged += TickPresentationSettingsChanged;
            }
        }

        /// <summary>
        /// Out-of-range indexes give null instead of throwing.
        /// </summary>
        public IVariableDisplay GetDisplayedVariableWithOverride(int index)
        {
            if (index < 0 || index >= _variablesWithOverride.Count)
            {
                return null;
            }
            return _variablesWithOverride[index] as IVariableDisplay;
        }

        /// <summary>
        /// Walks as many entries as there are displayed variables, reads each from the override
        /// list and unwraps a VariableWithOverride to its Variable; stops at the first unit type
        /// that uses the preference key.
        /// </summary>
        public bool UsingPreference(int preferenceKey)
        {
            bool usesPreference = false;
            CheckParameter.ForNull(_displayedVariables, null);
            for (int index = 0; index < _displayedVariables.Count; index++)
            {
                IVariableDisplay displayVariable = GetDisplayedVariableWithOverride(index);
                VariableWithOverride variableWithOverride = displayVariable as VariableWithOverride;
                Variable variable;
                if (variableWithOverride != null)
                {
                    variable = variableWithOverride.Variable as Variable;
                }
                else
                {
                    variable = displayVariable as Variable;
                }
                if (variable != null)
                {
                    if (variable.UnitType.UsesPreference(preferenceKey))
                    {
                        usesPreference = true;
                        break;
                    }
                }
            }
            return usesPreference;
        }

        /// <summary>
        /// Returns true when the scale was computed, when there is nothing to scale, or when no
        /// valid range exists and no scale had been computed. It returns false only when disposed,
        /// or when the data range turns invalid while an old scale exists: that scale is reset and
        /// the recalculate flag stays set, which Draw treats as "skip drawing".
        /// </summary>
        public bool CalculateScale()
        {
            if (!AlreadyDisposed)
            {
                bool scaleCalculated = false;
                if (AnyVariablesDisplayed)
                {
                    CheckParameter.ForNull(_scaling, null);
                    DoubleRange range = GetRange(_scaling.ScaleType);
                    if (range.Valid)
                    {
                        // The last argument is true while zoomed or manually scaled.
                        _scaling.CalculateScale(range, 1e-35, false, true, Zoomed || Scaling.IsManualScale);
                        scaleCalculated = true;
                    }
                    else if (ScaleCalculated)
                    {
                        _scaling.ResetScaling();
                        return false;
                    }
                }
                if (scaleCalculated)
                {
                    // Point counts are remembered and the dual X scale recomputed before the
                    // parent hears of the new scale, so its handlers see both.
                    RememberPointCounts();
                    if (IsDualXAxis)
                    {
                        CalculateAlternativeScale();
                    }
                    CheckParameter.ForNull(Parent, null);
                    Parent.OnScaleCalculated(this);
                }
                _recalculateScaleRequired = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// No displayed variables counts as success without computing anything.
        /// </summary>
        public bool CalculateScaleIfRequired()
        {
            CheckParameter.ForNull(DisplayedVariables != null, null);
            if (!AnyVariablesDisplayed)
            {
                return true;
            }
            if (!ScaleCalculated || _recalculateScaleRequired)
            {
                return CalculateScale();
            }
            return true;
        }

        /// <summary>
        /// Writes the linear tick count and interval worked out by scalingToUse into the tick
        /// calculation with its events off, so this produces no undo step or notification. Log axes
        /// are left alone; in manual mode only the sub-tick interval is pinned. The finally block
        /// turns events back on even if a read throws.
        /// </summary>
        public void FixTickIntervals(bool isManualScale, AxisScaling scalingToUse)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_tickMarkCalculation, null);
                CheckParameter.ForNull(scalingToUse, null);
                try
                {
                    _tickMarkCalculation.DisableEvents = true;
                    if (!LogScale)
                    {
                        if (!isManualScale)
                        {
                            CheckParameter.ForNull(scalingToUse.CalculatedScaling, null);
                            _tickMarkCalculation.LinearTickIntervalCount = scalingToUse.CalculatedScaling.NumberOfTickIntervals;
                            _tickMarkCalculation.LinearTickInterval = scalingToUse.CalculatedScaling.TickInterval;
                            _tickMarkCalculation.LinearTickIntervalCountSpecified = true;
                        }
                        else
                        {
                            _tickMarkCalculation.FixSubTickInterval();
                        }
                    }
                }
                finally
                {
                    _tickMarkCalculation.DisableEvents = false;
                }
            }
        }

        /// <summary>
        /// Union of every curve's range for this axis, then cursor positions marked
        /// IncludeInScalingRange. A cursor counts only if its X/Y bits equal exactly X for a
        /// horizontal axis or exactly Y for a vertical one, and its axis index matches.
        /// </summary>
        public DoubleRange GetRange(AxisScaleTypes scaleType)
        {
            DoubleRange range = DoubleRange.Undefined;
            if (Parent != null)
            {
                GraphCurvesCollection curves = Parent.Curves as GraphCurvesCollection;
                if (curves != null)
                {
                    foreach (IGraphResultsMatrix graphMatrix in curves)
                    {
                        range.Update(GetRange(graphMatrix, scaleType));
                    }
                }
                GraphCursors cursors = Parent.Cursors as GraphCursors;
                if (cursors != null)
                {
                    foreach (GraphCursor cursor in cursors)
                    {
                        CheckParameter.ForNull(cursor, null);
                        if (cursor.IncludeInScalingRange)
                        {
                            if (Horizontal)
                            {
                                if ((cursor.CursorType & GraphCursorStyles.XAndY) == GraphCursorStyles.X && cursor.XAxisIndex == Index)
                                {
                                    range = UpdateRangeFromCursorValue(range, cursor.CursorXPosition);
                                }
                            }
                            else
                            {
                                if ((cursor.CursorType & GraphCursorStyles.XAndY) == GraphCursorStyles.Y && cursor.YAxisIndex == Index)
                                {
                                    range = UpdateRangeFromCursorValue(range, cursor.CursorYPosition);
                                }
                            }
                        }
                    }
                }
            }
            return range;
        }

        /// <summary>
        /// Cursor values are taken in only when curve data already gave a valid range; otherwise
        /// the range is returned unchanged. A margin of one twentieth of the span is added either
        /// side of the cursor, measured in log units on log axes. Example: after the cursor is
        /// taken into a range of 0..100, the margin is 5 and cursor±5 are passed to Update.
        /// </summary>
        private DoubleRange UpdateRangeFromCursorValue(DoubleRange valueRange, double cursorPosition)
        {
            try
            {
                if (valueRange.Valid)
                {
                    valueRange.Update(cursorPosition);
                    if (LogScale)
                    {
                        double logRange = Log(valueRange.Max) - Log(valueRange.Min);
                        valueRange.Update(Antilog(Log(cursorPosition) + logRange / 20d));
                        valueRange.Update(Antilog(Log(cursorPosition) - logRange / 20d));
                    }
                    else
                    {
                        double margin = valueRange.Range / 20d;
                        valueRange.Update(cursorPosition + margin);
                        valueRange.Update(cursorPosition - margin);
                    }
                }
            }
            catch (Exception)
            {
                // If any step above throws, only the bare cursor position is taken in.
                valueRange.Update(cursorPosition);
            }
            return valueRange;
        }

        /// <summary>
        /// A Y axis range is measured against an X variable: the first of X axes 0 and 1 that shows
        /// variables is used, and with neither the Y range stays undefined. A horizontal axis uses
        /// only its first override variable, paired with every Y variable in the matrix. Any
        /// exception is traced and gives an undefined range.
        /// </summary>
        public DoubleRange GetRange(IGraphResultsMatrix graphResultsMatrixIn, AxisScaleTypes scaleType)
        {
            CheckParameter.ForNull(Parent, null);
            try
            {
                DoubleRange range = DoubleRange.Undefined;
                AxisDefinition xAxis = null;
                if (!Horizontal)
                {
                    xAxis = Parent.GetXAxis(0);
                    if (xAxis.DisplayedVariablesCount == 0)
                    {
                        xAxis = Parent.GetXAxis(1);
                        if (xAxis.DisplayedVariablesCount == 0)
                        {
                            xAxis = null;
                        }
                    }
                }
                GraphResultsMatrix graphResultsMatrix = graphResultsMatrixIn as GraphResultsMatrix;
                if (graphResultsMatrix != null && graphResultsMatrix.ActiveResultsMatrix != null && _variablesWithOverride.Count > 0)
                {
                    // Matrix reads happen inside a transaction on the active matrix, ended by the
                    // using block.
                    using (Transaction transaction = Transaction.On(graphResultsMatrix.ActiveResultsMatrix))
                    {
                        if (graphResultsMatrix.NumberOfPoints > 0)
                        {
                            int columnIndex;
                            if (Horizontal)
                            {
                                IVariableDisplay variable = _variablesWithOverride[0] as IVariableDisplay;
                                if (MatrixHasVariable(graphResultsMatrix, variable, out columnIndex))
                                {
                                    range = GetRangeXAxis(scaleType, graphResultsMatrix, range, columnIndex, variable);
                                }
                            }
                            else
                            {
                                foreach (IVariableWithOverride variableWithOverride in _variablesWithOverride)
                                {
                                    IVariableDisplay variable = variableWithOverride as IVariableDisplay;
                                    if (MatrixHasVariable(graphResultsMatrix, variable, out columnIndex))
                                    {
                                        if (xAxis != null)
                                        {
                                            range = GetRangeYAxis(scaleType, graphResultsMatrix, xAxis, range, columnIndex, variable);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return range;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Axis getrange exception" + ex);
                return DoubleRange.Undefined;
            }
        }

        /// <summary>
        /// A null variable reports column -1 and false, so callers skip it.
        /// </summary>
        private bool MatrixHasVariable(GraphResultsMatrix graphResultsMatrix, IVariableDisplay variable, out int columnIndex)
        {
            if (variable != null)
            {
                return graphResultsMatrix.ContainsVariable(variable.Id, out columnIndex);
            }
            columnIndex = -1;
            return false;
        }

        /// <summary>
        /// The extended range for this Y column is worked out paired with the X column, and the
        /// matrix then records how many points that range was measured over.
        /// </summary>
        private DoubleRange GetRangeYAxis(AxisScaleTypes scaleType, GraphResultsMatrix graphResultsMatrix, AxisDefinition xAxis, DoubleRange valueRange, int columnIndex, IVariableDisplay variable)
        {
            IVariableDisplay xVariable = xAxis.GetDisplayedVariableWithOverride(0);
            if (xVariable != null)
            {
                int xColumnIndex;
                if (graphResultsMatrix.ContainsVariable(xVariable.Id, out xColumnIndex))
                {
                    valueRange.Update(graphResultsMatrix.GetExtendedRange(
                        new AxisAndVariable { ResultsVariableIndex = columnIndex, Axis = this, AxisScaleType = scaleType, Variable = variable },
                        new AxisAndVariable { ResultsVariableIndex = xColumnIndex, Axis = xAxis, AxisScaleType = xAxis.ScaleType, Variable = xVariable },
                        Parent.DelayedUpdateEnabled));
                    graphResultsMatrix.TemporaryRangePointCount = graphResultsMatrix.NumberOfPoints;
                }
            }
            return valueRange;
        }

        /// <summary>
        /// Asks the parent for Y axes 0 to 3 and pairs this X column with every displayed Y
        /// variable found in the matrix, merging each extended range.
        /// </summary>
        private DoubleRange GetRangeXAxis(AxisScaleTypes scaleType, GraphResultsMatrix graphResultsMatrix, DoubleRange valueRange, int columnIndex, IVariableDisplay variable)
        {
            for (int yAxisIndex = 0; yAxisIndex < 4; yAxisIndex++)
            {
                AxisDefinition yAxis = Parent.GetYAxis(yAxisIndex);
                for (int variableIndex = 0; variableIndex < yAxis.DisplayedVariablesCount; variableIndex++)
                {
                    IVariableDisplay yVariable = yAxis.GetDisplayedVariableWithOverride(variableIndex);
                    if (yVariable != null)
                    {
                        int yColumnIndex;
                        if (graphResultsMatrix.ContainsVariable(yVariable.Id, out yColumnIndex))
                        {
                            valueRange.Update(graphResultsMatrix.GetExtendedRange(
                                new AxisAndVariable { ResultsVariableIndex = columnIndex, Axis = this, AxisScaleType = scaleType, Variable = variable },
                                new AxisAndVariable { ResultsVariableIndex = yColumnIndex, Axis = yAxis, AxisScaleType = yAxis.ScaleType, Variable = yVariable },
                                Parent.DelayedUpdateEnabled));
                            graphResultsMatrix.TemporaryRangePointCount = graphResultsMatrix.NumberOfPoints;
                        }
                    }
                }
            }
            return valueRange;
        }

        public void ResetScaling()
        {
            if (_scaling != null)
            {
                _scaling.ResetScaling();
            }
        }

        /// <summary>
        /// No scale factor is computed; NaN is always returned.
        /// </summary>
        public float GetScaleFactor(Rectangle rect)
        {
            return float.NaN;
        }

        /// <summary>
        /// Uses the first override variable so the axis's unit override takes part in the
        /// conversion.
        /// </summary>
        public double BaseValueToDisplayValue(double baseValue)
        {
            return BaseValueToDisplayValue(baseValue, FirstDisplayVariable);
        }

        /// <summary>
        /// Prefers the override copy with the same id, so a variable from elsewhere is still
        /// converted with this axis's overrides; a null variable leaves the value unchanged.
        /// </summary>
        public double BaseValueToDisplayValue(double baseValue, IVariableDisplay variable)
        {
            if (variable != null)
            {
                IVariableDisplay variableWithOverride = FindVariableWithOverride(variable.Id);
                return variableWithOverride != null
                    ? variableWithOverride.ConvertToDisplay(baseValue, _preferences, null)
                    : variable.ConvertToDisplay(baseValue, _preferences, null);
            }
            return baseValue;
        }

        public double BaseValueToDisplayValue(double baseValue, Guid variableId)
        {
            return BaseValueToDisplayValue(baseValue, FindVariableWithOverride(variableId));
        }

        /// <summary>
        /// Converts the first count entries in place; a null variable leaves the array untouched.
        /// </summary>
        public void BaseValueToDisplayValue(double[] baseValues, int count, IVariableDisplay variable)
        {
            if (variable != null)
            {
                IVariableDisplay variableWithOverride = FindVariableWithOverride(variable.Id);
                if (variableWithOverride != null)
                {
                    variableWithOverride.ConvertToDisplay(baseValues, count, _preferences, null);
                }
                else
                {
                    variable.ConvertToDisplay(baseValues, count, _preferences, null);
                }
            }
        }

        public double DisplayValueToBaseValue(double displayValue)
        {
            return DisplayValueToBaseValue(displayValue, FirstDisplayVariable);
        }

        public double DisplayValueToBaseValue(double displayValue, IVariableDisplay variable)
        {
            if (variable != null)
            {
                IVariableDisplay variableWithOverride = FindVariableWithOverride(variable.Id);
                return variableWithOverride != null
                    ? variableWithOverride.ConvertFromDisplay(displayValue, _preferences, null)
                    : variable.ConvertFromDisplay(displayValue, _preferences, null);
            }
            return displayValue;
        }

        public double DisplayValueToBaseValue(double displayValue, Guid variableId)
        {
            return DisplayValueToBaseValue(displayValue, FindVariableWithOverride(variableId));
        }

        public float BaseValueToDisplayPosition(double baseValue)
        {
            return DisplayValueToDisplayPosition(BaseValueToDisplayValue(baseValue));
        }

        public float BaseValueToDisplayPosition(double baseValue, IVariableDisplay variable)
        {
            return DisplayValueToDisplayPosition(BaseValueToDisplayValue(baseValue, variable));
        }

        /// <summary>
        /// Position to value in scale units, then back to base units through the first variable.
        /// </summary>
        public double DisplayPositionToBaseValue(float displayPosition, AxisValueType axisValueType)
        {
            return DisplayValueToBaseValue(DisplayPositionToDisplayValue(displayPosition, axisValueType));
        }

        /// <summary>
        /// With absolute scale, finite negatives are folded: -5 is placed where 5 would be.
        /// </summary>
        public float DisplayValueToDisplayPosition(double displayValue)
        {
            if (AbsoluteScale && !double.IsNaN(displayValue) && !double.IsInfinity(displayValue))
            {
                displayValue = Math.Abs(displayValue);
            }
            return DisplayValueToDisplayPositionNoConvert(displayValue);
        }

        /// <summary>
        /// NaN means "put the line at the middle of the scale": with a calculated range of 0..10
        /// the value 5 is placed. Without a calculated scale the position is 0.
        /// </summary>
        public float GetAxisLineDisplayPositionNoConvert(double lineAtValue)
        {
            float position = 0f;
            if (double.IsNaN(lineAtValue))
            {
                if (Scaling.ScaleCalculated)
                {
                    double middle = Scaling.CalculatedScaling.ScaleRange.Min + Scaling.CalculatedScaling.ScaleRange.Range / 2d;
                    position = DisplayValueToDisplayPositionNoConvert(middle);
                }
            }
            else
            {
                position = DisplayValueToDisplayPositionNoConvert(lineAtValue);
            }
            return position;
        }

        /// <summary>
        /// The NaN midpoint goes through the converting overload, which applies absolute scale,
        /// while an explicit value is placed without it; both map into the given rectangle.
        /// </summary>
        public float GetAxisLineDisplayPosition(double lineAtValue, RectangleF location)
        {
            float position = 0f;
            if (double.IsNaN(lineAtValue))
            {
                if (Scaling.ScaleCalculated)
                {
                    double middle = Scaling.CalculatedScaling.ScaleRange.Min + Scaling.CalculatedScaling.ScaleRange.Range / 2d;
                    position = DisplayValueToDisplayPosition(middle, location);
                }
            }
            else
            {
                position = DisplayValueToDisplayPositionNoConvert(lineAtValue, location);
            }
            return position;
        }

        /// <summary>
        /// Values IsValidValue rejects, or a missing scale, give 0; log axes take the log first,
        /// since the cached min and range are in log units.
        /// </summary>
        public float DisplayValueToDisplayPositionNoConvert(double displayValue)
        {
            double position = 0d;
            if (!AlreadyDisposed)
            {
                if (IsValidValue(displayValue) && _scaling.ScaleCalculated)
                {
                    if (LogScale)
                    {
                        displayValue = Log(displayValue);
                    }
                    position = DisplayValueToDisplayPositionScaled(displayValue);
                }
            }
            return (float)position;
        }

        /// <summary>
        /// The normalized step, (value - min) / range, runs only when NormalizedScale is true, the
        /// matrix is given and the range is non-zero.
        /// </summary>
        public float DisplayValueToDisplayPositionNoConvert(double displayValue, IGraphResultsMatrix graphResultsMatrix, DoubleRange valueRange)
        {
            double position = 0d;
            if (!AlreadyDisposed)
            {
                if (IsValidValue(displayValue) && _scaling.ScaleCalculated)
                {
                    if (LogScale)
                    {
                        displayValue = Log(displayValue);
                    }
                    if (NormalizedScale && graphResultsMatrix != null && !DoubleRange.IsValueZero(valueRange.Range))
                    {
                        displayValue = (displayValue - valueRange.Min) / valueRange.Range;
                    }
                    position = DisplayValueToDisplayPositionScaled(displayValue);
                }
            }
            return (float)position;
        }

        /// <summary>
        /// Linear mapping from scale units to pixels. Example: cached min 0, cached range 100,
        /// horizontal location Left 50 and Width 200; value 25 gives fraction 0.25 and position
        /// 100, or 250 - 50 = 200 when inverted. Vertical axes count up from Bottom because screen
        /// Y grows downward. A zero range leaves the fraction undivided.
        /// </summary>
        private float DisplayValueToDisplayPositionScaled(double displayValue)
        {
            double position = 0d;
            if (!AlreadyDisposed)
            {
                double fraction = displayValue - _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes);
                if (!DoubleRange.IsValueZero(_scaling.CalculatedScaling.CachedRange))
                {
                    fraction /= _scaling.CalculatedScaling.CachedRange;
                }
                if (Horizontal)
                {
                    if (InvertedScale)
                    {
                        position = DisplayObject.Location.Right - DisplayObject.Location.Width * fraction;
                    }
                    else
                    {
                        position = DisplayObject.Location.Left + DisplayObject.Location.Width * fraction;
                    }
                }
                else
                {
                    if (InvertedScale)
                    {
                        position = DisplayObject.Location.Top + DisplayObject.Location.Height * fraction;
                    }
                    else
                    {
                        position = DisplayObject.Location.Bottom - DisplayObject.Location.Height * fraction;
                    }
                }
            }
            return (float)position;
        }

        /// <summary>
        /// Same mapping for a value already in scale units: no log, no validity test and no check
        /// that a scale exists, so it can place log-space values from OffsetManualRange directly.
        /// </summary>
        public float ScaleValueToPositionNoConvert(double displayValue)
        {
            if (!AlreadyDisposed)
            {
                double position;
                double fraction = displayValue - _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes);
                if (!DoubleRange.IsValueZero(_scaling.CalculatedScaling.CachedRange))
                {
                    fraction /= _scaling.CalculatedScaling.CachedRange;
                }
                if (Horizontal)
                {
                    if (InvertedScale)
                    {
                        position = DisplayObject.Location.Right - DisplayObject.Location.Width * fraction;
                    }
                    else
                    {
                        position = DisplayObject.Location.Left + DisplayObject.Location.Width * fraction;
                    }
                }
                else
                {
                    if (InvertedScale)
                    {
                        position = DisplayObject.Location.Top + DisplayObject.Location.Height * fraction;
                    }
                    else
                    {
                        position = DisplayObject.Location.Bottom - DisplayObject.Location.Height * fraction;
                    }
                }
                return (float)position;
            }
            return 0f;
        }

        public float DisplayValueToDisplayPosition(double displayValue, RectangleF location)
        {
            if (AbsoluteScale && !double.IsNaN(displayValue) && !double.IsInfinity(displayValue))
            {
                displayValue = Math.Abs(displayValue);
            }
            return DisplayValueToDisplayPositionNoConvert(displayValue, location);
        }

        /// <summary>
        /// Maps into the caller's rectangle instead of the display location and does not check
        /// ScaleCalculated, so a scale must exist before it is called.
        /// </summary>
        public float DisplayValueToDisplayPositionNoConvert(double displayValue, RectangleF location)
        {
            double position = 0d;
            if (!AlreadyDisposed)
            {
                if (IsValidValue(displayValue))
                {
                    if (LogScale)
                    {
                        displayValue = Log(displayValue);
                    }
                    double fraction = displayValue - _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes);
                    if (!DoubleRange.IsValueZero(_scaling.CalculatedScaling.CachedRange))
                    {
                        fraction /= _scaling.CalculatedScaling.CachedRange;
                    }
                    if (Horizontal)
                    {
                        if (InvertedScale)
                        {
                            position = location.Right - location.Width * fraction;
                        }
                        else
                        {
                            position = location.Left + location.Width * fraction;
                        }
                    }
                    else
                    {
                        if (InvertedScale)
                        {
                            position = location.Top + location.Height * fraction;
                        }
                        else
                        {
                            position = location.Bottom - location.Height * fraction;
                        }
                    }
                }
            }
            return (float)position;
        }

        /// <summary>
        /// Converts values to pixel positions in place; entries that cannot be placed become NaN.
        /// </summary>
        public void DisplayValueToDisplayPosition(double[] displayValues, int count)
        {
            if (LogScale)
            {
                DisplayValueToDisplayPositionLog(displayValues, count);
            }
            else
            {
                DisplayValueToDisplayPositionNotLog(displayValues, count);
            }
        }

        /// <summary>
        /// Inverse of the position mapping: start and a signed length encode direction. Example:
        /// horizontal, not inverted, Left 50, Width 200, cached min 0, range 100; position 150
        /// gives 0 + 100 × 100 / 200 = 50. Vertical non-inverted axes start at Bottom with a
        /// negative length. NaN is returned when disposed or when no valid scale exists.
        /// </summary>
        public double DisplayPositionToDisplayValue(float displayPosition, AxisValueType axisValueType)
        {
            double value = double.NaN;
            if (!AlreadyDisposed)
            {
                float start, length;
                RectangleF location = DisplayObject.Location;
                if (Horizontal)
                {
                    if (!InvertedScale)
                    {
                        start = location.Left;
                        length = location.Width;
                    }
                    else
                    {
                        start = location.Right;
                        length = -location.Width;
                    }
                }
                else
                {
                    if (!InvertedScale)
                    {
                        start = location.Bottom;
                        length = -location.Height;
                    }
                    else
                    {
                        start = location.Top;
                        length = location.Height;
                    }
                }
                if (_scaling.ScaleCalculated)
                {
                    DoubleRange scaleRange = _scaling.CalculatedScaling.ScaleRange;
                    if (scaleRange.Valid)
                    {
                        if (LogScale)
                        {
                            // The scale range of a log axis is in actual values and must be
                            // positive at both ends, or an exception is thrown.
                            CheckLogScaleRange(scaleRange);
                            value = _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes) + _scaling.CalculatedScaling.CachedRange * (displayPosition - start) / length;
                            // In log mode the result is in log units; ActualValue asks for it to
                            // be turned back with Antilog.
                            if (axisValueType == AxisValueType.ActualValue)
                            {
                                value = Antilog(value);
                            }
                        }
                        else
                        {
                            value = _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes) + _scaling.CalculatedScaling.CachedRange * (displayPosition - start) / length;
                        }
                    }
                }
            }
            return value;
        }

        private static void CheckLogScaleRange(DoubleRange scaleRange)
        {
            if (scaleRange.Min <= 0d || scaleRange.Max <= 0d)
            {
                string message = MakeAxisFailureString("Invalid range for a log scale");
                throw new ArgumentOutOfRangeException("scaleRange", scaleRange, message);
            }
        }

        /// <summary>
        /// Uses the scaling's Min and Max rather than the cached values and ignores inversion; the
        /// start is location.X or location.Y, so on a vertical axis the top edge maps to Min. Gives
        /// NaN without a scale or after dispose.
        /// </summary>
        public double GetValueDisplayUnits(float displayPosition, AxisValueType axisValueType)
        {
            if (!ScaleCalculated || AlreadyDisposed)
            {
                return double.NaN;
            }
            double value;
            float start, end;
            double min, max;
            RectangleF location = DisplayObject.Location;
            if (Horizontal)
            {
                start = location.X;
                end = location.X + location.Width;
            }
            else
            {
                start = location.Y;
                end = location.Y + location.Height;
            }
            min = _scaling.CalculatedScaling.Min;
            max = _scaling.CalculatedScaling.Max;
            if (LogScale)
            {
                CheckLogScaleRange(new DoubleRange(min, max));
                value = Log(min) + (Log(max) - Log(min)) * (displayPosition - start) / (end - start);
                if (axisValueType == AxisValueType.ActualValue)
                {
                    value = Antilog(value);
                }
            }
            else
            {
                value = min + (max - min) * (displayPosition - start) / (end - start);
            }
            return value;
        }

        /// <summary>
        /// Hidden axes draw nothing; a stale or missing scale is recomputed first, and a failed
        /// recomputation skips drawing this time.
        /// </summary>
        public void Draw(Graphics graphics, RectangleF clipRectangle, RectangleF location, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            if (!Visible)
            {
                return;
            }
            if (!ScaleCalculated || _recalculateScaleRequired)
            {
                if (!CalculateScale())
                {
                    return;
                }
            }
            if (AxisDisplay != null)
            {
                AxisDisplay.Draw(graphics, clipRectangle, location, whatToDraw, mainGraph);
            }
        }

        public bool GetDoDrawTickMarks(IGraphObjectsEnabled whatToDraw)
        {
            if (!AlreadyDisposed)
            {
                if (whatToDraw == null)
                {
                    return _tickMarkPresentation.Style != TickMarkStyle.None;
                }
                return _tickMarkPresentation.Style != TickMarkStyle.None && whatToDraw.Enabled(DrawingPart.TickMarks);
            }
            return false;
        }

        public bool GetDoDrawTickLabels(IGraphObjectsEnabled whatToDraw)
        {
            if (!AlreadyDisposed)
            {
                if (whatToDraw == null)
                {
                    return !_tickMarkPresentation.NoTickLabeling;
                }
                return !_tickMarkPresentation.NoTickLabeling && whatToDraw.Enabled(DrawingPart.TickLabels);
            }
            return false;
        }

        /// <summary>
        /// Unlike the tick tests above, this reads _grid without a disposal check.
        /// </summary>
        public bool GetDoDrawGridlines(IGraphObjectsEnabled whatToDraw)
        {
            if (whatToDraw == null)
            {
                return _grid.AnyGridlines;
            }
            return _grid.AnyGridlines && whatToDraw.Enabled(DrawingPart.Gridlines);
        }

        /// <summary>
        /// Label for the second override variable (index 1) using colour slot 0. Because true is
        /// passed for the bitmap flag, AddLabel appends any symbol text into the rich text and
        /// returns null, so the result carries no GraphSymbol.
        /// </summary>
        public AxisLabelForDisplay GetAlternativeAxisLabel(AxisColors axisColors, Font font, IGraphObjectsEnabled whatToDraw)
        {
            StringBuilder labelBuilder = CreateAxisLabelBuilder(axisColors.GetAxisLabelColors(), font);
            GraphSymbol symbol = null;
            if (VariablesWithOverrideCount > 1)
            {
                symbol = AddLabel(axisColors, font, 1, 0, labelBuilder, true);
            }
            labelBuilder.Append(RichTextHandler.EndDocumentAreaString);
            return new AxisLabelForDisplay(labelBuilder.ToString(), symbol);
        }

        /// <summary>
        /// Opens a rich-text document with colour table, font table, highlight 2 and the font size;
        /// the caller must close it with EndDocumentAreaString.
        /// </summary>
        private static StringBuilder CreateAxisLabelBuilder(Color[] colors, Font font)
        {
            string colorTable = RichTextHandler.MakeColorTableString(colors, AddInitialBlackEntry.No);
            StringBuilder labelBuilder = new StringBuilder();
            labelBuilder.Append(RichTextHandler.RichTextHeader);
            labelBuilder.Append(colorTable);
            labelBuilder.Append(VariablesFontHelper.GetVariableFontTable(font));
            labelBuilder.Append(RichTextHandler.StartDocumentAreaString);
            labelBuilder.Append(RichTextHandler.GetHighlightString(2));
            labelBuilder.Append(RichTextHandler.GetFontSizeString(font.SizeInPoints));
            labelBuilder.Append(" ");
            return labelBuilder;
        }

        /// <summary>
        /// Builds "name (units)", wraps it in bars for absolute scale, puts the colour selector in
        /// front and, if the colours provide one, appends the symbol as text or returns it as a
        /// GraphSymbol. An empty label adds nothing.
        /// </summary>
        private GraphSymbol AddLabel(AxisColors axisColors, Font font, int displayedVariableIndex, int index, StringBuilder allLabels, bool useBitmapForSymbol)
        {
            GraphSymbol symbol = null;
            string label = AddAbsolute(GetLabel(displayedVariableIndex, font, true));
            if (label.Length > 0)
            {
                string labelFormat = GetLabelFormat(index);
                allLabels.Append(string.Format(CultureInfo.CurrentCulture, labelFormat, label));
                string symbolText = axisColors.GetAxisSymbolText(displayedVariableIndex);
                if (symbolText != null)
                {
                    allLabels.Append(" ");
                    if (useBitmapForSymbol)
                    {
                        allLabels.Append(symbolText);
                    }
                    else
                    {
                        symbol = axisColors.GetAxisSymbol(displayedVariableIndex);
                    }
                }
            }
            return symbol;
        }

        /// <summary>
        /// The override label gets only a colour table and colour slot 1, with no rich-text header
        /// or font table.
        /// </summary>
        private AxisLabelForDisplay GetOverriddenAxisLabel(AxisColors axisColors)
        {
            string colorTable = RichTextHandler.MakeColorTableString(axisColors.GetAxisLabelColors(), AddInitialBlackEntry.No);
            if (_labelOverride != null)
            {
                string labelFormat = GetLabelFormat(1);
                string label = string.Format(CultureInfo.CurrentCulture, labelFormat, AddAbsolute(_labelOverride));
                return new AxisLabelForDisplay(colorTable + label);
            }
            return new AxisLabelForDisplay();
        }

        /// <summary>
        /// An override label wins for every index; otherwise the index is checked against the
        /// displayed-variable count while AddLabel reads the override list at the same index.
        /// </summary>
        public AxisLabelForDisplay GetAxisLabel(int labelIndex, AxisColors axisColors, Font font, IGraphObjectsEnabled whatToDraw)
        {
            if (_labelOverride != null)
            {
                return GetOverriddenAxisLabel(axisColors);
            }
            if (labelIndex >= 0 && labelIndex < DisplayedVariables.Count)
            {
                Color[] colors = new Color[1];
                colors[0] = axisColors.GetAxisLabelColor(labelIndex);
                StringBuilder labelBuilder = CreateAxisLabelBuilder(colors, font);
                GraphSymbol symbol = AddLabel(axisColors, font, labelIndex, 0, labelBuilder, true);
                labelBuilder.Append(RichTextHandler.EndDocumentAreaString);
                return new AxisLabelForDisplay(labelBuilder.ToString(), symbol);
            }
            return new AxisLabelForDisplay();
        }

        /// <summary>
        /// Indexes the override list directly, so an index beyond it throws. Example: name
        /// "Pressure" and units "bar" with includeUnits give "Pressure (bar)", with the name
        /// expanded to rich text; without units the trimmed name plus one trailing space is
        /// returned.
        /// </summary>
        public string GetLabel(int variableIndex, Font font, bool includeUnits)
        {
            IVariableDisplay variable = _variablesWithOverride[variableIndex] as IVariableDisplay;
            if (variable != null)
            {
                string units = variable.GetCurrentUnits(_preferences, null);
                string name = variable.GetCurrentName(_preferences, null, null);
                string richName = VariablesRichTextHelper.ExpandVariableTextToRichText(name, font);
                if (units.Length > 0 & includeUnits)
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0} ({1})", richName, units);
                }
                return richName.Trim() + " ";
            }
            return string.Empty;
        }

        /// <summary>
        /// Always returns an empty array.
        /// </summary>
        public string[] GetAxisSymbols(AxisColors axisColors)
        {
            return new string[0];
        }

        /// <summary>
        /// Without a display both overlaps are reported as zero in a two-element array.
        /// </summary>
        public float[] GetLabelOverlapsX(Graphics graphics)
        {
            return _axisDisplay != null ? _axisDisplay.GetLabelOverlapsX(graphics) : new float[2];
        }

        public float[] GetLabelOverlapsY(Graphics graphics)
        {
            return _axisDisplay != null ? _axisDisplay.GetLabelOverlapsY(graphics) : new float[2];
        }

        /// <summary>
        /// Same lookup as GetDisplayedVariableWithOverride: null outside the override list.
        /// </summary>
        public IVariableDisplay GetFullDisplayVariable(int index)
        {
            if (index >= 0 && index < _variablesWithOverride.Count)
            {
                return _variablesWithOverride[index] as IVariableDisplay;
            }
            return null;
        }

        /// <summary>
        /// Vertical axes only. Line position is set first, then the tick style is matched to the
        /// requested position, then the label side, and the axis position last.
        /// </summary>
        public void SetLeftYAxis(AxisPosition localAxisPosition)
        {
            if (_orientation != AxisOrientation.Vertical)
            {
                throw new ApplicationException(MakeAxisFailureString("A horizontal axis cannot be set to be a left axis."));
            }
            LinePosition = AxisLinePosition.Right;
            ReplaceTickMarkStyle(localAxisPosition);
            LabelLocation = TickLabelLocation.LeftOrBottom;
            AxisPosition = localAxisPosition;
        }

        /// <summary>
        /// Mirror of SetLeftYAxis: line on the left of the axis area, labels on the right or top.
        /// </summary>
        public void SetRightYAxis(AxisPosition localAxisPosition)
        {
            if (_orientation != AxisOrientation.Vertical)
            {
                throw new ApplicationException("A horizontal axis cannot be set to be a right axis.");
            }
            LinePosition = AxisLinePosition.Left;
            ReplaceTickMarkStyle(localAxisPosition);
            LabelLocation = TickLabelLocation.RightOrTop;
            AxisPosition = localAxisPosition;
        }

        /// <summary>
        /// The tick style is matched to the current axis position before it is set to Outer.
        /// </summary>
        public void SetBottomXAxis()
        {
            if (_orientation != AxisOrientation.Horizontal)
            {
                throw new ApplicationException("A vertical axis cannot be set to be a bottom axis.");
            }
            LinePosition = AxisLinePosition.Right;
            ReplaceTickMarkStyle(_axisPosition);
            LabelLocation = TickLabelLocation.LeftOrBottom;
            AxisPosition = AxisPosition.Outer;
        }

        public void SetTopXAxis()
        {
            if (_orientation != AxisOrientation.Horizontal)
            {
                throw new ApplicationException("A vertical axis cannot be set to be a top axis.");
            }
            LinePosition = AxisLinePosition.Left;
            ReplaceTickMarkStyle(_axisPosition);
            LabelLocation = TickLabelLocation.RightOrTop;
            AxisPosition = AxisPosition.Outer;
        }

        /// <summary>
        /// Layout does not use this; size comes from GetSize.
        /// </summary>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            return SizeF.Empty;
        }

        /// <summary>
        /// Marks the scale stale and repositions; the scale itself is recomputed on the next
        /// GetSize or Draw.
        /// </summary>
        public void Rescale()
        {
            _recalculateScaleRequired = true;
            ForceReposition();
        }

        public float LimitWithin(float displayPosition)
        {
            return _axisDisplay != null ? _axisDisplay.LimitWithin(displayPosition) : displayPosition;
        }

        /// <summary>
        /// Log, Antilog and IsValidValue delegate to _scaling, which is null after dispose, so
        /// calling them then throws NullReferenceException.
        /// </summary>
        public double Log(double value)
        {
            return _scaling.Log(value);
        }

        public double Antilog(double value)
        {
            return _scaling.Antilog(value);
        }

        public bool IsValidValue(double value)
        {
            return _scaling.IsValidValue(value);
        }

        /// <summary>
        /// Both edges count as visible; vertical axes test between Top and Bottom in screen
        /// coordinates.
        /// </summary>
        public bool IsPointVisible(float displayPosition)
        {
            bool visible;
            if (Horizontal)
            {
                visible = displayPosition >= DisplayObject.Location.Left && displayPosition <= DisplayObject.Location.Right;
            }
            else
            {
                visible = displayPosition >= DisplayObject.Location.Top && displayPosition <= DisplayObject.Location.Bottom;
            }
            return visible;
        }

        /// <summary>
        /// Before means on the low-value side when not inverted: left of Left for horizontal axes,
        /// below Bottom for vertical ones.
        /// </summary>
        public PointLocationOnAxis GetPointLocationOnAxis(float displayPosition)
        {
            PointLocationOnAxis pointLocation;
            if (Horizontal)
            {
                if (displayPosition < DisplayObject.Location.Left)
                {
                    pointLocation = PointLocationOnAxis.BeforeAxis;
                }
                else
                {
                    pointLocation = displayPosition > DisplayObject.Location.Right ? PointLocationOnAxis.AfterAxis : PointLocationOnAxis.OnAxis;
                }
            }
            else
            {
                if (displayPosition > DisplayObject.Location.Bottom)
                {
                    pointLocation = PointLocationOnAxis.BeforeAxis;
                }
                else
                {
                    pointLocation = displayPosition < DisplayObject.Location.Top ? PointLocationOnAxis.AfterAxis : PointLocationOnAxis.OnAxis;
                }
            }
            return pointLocation;
        }

        /// <summary>
        /// Zero-based, unlike AxisName: horizontal index 0 gives "XAxis 0".
        /// </summary>
        public override string ToString()
        {
            if (Horizontal)
            {
                return "XAxis " + Index.ToString(CultureInfo.CurrentCulture);
            }
            return "YAxis " + Index.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// With manual scaling, stacking is cleared when variables are added to an empty axis, when
        /// every current variable is removed, or when some are removed and none of the manual-scale
        /// variable ids remain. Loaded settings skip this, and the Changing event is raised unless
        /// variable changes are ignored.
        /// </summary>
        public void OnDisplayedVariablesChanging(VariableDisplayCollection variables, ChangeSource changeMadeBy)
        {
            AxisVariables axisVariables = DisplayedVariables as AxisVariables;
            if (!LoadingSettings && axisVariables != null)
            {
                List<IVariableDisplay> added, removed;
                if (!axisVariables.Matches(variables, out added, out removed))
                {
                    if (Scaling.IsManualScale)
                    {
                        if (removed.Count == 0)
                        {
                            if (added.Count > 0)
                            {
                                if (axisVariables.Count == 0)
                                {
                                    _scaling.ClearStacking();
                                }
                            }
                        }
                        else
                        {
                            if (removed.Count == axisVariables.Count)
                            {
                                _scaling.ClearStacking();
                            }
                            else if (!_scaling.AnyManualVariableIdsPresent(variables))
                            {
                                _scaling.ClearStacking();
                            }
                        }
                    }
                }
            }
            if (!_ignoreVariablesChanged)
            {
                EventHandler<AxisVariablesEventArgs> handler = DisplayedVariablesChanging;
                if (handler != null)
                {
                    handler(this, new AxisVariablesEventArgs(this, variables, changeMadeBy));
                }
            }
        }

        /// <summary>
        /// Runs only with a parent and when changes are not ignored. The scale is marked stale, the
        /// display told, the layout redone, then the old unit, format and precision overrides are
        /// dropped before the override list is rebuilt for the new variables. An active axis left
        /// empty hands the active role to another axis, and listeners hear last.
        /// </summary>
        public void OnDisplayedVariablesChanged(VariableDisplayCollection variables, ChangeSource changeMadeBy)
        {
            if (!_ignoreVariablesChanged && Parent != null)
            {
                RecalculateScaleRequired = true;
                AxisDisplay.OnDisplayedVariablesChanged();
                ForceReposition();
                ClearOverrides();
                MakeVariableOverride();
                if (IsActiveAxis && variables.Count == 0)
                {
                    Parent.ChangeActiveAxis();
                }
                EventHandler<AxisVariablesEventArgs> handler = DisplayedVariablesChanged;
                if (handler != null)
                {
                    handler(this, new AxisVariablesEventArgs(this, variables, changeMadeBy));
                }
            }
        }

        /// <summary>
        /// Ignored until the display object exists.
        /// </summary>
        public void OnVariableChanged(IVariableDisplay variable, VariableEventArgs e)
        {
            if (_axisDisplay != null)
            {
                RecalculateScaleRequired = true;
                ForceReposition();
                MakeVariableOverride();
            }
        }

        /// <summary>
        /// Sets the recalculate flag but never clears it, and returns its value. With a computed
        /// auto scale: a matrix range outside the scale (e.g. -5..50 against 0..100) marks it
        /// stale; if smaller scales matter, the full data range shrinking inside the recorded data
        /// range, or no valid recorded range, also marks it stale. Manual scales are left alone.
        /// Without a scale, it is stale only if variables exist and a valid range can be found.
        /// </summary>
        public bool CheckRescaleRequired(GraphResultsMatrix graphResultsMatrix, bool ignoreSmallerScale)
        {
            CheckParameter.ForNull(graphResultsMatrix, "graphResultsMatrix");
            if (!AlreadyDisposed)
            {
                if (ScaleCalculated)
                {
                    if (!_scaling.IsManualScale)
                    {
                        DoubleRange range = GetRange((IGraphResultsMatrix)graphResultsMatrix, _scaling.ScaleType);
                        if (range.Min < _scaling.CalculatedScaling.Min || range.Max > _scaling.CalculatedScaling.Max)
                        {
                            _recalculateScaleRequired = true;
                        }
                        else if (!ignoreSmallerScale)
                        {
                            DoubleRange dataRange = _scaling.CalculatedScaling.DataRange;
                            if (dataRange.Valid)
                            {
                                range = GetRange(_scaling.ScaleType);
                                if (range.Min > dataRange.Min || range.Max < dataRange.Max)
                                {
                                    _recalculateScaleRequired = true;
                                }
                            }
                            else
                            {
                                _recalculateScaleRequired = true;
                            }
                        }
                    }
                }
                else
                {
                    _recalculateScaleRequired = AnyVariablesDisplayed && GetRange(_scaling.ScaleType).Valid;
                }
            }
            return _recalculateScaleRequired;
        }

        /// <summary>
        /// Without a parent the axis stands alone: count 0 and local index 0.
        /// </summary>
        public int GetAxisStackingSettings(out int localAxisIndex)
        {
            if (Parent != null)
            {
                return Parent.GetAxisStackingSettings(this, out localAxisIndex);
            }
            localAxisIndex = 0;
            return 0;
        }

        /// <summary>
        /// Content is read only after a good header; PostRead is called whenever the header was
        /// read, whether or not the content succeeded.
        /// </summary>
        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int size;
            bool success = helper.PreRead(out thisVersion, out size);
            if (success)
            {
                success = FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
            }
            return success;
        }

        public override void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();
            FastWriteContent(writer, o);
            helper.PostWrite();
        }

        /// <summary>
        /// Must read fields in exactly the order FastWriteContent writes them, skipping the same
        /// blocks when a part was not stored. LoadingSettings stays true for the whole read and is
        /// reset in finally.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool success = true;
            if (!AlreadyDisposed)
            {
                try
                {
                    LoadingSettings = true;
                    GraphPartsToStore partsStored = (GraphPartsToStore)reader.ReadInt32();
                    if ((partsStored & GraphPartsToStore.Presentation) != 0)
                    {
                        // Reads the constant true that the writer puts before the presentation
                        // block.
                        reader.ReadBoolean();
                        success = _line.FastRead(reader, log, o);
                        if (success)
                        {
                            success = _color.FastRead(reader, log, o);
                            if (success)
                            {
                                success = _tickMarkPresentation.FastRead(reader, log, o);
                                if (success)
                                {
                                    // Tick fonts stored inside the tick presentation are copied
                                    // into LoadedAxesCommonSettings, created here if needed.
                                    if (LoadedAxesCommonSettings == null)
                                    {
                                        LoadedAxesCommonSettings = new AxesCommonSettings(Parent);
                                    }
                                    LoadedAxesCommonSettings.MajorTickFont = _tickMarkPresentation.MajorTickFont;
                                    LoadedAxesCommonSettings.MinorTickFontSize = _tickMarkPresentation.MinorTickFontSize;
                                }
                            }
                            if (success)
                            {
                                // Reads the empty string the writer puts before the tick
                                // calculation.
                                reader.ReadString();
                                success = _tickMarkCalculation.FastRead(reader, log, o);
                            }
                        }
                    }
                    if (success)
                    {
                        success = _scaling.FastRead(reader, log, o);
                    }
                    if (success && (partsStored & GraphPartsToStore.Presentation) != 0)
                    {
                        LinePosition = (AxisLinePosition)reader.ReadInt32();
                        AxisLabel axisLabel = new AxisLabel();
                        success = axisLabel.FastRead(reader, log, o);
                        if (success)
                        {
                            _labelOverride = axisLabel.Text;
                            // Only the first X axis keeps the stored label font, and only when it
                            // has a parent.
                            if (Horizontal && Index == 0 && Parent != null)
                            {
                                if (LoadedAxesCommonSettings == null)
                                {
                                    LoadedAxesCommonSettings = new AxesCommonSettings(Parent);
                                }
                                LoadedAxesCommonSettings.LabelFont = axisLabel.Font;
                            }
                            success = _grid.FastRead(reader, log, o);
                        }
                    }
                    if (success && (partsStored & GraphPartsToStore.DisplayedVariables) == GraphPartsToStore.DisplayedVariables)
                    {
                        // Stored variable ids are applied while LoadingSettings is still true, so
                        // the stacking checks do not run for them.
                        SuperList<TAGuid> variableIds = new SuperList<TAGuid>();
                        success = variableIds.FastRead(reader, log, o);
                        if (success)
                        {
                            _displayedVariables.Set(variableIds);
                        }
                    }
                    if (success && (partsStored & GraphPartsToStore.Presentation) != 0)
                    {
                        success = _labelColor.FastRead(reader, log, o);
                        if (success)
                        {
                            success = _tickColor.FastRead(reader, log, o);
                        }
                        if (success)
                        {
                            success = _tickLabelColor.FastRead(reader, log, o);
                        }
                        // Version 1 streams have no format, precision or units block, so defaults
                        // are used instead.
                        if (success && thisVersion > 1)
                        {
                            _tickDisplayNumberFormat = (DoubleFormat)reader.ReadInt32();
                            _tickDisplayPrecision = reader.ReadInt32();
                            // A stored units override is not restored: the fields are consumed as
                            // shown, and where a field reads as empty or negative the stream is
                            // moved back four bytes before continuing.
                            bool hasUnitsOverride = reader.ReadBoolean();
                            if (hasUnitsOverride)
                            {
                                string units = reader.ReadString();
                                if (units.Length == 0)
                                {
                                    reader.BaseStream.Seek(-4L, SeekOrigin.Current);
                                }
                                else
                                {
                                    int preference = reader.ReadInt32();
                                    if (preference < 0)
                                    {
                                        reader.BaseStream.Seek(-4L, SeekOrigin.Current);
                                    }
                                    else
                                    {
                                        int multiplierCount = reader.ReadInt32();
                                        if (multiplierCount < 0)
                                        {
                                            reader.BaseStream.Seek(-4L, SeekOrigin.Current);
                                        }
                                    }
                                }
                            }
                            // Goes through the setter, so a previously set override is dropped
                            // with notification; if none was set the reference check makes this do
                            // nothing.
                            OverriddenUnits = null;
                        }
                        else
                        {
                            _tickDisplayNumberFormat = DefaultNumberFormat;
                            _tickDisplayPrecision = DefaultPrecision;
                        }
                    }
                    if (success)
                    {
                        // Overrides are rebuilt from the loaded settings once everything has been
                        // read.
                        MakeVariableOverride();
                    }
                }
                finally
                {
                    LoadingSettings = false;
                }
            }
            else
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Null whatToStore stores every part. The block order is the contract FastReadContent
        /// follows; the constant true and the empty string exist only to keep that layout.
        /// </summary>
        private void FastWriteContent(BinaryWriter writer, object whatToStore)
        {
            if (!AlreadyDisposed)
            {
                GraphPartsToStore partsToStore = GraphPartsToStore.All;
                if (whatToStore != null)
                {
                    partsToStore = (GraphPartsToStore)whatToStore;
                }
                writer.Write((int)partsToStore);
                if ((partsToStore & GraphPartsToStore.Presentation) != 0)
                {
                    writer.Write(true);
                    _line.FastWrite(writer, whatToStore);
                    _color.FastWrite(writer, whatToStore);
                    // The shared tick fonts are copied into the presentation just before writing,
                    // so AxesCommonSettings must not be null whenever presentation is stored.
                    _tickMarkPresentation.MajorTickFont = AxesCommonSettings.MajorTickFont;
                    _tickMarkPresentation.MinorTickFontSize = AxesCommonSettings.MinorTickFontSize;
                    _tickMarkPresentation.FastWrite(writer, whatToStore);
                    writer.Write(string.Empty);
                    _tickMarkCalculation.FastWrite(writer, whatToStore);
                }
                _scaling.FastWrite(writer, whatToStore);
                if ((partsToStore & GraphPartsToStore.Presentation) != 0)
                {
                    writer.Write((int)_linePosition);
                    // The label is written with the override text and the shared label font.
                    AxisLabel axisLabel = new AxisLabel { Text = AxisLabelText, Font = AxesCommonSettings.LabelFont };
                    axisLabel.FastWrite(writer, whatToStore);
                    _grid.FastWrite(writer, whatToStore);
                }
                if ((partsToStore & GraphPartsToStore.DisplayedVariables) == GraphPartsToStore.DisplayedVariables)
                {
                    _displayedVariables.Ids.FastWrite(writer, whatToStore);
                }
                if ((partsToStore & GraphPartsToStore.Presentation) != 0)
                {
                    _labelColor.FastWrite(writer, whatToStore);
                    _tickColor.FastWrite(writer, whatToStore);
                    _tickLabelColor.FastWrite(writer, whatToStore);
                    writer.Write((int)_tickDisplayNumberFormat);
                    writer.Write(_tickDisplayPrecision);
                    // The units block is a flag, then units, preference, multiplier count and each
                    // multiplier as an int.
                    writer.Write(IsUnitsOverridden);
                    if (IsUnitsOverridden)
                    {
                        writer.Write(_overriddenUnits.Units);
                        writer.Write(_overriddenUnits.Preference);
                        MultiplierType[] multiplierTypes = _overriddenUnits.UnitSettings.MultiplierTypes;
                        writer.Write(multiplierTypes.Length);
                        foreach (MultiplierType multiplierType in multiplierTypes)
                        {
                            writer.Write((int)multiplierType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scale-type, grid and tick-copy commands are answered here; everything else goes to the
        /// base object.
        /// </summary>
        public override bool IsCommandSupported(string command, IGraphSelectionCollection selection)
        {
            bool supported = false;
            switch (command)
            {
                case "GraphAxisLog":
                case "GraphAxisAbsolute":
                case "GraphAxisNormalize":
                case "GraphAxisGrid":
                case "GraphAxisTickMarkSettingsToAllAxes":
                case "GraphAxisInvert":
                    supported = true;
                    break;
            }
            if (!supported)
            {
                supported = base.IsCommandSupported(command, selection);
            }
            return supported;
        }

        /// <summary>
        /// Log, absolute, invert and major-grid items show their current state. Normalize is
        /// changed only when a zoom handler exists and is enabled only while not zooming; font
        /// items describe either the axis label or all major tick labels depending on what is
        /// selected.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            bool handled = true;
            switch (mi.MenuCmd)
            {
                case "GraphAxisLog":
                    mi.Enabled = true;
                    mi.Checked = LogScale;
                    break;
                case "GraphAxisAbsolute":
                    mi.Enabled = true;
                    mi.Checked = AbsoluteScale;
                    break;
                case "GraphAxisNormalize":
                    if (Parent != null && Parent.ZoomHandler != null)
                    {
                        mi.Enabled = !Parent.ZoomHandler.IsZooming;
                        mi.Checked = NormalizedScale;
                    }
                    break;
                case "GraphAxisInvert":
                    mi.Enabled = true;
                    mi.Checked = InvertedScale;
                    break;
                case "GraphAxisTickMarkSettingsToAllAxes":
                    mi.Enabled = true;
                    break;
                case "GraphAxisGrid":
                    mi.Enabled = true;
                    mi.Checked = _grid.MajorGridLine;
                    break;
                case "FontFamily":
                    FontHandler.TweakFontName(mi, this, Parent, true);
                    mi.FeatureName = AxisDisplay.IsLabelSelected ? Resources.FontAxisLabel : Resources.FontAllMajorTickLabels;
                    mi.Enabled = !IsInlineEditing;
                    break;
                case "FontSize":
                    FontHandler.TweakFontSize(mi, this, true);
                    mi.FeatureName = AxisDisplay.IsLabelSelected ? Resources.FontSizeAxisLabel : Resources.FontSizeAllMajorTickLabels;
                    mi.Enabled = true;
                    break;
                case "FontLarger":
                case "FontSmaller":
                case "FontFamilyItem":
                    mi.Enabled = true;
                    break;
                case "FontFamilyItems":
                    FontHandler.TweakFontFamilyItems(mi, Parent);
                    mi.Enabled = true;
                    break;
                case "FontBold":
                    FontHandler.TweakFontStyle(mi, GetActiveFontSettings(), FontStyle.Bold,
                        InlineEditSupport.GetToolTipTitle(mi, AxisDisplay.IsLabelSelected ? Resources.FontSizeAxisLabel : Resources.FontSizeAllMajorTickLabels), true);
                    break;
                case "FontItalic":
                    FontHandler.TweakFontStyle(mi, GetActiveFontSettings(), FontStyle.Italic,
                        InlineEditSupport.GetToolTipTitle(mi, AxisDisplay.IsLabelSelected ? Resources.FontSizeAxisLabel : Resources.FontSizeAllMajorTickLabels), true);
                    break;
                case "FontUnderline":
                    FontHandler.TweakFontStyle(mi, GetActiveFontSettings(), FontStyle.Underline,
                        InlineEditSupport.GetToolTipTitle(mi, AxisDisplay.IsLabelSelected ? Resources.FontSizeAxisLabel : Resources.FontSizeAllMajorTickLabels), true);
                    break;
                default:
                    handled = false;
                    break;
            }
            if (!handled)
            {
                handled = base.TweakMenuItem(mi, selection);
            }
            return handled;
        }

        /// <summary>
        /// Scale-type commands toggle through ChangeScaleType; Normalize reaches it too but matches
        /// no case there, so only the rescale runs. Font commands act on the label font or the tick
        /// font, whichever is active.
        /// </summary>
        public override bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            bool handled = true;
            string command = mi.MenuCmd;
            switch (command)
            {
                case "GraphAxisLog":
                case "GraphAxisAbsolute":
                case "GraphAxisNormalize":
                case "GraphAxisInvert":
                    ChangeScaleType(command);
                    break;
                case "GraphAxisGrid":
                    MajorGridLine = !MajorGridLine;
                    break;
                case "GraphAxisTickMarkSettingsToAllAxes":
                    if (Parent != null)
                    {
                        Parent.CopyTickMarkSettingsToAllAxes(this);
                    }
                    break;
                case "FontFamilyItem":
                    FontHandler.ChangeFontName(mi, this, false);
                    break;
                case "FontLarger":
                    IncreaseFontSize();
                    break;
                case "FontSmaller":
                    DecreaseFontSize();
                    break;
                case "FontBold":
                    UpdateActiveFontSettings(FontHandler.ToggleStyle(GetActiveFontSettings(), FontStyle.Bold));
                    break;
                case "FontItalic":
                    UpdateActiveFontSettings(FontHandler.ToggleStyle(GetActiveFontSettings(), FontStyle.Italic));
                    break;
                case "FontUnderline":
                    UpdateActiveFontSettings(FontHandler.ToggleStyle(GetActiveFontSettings(), FontStyle.Underline));
                    break;
                default:
                    handled = base.HandleCommand(mi, selection);
                    break;
            }
            return handled;
        }

        /// <summary>
        /// Only the font-size combo box is handled; other items report not handled.
        /// </summary>
        public override bool SelectedItemChanged(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            bool handled = false;
            if (mi != null && mi.MenuCmd == "FontSize")
            {
                FontHandler.SelectedItemChangedFontSize(mi.ContainedClass, this);
                handled = true;
            }
            return handled;
        }

        /// <summary>
        /// Resets presentation only: visibility, line, colours, tick presentation, number format,
        /// precision, units and label override, grid and zoom flag. Scaling, tick calculation,
        /// displayed variables and position stay as they are, and the reset sits between before and
        /// after reset events.
        /// </summary>
        public override void ResetToDefaults()
        {
            if (!AlreadyDisposed)
            {
                GraphObjectResetEventArgs resetArgs = new GraphObjectResetEventArgs(this);
                OnBeforeResetToDefaults(resetArgs, GraphAction.AxisSettingsChanged, "Axis_Reset");
                base.ResetToDefaults();
                Visible = true;
                _line = new AxisLine();
                _color = new TAColor(Color.Empty);
                _labelColor = new TAColor(Color.Black);
                _tickColor = new TAColor(Color.Black);
                _tickLabelColor = new TAColor(Color.Black);
                _tickMarkPresentation.ResetToDefaults();
                _tickDisplayNumberFormat = DefaultNumberFormat;
                _tickDisplayPrecision = DefaultPrecision;
                _overriddenUnits = null;
                _labelOverride = null;
                _grid = new GridSettings();
                _zoomed = false;
                MakeVariableOverride();
                OnAfterResetToDefaults(resetArgs);
            }
        }

        /// <summary>
        /// Stores a memento of the whole axis before a change; CompleteChangeAxisSettings stores
        /// the new one so undo can swap between them.
        /// </summary>
        public AxisCommand StartChangeAxisSettings([Localizable(false)] string propertyName)
        {
            AxisCommand command = new AxisCommand(this, GraphAction.AxisSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName));
            command.StoreMementoPrevious(this, null);
            return command;
        }

        public AxisCommand StartChangeVariables(AxisVariablesWrapper variablesWrapper, [Localizable(false)] string propertyName)
        {
            AxisCommand command = new AxisCommand(this, GraphAction.AxisVariablesChanged, GraphStringPool.Instance.GetUndoString(propertyName));
            command.StoreMementoPrevious(variablesWrapper, null);
            return command;
        }

        /// <summary>
        /// The value field is read-only in the property grid until the line-at-value option is on.
        /// </summary>
        public void LineAtValueAttributesProvider(PropertyDescriptionAttributes attributes)
        {
            attributes.IsReadOnly = !AxisDisplayLineAtValue;
        }

        /// <summary>
        /// Reassigns the current ids so the displayed-variable collection runs its set logic again.
        /// </summary>
        public void UpdateDisplayedVariables()
        {
            DisplayedVariables.Set(DisplayedVariables.Ids);
        }

        /// <summary>
        /// Compares the axis with a copy of the defaults: scale type or log base first, then, if
        /// defaults include scaling, manual mode, manual range and modes, and every tick setting,
        /// then the variable ids in order. Only a difference triggers the full update; format and
        /// precision are always taken from the defaults. Returns the ids removed, which stay empty
        /// when nothing changed.
        /// </summary>
        public List<Guid> SetToDefaults(GraphAxisDefaults axisDefaults)
        {
            List<Guid> removedVariables = new List<Guid>();
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(axisDefaults, null);
                GraphAxisDefaults defaults = axisDefaults.Clone();
                bool changed = false;
                if (_scaling.ScaleType != defaults.ScaleType || _scaling.LogBase != defaults.LogBase)
                {
                    changed = true;
                }
                else
                {
                    if (defaults.IncludesScaling)
                    {
                        changed = defaults.IsManualScale != _scaling.IsManualScale;
                        if (!changed && defaults.IsManualScale)
                        {
                            changed = defaults.ManualRange != _scaling.ManualRange
                                || defaults.AutoScalingMode != (int)_scaling.AutoScalingMode
                                || defaults.ManualScalingMode != (int)_scaling.ManualScalingMode;
                        }
                        if (!changed)
                        {
                            changed = !(_tickMarkCalculation.LinearTickIntervalCountSpecified == defaults.TickDefinition.LinearTickIntervalCountSpecified
                                && _tickMarkCalculation.LinearTickIntervalCount == defaults.TickDefinition.LinearTickIntervalCount
                                && DoubleRange.AreValuesEqual(_tickMarkCalculation.LinearTickInterval, defaults.TickDefinition.LinearTickInterval)
                                && _tickMarkCalculation.LinearSubTickIntervalCount == defaults.TickDefinition.LinearSubTickIntervalCount
                                && DoubleRange.AreValuesEqual(_tickMarkCalculation.LinearSubTickInterval, defaults.TickDefinition.LinearSubTickInterval)
                                && _tickMarkCalculation.LogSubTicksDisplayed == defaults.TickDefinition.LogSubTicksDisplayed
                                && DoubleRange.AreValuesEqual(_tickMarkCalculation.LabelOffset, defaults.TickDefinition.LabelOffset));
                        }
                    }
                    if (!changed)
                    {
                        if (DisplayedVariables.Count == defaults.Variables.Count)
                        {
                            for (int index = 0; index < DisplayedVariables.Count; index++)
                            {
                                if (DisplayedVariables[index].Id != defaults.Variables[index])
                                {
                                    changed = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            changed = true;
                        }
                    }
                }
                if (changed)
                {
                    // Variable and scaling changes are made with change handling off, so handlers
                    // do not run on a half-updated axis.
                    _ignoreVariablesChanged = true;
                    DisplayedVariables.Set(defaults.Variables, out removedVariables);
                    _scaling.ScaleType = defaults.ScaleType;
                    _scaling.LogBase = defaults.LogBase;
                    if (defaults.IncludesScaling)
                    {
                        _scaling.IsManualScale = defaults.IsManualScale;
                        if (defaults.IsManualScale)
                        {
                            _scaling.ManualRange = defaults.ManualRange;
                            _scaling.AutoScalingMode = (AxisScalingMode)defaults.AutoScalingMode;
                            _scaling.ManualScalingMode = (AxisScalingMode)defaults.ManualScalingMode;
                            _tickMarkCalculation.Set(defaults.TickDefinition);
                        }
                    }
                    // Handling is turned back on for one forced notification after every part is
                    // in place, then turned off again while units, format and precision are
                    // assigned.
                    _ignoreVariablesChanged = false;
                    AxisVariables axisVariables = DisplayedVariables as AxisVariables;
                    if (axisVariables != null)
                    {
                        axisVariables.ForceVariablesChanged();
                    }
                    _ignoreVariablesChanged = true;
                    _overriddenUnits = defaults.OverriddenUnits != null ? defaults.OverriddenUnits.Clone() : null;
                }
                _tickDisplayNumberFormat = defaults.NumberFormat;
                _tickDisplayPrecision = defaults.Precision;
                MakeVariableOverride();
                if (changed)
                {
                    _ignoreVariablesChanged = false;
                }
            }
            return removedVariables;
        }

        /// <summary>
        /// Captures only the variable ids, scale type and log base.
        /// </summary>
        public GraphAxisDefaults GetSettings()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_displayedVariables, null);
                CheckParameter.ForNull(_scaling, null);
                return new GraphAxisDefaults((IEnumerable<TAGuid>)_displayedVariables.Ids, _scaling.ScaleType, _scaling.LogBase);
            }
            return new GraphAxisDefaults();
        }

        /// <summary>
        /// Switches to manual scaling and turns a pixel distance from the axis origin into a value
        /// offset. Example: horizontal 0..100 over 200 pixels, pixelCount 20, gives 0 and 10; Left
        /// gives offset -10 and returns -20, Right gives +10 and returns 20. Other directions
        /// return 0 and change only the manual flag, and offsets no larger than 1e-35 are not
        /// applied.
        /// </summary>
        public double Pan(SizingAction direction, int pixelCount)
        {
            double valueOffset = 0d;
            double pixelOffset = 0d;
            if (!AlreadyDisposed)
            {
                if (ScaleCalculated)
                {
                    _scaling.IsManualScale = true;
                    if (Horizontal)
                    {
                        double startValue = DisplayPositionToDisplayValue(Location.X, AxisValueType.ActualValue);
                        double endValue = DisplayPositionToDisplayValue(Location.X + pixelCount, AxisValueType.ActualValue);
                        if (direction == SizingAction.Left)
                        {
                            valueOffset = startValue - endValue;
                            pixelOffset = -pixelCount;
                        }
                        else if (direction == SizingAction.Right)
                        {
                            valueOffset = endValue - startValue;
                            pixelOffset = pixelCount;
                        }
                    }
                    else
                    {
                        // On a non-inverted vertical axis the top edge holds the largest value:
                        // for 0..100 over 200 pixels the top reads 100 and 20 pixels lower reads
                        // 90, so Top gives offset +10.
                        double startValue = DisplayPositionToDisplayValue(Location.Y, AxisValueType.ActualValue);
                        double endValue = DisplayPositionToDisplayValue(Location.Y + pixelCount, AxisValueType.ActualValue);
                        if (direction == SizingAction.Top)
                        {
                            valueOffset = startValue - endValue;
                            pixelOffset = -pixelCount;
                        }
                        else if (direction == SizingAction.Bottom)
                        {
                            valueOffset = endValue - startValue;
                            pixelOffset = pixelCount;
                        }
                    }
                    if (Math.Abs(valueOffset) > 1e-35)
                    {
                        OffsetManualRange(valueOffset);
                    }
                }
            }
            return pixelOffset;
        }

        /// <summary>
        /// Precision is shown only for formats from Fixed to Engineering in enum order, and is
        /// editable only while the format is overridden.
        /// </summary>
        public void PrecisionAttributesProvider(PropertyDescriptionAttributes attributes)
        {
            CheckParameter.ForNull(attributes, null);
            DoubleFormatForDisplay format = AxisFormat;
            attributes.IsBrowsable = format >= DoubleFormatForDisplay.Fixed && format <= DoubleFormatForDisplay.Engineering;
            attributes.IsReadOnly = !IsTickDisplayOverridden;
        }

        public void FormatAttributesProvider(PropertyDescriptionAttributes attributes)
        {
            CheckParameter.ForNull(attributes, null);
            attributes.IsReadOnly = !IsTickDisplayOverridden;
        }

        /// <summary>
        /// Captures the scale span, minimum and label style at the start of a manual drag;
        /// OnScroll, OnRelativeRangeChange and OnManualScaleEnd all work from this snapshot.
        /// </summary>
        public void OnManualScaleBegin()
        {
            if (!AlreadyDisposed)
            {
                _initialCachedMin = _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes);
                _initialCachedRange = _scaling.CalculatedScaling.CachedRange;
                _initialLabelStyle = TickMarkPresentation.LabelStyle;
                _inManualScaling = true;
            }
        }

        /// <summary>
        /// Acts only if the drag changed the span by more than 1e-35. A fresh automatic scale is
        /// worked out for the manual min and max, then marked manual with that range; the label
        /// offset comes from ZoomHandler, the drag-time label style is restored and tick intervals
        /// are pinned before zooming to the new range and telling the parent.
        /// </summary>
        public void OnManualScaleEnd(ManualScaleEventArgs e)
        {
            if (!AlreadyDisposed && _inManualScaling)
            {
                if (Math.Abs(_initialCachedRange - _scaling.CalculatedScaling.CachedRange) > 1e-35)
                {
                    double min = _scaling.MinManualRange;
                    double max = _scaling.MaxManualRange;
                    AxisScaling newScaling = new AxisScaling(_scaling) { IsManualScale = false };
                    newScaling.CalculateScale(new DoubleRange(min, max), 1e-35, false, false, false);
                    newScaling.IsManualScale = true;
                    newScaling.ManualRange = new DoubleRange(min, max);
                    TickMarkCalculation.LabelOffset = ZoomHandler.FixZoomScaling(newScaling);
                    TickMarkPresentation.LabelStyle = _initialLabelStyle;
                    FixTickIntervals(true, newScaling);
                    _scaling.Zoom(min, max, newScaling);
                    if (Parent != null)
                    {
                        Parent.SwitchZoomToSelectedAxes(this);
                        Parent.OnScaleRangeChanged(this);
                    }
                }
                _inManualScaling = false;
            }
        }

        /// <summary>
        /// During a drag, linear axes label only the outer ticks; OnManualScaleEnd restores the
        /// saved style.
        /// </summary>
        public void OnManualRangeChangeBegin()
        {
            if (!LogScale)
            {
                TickMarkPresentation.LabelStyle = TickLabelStyle.OuterTicksOnly;
            }
        }

        /// <summary>
        /// The scroll offset is measured against the span captured at drag start: span 100 and
        /// amount 0.5 give 5.
        /// </summary>
        public void OnScroll(ScaleScrollEventArgs e)
        {
            if (Math.Abs(e.ScrollAmount) > 1e-35 && Parent != null)
            {
                double offset = _initialCachedRange * e.ScrollAmount / 10d;
                Parent.OffsetManualRange(this, offset);
            }
        }

        /// <summary>
        /// e.Range is relative to the middle of the drag-start span. Example: min 0, span 100 gives
        /// a middle of 50, and a relative range of -0.25..0.25 gives 25..75. Only the switch to
        /// manual runs with events off; the previous setting is then restored.
        /// </summary>
        public void OnRelativeRangeChange(RangeChangeEventArgs e)
        {
            if (!AlreadyDisposed)
            {
                bool disableEvents = DisableEvents;
                DisableEvents = true;
                _scaling.IsManualScale = true;
                DisableEvents = disableEvents;
                double middle = _initialCachedMin + _initialCachedRange / 2d;
                double min = middle + _initialCachedRange * e.Range.Min;
                double max = middle + _initialCachedRange * e.Range.Max;
                // Log axes clamp the log-space ends to -30..30, turn them into actual values and
                // set the manual range directly.
                if (LogScale)
                {
                    DoubleRange logLimits = new DoubleRange(MinLogRange, MaxLogRange);
                    min = logLimits.LimitValue(min);
                    max = logLimits.LimitValue(max);
                    min = Antilog(min);
                    max = Antilog(max);
                    _scaling.ManualRange = new DoubleRange(min, max);
                }
                else
                {
                    // Linear axes get a full new scaling and tick calculation, applied through
                    // ScalingProperties so the change is undoable and rescales every axis.
                    DoubleRange newRange = new DoubleRange(min, max);
                    AxisScaling newScaling = new AxisScaling(_scaling) { IsManualScale = false };
                    newScaling.CalculateScale(newRange, 1e-35, false, true, true);
                    TickCalculation tickCalculation = new TickCalculation(TickMarkCalculation, Parent, newScaling);
                    tickCalculation.SetIntervals(false, newScaling.CalculatedScaling.TickInterval, newScaling.CalculatedScaling.NumberOfTickIntervals);
                    tickCalculation.FixSubTickInterval();
                    // When the rounded scale start differs from the requested min, labels are
                    // shifted to stay on tick values: start 20, interval 10 and min 23 give 20 +
                    // 10 - 23 = 7, which FixLabelOffset keeps as 7.
                    if (!newScaling.CalculatedScaling.Min.EqualishTo(min))
                    {
                        double labelOffset = newScaling.CalculatedScaling.Min + tickCalculation.LinearTickInterval - min;
                        labelOffset = FixLabelOffset(labelOffset, tickCalculation.LinearTickInterval);
                        tickCalculation.LabelOffset = labelOffset;
                    }
                    newScaling.IsManualScale = true;
                    newScaling.ManualRange = newRange;
                    ScalingProperties = new AxisScalingProperties(newScaling, tickCalculation);
                }
                Parent.OnScaleRangeChanged(this);
            }
        }

        /// <summary>
        /// Moving a curve needs a fixed range, so an automatic scale becomes manual with events off
        /// and the parent is told once.
        /// </summary>
        public void OnStartCurveMove()
        {
            if (!AlreadyDisposed)
            {
                if (!_scaling.IsManualScale)
                {
                    bool disableEvents = DisableEvents;
                    DisableEvents = true;
                    _scaling.IsManualScale = true;
                    DisableEvents = disableEvents;
                    Parent.OnScaleRangeChanged(this);
                }
            }
        }

        /// <summary>
        /// Without its own label font the axis label uses the outer tick label font.
        /// </summary>
        public Font GetAxisLabelFont()
        {
            FontSettings labelFont = AxesCommonSettings.LabelFont;
            return labelFont == null ? AxesCommonSettings.GetTickLabelFont(true) : labelFont.GetFont(FontRatio);
        }

        public Font GetAxisTickFont(bool isOuterTick)
        {
            return AxesCommonSettings.GetTickLabelFont(isOuterTick);
        }

        /// <summary>
        /// The selected label uses its own font when set, otherwise the major tick font; when no
        /// label is selected the major tick font is used.
        /// </summary>
        public FontSettings GetActiveFontSettings()
        {
            if (AxisDisplay.IsLabelSelected)
            {
                return AxesCommonSettings.LabelFont ?? AxesCommonSettings.MajorTickFont;
            }
            return AxesCommonSettings.MajorTickFont;
        }

        /// <summary>
        /// Returns the command, or null when disposed or unchanged, so the caller can record it;
        /// unlike the LogScale setter this raises no action event, but still rescales every axis
        /// and raises ScaleTypeChanged.
        /// </summary>
        public AxisCommand SetLogScale(bool isLogScale)
        {
            AxisCommand command = null;
            if (!AlreadyDisposed)
            {
                if (_scaling.LogScale != isLogScale)
                {
                    command = StartChangeAxisSettings("LogScale");
                    _scaling.LogScale = isLogScale;
                    CompleteScaleTypeChange(command);
                }
            }
            return command;
        }

        public AxisCommand SetInvertedScale(bool isInvertedScale)
        {
            AxisCommand command = null;
            if (!AlreadyDisposed)
            {
                if (_scaling.InvertedScale != isInvertedScale)
                {
                    command = StartChangeAxisSettings("InvertedScale");
                    _scaling.InvertedScale = isInvertedScale;
                    CompleteScaleTypeChange(command);
                }
            }
            return command;
        }

        /// <summary>
        /// Wraps the raw displayed variable at the index, without the axis overrides.
        /// </summary>
        public VariableWrapper GetVariableForDisplay(int index)
        {
            VariableWrapper wrapper = null;
            if (index >= 0 && index < DisplayedVariables.Count)
            {
                wrapper = new VariableWrapper(_displayedVariables[index], Preferences, (VariableOverride)null);
            }
            return wrapper;
        }

        /// <summary>
        /// Axis values are display values after absolute folding, log and sign flip for inversion;
        /// these overloads find the variable by id in the override list or by index, and give NaN
        /// when none is found.
        /// </summary>
        public double BaseValueToAxisValue(double value, Guid variableId)
        {
            return BaseValueToAxisValue(value, FindVariableWithOverride(variableId));
        }

        public double AxisValueToBaseValue(double value, Guid variableId)
        {
            return AxisValueToBaseValue(value, FindVariableWithOverride(variableId));
        }

        public double BaseValueToAxisValue(double value, int index)
        {
            return BaseValueToAxisValue(value, GetFullDisplayVariable(index));
        }

        public double AxisValueToBaseValue(double value, int index)
        {
            return AxisValueToBaseValue(value, GetFullDisplayVariable(index));
        }

        public double DisplayValueToAxisValue(double value, Guid variableId)
        {
            return DisplayValueToAxisValue(value, FindVariableWithOverride(variableId));
        }

        public double AxisValueToDisplayValue(double value, Guid variableId)
        {
            return AxisValueToDisplayValue(value, FindVariableWithOverride(variableId));
        }

        public double DisplayValueToAxisValue(double value, int index)
        {
            return DisplayValueToAxisValue(value, GetFullDisplayVariable(index));
        }

        public double AxisValueToDisplayValue(double value, int index)
        {
            return AxisValueToDisplayValue(value, GetFullDisplayVariable(index));
        }

        /// <summary>
        /// The variable id is not used here; the position is converted through the first displayed
        /// variable. The same holds for the index overload below.
        /// </summary>
        public double DisplayPositionToBaseValue(double value, Guid variableId)
        {
            return DisplayPositionToBaseValue((float)value, AxisValueType.ActualValue);
        }

        public double BaseValueToDisplayPosition(double value, Guid variableId)
        {
            return BaseValueToDisplayPosition(value, FindVariableWithOverride(variableId));
        }

        public double DisplayPositionToBaseValue(double value, int index)
        {
            return DisplayPositionToBaseValue((float)value, AxisValueType.ActualValue);
        }

        public double BaseValueToDisplayPosition(double value, int index)
        {
            return BaseValueToDisplayPosition(value, GetFullDisplayVariable(index));
        }

        /// <summary>
        /// With no first variable the format defaults to Fixed, and GetVariablePrecision below
        /// defaults to 0.
        /// </summary>
        public DoubleFormat GetVariableNumberFormat()
        {
            IVariableSettings settings = FirstDisplayVariable as IVariableSettings;
            return settings != null ? settings.GetOutputStyle(_preferences, null) : DoubleFormat.Fixed;
        }

        public int GetVariablePrecision()
        {
            IVariableSettings settings = FirstDisplayVariable as IVariableSettings;
            return settings != null ? settings.GetPrecision(_preferences, null) : 0;
        }

        public void OnAxesCommonSettingsChanged(LocalAxisEventArgs e)
        {
            OnAxisSettingsChanged(e.Action);
        }

        /// <summary>
        /// Takes the range _scaling proposes for this slot of a stack and applies it as a manual
        /// scale through ScalingProperties; an invalid range leaves the axis unchanged.
        /// </summary>
        public void SetRangeAsStacked(int axisIndex, int axisCount)
        {
            if (Parent != null)
            {
                DoubleRange stackedRange = _scaling.GetRangeForStacking(axisIndex, axisCount);
                if (stackedRange.Valid)
                {
                    AxisScaling newScaling = new AxisScaling(_scaling) { IsManualScale = true, ManualRange = stackedRange };
                    ScalingProperties = new AxisScalingProperties(newScaling, new TickCalculation(TickMarkCalculation, Parent, newScaling));
                }
            }
        }

        /// <summary>
        /// A horizontal axis also matches on its first override entry, which for a dual X axis is
        /// the first id of the variable list and not the list variable itself.
        /// </summary>
        public bool ContainsVariable(Guid variableId)
        {
            if (Horizontal)
            {
                IVariableDisplay variable = GetDisplayedVariableWithOverride(0);
                if (variable != null && variable.Id == variableId)
                {
                    return true;
                }
            }
            return DisplayedVariables.Contains(variableId);
        }

        public IVariableDisplay FindVariable(Guid variableId)
        {
            if (Horizontal)
            {
                IVariableDisplay variable = GetDisplayedVariableWithOverride(0);
                if (variable != null && variable.Id == variableId)
                {
                    return variable;
                }
            }
            return DisplayedVariables.Find(variableId);
        }

        /// <summary>
        /// Replaces the scaling with a copy of another axis's dual X scaling under the lock, but
        /// only once that scaling has been calculated.
        /// </summary>
        public void CopyAlternativeScaling(AxisDefinition axis)
        {
            if (axis.AlternativeScaling != null && axis.AlternativeScaling.ScaleCalculated)
            {
                lock (ScalingKey)
                {
                    _scaling = new AxisScaling(axis._alternativeScaling);
                }
            }
        }

        [Browsable(false)]
        public bool SizeAllParts { get; set; }

        /// <summary>
        /// Wraps an offset into the span 0..interval. With interval 10: -3 gives 7, -23 gives 30 -
        /// 23 = 7, 25 gives 25 - 20 = 5; exactly 10 is kept, and any negative result left over
        /// becomes 0.
        /// </summary>
        internal static double FixLabelOffset(double labelOffset, double linearTickInterval)
        {
            if (labelOffset < 0d)
            {
                int intervals = -(int)(labelOffset / linearTickInterval);
                labelOffset = (intervals + 1) * linearTickInterval + labelOffset;
            }
            else if (labelOffset > linearTickInterval)
            {
                labelOffset -= Math.Truncate(labelOffset / linearTickInterval) * linearTickInterval;
            }
            if (labelOffset < 0d)
            {
                labelOffset = 0d;
            }
            return labelOffset;
        }

        /// <summary>
        /// Restores grid settings from an undo memento, copies colour, style and width to the other
        /// axes, and invalidates the graph.
        /// </summary>
        internal void LoadGridMemento(MemoryStream memoryStream)
        {
            GraphCommand.LoadMemento(memoryStream, _grid, null);
            MatchAllGridPresentationToThis();
            if (Parent != null)
            {
                Parent.Invalidate(ForceUpdate.No);
            }
        }

        internal void LoadTickSettingsMemento(MemoryStream memoryStream)
        {
            if (!AlreadyDisposed)
            {
                GraphCommand.LoadMemento(memoryStream, _tickMarkPresentation, null);
                if (Parent != null)
                {
                    Parent.Invalidate(ForceUpdate.No);
                }
            }
        }

        /// <summary>
        /// Loads the variables into a temporary wrapper and applies its ids, so the usual
        /// variable-change path runs.
        /// </summary>
        internal void LoadVariablesMemento(MemoryStream memoryStream)
        {
            AxisVariablesWrapper variablesWrapper = new AxisVariablesWrapper(this, null);
            GraphCommand.LoadMemento(memoryStream, variablesWrapper, null);
            DisplayedVariables.Set(variablesWrapper.DisplayedVariables.Ids);
        }

        internal void LoadScalingMemento(MemoryStream memoryStream)
        {
            if (!AlreadyDisposed)
            {
                GraphCommand.LoadMemento(memoryStream, _scaling, null);
            }
        }

        internal void LoadTickCalculationMemento(MemoryStream memoryStream)
        {
            if (!AlreadyDisposed)
            {
                GraphCommand.LoadMemento(memoryStream, _tickMarkCalculation, null);
            }
        }

        /// <summary>
        /// Log axes always use exact scaling for zoom ranges; null is returned when disposed or
        /// before a scale exists, as in the other zoom helpers.
        /// </summary>
        internal AxisScaling CalculateZoomRange(DoubleRange valueRange, bool exactScaling)
        {
            if (!AlreadyDisposed && ScaleCalculated)
            {
                return _scaling.CalculateZoomRange(valueRange, exactScaling || LogScale);
            }
            return null;
        }

        internal AxisScaling CalculateZoomRangeOriginalTickInterval(DoubleRange valueRange, bool exactScaling)
        {
            if (!AlreadyDisposed && ScaleCalculated)
            {
                return _scaling.CalculateZoomRangeOriginalTickInterval(valueRange, exactScaling);
            }
            return null;
        }

        internal AxisScaling CalculateZoomOutRange()
        {
            if (!AlreadyDisposed && ScaleCalculated)
            {
                return _scaling.CalculateZoomOutRange();
            }
            return null;
        }

        internal AxisScaling CalculateZoomInRange()
        {
            if (!AlreadyDisposed && ScaleCalculated)
            {
                return _scaling.CalculateZoomInRange();
            }
            return null;
        }

        internal void Zoom(AxisScaling newAxisScaling)
        {
            Zoom(newAxisScaling, 0d);
        }

        /// <summary>
        /// The first zoom saves the linear tick settings; later zooms keep that first copy so
        /// ClearZoom returns to the settings from before any zoom.
        /// </summary>
        internal void Zoom(AxisScaling newAxisScaling, double labelOffset)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(newAxisScaling, "newAxisScaling");
                if (!InitialLinearSettingsStored)
                {
                    InitialLinearTickIntervalCountSpecified = TickMarkCalculation.LinearTickIntervalCountSpecified;
                    InitialLinearTickIntervalCount = TickMarkCalculation.LinearTickIntervalCount;
                    InitialLinearTickInterval = TickMarkCalculation.LinearTickInterval;
                    InitialLinearSubTickIntervalCount = TickMarkCalculation.LinearSubTickIntervalCount;
                    InitialLinearSubTickInterval = TickMarkCalculation.LinearSubTickInterval;
                    InitialLinearSettingsStored = true;
                }
                _scaling.Zoom(newAxisScaling);
                _tickMarkCalculation.LabelOffset = labelOffset;
                Zoomed = true;
            }
        }

        /// <summary>
        /// Only tick settings and the zoom flags are restored here; the scale range is left to the
        /// caller.
        /// </summary>
        internal void ClearZoom()
        {
            if (Zoomed)
            {
                if (InitialLinearSettingsStored)
                {
                    TickMarkCalculation.LinearTickIntervalCountSpecified = InitialLinearTickIntervalCountSpecified;
                    TickMarkCalculation.LinearTickIntervalCount = InitialLinearTickIntervalCount;
                    TickMarkCalculation.LinearTickInterval = InitialLinearTickInterval;
                    TickMarkCalculation.LinearSubTickIntervalCount = InitialLinearSubTickIntervalCount;
                    TickMarkCalculation.LinearSubTickInterval = InitialLinearSubTickInterval;
                }
                InitialLinearSettingsStored = false;
                Zoomed = false;
            }
        }

        /// <summary>
        /// newRange is in scale units, log units on a log axis. Returns the pixel shift between the
        /// old and new manual minimum, both measured before the scaling changes, with events off
        /// throughout and their previous state restored.
        /// </summary>
        internal double OffsetManualRange(DoubleRange newRange)
        {
            if (!AlreadyDisposed)
            {
                bool disableEvents = _disableEvents;
                try
                {
                    _disableEvents = true;
                    _scaling.IsManualScale = true;
                    double oldPosition = DisplayValueToDisplayPositionNoConvert(_scaling.MinManualRange);
                    double newPosition;
                    DoubleRange limitedRange = newRange;
                    // Linear axes turn infinite ends into the largest finite doubles and shift the
                    // label offset by the distance the minimum moved: manual min 20, new min 25,
                    // offset 0 and interval 10 give -5, wrapped to 5.
                    if (!LogScale)
                    {
                        if (double.IsNegativeInfinity(newRange.Min))
                        {
                            limitedRange.Min = double.MinValue;
                        }
                        if (double.IsPositiveInfinity(newRange.Max))
                        {
                            limitedRange.Max = double.MaxValue;
                        }
                        newPosition = ScaleValueToPositionNoConvert(limitedRange.Min);
                        double labelOffset = TickMarkCalculation.LabelOffset + (_scaling.MinManualRange - limitedRange.Min);
                        labelOffset = FixLabelOffset(labelOffset, TickMarkCalculation.LinearTickInterval);
                        TickMarkCalculation.LabelOffset = labelOffset;
                    }
                    else
                    {
                        // Log axes keep the span but slide it back inside -30..30: -32..-28
                        // becomes -30..-26.
                        if (newRange.Min < MinLogRange)
                        {
                            limitedRange = new DoubleRange(MinLogRange, MinLogRange + newRange.Range);
                        }
                        else if (newRange.Max > MaxLogRange)
                        {
                            limitedRange = new DoubleRange(MaxLogRange - newRange.Range, MaxLogRange);
                        }
                        newPosition = ScaleValueToPositionNoConvert(limitedRange.Min);
                    }
                    _scaling.OffsetManualRange(limitedRange);
                    return newPosition - oldPosition;
                }
                finally
                {
                    _disableEvents = disableEvents;
                }
            }
            return 0d;
        }

        /// <summary>
        /// The offset is in display units on linear axes and in log units on log axes: a manual
        /// 0..100 moved by 10 becomes 10..110.
        /// </summary>
        internal double OffsetManualRange(double displayValueOffset)
        {
            if (!AlreadyDisposed)
            {
                _scaling.IsManualScale = true;
                return OffsetManualRange(LogScale
                    ? new DoubleRange(Log(_scaling.MinManualRange) + displayValueOffset, Log(_scaling.MaxManualRange) + displayValueOffset)
                    : new DoubleRange(_scaling.MinManualRange + displayValueOffset, _scaling.MaxManualRange + displayValueOffset));
            }
            return 0d;
        }

        /// <summary>
        /// Formats the value under a pixel position with the first variable's format, adding units
        /// unless the scale is normalized; empty when there is no variable or after dispose.
        /// </summary>
        internal string FormatValue(int position)
        {
            if (!AlreadyDisposed)
            {
                double value = DisplayPositionToDisplayValue(position, AxisValueType.ActualValue);
                VariableWrapper wrapper = VariableForDisplay;
                if (wrapper != null)
                {
                    string text = wrapper.Variable.FormatWithoutConvert(value, wrapper.Preferences, wrapper.VariableOverrides, false, 0, false);
                    if (!_scaling.NormalizedScale)
                    {
                        string units = wrapper.Variable.GetCurrentUnits(wrapper.Preferences, wrapper.VariableOverrides);
                        if (units.Length > 0)
                        {
                            return text + " " + units;
                        }
                    }
                    return text;
                }
            }
            return string.Empty;
        }

        protected override void OnSelectionStateChanged()
        {
            ClearCache();
        }

        /// <summary>
        /// A second call does nothing. Events are unhooked while the parts still exist, the
        /// disposed flag is set before _scaling is cleared under the lock, and every owned part is
        /// then released before the base class runs.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (AlreadyDisposed)
            {
                return;
            }
            if (isDisposing)
            {
                DisconnectEvents();
                AlreadyDisposed = true;
                lock (ScalingKey)
                {
                    if (_scaling != null)
                    {
                        _scaling.ResetScaling();
                        _scaling = null;
                    }
                }
                if (_alternativeScaling != null)
                {
                    _alternativeScaling.ResetScaling();
                    _alternativeScaling = null;
                }
                if (_displayedVariables != null)
                {
                    _displayedVariables.Dispose();
                }
                ClearVariablesWithOverride();
                _availableVariables = null;
                _tickMarkPresentation = null;
                _tickMarkCalculation = null;
                if (_axisDisplay != null)
                {
                    _axisDisplay.Dispose();
                    _axisDisplay = null;
                }
            }
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Relies on enum order: formats from Default to ElapsedTime pass except DateTime itself.
        /// </summary>
        private void CheckNumberFormat(DoubleFormat value)
        {
            bool invalid = value < DoubleFormat.Default || value > DoubleFormat.ElapsedTime || value == DoubleFormat.DateTime;
            if (invalid)
            {
                throw new PropertyValueOutOfRangeException("OveriddenFormat", value, Resources.DoubleFormatInvalidValue, Resources.Axis_ObjectTitle);
            }
        }

        private void CheckNumberFormat(DoubleFormatForDisplay value)
        {
            bool invalid = value < DoubleFormatForDisplay.Fixed || value > DoubleFormatForDisplay.ElapsedTime;
            if (invalid)
            {
                throw new PropertyValueOutOfRangeException("OveriddenFormat", value, Resources.DoubleFormatInvalidValue, Resources.Axis_ObjectTitle);
            }
        }

        /// <summary>
        /// Upper limit 15 for every caller; the lower limit is -1 for TickDisplayPrecision and 0
        /// for AxisPrecision.
        /// </summary>
        private void CheckPrecision(int value, int minValue, [Localizable(false)] string name)
        {
            if (value < minValue || value > 15)
            {
                string message = string.Format(CultureInfo.CurrentCulture, Resources.AxisPrecision_OutOfRange, minValue, 15);
                throw new PropertyValueOutOfRangeException(name, value, message, Resources.Axis_ObjectTitle);
            }
        }

        /// <summary>
        /// The copies are owned by the axis, so each is disposed before the list is emptied.
        /// </summary>
        private void ClearVariablesWithOverride()
        {
            if (_variablesWithOverride != null)
            {
                foreach (IVariableWithOverride variable in _variablesWithOverride)
                {
                    VariableWithOverride variableWithOverride = variable as VariableWithOverride;
                    if (variableWithOverride != null)
                    {
                        variableWithOverride.Dispose();
                    }
                }
                _variablesWithOverride.Clear();
            }
        }

        /// <summary>
        /// Needs displayed variables, a parent and a parent control, otherwise the list is just
        /// emptied. A variable list in slot 0 of the first X axis switches to the dual-axis path
        /// and ends the loop. Units overrides apply to slot 0 and to any variable whose current
        /// units text equals slot 0's ("bar" and "bar" both get it, "K" does not); with no
        /// overrides at all, each copy's axis override is cleared.
        /// </summary>
        private void MakeVariableOverride()
        {
            if (_displayedVariables != null && _displayedVariables.Count > 0 && Parent != null && Parent.ParentControl != null)
            {
                ClearVariablesWithOverride();
                for (int index = 0; index < _displayedVariables.Count; index++)
                {
                    IVariableDisplay displayVariable = _displayedVariables[index];
                    if (displayVariable.IsVariableList && index == 0 && Horizontal && Index == 0)
                    {
                        MakeVariableOverridesDualAxis(displayVariable);
                        break;
                    }
                    VariableWithOverride variableWithOverride = new VariableWithOverride(_displayedVariables[index] as VariableWithOverride);
                    CheckParameter.ForNull(variableWithOverride, "variableWithOverride");
                    bool canOverrideUnits = false;
                    if (index == 0)
                    {
                        canOverrideUnits = true;
                    }
                    else if (_displayedVariables[0].GetCurrentUnits(_preferences, null) == _displayedVariables[index].GetCurrentUnits(_preferences, null))
                    {
                        canOverrideUnits = true;
                    }
                    if (IsUnitsOverridden || IsTickDisplayOverridden || IsPrecisionOverridden)
                    {
                        Variable overriddenVariable = variableWithOverride.Variable as Variable;
                        CheckParameter.ForNull(overriddenVariable, null);
                        if (overriddenVariable != null)
                        {
                            AddOverridesToVariable(overriddenVariable, variableWithOverride, canOverrideUnits);
                        }
                    }
                    else
                    {
                        variableWithOverride.SetOverride(VariableOverrideType.Axis, null);
                    }
                    _variablesWithOverride.Add(variableWithOverride);
                }
            }
            else
            {
                ClearVariablesWithOverride();
            }
        }

        /// <summary>
        /// A units override is kept only if the unit type has converters, the preference is below
        /// every converter's MaximumIndex and the units text matches the unit type. Otherwise a
        /// warning is sent and the override is dropped from the axis, so later variables do not get
        /// it either. Format and precision overrides are added independently, and nothing is set
        /// when none applies.
        /// </summary>
        private void AddOverridesToVariable(Variable overriddenVariable, VariableWithOverride variableWithOverride, bool canOverrideUnits)
        {
            bool anyOverride = false;
            VariableOverride variableOverride = new VariableOverride();
            if (IsUnitsOverridden & canOverrideUnits && _overriddenUnits != null)
            {
                bool unitsValid = true;
                ReadOnlyCollection<ConverterData> converters = overriddenVariable.UnitType.Converters;
                if (converters != null && converters.Count > 0)
                {
                    for (int index = 0; index < converters.Count; index++)
                    {
                        ConverterData converterData = converters[index];
                        if (converterData.Converter != null && _overriddenUnits.Preference >= converterData.Converter.MaximumIndex)
                        {
                            unitsValid = false;
                            break;
                        }
                    }
                }
                else
                {
                    unitsValid = false;
                }
                if (unitsValid)
                {
                    UnitType unitType = overriddenVariable.UnitType;
                    ValueSettings valueSettings;
                    if (!unitType.MatchingUnits(_overriddenUnits.Units, out valueSettings))
                    {
                        unitsValid = false;
                    }
                }
                if (unitsValid)
                {
                    variableOverride.AddSetting(OverrideSetting.OverrideUnits, new VariablePreferences(), _overriddenUnits.Units);
                    variableOverride.AddSetting(OverrideSetting.OverridePreference, new VariablePreferences(), _overriddenUnits.Preference);
                    for (int index = 0; index < _overriddenUnits.MultiplierTypes.Length; index++)
                    {
                        variableOverride.AddSetting(OverrideSetting.OverrideMultiplierType + index, (int)_overriddenUnits.MultiplierTypes[index]);
                    }
                    anyOverride = true;
                }
                else
                {
                    string message = string.Format(Resources.InvalidUnitsOverrideFound, AxisName, _overriddenUnits.Units, _overriddenUnits.Preference);
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 13002, message, null, false);
                    _overriddenUnits = null;
                }
            }
            if (IsTickDisplayOverridden)
            {
                variableOverride.AddSetting(OverrideSetting.OverrideNumberFormat, new VariablePreferences(), (int)TickDisplayNumberFormat);
                anyOverride = true;
            }
            if (IsPrecisionOverridden)
            {
                variableOverride.AddSetting(OverrideSetting.OverridePrecision, new VariablePreferences(), TickDisplayPrecision);
                anyOverride = true;
            }
            if (anyOverride)
            {
                variableWithOverride.SetOverride(VariableOverrideType.Axis, variableOverride);
            }
        }

        /// <summary>
        /// Ids not found in the parent are skipped. The first id found gets the full axis
        /// overrides, the temperature variable gets a fixed precision of 1, and all others get no
        /// axis override.
        /// </summary>
        private void MakeVariableOverridesDualAxis(IVariableDisplay axisVariable)
        {
            List<Guid> variableIds = axisVariable.GetVariableIds();
            bool isFirst = true;
            foreach (Guid variableId in variableIds)
            {
                VariableWithOverride parentVariable = Parent.GetVariable(variableId) as VariableWithOverride;
                if (parentVariable != null)
                {
                    VariableWithOverride variableWithOverride = new VariableWithOverride(parentVariable);
                    if (isFirst)
                    {
                        Variable variable = parentVariable.Variable as Variable;
                        CheckParameter.ForNull(variable, null);
                        if (variable != null)
                        {
                            AddOverridesToVariable(variable, variableWithOverride, true);
                        }
                        else
                        {
                            variableWithOverride.SetOverride(VariableOverrideType.Axis, null);
                        }
                    }
                    else if (variableId == VariableConstants.Temperature)
                    {
                        Variable variable = variableWithOverride.Variable as Variable;
                        if (variable != null)
                        {
                            VariableOverride variableOverride = new VariableOverride();
                            variableOverride.AddSetting(OverrideSetting.OverridePrecision, new VariablePreferences(), 1);
                            variableWithOverride.SetOverride(VariableOverrideType.Axis, variableOverride);
                        }
                    }
                    else
                    {
                        variableWithOverride.SetOverride(VariableOverrideType.Axis, null);
                    }
                    _variablesWithOverride.Add(variableWithOverride);
                    isFirst = false;
                }
            }
        }

        /// <summary>
        /// Stores the new memento, rescales every axis, tells the parent the scaling changed unless
        /// events are off, then refreshes properties and raises ScaleTypeChanged.
        /// </summary>
        private void CompleteScaleTypeChange(AxisCommand command)
        {
            command.StoreMementoNew(this, null);
            ForceRescale();
            if (Parent != null && !_disableEvents)
            {
                Parent.OnAxisSettingsChanged(this, GraphPartsToStore.AxisScaling);
            }
            OnPropertiesChanged();
            OnScaleTypeChanged();
        }

        /// <summary>
        /// For each curve, the first displayed variable it contains has its matrix remember the
        /// point count of the scale range, once per matrix.
        /// </summary>
        private void RememberPointCounts()
        {
            if (Parent != null && Parent.Curves != null)
            {
                GraphCurvesCollection curves = Parent.Curves as GraphCurvesCollection;
                if (curves != null)
                {
                    foreach (IGraphResultsMatrix graphMatrix in curves)
                    {
                        for (int index = 0; index < _displayedVariables.Count; index++)
                        {
                            IVariableDisplay variable = GetDisplayedVariableWithOverride(index);
                            if (variable != null)
                            {
                                int columnIndex;
                                if (graphMatrix.ContainsVariable(variable.Id, out columnIndex))
                                {
                                    GraphResultsMatrix graphResultsMatrix = graphMatrix as GraphResultsMatrix;
                                    if (graphResultsMatrix != null)
                                    {
                                        graphResultsMatrix.Cache.RememberScaleRangePointCount();
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DisconnectEvents must remove exactly these subscriptions.
        /// </summary>
        private void ConnectEvents()
        {
            _tickMarkCalculation.SettingsChanged += AxisSettingsChanged;
            _tickMarkPresentation.SettingsChanged += TickPresentationSettingsChanged;
            _scaling.SettingsChanged += AxisSettingsChanged;
            _grid.SettingsChanged += AxisSettingsChanged;
            _line.SettingsChanged += AxisSettingsChanged;
            _scaling.ManualRangeChanged += ScalingManualRangeChanged;
        }

        private void ScalingManualRangeChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                Parent.OnManualRangeChanged(this);
            }
        }

        private void DisconnectEvents()
        {
            _tickMarkCalculation.SettingsChanged -= AxisSettingsChanged;
            _tickMarkPresentation.SettingsChanged -= TickPresentationSettingsChanged;
            _scaling.SettingsChanged -= AxisSettingsChanged;
            _grid.SettingsChanged -= AxisSettingsChanged;
            _line.SettingsChanged -= AxisSettingsChanged;
            _scaling.ManualRangeChanged -= ScalingManualRangeChanged;
        }

        /// <summary>
        /// Measures the axis with a temporary Graphics and compares the needed height of a
        /// horizontal axis, or width of a vertical one, with its current location. False when there
        /// are no variables, the scale cannot be computed, or display, parent or control are
        /// missing.
        /// </summary>
        private bool SizeChanged()
        {
            if (!AnyVariablesDisplayed || !CalculateScaleIfRequired())
            {
                return false;
            }
            if (AxisDisplay != null && Parent != null && Parent.ParentControl != null)
            {
                bool sizeChanged;
                using (Graphics graphics = Parent.ParentControl.CreateGraphics())
                {
                    AxisSizes sizes = AxisDisplay.GetSize(graphics, Parent.GraphRectangle, Parent.ParentControl.WhatToDraw);
                    if (Horizontal)
                    {
                        sizeChanged = !FloatRange.AreValuesEqual(sizes.AxisSize.Height, DisplayObject.Location.Height);
                    }
                    else
                    {
                        sizeChanged = !FloatRange.AreValuesEqual(sizes.AxisSize.Width, DisplayObject.Location.Width);
                    }
                }
                return sizeChanged;
            }
            return false;
        }

        /// <summary>
        /// Absolute scale labels are shown between bars, "Speed" becoming "|Speed|"; empty text
        /// stays empty.
        /// </summary>
        private string AddAbsolute(string text)
        {
            CheckParameter.ForNull(text, null);
            if (text.Length > 0 && AbsoluteScale)
            {
                return "|" + text + "|";
            }
            return text;
        }

        /// <summary>
        /// The colour selector goes before the placeholder; log axes labelled by log index wrap the
        /// placeholder in the log prefix and terminator resources.
        /// </summary>
        private string GetLabelFormat(int colorIndex)
        {
            if (!AlreadyDisposed)
            {
                if (LogScale && _tickMarkPresentation.LogLabelStyle == LogTickLabelStyle.DisplayLogIndex)
                {
                    return GetLogLabelFormat(colorIndex);
                }
            }
            return RichTextHandler.MakeColorSelectorString(colorIndex) + LabelPlaceHolder;
        }

        private string GetLogLabelFormat(int colorIndex)
        {
            StringBuilder format = new StringBuilder();
            format.Append(RichTextHandler.MakeColorSelectorString(colorIndex));
            format.Append(Resources.AxisLabel_Log);
            format.Append(LabelPlaceHolder);
            format.Append(Resources.AxisLabel_Terminator);
            return format.ToString();
        }

        /// <summary>
        /// Values are folded for absolute scale and must be positive after that; zero, negatives,
        /// NaN and infinities become NaN.
        /// </summary>
        private void DisplayValueToDisplayPositionLog(double[] displayValues, int count)
        {
            float displayOffset;
            double scaleMin, multiplier;
            bool absoluteScale = AbsoluteScale;
            GetValueConversionParameters(out scaleMin, out multiplier, out displayOffset);
            for (int index = 0; index < count; index++)
            {
                double value = displayValues[index];
                if (!double.IsNaN(value) && !double.IsInfinity(value))
                {
                    if (absoluteScale)
                    {
                        value = Math.Abs(value);
                    }
                    if (value > 0d)
                    {
                        value = Log(value);
                        displayValues[index] = displayOffset + multiplier * (value - scaleMin);
                    }
                    else
                    {
                        displayValues[index] = double.NaN;
                    }
                }
                else
                {
                    displayValues[index] = double.NaN;
                }
            }
        }

        /// <summary>
        /// Same loop without the log step: position = offset + multiplier × (value - min).
        /// </summary>
        private void DisplayValueToDisplayPositionNotLog(double[] displayValues, int count)
        {
            float displayOffset;
            double scaleMin, multiplier;
            bool absoluteScale = AbsoluteScale;
            GetValueConversionParameters(out scaleMin, out multiplier, out displayOffset);
            for (int index = 0; index < count; index++)
            {
                double value = displayValues[index];
                if (!double.IsNaN(value) && !double.IsInfinity(value))
                {
                    if (absoluteScale)
                    {
                        value = Math.Abs(value);
                    }
                    displayValues[index] = displayOffset + multiplier * (value - scaleMin);
                }
                else
                {
                    displayValues[index] = double.NaN;
                }
            }
        }

        /// <summary>
        /// Precomputes offset, multiplier and minimum for the batch loops. Example: horizontal,
        /// Left 50, Width 200, range 100 give a multiplier of 2, so 25 over a min of 0 maps to 100.
        /// Inverted horizontal and non-inverted vertical axes use a negative multiplier from Right
        /// or Bottom. A zero range keeps multiplier 1, and after dispose the mapping is the
        /// identity.
        /// </summary>
        private void GetValueConversionParameters(out double scaleMin, out double multiplier, out float displayOffset)
        {
            multiplier = 1d;
            displayOffset = 0f;
            scaleMin = 0d;
            if (!AlreadyDisposed)
            {
                double cachedRange = _scaling.CalculatedScaling.CachedRange;
                scaleMin = _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes);
                if (Horizontal)
                {
                    if (InvertedScale)
                    {
                        displayOffset = DisplayObject.Location.Right;
                        if (!DoubleRange.IsValueZero(cachedRange))
                        {
                            multiplier = -DisplayObject.Location.Width / cachedRange;
                        }
                    }
                    else
                    {
                        displayOffset = DisplayObject.Location.Left;
                        if (!DoubleRange.IsValueZero(cachedRange))
                        {
                            multiplier = DisplayObject.Location.Width / cachedRange;
                        }
                    }
                }
                else
                {
                    if (InvertedScale)
                    {
                        displayOffset = DisplayObject.Location.Top;
                        if (!DoubleRange.IsValueZero(cachedRange))
                        {
                            multiplier = DisplayObject.Location.Height / cachedRange;
                        }
                    }
                    else
                    {
                        displayOffset = DisplayObject.Location.Bottom;
                        if (!DoubleRange.IsValueZero(cachedRange))
                        {
                            multiplier = -DisplayObject.Location.Height / cachedRange;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// None and Through are left as they are; any other style becomes Outside for an outer axis
        /// and Inside for an inner one.
        /// </summary>
        private void ReplaceTickMarkStyle(AxisPosition newAxisPosition)
        {
            if (!AlreadyDisposed)
            {
                if (_tickMarkPresentation.Style != TickMarkStyle.None && _tickMarkPresentation.Style != TickMarkStyle.Through)
                {
                    _tickMarkPresentation.Style = newAxisPosition == AxisPosition.Outer ? TickMarkStyle.Outside : TickMarkStyle.Inside;
                }
            }
        }

        private void OnScaleTypeChanged()
        {
            if (!AlreadyDisposed)
            {
                EventHandler<AxisScaleTypeEventArgs> handler = ScaleTypeChanged;
                if (handler != null)
                {
                    handler(this, new AxisScaleTypeEventArgs(_scaling.ScaleType, LogBase));
                }
            }
        }

        /// <summary>
        /// Resets units, format and precision without notification; the caller rebuilds the
        /// override list.
        /// </summary>
        private void ClearOverrides()
        {
            _overriddenUnits = null;
            _tickDisplayNumberFormat = DefaultNumberFormat;
            _tickDisplayPrecision = DefaultPrecision;
        }

        private void AxisSettingsChanged(object sender, LocalAxisEventArgs e)
        {
            OnAxisSettingsChanged(e.Action, e.PartChanged, e.Command);
        }

        private void TickPresentationSettingsChanged(object sender, LocalAxisEventArgs e)
        {
            OnAxisSettingsChanged(e.Action, e.PartChanged, e.Command);
        }

        /// <summary>
        /// The action runs first, then the changed part decides what else happens. A label change
        /// redraws, or repositions if the axis size changed; a grid change copies to other axes
        /// unless events are off; a tick presentation change raises the action event only on the
        /// first X axis. With a command and events on, the parent records the action, then it hears
        /// which parts to store, and properties are refreshed in every case.
        /// </summary>
        private void OnAxisSettingsChanged(AxisAction action, AxisPartChanged partChanged, GraphCommand command)
        {
            bool raiseAction = true;
            OnAxisSettingsChanged(action);
            GraphPartsToStore partsToStore = GraphPartsToStore.None;
            switch (partChanged)
            {
                case AxisPartChanged.AxisLabel:
                    if (!SizeChanged())
                    {
                        Redraw();
                    }
                    else
                    {
                        ForceReposition();
                    }
                    partsToStore = GraphPartsToStore.Presentation;
                    break;
                case AxisPartChanged.GridSettings:
                    if (!_disableEvents)
                    {
                        MatchAllGridPresentationToThis();
                    }
                    partsToStore = GraphPartsToStore.Presentation;
                    break;
                case AxisPartChanged.TickPresentation:
                    raiseAction = Horizontal && Index == 0;
                    partsToStore = GraphPartsToStore.Presentation;
                    break;
                case AxisPartChanged.Presentation:
                    partsToStore = GraphPartsToStore.Presentation;
                    break;
                case AxisPartChanged.ValueOverrides:
                case AxisPartChanged.Scaling:
                    partsToStore = GraphPartsToStore.AxisScaling;
                    break;
            }
            if (Parent != null && !_disableEvents && raiseAction && command != null)
            {
                Parent.OnActionOccurred(new GraphCommandEventArgs(command));
            }
            if (Parent != null && !_disableEvents)
            {
                Parent.OnAxisSettingsChanged(this, partsToStore);
            }
            OnPropertiesChanged();
        }

        /// <summary>
        /// None does nothing; Reposition also clears the display's cache, creating the display
        /// first if needed.
        /// </summary>
        private void OnAxisSettingsChanged(AxisAction action)
        {
            switch (action)
            {
                case AxisAction.Redraw:
                    Redraw();
                    break;
                case AxisAction.RedrawAll:
                    Invalidate(ForceUpdate.No);
                    break;
                case AxisAction.Rescale:
                    ForceRescale();
                    break;
                case AxisAction.Reposition:
                    ForceReposition();
                    AxisDisplay.ClearCache();
                    break;
            }
        }

        /// <summary>
        /// The parent rescales every axis, not only this one; without a parent nothing happens.
        /// </summary>
        private void ForceRescale()
        {
            if (Parent != null)
            {
                Parent.RescaleAllAxes();
            }
        }

        /// <summary>
        /// Events are off on each other axis while its setters run, so its grid change neither
        /// notifies its parent nor copies settings back to this axis; afterwards they are turned on
        /// again rather than restored.
        /// </summary>
        private void MatchAllGridPresentationToThis()
        {
            if (Parent != null)
            {
                IAxisCollection allAxes = Parent.AllAxes;
                foreach (IAxis axis in allAxes)
                {
                    AxisDefinition otherAxis = axis as AxisDefinition;
                    if (otherAxis != null && !ReferenceEquals(otherAxis, this))
                    {
                        otherAxis.DisableEvents = true;
                        try
                        {
                            otherAxis.GridColor = GridColor;
                            otherAxis.GridLineStyle = GridLineStyle;
                            otherAxis.GridWidth = GridWidth;
                        }
                        finally
                        {
                            otherAxis.DisableEvents = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs a parent. Redraw is suspended while one scale property toggles, each through its
        /// own undoable setter, and the axis is then marked for rescale; the finally block resumes
        /// redraw even on failure.
        /// </summary>
        private void ChangeScaleType(string command)
        {
            try
            {
                Parent.SuspendRedraw();
                switch (command)
                {
                    case "GraphAxisLog":
                        LogScale = !LogScale;
                        break;
                    case "GraphAxisAbsolute":
                        AbsoluteScale = !AbsoluteScale;
                        break;
                    case "GraphAxisInvert":
                        InvertedScale = !InvertedScale;
                        break;
                }
                Rescale();
            }
            finally
            {
                Parent.ResumeRedraw();
            }
        }

        /// <summary>
        /// Stores a memento of the grid only, so undo restores grid settings through
        /// LoadGridMemento.
        /// </summary>
        private AxisCommand StartChangeGridSettings([Localizable(false)] string propertyName)
        {
            AxisCommand command = new AxisCommand(this, GraphAction.GridSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName));
            command.StoreMementoPrevious(_grid, null);
            return command;
        }

        /// <summary>
        /// Action None: grid changes rely only on the GridSettings handling in
        /// OnAxisSettingsChanged, which is skipped while events are off.
        /// </summary>
        private void CompleteChangeGridSettings(AxisCommand command)
        {
            CheckParameter.ForNull(command, "command");
            command.StoreMementoNew(_grid, null);
            if (!_disableEvents)
            {
                OnAxisSettingsChanged(AxisAction.None, AxisPartChanged.GridSettings, command);
            }
        }

        private void CompleteChangeAxisSettings(AxisAction action, AxisPartChanged partsChanged, AxisCommand command)
        {
            CheckParameter.ForNull(command, "command");
            command.StoreMementoNew(this, null);
            OnAxisSettingsChanged(action, partsChanged, command);
        }

        /// <summary>
        /// Converts with the variable as given, to display units and then axis units; null gives
        /// NaN.
        /// </summary>
        private double BaseValueToAxisValue(double value, IVariableDisplay variable)
        {
            if (variable != null)
            {
                double displayValue = variable.ConvertToDisplay(value, _preferences, null);
                return DisplayValueToAxisValue(displayValue, variable);
            }
            return double.NaN;
        }

        /// <summary>
        /// Reverses the axis step, then converts from display to base units; NaN or infinite input
        /// gives NaN.
        /// </summary>
        private double AxisValueToBaseValue(double value, IVariableDisplay variable)
        {
            if (variable != null && !double.IsNaN(value) && !double.IsInfinity(value))
            {
                double baseValue = AxisValueToDisplayValue(value, variable);
                baseValue = variable.ConvertFromDisplay(baseValue, _preferences, null);
                return baseValue;
            }
            return double.NaN;
        }

        /// <summary>
        /// Folds for absolute scale, takes the log, then flips the sign for inversion: with base-10
        /// logs, absolute and inverted, -100 becomes 100, then 2, then -2. Values IsValidValue
        /// rejects give NaN.
        /// </summary>
        private double DisplayValueToAxisValue(double value, IVariableDisplay variable)
        {
            if (variable != null)
            {
                double axisValue = value;
                if (AbsoluteScale && !double.IsNaN(axisValue) && !double.IsInfinity(axisValue))
                {
                    axisValue = Math.Abs(axisValue);
                }
                if (IsValidValue(axisValue))
                {
                    if (LogScale)
                    {
                        axisValue = Log(axisValue);
                    }
                    if (InvertedScale)
                    {
                        axisValue = -axisValue;
                    }
                }
                else
                {
                    axisValue = double.NaN;
                }
                return axisValue;
            }
            return double.NaN;
        }

        /// <summary>
        /// Undoes the sign flip, then the log; absolute folding cannot be undone and is left as is.
        /// </summary>
        private double AxisValueToDisplayValue(double value, IVariableDisplay variable)
        {
            if (variable != null && !double.IsNaN(value) && !double.IsInfinity(value))
            {
                double displayValue = value;
                if (InvertedScale)
                {
                    displayValue = -displayValue;
                }
                if (LogScale)
                {
                    displayValue = Antilog(displayValue);
                }
                return displayValue;
            }
            return double.NaN;
        }

        /// <summary>
        /// Only VariableWithOverride entries are matched, and the first with the id wins; null when
        /// none matches.
        /// </summary>
        private IVariableDisplay FindVariableWithOverride(Guid variableId)
        {
            IVariableDisplay found = null;
            foreach (IVariableWithOverride variable in _variablesWithOverride)
            {
                VariableWithOverride variableWithOverride = variable as VariableWithOverride;
                if (variableWithOverride != null)
                {
                    if (variableWithOverride.Id == variableId)
                    {
                        found = variableWithOverride;
                        break;
                    }
                }
            }
            return found;
        }

        [Browsable(false)]
        public string FontName
        {
            get
            {
                FontSettings settings = GetActiveFontSettings();
                return settings != null ? settings.FontName : string.Empty;
            }
        }

        /// <summary>
        /// Sizes are whole numbers here, so 9.5 reads as 9. The setter copies the active settings
        /// with the new size into the label font, the tick font, or both when SizeAllParts is on;
        /// in that case both parts also take the active font's other settings.
        /// </summary>
        [Browsable(false)]
        public int FontSize
        {
            get
            {
                FontSettings settings = GetActiveFontSettings();
                if (settings != null)
                {
                    return (int)settings.Size;
                }
                return 0;
            }
            set
            {
                FontSettings settings = GetActiveFontSettings();
                if (settings != null)
                {
                    FontSettings newSettings = new FontSettings(settings) { Size = value };
                    if (SizeAllParts || AxisDisplay.IsLabelSelected)
                    {
                        AxesCommonSettings.LabelFont = newSettings;
                    }
                    if (SizeAllParts || !AxisDisplay.IsLabelSelected)
                    {
                        AxesCommonSettings.MajorTickFont = newSettings;
                    }
                }
            }
        }

        /// <summary>
        /// The style is reduced to one the family supports and written to whichever font is active.
        /// </summary>
        public void ChangeFontName(FontFamily fontFamily, bool keepSymbolFonts)
        {
            FontSettings settings = GetActiveFontSettings();
            if (settings != null)
            {
                FontStyle style = FontHandler.GetSupportedStyle(fontFamily, settings.Style);
                FontSettings newSettings = new FontSettings(settings) { FontName = fontFamily.Name, Style = style };
                if (AxisDisplay.IsLabelSelected)
                {
                    AxesCommonSettings.LabelFont = newSettings;
                }
                else
                {
                    AxesCommonSettings.MajorTickFont = newSettings;
                }
            }
        }

        [Browsable(false)]
        public bool InitializingFontComboBox { get; set; }

        /// <summary>
        /// Goes through the FontSize setter so SizeAllParts is respected; DecreaseFontSize does the
        /// same.
        /// </summary>
        private void IncreaseFontSize()
        {
            FontSettings settings = GetActiveFontSettings();
            if (settings != null)
            {
                int size = (int)settings.Size;
                FontSize = FontHandler.IncreaseFontSize(size);
            }
        }

        private void DecreaseFontSize()
        {
            FontSettings settings = GetActiveFontSettings();
            if (settings != null)
            {
                int size = (int)settings.Size;
                FontSize = FontHandler.DecreaseFontSize(size);
            }
        }

        /// <summary>
        /// Writes to the label font when the label is selected, otherwise to the major tick font.
        /// </summary>
        public void UpdateActiveFontSettings(FontSettings newSettings)
        {
            if (AxisDisplay.IsLabelSelected)
            {
                AxesCommonSettings.LabelFont = newSettings;
            }
            else
            {
                AxesCommonSettings.MajorTickFont = newSettings;
            }
        }

        public static string MakeAxisFailureString(string message)
        {
            return string.Format(Resources.AxisFailure, message);
        }

        /// <summary>
        /// Any earlier dual scaling is reset first; a new one and its point range are built only
        /// when the override list holds more than one variable.
        /// </summary>
        private void CalculateAlternativeScale()
        {
            if (_alternativeScaling != null)
            {
                _alternativeScaling.ResetScaling();
            }
            if (!AlreadyDisposed && _variablesWithOverride.Count > 1)
            {
                PointRangeAcrossZones pointRange;
                _alternativeScaling = DualXAxisScaling.CalculateAlternativeScale(this, out pointRange);
                AlternativeScalingPointRange = pointRange;
            }
        }
    }
}
