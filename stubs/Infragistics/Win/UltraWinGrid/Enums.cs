// Stand-in for the Infragistics WinForms grid (Infragistics.Win.UltraWinGrid): the option enums
// the project sets on layouts, bands, columns and cells.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
    public enum AllowAddNew { Default, No, Yes }
    public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }
    [Flags]
    public enum AllowMultiCellOperation { Default = 0, None = 1, Copy = 2, CopyWithHeaders = 4, Paste = 8 }
    public enum AllowRowSummaries { Default, False, True }
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    [Flags]
    public enum AutoResizeColumnWidthOptions { None = 0, IncludeHeader = 1, IncludeCells = 2 }
    public enum CellClickAction { Default, Edit, RowSelect, CellSelect }
    public enum ColumnSizingArea { Default, HeadersOnly, EntireColumn }
    public enum CellDisplayStyle { Default, FullEditorDisplay, FormattedText, PlainText }
    public enum RowLayoutSizing { None, Horizontal, Vertical, Both }
    public enum VisibleRelation { First, Last, Next, Previous }
    public enum ColumnStyle { Default, Edit, CheckBox, TriStateCheckBox, DropDownList }
    public enum EmptyRowStyle { Default, AlignWithDataRows, PrefixWithEmptyCell }
    public enum FilterUIType { Default, HeaderIcons, FilterRow }
    public enum FixedRowIndicator { Default, None, Button }
    public enum FixedRowSortOrder { Default, Sorted, FixOrder }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
    public enum HeaderStyle { Default, Standard, WindowsXPCommand }
    public enum MergedCellStyle { Default, Never, Always }
    public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }
    /// <summary>
    /// The library's PropertyCategories also has flags for single parts of a layout, such as bands
    /// and value lists; this stub has only None and All.
    /// </summary>
    [Flags]
    public enum PropertyCategories { None = 0, All = -1 }
    public enum RowConnectorStyle { Default, None, Solid }
    public enum RowFilterAction { Default, HideFilteredOutRows, DisableFilteredOutRows }
    public enum RowSelectorHeaderStyle { Default, None, SeparateElement, ColumnChooserButton }
    public enum RowSelectorNumberStyle { Default, None, RowIndex, ListIndex, VisibleIndex, RowNumbers }
    public enum RowSizing { Default, Fixed, Free, AutoFixed, AutoFree, Sychronized }
    public enum RowSizingArea { Default, RowSelectorsOnly, EntireRow }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum ScrollStyle { Default, Immediate, Deferred }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
    public enum SortIndicator { None, Ascending, Descending, Disabled }
    public enum SummaryDisplayAreas { None, BottomFixed, Bottom, Top }
    public enum SummaryPosition { Left, Center, Right, UseSummaryPositionColumn }
    public enum SummaryType { Sum, Average, Minimum, Maximum, Count, Custom }
    public enum SupportDataErrorInfo { Default, None, RowsOnly, CellsOnly, RowsAndCells }
    public enum TipStyle { Default, Show, Hide }
    public enum ViewStyle { SingleBand, MultiBand }
    public enum ViewStyleBand { Vertical, Horizontal, OutlookGroupBy }

    /// <summary>
    /// The library's UltraGridAction has many more actions than these; here only CutCells and
    /// DeleteCells carry fixed numbers.
    /// </summary>
    public enum UltraGridAction
    {
        AboveCell,
        BelowCell,
        NextCellByTab,
        PrevCellByTab,
        FirstRowInGrid,
        LastRowInGrid,
        LastCellInGrid,
        SelectFirstCellInRow,
        SelectLastCellInRow,
        EnterEditMode,
        Copy,
        CutCells = 49,
        DeleteCells = 50
    }

    /// <summary>
    /// The library's UltraGridState has many more state flags than these two.
    /// </summary>
    [Flags]
    public enum UltraGridState
    {
        None = 0,
        InEdit = 1,
        EditModeFixedInEffect = 2
    }
}
