/*
 * Dialog for choosing the reference curve from a list of temperature strings. The caller's index
 * is preselected only when it lies inside the list; otherwise nothing is selected. OK is enabled
 * only while an item is selected, and Index is read back after the dialog closes.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Trios.Analysis.TTS
{
    /// <summary>Lets the user choose the reference curve by its temperature.</summary>
    public class TTSSelectReferenceForm : Form
    {
        private readonly ListBox _listTemperatures;

        public TTSSelectReferenceForm(List<string> temperatures, int selectedIndex)
        {
            Text = "Select Reference Curve";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Width = 320;
            Height = 360;

            _listTemperatures = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            foreach (var temperature in temperatures)
                _listTemperatures.Items.Add(temperature);
            // An out-of-range index, such as -1 or the list length, leaves the list unselected and
            // OK disabled.
            if (selectedIndex >= 0 && selectedIndex < _listTemperatures.Items.Count)
                _listTemperatures.SelectedIndex = selectedIndex;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            // The list is added first, so it fills the space left by the buttons docked at the
            // bottom.
            Controls.Add(_listTemperatures);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Enabled = _listTemperatures.SelectedIndex >= 0;
            _listTemperatures.SelectedIndexChanged += (s, e) => ok.Enabled = _listTemperatures.SelectedIndex >= 0;
        }

        /// <summary>The index of the chosen temperature in the list given.</summary>
        public int Index => _listTemperatures.SelectedIndex;
    }
}
