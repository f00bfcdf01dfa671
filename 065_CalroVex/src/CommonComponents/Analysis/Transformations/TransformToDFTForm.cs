/*
 * Fills two drop-down lists with the variables of a zone's matrix, preselects the given y variable
 * in the first, and offers a point count and two output options. Both lists share the same
 * VariableItem objects, whose ToString supplies the text shown. The read-only properties turn the
 * selections back into variable ids, with Guid.Empty meaning none.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    /// <summary>
    /// Asks for the two variables of a step to transform with the DFT, the number of points, and
    /// which outputs (vectors, magnitude and phase) to create.
    /// </summary>
    public class TransformToDFTForm : Form
    {
        /// <summary>
        /// Pairs a variable id with its display name; the combo boxes show ToString, so Text is
        /// what the user sees.
        /// </summary>
        private sealed class VariableItem
        {
            public Guid Id;
            public string Text;
            public override string ToString() => Text;
        }

        private readonly ComboBox _variable1ComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _variable2ComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// The point count is limited to 1 through 100000 and starts at 10.
        /// </summary>
        private readonly NumericUpDown _numberOfPointsUpDown = new NumericUpDown { Minimum = 1, Maximum = 100000, Value = 10 };
        private readonly CheckBox _vectorsCheckBox = new CheckBox { Text = "Create vectors", AutoSize = true, Checked = true };
        private readonly CheckBox _magnitudeAndPhaseCheckBox = new CheckBox { Text = "Create magnitude and phase", AutoSize = true, Checked = true };

        public TransformToDFTForm(IResultsZone zone, Guid yVariable)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 215);

            // The second variable may be left empty, so its list starts with an empty entry.
            _variable2ComboBox.Items.Add(new VariableItem { Id = Guid.Empty, Text = string.Empty });
            // A null zone or a null matrix gives an empty variable list, which leaves the first
            // list with no selection.
            List<Guid> variables = zone?.Matrix?.GetVariables() ?? new List<Guid>();
            foreach (Guid id in variables)
            {
                Variable variable = VariablesManager.Instance.FindVariable(id);
                // A variable that VariablesManager does not know is shown by its id string instead
                // of a name.
                var item = new VariableItem { Id = id, Text = variable != null ? variable.Name : id.ToString() };
                _variable1ComboBox.Items.Add(item);
                _variable2ComboBox.Items.Add(item);
                if (id == yVariable)
                {
                    _variable1ComboBox.SelectedItem = item;
                }
            }
            // When yVariable is not among the matrix variables, the first variable is selected
            // instead.
            if (_variable1ComboBox.SelectedIndex < 0 && _variable1ComboBox.Items.Count > 0)
            {
                _variable1ComboBox.SelectedIndex = 0;
            }
            // The second list starts on its empty entry, so Variable2 is Guid.Empty until the user
            // picks a variable.
            _variable2ComboBox.SelectedIndex = 0;

            AddRow("Variable 1", _variable1ComboBox, 12);
            AddRow("Variable 2", _variable2ComboBox, 42);
            AddRow("Number of points", _numberOfPointsUpDown, 72);
            _vectorsCheckBox.Location = new Point(130, 102);
            _magnitudeAndPhaseCheckBox.Location = new Point(130, 127);

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(172, 178) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 178) };
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.AddRange(new Control[] { _vectorsCheckBox, _magnitudeAndPhaseCheckBox, okButton, cancelButton });
        }

        /// <summary>
        /// Places a label and its control on one row at height y; the label sits 3 pixels lower so
        /// that it lines up with the control's text.
        /// </summary>
        private void AddRow(string text, Control control, int y)
        {
            Controls.Add(new Label { Text = text, AutoSize = true, Location = new Point(12, y + 3) });
            control.SetBounds(130, y, 195, 20);
            Controls.Add(control);
        }

        public int NumberOfPoints => (int)_numberOfPointsUpDown.Value;

        /// <summary>
        /// Guid.Empty when nothing is selected, which happens only when the zone has no variables.
        /// </summary>
        public Guid Variable1 => (_variable1ComboBox.SelectedItem as VariableItem)?.Id ?? Guid.Empty;

        public Guid Variable2 => (_variable2ComboBox.SelectedItem as VariableItem)?.Id ?? Guid.Empty;

        public bool CreateVectors => _vectorsCheckBox.Checked;

        public bool CreateMagnitudeAndPhase => _magnitudeAndPhaseCheckBox.Checked;
    }
}
