/*
 * Enumerations used across the graph: line styles, interaction modes, the actions allowed on and
 * the state of graph objects, object kinds and their short type identifiers, which parts of a
 * graph to store, gradient and shadow directions, sizing handles, positioning and justification,
 * and several two-valued Yes/No enums. Many flag enums carry named combinations that are fixed bit
 * masks, so each combination can be checked against the bits of its members. Enums shown to users
 * carry GraphLocalizedEnumConverter for localized display text.
 */
using System;
using System.ComponentModel;
using CalroVex.CommonComponents.Graph.PropertyHandling;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Line styles available for graph lines
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum GraphLineStyle
    {
        Solid = 0,
        Dash = 1,
        Dot = 2,
        DashDot = 3,
        DashDotDot = 4,
        /// <summary>
        /// None is 10, leaving a gap after the drawn styles 0 to 4.
        /// </summary>
        None = 10
    }

    /// <summary>
    /// Current interaction mode of the graph
    /// </summary>
    public enum GraphMode
    {
        Normal = 0,
        Drawing = 1,
        Zooming = 2,
        Panning = 3
    }

    /// <summary>
    /// Actions allowed on a graph object
    /// </summary>
    [Flags]
    public enum GraphObjectActions
    {
        None = 0,
        Select = 1,
        SelectMultiple = 2,
        Move = 4,
        Size = 8,
        Delete = 16,
        Group = 32,
        Edit = 64,
        Dock = 128,
        Copy = 256,
        InlineEdit = 512,
        /// <summary>
        /// All is 1023, every flag from Select (1) to InlineEdit (512); the other combinations are
        /// All minus some bits, e.g. AllNoDelete = 1023 - 16 = 1007, and AllNoDeleteOrCopy = 1023 -
        /// 16 - 256 = 751.
        /// </summary>
        All = 1023,
        AllNoDelete = 1007,
        AllNoDeleteOrCopy = 751,
        AllNoSize = 1015,
        AllNoSizeOrInlineEdit = 503,
        AllNoDocking = 895,
        /// <summary>
        /// 127 is Select through Edit, so besides Dock it also leaves out Copy and InlineEdit;
        /// AllNoDockingNoSizeNotInline is that value minus Size (127 - 8 = 119).
        /// </summary>
        AllNoDockingNotInline = 127,
        AllNoDockingNoSizeNotInline = 119,
        /// <summary>
        /// 5 is Select | Move, and 13 adds Size to it (5 | 8).
        /// </summary>
        SingleSelectAndMove = 5,
        SingleSelectMoveAndSize = 13
    }

    /// <summary>
    /// State of a graph object
    /// </summary>
    [Flags]
    public enum GraphObjectState
    {
        /// <summary>
        /// These are flags, so an object can be selected and moving at once (Selected | Moving =
        /// 3).
        /// </summary>
        Selected = 1,
        Moving = 2,
        Sizing = 4,
        InlineEditing = 8,
        BeingCreated = 16
    }

    /// <summary>
    /// Types of graph objects
    /// </summary>
    public enum GraphObjectType
    {
        Axis = 0,
        Title = 1,
        Legend = 2,
        Header = 3,
        Footer = 4,
        Cursor = 5,
        Drawing = 6,
        InsetGraph = 7,
        GraphCurveDisplay = 8,
        Annotation = 9,
        Group = 10,
        Background = 11,
        HighlightRectangle = 12,
        SelectionRectangle = 13,
        ShadingObject = 14,
        InformationText = 15
    }

    /// <summary>
    /// Type identifiers of graph objects
    /// </summary>
    public enum GraphObjectTypeId : short
    {
        /// <summary>
        /// The enum is stored as short; the values run from 8704 to 8763 with 8721 unused, all
        /// within the short range.
        /// </summary>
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

    /// <summary>
    /// Parts of a graph to store
    /// </summary>
    [Flags]
    public enum GraphPartsToStore
    {
        None = 0,
        DefaultSettingsOnly = 1,
        DisplayedVariables = 2,
        LinearLog = 4,
        AxisScaling = 8,
        TitleText = 16,
        DrawingObjects = 32,
        Cursors = 64,
        InsetGraphs = 128,
        Annotations = 256,
        Presentation = 512,
        /// <summary>
        /// All is 15358, every bit except DefaultSettingsOnly (1) and IgnoreText (1024);
        /// AllExceptAxisData is 15344, which is All without DisplayedVariables, LinearLog and
        /// AxisScaling (2 + 4 + 8 = 14).
        /// </summary>
        All = 15358,
        AllExceptAxisData = 15344,
        IgnoreText = 1024,
        SpecialCurves = 2048,
        CurveOverrides = 4096,
        Shading = 8192,
        /// <summary>
        /// ObjectsMask is 14816, the object parts only: DrawingObjects, Cursors, InsetGraphs,
        /// Annotations, SpecialCurves, CurveOverrides and Shading (32 + 64 + 128 + 256 + 2048 +
        /// 4096 + 8192).
        /// </summary>
        ObjectsMask = 14816
    }

    internal enum IgnoreTimer
    {
        Yes = 1,
        No = 0
    }

    /// <summary>
    /// Image fill styles
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum ImageFillStyle
    {
        Once = 0,
        OnceCenter = 1,
        Tile = 2,
        Stretch = 3
    }

    public enum IncludeHiddenObjects
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// Edges to keep within a limit
    /// </summary>
    [Flags]
    public enum LimitWithinFlags
    {
        No = 0,
        LeftInside = 1,
        RightInside = 2,
        TopInside = 4,
        BottomInside = 8,
        /// <summary>
        /// AllInside is 15, all four edge bits together.
        /// </summary>
        AllInside = 15
    }

    /// <summary>
    /// Directions of a linear gradient
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum LinearGradientDirection
    {
        Left = 0,
        Down = 1,
        Right = 2,
        Up = 3,
        TopLeft = 4,
        TopRight = 5,
        BottomRight = 6,
        BottomLeft = 7,
        /// <summary>
        /// Last repeats BottomLeft's value 7 and marks the top of the 0 to 7 range.
        /// </summary>
        Last = 7
    }

    /// <summary>
    /// Directions of a non linear gradient
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum NonLinearGradientDirection
    {
        /// <summary>
        /// The values are not contiguous (0, 1, 2, 4, 6), so casting an integer between 0 and 6
        /// does not always give a defined member.
        /// </summary>
        TopLeft = 0,
        TopRight = 1,
        Center = 2,
        BottomRight = 4,
        BottomLeft = 6
    }

    internal enum ObjectNeedsResizing
    {
        Yes = 1,
        No = 0,
        /// <summary>
        /// ResizeNoClearCache is a third value beside Yes and No, so this is not a plain yes/no
        /// switch.
        /// </summary>
        ResizeNoClearCache = 2
    }

    public enum ObjectSelectionType
    {
        Append = 0,
        Clear = 1
    }

    internal enum ObjectVisibilityChanged
    {
        Yes = 1,
        No = 0
    }

    public enum OriginalVisibility
    {
        NotFromFile = 0,
        FromFileVisible = 1,
        FromFileNotVisible = 2
    }

    /// <summary>
    /// The X and Y relations of a point are kept in separate bit groups, bits 1, 2 and 4 for X and
    /// 8, 16 and 32 for Y, so one value can hold one flag from each group.
    /// </summary>
    [Flags]
    internal enum PointRelativePosition
    {
        XBefore = 1,
        XWithin = 2,
        XAfter = 4,
        YBefore = 8,
        YWithin = 16,
        YAfter = 32,
        Unknown = 0,
        /// <summary>
        /// Within is XWithin | YWithin (2 | 16 = 18) and Unknown is 0; XMask (7) and YMask (56)
        /// pick out one group, e.g. (value &amp; XMask) == XAfter.
        /// </summary>
        Within = 18,
        XMask = 7,
        YMask = 56
    }

    public enum PreferredDockingEdge
    {
        None = 0,
        Sides = 1,
        TopBottom = 2
    }

    internal enum PromptToOverwrite
    {
        Yes = 1,
        No = 0
    }

    internal enum ScrollerType
    {
        X = 0,
        Y1 = 1,
        Y2 = 2
    }

    /// <summary>
    /// Shadow edges
    /// </summary>
    [Flags]
    public enum ShadowStyle
    {
        /// <summary>
        /// These are flags, so several edges combine, e.g. Right | Bottom = 2 | 8 = 10.
        /// </summary>
        Top = 1,
        Right = 2,
        Left = 4,
        Bottom = 8,
        Inner = 16
    }

    /// <summary>
    /// Sizing handles of a graph object
    /// </summary>
    public enum SizingAction
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 3,
        Bottom = 4,
        TopLeft = 5,
        TopRight = 6,
        BottomLeft = 7,
        BottomRight = 8,
        /// <summary>
        /// Start and End sit at 10 and 20, clear of the edge and corner handles 1 to 8.
        /// </summary>
        Start = 10,
        End = 20
    }

    public enum StopDrawState
    {
        No = 0,
        Restart = 1,
        Abandon = 2
    }

    public enum XDirection
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public enum XDisplayPosition
    {
        /// <summary>
        /// Explicit is 0, so it is the default value of an unset field of this type.
        /// </summary>
        Explicit = 0,
        Left = 1,
        Center = 2,
        Right = 3,
        FullWidth = 4
    }

    public enum XJustification
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    /// <summary>
    /// Layout of the Y axes
    /// </summary>
    [TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum YAxesLayout
    {
        AllOutside = 0,
        InsideAndOutside = 1
    }

    public enum YDirection
    {
        Up = 0,
        Center = 1,
        Down = 2
    }

    public enum YDisplayPosition
    {
        Explicit = 0,
        Top = 1,
        Center = 2,
        Bottom = 3
    }

    public enum ZoomControlDockStyle
    {
        BottomRight = 0,
        BottomLeft = 1,
        TopRight = 2,
        TopLeft = 3
    }

    internal enum ZoomUndoRequired
    {
        No = 0,
        Yes = 1
    }
}
