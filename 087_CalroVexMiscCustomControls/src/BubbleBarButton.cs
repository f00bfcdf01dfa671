/*
 * Fixed-size 214x99 button painted entirely by hand from resource bitmaps. Focus and enabled
 * changes trigger a repaint. OnPaint picks the background image from those two states, then draws
 * the text in a fixed box, the Image scaled to 99x99 at the left, and an optional 24x24
 * AdornmentImage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Misc.CustomControls.Properties;
using System.ComponentModel;

namespace CalroVex.Misc.CustomControls
{
    public class BubbleBarButton : Button
    {
        public BubbleBarButton()
        {
            // Equal minimum, maximum and current size lock the button at 214x99.
            this.MinimumSize = this.MaximumSize = this.Size = new Size(214, 99);
            this.TextAlign = ContentAlignment.MiddleLeft;
            this.BackColor = Color.Transparent;
            // UserPaint with transparency and double buffering lets OnPaint replace the standard
            // button drawing.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Opaque, false);
            this.GotFocus += new EventHandler(BubbleBarButton_FocusChanged);
            this.LostFocus += new EventHandler(BubbleBarButton_FocusChanged);
            this.EnabledChanged += new EventHandler(BubbleBarButton_EnabledChanged);
        }

		[Category("Appearance")]
		[Description("A 24x24 Image to draw in the corner to denote a task to the button.")]
		public Image AdornmentImage
		{
			get;
			set;
		}

        /// <summary>
        /// Invalidates because the background image depends on Focused.
        /// </summary>
        private void BubbleBarButton_FocusChanged(Object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Invalidates because disabled buttons use a different background image and gray text.
        /// </summary>
        private void BubbleBarButton_EnabledChanged(Object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The designer still paints when Visible is false; there the elementOff image is used.
            if (Visible || DesignMode)
            {
                Image bmpButton;
                if (Visible && Enabled)
                    bmpButton = this.Focused ? Resources.elementSelected : Resources.element;
                else
                    bmpButton = Resources.elementOff;

                Graphics g = e.Graphics;
                g.DrawImage(bmpButton, 0, 0, bmpButton.Width, bmpButton.Height);

                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    // The text box spans x 95 to 190 and y 25 to 65, to the right of the 99 px
                    // image area.
                    g.DrawString(this.Text, this.Font, this.Enabled ? SystemBrushes.WindowText : SystemBrushes.GrayText,
                                new RectangleF(95, 25, 95, 40), sf);
                }

                if (this.Image != null)
                {
                    // Scaled to 99x99 whatever its source size.
                    g.DrawImage(this.Image, 0, 0, 99, 99);
                }

				if (this.AdornmentImage != null)
				{
					// Placed at (54, 60), over the lower right of the 99x99 image area.
					g.DrawImage(this.AdornmentImage, 54, 60, 24, 24);
				}
			}
		}
    }
}
