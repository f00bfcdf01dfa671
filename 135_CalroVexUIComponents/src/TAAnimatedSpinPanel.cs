/*
 * Draws a ring of spokes into an offscreen bitmap on a timer and shifts their colour gradient one
 * step per tick, so the ring appears to spin. Before each frame it paints a captured copy of the
 * screen behind the panel, which makes the panel look transparent. Play or the first tick lazily
 * runs Initialize, which creates the bitmap, its Graphics, the pen and the size ratios.
 * UpdateWithNewSettings then builds the spoke geometry and colours. Each tick redraws the bitmap
 * and invalidates the panel, and OnPaint copies the bitmap to the screen. Stop halts the timer and
 * hides the panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CalroVex.UIComponents
{
    /// <summary>
    /// Animated spin panel.
    /// </summary>
    public class TAAnimatedSpinPanel : TATransparentPanel
    {

        /// <summary>
        /// Drives the frames. Its Tick handler is attached only in Initialize, so ticks do nothing
        /// until that has run.
        /// </summary>
        private readonly Timer timer1 = new Timer();

        private Random r = new Random(DateTime.Now.Millisecond);
        /// <summary>
        /// Holds the frame and, after CaptureBackScreen, the captured background. It is sized to
        /// the panel and replaced on resize.
        /// </summary>
        private Bitmap offScreenBmp;
        /// <summary>
        /// Stores one spoke per entry: X and Y hold the inner endpoint, and Width and Height hold
        /// the outer endpoint, both in panel coordinates.
        /// </summary>
        private List<RectangleF> cords;
        /// <summary>
        /// Gradient colours indexed by segment, running from PenColor2 at index 0 toward PenColor.
        /// </summary>
        private List<Color> colors;
        public PointF CenterPt
        {
            get
            {
                // Uses integer division, so a 41-pixel-wide panel gives a centre X of 20.
                return new PointF(this.Width / 2, this.Height / 2);
            }
        }
        public float InnerRadius { get; set; }

        public float OuterRadius { get; set; }

        public int NumberOfSegments { get; set; }

        public int PenThickness { get; set; }

        public Color PenColor { get; set; }

        public Color PenColor2 { get; set; }

        public int UpdatesPerSecond { get; set; }

        /// <summary>
        /// Graphics for offScreenBmp. OnResize treats a non-null value as a sign that
        /// initialisation has already run.
        /// </summary>
        public Graphics gDC { get; set; }

        public bool IsPlaying { get; set; }

        /// <summary>
        /// Indicate whether hide parent form when the spining form is stopped. 
        /// False - Parent form remains visible
        /// True  - hide parent form  
        /// </summary>
        public bool HideParentWhenStopped { get; set; }

        public Pen PenDraw { get; set; }

        public LineCap LineStartCap { get; set; }

        public LineCap LineEndCap { get; set; }

        public SmoothingMode SmothMode { get; set; }

        private bool initilized = false;
        /// <summary>
        /// Advances by one each frame and rotates which colour each spoke gets.
        /// </summary>
        private int offset = 0;

        /// <summary>
        /// Both the frame rate and the segment count default to 12, giving 12 spokes redrawn about
        /// every 83 ms.
        /// </summary>
        public TAAnimatedSpinPanel()
        {
            PenThickness = 4;
            OuterRadius = 17;
            InnerRadius = 9;
            UpdatesPerSecond = NumberOfSegments = 12;
            LineStartCap = LineCap.Round;
            LineEndCap = LineCap.Round;
            PenColor = Color.White;
            PenColor2 = Color.Black;
            SmothMode = SmoothingMode.HighQuality;
        }

        /// <summary>
        /// Leaves the cap and smoothing properties at their enum defaults, Flat and Default, unlike
        /// the parameterless constructor.
        /// </summary>
        public TAAnimatedSpinPanel(float outerRadius, float innerRadios, int numberOfSegements,
            Color penColor, Color penColor2, int penThickness, int updatesPerSecond)
        {
            OuterRadius = outerRadius;
            InnerRadius = innerRadios;
            NumberOfSegments = numberOfSegements;
            PenColor = penColor;
            PenColor2 = penColor2;
            PenThickness = penThickness;
            UpdatesPerSecond = updatesPerSecond;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.DockChanged += new System.EventHandler(this.OnRefreshBackgroundImage);
            this.LocationChanged += new System.EventHandler(this.OnRefreshBackgroundImage);
            this.VisibleChanged += new System.EventHandler(this.OnRefreshBackgroundImage);
            this.Move += new System.EventHandler(this.OnRefreshBackgroundImage);
            this.ParentChanged += new System.EventHandler(this.OnRefreshBackgroundImage);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// GetThumbnailImage requires an abort delegate, and ThumbnailCallback always returns
        /// false, so it never aborts.
        /// </summary>
        System.Drawing.Image.GetThumbnailImageAbort myCallback;
        public bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// Ensures setup has run before the first frame is drawn.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!initilized)
                Initialize();
            draw();
        }


        /// <summary>
        /// Until the first frame exists, the panel paints normally. After that it copies the whole
        /// offscreen bitmap at the origin.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (offScreenBmp == null)
            {
                base.OnPaint(e);
                return;
            }
            e.Graphics.DrawImage(offScreenBmp, new Point(0, 0));
        }

        /// <summary>
        /// Before initialisation there is no bitmap to rebuild. Afterwards the bitmap is recreated
        /// at the new size and, if playing, the background is recaptured.
        /// </summary>
        protected override void OnResize(System.EventArgs eventargs)
        {
            base.OnResize(eventargs);
            if (gDC != null)
            {
                UpdateWithNewSettings(true);
                OnRefreshBackgroundImage(this, eventargs);
            }

        }


        /// <summary>
        /// Ratios are taken against the panel's current size so that a resize can rescale the
        /// radii. For example, OuterRadius 17 on a 40×40 panel gives a radiusRatio of 0.85, and
        /// InnerRadius 9 gives a lengthRatio of about 0.53.
        /// </summary>
        private void Initialize()
        {
            if (initilized) return;
            if (offScreenBmp != null)
                return;
            myCallback = ThumbnailCallback;
            offScreenBmp = new Bitmap(this.Width, this.Height);
            gDC = Graphics.FromImage(offScreenBmp);
            PenDraw = new Pen(Color.Black, PenThickness);
            radiusRatio = (float)(OuterRadius / (Math.Min(this.Width, this.Height) / 2d));
            lengthRatio = InnerRadius / OuterRadius;
            UpdateWithNewSettings(false);
            timer1.Tick += new EventHandler(timer1_Tick);
            initilized = true;
        }

        /// <summary>
        /// Rebuilds spokes, colours and the timer interval from the current properties. With newDC
        /// set, it also replaces the bitmap and Graphics at the current size. NumberOfSegments and
        /// UpdatesPerSecond must be non-zero, or the divisions throw.
        /// </summary>
        void UpdateWithNewSettings(bool newDC)
        {
            gDC.SmoothingMode = SmothMode;
            PenDraw.StartCap = LineStartCap;
            PenDraw.EndCap = LineEndCap;
            cords = new List<RectangleF>(NumberOfSegments);
            colors = new List<Color>(NumberOfSegments);
            // Each channel step uses integer division. White to black over 12 segments gives a
            // step of 21, so segment 11 gets 231 rather than 255.
            int baseR = (PenColor.R - PenColor2.R) / NumberOfSegments;
            int baseG = (PenColor.G - PenColor2.G) / NumberOfSegments;
            int baseB = (PenColor.B - PenColor2.B) / NumberOfSegments;
            // Rescales the radii by the stored ratios. At ratio 0.85, a resize to 60×60 makes
            // OuterRadius 25.5 and InnerRadius about 13.5.
            OuterRadius = (float)(radiusRatio * (Math.Min(this.Width, this.Height) / 2d));
            InnerRadius = lengthRatio * OuterRadius;
            // The smoothing mode is set again because the new Graphics starts with its own
            // defaults.
            if (newDC) { gDC.Dispose(); offScreenBmp.Dispose(); offScreenBmp = new Bitmap(this.Width, this.Height); gDC = Graphics.FromImage(offScreenBmp); gDC.SmoothingMode = SmothMode; }
            // Spreads the spokes evenly around the circle. 12 segments are 30 degrees apart,
            // measured clockwise from the positive X axis since screen Y grows downward.
            double UnitRadians = (2 * Math.PI) / NumberOfSegments;
            for (int segment = 0; segment < NumberOfSegments; segment++)
            {
                RectangleF rf = new RectangleF();
                rf.X = CenterPt.X + (float)(Math.Cos(segment * UnitRadians) * InnerRadius);
                rf.Y = CenterPt.Y + (float)(Math.Sin(segment * UnitRadians) * InnerRadius);
                rf.Width = CenterPt.X + ((float)Math.Cos(segment * UnitRadians) * OuterRadius);
                rf.Height = CenterPt.Y + ((float)Math.Sin(segment * UnitRadians) * OuterRadius);
                cords.Add(rf);
                if (colors != null)
                { colors.Add(Color.FromArgb(255, PenColor2.R + baseR * segment, PenColor2.G + baseG * segment, PenColor2.B + baseB * segment)); }
            }
            // Reversing the spokes while leaving the colours in order pairs the gradient with the
            // opposite angular order. This sets which way the shading appears to travel as offset
            // grows.
            cords.Reverse();
            // 1000 / 18 gives an interval of 55 ms, since the division truncates.
            timer1.Interval = 1000 / UpdatesPerSecond;
        }

        private float radiusRatio;
        private float lengthRatio;

        /// <summary>
        /// Spoke s gets colour (s + offset) mod N. With 12 spokes and offset 5, spoke 0 takes
        /// colour 5, so each tick shifts the gradient one spoke along.
        /// </summary>
        void draw()
        {
            ClearDrawingSpace();
            for (int segment = 0; segment < NumberOfSegments; segment++)
            {
                PenDraw.Color = colors[(segment + offset) % NumberOfSegments];
                gDC.DrawLine(PenDraw, cords[segment].X,
                    cords[segment].Y, cords[segment].Width, cords[segment].Height);
            }
            offset++;
            // Only marks the panel for repaint. OnPaint does the actual copy to the screen.
            this.Invalidate();
        }
        /// <summary>
        /// Resets the frame to the captured background, capturing it first if no brush exists, then
        /// draws any BackgroundImage scaled to the panel on top.
        /// </summary>
        private void ClearDrawingSpace()
        {
            if (!initilized) Initialize();
            if (backImageBrush == null)
                CaptureBackScreen();

            if (backImageBrush != null)
            {
                // The fill starts at -1 and extends one pixel past the image to cover the edges
                // fully.
                gDC.FillRectangle(backImageBrush, -1, -1, backImageBrush.Image.Width + 1, backImageBrush.Image.Height + 1);
            }
            if (this.BackgroundImage != null)
            {
                // The scaled thumbnail is disposed right after drawing, because a new one is made
                // every frame.
                Image im = this.BackgroundImage.GetThumbnailImage(this.Width, this.Height, myCallback, IntPtr.Zero);
                gDC.DrawImage(im, new Point(0, 0));
                im.Dispose();
            }
        }

        private TextureBrush backImageBrush;

        /// <summary>
        /// Hides the panel and forces its parent to repaint that area. It then copies those screen
        /// pixels into the offscreen bitmap and restores visibility. Any earlier brush is disposed
        /// first. Without a parent it returns null and leaves no brush, so ClearDrawingSpace will
        /// try again on the next frame.
        /// </summary>
        public Image CaptureBackScreen()
        {
            System.Diagnostics.Trace.WriteLine("Capture " + Name + "'s back screen image. " + Bounds.ToString());
            if (backImageBrush != null) { backImageBrush.Dispose(); backImageBrush = null; }
            if (this.Parent == null)
                return null;
            // Bounds are in parent coordinates, and CopyFromScreen needs screen coordinates.
            Rectangle r = Parent.RectangleToScreen(this.Bounds);
            bool back = Visible;
            this.Visible = false;
            Parent.Invalidate(this.Bounds);
            // Update makes the parent paint now, so the copy shows what is behind the panel rather
            // than the spinner itself.
            Parent.Update();
            gDC.CopyFromScreen(r.Left, r.Top, 0, 0, r.Size, CopyPixelOperation.SourceCopy);
            Visible = back;
            // The brush wraps the bitmap that now holds the background, and ClearDrawingSpace
            // fills each frame with it.
            backImageBrush = new TextureBrush(offScreenBmp);
            return offScreenBmp;

        }

        /// <summary>
        /// The parent is shown again only when HideParentWhenStopped is set, which matches the
        /// parent being hidden by Stop. The background is recaptured on every call, so calling Play
        /// again after a move refreshes it.
        /// </summary>
        public void Play()
        {
            if (!initilized)
                Initialize();
            if (Parent != null && Parent.Visible == false && HideParentWhenStopped == true)
                Parent.Visible = true;
            this.Visible = true;
            CaptureBackScreen();
            timer1.Enabled = true;
            IsPlaying = true;

        }

        /// <summary>
        /// Clears the frame to the background before hiding. With HideParentWhenStopped set, the
        /// parent is hidden as well.
        /// </summary>
        public void Stop()
        {
            IsPlaying = false;
            timer1.Enabled = false;
            ClearDrawingSpace();
            this.Invalidate();
            if (Parent != null && HideParentWhenStopped == true)
                Parent.Visible = false;
            this.Visible = false;
        }

        /// <summary>
        /// Recaptures the background only while playing, by running Play again. When stopped it
        /// does nothing.
        /// </summary>
        public void OnRefreshBackgroundImage(object sender, System.EventArgs e)
        {
            if (IsPlaying) Play();
        }


    }

}
