/*
 * Edit panel for the X limits of an Onset2Step's cursors, grouped into onset and transition
 * tangents. UpdateTextBox reads each limit from the model and formats it for its axis.
 * ValidateTextBox parses edited X text, converts it back and writes it with SetParameter. Two
 * flags break the feedback loop: writeChangesToStep is cleared while the form fills its own boxes,
 * and writeChangesToForm while the form writes to the model. That second flag stops
 * ParameterChanged from refreshing in the middle of a write. Model events are marshalled to the UI
 * thread when they arrive on another thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models
{
	public partial class Onset2LimitsForm : UserControl, IAnalysisLimitParametersForm
	{
		/// <summary>
		/// Order matters: X boxes come first, then Y boxes, in cursor order. A box's position picks
		/// its cursor and, for the last four, the Y axis.
		/// </summary>
		private List<TextBox> textBoxes = new List<TextBox>();

		private AnalysisModel model;
		private Onset2Step step;

		/// <summary>
		/// Gap in pixels left below the last visible text box when a group box is resized.
		/// </summary>
		private const int YSpacing = 14;

		private bool writeChangesToStep = true;
		private bool writeChangesToForm = true;

		private delegate void NoParametersDelegate();

		public Onset2LimitsForm(AnalysisModel model)
		{
			InitializeComponent();
			this.SetTopLevel(false);

			textBoxes.Add(onsetX1TextBox);
			textBoxes.Add(onsetX2TextBox);
			textBoxes.Add(transitionX1TextBox);
			textBoxes.Add(transitionX2TextBox);

			textBoxes.Add(onsetY1TextBox);
			textBoxes.Add(onsetY2TextBox);
			textBoxes.Add(transitionY1TextBox);
			textBoxes.Add(transitionY2TextBox);

			Attach(model);

			if (model != null)
			{
				model.ParameterChanged += model_ParameterChanged;
				model.CursorListChanged += model_CursorListChanged;
			}
		}

		private void textBox_Validating(object sender, CancelEventArgs e)
		{
			ValidateTextBox(sender as TextBox);
		}

		private void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				ValidateTextBox(sender as TextBox);
			}
		}

		/// <summary>
		/// Cursors 0 and 1 belong to the onset group, and 2 and 3 to the transition group. The
		/// onset group hides its second row unless both of its cursors are visible. The transition
		/// group is hidden when neither of its cursors is visible. It hides its first row unless
		/// both are visible, and in that case moves its second-row controls up into the first row.
		/// Each group's height shrinks to its last visible row plus YSpacing.
		/// </summary>
		private void AdjustVisibility()
		{
			List<int> cursorIndices = step.XCursorParametersVisible;
			List<int> cursorEnabled = step.XCursorParametersEnabled;

			bool visible = (cursorIndices.Contains(0) && cursorIndices.Contains(1));
			onsetX2Label.Visible = visible;
			onsetX2TextBox.Visible = visible;
			onsetY2Label.Visible = visible;
			onsetY2TextBox.Visible = visible;
			onsetTangentGroupBox.Height = visible 
				? onsetX2TextBox.Location.Y + onsetX2TextBox.Height + YSpacing 
				: onsetX1TextBox.Location.Y + onsetX1TextBox.Height + YSpacing;

			transitionTangentGroupBox.Visible = (cursorIndices.Contains(2) || cursorIndices.Contains(3));
			visible = (cursorIndices.Contains(2) && cursorIndices.Contains(3));
			transitionX1Label.Visible = visible;
			transitionX1TextBox.Visible = visible;
			transitionY1Label.Visible = visible;
			transitionY1TextBox.Visible = visible;
			int labelTop = visible ? onsetX2Label.Top : onsetX1Label.Top;
			int inputTop = visible ? onsetX2TextBox.Top : onsetX1TextBox.Top;
			transitionX2Label.Top = labelTop;
			transitionX2TextBox.Top = inputTop;
			transitionY2Label.Top = labelTop;
			transitionY2TextBox.Top = inputTop;

			transitionTangentGroupBox.Height = visible 
				? transitionX2TextBox.Location.Y + transitionX2TextBox.Height + YSpacing 
				: transitionX1TextBox.Location.Y + transitionX1TextBox.Height + YSpacing;

			onsetTangentGroupBox.Enabled = (cursorEnabled.Contains(0) || cursorEnabled.Contains(1));
			transitionTangentGroupBox.Enabled = (cursorEnabled.Contains(2) || cursorEnabled.Contains(3));
		}

		/// <summary>
		/// Rebinds the form to the model and refills the boxes without writing anything back to the
		/// step.
		/// </summary>
		public void Attach(AnalysisModel model)
		{
			this.model = model;
			if (model != null)
			{
				step = model.Step as Onset2Step;
				writeChangesToStep = false;
				AdjustVisibility();
				UpdateEndPoints();
				writeChangesToStep = true;
			}
		}

		private void UpdateEndPoints()
		{
			for (int index = 0; index < textBoxes.Count; index++)
			{
				UpdateTextBox(index);
			}

			Update();
		}

		private void ValidateTextBox(TextBox textBox)
		{
			if (writeChangesToStep)
			{
				int index = textBoxes.IndexOf(textBox);
				// Only the X boxes are wired to validation, so the box index is 0 to 3 and maps to
				// that cursor's limit index.
				index = step.XCursorIndices[index];
				double value;
				// Text that does not parse is ignored and stays in the box.
				if (double.TryParse(textBox.Text, out value))
				{
					// The display value is converted to an axis value. The axis value is then
					// converted to a base value unless the model works in graph values.
					value = model.AnalysedAxes[0].DisplayValueToAxisValue(value, model.AnalysedXVariable);
					if (!model.NeedGraphValues[0])
					{
						value = model.AnalysedAxes[0].AxisValueToBaseValue(value, model.AnalysedXVariable);
					}

					writeChangesToForm = false;
					model.SetParameter(AnalysisParameterType.LimitValue, index, value);
					writeChangesToForm = true;
					UpdateEndPoints();
				}
			}
		}

		private void model_ParameterChanged(object sender, AnalysisModelParameterChangedEventArgs e)
		{
			if (writeChangesToForm && e.Type == AnalysisParameterType.LimitValue)
			{
				if (!InvokeRequired)
				{
					UpdateEndPoints();
				}
				else
				{
					BeginInvoke(new NoParametersDelegate(UpdateEndPoints));
				}
			}
		}

		private void model_CursorListChanged(object sender, AnalysisModelCursorListChangedEventArgs e)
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

		private void UpdateTextBox(int index)
		{
			// Nothing is shown while data is still being selected.
			if (model.State != AnalysisStepState.SelectingData)
			{
				TextBox textBox = textBoxes[index];

				int cursorCount = step.XCursorIndices.Count;
				// Example with four cursor indices: box 5, the second Y box, reads limit 4 +
				// XCursorIndices[1], while box 1 reads limit XCursorIndices[1].
				double value = model.GetParameter(AnalysisParameterType.LimitValue, index/cursorCount * cursorCount + step.XCursorIndices[index % step.XCursorIndices.Count]);

				int axisIndex = (index < cursorCount) ? 0 : 1;

				if (model.NeedGraphValues[axisIndex] && model.AnalysedAxes[axisIndex] != null)
				{
					value = model.AnalysedAxes[axisIndex].AxisValueToBaseValue(value, model.AnalysedVariables[axisIndex]);
				}

				string formatedText = model.AnalysedAxes[axisIndex].GetFullDisplayVariable(0).Format(value, model.AnalysedAxes[axisIndex].Preferences, null);
				textBox.Text = formatedText;
			}
		}

		public void RefreshContents()
		{
			Attach(model);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// Unsubscribing lets the model drop its references to this form.
				if (model != null)
				{
					model.ParameterChanged -= model_ParameterChanged;
					model.CursorListChanged -= model_CursorListChanged;
					model = null;
				}
			}
			base.Dispose(disposing);
		}
	}
}
