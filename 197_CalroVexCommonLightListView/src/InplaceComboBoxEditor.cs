/*
 * A combo box used as an in-place cell editor. When it becomes visible it takes focus, puts the
 * caret after the text and clears _completeEdit. Tab, Return, Escape, or focus moving outside the
 * control then raise EditComplete. Because the flag stays set until the editor is shown again,
 * EditComplete fires at most once per showing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CalroVex.Common.LightListView
{
	public class InplaceComboBoxEditor : ComboBox, IInplaceEditor
	{
		public event KeyEventHandler EditComplete;
		public event KeyEventHandler EditStart;

		private bool _completeEdit = false;

		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown(e);
			// Marking Escape and Return as input keys stops dialog key handling from consuming
			// them, so they reach OnKeyDown.
			if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return)
				e.IsInputKey = true;
		}

		#region IInplaceEditor Members

		Size IInplaceEditor.Size {
			get { return Size; } 
			set { Size = value; }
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
			get { return true; }
		}

		public object Value
		{
			get { return Text; }
			// Reads always return the text, while writes call ToString, so assigning null throws.
			set { Text = value.ToString();}
		}

		public bool Initialized { get; set; }

		public bool CanEdit
		{
			get { return true;}
		}

		public bool OpenDropOnVisible { get; set; }
		#endregion

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if(Visible)
			{
				Select(Text.Length, Text.Length);
				Focus();
				_completeEdit = false;
			}
		}

        protected override void OnLostFocus(EventArgs e)
        {
            // ContainsFocus stays true while focus is on a child control, so that move does not
            // end the edit.
            if (!ContainsFocus)
            {
                base.OnLostFocus(e);
                if (EditComplete != null && !_completeEdit)
                {
                    _completeEdit = true;
                    // Focus loss passes null arguments, so handlers cannot tell whether a key
                    // ended the edit.
                    EditComplete(this, null);
                }
            }
        }

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// These keys skip base handling even when EditComplete has already fired, so the combo
			// box never acts on them.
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
