/*
 * Shows a centered countdown display over its parent, on top of a captured copy of what lies
 * behind it, and passes each animation tick on to listeners. The public properties pass straight
 * through to the inner LabViewControl. Start centers that control, and the base class then
 * stretches this control over the parent and starts 250 ms ticks. Painting recaptures the
 * background every five seconds or after the prompt setting changes, then draws it offset so that
 * parent coordinates line up with this control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Misc.CustomControls;

namespace CalroVex.Misc.CustomControls
{
    public partial class AsphaltLabView : AnimatedUserControl
    {
        public enum ViewState
        {
            Running = 0,
            Warning = 1,
            Failure = 2,
            Success = 3,
            /// <summary>
            /// Pass and Fail are aliases with the same values as Success (3) and Failure (2), so
            /// they compare equal to them.
            /// </summary>
            Pass = Success,
            Fail = Failure,
            Hidden = 4,
            Initial = 5,
            ViewCalibrate = 6,
            Done = 7,
        }

        public ViewState RunState { get; set; }

        public event EventHandler UpdateLabView;

        public uint InitalTime
        {
            get
            {
                return labViewControl1.InitialTime;
            }
            set
            {
                if (value != labViewControl1.InitialTime)
                {
                    labViewControl1.InitialTime = value;
                }
            }
        }

        public uint RemainingTime
        {
            get { return labViewControl1.RemainingTime; }
            // Values above InitialTime are stored as 0: with InitialTime 60, setting 75 gives 0,
            // while 45 stays 45.
            set { labViewControl1.RemainingTime = value > labViewControl1.InitialTime ? 0 : value; }
        }

        public bool DoPromptUser
        {
            get
            {
                return labViewControl1.PromptUser;
            }
            set
            {
                if (labViewControl1.PromptUser != value)
                {
                    // A change in the prompt alters what is drawn, so the next paint recaptures
                    // the background without waiting for the interval.
                    ForceBackgroundUpdate = true;
                }
                labViewControl1.PromptUser = value;
            }
        }
        public bool DoFlashTime
        {
            get { return labViewControl1.DoFlash; }
            set { labViewControl1.DoFlash = value; }
        }

        protected override int UpdateTime
        {
            get { return 250; }
        }

        private bool BackgroundNeedsUpdating
        {
            // True once more than FrequencyOfBackgroundUpdate has passed since the last capture,
            // or when a capture has been forced.
            get { return DateTime.Now.Subtract(LastUpdate) > FrequencyOfBackgroundUpdate || ForceBackgroundUpdate; }
        }
        private bool ForceBackgroundUpdate { get; set; }

        /// <summary>
        /// Does not call the base handler, so ticks neither repaint nor wrap PercentComplete; they
        /// only raise UpdateLabView.
        /// </summary>
        protected override void AnimationTimerTick(object sender, EventArgs e)
        {
            if (UpdateLabView != null)
                UpdateLabView(this, e);
        }

        public override void Start()
        {
            var size = Parent.Size;
            var labViewSize = labViewControl1.Size;
            var x = 0;
            var y = 0;

            // Centers only when the parent is larger: a parent of 800x600 with a 554x554 view
            // gives x=123 and y=23, while a smaller dimension stays at 0.
            var twidth = (size.Width - labViewSize.Width);
            if (twidth > 0)
            {
                x = twidth / 2;
            }
            var theight = (size.Height - labViewSize.Height);
            if (theight > 0)
            {
                y = theight / 2;
            }

            labViewControl1.Location = new Point(x, y);

            // Base Start then sizes this control to the parent, so the location is measured across
            // the full parent area.
            base.Start();
        }

        protected override void OnPaint(object sender, PaintEventArgs e)
        {
            if (Parent != null)
            {
                if (BackgroundNeedsUpdating)
                {
                    // Cleared first, so the paint triggered by the Invalidate inside
                    // UpdateBackgroundImageBuffer does not capture again.
                    ForceBackgroundUpdate = false;
                    UpdateBackgroundImageBuffer();
                }
                if (BackgroundImageBuffer != null)
                {
                    // The buffer is in parent coordinates, so shifting it by -Left and -Top puts
                    // the part behind this control at its origin.
                    e.Graphics.DrawImage(BackgroundImageBuffer, -Left, -Top);
                }
            }
        }
    }
}
