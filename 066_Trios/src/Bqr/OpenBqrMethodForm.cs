/*
 * Modal picker over a multi-select list of method file names. OK is enabled only while at least
 * one name is selected, and a double-click on a selection accepts at once. After the form closes,
 * the caller reads SelectedFileNames, a list snapshot of the selection in list order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Trios.Bqr
{
    /// <summary>
    /// Lets the user pick one or more of the available BQR method files to open.
    /// </summary>
    public class OpenBqrMethodForm : Form
    {
        private readonly ListBox _listFiles;
        private readonly Button _buttonOk;
        private readonly Button _buttonCancel;

        public OpenBqrMethodForm(IEnumerable<string> availables)
        {
            Text = "Open BQR Method";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Width = 420;
            Height = 360;

            _listFiles = new ListBox
            {
                Dock = DockStyle.Fill,
                SelectionMode = SelectionMode.MultiExtended,
                IntegralHeight = false
            };
            // A null list of names gives an empty list box instead of an exception.
            foreach (var name in availables ?? Enumerable.Empty<string>())
                _listFiles.Items.Add(name);
            // The handler reads _buttonOk when the selection changes, after the constructor has
            // assigned it below. Clearing the selection disables OK again.
            _listFiles.SelectedIndexChanged += (s, e) => _buttonOk.Enabled = _listFiles.SelectedItems.Count > 0;
            _listFiles.DoubleClick += (s, e) =>
            {
                if (_listFiles.SelectedItems.Count > 0)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };

            // Starts disabled because nothing is selected yet; its DialogResult closes the modal
            // form with OK.
            _buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };
            _buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

            var buttons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                FlowDirection = FlowDirection.RightToLeft,
                AutoSize = true
            };
            // With right-to-left flow the first control added sits at the right edge, so Cancel
            // ends up to the right of OK.
            buttons.Controls.Add(_buttonCancel);
            buttons.Controls.Add(_buttonOk);

            // The list is added before the bottom panel, so the panel is docked first and the
            // filling list takes the space left above it.
            Controls.Add(_listFiles);
            Controls.Add(buttons);
            AcceptButton = _buttonOk;
            CancelButton = _buttonCancel;
        }

        /// <summary>The file names selected when the form closed, in list order.</summary>
        public IEnumerable<string> SelectedFileNames => _listFiles.SelectedItems.Cast<string>().ToList();
    }
}
