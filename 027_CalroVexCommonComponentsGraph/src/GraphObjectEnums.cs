/*
 * Enums for graph objects: how they are selected, which drawing parts exist, where objects sit and
 * which way they face, shadows, allowed actions, state, kind, stored type id, and where a point
 * lies against limits. Several types are Flags whose named combinations are fixed sums of single
 * bits. Others give extra names to existing values, and those names match the same value in every
 * comparison and switch.
 */
namespace CalroVex.CommonComponents.Graph
{
    public enum ObjectSelectionType
    {
        Append,
        Clear,
        AppendIfCanMoveAndDock,
        ExistingMultipleSelectionAdd,
        AddAdditionalSelectionAsSecondary,
    }

    /// <summary>
    /// The values are explicit and continuous. NextUnused (117) is the count of parts and the next
    /// free value, so it must be raised when a part is added.
    /// </summary>
    public enum DrawingPart
    {
        Axes                           = 0,
        TickMarks                      = 1,
        TickLabels                     = 2,
        AxisLabels                     = 3,
        Gridlines                      = 4,
        Curves                         = 5,
        CurveSymbols                   = 6,
        Cursors                        = 7,
        DrawingObjects                 = 8,
        Footer                         = 9,
        Header                         = 10,
        Legend                         = 11,
        InsetGraphs                    = 12,
        Annotations                    = 13,
        Groups                         = 14,
        Title                          = 15,
        HighlightRectangle             = 16,
        SelectionRectangle             = 17,
        ObjectTooltips                 = 18,
        PlotAreaTooltips               = 19,
        AxisScrollBars                 = 20,
        CurvesNotMoving                = 21,
        CurvesMoving                   = 22,
        Background                     = 23,
        SelectionHandles               = 24,
        FullColor                      = 25,
        Shadows                        = 26,
        ItemsUsingBitmap               = 27,
        AntiAlias                      = 28,
        Shading                        = 29,
        WhiteBackground                = 30,
        ToScreen                       = 31,
        Text                           = 32,
        ObjectsMoving                  = 33,
        UnselectedCurves               = 34,
        SelectedCurves                 = 35,
        ActiveAxes                     = 36,
        ObjectContents                 = 37,
        ForegroundCurves               = 38,
        LegendCurveSelection           = 39,
        AllowRepositioning             = 40,
        UseObjectsMoving               = 41,
        ObjectBackground               = 42,
        AllowDoubleClick               = 43,
        NotGreyedOut                   = 44,
        MakeDeferredAnnotationsVisible = 45,
        SymbolsUsingBitmap             = 46,
        AllowInlineEdit                = 47,
        PlotArea                       = 48,
        TaggedPointsPane               = 49,
        TaggedPoints                   = 50,
        TaggedLines                    = 51,
        TitleBorder                    = 52,
        TitleShadow                    = 53,
        AxisX                          = 54,
        BackgroundArea                 = 55,
        CurveLabel                     = 56,
        Graph_LegendBackground         = 57,
        Graph_LegendBorder             = 58,
        Graph_LegendShadow             = 59,
        Graph_Menu                     = 60,
        Graph_Toolbar                  = 61,
        InformationArea                = 62,
        LegendAdditional               = 63,
        LegendItems                    = 64,
        LegendVerbose                  = 65,
        LowerRightYear                 = 66,
        NextBackToSelectedArea         = 67,
        /// <summary>
        /// None is 68, not 0, so a default-initialised DrawingPart is Axes, not None; Undefined
        /// (73) is also non-zero.
        /// </summary>
        None                           = 68,
        PlotAreaBorder                 = 69,
        QuickLegend                    = 70,
        QuickLegendName                = 71,
        TopAxisMetrics                 = 72,
        Undefined                      = 73,
        YAxisTitle                     = 74,
        ZoomBar                        = 75,
        /// <summary>
        /// These aliases reuse existing values, for example Axis is 0 and both LegendMain and
        /// Graph_Legend are 11, so they leave the count at NextUnused unchanged.
        /// </summary>
        Axis                           = Axes,
        AxisLabel                      = AxisLabels,
        LegendMain                     = Legend,
        Graph_Background               = Background,
        Graph_Legend                   = Legend,
        Graph_Title                    = Title,
        /// <summary>
        /// Numbering resumes at 76 after the alias block, continuing the run from ZoomBar (75) up
        /// to NextUnused.
        /// </summary>
        ActionArea                     = 76,
        AxesSlidingButton              = 77,
        AxisX1                         = 78,
        AxisX2Ticks                    = 79,
        AxisY1                         = 80,
        AxisY2Ticks                    = 81,
        AxisY3Ticks                    = 82,
        Border                         = 83,
        BorderAroundProcedures         = 84,
        Cursor                         = 85,
        Curve                          = 86,
        CurveAnalyzeMarker             = 87,
        CurveListView                  = 88,
        CurveSelectedPoints            = 89,
        CurveSyncMarker                = 90,
        GraphPoint                     = 91,
        GraphTitle                     = 92,
        Header_Date                    = 93,
        Header_Filename                = 94,
        Header_Outline                 = 95,
        Header_Testname                = 96,
        Header_Time                    = 97,
        InformationBox                 = 98,
        Keys                           = 99,
        LastMovedCurveCoordinates      = 100,
        LeftCursor                     = 101,
        MarkPositionCursor             = 102,
        MarkPositionLabel              = 103,
        MultipleCursorValues           = 104,
        ProcedureArrows                = 105,
        RectangleAroundTheGraph        = 106,
        RightCursor                    = 107,
        ScaleFactors                   = 108,
        SelectedCurveCross             = 109,
        ShowTooltips                   = 110,
        TooltipLine                    = 111,
        TooltipText                    = 112,
        TooltipValue                   = 113,
        V3AndV4Simulation              = 114,
        VariableProvenance             = 115,
        XYZPlane                       = 116,
        NextUnused                     = 117,
        // Members the main program's callers use.
        Annotation = 1000,
        AnnotationTextLinkObject = 1001,
        CurvePointsLinearization = 1002,
        Data = 1003,
        Footers = 1004,
        GuidedPoints = 1005,
        PointLabelBackground = 1006,
        PointLabels = 1007,
        PointMarkers = 1008,
        Zone = 1009,
        ZoneNames = 1010,
    }

