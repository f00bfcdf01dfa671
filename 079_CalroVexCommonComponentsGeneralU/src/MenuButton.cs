/*
 * A button that opens an attached context menu on a left mouse press and paints a small arrow near
 * its right edge.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.GeneralUI
{
	public class MenuButton : Button
	{
		public enum MenuPosition { Above, Below, BelowRight };

		public ContextMenuStrip Menu { get; set; }
		public MenuPosition MenuPlacement { get; set; }

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			base.OnMouseDown(mevent);
			// Above shifts the menu up by its own height, so its bottom meets the button's top.
			// Below and BelowRight both open it at the button's bottom edge, left-aligned.
			if ((Menu != null) && (mevent.Button == MouseButtons.Left))
				Menu.Show(this, 0, MenuPlacement == MenuPosition.Above ? -Menu.Height : Height);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			int dropdownArrowX = ClientRectangle.Width - 14;
			int dropdownArrowY = (ClientRectangle.Height / 2) - 1;

			Brush brush = Enabled ? SystemBrushes.ControlText : SystemBrushes.ButtonShadow;
			Point[] arrowPoints =
				{
					new Point(dropdownArrowX, dropdownArrowY),
					new Point(dropdownArrowX + 7, dropdownArrowY),
					new Point(dropdownArrowX + 3, dropdownArrowY + 4),
				};

			pevent.Graphics.FillPolygon(brush, arrowPoints);
		}
	}
}
