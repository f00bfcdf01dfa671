namespace CalroVex.CommonComponents.TartUI
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Divelements.SandRibbon;
    using Divelements.SandRibbon.Rendering;

    /// <summary>
    /// Ribbon button that adds a rounded gradient highlight while checked.
    /// </summary>
    internal class TRIOSStateButton : Button
    {
        protected override void DrawBackground(RenderingContext context)
        {
            base.DrawBackground(context);
            // The highlight is skipped while hovered, so the base hot look shows instead.
            if (!Hot && Checked)
            {
                // Draw the gradiant dot
                Rectangle imgRect = DrawingBounds;
                // Shrinking by 5 on each side gives a 40x30 highlight for a 50x40 button.
                imgRect.Inflate(-5, -5);
                Region bckgRegion = new Region(RoundedRectangle.Create(imgRect, 5)); // arc dimension

                // The gradient ends at the bottom of the bounds (Y plus height), and fades from
                // opaque gold to translucent white.
                LinearGradientBrush myB = new LinearGradientBrush(new Point(DrawingBounds.X, DrawingBounds.Y), new Point(DrawingBounds.X, DrawingBounds.Y + DrawingBounds.Height),
                    Color.FromArgb(255, 255, 216, 108), Color.FromArgb(155, 255, 255, 255));
                context.Graphics.FillRegion(myB, bckgRegion);
                myB.Dispose();
                bckgRegion.Dispose();
            }
        }
    }
}
