/*
 * Edits the settings of a spectrum analysis step as a Windows Forms user control. The constructor
 * builds the controls and attaches to the model's step. The step's stored parameters are copied
 * into private fields, then pushed into the controls, and the control registers itself as the
 * step's active form. Validating handlers parse the text boxes back into those fields and block
 * the focus change on bad input. GetOptions reads the combo boxes and check boxes and packs
 * everything into a new SpectrumModelInputParameters, which the OK button hands to the step before
 * building a text summary of the choices.
 */
using System;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    using System.Globalization;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// SpectrumOptionsForm provides options for creating a spectrum.
    /// </summary>
    public class SpectrumOptionsForm : UserControl,
                                               IAnalysisInputParametersForm
    {
		/// <summary>
		/// The step being edited; it is only set when the model's step is a SpectrumStep, and
		/// Attach skips all loading while it is null.
		/// </summary>
		private SpectrumStep _step;
	    private double _startValue;
	    private double _endValue;
	    /// <summary>
	    /// _timeRange and _pointsMode hold combo box indices rather than values, and are stored on
	    /// the step as shorts.
	    /// </summary>
	    private int _timeRange;
	    private int _numberOfPoints;
	    private int _pointsMode;
	    private bool _calculateOpposite;
	    private bool _calculateGe;
	    /// <summary>
	    /// Only a successful validation within 0 to 10 updates this count;
	    /// _autoNumberOfDiscreteTerms is true when any discrete-terms item other than index 0 is
	    /// selected, which also hides the count box.
	    /// </summary>
	    private int _numberOfDiscreteTerms;
	    private bool _autoNumberOfDiscreteTerms;

        /// <summary>
        /// Index of the last of the six time range items; selecting it shows the start and end
        /// fields and adds the explicit range to the OK summary.
        /// </summary>
        private const int ManualEntryTimeRangeIndex = 5;
	    /// <summary>
	    /// The discrete-terms item at this index shows the count text box; any other index counts
	    /// as the automatic choice.
	    /// </summary>
	    private const int ManualEntryDiscreteTermsIndex = 0;

        #region Field Declarations

		/// <summary>
		/// Looked up in WriteToForm and reused afterwards to format, parse and label the start and
		/// end values.
		/// </summary>
		private IVariablePreferences _preferences;
        private IVariableDisplay _valueVariable;

		private string description;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBoxContinuous;
        private System.Windows.Forms.GroupBox groupBoxDiscrete;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox numberOfDiscreteTermsTextBox;
        private System.Windows.Forms.ComboBox discreteTermsTypeComboBox;
        private System.Windows.Forms.ComboBox pointsModeComboBox;
        private System.Windows.Forms.CheckBox calculateOppositeCheckBox;
        private System.Windows.Forms.TextBox numberOfPointsTextBox;
        private System.Windows.Forms.CheckBox calculateGeCheckBox;
        private System.Windows.Forms.ComboBox timeRangeComboBox;
        private System.Windows.Forms.Label timeRangeLabel;
        private System.Windows.Forms.Label startValueLabel;
        private System.Windows.Forms.TextBox endValueTextBox;
        private System.Windows.Forms.Label endValueLabel;
        private System.Windows.Forms.TextBox startValueTextBox;
        private System.Windows.Forms.Label endValueUnitsLabel;
        private System.Windows.Forms.Label startValueUnitsLabel;
        private System.Windows.Forms.Label label2;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructors
        
        /// <summary>
        ///     Initializes a new instance of the SpectrumOptionsForm class.
        /// </summary>
        public SpectrumOptionsForm(AnalysisModel model)
        {
            // The controls must exist before Attach, because Attach writes into them.
            this.InitializeComponent();

            this.Attach(model);
		}

        private void WriteToForm()
        {
            // Only one group is visible: point count settings for a continuous step, discrete-term
            // settings otherwise.
            this.groupBoxContinuous.Visible = _step.IsContinuous;
            this.groupBoxDiscrete.Visible = !_step.IsContinuous;

            _preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            _valueVariable = VariablesManager.Instance.FindVariable(VariableConstants.TimeSeconds);

            // If the time variable is not found, the controls keep their designer defaults, and
            // start/end validation later checks nothing.
            if (_valueVariable != null)
            {
                this.startValueTextBox.Text = _valueVariable.Format(_startValue, _preferences);
                this.endValueTextBox.Text = _valueVariable.Format(_endValue, _preferences);

                this.numberOfPointsTextBox.Text = _numberOfPoints.ToString(CultureInfo.InvariantCulture);
                this.pointsModeComboBox.SelectedIndex = _pointsMode;

                // Assigning SelectedIndex raises SelectedIndexChanged when the index changes, so
                // the start/end fields become visible exactly when the loaded range is the manual
                // entry item.
                this.timeRangeComboBox.SelectedIndex = _timeRange;
                
                this.startValueUnitsLabel.Text = _valueVariable.GetCurrentUnits(_preferences);
                this.endValueUnitsLabel.Text = startValueUnitsLabel.Text;

                this.calculateGeCheckBox.Checked = _calculateGe;
                this.calculateOppositeCheckBox.Checked = _calculateOpposite;

                // A stored flag of 1 maps to item 1; GetOptions reverses this by treating any
                // non-zero index as automatic.
                this.discreteTermsTypeComboBox.SelectedIndex = _autoNumberOfDiscreteTerms ? 1 : 0;
                this.numberOfDiscreteTermsTextBox.Text = _numberOfDiscreteTerms.ToString(CultureInfo.InvariantCulture);
            }
        }

        private void Attach(AnalysisModel model)
        {
            if (model != null)
            {
                // A model whose step is not a SpectrumStep leaves _step as it was.
                _step = model.Step as SpectrumStep;
            }

            // RefreshContents passes null, so in that case this reloads from the step that is
            // already attached.
            if (_step != null)
            {
                // Order matters: the fields must be filled from the step before WriteToForm copies
                // them into the controls.
                SetOptions();
                WriteToForm();

                // Activate the form now that it's ready
                _step.SpectrumParameters.ActiveForm = this;
            }
        }

        /// <summary>
        ///     Grabs the options from the Spectrum Parameters on the step.
        /// </summary>
        private void SetOptions()
        {
            var spectrumParameters = _step.SpectrumParameters.SpectrumParameters;

			_startValue = spectrumParameters.MinTime;
			_endValue = spectrumParameters.MaxTime;
            _numberOfPoints = spectrumParameters.NumTerms;
            _pointsMode = spectrumParameters.PointsType;
            _timeRange = spectrumParameters.TimeRange;
            // The stored flags are shorts in which only 1 means true; any other value reads as
            // false.
            _calculateGe = spectrumParameters.CalculateGe == 1;
            _calculateOpposite = spectrumParameters.CalculateOppositeSpectrum == 1;
            _autoNumberOfDiscreteTerms = spectrumParameters.AutoNumberOfDiscreteTerms == 1;
            _numberOfDiscreteTerms = spectrumParameters.NumberOfDiscreteTerms;
        }

        /// <summary>
        ///     Provides access to the current options.
        /// </summary>
        /// <returns>
        ///     Returns the active options.
        /// </returns>
        public SpectrumModelInputParameters GetOptions()
        {
            // Only the selection controls are read here. Start, end, point count and discrete term
            // count come from fields last set by a successful Validating handler, so text that has
            // not passed validation is not picked up.
            _timeRange = this.timeRangeComboBox.SelectedIndex;
            _pointsMode = this.pointsModeComboBox.SelectedIndex;
            _calculateGe = this.calculateGeCheckBox.Checked;
            _calculateOpposite = this.calculateOppositeCheckBox.Checked;
            _autoNumberOfDiscreteTerms = this.discreteTermsTypeComboBox.SelectedIndex != 0;

            // The narrowing casts to short fit the validated ranges, which allow at most 200
            // points and 10 discrete terms.
            return new SpectrumModelInputParameters
            {
                MinTime = _startValue,
                MaxTime = _endValue,
                NumTerms = (short)_numberOfPoints,
                PointsType = (short)_pointsMode,
                TimeRange = (short)_timeRange,
                CalculateGe = (short)(_calculateGe ? 1 : 0),
                CalculateOppositeSpectrum = (short)(_calculateOpposite ? 1 : 0),
                AutoNumberOfDiscreteTerms = (short)(_autoNumberOfDiscreteTerms ? 1 : 0),
                NumberOfDiscreteTerms = (short)_numberOfDiscreteTerms
            };
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// GetOptions also refreshes the flag fields that the summary lines below read.
			_step.SetSpectrumParameters(GetOptions());

			var builder = new StringBuilder();
			// Text on a DropDownList combo is the chosen item, as the terms line below also uses.
			builder.Append(string.Format("{0}: {1}\r\n", this.timeRangeLabel.Text, timeRangeComboBox.Text));
		    builder.Append(string.Format("{0}: {1}\r\n", this.calculateGeCheckBox.Text, _calculateGe ? "true" : "false"));
			// Pairs the selected points-mode item text with the point count.
			builder.Append(string.Format("{0}: {1}\r\n", this.pointsModeComboBox.Text, _numberOfPoints));
		    builder.Append(string.Format("{0}: {1}\r\n", this.calculateOppositeCheckBox.Text, _calculateOpposite ? "true" : "false"));
            // In automatic mode the summary shows the chosen item's text; otherwise it shows the
            // typed count.
            builder.Append(string.Format("{0}: {1}\r\n", this.label1.Text, _autoNumberOfDiscreteTerms ? discreteTermsTypeComboBox.Text : numberOfDiscreteTermsTextBox.Text));


            // Only the manual time range appends the explicit start and end, each formatted in the
            // current units as "label: start - end".
            if (_timeRange == ManualEntryTimeRangeIndex)
			    builder.Append(string.Format("{0}: {1} - {2}\r\n", timeRangeLabel.Text, _valueVariable.Format(_startValue, _preferences), _valueVariable.Format(_endValue, _preferences)));

		    // The finished multi-line summary is kept in description.
		    description = builder.ToString();
		}

        private void startValueTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidatingValue(startValueTextBox, _valueVariable, e, ref _startValue);
        }

        /// <summary>
        /// Shared by the start and end boxes. It parses the text in the user's units through
        /// IVariableParse, accepts values from 1e-35 to 1e+35, and writes targetValue only on
        /// success. On failure it cancels the focus change and shows the error beside the control,
        /// while a null message clears it. With a null variable it checks nothing.
        /// </summary>
        private void ValidatingValue(Control valueControl, IVariableDisplay variable, System.ComponentModel.CancelEventArgs e, ref double targetValue)
        {
            double value;
            string errorMessage;

            if (variable != null)
            {
                errorMessage = null;
                
                var parser = variable as IVariableParse;
                NumberParseErrorCode errorCode;
                if (!parser.TryParse(valueControl.Text, _preferences, null, out value, out errorCode))
                {
                    // InvalidNumber asks for a number; any other parse error code asks for valid
                    // units.
                    errorMessage = errorCode == NumberParseErrorCode.InvalidNumber
                        ? Resources.EnterNumber
                        : Resources.EnterValidUnits;

                    e.Cancel = true;
                }
                else if (value < 1e-35 || value > 1e+35)
                {
                    // The message shows the accepted bounds in the current units, so zero,
                    // negative values or 2e35 are all rejected with it.
                    errorMessage = string.Format("{0} - {1}", variable.Format(1e-35, _preferences),
                        variable.Format(1e+35, _preferences));
                    e.Cancel = true;
                }
                else
                {
                    targetValue = value;
                }
                this.errorProvider1.SetError(valueControl, errorMessage);
            }
        }

	    private void endValueTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidatingValue(endValueTextBox, _valueVariable, e, ref _endValue);
        }

		/// <summary>
		/// Accepts an integer from 2 to 200 into _numberOfPoints. For example, 1 or 201 shows "2 -
		/// 200", "abc" asks for a number, and both cancel the focus change.
		/// </summary>
		private void numberOfPointsTextBox_Validating(object sender,
			System.ComponentModel.CancelEventArgs e)
		{
			int numPoints;

            string errorMessage = null;

			if(Int32.TryParse(this.numberOfPointsTextBox.Text,
				out numPoints))
			{
				if(numPoints < 2 || numPoints > 200)
				{
                	errorMessage = "2 - 200";
					e.Cancel = true;
				}
                else
                {
                	_numberOfPoints = numPoints;
                }
			}
			else
			{
                errorMessage = Resources.EnterNumber;
				e.Cancel = true;
			}
            this.errorProvider1.SetError(this.numberOfPointsTextBox, errorMessage);
		}

        /// <summary>
        /// Follows the same pattern as the point count, but accepts 0 to 10 discrete terms.
        /// </summary>
        private void numberOfDiscreteTermsTextBox_Validating(object sender,
            System.ComponentModel.CancelEventArgs e)
        {
            int numPoints;

            string errorMessage = null;

            if (Int32.TryParse(this.numberOfDiscreteTermsTextBox.Text,
                out numPoints))
            {
                if (numPoints < 0 || numPoints > 10)
                {
                    errorMessage = "0 - 10";
                    e.Cancel = true;
                }
                else
                {
                    _numberOfDiscreteTerms = numPoints;
                }
            }
            else
            {
                errorMessage = Resources.EnterNumber;
                e.Cancel = true;
            }
            this.errorProvider1.SetError(this.numberOfDiscreteTermsTextBox, errorMessage);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// The start/end labels, boxes and units labels sit directly on the control rather than
        /// inside panel1, and are shown only for the manual entry range.
        /// </summary>
        private void timeRangeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var state = this.timeRangeComboBox.SelectedIndex == ManualEntryTimeRangeIndex;

            this.startValueLabel.Visible = state;
            this.endValueLabel.Visible = state;
            this.startValueTextBox.Visible = state;
            this.endValueTextBox.Visible = state;
            this.startValueUnitsLabel.Visible = state;
            this.endValueUnitsLabel.Visible = state;
        }

        private void discreteTermsTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var state = discreteTermsTypeComboBox.SelectedIndex == ManualEntryDiscreteTermsIndex;
            this.numberOfDiscreteTermsTextBox.Visible = state;
        }
        #endregion

        #region Interface IAnalysisInputParametersForm Members

        /// <summary>
        /// Refreshes the contents of form.
        /// </summary>
        public void RefreshContents()
        {
            // Passing null keeps the current _step, so this rereads its stored parameters,
            // rewrites the controls and registers the control again as the active form.
            this.Attach(null);
        }
        #endregion

        #region Protected Methods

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectrumOptionsForm));
            this.okButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxContinuous = new System.Windows.Forms.GroupBox();
            this.pointsModeComboBox = new System.Windows.Forms.ComboBox();
            this.numberOfPointsTextBox = new System.Windows.Forms.TextBox();
            this.groupBoxDiscrete = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numberOfDiscreteTermsTextBox = new System.Windows.Forms.TextBox();
            this.discreteTermsTypeComboBox = new System.Windows.Forms.ComboBox();
            this.calculateGeCheckBox = new System.Windows.Forms.CheckBox();
            this.calculateOppositeCheckBox = new System.Windows.Forms.CheckBox();
            this.timeRangeComboBox = new System.Windows.Forms.ComboBox();
            this.timeRangeLabel = new System.Windows.Forms.Label();
            this.startValueLabel = new System.Windows.Forms.Label();
            this.startValueTextBox = new System.Windows.Forms.TextBox();
            this.startValueUnitsLabel = new System.Windows.Forms.Label();
            this.endValueLabel = new System.Windows.Forms.Label();
            this.endValueTextBox = new System.Windows.Forms.TextBox();
            this.endValueUnitsLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBoxContinuous.SuspendLayout();
            this.groupBoxDiscrete.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.groupBoxContinuous);
            this.panel1.Controls.Add(this.groupBoxDiscrete);
            this.panel1.Controls.Add(this.calculateGeCheckBox);
            this.panel1.Controls.Add(this.calculateOppositeCheckBox);
            this.panel1.Controls.Add(this.timeRangeComboBox);
            this.panel1.Controls.Add(this.timeRangeLabel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupBoxContinuous
            // 
            this.groupBoxContinuous.Controls.Add(this.pointsModeComboBox);
            this.groupBoxContinuous.Controls.Add(this.numberOfPointsTextBox);
            this.groupBoxContinuous.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxContinuous.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.groupBoxContinuous, "groupBoxContinuous");
            this.groupBoxContinuous.Name = "groupBoxContinuous";
            this.groupBoxContinuous.TabStop = false;
            // 
            // pointsModeComboBox
            // 
            this.pointsModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pointsModeComboBox.FormattingEnabled = true;
            this.pointsModeComboBox.Items.AddRange(new object[] {
            resources.GetString("pointsModeComboBox.Items"),
            resources.GetString("pointsModeComboBox.Items1")});
            resources.ApplyResources(this.pointsModeComboBox, "pointsModeComboBox");
            this.pointsModeComboBox.Name = "pointsModeComboBox";
            // 
            // numberOfPointsTextBox
            // 
            resources.ApplyResources(this.numberOfPointsTextBox, "numberOfPointsTextBox");
            this.numberOfPointsTextBox.Name = "numberOfPointsTextBox";
            this.numberOfPointsTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.numberOfPointsTextBox_Validating);
            // 
            // groupBoxDiscrete
            // 
            this.groupBoxDiscrete.Controls.Add(this.label1);
            this.groupBoxDiscrete.Controls.Add(this.numberOfDiscreteTermsTextBox);
            this.groupBoxDiscrete.Controls.Add(this.discreteTermsTypeComboBox);
            this.groupBoxDiscrete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxDiscrete, "groupBoxDiscrete");
            this.groupBoxDiscrete.Name = "groupBoxDiscrete";
            this.groupBoxDiscrete.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numberOfDiscreteTermsTextBox
            // 
            resources.ApplyResources(this.numberOfDiscreteTermsTextBox, "numberOfDiscreteTermsTextBox");
            this.numberOfDiscreteTermsTextBox.Name = "numberOfDiscreteTermsTextBox";
            this.numberOfDiscreteTermsTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.numberOfDiscreteTermsTextBox_Validating);
            // 
            // discreteTermsTypeComboBox
            // 
            this.discreteTermsTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.discreteTermsTypeComboBox.FormattingEnabled = true;
            this.discreteTermsTypeComboBox.Items.AddRange(new object[] {
            resources.GetString("discreteTermsTypeComboBox.Items"),
            resources.GetString("discreteTermsTypeComboBox.Items1")});
            resources.ApplyResources(this.discreteTermsTypeComboBox, "discreteTermsTypeComboBox");
            this.discreteTermsTypeComboBox.Name = "discreteTermsTypeComboBox";
            this.discreteTermsTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.discreteTermsTypeComboBox_SelectedIndexChanged);
            // 
            // calculateGeCheckBox
            // 
            resources.ApplyResources(this.calculateGeCheckBox, "calculateGeCheckBox");
            this.calculateGeCheckBox.Name = "calculateGeCheckBox";
            this.calculateGeCheckBox.UseVisualStyleBackColor = true;
            // 
            // calculateOppositeCheckBox
            // 
            resources.ApplyResources(this.calculateOppositeCheckBox, "calculateOppositeCheckBox");
            this.calculateOppositeCheckBox.Name = "calculateOppositeCheckBox";
            this.calculateOppositeCheckBox.UseVisualStyleBackColor = true;
            // 
            // timeRangeComboBox
            // 
            this.timeRangeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.timeRangeComboBox.FormattingEnabled = true;
            this.timeRangeComboBox.Items.AddRange(new object[] {
            resources.GetString("timeRangeComboBox.Items"),
            resources.GetString("timeRangeComboBox.Items1"),
            resources.GetString("timeRangeComboBox.Items2"),
            resources.GetString("timeRangeComboBox.Items3"),
            resources.GetString("timeRangeComboBox.Items4"),
            resources.GetString("timeRangeComboBox.Items5")});
            resources.ApplyResources(this.timeRangeComboBox, "timeRangeComboBox");
            this.timeRangeComboBox.Name = "timeRangeComboBox";
            this.timeRangeComboBox.SelectedIndexChanged += new System.EventHandler(this.timeRangeComboBox_SelectedIndexChanged);
            // 
            // timeRangeLabel
            // 
            resources.ApplyResources(this.timeRangeLabel, "timeRangeLabel");
            this.timeRangeLabel.Name = "timeRangeLabel";
            // 
            // startValueLabel
            // 
            resources.ApplyResources(this.startValueLabel, "startValueLabel");
            this.startValueLabel.Name = "startValueLabel";
            // 
            // startValueTextBox
            // 
            resources.ApplyResources(this.startValueTextBox, "startValueTextBox");
            this.startValueTextBox.Name = "startValueTextBox";
            this.startValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.startValueTextBox_Validating);
            // 
            // startValueUnitsLabel
            // 
            resources.ApplyResources(this.startValueUnitsLabel, "startValueUnitsLabel");
            this.startValueUnitsLabel.Name = "startValueUnitsLabel";
            // 
            // endValueLabel
            // 
            resources.ApplyResources(this.endValueLabel, "endValueLabel");
            this.endValueLabel.Name = "endValueLabel";
            // 
            // endValueTextBox
            // 
            resources.ApplyResources(this.endValueTextBox, "endValueTextBox");
            this.endValueTextBox.Name = "endValueTextBox";
            this.endValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.endValueTextBox_Validating);
            // 
            // endValueUnitsLabel
            // 
            resources.ApplyResources(this.endValueUnitsLabel, "endValueUnitsLabel");
            this.endValueUnitsLabel.Name = "endValueUnitsLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.label2.Name = "label2";
            // 
            // SpectrumOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.startValueLabel);
            this.Controls.Add(this.endValueTextBox);
            this.Controls.Add(this.endValueLabel);
            this.Controls.Add(this.startValueTextBox);
            this.Controls.Add(this.endValueUnitsLabel);
            this.Controls.Add(this.startValueUnitsLabel);
            this.Name = "SpectrumOptionsForm";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBoxContinuous.ResumeLayout(false);
            this.groupBoxContinuous.PerformLayout();
            this.groupBoxDiscrete.ResumeLayout(false);
            this.groupBoxDiscrete.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
