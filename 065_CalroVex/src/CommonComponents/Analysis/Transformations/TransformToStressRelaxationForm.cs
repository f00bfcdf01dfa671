/*
 * Collects a start and end time, a point count, a linear or log mode and a strain value for a
 * stress relaxation transform. Each text box's Validating handler parses its text and writes the
 * result into a static field only when the text is accepted. Because the fields are static, the
 * properties return the last accepted values even on a new instance. The OK click stores the mode,
 * and AdditionalTextForResultsLog formats the current values for the results log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using System.Globalization;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
	/// <summary>
    /// This class represents a form that asks the user for a start, stop value,
    /// number of points and linear or log mode and a strain value
	/// </summary>
	public class TransformToStressRelaxationForm : Form, IResultsLogAdditionalText
    {
        /// <summary>
        /// Unit and format preferences shared by every parse and format call in this form.
        /// </summary>
        private readonly IVariablePreferences _preferences;
        private readonly Variable _valueVariable;
        private readonly Variable _strainVariable;
        private Panel panel2;
        private Label labelUserVariablesHeader;
        private PictureBox pictureBox1;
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
        private Label strainLabel;
        private TextBox strainTextBox;
        private Label strainUnitsLabel;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        public double StartValue
        {
            get { return _startValue; }
        }

        public double EndValue
        {
            get { return _endValue; }
        }

        public int NumberOfPoints
        {
            get { return _numberOfPoints; }
        }

        public bool IsLog
        {
            get { return _isLog; }
        }

        public double Strain
        {
            get { return _strain; }
        }

        // Must persist between form instances
        private static double _startValue = 0.01;
        private static double _endValue = 100.0;
        /// <summary>
        /// Default point count; it lies inside the 2 to 10000 range that the point-count validator
        /// enforces.
        /// </summary>
        private static int _numberOfPoints = 41;
        private static bool _isLog = true;
        private static double _strain = 1;

        public TransformToStressRelaxationForm()
        {
            InitializeComponent();
            // MainApp.App must implement IVariablesApp, otherwise the as-cast gives null and this
            // line throws.
            _preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            _valueVariable = VariablesManager.Instance.FindVariable(VariableConstants.TimeSeconds);
            _strainVariable = VariablesManager.Instance.FindVariable(VariableConstants.Strain);

            // When the time variable is not found, the boxes keep their designer text and the
            // static values stay as they were.
            if (_valueVariable != null)
            {
                startValueTextBox.Text = _valueVariable.Format(_startValue, _preferences);
                endValueTextBox.Text = _valueVariable.Format(_endValue, _preferences);
                numberOfPointsTextBox.Text = _numberOfPoints.ToString(CultureInfo.InvariantCulture);
                // Index 1 means log mode, and okButton_Click reads the same index back.
                modeComboBox.SelectedIndex = _isLog ? 1 : 0;
                strainTextBox.Text = _strainVariable.Format(_strain, _preferences);
                strainUnitsLabel.Text = _strainVariable.GetCurrentUnits(_preferences);
                startValueUnitsLabel.Text = _valueVariable.GetCurrentUnits(_preferences);
                // Both the start and end values use the time variable's units, so the end label
                // copies the start label.
                endValueUnitsLabel.Text = startValueUnitsLabel.Text;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Only the mode waits for OK. The numeric values are stored earlier, whenever a box
            // passes validation, so a box that validates before Cancel is pressed still changes
            // its static field.
            _isLog = (modeComboBox.SelectedIndex == 1);
        }

		private void startValueTextBox_Validating(object sender, CancelEventArgs e)
		{
			ValidatingValue(startValueTextBox, _valueVariable, e, ref _startValue);
		}

		/// <summary>
		/// Parses the text with the variable's unit-aware TryParse. On failure it cancels the
		/// event, which keeps focus in the box, and shows an error. Accepted values run from 1e-35
		/// to 1e35 inclusive, so zero and negative numbers are rejected even if they parse; for
		/// example, "0" parses but fails the range check. Only a value that passes both checks is
		/// written to targetValue.
		/// </summary>
		private void ValidatingValue(Control valueControl, Variable variable, CancelEventArgs e, ref double targetValue)
		{
			if (variable != null)
			{
				double resultingValue;
				NumberParseErrorCode errorCode;
				string errorString = null;
				if (!variable.TryParse(valueControl.Text, _preferences, (VariableOverride)null, out resultingValue, out errorCode))
				{
					// The parse error code picks the message: a bad number gives one message, and
					// any other code asks for valid units.
					errorString = errorCode == NumberParseErrorCode.InvalidNumber ? Resources.EnterNumber : Resources.EnterValidUnits;
					e.Cancel = true;
				}
				else
				{
					if (resultingValue < 1.0E-35 || resultingValue > 1.0E+35)
					{
						// The error text shows the allowed range, formatted in the variable's
						// current units.
						errorString = string.Format("{0} - {1}", variable.Format(1.0E-35, _preferences), variable.Format(1.0E+35, _preferences));
						e.Cancel = true;
					}
					else
					{
						targetValue = resultingValue;
					}
				}

				// A null errorString clears any earlier error shown on the control.
				errorProvider1.SetError(valueControl, errorString);
			}
		}

		private void endValueTextBox_Validating(object sender, CancelEventArgs e)
		{
			ValidatingValue(endValueTextBox, _valueVariable, e, ref _endValue);
		}

		private void numberOfPointsTextBox_Validating(object sender, CancelEventArgs e)
        {
            int parseResult;
            string errorString = null;
            if (Int32.TryParse(numberOfPointsTextBox.Text, out parseResult))
            {
                // Accepts 2 through 10000 inclusive, so 1 or 10001 is rejected with the range as
                // the message.
                if (parseResult < 2 || parseResult > 10000)
                {
                    errorString = "2 - 10000";
                    e.Cancel = true;
                }
                else
                {
                    _numberOfPoints = parseResult;
                }
            }
            else
            {
                errorString = Resources.EnterNumber;
                e.Cancel = true;
            }

            errorProvider1.SetError(numberOfPointsTextBox, errorString);
        }

        private void strainTextBox_Validating(object sender, CancelEventArgs e)
        {
            ValidatingValue(strainTextBox, _strainVariable, e, ref _strain);
        }

        public string AdditionalTextForResultsLog
        {
            get
            {
                // Returns an empty string when the time variable is missing. The point count is
                // formatted with the current culture here, while the constructor filled the text
                // box using the invariant culture.
                return _valueVariable != null 
                    ? string.Format( Resources.AdditionalTextToStressRelaxation,
                        _valueVariable.Format( _startValue, _preferences ),
                        _valueVariable.Format( _endValue, _preferences ),
                        _valueVariable.GetCurrentUnits( _preferences ),
                        _numberOfPoints.ToString( CultureInfo.CurrentCulture ),
                        _isLog ? Resources.LogMode : Resources.LinearMode,
                        _strainVariable.Format( _strain, _preferences ), 
                        _strainVariable.GetCurrentUnits( _preferences ) )
                    : string.Empty;
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

		/// <summary>
		/// Builds the layout and wires the Validating handlers and the OK click. OK and Cancel set
		/// DialogResult, so either button closes the dialog. AcceptButton and CancelButton map
		/// Enter and Escape to those buttons.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransformToStressRelaxationForm));
            this.panel2 = new System.Windows.Forms.Panel();
            this.strainUnitsLabel = new System.Windows.Forms.Label();
            this.strainLabel = new System.Windows.Forms.Label();
            this.strainTextBox = new System.Windows.Forms.TextBox();
            this.modeComboBox = new System.Windows.Forms.ComboBox();
            this.startValueLabel = new System.Windows.Forms.Label();
            this.startValueTextBox = new System.Windows.Forms.TextBox();
            this.startValueUnitsLabel = new System.Windows.Forms.Label();
            this.endValueLabel = new System.Windows.Forms.Label();
            this.endValueTextBox = new System.Windows.Forms.TextBox();
            this.modeLabel = new System.Windows.Forms.Label();
            this.endValueUnitsLabel = new System.Windows.Forms.Label();
            this.numberOPointsLabel = new System.Windows.Forms.Label();
            this.numberOfPointsTextBox = new System.Windows.Forms.TextBox();
            this.labelUserVariablesHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.BackgroundImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisHeader;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.tableLayoutPanel1);
            this.panel2.Controls.Add(this.labelUserVariablesHeader);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Name = "panel2";
            // 
            // strainUnitsLabel
            // 
            resources.ApplyResources(this.strainUnitsLabel, "strainUnitsLabel");
            this.strainUnitsLabel.Name = "strainUnitsLabel";
            // 
            // strainLabel
            // 
            resources.ApplyResources(this.strainLabel, "strainLabel");
            this.strainLabel.Name = "strainLabel";
            // 
            // strainTextBox
            // 
            resources.ApplyResources(this.strainTextBox, "strainTextBox");
            this.strainTextBox.Name = "strainTextBox";
            this.strainTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.strainTextBox_Validating);
            // 
            // modeComboBox
            // 
            resources.ApplyResources(this.modeComboBox, "modeComboBox");
            this.modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.modeComboBox.FormattingEnabled = true;
            this.modeComboBox.Items.AddRange(new object[] {
            resources.GetString("modeComboBox.Items"),
            resources.GetString("modeComboBox.Items1")});
            this.modeComboBox.Name = "modeComboBox";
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
            // modeLabel
            // 
            resources.ApplyResources(this.modeLabel, "modeLabel");
            this.modeLabel.Name = "modeLabel";
            // 
            // endValueUnitsLabel
            // 
            resources.ApplyResources(this.endValueUnitsLabel, "endValueUnitsLabel");
            this.endValueUnitsLabel.Name = "endValueUnitsLabel";
            // 
            // numberOPointsLabel
            // 
            resources.ApplyResources(this.numberOPointsLabel, "numberOPointsLabel");
            this.numberOPointsLabel.Name = "numberOPointsLabel";
            // 
            // numberOfPointsTextBox
            // 
            resources.ApplyResources(this.numberOfPointsTextBox, "numberOfPointsTextBox");
            this.numberOfPointsTextBox.Name = "numberOfPointsTextBox";
            this.numberOfPointsTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.numberOfPointsTextBox_Validating);
            // 
            // labelUserVariablesHeader
            // 
            resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
            this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelUserVariablesHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisLimits;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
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
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.strainUnitsLabel, 3, 4);
            this.tableLayoutPanel1.Controls.Add(this.startValueLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.endValueUnitsLabel, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.startValueUnitsLabel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.strainTextBox, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.strainLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.endValueLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.startValueTextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.endValueTextBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.numberOfPointsTextBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.numberOPointsLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.modeLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.modeComboBox, 1, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // TransformToStressRelaxationForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransformToStressRelaxationForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
	}
}
