using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    public class TransformToMemoryFunctionForm : Form, ResultsHandler.IResultsLogAdditionalText
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private static double _startValue = 0.01;
        private static double _endValue = 100;
        private static int _numberOfPoints = 41;
        private static bool _isLog = true;
        private static int _integrationSteps = 100;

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
        private Label stepsLabel;
        private TextBox stepsTextBox;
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

        public int IntegrationSteps => _integrationSteps;

        public TransformToMemoryFunctionForm()
        {
            InitializeComponent();
            _preferences = (CalroVex.Utils.MainApp.App as Variables.IVariablesApp).VariablesHandler.VariablePreferences;
            _valueVariable = Variables.VariablesManager.Instance.FindVariable(Variables.VariableConstants.TimeSeconds);
            if (_valueVariable != null)
            {
                startValueTextBox.Text = _valueVariable.Format(_startValue, _preferences);
                endValueTextBox.Text = _valueVariable.Format(_endValue, _preferences);
                numberOfPointsTextBox.Text = _numberOfPoints.ToString(System.Globalization.CultureInfo.InvariantCulture);
                modeComboBox.SelectedIndex = _isLog ? 1 : 0;
                stepsTextBox.Text = IntegrationSteps.ToString(System.Globalization.CultureInfo.InvariantCulture);
                startValueUnitsLabel.Text = _valueVariable.GetCurrentUnits(_preferences);
                endValueUnitsLabel.Text = startValueUnitsLabel.Text;
            }
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method for the "OK" button click event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event argument.</param>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            _isLog = (modeComboBox.SelectedIndex == 1);
        }

        private void startValueTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidatingValue(startValueTextBox, _valueVariable, e, ref _startValue);
        }

        private void ValidatingValue(Control valueControl, Variables.Variable variable, System.ComponentModel.CancelEventArgs e, ref double targetValue)
        {
            double value = 0;
            string errorText;

            if (variable != null)
            {
                Variables.NumberParseErrorCode error = default;
                errorText = null;
                if (!((Variables.IVariableParse)variable).TryParse(valueControl.Text, _preferences, null, out value, out error))
                {
                    errorText = error == Variables.NumberParseErrorCode.InvalidNumber ? Properties.Resources.EnterNumber : Properties.Resources.EnterValidUnits;
                    e.Cancel = true;
                }
                else if (value < 1e-35 || value > 1e+35)
                {
                    errorText = $"{variable.Format(1e-35, _preferences)} - {variable.Format(1e+35, _preferences)}";
                    e.Cancel = true;
                }
                else
                {
                    targetValue = value;
                }
                errorProvider1.SetError(valueControl, errorText);
            }
        }

        private void endValueTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidatingValue(endValueTextBox, _valueVariable, e, ref _endValue);
        }

        private void numberOfPointsTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int value;
            string errorText = null;
            if (int.TryParse(numberOfPointsTextBox.Text, out value))
            {
                if (value < 2 || value > 10000)
                {
                    errorText = "2 - 10000";
                    e.Cancel = true;
                }
                else
                {
                    _numberOfPoints = value;
                }
            }
            else
            {
                errorText = Properties.Resources.EnterNumber;
                e.Cancel = true;
            }
            errorProvider1.SetError(numberOfPointsTextBox, errorText);
        }

        private void stepsTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int value;
            string errorText = null;
            if (int.TryParse(stepsTextBox.Text, out value))
            {
                if (value < 2 || value > 10000)
                {
                    errorText = "2 - 10000";
                    e.Cancel = true;
                }
                else
                {
                    _integrationSteps = value;
                }
            }
            else
            {
                errorText = Properties.Resources.EnterNumber;
                e.Cancel = true;
            }
            errorProvider1.SetError(stepsTextBox, errorText);
        }

        public string AdditionalTextForResultsLog
        {
            get
            {
                if (_valueVariable != null)
                {
                    return string.Format(Properties.Resources.AdditionalTextToMemoryFunction,
                        _valueVariable.Format(_startValue, _preferences),
                        _valueVariable.Format(_endValue, _preferences),
                        _valueVariable.GetCurrentUnits(_preferences),
                        _numberOfPoints.ToString(System.Globalization.CultureInfo.CurrentCulture),
                        _isLog ? Properties.Resources.LogMode : Properties.Resources.LinearMode,
                        IntegrationSteps.ToString(System.Globalization.CultureInfo.CurrentCulture)
                    );
                }
                return string.Empty;
            }
        }
        private readonly Variables.IVariablePreferences _preferences;
        private readonly Variables.Variable _valueVariable;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransformToMemoryFunctionForm));
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.stepsTextBox = new System.Windows.Forms.TextBox();
            this.stepsLabel = new System.Windows.Forms.Label();
            this.modeComboBox = new System.Windows.Forms.ComboBox();
            this.startValueLabel = new System.Windows.Forms.Label();
            this.startValueTextBox = new System.Windows.Forms.TextBox();
            this.endValueTextBox = new System.Windows.Forms.TextBox();
            this.numberOfPointsTextBox = new System.Windows.Forms.TextBox();
            this.endValueLabel = new System.Windows.Forms.Label();
            this.numberOPointsLabel = new System.Windows.Forms.Label();
            this.modeLabel = new System.Windows.Forms.Label();
            this.startValueUnitsLabel = new System.Windows.Forms.Label();
            this.endValueUnitsLabel = new System.Windows.Forms.Label();
            this.labelUserVariablesHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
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
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.stepsTextBox, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.stepsLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.modeComboBox, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.startValueLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.startValueTextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.endValueTextBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.numberOfPointsTextBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.endValueLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.numberOPointsLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.modeLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.startValueUnitsLabel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.endValueUnitsLabel, 3, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // stepsTextBox
            // 
            resources.ApplyResources(this.stepsTextBox, "stepsTextBox");
            this.stepsTextBox.Name = "stepsTextBox";
            this.stepsTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.stepsTextBox_Validating);
            // 
            // stepsLabel
            // 
            resources.ApplyResources(this.stepsLabel, "stepsLabel");
            this.stepsLabel.Name = "stepsLabel";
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
            // endValueTextBox
            // 
            resources.ApplyResources(this.endValueTextBox, "endValueTextBox");
            this.endValueTextBox.Name = "endValueTextBox";
            this.endValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.endValueTextBox_Validating);
            // 
            // numberOfPointsTextBox
            // 
            resources.ApplyResources(this.numberOfPointsTextBox, "numberOfPointsTextBox");
            this.numberOfPointsTextBox.Name = "numberOfPointsTextBox";
            this.numberOfPointsTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.numberOfPointsTextBox_Validating);
            // 
            // endValueLabel
            // 
            resources.ApplyResources(this.endValueLabel, "endValueLabel");
            this.endValueLabel.Name = "endValueLabel";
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
            // startValueUnitsLabel
            // 
            resources.ApplyResources(this.startValueUnitsLabel, "startValueUnitsLabel");
            this.startValueUnitsLabel.Name = "startValueUnitsLabel";
            // 
            // endValueUnitsLabel
            // 
            resources.ApplyResources(this.endValueUnitsLabel, "endValueUnitsLabel");
            this.endValueUnitsLabel.Name = "endValueUnitsLabel";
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
            // TransformToMemoryFunctionForm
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
            this.Name = "TransformToMemoryFunctionForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
