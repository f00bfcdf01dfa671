using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Trios.Dialogs
{
	/// <summary>
	/// Lists the names of a document window's views so the user can pick one to show; used when
	/// the tab strip has more views than it can show. SelectedItem is the picked view's index.
	/// </summary>
	public class MoreViewsForm : Form
	{
		private readonly ListBox _views = new ListBox();
		private readonly Button _ok = new Button();
		private readonly Button _cancel = new Button();

		/// <summary>
		/// The index of the selected view; the active view until the user picks another.
		/// </summary>
		public int SelectedItem { get; private set; }

		public MoreViewsForm(List<string> names, int active)
		{
			Text = "Views";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new System.Drawing.Size(300, 330);

			_views.SetBounds(12, 12, 276, 270);
			_views.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			if (names != null)
			{
				foreach (string name in names)
					_views.Items.Add(name);
			}
			if (active >= 0 && active < _views.Items.Count)
				_views.SelectedIndex = active;
			SelectedItem = active;
			_views.DoubleClick += (s, e) => Accept();

			_ok.Text = "OK";
			_ok.SetBounds(132, 294, 75, 23);
			_ok.Click += (s, e) => Accept();

			_cancel.Text = "Cancel";
			_cancel.DialogResult = DialogResult.Cancel;
			_cancel.SetBounds(213, 294, 75, 23);

			AcceptButton = _ok;
			CancelButton = _cancel;
			Controls.Add(_views);
			Controls.Add(_ok);
			Controls.Add(_cancel);
		}

		private void Accept()
		{
			if (_views.SelectedIndex < 0)
				return;
			SelectedItem = _views.SelectedIndex;
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
