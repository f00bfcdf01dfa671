/*
 * Builds a fixed-size dialog entirely in code. The constructor fills the step list and caps the
 * harmonic spinner from the frequency lists. After the dialog closes, the caller reads MaxHarmonic
 * and the two suppress flags straight from the live controls. The three lists are matched by
 * index, and titles sets how many rows appear.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral.Properties;

namespace CalroVex.CommonComponents.RheologyGeneral.FTRheology
{
    /// <summary>
    /// Lists the steps to transform with their fundamental frequencies and asks for the highest
    /// harmonic to collect and which variables to suppress. The highest harmonic offered is the
    /// smallest Nyquist to fundamental ratio over the steps, so every step can supply it.
    /// </summary>
    public class TransformFTToOscillationForm : Form, IResultsLogAdditionalText
    {
        private readonly NumericUpDown _maxHarmonicUpDown = new NumericUpDown();
        private readonly CheckBox _suppressHarmonicCheckBox = new CheckBox();
        private readonly CheckBox _suppressModulusCheckBox = new CheckBox();

        public TransformFTToOscillationForm(List<string> titles, List<double> fundamentalFrequencies, List<double> nyquistFrequencies)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 260);
            Text = Resources.TransformationNameHarmonicOscillation;

            var stepList = new ListBox();
            stepList.SetBounds(12, 12, 336, 110);
            int highest = int.MaxValue;
            for (int i = 0; i < titles.Count; i++)
            {
                // When a frequency list is shorter than titles, NaN is used. The step is still
                // listed, but NaN fails the greater-than-zero test below, so that step does not
                // limit the harmonic.
                double fundamental = i < fundamentalFrequencies.Count ? fundamentalFrequencies[i] : double.NaN;
                double nyquist = i < nyquistFrequencies.Count ? nyquistFrequencies[i] : double.NaN;
                stepList.Items.Add(string.Format(CultureInfo.CurrentCulture, "{0} ({1:G4} Hz)", titles[i], fundamental));
                if (fundamental > 0.0 && nyquist > 0.0)
                {
                    // Example: with Nyquist 50 Hz and fundamental 1 Hz, the ratio is 50. A second
                    // step with Nyquist 50 Hz and fundamental 3 Hz gives 16.67, which floors to
                    // 16. The minimum, 16, becomes the cap.
                    highest = Math.Min(highest, (int)Math.Floor(nyquist / fundamental));
                }
            }
            // If no step had two positive frequencies, highest is still int.MaxValue. If a Nyquist
            // is below its fundamental, the ratio floors to 0. Either case falls back to 1, so
            // Maximum is never below Minimum.
            if (highest == int.MaxValue || highest < 1)
            {
                highest = 1;
            }

            var harmonicLabel = new Label { Text = "Maximum harmonic", AutoSize = true, Location = new Point(12, 135) };
            // Minimum and Maximum are set before Value because NumericUpDown throws when Value
            // lies outside its range. The default Maximum of 100 would reject a higher cap.
            _maxHarmonicUpDown.Minimum = 1;
            _maxHarmonicUpDown.Maximum = highest;
            _maxHarmonicUpDown.Value = highest;
            _maxHarmonicUpDown.SetBounds(228, 132, 120, 20);

            _suppressHarmonicCheckBox.Text = Resources.SuppressHarmonicVariables;
            _suppressHarmonicCheckBox.SetBounds(12, 162, 336, 22);
            _suppressModulusCheckBox.Text = Resources.SuppressModulusVariables;
            _suppressModulusCheckBox.SetBounds(12, 188, 336, 22);

            // These buttons close the dialog with their DialogResult, so no click handlers are
            // needed. Enter and Esc map to them through AcceptButton and CancelButton.
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 225) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 225) };
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.AddRange(new Control[] { stepList, harmonicLabel, _maxHarmonicUpDown, _suppressHarmonicCheckBox, _suppressModulusCheckBox, okButton, cancelButton });
        }

        public int MaxHarmonic
        {
            // The spinner keeps no decimal places and steps by 1, so the value converts to a whole
            // harmonic number from 1 to the cap.
            get { return (int)_maxHarmonicUpDown.Value; }
        }

        public bool SuppressHarmonicVariablesInFundamental
        {
            get { return _suppressHarmonicCheckBox.Checked; }
        }

        public bool SuppressModulusVariablesInHarmonics
        {
            get { return _suppressModulusCheckBox.Checked; }
        }

        public string AdditionalTextForResultsLog
        {
            // A missing resource string gives an empty log text rather than null.
            get { return Resources.AdditionalTextToOscillation ?? string.Empty; }
        }
    }
}
