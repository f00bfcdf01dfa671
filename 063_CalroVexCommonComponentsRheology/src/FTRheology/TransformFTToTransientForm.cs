/*
 * Builds a fixed-size dialog in code with one spinner for the number of points. The spinner ranges
 * from 1 to 100000 and defaults to 100. The caller may preset NumberOfPoints before showing the
 * dialog and reads it back after it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral.Properties;

namespace CalroVex.CommonComponents.RheologyGeneral.FTRheology
{
    /// <summary>
    /// Asks for the number of points the FT to transient transformation produces.
    /// </summary>
    public class TransformFTToTransientForm : Form, IResultsLogAdditionalText
    {
        private readonly NumericUpDown _numberOfPointsUpDown = new NumericUpDown();

        public TransformFTToTransientForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 90);
            Text = Resources.TransformationNameHarmonicTransient;

            var pointsLabel = new Label { Text = "Number of points", AutoSize = true, Location = new Point(12, 15) };
            // The range is set before the default value because NumericUpDown throws when Value
            // lies outside Minimum to Maximum.
            _numberOfPointsUpDown.Minimum = 1;
            _numberOfPointsUpDown.Maximum = 100000;
            _numberOfPointsUpDown.Value = 100;
            _numberOfPointsUpDown.SetBounds(140, 12, 120, 20);

            // These buttons close the dialog with their DialogResult, so no click handlers are
            // needed.
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(104, 55) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(185, 55) };
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.AddRange(new Control[] { pointsLabel, _numberOfPointsUpDown, okButton, cancelButton });
        }

        public decimal NumberOfPoints
        {
            get { return _numberOfPointsUpDown.Value; }
            // Clamps into the spinner's range instead of letting NumericUpDown throw. For example,
            // 0 becomes 1 and 250000 becomes 100000.
            set { _numberOfPointsUpDown.Value = Math.Max(_numberOfPointsUpDown.Minimum, Math.Min(_numberOfPointsUpDown.Maximum, value)); }
        }

        public string AdditionalTextForResultsLog
        {
            // A missing resource string gives an empty log text rather than null.
            get { return Resources.AdditionalTextToTransient ?? string.Empty; }
        }
    }
}
