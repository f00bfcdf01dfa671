using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using CalroVex.Common.GraphAxisConvert;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils.PropertyHandling;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.General.FastSerialization;

using Properties = CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    ///     Contains the settings for a graph axis. This includes multiple variables
    /// that are displayed by different scales on possibly different axes.
    /// </summary>
    /// <remarks>
    /// Need to be able to convert between this and new universal axis - IAnalyseableViewAxis
    /// </remarks>
    public partial class AxisDefinition : GraphBaseObject, IAxis, IAnalyseableViewAxis, IGridSettings
    {
        /// <summary>
        /// Overridden units.
        /// This can be altered to change the displayed units for the selected variable on this axis.
        /// </summary>
        [Browsable(false)]
        public AlternativeUnit OverriddenUnits
        {
            get => _overriddenUnits;
            set
            {
                // Setting the same unit again does nothing, so no rescale or parent notification
                // follows.
                if (_overriddenUnits != value)
                {
                    _overriddenUnits = value;
                    // The variable override is rebuilt before the rescale event, so listeners see
                    // the new units.
                    MakeVariableOverride();
                    OnAxisSettingsChanged(AxisAction.Rescale, AxisPartChanged.AxisLabel);

                    // Update axes mixed indicator after unit change
                    Parent?.OnAxisUnitsOverrideChanged(this);
                }
            }
        }

        /// <summary>
        /// Determines where the labels are placed.
        /// </summary>
        [Browsable(false)]
        public TickLabelLocation LabelLocation
        {
            get => _labelLocation;
            protected set
            {
                // Only values between LeftOrBottom and RightOrTop, as ordered in the enum, are
                // accepted.
                if ((value < TickLabelLocation.LeftOrBottom) || (value > TickLabelLocation.RightOrTop))
                {
                    string message = MakeAxisFailureString("Invalid label location");
                    throw new ArgumentOutOfRangeException("value", value, message);
                }

                _labelLocation = value;
            }
        }

        /// <summary>
        ///     Returns an Axis Variables Wrapper that wraps the variables collection
        /// so dynamic calls can be made into the axis that are not present on a normal
        /// collection like collection is asked to convert a variable or the variables are
        /// asked to count themselves.
        /// </summary>
        [Browsable(false)]
        public AxisVariablesWrapper AxisVariables => new AxisVariablesWrapper(this);

        /// <summary>
        /// When the graph is in the middle of some operation, it may need to
        /// delay events to external parents or subscribers until the operation
        /// is complete. Setting this to true tells the axis to stop firing events
        /// and enables an external caller to call Axis.OnSettingsChanged()
        /// and have a single event fired at the end of an operation.
        /// </summary>
        [Browsable(false)]
        public bool DisableEvents
        {
            get => _disableEvents;
            set => _disableEvents = value;
        }

        /// <summary>
        /// Keeps track of whether the axis is currently zoomed in or out or neither.
        /// </summary>
        [Browsable(false)]
        public bool Zoomed
        {
            get => _zoomed;
            set => _zoomed = value;
        }

        /// <summary>
        /// Indicates whether the properties should be displayed when this object is hidden.
        /// Axes should always be displayed if the Scaling is Manual.
        /// </summary>
        [Browsable(false)]
        public override bool ShowPropertiesIfHidden => true;

        /// <summary>
        /// Used by RibbonSupport to disable auto-updating of variables on this axis
        /// when selecting properties related to axes through the button interface.
        /// There are ~ 35 axis-related buttons that change the value of axes properties,
        /// each calling GraphProperties.SetValueForGroup which calls Graph.OnPropertyValueChanged
        /// and Axis.OnSettingsChanged could both update all of the axis variables, which are already
        /// known to be valid.
        /// </summary>
        [Browsable(false)]
        public bool IgnoreVariablesChanged
        {
            get => _ignoreVariablesChanged;
            set => _ignoreVariablesChanged = value;
        }

        /// <summary>
        /// The first variable displayed on this axis with the first variable'a override (which may be null,
        /// in which case the preferences' overrides will be used).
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

                return new VariableWrapper(variable, Preferences, null);
            }
        }

        /// <summary>
        /// The first variable displayed on this axis.
        /// </summary>
        [Browsable(false)]
        public IVariableDisplay FirstDisplayVariable
        {
            get
            {
                CheckParameter.ForNull(_variablesWithOverride);

                // With an empty variable list the first variable is null instead of an exception.
                if (_variablesWithOverride.Count > 0)
                {
                    return _variablesWithOverride[0] as IVariableDisplay;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns true if the first variable on this axis is formatted for date/time output.
        /// </summary>
        [Browsable(false)]
        public bool IsDateTimeDisplayed
        {
            get
            {
                bool isDateTimeDisplayed = false;

                CheckParameter.ForNull(_variablesWithOverride);

                if (_variablesWithOverride.Count > 0)
                {
                    var variableOverride = _variablesWithOverride[0] as IVariableSettings;

                    if (variableOverride != null)
                    {
                        // No override collection is passed, so only the preferences decide the
                        // output style.
                        VariableOverrideCollection overrides = null;

                        CheckParameter.ForNull(_preferences);

                        DoubleFormatter.DoubleFormat doubleFormat = variableOverride.GetOutputStyle(_preferences, overrides);

                        // Only these formats count as date/time; all other formats, and an axis
                        // with no variables, report false. The day-month-year and plain date
                        // forms share these two values (Date, DateTime).
                        switch (doubleFormat)
                        {
                            case DoubleFormatter.DoubleFormat.DateMonthDayYearBracketed:
                            case DoubleFormatter.DoubleFormat.DateMonthDayYear24HourBracketed:
                                isDateTimeDisplayed = true;
                                break;
                        }
                    }
                }

                return isDateTimeDisplayed;
            }
        }

        #region Serialization

        /// <summary>
        /// Gets the axis version.
        /// !!NOTE!!
        /// This must be updated when ever a new version of the file format is released.
        /// </summary>
        [Browsable(false)]
        public byte Version => 3;

        /// <summary>
        ///  Identify this type of object.
        /// </summary>
        [Browsable(false)]
        public short ObjectTypeId => 8706;

        #endregion

        #region IGridSettings implementation

        /// <summary>
        ///     A friendly name for this type.
        /// </summary>
        [Browsable(false)]
        public override string ObjectName => string.Format(Properties.Resources.AxisName, AxisName);

        /// <summary>
        ///  Exposes GridSettings.AnyGridlines.
        /// </summary>
        [Browsable(false)]
        public bool AnyGridlines
        {
            get
            {
                CheckParameter.ForNull(_grid);
                return _grid.AnyGridlines;
            }
        }

        /// <summary>
        ///  Exposes GridSettings.GridPen.
        /// </summary>
        [Browsable(false)]
        public Pen GridPen
        {
            get
            {
                CheckParameter.ForNull(_grid);
                return _grid.GridPen;
            }
        }

        /// <summary>
        ///  Exposes GridSettings.GridStyle.
        /// </summary>

        [Browsable(false)]
        public GridStyles GridStyle
        {
            get
            {
                CheckParameter.ForNull(_grid);
                return _grid.GridStyle;
            }
            set
            {
                CheckParameter.ForNull(_grid);

                if (_grid.GridStyle != value)
                {
                    // The change is recorded as a command around the grid edit. GridColor and
                    // GridColorProperty use the same command name, so both routes look the same to
                    // undo.
                    var command = StartChangeGridSettings("Axis_GridStyle");

                    _grid.GridStyle = value;

                    CompleteChangeGridSettings(command);
                }
            }
        }

        /// <summary>
        ///     Determines what appearance to use for the grid lines.
        /// </summary>
        [PropertyOrder(42)]
        [LocalizedCategory(nameof(Properties.Resources.Axis_GridAllAxes_Category), CategoryOrder = 4)]
        [DefaultValue(1)]
        [Editor(typeof(LineWidthEditor), typeof(UITypeEditor))]
        public int GridWidth
        {
            get
            {
                CheckParameter.ForNull(_grid);
                return _grid.GridWidth;
            }
            set
            {
                CheckParameter.ForNull(_grid);

                if (_grid.GridWidth != value)
                {
                    var command = StartChangeGridSettings(nameof(GridWidth));

                    _grid.GridWidth = value;

                    CompleteChangeGridSettings(command);
                }
            }
        }

        /// <summary>
        ///     Indicates whether or not to draw a line for each major tick along the
        /// axis.
        /// </summary>
        [PropertyOrder(30)]
        [LocalizedCategory(nameof(Properties.Resources.Axis_Grid_Category), CategoryOrder = 3)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        [DefaultValue(false)]
        public bool MajorGridLine
        {
            get
            {
                CheckParameter.ForNull(_grid);
                return _grid.MajorGridLine;
            }
            set
            {
                CheckParameter.ForNull(_grid);

                if (_grid.MajorGridLine != value)
                {
                    var command = StartChangeGridSettings(nameof(MajorGridLine));

                    _grid.MajorGridLine = value;

                    CompleteChangeGridSettings(command);
                }
            }
        }

        /// <summary>
        ///     Indicates whether or not to draw a line for each minor tick along the
        /// axis.
        /// </summary>
        [PropertyOrder(31)]
        [LocalizedCategory(nameof(Properties.Resources.Axis_Grid_Category), CategoryOrder = 3)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        [DefaultValue(false)]
        public bool MinorGridLine
        {
            get
            {
                CheckParameter.ForNull(_grid);
                return _grid.MinorGridLine;
            }
            set
            {
                CheckParameter.ForNull(_grid);

                if (_grid.MinorGridLine != value)
                {
                    var command = StartChangeGridSettings(nameof(MinorGridLine));

                    _grid.MinorGridLine = value;

                    CompleteChangeGridSettings(command);
                }
            }
        }

        /// <summary>
        ///     Indicates whether or not to draw the zero line (if zero is visible
        /// on the axis).
        /// </summary>
        [PropertyOrder(32)]
        [LocalizedCategory(nameof(Properties.Resources.Axis_Grid_Category), CategoryOrder = 3)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        [DefaultValue(false)]
        public bool ZeroGridLine
        {
            get
            {
                CheckParameter.ForNull(_grid);
                return _grid.ZeroGridLine;
            }
            set
            {
                CheckParameter.ForNull(_grid);

                if (_grid.ZeroGridLine != value)
                {
                    var command = StartChangeGridSettings(nameof(ZeroGridLine));

                    _grid.ZeroGridLine = value;

                    CompleteChangeGridSettings(command);
                }
            }
        }

        /// <summary>
        ///     Indicates the color of the grid lines.
        /// </summary>
        [Browsable(false)]
        public Color GridColor
        {
            get
            {
                CheckParameter.ForNull(_grid);
                return _grid.GridColor;
            }

            set
            {
                CheckParameter.ForNull(_grid);

                if (_grid.GridColor != value)
                {
                    var command = StartChangeGridSettings(nameof(GridColorProperty));

                    _grid.GridColor = value;

                    CompleteChangeGridSettings(command);
                }
            }
        }

        /// <summary>
        /// A wrapper class for Color that allows for proper display in the properties grid.
        /// </summary>
        [PropertyOrder(40)]
        [LocalizedCategory(nameof(Properties.Resources.Axis_GridAllAxes_Category), CategoryOrder = 4)]
        public TAColorProperty GridColorProperty
        {
            get
            {
                CheckParameter.ForNull(_grid);
                return new TAColorProperty(_grid.GridColor);
            }
            set
            {
                CheckParameter.ForNull(_grid);
                CheckParameter.ForNull(value);

                // Equal colours skip the command, so setting a colour again leaves no undo entry.
                if (_grid.GridColor != value.Color)
                {
                    var command = StartChangeGridSettings(nameof(GridColorProperty));

                    _grid.GridColor = value.Color;

                    CompleteChangeGridSettings(command);
                }
            }
        }

        /// <summary>
        /// Determines what appearance to use for the grid lines.
        /// </summary>
        [PropertyOrder(41)]
        [LocalizedCategory(nameof(Properties.Resources.Axis_GridAllAxes_Category), CategoryOrder = 4)]
        [DefaultValue(GraphLineStyle.Solid)]
        [Editor(typeof(CommonComponents.Graph.Curves.LineStyleEditor), typeof(UITypeEditor))]
        public GraphLineStyle GridLineStyle
        {
            get
            {
                CheckParameter.ForNull(_grid);
                return _grid.GridLineStyle;
            }
            set
            {
                CheckParameter.ForNull(_grid);

                if (_grid.GridLineStyle != value)
                {
                    var command = StartChangeGridSettings(nameof(GridLineStyle));

                    _grid.GridLineStyle = value;

                    CompleteChangeGridSettings(command);
                }
            }
        }

        #endregion

        /// <summary>
        /// The maximum scaled value for this axis in baseline units (not UI units).
        /// </summary>
        public double ScalingMaxBaseUnits => Scaling.ScalingMaxBaseUnits;

        /// <summary>
        ///  The minimum scaled value for this axis in baseline units (not UI units).
        /// </summary>
        public double ScalingMinBaseUnits => Scaling.ScalingMinBaseUnits;

        #region IGraphObject

        /// <summary>
        /// Callback for the part of the graph where this is drawn.
        /// </summary>
        [Browsable(false)]
        public override GraphObjectType ObjectType => GraphObjectType.Axis;

        [Browsable(false)]
        public override DrawingPart ObjectDrawingPart => DrawingPart.Axes;

        /// <summary>
        /// Verbose, searchable name of this type.
        /// </summary>
        [Browsable(false)]
        public override string MenuName => _axisDisplay.IsLabelSelected ? @"GraphTabAxisLabel" : @"GraphTabAxis";

        #endregion // IGraphObject

        #region IAxis

        /// <summary>
        /// Determines how tic marks are placed.
        /// </summary>
        [Browsable(false)]
        public ITickPresentation TickMarkPresentation => _tickMarkPresentation;

        /// <summary>
        /// Determines how tick mark values are calculated.
        /// </summary>
        [Browsable(false)]
        public ITickCalculation TickMarkCalculation => _tickMarkCalculation;

        /// <summary>
        /// An axis label override.
        /// </summary>
        [Browsable(false)]
        public string LabelOverride
        {
            get => _labelOverride;
            set => _labelOverride = value;
        }
        #endregion

        /// <summary>
        /// Gets/sets the base AxesCommon settings (not including user modifications)
        /// </summary>
        [Browsable(false)]
        public AxesCommonSettings AxesCommonSettings { get; set; }

        /// <summary>
        /// Gets/sets the loaded AxesCommon settings, including user modifications.
        /// </summary>
        [Browsable(false)]
        public AxesCommonSettings LoadedAxesCommonSettings { get; set; }

        /// <summary>
        ///  The name to display for the axis label.
        /// </summary>
        [Browsable(false)]
        public string AxisLabelText
        {
            get => _labelOverride;

            set
            {
                string trimmedValue = null;
                if (value != null)
                {
                    trimmedValue = value.Trim();
                }
                // An update happens when a non-blank label is set over none, when a label is
                // cleared or set blank, or when the text differs. A blank or whitespace value
                // clears the override to null. A non-blank value is stored untrimmed, though the
                // trimmed copy decides blankness.
                if ((_labelOverride == null && !string.IsNullOrEmpty(trimmedValue)) ||
                    (_labelOverride != null && (string.IsNullOrEmpty(trimmedValue) || _labelOverride != value)))
                {
                    var command = StartChangeAxisSettings(nameof(AxisLabelText));

                    // The untrimmed value is kept, so leading and trailing spaces survive in the
                    // stored label.
                    _labelOverride = string.IsNullOrEmpty(trimmedValue) ? null : value;

                    CompleteChangeAxisSettings(AxisAction.Reposition, AxisPartChanged.AxisLabel, command);
                }
            }
        }

        /// <summary>
        /// Indicates whether this axis is currently selected.
        /// </summary>
        [Browsable(false)]
        public bool IsActiveAxis
        {
            get
            {
                CheckParameter.ForNull(Parent);

                // A horizontal axis is compared with the parent's active X axis, and a vertical
                // one with its active Y axis.
                return Horizontal ? this == Parent.ActiveXAxis : this == Parent.ActiveYAxis;
            }
        }

        /// <summary>
        /// Indicates whether this axis' label has been selected.
        /// </summary>
        [Browsable(false)]
        public bool IsLabelSelected => AxisDisplay.IsLabelSelected;

        /// <summary>
        /// Returns the color corresponding to the selected label.
        /// </summary>
        [Browsable(false)]
        public Color SelectedLabelColor
        {
            get
            {
                Color returnColor = Color.Transparent;
                // Transparent means no label is selected.
                if (IsLabelSelected)
                {
                    returnColor = AxisDisplay.GetAxisLabelColor(AxisDisplay.SelectedLabelIndex);
                }

                return returnColor;
            }
        }

        /// <summary>
        /// Indicates whether an override has been provided for the label.
        /// </summary>
        [Browsable(false)]
        public bool IsLabelOverridden => !string.IsNullOrEmpty(LabelOverride);

        /// <summary>
        /// Indicates which label has been selected.
        /// </summary>
        [Browsable(false)]
        public int SelectedLabelIndex => AxisDisplay.SelectedLabelIndex;

        /// <summary>
        /// Contains the AxisDIsplayObject downcasted to AxisDisplay.
        /// </summary>
        [Browsable(false)]
        private AxisDisplay AxisDisplay => DisplayObject as AxisDisplay;

        /// <summary>
        /// Flag indicating that this axis has already been disposed and needs to be removed from the graph.
        /// </summary>
        [Browsable(false)]
        public bool AlreadyDisposed { get; private set; } = false;

        /// <summary>
        /// Maximum height that is being used in drawing our of the axes labels.
        /// </summary>
        [Browsable(false)]
        public float MaxLabelHeight => AxisDisplay.MaxLabelHeight;

        /// <summary>
        /// Flag that determines is X there is more than one alternative unit defined on the X axis?
        /// </summary>
        /// <remarks>Don't think you can have more than one variable displayed on a Y Axis..</remarks>
        [Browsable(false)]
        public bool IsDualXAxis => Horizontal && VariablesWithOverrideCount > 1;

        /// <summary>
        /// Returns the number of overrides that this axis has.
        /// </summary>
        [Browsable(false)]
        public int VariablesWithOverrideCount => _variablesWithOverride.Count;

        #region Public Methods

        /// <summary>
        /// Attaches the passed tickPresentation to this axis.
        /// </summary>
        /// <param name="tickPresentation">Tick presentation to attach to this object.</param>
        public void AttachTickPresentation(TickPresentation tickPresentation)
        {
            // Once disposed, the axis ignores new presentations and keeps the one it has.
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(tickPresentation);

                // The handler is unhooked from the old presentation before the swap, so the old
                // object no longer raises changes on this axis.
                _tickMarkPresentation.SettingsChanged -= TickPresentationSettingsChanged;
                _tickMarkPresentation = tickPresentation;
                _tickMarkPresentation.SettingsChanged += TickPresentationSettingsChanged;
            }
        }

        /// <summary>
        /// Returns the displayed variable by index.
        /// </summary>
        public IVariableDisplay GetDisplayedVariableWithOverride(int index)
        {
            // An index out of range gives null rather than throwing.
            if (index < 0 || index >= _variablesWithOverride.Count)
            {
                return null;
            }

            return _variablesWithOverride[index] as IVariableDisplay;
        }

        /// <summary>
        /// Returns true if any variable displayed on this axis has a unit type that uses the given preference.
        /// </summary>
        public bool UsingPreference(int preferenceKey)
        {
            bool usingPreference = false;

            CheckParameter.ForNull(_displayedVariables);

            // The loop runs over _displayedVariables but indexes into _variablesWithOverride;
            // indexes beyond the override list simply yield null.
            for (int index = 0; index < _displayedVariables.Count; index++)
            {
                IVariableDisplay displayVariable = GetDisplayedVariableWithOverride(index);
                var variableWithOverride = displayVariable as VariableWithOverride;
                Variable variable;

                // A wrapped variable is unwrapped to reach its unit type; a display item that is
                // neither form is skipped.
                if (variableWithOverride != null)
                {
                    variable = variableWithOverride.Variable as Variable;
                }
                else
                {
                    variable = displayVariable as Variable;
                }

                if (variable != null && variable.UnitType.UsesPreference(preferenceKey))
                {
                    usingPreference = true;
                    break;
                }
            }

            return usingPreference;
        }

        /// <summary>
        /// The DbRange for all variables displayed by this axis, ignoring units.
        /// </summary>
        public DoubleRange GetRange(ResultsMatrix resultsMatrix)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(Parent);
                CheckParameter.ForNull(Parent.Curves);
                CheckParameter.ForNull(_scaling);

                // A results matrix that is not on this graph yields an undefined range.
                IGraphResultsMatrix graphMatrix = Parent.Curves.Find(resultsMatrix);

                return graphMatrix != null ? GetRange(graphMatrix, _scaling.ScaleType) : DoubleRange.Undefined;
            }

            return DoubleRange.Undefined;
        }

        /// <summary>
        /// The DbRange for all variables displayed by this axis, ignoring units.
        /// </summary>
        public DoubleRange GetRange(IGraphResultsMatrix graphMatrix)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(Parent);
                CheckParameter.ForNull(Parent.Curves);
                CheckParameter.ForNull(_scaling);

                // A graph matrix counts only if its original results matrix is still among the
                // graph's curves.
                return Parent.Curves.Contains(graphMatrix.OriginalResultsMatrix) ?
                    GetRange(graphMatrix, _scaling.ScaleType) :
                    DoubleRange.Undefined;
            }

            return DoubleRange.Undefined;
        }

        /// <summary>
        /// Determines the axis size for layout.
        /// </summary>
        public AxisSizes GetSize(Graphics graphics, RectangleF graphRect, IGraphObjectsEnabled whatToDraw)
        {
            // Axes with no variables report an empty size even when whatToDraw asks for axes, so
            // they take up no layout space.
            if (!AnyVariablesDisplayed)
            {
                // axes are normally hidden when there are no variables displayed
                // ignore the whatToDraw flag so these are always hidden
                return new AxisSizes();
            }

            // The scale must be up to date before the display measures labels, since label sizes
            // depend on the tick values.
            CalculateScaleIfRequired();

            if (AxisDisplay != null)
            {
                return AxisDisplay.GetSize(graphics, graphRect, whatToDraw);
            }

            return new AxisSizes();
        }

        #region Flaggers

        /// <summary>
        /// Returns true if we need to redraw the axis label...
        /// </summary>
        public static bool GetDoDrawAxisLabel(IGraphObjectsEnabled whatToDraw)
        {
            // A null whatToDraw means draw everything. The same rule holds in the flaggers below.
            return whatToDraw == null || whatToDraw.Enabled(DrawingPart.AxisLabels);
        }

        /// <summary>
        /// Gets a flag indicating whether the Active Axes indicator should be drawn.
        /// </summary>
        /// <param name="whatToDraw"></param>
        /// <returns></returns>
        public static bool GetDoDrawActiveAxisIndicators(IGraphObjectsEnabled whatToDraw)
        {
            return whatToDraw == null || whatToDraw.Enabled(DrawingPart.ActiveAxes);
        }

        /// <summary>
        /// Returns true if you need to redraw the axis line, the axis labels, or the axis tic marks..
        /// </summary>
        public static bool GetDoDrawAxis(IGraphObjectsEnabled whatToDraw)
        {
            return whatToDraw == null || whatToDraw.Enabled(DrawingPart.Axes);
        }

        /// <summary>
        /// Returns true if you need to redraw the Symbol that uses the bitmap..
        /// This is special cased because some graphs (like Curve Measure) Do not need to draw this.
        /// </summary>
        public static bool GetDoDrawSymbolWithBitmap(IGraphObjectsEnabled whatToDraw)
        {
            return whatToDraw == null || whatToDraw.Enabled(DrawingPart.SymbolsUsingBitmap);
        }
        #endregion

        #endregion

        #region Scaling routines

        /// <summary>
        /// Recalculates the axis scaling.
        /// </summary>
        /// <returns></returns>
        public (bool scaled, bool scalingChanged) CalculateScale()
        {
            if (AlreadyDisposed)
            {
                return (false, false);
            }

            // An axis with no variables is treated as scaled with nothing changed and is not
            // flagged for another pass.
            if (!AnyVariablesDisplayed)
            {
                _recalculateScaleRequired = false;
                return (true, false);
            }

            CheckParameter.ForNull(_scaling);

            // The range comes from the data and cursors alone; manual limits are applied
            // afterwards by the scaling object.
            DoubleRange valueRange = RecalculateScale(_scaling.ScaleType);

            if (valueRange.Valid)
            {
                // In a manual scale the data range is not passed on, but it still must be valid
                // for the manual scale to be calculated at all.
                if (_scaling.IsManualScale)
                {
                    // Both calls get 1e-35 as their first argument. The last argument is true
                    // whenever the axis is zoomed or manually scaled.
                    _scaling.CalculateManualScale(1e-35, true, Zoomed || Scaling.IsManualScale);
                }
                else
                {
                    _scaling.CalculateAutomaticScale(valueRange, 1e-35, false, true, Zoomed || Scaling.IsManualScale);
                }

                CompleteScaleCalculation(valueRange);

                return (true, true);
            }
            else if (!valueRange.Valid && ScaleCalculated)
            {
                _scaling.ResetScaling();
                return (false, false);
            }
            else
            {
                // With no valid data and no scale yet, this counts as done, so it does not loop
                // recomputing until something marks the scale dirty again.
                _recalculateScaleRequired = false;
                return (true, false);
            }
        }

        private void CompleteScaleCalculation(DoubleRange valueRange)
        {
            // must call before calculating alternative scale
            RememberPointCounts();

            if (IsDualXAxis)
            {
                CalculateAlternativeScale();
            }

            CheckParameter.ForNull(Parent);
            // Parent is notified before the dirty flag is cleared, so a handler that asks for the
            // scale here still sees it as pending.
            Parent.OnScaleCalculated(this);

            _recalculateScaleRequired = false;
        }

        /// <summary>
        /// Called by owning graph when the scale need to be calculated.  If the
        /// calculation has already been done, the stored values are returned.  This
        /// method uses the scaling properties to determine how to calculate the
        /// scale.
        /// </summary>
        public (bool scaled, bool ScalingChanged) CalculateScaleIfRequired()
        {
            CheckParameter.ForNull(_displayedVariables);

            if (!AnyVariablesDisplayed)
            {
                return (true, false);
            }

            // The stored scale is reused only while it exists and nothing has marked it stale.
            if (ScaleCalculated && !_recalculateScaleRequired)
            {
                return (true, false);
            }

            return CalculateScale();
        }

        /// <summary>
        /// Fix the tic intervals after the ranges and ticks have been calculated.
        /// </summary>
        /// <param name="isManualScale"></param>
        /// <param name="scalingToUse"></param>
        public void FixTickIntervals(bool isManualScale, AxisScaling scalingToUse)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_tickMarkCalculation);
                CheckParameter.ForNull(scalingToUse);

                try
                {
                    // Tick events are held back while several tick properties are set together.
                    // The finally block turns them back on even if a step throws.
                    _tickMarkCalculation.DisableEvents = true;

                    // Tick intervals are adjusted only on linear axes; a log scale leaves the tick
                    // calculation unchanged.
                    if (!LogScale)
                    {

                        if (!isManualScale)
                        {
                            // Only use the auto ticks if we are an auto Scale...
                            CheckParameter.ForNull(scalingToUse.CalculatedScaling);

                            // Automatic scales copy the tick count and interval from the scaling
                            // result, and mark the count as explicitly specified.
                            _tickMarkCalculation.LinearTickIntervalCount = scalingToUse.CalculatedScaling.NumberOfTickIntervals;

                            _tickMarkCalculation.LinearTickInterval = scalingToUse.CalculatedScaling.TickInterval;
                            _tickMarkCalculation.LinearTickIntervalCountSpecified = true;
                        }
                        else
                        {
                            // Determine the subtick interval based on the ticks-per-majors stipulated by the user.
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
        /// Returns the range of all values associated with the specified pen pane.
        /// </summary>
        public DoubleRange GetRange(AxisScaleTypes scaleType)
        {
            DoubleRange valueRange = DoubleRange.Undefined;

            if (Parent == null)
            {
                return valueRange;
            }

            var CurvesColl = Parent.Curves as GraphCurvesCollection;

            if (CurvesColl != null)
            {
                // The ranges of all curve matrices are merged before any cursor is applied, so
                // each cursor margin is sized from the combined data span.
                foreach (IGraphResultsMatrix graphMatrix in CurvesColl)
                {
                    valueRange.Update(GetRange(graphMatrix, scaleType));
                }
            }

            var CursorsColl = Parent.Cursors as GraphCursors;
            if (CursorsColl != null)
            {
                // Also cycle thru all the cursors to see if they give a range that is out of the visible range
                // if they do update the range to include the value of the cursor
                foreach (GraphCursor gc in CursorsColl)
                {
                    CheckParameter.ForNull(gc);

                    // Cursors that opt out of scaling are skipped entirely, including their
                    // margin.
                    if (!gc.IncludeInScalingRange)
                    {
                        continue;
                    }

                    if (Horizontal)
                    {
                        // The mask keeps only the X and Y bits, so a cursor counts here only when
                        // it is X alone. A cursor with both X and Y bits set adds to neither axis.
                        if ((gc.CursorType & GraphCursorStyles.XAndY) == GraphCursorStyles.X &&
                            gc.XAxisIndex == Index)
                        {
                            valueRange = UpdateRangeFromCursorValue(valueRange, gc.CursorXPosition);
                        }
                    }
                    else
                    {
                        // This mirrors the horizontal case: only a Y-only cursor tied to this axis
                        // index widens a vertical axis.
                        if ((gc.CursorType & GraphCursorStyles.XAndY) == GraphCursorStyles.Y &&
                            gc.YAxisIndex == Index)
                        {
                            valueRange = UpdateRangeFromCursorValue(valueRange, gc.CursorYPosition);
                        }
                    }
                }
            }

            return valueRange;
        }

        /// <summary>
        /// Returns the range of all values associated with the specified pen pane, ignoring general axis
        /// settings like minimum/maximum values.
        /// </summary>
        private DoubleRange RecalculateScale(AxisScaleTypes scaleType)
        {
            DoubleRange valueRange = DoubleRange.Undefined;

            if (Parent == null)
            {
                return valueRange;
            }

            var CurvesColl = Parent.Curves as GraphCurvesCollection;
            if (CurvesColl != null)
            {
                foreach (IGraphResultsMatrix graphMatrix in CurvesColl)
                {
                    // This uses the per-matrix RecalculateScale rather than GetRange; the cursor
                    // handling below is the same in all three range loops, so a change to cursor
                    // rules must be made in each of them.
                    DoubleRange curveRange = RecalculateScale(graphMatrix, scaleType);
                    valueRange.Update(curveRange);
                }
            }

            var CursorsColl = Parent.Cursors as GraphCursors;
            if (CursorsColl != null)
            {
                // Also cycle thru all the cursors to see if they give a range that is out of the visible range
                // if they do update the range to include the value of the cursor
                foreach (GraphCursor gc in CursorsColl)
                {
                    CheckParameter.ForNull(gc);

                    if (!gc.IncludeInScalingRange)
                    {
                        continue;
                    }

                    if (Horizontal)
                    {
                        if ((gc.CursorType & GraphCursorStyles.XAndY) == GraphCursorStyles.X &&
                            gc.XAxisIndex == Index)
                        {
                            valueRange = UpdateRangeFromCursorValue(valueRange, gc.CursorXPosition);
                        }
                    }
                    else
                    {
                        if ((gc.CursorType & GraphCursorStyles.XAndY) == GraphCursorStyles.Y &&
                            gc.YAxisIndex == Index)
                        {
                            valueRange = UpdateRangeFromCursorValue(valueRange, gc.CursorYPosition);
                        }
                    }
                }
            }

            return valueRange;
        }

        /// <summary>
        /// Use this method to Confirm if the scale for this is valid
        /// </summary>
        public bool ScaleIsValid(AxisScaleTypes scaleType)
        {
            DoubleRange valueRange = DoubleRange.Undefined;

            if (Parent == null)
            {
                return valueRange.Valid;
            }

            var CurvesColl = Parent.Curves as GraphCurvesCollection;

            if (CurvesColl != null)
            {
                foreach (IGraphResultsMatrix graphMatrix in CurvesColl)
                {
                    // Each matrix is checked with GetRangeForScaleIsValid, and only the validity
                    // of the merged range is returned.
                    var tempDblRge = GetRangeForScaleIsValid(graphMatrix, scaleType);
                    valueRange.Update(tempDblRge);
                }
            }

            var CursorsColl = Parent.Cursors as GraphCursors;

            if (CursorsColl != null)
            {
                // Also cycle thru all the cursors to see if they give a range that is out of the visible range
                // if they do update the range to include the value of the cursor
                foreach (GraphCursor gc in CursorsColl)
                {
                    CheckParameter.ForNull(gc);

                    if (!gc.IncludeInScalingRange)
                    {
                        continue;
                    }

                    if (Horizontal)
                    {
                        if ((gc.CursorType & GraphCursorStyles.XAndY) == GraphCursorStyles.X &&
                            gc.XAxisIndex == Index)
                        {
                            valueRange = UpdateRangeFromCursorValue(valueRange, gc.CursorXPosition);
                        }
                    }
                    else
                    {
                        if ((gc.CursorType & GraphCursorStyles.XAndY) == GraphCursorStyles.Y &&
                            gc.YAxisIndex == Index)
                        {
                            valueRange = UpdateRangeFromCursorValue(valueRange, gc.CursorYPosition);
                        }
                    }
                }
            }

            return valueRange.Valid;
        }

        /// <summary>
        /// Adds the cursor value to the value ranges if it is not part of it yet 
        /// </summary>
        private DoubleRange UpdateRangeFromCursorValue(DoubleRange valueRange, double cursorPosition)
        {
            // If the cursor is out of log range or the margin maths throws, the cursor position
            // alone is still folded into the range, so a throw never hides a cursor the range
            // would otherwise take in.
            try
            {
                // An undefined range gets no cursor, so cursors alone never give a valid range; an
                // axis whose curves have no data stays unscaled even with cursors on it.
                if (valueRange.Valid)
                {
                    // The cursor is added before the margin is measured, so the span used for the
                    // margin already includes the cursor. For example, a range of 0..100 with a
                    // cursor at 120 becomes 0..120, a span of 120, which gives a margin of 6 and a
                    // final range of 0..126.
                    valueRange.Update(cursorPosition);
                    // we want some separation between the cursor and the edges of the graph draw area no matter which scale we are using;
                    // this separation is set to be 1/20 of the span of the value range
                    if (LogScale)
                    {
                        // On a log scale the margin is one twentieth of the span in log units, so
                        // it is the same visual distance at either end. For example, a range of
                        // 1..1000 in base-10 logs spans 3 decades, so the cursor gets 0.15 decades
                        // of padding each side.
                        double AxisSpan = Log(valueRange.Max) - Log(valueRange.Min);
                        valueRange.Update(Antilog(Log(cursorPosition) + AxisSpan / 20));
                        valueRange.Update(Antilog(Log(cursorPosition) - AxisSpan / 20));
                    }
                    else
                    {
                        // Only the sides outside the current range actually widen it. A cursor
                        // well inside the range, more than one twentieth of the span from each
                        // edge, leaves the range unchanged.
                        double AxisSpan = valueRange.Range / 20;
                        valueRange.Update(cursorPosition + AxisSpan);
                        valueRange.Update(cursorPosition - AxisSpan);
                    }
                }
            }
            catch (Exception)
            {
                valueRange.Update(cursorPosition);
            }
            return valueRange;
        }
        #endregion // Scaling routines
    }
}
