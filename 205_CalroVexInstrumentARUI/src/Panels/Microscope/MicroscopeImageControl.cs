/*
 * Shows a microscope image stretched to fill the control and draws a scale bar, a crosshair, a
 * line, a rectangle or a zoom box over it, or a centred error text in place of the image. Mouse
 * down, move and up record StartPosition and EndPosition. OnPaint redraws from those points and
 * writes measurements to an external position label. Zooming needs StartZoom before the drag:
 * mouse up turns the drag into _zoomRectangle, in control coordinates, which OnPaint maps to
 * source pixels and from which Magnification is worked out for an external magnification label.
 * Pens and the text brush are shared state, rebuilt whenever LineColor or LineWidth changes and
 * released on dispose.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    public class MicroscopeImageControl : UserControl, IMicroscopeImageControl, IPlaybackImageControl
    {
        private Image _image;
        /// <summary>
        /// Used as image pixels per micrometre, since DrawSizeIndicator multiplies it by a length
        /// in μm; zero or less hides the scale bar.
        /// </summary>
        private double _objectiveCalibration;
        private MicroscopeDrawOverlay _microscopeDrawOverlay;
        private Color _lineColor = Color.Gold;
        private int _lineWidth = 1;
        /// <summary>
        /// Kept in control client coordinates, not image pixels; Rectangle.Empty means the whole
        /// image is shown.
        /// </summary>
        private Rectangle _zoomRectangle = Rectangle.Empty;
        private bool _startPositionSet;
        private double _magnification;
        private Label _positionInformationLabel;
        private Label _magnificationLabel;
        private IContainer components = null;

        /// <summary>
        /// Loads the zoom cursor from resource bytes once, shared by every instance.
        /// </summary>
        static MicroscopeImageControl()
        {
            using (MemoryStream stream = new MemoryStream(Resources.ZoomCursor))
            {
                ZoomInCursor = new Cursor(stream);
            }
        }

        private static Cursor ZoomInCursor { get; set; }

        /// <summary>
        /// Pens must exist before the first paint. Setting Magnification from its default 0 to 1.0
        /// raises MagnificationChanged once, before anyone can have subscribed.
        /// </summary>
        public MicroscopeImageControl()
        {
            this.InitializeComponent();
            this.CreatePensAndBrushes();
            this.Magnification = 1.0;
        }

        /// <summary>
        /// Only ShowImage assigns it; the reference comparison skips a repaint when the same image
        /// object is passed again.
        /// </summary>
        public Image Image
        {
            get
            {
                return this._image;
            }
            private set
            {
                if (this._image != value)
                {
                    this._image = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The image is always stretched to the control, so this is just the control size.
        /// </summary>
        public Size ImageSize
        {
            get
            {
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }

        [Browsable(false)]
        public double ObjectiveCalibration
        {
            get
            {
                return this._objectiveCalibration;
            }
            set
            {
                this._objectiveCalibration = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// A new overlay mode discards any started line or rectangle, swaps the mouse cursor and
        /// clears the position text.
        /// </summary>
        [Browsable(false)]
        public MicroscopeDrawOverlay Overlay
        {
            get
            {
                return this._microscopeDrawOverlay;
            }
            set
            {
                if (this._microscopeDrawOverlay != value)
                {
                    this._microscopeDrawOverlay = value;
                    this.MakeCursor();
                    this.StartPositionSet = false;
                    this.ClearPositionText();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// StartPositionSetChanged fires only on a real change, so repeated resets to false raise
        /// nothing.
        /// </summary>
        private bool StartPositionSet
        {
            get
            {
                return this._startPositionSet;
            }
            set
            {
                if (this._startPositionSet != value)
                {
                    this._startPositionSet = value;

                    EventHandler handler = this.StartPositionSetChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        private Point StartPosition { get; set; }

        private Point EndPosition { get; set; }

        private bool IsMouseDown { get; set; }

        private Pen LinePen { get; set; }

        private Pen ZoomPen { get; set; }

        private Pen SizeIndicatorPen { get; set; }

        private Brush TextBrush { get; set; }

        /// <summary>
        /// All three compare the single Overlay value, so at most one of them is true.
        /// </summary>
        private bool DoDrawCursor
        {
            get
            {
                return this.Overlay == MicroscopeDrawOverlay.Cursor;
            }
        }

        private bool DoDrawLine
        {
            get
            {
                return this.Overlay == MicroscopeDrawOverlay.Line;
            }
        }

        private bool DoDrawRectangle
        {
            get
            {
                return this.Overlay == MicroscopeDrawOverlay.Rectangle;
            }
        }

        /// <summary>
        /// With an image shown, true still draws the image but suppresses the scale bar and every
        /// overlay.
        /// </summary>
        [Browsable(false)]
        public bool IsInError { get; set; }

        /// <summary>
        /// When non-empty it replaces the image entirely in OnPaint; ShowImage with a non-null
        /// image clears it.
        /// </summary>
        private string ErrorText { get; set; }

        /// <summary>
        /// Assigning a label clears its text so it never shows a stale measurement.
        /// </summary>
        public Label PositionInformationLabel
        {
            get
            {
                return this._positionInformationLabel;
            }
            set
            {
                if (this._positionInformationLabel != value)
                {
                    this._positionInformationLabel = value;
                    this.ClearPositionText();
                }
            }
        }

        public Label MagnificationLabel
        {
            get
            {
                return this._magnificationLabel;
            }
            set
            {
                if (this._magnificationLabel != value)
                {
                    this._magnificationLabel = value;
                    this.ShowMagnification();
                }
            }
        }

        /// <summary>
        /// The change test uses EqualishTo, so MagnificationChanged and the label update are
        /// skipped for values it treats as equal.
        /// </summary>
        public double Magnification
        {
            get
            {
                return this._magnification;
            }
            private set
            {
                if (!this._magnification.EqualishTo(value))
                {
                    this._magnification = value;
                    this.ShowMagnification();

                    EventHandler handler = this.MagnificationChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Every pen and the brush share this colour, so all of them are rebuilt.
        /// </summary>
        public Color LineColor
        {
            get
            {
                return this._lineColor;
            }
            set
            {
                if (this._lineColor != value)
                {
                    this._lineColor = value;
                    this.CreatePensAndBrushes();
                    this.Invalidate();
                }
            }
        }

        public int LineWidth
        {
            get
            {
                return this._lineWidth;
            }
            set
            {
                if (this._lineWidth != value)
                {
                    this._lineWidth = value;
                    this.CreatePensAndBrushes();
                    this.Invalidate();
                }
            }
        }
   
        public bool IsZoomed
        {
            get
            {
                return !this._zoomRectangle.IsEmpty;
            }
        }

        /// <summary>
        /// Set by StartZoom and cleared by Zoom on mouse up or by EndZoom, so one StartZoom allows
        /// one zoom drag.
        /// </summary>
        public bool IsZooming { get; private set; }

        public event EventHandler MagnificationChanged;

        public event EventHandler StartPositionSetChanged;

        public event EventHandler ZoomChanged;

        private void OnZoomChanged()
        {
            EventHandler handler = this.ZoomChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Calls after disposal are ignored. A null image leaves any ErrorText in place; a non-null
        /// image clears it and Refresh paints at once instead of waiting for the message queue.
        /// </summary>
        public void ShowImage(Image image, bool inError)
        {
            if (!this.IsDisposed)
            {
                this.IsInError = inError;

                if (image != null)
                {
                    this.ErrorText = null;
                }

                this.Image = image;

                if (image != null)
                {
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Null or empty text leaves error mode and lets the image show again.
        /// </summary>
        public void ShowError(string text)
        {
            this.ErrorText = text;
            this.IsInError = !string.IsNullOrEmpty(this.ErrorText);
            this.Invalidate();
        }

        /// <summary>
        /// An existing zoom is kept; the next drag's rectangle replaces it and is mapped against
        /// the whole image, not the zoomed view.
        /// </summary>
        public void StartZoom()
        {
            this.StartPositionSet = false;
            this.IsZooming = true;
            this.MakeCursor();
            this.ClearPositionText();
        }

        /// <summary>
        /// Restores the full image and a magnification of 1.0 if zoomed, then always leaves zoom
        /// mode.
        /// </summary>
        public void EndZoom()
        {
            if (this.IsZoomed)
            {
                this._zoomRectangle = Rectangle.Empty;
                this.UpdateMagnification();
                this.OnZoomChanged();
                this.Invalidate();
            }

            this.StartPositionSet = false;
            this.IsZooming = false;
            this.MakeCursor();
            this.ClearPositionText();
        }

        protected override void OnLoad(EventArgs e)
        {
            // Double buffering avoids flicker, since every mouse move invalidates the control.
            this.DoubleBuffered = true;
            this.ClearPositionText();
            this.ShowMagnification();
            base.OnLoad(e);
        }

        /// <summary>
        /// Error text wins over the image; with an image, the image is drawn first, then, unless in
        /// error, the scale bar and one overlay.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.ErrorText))
            {
                using (Brush backgroundBrush = new SolidBrush(this.BackColor))
                {
                    using (Brush foregroundBrush = new SolidBrush(this.ForeColor))
                    {
                        e.Graphics.FillRectangle(backgroundBrush, new Rectangle(0, 0, this.Width, this.Height));

                        SizeF stringSize = e.Graphics.MeasureString(this.ErrorText, this.Font);
                        e.Graphics.DrawString(this.ErrorText, this.Font, foregroundBrush, (this.Width - stringSize.Width) / 2, (this.Height - stringSize.Height) / 2);
                    }
                }
            }
            else
            {
                if (this.Image != null)
                {
                    if (this.IsZoomed)
                    {
                        // The zoom rectangle is in control coordinates and is scaled here to
                        // source pixels of the image.
                        double scaleX = (double)this.Image.Width / this.ClientRectangle.Width;
                        double scaleY = (double)this.Image.Height / this.ClientRectangle.Height;
                        // Example: a 1280×960 image in a 640×480 client gives scales of 2, so a
                        // zoom rectangle of (100, 50, 160, 120) draws source pixels (200, 100,
                        // 320, 240).
                        e.Graphics.DrawImage(this.Image, this.ClientRectangle, (float)(this._zoomRectangle.X * scaleX), (float)(this._zoomRectangle.Y * scaleY), (float)(this._zoomRectangle.Width * scaleX), (float)(this._zoomRectangle.Height * scaleY), GraphicsUnit.Pixel);
                    }
                    else
                    {
                        e.Graphics.DrawImage(this.Image, this.ClientRectangle);
                    }

                    if (!this.IsInError)
                    {
                        if (this.ObjectiveCalibration > 0)
                        {
                            this.DrawSizeIndicator(this.ObjectiveCalibration, this.ClientRectangle.Size, e.Graphics, this.Image.Size);
                        }

                        // Zoom mode takes precedence over the crosshair cursor overlay.
                        if (this.DoDrawLine || this.DoDrawRectangle || this.IsZooming)
                        {
                            this.DrawLineOrRectangle(e.Graphics);
                        }
                        else if (this.DoDrawCursor)
                        {
                            // MousePosition is in screen coordinates; DrawCursors converts it to
                            // client coordinates.
                            this.DrawCursors(e.Graphics, this.ClientRectangle, MousePosition);
                        }
                    }
                }
            }

            base.OnPaint(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The image is stretched to the control, so any resize needs a full repaint.
            this.Invalidate();
            base.OnSizeChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Start and end begin equal, so a click without movement shows a single point's
            // coordinates.
            if (this.DoDrawLine || this.DoDrawRectangle || this.IsZooming)
            {
                this.StartPositionSet = true;
                this.StartPosition = e.Location;
                this.EndPosition = e.Location;
                this.IsMouseDown = true;
                this.Invalidate();
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A finished line or rectangle stays drawn after release, because StartPositionSet
            // remains true until the mode changes.
            this.IsMouseDown = false;

            if (this.IsZooming)
            {
                this.Zoom();
            }

            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The end point is clamped to 0..Width-1 and 0..Height-1 so a drag leaving the control
            // stays on it.
            if (this.IsMouseDown && (this.DoDrawLine || this.DoDrawRectangle || this.IsZooming))
            {
                int x = new IntRange(0, this.Width - 1).LimitValue(e.X);
                int y = new IntRange(0, this.Height - 1).LimitValue(e.Y);

                if (this.IsZooming)
                {
                    x = this.FixPositionWhenZooming(x, ref y);
                }

                this.EndPosition = new Point(x, y);
            }

            // Invalidates on every move, even without a drag, so the crosshair follows the mouse.
            this.Invalidate();

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Forces the zoom box to the control's aspect ratio, width leading, so the zoomed image
        /// keeps equal x and y scaling; y returns by ref. Example on 640×480: start (100,100),
        /// mouse (260,150) gives height 160/1.333 = 120, so y = 220. Start (100,400), mouse
        /// (260,420) would reach 520, past the bottom, so height becomes 80, width 106 and the
        /// point (206, 480).
        /// </summary>
        private int FixPositionWhenZooming(int x, ref int y)
        {
            double aspectRatio = (double)this.Width / (double)this.Height;

            int xDistance = x - this.StartPosition.X;
            int yDistance = y - this.StartPosition.Y;

            // Calculate a height based on the aspect ratio of the control.
            int targetHeight = (int)(xDistance / aspectRatio);

            // Match the sign of the target height of the box with the sign of the distance from the start of the box to the current position of the mouse.
            targetHeight = this.MatchSign(targetHeight, yDistance);

            if (targetHeight > 0)
            {
                if (this.StartPosition.Y + targetHeight > this.ClientRectangle.Bottom)
                {
                    // The target height is too great; limit it
                    // Calculate a distance from the start of the box based on the bottom and add it to the start of the box.
                    yDistance = this.ClientRectangle.Bottom - this.StartPosition.Y;

                    int targetWidth = (int)(yDistance * aspectRatio);
                    targetWidth = this.MatchSign(targetWidth, xDistance);

                    x = this.StartPosition.X + targetWidth;
                    y = this.ClientRectangle.Bottom;
                }
                else
                {
                    y = this.StartPosition.Y + targetHeight;
                }
            }
            else
            {
                if (this.StartPosition.Y + targetHeight < this.ClientRectangle.Top)
                {
                    // The target height is too large in the negative direction; limit it.
                    yDistance = this.StartPosition.Y - this.ClientRectangle.Top;

                    int targetWidth = (int)(yDistance * aspectRatio);
                    targetWidth = this.MatchSign(targetWidth, xDistance);

                    x = this.StartPosition.X + targetWidth;
                    y = this.ClientRectangle.Top;
                }
                else
                {
                    y = this.StartPosition.Y + targetHeight;
                }
            }

            return x;
        }

        /// <summary>
        /// Returns the first value's magnitude with the second value's sign, a zero second counting
        /// as positive: (120, -30) gives -120, (-120, 0) gives 120.
        /// </summary>
        private int MatchSign(int targetHeight, int height)
        {
            // The sign of the target height is determined and then matched to the next passed value, which is derived from 
            // the mouse position change.
            if (targetHeight < 0)
            {
                return height < 0 ? targetHeight : -targetHeight;
            }
            else
            {
                return height < 0 ? -targetHeight : targetHeight;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Only crosshair text is cleared; a finished line's or rectangle's text stays.
            if (this.DoDrawCursor)
            {
                this.ClearPositionText();
            }

            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Tries whole micrometre lengths from 5 down, decrementing before the first try, until the
        /// bar plus the scaled half text width is less than the control width or the length reaches
        /// 0. Bar lengths are image pixels times Magnification, scaled to the control by the width
        /// ratio. Example: calibration 20, magnification 1, a 1280-pixel image in a 640-wide
        /// control: 5 μm gives boxSize 100, buffer 10 and xBox 50.
        /// </summary>
        private void DrawSizeIndicator(double objectiveCalibration, Size targetSize, Graphics graphics, Size bitmapSize)
        {
            int size = 6;
            int boxSize;
            int touchBufferSpaceSize;
            int xOffsetBitmapSize;
            string text;
            SizeF textSize;
            do
            {
                size--;
                boxSize = (int)Math.Round(objectiveCalibration * size * this.Magnification);

                // The buffer should not be more than 10 because that is already a comfortable touch size.
                touchBufferSpaceSize = boxSize / 4;
                if (touchBufferSpaceSize > 10)
                {
                    touchBufferSpaceSize = 10;
                }

                text = size.ToString(System.Globalization.CultureInfo.CurrentCulture) + "μm";
                textSize = graphics.MeasureString(text, this.Font);
                int xOffset = (int)(textSize.Width / 2);
                xOffsetBitmapSize = (int)Math.Round(xOffset * targetSize.Width / (double)bitmapSize.Width);
            }
            while (boxSize + xOffsetBitmapSize >= this.Width && size > 0);

            // Two text heights plus the buffer places the bar low enough for its label to sit
            // above it.
            int yTextOffset = (int)(textSize.Height * 2) + touchBufferSpaceSize;

            int xBox = (int)Math.Round(boxSize * targetSize.Width / (double)bitmapSize.Width);
            int yTextBitmapOffset = (int)Math.Round(yTextOffset * targetSize.Height / (double)bitmapSize.Height);
            int ySizeHalfLineBitmapSize = (int)Math.Round(touchBufferSpaceSize * targetSize.Height / (double)bitmapSize.Height);

            if (this.SizeIndicatorPen != null)
            {
                // Top horizontal line
                graphics.DrawLine(this.SizeIndicatorPen, new Point(targetSize.Width - xBox - xOffsetBitmapSize, yTextBitmapOffset), new Point(targetSize.Width - xOffsetBitmapSize, yTextBitmapOffset));
                // Left vertical line.
                graphics.DrawLine(this.SizeIndicatorPen, new Point(targetSize.Width - xBox - xOffsetBitmapSize, yTextBitmapOffset - ySizeHalfLineBitmapSize), new Point(targetSize.Width - xBox - xOffsetBitmapSize, yTextBitmapOffset + ySizeHalfLineBitmapSize));
                // Right vertical line.
                graphics.DrawLine(this.SizeIndicatorPen, new Point(targetSize.Width - xOffsetBitmapSize, yTextBitmapOffset - ySizeHalfLineBitmapSize), new Point(targetSize.Width - xOffsetBitmapSize, yTextBitmapOffset + ySizeHalfLineBitmapSize));
            }

            if (this.TextBrush != null)
            {
                // The label is centred over the bar and sits just above its vertical end ticks.
                int xTextCenter = targetSize.Width - xOffsetBitmapSize - xBox / 2;
                graphics.DrawString(text, this.Font, this.TextBrush, new Point(xTextCenter - (int)(textSize.Width / 2), yTextBitmapOffset - ySizeHalfLineBitmapSize - (int)textSize.Height));
            }
        }

        /// <summary>
        /// Draws full-width and full-height lines through the mouse and reports its position, only
        /// while the mouse is inside the client area.
        /// </summary>
        private void DrawCursors(Graphics graphics, Rectangle clientRectangle, Point mousePosition)
        {
            Point mouse = this.PointToClient(mousePosition);
            if (clientRectangle.Contains(mouse))
            {
                // Draw Cursor
                if (this.LinePen != null)
                {
                    graphics.DrawLine(this.LinePen, new Point(clientRectangle.Left, mouse.Y), new Point(clientRectangle.Right, mouse.Y));
                    graphics.DrawLine(this.LinePen, new Point(mouse.X, clientRectangle.Top), new Point(mouse.X, clientRectangle.Bottom));

                    // Draw Position
                    this.ShowPositionText(string.Format(Resources.CursorPosition, mouse.X, mouse.Y));
                }
            }
        }

        private void DrawLineOrRectangle(Graphics graphics)
        {
            // Zoom boxes use the thin dashed pen; their position text is never shown.
            Pen pen = this.IsZooming ? this.ZoomPen : this.LinePen;

            if (this.StartPositionSet && pen != null)
            {
                string positionText = string.Empty;

                if (this.StartPosition != this.EndPosition)
                {
                    if (this.DoDrawRectangle || this.IsZooming)
                    {
                        int x = Math.Min(this.StartPosition.X, this.EndPosition.X);
                        int width = Math.Abs(this.StartPosition.X - this.EndPosition.X);
                        int y = Math.Min(this.StartPosition.Y, this.EndPosition.Y);
                        int height = Math.Abs(this.StartPosition.Y - this.EndPosition.Y);
                        graphics.DrawRectangle(pen, x, y, width, height);
                        // Rectangle text reports the start point and size, not the top-left
                        // corner.
                        positionText = string.Format(Resources.RectanglePosition, this.StartPosition.X, this.StartPosition.Y, width, height);
                    }
                    else if (this.DoDrawLine)
                    {
                        graphics.DrawLine(this.LinePen, this.StartPosition, this.EndPosition);
                        positionText = this.MakeLinePositionText();
                    }
                }
                else
                {
                    positionText = string.Format(Resources.CursorPosition, this.StartPosition.X, this.StartPosition.Y);
                }

                if (!this.IsZooming)
                {
                    this.ShowPositionText(positionText);
                }
            }
        }

        /// <summary>
        /// Length is the Euclidean distance in control pixels. The angle is in degrees,
        /// counter-clockwise positive, with screen y pointing down. Example: dX 10, dY -10 gives
        /// 45; dX -10, dY -10 gives 135; dX -10, dY 10 gives -135; a leftward horizontal line gives
        /// -180.
        /// </summary>
        private string MakeLinePositionText()
        {
            int dX = this.EndPosition.X - this.StartPosition.X;
            int dY = this.EndPosition.Y - this.StartPosition.Y;

            double length = Math.Sqrt(dX * dX + dY * dY);
            // A vertical line (dX == 0) gives an angle of plus or minus a quarter turn here; the
            // branches below then report it as 90 or -90 depending on dY.
            double angle = dX != 0 ? Math.Atan((double)dY / (double)dX) : Math.Sign(dY) * Math.PI / 2;

            // Converts radians to degrees.
            angle = angle / (Math.PI * 2) * 360;

            if (dX >= 0)
            {
                // Screen y grows downward, so the sign is flipped to make upward lines positive.
                angle = -angle;
            }
            else
            {
                if (dY < 0)
                {
                    angle = 180 - angle;
                }
                else
                {
                    angle = -(180 + angle);
                }
            }

            return string.Format(Resources.LinePosition, this.StartPosition.X, this.StartPosition.Y, length.ToString("F2", System.Globalization.CultureInfo.CurrentCulture), angle.ToString("F2", System.Globalization.CultureInfo.CurrentCulture));
        }

        private void DisposeMain()
        {
            this.DisposePensAndBrushes();
        }

        /// <summary>
        /// Old objects are disposed first so repeated colour or width changes do not pile up GDI+
        /// handles.
        /// </summary>
        private void CreatePensAndBrushes()
        {
            this.DisposePensAndBrushes();

            this.LinePen = new Pen(this.LineColor, this.LineWidth);
            // The DrawRectangle method in GDI+ has a peculiarity. The dash starts on top of the rectangle. Therefore it is not obvious that it is a dashed line. That's why we want a line width of 0.
            this.ZoomPen = new Pen(this.LineColor, 0) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            // Width 0 draws the scale bar one pixel wide.
            this.SizeIndicatorPen = new Pen(this.LineColor, 0);
            this.TextBrush = new SolidBrush(this.LineColor);
        }

        /// <summary>
        /// Fields are nulled so the paint code's null checks skip drawing with released objects.
        /// </summary>
        private void DisposePensAndBrushes()
        {
            if (this.LinePen != null)
            {
                this.LinePen.Dispose();
                this.LinePen = null;
            }

            if (this.ZoomPen != null)
            {
                this.ZoomPen.Dispose();
                this.ZoomPen = null;
            }

            if (this.SizeIndicatorPen != null)
            {
                this.SizeIndicatorPen.Dispose();
                this.SizeIndicatorPen = null;
            }

            if (this.TextBrush != null)
            {
                this.TextBrush.Dispose();
                this.TextBrush = null;
            }
        }

        /// <summary>
        /// Uses width only, relying on the aspect-ratio lock during the drag; a 640-wide client
        /// zoomed to a 160-wide box gives 4.0.
        /// </summary>
        private void UpdateMagnification()
        {
            if (this.IsZoomed)
            {
                this.Magnification = (double)this.ClientRectangle.Width / this._zoomRectangle.Width;
            }
            else
            {
                this.Magnification = 1.0;
            }
        }

        /// <summary>
        /// Orders the corners so a drag in any direction gives a positive-size rectangle; empty
        /// when no drag started.
        /// </summary>
        private Rectangle MakeZoomRectangle()
        {
            if (this.StartPositionSet)
            {
                int left, right;
                if (this.StartPosition.X < this.EndPosition.X)
                {
                    left = this.StartPosition.X;
                    right = this.EndPosition.X;
                }
                else
                {
                    left = this.EndPosition.X;
                    right = this.StartPosition.X;
                }

                int top, bottom;
                if (this.StartPosition.Y < this.EndPosition.Y)
                {
                    top = this.StartPosition.Y;
                    bottom = this.EndPosition.Y;
                }
                else
                {
                    top = this.EndPosition.Y;
                    bottom = this.StartPosition.Y;
                }

                return new Rectangle(left, top, right - left, bottom - top);
            }
            else
            {
                return Rectangle.Empty;
            }
        }

        private void MakeCursor()
        {
            if (this.IsZooming)
            {
                this.Cursor = ZoomInCursor;
            }
            else
            {
                switch (this._microscopeDrawOverlay)
                {
                    case MicroscopeDrawOverlay.Line:
                    case MicroscopeDrawOverlay.Rectangle:
                        this.Cursor = Cursors.Cross;
                        break;
                    default:
                        this.Cursor = Cursors.Default;
                        break;
                }
            }
        }

        private void ClearPositionText()
        {
            this.ShowPositionText(string.Empty);
        }

        /// <summary>
        /// Skipped in the designer. Refresh repaints the label at once, since this runs during the
        /// control's own paint.
        /// </summary>
        private void ShowPositionText(string text)
        {
            if (this.PositionInformationLabel != null && !this.DesignMode)
            {
                this.PositionInformationLabel.Text = text;
                this.PositionInformationLabel.Refresh();
            }
        }

        private void ShowMagnification()
        {
            if (this.MagnificationLabel != null && !this.DesignMode)
            {
                // Shows two decimals, for example 4.00.
                this.MagnificationLabel.Text = this.Magnification.ToString("F2", System.Globalization.CultureInfo.CurrentCulture);
                this.MagnificationLabel.Refresh();
            }
        }

        /// <summary>
        /// A click without movement gives zero width or height and keeps the previous zoom, but
        /// still ends zoom mode.
        /// </summary>
        private void Zoom()
        {
            Rectangle zoomRectangle = this.MakeZoomRectangle();
            this.IsZooming = false;

            if (zoomRectangle.Width > 0 && zoomRectangle.Height > 0)
            {
                this._zoomRectangle = zoomRectangle;
                this.UpdateMagnification();
                this.OnZoomChanged();
            }

            this.MakeCursor();
            this.Invalidate();
        }

        /// <summary>
        /// Pens and brushes are released on both dispose paths, including when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            this.DisposeMain();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
