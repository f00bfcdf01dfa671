/*
 * Lets the user set a PolynomialStep's number of terms with a spin box limited to 2 to 8, writing
 * each change straight to the step. Attach loads the step's value into the box. It first clamps
 * the value into range, because NumericUpDown rejects values outside Minimum..Maximum. It also
 * clears _writeChangesToStep so that loading does not write back.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.GeneralUI;

namespace CalroVex.CommonComponents.Analysis.Models
{
	public partial class PolynomialInputParametersForm : UserControl, IAnalysisInputParametersForm
	{
		private PolynomialStep _step;

		private bool _writeChangesToStep = true;

		public PolynomialInputParametersForm(PolynomialModel model)
		{
			InitializeComponent();
			Attach(model);
		}

		public void Attach(PolynomialModel model)
		{
			if (model != null)
			{
				_step = model.Step as PolynomialStep;
			}

			if (_step != null)
			{
				_writeChangesToStep = false;
				numericUpDownTerms.Value = Math.Max(numericUpDownTerms.Minimum, Math.Min(numericUpDownTerms.Maximum, _step.NumberOfTerms));
				_writeChangesToStep = true;
			}
		}

		private void numericUpDownTerms_ValueChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				int newValue = (int)numericUpDownTerms.Value;
				// Clamps to the same 2 to 8 range the spin box allows.
				newValue = Math.Max(newValue, 2);
				newValue = Math.Min(newValue, 8);
				_step.NumberOfTerms = newValue;
			}
		}

		private void numericUpDownTerms_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				// Pressing Enter re-applies the current value to the step.
				numericUpDownTerms_ValueChanged(null, null);
			}
		}

		public void RefreshContents()
		{
			// Passing null keeps the current step and only reloads its value.
			Attach(null);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
