/*
 * Paints a color scheme as a grid of filled swatches, eight per row, and can open a
 * ColorSchemePreviewDropDown under itself. Setting Scheme triggers a repaint. ShowDropDown creates
 * the drop-down on its first call and reuses it afterwards. Each call hands the drop-down the
 * current scheme and places it directly below the panel, as wide as the panel. Gaining or losing
 * focus also triggers a repaint, so the focus rectangle appears or disappears.
 */
namespace CalroVex.CommonComponents.Graph.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.Graph.Curves;

    internal class ColorSchemePreviewPanel : System.Windows.Forms.UserControl
    {
        #region Constants (2) 

        /// <summary>
        /// Number of swatches in a row before painting wraps to the next row.
        /// </summary>
        private const int ItemsAcross = 8;

        /// <summary>
        /// Gap in pixels around and between swatches.
        /// </summary>
        private const int ItemOffset = 2;

        #endregion Constants 

        #region Instance Variables (1) 

        StyleScheme<Color> _scheme;

        #endregion Instance Variables 

        #region Properties (2) 

        public StyleScheme<Color> Scheme
        {
            get { return _scheme; }
            set
            {
                _scheme = value;
                Invalidate();
            }
        }

        public ColorSchemePreviewDropDown DropDownControl { get; set; }

        #endregion Properties 

        #region Methods (5) 

        // Public Methods (1) 

        public void ShowDropDown()
        {
            if (DropDownControl == null)
            {
                // The form is created lazily, and later calls show the same instance again.
                DropDownControl = new ColorSchemePreviewDropDown();
            }

            DropDownControl.Scheme = Scheme;
    
            // Point (0, Height) is the panel's bottom-left corner in client coordinates. It is
            // converted to screen coordinates because the drop-down is a separate top-level form.
            DropDownControl.Location = PointToScreen(new System.Drawing.Point(0, Height));
            // Only the width is matched to the panel; the drop-down keeps its own height.
            DropDownControl.Size = new Size(Width, DropDownControl.Height);
            DropDownControl.Show();
        }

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
                // Eight cells share the width after the leading gap. For example, Width 170 gives
                // (168 / 8) - 2 = 19 pixels per swatch.
                int buttonWidth = (Width - ItemOffset) / ItemsAcross - ItemOffset;
                // The swatch height allows for two rows and is capped at the swatch width. For
                // example, Height 50 gives (48 / 2) - 2 = 22, and min(22, 19) = 19, so the
                // swatches are square.
                int buttonHeight = Math.Min((Height - ItemOffset) / 2 - ItemOffset, buttonWidth);

                base.OnPaint(e);
     
                int xPosition = ItemOffset;
                int yPosition = ItemOffset;
     
                for (int i = 0; i < Scheme.Count; ++i)
                {
                    using (Brush brush = new System.Drawing.SolidBrush(Scheme.GetValue(i)))
                    {
                        e.Graphics.FillRectangle(brush, xPosition, yPosition, buttonWidth, buttonHeight);
                    }
     
                    // After every eighth swatch (i = 7, 15, ...) x returns to the left edge and y
                    // moves down one row.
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

            // The focus rectangle is drawn even when Scheme is null.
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
