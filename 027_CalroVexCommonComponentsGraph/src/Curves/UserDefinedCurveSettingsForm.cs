/*
 * Builds a dialog in code that lists the names of the user-defined entries of the shared curve
 * settings handler. Row i of the list box is entry i of the handler, so the selected row index is
 * passed straight to GetUserDefinedSettings. Remove and Move to Top change the handler and then
 * rebuild the list from it. Close only ends the dialog with an OK result, and nothing is rolled
 * back.
 */
using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Dialog that manages the user-defined curve settings of the shared curve settings list:
    /// entries can be removed or moved to the top of the list.
    /// </summary>
    public class UserDefinedCurveSettingsForm : Form
    {
        private readonly CurveSettingsHandler _handler;
        private readonly ListBox _listBox;

        public UserDefinedCurveSettingsForm()
        {
            // Every change goes straight to this shared list, not to a copy held by the dialog.
            _handler = CurvesDisplaySettings.AutoCurveSettingsList;

            Text = Properties.Resources.UserDefinedCurveSettingsName;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 300);

            _listBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

            var removeButton = new Button { Text = "Remove", AutoSize = true };
            var moveToTopButton = new Button { Text = "Move to Top", AutoSize = true };
            var closeButton = new Button { Text = "Close", DialogResult = DialogResult.OK, AutoSize = true };
            removeButton.Click += RemoveButtonClick;
            moveToTopButton.Click += MoveToTopButtonClick;

            var buttonPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Right,
                FlowDirection = FlowDirection.TopDown,
                Width = 110
            };
            buttonPanel.Controls.Add(removeButton);
            buttonPanel.Controls.Add(moveToTopButton);
            buttonPanel.Controls.Add(closeButton);

            // WinForms docks the controls added later first, so the right-docked panel takes its
            // 110 pixels and the list fills the rest.
            Controls.Add(_listBox);
            Controls.Add(buttonPanel);
            // Enter and Escape both close the dialog with the OK result.
            AcceptButton = closeButton;
            CancelButton = closeButton;

            FillList();
        }

        private void FillList()
        {
            // Rebuilding from the handler keeps rows and entry indexes matched, but it drops the
            // selection.
            _listBox.Items.Clear();
            for (int i = 0; i < _handler.UserDefinedCount; i++)
            {
                _listBox.Items.Add(_handler.GetUserDefinedSettings(i).Name);
            }
        }

        /// <summary>
        /// With no row selected, SelectedIndex is -1, so this gives null and both buttons do
        /// nothing.
        /// </summary>
        private CurveSettingsStore SelectedSettings =>
            _listBox.SelectedIndex >= 0 ? _handler.GetUserDefinedSettings(_listBox.SelectedIndex) : null;

        private void RemoveButtonClick(object sender, EventArgs e)
        {
            var settings = SelectedSettings;
            if (settings != null)
            {
                _handler.RemoveUserDefinedEntry(settings);
                FillList();
            }
        }

        private void MoveToTopButtonClick(object sender, EventArgs e)
        {
            var settings = SelectedSettings;
            if (settings != null)
            {
                _handler.MoveUserDefinedEntryToTop(settings);
                FillList();
                // The rebuild cleared the selection, so the top row is selected again.
                _listBox.SelectedIndex = 0;
            }
        }
    }
}
