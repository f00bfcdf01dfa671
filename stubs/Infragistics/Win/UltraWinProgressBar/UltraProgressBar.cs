// Stand-in for the Infragistics WinForms progress bar (Infragistics.Win.UltraWinProgressBar): a
// bar filled from 0 to 100 percent, horizontally or from the bottom up.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinProgressBar
{
    /// <summary>
    /// Value is held to 0 to 100 in this stub, with no Minimum or Maximum to set, unlike
    /// Infragistics, whose bar takes its range from its Minimum and Maximum.
    /// </summary>
    public class UltraProgressBar : Control
    {
        private int _value;

        public UltraProgressBar()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public Orientation Orientation { get; set; }
        public bool TextVisible { get; set; } = true;

        public int Value
        {
            get { return _value; }
            set
            {
                _value = Math.Max(0, Math.Min(100, value));
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle bounds = ClientRectangle;
            e.Graphics.FillRectangle(SystemBrushes.Window, bounds);
            Rectangle fill = Orientation == Orientation.Vertical
                ? new Rectangle(bounds.Left, bounds.Bottom - bounds.Height * _value / 100, bounds.Width, bounds.Height * _value / 100)
                : new Rectangle(bounds.Left, bounds.Top, bounds.Width * _value / 100, bounds.Height);
            e.Graphics.FillRectangle(SystemBrushes.Highlight, fill);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            if (TextVisible)
            {
                TextRenderer.DrawText(e.Graphics, _value + "%", Font, bounds, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
