// Stand-in for the Infragistics WinForms grid (Infragistics.Win.UltraWinGrid): the event
// arguments and handler types of UltraGrid.
using System;
using System.ComponentModel;
using System.Drawing.Printing;

namespace Infragistics.Win.UltraWinGrid
{
    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        public UltraGridCell Cell { get; private set; }
    }

    public class CancelableCellEventArgs : CancelEventArgs
    {
        public CancelableCellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        public UltraGridCell Cell { get; private set; }
    }

    public class ClickCellEventArgs : CellEventArgs
    {
        public ClickCellEventArgs(UltraGridCell cell) : base(cell)
        {
        }
    }

    public class BeforeCellUpdateEventArgs : CancelableCellEventArgs
    {
        public BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue) : base(cell)
        {
            NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }

    /// <summary>
    /// The library's BeforeExitEditModeEventArgs also carries ForceExit and
    /// CancellingEditOperation; this stub class adds nothing to CancelEventArgs.
    /// </summary>
    public class BeforeExitEditModeEventArgs : CancelEventArgs
    {
    }

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }
    }

    public class DoubleClickRowEventArgs : EventArgs
    {
        public DoubleClickRowEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }
    }

    public class DoubleClickHeaderEventArgs : EventArgs
    {
        public DoubleClickHeaderEventArgs(HeaderBase header)
        {
            Header = header;
        }

        public HeaderBase Header { get; private set; }
    }

    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout)
        {
            Layout = layout;
        }

        public UltraGridLayout Layout { get; private set; }
    }

    public class AfterSelectChangeEventArgs : EventArgs
    {
        public AfterSelectChangeEventArgs(Type type)
        {
            Type = type;
        }

        /// <summary>The kind of item whose selection changed (UltraGridRow, UltraGridCell or ColumnHeader).</summary>
        public Type Type { get; private set; }
    }

    /// <summary>
    /// The library's arguments name the filtered column and its new filter through Column and
    /// NewColumnFilter; this stub class carries no data.
    /// </summary>
    public class AfterRowFilterChangedEventArgs : EventArgs
    {
    }

    public class AfterUltraGridPerformActionEventArgs : EventArgs
    {
        public AfterUltraGridPerformActionEventArgs(UltraGridAction action)
        {
            UltraGridAction = action;
        }

        public UltraGridAction UltraGridAction { get; private set; }
    }

    public enum PosChanged
    {
        Moved,
        Sized,
        Swapped,
        HiddenStateChanged
    }

    /// <summary>
    /// In the library, both column position argument classes also give the affected headers through
    /// ColumnHeaders; in this stub they pass only the kind of change.
    /// </summary>
    public class AfterColPosChangedEventArgs : EventArgs
    {
        public AfterColPosChangedEventArgs(PosChanged posChanged)
        {
            PosChanged = posChanged;
        }

        public PosChanged PosChanged { get; private set; }
    }

    public class BeforeColPosChangedEventArgs : CancelEventArgs
    {
        public BeforeColPosChangedEventArgs(PosChanged posChanged)
        {
            PosChanged = posChanged;
        }

        public PosChanged PosChanged { get; private set; }
    }

    public class RowScrollRegionEventArgs : EventArgs
    {
        public RowScrollRegionEventArgs(RowScrollRegion rowScrollRegion)
        {
            RowScrollRegion = rowScrollRegion;
        }

        public RowScrollRegion RowScrollRegion { get; private set; }
    }

    /// <summary>Page header and footer of a printed grid.</summary>
    public class LogicalPageLayoutInfo
    {
        public string PageHeader { get; set; }
        public Appearance PageHeaderAppearance { get; } = new Appearance();
        public int PageHeaderHeight { get; set; }
        public string PageFooter { get; set; }
        public Appearance PageFooterAppearance { get; } = new Appearance();
        public int PageFooterHeight { get; set; }
    }

    public class CancelablePrintEventArgs : CancelEventArgs
    {
        public CancelablePrintEventArgs(PrintDocument printDocument, LogicalPageLayoutInfo defaultLogicalPageLayoutInfo)
        {
            PrintDocument = printDocument;
            DefaultLogicalPageLayoutInfo = defaultLogicalPageLayoutInfo;
        }

        public PrintDocument PrintDocument { get; private set; }
        public LogicalPageLayoutInfo DefaultLogicalPageLayoutInfo { get; private set; }
    }

    public delegate void CellEventHandler(object sender, CellEventArgs e);
    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);
    public delegate void ClickCellEventHandler(object sender, ClickCellEventArgs e);
    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);
    public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);
    public delegate void RowEventHandler(object sender, RowEventArgs e);
    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);
    public delegate void DoubleClickHeaderEventHandler(object sender, DoubleClickHeaderEventArgs e);
    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);
    public delegate void AfterRowFilterChangedEventHandler(object sender, AfterRowFilterChangedEventArgs e);
    public delegate void AfterUltraGridPerformActionEventHandler(object sender, AfterUltraGridPerformActionEventArgs e);
    public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);
    public delegate void BeforeColPosChangedEventHandler(object sender, BeforeColPosChangedEventArgs e);
    public delegate void RowScrollRegionEventHandler(object sender, RowScrollRegionEventArgs e);
    public delegate void InitializePrintEventHandler(object sender, CancelablePrintEventArgs e);
}
