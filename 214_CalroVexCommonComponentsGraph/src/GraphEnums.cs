using System;
using System.ComponentModel;
using CalroVex.CommonComponents.Graph.PropertyHandling;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Whether a line style of none is allowed.
    /// </summary>
    public enum AllowNoneLineStyle
    {
        No,
        Yes
    }

    /// <summary>
    /// The directions in which an item sizes itself automatically.
    /// </summary>
    public enum AutoSizeType
    {
        None,
        X,
        Y,
        Both
    }

    /// <summary>
    /// Horizontal or Vertical orientation of an Axis.
    /// </summary>
    public enum AxisOrientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// The area covered by the background.
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum BackgroundArea
    {
        EntireControl,
        PlotAreaSeparate
    }

    /// <summary>
    /// The way the background is filled.
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum BackgroundStyle
    {
        /// <summary>
        /// None is -1 so that Solid, Gradient and Image keep the values 0 to 2.
        /// </summary>
        None = -1,
        Solid = 0,
        Gradient = 1,
        Image = 2
    }

    /// <summary>
    /// The kind of border property.
    /// </summary>
    public enum BorderPropertyType
    {
        Other,
        Style,
        BackgroundColor,
        Transparency
    }

    /// <summary>
    /// The style of a border.
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum BorderStyle
    {
        None,
        Thin,
        Thick,
        Double
    }

    /// <summary>
    /// Whether a command's selection supports none, a single item or multiple objects.
    /// </summary>
    public enum CommandSelectionType
    {
        Single,
        None,
        Multiple,
        /// <summary>
        /// Min and Max are aliases of Single and Multiple, so they mark the range ends without
        /// adding new values.
        /// </summary>
        Min = Single,
        Max = Multiple,
    }

    /// <summary>
    /// The coordinate system in which positions are given.
    /// </summary>
    public enum CoordinateSystem
    {
        General,
        Axis
    }

    /// <summary>
    /// Object to be drawn on the graph for the curves.
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum CurvesBorderStyle
    {
        None,
        Line,
        Sunken,
        Raised
    }

    /// <summary>
    /// The kind of drawing object.
    /// </summary>
    public enum DrawingObjectType
    {
        Line,
        Rectangle,
        RoundedRectangle,
        Ellipse,
        Image,
        Annotation,
        Arrow
    }

    /// <summary>
    /// The parts and options of a drawing.
    /// </summary>
    public enum DrawingPart
    {
        Axes,
        TickMarks,
        TickLabels,
        AxisLabels,
        Gridlines,
        Curves,
        CurveSymbols,
        Cursors,
        DrawingObjects,
        Footer,
        Header,
        Legend,
        InsetGraphs,
        Annotations,
        Groups,
        Title,
        HighlightRectangle,
        SelectionRectangle,
        ObjectTooltips,
        PlotAreaTooltips,
        AxisScrollBars,
        CurvesNotMoving,
        CurvesMoving,
        Background,
        SelectionHandles,
        FullColor,
        Shadows,
        ItemsUsingBitmap,
        AntiAlias,
        Shading,
        WhiteBackground,
        ToScreen,
        Text,
        ObjectsMoving,
        UnselectedCurves,
        SelectedCurves,
        ActiveAxes,
        ObjectContents,
        ForegroundCurves,
        LegendCurveSelection,
        AllowRepositioning,
        UseObjectsMoving,
        ObjectBackground,
        AllowDoubleClick,
        NotGreyedOut,
        MakeDeferredAnnotationsVisible,
        SymbolsUsingBitmap,
        AllowInlineEdit,
        /// <summary>
        /// NextUnused sits last and so always has a value one past the final real part; it marks
        /// the end of the list.
        /// </summary>
        NextUnused
    }

    /// <summary>
    /// The placement of a shadow.
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum ExpandedShadowStyle
    {
        /// <summary>
        /// The values combine as bits: Top 1, Right 2, Left 4, Bottom 8, and 16 for the inner
        /// placements. For example, OuterTopLeft is 1 | 4 = 5, and InnerTopLeft adds 16 to give 21.
        /// </summary>
        None = 0,
        OuterLeft = 4,
        OuterRight = 2,
        OuterTop = 1,
        OuterBottom = 8,
        OuterTopLeft = 5,
        OuterTopRight = 3,
        OuterBottomLeft = 12,
        OuterBottomRight = 10,
        OuterAll = 15,
        InnerLeft = 20,
        InnerRight = 18,
        InnerTop = 17,
        InnerBottom = 24,
        InnerTopLeft = 21,
        InnerTopRight = 19,
        InnerBottomLeft = 28,
        InnerBottomRight = 26,
        InnerAll = 31
    }

    /// <summary>
    /// How room is found for an item.
    /// </summary>
    public enum FindRoomMode
    {
        FindNewPosition,
        AdjustToReference
    }

    /// <summary>
    /// What is drawn in the foreground.
    /// </summary>
    public enum ForegroundDrawing
    {
        None,
        Objects,
        SelectionRectangle
    }

    /// <summary>
    /// The style of a gradient fill.
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum GradientStyle
    {
        Linear,
        Radial,
        Rectangular
    }

    /// <summary>
    /// Actions that happen on a graph.
    /// </summary>
    public enum GraphAction
    {
        /// <summary>
        /// The values fall into numbered bands; members are numbered explicitly, so new ones need
        /// an unused number and existing numbers should stay as they are.
        /// </summary>
        None = 0,
        AnnotationAdded = 100,
        AnnotationRemoved = 101,
        AllAnnotationsRemoved = 102,
        AnnotationSettingsChanged = 103,
        PointStampAdded = 104,
        LineToPointChanged = 105,
        AxesCommonSettingsChanged = 106,
        AxisSettingsChanged = 200,
        GridSettingsChanged = 201,
        TickMarkSettingsChanged = 202,
        TickMarkCalculationChanged = 203,
        AxisScalingChanged = 204,
        Zoom = 210,
        FullScaleAxis = 211,
        FullScaleAll = 212,
        LegendSettingsChanged = 220,
        /// <summary>
        /// BorderSettingsChanged takes 229 so that 220 to 228 keep their numbers, even though it is
        /// not listed in numeric order.
        /// </summary>
        BorderSettingsChanged = 229,
        TextSettingsChanged = 221,
        CurvesSettingsChanged = 222,
        BackgroundSettingsChanged = 223,
        TitleSettingsChanged = 224,
        AxisVariablesChanged = 225,
        DrawingSettingsChanged = 226,
        CurveOverrideChanged = 227,
        HeaderSettingsChanged = 228,
        ObjectMoved = 240,
        ObjectsMoved = 241,
        Paste = 242,
        ObjectsDeleted = 243
    }
}
