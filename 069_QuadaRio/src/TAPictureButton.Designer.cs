using System.ComponentModel;
using System.Windows.Forms;

namespace QuadaRio
{
    public sealed partial class TAPictureButton
    {
        public bool BlockRedraw { get; set; }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private Timer PaintTimer;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                backImageBrush?.Dispose();
                offScreenDC?.Dispose();
                offScreenBmp?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            PaintTimer = new Timer(components);
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // PaintTimer
            // 
            PaintTimer.Interval = 50;
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }
    }
}
