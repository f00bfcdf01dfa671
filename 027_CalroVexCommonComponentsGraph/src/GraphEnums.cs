/*
 * Enums shared across the graph: layout, background, line and gradient styles, borders, modes,
 * actions, docking and zoom placement. Several types give one value many names, so a switch or
 * comparison treats an alias as the same member, and Enum.ToString may return any of that value's
 * names. Enums that carry the TypeConverter attribute use GraphLocalizedEnumConverter when shown
 * through TypeDescriptor, as a property grid does.
 */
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
        Both,
        /// <summary>
        /// Height is another name for Y (2). Both is 3, which equals X | Y in number, although the
        /// type has no Flags attribute.
        /// </summary>
        Height = Y,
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
    [System.ComponentModel.TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum BackgroundArea
    {
        /// <summary>
        /// Only two values exist, EntireControl (0) and PlotAreaSeparate (1), and every later name
        /// aliases one of them. A stored value therefore cannot tell CurveArea from Inside, or
        /// GraphArea from SolidColor.
        /// </summary>
        EntireControl,
        PlotAreaSeparate,
        CurveArea = PlotAreaSeparate,
        Inside = PlotAreaSeparate,
        LowerGraphRegion = PlotAreaSeparate,
        PlotAndInformationArea = EntireControl,
        ExtremityToLastAxis = EntireControl,
        GraphArea = EntireControl,
        GraphObjectArea = EntireControl,
        SolidColor = EntireControl,
        // Members the main program's callers use.
        PlotArea = PlotAreaSeparate,
        SimpleCanvas = EntireControl,
    }

    /// <summary>
    /// The way the background is filled.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum BackgroundStyle
    {
        /// <summary>
        /// None is -1, so the fill kinds keep 0, 1 and 2; a default-initialised field holds Solid,
        /// not None.
        /// </summary>
        None = -1,
        Solid = 0,
        Gradient = 1,
        Image = 2,
        // Members the main program's callers use.
        ColorSimple = Solid,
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
    /// The order of the graph's property grid categories.
    /// </summary>
    public enum GraphCategoryOrder
    {
        /// <summary>
        /// Values are positions in the category order and are not consecutive.
        /// </summary>
        Axis_TickMarks = 5,
        Axis_Line = 8
    }

    public enum ForegroundDrawing
    {
        None,
        Objects,
        SelectionRectangle
    }

    /// <summary>
    /// Min and Max alias Single (0) and Multiple (2), the lowest and highest members, so a value v
    /// is in range when Min &lt;= v &lt;= Max.
    /// </summary>
    public enum CommandSelectionType
    {
        Single,
        None,
        Multiple,
        Min=0,
        Max=2
    }

    public enum StopDrawState
    {
        No,
        Restart,
        Abandon
    }

    public enum FindRoomMode
    {
        FindNewPosition,
        AdjustToReference
    }

    /// <summary>
    /// Yes is 1 and No is 0, so casting to int gives the matching bool-like number.
    /// </summary>
    public enum IgnoreTimer
    {
        Yes = 1,
        No = 0
    }

    [System.ComponentModel.TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum YAxesLayout
    {
        /// <summary>
        /// Three distinct values: Standard, OneYAxisPerXAxis, Default, None, Normal and
        /// YAXESLAYOUT_TREEAXES all equal AllOutside (0), Overlapped equals InsideAndOutside (1),
        /// and ContentBased (2) has no alias.
        /// </summary>
        AllOutside,
        InsideAndOutside,
        ContentBased,
        Standard = AllOutside,
        OneYAxisPerXAxis = AllOutside,
        YAXESLAYOUT_TREEAXES = AllOutside,
        Default = AllOutside,
        None = AllOutside,
        Normal = AllOutside,
        Overlapped = InsideAndOutside,
    }

    [System.ComponentModel.TypeConverter(typeof(Graph.PropertyHandling.GraphLocalizedEnumConverter))]
    public enum CurvesBorderStyle
    {
        None,
        Line,
        Sunken,
        Raised,
    }

    public enum GraphMode
    {
        Normal,
        Drawing,
        Zooming,
        Panning
    }

    [System.ComponentModel.TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum LinearGradientDirection
    {
        /// <summary>
        /// Last aliases BottomLeft (7), the highest member, so 0 to Last covers every direction.
        /// </summary>
        Left,
        Down,
        Right,
        Up,
        TopLeft,
        TopRight,
        BottomRight,
        BottomLeft,
        Last = BottomLeft
    }

    [System.ComponentModel.TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum NonLinearGradientDirection
    {
        /// <summary>
        /// Values skip 3 and 5, with BottomRight at 4 and BottomLeft at 6, so they are not
        /// consecutive indices. They also don't match LinearGradientDirection, where TopLeft is 4.
        /// </summary>
        TopLeft,
        TopRight,
        Center,
        BottomRight = 4,
        BottomLeft = 6
    }

    [System.ComponentModel.TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum BorderStyle
    {
        None,
        Thin,
        Thick,
        Double,
    }

    public enum CoordinateSystem
    {
        /// <summary>
        /// Physical aliases Axis (1).
        /// </summary>
        General,
        Axis,
        // Members the main program's callers use.
        Physical = Axis,
    }

    [System.ComponentModel.TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum GradientStyle
    {
        Linear,
        Radial,
        Rectangular
    }

    [System.ComponentModel.TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum GraphLineStyle
    {
        /// <summary>
        /// None is 10, apart from the dash styles 0 to 4; DashDotDash and Dashed alias DashDotDot
        /// and Dash.
        /// </summary>
        Solid = 0,
        Dash = 1,
        Dot = 2,
        DashDot = 3,
        DashDotDot = 4,
        None = 10,
        // Members the main program's callers use.
        DashDotDash = DashDotDot,
        Dashed = Dash,
    }

    [System.ComponentModel.TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum ImageFillStyle
    {
        Once,
        OnceCenter,
        Tile,
        Stretch
    }

    public enum GraphAction
    {
        /// <summary>
        /// Values fall in bands, 100–106, 200–204, 210–212, 220–229 and 240–243, with None at 0; a
        /// new member needs an unused number, since a repeated one would become an alias.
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
        /// Listed before TextSettingsChanged (221) but valued 229, so the 220–229 band holds no
        /// duplicates.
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

    public enum IncludeHiddenObjects
    {
        No,
        Yes
    }

    public enum PreferredDockingEdge
    {
        None,
        Sides,
        TopBottom
    }

    /// <summary>
    /// Internal to this assembly; No is 0, so a default value means no prompt.
    /// </summary>
    internal enum PromptToOverwrite
    {
        Yes = 1,
        No = 0
    }

    public enum ScrollerType
    {
        X,
        Y1,
        Y2
    }

    public enum ZoomControlDockStyle
    {
        BottomRight,
        BottomLeft,
        TopRight,
        TopLeft
    }

    /// <summary>
    /// Internal to this assembly; No is 0, so a default value means no undo entry.
    /// </summary>
    internal enum ZoomUndoRequired
    {
        No = 0,
        Yes = 1
    }
}
