using System.Drawing;
using System.Drawing.Drawing2D;
using Divelements.SandRibbon.Rendering;

namespace CalroVex.CommonComponents.TartUI.G3 {
    /// <summary>
    /// Define a sub-class of the basic SandRibbon Button class so that we can over-write the DrawBackground method.
    /// This sub-class is supposed to be used for buttons that are State buttons.
    /// </summary>
    internal class TRIOSStateButton : Divelements.SandRibbon.Button {
        /// <summary>
        /// Draws a rounded gradient highlight for a checked button. It is skipped while the button
        /// is hot, so hover drawing stays unchanged.
        /// </summary>
        protected override void DrawBackground(RenderingContext context) {
            base.DrawBackground(context);
            //Over-write the Draw Background that is empty. In the base class.
            //Added April 25,2011
            if (!Hot && Checked) {
                Rectangle backRect = DrawingBounds;
                // The highlight is inset 5 pixels on every side, with corners of radius 5.
                backRect.Inflate(-5, -5);
                Region r = new Region(RoundedRectangle.Create(backRect, 5, RoundedRectangle.RectangleCorners.All));
                // The gradient ends at the bottom of the bounds (Y plus Height).
                var lgb = new LinearGradientBrush(new Point(DrawingBounds.X, DrawingBounds.Y),
                        new Point(DrawingBounds.X, DrawingBounds.Y + DrawingBounds.Height),
                        Color.FromArgb(255, 255, 216, 108),
                        Color.FromArgb(155, 255, 255, 255));
                context.Graphics.FillRegion(lgb, r);
                lgb.Dispose();
                r.Dispose();
            }
        }
    }
}
