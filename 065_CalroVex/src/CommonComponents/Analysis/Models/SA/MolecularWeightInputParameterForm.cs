/*
 * Edits the molecular weight of a sorption analysis step through one text box. It accepts any
 * AnalysisModel but works only when the model's step derives from SaSorptionAnalysisStepBase. The
 * constructor fills the box from the step. When the box loses focus, its Validating handler writes
 * a positive entry back to the step, or refills the box from the step when the entry is refused.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models.SA
{
    /// <summary>
    /// Input parameters form of the sorption analyses: edits the molecular weight of the
    /// model's SaSorptionAnalysisStepBase step.
    /// </summary>
    public class MolecularWeightInputParameterForm : UserControl, IAnalysisInputParametersForm
    {
        private readonly SaSorptionAnalysisStepBase _step;
        private readonly Label _molecularWeightLabel = new Label();
        private readonly TextBox _molecularWeightTextBox = new TextBox();

        public MolecularWeightInputParameterForm(AnalysisModel model)
        {
            // Null when the model is null or its step has another type; the form then shows an
            // empty box and never writes to a step.
            _step = model?.Step as SaSorptionAnalysisStepBase;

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
            // The current culture is used here as in RefreshContents, so a shown value parses back
            // unchanged. Zero, negatives and unparsable text are refused. The event is not
            // cancelled, so the user can leave the box and sees the step's value again.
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
