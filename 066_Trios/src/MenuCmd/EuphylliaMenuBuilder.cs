      using System;
using System.Diagnostics;
using System.Windows.Forms;
using ActiproSoftware.WinUICore;
using CalroVex.Utils;

namespace Trios.MenuCmd
{
	/// <summary>
	/// Provides capability to build a VM menu from handling the 
	/// MenuStrip's or other container (DocTabHost, Form, etc.) events.
	/// </summary>
	public class EuphylliaMenuBuilder
	{
		#region Constructors

		/// <summary>
        /// Creates an EuphylliaMenuBuilder
		/// </summary>
        /// <param name="app">The Euphyllia Application</param>
        public EuphylliaMenuBuilder(ICmdConsumer app)
		{
            // The consumer receives every click and every state refresh; no method here checks it
            // for null, so a null consumer fails at the first event, not here.
            CommandConsumer = app;
		}

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Attaches a contextmenu to the given menu builder to manage its enabled/disabled state 
		/// and version commands.
		/// </summary>
		/// <param name="contextMenu">Context menu</param>
		public void AttachContextMenu(ContextMenuStrip contextMenu)
		{
			// Hook up the web context menu to recieve update and click events.
			contextMenu.Opened += new EventHandler(EuphylliaContextMenu_Update);

			// Recursively add the menu commands
			foreach (ToolStripItem menuItem in contextMenu.Items)
			{
				// Menu items are tried before control hosts, so an item that is both is attached
				// only as a menu item.
				ToolStripMenuItem stripMenuItem = menuItem as ToolStripMenuItem;
				if (stripMenuItem != null)
				{
					// Recurse drop down items.
					AttachMenuItem(stripMenuItem, contextMenu);
					continue;
				}

				IMenuItemWrapperControlHost controlHostItem = menuItem as IMenuItemWrapperControlHost;
				if (controlHostItem != null)
				{
					AttachControlHost(controlHostItem, contextMenu);
				}
			}
		}

		/// <summary>
		/// Attaches a toolstrip to the Euphyllia Menu Builder to manage its enabled/disabled state 
		/// and version commands.
		/// </summary>
		/// <param name="toolStrip">Tool Strip</param>
		public void AttachToolStrip(ToolStrip toolStrip)
		{
			// The handler returns on every path and changes nothing, so this subscription has no
			// effect on item state.
			toolStrip.VisibleChanged += new EventHandler(toolStrip_VisibleChanged);
		    foreach (ToolStripItem toolStripItem in toolStrip.Items)
		    {
		        ToolStripMenuItem stripMenuItem = toolStripItem as ToolStripMenuItem;
		        if (stripMenuItem != null)
		        {
		            // Recurse drop down items.
		            AttachMenuItem(stripMenuItem, toolStrip);
		            continue;
		        }

		        IMenuItemWrapperControlHost controlHostItem = toolStripItem as IMenuItemWrapperControlHost;
		        if (controlHostItem != null)
		        {
		            AttachControlHost(controlHostItem, toolStrip);
		            continue;
		        }

		        ToolStripComboBox toolStripComboBox = toolStripItem as ToolStripComboBox;
		        if (toolStripComboBox != null)
		        {
		            AttachToolStripComboBox(toolStripComboBox);
		            continue;
		        }

		        ToolStripDropDownItem toolStripDropDownButton = toolStripItem as ToolStripDropDownItem;
		        if (toolStripDropDownButton != null)
		        {
		            AttachToolStripDropDownItem(toolStripDropDownButton);
		            continue;
		        }

                // Only plain items with a tag get a click handler; untagged buttons, labels and
                // separators stay inert.
                if (toolStripItem.Tag != null)
                {
                    toolStripItem.Click += new EventHandler(toolStripItem_Click);
                }
            }
		}

        void toolStrip_VisibleChanged(object sender, EventArgs e)
        {
            if (!(sender is ToolStrip toolstrip) || !toolstrip.Visible)
                return;
        }

