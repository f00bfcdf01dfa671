/*
 * A user control that shows and edits the x and y values of peak integration limit cursors in
 * three group boxes: left end point, onset and right end point. The constructor gathers twelve
 * text boxes into an ordered list, attaches the model and subscribes to its events. A committed
 * edit goes through ValidateTextBox into the model's SetParameter. Model events then refresh the
 * boxes through UpdateEndPoints, or re-run AdjustVisibility, which hides and resizes the groups
 * and reports a new width to the owning tool window. Two flags stop these paths from feeding back
 * into each other.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    public partial class PeakIntegrationLimitsForm : UserControl, IAnalysisResizingForm, IAnalysisLimitParametersForm
    {
        private PeakIntegrationModel _model;
        private PeakIntegrationStep _step;
        /// <summary>
        /// Padding in pixels added below the lowest visible text box whenever a group box's height
        /// is recomputed.
        /// </summary>
        private const int YSpacing = 14;
        /// <summary>
        /// Width taken from the designer layout; it is reported to the tool window whenever the
        /// onset group is shown.
        /// </summary>
        private readonly int _originalWidth;
        private IAnalysisContainingToolWindow _owningToolWindow;
        /// <summary>
        /// Order matters: the first half holds x boxes and the second half holds y boxes in the
        /// same slot order, and UpdateTextBox derives each parameter index from a box's position
        /// here.
        /// </summary>
        private readonly List<TextBox> _textBoxes = new List<TextBox>();
        /// <summary>
        /// Cleared while Attach refills the boxes so that ValidateTextBox writes nothing back to
        /// the model.
        /// </summary>
        private bool _writeChangesToStep = true;
        private bool _writeChangesToForm = true; // separate flag to avoid flicker from changing es/ee due to changing es/el and vice versa

        /// <summary>
        /// Lets UpdateEndPoints or AdjustVisibility be queued onto the UI thread with BeginInvoke.
        /// </summary>
        private delegate void NoParametersDelegate();

        public PeakIntegrationLimitsForm(PeakIntegrationModel model)
        {
            InitializeComponent();
            // Prevent toplevel from being turned back on by setting parent after InitializeComponent
            this.SetTopLevel(false);

            // Slots 0 and 1 are the left end point, 2 and 3 the onset, and 4 and 5 the right end
            // point, matching the cursor numbers that AdjustVisibility tests.
            _textBoxes.Add(xLeft1TextBox);
            _textBoxes.Add(xLeft2TextBox);
            _textBoxes.Add(onsetX1TextBox);
            _textBoxes.Add(onsetX2TextBox);
            _textBoxes.Add(xRight1TextBox);
            _textBoxes.Add(xRight2TextBox);
            _textBoxes.Add(yLeft1TextBox);
            _textBoxes.Add(yLeft2TextBox);
            _textBoxes.Add(onsetY1TextBox);
            _textBoxes.Add(onsetY2TextBox);
            _textBoxes.Add(yRight1TextBox);
            _textBoxes.Add(yRight2TextBox);

            // Captured before Attach runs AdjustVisibility, so it holds the designer width.
            _originalWidth = this.Width;

            // With a null model, Attach only stores null and no events are subscribed.
            Attach(model);

            if (model != null)
            {
                // Both handlers are removed again in Dispose.
                model.ParameterChanged += model_ParameterChanged;
                model.CursorListChanged += model_CursorListChanged;
            }
        }

        private void textBox_Validating(object sender, CancelEventArgs e)
        {
            // e.Cancel is never set, so focus always leaves the box; text that does not parse is
            // simply ignored.
            ValidateTextBox(sender as TextBox);
        }

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits the value without leaving the box; only the x boxes hook this handler.
            if (e.KeyChar.Equals('\r'))
            {
                ValidateTextBox(sender as TextBox);
            }
        }

        // update display after model has been changed
        private void AdjustVisibility()
        {
            // Needs a non-null _step. A group is shown if either of its two cursor numbers is
            // visible, and enabled if either is enabled.
            var xEnabled = _step.XCursorParametersVisible;
            var eEnabled = _step.XCursorParametersEnabled;

            // set visibility
            leftEndPointGroupBox.Visible = xEnabled.Contains(0) || xEnabled.Contains(1);
            rightEndPointGroupBox.Visible = xEnabled.Contains(4) || xEnabled.Contains(5);

            // set enableing
            leftEndPointGroupBox.Enabled = eEnabled.Contains(0) || eEnabled.Contains(1);
            rightEndPointGroupBox.Enabled = eEnabled.Contains(4) || eEnabled.Contains(5);

            int bottomTextbox;
            // fix bottom textbox
            var series = xEnabled.Contains(0) && xEnabled.Contains(1);// show y cursors only if x cursors are shown
            xLeft2Label.Visible = series;
            xLeft2TextBox.Visible = series;
            yLeft2Label.Visible = series;
            yLeft2TextBox.Visible = series;
            // Height ends YSpacing below the lowest shown row; for example, a second box at Y=40
            // with height 20 gives a group height of 74.
            bottomTextbox = series ? xLeft2TextBox.Location.Y + xLeft2TextBox.Height + YSpacing : xLeft1TextBox.Location.Y + xLeft1TextBox.Height + YSpacing;
            leftEndPointGroupBox.Height = bottomTextbox;

            // fix top textbox in right
            series = xEnabled.Contains(5) && xEnabled.Contains(4);// show y cursors only if x cursors are shown
            xRight1Label.Visible = series;
            xRight1TextBox.Visible = series;
            yRight1Label.Visible = series;
            yRight1TextBox.Visible = series;
            // When only one right cursor is shown, the first row is hidden and the second row
            // moves up to the left group's first-row top, so no empty gap is left.
            var XLabelTop = series ? xLeft2Label.Top : xLeft1Label.Top;
            var XLabelTextBoxs = series ? xLeft2TextBox.Top : xLeft1TextBox.Top;
            xRight2Label.Top = XLabelTop;
            xRight2TextBox.Top = XLabelTextBoxs;
            yRight2Label.Top = XLabelTop;
            yRight2TextBox.Top = XLabelTextBoxs;

            bottomTextbox = series ? xRight2TextBox.Location.Y + xRight2TextBox.Height + YSpacing : xRight1TextBox.Location.Y + xRight1TextBox.Height + YSpacing;
            rightEndPointGroupBox.Height = bottomTextbox;

            // Without onset calculation the onset group stays hidden whatever cursors are visible.
            if(!_step.CalculateOnset)
            {
                onsetEndpointGroupBox.Visible = false;
            }
            else
            {
                // fix top textbox in onset
                onsetEndpointGroupBox.Visible = xEnabled.Contains(2) || xEnabled.Contains(3);
                series = xEnabled.Contains(2) && xEnabled.Contains(3);// show y cursors only if x cursors are shown
                onsetX2Label.Visible = series;
                onsetX2TextBox.Visible = series;
                onsetY2Label.Visible = series;
                onsetY2TextBox.Visible = series;
                bottomTextbox = series ? onsetX2TextBox.Location.Y + onsetX2TextBox.Height + YSpacing : onsetX1TextBox.Location.Y + onsetX1TextBox.Height + YSpacing;
                onsetEndpointGroupBox.Height = bottomTextbox;
                onsetEndpointGroupBox.Enabled = eEnabled.Contains(2) || eEnabled.Contains(3);
            }
            // If the onset group is hidden, the reported width stops at that group's left edge.
            int newWidth = (_step.CalculateOnset && (xEnabled.Contains(2) || xEnabled.Contains(3))) ? _originalWidth : onsetEndpointGroupBox.Left;
            if (_owningToolWindow != null)
            {
                _owningToolWindow.FormResized(this, newWidth);
            }
        }

        #region IAnalysisLimitParametersForm Members

        /// <summary>
        /// Only the constructor subscribes to model events, so attaching a different model here
        /// does not subscribe to it. The cast leaves _step null if the step is not a
        /// PeakIntegrationStep.
        /// </summary>
        public void Attach(PeakIntegrationModel model)
        {
            _model = model;
            if (model != null)
            {
                _step = model.Step as PeakIntegrationStep;

                _writeChangesToStep = false;
                AdjustVisibility();
                UpdateEndPoints();
                _writeChangesToStep = true;
            }
        }
        private void UpdateEndPoints()
        {
            for (int i = 0; i < _textBoxes.Count; i++)
            {
                UpdateTextBox(i);
            }
            // Forces an immediate repaint after all twelve boxes are refilled.
            Update();
        }

        private void ValidateTextBox(TextBox textBox)
        {
            if (_writeChangesToStep)
            {
                // Get index of cursors in model
                int textBoxIndex = _textBoxes.IndexOf(textBox);
                // The box's position in _textBoxes is used directly as an index into
                // XCursorIndices.
                int cursorIndex = _step.XCursorIndices[textBoxIndex];

                double d;
                // Parsing uses the current culture. The display value is converted to an axis
                // value on axis 0, then to a base value when the model does not need graph values.
                if (double.TryParse(textBox.Text, out d))
                {
                    var cursorGraphValue = _model.AnalysedAxes[0].DisplayValueToAxisValue(d, _model.AnalysedXVariable);

                    if (!_model.NeedGraphValues[0])
                    {
                        cursorGraphValue = _model.AnalysedAxes[0].AxisValueToBaseValue(cursorGraphValue, _model.AnalysedXVariable);
                    }

                    // Stops model_ParameterChanged from reacting to this write; UpdateEndPoints
                    // then rereads and reformats every box once.
                    _writeChangesToForm = false;
                    _model.SetParameter(AnalysisParameterType.LimitValue, cursorIndex, cursorGraphValue);
                    _writeChangesToForm = true;
                    UpdateEndPoints();
                }
            }
        }

        #endregion

        private void model_ParameterChanged(object sender, AnalysisModelParameterChangedEventArgs e)
        {
            if (_writeChangesToForm)
            {
                // Only limit-value changes refresh the boxes; other parameter types are ignored.
                if (e.Type == AnalysisParameterType.LimitValue)
                {
                    if (InvokeRequired) // modifications will typically come from the UI thread, but they could also be triggered programatically
                        BeginInvoke(new NoParametersDelegate(UpdateEndPoints));
                    else
                        UpdateEndPoints();
                }
            }
        }

        private void model_CursorListChanged(object sender, AnalysisModelCursorListChangedEventArgs e)
        {
            // Cursor list changes always re-run the layout, whatever the flags say.
            if (InvokeRequired)
                BeginInvoke(new NoParametersDelegate(AdjustVisibility));
            else
                AdjustVisibility();
        }

        private void UpdateTextBox(int index)
        {
            if (_model.State != AnalysisStepState.SelectingData) // this form can't be shown if the model hasn't been analyzed so bail quietly otherwise
            {
                var textBox = _textBoxes[index];
                int numCursors = _step.XCursorIndices.Count;
                // Parameter index = (index / n) * n + XCursorIndices[index % n]; with 6 cursors,
                // box 8 (onsetY1TextBox) reads parameter 6 + XCursorIndices[2], so y values follow
                // the block of x values.
                double value = _model.GetParameter(AnalysisParameterType.LimitValue, (index / numCursors) * numCursors + _step.XCursorIndices[index % _step.XCursorIndices.Count]);
                int graphValueIndex = index < numCursors ? 0 : 1; // x cursors are 0, y cursors are 1

                // Index 0 is the x axis and index 1 the y axis; the conversion to a base value
                // happens only when the model asks for graph values.
                if (_model.NeedGraphValues[graphValueIndex])
                {
                    if (_model.AnalysedAxes[graphValueIndex] != null)
                    {
                        value = _model.AnalysedAxes[graphValueIndex].AxisValueToBaseValue(value,
                                                                                          _model.AnalysedVariables[
                                                                                              graphValueIndex]);
                    }
                }

                // Formats with the axis's first full display variable and its preferences.
                string text = _model.AnalysedAxes[graphValueIndex].GetFullDisplayVariable(0).Format(value,
                                                                                                 _model.AnalysedAxes[
                                                                                                     graphValueIndex]
                                                                                                     .Preferences, null,
                                                                                                 false, 0, false);
                textBox.Text = text;
            }
        }

        #region IAnalysisResizingForm Members

        /// <summary>
        /// Setting the tool window re-runs the layout so that the window receives the current width
        /// at once.
        /// </summary>
        public IAnalysisContainingToolWindow OwningToolWindow
        {
            set
            {
                _owningToolWindow = value;
                AdjustVisibility();
            }
        }

        /// <summary>
        /// Re-attaches the current model, rereading its step and rebuilding the layout and values.
        /// </summary>
        public void RefreshContents()
        {
            Attach(_model);
        }

        #endregion

        #region Additional cleanup

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                // Removing the handlers ends the model's event references to this control.
                if (_model != null)
                {
                    _model.ParameterChanged -= model_ParameterChanged;
                    _model.CursorListChanged -= model_CursorListChanged;
                    _model = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
