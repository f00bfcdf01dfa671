/*
 * Hosts editable boxes for the cursor limit values of an Endset2Step and keeps them in step with
 * its analysis model in both directions. Attach binds the model and its step, lays out the two
 * groups from the step's visible and enabled cursor lists, then fills every box from the model's
 * limit values. Typing a number into one of the four X boxes and pressing Enter, or leaving the
 * box, converts it to the X axis's units and writes it back through SetParameter, after which all
 * boxes are refilled. Model events for limit changes and cursor-list changes are moved onto the UI
 * thread before they refresh the boxes or the layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TANotificationCenter;

namespace CalroVex.CommonComponents.Analysis.Models
{
    public partial class Endset2LimitsForm : UserControl, IAnalysisLimitParametersForm
    {
        // Models Endset2 Limits form
        #region delegates
        private delegate void NoParametersDelegate();
        #endregion

        #region private members
        /// <summary>
        /// Set by Attach; every conversion and every parameter read or write in this form goes
        /// through it.
        /// </summary>
        private AnalysisModel model;
        /// <summary>
        /// The model's step cast to Endset2Step; its XCursorIndices map box positions to limit
        /// indices, and its cursor lists drive the layout.
        /// </summary>
        private Endset2Step step;
        /// <summary>
        /// Position matters: 0 to 3 hold the X boxes and 4 to 7 the matching Y boxes, and both
        /// UpdateTextBox and ValidateTextBox work from a box's position here.
        /// </summary>
        private List<TextBox> textBoxes = new List<TextBox>();

        /// <summary>
        /// Cleared while Attach fills the boxes, so ValidateTextBox does nothing during that time.
        /// </summary>
        private bool writeChangesToStep = true;
        /// <summary>
        /// Cleared around the form's own SetParameter call, so model_ParameterChanged skips the
        /// refresh that ValidateTextBox then does itself.
        /// </summary>
        private bool writeChangesToForm = true;

        #endregion
        #region constructor / destructor
        /// <summary>
        /// The boxes are listed before Attach because Attach fills them by position. Events are
        /// subscribed only when a model is given, so a null model leaves the form unbound and its
        /// boxes unfilled.
        /// </summary>
        public Endset2LimitsForm(AnalysisModel model)
        {
            InitializeComponent();

            // Change form to a regular one from a toplevel one
            this.SetTopLevel(false);

            // Form elements
            this.textBoxes.Add(this.transitionX1TextBox);
            this.textBoxes.Add(this.transitionX2TextBox);
            this.textBoxes.Add(this.onsetX1TextBox);
            this.textBoxes.Add(this.onsetX2TextBox);
            this.textBoxes.Add(this.transitionY1TextBox);
            this.textBoxes.Add(this.transitionY2TextBox);
            this.textBoxes.Add(this.onsetY1TextBox);
            this.textBoxes.Add(this.onsetY2TextBox);

            this.Attach(model);

            if (model != null)
            {
                model.ParameterChanged += new EventHandler<AnalysisModelParameterChangedEventArgs>(model_ParameterChanged);
                model.CursorListChanged += new EventHandler<AnalysisModelCursorListChangedEventArgs>(model_CursorListChanged);
            }
        }

        #endregion
        #region gui event handling
        /// <summary>
        /// Only the four X boxes have this handler and the key handler attached, so only they write
        /// values back. Validation is never cancelled, so focus always moves on even when the text
        /// doesn't parse.
        /// </summary>
        private void textBox_Validating(object sender, CancelEventArgs e)
        {
            this.ValidateTextBox(sender as TextBox);
        }

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits the value at once, without waiting for focus to leave the box.
            if (e.KeyChar == '\r')
            {
                this.ValidateTextBox(sender as TextBox);
            }
        }
        #endregion
        #region public methods
        /// <summary>
        /// Cursors 2 and 3 drive the onset group, and cursors 0 and 1 drive the transition group.
        /// When cursors 2 and 3 are not both visible, the onset first row is hidden. Its second row
        /// is then moved to the first-row tops, taken from the transition group's controls. Each
        /// group's height ends YSpacing below its lowest shown box. Example: visible list [0, 3]
        /// gives one row in each group.
        /// </summary>
        private void AdjustVisibility()
        {
            // Hiding, showing the tangent manual entry boxes..
            // or not.

            var xVis = step.XCursorParametersVisible;
            var xEnabled = step.XCursorParametersEnabled;

            // Onset group.
            bool bVisible = xVis.Contains(2) && xVis.Contains(3);
            this.onsetX1Label.Visible = bVisible;
            this.onsetX1TextBox.Visible = bVisible;
            this.onsetY1Label.Visible = bVisible;
            this.onsetY1TextBox.Visible = bVisible;

            int nUp = bVisible ? this.transitionX2Label.Top : this.transitionX1Label.Top;
            int nDown = bVisible ? this.transitionX2TextBox.Top : this.transitionX1TextBox.Top;

            this.onsetX2Label.Top = nUp;
            this.onsetX2TextBox.Top = nDown;
            this.onsetY2Label.Top = nUp;
            this.onsetY2TextBox.Top = nDown;

            this.onsetTangentGroupBox.Height = bVisible ? this.onsetX2TextBox.Location.Y + this.onsetX2TextBox.Height
                                                          + YSpacing: this.onsetX1TextBox.Location.Y + this.onsetX1TextBox.Height 
                                                          + YSpacing;

            // Transition Group.
            this.transitionTangentGroupBox.Visible = (xVis.Contains(0) || xVis.Contains(1));

            bVisible = xVis.Contains(0) && xVis.Contains(1);
            this.transitionX2Label.Visible = bVisible;
            this.transitionX2TextBox.Visible = bVisible;
            this.transitionY2Label.Visible = bVisible;
            this.transitionY2TextBox.Visible = bVisible;

            this.transitionTangentGroupBox.Height = bVisible ? this.transitionX2TextBox.Location.Y + this.transitionX2TextBox.Height
                                                               + YSpacing: this.transitionX1TextBox.Location.Y + this.transitionX1TextBox.Height
                                                               + YSpacing;
            // Enabling/Disabling text boxes. ------------------------------
            this.onsetTangentGroupBox.Enabled = xEnabled.Contains(2) || xEnabled.Contains(3);
            // The enabled lists are empty once the step is finished, so the groups stay visible
            // but can't be edited.
            this.transitionTangentGroupBox.Enabled = xEnabled.Contains(0) || xEnabled.Contains(1);

        }
        
        /// <summary>
        /// Can be called again through RefreshContents to re-read the layout and values. It does
        /// not touch event subscriptions, which the constructor made for the model it was given.
        /// </summary>
        public void Attach(AnalysisModel model)
        {
            this.model = model;

            if (model != null)
            {
                this.step = model.Step as Endset2Step;
                
                // Ensure that values read in this way do not cause the update of the step
                writeChangesToStep = false;

                // Hide or show manual tangent entry, based on the step's settings.
                AdjustVisibility();

                this.UpdateEndPoints();
                writeChangesToStep = true;
            }
        }

        /// <summary>
        /// Refills all eight boxes, then Update repaints the control right away.
        /// </summary>
        private void UpdateEndPoints()
        {
            for (int i = 0; i < this.textBoxes.Count; i++)
            {
                this.UpdateTextBox(i);
            }

            this.Update();
        }

        private void ValidateTextBox(TextBox textBox)
        {
            if (writeChangesToStep)
            {
                // The position in textBoxes (0 to 3 for the X boxes that have this handler) is
                // mapped through XCursorIndices to the limit index the step uses.
                int index = this.textBoxes.IndexOf(textBox);
                index = this.step.XCursorIndices[index];
                
                double newValue;
                // Text that doesn't parse is left as typed, and nothing is written.
                if (Double.TryParse(textBox.Text, out newValue))
                {
                    // Convert value to used units
                    newValue = model.AnalysedAxes[0].DisplayValueToAxisValue(newValue, model.AnalysedXVariable);
                    // The value stays in axis units when the model needs graph values, and is
                    // converted on to base units otherwise.
                    if (!model.NeedGraphValues[0])
                    {
                        newValue = model.AnalysedAxes[0].AxisValueToBaseValue(newValue, model.AnalysedXVariable);
                    }
                    
                    writeChangesToForm = false;

                    // Change value in step.
                    this.model.SetParameter(AnalysisParameterType.LimitValue, index, newValue);
                    writeChangesToForm = true;
                    // Reformats every box from the stored values, so the typed text is replaced by
                    // its formatted form.
                    this.UpdateEndPoints();
                }
            }
        }

        /// <summary>
        /// Only LimitValue changes refresh the boxes; other parameter types are ignored.
        /// BeginInvoke queues the refresh on the UI thread without blocking the thread that raised
        /// the event.
        /// </summary>
        private void model_ParameterChanged(object sender, AnalysisModelParameterChangedEventArgs e)
        {
            if (this.writeChangesToForm)
            {
                if (e.Type == AnalysisParameterType.LimitValue)
                {
                    if (!this.InvokeRequired)
                    {   
                        this.UpdateEndPoints();
                    }
                    else
                    {
                        this.BeginInvoke(new NoParametersDelegate(this.UpdateEndPoints));
                    }
                }
            }
        }

        /// <summary>
        /// Relayout is not gated by writeChangesToForm. The step raises this event when a tangent
        /// type input changes.
        /// </summary>
        private void model_CursorListChanged(object sender, AnalysisModelCursorListChangedEventArgs e)
        {
            if (!this.InvokeRequired)
            {
                this.AdjustVisibility();
            }
            else
            {
                this.BeginInvoke(new NoParametersDelegate(this.AdjustVisibility));
            }
        }

        /// <summary>
        /// Nothing is written while the model is selecting data, so the boxes keep their previous
        /// text. Positions at or past the count of XCursorIndices read the Y half of the limit
        /// parameters and use axis 1; earlier positions read X and use axis 0. Example with four
        /// indices: position 5 reads 5 / 4 * 4 = 4 plus XCursorIndices[1].
        /// </summary>
        private void UpdateTextBox(int index)
        {
            if (this.model.State != AnalysisStepState.SelectingData)
            {
                TextBox textBox = this.textBoxes[index];
                
                int pointsOnOneAxis = this.step.XCursorIndices.Count;
                double value = this.model.GetParameter(AnalysisParameterType.LimitValue, index / pointsOnOneAxis * pointsOnOneAxis + this.step.XCursorIndices[index % this.step.XCursorIndices.Count]);
                
                int idx = index >= pointsOnOneAxis ? 1: 0;

                // When graph values are in use, the stored value is converted to base units before
                // it is formatted with the axis preferences.
                if (model.NeedGraphValues[idx] && this.model.AnalysedAxes[idx] != null)
                {
                    value = this.model.AnalysedAxes[idx].AxisValueToBaseValue(value, this.model.AnalysedVariables[idx]);
                }

                string text = this.model.AnalysedAxes[idx].GetFullDisplayVariable(0).Format(
                    value,
                    this.model.AnalysedAxes[idx].Preferences);

                textBox.Text = text;
            }
        }

        /// <summary>
        /// Re-runs Attach with the current model, re-reading the step, layout and values.
        /// </summary>
        public void RefreshContents()
        {
            Attach(model);
        }

        /// <summary>
        /// The handlers are removed using new delegate instances. These match the stored handlers
        /// because delegate equality compares target and method. Clearing the model afterwards
        /// drops the form's reference to it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

                if (model != null)
                {
                    model.ParameterChanged -= new EventHandler<AnalysisModelParameterChangedEventArgs>(model_ParameterChanged);
                    model.CursorListChanged -= new EventHandler<AnalysisModelCursorListChangedEventArgs>(model_CursorListChanged);
                    model = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
