using System;
using System.Windows.Forms;
using System.Collections.Generic;
using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.TabStrip;
using Trios.DocTabs;

namespace Trios.Misc
{
	/// <summary>
	/// Tab strip that can replace the default tab context menu with a caller-supplied one.
	/// </summary>
	public class TATabStrip : TabStrip
	{

		public ContextMenuStrip TabContextMenuStrip
		{
			get { return contextMenu; }
			set { contextMenu = value; }
		}

		protected override void OnTabStripPageTabContextMenu(TabStripPageContextMenuEventArgs e)
		{
			// With a menu assigned, it opens at the mouse position instead of running the base
			// behaviour.
			if (TabContextMenuStrip != null)
			{
				var position = PointToClient(Control.MousePosition);
				TabContextMenuStrip.Show(this, position);
			}
			else
			{
				base.OnTabStripPageTabContextMenu(e);
			}
		}

		/// <summary>
		/// Clean up any resources being used within the dock.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Every exception is swallowed, so Dispose never throws. A failure before base.Dispose
			// skips it.
			try
			{
				// Shutdown could happen when flags are in wrong state, causing any disposal of unmanaged resources to crash. This is a simple workaround.

        // Manually collect pages and dispose so that Disposed events will be fired

				// First this loop to see if there is an experiment control on any page
				List<ActiproSoftware.UIStudio.TabStrip.TabStripPage> tabStripPages = new List<TabStripPage>();
				// Pages are copied first so disposing them does not alter the collection being
				// enumerated.
				foreach (ActiproSoftware.UIStudio.TabStrip.TabStripPage page in this.Pages)
					tabStripPages.Add(page);
				foreach (ActiproSoftware.UIStudio.TabStrip.TabStripPage page in tabStripPages)
				{
					var uc = page.ActiveControl as IDisposing;
					if (uc == null)
						continue;
					// All pages are flagged before any is disposed, so controls see the flag when
					// Disposed events fire.
					uc.WillDispose = true;
				}

				// Now dispose the pages
				foreach(ActiproSoftware.UIStudio.TabStrip.TabStripPage pg in tabStripPages)
				{
					((IDisposable)pg).Dispose();
				}

				// Now clear the pages container
				this.Pages.Clear();

				// And finally the TabStrip itself
				base.Dispose(disposing);
			}
			catch 
      {
			}
		}

		#region fields

		ContextMenuStrip contextMenu = null;

		#endregion fields
	}
}
