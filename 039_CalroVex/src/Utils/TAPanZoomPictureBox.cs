/*
 * A PictureBox that draws its image stretched to the control, enlarged by ZoomFactor percent and
 * shifted by OffsetPoint, so the visible part can be panned with a left-button drag. Zoom changes
 * in 2 percent steps, either from the mouse wheel or from clicks on a zoom overlay drawn at the
 * top-left corner while the control has focus; the overlay's upper half zooms in and its lower
 * half zooms out. After each zoom, drag or resize, OffsetAdjust clamps the offset so the image
 * keeps covering the control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace CalroVex.Utils
{
    public class TAPanZoomPictureBox : PictureBox
    {
        /// <summary>
        /// Fallback height-to-width ratio, used when there is no image or the image has a zero
        /// dimension.
        /// </summary>
        private const float AspectRatio = 0.75f;
        /// <summary>
        /// Upper bound for ZoomFactor; at 400 the image is drawn at five times the control size.
        /// </summary>
        private const int MaxZoom = 400;
        private const int ZoomPixelPercent = 2;

        public Point OffsetPoint { get; set; }
        /// <summary>
        /// Kept between 0 and MaxZoom by the mouse handlers; setting it directly skips that clamp
        /// and OffsetAdjust.
        /// </summary>
        public int ZoomFactor { get; set; } // 10 = 110% zoom;

        /// <summary>
        /// Image height divided by width; for example 600 / 800 gives 0.75.
        /// </summary>
        public float ImageAspectRatio 
        { 
            get 
            {
                float aspectRatio = AspectRatio;
                if (this.Image != null && this.Image.Height > 0 && this.Image.Width > 0)
                    aspectRatio = (float)this.Image.Height / (float)this.Image.Width;
                return aspectRatio;
            }
        }
        /// <summary>
        /// Overlay images: 0 idle, 1 and 2 with the pointer over the upper or lower half, 3 and 4
        /// for the same halves with the left button pressed.
        /// </summary>
        private readonly Bitmap[] _zoomControls = new Bitmap[5];
        /// <summary>
        /// Pointer position at the last left-button press, used as the origin of the drag delta in
        /// OnMouseMove.
        /// </summary>
        private Point _mouseDownPoint = new Point(0, 0);
        private Point _mouseDownStartingOffset = new Point(0, 0);
        public TAPanZoomPictureBox()
        {
            Cursor = Cursors.Hand;
            this.OffsetPoint = Point.Empty;
            ZoomFactor = 0;

            this.SizeMode = PictureBoxSizeMode.StretchImage;

            // Get assembly
            var thisExe = Assembly.GetExecutingAssembly();

            // The overlay bitmaps are loaded once per control and released in Dispose.
            _zoomControls[0] = new System.Drawing.Bitmap(thisExe.GetManifestResourceStream("CalroVex.Common.TAUtils.zoomControlsOff.png"));
            _zoomControls[1] = new System.Drawing.Bitmap(thisExe.GetManifestResourceStream("CalroVex.Common.TAUtils.zoomControlsZIOver.png"));
            _zoomControls[2] = new System.Drawing.Bitmap(thisExe.GetManifestResourceStream("CalroVex.Common.TAUtils.zoomControlsZOOver.png"));
            _zoomControls[3] = new System.Drawing.Bitmap(thisExe.GetManifestResourceStream("CalroVex.Common.TAUtils.zoomControlsZIDown.png"));
            _zoomControls[4] = new System.Drawing.Bitmap(thisExe.GetManifestResourceStream("CalroVex.Common.TAUtils.zoomControlsZODown.png"));

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Bitmap bmp in _zoomControls)
                    if (bmp != null)
                        bmp.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (this.Image == null)
            {
                base.OnPaint(pe);
                return;
            }

            Graphics g = pe.Graphics;
            // Draws the scaled image at OffsetPoint, which is zero or negative, so the part cut
            // off at the top-left lies outside the control.
            g.DrawImage(this.Image, new Rectangle(this.OffsetPoint, this.SizeImageScaled));

            Bitmap zumCtrl = _zoomControls[0];

            Point p = this.PointToClient(System.Windows.Forms.Control.MousePosition);
            // The overlay's hit area is the size of the first bitmap; the other states are chosen
            // by the same upper and lower halves that OnMouseDown uses.
            if (p.Y < zumCtrl.Height && p.X < zumCtrl.Width)
                zumCtrl = p.Y < zumCtrl.Height / 2 ? _zoomControls[MouseButtons == MouseButtons.Left ? 3 : 1] : _zoomControls[MouseButtons == MouseButtons.Left ? 4 : 2];

            // The overlay is drawn only while the control has focus; OnMouseDown takes focus, so a
            // click makes it appear.
            if (this.Focused)
                g.DrawImage(zumCtrl, new Point(0, 0));
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            OffsetAdjust();
            Invalidate();
        }

        /// <summary>
        /// Control size grown by ZoomFactor percent, with the fraction truncated; for example 200 x
        /// 150 at ZoomFactor 10 gives 220 x 165.
        /// </summary>
        private Size SizeImageScaled
        {
            get
            {
                Size scaledSize = this.Size;
                if (this.ZoomFactor > 0)
                {
                    scaledSize.Width = scaledSize.Width + (int)(((float)this.Size.Width * (float)ZoomFactor) / 100);
                    scaledSize.Height = scaledSize.Height + (int)(((float)this.Size.Height * (float)ZoomFactor) / 100);
                }
                return scaledSize;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Capture stays set while the left button is held after a press on the control, so the
            // drag continues even when the pointer leaves it.
            if (Capture == true && this.Image != null && e.Button == MouseButtons.Left)
            {
                // The new offset is the offset at press time plus how far the pointer has moved
                // since the press.
                Point offset = new Point(e.X - this._mouseDownPoint.X, e.Y - this._mouseDownPoint.Y);
                this.OffsetPoint = new Point(this._mouseDownStartingOffset.X + offset.X, this._mouseDownStartingOffset.Y + offset.Y);
                OffsetAdjust();
            }
            // Invalidates on every move, even without a drag, so the overlay's hover state is
            // redrawn.
            Invalidate();
        }

        /// <summary>
        /// Clamps OffsetPoint on each axis to between -(scaled size - control size) and 0. For
        /// example, 220 x 165 over 200 x 150 allows X from -20 to 0 and Y from -15 to 0; at
        /// ZoomFactor 0 both are forced to 0.
        /// </summary>
        private void OffsetAdjust()
        {
            // inhibit move if zoom it at 0,0
            if (this.OffsetPoint.X > 0)
                this.OffsetPoint = new Point(0, this.OffsetPoint.Y);
            if (this.OffsetPoint.Y > 0)
                this.OffsetPoint = new Point(this.OffsetPoint.X, 0);

            Size scaledSize = this.SizeImageScaled;
            // don't inhibit move as long as earlier test pass
            if (Math.Abs(this.OffsetPoint.X) > scaledSize.Width - this.Width)
                this.OffsetPoint = new Point((scaledSize.Width - this.Width) * -1, this.OffsetPoint.Y);
            if (Math.Abs(this.OffsetPoint.Y) > scaledSize.Height - this.Height)
                this.OffsetPoint = new Point(this.OffsetPoint.X, (scaledSize.Height - this.Height) * -1);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            this.Focus();

            // Zoom controls...
            if (this.Image != null && e.Button == MouseButtons.Left)
            {
                // A press inside the overlay also records the drag start below, so moving with the
                // button held still pans.
                if (e.Location.Y < _zoomControls[0].Height && e.Location.X < _zoomControls[0].Width)
                {
                    if (e.Location.Y < _zoomControls[0].Height / 2)
                        ZoomFactor += ZoomPixelPercent;
                    else
                        ZoomFactor -= ZoomPixelPercent;

                    if (ZoomFactor < 0)
                        ZoomFactor = 0;
                    if (ZoomFactor > MaxZoom)
                        ZoomFactor = MaxZoom;

                    this.OffsetAdjust();
                    Invalidate();
                }

                this._mouseDownPoint = e.Location;
                this._mouseDownStartingOffset = this.OffsetPoint;
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            if (this.Image != null)
            {
                // Only the sign of Delta matters, so each wheel event changes the zoom by exactly
                // 2 percent.
                ZoomFactor += e.Delta > 0 ? ZoomPixelPercent : -ZoomPixelPercent;

                if (ZoomFactor < 0)
                    ZoomFactor = 0;
                if (ZoomFactor > MaxZoom)
                    ZoomFactor = MaxZoom;

                this.OffsetAdjust();
                Invalidate();
            }
        }
    }
}
