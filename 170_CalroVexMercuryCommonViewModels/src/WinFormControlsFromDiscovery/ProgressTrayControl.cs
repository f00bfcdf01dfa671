/*
 * Draws a circular progress ring over a tray control and animates a pulse inside the filled part.
 * The constructor picks a ten-position or default tray and adds it as a child control. It also
 * sets up a 75 ms timer whose ticks only call Refresh. Each repaint runs OnPaint, which reads
 * Progress, fills a slice in proportion to it and moves the pulse one step. Progress and Refresh
 * can be called from any thread, because Refresh reposts itself to the UI thread. At 100 the
 * tray's centre button is blanked and the pulse stops; at zero or below the background is cleared.
 */
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery
{
    public class ProgressTrayControl : UserControl
    {
        private int progress = 0;

        private Brush progressBrush;
        private Timer pulseTimer;

        private IContainer components;

        private TrayControl trayControl1;
        public TrayControl Tray
        {
            get {return trayControl1; }
            set { trayControl1 = value; }
        }

        public ProgressTrayControl(TrayTypeEnum trayType):base()
        {            
            // The tray must exist before InitializeComponent, which sets properties on it and adds
            // it to Controls.
            if (trayType == TrayTypeEnum.TenSampleTray)
            {
                Tray = new Tray10Control();
            }
            else
            {
                Tray = new TrayControl();
            }
            InitializeComponent();
            this.DoubleBuffered = true;
            this.AutoScaleMode = AutoScaleMode.None;
            // The timer stays off until OnPaint enables it, which happens once Progress is above
            // 3.
            pulseTimer = new Timer();
            pulseTimer.Interval = 75;
            pulseTimer.Tick += new EventHandler(pulseTimer_Tick);            
        }

        void pulseTimer_Tick(object sender, EventArgs e)
        {
            Refresh();            
        }

        /// <summary>
        /// Pulse state: offset is the start angle, in degrees, of the moving slice, and forward
        /// says whether it is growing. OnPaint moves it one degree on every paint, whatever caused
        /// that paint.
        /// </summary>
        bool forward = true;
        int offset = -170;

        Pen lightGreenPen = new Pen(Color.LightGreen, 3);
        Pen darkGreenPen = new Pen(Color.LimeGreen, 3);
        /// <summary>
        /// An alpha of 50 out of 255 makes the pulse a faint white overlay.
        /// </summary>
        SolidBrush pulseBrush = new SolidBrush(Color.FromArgb(50, Color.White));

        private delegate void RefreshDelegate();

        public override void Refresh()
        {
            // Off the UI thread, the call is posted with BeginInvoke and returns at once, so the
            // repaint happens later.
            if (this.InvokeRequired)
            {
                BeginInvoke(new RefreshDelegate(Refresh));
                return;
            }
            base.Refresh();
        }

        /// <summary>
        /// For example, 180 gives π.
        /// </summary>
        private double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        /// <summary>
        /// Reprsents the programmatic value to be displayed by this control.
        /// </summary>
        public int Progress
        {
            get { return progress; }
            set
            {
                // Setting the same value again does not repaint.
                if (value != progress)
                {
                    progress = value;
                    if (progress >= 100)
                    {
                        trayControl1.ButtonState = TrayControl.StartButtonState.Blank;
                    }
                    Refresh();
                }
            }
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            if (Progress >= 100)
            {
                pulseTimer.Enabled = false;
                if (BackgroundImage == null) BackgroundImage = Resources.TrayProgressEmpty;
                using (Image full = Resources.TrayProgressFull) e.Graphics.DrawImage(full, new Rectangle(0, 0, 350, 350));
            }
            else if (Progress > 0)
            {
                if (BackgroundImage == null) BackgroundImage = Resources.TrayProgressEmpty;
                if (progressBrush == null) progressBrush = new TextureBrush(Resources.TrayProgressFull);
                GraphicsPath path = new GraphicsPath();


                // GDI+ measures angles clockwise from the positive x axis, so -180 starts at the
                // left edge and the slice grows over the top. For example, Progress 25 gives 90
                // degrees and ends straight up. The texture brush shows the full image only inside
                // this slice.
                path.AddPie(new Rectangle(0, 0, 350, 350), -180, 3.6f * Progress);
                e.Graphics.FillPath(progressBrush, path);
                path.Dispose();

                // Draws ten spokes, one every 36 degrees, each 157 pixels from the centre at
                // 175,175. The light copy is shifted one pixel up and left.
                for (int i = 0; i < 360; i += 36)
                {
                    e.Graphics.DrawLine(darkGreenPen, 175, 175, (float)(157 * Math.Cos(DegreeToRadian(i - 180))) + 175, (float)(157 * Math.Sin(DegreeToRadian(i - 180))) + 175);
                    e.Graphics.DrawLine(lightGreenPen, 175, 175, (float)(157 * Math.Cos(DegreeToRadian(i - 180))) + 175 - 1, (float)(157 * Math.Sin(DegreeToRadian(i - 180))) + 175 - 1);
                }
                var angle = 3.6f * Progress;
                // Draws the fixed start edge on the left, then the leading edge at the current
                // sweep angle.
                e.Graphics.DrawLine(lightGreenPen, 15, 175, 175, 175);
                e.Graphics.DrawLine(darkGreenPen, 175, 175, (float)(160 * Math.Cos(DegreeToRadian(angle - 180))) + 175, (float)(160 * Math.Sin(DegreeToRadian(angle - 180))) + 175);

                if (Progress > 3)
                {
                    pulseTimer.Enabled = true;

                    path = new GraphicsPath();
                    path.AddPie(new Rectangle(0, 0, 350, 350), offset, 3.6f);
                    e.Graphics.FillPath(pulseBrush, path);
                    path.Dispose();

                    offset += (forward) ? 1 : -1;
                    // Reverses once the far edge of the slice passes the filled sweep. For
                    // Progress 50 the sweep is 180, so the pulse turns back when offset exceeds -3
                    // and turns forward again below -180.
                    if (offset + 180 + 3 > (3.6f * Progress))
                    {
                        forward = false;
                    }
                    else if (offset < -180)
                    {
                        forward = true;
                    }
                }
            }
            else
            {
                pulseTimer.Enabled = false;
                // Once cleared, the next positive Progress sets the empty-tray image again.
                if (BackgroundImage != null) BackgroundImage = null;
            }
        }

        protected override void Dispose (bool disposing) 
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            if (disposing && pulseTimer != null)
            {
                pulseTimer.Dispose();
            }
            // The pens and brushes are created by this control, so they are released here.
            if (disposing)
            {
                lightGreenPen.Dispose();
                darkGreenPen.Dispose();
                pulseBrush.Dispose();
                if (progressBrush != null)
                    progressBrush.Dispose();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgressTrayControl));
            this.SuspendLayout();
            // 
            // trayControl1
            // 
            this.trayControl1.BackColor = Color.Transparent;
            resources.ApplyResources(this.trayControl1, "trayControl1");
            this.trayControl1.ButtonState = TrayControl.StartButtonState.Blank;
            this.trayControl1.InstrumentIsBusy = false;
            this.trayControl1.Name = "trayControl1";
            // 
            // ProgressTrayControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.trayControl1);
            this.Name = "ProgressTrayControl";
            this.Paint += new PaintEventHandler(this.OnPaint);
            this.ResumeLayout(false);
        }
    }
}
