/*
 * Edits the conversion percentage of the step behind a ModulusConversionModel through one text
 * box. The constructor finds the step and fills the box from it. When the box loses focus, its
 * Validating handler writes an entry from 0 to 100 back to the step, or refills the box from the
 * step when the entry is refused. With no ModulusConversionStep behind the model, the box stays
 * empty and nothing is changed.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    /// <summary>
    /// Input parameters form of the modulus conversion analysis: edits the conversion percentage
    /// of its ModulusConversionStep.
    /// </summary>
    public class ModulusConversionInputParametersForm : UserControl, IAnalysisInputParametersForm
    {
        private readonly ModulusConversionStep _step;
        private readonly Label _percentageLabel = new Label();
        private readonly TextBox _percentageTextBox = new TextBox();

        public ModulusConversionInputParametersForm(ModulusConversionModel model)
        {
            // Null when the model is null or its step is not a ModulusConversionStep;
            // RefreshContents and the handler then do nothing.
            _step = model?.Step as ModulusConversionStep;

            _percentageLabel.Text = "Conversion [%]";
            _percentageLabel.AutoSize = true;
            _percentageLabel.Location = new System.Drawing.Point(3, 6);
            _percentageTextBox.Location = new System.Drawing.Point(120, 3);
            _percentageTextBox.Width = 100;
            _percentageTextBox.Validating += PercentageTextBox_Validating;
            Controls.Add(_percentageLabel);
            Controls.Add(_percentageTextBox);
            Height = 30;

            RefreshContents();
        }

        public void RefreshContents()
        {
            if (_step != null)
            {
                _percentageTextBox.Text = _step.ConversionPercentage.ToString(CultureInfo.CurrentCulture);
            }
        }

        private void PercentageTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_step == null)
            {
                return;
            }
            double value;
            // Both bounds are inclusive, so 0 and 100 are kept and 100.5 is refused. The text is
            // parsed in the current culture, matching RefreshContents.
            if (double.TryParse(_percentageTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) && value >= 0 && value <= 100)
            {
                _step.ConversionPercentage = value;
            }
            else
            {
                // An entry outside 0 to 100 is replaced by the step's current value.
                RefreshContents();
            }
        }
    }
}
