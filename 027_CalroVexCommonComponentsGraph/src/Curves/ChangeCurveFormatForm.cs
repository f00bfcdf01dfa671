/*
 * Lets the user edit curve display settings in a property grid bound to a copy, with OK and Cancel
 * buttons in a strip along the bottom. Only OK, or Enter through AcceptButton, pushes the copy
 * into the original settings through ApplyChanges. Cancel, Esc or closing the window leaves the
 * original settings as they were.
 */
using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Dialog that changes the curve format of a graph. It edits a detached working copy of the
    /// curves display settings and applies it to the graph's settings when the user presses OK.
    /// </summary>
    public class ChangeCurveFormatForm : Form
    {
        private readonly CurvesDisplaySettings _settings;
        private readonly CurvesDisplaySettings _workingCopy;

        public ChangeCurveFormatForm(CurvesDisplaySettings settings, MainGraph mainGraph)
        {
            _settings = settings;
            _workingCopy = new CurvesDisplaySettings(settings);

            Text = "Change Curve Format";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(480, 520);

            var propertyGrid = new PropertyGrid
            {
                Dock = DockStyle.Fill,
                ToolbarVisible = false,
                SelectedObject = _workingCopy
            };

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            okButton.Click += OkButtonClick;

            var buttonPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                FlowDirection = FlowDirection.RightToLeft,
                Height = 36
            };
            // With a right-to-left flow, the first control added sits rightmost, so Cancel ends up
            // on the right and OK to its left.
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(okButton);

            // WinForms docks controls in reverse order of the collection, so the panel, added
            // last, takes the bottom strip first and the grid fills what is left. If the order
            // were swapped, the grid would fill the whole form and cover the panel.
            Controls.Add(propertyGrid);
            Controls.Add(buttonPanel);
            // Enter clicks OK, so OkButtonClick runs; Esc clicks Cancel, which has no handler and
            // only closes the form.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            _settings.ApplyChanges(_workingCopy);
        }
    }
}