		void toolStripItem_Click(object sender, EventArgs e)
		{
			Trace.WriteLine(sender);
            ToolStripItem menuItem = sender as ToolStripItem;
            if (menuItem != null)
            {
                // The tag is cast, not converted, so any non-string tag throws
                // InvalidCastException on click.
                var tag = (string)menuItem.Tag;
                Trace.WriteLine(tag);
                CommandConsumer.HandleCmd(new MenuItemWrapper(tag));
            }
		}

		/// <summary>
		/// Attaches a toolstrip combo box to the given menu builder to manage its enabled/disabled state.
		/// </summary>
		/// <param name="toolStripComboBox">Tool Strip Combo Box</param>
		public void AttachToolStripComboBox(ToolStripComboBox toolStripComboBox)
		{
            if (toolStripComboBox.Tag != null)
            {
                // Hook up the web context menu to recieve update and click events.
                toolStripComboBox.SelectedIndexChanged += new EventHandler(toolStripComboBox_SelectedIndexChanged);
                // Combo box state is refreshed when the list drops down, so the consumer can fill
                // or disable it just before it is shown.
                toolStripComboBox.DropDown += new EventHandler(toolStripComboBox_DropDown);
            }
		}

		private void toolStripComboBox_DropDown(object sender, EventArgs e)
		{
			// Update drop down items
			string caption;
			ToolStripComboBox comboBox = GetToolStipMenuCommand(sender, out caption);
			// "Undefined" marks a sender that is not a combo box or has no tag; such events are
			// ignored.
			if (caption != "Undefined")
			{
                MenuItemWrapper wrapper = new MenuItemWrapper(comboBox);
                CommandConsumer.TweakMenuItem(wrapper);
			}
		}

		static ToolStripComboBox GetToolStipMenuCommand(object sender, out string menuCmd)
		{
			// Get the comboBox and menu cmd tag
			ToolStripComboBox comboBox = sender as ToolStripComboBox;
			// The sentinel is always assigned first, so the out value is set even when the sender
			// is not a combo box.
			menuCmd = "Undefined";
			if (comboBox != null && comboBox.Tag != null)
			{
				menuCmd = comboBox.Tag.ToString();
			}
			return comboBox;
		}

		void toolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			string caption;
			ToolStripComboBox comboBox = GetToolStipMenuCommand(sender, out caption);
			if (caption != "Undefined")
			{
                MenuItemWrapper wrapper = new MenuItemWrapper(comboBox);
				EuphylliaAppWrap.Instance.SelectedItemChanged(wrapper);
			}
		}

		/// <summary>
		/// Attaches a menu builder to the given menu item to manage its enabled/disabled state 
		/// and version commands.
		/// </summary>
		/// <param name="menuItem">The menu item</param>
		/// <param name="contextMenu"></param>
		public void AttachMenuItem(ToolStripMenuItem menuItem, ToolStrip contextMenu)
		{
			// An untagged item can still be a parent; its children are attached below whatever its
			// own tag.
			if (menuItem.Tag != null)
			{
				// Hook up the web context menu to recieve update and click events.
				menuItem.Click += new EventHandler(EuphylliaMenu_Click);
			}

			if (menuItem.HasDropDownItems)
			{
				// Children are refreshed each time the drop-down opens, so their state reflects
				// the current application state and not the state at attach time.
				menuItem.DropDownOpening += new EventHandler(EuphylliaMenu_Update);

				// Recursively add the menu commands
				foreach (ToolStripItem dropDownItem in menuItem.DropDownItems)
				{
					ToolStripMenuItem stripMenuItem = dropDownItem as ToolStripMenuItem;
					if (stripMenuItem != null)
					{
						// Recurse drop down items.
						AttachMenuItem(stripMenuItem, contextMenu);
						continue;
					}

					IMenuItemWrapperControlHost controlHostItem = dropDownItem as IMenuItemWrapperControlHost;
					if (controlHostItem != null)
					{
						AttachControlHost(controlHostItem, contextMenu);
					}
				}
			}
		}

