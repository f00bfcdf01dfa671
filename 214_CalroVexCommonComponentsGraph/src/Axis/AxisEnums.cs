/*
 * Enumerations describing axes: what a change to an axis requires (nothing, a redraw, a rescale or
 * a reposition) and which part changed, where the axis line and tick labels sit, how the scale
 * range is chosen, and how ticks, tick labels and grid lines are drawn. The tick-label, log-label
 * and tick-mark enums carry GraphLocalizedEnumConverter, so wherever a TypeConverter is honoured,
 * such as a property grid, their values are shown as localized text.
 */
using System;
using System.ComponentModel;
using CalroVex.CommonComponents.Graph.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public enum AxisAction
    {
        None = 0,
        Redraw = 1,
        RedrawAll = 2,
        Rescale = 3,
        Reposition = 4
    }

    /// <summary>
    /// Right shares 0 with Top, and Left shares 1 with Bottom, so a value alone cannot tell a
    /// vertical axis side from a horizontal one; the axis orientation decides which name applies.
    /// </summary>
    public enum AxisLinePosition
    {
        Right = 0,
        Top = 0,
        Left = 1,
        Bottom = 1
    }

    public enum AxisPartChanged
    {
        Ignore = 0,
        AxisLabel = 1,
        GridSettings = 2,
        TickPresentation = 3,
        ValueOverrides = 4,
        Presentation = 5,
        Scaling = 6
    }

    public enum AxisPosition
    {
        Outer = 0,
        Inner = 1
    }

    /// <summary>
    /// Axis scaling modes
    /// </summary>
    public enum AxisScalingMode
    {
        Nice = 0,
        FullScale = 1,
        ExpandableMax = 2,
        ExpandableMin = 3,
        ExpandableBoth = 4,
        ExpandableMaxAfterInitial = 5,
        ExpandableMinAfterInitial = 6,
        ExpandableBothAfterInitial = 7,
        FullScaleExpanded = 8
    }

    public enum AxisValueType
    {
        ActualValue = 0,
        ScaledValue = 1
    }

    /// <summary>
    /// Source of a change
    /// </summary>
    public enum ChangeSource
    {
        External = 0,
        ByGraph = 1,
        User = 2
    }

    /// <summary>
    /// Grid line styles
    /// </summary>
    [Flags]
    public enum GridStyles
    {
        None = 0,
        MajorTicks = 1,
        MinorTicks = 2,
        /// <summary>
        /// AtZero is its own bit, so it combines with the tick-based lines, e.g. MajorTicks |
        /// AtZero = 1 | 4 = 5.
        /// </summary>
        AtZero = 4
    }

    public enum IncludeOffset
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// Tick label styles for log scales
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum LogTickLabelStyle
    {
        DisplayValue = 0,
        DisplayLogIndex = 1,
        DisplayPower = 2
    }

    public enum PointLocationOnAxis
    {
        /// <summary>
        /// The values follow the sign of the position relative to the axis range: -1 before it, 0
        /// within it, 1 after it.
        /// </summary>
        BeforeAxis = -1,
        WithinAxis = 0,
        AfterAxis = 1
    }

    public enum TickLabelLocation
    {
        LeftOrBottom = 0,
        RightOrTop = 1
    }

    /// <summary>
    /// Handling of overlapping tick labels
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum TickLabelOverlapStyle
    {
        Hide = 0,
        AlternateAboveBelow = 1,
        Vertical = 2,
        Angle45 = 3
    }

    /// <summary>
    /// Tick label styles
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum TickLabelStyle
    {
        None = 0,
        AllTicks = 1,
        OuterTicksOnly = 2
    }

    /// <summary>
    /// Tick mark styles
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum TickMarkStyle
    {
        None = 0,
        Outside = 1,
        Through = 2,
        Inside = 3
    }
}