    public enum XJustification
    {
        Left,
        Center,
        Right
    }

    public enum XDisplayPosition
    {
        /// <summary>
        /// Explicit is 0, so a default value means an explicit position; None is last, at 5.
        /// </summary>
        Explicit,
        Left,
        Center,
        Right,
        FullWidth,
        None
    }

    public enum XDirection
    {
        Left,
        Center,
        Right
    }

    public enum YDisplayPosition
    {
        /// <summary>
        /// Explicit is 0 here too, and None is 4.
        /// </summary>
        Explicit,
        Top,
        Center,
        Bottom,
        None
    }
    
    public enum YDirection
    {
        Up,
        Center,
        Down,
    }
    
    /// <summary>
    /// No is 0 and Yes 1, so a default value is No; ResizeNoClearCache (2) is a third choice beyond
    /// yes and no.
    /// </summary>
    public enum ObjectNeedsResizing
    {
        Yes = 1,
        No = 0,
        ResizeNoClearCache = 2
    }
    
    public enum OriginalVisibility
    {
        /// <summary>
        /// NotFromFile is 0, the value a new field holds.
        /// </summary>
        NotFromFile,
        FromFileVisible,
        FromFileNotVisible,
    }
    
    [System.FlagsAttribute]
    public enum ShadowStyle
    {
        /// <summary>
        /// Sides and Inner combine as bits, for example Top | Left gives 0x05.
        /// </summary>
        None   = 0x00,
        Top    = 0x01,
        Right  = 0x02,
        Left   = 0x04,
        Bottom = 0x08,
        Inner  = 0x10
    }

