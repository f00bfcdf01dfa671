using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// Oxidation Temperature Input Parameters form
    /// </summary>
    public partial class OxidationTemperatureInputParametersForm : UserControl, IAnalysisInputParametersForm
    {
        #region Data Members
        private OxidationTemperatureStep _step;
        // Keeps track of whether we update from the form or not.
        private bool _writeChangesToStep = true;
        #endregion
        #region Public Functions
        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="model">Model to use</param>
        public OxidationTemperatureInputParametersForm(OxidationTemperatureModel model)
        {
            this.InitializeComponent();

            this.Attach(model);
        }
        #endregion

        private void OxidationTemperatureInputParametersForm_Load(object sender, EventArgs e)
        {
        }

        private void OxidationTemperatureInputParametersForm_Shown(object sender, EventArgs e)
        {
            // Puts the caret in the threshold box, the field most often edited.
            this.ActiveControl = this.signalThresholdTextBox;
        }
        /// <summary>
        /// An event handler for when the onset tangent combo box changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onsetTangentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Combo indices are cast straight to TangentType, so item order in the resources must
            // match the enum order.
            if (this._writeChangesToStep)
                this._step.OnsetTangentType = (TangentType)this.onsetTangentComboBox.SelectedIndex;
        }
        /// <summary>
        /// An event handler for when the tansition tangent combo box changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tansitionTangentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._writeChangesToStep)
                this._step.TransitionTangentType = (TangentType)this.transitionTangentComboBox.SelectedIndex;
        }
        /// <summary>
        /// An event handler for when the signal noise level textbox changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void signalThresholdTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (this._writeChangesToStep && this.signalThresholdTextBox.Modified)
            {
                double value;
                // A failed parse keeps the focus in the box and stores nothing.
                if (!double.TryParse(this.signalThresholdTextBox.Text, out value))
                {
                    e.Cancel = true;
                    return;
                }
                this._step.SignalThreshold = value;
            }
        }
        #region IAnalysisInputParamsForm
        /// <summary>
        /// Attach the given model to this form.
        /// </summary>
        /// <param name="model"></param>
        public void Attach(OxidationTemperatureModel model)
        {
            if (model != null)
            {
                // A null model keeps the step already held, which lets RefreshContents reload from
                // it.
                this._step = model.Step as OxidationTemperatureStep;
            }

            if (this._step != null)
            {
                // The combo and text assignments below raise change events that must not write
                // back.
                this._writeChangesToStep = false; // don't write back while filling in the controls
                this.onsetTangentComboBox.SelectedIndex = (int)this._step.OnsetTangentType;
                this.transitionTangentComboBox.SelectedIndex = (int)this._step.TransitionTangentType;
                double value = _step.SignalThreshold;
                // Truncates to three decimals toward zero for display; for example 0.12389 shows
                // as 0.123 and -0.12389 as -0.123.
                this.signalThresholdTextBox.Text = (((int)(value * 1000))/1000.0).ToString();
                this._writeChangesToStep = true;
            }
        }
        /// <summary>
        /// Refresh the contents.
        /// </summary>
        public void RefreshContents()
        {
            // Re-read the values from the current step
            this.Attach(null);
        }
        #endregion
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed;
        /// otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
