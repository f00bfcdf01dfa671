/*
 * Shows a modal dialog that collects the start time, end time, point count, spacing mode and
 * stress for interpolating data onto creep times. The settings live in static fields, so every new
 * instance opens with the values last accepted in the process. The constructor fills the boxes
 * through the time and shear-stress variables in the user's units. Each text box's Validating
 * handler parses its text back and stores it only if it is in range, while OK records the spacing
 * mode. Callers read the properties after the dialog closes, and AdditionalTextForResultsLog turns
 * the same settings into results-log text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    /// <summary>
    /// A dialog box for obtaining parameters for an interpolation to creep time.
    /// </summary>
    public class TransformToCreepForm : Form, IResultsLogAdditionalText
    {
        /// <summary>
        /// The start time, in user units, of the new data points as entered on the form.
        /// </summary>
        public double StartValue => _startValue;

        /// <summary>
        /// Static, so it is shared by all instances and keeps the last value that passed
        /// validation; the other four settings below work the same way.
        /// </summary>
        private static double _startValue = 0.01;

        /// <summary>
        /// The end time, in user units, of the new data points as entered on the form.
        /// </summary>
        public double EndValue => _endValue;

        private static double _endValue = 100;

        /// <summary>
        /// The number of time points to use when interpolating.
        /// </summary>
        public int NumberOfPoints => _numberOfPoints;

        private static int _numberOfPoints = 41;

        /// <summary>
        /// Gets a value indicating whether logarithmic spacing should be used when interpolating.
        /// </summary>
        public bool IsLog => _isLog;

        /// <summary>
        /// Changed only in okButton_Click, unlike the numeric settings, which change as each box
        /// validates.
        /// </summary>
        private static bool _isLog = true;

        /// <summary>
        /// Gets the stress level as entered on the form.
        /// </summary>
        public double Stress => _stress;

        private static double _stress = 1.0;

        /// <summary>
        /// User unit preferences, used for both formatting and parsing, so that shown and entered
        /// values agree.
        /// </summary>
        private readonly IVariablePreferences _preferences;
        private readonly Variable _valueVariable;
        private readonly Variable _stressVariable;

        private Panel panel2;
        private Label labelUserVariablesHeader;
        private PictureBox pictureBox1;
        private Panel panel1;
        private Label startValueLabel;
        private TextBox startValueTextBox;
        private Label startValueUnitsLabel;
        private Label endValueLabel;
        private TextBox endValueTextBox;
        private Label modeLabel;
        private Label endValueUnitsLabel;
        private Label numberOPointsLabel;
        private TextBox numberOfPointsTextBox;
        private ComboBox modeComboBox;
        private Button cancelButton;
        private Button okButton;
        private ErrorProvider errorProvider1;
        private Label stressLabel;
        private TextBox stressTextBox;
        private Label stressUnitsLabel;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel1;

        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransformToCreepForm"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)", Justification = "Not localized in source code.")]
        public TransformToCreepForm()
        {
            // Runs first so the text boxes and labels exist before the code below fills them.
            this.InitializeComponent();

            _preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            _valueVariable = VariablesManager.Instance.FindVariable(VariableConstants.TimeSeconds);
            _stressVariable = VariablesManager.Instance.FindVariable(VariableConstants.ShearStress);

            // If the time variable is not found, the boxes keep their designer text and
            // ValidatingValue stores nothing.
            if (_valueVariable != null)
            {
                startValueTextBox.Text = _valueVariable.Format(_startValue, _preferences, null, false, 0, false);
                endValueTextBox.Text = _valueVariable.Format(_endValue, _preferences, null, false, 0, false);
                numberOfPointsTextBox.Text = _numberOfPoints.ToString(CultureInfo.InvariantCulture);
                // Index 1 of the combo box is logarithmic spacing and index 0 is linear.
                modeComboBox.SelectedIndex = _isLog ? 1 : 0;
                stressTextBox.Text = _stressVariable.Format(_stress, _preferences, null, false, 0, false);
                stressUnitsLabel.Text = _stressVariable.GetCurrentUnits(_preferences, null);
                startValueUnitsLabel.Text = _valueVariable.GetCurrentUnits(_preferences, null);
                // Start and end are both times, so they share one units label.
                endValueUnitsLabel.Text = startValueUnitsLabel.Text;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Runs before the dialog closes through okButton's DialogResult of OK, so callers see
            // the updated mode.
            _isLog = modeComboBox.SelectedIndex == 1;
        }

        private void startValueTextBox_Validating(object sender, CancelEventArgs e)
        {
            ValidatingValue(startValueTextBox, _valueVariable, e, ref _startValue);
        }

        /// <summary>
        /// Parses the text in the variable's current units and writes it into the given static
        /// field only when the value lies between 1e-35 and 1e35. Otherwise it sets e.Cancel, which
        /// keeps focus on the control. For example, an entry of 0 falls below 1e-35 and is
        /// rejected, and the stored value stays unchanged.
        /// </summary>
        private void ValidatingValue(Control valueControl, Variable variable, CancelEventArgs e, ref double targetValue)
        {
            if (variable != null)
            {
                var errorText = default(string);
                if (!((IVariableParse)variable).TryParse(valueControl.Text, _preferences, null, out double value, out var errorCode))
                {
                    // The error code picks the message: text that is not a number, or a number
                    // with units that were not recognised.
                    errorText = errorCode == NumberParseErrorCode.InvalidNumber ? Resources.EnterNumber : Resources.EnterValidUnits;
                    e.Cancel = true;
                }
                else if (value < 1.0E-35 || value > 1.0E+35)
                {
                    // The message shows the accepted range, formatted in the user's units.
                    errorText = string.Format("{0} - {1}", variable.Format(1.0E-35, _preferences, null, false, 0, false), variable.Format(1.0E+35, _preferences, null, false, 0, false));
                    e.Cancel = true;
                }
                else
                {
                    targetValue = value;
                }
                // A null errorText clears any earlier error icon on the control.
                errorProvider1.SetError(valueControl, errorText);
            }
        }

        private void endValueTextBox_Validating(object sender, CancelEventArgs e)
        {
            ValidatingValue(endValueTextBox, _valueVariable, e, ref _endValue);
        }

        private void numberOfPointsTextBox_Validating(object sender, CancelEventArgs e)
        {
            string errorText = null;
            // int.TryParse uses the current culture, while the constructor writes this box with
            // the invariant culture.
            if (int.TryParse(numberOfPointsTextBox.Text, out var value))
            {
                // Accepts 2 to 10000 points, so an entry of 1 is rejected and 41 is accepted.
                if (value < 2 || value > 10000)
                {
                    errorText = @"2 - 10000";
                    e.Cancel = true;
                }
                else
                {
                    _numberOfPoints = value;
                }
            }
            else
            {
                errorText = Resources.EnterNumber;
                e.Cancel = true;
            }
            errorProvider1.SetError(numberOfPointsTextBox, errorText);
        }

        private void stressTextBox_Validating(object sender, CancelEventArgs e)
        {
            ValidatingValue(stressTextBox, _stressVariable, e, ref _stress);
        }

        /// <inheritdoc/>
        public string AdditionalTextForResultsLog
        {
            get
            {
                // Fills the resource format with start, end, time units, point count, mode name,
                // stress and stress units, in that order. It returns an empty string when the time
                // variable was not found.
                return _valueVariable != null
                    ? string.Format(Resources.AdditionalTextToCreep, _valueVariable.Format(_startValue, _preferences, null, false, 0, false), _valueVariable.Format(_endValue, _preferences, null, false, 0, false), _valueVariable.GetCurrentUnits(_preferences, null), _numberOfPoints.ToString(CultureInfo.CurrentCulture), _isLog ? Resources.LogMode : Resources.LinearMode, _stressVariable.Format(_stress, _preferences, null, false, 0, false), _stressVariable.GetCurrentUnits(_preferences, null))
                    : string.Empty;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The table holds labels in column 0, inputs in column 1 and units in
        /// column 3, over rows 0 to 4: start, end, points, mode and stress. Enter maps to OK and
        /// Esc to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(TransformToCreepForm));
            this.panel2 = new Panel();
            this.panel1 = new Panel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.stressUnitsLabel = new Label();
            this.startValueLabel = new Label();
            this.endValueUnitsLabel = new Label();
            this.startValueUnitsLabel = new Label();
            this.stressTextBox = new TextBox();
            this.stressLabel = new Label();
            this.modeComboBox = new ComboBox();
            this.endValueLabel = new Label();
            this.startValueTextBox = new TextBox();
            this.endValueTextBox = new TextBox();
            this.numberOfPointsTextBox = new TextBox();
            this.numberOPointsLabel = new Label();
            this.modeLabel = new Label();
            this.labelUserVariablesHeader = new Label();
            this.pictureBox1 = new PictureBox();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            ((ISupportInitialize)this.errorProvider1).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // panel2
            //
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = SystemColors.Window;
            this.panel2.BackgroundImage = Resources.AnalysisHeader;
            this.panel2.BorderStyle = BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.labelUserVariablesHeader);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Name = "panel2";
            //
            // panel1
            //
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = SystemColors.Window;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Name = "panel1";
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.stressUnitsLabel, 3, 4);
            this.tableLayoutPanel1.Controls.Add(this.startValueLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.endValueUnitsLabel, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.startValueUnitsLabel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.stressTextBox, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.stressLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.modeComboBox, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.endValueLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.startValueTextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.endValueTextBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.numberOfPointsTextBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.numberOPointsLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.modeLabel, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // stressUnitsLabel
            //
            resources.ApplyResources(this.stressUnitsLabel, "stressUnitsLabel");
            this.stressUnitsLabel.Name = "stressUnitsLabel";
            //
            // startValueLabel
            //
            resources.ApplyResources(this.startValueLabel, "startValueLabel");
            this.startValueLabel.Name = "startValueLabel";
            //
            // endValueUnitsLabel
            //
            resources.ApplyResources(this.endValueUnitsLabel, "endValueUnitsLabel");
            this.endValueUnitsLabel.Name = "endValueUnitsLabel";
            //
            // startValueUnitsLabel
            //
            resources.ApplyResources(this.startValueUnitsLabel, "startValueUnitsLabel");
            this.startValueUnitsLabel.Name = "startValueUnitsLabel";
            //
            // stressTextBox
            //
            resources.ApplyResources(this.stressTextBox, "stressTextBox");
            this.stressTextBox.Name = "stressTextBox";
            this.stressTextBox.Validating += new CancelEventHandler(this.stressTextBox_Validating);
            //
            // stressLabel
            //
            resources.ApplyResources(this.stressLabel, "stressLabel");
            this.stressLabel.Name = "stressLabel";
            //
            // modeComboBox
            //
            resources.ApplyResources(this.modeComboBox, "modeComboBox");
            this.modeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.modeComboBox.FormattingEnabled = true;
            this.modeComboBox.Items.AddRange(new object[]
            {
                resources.GetString("modeComboBox.Items"),
                resources.GetString("modeComboBox.Items1")
            });
            this.modeComboBox.Name = "modeComboBox";
            //
            // endValueLabel
            //
            resources.ApplyResources(this.endValueLabel, "endValueLabel");
            this.endValueLabel.Name = "endValueLabel";
            //
            // startValueTextBox
            //
            resources.ApplyResources(this.startValueTextBox, "startValueTextBox");
            this.startValueTextBox.Name = "startValueTextBox";
            this.startValueTextBox.Validating += new CancelEventHandler(this.startValueTextBox_Validating);
            //
            // endValueTextBox
            //
            resources.ApplyResources(this.endValueTextBox, "endValueTextBox");
            this.endValueTextBox.Name = "endValueTextBox";
            this.endValueTextBox.Validating += new CancelEventHandler(this.endValueTextBox_Validating);
            //
            // numberOfPointsTextBox
            //
            resources.ApplyResources(this.numberOfPointsTextBox, "numberOfPointsTextBox");
            this.numberOfPointsTextBox.Name = "numberOfPointsTextBox";
            this.numberOfPointsTextBox.Validating += new CancelEventHandler(this.numberOfPointsTextBox_Validating);
            //
            // numberOPointsLabel
            //
            resources.ApplyResources(this.numberOPointsLabel, "numberOPointsLabel");
            this.numberOPointsLabel.Name = "numberOPointsLabel";
            //
            // modeLabel
            //
            resources.ApplyResources(this.modeLabel, "modeLabel");
            this.modeLabel.Name = "modeLabel";
            //
            // labelUserVariablesHeader
            //
            resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
            this.labelUserVariablesHeader.BackColor = Color.Transparent;
            this.labelUserVariablesHeader.ForeColor = SystemColors.HotTrack;
            this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            //
            // pictureBox1
            //
            this.pictureBox1.Image = Resources.AnalysisLimits;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            //
            // cancelButton
            //
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            //
            // okButton
            //
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            //
            // errorProvider1
            //
            this.errorProvider1.ContainerControl = this;
            //
            // flowLayoutPanel1
            //
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            //
            // TransformToCreepForm
            //
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransformToCreepForm";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            ((ISupportInitialize)this.errorProvider1).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