    [System.ComponentModel.TypeConverter(typeof(Graph.PropertyHandling.GraphLocalizedEnumConverter))]
    public enum ExpandedShadowStyle
    {
        /// <summary>
        /// Each value is the sum of the ShadowStyle bits it names: OuterTopLeft 5 is Top (1) plus
        /// Left (4), and OuterBottomRight 10 is Right (2) plus Bottom (8). Every Inner value adds
        /// Inner (16), so InnerTopLeft is 21 and InnerAll 31. Casting between the two types keeps
        /// the sides.
        /// </summary>
        None             = 0,
        OuterLeft        = 4,
        OuterRight       = 2,
        OuterTop         = 1,
        OuterBottom      = 8,
        OuterTopLeft     = 5,
        OuterTopRight    = 3,
        OuterBottomLeft  = 12,
        OuterBottomRight = 10,
        OuterAll         = 15,
        InnerLeft        = 20,
        InnerRight       = 18,
        InnerTop         = 17,
        InnerBottom      = 24,
        InnerTopLeft     = 21,
        InnerTopRight    = 19,
        InnerBottomLeft  = 28,
        InnerBottomRight = 26,
        InnerAll         = 31
    }

    public enum ObjectVisibilityChanged
    {
        Yes = 1,
        No = 0
    }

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

    [System.FlagsAttribute]
    public enum GraphObjectActions
    {
        /// <summary>
        /// Single bits run from Select (1) to InlineEdit (512); the members after them are fixed
        /// sums of those bits.
        /// </summary>
        None                        = 0,
        Select                      = 1,
        SelectMultiple              = 2,
        Move                        = 4,
        Size                        = 8,
        Delete                      = 16,
        Group                       = 32,
        Edit                        = 64,
        Dock                        = 128,
        Copy                        = 256,
        InlineEdit                  = 512,
        /// <summary>
        /// 1023 sets every bit from 1 to 512.
        /// </summary>
        All                         = 1023,
        /// <summary>
        /// 1007 is All minus Delete (16).
        /// </summary>
        AllNoDelete                 = 1007,
        /// <summary>
        /// 751 is All minus Delete (16) and Copy (256).
        /// </summary>
        AllNoDeleteOrCopy           = 751,
        /// <summary>
        /// 1015 is All minus Size (8).
        /// </summary>
        AllNoSize                   = 1015,
        /// <summary>
        /// 503 is All minus Size (8) and InlineEdit (512).
        /// </summary>
        AllNoSizeOrInlineEdit       = 503,
        /// <summary>
        /// 895 is All minus Dock (128).
        /// </summary>
        AllNoDocking                = 895,
        /// <summary>
        /// 127 is the bits from Select (1) to Edit (64), so Dock, Copy and InlineEdit are all
        /// clear.
        /// </summary>
        AllNoDockingNotInline       = 127,
        /// <summary>
        /// 119 is 127 minus Size (8), leaving Select, SelectMultiple, Move, Delete, Group and Edit.
        /// </summary>
        AllNoDockingNoSizeNotInline = 119,
        /// <summary>
        /// 5 is Select | Move; the next member, 13, adds Size (8).
        /// </summary>
        SingleSelectAndMove         = 5,
        SingleSelectMoveAndSize     = 13
    }

    [System.FlagsAttribute]
    public enum GraphObjectState
    {
        /// <summary>
        /// No member is 0, so an object in none of these states holds a value with no name; test
        /// single states with a mask or HasFlag.
        /// </summary>
        Selected      = 0x01,
        Moving        = 0x02,
        Sizing        = 0x04,
        InlineEditing = 0x08,
        BeingCreated  = 0x10
    }

    public enum GraphObjectType
    {
        /// <summary>
        /// Members 0 to 15 follow declaration order; Line, XAxisLabel and YAxisLabel start again at
        /// 1000.
        /// </summary>
        Axis,
        Title,
        Legend,
        Header,
        Footer,
        Cursor,
        Drawing,
        InsetGraph,
        GraphCurveDisplay,
        Annotation,
        Group,
        Background,
        HighlightRectangle,
        SelectionRectangle,
        ShadingObject,
        InformationText,
        // Members the main program's callers use.
        Line = 1000,
        XAxisLabel = 1001,
        YAxisLabel = 1002,
    }

