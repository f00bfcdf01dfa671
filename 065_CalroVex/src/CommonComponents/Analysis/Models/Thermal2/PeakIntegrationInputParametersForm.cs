/*
 * Presents the settings of a peak integration step as a Windows Forms panel and keeps the panel
 * and the step in step with each other. Attach copies the step's values into the controls. The
 * control event handlers write each user change back to the step and then call AdjustVisibility,
 * which shows, hides and enables dependent controls from the step's settings and state. Model
 * events are marshalled onto the UI thread. A limit-value change can switch the panel to
 * specific-X division through DropsAdjusted. Two flags, _writeChangesToStep and
 * _writeChangesToForm, stop form updates and step updates from echoing back into each other.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Text;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	public class PeakIntegrationInputParametersForm : System.Windows.Forms.UserControl, IAnalysisInputParametersForm, IAnalysisResizingForm
	{
		/// <summary>
		/// Set by Attach; nearly every handler dereferences _step, so a non-null model must be
		/// attached before any control event fires.
		/// </summary>
		private PeakIntegrationModel _model;
		private PeakIntegrationStep _step;
		/// <summary>
		/// When false, control change events only refresh visibility and write nothing to the step;
		/// it is cleared while the form sets control values itself.
		/// </summary>
		private bool _writeChangesToStep = true;
		/// <summary>
		/// When false, model_ParameterChanged ignores limit changes, so values the form writes into
		/// the step don't trigger DropsAdjusted and overwrite the text being edited.
		/// </summary>
		private bool _writeChangesToForm = true;
		/// <summary>
		/// Receives width changes from the SizeChanged handler; stays null until the
		/// OwningToolWindow setter runs.
		/// </summary>
		private IAnalysisContainingToolWindow _owningToolWindow;

        /// <summary>
        /// Attach fills the controls before the model handlers are subscribed; with a null model
        /// nothing is attached or subscribed and _step stays null.
        /// </summary>
        public PeakIntegrationInputParametersForm(PeakIntegrationModel model) : base()
		{
			InitializeComponent();

			Attach(model);
			if (model != null)
			{
				model.ParameterChanged += new EventHandler<AnalysisModelParameterChangedEventArgs>(model_ParameterChanged);
				model.StateChanged += new EventHandler<AnalysisModelStateChangedEventArgs>(model_StateChanged);
			}
		}

		/// <summary>
		/// The combo index is cast straight to the enum, so the item order loaded in
		/// InitializeComponent must match the enum order; the same holds for every combo handler
		/// here. AdjustVisibility runs even when writes are off, so values set by Attach still
		/// refresh the layout.
		/// </summary>
		private void baselineComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.BaselineType = (PeakIntegrationBaseline)baselineComboBox.SelectedIndex;
			}

			AdjustVisibility();
		}

		private void linearBaselineComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.LinearBaselineType = (PeakIntegrationLinearBaseline)linearBaselineComboBox.SelectedIndex;
			}

			AdjustVisibility();
		}

		private void onsetTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.OnsetType = (TangentType)onsetTypeComboBox.SelectedIndex;
			}

			AdjustVisibility();
		}

		/// <summary>
		/// No AdjustVisibility call, because no other control's visibility depends on this setting.
		/// </summary>
		private void calculateOnsetUsingComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.CalculateOnsetUsing = (PeakIntegrationCalculateOnsetUsing)calculateOnsetUsingComboBox.SelectedIndex;
			}
		}

		private void checkBoxCalculateOnset_CheckedChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.CalculateOnset = checkBoxCalculateOnset.Checked;
			}

			AdjustVisibility();
		}

		private void leftEndPointComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.SigmoidalLeftEndpointType = (PeakIntegrationSigmoidalBaselineEndpoint)leftEndPointComboBox.SelectedIndex;
			}

			AdjustVisibility();
		}

		private void rightEndPointComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.SigmoidalRightEndpointType = (PeakIntegrationSigmoidalBaselineEndpoint)rightEndPointComboBox.SelectedIndex;
			}

			AdjustVisibility();
		}

		private void dividePeakCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.DividePeak = dividePeakCheckBox.Checked;
			}

			AdjustVisibility();
		}

		/// <summary>
		/// Visibility is refreshed from the new flag first; only a check made by the user, not one
		/// set by Attach, then starts the running-integral adjustment.
		/// </summary>
		private void divideRunningIntegralCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.DivideRunningIntegral = divideRunningIntegralCheckBox.Checked;
			}

			AdjustVisibility();

			if (_writeChangesToStep && divideRunningIntegralCheckBox.Checked)
			{
				_step.TertiaryAdjust();
			}
		}

		private void divideTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				// Switching to SpecificX copies the drops into the input parameters before
				// DivideType changes, so the refreshed text box shows those positions.
				if (divideTypeComboBox.SelectedIndex == (int)PeakIntegrationDivideType.SpecificX)
				{
					// copy the drops from the limit parameters to the input parameters
					_step.CopyDropsFromLimitToInput();
				}

				_step.DivideType = (PeakIntegrationDivideType)divideTypeComboBox.SelectedIndex;

				UpdateSpecificDivideAtTextBox();
			}

			AdjustVisibility();
		}

		/// <summary>
		/// Wired to the NumericUpDown's ValueChanged event. The value is clamped to 2..10, the same
		/// range as the designer's Minimum and Maximum. With a count of 4, the specific-X text then
		/// holds up to 3 positions.
		/// </summary>
		private void divideIntoCountTextBox_TextChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				int divideIntoCount = (int)divideIntoCountTextBox.Value;

				// just in case
				divideIntoCount = Math.Max(divideIntoCount, 2);
				divideIntoCount = Math.Min(divideIntoCount, 10);

				_step.DivideIntoCount = divideIntoCount;

				UpdateSpecificDivideAtTextBox();
			}
		}

		/// <summary>
		/// Runs on every keystroke and parses with the current culture. Unparsable text is ignored
		/// and the step keeps its last value. Zero or negative input is raised to 1e-6.
		/// </summary>
		private void divideByValueTextBox_TextChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				double divideByValue;
				if (double.TryParse(divideByValueTextBox.Text, out divideByValue))
                {
					divideByValue = Math.Max(divideByValue, 1e-6);
					_step.DivideByValue = divideByValue;
				}
			}
		}

		private void buttonAdjustDrops_Click(object sender, EventArgs e)
		{
			_step.SecondaryAdjust();
		}

		/// <summary>
		/// Ends the drop-adjusting mode started by buttonAdjustDrops_Click, then calls Adjust; the
		/// running-integral finish button uses the same two-step order.
		/// </summary>
		private void buttonFinishAdjustDrops_Click(object sender, EventArgs e)
		{
			_step.FinishSecondaryAdjust();
			_step.Adjust();
		}

		private void buttonFinishAdjustRunningIntegral_Click(object sender, EventArgs e)
		{
			_step.FinishTertiaryAdjust();
			_step.Adjust();
		}

		private void buttonAdjustRunningIntegral_Click(object sender, EventArgs e)
		{
			_step.TertiaryAdjust();
		}

		/// <summary>
		/// Enter (character 13) applies the text at once by running the Validating logic, which
		/// ignores its null arguments.
		/// </summary>
		private void specificXTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)13)
			{
				specificXTextBox_Validating(null, null);
			}
		}

		/// <summary>
		/// Splits the text on '#' and writes exactly DivideIntoCount - 1 positions. A missing entry
		/// stays NaN, and an unparsable one becomes 0 because TryParse zeroes its output on
		/// failure. For example, with a count of 4, "10#abc" yields 10, 0 and NaN.
		/// </summary>
		private void specificXTextBox_Validating(object sender, CancelEventArgs e)
		{
			if (_writeChangesToStep)
			{
				string[] parts = specificXTextBox.Text.Split('#');
				for (int index = 0; index < _step.DivideIntoCount - 1; index++)
				{
					double divideAt = double.NaN;
					if (index < parts.Length)
					{
						double.TryParse(parts[index], out divideAt);
					}

					// The display value is converted to an axis value through axis 0. It is
					// converted further to a base value unless the model needs graph values.
					divideAt = _model.AnalysedAxes[0].DisplayValueToAxisValue(divideAt, _model.AnalysedXVariable);
					if (!_model.NeedGraphValues[0])
					{
						divideAt = _model.AnalysedAxes[0].AxisValueToBaseValue(divideAt, _model.AnalysedXVariable);
					}

					_writeChangesToForm = false; // don't lose access to specific text box, switching to Specific X Type
					_step.SetSecondaryDivideAtValue(index, divideAt);
					_writeChangesToForm = true;
				}
			}
		}

		private void checkBoxShowRunningIntegral_CheckedChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.ShowRunningIntegral = showRunningIntegralCheckBox.Checked;
			}

			AdjustVisibility();
		}

		private void runningIntegralPercentCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.RunningIntegralAsPercentage = runningIntegralPercentCheckBox.Checked;
			}

			AdjustVisibility();
		}

		private void specialAreaCalculationCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.SpecialAreaCalculation = specialAreaCalculationCheckBox.Checked;
			}

			AdjustVisibility();
		}
		private void specialAreaCalculationComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_writeChangesToStep)
			{
				_step.SpecialAreaCalculationType = (SpecialAreaCalculationType)specialAreaCalculationComboBox.SelectedIndex;
				UpdateSpecialAreaLabelAndTextBox();
			}

			AdjustVisibility();
		}

		private void specialAreaCalculationTextBox_Validating(object sender, CancelEventArgs e)
		{
			if (_writeChangesToStep)
			{
				// PercentCrystallinity and PercentCure both edit input parameter 25; HeatPerMole
				// edits parameter 26.
				SpecialAreaCalculationType specialAreaCalculationType = _step.SpecialAreaCalculationType;
				int inputParameterIndex = 0;
				switch (specialAreaCalculationType)
				{
					case SpecialAreaCalculationType.PercentCrystallinity:
						inputParameterIndex = 25;
						break;

					case SpecialAreaCalculationType.PercentCure:
						inputParameterIndex = 25;
						break;

					case SpecialAreaCalculationType.HeatPerMole:
						inputParameterIndex = 26;
						break;
				}

				double value;
				// Unparsable text writes nothing and leaves the text as typed. A parsed value is
				// converted from display units and stored, and then the text is reformatted from
				// the stored value with writes off.
				if (double.TryParse(specialAreaCalculationTextBox.Text, out value))
				{
					AnalysisParameter parameter = _step.InputParameters[inputParameterIndex];
					IVariableDisplay variable = parameter.Variable;
					if (variable != null)
					{
						value = variable.ConvertFromDisplay(value, (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null);
					}

					parameter.Value = value;

					_writeChangesToStep = false;
					UpdateSpecialAreaLabelAndTextBox();
					_writeChangesToStep = true;
				}
			}
		}

		/// <summary>
		/// Forwards the panel's current width to the owning tool window, if one has been set.
		/// </summary>
		private void PeakIntegrationInputParametersForm_SizeChanged(object sender, EventArgs e)
		{
			int width = ((Control)sender).Width;

			if (_owningToolWindow != null)
			{
				_owningToolWindow.FormResized(this, this.Width);
			}
		}

		/// <summary>
		/// Walks the control tree recursively and sets only leaf controls, not the containers. In
		/// the secondary or tertiary adjusting state, only the matching finish button is enabled.
		/// In any other state, both finish buttons are disabled and every other leaf is enabled.
		/// </summary>
		private void SetWhetherControlsEnabled(Control mainControl)
		{
			bool firstFinishAndUndoDropAdjustment = (_step.State == AnalysisStepState.FinishedAndSecondaryAdjusting);
			bool secondFinishAndUndoRunningIntegralAdjustment = (_step.State == AnalysisStepState.FinishedAndTertiaryAdjusting);

			foreach (Control control in mainControl.Controls)
			{
				if (control.Controls.Count > 0) // has sub-controls
				{
					// recursively handle sub-items
					SetWhetherControlsEnabled(control);
				}
				else
				{
					// enabled only if appropriate
					if (control == buttonFinishAdjustDrops)
					{
						control.Enabled = firstFinishAndUndoDropAdjustment;
					}
					else
						if (control == buttonFinishAdjustRunningIntegral)
						{
							control.Enabled = secondFinishAndUndoRunningIntegralAdjustment;
						}
						else
						{
							control.Enabled = (!firstFinishAndUndoDropAdjustment) && (!secondFinishAndUndoRunningIntegralAdjustment);
						}
				}
			}
		}

        /// <summary>
        /// The layout is suspended so the many visibility changes cause one relayout. The enable
        /// pass runs first, and the visibility rules below are applied afterwards.
        /// </summary>
        private void AdjustVisibility()
        {
			SuspendLayout();
			SetWhetherControlsEnabled(this);

			// calculate onset section
			bool linear = (_step.BaselineType == PeakIntegrationBaseline.Linear);
			bool spline = (_step.BaselineType == PeakIntegrationBaseline.Spline);
			linearBaselineLabel.Visible = linear;
			linearBaselineComboBox.Visible = linear;
			// The endpoint combos appear only for a baseline that is neither linear nor spline; a
			// spline baseline shows neither sub-setting.
			leftEndPointLabel.Visible = (!linear) && (!spline);
			leftEndPointComboBox.Visible = (!linear) && (!spline);
			rightEndPointLabel.Visible = (!linear) && (!spline);
			rightEndPointComboBox.Visible = (!linear) && (!spline);
			if (linear)
			{
				CalcComboWidth(linearBaselineComboBox);

			}
			else
			{
				CalcComboWidth(leftEndPointComboBox);
				CalcComboWidth(rightEndPointComboBox);
			}

			if (!_step.CalculateOnset)
			{
				onsetTypeLabel.Visible = false;
				onsetTypeComboBox.Visible = false;
			}
			else
			{
				onsetTypeLabel.Visible = true;
				onsetTypeComboBox.Visible = true;
				CalcComboWidth(onsetTypeComboBox);
			}

			//divide peak section
			dividePeakCheckBox.Enabled = ((_step.State != AnalysisStepState.FinishedAndSecondaryAdjusting) && (_step.State != AnalysisStepState.FinishedAndTertiaryAdjusting));

			bool dividePeak = _step.DividePeak;
			divideTypeLabel.Visible = dividePeak;
			divideTypeComboBox.Visible = dividePeak;
			if (dividePeak)
            {
				CalcComboWidth(divideTypeComboBox);
			}
				

			// The count box appears for FixedNumber and SpecificX, the by-value box for
			// FixedInterval, and the specific-X box for SpecificX only.
			divideIntoCountLabel.Visible = (dividePeak && ((_step.DivideType == PeakIntegrationDivideType.FixedNumber) || (_step.DivideType == PeakIntegrationDivideType.SpecificX)));
			divideIntoCountTextBox.Visible = (dividePeak && ((_step.DivideType == PeakIntegrationDivideType.FixedNumber) || (_step.DivideType == PeakIntegrationDivideType.SpecificX)));
			divideByValueLabel.Visible = (dividePeak && (_step.DivideType == PeakIntegrationDivideType.FixedInterval));
			divideByValueTextBox.Visible = (dividePeak && (_step.DivideType == PeakIntegrationDivideType.FixedInterval));
			specificXLabel.Visible = (dividePeak && (_step.DivideType == PeakIntegrationDivideType.SpecificX));
			specificXTextBox.Visible = (dividePeak && (_step.DivideType == PeakIntegrationDivideType.SpecificX));

			// Both drop buttons sit at the same position, and the state ensures at most one of
			// them is visible.
			buttonFinishAdjustDrops.Left = buttonAdjustDrops.Left;
			buttonAdjustDrops.Visible = (dividePeak && (_step.State != AnalysisStepState.FinishedAndSecondaryAdjusting) && (_step.State != AnalysisStepState.FinishedAndTertiaryAdjusting));
			buttonFinishAdjustDrops.Visible = (dividePeak && (_step.State == AnalysisStepState.FinishedAndSecondaryAdjusting));

			//running integral section
			runningIntegralPercentCheckBox.Visible = _step.ShowRunningIntegral;
			divideRunningIntegralCheckBox.Visible = _step.ShowRunningIntegral;
			buttonAdjustRunningIntegral.Visible = (_step.ShowRunningIntegral && _step.DivideRunningIntegral && (_step.State != AnalysisStepState.FinishedAndTertiaryAdjusting));
			buttonFinishAdjustRunningIntegral.Visible = (_step.ShowRunningIntegral && _step.DivideRunningIntegral && (_step.State == AnalysisStepState.FinishedAndTertiaryAdjusting));

			// The special-area combo, label and text box also require the special-area checkbox to
			// be ticked.
			specialAreaCalculationCheckBox.Visible = _step.SupportsSpecialArea;
			specialAreaCalculationComboBox.Visible = _step.SupportsSpecialArea && _step.SpecialAreaCalculation;
			specialAreaCalculationLabel.Visible = _step.SupportsSpecialArea && _step.SpecialAreaCalculation;
			specialAreaCalculationTextBox.Visible = _step.SupportsSpecialArea && _step.SpecialAreaCalculation;
			ResumeLayout();
		}

		/// <summary>
		/// Sets the width to the widest item text in the combo's font plus a scroll bar width. For
		/// example, items measuring 80 and 120 pixels with a 17-pixel scroll bar give 137. An empty
		/// combo gets only the scroll bar width.
		/// </summary>
		protected void CalcComboWidth(ComboBox comboBox)
		{
            int dropdownWidth = 0;
            foreach (object item in comboBox.Items)
            {
               int itemWidth = TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width;

               if (itemWidth > dropdownWidth)
                    dropdownWidth = itemWidth;
            }
               comboBox.Width = dropdownWidth + SystemInformation.VerticalScrollBarWidth;
		}


		/// <summary>
		/// A null model is ignored and the current attachment kept. The controls are loaded with
		/// writes off, so their change events only run AdjustVisibility. Afterwards the flag is set
		/// to true rather than restored to its earlier value.
		/// </summary>
		public void Attach(PeakIntegrationModel model)
		{
			if (model != null)
			{
				_model = model;
				_step = model.Step as PeakIntegrationStep;

				_writeChangesToStep = false;

				baselineComboBox.SelectedIndex = (int)_step.BaselineType;
				linearBaselineComboBox.SelectedIndex = (int)_step.LinearBaselineType;
				onsetTypeComboBox.SelectedIndex = (int)_step.OnsetType;
				calculateOnsetUsingComboBox.SelectedIndex = (int)_step.CalculateOnsetUsing;
				checkBoxCalculateOnset.Checked = _step.CalculateOnset;
				leftEndPointComboBox.SelectedIndex = (int)_step.SigmoidalLeftEndpointType;
				rightEndPointComboBox.SelectedIndex = (int)_step.SigmoidalRightEndpointType;

				dividePeakCheckBox.Checked = _step.DividePeak;
				divideTypeComboBox.SelectedIndex = (int)_step.DivideType;
				divideIntoCountTextBox.Text = _step.DivideIntoCount.ToString();
				divideByValueTextBox.Text = _step.DivideByValue.ToString();
				UpdateSpecificDivideAtTextBox();

				showRunningIntegralCheckBox.Checked = _step.ShowRunningIntegral;
				runningIntegralPercentCheckBox.Checked = _step.RunningIntegralAsPercentage;
				divideRunningIntegralCheckBox.Checked = _step.DivideRunningIntegral;

				// The special-area controls are loaded only when the step supports them; otherwise
				// they keep their previous values.
				if (_step.SupportsSpecialArea)
				{
					specialAreaCalculationCheckBox.Checked = _step.SpecialAreaCalculation;
					specialAreaCalculationComboBox.SelectedIndex = (int)_step.SpecialAreaCalculationType;
					UpdateSpecialAreaLabelAndTextBox();
				}

				_writeChangesToStep = true;
			}
		}

		/// <summary>
		/// Runs after the step reports limit changes. All three guard flags are saved, turned off
		/// and restored in the finally block, so the programmatic changes below don't loop back
		/// through the handlers. Exceptions are swallowed after the flags are restored.
		/// </summary>
		private void DropsAdjusted()
		{
			bool outerWriteChangesToForm = _writeChangesToForm;
			_writeChangesToForm = false; // don't recurse when changing divide type to Specific X
			bool outerWriteChangesToStep = _writeChangesToStep;
			_writeChangesToStep = false; // don't recurse when changing parameters
			bool outerIgnoreParameterChanges = _step.IgnoreParameterChanges;
			_step.IgnoreParameterChanges = true; // don't recurse when changing parameters
			bool succeed = false;
			try
			{
				UpdateSpecificDivideAtTextBox();
				// If the step isn't already in SpecificX mode, both form and step switch to it,
				// using the step's DivisionCount as the count. The text box is rebuilt afterwards
				// because its length depends on the new DivideIntoCount.
				if (_step.DivideType != PeakIntegrationDivideType.SpecificX)
				{
					divideIntoCountTextBox.Text = _step.DivisionCount.ToString(CultureInfo.InvariantCulture);
					divideTypeComboBox.SelectedIndex = (int)PeakIntegrationDivideType.SpecificX;
					_step.DivideIntoCount = _step.DivisionCount;
					_step.DivideType = PeakIntegrationDivideType.SpecificX;
					UpdateSpecificDivideAtTextBox();
					// Parameter-change handling is re-enabled before the visibility refresh, and
					// the finally block then resets it to its outer value.
					_step.IgnoreParameterChanges = false;
					AdjustVisibility();

					succeed = true;
				}
				else
				{
					succeed = true;
				}
			}
			catch (Exception)
			{
				// failed to update controls - perhaps because an invalid base value was entered into a parameter
			}
			finally
			{
				_writeChangesToForm = outerWriteChangesToForm;
				_writeChangesToStep = outerWriteChangesToStep;
				_step.IgnoreParameterChanges = outerIgnoreParameterChanges;
			}
		}

		/// <summary>
		/// Builds '#'-joined text from up to DivideIntoCount - 1 secondary divide values and skips
		/// NaN entries. For example, values [10, NaN, 30] with a count of 4 give "10#30". Values
		/// [NaN, 20] with a count of 3 give "#20", because the separator depends on the index
		/// rather than on earlier output.
		/// </summary>
		private void UpdateSpecificDivideAtTextBox()
		{
			bool outerWriteChangesToStep = _writeChangesToStep;
			_writeChangesToStep = false;
			IAnalyseableViewAxis axis = _model.AnalysedAxes != null ? _model.AnalysedAxes[0] : null;
			double[] values = _step.GetSecondaryDivideAtValues();
			int length = Math.Min(values.Length, _step.DivideIntoCount - 1);

			var builder = new StringBuilder();
			for (int index = 0; index < length; index++)
			{
				if (!double.IsNaN(values[index]))
				{
					if (index > 0)
					{
						builder.Append('#');
					}

					double divideAt = values[index];
					// The conversion uses AnalysedVariables[0], but only when the model has axes.
					// Without axes, the value is written as a plain number.
					if (axis != null) divideAt = axis.AxisValueToBaseValue(divideAt, _model.AnalysedVariables[0]);
					string divideAtString = axis != null ? axis.GetFullDisplayVariable(0).Format(divideAt, axis.Preferences, null, false, 0, false) : divideAt.ToString();
					builder.Append(divideAtString);
				}
			}

			specificXTextBox.Text = builder.ToString();

			_writeChangesToStep = outerWriteChangesToStep;
		}

		/// <summary>
		/// The label stays empty when the type matches none of the cases; the indices match those
		/// in specialAreaCalculationTextBox_Validating.
		/// </summary>
		private void UpdateSpecialAreaLabelAndTextBox()
		{
			SpecialAreaCalculationType specialAreaCalculationType = _step.SpecialAreaCalculationType;
			string typeLabel = string.Empty;
			switch (specialAreaCalculationType)
			{
				case SpecialAreaCalculationType.PercentCrystallinity:
					specialAreaCalculationTextBox.Text = GetSpecialAreaTextBoxText(25, out typeLabel);
					break;

				case SpecialAreaCalculationType.PercentCure:
					specialAreaCalculationTextBox.Text = GetSpecialAreaTextBoxText(25, out typeLabel);
					break;

				case SpecialAreaCalculationType.HeatPerMole:
					specialAreaCalculationTextBox.Text = GetSpecialAreaTextBoxText(26, out typeLabel);
					break;
			}

			specialAreaCalculationLabel.Text = typeLabel;
		}

		/// <summary>
		/// With a display variable, the value is formatted using the user's variable preferences.
		/// The label becomes "name (units)", or just the name when the units are empty. Without a
		/// variable, the label is empty and the value is an invariant-culture number.
		/// </summary>
		private string GetSpecialAreaTextBoxText(int index, out string label)
		{
			IVariablePreferences preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
			AnalysisParameter parameter = _step.InputParameters[index];
			double parameterValue = parameter.Value;
			IVariableDisplay variable = parameter.Variable;
			label = string.Empty;
			if (variable != null)
			{
				string parameterText = variable.Format(parameterValue, preferences, null, false, 0, false);
				label = variable.GetCurrentName(preferences, "{0}", null);
				string units = variable.GetCurrentUnits(preferences, null);
				if (!string.IsNullOrEmpty(units))
				{
					label = string.Format("{0} ({1})", label, units);
				}

				return parameterText;
			}

			return parameterValue.ToString(CultureInfo.InvariantCulture);
		}

		#region Event Handlers
		/// <summary>
		/// Only limit-value changes at index 12 or above react, and only while _writeChangesToForm
		/// is set. The work is queued onto the UI thread when the event arrives from another
		/// thread.
		/// </summary>
		private void model_ParameterChanged(object sender, AnalysisModelParameterChangedEventArgs e)
		{
			if (_writeChangesToForm && (e.Type == AnalysisParameterType.LimitValue) && (e.Index >= 12))
			{
				if (!InvokeRequired)
				{
					DropsAdjusted();
				}
				else
				{
					BeginInvoke(new NoParametersDelegate(DropsAdjusted));
				}
			}
		}

		// CAN BE TRIGGERED FROM A BACKGROUND THREAD, CALL THE INVOKE FUNCTION IF REQUIRED
		private void model_StateChanged(Object sender, AnalysisModelStateChangedEventArgs analysisModelStateChangedEventArgs)
		{
			if (!InvokeRequired)
			{
				AdjustVisibility();
			}
			else
			{
				BeginInvoke(new NoParametersDelegate(AdjustVisibility));
			}
		}

		/// <summary>
		/// Reloads every control from the attached model's step.
		/// </summary>
		public void RefreshContents()
		{
			Attach(_model);
		}

		/// <summary>
		/// Setting the tool window also refreshes the enable and visibility state.
		/// </summary>
		public IAnalysisContainingToolWindow OwningToolWindow
		{
			set
			{
				_owningToolWindow = value;

				AdjustVisibility();
			}
		}

		#endregion

		#region private class declarations

		/// <summary>
		/// Lets parameterless methods be queued through BeginInvoke.
		/// </summary>
		private delegate void NoParametersDelegate();

		#endregion

		/// <summary>
		/// Disposes the designer components and then detaches from the model, so the model's events
		/// no longer reference this panel.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			if (disposing)
			{
				// The model events are unsubscribed whenever the panel is disposed.
				if (_model != null)
				{
					_model.ParameterChanged -= model_ParameterChanged;
					_model.StateChanged -= model_StateChanged;
					_model = null;
				}
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout: the combo items come from resources in enum order. The count spinner is
		/// limited to 2..10 with a default of 2, and its ValueChanged event is wired to
		/// divideIntoCountTextBox_TextChanged.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalroVex.CommonComponents.Analysis.Models.Thermal2.PeakIntegrationInputParametersForm));
            this.baselineLabel = new System.Windows.Forms.Label();
            this.baselineComboBox = new System.Windows.Forms.ComboBox();
            this.linearBaselineLabel = new System.Windows.Forms.Label();
            this.linearBaselineComboBox = new System.Windows.Forms.ComboBox();
            this.calculateOnsetUsingLabel = new System.Windows.Forms.Label();
            this.onsetTypeLabel = new System.Windows.Forms.Label();
            this.calculateOnsetUsingComboBox = new System.Windows.Forms.ComboBox();
            this.onsetTypeComboBox = new System.Windows.Forms.ComboBox();
            this.checkBoxCalculateOnset = new System.Windows.Forms.CheckBox();
            this.rightEndPointComboBox = new System.Windows.Forms.ComboBox();
            this.rightEndPointLabel = new System.Windows.Forms.Label();
            this.leftEndPointComboBox = new System.Windows.Forms.ComboBox();
            this.leftEndPointLabel = new System.Windows.Forms.Label();
            this.dividePeakCheckBox = new System.Windows.Forms.CheckBox();
            this.divideTypeComboBox = new System.Windows.Forms.ComboBox();
            this.divideIntoCountLabel = new System.Windows.Forms.Label();
            this.divideTypeLabel = new System.Windows.Forms.Label();
            this.divideByValueLabel = new System.Windows.Forms.Label();
            this.divideByValueTextBox = new System.Windows.Forms.TextBox();
            this.specificXLabel = new System.Windows.Forms.Label();
            this.specificXTextBox = new System.Windows.Forms.TextBox();
            this.buttonAdjustDrops = new System.Windows.Forms.Button();
            this.buttonFinishAdjustDrops = new System.Windows.Forms.Button();
            this.divideIntoCountTextBox = new System.Windows.Forms.NumericUpDown();
            this.showRunningIntegralCheckBox = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.specialAreaCalculationCheckBox = new System.Windows.Forms.CheckBox();
            this.specialAreaCalculationComboBox = new System.Windows.Forms.ComboBox();
            this.specialAreaCalculationLabel = new System.Windows.Forms.Label();
            this.specialAreaCalculationTextBox = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.runningIntegralPercentCheckBox = new System.Windows.Forms.CheckBox();
            this.divideRunningIntegralCheckBox = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.buttonFinishAdjustRunningIntegral = new System.Windows.Forms.Button();
            this.buttonAdjustRunningIntegral = new System.Windows.Forms.Button();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.divideIntoCountTextBox)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // baselineLabel
            // 
            resources.ApplyResources(this.baselineLabel, "baselineLabel");
            this.baselineLabel.Name = "baselineLabel";
            // 
            // baselineComboBox
            // 
            this.baselineComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baselineComboBox.FormattingEnabled = true;
            this.baselineComboBox.Items.AddRange(new object[] {
            resources.GetString("baselineComboBox.Items"),
            resources.GetString("baselineComboBox.Items1"),
            resources.GetString("baselineComboBox.Items2")});
            resources.ApplyResources(this.baselineComboBox, "baselineComboBox");
            this.baselineComboBox.Name = "baselineComboBox";
            this.baselineComboBox.SelectedIndexChanged += new System.EventHandler(this.baselineComboBox_SelectedIndexChanged);
            // 
            // linearBaselineLabel
            // 
            resources.ApplyResources(this.linearBaselineLabel, "linearBaselineLabel");
            this.linearBaselineLabel.Name = "linearBaselineLabel";
            // 
            // linearBaselineComboBox
            // 
            resources.ApplyResources(this.linearBaselineComboBox, "linearBaselineComboBox");
            this.linearBaselineComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.linearBaselineComboBox.FormattingEnabled = true;
            this.linearBaselineComboBox.Items.AddRange(new object[] {
            resources.GetString("linearBaselineComboBox.Items"),
            resources.GetString("linearBaselineComboBox.Items1"),
            resources.GetString("linearBaselineComboBox.Items2"),
            resources.GetString("linearBaselineComboBox.Items3"),
            resources.GetString("linearBaselineComboBox.Items4"),
            resources.GetString("linearBaselineComboBox.Items5"),
            resources.GetString("linearBaselineComboBox.Items6")});
            this.linearBaselineComboBox.Name = "linearBaselineComboBox";
            this.linearBaselineComboBox.SelectedIndexChanged += new System.EventHandler(this.linearBaselineComboBox_SelectedIndexChanged);
            // 
            // calculateOnsetUsingLabel
            // 
            resources.ApplyResources(this.calculateOnsetUsingLabel, "calculateOnsetUsingLabel");
            this.calculateOnsetUsingLabel.Name = "calculateOnsetUsingLabel";
            // 
            // onsetTypeLabel
            // 
            resources.ApplyResources(this.onsetTypeLabel, "onsetTypeLabel");
            this.onsetTypeLabel.Name = "onsetTypeLabel";
            // 
            // calculateOnsetUsingComboBox
            // 
            this.calculateOnsetUsingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.calculateOnsetUsingComboBox.FormattingEnabled = true;
            this.calculateOnsetUsingComboBox.Items.AddRange(new object[] {
            resources.GetString("calculateOnsetUsingComboBox.Items"),
            resources.GetString("calculateOnsetUsingComboBox.Items1"),
            resources.GetString("calculateOnsetUsingComboBox.Items2")});
            resources.ApplyResources(this.calculateOnsetUsingComboBox, "calculateOnsetUsingComboBox");
            this.calculateOnsetUsingComboBox.Name = "calculateOnsetUsingComboBox";
            this.calculateOnsetUsingComboBox.SelectedIndexChanged += new System.EventHandler(this.calculateOnsetUsingComboBox_SelectedIndexChanged);
            // 
            // onsetTypeComboBox
            // 
            resources.ApplyResources(this.onsetTypeComboBox, "onsetTypeComboBox");
            this.onsetTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.onsetTypeComboBox.FormattingEnabled = true;
            this.onsetTypeComboBox.Items.AddRange(new object[] {
            resources.GetString("onsetTypeComboBox.Items"),
            resources.GetString("onsetTypeComboBox.Items1"),
            resources.GetString("onsetTypeComboBox.Items2")});
            this.onsetTypeComboBox.Name = "onsetTypeComboBox";
            this.onsetTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.onsetTypeComboBox_SelectedIndexChanged);
            // 
            // checkBoxCalculateOnset
            // 
            resources.ApplyResources(this.checkBoxCalculateOnset, "checkBoxCalculateOnset");
            this.checkBoxCalculateOnset.Name = "checkBoxCalculateOnset";
            this.checkBoxCalculateOnset.UseVisualStyleBackColor = true;
            this.checkBoxCalculateOnset.CheckedChanged += new System.EventHandler(this.checkBoxCalculateOnset_CheckedChanged);
            // 
            // rightEndPointComboBox
            // 
            resources.ApplyResources(this.rightEndPointComboBox, "rightEndPointComboBox");
            this.rightEndPointComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rightEndPointComboBox.FormattingEnabled = true;
            this.rightEndPointComboBox.Items.AddRange(new object[] {
            resources.GetString("rightEndPointComboBox.Items"),
            resources.GetString("rightEndPointComboBox.Items1"),
            resources.GetString("rightEndPointComboBox.Items2")});
            this.rightEndPointComboBox.Name = "rightEndPointComboBox";
            this.rightEndPointComboBox.SelectedIndexChanged += new System.EventHandler(this.rightEndPointComboBox_SelectedIndexChanged);
            // 
            // rightEndPointLabel
            // 
            resources.ApplyResources(this.rightEndPointLabel, "rightEndPointLabel");
            this.rightEndPointLabel.Name = "rightEndPointLabel";
            // 
            // leftEndPointComboBox
            // 
            resources.ApplyResources(this.leftEndPointComboBox, "leftEndPointComboBox");
            this.leftEndPointComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.leftEndPointComboBox.FormattingEnabled = true;
            this.leftEndPointComboBox.Items.AddRange(new object[] {
            resources.GetString("leftEndPointComboBox.Items"),
            resources.GetString("leftEndPointComboBox.Items1"),
            resources.GetString("leftEndPointComboBox.Items2")});
            this.leftEndPointComboBox.Name = "leftEndPointComboBox";
            this.leftEndPointComboBox.SelectedIndexChanged += new System.EventHandler(this.leftEndPointComboBox_SelectedIndexChanged);
            // 
            // leftEndPointLabel
            // 
            resources.ApplyResources(this.leftEndPointLabel, "leftEndPointLabel");
            this.leftEndPointLabel.Name = "leftEndPointLabel";
            // 
            // dividePeakCheckBox
            // 
            resources.ApplyResources(this.dividePeakCheckBox, "dividePeakCheckBox");
            this.dividePeakCheckBox.Name = "dividePeakCheckBox";
            this.dividePeakCheckBox.UseVisualStyleBackColor = true;
            this.dividePeakCheckBox.CheckedChanged += new System.EventHandler(this.dividePeakCheckBox_CheckedChanged);
            // 
            // divideTypeComboBox
            // 
            resources.ApplyResources(this.divideTypeComboBox, "divideTypeComboBox");
            this.divideTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.divideTypeComboBox.FormattingEnabled = true;
            this.divideTypeComboBox.Items.AddRange(new object[] {
            resources.GetString("divideTypeComboBox.Items"),
            resources.GetString("divideTypeComboBox.Items1"),
            resources.GetString("divideTypeComboBox.Items2"),
            resources.GetString("divideTypeComboBox.Items3")});
            this.divideTypeComboBox.Name = "divideTypeComboBox";
            this.divideTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.divideTypeComboBox_SelectedIndexChanged);
            // 
            // divideIntoCountLabel
            // 
            resources.ApplyResources(this.divideIntoCountLabel, "divideIntoCountLabel");
            this.divideIntoCountLabel.Name = "divideIntoCountLabel";
            // 
            // divideTypeLabel
            // 
            resources.ApplyResources(this.divideTypeLabel, "divideTypeLabel");
            this.divideTypeLabel.Name = "divideTypeLabel";
            // 
            // divideByValueLabel
            // 
            resources.ApplyResources(this.divideByValueLabel, "divideByValueLabel");
            this.divideByValueLabel.Name = "divideByValueLabel";
            // 
            // divideByValueTextBox
            // 
            resources.ApplyResources(this.divideByValueTextBox, "divideByValueTextBox");
            this.divideByValueTextBox.Name = "divideByValueTextBox";
            this.divideByValueTextBox.TextChanged += new System.EventHandler(this.divideByValueTextBox_TextChanged);
            // 
            // specificXLabel
            // 
            resources.ApplyResources(this.specificXLabel, "specificXLabel");
            this.specificXLabel.Name = "specificXLabel";
            // 
            // specificXTextBox
            // 
            resources.ApplyResources(this.specificXTextBox, "specificXTextBox");
            this.specificXTextBox.Name = "specificXTextBox";
            this.specificXTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.specificXTextBox_KeyPress);
            this.specificXTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.specificXTextBox_Validating);
            // 
            // buttonAdjustDrops
            // 
            resources.ApplyResources(this.buttonAdjustDrops, "buttonAdjustDrops");
            this.buttonAdjustDrops.Name = "buttonAdjustDrops";
            this.buttonAdjustDrops.UseVisualStyleBackColor = true;
            this.buttonAdjustDrops.Click += new System.EventHandler(this.buttonAdjustDrops_Click);
            // 
            // buttonFinishAdjustDrops
            // 
            resources.ApplyResources(this.buttonFinishAdjustDrops, "buttonFinishAdjustDrops");
            this.buttonFinishAdjustDrops.Name = "buttonFinishAdjustDrops";
            this.buttonFinishAdjustDrops.UseVisualStyleBackColor = true;
            this.buttonFinishAdjustDrops.Click += new System.EventHandler(this.buttonFinishAdjustDrops_Click);
            // 
            // divideIntoCountTextBox
            // 
            resources.ApplyResources(this.divideIntoCountTextBox, "divideIntoCountTextBox");
            this.divideIntoCountTextBox.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.divideIntoCountTextBox.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.divideIntoCountTextBox.Name = "divideIntoCountTextBox";
            this.divideIntoCountTextBox.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.divideIntoCountTextBox.ValueChanged += new System.EventHandler(this.divideIntoCountTextBox_TextChanged);
            // 
            // showRunningIntegralCheckBox
            // 
            resources.ApplyResources(this.showRunningIntegralCheckBox, "showRunningIntegralCheckBox");
            this.showRunningIntegralCheckBox.Name = "showRunningIntegralCheckBox";
            this.showRunningIntegralCheckBox.UseVisualStyleBackColor = true;
            this.showRunningIntegralCheckBox.CheckedChanged += new System.EventHandler(this.checkBoxShowRunningIntegral_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.checkBoxCalculateOnset, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dividePeakCheckBox, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.onsetTypeLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.divideTypeLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.onsetTypeComboBox, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.divideTypeComboBox, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.divideByValueLabel);
            this.panel1.Controls.Add(this.divideIntoCountLabel);
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.divideIntoCountTextBox);
            this.panel2.Controls.Add(this.divideByValueTextBox);
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.buttonFinishAdjustDrops);
            this.panel3.Controls.Add(this.buttonAdjustDrops);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.specificXLabel);
            this.flowLayoutPanel1.Controls.Add(this.specificXTextBox);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel7, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel3, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel6, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // flowLayoutPanel7
            // 
            resources.ApplyResources(this.flowLayoutPanel7, "flowLayoutPanel7");
            this.flowLayoutPanel7.Controls.Add(this.specialAreaCalculationCheckBox);
            this.flowLayoutPanel7.Controls.Add(this.specialAreaCalculationComboBox);
            this.flowLayoutPanel7.Controls.Add(this.specialAreaCalculationLabel);
            this.flowLayoutPanel7.Controls.Add(this.specialAreaCalculationTextBox);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            // 
            // specialAreaCalculationCheckBox
            // 
            resources.ApplyResources(this.specialAreaCalculationCheckBox, "specialAreaCalculationCheckBox");
            this.specialAreaCalculationCheckBox.Name = "specialAreaCalculationCheckBox";
            this.specialAreaCalculationCheckBox.UseVisualStyleBackColor = true;
            this.specialAreaCalculationCheckBox.CheckedChanged += new System.EventHandler(this.specialAreaCalculationCheckBox_CheckedChanged);
            // 
            // specialAreaCalculationComboBox
            // 
            this.specialAreaCalculationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.specialAreaCalculationComboBox.FormattingEnabled = true;
            this.specialAreaCalculationComboBox.Items.AddRange(new object[] {
            resources.GetString("specialAreaCalculationComboBox.Items"),
            resources.GetString("specialAreaCalculationComboBox.Items1"),
            resources.GetString("specialAreaCalculationComboBox.Items2")});
            resources.ApplyResources(this.specialAreaCalculationComboBox, "specialAreaCalculationComboBox");
            this.specialAreaCalculationComboBox.Name = "specialAreaCalculationComboBox";
            this.specialAreaCalculationComboBox.SelectedIndexChanged += new System.EventHandler(this.specialAreaCalculationComboBox_SelectedIndexChanged);
            // 
            // specialAreaCalculationLabel
            // 
            resources.ApplyResources(this.specialAreaCalculationLabel, "specialAreaCalculationLabel");
            this.specialAreaCalculationLabel.Name = "specialAreaCalculationLabel";
            // 
            // specialAreaCalculationTextBox
            // 
            resources.ApplyResources(this.specialAreaCalculationTextBox, "specialAreaCalculationTextBox");
            this.specialAreaCalculationTextBox.Name = "specialAreaCalculationTextBox";
            this.specialAreaCalculationTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.specialAreaCalculationTextBox_Validating);
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.baselineLabel);
            this.flowLayoutPanel2.Controls.Add(this.baselineComboBox);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.showRunningIntegralCheckBox);
            this.flowLayoutPanel3.Controls.Add(this.runningIntegralPercentCheckBox);
            this.flowLayoutPanel3.Controls.Add(this.divideRunningIntegralCheckBox);
            this.flowLayoutPanel3.Controls.Add(this.panel4);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // runningIntegralPercentCheckBox
            // 
            resources.ApplyResources(this.runningIntegralPercentCheckBox, "runningIntegralPercentCheckBox");
            this.runningIntegralPercentCheckBox.Name = "runningIntegralPercentCheckBox";
            this.runningIntegralPercentCheckBox.UseVisualStyleBackColor = true;
            this.runningIntegralPercentCheckBox.CheckedChanged += new System.EventHandler(this.runningIntegralPercentCheckBox_CheckedChanged);
            // 
            // divideRunningIntegralCheckBox
            // 
            resources.ApplyResources(this.divideRunningIntegralCheckBox, "divideRunningIntegralCheckBox");
            this.divideRunningIntegralCheckBox.Name = "divideRunningIntegralCheckBox";
            this.divideRunningIntegralCheckBox.UseVisualStyleBackColor = true;
            this.divideRunningIntegralCheckBox.CheckedChanged += new System.EventHandler(this.divideRunningIntegralCheckBox_CheckedChanged);
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.buttonFinishAdjustRunningIntegral);
            this.panel4.Controls.Add(this.buttonAdjustRunningIntegral);
            this.panel4.Name = "panel4";
            // 
            // buttonFinishAdjustRunningIntegral
            // 
            resources.ApplyResources(this.buttonFinishAdjustRunningIntegral, "buttonFinishAdjustRunningIntegral");
            this.buttonFinishAdjustRunningIntegral.Name = "buttonFinishAdjustRunningIntegral";
            this.buttonFinishAdjustRunningIntegral.UseVisualStyleBackColor = true;
            this.buttonFinishAdjustRunningIntegral.Click += new System.EventHandler(this.buttonFinishAdjustRunningIntegral_Click);
            // 
            // buttonAdjustRunningIntegral
            // 
            resources.ApplyResources(this.buttonAdjustRunningIntegral, "buttonAdjustRunningIntegral");
            this.buttonAdjustRunningIntegral.Name = "buttonAdjustRunningIntegral";
            this.buttonAdjustRunningIntegral.UseVisualStyleBackColor = true;
            this.buttonAdjustRunningIntegral.Click += new System.EventHandler(this.buttonAdjustRunningIntegral_Click);
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Controls.Add(this.linearBaselineLabel);
            this.flowLayoutPanel6.Controls.Add(this.linearBaselineComboBox);
            this.flowLayoutPanel6.Controls.Add(this.leftEndPointLabel);
            this.flowLayoutPanel6.Controls.Add(this.leftEndPointComboBox);
            this.flowLayoutPanel6.Controls.Add(this.rightEndPointLabel);
            this.flowLayoutPanel6.Controls.Add(this.rightEndPointComboBox);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.tableLayoutPanel2);
            this.flowLayoutPanel4.Controls.Add(this.flowLayoutPanel5);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.tableLayoutPanel1);
            this.flowLayoutPanel5.Controls.Add(this.flowLayoutPanel1);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // PeakIntegrationInputParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.flowLayoutPanel4);
            this.Controls.Add(this.calculateOnsetUsingLabel);
            this.Controls.Add(this.calculateOnsetUsingComboBox);
            this.Name = "PeakIntegrationInputParametersForm";
            this.SizeChanged += new System.EventHandler(this.PeakIntegrationInputParametersForm_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.divideIntoCountTextBox)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private Label baselineLabel;
		private ComboBox baselineComboBox;
		private Label linearBaselineLabel;
		private ComboBox linearBaselineComboBox;
		private Label calculateOnsetUsingLabel;
		private Label onsetTypeLabel;
		private ComboBox calculateOnsetUsingComboBox;
		private ComboBox onsetTypeComboBox;
		private CheckBox checkBoxCalculateOnset;
		private ComboBox rightEndPointComboBox;
		private Label rightEndPointLabel;
		private ComboBox leftEndPointComboBox;
		private Label leftEndPointLabel;
		private CheckBox dividePeakCheckBox;
		private ComboBox divideTypeComboBox;
		private Label divideIntoCountLabel;
		private Label divideTypeLabel;
		private Label divideByValueLabel;
		private TextBox divideByValueTextBox;
		private Label specificXLabel;
		private TextBox specificXTextBox;
		private Button buttonAdjustDrops;
		private Button buttonFinishAdjustDrops;
		/// <summary>
		/// A NumericUpDown despite the TextBox name; the code reads its Value.
		/// </summary>
		private NumericUpDown divideIntoCountTextBox;
		private CheckBox showRunningIntegralCheckBox;
		private TableLayoutPanel tableLayoutPanel1;
		private Panel panel1;
		private Panel panel2;
		private FlowLayoutPanel flowLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private FlowLayoutPanel flowLayoutPanel2;
		private FlowLayoutPanel flowLayoutPanel3;
		private FlowLayoutPanel flowLayoutPanel6;
		private FlowLayoutPanel flowLayoutPanel4;
		private FlowLayoutPanel flowLayoutPanel5;
		private Panel panel3;
		private FlowLayoutPanel flowLayoutPanel7;
		private CheckBox specialAreaCalculationCheckBox;
		private ComboBox specialAreaCalculationComboBox;
		private Label specialAreaCalculationLabel;
		private TextBox specialAreaCalculationTextBox;
		private CheckBox divideRunningIntegralCheckBox;
		private CheckBox runningIntegralPercentCheckBox;
		private Panel panel4;
		private Button buttonFinishAdjustRunningIntegral;
		private Button buttonAdjustRunningIntegral;
		/// <summary>
		/// Disposed in Dispose only when it is non-null.
		/// </summary>
		private IContainer components = null;
	}
}
