namespace CalroVex.CommonComponents.RheologyGeneral.Analysis
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using CalroVex.CommonComponents.Analysis;
    using CalroVex.CommonComponents.Analysis.TTS;
    using CalroVex.CommonComponents.RheologyGeneral.Properties;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Utils;

    public partial class ToFrequencyRampTransformationForm : Form
    {
        private static double _c1 = 6.35;
        private static double _c2 = 100;
        private static double _ea = 59;
        private static double _temperature = 26.85;
        private static TTSMasterCurveModel _model = TTSMasterCurveModel.WLF;

        public double C1
        {
            get { return _c1; }
        }
        public double C2
        {
            get { return _c2; }
        }
        public double Ea
        {
            get { return _ea; }
        }
        public double Temperature
        {
            get { return _temperature; }
        }
        public TTSMasterCurveModel Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;


        /// <summary>
        /// Constructor
        /// </summary>
        public ToFrequencyRampTransformationForm()
        {
            InitializeComponent();
            WriteToForm();
        }

        #region Methods

        /// <summary>
        /// Write values to the form controls
        /// </summary>
        private void WriteToForm()
        {
            var variableOverrides = ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences;
            var tempVariableDisplay = VariablesManager.Instance.FindVariable(VariableConstants.Temperature);
            this.textBoxTemperature.Text = tempVariableDisplay.Format(_temperature, variableOverrides, null);
            this.labelTemperatureUnits.Text = tempVariableDisplay.GetCurrentUnits(variableOverrides);
            textBoxC1.Text = _c1.ToString();
            textBoxC2.Text = _c2.ToString();
            textBoxEa.Text = _ea.ToString();
            comboBoxModel.SelectedIndex = (int)_model;
            AdjustVisibility();
        }

        /// <summary>
        /// Adjust the visibility of controls based on the current state
        /// </summary>
        private void AdjustVisibility()
        {
            var wlf = comboBoxModel.SelectedIndex == (int)TTSMasterCurveModel.WLF;
            labelEa.Visible = !wlf;
            labelEaUnits.Visible = !wlf;
            textBoxEa.Visible = !wlf;
            labelC1.Visible = wlf;
            textBoxC1.Visible = wlf;
            labelC2Units.Visible = wlf;
            labelC2.Visible = wlf;
            textBoxC2.Visible = wlf;
        }


        #endregion-Methods

        #region Events

        /// <summary>
        /// Handle change in selected model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            AdjustVisibility();
        }
        
        /// <summary>
        /// Handle OK button press. Write values to static variables. Values are saved in memory across multiple transformations
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            double d;
            if (double.TryParse(this.textBoxC1.Text, out d))
            {
                _c1 = d;
            }
            if (double.TryParse(this.textBoxC2.Text, out d))
            {
                _c2 = d;
            }
            if (double.TryParse(this.textBoxEa.Text, out d))
            {
                _ea = d;
            }
            var error = new NumberParseErrorCode();
            var varDisplay = VariablesManager.Instance.FindVariable(VariableConstants.Temperature);
            if (varDisplay.TryParse(this.textBoxTemperature.Text, ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences, new VariableOverride(), out d, out error))
            {
                _temperature = d;
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }
            _model = (TTSMasterCurveModel)comboBoxModel.SelectedIndex;
        }

        #endregion-Events

        #region do not modify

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ToFrequencyRampTransformationForm));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.comboBoxModel = new System.Windows.Forms.ComboBox();
            this.textBoxC2 = new System.Windows.Forms.TextBox();
            this.textBoxEa = new System.Windows.Forms.TextBox();
            this.textBoxC1 = new System.Windows.Forms.TextBox();
            this.textBoxTemperature = new System.Windows.Forms.TextBox();
            this.labelC2 = new System.Windows.Forms.Label();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.labelC1 = new System.Windows.Forms.Label();
            this.labelEa = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelC2Units = new System.Windows.Forms.Label();
            this.labelEaUnits = new System.Windows.Forms.Label();
            this.labelTemperatureUnits = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // comboBoxModel
            // 
            resources.ApplyResources(this.comboBoxModel, "comboBoxModel");
            this.comboBoxModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxModel.FormattingEnabled = true;
            this.comboBoxModel.Items.AddRange(new object[] {
            resources.GetString("comboBoxModel.Items"),
            resources.GetString("comboBoxModel.Items1")});
            this.comboBoxModel.Name = "comboBoxModel";
            this.comboBoxModel.SelectedIndexChanged += new System.EventHandler(this.comboBoxModel_SelectedIndexChanged);
            // 
            // textBoxC2
            // 
            resources.ApplyResources(this.textBoxC2, "textBoxC2");
            this.textBoxC2.Name = "textBoxC2";
            // 
            // textBoxEa
            // 
            resources.ApplyResources(this.textBoxEa, "textBoxEa");
            this.textBoxEa.Name = "textBoxEa";
            // 
            // textBoxC1
            // 
            resources.ApplyResources(this.textBoxC1, "textBoxC1");
            this.textBoxC1.Name = "textBoxC1";
            // 
            // textBoxTemperature
            // 
            resources.ApplyResources(this.textBoxTemperature, "textBoxTemperature");
            this.textBoxTemperature.Name = "textBoxTemperature";
            // 
            // labelC2
            // 
            resources.ApplyResources(this.labelC2, "labelC2");
            this.labelC2.Name = "labelC2";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureHeader.Image = global::CalroVex.CommonComponents.RheologyGeneral.Properties.Resources.Transform48;
            resources.ApplyResources(this.pictureHeader, "pictureHeader");
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHeader.Name = "labelHeader";
            // 
            // labelC1
            // 
            resources.ApplyResources(this.labelC1, "labelC1");
            this.labelC1.Name = "labelC1";
            // 
            // labelEa
            // 
            resources.ApplyResources(this.labelEa, "labelEa");
            this.labelEa.Name = "labelEa";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelC2Units
            // 
            resources.ApplyResources(this.labelC2Units, "labelC2Units");
            this.labelC2Units.Name = "labelC2Units";
            // 
            // labelEaUnits
            // 
            resources.ApplyResources(this.labelEaUnits, "labelEaUnits");
            this.labelEaUnits.Name = "labelEaUnits";
            // 
            // labelTemperatureUnits
            // 
            resources.ApplyResources(this.labelTemperatureUnits, "labelTemperatureUnits");
            this.labelTemperatureUnits.Name = "labelTemperatureUnits";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            this.panelHeader.BackgroundImage = global::CalroVex.CommonComponents.RheologyGeneral.Properties.Resources.Header;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonOk);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.Controls.Add(this.textBoxC2, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxModel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelEaUnits, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelC2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxTemperature, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelTemperatureUnits, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelC2Units, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.labelC1);
            this.panel1.Controls.Add(this.labelEa);
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.textBoxC1);
            this.panel2.Controls.Add(this.textBoxEa);
            this.panel2.Name = "panel2";
            // 
            // ToFrequencyRampTransformationForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panelHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ToFrequencyRampTransformationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion-Windows Form Designer generated code

        private Button buttonCancel;
        private Button buttonOk;
        private ComboBox comboBoxModel;
        private TextBox textBoxC2;
        private TextBox textBoxEa;
        private TextBox textBoxC1;
        private TextBox textBoxTemperature;
        private Label labelC2;
        private PictureBox pictureHeader;
        private Label labelHeader;
        private Label labelC1;
        private Label labelEa;
        private Label label2;
        private Label labelC2Units;
        private Label labelEaUnits;
        private Label labelTemperatureUnits;
        private Label label1;
        private Panel panelHeader;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Panel panel2;

        #endregion-do not modify
    }
}
