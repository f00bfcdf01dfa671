/*
 * Shows the analysis library's setups sorted by name, with the selected setup's notes read-only
 * beneath and a Delete button. FillList reloads the list from AnalysisLibraryManager, and
 * ShowSelected keeps the notes and the button in step with the selection. After a confirmed
 * delete, the list is rebuilt from the manager.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;

namespace Trios.Analysis
{
    /// <summary>
    /// Lists the analysis library's setups with their notes; the selected setup may be deleted.
    /// </summary>
    internal class AnalysisLibraryManageForm : Form
    {
        private readonly ListBox _modelsListBox = new ListBox();
        private readonly TextBox _notesTextBox = new TextBox();
        private readonly Button _deleteButton = new Button();

        public AnalysisLibraryManageForm()
        {
            Text = "Analysis Library";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 300);

            _modelsListBox.SetBounds(12, 12, 396, 160);
            // Each selection change refreshes the notes and the Delete button's enabled state.
            _modelsListBox.SelectedIndexChanged += (sender, e) => ShowSelected();
            _notesTextBox.Multiline = true;
            _notesTextBox.ReadOnly = true;
            _notesTextBox.ScrollBars = ScrollBars.Vertical;
            _notesTextBox.SetBounds(12, 180, 396, 76);
            _deleteButton.Text = "Delete";
            _deleteButton.SetBounds(12, 266, 75, 23);
            _deleteButton.Click += DeleteButton_Click;
            // Close is both the accept and the cancel button, so Enter and Esc both close the form
            // with OK.
            var close = new Button { Text = "Close", DialogResult = DialogResult.OK };
            close.SetBounds(333, 266, 75, 23);
            AcceptButton = close;
            CancelButton = close;

            Controls.AddRange(new Control[] { _modelsListBox, _notesTextBox, _deleteButton, close });
            FillList();
        }

        private void FillList()
        {
            _modelsListBox.Items.Clear();
            foreach (AnalysisLibraryModel model in AnalysisLibraryManager.Instance.Models.OrderBy(m => m.Name))
            {
                _modelsListBox.Items.Add(new ModelItem(model));
            }
            // Selecting the first entry shows its notes straight away.
            if (_modelsListBox.Items.Count > 0)
            {
                _modelsListBox.SelectedIndex = 0;
            }
            // Called even when the list is empty, where no selection event would clear the notes
            // and disable Delete.
            ShowSelected();
        }

        private void ShowSelected()
        {
            ModelItem item = _modelsListBox.SelectedItem as ModelItem;
            _notesTextBox.Text = item != null ? item.Model.Notes : string.Empty;
            _deleteButton.Enabled = item != null;
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            ModelItem item = _modelsListBox.SelectedItem as ModelItem;
            if (item != null &&
                MessageBox.Show(this, "Delete " + item.Model.Name + "?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Deletes by name, then rebuilds the list so that it matches the library after the
                // removal.
                AnalysisLibraryManager.Instance.Delete(item.Model.Name);
                FillList();
            }
        }

        /// <summary>
        /// Wraps a library model so the list box shows its name through ToString while the model
        /// stays at hand for the notes and for deletion.
        /// </summary>
        private class ModelItem
        {
            public ModelItem(AnalysisLibraryModel model)
            {
                Model = model;
            }

            public AnalysisLibraryModel Model { get; }

            public override string ToString() => Model.Name;
        }
    }
}
