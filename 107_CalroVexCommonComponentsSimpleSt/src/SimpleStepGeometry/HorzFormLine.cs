using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
    /// <summary>
    /// A horizontal line that separates groups of fields on a form, drawn across the middle of the
    /// control in LineColor.
    /// </summary>
    public class HorzFormLine : Control
    {
        private Color _lineColor = SystemColors.ControlDark;

        public HorzFormLine()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            TabStop = false;
            Height = 2;
        }

        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                _lineColor = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(_lineColor))
            {
                int y = Height / 2;
                e.Graphics.DrawLine(pen, 0, y, Width, y);
            }
        }
    }
}
