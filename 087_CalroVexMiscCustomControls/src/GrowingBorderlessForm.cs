/*
 * Shows a borderless window, kept off the taskbar, that on first activation shrinks to MinimumSize
 * and then grows in fifths toward MaximumSize while staying centred on its first location;
 * clicking the form closes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Misc.CustomControls
{
    public class GrowingBorderlessForm : Form
    {
        #region Private Members
        private Timer growTimer;
        private Point basePoint;
        /// <summary>
        /// Limits the shrink-and-grow setup in OnActivated to the first activation.
        /// </summary>
        private bool startup = true;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructors
        public GrowingBorderlessForm() : base()
        {
            InitializeComponent();
        }
        #endregion

        #region Protected Methods
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            if (this.startup)
            {
                this.startup = false;

                // The starting top-left corner becomes the centre that every later resize is
                // placed around.
                this.basePoint = this.Location;
                this.Size = this.MinimumSize;
                this.Location = new Point(this.basePoint.X - this.Size.Width / 2, this.basePoint.Y - this.Size.Height / 2);

                this.growTimer = new Timer();
                this.growTimer.Interval = 10;
                this.growTimer.Tick += new EventHandler(growTimer_Tick);
                this.growTimer.Start();
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>Occurs each time a tick happens for growth animation.</summary>
        private void growTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps ticks from stacking during the resize; the timer restarts only
            // while either dimension is below MaximumSize.
            this.growTimer.Stop();
            // Each tick adds a fifth of the Min-to-Max gap: Min 100 x 100 and Max 600 x 400 give
            // steps of 100 and 60, reaching Max after five ticks.
            this.Size = new Size(this.Size.Width + (this.MaximumSize.Width - this.MinimumSize.Width) / 5, this.Size.Height + (this.MaximumSize.Height - this.MinimumSize.Height) / 5);
            this.Location = new Point(this.basePoint.X- this.Size.Width/2, this.basePoint.Y - this.Size.Height/2);

            if (this.Size.Height < this.MaximumSize.Height || this.Size.Width < this.MaximumSize.Width) this.growTimer.Start();
        }

        private void OnClick(object sender, EventArgs e)
        {            
            this.Close();
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GrowingBorderlessForm));
            this.SuspendLayout();
            // 
            // GrowingBorderlessForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = global::CalroVex.Misc.CustomControls.Properties.Resources.Background;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "GrowingBorderlessForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            this.Click += new System.EventHandler(OnClick);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
