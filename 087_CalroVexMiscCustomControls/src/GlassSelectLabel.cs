/*
 * Paints a label with a green glow, a rounded double outline and a glassy top sheen while the
 * pointer hot-tracks it or its BackColor is LightSteelBlue, and otherwise leaves painting to the
 * UltraLabel base. OnPaint builds two size-bound brushes through CreateBrushes, and OnSizeChanged
 * and Dispose release them. The LightSteelBlue case also draws SelectedImage at the left and
 * shifts the text past it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Misc.CustomControls
{
    public class GlassSelectLabel : Infragistics.Win.Misc.UltraLabel
    {
        #region Private Members
        /// <summary>
        /// Path gradient over the control rectangle, so it only fits the size it was built at.
        /// </summary>
        private Brush GradientBrush { get; set; }
        /// <summary>
        /// Fades from fully transparent white at the top to white with alpha 50 at half the control
        /// height.
        /// </summary>
        private Brush GlassBrush { get; set; }
        #endregion

        #region Constructor
        public GlassSelectLabel() : base()
        {
            this.SelectedImage = Properties.Resources.media_play_green;
            this.SelectedGradient1 = SystemColors.Control;
            this.SelectedGradient2 = Color.LightGreen;
        }
        #endregion

        #region Properties
        /// <summary>Gets setsan image to draw on top of the image when it's selected.</summary>
        public Image SelectedImage { get; set; }
        /// <summary>Gets sets the first of two colors to use for the selected temp
        /// control's glass effect.</summary>
        public Color SelectedGradient1 { get; set; }
        /// <summary>Gets sets the second of two colors to use for the selected temp
        /// control's glass effect.</summary>
        public Color SelectedGradient2 { get; set; }
        #endregion

        #region Protected Methods
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Brushes are built on the first paint from the size at that moment and kept until
            // the size changes or disposal.
            if (this.GradientBrush == null) this.CreateBrushes();

            // Custom painting also needs a built brush and a non-null SelectedImage; without
            // either, even a hot-tracked label falls back to base painting.
            if ((this.IsOverHotTrackArea || this.BackColor == Color.LightSteelBlue) && this.GradientBrush != null && this.SelectedImage != null)
            {
                pe.Graphics.FillPolygon(this.GradientBrush, new Point[]
                {
                    new Point(0, 0),
                    new Point(0, this.Height),
                    new Point(this.Width, this.Height),
                    new Point(this.Width, 0)
                });
                using (Pen pen = new Pen(Color.LightGray, 1))
                {
                    pen.EndCap = pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;

                    using (StringFormat sFormat = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center })
                    {
                        // Text is left-aligned and vertically centred; with a LightSteelBlue back
                        // color it starts SelectedImage.Width + 4 pixels in, e.g. 20 for a
                        // 16-pixel image, clearing the image drawn at x = 4.
                        pe.Graphics.DrawString(this.Text, this.Font, SystemBrushes.WindowText, 
                            new RectangleF((this.BackColor == Color.LightSteelBlue) ? this.SelectedImage.Width + 4 : 0, 0, this.Width, this.Height), sFormat); 
                    }

                    using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
                    {
                        // Rounded outline inset by 2 with 4 by 4 corner arcs: for a 100 x 30
                        // control the right arcs start at x = 94 and the bottom ones at y = 24, so
                        // it spans 2 to 98 across and 2 to 28 down.
                        graphicsPath.AddArc(2, 2, 4, 4, 180, 90);
                        graphicsPath.AddArc((2 + this.Width - 4) - 4, 2, 4, 4, 270, 90);
                        graphicsPath.AddArc((2 + this.Width - 4) - 4, (2 + this.Height - 4) - 4, 4, 4, 0, 90);
                        graphicsPath.AddArc(2, (2 + this.Height - 4) - 4, 4, 4, 90, 90);
                        graphicsPath.CloseAllFigures();

                        pe.Graphics.DrawPath(pen, graphicsPath);
                    }
                }
                using (Pen pen = new Pen(Color.White, 1))
                {
                    using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
                    {
                        // Same shape inset by 1, spanning 1 to 99 across a 100-wide control, just
                        // outside the gray outline.
                        graphicsPath.AddArc(1, 1, 4, 4, 180, 90);
                        graphicsPath.AddArc((1 + this.Width - 2) - 4, 1, 4, 4, 270, 90);
                        graphicsPath.AddArc((1 + this.Width - 2) - 4, (1 + this.Height - 2) - 4, 4, 4, 0, 90);
                        graphicsPath.AddArc(1, (1 + this.Height - 2) - 4, 4, 4, 90, 90);
                        graphicsPath.CloseAllFigures();

                        pe.Graphics.DrawPath(pen, graphicsPath);
                    }
                }
                // Centres the image vertically, then moves it 2 pixels down: height 30 and a
                // 16-pixel image give top = 7 + 2 = 9.
                int top = (this.Height - this.SelectedImage.Height) / 2 + 2;
                if (this.BackColor == Color.LightSteelBlue)
                    pe.Graphics.DrawImage(this.SelectedImage, new Rectangle(4, top, this.SelectedImage.Size.Width, this.SelectedImage.Size.Height));

                // Sheen covers the upper half from x = 4 to Width - 8 and is drawn last, so it
                // tints everything beneath it.
                pe.Graphics.FillPolygon(GlassBrush, new Point[]
                {
                    new Point(4, 4),
                    new Point(4, this.Height/2),
                    new Point(this.Width-8, this.Height / 2),
                    new Point(this.Width - 8, 4)
                });
            }
            else base.OnPaint(pe);
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            if (this.GradientBrush != null)
            {
                // Nulling as well as disposing matters: OnPaint tests GradientBrush for null, so a
                // disposed but non-null brush would be reused.
                this.GradientBrush.Dispose();
                this.GradientBrush = null;
            }
            if (this.GlassBrush != null)
            {
                this.GlassBrush.Dispose();
                this.GlassBrush = null;
            }
            base.OnSizeChanged(e);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds both brushes from the current Width and Height; the path gradient runs from Lime
        /// at the centre toward the surround colours at the rectangle's edge.
        /// </summary>
        private void CreateBrushes()
        {
            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
            {
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            path.AddRectangle(rect);
            GradientBrush = new System.Drawing.Drawing2D.PathGradientBrush(path)
                {CenterColor = Color.Lime, SurroundColors = new Color[] { Color.White, Color.LightGreen, Color.Green }};
            }
            GlassBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, 0), new Point(0, this.Height / 2), Color.FromArgb(0, Color.White), Color.FromArgb(50, Color.White));
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (this.GradientBrush != null)
            {
                this.GradientBrush.Dispose();
                this.GradientBrush = null;
            }
            if (this.GlassBrush != null)
            {
                this.GlassBrush.Dispose();
                this.GlassBrush = null;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
