using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Utils
{
    /// <summary>
    /// The heading of a group of settings on an options page: the label text followed by a
    /// line that runs to the right edge, drawn across the middle of the control.
    /// </summary>
    public class OptionsBorderBox : UserControl
    {
        private const int TextToLineGap = 6;

        private string _labelText = string.Empty;

        public OptionsBorderBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            TabStop = false;
        }

        [Localizable(true)]
        [DefaultValue("")]
        public string LabelText
        {
            get { return _labelText; }
            set
            {
                _labelText = value ?? string.Empty;
                Invalidate();
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle area = ClientRectangle;
            int middle = area.Top + (area.Height / 2);
            int lineStart = area.Left;

            if (_labelText.Length > 0)
            {
                const TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter |
                                              TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;
                Size textSize = TextRenderer.MeasureText(e.Graphics, _labelText, Font, area.Size, flags);
                TextRenderer.DrawText(e.Graphics, _labelText, Font, area, ForeColor, flags);
                lineStart += textSize.Width + TextToLineGap;
            }

            if (lineStart < area.Right)
            {
                e.Graphics.DrawLine(SystemPens.ControlDark, lineStart, middle, area.Right - 1, middle);
            }
        }

        /// <summary>
        /// With AutoSize on, the box is as tall as its text.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size textSize = TextRenderer.MeasureText(_labelText.Length > 0 ? _labelText : " ", Font);
            return new Size(textSize.Width + TextToLineGap, textSize.Height + Padding.Vertical);
        }
    }
}
