/*
 * A details-view list control that paints its own cells: each is filled with the highlight or back
 * colour, the first column keeps 16 pixels on the left for an optional small icon, and text is
 * drawn without wrapping. Column headers use default drawing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
	class ImageFilesListView : ListView
	{
		public ImageFilesListView()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			OwnerDraw = true;
			FullRowSelect = true;
			GridLines = true;
			HideSelection = false;
			View = View.Details;
		}

		/// <summary>
		/// The setter ignores assignments, so double buffering can never be switched off.
		/// </summary>
		protected override bool DoubleBuffered { get => true; set { } }

		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			// In Details view, OnDrawSubItem paints every cell, so drawing here would paint the
			// row twice.
			if (View != View.Details)
			{
				e.DrawText();
			}
		}

		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			if (e.Item.Selected)
			{
				e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
				if ((e.ItemState & ListViewItemStates.Focused) != 0)
				{
					e.DrawFocusRectangle(e.Bounds);
				}
			}
			else
			{
				using (SolidBrush brush = new SolidBrush(BackColor))
				{
					e.Graphics.FillRectangle(brush, e.Bounds);
				}
			}
			Rectangle bounds = e.Bounds;
			if (e.ColumnIndex == 0)
			{
				// A first cell at X=0 and width 100 draws its text at X=16 with width 84, and its
				// icon at X=0.
				bounds = new Rectangle(e.Bounds.X + 16, e.Bounds.Y, e.Bounds.Width - 16, e.Bounds.Height);
				if (e.Item.ImageIndex >= 0)
				{
					// This needs SmallImageList to be assigned whenever an item's ImageIndex is
					// zero or more.
					SmallImageList.Draw(e.Graphics, e.Bounds.Location, e.Item.ImageIndex);
				}
			}

			using (StringFormat sf = new StringFormat())
			{

				Brush textBrush = (e.Item.Selected) ? SystemBrushes.HighlightText : SystemBrushes.WindowText;
				sf.FormatFlags = StringFormatFlags.NoWrap;
				e.Graphics.DrawString(e.SubItem.Text, Font, textBrush, bounds, sf);
			}
		}

		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault = true;
		}
	}
}
