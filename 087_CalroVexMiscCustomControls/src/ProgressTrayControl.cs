/*
 * Draws a circular progress dial over a tray child control, and can animate a pulse across the
 * filled part. Setting Progress triggers a repaint. The Paint handler reveals a pie-shaped slice
 * of the full image over the empty background, then draws spokes, a needle and a moving pulse
 * wedge. Painting with Progress above 3 switches the pulse timer on, and each tick repaints and
 * steps the wedge by one degree. Painting at 0 or below, or at 100 or above, switches the timer
 * off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CalroVex.Misc.CustomControls
{
    public class ProgressTrayControl : UserControl
    {
        #region Member Fields
        private TrayControl trayControl1;
        public TrayControl Tray
        {
            get { return trayControl1; }
        }


        private int progress = 0;
        private Brush progressBrush = null;
        private Timer pulseTimer = null;
        private bool forward = true;
        /// <summary>
        /// Start angle of the pulse wedge in degrees, where -180 points left from the centre;
        /// forward says which way the next step moves it.
        /// </summary>
        private int offset = -170;
        private Pen lightGreenPen = new Pen(Color.LightGreen, 3);
        private Pen darkGreenPen = new Pen(Color.LimeGreen, 3);
        private SolidBrush pulseBrush = new SolidBrush(Color.FromArgb(50, Color.White));
        #endregion

        #region Constructor
        public ProgressTrayControl()
        {
            DoubleBuffered = true;
            InitializeComponent();
            pulseTimer = new Timer();
            // At 75 ms per tick the dial repaints about 13 times a second, moving the pulse one
            // degree each time.
            pulseTimer.Interval = 75;
            pulseTimer.Tick += new EventHandler(pulseTimer_Tick);
        }
        #endregion

        #region Event Handlers

        void pulseTimer_Tick(object sender, EventArgs e)
        {
            Refresh();
        }

        #endregion

        private delegate void RefreshDelegate();

        /// <summary>
        /// Repaint requests from other threads are queued to the UI thread with BeginInvoke, so
        /// Progress and the timer can trigger repaints from any thread.
        /// </summary>
        public override void Refresh()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new RefreshDelegate(Refresh));
            }
            else
                base.Refresh();
        }

        #region Helpers

        private double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }
        #endregion

        #region Properties
        public int Progress
        {
            get { return progress; }
            set
            {
                if (value == progress)
                    return;

                progress = value;
                // Reaching 100 or more blanks the tray button; values below 100 never restore it
                // here.
                if (progress >= 100)
                    trayControl1.ButtonState = TrayControl.StartButtonState.Blank;
                Refresh();
            }
        }
        #endregion

        #region Paint
        private void OnPaint(object sender, PaintEventArgs e)
        {
            if (Progress >= 100)
            {
                // Stopping the timer here ends the pulse; the full image is then drawn over the
                // whole 350x350 area.
                pulseTimer.Enabled = false;
                if (BackgroundImage == null)
                    this.BackgroundImage = Properties.Resources.TrayProgressEmpty;
                using (Image full = Properties.Resources.TrayProgressFull) e.Graphics.DrawImage(full, new Rectangle(0, 0, 350, 350));
            }
            else if (Progress > 0)
            {
                if (BackgroundImage == null)
                    this.BackgroundImage = Properties.Resources.TrayProgressEmpty;
                if (progressBrush == null)
                    progressBrush = new TextureBrush(Properties.Resources.TrayProgressFull);
                
                GraphicsPath pie = new GraphicsPath();
                // The sweep runs clockwise from the left edge at 3.6 degrees per percent, e.g.
                // Progress 25 gives a 90 degree slice from left to top.
                pie.AddPie(new Rectangle(0, 0, 350, 350), -180, (float)(3.6 * Progress));
                e.Graphics.FillPath(progressBrush, pie);
                pie.Dispose();

                // Ten spokes, 36 degrees apart, of radius 157 around the centre (175,175); the
                // light copy sits one pixel up and left of the dark one.
                for (int i = 0; i < 360; i += 36)
                {
                    e.Graphics.DrawLine(darkGreenPen, 175, 175, (float)(157 * Math.Cos(DegreeToRadian(i - 180))) + 175,
                        (float)(157 * Math.Sin(DegreeToRadian(i - 180))) + 175);
                    e.Graphics.DrawLine(lightGreenPen, 175, 175, (float)(157 * Math.Cos(DegreeToRadian(i - 180))) + 175 - 1,
                        (float)(157 * Math.Sin(DegreeToRadian(i - 180))) + 175 - 1);
                }

                // draw the progress needle
                float angle = (float)(3.6 * Progress);
                // The fixed line from the left edge to the centre marks the zero position the
                // needle sweeps from.
                e.Graphics.DrawLine(lightGreenPen, 15, 175, 175, 175);
                e.Graphics.DrawLine(darkGreenPen, 175, 175, (float)(160 * Math.Cos(DegreeToRadian(angle - 180))) + 175,
                        (float)(160 * Math.Sin(DegreeToRadian(angle - 180))) + 175);

                // The pulse is a 3.6 degree wedge that moves back and forth inside the filled
                // slice. For example, at Progress 10 the slice spans 36 degrees, so the wedge
                // turns back once offset passes -147 and turns forward again below -180.
                if (Progress > 3)
                {
                    pulseTimer.Enabled = true;
                    pie = new GraphicsPath();
                    pie.AddPie(new Rectangle(0, 0, 350, 350), offset, 3.6F);
                    e.Graphics.FillPath(pulseBrush, pie);
                    pie.Dispose();

                    offset += forward ? 1 : -1;
                    if (offset + 180 + 3 > 3.6f * Progress)
                        forward = false;
                    else if (offset < -180)
                        forward = true;
                }
            }
            else
            {
                // At 0 or below the timer stops and the background image is removed, so only the
                // tray shows.
                pulseTimer.Enabled = false;
                if( BackgroundImage != null )
                    this.BackgroundImage = null;
            }
        }
        #endregion
        #region Code inserted by the designer

        /// <summary>
        /// Besides the designer components, this releases the timer, both pens and the brushes this
        /// control created; progressBrush exists only after a partial-progress paint.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && pulseTimer != null)
            {
                pulseTimer.Dispose();
            }
            if (disposing)
            {
                lightGreenPen.Dispose();
                darkGreenPen.Dispose();
                pulseBrush.Dispose();
                if (progressBrush != null)
                    progressBrush.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressTrayControl));
            this.trayControl1 = new CalroVex.Misc.CustomControls.TrayControl();
            this.SuspendLayout();
            // 
            // trayControl1
            // 
            this.trayControl1.BackColor = System.Drawing.Color.Transparent;
            this.trayControl1.BackgroundImage = global::CalroVex.Misc.CustomControls.Properties.Resources.EmptyTray;
            resources.ApplyResources(this.trayControl1, "trayControl1");
            this.trayControl1.ButtonState = CalroVex.Misc.CustomControls.TrayControl.StartButtonState.Blank;
            this.trayControl1.Name = "trayControl1";
            // 
            // ProgressTrayControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::CalroVex.Misc.CustomControls.Properties.Resources.TrayProgressEmpty;
            this.Controls.Add(this.trayControl1);
            this.Name = "ProgressTrayControl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
    }
}
