using System.Drawing;
using System.Windows.Forms;

namespace QuadaRio
{
    /// <summary>
    /// this is a familiar panel that we can set/change BorderWidth and BorderColor (the default is Red in color and
    /// about 2 wide
    /// </summary>
    public class PanelWithBorder : Panel
    {
        public Color BorderColor { get; set; }
        public float BorderWidth { get; set; }

        public PanelWithBorder()
        {
            SetStyle(ControlStyles.UserPaint, true);
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // do not draw the border if the InstPicButton does not have their mouse over it. (or if it is not the selected
            // instrument
            var tag = this.Tag as TAPictureButton;
            if (BorderWidth > 0 && 
                (tag != null && (tag == tag.viewForm.SelectedInstPicButton || tag == tag.viewForm.HotInstPicButton))
                )
            {
                using (var brush = new SolidBrush(BorderColor))
                using (var pen = new Pen(brush, BorderWidth))
                {
                    var area = new Rectangle(this.ClientRectangle.Left + 1, this.ClientRectangle.Top + 1,
                        this.ClientRectangle.Width - 2, this.ClientRectangle.Height - 2);
                    e.Graphics.DrawRectangle(pen, area);
                }
            }
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

    }
}
