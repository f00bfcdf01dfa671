/*
 * Supports a segment-based method editor built on WinForms. It copies and moves segment rows
 * inside or into a list view, and keeps a parallel Segments collection so that row i and item i
 * stay paired. It binds layout controls named C_segmentIndex_argumentIndex to segment argument
 * objects, checks what the user types against those objects' ranges, and runs small actions
 * encoded in each control's AccessibleDefaultActionDescription. Control layouts are stored as an
 * XML-serialized List<ControlObj> in a "Layout" field, restored by LoadControlLayout and written
 * back by SaveControlLayout. FillSegmentList and the Draw methods place per-argument edit controls
 * over list rows. The three mask colours and BlockFillSegments are static, so every form shares
 * them.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Drawing;
using CalroVex.XmlRpc.BaseInterface;
using System.Runtime.InteropServices;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using NotificationLevel = CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel;

namespace CalroVex.ThermalGeneral.TAMethodEditor
{
	using System.Diagnostics.CodeAnalysis;
	using CalroVex.Common.General.ModalDialogSentinel;
	using CalroVex.Common.General.ModalDialogSentinel.WinForms;
	using CalroVex.ThermalGeneral.ExperimentHistory;
	using CalroVex.UIComponents;
	using CalroVex.XmlRpc;
	using static CalroVex.Utils.MainApp;

	/// <summary>
	/// Every member is static. Any form that uses these helpers reads and writes the same mask
	/// colours and the same BlockFillSegments flag.
	/// </summary>
	public class TAMethodHelper
	{

		/// <summary>
		/// The mask colours record a template control's hidden or disabled state while the template
		/// is being edited. The layout code tests a control's BackColor for equality with these
		/// values, so any control given one of these colours by other means is treated the same
		/// way.
		/// </summary>
		public static Color ColorHideMask = Color.LightYellow;
		/// <summary>
		/// Marks a control that is visible in the final layout but disabled. LoadControlLayout and
		/// SaveControlLayout turn this colour into Enabled = false.
		/// </summary>
		public static Color ColorDisableMask = Color.LightSlateGray;
		/// <summary>
		/// Marks a control that is both hidden and disabled. SaveControlLayout turns it into
		/// Visible = false and Enabled = false before capturing the layout.
		/// </summary>
		public static Color ColorDisableHideMask = Color.LightPink;

		/// <summary>
		/// While this is true, FillSegmentList returns at once and OnTemplateCheckedChanged skips
		/// validation. Callers must clear it again themselves, because nothing in this class resets
		/// it.
		/// </summary>
		public static bool BlockFillSegments { get; set; }

		#region Drag and Drop, Copy Cut Paste Run List, Move Up Move Down

		/// <summary>
		/// Accepts only a payload that is a list view's selected-item collection. KeyState 9 is the
		/// WinForms key-state bits for the left mouse button (1) plus Ctrl (8) and nothing else, so
		/// Ctrl+Shift still gives Move. IsDragItemFromSourceListView throws if the dragged
		/// collection is empty.
		/// </summary>
		public static void CallOnDragEnter(DragEventArgs e, TAListView lvSegments)
		{
			if (e.Data.GetDataPresent("System.Windows.Forms.ListView+SelectedListViewItemCollection"))
			{
				ListView.SelectedListViewItemCollection col;
				if (IsDragItemFromSourceListView(e, out col)
					|| e.KeyState == 8 + 1)            // CTRL Key is pressed
					e.Effect = DragDropEffects.Copy;
				else
					e.Effect = DragDropEffects.Move;
				// IsDragging stays true only while an acceptable payload is over the list. It is
				// cleared on drop or when the payload is rejected.
				lvSegments.IsDragging = true;
			}
			else
			{
				e.Effect = DragDropEffects.None;
				lvSegments.IsDragging = false;
			}
		}

		/// <summary>
		/// Converts the screen drop point to client coordinates to find the row under the pointer.
		/// A null row means the drop landed below the last row, and doDragAndDrop then appends.
		/// Items dragged from another list view are always copied, whatever the keyboard state.
		/// </summary>
		public static void CallOnDragDrop(DragEventArgs e, TAListView lvSegments, iiAccessor accessor,
			object Segments)
		{
			ListView.SelectedListViewItemCollection col;
			bool isDragItemFromSourceListView = IsDragItemFromSourceListView(e, out col);
			Point clientPoint = lvSegments.PointToClient(new Point(e.X, e.Y));
			ListViewItem dropToItemIndex = lvSegments.GetItemAt(clientPoint.X, clientPoint.Y);
			// Passing -1 as the selected index tells doDragAndDrop to process the whole dragged
			// collection, not a single row.
			DragDropEffects effect = isDragItemFromSourceListView ? DragDropEffects.Copy : e.Effect;
			doDragAndDrop(lvSegments, accessor, Segments, col, -1, isDragItemFromSourceListView,
				dropToItemIndex, effect);
			e.Effect = DragDropEffects.None;                // Un color the item
			lvSegments.IsDragging = false;
		}

		/// <summary>
		/// col holds the rows captured at cut or copy time. They are selected again so that
		/// doDragAndDrop, which reads lvSegments.SelectedItems, acts on them. If neither flag is
		/// set, the selection is changed but nothing is pasted.
		/// </summary>
		public static void CallOnPaste(TAListView lvSegments, iiAccessor accessor, object Segments, ListViewItem[] col,
			bool cutClicked, bool copyClicked)
		{
			if (col == null || col.Length == 0) return;
			// The target row must be captured before the selection is cleared on the next line.
			// Without this, the paste would have no insertion point and would always append.
			var selItem = lvSegments.SelectedItems.Count == 0 ? null : lvSegments.SelectedItems[0];
			lvSegments.SelectedIndices.Clear();
			for (int i = 0; i < col.GetLength(0); i++)
			{
				// A captured row that has since been removed from the list reports Index -1 and is
				// skipped.
				if (col[i].Index < 0)
					continue;
				lvSegments.SelectedIndices.Add(col[i].Index);
			}

			if (cutClicked)
			{
				doDragAndDrop(lvSegments, accessor, Segments, lvSegments.SelectedItems, -1, false,
					selItem, DragDropEffects.Move);
			}
			else if (copyClicked)
			{
				doDragAndDrop(lvSegments, accessor, Segments, lvSegments.SelectedItems, -1, false,
					selItem, DragDropEffects.Copy);
			}
		}

		/// <summary>
		/// Moves each selected row down by one, starting with the lowest so that rows already moved
		/// do not block the ones above them. A move inserts a clone before the target row and then
		/// removes the original, so the target is the row two below. For example, a row at 3 in a
		/// 6-row list is cloned before row 5, the original at 3 is removed, and the clone ends at
		/// 4.
		/// </summary>
		public static void CallOnMoveDown(TAListView lvSegments, iiAccessor accessor, object Segments)
		{
			if (lvSegments.SelectedItems.Count == 0) return;
			int lastSelectedIndex = lvSegments.SelectedIndices[lvSegments.SelectedIndices.Count - 1];
			// Returns when the last selected row is already the bottom row, so the whole block
			// stays put.
			if (lastSelectedIndex >= lvSegments.Items.Count - 1) return;
			for (int i = lvSegments.SelectedIndices.Count - 1; i >= 0; i--)
			{
				// When index + 2 runs past the end, the target is null and the clone is appended.
				// For example, row 4 of 6 is appended and then the original is removed, so the
				// clone ends at 5.
				int index = lvSegments.SelectedIndices[i] + 2;
				ListViewItem dropToItemIndex = index > lvSegments.Items.Count - 1
					? null
					: lvSegments.Items[index];
				// Passing the row's own index makes doDragAndDrop build a one-item array, so each
				// row is moved separately.
				doDragAndDrop(lvSegments, accessor, Segments, lvSegments.SelectedItems, lvSegments.SelectedIndices[i],
					false, dropToItemIndex, DragDropEffects.Move);
				// The selection is read again after the move because DoDragDropMove selects the
				// clone, which changes SelectedIndices.
				lvSegments.EnsureVisible(lvSegments.SelectedIndices[i]);
				lvSegments.RedrawListViewItems(lvSegments.SelectedIndices[i]);
			}
		}

		/// <summary>
		/// Moves each selected row up by one, starting with the topmost. The clone is inserted
		/// before the row above, which pushes the original down by one before it is removed. For
		/// example, a row at 3 is cloned at 2, the original shifts to 4 and is removed, and the
		/// clone stays at 2.
		/// </summary>
		public static void CallOnMoveUp(TAListView lvSegments, iiAccessor accessor, object Segments)
		{
			if (lvSegments.SelectedItems.Count == 0) return;
			int firstSelectedIndex = lvSegments.SelectedIndices[0];
			// A selection that starts at row 0 cannot move up, so the whole block stays put.
			if (firstSelectedIndex <= 0) return;
			for (int i = 0; i < lvSegments.SelectedIndices.Count; i++)
			{
				int index = lvSegments.SelectedIndices[i] - 1;
				ListViewItem dropToItemIndex = index >= 0 ? lvSegments.Items[index] : null;
				doDragAndDrop(lvSegments, accessor, Segments, lvSegments.SelectedItems, lvSegments.SelectedIndices[i],
					false, dropToItemIndex, DragDropEffects.Move);
				lvSegments.EnsureVisible(lvSegments.SelectedIndices[i]);
				lvSegments.RedrawListViewItems(lvSegments.SelectedIndices[i]);
			}
		}

		/// <summary>
		/// A double-click copies every selected source row to the end of the segment list, because
		/// the target row is null.
		/// </summary>
		public static void CallOnDoubleClickSourceList(TAListView lvSegments, TAListView lvSegmentSource, iiAccessor accessor,
			object Segments)
		{
			doDragAndDrop(lvSegments, accessor, Segments, lvSegmentSource.SelectedItems, -1, true,
				null, DragDropEffects.Copy);
		}

		/// <summary>
		/// SegmentSource and Segment ListView, drag and drog the selected items in the same or from source to Segment list
		/// </summary>
		/// <param name="lv">selected list</param>
		/// <param name="accessor"></param>
		/// <param name="Segments"></param>
		/// <param name="col">selected items</param>
		/// <param name="theSelectedItemIndex">if drag for up or down button, the index of the selected item, others is -1</param>
		/// <param name="fromSourceList">is from source list, the selected items will be cleared</param>
		/// <param name="dropToItem">drop to the item, target of the drop can highlight</param>
		/// <param name="effect">copy or move</param>
		private static void doDragAndDrop(TAListView lv, iiAccessor accessor, object Segments,
			ListView.SelectedListViewItemCollection col, int theSelectedItemIndex, bool fromSourceList,
			ListViewItem dropToItem, DragDropEffects effect)
		{
			// An empty collection returns before anything else happens, including the final
			// renumbering.
			if (col.Count == 0)
				return;
			// The move buttons pass a row index and need a single slot. Drag, drop and paste pass
			// -1 and take every item in col.
			ListViewItem[] sel = theSelectedItemIndex >= 0 ? new ListViewItem[1] : new ListViewItem[col.Count];

			// For drops from the source list, the target selection is cleared first. That way only
			// the newly added rows, each of which sets Selected, end up selected.
			if (fromSourceList)
				lv.SelectedIndices.Clear();

			for (int i = 0; i < sel.Length; i++)
			{
				sel[i] = theSelectedItemIndex >= 0 ? lv.Items[theSelectedItemIndex] : col[i];
			}

			// do copy
			if (effect == DragDropEffects.Copy)
			{
				for (int index = 0; index < sel.GetLength(0); index++)
				{
					// A drop from the source list inserts at the target row's own index. A copy
					// within the same list starts one row above the target. A null target gives
					// -1, which means append.
					int dropIndex = dropToItem == null ? -1 : (fromSourceList ? dropToItem.Index : dropToItem.Index - 1);
					ListViewItem sourceItem = sel[index];
					int curIndex = dropIndex;
					// Within the same list, a source row above the insertion point moves the
					// position down by one. Otherwise each item is offset by its place in sel so
					// the copies stay together. For example, three rows copied to dropIndex 4 from
					// below go to 4, 5 and 6. For source-list drops, curIndex stays dropIndex for
					// every item.
					if (sourceItem.Index < curIndex && dropIndex >= 0 && !fromSourceList) curIndex += 1;
					else if (dropIndex >= 0 && !fromSourceList) curIndex = dropIndex + index;

					ListViewItem dropItem;
					if (!fromSourceList)
					{
						// The row number written here is temporary. All rows are renumbered from 1
						// at the end of the method.
						dropItem = (ListViewItem)sourceItem.Clone();
						dropItem.Text = (lv.Items.Count + 1).ToString(CultureInfo.InvariantCulture);
					}
					else
					{
						// Rows from the source list carry only a segment tag. Their display text
						// is built from that tag's formatted segment string.
						string segString = (string)iiAccessor.GetFormatedSegmentString(sourceItem.Tag);
						dropItem = new ListViewItem(new[]
							{(lv.Items.Count + 1).ToString(CultureInfo.InvariantCulture), segString});
					}

					dropItem.ImageKey = sourceItem.ImageKey;
					// The new row's Tag is an object created by accessor from the source tag. That
					// same object is what goes into the Segments collection, so the row and the
					// collection item stay the same instance.
					dropItem.Tag = accessor.CreateTypedExperimentObject("Segment", sourceItem.Tag);
					// Append and insert are mirrored in Segments at the same index. This keeps the
					// rule that list row i holds Segments item i.
					if (curIndex < 0)
					{
						lv.Items.Add(dropItem);
						iiAccessor.CollectionAddItem(Segments, dropItem.Tag);
					}
					else
					{
						lv.Items.Insert(curIndex, dropItem);
						accessor.CollectionInsertItem(Segments, curIndex, dropItem.Tag);
					}

					if (lv is TAMethodEditListView editListView)
						editListView.MethodModified = true;
					dropItem.Selected = true;
					// Within the same list the source row is deselected, so only the copies stay
					// selected. A source-list item's Index refers to the other list, so it must
					// not be used to deselect here.
					if (!fromSourceList)        // don't clear the selection for from SourceListView
						lv.SelectedIndices.Remove(sourceItem.Index);
					lv.SelectedInstIndex = dropItem.Index;
				}
			}
			// do move
			else if (effect == DragDropEffects.Move)
			{
				// For a move onto a row at or above the first selected row, sel is walked from
				// last to first. Otherwise it is walked from first to last. A null target (-1)
				// always takes the forward walk and appends each row.
				int dropIndex = dropToItem == null ? -1 : dropToItem.Index;     // the one this item drop to
				if (dropIndex >= 0 && dropIndex <= lv.SelectedIndices[0])
				{
					for (int index = sel.GetLength(0) - 1; index >= 0; index--)
					{
						// The target's Index is read again on every pass, because each earlier
						// insert or removal above it has shifted it.
						dropIndex = dropToItem == null ? -1 : dropToItem.Index;
						DoDragDropMove(lv, accessor, Segments, dropIndex, sel, index);
					}
				}
				else
				{
					for (int index = 0; index < sel.GetLength(0); index++)
					{
						dropIndex = dropToItem == null ? -1 : dropToItem.Index;
						DoDragDropMove(lv, accessor, Segments, dropIndex, sel, index);
					}
				}
			}
			// After any copy or move, the first column is renumbered 1..n. This replaces the
			// temporary numbers and closes the gaps left by removed rows.
			for (int index = 0; index < lv.Items.Count; index++)
			{
				lv.Items[index].Text = (index + 1).ToString(CultureInfo.InvariantCulture);
			}
		}

		private static void DoDragDropMove(TAListView lv, iiAccessor accessor, object Segments, int dropIndex,
			ListViewItem[] sel, int index)
		{
			// Implements a move as "insert a clone, then remove the original". Dropping a row onto
			// itself does nothing.
			ListViewItem selItem = sel[index];
			int curIndex = dropIndex;
			if (curIndex == selItem.Index)
				return;
			ListViewItem dropItem = (ListViewItem)selItem.Clone();
			if (curIndex < 0)
			{
				// The clone keeps the same segment tag, so the collection gets the same object at
				// the new position before the old entry is removed.
				ListViewItem listViewItem = lv.Items.Add(dropItem);
				iiAccessor.CollectionAddItem(Segments, listViewItem.Tag);
			}
			else
			{
				ListViewItem listViewItem = lv.Items.Insert(curIndex, dropItem);

				accessor.CollectionInsertItem(Segments, curIndex, listViewItem.Tag);
			}
			dropItem.Selected = true;
			// The original's index is read only after the insert. An insert above it has pushed it
			// down one. For example, an original at 5 with the clone inserted at 2 is now at 6,
			// and index 6 is removed from both the list and Segments.
			int itemIndex = selItem.Index;
			lv.Items.Remove(selItem);
			lv.SelectedInstIndex = dropItem.Index;
			iiAccessor.CollectionRemoveItemAt(Segments, itemIndex);
			// Segment controls drawn over rows are tied to row positions. While editing, they are
			// redrawn from row 0 after any move.
			if (lv.Editing)     // templates need to be redrawn
				lv.RedrawListViewItems(0);
		}

		private static bool IsDragItemFromSourceListView(DragEventArgs e, out ListView.SelectedListViewItemCollection col)
		{
			// Throws InvalidOperationException when the drag carries no items. Only the first
			// item's owner is checked, and any list view not named lvSegments counts as the source
			// list.
			col = (ListView.SelectedListViewItemCollection)e.Data.GetData("System.Windows.Forms.ListView+SelectedListViewItemCollection");
			if (col.Count == 0)
				throw new InvalidOperationException(Resources.TAMethodHelper_IsDragItemFromSourceListView_No_item_was_selected_in_the_list_view_for_drag_and_drop);
			return (col[0].ListView.Name != "lvSegments");
		}

		#endregion

		#region Tag, Checked , Text Value Handler

		/// <summary>
		/// Set control value from the control tag which is a TADouble, TAI nt, or TAString ect.
		/// </summary>
		/// <param name="ctrl">control</param>
		public static void SetControlValue(Control ctrl)
		{
			// The ComboBox cases must be tested before the generic TAIntSet and TAListSet cases
			// below. Otherwise a combo would only get its Text set and never its item list.
			if (ctrl is ComboBox && ctrl.Tag is TAListSet<string>)
			{
				var set = ctrl.Tag as TAListSet<string>;
				var comboBox = ctrl as ComboBox;
				// String-list combos are refilled on every call, each entry passed through
				// iiAccessor.GetInstString. An empty selections array leaves the combo with no
				// selection.
				comboBox.Items.Clear();
				foreach (var str in set.items)
					comboBox.Items.Add(iiAccessor.GetInstString(str));
				if (set.selections.Length != 0)
					comboBox.SelectedIndex = set.selections[0];
			}
			else if (ctrl is ComboBox && ctrl.Tag is TAIntSet)
			{
				var set = ctrl.Tag as TAIntSet;
				ComboBox box = ctrl as ComboBox;
				// Integer combos are filled only once, with the strings "0" to max. For example,
				// max 3 gives "0", "1", "2" and "3". After that, the shown entry comes from
				// setting Text to ValueText.
				if (box.Items.Count == 0)
				{
					for (int index = 0; index <= set.max; index++)
						box.Items.Add(index.ToString(CultureInfo.InvariantCulture));
				}
				box.SelectedItem = set.value;
				box.Text = set.ValueText;
			}
			else if (ctrl.Tag is TAStringSet)
			{
				ctrl.Text = ((TAStringSet)ctrl.Tag).value;
			}
			else if (ctrl.Tag is TADoubleSet)
			{
				TADoubleSet dset = ctrl.Tag as TADoubleSet;
				ctrl.Text = dset.ValueF;
			}
			else if (ctrl.Tag is TAIntSet)
			{
				ctrl.Text = ((TAIntSet)ctrl.Tag).ValueText;
			}
			else if (ctrl.Tag is TABoolSet)
			{
				CheckBox ch = ctrl as CheckBox;
				if (ch != null)
				{
					ch.Checked = ((TABoolSet)ctrl.Tag).value;
				}
			}
			else if (ctrl.Tag is TAListSet<string>)
			{
				var set = ctrl.Tag as TAListSet<string>;
				// A non-combo control with a string list shows the text of the first selected
				// entry, so selections must not be empty here.
				ctrl.Text = set.items[set.selections[0]];
			}
			else if (ctrl.Tag != null)
				throw new NotSupportedException(string.Format(Resources.TAMethodHelper_SetControlValue_The_data_type__0__is_not_supported_, ctrl.Tag.GetType()));
		}



		/// <summary>
		///     Add Tag and Text to a layout control.
		/// </summary>
		/// <param name="segments"></param>
		/// <param name="container">control collection</param>
		/// <param name="thisForm">the form</param>
		public static void BindControlToSegmentsObject(object segments, Control container, Form thisForm)
		{
			// Only controls named with the C_ prefix take part. Each handler is removed before it
			// is added, so calling this again on the same container does not subscribe a handler
			// twice.
			foreach (Control ctrl in container.Controls)
			{
				if (!ctrl.Name.StartsWith("C_"))
					continue;
				if (ctrl is CheckBox)
				{
					var chk = ctrl as CheckBox;
					// add an event 
					chk.CheckedChanged -= OnTemplateCheckedChanged;
					chk.CheckedChanged += OnTemplateCheckedChanged;
				}
				else if (ctrl is ComboBox)
				{
					var cmb = ctrl as ComboBox;
					cmb.SelectedIndexChanged -= OnComboBoxSelectedIndexChanged;
					cmb.SelectedIndexChanged += OnComboBoxSelectedIndexChanged;
				}
				else if (ctrl is Button)
				{
					var btn = ctrl as Button;
					btn.Click -= OnTemplateButtonClick;
					btn.Click += OnTemplateButtonClick;
				}
				else
				{
					ctrl.Validating -= OnValidateData;
					ctrl.Validating += OnValidateData;
				}

				// Embedded actions run before the Tag is replaced below. A tag they create
				// survives only on controls whose names do not split into exactly three parts,
				// such as C_RepeatTimes.
				PreProcessControlEmbeddedActions(ctrl);

				string[] ctrlNames = ctrl.Name.Split('_');      // C_segmentIndex_ArgIndex
				if (ctrlNames.Length != 3)              // C controls should be C_ + indices
				{
					continue;
				}

				// The Tag becomes the live segment argument object, or null when the argument
				// index is past the end. Later validation writes straight into the segment through
				// this reference.
				ctrl.Tag = GetArgumentFromLayoutCtrl(ctrl, segments);       // this TADataSet tag is used for tooltip
				if (ctrl.Tag != null)
				{
					// The container is stored on the argument object's Tag property.
					// OnValidateData reads it back to find the form when the control has no
					// Parent.
					iiAccessor.SetObjectProperty("Tag", ctrl.Tag, container);
				}

				SetControlValue(ctrl);          // to fill the control content with a initial value      
			}
		}

		// from layout control C_2_3 where C is the control name, 2 is the segment index and 3 is the argument index, get the argument object
		private static object GetArgumentFromLayoutCtrl(Control ctrl, object Segments)
		{
			// Example: "C_2_3" selects argument 3 of segment 2. Convert.ToInt32 throws
			// FormatException if the last part is not numeric.
			string[] ctrlNames = ctrl.Name.Split('_');      // C_segmentIndex_ArgIndex
			if (ctrlNames.Length != 3)              // C controls should be C_ + indices
			{
				return null;
			}
			var segment = GetSegmentFromLayoutCtrl(ctrl, Segments);
			if (segment == null)
				return null;

			List<object> Args = iiAccessor.GetObjectField("Arguments", segment) as List<object>;
			int cmdIndex = Convert.ToInt32(ctrlNames[2]);
			// An argument index past the end of the list gives null rather than an exception.
			return Args.Count > cmdIndex ? Args[cmdIndex] : null;
		}

		// from layout control C_2_3 where C is the control name, 2 is the segment index and 3 is the argument index, get the segment object
		private static object GetSegmentFromLayoutCtrl(Control ctrl, object Segments)
		{
			string[] ctrlNames = ctrl.Name.Split('_');      // C_segmentIndex_ArgIndex
			if (ctrlNames.Length != 3)              // C controls should be C_ + indices
			{
				return null;
			}

			// The middle part of the name is the segment index in Segments. A non-numeric part
			// makes Convert.ToInt32 throw.
			int segIndex = Convert.ToInt32(ctrlNames[1]);
			return iiAccessor.CollectionGetItem(Segments, segIndex);
		}

		/// <summary>
		/// this is to add an action to the control, such as copy from one control to another, 
		/// the action will go to the control's accessibledefault action value
		/// the format of AccessibleDefaultActionDescription is
		/// "cmd 1:action1function$cmd 2:action2function"
		/// </summary>
		/// <param name="ctrl">the control that will add action to.</param>
		private static void PreProcessControlEmbeddedActions(Control ctrl)
		{

			var description = ctrl.AccessibleDefaultActionDescription;
			if (!string.IsNullOrEmpty(description))
			{
				// Actions are separated by '$' and each is tested by its prefix. Prefixes that are
				// not recognised are ignored here, though ProcessControlEmbeddedAction may handle
				// them later.
				var actions = description.Split('$');

				foreach (var action in actions)
				{
					// The destination control is named by the text after the last '|'. This
					// control gets a copy of that integer set with value + 1. For example, a
					// stored 4 is shown as 5. CalculateRepeateTimes does the reverse and writes
					// the entered value minus 1 back.
					if (action.StartsWith("CalculateRepeatTimes:C_RepeatTimes"))
					{
						var lastIndexOf = action.LastIndexOf('|');
						var desNameStart = action.Substring(lastIndexOf + 1);

						if (ctrl.Parent.Controls[desNameStart].Tag is TAIntSet dest)
						{
							var repeatTimes = dest.value + 1;
							ctrl.Tag = Helpers.CloneObject(dest);
							if (ctrl.Tag is TAIntSet result)
							{
								result.value = repeatTimes;
							}
							ctrl.Text = repeatTimes.ToString(CultureInfo.InvariantCulture);
						}
					}
					else if (action.StartsWith("OnCheck:"))
					{
						// A checkbox with no tag gets a TABoolSet that reflects its current
						// Checked state, so later validation has a typed value to compare against.
						if (ctrl.Tag == null)
						{
							var cBox = ctrl as CheckBox;
							ctrl.Tag = new TABoolSet(cBox != null && cBox.Checked);
						}
					}
					else if (action.StartsWith("OnChange:AbortComboCopyTo"))
					{
						if (ctrl.Tag == null)
							ctrl.Tag = new TAListSet<string>();
						int index = action.IndexOf("InitialCombo|", StringComparison.Ordinal);
						// The check is index > 0, not >= 0. This cannot exclude a real marker
						// here, because every matched action begins with "OnChange:".
						if (index > 0)
						{
							var actionSub = action.Substring(index + "InitialCombo|".Length);
							index = actionSub.IndexOf(":", StringComparison.Ordinal);
							if (index > 0)
								actionSub = actionSub.Substring(0, index);

							var strs = actionSub.Split(',');
							// This branch assumes the control is a ComboBox. Its items are
							// replaced, and the tag's items are replaced with the same strings.
							var comboBox = ctrl as ComboBox;

							comboBox.Items.Clear();
							foreach (var str in strs)
							{
								comboBox.Items.Add(str);
							}
							var list = ctrl.Tag as TAListSet<string>;
							if (list != null)
							{
								list.items = strs;
							}

							index = action.IndexOf("AbortComboCopyTo|", StringComparison.Ordinal);
							if (index > 0)
							{
								actionSub = action.Substring(index + "AbortComboCopyTo|".Length);
								index = actionSub.IndexOf(":", StringComparison.Ordinal);
								if (index > 0)
									actionSub = actionSub.Substring(0, index);
								var subActionsStrs = actionSub.Split(',');
								// A control with no parent returns from the whole method, so any
								// actions after this one in the description are not processed.
								if (ctrl.Parent == null)
									return;
								var tempAccelCombo = ctrl.Parent.Controls[subActionsStrs[0]] as ComboBox;
								if (tempAccelCombo != null)
								{
									var tempText = tempAccelCombo.Text;
									// Converts text that starts with "wgt" and contains '%' into
									// the parenthesised form the combo items use. For example,
									// "wgt%" becomes "(%)". OnCopyAbortCombo converts it back
									// again.
									if (tempText.Contains("%") && tempText.StartsWith("wgt"))
									{
										var indexOf = tempText.IndexOf('%');
										tempText = "(" + tempText.Substring(indexOf) + ")";
									}

									var tempUnitCombo = ctrl.Parent.Controls[subActionsStrs[1]] as ComboBox;
									if (tempUnitCombo != null)
									{
										string unitComboText = tempUnitCombo.Text;
										// The loop does not break, so the last item containing
										// both the source text and the unit text wins. Its index
										// becomes the tag's only selection.
										foreach (var tempItem in comboBox.Items)
										{
											if (tempItem.ToString().Contains(tempText) &&
												tempItem.ToString().Contains(unitComboText))
											{
												comboBox.SelectedItem = tempItem;
												var val = ctrl.Tag as TAListSet<string>;
												if (val != null)
												{
													val.selections = new[] { comboBox.SelectedIndex };
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		#endregion

		#region OnCommon Action Function to be Attached With Controls' Tag, For General Form's Layout

		/// <summary>
		///     call this function to paste a value to a control accessible default action string to control routed latter
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public static void OnTemplateButtonClick(object sender, EventArgs e)
		{
			Button btn = sender as Button;
			// The method form is found by name among the open forms and may be null. Each branch
			// that needs it checks for that, and C_SelectRuns relies on the check inside
			// EditRunList.
			TAMethodForm form = System.Windows.Forms.Application.OpenForms[nameof(TAMethodForm)] as TAMethodForm;
			if (btn != null)
			{
				switch (btn.Name)
				{
					case "C_SelectRuns":
						var lviewRuns = btn.Parent.Controls["C_FromRunningQueue"] as ListView;
						// The same button switches the run list into and out of checkbox selection
						// mode. EditRunList decides which way based on lv.CheckBoxes.
						EditRunList(lviewRuns);
						break;
					case "C_SelectFromFiles":
						var lviewFiles = btn.Parent.Controls["C_FromFileList"] as ListView;
						if (lviewFiles == null)
							break;
						if (form == null)
							break;
						// The ControlObj comes from the current method's layout. Its Items string
						// stores the chosen file paths.
						var controlObj = GetAControlObject(lviewFiles.Name, form.Accessor.CurrentMethod);
						//Open the Folder /Data
						var initialDirectory = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.Local, "Data");

						using (var dialog = DialogWrapper.CreateFromCommonDialog<OpenFileDialog>(new OpenFileDialog()
							{
								DefaultExt = ".tri",
								Filter = Resources.DataFileOpenFilterStringTrios,
								InitialDirectory = initialDirectory,
								Multiselect = true
							}))
						{
							(var result, var fileNames) =
								dialog.ShowDialog((res, dlg) => dlg.FileNames,
									() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodHelper_PromptFileNameOnTemplateButtonClick(initialDirectory));

							if (result == DialogResult.OK)
							{
								string setStr = string.Empty;

								// Picked files are added as rows with the path as Tag, and the
								// paths are joined with ';' with the trailing separator trimmed.
								// For example, two picks give "a.tri;b.tri".
								foreach (var fileName in fileNames)
								{
									var item = lviewFiles.Items.Add(fileName);
									item.Tag = fileName;
									setStr += fileName + ";";
								}
								controlObj.Items = setStr.TrimEnd(';');
								form.OnValidateData(btn, new System.ComponentModel.CancelEventArgs());
							}
						}

						break;
					case "C_DeleteFiles":
						var lviewFilesForDelete = btn.Parent.Controls["C_FromFileList"] as ListView;
						if (lviewFilesForDelete != null)
						{
							// Rows are removed from the highest selected position downward.
							// Removing a lower row first would shift the indices still waiting to
							// be removed.
							for (int index = lviewFilesForDelete.SelectedItems.Count - 1; index >= 0; index--)
							{
								lviewFilesForDelete.Items.RemoveAt(lviewFilesForDelete.SelectedIndices[index]);
							}

							if (form != null)
							{
								// After a deletion, the stored Items string is rebuilt from the
								// Tags of the remaining rows.
								var obj = GetAControlObject(lviewFilesForDelete.Name, form.Accessor.CurrentMethod);
								obj.Items = string.Empty;
								foreach (var item in lviewFilesForDelete.Items)
								{
									obj.Items += ((item as ListViewItem).Tag as string) + ";";
								}

								obj.Items = obj.Items.TrimEnd(';');
								form.OnValidateData(lviewFilesForDelete, new System.ComponentModel.CancelEventArgs());
							}
						}
						break;
					case "C_SelectFromRunOrSeqFile":
						bool runMethodSet;
						// On the if-action combo, index 3 opens the menu of later runs and index 4
						// picks a sequence file. Any other index does nothing here.
						var cmb = btn.Parent.Controls["C_IfAction"] as ComboBox;
						if (cmb != null)
							runMethodSet = cmb.SelectedIndex == 3;
						else runMethodSet = false;
						if (runMethodSet)
						{
							var ctrlMenu = new ContextMenuStrip { Name = "ifmenu" };
							ctrlMenu.ItemClicked += MenuItemSelectGotoRunClicked;

							ShowSelectRunMenu(btn, form, ctrlMenu);
						}
						else if (cmb != null && cmb.SelectedIndex == 4)
						{
							var fileName = SelectSequenceFile();
							if (!string.IsNullOrEmpty(fileName))
							{
								if (form != null)
								{
									// The chosen path is stored in the layout object's Items and
									// Text and copied to the value text box. It is then validated
									// through the method form.
									var obj = GetAControlObject("C_IfValue", form.Accessor.CurrentMethod);
									obj.Items = fileName;
									obj.Text = fileName;//display the path in combo
									var ctrl = form.PnlTest.Controls["C_IfValue"] as TextBox;
									if (ctrl != null)
									{
										ctrl.Text = fileName;
										ctrl.Tag = fileName;
										form.OnValidateData(ctrl, new System.ComponentModel.CancelEventArgs());
									}
								}
							}
						}

						break;
					case "C_SelectFromRunOrSeqFile2":
						bool runMethodSet2;
						// Same as the if branch, but driven by the else-action combo and the
						// C_ElseValue controls.
						cmb = btn.Parent.Controls["C_ElseAction"] as ComboBox;
						if (cmb != null)
							runMethodSet2 = cmb.SelectedIndex == 3;
						else runMethodSet2 = false;
						if (runMethodSet2)
						{
							var ctrlMenu = new ContextMenuStrip { Name = "elsemenu" };
							ctrlMenu.ItemClicked += MenuItemSelectGotoRunClicked;
							ShowSelectRunMenu(btn, form, ctrlMenu);
						}
						else if (cmb != null && cmb.SelectedIndex == 4)
						{
							var fileName = SelectSequenceFile();
							if (!string.IsNullOrEmpty(fileName))
							{
								if (form != null)
								{
									var obj = GetAControlObject("C_ElseValue", form.Accessor.CurrentMethod);
									obj.Items = fileName;
									obj.Text = fileName;
									var ctrl = form.PnlTest.Controls["C_ElseValue"] as TextBox;
									if (ctrl != null)
									{
										ctrl.Text = fileName;
										ctrl.Tag = fileName;
										form.OnValidateData(ctrl, new System.ComponentModel.CancelEventArgs());
									}
								}
							}
						}

						break;
				}
			}
		}

		/// <summary>
		/// Returns the chosen path, or an empty string when the dialog is cancelled. The dialog
		/// starts in a Sequences folder under the application's data path and filters for xml
		/// files.
		/// </summary>
		private static string SelectSequenceFile()
		{
			string initialDirectory = App.Prefs.DataPath + @"\Discovery DSC\Sequences";

			OpenFileDialog diag = new OpenFileDialog()
			{
				Filter = Resources.SequenceFileOpenFilter,
				DefaultExt = "xml",
				InitialDirectory = initialDirectory,
				FileName = "*.xml",
				Title = Resources.SelectXmlFileToOpen
			};

			using (var dialog = DialogWrapper.CreateFromCommonDialog<OpenFileDialog>(diag))
			{
				(var result, var fileName) =
					dialog.ShowDialog((res, dlg) => dlg.FileName,
						() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodHelper_PromptFileNameToSelectSequenceFile(initialDirectory));

				return result == DialogResult.OK ? fileName : string.Empty;
			}
		}

		// select a run to perform if result is on run x
		private static void ShowSelectRunMenu(Button btn, TAMethodForm form, ContextMenuStrip menu)
		{
			// With no method form there is nothing to list, so the menu is disposed at once.
			if (form == null)
			{
				menu.Dispose();
				return;
			}
			// Finds the currently selected procedure among the run GUIDs. If it is not found,
			// index ends equal to Length and no entries are offered.
			int index = 0;
			while (index < form.Accessor.procedureGUIDs.Length)
			{
				if (form.Accessor.procedureGUIDs[index] == form.Accessor.selectedProcedureGuid)
				{
					break;
				}
				index++;
			}
			// Only runs after the current one are offered, numbered from 1. For example, with 5
			// runs and the selection at index 1, the entries are "Run 3" to "Run 5", each tagged
			// with its GUID.
			for (int i = index + 1; i < form.Accessor.procedureGUIDs.Length; i++)
			{
				ToolStripItem item = menu.Items.Add(string.Format(Resources.PostRunAction_UpdatePostActionRunNumbersInControls_Run__0_, i + 1));
				item.Tag = form.Accessor.procedureGUIDs[i];
			}
			if (menu.Items.Count > 0)
			{
				// Disposal is posted with BeginInvoke so it runs after the Closed handler returns,
				// not while the menu is still closing. A menu with no entries is disposed without
				// being shown.
				menu.Closed += (s, a) => btn.BeginInvoke(new Action(menu.Dispose));
				menu.Show(btn.Parent.PointToScreen(new Point(btn.Right - menu.Right, btn.Bottom)));
			}
			else
				menu.Dispose();
		}

		// select a run to perform if result is on run x
		private static void MenuItemSelectGotoRunClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The handler unsubscribes itself so the same menu cannot run it twice.
			ContextMenuStrip menu = sender as ContextMenuStrip;
			TAMethodForm form = System.Windows.Forms.Application.OpenForms[nameof(TAMethodForm)] as TAMethodForm;
			if (menu != null && form != null)
			{
				menu.ItemClicked -= MenuItemSelectGotoRunClicked;
				if (menu.Name == "ifmenu")
				{
					// The if menu stores the clicked entry's GUID Tag in the C_IfValue layout
					// object and on the text box Tag, then validates.
					var obj = GetAControlObject("C_IfValue", form.Accessor.CurrentMethod);
					obj.Items = e.ClickedItem.Tag as string;
					var ctrl = form.PnlTest.Controls["C_IfValue"] as TextBox;
					if (ctrl != null)
					{
						ctrl.Tag = obj.Items;       // for validation
						form.OnValidateData(ctrl, new System.ComponentModel.CancelEventArgs());
					}
				}
				else if (menu.Name == "elsemenu")
				{
					var obj = GetAControlObject("C_ElseValue", form.Accessor.CurrentMethod);
					// The else menu takes the run number from the second space-separated word of
					// the entry text. For example, "Run 3" gives procedureGUIDs[2].
					obj.Items = form.Accessor.procedureGUIDs[Convert.ToInt32(e.ClickedItem.Text.Split(' ')[1]) - 1];
					var ctrl = form.PnlTest.Controls["C_ElseValue"] as TextBox;
					if (ctrl != null)
					{
						ctrl.Tag = obj.Items;       // for validation
						form.OnValidateData(ctrl, new System.ComponentModel.CancelEventArgs());
					}
				}
			}
			// The post-action run numbers are refreshed even when the menu or form could not be
			// resolved.
			PostRunAction.UpdatePostActionRunNumbersInControls();
		}

		/// <summary>
		///     Adjust textbox's visibility according to the condtion else or if
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void OnComboBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			// Returns when the combo is not on a method form or has no matching ControlObj in the
			// current method's layout.
			ComboBox ctrl = sender as ComboBox;
			TAMethodForm form = GetParentForm(ctrl) as TAMethodForm;
			if (form == null)
				return;
			if (ctrl != null)
			{
				var obj = GetAControlObject(ctrl.Name, form.Accessor.CurrentMethod);
				if (obj == null)
				{
					return;
				}
				switch (ctrl.Name)
				{
					case "C_Action":
						break;
					case "C_IfAction":
						var txtContrl = ctrl.Parent.Controls["C_IfValue"] as TextBox;
						var ifValueObject = GetAControlObject("C_IfValue", form.Accessor.CurrentMethod);
						var btnContrl = ctrl.Parent.Controls["C_SelectFromRunOrSeqFile"] as Button;

						// The value box and picker button appear only for action indices above 2,
						// the run and file choices handled by OnTemplateButtonClick. Showing them
						// clears any earlier value in both the layout object and the text box.
						bool visible = ctrl.SelectedIndex > 2;
						if (txtContrl != null)
						{
							txtContrl.Visible = visible;
							if (visible)
							{
								ifValueObject.Text = string.Empty;
								ifValueObject.Items = string.Empty;
								txtContrl.Text = string.Empty;
								txtContrl.Tag = string.Empty;
							}
						}

						if (btnContrl != null) btnContrl.Visible = visible;
						break;
					case "C_ElseAction":
						var txtContrl2 = ctrl.Parent.Controls["C_ElseValue"] as TextBox;
						var elseValueObject = GetAControlObject("C_ElseValue", form.Accessor.CurrentMethod);
						var btnContrl2 = ctrl.Parent.Controls["C_SelectFromRunOrSeqFile2"] as Button;
						bool visible2 = ctrl.SelectedIndex > 2;
						if (txtContrl2 != null)
						{
							txtContrl2.Visible = visible2;
							txtContrl2.Visible = visible2;
							if (visible2)
							{
								elseValueObject.Text = string.Empty;
								elseValueObject.Items = string.Empty;
								txtContrl2.Text = string.Empty;
								txtContrl2.Tag = string.Empty;
							}
						}

						if (btnContrl2 != null) btnContrl2.Visible = visible2;
						break;
					case "C_Result":
						break;
				}

				// Every handled combo change then goes through the same validation path as a
				// checkbox change.
				OnTemplateCheckedChanged(sender, e);
			}
		}

		/// <summary>
		///     when template useraction checkbox was checked changed;
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void OnTemplateCheckedChanged(object sender, EventArgs e)
		{
			// Changes on the template design form are ignored here, because that form validates
			// through its own path.
			if (GetParentForm(sender as Control).Name == "ProcedureTemplate")
				return;
			TAMethodForm form = System.Windows.Forms.Application.OpenForms[nameof(TAMethodForm)] as TAMethodForm;
			if (form != null)
				if (!BlockFillSegments)
					form.OnValidateData(sender, new System.ComponentModel.CancelEventArgs());
		}
		#endregion

		#region OnValidate General Method for All Controls

		public static void OnValidateData(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// called when a procedure template is beging edited or creating a method
			string errorString = "";
			bool methodModified = false, needModifyingSegments = false;
			var ctrl = sender as Control;
			// Controls without a Tag have no typed value to validate, so they are ignored.
			if (ctrl == null || ctrl.Tag == null) return;
			// When the control has no parent, the container stored on its argument object's Tag by
			// BindControlToSegmentsObject is used instead. GetParentForm then walks upward from
			// that container's parent.
			var actualTag = ctrl.Parent ?? iiAccessor.GetObjectProperty("Tag", ctrl.Tag) as Control;
			Form form = GetParentForm(actualTag);
			if (form == null)
				return;
			// The form's ErrorProvider is read by property name, because it is not exposed through
			// a known type.
			ErrorProvider error = iiAccessor.GetObjectProperty("ErrorProvider", form) as ErrorProvider;
			ControlObj obj = null;
			// The template form supplies its own ControlObj through its GetControlObject method. A
			// method form looks the object up in the current method's layout. Any other form gets
			// null.
			if (form.Name == "ProcedureTemplate")
				obj = iiAccessor.CallObjectMethod("GetControlObject", form, ctrl) as ControlObj;
			else if (form is TAMethodForm)
			{
				obj = GetAControlObject(ctrl.Name, ((TAMethodForm)form).Accessor.CurrentMethod);
			}
			// The error string and flags filled in by ValidateControlData are not used after this
			// call. The error has already been shown through the ErrorProvider.
			ValidateControlData(sender, error, obj, ref errorString, ref methodModified,
				ref needModifyingSegments);

			// The updated ControlObj is written back to the template form so its layout copy stays
			// in step.
			if (obj != null && form.Name == "ProcedureTemplate")
				iiAccessor.CallObjectMethod("SetControlObject", form, obj, actualTag);

			// The segment list is refreshed only for controls on pnlTest of a form whose type name
			// ends in ".ProcedureTemplate".
			if (form.GetType().ToString().EndsWith(".ProcedureTemplate") && (sender as Control).Parent?.Name == "pnlTest")
			{
				iiAccessor.CallObjectMethod("RefreshSegmentList", form);
			}
		}

		/// <summary>
		/// The search begins at the control's parent, not at the control. Passing a Form returns
		/// the form that contains it, or null.
		/// </summary>
		private static Form GetParentForm(Control control)
		{
			if (control == null)
				return null;

			for (Control parent = control.Parent; parent != null; parent = parent.Parent)
			{
				if (parent is Form)
					return parent as Form;
			}
			return null;
		}

		/// <summary>
		///     Load controls of Test or Sample info to pnlTest or pnlSampleInfo of TAMethodForm or ProcedureTemplate
		/// </summary>
		/// <param name="container">pnlTest of TAMethodForm or ProcedureTemplate</param>
		/// <param name="parentObj">are: method layout and sample layout located in Test and SampleInfo </param>
		/// <param name="tooltip"></param>
		public static void LoadControlLayout(Control container, object parentObj, ToolTip tooltip)
		{
			// GetLayoutObjects throws NotImplementedException for containers not named pnlTest or
			// pnlSampleInfo, and returns null when the layout is empty.
			var layoutObjs = GetLayoutObjects(container, parentObj);
			LoadControlLayout(container, layoutObjs, tooltip);
		}

		/// <summary>
		///     Load controls of Test or Sample info to pnlTest or pnlSampleInfo of TAMethodForm or ProcedureTemplate
		/// </summary>
		/// <param name="container">pnlTest of TAMethodForm or ProcedureTemplate</param>
		/// <param name="objsInLayout">are: method layout and sample layout located in Test and Segment</param>
		/// <param name="tooltip"></param>
		public static void LoadControlLayout(Control container, List<ControlObj> objsInLayout, ToolTip tooltip)
		{
			// The method form may be absent. It is needed only for controls inside a TabPage,
			// whose Validating handler belongs to that form.
			TAMethodForm mForm = System.Windows.Forms.Application.OpenForms[nameof(TAMethodForm)] as TAMethodForm;
			Form formTemplateOlder = null;
			// The template form is recognised by its panel being named pnlTemplate. Its Editing
			// flag decides whether masked controls are shown.
			if (container.Parent.Name == "pnlTemplate")
				formTemplateOlder = container.Parent.Parent as Form;
			bool editing = false;
			if (formTemplateOlder != null)
				editing = (bool)iiAccessor.GetObjectProperty("Editing", formTemplateOlder);

			// remove all old layout controls
			if (objsInLayout != null && container.Name == "pnlTest") // common methd to set control layout
			{
				// Only pnlTest is cleared. Its C_ and L_ controls are removed from the end, and
				// each one's Validating handler is detached, matching whichever handler the attach
				// step further down chose. Removed controls are not disposed here.
				for (int index = container.Controls.Count - 1; index >= 0; index--)
				{
					var ctrl = container.Controls[index];
					if (ctrl.Name.StartsWith("C_") || ctrl.Name.StartsWith("L_"))
					{
						if (ctrl.Name.StartsWith("C_"))
						{
							if (container.Parent is TabPage)
							{
								if (mForm != null)
								{
									ctrl.Validating -= mForm.OnValidateData;
								}
							}
							else
							{
								ctrl.Validating -= OnValidateData;
							}
						}
						container.Controls.RemoveAt(index);
					}
				}
			}

			// A null layout leaves the container untouched, including the clearing step above.
			if (objsInLayout == null)
				return;

			foreach (ControlObj obj in objsInLayout)
			{
				// An existing control with the same name is reused, which happens on containers
				// not cleared above. Only missing controls are created.
				var ctrl = container.Controls[obj.Name];
				if (obj.ControlType == "Label")
				{
					if (ctrl == null)
					{
						ctrl = new Label { Name = obj.Name };
					}

					// no defult layout event for this type of object
				}
				else if (obj.ControlType == "TextBox")
				{
					if (ctrl == null)
					{
						ctrl = new TextBox { Name = obj.Name, ReadOnly = obj.ReadOnly, TextAlign = HorizontalAlignment.Center };
					}
					// no defult layout event for this type of object
				}
				else if (obj.ControlType == "Button")
				{
					if (ctrl == null)
					{
						ctrl = new Button { Name = obj.Name };
					}

					// no defult layout event for this type of object
				}
				else if (obj.ControlType == "CheckBox")
				{
					if (ctrl == null)
					{
						ctrl = new CheckBox { Name = obj.Name, TextAlign = ContentAlignment.MiddleCenter, Checked = obj.Checked };
					}
					// no defult layout event for this type of object
				}
				else if (obj.ControlType == "ComboBox")
				{
					if (ctrl == null)
					{
						ctrl = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
						ctrl.Name = obj.Name;
					}
					// no defult layout event for this type of object
				}
				else if (obj.ControlType == "ListView")
				{
					if (ctrl == null)
					{
						ctrl = new ListView { ShowItemToolTips = true, View = View.Details};
						ctrl.Name = obj.Name;
					}
				}
				else if (obj.ControlType == "RadioButton")
				{
					if (ctrl == null)
					{
						ctrl = new RadioButton { Name = obj.Name, Checked = obj.Checked };
					}

				}
				else if (obj.ControlType == "DataGridView")      // used in calibration tempreature template
				{
					// Grids are built only on the template form and set up by its
					// InitialDataGridView method. Anywhere else the entry is skipped entirely.
					if (formTemplateOlder != null && formTemplateOlder.GetType().Name == "ProcedureTemplate")
					{
						if (ctrl == null)
						{
							ctrl = new DataGridView { Name = obj.Name };
						}
						iiAccessor.CallObjectMethod("InitialDataGridView", formTemplateOlder, ctrl);
					}
					else
						continue;
				}
				else
					throw new NotImplementedException(string.Format(Resources.TAMethodHelper_LoadControlLayout_The__0__type_has_not_been_implemented, obj.ControlType));

				if (ctrl != null)
				{
					container.Controls.Add(ctrl);
					ctrl.Text = obj.Text;
					ctrl.Location = obj.Location;
					// Grids keep their stored size. Other controls are set to AutoSize, which can
					// override the Size assigned next.
					if (obj.ControlType != "DataGridView")
						ctrl.AutoSize = true;
					ctrl.Size = obj.Size;
					ctrl.TabIndex = obj.TabIndex;
					tooltip.SetToolTip(ctrl, obj.Tooltip);
					ctrl.AccessibleDefaultActionDescription = obj.AccessibleDefaultActionDescription;
					ctrl.Enabled = obj.Enabled;
					ctrl.Visible = obj.Visible;

					if (ctrl is ComboBox)
					{
						ComboBox comboBox = ctrl as ComboBox;
						// Combo entries come from the ';'-separated Items string. Text is restored
						// after the refill because clearing the items resets it.
						if (obj.Items != null)
						{
							comboBox.Items.Clear();
							var values = obj.Items.Split(';');
							foreach (var value in values)
							{
								comboBox.Items.Add(value);
							}
							comboBox.Text = obj.Text;
						}
					}
					else if (ctrl is ListView)
					{
						ListView listView = ctrl as ListView;
						// The list view has a single column whose header is the layout text.
						if (listView.Columns.Count == 0)
						{
							listView.Columns.Add(ctrl.Text);
						}
						else
						{
							listView.Columns[0].Text = ctrl.Text;
						}
						if (obj.Items != null)
						{
							listView.Items.Clear();
							var values = obj.Items.Split(';');
							var accessor = System.Windows.Forms.Application.OpenForms[nameof(TAMethodForm)] as TAMethodForm;
							if (accessor != null)
							{
								// If no instrument is selected in the history view, it is seeded
								// from the method form's startup information, and the cached
								// history parameter list is cleared.
								if (string.IsNullOrEmpty(ExperimentHistory.TAHistoryView.SelectedInstSerialNo))
								{
									ExperimentHistory.TAHistoryView.SelectedInstSerialNo = accessor.Accessor.Startup.InstSerial;
									ExperimentHistory.TAHistoryView.SelectedInstType = accessor.Accessor.Startup.InstType;
									ProcedureHistoryAccessor.HistoryParamList = null;       // to update
								}

								// Only the two run and file lists resolve stored entries. A GUID
								// found among procedureGUIDs is shown as "Run n", counting from 1.
								// Otherwise the location table path is used, then an existing file
								// path, and entries matching none of these are dropped.
								if (listView.Name == "C_FromRunningQueue" || listView.Name == "C_FromFileList")
								{
									foreach (var fileName in values)
									{
										if (string.IsNullOrEmpty(fileName))
										{
											continue;
										}
										var runIndx = iiAccessor.GetIndexFromStringArray(accessor.Accessor.procedureGUIDs, fileName);
										if (runIndx >= 0)           // is GUID indeed
										{
											var item = listView.Items.Add(string.Format(Resources.PostRunAction_UpdatePostActionRunNumbersInControls_Run__0_, runIndx + 1));
											item.Tag = fileName;
										}
										else
										{
											var locationFileName = ProcedureHistoryAccessor.GetPathFromLocationTable(fileName);

											// if has return code, this is a GUID as run ID from Run Query List
											if (!string.IsNullOrEmpty(locationFileName))
											{
												var item = listView.Items.Add(locationFileName);
												item.Tag = locationFileName;
											}
											else if (File.Exists(fileName))
											{
												var item = listView.Items.Add(fileName);
												item.Tag = fileName;
											}
										}
									}
								}
							}
						}
						// The column fills the stored control width minus 4 pixels.
						listView.Columns[0].Width = obj.Size.Width - 4;
					}

					// On the template editing panel, a control that is hidden or disabled in the
					// layout is shown and enabled only while editing. Its BackColor records which
					// state it really has: hidden only, disabled only, or both.
					if ((!obj.Visible || !obj.Enabled) && container.Name == "pnlTest" && container.Parent.Name == "pnlTemplate")
					{
						ctrl.Visible = editing;
						ctrl.Enabled = editing;
						if (!obj.Visible && obj.Enabled)
							ctrl.BackColor = ColorHideMask;
						else if (obj.Visible && !obj.Enabled)
							ctrl.BackColor = ColorDisableMask;
						else if (!obj.Visible && !obj.Enabled)
							ctrl.BackColor = ColorDisableHideMask;
					}
					else
					{
						// A reused control already carrying a mask colour gets that state applied
						// again, because the layout now reports it visible and enabled.
						if (ctrl.BackColor == ColorHideMask)
						{
							ctrl.Visible = editing;
						}
						else if (ctrl.BackColor == ColorDisableMask)
						{
							ctrl.Enabled = false;
						}
						else if (ctrl.BackColor == ColorDisableHideMask)
						{
							ctrl.Enabled = false;
							ctrl.Visible = false;
						}
					}


					// C_ controls inside a TabPage validate through the method form's handler,
					// others through the static OnValidateData. Removing before adding keeps a
					// reused control from subscribing twice.
					if (ctrl.Name.StartsWith("C_"))         // Controls, we have to validate
					{
						if (container.Parent is TabPage)
						{
							if (mForm != null)
							{
								ctrl.Validating -= mForm.OnValidateData;
								ctrl.Validating += mForm.OnValidateData;
							}
						}
						else
						{
							ctrl.Validating -= OnValidateData;
							ctrl.Validating += OnValidateData;
						}
					}
				}
			}

			// On the two calibration panels, identified by their Tag strings, the C_3_1 and C_1_0
			// text boxes are made editable after loading.
			if (container.Parent is TabPage && ((container.Tag as string == "DSC.CalibrationTypes.KCell") || container.Tag as string == "DSC.CalibrationTypes.Temperature"))
				setUpperLowerControlNotReadOnly(container);

			// setup layout sizes
			AdjustTemplateControls(container);
		}

		/// <summary>
		///     ajust labels and unit textbox according to the max width of labels
		/// </summary>
		/// <param name="container"></param>
		public static void AdjustTemplateControls(Control container)
		{
			// Controls are grouped into rows by exact Location.Y, and each row is kept sorted by
			// X. Two controls whose Y differs by one pixel end up in separate rows.
			List<List<Control>> controlGroups = new List<List<Control>>();
			foreach (Control control in container.Controls)
			{
				if (controlGroups.Count == 0)
				{
					controlGroups.Add(new List<Control> { control });
				}
				else
				{
					// A copy is iterated because the loop assigns into controlGroups. Changing a
					// List during foreach over that same list would throw.
					List<List<Control>> tempControlGroups = new List<List<Control>>(controlGroups);
					bool added = false;
					foreach (var controlGrps in tempControlGroups)
					{
						int count = controlGrps.FindIndex(Y => Y.Location.Y == control.Location.Y);
						if (count >= 0)
						{
							added = true;
							controlGroups[tempControlGroups.IndexOf(controlGrps)].Add(control);
							controlGroups[tempControlGroups.IndexOf(controlGrps)] = controlGroups[tempControlGroups.IndexOf(controlGrps)].OrderBy(X => X.Location.X).ToList();
							break;
						}
					}
					if (!added)
					{
						controlGroups.Add(new List<Control> { control });
					}
				}
			}

			// width becomes the widest visible Label or CheckBox that starts a row. The measured
			// text width is used when it is larger, and checkboxes get 24 extra pixels.
			int width = 0;
			for (int index1 = 0; index1 < controlGroups.Count; index1++)
			{
				Control label = controlGroups[index1][0];
				if ((label is Label || label is CheckBox) && label.Visible)   // should be Label
				{
					var curWidth = label.Width;
					var textRendererWidth = TextRenderer.MeasureText(label.Text, label.Font).Width;
					if (textRendererWidth > curWidth)
						curWidth = textRendererWidth;
					if (label is CheckBox)
						curWidth += 24;
					if (curWidth > width)
						width = curWidth;
				}
			}
			foreach (var g in controlGroups)
			{
				foreach (var ctrl in g)
				{
					{
						Control preCtrl;
						if (!(ctrl is TextBox))
						{
							// Every control except a TextBox gets a top padding of 4.
							var padding = ctrl.Padding;
							padding.Top = 4;
							ctrl.Padding = padding;
						}

						// A TextBox that starts a row is moved to the label column's right edge
						// plus 5. Other controls that start a row keep their position.
						if (g.IndexOf(ctrl) == 0)
						{
							if (ctrl is TextBox)
								ctrl.Location = new Point(width + 5, ctrl.Location.Y);
						}
						else
						{
							preCtrl = g[g.IndexOf(ctrl) - 1];
							// The second control in a row, if it is a C_ control, lines up at the
							// previous control's X plus width plus 5. Later controls follow the
							// previous right edge plus 5. For example, with width 120 and a label
							// at x 10, the field goes to 135, and a unit label after a 60-wide
							// field goes to 200.
							if ((g.IndexOf(ctrl) == 1) && (g[g.IndexOf(ctrl)].Name.Contains("C_")))
							{
								ctrl.Location = new Point(preCtrl.Location.X + width + 5, ctrl.Location.Y);
							}
							else
								ctrl.Location = new Point(preCtrl.Location.X + preCtrl.Width + 5, ctrl.Location.Y);
						}
					}
				}
			}
		}

		private static void EditRunList(ListView lv)
		{
			TAMethodForm accessorForm = System.Windows.Forms.Application.OpenForms[nameof(TAMethodForm)] as TAMethodForm;
			if (accessorForm == null)
				return;
			var obj = GetAControlObject(lv.Name, accessorForm.Accessor.CurrentMethod);

			// The list view's CheckBoxes flag records the mode. When it is on, this call commits
			// the selection: unchecked rows are dropped, the remaining Tags are stored joined with
			// ';', and the list leaves selection mode.
			if(lv.CheckBoxes)
			{
				for (var index = lv.Items.Count - 1; index >= 0; index--)
				{
					if (!lv.Items[index].Checked)
						lv.Items.RemoveAt(index);
				}

				var str = string.Empty;
				foreach (ListViewItem item in lv.Items)
				{
					str += (item.Tag as string) + ";";
				}

				str = str.TrimEnd(';');

				if (obj != null)
					obj.Items = str;
				lv.CheckBoxes = false;
				accessorForm.OnValidateData(lv, new System.ComponentModel.CancelEventArgs());
			}
			else
			{
				// When it is off, this call enters selection mode: earlier runs are listed with
				// checkboxes, ticked when their GUID appears in the stored string.
				lv.Focus();

				string loadedFileNames = obj != null ? obj.Items : "";
				loadedFileNames = loadedFileNames.TrimEnd(';');
				lv.CheckBoxes = true;

				var runningList = new List<ListViewItem>();
				for (var index = 0; index < accessorForm.Accessor.procedureGUIDs.Length; index++)
				{
					// Stops at the currently selected procedure, so only runs before it can be
					// chosen.
					if (accessorForm.Accessor.selectedProcedureGuid == accessorForm.Accessor.procedureGUIDs[index])
					{
						break;
					}
					// skip all action runs
					if (!IsActionRun(accessorForm.Accessor.procedureGUIDs[index], accessorForm.Accessor))
					{
						ListViewItem item = new ListViewItem(string.Format(Resources.PostRunAction_UpdatePostActionRunNumbersInControls_Run__0_, index + 1))
						{ Tag = accessorForm.Accessor.procedureGUIDs[index] };

						if (item.Tag is string)
						{
							// A plain substring search decides whether the run's GUID is in the
							// stored string, so it is ticked.
							item.Checked =
								loadedFileNames.IndexOf(item.Tag as string, StringComparison.Ordinal) >= 0;
						}

						// Each matched GUID is cut out of the stored string. For example,
						// "g1;g2;g3" without g2 becomes "g1;g3", and "g1;g2;g3" without g3 becomes
						// "g1;g2". Whatever remains are entries that are not earlier runs.
						var indexOf = loadedFileNames.IndexOf(accessorForm.Accessor.procedureGUIDs[index], StringComparison.Ordinal);
						if (indexOf >= 0)
						{
							var posTemp = loadedFileNames.IndexOf(";", indexOf + 1, StringComparison.Ordinal);
							if (posTemp > indexOf)
							{
								loadedFileNames = loadedFileNames.Substring(0, indexOf) +
												  loadedFileNames.Substring(posTemp + 1);
							}
							else
							{
								loadedFileNames = loadedFileNames.Substring(0, indexOf);
							}
							loadedFileNames = loadedFileNames.TrimEnd(';');
						}
						runningList.Add(item);
					}
				}
				var listViewItems = new ListViewItem[runningList.Count];

				for (var index = 0; index < listViewItems.Length; index++)
				{
					listViewItems[index] = runningList[index];
				}
				lv.Items.Clear();
				lv.Items.AddRange(listViewItems);

				// Leftover entries are looked up in the location table and added as ticked rows
				// that show their path. Entries with no location are dropped.
				var savedFiles = loadedFileNames.Split(';');
				foreach (string savedFile in savedFiles)
				{
					if (string.IsNullOrEmpty(savedFile))
					{
						continue;
					}
					var pathName = ProcedureHistoryAccessor.GetPathFromLocationTable(savedFile);
					if (!string.IsNullOrEmpty(pathName))
					{
						var item = lv.Items.Add(pathName);
						item.Tag = savedFile;
						item.Checked = true;
					}
				}
			}
		}

		private static bool IsActionRun(string procGuid, iiAccessor accessor)
		{
			// An action run is one whose TestInfo _TestType equals a fixed post-calibration action
			// type string. A GUID whose procedure cannot be resolved depends on how iiAccessor
			// handles null.
			var procedure = accessor.GetProcedureByGuid(procGuid);
			var testInfo = iiAccessor.GetObjectField("TestInfo", procedure);
			return iiAccessor.GetObjectProperty("_TestType", testInfo) as string == "Trios.DSC.PostCalibrationAction";
		}

		/// <summary>
		///     this is a tempory temp static setting for the control in temp Kalibration templates and temp calibration pre
		/// </summary>
		/// <param name="pnlTest"></param>
		private static void setUpperLowerControlNotReadOnly(Control pnlTest)
		{
			{
				// Each of these two names is looked up separately. Whichever one exists and is a
				// TextBox becomes editable, and a missing one is skipped.
				int idx = pnlTest.Controls.IndexOfKey("C_3_1");
				if (idx >= 0)
				{
					var ctrl = pnlTest.Controls[idx];
					var textBox = ctrl as TextBox;
					if (textBox != null)
					{
						textBox.ReadOnly = false;
					}
				}
			}

			{
				int idx = pnlTest.Controls.IndexOfKey("C_1_0");
				if (idx >= 0)
				{
					var ctrl = pnlTest.Controls[idx];
					var textBox = ctrl as TextBox;
					if (textBox != null)
					{
						textBox.ReadOnly = false;
					}
				}
			}
		}

		#endregion

		#region Layout Collect, Load and Save


		public static List<ControlObj> GetLayoutObjects(Control container, object parentObj)
		{
			string layoutXmlString;
			// Reads the serialized layout from parentObj's Layout field and accepts only the
			// pnlTest and pnlSampleInfo panels. An empty layout returns null rather than an empty
			// list.
			var layoutXml = iiAccessor.GetObjectField("Layout", parentObj) as TAStringSet;
			if (container.Name == "pnlTest" || container.Name == "pnlSampleInfo")
				layoutXmlString = layoutXml == null ? "" : layoutXml.value;
			else
				throw new NotImplementedException();

			if (string.IsNullOrEmpty(layoutXmlString))
				return null;

			XmlSerializer xs = new XmlSerializer(typeof(List<ControlObj>));
			MemoryStream ms = new MemoryStream(new UTF8Encoding().GetBytes(layoutXmlString));
			// The reader's resolver is null, so no external resources referenced by the XML are
			// fetched while deserializing.
			XmlTextReader xtr = new XmlTextReader(ms) { XmlResolver = null };
			List<ControlObj> objs = xs.Deserialize(xtr) as List<ControlObj>;
			xtr.Close();
			ms.Close();
			// Decimal TextBox texts written in invariant form are reformatted for the current
			// culture with the same number of decimals. For example, "12.50" uses {0:N2}. The N
			// format also adds group separators, so "1234.5" becomes "1,234.5" in en-US.
			foreach (ControlObj obj in objs)
			{
				// TextBox texts without a '.' or containing a fixed marker substring are left as
				// stored.
				if (obj.ControlType != "TextBox" || obj.Text.IndexOf('.') < 0 || obj.Text.Contains("Trios"))
					continue;
				try
				{
					double number = Convert.ToDouble(obj.Text, CultureInfo.InvariantCulture);
					int decimals = obj.Text.Length - obj.Text.IndexOf('.') - 1;
					string format = string.Format("{{0:N{0}}}", decimals);
					obj.Text = string.Format(CultureInfo.CurrentCulture, format, number);
				}
				catch (FormatException)
				{
				}
			}
			return objs;
		}

		public static List<ControlObj> GetLayoutObjects(object parentObj)
		{
			string layoutXmlString;
			// Same as the container overload, without the panel-name check. Its marker substring
			// ends with a dot.
			var layoutXml = iiAccessor.GetObjectField("Layout", parentObj) as TAStringSet;
			layoutXmlString = layoutXml == null ? "" : layoutXml.value;
			if (string.IsNullOrEmpty(layoutXmlString))
				return null;

			XmlSerializer xs = new XmlSerializer(typeof(List<ControlObj>));
			MemoryStream ms = new MemoryStream(new UTF8Encoding().GetBytes(layoutXmlString));
			XmlTextReader xtr = new XmlTextReader(ms) { XmlResolver = null };
			List<ControlObj> objs = xs.Deserialize(xtr) as List<ControlObj>;
			xtr.Close();
			ms.Close();
			foreach (ControlObj obj in objs)
			{
				if (obj.ControlType != "TextBox" || obj.Text.IndexOf('.') < 0 || obj.Text.Contains("Trios."))
					continue;
				try
				{
					double number = Convert.ToDouble(obj.Text, CultureInfo.InvariantCulture);
					int decimals = obj.Text.Length - obj.Text.IndexOf('.') - 1;
					string format = string.Format("{{0:N{0}}}", decimals);
					obj.Text = string.Format(CultureInfo.CurrentCulture, format, number);
				}
				catch (FormatException)
				{
				}
			}
			return objs;
		}

		public static List<ControlObj> SaveControlLayout(Control container, object parentObj, ToolTip tooltip, out string xmlString)
		{
			List<ControlObj> objs = new List<ControlObj>();
			foreach (Control ctrl in container.Controls)
			{
				// Only layout controls (names starting C_, L_ or V_) are captured. Any other
				// control on the panel is not saved.
				if (!ctrl.Name.StartsWith("C_") && !ctrl.Name.StartsWith("L_") && !ctrl.Name.StartsWith("V_")) continue;

				// Mask colours are turned into real Visible and Enabled values before capture. The
				// saved ControlObj therefore records the control as hidden or disabled, and the
				// live control changes too.
				if (ctrl.BackColor == ColorHideMask)
					ctrl.Visible = false;
				else if (ctrl.BackColor == ColorDisableMask)
					ctrl.Enabled = false;
				else if (ctrl.BackColor == ColorDisableHideMask)
				{
					ctrl.Visible = false;
					ctrl.Enabled = false;
				}


				double outVal;
				// Text that parses as a number in the current culture is rewritten in invariant
				// form on the live control. For example, "1,5" under a comma-decimal culture
				// becomes "1.5". GetLayoutObjects reverses this on load.
				if (double.TryParse(ctrl.Text, out outVal))           // to change all localized double number to unlocalized double for application rule
				{
					ctrl.Text = outVal.ToString(CultureInfo.InvariantCulture); // to change all localized double number to unlocalized double for application rule
				}

				objs.Add(new ControlObj(ctrl, tooltip));
			}

			XmlSerializer xs = new XmlSerializer(objs.GetType());
			MemoryStream ms = new MemoryStream();
			XmlTextWriter xtw = new XmlTextWriter(ms, Encoding.UTF8);
			xs.Serialize(xtw, objs);
			xtw.Close();
			xmlString = new UTF8Encoding().GetString(ms.ToArray());
			// The XML is written back to parentObj's Layout field. A panel other than pnlTest or
			// pnlSampleInfo, or a null parentObj, throws after xmlString has already been set.
			if (container.Name == "pnlTest" && parentObj != null)
				iiAccessor.SetObjectField("Layout", parentObj, new TAStringSet(xmlString));
			else if (container.Name == "pnlSampleInfo" && parentObj != null) // sampleInfo layout
				iiAccessor.SetObjectField("Layout", parentObj, new TAStringSet(xmlString));
			else
				throw new NotImplementedException();

			return objs;
		}

		#endregion

		#region Collect, Remove Template Segments from or to the procedure by indices of the Template CheckBoxes

		/// <summary>
		/// get a qualified segments or null from accessor by indices of template checkboxes
		/// </summary>
		/// <param name="accessor">design or trace accessor</param>
		/// <param name="templateName">Template name like "Solidification Event Template"</param>
		/// <returns>qualified segments or just null</returns>
		public static object GetTemplateSegments(iiAccessor accessor, string templateName)
		{
			// Any missing link in the chain from template procedure to Test to Segments returns
			// null.
			var proc = iiAccessor.GetTemplateProcedure(accessor, templateName);
			if (proc == null)
				return null;
			var test = iiAccessor.GetObjectField("Test", proc);
			if (test == null)
				return null;
			var segments = iiAccessor.GetObjectField("Segments", test);
			return segments;
		}

		public static object RemoveTemplateSegments(object segments, List<ControlObj> layoutObjs)
		{
			// Only layout objects whose description contains "OnCheck:" count. DelSeg lists
			// segments to delete when the box is checked, and KeepSeg lists segments to delete
			// when it is unchecked. DelSeg is tested first, so a description containing both uses
			// DelSeg.
			List<int> indices = new List<int>();
			foreach (ControlObj obj in layoutObjs)
			{
				var cmd = obj.AccessibleDefaultActionDescription;
				if (string.IsNullOrEmpty(cmd))
					continue;

				if (!cmd.Contains("OnCheck:"))
					continue;
				bool Delete = false;                // delete option found
				bool DeleteSegmentsWhenChecked = obj.Checked;
				int[] temp = new int[] { };
				if (cmd.Contains("DelSeg"))
				{
					if (DeleteSegmentsWhenChecked)        // in default case segments for this checkbox should be deleted.
					{
						temp = GetDeleteSegIndices(cmd, "DelSeg");
						Delete = true;
					}
				}
				else if (cmd.Contains("KeepSeg"))
				{
					if (!DeleteSegmentsWhenChecked)        // segments for this checkbox should be kept when unchecked.
					{
						temp = GetDeleteSegIndices(cmd, "KeepSeg");
						Delete = true;
					}
				}
				else
					continue;

				if (Delete && temp.Length > 0)
					for (int index = 0; index < temp.Length; index++)
						indices.Add(temp[index]);
			}
			// Indices are sorted and removed from highest to lowest so each removal leaves the
			// lower indices valid. For example, checked "DelSeg|2,4" plus unchecked "KeepSeg|3"
			// removes 4, then 3, then 2.
			indices.Sort();
			for (int index = indices.Count - 1; index >= 0; index--)
			{
				int curIndex = indices[index];
				iiAccessor.CollectionRemoveItemAt(segments, curIndex);
			}
			return segments;
		}

		private static int[] GetDeleteSegIndices(string cmd, string p)
		{
			List<int> temp = new List<int>();
			// Skips the marker and the one character after it, then takes text up to the next ';'
			// and splits on commas, keeping only parsable integers. For example,
			// "OnCheck:DelSeg|2,5;x" gives [2, 5]. A marker at position 0 or missing gives an
			// empty array.
			int index = cmd.IndexOf(p, StringComparison.Ordinal);
			if (index > 0)
			{
				cmd = cmd.Substring(index + p.Length + 1);        // skip "DelSeg|"
				index = cmd.IndexOf(";", StringComparison.Ordinal);
				if (index > 0)
					cmd = cmd.Substring(0, index);

				var tmpValues = cmd.Split(',');
				foreach (var tmpValue in tmpValues)
				{
					var val = 0;
					if (int.TryParse(tmpValue, out val))
						temp.Add(val);
				}
			}
			var delIndices = new int[temp.Count];
			temp.CopyTo(delIndices);
			return delIndices;
		}

		private static bool GetCheckedFromControlObjList(string search, List<ControlObj> objList)
		{
			// Returns the Checked state of the first object with the given name that is a
			// CheckBox. No match returns false.
			for (int index = 0; index < objList.Count; index++)
			{
				if (objList[index].Name == search)
				{
					if (objList[index].ControlType == "CheckBox")
						return objList[index].Checked;
				}
			}
			return false;
		}
		#endregion

		#region Validate data

		/// <summary>
		///     obj is a template control object and has to be synchronized with sender control object/.
		/// </summary>
		/// <param name="sender">control</param>
		/// <param name="errorProvider">error provider for the control</param>
		/// <param name="obj">matching template control</param>
		/// <param name="ErrorString">error when validation failed</param>
		/// <param name="methodModified">internal generic flag: true if user input a valid data</param>
		/// <param name="needModifySegments">set true to dev accesor if the control for changing segments</param>
		public static void ValidateControlData(object sender, ErrorProvider errorProvider, ControlObj obj,
			ref string ErrorString, ref bool methodModified, ref bool needModifySegments)
		{
			// validate the data
			var ctrl = sender as Control;
			// Untagged controls leave the error provider and the output flags untouched.
			if (ctrl == null || ctrl.Tag == null) return;

			Type type;
			type = ctrl.Tag.GetType();
			// Both outputs are reset at the start of every call. methodModified is only ever set
			// to true, so it keeps any earlier true value.
			needModifySegments = false;
			ErrorString = "";

			try
			{
				if (ctrl is TextBox)
				{
					if (type == typeof(TADoubleSet))
					{
						var instAccessor = iiAccessor.GetInstAccessor();
						// For one instrument type, the min and max of a °C value are replaced
						// before the range check, according to the cooler and lid selections in
						// the instrument preferences. A cooler type that matches no case keeps the
						// tag's existing range.
						if (instAccessor != null && instAccessor.Startup.InstTypeName == "Discovery DSC")
						{
							// compatble for discovery
							if (ctrl.Tag is TADoubleSet)
							{
								if (((TADoubleSet)ctrl.Tag).units == "°C")
								{
									var coolerType = iiAccessor.GetObjectField("CoolerType", instAccessor.InstrumentPreferences);
									var lidType = iiAccessor.GetObjectField("SelectLidType", instAccessor.InstrumentPreferences);
									if (coolerType is TAListSet<string> & lidType is TAListSet<string>)
									{
										string coolerTypeStr = ((TAListSet<string>)coolerType).items[((TAListSet<string>)coolerType).selections[0]];
										string lidTypeStr = ((TAListSet<string>)lidType).items[((TAListSet<string>)lidType).selections[0]];
										switch (coolerTypeStr)
										{
											case "DSC.CoolerType.RCS90Cooler":
												((TADoubleSet)ctrl.Tag).min = -90;
												((TADoubleSet)ctrl.Tag).max = (lidTypeStr == ("DSC.LidType.HighTempLid")) ? 550 : 400;
												break;
											case "DSC.CoolerType.RCS40Cooler":
												((TADoubleSet)ctrl.Tag).min = -40;
												((TADoubleSet)ctrl.Tag).max = 400;
												break;

											case "DSC.CoolerType.LNPCooler":
												((TADoubleSet)ctrl.Tag).min = -180;
												((TADoubleSet)ctrl.Tag).max = (lidTypeStr == ("DSC.LidType.HighTempLid")) ? 550 : 400;
												break;
											case "DSC.CoolerType.QuenchCooler":
												((TADoubleSet)ctrl.Tag).min = -180;
												((TADoubleSet)ctrl.Tag).max = 400;
												break;
											case "DSC.CoolerType.FinnedCooler":
												((TADoubleSet)ctrl.Tag).min = 20;
												((TADoubleSet)ctrl.Tag).max = (lidTypeStr == ("DSC.LidType.HighTempLid")) ? 725 : 400;
												break;
											default:
												break;
										}
									}
								}
							}
						}
						var tag = ctrl.Tag as TADoubleSet;
						// The tooltip is rebuilt from the possibly updated range, so the
						// out-of-range message shows the limits just applied.
						tag.TooltipText = createTipText(tag);
						double retValue;

						// The text is parsed with the current culture. A changed value is stored,
						// the text is reformatted to the tag's precision, and embedded actions
						// run. An unchanged value still sets methodModified.
						if (!double.TryParse(ctrl.Text, out retValue))
						{
							ErrorString = Resources.TAMethodHelper_ValidateControlData_The_data_entered_is_not_a_correct_format;
						}
						else if (tag.max < retValue || tag.min > retValue)                // out of range
							ErrorString = string.Format(CultureInfo.CurrentCulture, Resources.TAMethodHelper_ValidateControlData__0__is_out_of_the_range___1____, TADoubleSet.ToString(retValue, tag.precision), tag.TooltipText);
						else if (!Equals(tag.value, retValue))
						{
							(ctrl.Tag as TADoubleSet).value = retValue;
							ctrl.Text = TADoubleSet.ToString((ctrl.Tag as TADoubleSet).value, tag.precision);
							methodModified = true;
							ProcessControlEmbeddedAction(ctrl);
						}
						else
							methodModified = true;
					}
					else if (type == typeof(TAIntSet))
					{
						var tag = ctrl.Tag as TAIntSet;
						int retValue;
						// The format error message names the field by passing the control name,
						// with '_' replaced by '.', through GetInstString.
						if (!int.TryParse(ctrl.Text, out retValue))
							ErrorString = string.Format(Resources.BadDataFormat, iiAccessor.GetInstString(ctrl.Name.Replace("_", ".")));
						else if (tag != null && (tag.max < retValue || tag.min > retValue))
							ErrorString = string.Format(CultureInfo.CurrentCulture, Resources.TAMethodHelper_ValidateControlData__0__is_out_of_the_range___1____, TAIntSet.ToString(retValue, tag.precision), tag.TooltipText);
						else
						{
							var tagInt = ctrl.Tag as TAIntSet;
							if (tagInt != null && tagInt.value != retValue)
							{
								(ctrl.Tag as TAIntSet).value = retValue;
								ctrl.Text = TAIntSet.ToString(tag.value, tag.precision);
								methodModified = true;
								ProcessControlEmbeddedAction(ctrl);
							}
							else
								methodModified = true;
						}
					}
					else if (type == typeof(TAStringSet))
					{
						string tmp = "";
						var tag = ctrl.Tag as TAStringSet;
						// The string is rejected when its length falls outside min..max, when max
						// is 0, or when TooltipText is empty. createTipText leaves TooltipText
						// empty when min equals max. For example, a 25-character entry with max 20
						// fails.
						var strLength = ctrl.Text.Length;
						if (tag != null)
							tmp = Convert.ToInt32(tag.max) < strLength || strLength < Convert.ToInt32(tag.min) || tag.TooltipText == "" || Convert.ToInt32(tag.max) == 0
								? string.Format(CultureInfo.CurrentCulture, Resources.TAMethodHelper_ValidateControlData_Number_of_characters_in_string_is_out_of_the_range___0____, tag.TooltipText)
								: "";

						ErrorString = tmp;
						var TAStrSet = ctrl.Tag as TAStringSet;
						if (TAStrSet != null && ErrorString.Length == 0 && TAStrSet.value != ctrl.Text)
						{
							(ctrl.Tag as TAStringSet).value = ctrl.Text;
							methodModified = true;
						}
						else
							methodModified = true;
					}
					else
						throw new NotImplementedException(string.Format(Resources.TAMethodHelper_ValidateControlData_The_specified_data_type__0__has_not_been_implemented_for_the_TextBox_, type));

					// The matching ControlObj's text is kept in step so a later layout save stores
					// the value that was entered.
					if (obj != null && obj.Text != ctrl.Text)
						obj.Text = ctrl.Text;
				}
				else if (ctrl is CheckBox)
				{
					if (type == typeof(TABoolSet))
					{
						var tag = ctrl.Tag as TABoolSet;
						if (tag != null && tag.value != (ctrl as CheckBox).Checked)
						{
							if ((ctrl.Tag as TABoolSet).units != null)
							{
								// units holds "checked text:unchecked text", and the checkbox
								// caption switches between them.
								string[] names = (ctrl.Tag as TABoolSet).units.Split(':');
								ctrl.Text = (ctrl as CheckBox).Checked ? names[0] : names[1];
							}
							(ctrl.Tag as TABoolSet).value = (ctrl as CheckBox).Checked;
							methodModified = true;
							// needModifySegments becomes true only when one of the checkbox's
							// OnCheck actions is DelSeg or KeepSeg.
							needModifySegments = ProcessControlEmbeddedAction(ctrl);// check if need modify segments by changing checkbox
						}
						else
							methodModified = true;
					}
					else
						throw new NotImplementedException(string.Format(Resources.TAMethodHelper_ValidateControlData_The_specified_data_type__0__has_not_been_implemented_for_the_CheckBox_, type));

					if (obj != null)
						obj.Checked = (ctrl as CheckBox).Checked;
				}
				else if (ctrl is ComboBox)
				{
					if (type == typeof(TAListSet<string>))
					{
						var tag = ctrl.Tag as TAListSet<string>;
						// A string-list tag with no selections gets its first entry created from
						// the combo. Otherwise only the first selection is updated. Embedded
						// actions run either way.
						if (tag != null && ((tag.selections == null) || (tag.selections.Length == 0)))
							(ctrl.Tag as TAListSet<string>).selections = new[] { (ctrl as ComboBox).SelectedIndex };
						else
						{
							var TAStrSet = ctrl.Tag as TAListSet<string>;
							if (TAStrSet != null && (TAStrSet.selections)[0] != (ctrl as ComboBox).SelectedIndex)
							{
								(ctrl.Tag as TAListSet<string>).selections[0] = (ctrl as ComboBox).SelectedIndex;
							}
							methodModified = true;
						}
						ProcessControlEmbeddedAction(ctrl);
					}
					else if (type == typeof(TAIntSet))
					{
						var tag = ctrl.Tag as TAIntSet;
						if (tag != null)
						{
							// An integer tag on a combo simply stores the selected index as the
							// value.
							tag.value = (ctrl as ComboBox).SelectedIndex;
						}
					}
					else
						throw new NotImplementedException(string.Format(Resources.TAMethodHelper_ValidateControlData_The_specified_data_type__0__has_not_been_implemented_for_the_ComboBox_, type));
					if (obj != null)
						obj.Text = ctrl.Text;
				}
				else
					throw new NotImplementedException(string.Format(Resources.TAMethodHelper_ValidateControlData_The_specified_Control_type__0__has_not_been_implemented, ctrl.Name));
			}
			catch (Exception exc)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1070, "ValidateControlData: " + exc.Message, exc, false);
			}
			// An empty ErrorString clears any earlier error. A non-empty one sends focus back to
			// the control.
			errorProvider.SetError(ctrl, ErrorString);
			if (!string.IsNullOrEmpty(ErrorString))
				ctrl.Focus();
		}

		// some controls' validation will also lead to other contrls' update
		// for example, checking bubble gas checkbox will copy gas value in temp ref gas control and start area control to control in sample area gas 
		// or checking ToolsupplyInSam checkbox will copy temp refereces/start area gas to ctrl in sample gas section
		public static bool ProcessControlEmbeddedAction(Control ctrl)
		{
			bool ret = false;
			var strCmd = ctrl.AccessibleDefaultActionDescription;
			if (string.IsNullOrEmpty(strCmd)) return false;

			// Each action is tested against every prefix with no else, so one action can run
			// several handlers. For example, "OnCheck:CopyIf..." runs both CopyIf and
			// OnCheckSetDisable.
			var actions = strCmd.Split('$');

			foreach (var action in actions)
			{
				if (action.StartsWith("OnChange:CalculateAmplitude"))
					CalculateAmplitude(ctrl, action);

				if (action.StartsWith("OnChange:CopyIf") || action.StartsWith("OnCheck:CopyIf"))
					CopyIf(ctrl, action);

				if (action.StartsWith("OnChange:CopyTo"))
					OnCopyValueToControl(ctrl, action);

				if (action.StartsWith("CalculateRepeatTimes"))
					CalculateRepeateTimes(ctrl, action);

				if (action.StartsWith("OnCheck:"))
				{
					bool needModify = false;
					OnCheckSetDisable(ctrl, action, out needModify);
					if (!ret && needModify)
						ret = true;
				}
				if (action.StartsWith("OnChange:AbortComboCopyTo"))
				{
					OnCopyAbortCombo(ctrl, action);
				}
				if (action.StartsWith("OnChange:AbortComboSelection"))
				{
					OnCopyAboutComboSelection(ctrl, action);
				}
			}

			// True when any OnCheck action asked for segments to be changed.
			return ret;
		}
		#endregion

		#region Control Objects of the Method Layout

		public static List<ControlObj> GetControlObjects(object method)
		{
			// A null method gives an empty list, while a missing or blank layout gives null.
			// Callers must handle both.
			List<ControlObj> objs = new List<ControlObj>();
			if (method == null)
				return objs;

			string layoutXmlString = string.Empty;
			var layout = iiAccessor.GetObjectField("Layout", method);
			if (layout is TAStringSet)
				layoutXmlString = (layout as TAStringSet).value.Trim();
			if (layout == null || string.IsNullOrEmpty(layoutXmlString))
				return null;

			try
			{
				// Each call deserializes the layout again, so every caller gets new ControlObj
				// instances.
				XmlSerializer xs = new XmlSerializer(typeof(List<ControlObj>));
				MemoryStream ms = new MemoryStream(new UTF8Encoding().GetBytes(layoutXmlString));
				XmlTextReader xtr = new XmlTextReader(ms) { XmlResolver = null };
				objs = xs.Deserialize(xtr) as List<ControlObj>;
				foreach (ControlObj obj in objs)
				{
					if (obj.ControlType != "TextBox")
						continue;

					// A whole-number text is reformatted as an integer in the current culture,
					// with no grouping. A decimal text keeps its number of decimals under the N
					// format. For example, "0.250" uses {0:N3}.
					if (obj.Text.IndexOf('.') < 0)
					{
						int intValue;
						if (int.TryParse(obj.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
							obj.Text = intValue.ToString(CultureInfo.CurrentCulture);
					}
					else
					{
						double doubleValue;
						if (double.TryParse(obj.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
						{
							int decimals = obj.Text.Length - obj.Text.IndexOf('.') - 1;
							string format = string.Format("{{0:N{0}}}", decimals);
							obj.Text = string.Format(CultureInfo.CurrentCulture, format, doubleValue);
						}
					}
				}
			}
			catch (XmlException exc)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1071, Resources.TAMethodHelper_GetControlObjects_GetControlObj_failed__ + exc.Message, exc, false);
			}
			catch (Exception exc)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1072, Resources.TAMethodHelper_GetControlObjects_GetControlObj_failed__ + exc.Message, exc, false);
			}
			return objs;
		}

		public static ControlObj GetAControlObject([System.ComponentModel.Localizable(false)] string ctrlName, object method)
		{
			ControlObj obj = null;
			// Reparses the whole layout on every call, so repeated lookups each pay the
			// deserialization cost.
			var objs = GetControlObjects(method);
			if (objs != null)
				obj = GetAControlObject(ctrlName, objs);
			return obj;
		}

		public static ControlObj GetAControlObject(string ctrlName, List<ControlObj> objs)
		{
			// Only C_ objects are searched, and the first exact name match is returned. Null
			// entries and other prefixes are skipped, and no match gives null.
			ControlObj found = null;
			if (objs != null && objs.Count > 0)
			{
				foreach (ControlObj obj in objs)
				{
					if (obj == null || !obj.Name.StartsWith("C_"))
						continue;
					if (obj.Name == ctrlName)
					{
						found = obj;
						break;
					}
				}
			}
			return found;
		}

		#endregion

		/// <summary>
		///     fill the segment list, and draw the segment controls when editing
		/// </summary>
		/// <param name="editSpace"></param>
		public static void FillSegmentList(object segments, bool methodModified, bool Editing, InstStartupInfo startup, TAMethodEditListView lv, Control editSpace)
		{
			// Returns early while BlockFillSegments is set or when there are no segments, before
			// the cursor is changed.
			if (BlockFillSegments)
				return;

			if (segments == null)
				return;

			MainApp.App.MainForm.Cursor = Cursors.WaitCursor;
			lv.SuspendLayout();

			// Rows are rebuilt from Segments when not editing, except on a template-design list
			// that already has rows, which keeps its rows and their selection.
			if (!(Editing) && !(lv.TemplateDesign && lv.Items.Count != 0))
			{
				lv.Items.Clear();

				var ctrl = editSpace as ListView;
				if (ctrl != null)
					DeleteAllControlsFromEditSpace(lv, editSpace);
				int idx = 0;

				// for a expanded tree contains all segments

				var itemCount = iiAccessor.CollectionGetCount(segments);
				var addingitems = new ListViewItem[itemCount];
				for (var index = 0; index < itemCount; index++)
				{
					var segment = iiAccessor.CollectionGetItem(segments, index);
					var value = iiAccessor.GetFormatedSegmentString(segment) as string;
					// Each row gets its number, the formatted segment string, the segment object
					// as Tag, and the segment's "type" field as image key.
					addingitems[idx] = new ListViewItem(new[] { (idx + 1).ToString(CultureInfo.InvariantCulture), value }) { Tag = segment, ImageKey = (string)iiAccessor.GetObjectField("type", segment) };
					idx++;
				}
				lv.Items.AddRange(addingitems);
			}
			// While editing, the per-argument controls for every row are redrawn from row 0. The
			// list view's second child control gets focus, then rows are renumbered.
			if (Editing)
			{
				var ctrl = editSpace as ListView;
				if (ctrl != null)
					DeleteAllControlsFromEditSpace(lv, editSpace);
				DrawSegmentsInEditSpace(0, startup, segments, lv,editSpace);
				if (lv.Controls.Count > 1)
					lv.Controls[1].Focus();
				for (int index = 0; index < lv.Items.Count; index++)
				{
					lv.Items[index].Text = (index + 1).ToString(CultureInfo.InvariantCulture);
				}
			}
			lv.ResumeLayout();

			lv.Invalidate();
			MainApp.App.MainForm.Cursor = Cursors.Default;
		}

		public static void DeleteAllControlsFromEditSpace(TAListView lv, Control editSpace)
		{
			int count = editSpace.Controls.Count;

			// Removes only C_ and L_ controls, from the end so indices stay valid while the
			// collection shrinks.
			for (int index = count - 1; index >= 0; index--)
			{
				Control ctrl = editSpace.Controls[index];
				if (ctrl.Name.StartsWith("C_") || ctrl.Name.StartsWith("L_"))
					RemoveAControlFromEditSpace(lv, editSpace, ctrl);
			}
		}

		/// <summary>
		/// Delete controls of a segments when it is validated
		/// </summary>
		/// <param name="segGuid"></param>
		/// <param name="lv"></param>
		/// <param name="editSpace"></param>
		public static void DeleteControlsOfASegmentFromEditSpace(string segGuid, TAMethodEditListView lv, Control editSpace)
		{
			// Every child of editSpace is removed, whatever its name. A TextBox whose error equals
			// lv.ErrorString has that error cleared first, and lv.ErrorString is reset.
			int count = editSpace.Controls.Count;
			for (int index = count - 1; index >= 0; index--)
			{
				Control ctrl = editSpace.Controls[index];

				// delete errors 
				if (ctrl is TextBox)
				{
					var error = lv.ParentErrorProvider.GetError(ctrl);
					if (!string.IsNullOrEmpty(error))
					{
						if (error == lv.ErrorString)
						{
							lv.ParentErrorProvider.SetError(ctrl, "");
							lv.ErrorString = "";
						}
					}
				}
				RemoveAControlFromEditSpace(lv, editSpace, ctrl);
			}
		}
		#region Init Seg Controls for Method

		private static void RemoveAControlFromEditSpace(TAListView lv, Control editSpace, Control ctrl)
		{
			// Only the checkbox Validating handler is detached here. Handlers on other control
			// types are not.
			if (ctrl is CheckBox)
			{
				var mLv = lv as TAMethodEditListView;
				if (mLv != null)
				{
					(ctrl as CheckBox).Validating -= mLv.OnValidateData;
				}
			}

			// A data-set tag is disposed by its exact type. Any other tag type leads to the
			// control itself being disposed in this branch.
			if (ctrl.Tag != null)
			{
				Type type = ctrl.Tag.GetType();
				if (type == typeof(TADoubleSet))
				{
					(ctrl.Tag as TADoubleSet)?.Dispose();
				}
				else if (type == typeof(TAIntSet))
				{
					(ctrl.Tag as TAIntSet)?.Dispose();
				}
				else if (type == typeof(TABoolSet))
				{
					(ctrl.Tag as TABoolSet)?.Dispose();
				}
				else if (type == typeof(TAStringSet))
				{
					(ctrl.Tag as TAStringSet)?.Dispose();
				}
				else if (type == typeof(TAListSet<string>))
				{
					(ctrl.Tag as TAListSet<string>)?.Dispose();
				}
				else
					ctrl.Dispose();
				ctrl.Tag = null;                    // break circular reference 
			}
			editSpace.Controls.Remove(ctrl);
			ctrl.Dispose();

		}

		public static void DrawSegmentsInEditSpace(int startIndex, InstStartupInfo startup, object segments, TAMethodEditListView lv, Control editSpace)
		{
			// Does nothing unless the list is in edit mode. In template design only selected rows
			// get controls.
			if (!lv.Editing) return;
			for (int index = startIndex; index < lv.Items.Count; index++)
			{
				if (lv.TemplateDesign && !lv.Items[index].Selected)
					continue;

				DrawASegmentControls(index, 1, startup, segments, lv, editSpace);        // draw the first column
			}
		}

		private static void DrawASegmentControls(int itemIndex, int columnIndex, InstStartupInfo startup, object segments, TAMethodEditListView lv, Control editSpace)
		{
			if (lv.Items.Count == 0)
				return;

			// Controls start at the top-left of the row's column 1 sub-item, so they sit over the
			// segment text.
			object segment = iiAccessor.CollectionGetItem(segments, itemIndex);

			List<object> Args = iiAccessor.GetObjectField("Arguments", segment) as List<object>;

			createControlsForTheSegment(segment, Args, itemIndex, lv.Items[itemIndex].SubItems[columnIndex].Bounds.Location, startup, lv, editSpace);
		}

		/// <summary>
		///     dynamically create contrls for a segment format like {0:custom:_hold_temperature_(_10000....0_10000.0:dsc.CelsiusLarge_)} 
		///     of segment _hold_
		///     how to create: 
		///         1. "_hold_temperature_(" the string are stored as readonly Labels
		///         2. "10000....0_10000.0:dsc.CelsiusLarge" the ...._ is a seperator. are stored as editable TextBoxes
		///         3. ":restore rampcontroloff quench off}" as labels
		/// </summary>
		/// <param name="segment"> segment control is for </param>
		/// <param name="Arguments">for sample: guid:name:(range:unit)</param>
		/// <param name="itemIndex"></param>
		/// <param name="position"></param>
		/// <param name="startup"></param>
		private static void createControlsForTheSegment(object segment, List<object> Arguments, int itemIndex, Point position, InstStartupInfo startup, TAMethodEditListView lv, Control editSpace)
		{
			var nameObj = iiAccessor.GetObjectField("FormatString", segment) as string;

			// When the format string yields a segment id, the localized segment text replaces it.
			// The text after the first '|' is the part used for labels.
			var segGuid = iiAccessor.GetSegmentID(nameObj);
			if (!string.IsNullOrEmpty(segGuid))
			{
				nameObj = TAXmlRpcProxyBase.GetLocalizedSegment(segGuid);
			}
			if (string.IsNullOrEmpty(nameObj))
				return;

			nameObj = nameObj.Split('|')[1].Trim();
			// Parsed labels are cached on the row's first sub-item Tag, so the format string is
			// parsed only once per row.
			var labels = lv.Items[itemIndex].SubItems[0].Tag as TAList<TAStringSet>;
			if (labels == null)
			{
				labels = getLabelsFromFormatString(nameObj);
				lv.Items[itemIndex].SubItems[0].Tag = labels;
			}

			Color backColor = GetItemBackColor(itemIndex, lv); // set the color to the labels
			int i;
			// Labels and arguments alternate: label i, then the control for argument i. The final
			// call adds the trailing label at index Arguments.Count.
			for (i = 0; i < Arguments.Count; i++)
			{
				position = addLabelCtrlFromLblArray(labels, itemIndex, i, position, backColor, lv, editSpace);
				object arg = Arguments[i];

				Type type = arg.GetType();
				// Type.Name of a generic type is "TAListSet`1". addComboboxCtrlFromArgumentList
				// handles only string lists and returns the position unchanged for any other.
				switch (type.Name)            // type string e.g. TADoubleSet
				{
					case "TADoubleSet":
					case "TAIntSet":
					case "TAStringSet":
						position = addTextboxCtrlFromArgumentList(position, itemIndex, i, arg, backColor, lv,editSpace);
						break;
					case "TABoolSet":
						position = addCheckboxCtrlFromArgumentList(position, itemIndex, i, arg, backColor, lv,editSpace);
						break;
					case "TAListSet<string>":
					case "TAListSet<int>":
					case "TAListSet<double>":
					case "TAListSet`1":
						position = addComboboxCtrlFromArgumentList(position, itemIndex, i, arg, startup, lv, editSpace);
						break;
					default:
						throw new NotImplementedException(string.Format(Resources.TAMethodHelper_createControlsForTheSegment_Cannot_handle_type_of_the_variable___0__, type.Name));
				}
			}
			addLabelCtrlFromLblArray(labels, itemIndex, i, position, backColor, lv,editSpace);
		}

		/// <summary>
		///     split labels by format string for custom type segments
		/// </summary>
		/// <param name="formatString"> format string </param>
		/// <returns> format string array</returns>
		private static TAList<TAStringSet> getLabelsFromFormatString(string formatString)
		{
			// For example, "x {0} y" gives ["x", "y"], and "{0} mm" gives [null, "mm"]. A '{' with
			// no closing '}' drops the rest of the text.
			TAList<TAStringSet> tSetArray = new TAList<TAStringSet>();
			// Drops every {...} placeholder and keeps the trimmed text before each one, with a null
			// entry where that text is blank, so labels stay aligned with their arguments.
			while (formatString.Length > 0)
			{
				var braceStart = formatString.IndexOf('{');
				if (braceStart >= 0)
				{
					if (formatString.Substring(0, braceStart).Trim().Length > 0)
						tSetArray.Add(new TAStringSet(formatString.Substring(0, braceStart).Trim()));
					else
						tSetArray.Add(null);
					braceStart = formatString.IndexOf('}', braceStart);
					formatString = braceStart >= 0 ? formatString.Substring(braceStart + 1).Trim() : "";
				}
				else
				{
					tSetArray.Add(new TAStringSet(formatString.Trim()));
					formatString = "";
				}
			}
			return tSetArray;
		}

		// get item's back color
		private static Color GetItemBackColor(int ndx, TAListView lv)
		{
			// Only with alternating colours enabled do selected rows get SelectedRowColor and odd
			// rows AlterColor. Otherwise every label uses the list's back color.
			Color labelBackColor = lv.BackColor;
			if (lv.AlternatingRowColor)
			{
				if (lv.SelectedIndices.Contains(ndx))
					labelBackColor = lv.SelectedRowColor;
				else if (lv.AlternatingRowColor && ndx % 2 != 0)
					labelBackColor = lv.AlterColor;
			}
			return labelBackColor;
		}

		/// <summary>
		/// Labels are named L_segmentIndex_labelIndex. An index past the label list or a null entry
		/// adds nothing and returns the position unchanged.
		/// </summary>
		private static Point addLabelCtrlFromLblArray(TAList<TAStringSet> labels, int segIndex, int lblIndex,
			Point position, Color backColor, TAMethodEditListView lv, Control editSpace)
		{
			// add a  label
			string varName = string.Format("L_{0}_{1}", segIndex, lblIndex);
			if (lblIndex < labels.Count)
			{
				var lblSet = labels[lblIndex];
				if (lblSet == null)
				{
					return position;
				}

				Label label;
				// An existing label with the same name is reused, so redrawing moves and updates
				// controls instead of adding duplicates.
				if (!editSpace.Controls.ContainsKey(varName))
				{
					label = new Label
					{
						Name = varName,
						TextAlign = ContentAlignment.MiddleLeft,
						AutoSize = true
					};
					editSpace.Controls.Add(label);
				}
				else
					label = editSpace.Controls[varName] as Label;

				if (label != null)
				{
					label.Cursor = Cursors.IBeam;
					label.BackColor = backColor;
					// Controls above the top visible row are hidden, because they would sit
					// outside the list's visible rows.
					label.Visible = lv.TopItem == null || position.Y >= lv.TopItem.Bounds.Top;
					label.Location = new Point(position.X, position.Y);
					label.Text = labels[lblIndex].value;
					// The next control starts 4 pixels after this label's width.
					position = new Point(position.X + label.Width + 4, position.Y);
					// Rows before the running segment index are disabled so segments already run
					// cannot be edited.
					label.Enabled = segIndex >= lv.getRunningSegmentIndex();
				}
			}
			return position;
		}

		private static Point addTextboxCtrlFromArgumentList(Point position, int segIndex, int i, object arg, Color labelBackColor, TAMethodEditListView lv, Control editSpace)
		{
			// The name C_segmentIndex_argumentIndex is what GetSegmentArgument later parses to
			// find the argument.
			string ctrlName = string.Format("C_{0}_{1}", segIndex, i);
			TextBox tB;
			string unitText = "";
			if (arg is TADoubleSet)
			{
				var tempArgSet = arg as TADoubleSet;

				tempArgSet.TooltipText = createTipText(tempArgSet);
				// The tooltip and the Validating and TextChanged handlers are attached only when
				// the box is created. A reused box keeps the ones it already has.
				if (!editSpace.Controls.ContainsKey(ctrlName))
				{
					tB = new TextBox
					{
						Name = ctrlName,
						TextAlign = HorizontalAlignment.Right,
						Text = Convert.ToString(tempArgSet.value)
					};
					lv.toolTip1.SetToolTip(tB, tempArgSet.TooltipText);
					tB.Validating += lv.OnValidateData;
					tB.TextChanged += lv.ValueChanged;
					editSpace.Controls.Add(tB);
				}
				else
				{
					tB =  editSpace.Controls[ctrlName] as TextBox ;
				}
				unitText = tempArgSet.units;
				}
			else if (arg is TAIntSet)
			{
				var tempArgSet = arg as TAIntSet;
				tempArgSet.TooltipText = createTipText(tempArgSet);
				if (!editSpace.Controls.ContainsKey(ctrlName))
				{
					tB = new TextBox
					{
						Name = ctrlName,
						TextAlign = HorizontalAlignment.Right,
						Text = Convert.ToString(tempArgSet.value)
					};
					lv.toolTip1.SetToolTip(tB, tempArgSet.TooltipText);
                    tB.Validating += lv.OnValidateData;
					tB.TextChanged += lv.ValueChanged;
					editSpace.Controls.Add(tB);
				}
				else
					tB = editSpace.Controls[ctrlName] as TextBox ;
				unitText = tempArgSet.units;
			}
			else if (arg is TAStringSet)
			{
				var tempArgSet = arg as TAStringSet;
				tempArgSet.TooltipText = createTipText(tempArgSet);
				if (!editSpace.Controls.ContainsKey(ctrlName))
				{
					tB = new TextBox
					{
						Name = ctrlName,
						Text = tempArgSet.value
					};
					lv.toolTip1.SetToolTip(tB, tempArgSet.TooltipText);
					tB.Validating += lv.OnValidateData;
					tB.TextChanged += lv.ValueChanged;
					editSpace.Controls.Add(tB);
				}
				else
					tB = editSpace.Controls[ctrlName] as TextBox;
			}
			else
			{
				return position;
			}
			if (tB != null)
			{
				tB.Visible = lv.TopItem == null || position.Y >= lv.TopItem.Bounds.Top;
				// The Tag is set to the argument object on every draw, so validation always writes
				// to the current segment's argument.
				tB.Tag = arg;
				// Width follows the text, at least 40 pixels.
				tB.Width = Math.Max(40, Helper.GetTextStringSize(tB, tB.Text).Width + 4);
				tB.Height = tB.Height - 2;
				tB.Location = new Point(position.X, position.Y);

				position = new Point(position.X + tB.Width + 4, position.Y);
				tB.Enabled = segIndex >= lv.getRunningSegmentIndex();
			}

			if (!string.IsNullOrEmpty(unitText) && tB != null)
			{
				// The unit label name is the box name with L_ for C_ plus "_UNIT". For example,
				// "C_2_3" gives "L_2_3_UNIT". String arguments have no unit label.
				string varName = tB.Name.Replace("C_", "L_") + "_UNIT";
				position = createUnitLabelForTextBox(position, segIndex, unitText, varName, labelBackColor, lv, editSpace);
			}
			return position;
		}

		private static string createTipText(object dataSet)
		{
			// Builds "min - max units" using the set's own precision. For example, an integer set
			// 0..100 in s gives "0 - 100 s", formatted by its precision. An unsupported type
			// throws.
			string retStr = "";
			if (dataSet is TAStringSet)                 // type string
			{
				var typedSet = dataSet as TAStringSet;
				// String sets use their min and max as character counts. Precision is forced to
				// "10.0", and equal min and max leave the tip empty.
				typedSet.precision = "10.0"; // for strings max = length, so precion -> 10
				if (typedSet.min != typedSet.max)
					retStr = string.Format(CultureInfo.CurrentCulture, "{0} - {1} {2}", TAIntSet.ToString(Convert.ToInt32(typedSet.min), typedSet.precision), TAIntSet.ToString(Convert.ToInt32(typedSet.max), typedSet.precision), typedSet.units);
			}
			else if (dataSet is TAIntSet)
			{
				var typedSet = dataSet as TAIntSet;
				retStr = string.Format(CultureInfo.CurrentCulture, "{0} - {1} {2}", TAIntSet.ToString(typedSet.min, typedSet.precision), TAIntSet.ToString(typedSet.max, typedSet.precision), typedSet.units);
			}
			else if (dataSet is TADoubleSet)
			{
				var typedSet = dataSet as TADoubleSet;
				retStr = string.Format(CultureInfo.CurrentCulture, "{0} - {1} {2}", TADoubleSet.ToString(typedSet.min, typedSet.precision), TADoubleSet.ToString(typedSet.max, typedSet.precision), typedSet.units);
			}
			else
				throw new NotImplementedException(string.Format(Resources.TAMethodHelper_createTipText_The_type__0__has_not_been_implemented, dataSet.GetType().Name));
			return retStr;
		}

		private static Point createUnitLabelForTextBox(Point position, int segIndex, string unitText, string varName, Color backColor, TAMethodEditListView lv, Control editSpace)
		{
			Label uLb;
			// Same reuse, visibility and enable rules as addLabelCtrlFromLblArray.
			if (!editSpace.Controls.ContainsKey(varName))
			{
				uLb = new Label
				{
					Name = varName,
					TextAlign = ContentAlignment.MiddleLeft,
					AutoSize = true
				};
				editSpace.Controls.Add(uLb);
			}
			else
				uLb = editSpace.Controls[varName] as Label;

			if (uLb != null)
			{
				uLb.Cursor = Cursors.IBeam;
				uLb.BackColor = backColor;
				uLb.Visible = lv.TopItem == null || position.Y >= lv.TopItem.Bounds.Top;
				uLb.Location = new Point(position.X, position.Y);
				uLb.Text = unitText;
				position = new Point(position.X + uLb.Width + 4, position.Y);
				uLb.Enabled = segIndex >= lv.getRunningSegmentIndex();
			}
			return position;
		}

		private static Point addCheckboxCtrlFromArgumentList(Point position, int segIndex, int i, object arg, Color backColor, TAMethodEditListView lv, Control editSpace)
		{
			string ctrlName = string.Format("C_{0}_{1}", segIndex, i);
			CheckBox chk;

			// Only TABoolSet arguments produce a checkbox. units must hold two ':'-separated
			// captions, such as "On:Off".
			var tempArgSet = arg as TABoolSet;
			if (tempArgSet == null)
			{
				return position;
			}

			if (!editSpace.Controls.ContainsKey(ctrlName))
			{
				chk = new CheckBox
				{
					Name = ctrlName,
					AutoSize = true,
					TextAlign = ContentAlignment.BottomLeft
				};
				string[] names = tempArgSet.units.Split(':');
				chk.Text = tempArgSet.value ? names[0] : names[1];
				chk.Checked = tempArgSet.value;

				chk.CheckedChanged += lv.OnCheckboxChecked;
				editSpace.Controls.Add(chk);
			}
			else
				chk = editSpace.Controls[ctrlName] as CheckBox;

			if (chk == null) return position;
			chk.BackColor = backColor;
			chk.Visible = lv.TopItem == null || position.Y >= lv.TopItem.Bounds.Top;
			chk.Tag = arg;
			chk.Location = position;
			// Width follows the caption plus 20 pixels for the box, at least 40 pixels.
			chk.Width = Math.Max(40, Helper.GetTextStringSize(chk, chk.Text).Width + 20);

			position = new Point(position.X + chk.Width + 4, position.Y);
			chk.Enabled = segIndex >= lv.getRunningSegmentIndex();
			return position;
		}

		private static Point addComboboxCtrlFromArgumentList(Point position, int segIndex, int i, object arg, InstStartupInfo startup, TAMethodEditListView lv,Control editSpace)
		{
			string ctrlName = string.Format("C_{0}_{1}", segIndex, i);
			ComboBox cB;

			var tempArgSet = arg as TAListSet<string>;
			if (tempArgSet == null)
			{
				return position;
			}

			// A new combo is sized to its widest item plus 25 pixels. A reused combo keeps its
			// current width.
			int initWidth = 0;
			if (!editSpace.Controls.ContainsKey(ctrlName))
			{
				cB = new ComboBox
				{
					Name = ctrlName,
					DropDownStyle = ComboBoxStyle.DropDownList
				};
				foreach (var item in tempArgSet.items)
				{
					var str = iiAccessor.GetInstString(item, startup);
					cB.Items.Add(str);
					var textSize = Helper.GetTextStringSize(cB, str);
					initWidth = Math.Max(initWidth, textSize.Width + 25);       // reserve  some extra space
				}
				if (tempArgSet.selections.Length != 0)
					cB.SelectedIndex = tempArgSet.selections[0];

				editSpace.Controls.Add(cB);
				cB.SelectedIndexChanged += lv.ValueChanged;
			}
			else
			{
				cB = editSpace.Controls[ctrlName] as ComboBox;
				if (cB == null) return position;
				initWidth = cB.Width;
			}

			cB.Visible = lv.TopItem == null || position.Y >= lv.TopItem.Bounds.Top;
			cB.Tag = arg;
			// The combo is placed one pixel higher than the row position.
			cB.Location = new Point(position.X, position.Y - 1);
			cB.Width = initWidth;

			position = new Point(position.X + cB.Width + 4, position.Y);
			cB.Enabled = segIndex >= lv.getRunningSegmentIndex();

			return position;
		}
		#endregion

		/// <summary>
		///     Update the display value in form accordding to the update to template segment
		/// </summary>
		/// <param name="pnlTest"></param>
		/// <param name="ctrlObjs"></param>
		/// <param name="accessor"></param>
		/// <param name="Segments"></param>
		internal static void UpdateSegmentValues(Control pnlTest, List<ControlObj> ctrlObjs, iiAccessor accessor, object Segments)
		{
			// Only pnlTest is refreshed. Each C_ control with a matching ControlObj takes its text
			// from the layout, then its typed tag value from or into the segment argument.
			try
			{
				if (pnlTest.Name != "pnlTest")
					return;

				foreach (Control ctrl in pnlTest.Controls)
				{
					if (!ctrl.Name.StartsWith("C_"))
						continue;

					ControlObj obj = GetAControlObject(ctrl.Name, accessor.CurrentMethod);
					if (obj == null)
					{
						continue;
					}

					if (ctrl is TextBox || ctrl is ComboBox)
					{
						ctrl.Text = obj.Text;
						if (ctrl.Tag != null)
						{
							if (ctrl.Tag is TADoubleSet)
							{
								var val = GetSegmentArgValue(ctrl, typeof(double), Segments);
								if (val != null)
									(ctrl.Tag as TADoubleSet).value = (double)val;
							}
							else if (ctrl.Tag is TAIntSet)
							{
								var val = GetSegmentArgValue(ctrl, typeof(int), Segments);
								if (val != null)
									(ctrl.Tag as TAIntSet).value = (int)val;
							}
							else if (ctrl.Tag is TAListSet<string>)
							{
								var val = GetSegmentArgValue(ctrl, typeof(int[]), Segments);
								if (val != null)
								{
									(ctrl.Tag as TAListSet<string>).selections = val as int[];
								}
							}
						}
					}
					else if (ctrl is CheckBox)
						(ctrl as CheckBox).Checked = obj.Checked;
				}
			}catch (Exception exc)
			{
				// Any failure stops the refresh loop and is reported without a dialog.
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1149, exc.Message, exc, false);

			}
		}

		internal static object GetSegmentArgValue(Control ctrl, Type retType, object segments)
		{
			object ret = null;
			try
			{
				// Works in two directions. Non-empty text is parsed and pushed into the segment
				// argument. Empty text is filled from the argument. The parsed or fetched value is
				// returned, or null when there is no argument.
				object arg = GetSegmentArgument(ctrl, segments);
				if (arg == null) return null;
				if (!string.IsNullOrEmpty(ctrl.Text))
				{
					if (ctrl.Tag is TADoubleSet)
					{
                        // Double text is parsed with the current culture. The segment argument is
                        // updated only when it is the same set type as the tag.
                        ret = Convert.ToDouble(ctrl.Text, CultureInfo.CurrentCulture);
						if (arg.GetType() == ctrl.Tag.GetType())
						{
							(arg as TADoubleSet).value = (double)ret;
						}
					}
					else if (ctrl.Tag is TAIntSet)
					{
						// Convert.ToInt32 uses the current culture. Both the control's tag and the
						// segment argument receive the value.
						ret = Convert.ToInt32(ctrl.Text);
						(ctrl.Tag as TAIntSet).value = (int)ret;
						if (arg.GetType() == ctrl.Tag.GetType())
						{
							var intSet = arg as TAIntSet;
							if (intSet != null)
							{
								intSet.value = (int)ret;
							}
						}
					}
					else if (ctrl.Tag is TAListSet<string> && (ctrl is ComboBox))
						ret = new int[] { (ctrl as ComboBox).SelectedIndex };
				}
				else
				{
					if (retType == typeof(double))
					{
						var number = arg as TADoubleSet;
						if (number != null)
						{
							ret = number.value;
							// With empty text, the segment's value is shown on the control.
							ctrl.Text = ret.ToString();
						}
					}
					else if (retType == typeof(int))
					{
						var variable = arg as TAIntSet;
						if (variable != null)
						{
							ret = variable.value;
						}
						if (ret != null)
						{
							ctrl.Text = ret.ToString();
						}
					}
					else if (retType == typeof(int[]))
					{
						var index = arg as TAListSet<string>;
						if (index != null)
						{
							ret = index.selections;
						}
						var retArr = ret as int[];
						// An empty combo selection is set from the segment's first stored
						// selection.
						if ((retArr != null) &&
							(ctrl is ComboBox && (ctrl as ComboBox).SelectedIndex == -1 && retArr.Length != 0))
							(ctrl as ComboBox).SelectedIndex = (ret as int[])[0];
					}
				}
			}
			catch (Exception exc)
			{
				// A parse failure is reported, shown in a message box, and focus returns to the
				// control. The returned value may then be null.
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1150, exc.Message, exc, false);
				TAMessageBox.Show(MainApp.App.MainForm, Resources.InputError, exc.Message, MessageBoxIcon.Hand);
				ctrl.Focus();
			}
			return (ret);
		}

		private static object GetSegmentArgument(Control ctrl, object segments)
		{
			object ret = null;
			if (ctrl.Name.StartsWith("C_"))
			{
				string[] ctrlNames = ctrl.Name.Split('_');      // C_segmentIndex_ArgIndex
				int segIndex;
				int argIndex;
				if (ctrlNames.Length == 3 && int.TryParse(ctrlNames[1], out segIndex) && int.TryParse(ctrlNames[2], out argIndex))
				{
					object segment = iiAccessor.CollectionGetItem(segments, segIndex);
					List<object> Args = iiAccessor.GetObjectField("Arguments", segment) as List<object>;
					ret = (Args != null && Args.Count > argIndex) ? Args[argIndex] : null;
				}
			}
			return ret;
		}


		#region Action AccessableDefaultAction Description Processing

		private static void OnCopyAboutComboSelection(Control ctrl, string cmdString)
		{
			// Expects "prefix|sourceA,sourceB;destination". For example,
			// "OnChange:AbortComboSelection|C_1_0,C_1_1;C_2_0" copies from C_1_0 when the combo
			// index is 0, otherwise from C_1_1, into C_2_0.
			var actions = cmdString.Split('|');
			var values = actions[1].Split(';');
			var destCtrlName = values[1];
			var destCtrl = ctrl.Parent.Controls[destCtrlName];
			var sources = values[0].Split(',');
			var cmb = ctrl as ComboBox;
			var srcCtrlName = ctrl.Parent.Controls[(((cmb != null) && (cmb.SelectedIndex == 0))
				? sources[0]
				: sources[1])];

			double number;
			// The source text is parsed with the current culture. The destination receives the
			// value only if it holds a double set, then it is validated. Unparsable text shows an
			// error box.
			if (double.TryParse(srcCtrlName.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
			{
				var objSet = destCtrl.Tag as TADoubleSet;
				if (objSet != null)
				{
					objSet.value = number;
					destCtrl.Text = objSet.ValueText;
					OnValidateData(destCtrl, new System.ComponentModel.CancelEventArgs());
				}
			}
			else
				TAMessageBox.Show(Resources.IncorrectDataFormat, Resources.ErrorTitle, MessageBoxIcon.Hand);
		}

		private static void OnCopyAbortCombo(Control ctrl, string cmdString)
		{
			// Parts after the first ':' are examined, and each part named AbortComboCopyTo lists
			// two target combos after its '|'.
			string[] array = cmdString.Split(':');
			for (int index = 1; index < array.Length; index++)
			{
				string strCommand = array[index].Split('|')[0];
				if (strCommand == "AbortComboCopyTo")
				{
					var cmb = ctrl as ComboBox;
					if (cmb != null)
					{
						// A combo with no selection but with items is set to its first item so
						// there is text to copy.
						if ((cmb.SelectedIndex == -1) && (cmb.Items.Count > 0))
						{
							cmb.SelectedIndex = 0;
						}
						string tempText = cmb.Text;
						var texts = tempText.Split(' ');
						// Text containing "(%" is turned into "wgt" plus the text inside the
						// parentheses, and its final character. For example, "A (%) B" gives
						// "wgt%" and "B". Other text is split on spaces, so "10 mg" gives "10" and
						// "mg".
						if (tempText.Contains("(%"))
						{
							texts = new string[2];
							int idx1 = tempText.IndexOf("(%", StringComparison.Ordinal);
							int idx2 = tempText.IndexOf(")", StringComparison.Ordinal);
							texts[0] = "wgt" + tempText.Substring(idx1 + 1, idx2 - idx1 - 1);
							texts[1] = tempText.Substring(tempText.Length - 1);
						}

						var ctrls = array[index].Split('|')[1].Split(',');
						var cmbCtrl = ctrl.Parent.Controls[ctrls[0]] as ComboBox;
						if (cmbCtrl != null)
						{
							cmbCtrl.Text = texts[0];
						}

						cmbCtrl = ctrl.Parent.Controls[ctrls[1]] as ComboBox;
						if (cmbCtrl != null)
						{
							cmbCtrl.Text = texts[1];
						}
					}
				}
			}
		}

		private static void OnCheckSetDisable(Control ctrl, string cmdString, out bool needModify)
		{
			needModify = false;
			// Parts after the first ':' name commands. For example,
			// "OnCheck:SetDisabled|C_1_0,C_1_1" disables both listed controls while the box is
			// checked and enables them when unchecked. SetEnabled does the reverse.
			string[] array = cmdString.Split(':');
			for (int index = 1; index < array.Length; index++)
			{
				string strCommand = array[index].Split('|')[0];
				if (strCommand == "SetDisabled" || strCommand == "SetEnabled")
				{
					var cB = ctrl as CheckBox;
					// A sender that is not a CheckBox always disables the listed controls.
					bool enabled = (cB != null) && (strCommand == "SetDisabled" ? !cB.Checked : cB.Checked);

					var ctrls = array[index].Split('|')[1].Split(',');
					foreach (var ctrl1 in ctrls)
					{
						ctrl.Parent.Controls[ctrl1].Enabled = enabled;
						var comboBox = ctrl.Parent.Controls[ctrl1] as ComboBox;
						// A combo that becomes enabled with no selection is set to its first item,
						// so it never holds an empty value.
						if ((enabled) && (comboBox != null) && (comboBox.SelectedIndex == -1) && (comboBox.Items.Count > 0))
						{
							comboBox.SelectedIndex = 0;
						}
					}
				}
				else if (strCommand == "DelSeg" || strCommand == "KeepSeg")
				{
					// DelSeg and KeepSeg only flag the change here. RemoveTemplateSegments does
					// the actual removal later.
					needModify = true;          // modify segments before run procedure
				}

			}
		}

		/// <summary>
		///     copy current obj's value to other objects, the otherobj should have same type of current obj
		/// </summary>
		/// <param name="ctrl"></param>
		/// <param name="cmd"></param>
		private static void OnCopyValueToControl(Control ctrl, string cmd)
		{
			// Expects "prefix|name1,name2". Only a double-set source is copied, and missing target
			// names are skipped.
			string values = cmd.Split('|')[1];
			string[] ctrlNames = values.Split(',');
			if (ctrl.Tag == null)
			{
				return;
			}
			var val = ctrl.Tag as TADoubleSet;
			if (val != null)
			{
				double number = val.value;

				foreach (string ctrlName in ctrlNames)
				{
					var ctrlToCopy = ctrl.Parent.Controls[ctrlName];
					if (ctrlToCopy != null)
					{
						var doubleSet = ctrlToCopy.Tag as TADoubleSet;
						if (doubleSet != null)
						{
							// A target's value is set only if it holds a double set, but its text
							// is always copied. It is then validated, which can run that target's
							// own embedded actions in turn.
							doubleSet.value = number;
						}

						ctrlToCopy.Text = ctrl.Text;
						OnValidateData(ctrlToCopy, new System.ComponentModel.CancelEventArgs());
					}
				}
			}
		}

		private static void CopyIf(Control ctrl, string cmd)
		{
			// copy to ... from ... if checkbox is checked "OnChange:CopyIf|chkToolSupplyInSampleArea;TempRef_Gas,SampleInitialGas;20ml/min - 10ml/min,20ml/min - 25ml/min";
			if (!string.IsNullOrEmpty(cmd) && cmd.Contains(":") && cmd.Contains("|") && cmd.Contains(";"))
			{
				// The parts after '|' are split on ';' in order: the checkbox name, the control to
				// copy from, then the "checked target,unchecked target" pair. All three markers
				// must be present or nothing happens.
				var act = cmd.Split('|')[1];
				var check = act.Split(';')[0];
				var chkBox = ctrl.Parent.Controls[check] as CheckBox;
				var copyFrom = act.Split(';')[1];
				var copyFromCtrl = ctrl.Parent.Controls[copyFrom];

				double number;
				// The source text is parsed with the current culture. A parse failure shows an
				// error box and copies nothing.
				if (!double.TryParse(copyFromCtrl.Text,
					NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowThousands | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.CurrentCulture, out number))
				{
					TAMessageBox.Show(Resources.IncorrectDataFormat, Resources.ErrorTitle, MessageBoxIcon.Hand);
					return;
				}

				var copyTo = act.Split(';')[2].Split(',');
				// The checkbox decides the target: the first name when checked, the second when
				// unchecked. Only a target holding a double set receives the value, and it is then
				// validated.
				var copyCtrl = chkBox.Checked ? copyTo[0] : copyTo[1];
				var ctrl1 = ctrl.Parent.Controls[copyCtrl];

				if (ctrl1 != null && ctrl1.Tag is TADoubleSet)
				{
					(ctrl1.Tag as TADoubleSet).value = number;
					ctrl1.Text = copyFromCtrl.Text;
					OnValidateData(ctrl1, new System.ComponentModel.CancelEventArgs());
				}
			}
		}

		private static void CalculateAmplitude(Control ctrl, string cmd)
		{
			// "OnChange:CalculateAmplitude|E_LFrequency,E_HFrequency;E_LAmplitude,E_HAmplitude
			if (!string.IsNullOrEmpty(cmd) &&
				(cmd.Contains(":") && cmd.Contains("|") && cmd.Contains(";")))
			{
				string values = cmd.Split('|')[1]; // E_LFrequency,E_HFrequency;E_LAmplitude,E_HAmplitude
				string[] ctrlNames1 = values.Split(';')[0].Split(',');
				string[] ctrlNames2 = values.Split(';')[1].Split(',');
				// The two frequency values are read from their sets, multiplied by 0.0026525, and
				// capped at 10. For example, 100 and 20 give 5.305, while 200 and 50 give 26.525,
				// which is capped to 10.
				var lFreCtrl = ctrl.Parent.Controls[ctrlNames1[0]].Tag as TADoubleSet;
				if (lFreCtrl != null)
				{
					double lFre = lFreCtrl.value;

					var hFreCtrl = ctrl.Parent.Controls[ctrlNames1[1]].Tag as TADoubleSet;
					if (hFreCtrl != null)
					{
						double hFre = hFreCtrl.value;

						double amplitudeVal =
							lFre * hFre * 0.0026525;

						var ampCtrl = ctrl.Parent.Controls[ctrlNames2[0]].Tag as TADoubleSet;
						if (ampCtrl != null)
						{
							ampCtrl.value = Math.Min(10, amplitudeVal);
						}
					}
				}

				// to display it in the related control
				string relatedCtrlName = ctrlNames1[0].Substring(0, ctrlNames1[0].Length - 1) + "0";
				var realateCtrl = ctrl.Parent.Controls[relatedCtrlName];
				if (realateCtrl != null)
				{
					var amplitude = ctrl.Parent.Controls[ctrlNames2[0]].Tag as TADoubleSet;
					if (amplitude != null)
					{
						realateCtrl.Text = amplitude.ValueF;
					}
				}
			}
			else
				throw new InvalidOperationException(Resources.TAMethodHelper_CalculateAmplitude_AccessibleDefaultActionDescription_function_for_calculated_amplitude_is_in_wrong_format);
		}

		private static void CalculateRepeateTimes(Control ctrl, string cmd)
		{
			// "CalculateRepeatTimes:C_RepeatTimes|C_5_3"
			if (!string.IsNullOrEmpty(cmd) && (cmd.Contains(":") && cmd.Contains("|")))
			{
				// For "CalculateRepeatTimes:C_RepeatTimes|C_5_3", the target is C_5_3.
				string values = cmd.Split(':')[1];
				string ctrlName = values.Split('|')[1];

				int timesValue;
				// The target receives the entered count minus one, so 5 becomes 4. This undoes the
				// +1 shown by PreProcessControlEmbeddedActions. Non-integer text leaves the target
				// unchanged.
				if (int.TryParse(ctrl.Text, out timesValue))
				{
					var retCtrl = ctrl.Parent.Controls[ctrlName].Tag as TAIntSet;
					if (retCtrl != null)
					{
						retCtrl.value = timesValue - 1;
					}
					ctrl.Parent.Controls[ctrlName].Text = (timesValue - 1).ToString(CultureInfo.InvariantCulture);
				}
			}
			else
				throw new InvalidOperationException(Resources.TAMethodHelper_CalculateRepeateTimes_AccessibleDefaultActionDescription_function_for_repeat_times_is_in_wrong_format);
		}

		#endregion
	}
}
