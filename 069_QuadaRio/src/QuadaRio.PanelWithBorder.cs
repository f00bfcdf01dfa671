/*
 * A panel that paints its own thin border when it represents the selected or hot instrument
 * button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuadaRio
{
	public class PanelWithBorder : Panel
	{
		public Color BorderColor { get; set; }

		public float BorderWidth { get; set; }

		public PanelWithBorder()
		{
			SetStyle(ControlStyles.UserPaint, value: true);
			base.BorderStyle = BorderStyle.None;
		}

		/// <summary>
		/// The border is drawn only when BorderWidth is positive and Tag holds a TAPictureButton
		/// that its viewForm marks as selected or hot. The rectangle is inset by 1 pixel so the pen
		/// stays inside the client area.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
			TAPictureButton tAPictureButton = base.Tag as TAPictureButton;
			if (BorderWidth <= 0f || tAPictureButton == null)
			{
				return;
			}
			if (tAPictureButton == tAPictureButton.viewForm.SelectedInstPicButton || tAPictureButton == tAPictureButton.viewForm.HotInstPicButton)
			{
				using (Pen pen = new Pen(BorderColor, BorderWidth))
				{
					Rectangle rect = new Rectangle(ClientRectangle.Left + 1, ClientRectangle.Top + 1, ClientRectangle.Width - 2, ClientRectangle.Height - 2);
					e.Graphics.DrawRectangle(pen, rect);
				}
			}
		}

		private void InitializeComponent()
		{
			base.SuspendLayout();
			this.ResumeLayout(false);
		}
	}
}
