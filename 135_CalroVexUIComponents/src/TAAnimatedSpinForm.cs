/*
 * Hosts one spinner panel in a borderless form that is not top level, so it can sit inside another
 * control. Its back colour equals the transparency key, so only the spokes show. Play and Stop
 * pass straight through to that panel, which the designer code creates and configures when the
 * form is built.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.UIComponents
{
    /// <summary>
    /// A animated spin form
    /// </summary>
    public class TAAnimatedSpinForm : Form
    {
        /// <summary>
        /// Created and configured in InitializeComponent, so it is never null after construction
        /// unless the setter replaces it.
        /// </summary>
        private TAAnimatedSpinPanel taSpinPanel;

        public TAAnimatedSpinPanel TASpinPanel
        {
            get
            {
                return this.taSpinPanel;
            }
            set
            {
                this.taSpinPanel = value;
            }
        }

        private IContainer components = null;

        /// <summary>
        /// TopLevel is cleared after InitializeComponent, which lets the form be added to a
        /// parent's Controls. The styles turn on double buffering and full repaint on resize for
        /// the user-painted content.
        /// </summary>
        public TAAnimatedSpinForm()
        {
            this.InitializeComponent();
            this.TopLevel = false;
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.Visible = true;
        }

        /// <summary>
        /// Starts the animation on the hosted panel.
        /// </summary>
        public void Play()
        {
            this.taSpinPanel.Play();
        }

        public void Stop()
        {
            this.taSpinPanel.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both back colour and transparency key are WhiteSmoke, so every WhiteSmoke pixel becomes
        /// see-through. This setup gives the spinner 18 segments at 18 updates per second, with a
        /// white-to-black gradient.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TAAnimatedSpinForm));
            this.taSpinPanel = new TAAnimatedSpinPanel();
            base.SuspendLayout();
            resources.ApplyResources(this.taSpinPanel, "taSpinPanel");
            this.taSpinPanel.gDC = null;
            this.taSpinPanel.HideParentWhenStopped = false;
            this.taSpinPanel.InnerRadius = 9f;
            this.taSpinPanel.IsPlaying = false;
            this.taSpinPanel.LineEndCap = System.Drawing.Drawing2D.LineCap.Round;
            this.taSpinPanel.LineStartCap = System.Drawing.Drawing2D.LineCap.Round;
            this.taSpinPanel.Name = "taSpinPanel";
            this.taSpinPanel.NumberOfSegments = 18;
            this.taSpinPanel.OuterRadius = 17f;
            this.taSpinPanel.PenColor = System.Drawing.Color.White;
            this.taSpinPanel.PenColor2 = System.Drawing.Color.Black;
            this.taSpinPanel.PenDraw = null;
            this.taSpinPanel.PenThickness = 3;
            this.taSpinPanel.SmothMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.taSpinPanel.UpdatesPerSecond = 18;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.taSpinPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TAAnimatedSpinForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TransparencyKey = System.Drawing.Color.WhiteSmoke;
            base.ResumeLayout(false);
        }
    }
}
