/*
 * Holds one column's settings: title, width, visibility, the data column it shows, and the
 * comparer, formatter and in-place editor used for it. The constructors never set Editor, so it
 * stays null until assigned. The one-argument form also leaves Compare and StringFormatter null
 * and uses a width of 150 with centred cells.
 */
using System.Collections;
using System.Drawing;

namespace CalroVex.Common.LightListView
{
	public class LightListViewHeader
	{
		public IInplaceEditor Editor { get; set; }
		public string Title { get; set; }
		public int Width { get; set; }
		public bool Visible { get; set; }
		public int DataColumnNumber { get; set; }
		public IComparer Compare { get; set; }
		public IStringFormatter StringFormatter { get; set; }
		public StringAlignment ColumnAlignment { get; set; }
		public StringAlignment HeaderTextAlignment { get; set; }

		public LightListViewHeader (int colNumber)
		{
			ColumnAlignment = StringAlignment.Center;			
			Width = 150;
			Title = "";
			Visible = true;
			DataColumnNumber = colNumber;
			HeaderTextAlignment = StringAlignment.Center;
		}

		public LightListViewHeader (string title, int width, bool visible, int dataColumnNumber, IComparer compare, IStringFormatter stringFormatter)
		{
			// Without an alignment argument, cell content is centred; the seven-argument form
			// takes the alignment instead.
			InitializeItems(title, width, visible, dataColumnNumber, compare, stringFormatter, StringAlignment.Center);			
		}

		public LightListViewHeader (string title, int width, bool visible, int dataColumnNumber, IComparer compare, IStringFormatter stringFormatter, StringAlignment alignment)
		{
			InitializeItems (title, width, visible, dataColumnNumber, compare, stringFormatter, alignment);						
		}

		private void InitializeItems(string title, int width, bool visible, int dataColumnNumber, IComparer compare,
				IStringFormatter stringFormatter, StringAlignment alignment)
		{
			Title = title;
			Width = width;
			Visible = visible;
			DataColumnNumber = dataColumnNumber;
			Compare = compare;
			StringFormatter = stringFormatter;
			ColumnAlignment = alignment;
			// Header text is centred even when a cell alignment is passed; change
			// HeaderTextAlignment after construction to override it.
			HeaderTextAlignment = StringAlignment.Center;
		}
	} 
}
