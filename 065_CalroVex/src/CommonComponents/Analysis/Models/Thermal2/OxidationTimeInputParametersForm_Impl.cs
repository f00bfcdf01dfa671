using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// Partial impleentation of <see cref="OxidationTimeInputParametersForm"/> (see also the Designer partial class)
    /// </summary>
    public partial class OxidationTimeInputParametersForm 
        : UserControl, IAnalysisInputParametersForm
    {
        #region construction

        /// <summary>
        /// Create an instance of <see cref="OxidationTimeInputParametersForm"/>.  
        /// </summary>
        /// <param name="model"> The model for which this form is created.</param>
        public OxidationTimeInputParametersForm(OxidationTimeModel model)
        {
            // Attach needs the controls that InitializeComponent creates, so it must come after
            // it; a null model leaves the controls unfilled.
            InitializeComponent();
            Attach(model);
        }

        #endregion

        #region private members

        private OxidationTimeStep _step;
        private IVariableDisplay _timeVariable;
        private IVariableDisplay _thresholdVariable;
        private IVariablePreferences _preferences;
        /// <summary>
        /// Set to false while Attach fills the controls from the step, so the change and validating
        /// handlers do not write the step's own values back into it.
        /// </summary>
        private bool _writeChangesToStep = true;

        #endregion

        private void OxidationTimeInputParametersForm_Shown(object sender, EventArgs e)
        {
            // Puts the focus on the threshold box when the control is shown.
            ActiveControl = signalThresholdTextBox;
        }

        #region controls event handling
        /// <summary>
        /// Handler for the tangent drop box SelectedIndexChanged events
        /// </summary>
        /// <param name="sender">the control emitting the event.</param>
        /// <param name="e">Provides data for the event.</param>
        private void onsetTangentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_writeChangesToStep)
            {
                // Casting the index assumes the drop box items are in the same order as the
                // TangentType values; this box lists two items.
                _step.OnsetTangentType = (TangentType)onsetTangentComboBox.SelectedIndex;
            }
        }

        private void tansitionTangentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_writeChangesToStep)
            {
                // Same index-to-enum rule as the onset box; this box lists three items.
                _step.TransitionTangentType = (TangentType)transitionTangentComboBox.SelectedIndex;
            }
        }

        private void signalThresholdTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_writeChangesToStep)
            {
                double f;
                // Text that does not parse leaves the step unchanged and the event is not
                // cancelled, so the box keeps showing the invalid text.
                if (double.TryParse(signalThresholdTextBox.Text, out f))
                {
                    _step.SignalThreshold = f;
                }
            }
        }

        private void gasStartTimeTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_writeChangesToStep)
            {
                double t;
                NumberParseErrorCode errorCode;
                // The time is parsed first through the time variable and the user's preferences,
                // so text typed in the displayed units can be read.
                if (!((IVariableParse)_timeVariable).TryParse(gasStartTimeTextBox.Text,_preferences,new VariableOverride(),out t,out errorCode))
                {
                    // If that parse fails, a plain number is tried instead; if both fail, the
                    // step is left unchanged, as for the threshold box.
                    if (!double.TryParse(gasStartTimeTextBox.Text, out t))
                    {
                        return;
                    }
                }
                _step.OxidationGasStartTime = t;
            }
        }

        #endregion

        #region IAnalysisInputParametersForm implementations
        /// <summary>
        /// Attach the <see cref="AnalysisModel"/> for which this form is presently created,
        /// while making sure that any pending changes to the model are discarded (since changes are continuously made 
        /// to the model, if new changes are required use it).
        /// </summary>
        /// <param name="model">the model to attach.</param>
        public void Attach(OxidationTimeModel model)
        {
            if (model != null)
            {
                // The cast gives null if the model's step is another type, and then the controls
                // are not filled.
                _step = model.Step as OxidationTimeStep;
                _timeVariable = VariablesManager.Instance.FindVariable(model.AnalysedXVariable);
                _thresholdVariable = VariablesManager.Instance.FindVariable(model.AnalysedYVariable);
                _preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            }

            // Also reached from RefreshContents with a null model, which then fills the controls
            // again from the step and variables kept by an earlier Attach.
            if (_step != null)
            {
                // do never change the values in the step from hence, as this function is the 
                // one that will be called to change the analysis content.
                _writeChangesToStep = false;
                onsetTangentComboBox.SelectedIndex = (int)_step.OnsetTangentType;
                transitionTangentComboBox.SelectedIndex =(int)_step.TransitionTangentType;
                double t = _step.SignalThreshold;
                // The threshold is shown without unit conversion, matching the plain
                // double.TryParse used when reading it back.
                signalThresholdTextBox.Text = _thresholdVariable.FormatWithoutConvert(t, _preferences);
                labelThresholdUnits.Text = _thresholdVariable.GetCurrentUnits(_preferences);
                double g = _step.OxidationGasStartTime;
                // The gas start time is formatted with conversion, matching the variable-aware
                // parse used when reading it back.
                gasStartTimeTextBox.Text = _timeVariable.Format(g, _preferences);
                labelGasStartTimeUnits.Text = _timeVariable.GetCurrentUnits(_preferences);
                _writeChangesToStep = true;
            }
        }

        /// <summary>
        /// Request refresh of the content of the form. 
        /// </summary>
        public void RefreshContents()
        {
            // Null keeps the current step and variables and only reloads their values into the
            // controls.
            Attach(null);
        }

        #endregion
    }
}
