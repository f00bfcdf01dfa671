using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;



namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Provides the visual interface for editing the first X cursor position.
	/// </summary>
	public class SingleCursorLimitsForm : UserControl, IAnalysisLimitParametersForm
	{
		#region Private Members


		private AnalysisModel model;
		private List<TextBox> textBoxes = new List<TextBox>();
		private bool writeChangesToStep = true;
		string _startYText;


		#endregion


		#region Constructor


		/// <summary>
		/// Builds the single-cursor editor: the text box order fixes the index mapping used
		/// elsewhere, with index 0 as the x box and index 1 as the y box.
		/// </summary>
		public SingleCursorLimitsForm(AnalysisModel model)
		{
			InitializeComponent();
			this.SetTopLevel(false);

			textBoxes.Add(xLeft1TextBox);
			textBoxes.Add(yLeft1TextBox);

			// Attach fills the boxes before the model handlers are hooked up, so this first fill
			// raises no handler of this form.
			Attach(model);

			if (model != null)
			{
				model.ParameterChanged += model_ParameterChanged;
				model.CursorListChanged += model_CursorListChanged;
			}
		}


		#endregion


		#region Event Handlers


		private void textBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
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

		#region IAnalysisLimitParametersForm Members

		/// <summary>
		/// Attach the view to a new model.
		/// </summary>
		public void Attach(AnalysisModel model)
		{
			this.model = model;
			if (model != null)
			{
				// Filling the boxes from the model must not write them back to the step, so writes
				// are turned off while the boxes are updated.
				writeChangesToStep = false;
				UpdateEndPoints();
				writeChangesToStep = true;
			}
		}
		#endregion


		/// <summary>
		/// Enables or disables this control based on the model state.
		/// </summary>
		private void AdjustVisibility()
		{
			Enabled = model.State == AnalysisStepState.SelectingInputParameters || model.State == AnalysisStepState.FinishedAndAdjusting;
		}

		/// <summary>
		/// Update the stored end points and update this form to show them.
		/// </summary>
		private void UpdateEndPoints()
		{
			for (int t = 0; t < textBoxes.Count; t++)
			{
				UpdateTextBox(t);
			}
			Update();
		}

		/// <summary>
		/// Deal with the contents of the specified textBox having changed.
		/// </summary>
		/// <param name="textBox">The text box whose contents have been changed.</param>
		private void ValidateTextBox(TextBox textBox)
		{
			// A y box whose text is unchanged since it gained focus is skipped, so tabbing through
			// it does not move the cursor to a re-interpolated x.
			if (textBox != yLeft1TextBox || textBox.Text != _startYText)
			{
				int i = textBoxes.IndexOf(textBox);
				if (writeChangesToStep)
				{
					double value;
					if (Double.TryParse(textBox.Text, out value))
					{
						// Index 0 is the x axis and every other index is the y axis.
						int axis = i == 0 ? 0 : 1;
						value = model.AnalysedAxes[axis].DisplayValueToAxisValue(value, model.AnalysedVariables[axis]);
						// Typed values are turned into axis values, and into base values only when
						// the model does not work in graph values.
						if (!model.NeedGraphValues[axis])
						{
							value = model.AnalysedAxes[axis].AxisValueToBaseValue(value,model.AnalysedVariables[axis]);
						}
						// A typed y value is turned into the x position where the curve first
						// crosses that y, and the cursor is set to that x.
						if (axis == 1)
						{
							// Take the y coordinate to the nearest x end point, estimating intermediate values
							
							// The x value corresponding to the y value
							double value2 = double.NaN;
							TAMatrix m = model.Step.MatrixInputData.InputData[0];
							double closestDiff = double.PositiveInfinity;
							int closestIndex = -1;
							// Largest y value and its index.  Use if y value is outside input data
							double furthestDiff = double.NegativeInfinity;
							int furthestIndex = -1;
							// Was the last data point less than the y value?
							bool lastPointWasLess = false;
							// A local maximum or minimum has been found
							bool foundSignChange = false;
							// Index of first value above or equal to y value
							int radix = -1;

							// The scan stops at the first row whose side of the typed y differs
							// from row 0, so only the first crossing is used.
							for (int r = 0, rowCount = m.RowCount; r < rowCount && !foundSignChange; r++)
							{
								double thisDiff = m[r, 1];
								if (r == 0)
								{
									lastPointWasLess = thisDiff <= value;
								}
								else if (thisDiff > value && lastPointWasLess || 
									thisDiff <= value && !lastPointWasLess)
								{
									foundSignChange = true;
									radix = r;
								}
								// closestDiff holds the smallest y seen and furthestDiff the
								// largest, despite their names.
								if (thisDiff < closestDiff)
								{
									closestDiff = thisDiff;
									closestIndex = r;
								}
								if (thisDiff > furthestDiff)
								{
									furthestDiff = thisDiff;
									furthestIndex = r;
								}
							}
							// With no crossing the y lies above or below all scanned data, so the
							// row of the nearer extreme y is used.
							if (!foundSignChange)
							{
								value2 = m[Math.Abs(closestDiff - value) > Math.Abs(furthestDiff - value) ? furthestIndex : closestIndex, 0];
							}
							else
							{
								// Linear interpolation
								double prevXValue = m[radix-1, 0];
								double xValue = m[radix, 0];
								double prevDiffValue = m[radix-1, 1];
								double diffValue = m[radix, 1];
								if (prevDiffValue == value)
								{
									value2 = prevXValue;
								}
								else if (diffValue == value)
								{
									value2 = xValue;
								}
								else
								{
									// Linear interpolation between the bracketing rows; for y=5
									// between (x=1,y=4) and (x=3,y=8) it gives x=1.5.
									value2 = (value-prevDiffValue)/(diffValue-prevDiffValue) * (xValue-prevXValue) + prevXValue;
								}
							}
							// The x found from a y entry is always stored in limit slot 0, the
							// same slot as the x box.
							model.SetParameter(AnalysisParameterType.LimitValue, GetLimitValueIndex(0), value2);
						}
						else
						{
							model.SetParameter(AnalysisParameterType.LimitValue, GetLimitValueIndex(i), value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps a text box index to a limit parameter index; derived forms may override it.
		/// </summary>
		protected virtual int GetLimitValueIndex(int textBoxIndex)
		{
			return textBoxIndex;
		}
		/// <summary>
		/// Deal with the limit values being changed on the model.
		/// </summary>
		private void model_ParameterChanged(object sender, AnalysisModelParameterChangedEventArgs e)
		{
			if (e.Type == AnalysisParameterType.LimitValue)
			{
				// Model events may come from another thread, so the update is marshalled to the UI
				// thread.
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

		/// <summary>
		/// Deal with cursor changes (interactive or not) on the model.
		/// </summary>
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

		#endregion

		#region Private Methods

		/// <summary>
		/// Update the text box to contain the correct value and units.
		/// </summary>
		/// <param name="index">The index of the text box.</param>
		private void UpdateTextBox(int index)
		{
			// While the step is idle the boxes keep their old text.
			if (model.State != AnalysisStepState.SelectingData)
			{
				TextBox textBox = textBoxes[index];
				double value;
				int axis;
				// The y box shows the same limit as the x box but converted on the y axis.
				value = GetLimitValue(model, index, out axis);
				if (model.NeedGraphValues[axis] && model.AnalysedAxes[axis] != null)
				{
					value = model.AnalysedAxes[axis].AxisValueToBaseValue(value, model.AnalysedVariables[axis]);
				}
				string formatString = model.AnalysedAxes[axis].GetFullDisplayVariable(0).Format(value, model.AnalysedAxes[axis].Preferences, null, false, 0, false);
				textBox.Text = formatString;
			}
		}

		/// <summary>
		/// Gets the value of the cursor for display for the indexed text box.
		/// </summary>
		/// <param name="model">The analysis model</param>
		/// <param name="index">The index of the text box</param>
		/// <param name="axis">The axis, X or Y, that the limit corresponds to.</param>
		/// <returns>The value to place in the text box</returns>
		protected virtual double GetLimitValue(AnalysisModel model, int index, out int axis)
		{
			List<int> xCursorIndices = ((WizardStep)model.Step).XCursorIndices;
			int cursorCount = xCursorIndices.Count;
			// For index 1 with one cursor this gives (1/1)*1 + XCursorIndices[0], which is 1 + the
			// cursor's index.
			double value = model.GetParameter(AnalysisParameterType.LimitValue, (index / cursorCount) * cursorCount + xCursorIndices[index % model.Step.XCursorIndices.Count]);
			// Indices below the cursor count are x boxes, the rest y boxes.
			bool xAxis = index < cursorCount;
			axis = xAxis ? 0 : 1;
			return value;
		}

		private delegate void NoParametersDelegate();

		#endregion

		#region IAnalysisParametersForm Members



		private void yLeft1TextBox_Enter(object sender, EventArgs e)
		{
			// Remembers the y text on entry so that ValidateTextBox can tell whether the user
			// changed it.
			_startYText = yLeft1TextBox.Text;
		}

		public void RefreshContents()
		{
			Attach(model);
		}

		#endregion

		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (model != null)
				{
					// Unhooks the model events so a model that lives on does not keep this control
					// alive.
					model.ParameterChanged -= model_ParameterChanged;
					model.CursorListChanged -= model_CursorListChanged;
					model = null;
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleCursorLimitsForm));
			this.leftEndPointGroupBox = new System.Windows.Forms.GroupBox();
			this.yLeft1Label = new System.Windows.Forms.Label();
			this.yLeft1TextBox = new System.Windows.Forms.TextBox();
			this.xLeft1TextBox = new System.Windows.Forms.TextBox();
			this.xLeft1Label = new System.Windows.Forms.Label();
			this.leftEndPointGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// leftEndPointGroupBox
			// 
			this.leftEndPointGroupBox.Controls.Add(this.yLeft1Label);
			this.leftEndPointGroupBox.Controls.Add(this.yLeft1TextBox);
			this.leftEndPointGroupBox.Controls.Add(this.xLeft1TextBox);
			this.leftEndPointGroupBox.Controls.Add(this.xLeft1Label);
			resources.ApplyResources(this.leftEndPointGroupBox, "leftEndPointGroupBox");
			this.leftEndPointGroupBox.Name = "leftEndPointGroupBox";
			this.leftEndPointGroupBox.TabStop = false;
			// 
			// yLeft1Label
			// 
			resources.ApplyResources(this.yLeft1Label, "yLeft1Label");
			this.yLeft1Label.Name = "yLeft1Label";
			// 
			// yLeft1TextBox
			// 
			resources.ApplyResources(this.yLeft1TextBox, "yLeft1TextBox");
			this.yLeft1TextBox.Name = "yLeft1TextBox";
			this.yLeft1TextBox.Enter += new System.EventHandler(this.yLeft1TextBox_Enter);
			this.yLeft1TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			this.yLeft1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// xLeft1TextBox
			// 
			resources.ApplyResources(this.xLeft1TextBox, "xLeft1TextBox");
			this.xLeft1TextBox.Name = "xLeft1TextBox";
			this.xLeft1TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			this.xLeft1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// xLeft1Label
			// 
			resources.ApplyResources(this.xLeft1Label, "xLeft1Label");
			this.xLeft1Label.Name = "xLeft1Label";
			// 
			// SingleCursorLimitsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.leftEndPointGroupBox);
			this.Name = "SingleCursorLimitsForm";
			this.leftEndPointGroupBox.ResumeLayout(false);
			this.leftEndPointGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.GroupBox leftEndPointGroupBox;
		private System.Windows.Forms.Label yLeft1Label;
		private System.Windows.Forms.TextBox yLeft1TextBox;
		private System.Windows.Forms.TextBox xLeft1TextBox;
		private System.Windows.Forms.Label xLeft1Label;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	}
}
