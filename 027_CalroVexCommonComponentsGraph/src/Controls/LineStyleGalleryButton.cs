/*
 * A ribbon gallery button that previews a graph line style. It draws a horizontal line across its
 * middle with the style's dash pattern, at the pen width it was given. For the None style it draws
 * no line and shows a resource caption instead. Its own drawing is done first, and the base
 * owner-draw runs afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Divelements.SandRibbon;

using CalroVex.CommonComponents.Graph.Curves;

namespace CalroVex.CommonComponents.Graph.Controls
{
    internal class LineStyleGalleryButton : GalleryButton
    {
        #region Constructors (1) 

        /// <summary>
        /// The base starts with empty text; a caption is assigned only for the None style, during
        /// drawing.
        /// </summary>
        public LineStyleGalleryButton(GraphLineStyle lineStyle, int width) : base(String.Empty)
        {
            LineStyle = lineStyle;
            Width = width;
        }

        #endregion Constructors 

        #region Properties (3) 

        public GraphLineStyle LineStyle { get; set; }

        /// <summary>
        /// Used only as the pen width when drawing the sample line, not as a layout size.
        /// </summary>
        public int Width { get; set; }

        private bool TextSet { get; set; }

        #endregion Properties 

        #region Methods (1) 

        // Protected Methods (1) 

        protected override void OnOwnerDraw(Divelements.SandRibbon.DrawEventArgs e)
        {
            // Draw a line spanning the middle of the button
            Rectangle r = BoundsWithoutPadding;

            // Vertical centre of the padded bounds, raised by one pixel.
            int lineY = r.Y + r.Height / 2 - 1;

            if (LineStyle != GraphLineStyle.None)
            {
                using (Pen pen = new Pen(SystemColors.WindowText, (float)Width))
                {
                    pen.DashStyle = GraphLineStyleConverter.ToDashStyle(LineStyle);
                    // The line is inset 4 pixels from each side of the padded bounds.
                    e.RenderingContext.Graphics.DrawLine(pen, r.X + 4, lineY, r.Right - 4, lineY);
                }
            }
            else
            {
                // TextSet makes the caption get assigned on the first paint only, not on every
                // redraw.
                if (!TextSet)
                {
                    Text = Properties.Resources.LineStylePointsOnly;
                    TextSet = true;
                }
            }

            base.OnOwnerDraw(e);
        }

        #endregion Methods 
    }
}
