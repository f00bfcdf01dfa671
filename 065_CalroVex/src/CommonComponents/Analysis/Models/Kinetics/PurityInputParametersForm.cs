/*
 * Edits the molecular weight of the purity step behind a PurityModel through one text box. The
 * constructor finds the step and fills the box from it. When the box loses focus, its Validating
 * handler writes a positive entry back to the step, or refills the box from the step when the
 * entry is refused. With no PurityStep behind the model, the box stays empty and nothing is
 * changed.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    /// <summary>
    /// Input parameters form of the purity analysis: edits the molecular weight of its PurityStep.
    /// </summary>
    public class PurityInputParametersForm : UserControl, IAnalysisInputParametersForm
    {
        private readonly PurityStep _step;
        private readonly Label _molecularWeightLabel = new Label();
        private readonly TextBox _molecularWeightTextBox = new TextBox();

        public PurityInputParametersForm(PurityModel model)
        {
            // Null when the model is null or its step is not a PurityStep; RefreshContents and the
            // handler then do nothing.
            _step = model?.Step as PurityStep;

            _molecularWeightLabel.Text = "Molecular weight";
            _molecularWeightLabel.AutoSize = true;
            _molecularWeightLabel.Location = new System.Drawing.Point(3, 6);
            _molecularWeightTextBox.Location = new System.Drawing.Point(120, 3);
            _molecularWeightTextBox.Width = 100;
            _molecularWeightTextBox.Validating += MolecularWeightTextBox_Validating;
            Controls.Add(_molecularWeightLabel);
            Controls.Add(_molecularWeightTextBox);
            Height = 30;

            RefreshContents();
        }

        public void RefreshContents()
        {
            if (_step != null)
            {
                _molecularWeightTextBox.Text = _step.MolecularWeight.ToString(CultureInfo.CurrentCulture);
            }
        }

        private void MolecularWeightTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_step == null)
            {
                return;
            }
            double value;
            // The entry is read in the current culture, the same one RefreshContents writes with,
            // so the two round-trip. Zero and negative numbers are refused, as is any text that
            // does not parse. The event is never cancelled, so focus moves on either way.
            if (double.TryParse(_molecularWeightTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) && value > 0)
            {
                _step.MolecularWeight = value;
            }
            else
            {
                // An entry that is not a positive number is replaced by the step's current value.
                RefreshContents();
            }
        }
    }
}
