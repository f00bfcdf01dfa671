/*
 * Enums for axis settings: who made a change, actual or scaled values, the redraw or rescale an
 * axis change needs, which axis part changed, and how tick labels, tick marks and the axis line
 * are placed and styled. The four enums that carry the TypeConverter attribute use
 * GraphLocalizedEnumConverter when shown through TypeDescriptor, as a property grid does. Where no
 * value is given, members number from 0 in declaration order, so reordering them changes any
 * stored or cast value.
 */
namespace CalroVex.CommonComponents.Graph.Axis
{
    public enum ChangeSource
    {
        External,
        ByGraph,
        User,
    }

    public enum AxisValueType
    {
        ActualValue,
        ScaledValue
    }

    
    public enum AxisAction
    {
        None,
        Redraw,
        RedrawAll,
        Rescale,
        Reposition
    }

    public enum AxisPartChanged
    {
        Ignore,
        AxisLabel,
        GridSettings,
        TickPresentation,
        ValueOverrides,
        Presentation,
        Scaling
    }


    public enum TickLabelLocation
    {
        LeftOrBottom,
        RightOrTop,
    }

    [System.ComponentModel.TypeConverter(typeof(Graph.PropertyHandling.GraphLocalizedEnumConverter))]
    public enum TickLabelStyle
    {
        None,
        AllTicks,
        OuterTicksOnly,
        Major,
        ValuesAndUnits,
        AllTicksLabeled,
        LabelOnMajorTicks,
        Normal,
        Numeric,
        EngineeringUnits,
        NameAndUnit,
        VariableName,
    }

    [System.ComponentModel.TypeConverter(typeof(Graph.PropertyHandling.GraphLocalizedEnumConverter))]
    public enum TickLabelOverlapStyle
    {
        Hide,
        AlternateAboveBelow,
        Vertical,
        Angle45
    }

    [System.ComponentModel.TypeConverter(typeof(Graph.PropertyHandling.GraphLocalizedEnumConverter))]
    public enum TickMarkStyle
    {
        None,
        Outside,
        Through,
        Inside,
    }

    [System.ComponentModel.TypeConverter(typeof(Graph.PropertyHandling.GraphLocalizedEnumConverter))]
    public enum LogTickLabelStyle
    {
        DisplayValue,
        DisplayLogIndex,
        DisplayPower,
        /// <summary>
        /// DisplayExponentialValues and DisplayPowerOfTenMultiplier are other names for
        /// DisplayPower (2), so a stored value compares equal to all three.
        /// </summary>
        DisplayExponentialValues = DisplayPower,
        DisplayPowerOfTenMultiplier = DisplayPower,
    }

    public enum AxisLinePosition
    {
        TopOrRight,
        BottomOrLeft
    }

    /// <summary>
    /// The two variables of a dual X axis, by the index GetDisplayedVariableWithOverride takes:
    /// the displayed one and the alternative one.
    /// </summary>
    public enum ZoneOrientation
    {
        Original = 0,
        Alternative = 1
    }
}
