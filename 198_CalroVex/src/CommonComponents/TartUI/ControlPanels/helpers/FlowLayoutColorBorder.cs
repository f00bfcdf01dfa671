/*
 * Paints a flow layout panel with its own background fill and a one-pixel border, blue when
 * Selected is true and dark blue otherwise.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.TartUI.ControlPanels.helpers
{
    [DesignerCategory("Code")]
    class FlowLayoutColorBorder : FlowLayoutPanel
    {
        public FlowLayoutColorBorder()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Pen pen = Selected ? Pens.Blue : Pens.DarkBlue;
            using (SolidBrush brush = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(brush, ClientRectangle);

            // The -1 keeps the right and bottom edges inside the client area. Setting Selected
            // does not repaint, so the border color changes on the next paint.
            e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }

        public bool Selected { get; set; }
    }
}