    /// <summary>
    /// Stored as short. Ids run from 8704 (0x2200) to 8763 with 8721 unused, far below the short
    /// limit of 32767, and None is 0.
    /// </summary>
    public enum GraphObjectTypeId : short
    {
        None = 0,
        GraphLayout = 8704,
        LineSettings = 8705,
        Axis = 8706,
        AxisScaling = 8707,
        AxisLabel = 8708,
        AxisLine = 8709,
        TickCalculation = 8710,
        TickPresentation = 8711,
        GridSettings = 8712,
        CurvesManualSettings = 8713,
        CurveSettingsStore = 8714,
        SpecialCurveSettings = 8715,
        CurvesDisplaySettings = 8716,
        SymbolSettings = 8717,
        CurveSettings = 8718,
        CustomSymbols = 8719,
        SpecialCurveSettingsCollection = 8720,
        FontSettings = 8722,
        GraphBaseObject = 8723,
        BorderSettings = 8724,
        BorderedGraphObject = 8725,
        GraphBackgroundSettings = 8726,
        MainGraph = 8727,
        Legend = 8728,
        Header = 8729,
        Footer = 8730,
        Title = 8731,
        Annotation = 8732,
        InsetGraph = 8733,
        DrawingObject = 8734,
        TextBaseObject = 8735,
        BaseObjectCollection = 8736,
        Curve = 8737,
        GraphTab = 8738,
        AxisAvailableVariables = 8739,
        Group = 8740,
        VariablesWrapper = 8741,
        AxisVariablesWrapper = 8742,
        GraphSettings = 8743,
        GraphViewSettings = 8744,
        GraphDataSettings = 8745,
        GraphDataProcedureSettings = 8746,
        GraphPresentationSettings = 8747,
        BackgroundSettings = 8748,
        ColorScheme = 8749,
        SymbolScheme = 8750,
        LineStyleScheme = 8751,
        ManualScheme = 8752,
        ManualSettings = 8753,
        CurveOverrideCollection = 8754,
        CurveOverride = 8755,
        InformationText = 8756,
        ShadingObject = 8757,
        ShadingEdge = 8758,
        LineToPoint = 8759,
        AxesCommonSettings = 8760,
        LegendContentDefinition = 8761,
        AutomaticCurveSettingsList = 8762,
        AutomaticCurveSettingsStore = 8763
    }

    [System.FlagsAttribute]
    public enum LimitWithinFlags
    {
        /// <summary>
        /// No, None, NoLimits and NotWithin are one zero value; the four side bits together make
        /// AllInside (0x0F).
        /// </summary>
        No           = 0x00,
        None         = No,
        NoLimits     = No,
        NotWithin    = No,
        LeftInside   = 0x01,
        RightInside  = 0x02,
        TopInside    = 0x04,
        BottomInside = 0x08,
        AllInside    = 0x0F
    }

    [System.FlagsAttribute]
    public enum PointRelativePosition
    {
        /// <summary>
        /// X bits take 0x01 to 0x04 and Y bits 0x08 to 0x20, so XMask (0x07) and YMask (0x38) split
        /// out one axis. For example, XWithin | YAfter is 0x22, which masks to 0x02 and 0x20.
        /// Within is 0x12, and Unknown is 0.
        /// </summary>
        XBefore = 0x01,
        XWithin = 0x02,
        XAfter  = 0x04,
        YBefore = 0x08,
        YWithin = 0x10,
        YAfter  = 0x20,
        Unknown = 0x00,
        Within  = XWithin | YWithin,
        XMask   = XBefore | XWithin | XAfter,
        YMask   = YBefore | YWithin | YAfter
    }

    public enum SizingAction
    {
        /// <summary>
        /// Values 1 to 8 are the four edges and four corners; Start (10) and End (20) stand apart
        /// and don't continue that run.
        /// </summary>
        None = 0,
        Left = 1,
        Right = 2,
        Top = 3,
        Bottom = 4,
        TopLeft = 5,
        TopRight = 6,
        BottomLeft = 7,
        BottomRight = 8,
        Start = 10,
        End = 20
    }
}
