/*
 * Collects a start value, an end value, a point count, linear or logarithmic spacing and a shear
 * rate, each kept as text that the properties parse on demand. Validation runs when the form
 * closes with OK, so an OK close goes through only with values that pass those checks. The log
 * text reports the start, end, point count and shear rate.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    /// <summary>
    /// Asks for the time range, point count and spacing, and shear rate of the stress growth
    /// transformation.
    /// </summary>
    public class TransformToStressGrowthForm : Form, IResultsLogAdditionalText
    {
        /// <summary>
        /// The defaults pass validation at once: 1 to 100 in 50 logarithmic steps at a shear rate
        /// of 1.
        /// </summary>
        private readonly TextBox _startTextBox = new TextBox { Text = "1" };
        private readonly TextBox _endTextBox = new TextBox { Text = "100" };
        private readonly TextBox _pointsTextBox = new TextBox { Text = "50" };
        private readonly CheckBox _logCheckBox = new CheckBox { Text = "Logarithmic", Checked = true, AutoSize = true };
        private readonly TextBox _shearRateTextBox = new TextBox { Text = "1" };

        public TransformToStressGrowthForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 205);

            AddRow("Start", _startTextBox, 12);
            AddRow("End", _endTextBox, 40);
            AddRow("Number of points", _pointsTextBox, 68);
            _logCheckBox.Location = new Point(130, 96);
            Controls.Add(_logCheckBox);
            AddRow("Shear rate", _shearRateTextBox, 124);

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 168) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 168) };
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            FormClosing += TransformToStressGrowthForm_FormClosing;
        }

        private void AddRow(string text, TextBox textBox, int y)
        {
            Controls.Add(new Label { Text = text, AutoSize = true, Location = new Point(12, y + 3) });
            textBox.SetBounds(130, y, 150, 20);
            Controls.Add(textBox);
        }

        /// <summary>
        /// OK is refused while an entry is not a number, the end is not after the start, or fewer
        /// than two points are asked for.
        /// </summary>
        private void TransformToStressGrowthForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, or any other close that is not OK, skips validation.
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            // Logarithmic spacing also needs a positive start. For example, start 0 and end 100
            // with Logarithmic checked keeps the form open, and so does a point entry that fails
            // to parse and reads as 0.
            if (double.IsNaN(StartValue) || double.IsNaN(EndValue) || double.IsNaN(ShearRate) ||
                EndValue <= StartValue || NumberOfPoints < 2 || (IsLog && StartValue <= 0))
            {
                // Cancelling the close keeps the dialog open so the entries can be corrected.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Parses with the current culture, so the decimal separator follows the user's settings;
        /// anything that cannot be parsed becomes NaN, which the closing check rejects.
        /// </summary>
        private static double Parse(TextBox textBox)
        {
            double value;
            return double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : double.NaN;
        }

        public double StartValue => Parse(_startTextBox);

        public double EndValue => Parse(_endTextBox);

        public int NumberOfPoints
        {
            get
            {
                int value;
                // An empty or unparsable entry reads as 0, which is below the two-point minimum.
                return int.TryParse(_pointsTextBox.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value) ? value : 0;
            }
        }

        public bool IsLog => _logCheckBox.Checked;

        public double ShearRate => Parse(_shearRateTextBox);

        public string AdditionalTextForResultsLog
        {
            get { return String.Format(Resources.AdditionalTextToStressGrowth ?? string.Empty, StartValue, EndValue, NumberOfPoints, ShearRate); }
        }
    }
}
