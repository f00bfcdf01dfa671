/*
 * A tool-window form that shows the first band's columns of an UltraGrid as a checkable two-column
 * list of caption and width, and pushes user edits back to the grid. Checking an item sets the
 * column's Hidden flag and VisiblePosition, selecting an item highlights its header and scrolls to
 * it, a label edit sets the caption, and a pop-up scrollbar sets the width. FillList rebuilds the
 * list in visible-position order while blockUpdate holds off the checked handler. Drag-and-drop
 * and the toolbar buttons reorder only the list; VisiblePosition is written only in OnItemChecked.
 * Most handlers dereference ultraGrid, so they expect the form to have been built with an
 * UltraGrid parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using CalroVex.UIComponents;
using CalroVex.XmlRpc.BaseInterface;

using DragDropEffects = System.Windows.Forms.DragDropEffects;
using ItemDragEventArgs = System.Windows.Forms.ItemDragEventArgs;
using ListViewItem = System.Windows.Forms.ListViewItem;
using ColumnHeader = System.Windows.Forms.ColumnHeader;

namespace CalroVex.ThermalGeneral
{
	/// <summary>
	/// Summary description for TableViewColumnSelector.
	/// </summary>
	public class TableViewColumnSelector : Form
	{
		/// <summary>
		/// Read only in FillList, where Startup.InstType decides which reference and sample columns
		/// are left out of the list.
		/// </summary>
		readonly iiAccessor accessor;
		/// <summary>
		/// Set only when the constructor's parent is an UltraGrid, or null when the parent is null;
		/// every handler reaches the columns through Bands[0] of this grid.
		/// </summary>
		readonly UltraGrid ultraGrid;

        /// <summary>
        /// Column to preselect: FillList selects its item when all columns are shown, and
        /// OnFormLoad selects its header in the grid.
        /// </summary>
        public UltraGridColumn selectedColumn { get; set; }

		/// <summary>
		/// True while FillList adds items, so OnItemChecked does not write Hidden and
		/// VisiblePosition back for each item as it is created.
		/// </summary>
		private bool blockUpdate = false;
		/// <summary>
		/// List item whose width the pop-up scrollbar edits; OnScrollValueChanged does nothing
		/// while it is null.
		/// </summary>
		private ListViewItem lviMouseHove;
		/// <summary>
		/// Counts timer ticks since the last reset; OnTimer hides the scrollbar once it passes 5.
		/// </summary>
		private int hideCount = 0;
		private TAListView lvColumns;
		private ToolStrip toolStrip1;
		private ToolStripButton toolStripButtonMoveUp;
		private ToolStripButton toolStripButtonMoveDown;
		private ColumnHeader ColumnName;
		private System.Windows.Forms.ImageList imageList1;
		private ColumnHeader ColumnSize;
		private System.Windows.Forms.HScrollBar hScrollBar1;
		private CheckBox ckShowCheckedOnly;
		private RadioButton radioUseDefault;
		private RadioButton radioCustom;
		private RadioButton radioABC;
		private System.Windows.Forms.Timer tmHideScrollbar;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Any parent other than an UltraGrid makes the form a child control rather than a
		/// top-level window, and then ultraGrid stays null. With a grid or null parent, label
		/// editing follows allowLabelEdit.
		/// </summary>
		public TableViewColumnSelector(Control parent, iiAccessor accessor, bool allowLabelEdit)
		{
			this.accessor = accessor;
			InitializeComponent();
			if (lvColumns.AllowDrop)
				lvColumns.InitialDropGuideLine();
			if (parent != null && !(parent is UltraGrid))
			{
				this.SetTopLevel(false);
				parent.Controls.Add(this);
			}
			else
			{
				ultraGrid = parent as UltraGrid;
				lvColumns.LabelEdit = allowLabelEdit;
			}
			// Name column fills the client width left by the size column, e.g. client 200 and size
			// 60 give a name column of 140; OnResize repeats this.
			lvColumns.Columns[0].Width = lvColumns.ClientRectangle.Width - lvColumns.Columns[1].Width;
			// Default and ABC naming need a TATableViewForm parent for the grid (see
			// OnNameOptionChanged), so they are disabled otherwise.
			if (ultraGrid != null && !(ultraGrid.Parent is TATableViewForm))
			{
				radioUseDefault.Enabled = false;
				radioABC.Enabled = false;
			}
		}
		/// <summary>
		/// A drag starts only from lvColumns with the cursor over the name column, so pressing on
		/// the size column does not begin a move; the dragged data is the live SelectedItems
		/// collection.
		/// </summary>
		void OnItemDrag(object sender, ItemDragEventArgs e)
		{
			TAListView listview = sender as TAListView;
			if (listview != null)
			{
				Point p = listview.PointToClient(Cursor.Position);
				if(listview.Name == "lvColumns" && p.X < listview.Columns[0].Width)
				{
					this.DoDragDrop(listview.SelectedItems, DragDropEffects.Move);
				}
			}
		}
		/// <summary>
		/// Takes the collection from the first data format. Dropping below the last item gives
		/// dropIndex -1, which appends.
		/// </summary>
		void OnDragDrop(object sender, DragEventArgs e)
		{
			TAListView listView = sender as TAListView;
			string[] formats = e.Data.GetFormats();
			System.Windows.Forms.ListView.SelectedListViewItemCollection items = (System.Windows.Forms.ListView.SelectedListViewItemCollection)e.Data.GetData(formats[0]);
			if (listView != null)
			{
				Point cp = listView.PointToClient(new Point(e.X, e.Y));
				ListViewItem dropNode = listView.GetItemAt(cp.X, cp.Y);
				int dropIndex = dropNode == null ? -1 : dropNode.Index;
				DragDropEffects ef = e.Effect;
				doDragAndDrop(listView, items, -1, dropIndex, ef);
			}
			e.Effect = DragDropEffects.None;
		}
		
		/// <summary>
		/// With theSelectedItemIndex &gt;= 0 only that one item moves; otherwise every item in col
		/// moves. The items are copied into an array first because each remove and insert changes
		/// the live selection collection.
		/// </summary>
		internal void doDragAndDrop(TAListView lv, System.Windows.Forms.ListView.SelectedListViewItemCollection col, int theSelectedItemIndex, int dropIndex, DragDropEffects effect)
		{
			if (col.Count == 0)
				return;
			int count = theSelectedItemIndex >= 0 ? 1 : col.Count;
			ListViewItem[] sel = new ListViewItem[count];
			for (int i = 0; i < sel.Length; i++)
			{

				sel[i] = theSelectedItemIndex >= 0 ? lv.Items[theSelectedItemIndex] : col[i];
			}
			if (effect == DragDropEffects.Move)
			{
				// Sorting is turned off so the list does not re-sort the items into a different
				// order after they are inserted.
				lv.Sorting = SortOrder.None;

				// Dropping at or above the first selected item walks the items backwards so each
				// lands at the same dropIndex above the one before. Example: items 3 and 4 dropped
				// on 1: item 4 goes to 1, then item 3 (now at 4) goes to 1, giving 3 then 4 at
				// indexes 1 and 2.
				if (dropIndex >= 0 && !(dropIndex > lv.SelectedIndices[0]))
				{
					for (int i = sel.GetLength(0) - 1; i >= 0; i--)
						DoDragDropMove(lv, dropIndex, sel, i);
				}
				else
				{
					for (int i = 0; i < sel.GetLength(0); i++)
						DoDragDropMove(lv, dropIndex, sel, i);
				}

				lv.Invalidate();
			}
		}

		/// <summary>
		/// Moves one item by cloning it, removing the original and inserting the clone. Moving
		/// downward inserts at dropIndex - 1 because removal shifted later items up. Example: item
		/// 1 dropped on 4 is inserted at 3, just above the target, as an upward move also lands.
		/// </summary>
		internal void DoDragDropMove(TAListView lv, int dropIndex, ListViewItem[] sel, int index)
		{
			ListViewItem dragNode = sel[index];
			if (dropIndex == dragNode.Index)
				return;

			bool bDragDown = dragNode.Index > dropIndex;
			ListViewItem dropNode;
			
			dropNode = (ListViewItem)dragNode.Clone();
			// Handlers find the grid column by item Name, so the clone must carry it.
			dropNode.Name = dragNode.Name;
			lv.Items.Remove(dragNode);
			if (dropIndex < 0)
			{
				lv.Items.Add(dropNode);
			}
			else
			{
				lv.Items.Insert(bDragDown ? dropIndex : dropIndex - 1, dropNode);
			}

			// Keeps the list's own SelectedInstIndex on the moved clone.
			dropNode.Selected = true;
			lv.SelectedInstIndex = dropNode.Index;
		}
		/// <summary>
		/// Allows Move only when the first format holds a non-empty selection from a list with this
		/// list's name. With None set, WinForms does not raise DragDrop for this target.
		/// </summary>
		void OnDragEnter(object sender, DragEventArgs e)
		{
			TAListView listView = sender as TAListView;
			string[] formats = e.Data.GetFormats();
			System.Windows.Forms.ListView.SelectedListViewItemCollection items = formats.Length > 0 ? e.Data.GetData(formats[0]) as System.Windows.Forms.ListView.SelectedListViewItemCollection : null;
			if (listView != null && items != null && items.Count > 0 && items[0].ListView.Name == listView.Name)
			{
				e.Effect = DragDropEffects.Move;
				lvColumns.IsDragging = true;
			}
			else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Writes one item back to the grid: unchecked hides the column, and its VisiblePosition
		/// becomes the item's current list index.
		/// </summary>
		void OnItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (blockUpdate)
				return;
			ListViewItem lvi = e.Item;
			// Item Name is the grid column key set in FillList.
			UltraGridColumn gCol = ultraGrid.DisplayLayout.Bands[0].Columns[lvi.Name];
			gCol.Hidden = !lvi.Checked;
			gCol.Header.VisiblePosition = lvi.Index;
		}

		void OnItemSelectChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			ListViewItem lvi = e.Item;
			UltraGridColumn gCol = ultraGrid.DisplayLayout.Bands[0].Columns[lvi.Name];
			SelectAColumn(gCol, e.IsSelected);
		}

		/// <summary>
		/// A null gCol clears every header selection, as on closing; otherwise only gCol's header
		/// changes and the grid scrolls to it.
		/// </summary>
		void SelectAColumn(UltraGridColumn gCol, bool isSelected)
		{
			foreach (UltraGridColumn col in ultraGrid.DisplayLayout.Bands[0].Columns)
			{
				if (gCol == null)
					col.Header.Selected = false;
				if (gCol == col)
					col.Header.Selected = isSelected;
			}
			if (gCol != null)
				ultraGrid.ActiveColScrollRegion.ScrollColIntoView(gCol);
		}

		/// <summary>
		/// Runs only when the first selected item is not already at the top. Indices are handled in
		/// ascending order, each item one slot up, e.g. selection 2,3 becomes 1,2.
		/// </summary>
		void OnMoveUpButtonClicked(object sender, EventArgs e)
		{
			if (lvColumns.SelectedIndices.Count > 0 && lvColumns.SelectedIndices[0] > 0)
			{
				int count = lvColumns.SelectedIndices.Count;
				// create an array to store the listview items to move
				int[] items = new int[count];

				// Copied because Remove and Insert change SelectedIndices while the loop runs.
				lvColumns.SelectedIndices.CopyTo(items, 0);
				foreach (int selIdx in items)
				{
					ListViewItem dragNode = lvColumns.Items[selIdx];
					ListViewItem dropNode;
					dropNode = (ListViewItem)dragNode.Clone();
					dropNode.Name = dragNode.Name;
					lvColumns.Items.Remove(dragNode);
					lvColumns.Items.Insert(selIdx - 1, dropNode);
				}

				// Clones are inserted unselected, so the selection is cleared and rebuilt at the
				// shifted indices.
				lvColumns.SelectedIndices.Clear();

				// Reselect the iItem in the new position
				if (items[0] > 0)
				{
					foreach (int n in items)
						lvColumns.SelectedIndices.Add(n - 1);
				}
				else
				{
					for (int i = 0; i < items.Length; i++)
						lvColumns.SelectedIndices.Add(i);
				}
				// Keeps SelectedInstIndex in step with the new selection and scrolls the first
				// moved item into view.
				lvColumns.SelectedInstIndex = lvColumns.SelectedIndices[0];
				lvColumns.EnsureVisible(lvColumns.SelectedIndices[0]);
			}
			lvColumns.Focus();
		}

		/// <summary>
		/// Runs only when the last selected item is not at the bottom. Items are handled from last
		/// to first, each inserted at its index + 1, or appended when that is the end. Example with
		/// 5 items and selection 2,3: item 3 is appended at 4, then item 2 is inserted at 3.
		/// </summary>
		void OnMoveDownButtonClicked(object sender, EventArgs e)
		{
			if (lvColumns.SelectedIndices.Count > 0 && lvColumns.SelectedIndices[lvColumns.SelectedIndices.Count - 1] < lvColumns.Items.Count - 1)
			{
				int count = lvColumns.SelectedIndices.Count;
				// create an array to store the listview items to move
				int[] items = new int[count];

				lvColumns.SelectedIndices.CopyTo(items, 0);
				int idx = -1;
				for (int k = items.Length - 1; k >= 0; k--)
				{
					ListViewItem n = lvColumns.Items[items[k]];
					// After any earlier item was placed, idx is set to index + 2 without the end
					// check; that insert position, minus one after removal, is index + 1.
					if (idx >= 0 || n.Index + 2 < lvColumns.Items.Count)
						idx = n.Index + 2;
					else
						idx = -1;
					// Past the end means append instead of insert.
					if (!(idx < lvColumns.Items.Count))
						idx = -1;
					ListViewItem dragNode = n;
					ListViewItem dropNode;
					dropNode = (ListViewItem)dragNode.Clone();
					dropNode.Name = dragNode.Name;
					lvColumns.Items.Remove(n);
					if (idx >= 0)
						lvColumns.Items.Insert(idx -1, dropNode);
					else
						idx = lvColumns.Items.Add(dropNode).Index;
				}

				// Reselect the iItem in the new position
				if (items[items.Length - 1] < lvColumns.Items.Count - 1)
				{
					// Moved items now sit one index lower in the list, so each old index is
					// reselected plus one.
					foreach (int n in items)
						lvColumns.SelectedIndices.Add(n + 1);
				}
				else
				{
					for (int i = lvColumns.Items.Count - items.Length; i < lvColumns.Items.Count; i++)
						lvColumns.SelectedIndices.Add(i);
				}
				lvColumns.SelectedInstIndex = lvColumns.SelectedIndices[0];
				lvColumns.EnsureVisible(lvColumns.SelectedIndices[lvColumns.SelectedIndices.Count -1]);
			}
			lvColumns.Focus();
		}


		// =============================================================================
		// If user tries to rename the Size column then cancel...
		//
		void OnBeforeLabelEdit(object sender, LabelEditEventArgs e)
		{
			// Cancels editing when the cursor is over the size subitem, found by the Size resource
			// name that FillList gives it.
			Point p = lvColumns.PointToClient(Cursor.Position);

			ListViewHitTestInfo htInfo = lvColumns.HitTest(p);

			if (htInfo.SubItem != null && htInfo.SubItem.Name == global::CalroVex.ThermalResources.Properties.Resources.Size)
				e.CancelEdit = true;

		}

		/// <summary>
		/// A null Label leaves the text as it is. Empty text is restored from the table form's
		/// GetColumnText for the key. The caption is then copied to the grid header, stored in
		/// ColumnLabels and saved to ColumnLabelPath under "Col".
		/// </summary>
		void OnAfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			ListViewItem lvi = lvColumns.Items[e.Item];
			UltraGridColumn gCol = ultraGrid.DisplayLayout.Bands[0].Columns[lvi.Name];
			if (e.Label != null)
				lvi.Text = e.Label;
			if (lvi.Text == "")
			{
				TATableViewForm lbTable = ultraGrid.Parent as TATableViewForm;
				if (lbTable != null)
				{
					lvi.Text = lbTable.GetColumnText(gCol.Key);
				}
			}
			gCol.Header.Caption = lvi.Text;
			TATableViewForm tvForm = ultraGrid.Parent as TATableViewForm;
			if(tvForm != null)
			{
				tvForm.ColumnLabels[gCol.Key] = lvi.Text;
			}
			TATableViewForm tbForm = ultraGrid.Parent as TATableViewForm;
			if (tbForm != null)
			{
				DictionarySr<string, string>.SerializeObjectToXmlFile(tbForm.ColumnLabelPath, tbForm.ColumnLabels,"Col");
			}
		}

		/// <summary>
		/// Over the size cell of a selected item, the scrollbar retargets to that item; over a name
		/// cell or empty space, the hide timer starts without resetting hideCount.
		/// </summary>
		void OnMouseMove(object sender, MouseEventArgs e)
		{
			ListViewHitTestInfo hitTestInfo = lvColumns.HitTest(e.Location);
			if (hitTestInfo.Item != null)
			{
				if (hitTestInfo.Item.SubItems[1].Bounds.Contains(e.Location) && hitTestInfo.Item.Selected)
				{
					lviMouseHove = hitTestInfo.Item;
				}
				else if (!hScrollBar1.Bounds.Contains(e.Location) && hitTestInfo.Item.SubItems[0].Bounds.Contains(e.Location))
				{
					tmHideScrollbar.Enabled = true;
				}
			}
			else
				tmHideScrollbar.Enabled = true;
		}

		/// <summary>
		/// Clicking a size cell shows the scrollbar over that row, inset 20 px on each side.
		/// lviMouseHove is set before Value changes so the ValueChanged handler resizes this item.
		/// </summary>
		void OnMouseDownInListView(object sender, MouseEventArgs e)
		{
			ListViewHitTestInfo hitTestInfo = lvColumns.HitTest(e.Location);
			if (hitTestInfo.Item != null && hitTestInfo.Item.SubItems[1].Bounds.Contains(e.Location))
			{
				lviMouseHove = hitTestInfo.Item;
				hScrollBar1.Visible = true;
				hideCount = 0;
				tmHideScrollbar.Enabled = true;
				if (hScrollBar1.Visible)
				{
					// The cell text is clamped to the scrollbar range 30..500, e.g. "700" gives
					// 500 and "10" gives 30; Convert.ToInt32 needs the text to be an integer.
					int val = Math.Min(hScrollBar1.Maximum, Convert.ToInt32(hitTestInfo.Item.SubItems[1].Text));
					val = Math.Max(val, hScrollBar1.Minimum);
					hScrollBar1.Value = Math.Min(val, hScrollBar1.Maximum);
					hScrollBar1.Value = Math.Max(val, hScrollBar1.Minimum);
					hScrollBar1.Bounds = new Rectangle(lvColumns.Left + 20, hitTestInfo.Item.SubItems[1].Bounds.Top - hScrollBar1.Height + lvColumns.Top + 2, lvColumns.Width - 40, hScrollBar1.Bounds.Height);
				}
			}
		}

		/// <summary>
		/// The subitem shows gCol.Width read back from the grid, not the raw scroll value.
		/// </summary>
		void OnScrollValueChanged(object sender, EventArgs e)
		{
			if (lviMouseHove == null)
				return;
			UltraGridColumn gCol = ultraGrid.DisplayLayout.Bands[0].Columns[lviMouseHove.Name];
			gCol.Width = hScrollBar1.Value;
			lviMouseHove.SubItems[1].Text = gCol.Width.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Compares before incrementing, so with the 200 ms interval the 7th tick after a reset
		/// hides the scrollbar, about 1.4 s.
		/// </summary>
		void OnTimer(object sender, EventArgs e)
		{
			if (hideCount++ > 5)
			{
				tmHideScrollbar.Enabled = false;
				hScrollBar1.Visible = false;
			}
		}

		/// <summary>
		/// Stops the countdown while the pointer is on the scrollbar; leaving it restarts the
		/// countdown from zero.
		/// </summary>
		void OnMouseEnterScrollbar(object sender, EventArgs e)
		{
			hideCount = 0;
			tmHideScrollbar.Enabled = false;
		}

		void OnMouseLeaveScrollbar(object sender, EventArgs e)
		{
			hideCount = 0;
			tmHideScrollbar.Enabled = true;
		}

		void OnResize(object sender, EventArgs e)
		{
			lvColumns.Columns[0].Width = lvColumns.ClientRectangle.Width - lvColumns.Columns[1].Width;
		}

		/// <summary>
		/// Leaves no grid header selected after the selector closes.
		/// </summary>
		void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			SelectAColumn(null, false);
		}

		void OnShowChecked(object sender, EventArgs e)
		{
			FillList(ckShowCheckedOnly.Checked);
		}
		void OnFormLoad(object sender, EventArgs e)
		{
			// Centres the form horizontally over the grid, 10 px below its top, in screen
			// coordinates; e.g. grid 800 wide and form 300 wide give x = 250.
			Location = ultraGrid.PointToScreen(new Point(ultraGrid.Width / 2 - this.Width / 2, 10));
			OnShowChecked(ckShowCheckedOnly, EventArgs.Empty);
			SelectAColumn(selectedColumn, true);
		}
		/// <summary>
		/// Linear search by VisiblePosition. It throws ArgumentException when no column holds
		/// index, so FillList relies on positions 0..Count-1 all being present.
		/// </summary>
		public static UltraGridColumn GetColumnByVisiblePosition(UltraGrid grid, int index)
		{
			for (int i = grid.DisplayLayout.Bands[0].Columns.Count, j = 0; j < i; j++)
			{
				if (grid.DisplayLayout.Bands[0].Columns[j].Header.VisiblePosition == index)
					return grid.DisplayLayout.Bands[0].Columns[j];
			}
			throw new ArgumentException(global::CalroVex.ThermalResources.Properties.Resources.InvalidVisiblePosition, "index");
		}
		/// <summary>
		/// Lists columns in visible-position order, optionally skipping hidden ones.
		/// </summary>
		void FillList(bool onlyChecked)
		{
			blockUpdate = true;
			lvColumns.Items.Clear();
			int countCols = ultraGrid.DisplayLayout.Bands[0].Columns.Count;
			for (int i = 0; i < countCols; i++)
			{
				UltraGridColumn gCol = GetColumnByVisiblePosition(ultraGrid, i);
				if (onlyChecked && gCol.Hidden)
					continue;
				String colKey = gCol.Key;
				// Reference columns appear only for NGDSC. NGTGA and NGSA drop the sample size and
				// pan mass columns, and NGSA also drops the sample pan number.
				if (accessor.Startup.InstType != "NGDSC" && (colKey == "Reference Pan No" || colKey == "Reference Size" || colKey == "Reference Pan Mass"))
					continue;
				if (accessor.Startup.InstType == "NGTGA" || accessor.Startup.InstType == "NGSA")
				{
					if (accessor.Startup.InstType == "NGSA" && colKey == "Sample Pan No")
						continue;
					if (colKey == "Sample Size" || colKey == "Sample Pan Mass")
						continue;
				}
				ListViewItem lvi = lvColumns.Items.Add(gCol.Header.Caption);
				// Width is written with the invariant culture, and the subitem is named so
				// OnBeforeLabelEdit can recognise it.
				ListViewItem.ListViewSubItem lviSize = lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, gCol.Width.ToString(CultureInfo.InvariantCulture)));
				lviSize.Name = global::CalroVex.ThermalResources.Properties.Resources.Size;
				// Name carries the key for grid lookups; ToolTipText also holds the key, which
				// OnNameOptionChanged passes to GetColumnText.
				lvi.Name = gCol.Key;
				lvi.ToolTipText = colKey;
				lvi.Checked = !gCol.Hidden;
				if (!onlyChecked)
				{
					if (selectedColumn != null && selectedColumn.Index == gCol.Index)
						lvi.Selected = true;
				}
			}
			blockUpdate = false;
		}

		/// <summary>
		/// Acts only for the radio button becoming checked and only under a TATableViewForm. ABC
		/// names items by list position: index 0 gives "A" and index 2 gives "C". Default clears
		/// the stored labels before each item's text is read back from GetColumnText. Every item's
		/// text is copied to its grid caption.
		/// </summary>
		private void OnNameOptionChanged(object sender, EventArgs e)
		{
			RadioButton rdControl = sender as RadioButton;
			if (rdControl != null && rdControl.Checked == false)
				return;
			TATableViewForm tvForm = ultraGrid.Parent as TATableViewForm;
			if (tvForm == null)
				return;
			Control control = sender as Control;
			if (control != null)
			{
				string name = control.Name;
				if (name == "radioUseDefault")
					tvForm.ColumnLabels.Clear();
				for (int i = 0; i < lvColumns.Items.Count; i++)
				{
					if (name == "radioABC")
						lvColumns.Items[i].Text = Convert.ToChar(i + 65).ToString(CultureInfo.InvariantCulture);
					else if (name == "radioCustom" || name == "radioUseDefault")
						lvColumns.Items[i].Text = tvForm.GetColumnText(lvColumns.Items[i].ToolTipText);
					UltraGridColumn gCol = ultraGrid.DisplayLayout.Bands[0].Columns[lvColumns.Items[i].Name];
					gCol.Header.Caption = lvColumns.Items[i].Text;
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableViewColumnSelector));
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			ListViewColumnSorter listViewColumnSorter1 = new ListViewColumnSorter();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonMoveUp = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonMoveDown = new System.Windows.Forms.ToolStripButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.lvColumns = new CalroVex.UIComponents.TAListView();
			this.ColumnName = new System.Windows.Forms.ColumnHeader();
			this.ColumnSize = new System.Windows.Forms.ColumnHeader();
			this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.ckShowCheckedOnly = new System.Windows.Forms.CheckBox();
			this.radioUseDefault = new System.Windows.Forms.RadioButton();
			this.radioCustom = new System.Windows.Forms.RadioButton();
			this.radioABC = new System.Windows.Forms.RadioButton();
			this.tmHideScrollbar = new System.Windows.Forms.Timer(this.components);
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.toolStrip1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonMoveUp,
            this.toolStripButtonMoveDown});
			this.toolStrip1.Name = "toolStrip1";
			// 
			// toolStripButtonMoveUp
			// 
			this.toolStripButtonMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonMoveUp.Image = global::CalroVex.ThermalResources.Properties.Resources.arrow_up_green1;
			resources.ApplyResources(this.toolStripButtonMoveUp, "toolStripButtonMoveUp");
			this.toolStripButtonMoveUp.Name = "toolStripButtonMoveUp";;
			this.toolStripButtonMoveUp.Click += new System.EventHandler(this.OnMoveUpButtonClicked);
			// 
			// toolStripButtonMoveDown
			// 
			this.toolStripButtonMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonMoveDown.Image = global::CalroVex.ThermalResources.Properties.Resources.arrow_down_green1;
			resources.ApplyResources(this.toolStripButtonMoveDown, "toolStripButtonMoveDown");
			this.toolStripButtonMoveDown.Name = "toolStripButtonMoveDown";;
			this.toolStripButtonMoveDown.Click += new System.EventHandler(this.OnMoveDownButtonClicked);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imageList1, "imageList1");
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lvColumns
			// 
			this.lvColumns.AllowDrop = true;
			this.lvColumns.AlterColor = System.Drawing.Color.Azure;
			resources.ApplyResources(this.lvColumns, "lvColumns");
			this.lvColumns.CheckBoxes = true;
			this.lvColumns.Column0ExtraPoints = 11;
			this.lvColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnName,
            this.ColumnSize});
			this.lvColumns.Cursor = System.Windows.Forms.Cursors.Default;
			this.lvColumns.Editing = false;
			this.lvColumns.FullRowSelect = true;
			this.lvColumns.HeaderBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.lvColumns.HeaderBackImage = null;
			this.lvColumns.HeaderEndGradientColor = System.Drawing.Color.Empty;
			this.lvColumns.InitialSortOrder = System.Windows.Forms.SortOrder.None;
			this.lvColumns.IsDragging = false;
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Near;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisWord;
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Near;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.lvColumns.ItemFormats = new System.Drawing.StringFormat[] {
        stringFormat1,
        stringFormat2};
			this.lvColumns.LastSelectedIndex = -1;
			this.lvColumns.LastTopIndex = -1;
			listViewColumnSorter1.Order = System.Windows.Forms.SortOrder.Ascending;
			listViewColumnSorter1.SortColumn = 0;
			listViewColumnSorter1.SortTypes = ((System.Collections.Generic.List<System.Type>)(null));
			this.lvColumns.LvColumnSorter = listViewColumnSorter1;
			this.lvColumns.Name = "lvColumns";
			this.lvColumns.OwnerDraw = true;
			this.lvColumns.ParentForm = null;
			this.lvColumns.PbDropGuidLine = null;
			this.lvColumns.SelectedInstIndex = -1;
			this.lvColumns.SelectedRowColor = System.Drawing.Color.Blue;
			this.lvColumns.SelectedTextColor = System.Drawing.Color.White;
			this.lvColumns.ShowGroups = false;
			this.lvColumns.ShowItemToolTips = true;
			this.lvColumns.SmallImageList = this.imageList1;
			this.lvColumns.SortIndicatorColor = System.Drawing.Color.Empty;
			this.lvColumns.UseCompatibleStateImageBehavior = false;
			this.lvColumns.UseRowCursor = true;
			this.lvColumns.View = System.Windows.Forms.View.Details;
			this.lvColumns.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.OnAfterLabelEdit);
			this.lvColumns.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.OnBeforeLabelEdit);
			this.lvColumns.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.OnItemChecked);
			this.lvColumns.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnItemDrag);
			this.lvColumns.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.OnItemSelectChanged);
			this.lvColumns.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
			this.lvColumns.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
			this.lvColumns.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownInListView);
			this.lvColumns.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.lvColumns.Resize += new System.EventHandler(this.OnResize);
			// 
			// ColumnName
			// 
			resources.ApplyResources(this.ColumnName, "ColumnName");
			// 
			// ColumnSize
			// 
			resources.ApplyResources(this.ColumnSize, "ColumnSize");
			// 
			// hScrollBar1
			// 
			resources.ApplyResources(this.hScrollBar1, "hScrollBar1");
			this.hScrollBar1.Maximum = 500;
			this.hScrollBar1.Minimum = 30;
			this.hScrollBar1.Name = "hScrollBar1";
			this.hScrollBar1.Value = 60;
			this.hScrollBar1.ValueChanged += new System.EventHandler(this.OnScrollValueChanged);
			this.hScrollBar1.MouseEnter += new System.EventHandler(this.OnMouseEnterScrollbar);
			this.hScrollBar1.MouseLeave += new System.EventHandler(this.OnMouseLeaveScrollbar);
			// 
			// ckShowCheckedOnly
			// 
			resources.ApplyResources(this.ckShowCheckedOnly, "ckShowCheckedOnly");
			this.ckShowCheckedOnly.Name = "ckShowCheckedOnly";
			this.ckShowCheckedOnly.UseVisualStyleBackColor = true;
			this.ckShowCheckedOnly.CheckedChanged += new System.EventHandler(this.OnShowChecked);
			// 
			// radioUseDefault
			// 
			resources.ApplyResources(this.radioUseDefault, "radioUseDefault");
			this.radioUseDefault.Name = "radioUseDefault";
			this.radioUseDefault.TabStop = true;
			this.radioUseDefault.UseVisualStyleBackColor = true;
			this.radioUseDefault.CheckedChanged += new System.EventHandler(this.OnNameOptionChanged);
			// 
			// radioCustom
			// 
			resources.ApplyResources(this.radioCustom, "radioCustom");
			this.radioCustom.Checked = true;
			this.radioCustom.Name = "radioCustom";
			this.radioCustom.TabStop = true;
			this.radioCustom.UseVisualStyleBackColor = true;
			this.radioCustom.CheckedChanged += new System.EventHandler(this.OnNameOptionChanged);
			// 
			// radioABC
			// 
			resources.ApplyResources(this.radioABC, "radioABC");
			this.radioABC.Name = "radioABC";
			this.radioABC.TabStop = true;
			this.radioABC.UseVisualStyleBackColor = true;
			this.radioABC.CheckedChanged += new System.EventHandler(this.OnNameOptionChanged);
			// 
			// tmHideScrollbar
			// 
			this.tmHideScrollbar.Interval = 200;
			this.tmHideScrollbar.Tick += new System.EventHandler(this.OnTimer);
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.radioUseDefault);
			this.flowLayoutPanel1.Controls.Add(this.radioCustom);
			this.flowLayoutPanel1.Controls.Add(this.radioABC);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// TableViewColumnSelector
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.ckShowCheckedOnly);
			this.Controls.Add(this.hScrollBar1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.lvColumns);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "TableViewColumnSelector";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
