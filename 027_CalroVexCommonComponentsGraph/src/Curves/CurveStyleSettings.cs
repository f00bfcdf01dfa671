/*
 * Gathers the shared types that describe curves on a graph. It has flag sets that choose which
 * styles vary automatically for files, variables and zones, and numeric codes for what a group of
 * curves contains. It also has the selection and move modes, and the interfaces through which the
 * graph reads a results matrix, its axes and its shift factors. IGraphCurvesCollection takes a
 * selection type and a move type on Add. IGraphResultsMatrix exposes those same two types as
 * settable properties, next to CanSelect, CanMoveCurve and the other Can members.
 */
using System;
using System.Collections;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Curves
{
    #region CurveStyleSettings - defines how automatic settings are used when a new results file is added
    [Flags]
    public enum CurveStyleSettings
    {
        /// <summary>
        /// Color, Symbol, ExtraSymbol, LineStyle and Manual are the single bits 1, 2, 4, 8 and 16,
        /// so any mix of them fits in one value; for example, Color | LineStyle is 9.
        /// </summary>
        None = 0x00000000,
        Unknown = None,
        Color = 0x00000001,
        Symbol = 0x00000002,
        ExtraSymbol = 0x00000004,
        LineStyle = 0x00000008,
        Manual = 0x00000010,
        /// <summary>
        /// Every bit, the highest valid value.
        /// </summary>
        All = Color | Symbol | ExtraSymbol | LineStyle | Manual,
        /// <summary>
        /// Same and Unknown are 0 like None, and Colors is 1 like Color, so these names cannot be
        /// told apart by value. All, at 31, leaves out the bits from 32 upward that Sequential,
        /// LineThicknesses, Invisibilites and FileLineTypes use, so a mask with All does not test
        /// them.
        /// </summary>
        Same = None,
        Colors = Color,
        Sequential = 32,
        LineThicknesses = 64,
        Invisibilites = 128,
        FileLineTypes = 256
    }
    #endregion CurveStyleSettings - defines how automatic settings are used when a new results file is added

    /// <summary>
    /// With no explicit values the members run from 0 to 3 in order, so an unset field of this type
    /// reads as Coarse.
    /// </summary>
    public enum SymbolDensity
    {
        Coarse,
        Medium,
        Fine,
        EveryPoint
    }

    /// <summary>
    /// Ties one side of a curve to an axis and to a column and variable of a results matrix.
    /// Variable and VariableForDisplay are separate members of the same type, so they may hold
    /// different objects.
    /// </summary>
    public interface ICurveAxis
    {
        IAxis Axis { get; }
        int AxisIndex { get; }
        bool IsDefined { get; }
        IGraphResultsMatrix ResultsMatrix { get; }
        int ColumnIndex { get; }
        IVariableDisplay Variable { get; }
        IVariableDisplay VariableForDisplay { get; }
        int VariableIndex { get; }
    }

    /// <summary>
    /// No is 0, so an unset value of this type means No.
    /// </summary>
    public enum RepositionObjects
    {
        No,
        Yes
    }

    [Flags]
    public enum IgnoreAutomaticSettings
    {
        /// <summary>
        /// NoKeyValues and None are both 0, and File, Variable and Zone are the bits 1, 2 and 4;
        /// for example, File | Zone is 5.
        /// </summary>
        NoKeyValues = 0x00000000,
        None = NoKeyValues,
        File = 0x00000001,
        Variable = 0x00000002,
        Zone = 0x00000004
    }

    public enum GraphCurveContentType : int
    {
        /// <summary>
        /// The low three bits mark each part as single when set and multiple when clear: 4 for the
        /// file, 2 for the variable and 1 for the zone. The value 8 marks a thermal file. For
        /// example, thermal, several files, one variable and several zones gives 8 + 0 + 2 + 0 =
        /// 10, which is ThermalMultipleSingleMultiple.
        /// </summary>
        SingleSingleSingle = 0x00000007,		//SingleFile, SingleVariable, SingleZone
        SingleSingleMultiple = 0x00000006,	    //SingleFile, SingleVariable, MultipleZone
        SingleMultipleSingle = 0x00000005,	    //SingleFile, MultipleVariable, SingleZone
        SingleMultipleMultiple = 0x00000004,	//SingleFile, MultipleVariable, MultipleZone
        MultipleSingleSingle = 0x00000003,     //MultipleFile, SingleVariable, SingleZone
        MultipleSingleMultiple = 0x00000002,	//MultipleFile, SingleVariable, MultipleZone
        MultipleMultipleSingle = 0x00000001,    //MultipleFile, MultipleVariable, SingleZone
        MultipleMultipleMultiple = 0x00000000,  //MultipleFile, MultipleVariable, MultipleZone

        ThermalSingleSingleSingle = 0x0000000F,		//ThermalFile, SingleVariable, SingleZone
        ThermalSingleSingleMultiple = 0x0000000E,	//ThermalFile, SingleVariable, MultipleZone
        ThermalSingleMultipleSingle = 0x0000000D,	//ThermalFile, MultipleVariable, SingleZone
        ThermalSingleMultipleMultiple = 0x0000000C,	//ThermalFile, MultipleVariable, MultipleZone
        ThermalMultipleSingleSingle = 0x0000000B,	//ThermalMultipleFile, SingleVariable, SingleZone
        ThermalMultipleSingleMultiple = 0x0000000A,     //ThermalMultipleFile, SingleVariable, MultipleZone
        ThermalMultipleMultipleSingle = 0x00000009,	//ThermalMultipleFile, MultipleVariable, SingleZone
        ThermalMultipleMultipleMultiple = 0x00000008,	//ThermalMultipleFile, MultipleVariable, MultipleZone

        /// <summary>
        /// EntryCount is 16, one past the highest code 15, which fits an array with one slot per
        /// code.
        /// </summary>
        EntryCount = 0x00000010,                        //Number of enum elements so we dont have to change code if we add another
        /// <summary>
        /// No curve settings yet: the content of a single file, variable and zone, as the curves'
        /// display settings give without curves, so arrays indexed by content type hold it.
        /// </summary>
        Empty = SingleSingleSingle
    }

    /// <summary>
    /// Both delegates are internal, so only code in this assembly can name them.
    /// </summary>
    internal delegate void MatrixChangedDelegate(MultipleEventArgs e);
    internal delegate void InitializeSchemeDelegate();

    /// <summary>
    /// None is last (2), not 0, so a default-initialised value is X.
    /// </summary>
    public enum SymbolVariableMode
    {
        X,
        Y,
        None
    }

    /// <summary>
    /// A group of curves and cursors
    /// </summary>
    public interface IGraphCurvesCollection : System.Collections.Generic.IEnumerable<IGraphResultsMatrix>
    {
        /// <summary>
        /// Optional parameter defaults are bound at compile time from the declaration the call
        /// resolves to. Callers going through this interface therefore get Points and None here,
        /// whatever defaults an implementing class declares. Four of the add methods return an int;
        /// the overload for a whole results file returns nothing.
        /// </summary>
        int Add(ResultsMatrix resultsMatrix, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None, IPlottingDataSource plottingDataSource = null);

        int Add(IGraphResultsMatrix resultsMatrix, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None);

        void Add(IResultsFile resultsFile, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None);

        /// <summary>
        /// Only this ResultsMatrix overload can limit the special curve to listed variable ids.
        /// IGraphResultsMatrix.RestrictVariableIds is a settable list of the same type.
        /// </summary>
        int AddSpecialCurve(ResultsMatrix resultsMatrix, [System.ComponentModel.Localizable(false)] string specialCurveName, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None, System.Collections.Generic.List<System.Guid> restrictVariableIds = null);

        int AddSpecialCurve(IGraphResultsMatrix resultsMatrix, string specialCurveName, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None);

        void Remove(ResultsMatrix resultsMatrix);
        void Remove(IResultsFile resultsFile);
        void RemoveAll();

        bool Contains(ResultsMatrix resultsMatrix);
        IGraphResultsMatrix Find(ResultsMatrix resultsMatrix);

        int Count { get; }
        IGraphResultsMatrix this[int index] { get; }
        System.Collections.Generic.List<System.Guid> NonGreyCurveZoneIds { get; set; }
        System.Collections.Generic.List<System.Guid> HalfGreyCurveZoneIds { get; set; }
        System.Collections.Generic.List<System.Guid> HalfGreyVariableIds { get; set; }
        int[] HalfGreyPointRange { get; set; }
        event EventHandler<CurveEventArgs> CurveMoved;

        /// <summary>
        /// Suspend and resume come as a pair. The resume call takes the zone ids that were added
        /// and whether any were removed, so the caller has to collect those changes itself while
        /// updates are suspended.
        /// </summary>
        void SuspendUpdateAvailableVariables();
        void ResumeUpdateAvailableVariables(System.Collections.Generic.List<System.Guid> addedZones, bool anyRemoved);
    }



    /// <summary>
    /// The first seventeen members run from 0 to 16 in order. The six later names start at 1000, so
    /// they never share a value with the first group.
    /// </summary>
    public enum GraphCurveSelectionType
    {
        None,
        Curve,
        Points,
        ContiguousPoints,
        SinglePoint,
        AllShown,
        Automatic,
        File,
        Hidden,
        RedAsterisk,
        All,
        Associate,
        AssociateAndAutoSegment,
        CanBeSelected,
        DoNotAllowMultiSelect,
        Manual,
        SnapToPoints,
        // Members the main program's callers use.
        Cursor = 1000,
        DataFile = 1001,
        Multiple = 1002,
        RangeOnly = 1003,
        Single = 1004,
        Yes = 1005,
    }

    /// <summary>
    /// Members run from 0 to 13. Both equals CurveXAndY (3) and Horizontal equals CurveXOnly (1).
    /// MoveNone (12) and OnlyX (13) are values distinct from None (0) and CurveXOnly, so a test for
    /// None does not match MoveNone.
    /// </summary>
    public enum GraphCurveMoveType
    {
        None,
        CurveXOnly,
        CurveYOnly,
        CurveXAndY,
        PointXOnly,
        PointYOnly,
        PointXAndY,
        Active,
        Independent,
        Copy,
        DoNotAllowMove,
        Manual,
        MoveNone,
        OnlyX,
        // Members the main program's callers use.
        Both = CurveXAndY,
        Horizontal = CurveXOnly,
    }

    /// <summary>
    /// Point values are read either by variable index or by variable id. NumberOfPoints and
    /// NumberOfCachedPoints are separate counts, so a loop has to use the count that matches the
    /// indexes it walks. OriginalResultsMatrix returns the concrete ResultsMatrix type that the
    /// collection's Add, Remove and Find take.
    /// </summary>
    public interface IGraphResultsMatrix
    {
        bool CanMoveCurve { get; }
        bool CanMovePoints { get; }
        bool CanOnlySelectContiguousPoints { get; }
        bool CanSelect { get; }
        bool CanSelectAnyPoints { get; }
        bool CanSelectMultiplePoints { get; }
        bool ContainsVariable(Guid variable);
        /// <summary>
        /// This overload also gives the index where the variable was found. C# requires the out
        /// value to be assigned even when the result is false.
        /// </summary>
        bool ContainsVariable(Guid variable, out int foundIndex);
        bool Displayed { get; set; }
        bool DisplayedInLegend { get; set; }
        bool DoDisplayInLegend { get; }
        string GetLegendText(System.Collections.Generic.List<System.Guid> automaticTextIds);
        string GetLegendText(System.Collections.Generic.List<System.Guid> automaticTextIds, Guid fileOrZoneId);
        double GetNumericValue(int variableIndex, int pointNumber);
        double GetNumericValue(Guid variableId, int pointNumber);
        double GetValue(int pointIndex, CalroVex.CommonComponents.Graph.Curves.ICurveAxis curveAxis, int yAxisIndex);
        /// <summary>
        /// GetValue takes the ICurveAxis interface, but GetValueDisplayPosition takes the concrete
        /// CurveAxis class, so only GetValue accepts any ICurveAxis implementation.
        /// </summary>
        DisplayValue GetValueDisplayPosition(int pointIndex, CurveAxis curveAxis, int yAxisIndex);
        bool IsForeground { get; set; }
        Guid MatrixId { get; }
        GraphCurveMoveType MoveType { get; set; }
        String OverriddenLegendText { get; set; }
        IResultsFile ResultsFile { get; }
        ResultsMatrix OriginalResultsMatrix { get; }
        int NumberOfPoints { get; }
        int NumberOfCachedPoints { get; }
        String SpecialCurveName { get; }
        bool IsSpecialCurve { get; }
        GraphCurveSelectionType SelectionType { get; set; }
        bool UseOverriddenLegendText { get; set; }
        System.Guid ZoneId { get; }
        System.Guid FileId { get; }
        bool DoShowProperties { get; set; }
        IResultsZone Zone { get; }
        System.Collections.Generic.List<System.Guid> RestrictVariableIds { get; set; } // restrict special curves to specific variables
    }

    /// <summary>
    /// Specifies settings for how a data point that a content because x and y can be merged
    /// </summary>
    [Flags]
    public enum PointStampContents
    {
        /// <summary>
        /// X, Time, Temperature and Y are the bits 1, 2, 4 and 8, and DrawArrow is 0x80 = 128,
        /// which leaves 16, 32 and 64 unused. XAndY is 9 and XAndYAndArrow is 137.
        /// </summary>
        None = 0,
        X = 0x00000001,
        Time = 0x00000002,
        Temperature = 0x00000004,
        Y = 0x00000008,
        XAndY = X | Y,
        DrawArrow = 0x00000080,
        XAndYAndArrow = XAndY | DrawArrow
    }

    /// <summary>
    /// LayerCurve is 0, so a default value is LayerCurve.
    /// </summary>
    public enum GraphCurveType
    {
        LayerCurve,
        Cursor
    }

    /// <summary>
    /// Combines the settings of a Results Zone with those of a Results Matrix
    ///  so we can get actual settings for a variable
    /// </summary>
    public interface IGraphResultsMatrixShiftFactors
    {
        /// <summary>
        /// The X shift is a single value. Y shifts are kept per variable and can be reached either
        /// by variable id or by a Y axis index and Y variable index pair.
        /// </summary>
        double XShiftFactor { get; set; }
        double GetYShiftFactor(Guid variableId);
        double GetYShiftFactor(int yAxisIndex, int yVariableIndex);
        void SetYShiftFactor(Guid variableId, double shiftFactor);
        void SetYShiftFactor(int yAxisIndex, int yVariableIndex, double shiftFactor);
        void ResetShiftFactors();
        /// <summary>
        /// Takes the display values with a separate count, plus the axis, its scale type and the
        /// same axis and variable index pair that GetYShiftFactor takes.
        /// </summary>
        void ApplyShiftFactor(double[] displayValues, int count, IAxis axis, AxisScaleTypes axisScaleType, int axisIndexY, int variableIndexY);
    }
}