		/// <summary>
		/// Attaches a menu builder for a toolstrip/ribbon drop down and its children. This is 
		/// used when the project is implementing its own menu item hooks.
		/// </summary>
		/// <param name="dropDownItem"></param>
		public void AttachToolStripDropDownItem(ToolStripDropDownItem dropDownItem)
		{
			// Recursively add the menu commands
			if (dropDownItem.HasDropDownItems)
			{
				foreach (ToolStripItem childItem in dropDownItem.DropDownItems)
				{
					ToolStripMenuItem stripMenuItem = childItem as ToolStripMenuItem;
					if (stripMenuItem != null)
					{
						// Items under a toolbar drop-down get no owning strip, so their control
						// hosts never receive a context menu.
						AttachMenuItem(stripMenuItem, null);
						continue;
					}

					IMenuItemWrapperControlHost controlHostItem = childItem as IMenuItemWrapperControlHost;
					if (controlHostItem != null)
					{
						AttachControlHost(controlHostItem, null);
					}
				}
			}
		}

		/// <summary>
		/// Attaches a menu builder for a toolstrip/ribbon drop down and its children. This is 
		/// used when the project is implementing its own menu item hooks.
		/// </summary>
		/// <param name="controlHost"></param>
		/// <param name="contextMenu"></param>
		public void AttachControlHost(IMenuItemWrapperControlHost controlHost, ToolStrip contextMenu)
		{
			if (controlHost.Tag != null)
			{
				// Menu ToolStripItemHost for ToolStripMenuItem and ToolStripItemHost for ToolStripControlHost have 
				// same tag as passed in via the Euphyllia Menu Wrapper policy
				controlHost.Clicked += new EventHandler(ControlHost_Click);
				// Only a ContextMenuStrip is handed to the host; a plain ToolStrip or null leaves
				// the host's context menu unchanged.
				ContextMenuStrip webContextMenu = contextMenu as ContextMenuStrip;
				if (webContextMenu != null)
				{
					controlHost.ContextMenu = webContextMenu;
				}
			}
		}

		#endregion Public Methods

		#region Private Constructor

        /// <summary>
        /// Blocks building without a consumer, which every handler relies on.
        /// </summary>
        private EuphylliaMenuBuilder()
        {
        }

		#endregion Private Constructor

		#region Private Methods

		/// <summary>
		/// Updates the "drop down" items of the Euphyllia Menus.
		/// </summary>
		/// <param name="mui">Parent of the drop down items.</param>
		void UpdateDropDownList(ToolStripMenuItem mui)
		{
			OwnerDrawMenuItem dummy = new OwnerDrawMenuItem();
			// A leaf item is refreshed itself; a parent only refreshes its children, never its own
			// state.
			if (mui.DropDownItems.Count == 0)
			{
				if (mui.Tag != null)
				{
					string tag = (string)mui.Tag;
					dummy.Tag = tag;
					dummy.Text = mui.Text;

					// If you have separate callbacks for each state, or maybe simply just 
					// access the owner draw in here, else pass this specific instance into your code
					CommandConsumer.TweakMenuItem(new MenuItemWrapper(dummy));

					// Set deserialized info
					mui.Enabled = dummy.Enabled;
					mui.Text = dummy.Text;
					mui.Checked = dummy.Checked;
					mui.Visible = dummy.Visible;
				}
				// Leaves with no tag are left as they are.
				return;
			}

			// Update all the drop down items.
			for (int i = 0; i < mui.DropDownItems.Count; i++)
			{
				ToolStripMenuItem menuItem = mui.DropDownItems[i] as ToolStripMenuItem;
				if (menuItem != null)
				{
					// Update the drop down items recursively
					UpdateDropDownList(menuItem);
					continue;
				}

				IMenuItemWrapperControlHost hostedControl = mui.DropDownItems[i] as IMenuItemWrapperControlHost;
				if (hostedControl != null)
				{
					UpdateControlHost(hostedControl);
				}
			}
		}

