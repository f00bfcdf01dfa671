using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// A transparent panel that draws only a black frame over its parent.
    /// </summary>
    internal class HiddenPanel : Panel
    {
        public HiddenPanel()
        {
            InitializeComponent();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // With WS_EX_TRANSPARENT the window paints after its siblings, so controls beneath
                // stay visible through it.
                cp.ExStyle |= 0x20; // WS_EX_TRANSPARENT
                return cp;
            }
        }

        public void InvalidateParentRect()
        {
            if (this.Parent == null) return;
            Rectangle rect = this.Bounds;
            // Shrinking by 2 pixels limits the repaint to inside the frame, the area the panel
            // covers.
            rect.Inflate(-2, -2);
            this.Parent.Invalidate(rect, true);
        }

        /// <summary>
        /// The background is left unpainted so the parent shows through the panel.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ResumeLayout(false);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            InvalidateParentRect();
            this.Invalidate();
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            InvalidateParentRect();
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect = this.ClientRectangle;
            rect.Inflate(new Size(-2, -2));
            // A 3-pixel pen centered on a rectangle inset by 2 pixels reaches the panel edge
            // without clipping. The pen is disposed after drawing.
            using (Pen pen = new Pen(Color.Black, 3f))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
        }
    }
}
