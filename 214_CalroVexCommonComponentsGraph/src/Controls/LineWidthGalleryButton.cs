using System.Drawing;
using Divelements.SandRibbon;

namespace CalroVex.CommonComponents.Graph.Controls
{
    /// <summary>
    /// Represents a line width item in the line width gallery, namely a line with a
    /// predetermined width
    /// </summary>
    internal class LineWidthGalleryButton : GalleryButton
    {
        /// <summary>
        /// Creates a gallery item with the given line width.
        /// </summary>
        /// <param name="width">The width this should be.</param>
        public LineWidthGalleryButton(int width) : base(string.Empty)
        {
            _lineWidth = width;
        }

        /// <summary>
        /// Gets the line width this represents.
        /// </summary>
        public int LineWidth
        {
            get { return _lineWidth; }
        }

        protected override void OnOwnerDraw(DrawEventArgs e)
        {
            Rectangle bounds = BoundsWithoutPadding;
            // Vertically centres the line, shifted up by one pixel.
            int top = bounds.Y + bounds.Height / 2 - 1;
            using (Pen pen = new Pen(SystemColors.WindowText))
            {
                float width = 1;
                // Widths outside 1 to 9 fall back to a one-pixel line rather than indexing past
                // the multiplier table.
                if (this._lineWidth > 0 && this._lineWidth < 10)
                {
                    // Converts points to pixels via DPI; at 96 DPI, width 5 gives 96/72 × 1.5 = 2
                    // pixels.
                    width = e.RenderingContext.Graphics.DpiY / 72 * _multipliers[this._lineWidth - 1];
                }
     
                pen.Width = width;
                // A four-pixel inset on each side keeps the line clear of the button edges.
                e.RenderingContext.Graphics.DrawLine(pen, bounds.X + 4, top, bounds.Right - 4, top);
            }
            // Drawn before the base so that base rendering is layered over the line.
            base.OnOwnerDraw(e);
        }

        #region Private Data

        /// <summary>
        /// Line width indicator, a one-based index into the width multipliers.
        /// </summary>
        private readonly int _lineWidth;

        /// <summary>
        /// The line width acts as an abstract indicator, NOT as a width
        /// in screen pixels! Thus 1.5 IS the same line width as Microsoft's 1.5px
        /// </summary>
        readonly float[] _multipliers = {0.25f, 0.5f, 0.75f, 1.0f, 1.5f, 2.25f, 3.0f, 4.5f, 6.0f};

        #endregion
    }
}
