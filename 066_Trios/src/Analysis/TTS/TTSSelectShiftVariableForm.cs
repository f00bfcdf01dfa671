/*
 * Dialog for choosing the shift variable from a list of names. The first name is preselected, so
 * OK starts enabled whenever the list has any entries. With an empty list, OK stays disabled and
 * Index stays -1.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Trios.Analysis.TTS
{
    /// <summary>Lets the user choose the variable the curves are shifted along.</summary>
    public class TTSSelectShiftVariableForm : Form
    {
        private readonly ListBox _listVariables;

        public TTSSelectShiftVariableForm(List<string> variables)
        {
            Text = "Select Shift Variable";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Width = 320;
            Height = 360;

            _listVariables = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            foreach (var variable in variables)
                _listVariables.Items.Add(variable);
            // Preselects the first variable; an empty list has nothing to select.
            if (_listVariables.Items.Count > 0)
                _listVariables.SelectedIndex = 0;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            Controls.Add(_listVariables);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Enabled = _listVariables.SelectedIndex >= 0;
            // Keeps OK enabled only while some variable is selected.
            _listVariables.SelectedIndexChanged += (s, e) => ok.Enabled = _listVariables.SelectedIndex >= 0;
        }

        /// <summary>The index of the chosen variable in the list given.</summary>
        public int Index => _listVariables.SelectedIndex;
    }
}
