/*
 * Shows methods as items in two list views, one for published and one for drafts, with each item's
 * Tag holding the method's Guid. Callers fill and change the lists through DisplayMethods,
 * UpdateDisplay, Select and Remove, and an item moves between the lists when its published flag
 * changes. _lastActiveList records the list that last became active, and GetSelected reads
 * selected Guids only from that list. Toolbar buttons hand themselves to the command consumer,
 * each carrying a command string in its Tag, while a double-click sends an open-editor command for
 * the first selected Guid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;

using CalroVex.CommonComponents.ApplicationSupport;

using CalroVex.Utils;

namespace Trios.Bqr
{
	public sealed class BqrMethodManager : DockCntrlBase, IBqrMethodManager
	{
		/// <summary>
		/// Null until a selection change or one of the display methods sets it; while null,
		/// GetSelected returns an empty sequence.
		/// </summary>
		private ListView _lastActiveList;

		private ListView draftMethodListView;
		private ToolStripContainer toolStripContainer1;
		private ListView publishedMethodListView;
		private TableLayoutPanel tableLayoutPanel1;
		private UltraExpandableGroupBox publishedGroupBox;
		private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
		private UltraExpandableGroupBox draftGroupBox;
		private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel2;
		private ToolStripNoDrag toolStripNoDrag1;
		private ToolStripButton newToolStripButton;
		private ToolStripButton openToolStripButton;
		private ToolStripButton saveToolStripButton;
		private ToolStripSeparator toolStripSeparator1;
		private ImageList imageList1;
		private ToolStripButton cloneToolStripButton;
		private ToolStripButton refreshStripButton;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ContextMenuStrip draftContextMenuStrip;
		private ToolStripMenuItem openDraftToolStripMenuItem;
		private ToolStripMenuItem copyDraftToolStripMenuItem;
		private ToolStripMenuItem saveDraftToolStripMenuItem;
		private ToolStripMenuItem saveAllDraftToolStripMenuItem;
		private ToolStripMenuItem closeDraftToolStripMenuItem;
		private ContextMenuStrip publishedContextMenuStrip;
		private ToolStripMenuItem openPublishedStripMenuItem;
		private ToolStripMenuItem copyPublishedToolStripMenuItem;
		private ToolStripMenuItem savePublishedToolStripMenuItem;
		private ToolStripMenuItem saveAllPublishedToolStripMenuItem;
		public ToolStripNoDrag ToolStrip => toolStripNoDrag1;

		private System.ComponentModel.IContainer components = null;

		public BqrMethodManager()
		{
			InitializeComponent();

			// Turns off the table panel's horizontal scroll bar so it cannot appear.
			var scroll = tableLayoutPanel1.HorizontalScroll;
			scroll.Enabled = false;
			scroll.Visible = false;

			EuphylliaAppWrap.Instance.AttachContextMenu(draftContextMenuStrip);
			EuphylliaAppWrap.Instance.AttachContextMenu(publishedContextMenuStrip);
		}

		/// <summary>
		/// Only the first selected item is opened. The cast requires a Guid Tag, which every item
		/// added in this class has.
		/// </summary>
		private void ListViewDoubleClicked(object sender, EventArgs e)
		{
			var selected = ((ListView)sender).SelectedItems;
			if (selected.Count > 0)
				ApplicationHelper.CommandConsumer.HandleCmd(
					new MenuItemWrapper(
						new BqrMethodMenuItemWrapper(
							(Guid)selected[0].Tag, "BqrMethodOpenEditor")));
		}

		/// <summary>
		/// The sender is the clicked toolbar button, whose Tag holds its command string, for
		/// example "BqrMethodSave".
		/// </summary>
		private void Button_Click(object sender, EventArgs e)
		{
			ApplicationHelper.CommandConsumer.HandleCmd(new MenuItemWrapper(sender));
		}
		private void MethodListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Both list views share this handler, so whichever list last raised a selection change
			// becomes the one GetSelected reads.
			_lastActiveList = (ListView)sender;
		}
		private void DeselectAll()
		{
			foreach (var item in publishedMethodListView.Items.Cast<ListViewItem>())
			{
				item.Selected = false;
			}
			foreach (var item in draftMethodListView.Items.Cast<ListViewItem>())
			{
				item.Selected = false;
			}
		}

		/// <summary>
		/// Each tuple goes to the published or draft list by its flag. Without clearing, new items
		/// are appended after the existing ones, and no check is made for an id already shown.
		/// </summary>
		public void DisplayMethods(IEnumerable<(Guid id, string name, bool isPublished)> methods,
                      bool clearExistingDisplay)
		{
			// Clear out any existing display, if asked to.
			if (clearExistingDisplay)
			{
				publishedMethodListView.Items.Clear();
				draftMethodListView.Items.Clear();
			}
			else
				DeselectAll();

			ListViewItem selectableItem = null;
			bool addedToPublishedList = false;
			foreach (var (id, name, isPub) in methods)
			{
				var fileRoot = name;

				// The name is used as the item text and the id as its Tag, so every lookup
				// elsewhere compares Tags, not text.
				selectableItem = new ListViewItem(fileRoot, 0)
				{
					Tag = id,
					StateImageIndex = GetItemStateImageIndex(fileRoot)
				};

				// Overwritten on every pass, so after the loop it describes only the last item.
				// For example, with entries (A, published) and then (B, draft), B is selected and
				// the draft list becomes active.
				addedToPublishedList = isPub;
				if (addedToPublishedList)
					publishedMethodListView.Items.Add(selectableItem);
				else
					draftMethodListView.Items.Add(selectableItem);
			}

			// Select the last added item, if any.
			if (selectableItem != null)
			{
				// On an empty sequence this block is skipped, leaving _lastActiveList as it was
				// and nothing selected.
				selectableItem.Selected = true;
				_lastActiveList = addedToPublishedList ? publishedMethodListView : draftMethodListView;
			}

			// Adjust column widths based on content.
			UpdateListViewColumnWidth();
		}
		/// <summary>
		/// The published list is searched first and the first match wins. If no item matches, both
		/// lists are left with nothing selected and _lastActiveList is unchanged.
		/// </summary>
		public void Select(Guid methodId)
		{
			// Deselect all lists
			DeselectAll();

			// Select in published
			foreach (var item in publishedMethodListView.Items.Cast<ListViewItem>())
			{
				var id = (Guid)item.Tag;
				if (id == methodId)
				{
					item.Selected = true;
					_lastActiveList = publishedMethodListView;
					return;
				}
			}

			// Select in draft
			foreach (var item in draftMethodListView.Items.Cast<ListViewItem>())
			{
				var id = (Guid)item.Tag;
				if (id == methodId)
				{
					item.Selected = true;
					_lastActiveList = draftMethodListView;
					return;
				}
			}
		}
		/// <summary>
		/// Finds the item by Guid, renames it, recomputes its state image, moves it when its
		/// published flag differs from its current list, then makes it the only selected item. An
		/// unknown id changes nothing except the column widths.
		/// </summary>
		public void UpdateDisplay(Guid methodId, string newDisplayName, bool isPublished)
		{
			ListViewItem selectableItem = null;

			// Look in published list for the named item
			foreach (var item in publishedMethodListView.Items.Cast<ListViewItem>())
			{
				if ((Guid)item.Tag == methodId)
				{
					selectableItem = item;
					selectableItem.Text = newDisplayName;
					selectableItem.StateImageIndex = GetItemStateImageIndex(newDisplayName);
					break;
				}
			}
			if (selectableItem != null)
			{
				// Item is already in published list.
				// If it has just been unpublished, move it to the unpublished list:
				if (!isPublished)
				{
					publishedMethodListView.Items.Remove(selectableItem);
					draftMethodListView.Items.Add(selectableItem);
				}
				// Make item be the only one selected in the two lists.
				DeselectAll();
				selectableItem.Selected = true;

				// Adjust column widths based on content.
				UpdateListViewColumnWidth();

				// Returning here keeps the item from being found again in the draft list after it
				// was moved there.
				return;
			}

			// Look in draft list for the item
			foreach (var item in draftMethodListView.Items.Cast<ListViewItem>())
			{
				if ((Guid)item.Tag == methodId)
				{
					selectableItem = item;
					selectableItem.Text = newDisplayName;
					selectableItem.StateImageIndex = GetItemStateImageIndex(newDisplayName);
					break;
				}
			}
			if (selectableItem != null)
			{
				// Item is already in draft list.
				// If it has just been published, move it to the published list:
				if (isPublished)
				{
					draftMethodListView.Items.Remove(selectableItem);
					publishedMethodListView.Items.Add(selectableItem);
				}
				// Make item be the only one selected in the two lists.
				DeselectAll();
				selectableItem.Selected = true;
			}

			// Adjust column widths based on content.
			UpdateListViewColumnWidth();
		}
		/// <summary>
		/// published is false both when the draft list is active and when no list is active yet.
		/// The query is lazy, so it reflects the selection at the time it is enumerated, not at the
		/// time of the call.
		/// </summary>
		public IEnumerable<Guid> GetSelected(out bool published)
		{
			published = _lastActiveList == publishedMethodListView;
			return _lastActiveList == null
				     ? Array.Empty<Guid>()
				     : from item in _lastActiveList.Items.Cast<ListViewItem>()
					       where item.Selected
					       select (Guid)item.Tag;
		}
		/// <summary>
		/// Only the draft list is searched, so a published item with this id stays in place.
		/// </summary>
		public void Remove(Guid methodId)
		{
			ListViewItem selectedItem = null;

			var itemsToRemoveFrom = draftMethodListView.Items;
			foreach (var item in itemsToRemoveFrom.Cast<ListViewItem>())
			{
				if ((Guid)item.Tag == methodId)
				{
					selectedItem = item;
					break;
				}
			}

			if (selectedItem != null)
				itemsToRemoveFrom.Remove(selectedItem);
		}

		/// <summary>
		/// Builds a new list of (id, text, selected) tuples, so changes to the view after the call
		/// do not show in the result.
		/// </summary>
		public ICollection PeekPublishedList()
		{
			var methodInfoList = new List<(Guid, string, bool)>();
			foreach (var item in publishedMethodListView.Items.Cast<ListViewItem>())
			{
				methodInfoList.Add(((Guid)item.Tag, item.Text, item.Selected) );
			}
			return methodInfoList;
		}

		public ICollection PeekDraftList()
		{
			var methodInfoList = new List<(Guid, string, bool)>();
			foreach (var item in draftMethodListView.Items.Cast<ListViewItem>())
			{
				methodInfoList.Add( ((Guid)item.Tag, item.Text, item.Selected) );
			}
			return methodInfoList;
		}

		private void UpdateListViewColumnWidth()
		{
			// A width of -1 makes WinForms size each column to its longest item text.
			columnHeader1.Width = -1;
			columnHeader2.Width = -1;

			tableLayoutPanel1.Refresh();
			publishedGroupBox.Refresh();
		}

		private int GetItemStateImageIndex(string fileName)
		{
			// A name containing "*" gets state image 1 from imageList1, the entry keyed
			// "save24.png". A value of -1 shows no state image.
			return fileName.Contains("*") ? 1 : -1;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				// Only items that implement IDisposable are disposed, and this happens only when
				// the designer container exists.
				foreach (IDisposable myListItem in draftMethodListView.Items.OfType<IDisposable>())
				{
					myListItem.Dispose();
				}
				foreach (IDisposable myListItem in publishedMethodListView.Items.OfType<IDisposable>())
				{
					myListItem.Dispose();
				}
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Designer Component Code

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BqrMethodManager));
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			this.draftMethodListView = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.draftContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.openDraftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyDraftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveDraftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAllDraftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeDraftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.publishedGroupBox = new Infragistics.Win.Misc.UltraExpandableGroupBox();
			this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
			this.publishedMethodListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.publishedContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.openPublishedStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyPublishedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.savePublishedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAllPublishedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.draftGroupBox = new Infragistics.Win.Misc.UltraExpandableGroupBox();
			this.ultraExpandableGroupBoxPanel2 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
			this.toolStripNoDrag1 = new CalroVex.Utils.ToolStripNoDrag();
			this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.cloneToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.refreshStripButton = new System.Windows.Forms.ToolStripButton();
			this.draftContextMenuStrip.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.publishedGroupBox)).BeginInit();
			this.publishedGroupBox.SuspendLayout();
			this.ultraExpandableGroupBoxPanel1.SuspendLayout();
			this.publishedContextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.draftGroupBox)).BeginInit();
			this.draftGroupBox.SuspendLayout();
			this.ultraExpandableGroupBoxPanel2.SuspendLayout();
			this.toolStripNoDrag1.SuspendLayout();
			this.SuspendLayout();
			// draftMethodListView
			this.draftMethodListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.draftMethodListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
			this.draftMethodListView.ContextMenuStrip = this.draftContextMenuStrip;
			this.draftMethodListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.draftMethodListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.draftMethodListView.HideSelection = false;
			this.draftMethodListView.LargeImageList = this.imageList1;
			this.draftMethodListView.Location = new System.Drawing.Point(0, 0);
			this.draftMethodListView.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.draftMethodListView.Name = "draftMethodListView";
			this.draftMethodListView.ShowItemToolTips = true;
			this.draftMethodListView.Size = new System.Drawing.Size(418, 244);
			this.draftMethodListView.SmallImageList = this.imageList1;
			this.draftMethodListView.StateImageList = this.imageList1;
			this.draftMethodListView.TabIndex = 0;
			this.draftMethodListView.UseCompatibleStateImageBehavior = false;
			this.draftMethodListView.View = System.Windows.Forms.View.Details;
			this.draftMethodListView.SelectedIndexChanged += new System.EventHandler(this.MethodListView_SelectedIndexChanged);
			this.draftMethodListView.DoubleClick += new System.EventHandler(this.ListViewDoubleClicked);
			// columnHeader2
			this.columnHeader2.Width = 200;
			// draftContextMenuStrip
			this.draftContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openDraftToolStripMenuItem,
            this.copyDraftToolStripMenuItem,
            this.saveDraftToolStripMenuItem,
            this.saveAllDraftToolStripMenuItem,
            this.closeDraftToolStripMenuItem});
			this.draftContextMenuStrip.Name = "draftContextMenuStrip";
			this.draftContextMenuStrip.Size = new System.Drawing.Size(249, 197);
			// openDraftToolStripMenuItem
			this.openDraftToolStripMenuItem.Image = global::Trios.Properties.Resources.folder_open16;
			this.openDraftToolStripMenuItem.Name = "openDraftToolStripMenuItem";
			this.openDraftToolStripMenuItem.Size = new System.Drawing.Size(248, 32);
			this.openDraftToolStripMenuItem.Tag = "BqrMethodOpen";
			this.openDraftToolStripMenuItem.Text = "Open ...";
			// copyDraftToolStripMenuItem
			this.copyDraftToolStripMenuItem.Image = global::Trios.Properties.Resources.copy2;
			this.copyDraftToolStripMenuItem.Name = "copyDraftToolStripMenuItem";
			this.copyDraftToolStripMenuItem.Size = new System.Drawing.Size(248, 32);
			this.copyDraftToolStripMenuItem.Tag = "BqrMethodClone";
			this.copyDraftToolStripMenuItem.Text = "Copy";
			// saveDraftToolStripMenuItem
			this.saveDraftToolStripMenuItem.Image = global::Trios.Properties.Resources.floppy_disk;
			this.saveDraftToolStripMenuItem.Name = "saveDraftToolStripMenuItem";
			this.saveDraftToolStripMenuItem.Size = new System.Drawing.Size(248, 32);
			this.saveDraftToolStripMenuItem.Tag = "BqrMethodSave";
			this.saveDraftToolStripMenuItem.Text = "Save";
			// saveAllDraftToolStripMenuItem
			this.saveAllDraftToolStripMenuItem.Image = global::Trios.Properties.Resources.floppy_disks;
			this.saveAllDraftToolStripMenuItem.Name = "saveAllDraftToolStripMenuItem";
			this.saveAllDraftToolStripMenuItem.Size = new System.Drawing.Size(248, 32);
			this.saveAllDraftToolStripMenuItem.Tag = "BqrMethodSaveAll";
			this.saveAllDraftToolStripMenuItem.Text = "Save All";
			// closeDraftToolStripMenuItem
			this.closeDraftToolStripMenuItem.Image = global::Trios.Properties.Resources.folder_closed;
			this.closeDraftToolStripMenuItem.Name = "closeDraftToolStripMenuItem";
			this.closeDraftToolStripMenuItem.Size = new System.Drawing.Size(248, 32);
			this.closeDraftToolStripMenuItem.Tag = "BqrMethodClose";
			this.closeDraftToolStripMenuItem.Text = "Close";
			// imageList1
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "VisualMethodBuilder16.png");
			this.imageList1.Images.SetKeyName(1, "save24.png");
			// toolStripContainer1.ContentPanel
			this.toolStripContainer1.ContentPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.tableLayoutPanel1);
			this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(428, 556);
			// toolStripContainer1
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(428, 589);
			this.toolStripContainer1.TabIndex = 1;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// toolStripContainer1.TopToolStripPanel
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripNoDrag1);
			// tableLayoutPanel1
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.publishedGroupBox, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.draftGroupBox, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(428, 556);
			this.tableLayoutPanel1.TabIndex = 4;
			// publishedGroupBox
			this.publishedGroupBox.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.BoxWithHeader;
			this.publishedGroupBox.Controls.Add(this.ultraExpandableGroupBoxPanel1);
			this.publishedGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.publishedGroupBox.ExpandedSize = new System.Drawing.Size(420, 268);
			appearance22.BackColor = System.Drawing.Color.White;
			this.publishedGroupBox.HeaderAppearance = appearance22;
			this.publishedGroupBox.HeaderClickAction = Infragistics.Win.Misc.GroupBoxHeaderClickAction.ToggleExpansion;
			appearance20.BackColor = System.Drawing.Color.White;
			this.publishedGroupBox.HeaderExpandedAppearance = appearance20;
			this.publishedGroupBox.Location = new System.Drawing.Point(4, 5);
			this.publishedGroupBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.publishedGroupBox.Name = "publishedGroupBox";
			this.publishedGroupBox.Size = new System.Drawing.Size(420, 268);
			this.publishedGroupBox.TabIndex = 3;
			this.publishedGroupBox.Text = "Published Methods";
			// ultraExpandableGroupBoxPanel1
			this.ultraExpandableGroupBoxPanel1.AutoScroll = true;
			this.ultraExpandableGroupBoxPanel1.AutoSize = true;
			this.ultraExpandableGroupBoxPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ultraExpandableGroupBoxPanel1.Controls.Add(this.publishedMethodListView);
			this.ultraExpandableGroupBoxPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraExpandableGroupBoxPanel1.Location = new System.Drawing.Point(1, 23);
			this.ultraExpandableGroupBoxPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
			this.ultraExpandableGroupBoxPanel1.Size = new System.Drawing.Size(418, 244);
			this.ultraExpandableGroupBoxPanel1.TabIndex = 0;
			// publishedMethodListView
			this.publishedMethodListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.publishedMethodListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			this.publishedMethodListView.ContextMenuStrip = this.publishedContextMenuStrip;
			this.publishedMethodListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.publishedMethodListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.publishedMethodListView.HideSelection = false;
			this.publishedMethodListView.LargeImageList = this.imageList1;
			this.publishedMethodListView.Location = new System.Drawing.Point(0, 0);
			this.publishedMethodListView.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.publishedMethodListView.Name = "publishedMethodListView";
			this.publishedMethodListView.ShowItemToolTips = true;
			this.publishedMethodListView.Size = new System.Drawing.Size(418, 244);
			this.publishedMethodListView.SmallImageList = this.imageList1;
			this.publishedMethodListView.StateImageList = this.imageList1;
			this.publishedMethodListView.TabIndex = 1;
			this.publishedMethodListView.UseCompatibleStateImageBehavior = false;
			this.publishedMethodListView.View = System.Windows.Forms.View.Details;
			this.publishedMethodListView.SelectedIndexChanged += new System.EventHandler(this.MethodListView_SelectedIndexChanged);
			this.publishedMethodListView.DoubleClick += new System.EventHandler(this.ListViewDoubleClicked);
			// columnHeader1
			this.columnHeader1.Text = "";
			this.columnHeader1.Width = 44;
			// publishedContextMenuStrip
			this.publishedContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openPublishedStripMenuItem,
            this.copyPublishedToolStripMenuItem,
            this.savePublishedToolStripMenuItem,
            this.saveAllPublishedToolStripMenuItem});
			this.publishedContextMenuStrip.Name = "draftContextMenuStrip";
			this.publishedContextMenuStrip.Size = new System.Drawing.Size(155, 132);
			// openPublishedStripMenuItem
			this.openPublishedStripMenuItem.Checked = true;
			this.openPublishedStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.openPublishedStripMenuItem.Image = global::Trios.Properties.Resources.folder_open16;
			this.openPublishedStripMenuItem.Name = "openPublishedStripMenuItem";
			this.openPublishedStripMenuItem.Size = new System.Drawing.Size(154, 32);
			this.openPublishedStripMenuItem.Tag = "BqrMethodOpen";
			this.openPublishedStripMenuItem.Text = "Open ...";
			// copyPublishedToolStripMenuItem
			this.copyPublishedToolStripMenuItem.Image = global::Trios.Properties.Resources.copy2;
			this.copyPublishedToolStripMenuItem.Name = "copyPublishedToolStripMenuItem";
			this.copyPublishedToolStripMenuItem.Size = new System.Drawing.Size(154, 32);
			this.copyPublishedToolStripMenuItem.Tag = "BqrMethodClone";
			this.copyPublishedToolStripMenuItem.Text = "Copy";
			// savePublishedToolStripMenuItem
			this.savePublishedToolStripMenuItem.Image = global::Trios.Properties.Resources.floppy_disk;
			this.savePublishedToolStripMenuItem.Name = "savePublishedToolStripMenuItem";
			this.savePublishedToolStripMenuItem.Size = new System.Drawing.Size(154, 32);
			this.savePublishedToolStripMenuItem.Tag = "BqrMethodSave";
			this.savePublishedToolStripMenuItem.Text = "Save";
			// saveAllPublishedToolStripMenuItem
			this.saveAllPublishedToolStripMenuItem.Image = global::Trios.Properties.Resources.floppy_disks;
			this.saveAllPublishedToolStripMenuItem.Name = "saveAllPublishedToolStripMenuItem";
			this.saveAllPublishedToolStripMenuItem.Size = new System.Drawing.Size(154, 32);
			this.saveAllPublishedToolStripMenuItem.Tag = "BqrMethodSaveAll";
			this.saveAllPublishedToolStripMenuItem.Text = "Save All";
			// draftGroupBox
			this.draftGroupBox.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.BoxWithHeader;
			this.draftGroupBox.Controls.Add(this.ultraExpandableGroupBoxPanel2);
			this.draftGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.draftGroupBox.ExpandedSize = new System.Drawing.Size(420, 268);
			this.draftGroupBox.Location = new System.Drawing.Point(4, 283);
			this.draftGroupBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.draftGroupBox.Name = "draftGroupBox";
			this.draftGroupBox.Size = new System.Drawing.Size(420, 268);
			this.draftGroupBox.TabIndex = 1;
			this.draftGroupBox.Text = "Draft Methods";
			// ultraExpandableGroupBoxPanel2
			this.ultraExpandableGroupBoxPanel2.AutoScroll = true;
			this.ultraExpandableGroupBoxPanel2.AutoSize = true;
			this.ultraExpandableGroupBoxPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ultraExpandableGroupBoxPanel2.Controls.Add(this.draftMethodListView);
			this.ultraExpandableGroupBoxPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraExpandableGroupBoxPanel2.Location = new System.Drawing.Point(1, 23);
			this.ultraExpandableGroupBoxPanel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.ultraExpandableGroupBoxPanel2.Name = "ultraExpandableGroupBoxPanel2";
			this.ultraExpandableGroupBoxPanel2.Size = new System.Drawing.Size(418, 244);
			this.ultraExpandableGroupBoxPanel2.TabIndex = 0;
			// toolStripNoDrag1
			this.toolStripNoDrag1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripNoDrag1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripButton,
            this.openToolStripButton,
            this.saveToolStripButton,
            this.cloneToolStripButton,
            this.toolStripSeparator1,
            this.refreshStripButton});
			this.toolStripNoDrag1.Location = new System.Drawing.Point(4, 0);
			this.toolStripNoDrag1.Name = "toolStripNoDrag1";
			this.toolStripNoDrag1.Size = new System.Drawing.Size(194, 33);
			this.toolStripNoDrag1.TabIndex = 0;
			// newToolStripButton
			this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.newToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripButton.Image")));
			this.newToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.newToolStripButton.Name = "newToolStripButton";
			this.newToolStripButton.Size = new System.Drawing.Size(34, 28);
			this.newToolStripButton.Tag = "BqrMethodCreateNew";
			this.newToolStripButton.Text = "&New";
			this.newToolStripButton.Click += new System.EventHandler(this.Button_Click);
			// openToolStripButton
			this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripButton.Image")));
			this.openToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.openToolStripButton.Name = "openToolStripButton";
			this.openToolStripButton.Size = new System.Drawing.Size(34, 28);
			this.openToolStripButton.Tag = "BqrMethodOpen";
			this.openToolStripButton.Text = "&Open";
			this.openToolStripButton.Click += new System.EventHandler(this.Button_Click);
			// saveToolStripButton
			this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripButton.Image")));
			this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveToolStripButton.Name = "saveToolStripButton";
			this.saveToolStripButton.Size = new System.Drawing.Size(34, 28);
			this.saveToolStripButton.Tag = "BqrMethodSave";
			this.saveToolStripButton.Text = "&Save";
			this.saveToolStripButton.Click += new System.EventHandler(this.Button_Click);
			// cloneToolStripButton
			this.cloneToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cloneToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("cloneToolStripButton.Image")));
			this.cloneToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cloneToolStripButton.Name = "cloneToolStripButton";
			this.cloneToolStripButton.Size = new System.Drawing.Size(34, 28);
			this.cloneToolStripButton.Tag = "BqrMethodClone";
			this.cloneToolStripButton.Text = "&Copy";
			this.cloneToolStripButton.Click += new System.EventHandler(this.Button_Click);
			// toolStripSeparator1
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 33);
			// refreshStripButton
			this.refreshStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.refreshStripButton.Image = global::Trios.Properties.Resources.table_refresh1;
			this.refreshStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.refreshStripButton.Name = "refreshStripButton";
			this.refreshStripButton.Size = new System.Drawing.Size(34, 28);
			this.refreshStripButton.Tag = "BqrMethodRefresMethodLists";
			this.refreshStripButton.Text = "Refresh";
			this.refreshStripButton.Click += new System.EventHandler(this.Button_Click);
			// BqrMethodManager
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainer1);
			this.Margin = new System.Windows.Forms.Padding(9);
			this.Name = "BqrMethodManager";
			this.Size = new System.Drawing.Size(428, 589);
			this.Tag = "BqrMethod";
			this.draftContextMenuStrip.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.PerformLayout();
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.publishedGroupBox)).EndInit();
			this.publishedGroupBox.ResumeLayout(false);
			this.publishedGroupBox.PerformLayout();
			this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
			this.publishedContextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.draftGroupBox)).EndInit();
			this.draftGroupBox.ResumeLayout(false);
			this.draftGroupBox.PerformLayout();
			this.ultraExpandableGroupBoxPanel2.ResumeLayout(false);
			this.toolStripNoDrag1.ResumeLayout(false);
			this.toolStripNoDrag1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Pairs a method Guid with a command string. Tag returns the command, the other members
		/// return fixed values, and every setter throws NotSupportedException.
		/// </summary>
		private sealed class BqrMethodMenuItemWrapper : IBqrMethodMenuItemWrapper, IMenuItemWrapper
		{
			private readonly Guid _id;
			private readonly string _cmd;
			public BqrMethodMenuItemWrapper(Guid methodId, string cmd)
			{
				_id = methodId;
				_cmd = cmd;
			}
			public Guid Id => _id;

			#region Implemented for Interface IMenuItemWrapper

			public object Tag { get => _cmd;
				set => throw new NotSupportedException(); }
			public string FeatureName { get => ""; set => throw new NotSupportedException(); }
			public string Text { get => ""; set => throw new NotSupportedException(); }
			public bool Enabled { get => true; set => throw new NotSupportedException(); }
			public bool Visible { get => true; set => throw new NotSupportedException(); }
			public bool Checked { get => true; set => throw new NotSupportedException(); }

			#endregion
		}
	}
}
