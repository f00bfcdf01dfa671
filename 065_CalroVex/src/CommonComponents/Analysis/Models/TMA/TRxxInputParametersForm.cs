/*
 * User control that edits three deviation thresholds of a TRxxStep. Each threshold has a check box
 * that turns it on and enables its percentage text box. Attach copies the step's values into the
 * controls. Pressing Enter, leaving a text box or toggling a check box writes all six controls
 * back through ReadFromForm.
 */
namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    using System.Windows.Forms;

    public partial class TRxxInputParametersForm : UserControl, IAnalysisInputParametersForm
    {
        private TRxxStep _step;
        private bool _writeChangesToStep = true;

        public TRxxInputParametersForm(TRxxModel model)
        {
            InitializeComponent();
            Attach(model);
        }

        public void Attach(TRxxModel model)
        {
            if (model != null)
            {
                _step = model.Step as TRxxStep;
            }
            if (_step != null)
            {
                // Setting Checked below raises CheckedChanged. The false flag stops that handler
                // from writing a half-loaded form into the step, so the enabled states are updated
                // explicitly before the flag is restored.
                _writeChangesToStep = false;
                textBoxDeviationPercentage1.Text = _step.DeviationThresholdPercentage1.ToString();
                textBoxDeviationPercentage2.Text = _step.DeviationThresholdPercentage2.ToString();
                textBoxDeviationPercentage3.Text = _step.DeviationThresholdPercentage3.ToString();
                checkBoxDeviation1.Checked = _step.Deviation1Active;
                checkBoxDeviation2.Checked = _step.Deviation2Active;
                checkBoxDeviation3.Checked = _step.Deviation3Active;
                UpdateTextBoxEnabledState();
                _writeChangesToStep = true;
            }
        }

        /// <summary>
        /// Writes every check box and text box at once, whichever control triggered the call. Text
        /// that is not an integer leaves that threshold as it was, and disabled boxes are still
        /// read.
        /// </summary>
        private void ReadFromForm()
        {
            // Read CheckBoxes
            _step.Deviation1Active = checkBoxDeviation1.Checked;
            _step.Deviation2Active = checkBoxDeviation2.Checked;
            _step.Deviation3Active = checkBoxDeviation3.Checked;

            // Read TextBoxes values
            int percent;
            if (int.TryParse(textBoxDeviationPercentage1.Text, out percent))
            {
                _step.DeviationThresholdPercentage1 = percent;
            }
            if (int.TryParse(textBoxDeviationPercentage2.Text, out percent))
            {
                _step.DeviationThresholdPercentage2 = percent;
            }
            if (int.TryParse(textBoxDeviationPercentage3.Text, out percent))
            {
                _step.DeviationThresholdPercentage3 = percent;
            }
        }

        private void UpdateTextBoxEnabledState()
        {
            textBoxDeviationPercentage1.Enabled = checkBoxDeviation1.Checked;
            textBoxDeviationPercentage2.Enabled = checkBoxDeviation2.Checked;
            textBoxDeviationPercentage3.Enabled = checkBoxDeviation3.Checked;
        }

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (_writeChangesToStep && e.KeyChar == '\r')
            {
                ReadFromForm();
            }
        }

        private void textBox_Leave(object sender, System.EventArgs e)
        {
            if (_writeChangesToStep)
            {
                ReadFromForm();
            }
        }

        private void checkBoxDeviation_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_writeChangesToStep)
            {
                ReadFromForm();
                // The enabled states follow the check states only after those states have been
                // written to the step.
                UpdateTextBoxEnabledState();
            }
        }

        public void RefreshContents()
        {
            // Null keeps the current step and reloads every control from it.
            Attach(null);
        }
    }
}
