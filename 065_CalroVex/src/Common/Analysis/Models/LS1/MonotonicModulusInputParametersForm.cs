/*
 * User control that shows and edits a MonotonicModulusStep's modulus type through a combo box; the
 * order of its items must match MonotonicModulusType, because the index is cast directly.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Common.Analysis.Models.LS1
{
	public partial class MonotonicModulusInputParametersForm : UserControl, IAnalysisInputParametersForm
	{
		MonotonicModulusStep _step;
		bool _writeChangesToStep = true;

		public MonotonicModulusInputParametersForm(MonotonicModulusModel model)
		{
			InitializeComponent();
			Attach(model);
		}

		private void comboBoxModulusType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.ModulusType = (MonotonicModulusType)comboBoxModulusType.SelectedIndex;
			}
		}

		#region IAnalysisInputParametersForm Members

		public void Attach(MonotonicModulusModel model)
		{
			if (model != null)
			{
				_step = model.Step as MonotonicModulusStep;

				// Cleared while the combo box is set from the step, so the SelectedIndexChanged
				// this raises does not write the value back.
				_writeChangesToStep = false;

				comboBoxModulusType.SelectedIndex = (int)_step.ModulusType;

				_writeChangesToStep = true;
			}
		}

		public void RefreshContents()
		{
			Attach(null);
		}
		#endregion

	}
	
}