		/// <summary>
		/// Updates a menu item host.
		/// </summary>
		/// <param name="controlHost">The hosted control to update.</param>
		void UpdateControlHost(IMenuItemWrapperControlHost controlHost)
		{
			// If you have separate callbacks for each state, or maybe simply just 
			// access the owner draw in here, else pass this specific instance into your code
			CommandConsumer.TweakMenuItem(new MenuItemWrapper(controlHost));
		}

		/// <summary>
		/// Gets notified when the list of drop down items of the Euphyllia Menu is about to open.
		/// Useful for updating menu's items.
		/// </summary>
		/// <param name="sender">Object sending this notification</param>
		/// <param name="e">Generic Event Arguments</param>
		void EuphylliaMenu_Update(object sender, EventArgs e)
		{
			// Fired by DropDownOpening, so the sender is the parent whose children are about to
			// show.
			Trace.WriteLine(sender);

			// Use ToolStripMenuItem because webContext menu does not have a ToolStripDropDownItem base.
			ToolStripMenuItem mui = sender as ToolStripMenuItem;
		    if (mui != null)
		        UpdateDropDownList(mui);
		}

		void EuphylliaContextMenu_Update(object sender, EventArgs e)
		{
			Trace.WriteLine(sender);
			ContextMenuStrip contextMenu = sender as ContextMenuStrip;
			if (contextMenu != null)
			{
				foreach (var menuItem in contextMenu.Items)
				{
					// Only top-level items are refreshed here; nested drop-downs refresh on their
					// own DropDownOpening.
					ToolStripDropDownItem item = menuItem as ToolStripDropDownItem;
					if (item != null)
					{
						if (item.Tag != null)
						{
							OwnerDrawMenuItem dummy = new OwnerDrawMenuItem();
							string tag = (string)item.Tag;
							dummy.Tag = tag;
							dummy.Text = item.Text;

							// If you have separate callbacks for each state, or maybe simply just 
							// access the owner draw in here, else pass this specific instance into your code
							CommandConsumer.TweakMenuItem(new MenuItemWrapper(dummy));

							// Set deserialized info
							item.Enabled = dummy.Enabled;
							item.Text = dummy.Text;
							// Check state is copied only for menu items, since other drop-down
							// items have no Checked property.
							ToolStripMenuItem checkedItem = item as ToolStripMenuItem;
							if (checkedItem != null)
							{
								checkedItem.Checked = dummy.Checked;
							}
							item.Visible = dummy.Visible;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets notified when the any of the Euphyllia Menu Items are clicked.
		/// </summary>
		/// <param name="sender">Object sending this notification</param>
		/// <param name="e">Generic Event Arguments</param>
		void EuphylliaMenu_Click(object sender, EventArgs e)
		{
			Trace.WriteLine(sender);
		    if (sender is ToolStripMenuItem stripMenuItem)
		    {
		        var tag = (string)stripMenuItem.Tag;
		        Trace.WriteLine(tag);
		        CommandConsumer.HandleCmd(new MenuItemWrapper(tag));
		    }
		}

		/// <summary>
		/// Gets notified when the any of the Euphyllia Menu Hosted Items are clicked.
		/// </summary>
		/// <param name="sender">Object sending this notification</param>
		/// <param name="e">Generic Event Arguments</param>
		void ControlHost_Click(object sender, EventArgs e)
		{
            Trace.WriteLine(sender);
			IMenuItemWrapperControlHost item = sender as IMenuItemWrapperControlHost;
			if (item != null)
			{
				var tag = (string)item.Tag;
				Trace.WriteLine(tag);

				// The host gets the first chance to handle its own click; the command goes to the
				// consumer only when HandleClick returns false.
				if (item.HandleClick() == false)
				{
					CommandConsumer.HandleCmd(new MenuItemWrapper(tag));
				}
			}
		}

		#endregion Private Methods

		#region Private Properties

        ICmdConsumer CommandConsumer { get; set; }

		#endregion Private Properties
	}
}
