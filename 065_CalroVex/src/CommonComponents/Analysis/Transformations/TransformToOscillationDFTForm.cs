/*
 * Holds a single point count for the oscillation DFT, from 1 to 1000 with 10 preset. The caller
 * reads or presets NumberOfPoints, and the results log gets the count through
 * AdditionalTextForResultsLog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    /// <summary>
    /// Asks for the number of harmonics (points) the oscillation DFT transformation produces.
    /// </summary>
    public class TransformToOscillationDFTForm : Form, IResultsLogAdditionalText
    {
        private readonly NumericUpDown _numberOfPointsUpDown = new NumericUpDown();

        public TransformToOscillationDFTForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 90);

            var pointsLabel = new Label { Text = "Number of points", AutoSize = true, Location = new Point(12, 15) };
            _numberOfPointsUpDown.Minimum = 1;
            _numberOfPointsUpDown.Maximum = 1000;
            _numberOfPointsUpDown.Value = 10;
            _numberOfPointsUpDown.SetBounds(140, 12, 120, 20);

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(104, 55) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(185, 55) };
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.AddRange(new Control[] { pointsLabel, _numberOfPointsUpDown, okButton, cancelButton });
        }

        public int NumberOfPoints
        {
            get { return (int)_numberOfPointsUpDown.Value; }
            // NumericUpDown.Value throws for values outside Minimum..Maximum, so the setter clamps
            // the value first: 5000 becomes 1000 and 0 becomes 1.
            set { _numberOfPointsUpDown.Value = Math.Max(_numberOfPointsUpDown.Minimum, Math.Min(_numberOfPointsUpDown.Maximum, value)); }
        }

        public string AdditionalTextForResultsLog
        {
            // A missing resource string yields an empty log text instead of a format error.
            get { return String.Format(Resources.AdditionalTextToOscillationDFT ?? string.Empty, NumberOfPoints); }
        }
    }
}
