/*
 * Lists documents by display name and file name and preselects the given one. On activate, close
 * or OK it records the requested action and the selected documents, then closes with an OK result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.Utils;

namespace Trios.Dialogs
{
	public partial class WindowSelection : Form
	{
		public List<IAppDoc> SelectedDocuments => _selectedDocuments;
		public WindowSelectionAction Action => _action;

		private readonly List<IAppDoc> _selectedDocuments = new List<IAppDoc>();
		/// <summary>
		/// Keeps its default value while no button handler has run; cancelButton has no click
		/// handler here.
		/// </summary>
		private WindowSelectionAction _action;

		public WindowSelection(IEnumerable<IAppDoc> documents, IAppDoc selected)
		{
			InitializeComponent();

			foreach (var doc in documents)
			{
				var item = windows.Items.Add(doc.DisplayFileName());
				item.Tag = doc;
				item.SubItems.Add(doc.FileName);
				if (selected == doc)
				{
					item.Selected = true;
				}
			}
		}

		/// <summary>
		/// Rebuilds the list from the current selection each time, so an empty selection yields an
		/// empty list.
		/// </summary>
		private void Register(WindowSelectionAction action)
		{
			_action = action;
			_selectedDocuments.Clear();
			foreach (ListViewItem item in windows.SelectedItems)
			{
				_selectedDocuments.Add(item.Tag as IAppDoc);
			}
		}

		private void activate_Click(object sender, EventArgs e)
		{
			Register(WindowSelectionAction.Activate);
			DialogResult = DialogResult.OK;
			Close();
		}

		private void close_Click(object sender, EventArgs e)
		{
			Register(WindowSelectionAction.Close);
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// OK records Activate, the same as the activate button.
		/// </summary>
		private void ok_Click(object sender, EventArgs e)
		{
			Register(WindowSelectionAction.Activate);
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
