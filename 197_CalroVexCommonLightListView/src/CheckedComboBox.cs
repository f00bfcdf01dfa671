/*
 * Edits a cell as a list of check boxes: Value reads the checked texts joined by ", " and is set
 * by splitting on commas. The edit ends through EditComplete when focus leaves the control or on
 * Tab, Return or Escape. The _completeEdit flag is cleared each time the editor becomes visible
 * and keeps the event to one raise per edit.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CalroVex.Common.LightListView
{
	/// <summary>
	/// In-place cell editor that shows a list of check boxes; its value is the checked items'
	/// texts joined by ", ".
	/// </summary>
	public class CheckedComboBox : CheckedListBox, IInplaceEditor
	{
		public event KeyEventHandler EditComplete;
		public event KeyEventHandler EditStart;

		/// <summary>
		/// Set once EditComplete has fired, so a key press followed by the loss of focus does not
		/// raise it twice.
		/// </summary>
		private bool _completeEdit = false;

		public CheckedComboBox()
		{
			CheckOnClick = true;
		}

		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown(e);
			// Marking these keys as input keys lets them reach OnKeyDown, which ends the edit.
			if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return)
				e.IsInputKey = true;
		}

		#region IInplaceEditor Members

		Size IInplaceEditor.Size
		{
			get { return Size; }
			// Grows the height to fit every item plus 4 pixels, and at least one row; with
			// ItemHeight 16 and 3 items, a requested 20 becomes 52.
			set { Size = new Size(value.Width, Math.Max(value.Height, ItemHeight * Math.Max(Items.Count, 1) + 4)); }
		}

		Point IInplaceEditor.Location
		{
			get { return Location; }
			set { Location = value; }
		}

		bool IInplaceEditor.Visible
		{
			get { return Visible; }
			set { Visible = value; }
		}

		public Control Control
		{
			get { return this; }
		}

		public bool UsesColumnTextFormat
		{
			get { return false; }
		}

		public object Value
		{
			get { return string.Join(", ", CheckedItems.Cast<object>().Select(x => x.ToString())); }
			set
			{
				// A null value clears every check, and names match exactly after trimming, so "a ,
				// b" checks items "a" and "b".
				var names = (value?.ToString() ?? string.Empty).Split(',').Select(x => x.Trim()).ToList();
				for (int i = 0; i < Items.Count; i++)
				{
					SetItemChecked(i, names.Contains(Items[i].ToString()));
				}
			}
		}

		public bool Initialized { get; set; }

		public bool CanEdit
		{
			get { return true; }
		}

		#endregion

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				Focus();
				_completeEdit = false;
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			// The edit ends only when focus leaves both the control and its children.
			if (!ContainsFocus)
			{
				base.OnLostFocus(e);
				if (EditComplete != null && !_completeEdit)
				{
					_completeEdit = true;
					EditComplete(this, null);
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return ||
				e.KeyCode == Keys.Escape)
			{
				if (EditComplete != null && !_completeEdit)
				{
					_completeEdit = true;
					EditComplete(this, e);
				}
			}
			else
			{
				base.OnKeyDown(e);
			}
		}
	}
}
