/*
 * Provides a base overlay control that, once started, covers its parent, redraws on a timer and
 * hides itself when a key is pressed or the mouse moves. Start stretches the control over the
 * parent and runs the timer at the UpdateTime interval. Each tick forces an immediate repaint,
 * which derived classes handle by overriding OnPaint. Derived classes can call
 * UpdateBackgroundImageBuffer to copy the sibling controls beneath the overlay into a parent-sized
 * bitmap and paint it as a backdrop.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CalroVex.Misc.CustomControls
{
    public class AnimatedUserControl : UserControl
    {
        /// <summary>
        /// Screen position of the cursor when it entered the control; any movement away from this
        /// point stops the animation.
        /// </summary>
        private Point _startingMouseLocation;
        protected Bitmap BackgroundImageBuffer { get; set; }

        /// <summary>
        /// Starts at MinValue, so elapsed-time checks against it exceed any update frequency until
        /// the first capture.
        /// </summary>
        protected DateTime LastUpdate = DateTime.MinValue;
        protected TimeSpan FrequencyOfBackgroundUpdate = TimeSpan.FromSeconds(5.0);
        private readonly Timer _animationTimer = new Timer();
        private IContainer components = null;

        public AnimatedUserControl()
        {
            InitializeComponent();

            DoubleBuffered = true;
            _animationTimer.Tick += AnimationTimerTick;
            // Stays hidden until Start is called.
            Visible = false;

            PercentComplete = 0;
        }

        public float PercentComplete { get; set; }
        protected virtual int UpdateTime
        {
            get { return 1000; }
        }

        public virtual void Start()
        {
            // Parent must be set before Start, because its size is read here.
            Size = Parent.Size;
            Visible = true;
            _animationTimer.Interval = UpdateTime;
            _animationTimer.Start();
        }

        public virtual void Stop()
        {
            Visible = false;
            _animationTimer.Stop();
        }

        protected virtual void AnimationTimerTick(object sender, EventArgs e)
        {
            if (PercentComplete > 100)
                PercentComplete = 0;

            // Refresh paints synchronously instead of only invalidating, so every tick produces a
            // redraw.
            Refresh();
        }

        /// <summary>
        /// Wired to the Paint event in InitializeComponent; the base version draws nothing.
        /// </summary>
        protected virtual void OnPaint(object sender, PaintEventArgs e)
        { }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            Stop();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Compares screen coordinates against the entry point, so a MouseMove raised at the
            // same spot does not stop the control.
            if (Control.MousePosition != _startingMouseLocation)
                Stop();
        }

        private void OnMouseEnter(object sender, EventArgs e)
        {
            _startingMouseLocation = Control.MousePosition;
        }

        protected void UpdateBackgroundImageBuffer()
        {
            if (Parent != null)
            {
                if (BackgroundImageBuffer != null)
                    BackgroundImageBuffer.Dispose();

                // Create the image that represents what was behind this control last time we updated, based on what's behind it now.
                BackgroundImageBuffer = new Bitmap(Parent.Width, Parent.Height);
                // Only visible siblings that overlap this control are drawn, each at its own
                // bounds in parent coordinates, so the bitmap lines up with the parent's client
                // area.
                foreach (var c in Parent.Controls.Cast<Control>().Where(c => c != this && c.Visible && c.Bounds.IntersectsWith(Bounds)))
                {
                    try
                    {
                        c.DrawToBitmap(BackgroundImageBuffer, c.Bounds);
                    }
                    catch (Exception)
                    {
                        // A sibling that fails to render is logged and skipped, leaving its area
                        // of the bitmap blank.
                        Trace.WriteLine("UpdateBackgroundImageBuffer - Failed to draw the control " + (c != null ? c.Name : "(null)") + " to the bitmap");
                    }
                }
            }

            // Stamped even when there is no parent, which delays the next time-based capture.
            LastUpdate = DateTime.Now;
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The timer is stopped and released, and the captured bitmap is freed along with
                // the control.
                _animationTimer.Stop();
                _animationTimer.Dispose();
                if (BackgroundImageBuffer != null)
                {
                    BackgroundImageBuffer.Dispose();
                    BackgroundImageBuffer = null;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimatedUserControl));
            SuspendLayout();
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Name = "AnimatedUserControl";
            Paint += OnPaint;
            KeyDown += OnKeyDown;
            MouseEnter += OnMouseEnter;
            MouseMove += OnMouseMove;
            ResumeLayout(false);
        }
    }
}
