/*
 * User control that edits a MonotonicModulusWithOffsetYieldStep's modulus type and offset strain.
 * The offset strain is shown formatted through the extensional strain variable with the app's
 * variable preferences. Attach loads both controls from the step with write-back off; after that,
 * changing the combo box sets the modulus type and leaving the text box sets the offset strain.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.Common.Analysis.Models.LS1
{
	public partial class MonotonicModulusWithOffsetYieldInputParametersForm : UserControl, IAnalysisInputParametersForm
	{
		MonotonicModulusWithOffsetYieldStep _step;
		IVariableDisplay _strainVariable;
		IVariablePreferences _variablePreferences;
		bool _writeChangesToStep = true;

		public MonotonicModulusWithOffsetYieldInputParametersForm(MonotonicModulusWithOffsetYieldModel model)
		{
			InitializeComponent();
			Attach(model, ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences);
		}

		private void comboBoxModulusType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.ModulusType = (MonotonicModulusType)comboBoxModulusType.SelectedIndex;
			}
		}

		/// <summary>
		/// Text that double.TryParse rejects is ignored: the step keeps its old offset, and
		/// validation is not cancelled.
		/// </summary>
		private void textBoxOffsetStrain_Validating(object sender, CancelEventArgs e)
		{
			if (_writeChangesToStep)
			{
				double newValue;
				if(double.TryParse(textBoxOffsetStrain.Text, out newValue))
				{
					_step.OffsetStrain = newValue;
				}
			}
		}

		#region IAnalysisInputParametersForm Members

		public void Attach(MonotonicModulusWithOffsetYieldModel model, IVariablePreferences variablePreferences)
		{
			_variablePreferences = variablePreferences;
			if (model != null)
			{
				_step = (MonotonicModulusWithOffsetYieldStep)model.Step;
				_strainVariable = VariablesManager.Instance.FindVariable(VariableConstants.ExtensionalStrain);

				// Write-back stays off while the controls are filled, so their events do not push
				// the displayed values back to the step.
				_writeChangesToStep = false;

				comboBoxModulusType.SelectedIndex = (int)_step.ModulusType;
				textBoxOffsetStrain.Text = _strainVariable.Format(_step.OffsetStrain, _variablePreferences, null, false, 0, false);

				_writeChangesToStep = true;
			}
		}

		public void RefreshContents()
		{
			Attach(null, null);
		}
		#endregion

	}
}
