/*
 * Gallery button that draws a horizontal sample line for a line-width index instead of text. It is
 * built with empty text, and OnOwnerDraw paints the line before letting the base draw.
 */
using System.Drawing;
using Divelements.SandRibbon;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph.Controls
{
    class LineWidthGalleryButton : GalleryButton
    {
        readonly int _lineWidth;
        /// <summary>
        /// Indexes 1 to 9 map to these widths in points; index 1 is 0.25 pt.
        /// </summary>
        readonly float[] _multipliers = new float[] {
            0.25f, 0.5f, 0.75f, 1.0f, 1.5f, 2.25f, 3f, 4.5f, 6f
        };
        
        public LineWidthGalleryButton(int width)
            : base(string.Empty)
        {
            _lineWidth = width;
        }

        public int LineWidth
        {
            get { return _lineWidth; }
        }

        protected override void OnOwnerDraw(DrawEventArgs e)
        {
            Rectangle rect = BoundsWithoutPadding;
            int midPoint = rect.Y + (rect.Height / 2) - 1;

            using(Pen p = new Pen(SystemColors.WindowText))
            {
                // Points are 1/72 of an inch
                float width = 1f; 
                // Only indexes 1 to 9 use the table; zero, negatives or anything above 9 keep a
                // 1-pixel pen. Index 4 at 96 DPI gives 96 / 72 * 1.0 ≈ 1.33 pixels.
                if (_lineWidth > 0 && _lineWidth < _multipliers.Length + 1)
                {
                    // Get DPI multiplier
                    width = e.RenderingContext.Graphics.DpiY / 72f * _multipliers[_lineWidth - 1];
                }
                // Pen.Width is in pixels
                p.Width = width;                

                // Inset 4 pixels from each side, one pixel above the vertical middle.
                e.RenderingContext.Graphics.DrawLine(p, rect.X + 4, midPoint, rect.Right - 4, midPoint);
            }

            base.OnOwnerDraw(e);
        }
    }
}
