// Stand-in for the Infragistics WinForms grid printing (Infragistics.Win.UltraWinGrid.
// UltraGridPrintDocument): prints a grid's shown columns and rows as a table over as many pages as
// needed, under the page header and above the page footer that the grid's InitializePrint event
// sets.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridPrintDocument : PrintDocument
    {
        private LogicalPageLayoutInfo _pageLayout;
        private List<UltraGridColumn> _columns;
        private List<UltraGridRow> _rows;
        private int _nextRow;
        private int _page;

        public UltraGrid Grid { get; set; }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            _pageLayout = new LogicalPageLayoutInfo();
            if (Grid != null)
            {
                var args = new CancelablePrintEventArgs(this, _pageLayout);
                Grid.RaiseInitializePrint(args);
                if (args.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                _columns = Grid.DisplayLayout.Bands[0].Columns.Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePositionValue).ThenBy(c => c.Index).ToList();
                _rows = Grid.Rows.Where(r => !r.Hidden).ToList();
            }
            else
            {
                _columns = new List<UltraGridColumn>();
                _rows = new List<UltraGridRow>();
            }
            _nextRow = 0;
            _page = 0;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            _page++;
            Graphics g = e.Graphics;
            Rectangle margins = e.MarginBounds;
            Font font = Grid != null ? Grid.Font : Control.DefaultFont;
            int top = margins.Top;

            if (!string.IsNullOrEmpty(_pageLayout.PageHeader))
            {
                int height = Math.Max(_pageLayout.PageHeaderHeight, font.Height);
                DrawText(g, _pageLayout.PageHeader, _pageLayout.PageHeaderAppearance, font, new Rectangle(margins.Left, top, margins.Width, height));
                top += height;
            }
            int bottom = margins.Bottom;
            if (!string.IsNullOrEmpty(_pageLayout.PageFooter))
            {
                int height = Math.Max(_pageLayout.PageFooterHeight, font.Height);
                bottom -= height;
                DrawText(g, _pageLayout.PageFooter, _pageLayout.PageFooterAppearance, font, new Rectangle(margins.Left, bottom, margins.Width, height));
            }

            int totalWidth = Math.Max(1, _columns.Sum(c => c.Width));
            float scale = Math.Min(1f, margins.Width / (float)totalWidth);
            int rowHeight = font.Height + 4;
            int x = margins.Left;
            foreach (UltraGridColumn column in _columns)
            {
                int width = (int)(column.Width * scale);
                var cell = new Rectangle(x, top, width, rowHeight);
                g.FillRectangle(Brushes.Gainsboro, cell);
                g.DrawRectangle(Pens.Gray, cell);
                TextRenderer.DrawText(g, column.Header.Caption ?? column.Key, font, cell, Color.Black, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                x += width;
            }
            top += rowHeight;

            while (_nextRow < _rows.Count && top + rowHeight <= bottom)
            {
                UltraGridRow row = _rows[_nextRow++];
                x = margins.Left;
                foreach (UltraGridColumn column in _columns)
                {
                    int width = (int)(column.Width * scale);
                    var cell = new Rectangle(x, top, width, rowHeight);
                    g.DrawRectangle(Pens.LightGray, cell);
                    TextRenderer.DrawText(g, row.Cells[column].Text, font, cell, Color.Black, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                    x += width;
                }
                top += rowHeight;
            }
            e.HasMorePages = _nextRow < _rows.Count;
        }

        private static void DrawText(Graphics g, string text, Appearance appearance, Font baseFont, Rectangle bounds)
        {
            Font font = appearance.FontData.CreateFont(baseFont);
            TextFormatFlags flags = TextFormatFlags.WordBreak;
            flags |= appearance.TextHAlign == HAlign.Right ? TextFormatFlags.Right : appearance.TextHAlign == HAlign.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left;
            flags |= appearance.TextVAlign == VAlign.Bottom ? TextFormatFlags.Bottom : appearance.TextVAlign == VAlign.Middle ? TextFormatFlags.VerticalCenter : TextFormatFlags.Top;
            TextRenderer.DrawText(g, text, font, bounds, appearance.ForeColor.IsEmpty ? Color.Black : appearance.ForeColor, flags);
            if (font != baseFont) font.Dispose();
        }
    }
}
