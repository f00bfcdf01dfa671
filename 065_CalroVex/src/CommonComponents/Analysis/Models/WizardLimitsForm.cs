/*
 * Shows and edits the left and right end-point limits of a wizard analysis step in four text
 * boxes, kept in step with an AnalysisModel. Attach binds a model and its WizardStep, then fills
 * the boxes from the model's LimitValue parameters, turning axis values into display strings.
 * Typed x values are parsed on validation or Enter, converted back to base values and stored with
 * SetParameter, after which all boxes are reformatted. Model events refresh the boxes or enable
 * the end-point groups, marshalled onto the UI thread when raised elsewhere. Two flags stop the
 * form's own writes from echoing back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using CalroVex;

namespace CalroVex.CommonComponents.Analysis.Models {
    public class WizardLimitsForm : UserControl, IAnalysisLimitParametersForm {
        private AnalysisModel model;
        /// <summary>
        /// The order fixes the positions used by UpdateTextBox and ValidateTextBox: 0 x-left, 1
        /// x-right, 2 y-left, 3 y-right.
        /// </summary>
        private List<TextBox> textBoxes = new List<TextBox>();
        WizardStep step;
        private GroupBox rightEndPointGroupBox;
        private Label yRight1Label;
        private TextBox yRight1TextBox;
        private TextBox xRight1TextBox;
        private Label xRight1Label;
        private GroupBox leftEndPointGroupBox;
        private Label yLeft1Label;
        private TextBox yLeft1TextBox;
        private TextBox xLeft1TextBox;
        private Label xLeft1Label;
        /// <summary>
        /// While false, ValidateTextBox stores nothing.
        /// </summary>
        private bool writeChangesToStep = true;
        /// <summary>
        /// While false, model_ParameterChanged skips its refresh.
        /// </summary>
        private bool writeChangesToForm = true;
        private System.ComponentModel.IContainer components = null;

        public WizardLimitsForm(AnalysisModel model) {
            this.InitializeComponent();

            this.textBoxes.Add(this.xLeft1TextBox);
            this.textBoxes.Add(this.xRight1TextBox);
            this.textBoxes.Add(this.yLeft1TextBox);
            this.textBoxes.Add(this.yRight1TextBox);

            // Attach fills the boxes before the handlers below are subscribed.
            Attach(model);

            if (model != null) {
                model.ParameterChanged += new EventHandler<AnalysisModelParameterChangedEventArgs>(model_ParameterChanged);
                model.CursorListChanged += model_CursorListChanged;
            }
        }

        private void textBox_Validating(object sender, CancelEventArgs e) {
            ValidateTextBox(sender as TextBox);
        }

        private void textBox_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '\r') {
                this.ValidateTextBox(sender as TextBox);
            }
        }

        private void AdjustVisibility() {
            // Each group is enabled only if the step lists its cursor parameter: 0 for the left
            // group, 1 for the right.
            List<int> visible = step.XCursorParametersEnabled;
            this.leftEndPointGroupBox.Enabled = visible.Contains(0);
            this.rightEndPointGroupBox.Enabled = visible.Contains(1);
        }

        public void Attach(AnalysisModel model) {
            this.model = model;
            this.step = null;

            if (model != null) {
                this.step = model.Step as WizardStep;
                // Cleared during the fill so that any validation raised in that window stores
                // nothing.
                this.writeChangesToStep = false;
                this.UpdateEndPoints();
                this.writeChangesToStep = true;
            }
        }

        private void UpdateEndPoints() {
            for (int i = 0; i < this.textBoxes.Count; i++) {
                this.UpdateTextBox(i);
            }

            // Control.Update repaints any invalidated area at once.
            this.Update();
        }

        private void ValidateTextBox(TextBox textBox) {
            if (this.writeChangesToStep) {
                int index = this.textBoxes.IndexOf(textBox);
                // Maps the box position to the step's cursor index; only the x boxes call this, so
                // the position is 0 or 1.
                index = step.XCursorIndices[index];
                double value;

                // Text that does not parse leaves the stored parameter untouched.
                if (double.TryParse(textBox.Text, out value)) {
                    // Convert back to base value
                    if (model.AnalysedAxes != null) {
                        // Reverses the display conversion done in UpdateTextBox, then goes on to
                        // base units unless graph values are used.
                        value = model.AnalysedAxes[0].DisplayValueToAxisValue(value, model.AnalysedXVariable);
                        if (!model.NeedGraphValues[0]) {
                            value = model.AnalysedAxes[0].AxisValueToBaseValue(value, model.AnalysedXVariable);
                        }
                    }

                    // The change comes from this form, so its own event handler must not refresh;
                    // the explicit refresh below reformats the typed text instead.
                    this.writeChangesToForm = false;
                    this.model.SetParameter(AnalysisParameterType.LimitValue, index, value);
                    this.writeChangesToForm = true;

                    this.UpdateEndPoints();
                }
            }
        }

        private void model_ParameterChanged(object sender, AnalysisModelParameterChangedEventArgs e) {
            // When the change to the form initiated, don't call the update code
            if (this.writeChangesToForm && e.Type == AnalysisParameterType.LimitValue) {
                // Assure that the parameter changed event came from the main thread
                if (!this.InvokeRequired) {
                    this.UpdateEndPoints();
                }
                else {
                    this.BeginInvoke(new NoParametersDelegate(this.UpdateEndPoints));
                }
            }
        }

        void model_CursorListChanged(object sender, AnalysisModelCursorListChangedEventArgs e) {
            // Assure that the parameter changed event came from the main thread
            if (this.InvokeRequired) {
                this.BeginInvoke(new NoParametersDelegate(AdjustVisibility));
            }
            else {
                this.AdjustVisibility();
            }
        }

        private delegate void NoParametersDelegate();

        private void UpdateTextBox(int index) {
            // The boxes are left as they are while data is being selected.
            if (this.model.State != AnalysisStepState.SelectingData) {
                TextBox textBox = this.textBoxes[index];
                int cursorCount = step.XCursorIndices.Count;
                // With XCursorIndices [0, 1], cursorCount is 2: index 1 reads parameter 0 + 1 = 1
                // on axis 0, and index 3 reads 2 + 1 = 3 on axis 1.
                double defineBy = model.GetParameter(AnalysisParameterType.LimitValue,
                    (index / cursorCount) * cursorCount + step.XCursorIndices[index % step.XCursorIndices.Count]);
                int axis = (index < cursorCount ? 0 : 1);

                if (model.NeedGraphValues[axis] && model.AnalysedAxes[axis] != null) {
                    // The data is sorted along the x-axes as displayed in graph
                    // so convert it to base values
                    defineBy = model.AnalysedAxes[axis].AxisValueToBaseValue(defineBy,
                    this.model.AnalysedVariables[axis]);
                }

                // The box is cleared when the axis is missing.
                string formattedVal = (this.model.AnalysedAxes[axis] != null ? this.model.AnalysedAxes[axis].GetFullDisplayVariable(0).Format(
                    defineBy, this.model.AnalysedAxes[axis].Preferences, null, false, 0, false) : string.Empty);

                textBox.Text = formattedVal;
            }
        }

        public void RefreshContents() {
            // Re-attaching the same model re-reads every limit into the boxes.
            Attach(this.model);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this.components != null) {
                    this.components.Dispose();
                }

                if (this.model != null) {
                    // A new delegate still unsubscribes, as delegates compare equal by target and
                    // method.
                    this.model.ParameterChanged -= new EventHandler<AnalysisModelParameterChangedEventArgs>(model_ParameterChanged);
                    this.model.CursorListChanged -= model_CursorListChanged;
                    this.model = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the two x text boxes get KeyPress and Validating handlers; the y boxes have none,
        /// so their text is never written back.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardLimitsForm));
            this.rightEndPointGroupBox = new System.Windows.Forms.GroupBox();
            this.yRight1Label = new System.Windows.Forms.Label();
            this.yRight1TextBox = new System.Windows.Forms.TextBox();
            this.xRight1TextBox = new System.Windows.Forms.TextBox();
            this.xRight1Label = new System.Windows.Forms.Label();
            this.leftEndPointGroupBox = new System.Windows.Forms.GroupBox();
            this.yLeft1Label = new System.Windows.Forms.Label();
            this.yLeft1TextBox = new System.Windows.Forms.TextBox();
            this.xLeft1TextBox = new System.Windows.Forms.TextBox();
            this.xLeft1Label = new System.Windows.Forms.Label();
            this.rightEndPointGroupBox.SuspendLayout();
            this.leftEndPointGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // rightEndPointGroupBox
            // 
            this.rightEndPointGroupBox.Controls.Add(this.yRight1Label);
            this.rightEndPointGroupBox.Controls.Add(this.yRight1TextBox);
            this.rightEndPointGroupBox.Controls.Add(this.xRight1TextBox);
            this.rightEndPointGroupBox.Controls.Add(this.xRight1Label);
            resources.ApplyResources(this.rightEndPointGroupBox, "rightEndPointGroupBox");
            this.rightEndPointGroupBox.Name = "rightEndPointGroupBox";
            this.rightEndPointGroupBox.TabStop = false;
            // 
            // yRight1Label
            // 
            resources.ApplyResources(this.yRight1Label, "yRight1Label");
            this.yRight1Label.Name = "yRight1Label";
            // 
            // yRight1TextBox
            // 
            resources.ApplyResources(this.yRight1TextBox, "yRight1TextBox");
            this.yRight1TextBox.Name = "yRight1TextBox";
            // 
            // xRight1TextBox
            // 
            resources.ApplyResources(this.xRight1TextBox, "xRight1TextBox");
            this.xRight1TextBox.Name = "xRight1TextBox";
            this.xRight1TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.xRight1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // xRight1Label
            // 
            resources.ApplyResources(this.xRight1Label, "xRight1Label");
            this.xRight1Label.Name = "xRight1Label";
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
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.rightEndPointGroupBox);
            this.Controls.Add(this.leftEndPointGroupBox);
            this.Name = "WizardLimitsForm";
            this.rightEndPointGroupBox.ResumeLayout(false);
            this.rightEndPointGroupBox.PerformLayout();
            this.leftEndPointGroupBox.ResumeLayout(false);
            this.leftEndPointGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
