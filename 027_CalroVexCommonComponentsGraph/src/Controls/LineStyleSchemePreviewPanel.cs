/*
 * Paints a line-settings scheme as vertical line samples, sixteen per row, each drawn in black
 * with the entry's dash style and width. The number of rows comes from the entry count, and the
 * panel height is split evenly among those rows. Setting Scheme, or a change of focus, triggers a
 * repaint. A focus rectangle is drawn over the samples while the panel has focus.
 */
namespace CalroVex.CommonComponents.Graph.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.Graph.Curves;

    internal class LineStyleSchemePreviewPanel : System.Windows.Forms.UserControl
    {
        #region Constants (2) 

        private const int ItemsAcross = 16;

        private const int ItemOffset = 2;

        #endregion Constants 

        #region Instance Variables (1) 

        StyleScheme<LineSettings> _scheme;

        #endregion Instance Variables 

        #region Properties (1) 

        public StyleScheme<LineSettings> Scheme
        {
            get { return _scheme; }
            set
            {
                _scheme = value;
                Invalidate();
            }
        }

        #endregion Properties 

        #region Methods (4) 

        // Protected Methods (4) 

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (Brush brush = new System.Drawing.SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Scheme != null)
            {
                // Cell width for sixteen cells. For example, Width 290 gives (288 / 16) - 2 = 16.
                int buttonWidth = (Width - ItemOffset) / ItemsAcross - ItemOffset;

                base.OnPaint(e);

                int xPosition = ItemOffset;
                int yPosition = ItemOffset;
                // Ceiling division, with a minimum of one row. 17 entries give (17 + 15) / 16 = 2
                // rows, and 0 entries give 1 row.
                int rowCount = Math.Max(1, (Scheme.Count + ItemsAcross - 1) / ItemsAcross);
                // The height is shared evenly among the rows. For example, Height 40 with 2 rows
                // gives (38 / 2) - 2 = 17.
                int rowHeight = (Height - ItemOffset) / rowCount - ItemOffset;
    
                for (int i = 0; i < Scheme.Count; ++i)
                {
                    LineSettings line = Scheme.GetValue(i);

                    using (Pen pen = new Pen(Color.Black))
                    {
                        pen.DashStyle = GraphLineStyleConverter.ToDashStyle(line.LineStyle);
                        pen.Width = line.Width;
                        // Cell left plus half the cell width, minus half the line width. For
                        // example, a cell at x 2, 16 wide, with line width 3 gives 2 + 8 - 1 = 9.
                        int xPositionIn = xPosition + buttonWidth / 2 - line.Width / 2;
                        // Each sample spans its row's height, less the offset at top and bottom.
                        e.Graphics.DrawLine(pen, xPositionIn, yPosition, xPositionIn, yPosition + rowHeight);
                    }
     
                    // After every sixteenth sample, x returns to the left edge and y moves down by
                    // one row height plus the gap.
                    if ((i + 1) % ItemsAcross == 0)
                    {
                        xPosition = ItemOffset;
                        yPosition += rowHeight + ItemOffset;
                    }
                    else
                    {
                        xPosition += buttonWidth + ItemOffset;
                    }
                }
            }

            if (Focused)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            base.OnLostFocus(e);
        }

        #endregion Methods 
    }
}
