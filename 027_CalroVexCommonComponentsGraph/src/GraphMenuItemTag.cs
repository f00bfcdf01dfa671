using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Graph menu item tag.  Any item with this tag is ignored in color menus.
	/// </summary>
	internal class GraphMenuItemTag
	{
		public GraphMenuItemTag()
		{
		}

		public static MenuItem CreateMenuItem(string text)
		{
			return CreateMenuItem(text, null);
		}

		public static MenuItem CreateMenuItem(string text, System.EventHandler onClick)
		{
			MenuItem item = new MenuItem(text, onClick);
			// The tag is what marks the item as graph-owned.
			item.Tag = new GraphMenuItemTag();
			return item;
		}

		public static MenuItem CreateSeparator()
		{
			// The "-" caption makes Windows Forms draw a separator, and the separator carries the
			// tag too.
			return CreateMenuItem("-");
		}
	}
}
