// Stand-in for the Infragistics WinForms grid (Infragistics.Win.UltraWinGrid): the elements the
// grid builds for a point or an item (a header, a row with its selector, a cell) so callers can
// hit-test, look up the item under the mouse and add their own child elements.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The element of the whole grid.</summary>
    public class UltraGridUIElement : UIElement
    {
        private readonly UltraGrid _grid;

        internal UltraGridUIElement(UltraGrid grid) : base(grid)
        {
            _grid = grid;
        }

        public override UIElement ElementFromPoint(Point point)
        {
            Rect = _grid.ClientRectangle;
            return _grid.HitTestElement(point) ?? (Rect.Contains(point) ? this : null);
        }

        /// <summary>The accessible object at a screen point; the scroll bars are named "Horizontal scrollbar" and "Vertical scrollbar".</summary>
        public AccessibleObject HitTest(int x, int y)
        {
            return _grid.AccessibleObjectAt(new Point(x, y));
        }
    }

    /// <summary>A column header.</summary>
    public class HeaderUIElement : UIElement
    {
        internal HeaderUIElement(UIElement parent, ColumnHeader header) : base(parent)
        {
            Header = header;
            Context = header;
        }

        public HeaderBase Header { get; private set; }

        internal override object FindContext(Type type)
        {
            var header = (ColumnHeader)Header;
            if (type.IsInstanceOfType(header)) return header;
            if (type.IsInstanceOfType(header.Column)) return header.Column;
            return null;
        }
    }

    /// <summary>The top-left element above the row selectors.</summary>
    public class RowSelectorHeaderUIElement : UIElement
    {
        internal RowSelectorHeaderUIElement(UIElement parent) : base(parent)
        {
        }
    }

    /// <summary>A row: its selector and its cells.</summary>
    public class RowUIElement : UIElement
    {
        internal RowUIElement(UIElement parent, UltraGridRow row) : base(parent)
        {
            Row = row;
            Context = row;
        }

        public UltraGridRow Row { get; private set; }
    }

    /// <summary>The selector at the left of a row.</summary>
    public class RowSelectorUIElement : UIElement
    {
        internal RowSelectorUIElement(UIElement parent, UltraGridRow row) : base(parent)
        {
            Row = row;
            Context = row;
        }

        public UltraGridRow Row { get; private set; }
    }

    /// <summary>A cell.</summary>
    public class CellUIElement : UIElement
    {
        internal CellUIElement(UIElement parent, UltraGridCell cell) : base(parent)
        {
            Cell = cell;
            Context = cell;
        }

        public UltraGridCell Cell { get; private set; }

        internal override object FindContext(Type type)
        {
            if (type.IsInstanceOfType(Cell)) return Cell;
            if (type.IsInstanceOfType(Cell.Column)) return Cell.Column;
            if (type.IsInstanceOfType(Cell.Row)) return Cell.Row;
            return null;
        }
    }

    /// <summary>The text and image of a cell.</summary>
    public class EditorWithTextUIElement : UIElement
    {
        internal EditorWithTextUIElement(UIElement parent) : base(parent)
        {
        }
    }

    /// <summary>The corner where scroll regions meet (the stand-in has one region each way, so builds none).</summary>
    public class RowColRegionIntersectionUIElement : UIElement
    {
        private RowColRegionIntersectionUIElement(UIElement parent) : base(parent)
        {
        }
    }

    /// <summary>The cell area of a row (the stand-in puts cells straight in the row element, so builds none).</summary>
    public class RowCellAreaUIElement : UIElement
    {
        private RowCellAreaUIElement(UIElement parent) : base(parent)
        {
        }
    }

    /// <summary>A special area of the grid (the stand-in shows none).</summary>
    public abstract class SpecialBoxBase
    {
        private SpecialBoxBase()
        {
        }
    }
}
