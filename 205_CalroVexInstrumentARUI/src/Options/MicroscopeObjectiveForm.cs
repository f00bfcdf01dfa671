/*
 * A modal dialog that edits a microscope objective's name and calibration value, with OK and
 * Cancel buttons. The fields start from the objective's current values. OnOkClick writes back to
 * the same object that was passed in, so the caller reads the changes from that object and not
 * from the dialog. Cancel closes the dialog without writing anything.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Dialog that edits one microscope objective: its name and calibration value. The objective
    /// is changed in place when OK is pressed.
    /// </summary>
    internal class MicroscopeObjectiveForm : Form
    {
        /// <summary>
        /// The caller's own instance, changed in place by OnOkClick.
        /// </summary>
        private readonly MicroscopeObjective _objective;
        private readonly TextBox _nameTextBox;
        private readonly TextBox _calibrationTextBox;

        public MicroscopeObjectiveForm(MicroscopeObjective objective, bool isNew, IMicroscopeObjectives existingObjectives, IInstrumentAr instrument)
        {
            _objective = objective;
            Instrument = instrument;

            // isNew only changes the window title.
            Text = isNew ? "New Objective" : "Edit Objective";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 120);

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, Padding = new Padding(8) };
            layout.Controls.Add(new Label { Text = "Name", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            // A null name appears as an empty field. On OK it is saved as an empty string, not
            // null.
            _nameTextBox = new TextBox { Text = objective.Name ?? string.Empty, Dock = DockStyle.Fill };
            layout.Controls.Add(_nameTextBox, 1, 0);
            layout.Controls.Add(new Label { Text = "Calibration value", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            // The value is formatted in the current culture, the same culture OnOkClick uses to
            // parse it back.
            _calibrationTextBox = new TextBox { Text = objective.CalibrationValue.ToString(CultureInfo.CurrentCulture), Dock = DockStyle.Fill };
            layout.Controls.Add(_calibrationTextBox, 1, 1);

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            // Setting DialogResult closes the dialog as Cancel without running any code against
            // the objective.
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // OK has no DialogResult of its own. OnOkClick writes the values first and then sets
            // the result itself.
            var okButton = new Button { Text = "OK" };
            okButton.Click += OnOkClick;
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            layout.Controls.Add(buttons, 0, 2);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);

            // Enter triggers OK and Escape triggers Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// The instrument whose microscope the objective belongs to.
        /// </summary>
        public IInstrumentAr Instrument { get; private set; }

        /// <summary>
        /// The trimmed name is always saved, but the calibration value is saved only if it parses,
        /// and the dialog still closes as OK. In en-US, "2.5e-3" parses to 0.0025, while "abc" or
        /// "1,000" fails because NumberStyles.Float does not allow thousands separators, so the old
        /// calibration value stays.
        /// </summary>
        private void OnOkClick(object sender, EventArgs e)
        {
            _objective.Name = _nameTextBox.Text.Trim();
            double calibrationValue;
            if (double.TryParse(_calibrationTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out calibrationValue))
            {
                _objective.CalibrationValue = calibrationValue;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
