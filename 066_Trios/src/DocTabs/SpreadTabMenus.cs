/*
 * Holds five designer-built template context menus (results, column, row, cell, events) and hands
 * out copies of them. Each public property returns a new strip built by CloneContextMenu, so
 * callers never receive the template instances themselves. The templates are registered with
 * EuphylliaAppWrap.Instance in the constructor and unregistered in Dispose, and every clone is
 * registered as it is made.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Utils;

namespace Trios.DocTabs
{
	public partial class SpreadTabMenus : Form
	{
		public SpreadTabMenus()
		{
			// InitializeComponent must run first, because the strips are only created there and
			// would still be null when attached.
			InitializeComponent();
			EuphylliaAppWrap.Instance.AttachContextMenu(contextMenuStripResults);
			EuphylliaAppWrap.Instance.AttachContextMenu(contextMenuStripColumn);
			EuphylliaAppWrap.Instance.AttachContextMenu(contextMenuStripRow);
			EuphylliaAppWrap.Instance.AttachContextMenu(contextMenuStripCell);
			EuphylliaAppWrap.Instance.AttachContextMenu(contextMenuStripEvents);
		}

		public ContextMenuStrip ContextMenuStripResults
		{
			get { return CloneContextMenu(contextMenuStripResults); }
		}

		public ContextMenuStrip ContextMenuStripColumn
		{
			get { return CloneContextMenu(contextMenuStripColumn); }
		}

		public ContextMenuStrip ContextMenuStripRow
		{
			get { return CloneContextMenu(contextMenuStripRow); }
		}

		public ContextMenuStrip ContextMenuStripCell
		{
			get { return CloneContextMenu(contextMenuStripCell); }
		}

		public ContextMenuStrip ContextMenuStripEvents
		{
			get { return CloneContextMenu(contextMenuStripEvents); }
		}

        /// <summary>
        /// Copies top-level items and one level of drop-down children: separators become new
        /// separators, plain menu items keep only Text, Image, Tag and Name, and
        /// IMenuItemWrapperControlHost items go through their own Clone. Click handlers and other
        /// properties are not carried over, and top-level items of any other type are dropped.
        /// </summary>
        public static ContextMenuStrip CloneContextMenu(ContextMenuStrip source)
		{
			ContextMenuStrip clone = new ContextMenuStrip();

			clone.Tag = source.Tag;

			foreach (ToolStripItem item in source.Items)
			{
				ToolStripSeparator separator = item as ToolStripSeparator;

				if (separator != null)
				{
					clone.Items.Add(new ToolStripSeparator());
					continue;
				}

				ToolStripMenuItem dropdown = item as ToolStripMenuItem;

				if (dropdown != null)
				{
					ToolStripMenuItem clonedDropdown = new ToolStripMenuItem(dropdown.Text, dropdown.Image) { Tag = dropdown.Tag, Name=dropdown.Name};
					
					if(dropdown.HasDropDownItems)
					{
						foreach(ToolStripItem child in dropdown.DropDownItems)
						{
							var control = child as IMenuItemWrapperControlHost;

							if(control != null)
							{
								CloneWrappedControl(control,clonedDropdown.DropDownItems);
							}
							else if (child is ToolStripSeparator)
							{
								clonedDropdown.DropDownItems.Add(new ToolStripSeparator());
							}
							else
							{
								// A child's own drop-down items are not copied, so nesting deeper
								// than one level is flattened away.
								ToolStripMenuItem cloneChild = new ToolStripMenuItem(child.Text,child.Image) {Tag = child.Tag, Name = child.Name };
								clonedDropdown.DropDownItems.Add(cloneChild);
							}
						}
					}

					clone.Items.Add(clonedDropdown);

					continue;
				}

                var control1 = item as IMenuItemWrapperControlHost;

				if(control1 != null)
				{
					CloneWrappedControl(control1, clone.Items);
				}
			}

            // The clone is registered the same way the templates were.
            EuphylliaAppWrap.Instance.AttachContextMenu(clone);

            return clone;
		}

		/// <summary>
		/// A null result from Clone is logged through Trace and the item is left out of the copy.
		/// </summary>
		static void CloneWrappedControl(IMenuItemWrapperControlHost control, ToolStripItemCollection items)
		{
			if(control != null)
			{
				ToolStripControlHost clone = control.Clone();

				if (clone != null)
					items.Add(clone);
				else
					Trace.WriteLine("Clone of menu item " + (control.Tag ?? "Unknown").ToString() + " failed");
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Templates are detached before the container disposes them.
			EuphylliaAppWrap.Instance.DetachContextMenu(contextMenuStripResults);
			EuphylliaAppWrap.Instance.DetachContextMenu(contextMenuStripColumn);
			EuphylliaAppWrap.Instance.DetachContextMenu(contextMenuStripRow);
			EuphylliaAppWrap.Instance.DetachContextMenu(contextMenuStripCell);
			EuphylliaAppWrap.Instance.DetachContextMenu(contextMenuStripEvents);

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
