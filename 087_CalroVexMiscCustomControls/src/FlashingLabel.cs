/*
 * Label that repaints about every 20 ms, drawing its text first with a green-to-window gradient
 * that moves right each paint and then in WindowText color on top. The timer starts on the first
 * paint, stops when the label loses its parent and is disposed with the label. FontSize also
 * resizes the label and pushes the nearest panel below it down by the same amount.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace CalroVex.Misc.CustomControls
{
    public sealed class FlashingLabel : Label
    {
        #region Members
        /// <summary>
        /// Each tick only invalidates; the gradient moves in OnPaint.
        /// </summary>
        private readonly Timer flashTimer = new Timer { Interval = 20 };

        /// <summary>
        /// Gradient start x; grows 10 px per paint and returns to 0 once past the text's right end.
        /// </summary>
        private Int32 flashOffset;

        /// <summary>
        /// Recreated on every paint; the previous brush is disposed first.
        /// </summary>
        private Brush flashingBrush;
        #endregion
        
        #region Public Methods

        public FlashingLabel()
            : base()
        {
            this.TextAlign = ContentAlignment.MiddleLeft;
            this.BackColor = Color.Transparent;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Opaque, false);
            flashTimer.Tick += FlashTimerTick;
        }

        public Single FontSize
        {
            get
            {
                return this.Font.SizeInPoints;
            }
            set
            {
                // Going from 10 to 14 points gives yChange 4: the label grows 4 px and the nearest
                // lower panel moves down 4 px. The new Font keeps only the old family.
                Single yChange = value - this.Font.SizeInPoints;
                this.Font = new Font(this.Font.FontFamily, value);
                this.Size = new Size(this.Size.Width, (Int32)(this.Size.Height + yChange));

                Control foundChild = null;
                Int32 minDistance = Int32.MaxValue;

                //if the control has a parent, find the panel whose y is closest to this control
                if (this.Parent != null)
                {
                    foreach (Control c in this.Parent.Controls)
                    {
                        // Only Panels strictly below the label count; the smallest positive Y
                        // distance wins, and on ties the first found is kept.
                        if (c is Panel && ((Panel)c).Location.Y - this.Location.Y > 0 &&
                            ((Panel)c).Location.Y - this.Location.Y < minDistance)
                        {
                            foundChild = c;
                            minDistance = ((Panel)c).Location.Y - this.Location.Y;
                        }
                    }
                }

                if (foundChild != null)
                {   //..then move it down an equal amount
                    foundChild.Location = new Point(foundChild.Location.X, (Int32)(foundChild.Location.Y + yChange));
                }
            }
        }

        #endregion
        #region Private Functions

        private void FlashTimerTick(Object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Stopping on detach keeps ticks from invalidating a label that has no parent.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            // The timer starts again on the next paint once the label is shown.
            if (this.Parent == null)
                flashTimer.Stop();
            base.OnParentChanged(e);
        }

        /// <summary>
        /// Stops and disposes the timer and the last gradient brush along with the label.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                flashTimer.Stop();
                flashTimer.Dispose();
                if (flashingBrush != null)
                    flashingBrush.Dispose();
            }
            base.Dispose(disposing);
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            // The timer is started lazily here, so a label that is never painted never ticks.
            if (!flashTimer.Enabled)
                flashTimer.Start();

            Graphics g = e.Graphics;

            if (flashingBrush != null)
                flashingBrush.Dispose();

            SizeF sz = g.MeasureString(this.Text, this.Font);
            // A 200 px label with 80 px text gives start 60 and end 140. The offset then takes 15
            // paints, 0 through 140, per sweep.
            Int32 start = this.Width / 2 - (Int32)sz.Width / 2;
            Int32 end = start + (Int32)sz.Width;

            // Math.Max keeps the gradient rectangle at least 1 px wide, as LinearGradientBrush
            // rejects a zero-width rectangle, including when text wider than the label makes start
            // negative.
            flashingBrush = new LinearGradientBrush(new RectangleF(flashOffset, 0, Math.Max(1, start + flashOffset), this.DisplayRectangle.Height), Color.Green, SystemColors.Window, 0f); //horizontal
            if ((flashOffset += 10) > end) flashOffset = 0;
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.DrawString(this.Text, this.Font, flashingBrush, DisplayRectangle, sf);
                // The solid copy is drawn last, shifted half a pixel, so the gradient shows mainly
                // along the glyph edges.
                g.DrawString(this.Text, this.Font, SystemBrushes.WindowText, new RectangleF(DisplayRectangle.X+.5f, DisplayRectangle.Y+.5f, DisplayRectangle.Width+.5f, DisplayRectangle.Height+.5f), sf);
            }
        }
  
        #endregion
    }
}
