/*
 * Paints a scheme of symbol ids as a grid, eight per row. Each symbol is centred in its cell and
 * drawn in black without a connecting line. Drawing needs both Scheme and DisplaySettings, whose
 * CustomSymbols are passed when each symbol is created. If either is missing, only the background
 * and the focus rectangle appear. Setting Scheme, or a change of focus, triggers a repaint;
 * setting DisplaySettings does not.
 */
namespace CalroVex.CommonComponents.Graph.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.Graph.Curves;
    using CalroVex.CommonComponents.Graph.Symbols;

    internal class SymbolSchemePreviewPanel : System.Windows.Forms.UserControl
    {
        #region Constants (2) 

        /// <summary>
        /// Number of symbols in a row before painting wraps to the next row.
        /// </summary>
        private const int ItemsAcross = 8;

        /// <summary>
        /// Gap in pixels around and between cells.
        /// </summary>
        private const int ItemOffset = 2;

        #endregion Constants 

        #region Instance Variables (1) 

        StyleScheme<int> _scheme;

        #endregion Instance Variables 

        #region Properties (2) 

        public StyleScheme<int> Scheme
        {
            get { return _scheme; }
            set
            {
                _scheme = value;
                Invalidate();
            }
        }

        public CurvesDisplaySettings DisplaySettings { get; set; }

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
            // Called unconditionally, so Paint handlers run even when nothing else is drawn.
            base.OnPaint(e);

            if (Scheme != null && DisplaySettings != null)
            {
                // Width 170 gives (168 / 8) - 2 = 19 pixels per cell.
                int buttonWidth = (Width - ItemOffset) / ItemsAcross - ItemOffset;
                // The cell height allows for two rows and is capped at the cell width. For
                // example, Height 30 gives (28 / 2) - 2 = 12, and min(12, 19) = 12.
                int buttonHeight = Math.Min((Height - ItemOffset) / 2 - ItemOffset, buttonWidth);

     
                int xPosition = ItemOffset;
                int yPosition = ItemOffset;
                // Half the cell width and half the cell height, used as the x and y offsets, so
                // each symbol is centred in its cell.
                int xPositionIn = buttonWidth / 2;     
                // With a 19 × 12 cell, the symbol is drawn 9 pixels right of and 6 pixels below
                // the cell's top-left corner.
                int yPositionIn = buttonHeight / 2;
                for (int i = 0; i < Scheme.Count; ++i)
                {
                    // A symbol of size 8 is created for each cell on every paint and disposed
                    // right after drawing.
                    using (GraphSymbol s = GraphSymbol.GetGraphSymbol(Scheme.GetValue(i), Color.Black, DisplaySettings.CustomSymbols, 8))
                    {
                        // Switches off the line so only the marker is drawn.
                        s.LineSettings = LineSettings.NoLine;
                        s.Draw(e.Graphics, new PointF(xPosition + xPositionIn, yPosition + yPositionIn));
                     
                        // After every eighth symbol, x returns to the left edge and y moves down
                        // one row.
                        if ((i + 1) % ItemsAcross == 0)
                        {
                            yPosition += buttonHeight + ItemOffset;
                            xPosition = ItemOffset;
                        }
                        else
                        {
                            xPosition += buttonWidth + ItemOffset;
                        }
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
