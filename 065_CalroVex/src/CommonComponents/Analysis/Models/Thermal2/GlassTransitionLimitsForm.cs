using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using System.ComponentModel;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	/// <summary>
	/// Glass Transition Limits Form
	/// </summary>
	public partial class GlassTransitionLimitsForm : UserControl, IAnalysisResizingForm, IAnalysisLimitParametersForm
	{
		/// <summary>
		/// Maximum Constructor
		/// </summary>
		/// <param name="model"> Model to be used for this form </param>
		public GlassTransitionLimitsForm(GlassTransitionModel model)
        {
			// Layout
    		InitializeComponent();
           
            // Additional stuff
            this.SetTopLevel(false);
            // The order of this list is the index used against XCursorIndices and by
            // UpdateTextBox, so the six X boxes must stay first, in onset, transition, end order.
            this._textBoxes.Add(this.onsetX1TextBox);
            this._textBoxes.Add(this.onsetX2TextBox);
            this._textBoxes.Add(this.transitionX1TextBox);
            this._textBoxes.Add(this.transitionX2TextBox);
            this._textBoxes.Add(this.endX1TextBox);
            this._textBoxes.Add(this.endX2TextBox);
            this._textBoxes.Add(this.onsetY1TextBox);
            this._textBoxes.Add(this.onsetY2TextBox);
            this._textBoxes.Add(this.transitionY1TextBox);
            this._textBoxes.Add(this.transitionY2TextBox);
            this._textBoxes.Add(this.endY1TextBox);
            this._textBoxes.Add(this.endY2TextBox);
            // Captured before Attach so AdjustVisibility can restore the full width and the end
            // group's position after collapsing the transition group.
            this._originalWidth = this.Width;
            this._originalEndTangentGroupBoxLeft = this.endTangentGroupBox.Left;
            // Attach runs before the events are hooked, so the initial fill of the text boxes
            // raises no write-back to the model.
            this.Attach(model);

			if (model != null)
			{
				model.ParameterChanged += new EventHandler<AnalysisModelParameterChangedEventArgs>(model_ParameterChanged);
                model.CursorListChanged += new EventHandler<AnalysisModelCursorListChangedEventArgs>(model_CursorListChanged);
			}
		}
	
		/// <summary>
		/// Delegate for invoking operations with no parameters
		/// </summary>
		delegate void NoParametersDelegate();

		/// <summary>
		/// Only X text boxes are wired to Validating and KeyPress, so Y boxes are display only.
		/// </summary>
		private GlassTransitionModel _model = null;
		private GlassTransitionStep _step;
		
		private readonly List<TextBox> _textBoxes = new List<TextBox>();
		// Keeps track of whether we update from the form or not.
		private bool _writeChangesToStep = true;
		// Keeps track of whether we update from the analysis or not.
		private bool _writeChangesToForm = true;
		// Y Spacing for the textbox groups - as in from the bottom of the last X cursor 
		// to the bottom of the group.
		private const int YSpacing = 14;
		private int _originalWidth;
		private int _originalEndTangentGroupBoxLeft;
		/// <summary>
		/// Update the visibility of the cursor textboxes.
		/// </summary>
		private void AdjustVisibility()
		{
			// The filter contains the list of visible values.
			List<int> filter = this._step.XCursorParametersVisible;
			// The enabled list contains the list of enabled cursor parameters.
			List<int> enabled = this._step.XCursorParametersEnabled;
			// Is there a tangent line for the onset ?
			bool tangentLine = filter.Contains(0) && filter.Contains(1);
			// The second onset pair shows only when both cursor parameters 0 and 1 are visible;
			// the group shrinks to fit the first pair otherwise.
			onsetX2Label.Visible = tangentLine;
			onsetX2TextBox.Visible = tangentLine;
			onsetY2Label.Visible = tangentLine;
			onsetY2TextBox.Visible = tangentLine;
			this.onsetTangentGroupBox.Height = tangentLine ? 
				this.onsetX2TextBox.Location.Y + this.onsetX2TextBox.Height + YSpacing :
				this.onsetX1TextBox.Location.Y + this.onsetX1TextBox.Height + YSpacing;
			// Is there a tangent line for the transition point ?
			bool transition = filter.Contains(2) || filter.Contains(3);
			// The transition group shows if either cursor 2 or 3 is visible, while its second pair
			// needs both.
			transitionTangentGroupBox.Visible = transition;
			tangentLine = filter.Contains(2) && filter.Contains(3);
			transitionX2Label.Visible = tangentLine;
			transitionX2TextBox.Visible = tangentLine;
			transitionY2Label.Visible = tangentLine;
			transitionY2TextBox.Visible = tangentLine;
			this.transitionTangentGroupBox.Height = tangentLine ? 
				this.transitionX2TextBox.Location.Y + this.transitionX2TextBox.Height + YSpacing :
				this.transitionX1TextBox.Location.Y + this.transitionX1TextBox.Height + YSpacing;
			// Is there a tangent line for the end ?
			tangentLine = filter.Contains(4) && filter.Contains(5);
			// For the end tangent the first pair is the optional one, so the second pair is moved
			// up to the row the onset group would use.
			endX1Label.Visible = tangentLine;
			endX1TextBox.Visible = tangentLine;
			endY1Label.Visible = tangentLine;
			endY1TextBox.Visible = tangentLine;
			// Set the vertical position of the X2 label and textbox
			int y = tangentLine ? this.onsetX2Label.Top : this.onsetX1Label.Top;
			int y2 = tangentLine ? this.onsetX2TextBox.Top : this.onsetX1TextBox.Top;
			this.endX2Label.Top = y;
			this.endX2TextBox.Top = y2;
			this.endY2Label.Top = y;
			this.endY2TextBox.Top = y2;
			this.endTangentGroupBox.Height = tangentLine ? 
				this.endX2TextBox.Location.Y + this.endX2TextBox.Height + YSpacing :
				this.endX1TextBox.Location.Y + this.endX1TextBox.Height + YSpacing;
			// Check whether we need to shift the group box to the left
			this.endTangentGroupBox.Left = transition ? this._originalEndTangentGroupBoxLeft : this.transitionTangentGroupBox.Left;
			// Check for enable/disable
			this.onsetTangentGroupBox.Enabled  = enabled.Contains(0) || enabled.Contains(1);
			this.transitionTangentGroupBox.Enabled  = enabled.Contains(2) || enabled.Contains(3);
			this.endTangentGroupBox.Enabled  = enabled.Contains(4) || enabled.Contains(5);
			// Determine the new size of the form.
			int width = transition ? this._originalWidth : this._originalEndTangentGroupBoxLeft;
			// The tool window may not be set yet while the constructor runs; OwningToolWindow's
			// setter repeats this adjustment later.
			if (_owningToolWindow != null)
				  this._owningToolWindow.FormResized(this, width);
		}

		/// <summary>
		/// Attach the given model to this form.
		/// </summary>
		/// <param name="model"></param>
		public void Attach(GlassTransitionModel model)
		{
			this._model = model;
            if (this._model != null)
            {
                this._step = this._model.Step as GlassTransitionStep;
                // Writing is suppressed while filling the boxes so setting Text cannot push values
                // back into the step.
                this._writeChangesToStep = false;
                this.AdjustVisibility();
                this.UpdateEndPoints();
                this._writeChangesToStep = true;
            }
		}

		/// <summary>
		/// Update the endpoints.
		/// </summary>
		private void UpdateEndPoints()
		{
            for (int ix = 0; ix < this._textBoxes.Count; ++ix)
                this.UpdateTextBox(ix);
            // Forces an immediate repaint so new values show before further events are handled.
            this.Update();
		}

		/// <summary>
		/// Update the model with a validated textbox changed
		/// </summary>
		/// <param name="textBox"></param>
		private void ValidateTextBox(TextBox textBox)
		{
			if (this._writeChangesToStep)
			{
				int index = this._textBoxes.IndexOf(textBox);
				// Maps the text box position to the step's cursor parameter index; this assumes
				// the box is among the first XCursorIndices.Count entries.
				index = this._step.XCursorIndices[index];
				double value;
				// A failed parse writes nothing; the boxes are refreshed from the step instead.
				if (!double.TryParse(textBox.Text, out value))
				{
					this.UpdateEndPoints();
					return;
				}
				// This step may have a different Y axis for each of the input graphs / streams
				value = this._model.AnalysedAxes[0].DisplayValueToAxisValue(value, this._model.AnalysedXVariable);
				// Convert the value to the default unit for the step unless we're editing Y values.
				if (!this._model.NeedGraphValues[0]) 
					value = this._model.AnalysedAxes[0].AxisValueToBaseValue(value, this._model.AnalysedXVariable);
				// Suppresses the ParameterChanged echo of our own write; the explicit
				// UpdateEndPoints below refreshes instead, picking up any value the step clamps or
				// moves.
				_writeChangesToForm = false;
				this._model.SetParameter(AnalysisParameterType.LimitValue, index, value);
				_writeChangesToForm = true;

				// Update any changes that may have occurred from the step to this form.
				this.UpdateEndPoints();
			}
		}

		/// <summary>
		/// Update the form with changes to the model.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void model_ParameterChanged(object sender, AnalysisModelParameterChangedEventArgs e)
		{
			// Only limit values concern this form; other parameter types are ignored.
			if (this._writeChangesToForm && e.Type == AnalysisParameterType.LimitValue)
			{
				// This callback could come from elsewhere .. make sure its on the correct thread.
				if (!this.InvokeRequired)
					this.UpdateEndPoints();
				else
					this.BeginInvoke(new NoParametersDelegate(this.UpdateEndPoints));
			}
		}

		/// <summary>
		/// Update the form with changes to the model.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void model_CursorListChanged(object sender, AnalysisModelCursorListChangedEventArgs e)
		{
			// This callback could come from elsewhere .. make sure its on the correct thread.
			if (!this.InvokeRequired)
				this.AdjustVisibility();
			else
				this.BeginInvoke(new NoParametersDelegate(this.AdjustVisibility));
		}

		private void UpdateTextBox(int index)
		{
			// Nothing is shown until the model has left the SelectingData state.
			if (this._model.State != AnalysisStepState.SelectingData)
			{
                TextBox textBox = this._textBoxes[index];
                // When multiple analyzed graphs in same model, there will be multiple XCursors per
                // textbox. Need to de-aggregate...
                int actual = this._step.XCursorIndices.Count;
				// With several analysed graphs, boxes beyond the first XCursorIndices.Count map
				// into the next block; for example with 6 indices, index 8 reads parameter 6 +
				// XCursorIndices[2].
				double value = this._model.GetParameter(AnalysisParameterType.LimitValue, ((index / actual * actual) + this._step.XCursorIndices[index % this._step.XCursorIndices.Count]));
                
                // Any index past the first block uses the second graph's axis, so at most two
                // analysed graphs are supported here.
                int offset = index < actual ? 0 : 1;
                if (this._model.NeedGraphValues[offset] && this._model.AnalysedAxes[offset] != null)
					value = this._model.AnalysedAxes[offset].AxisValueToBaseValue(value, this._model.AnalysedVariables[offset]);
                
                string decodedValue = this._model.AnalysedAxes[offset].GetFullDisplayVariable(0).Format(value, this._model.AnalysedAxes[offset].Preferences, (VariableOverrideCollection)null, false, 0, false);
				textBox.Text = decodedValue; 
			}
		}

		private void textBox_Validating(object sender, CancelEventArgs e)
		{
			this.ValidateTextBox(sender as TextBox);
		}

		private void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter commits immediately rather than waiting for focus to leave.
			if (e.KeyChar == '\r')
				this.ValidateTextBox(sender as TextBox);
		}
		#region IAnalysisContainingToolWindow Members

		private IAnalysisContainingToolWindow _owningToolWindow;
		/// <summary>
		/// OwningToolWindow is used when we need to let the tool window know that we want
		/// to update ourselves and adjust the size of the host.
		/// </summary>
		public IAnalysisContainingToolWindow OwningToolWindow
		{
			// Setting the owner re-runs the layout so the host is told the right width.
			set
			{
				this._owningToolWindow = value;
				// Adjust the visibility
				this.AdjustVisibility();
			}
		}

		#endregion
		#region IAnalysisLimitParametersForm Members

		public void RefreshContents()
		{
			// Re-attaches the current model, re-reading the step and rebuilding layout and values.
			this.Attach(this._model);
		}

	
		#endregion
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">disposing</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();

				if (this._model != null)
				{
					// Unhook the model
					this._model.ParameterChanged -= new EventHandler<AnalysisModelParameterChangedEventArgs>(model_ParameterChanged);
                    this._model.CursorListChanged -= new EventHandler<AnalysisModelCursorListChangedEventArgs>(model_CursorListChanged);
					// Cleared so a later RefreshContents or event cannot reach the released model.
					this._model = null;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		#endregion Dispose
	}
}
