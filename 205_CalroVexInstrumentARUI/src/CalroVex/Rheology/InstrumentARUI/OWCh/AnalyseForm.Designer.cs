namespace CalroVex.Rheology.InstrumentARUI.OWCh
{
    using System;
    using CalroVex.Rheology.AR.InstrumentAR.OWCh;

    public class AnalyseForm : System.Windows.Forms.Form
    {
        static float? _fMin;
        static float? _fMax;
        static int? _fStep;
        static float? _fsMult;
        static OWChFFTWindowType _window;
        static float? _iner;
        static float? _fric;
        static float? _cmpl;
        static float? _rangeLo;
        static float? _rangeHi;
        static float? _geom;
        static float? _avAbove;
        static bool? _saveTransientData;
        static bool? _savePythonAnalysis;
        static bool? _saveCsAnalysis;
        static float? _chirpMinFreq;
        static float? _chirpMaxFreq;
        static float? _gaborWindowWidthFactor;
        static float? _gaborWindowRangeFactor;
        static int? _gaborWindowMaxPointCount;
        static int? _gaborStepSize;
        static float? _Tfmax;

        public float FMin { get => _fMin ?? 0.2f; }
        public float FMax { get => _fMax ?? 20.0f; }
        public int FStep { get => _fStep ?? 1; }
        public float FsMult { get => _fsMult ?? 1.0f; }
        public OWChFFTWindowType Window { get => _window; }
        public static bool UseStrainRate { get; private set; }
        public float Iner { get => _iner ?? 23.09e-06f; }
        public float Fric { get => _fric ?? 0.29e-06f; }
        public float Cmpl { get => _cmpl ?? 1030e-06f; }
        public float RangeLo { get => _rangeLo ?? 0.0f; }
        public float RangeHi { get => _rangeHi ?? 1.0f; }
        public float Geom { get => _geom ?? 63662f; }
        public float AvAbove { get => _avAbove ?? 1000.0f; }
        public bool SaveTransientData { get => _saveTransientData ?? false; }
        public bool SavePythonAnalysis { get => _savePythonAnalysis ?? true; }
        public bool SaveCsAnalysis { get => _saveCsAnalysis ?? false; }
        public bool AnalyseExistingFile { get; private set; }

        public string DatFilePath { get; private set; }

        public float ChirpMinFreq { get => _chirpMinFreq ?? 0.01f; }
        public float ChirMaxFreq { get => _chirpMaxFreq ?? 1.0f; }
        public float GaborWindowWidthFactor { get => _gaborWindowWidthFactor ?? 1.68f; }
        public float GaborWindowRangeFactor { get => _gaborWindowRangeFactor ?? 3.00f; }
        public int GarborWindowMaxPointCount { get => _gaborWindowMaxPointCount ?? 1000; }
        public int GaborStepSize { get => _gaborStepSize ?? 100; }
        public float Tfmax = (_Tfmax.HasValue ? _Tfmax.Value : 10f);

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        public AnalyseForm()
        {
            InitializeComponent();

            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                Read();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                System.Windows.Forms.MessageBox.Show(this, ex.Message);
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Read();
        }

        private void Read()
        {
            _window = (OWChFFTWindowType)comboBoxFFTWindowType.SelectedIndex;

            UseStrainRate = checkBoxVelocity.Checked;

            if (textBoxFMin.Text.Trim() == String.Empty)
            {
                _fMin = null;
            }
            else
            {
                _fMin = float.Parse(textBoxFMin.Text);
            }

            if (textBoxFMax.Text.Trim() == String.Empty)
            {
                _fMax = null;
            }
            else
            {
                _fMax = float.Parse(textBoxFMax.Text);
            }

            if (textBoxFStep.Text.Trim() == String.Empty)
            {
                _fStep = null;
            }
            else
            {
                _fStep = int.Parse(textBoxFStep.Text);
            }

            if (textBoxFsMult.Text.Trim() == String.Empty)
            {
                _fsMult = null;
            }
            else
            {
                _fsMult = float.Parse(textBoxFsMult.Text);
            }

            if (textBoxIner.Text.Trim() == String.Empty)
            {
                _iner = null;
            }
            else
            {
                _iner = float.Parse(textBoxIner.Text);
            }

            if (textBoxFric.Text.Trim() == String.Empty)
            {
                _fric = null;
            }
            else
            {
                _fric = float.Parse(textBoxFric.Text);
            }

            if (textBoxCmpl.Text.Trim() == String.Empty)
            {
                _cmpl = null;
            }
            else
            {
                _cmpl = float.Parse(textBoxCmpl.Text);
            }

            if (textBoxRangeLo.Text.Trim() == String.Empty)
            {
                _rangeLo = null;
            }
            else
            {
                _rangeLo = float.Parse(textBoxRangeLo.Text);
            }

            if (textBoxRangeHi.Text.Trim() == String.Empty)
            {
                _rangeHi = null;
            }
            else
            {
                _rangeHi = float.Parse(textBoxRangeHi.Text);
            }

            if (textBoxGeom.Text.Trim() == String.Empty)
            {
                _geom = null;
            }
            else
            {
                _geom = float.Parse(textBoxGeom.Text);
            }

            if (textBoxAvAbove.Text.Trim() == String.Empty)
            {
                _avAbove = null;
            }
            else
            {
                _avAbove = float.Parse(textBoxAvAbove.Text);
            }

            _saveTransientData = checkBoxSaveTransientData.Checked;
            _savePythonAnalysis = checkBoxSavePythonAnalysis.Checked;
            _saveCsAnalysis = checkBoxSaveCsAnalysis.Checked;
            AnalyseExistingFile = checkBoxAnalyseExistingFile.Checked;
            this.DatFilePath = textBoxDatFilePath.Text;

            var strVal = textBoxChirpMaxFreq.Text.Trim();
            if (String.IsNullOrEmpty(strVal))
            {
                _chirpMaxFreq = null;
            }
            else
            {
                _chirpMaxFreq = float.Parse(strVal);
            }

            strVal = textBoxChirpMinFreq.Text.Trim();
            if (String.IsNullOrEmpty(strVal))
            {
                _chirpMinFreq = null;
            }
            else
            {
                _chirpMinFreq = float.Parse(strVal);
            }

            strVal = textBoxGaborWindowWidthFactor.Text.Trim();
            if (String.IsNullOrEmpty(strVal))
            {
                _gaborWindowWidthFactor = null;
            }
            else
            {
                _gaborWindowWidthFactor = float.Parse(strVal);
            }

            strVal = textBoxGaborWindowRangeFactor.Text.Trim();
            if (String.IsNullOrEmpty(strVal))
            {
                _gaborWindowRangeFactor = null;
            }
            else
            {
                _gaborWindowRangeFactor = float.Parse(strVal);
            }

            strVal = textBoxGaborWindowMaxCount.Text.Trim();
            if (String.IsNullOrEmpty(strVal))
            {
                _gaborWindowMaxPointCount = null;
            }
            else
            {
                _gaborWindowMaxPointCount = int.Parse(strVal);
            }

            strVal = textBoxGaborStepSize.Text.Trim();
            if (String.IsNullOrEmpty(strVal))
            {
                _gaborStepSize = null;
            }
            else
            {
                _gaborStepSize = int.Parse(strVal);
            }
            strVal = textBoxTfmax.Text.Trim();
            if (string.IsNullOrEmpty(strVal))
            {
                _Tfmax = null;
            }
            else
            {
                _Tfmax = float.Parse(strVal);
            }


        }

        private void Write()
        {
            comboBoxFFTWindowType.SelectedIndex = (int)_window;
            checkBoxVelocity.Checked = UseStrainRate;
            textBoxFMin.Text = _fMin.HasValue ? _fMin.ToString() : String.Empty; 
            textBoxFMax.Text = _fMax.HasValue ? _fMax.ToString() : String.Empty; 
            textBoxFStep.Text = _fStep.HasValue ? _fStep.ToString() : String.Empty; 
            textBoxFsMult.Text = _fsMult.HasValue ? _fsMult.ToString() : String.Empty; 
            textBoxIner.Text = _iner.HasValue ? _iner.ToString() : String.Empty; 
            textBoxFric.Text = _fric.HasValue ? _fric.ToString() : String.Empty; 
            textBoxCmpl.Text = _cmpl.HasValue ? _cmpl.ToString() : String.Empty; 
            textBoxRangeLo.Text = _rangeLo.HasValue ? _rangeLo.ToString() : String.Empty; 
            textBoxRangeHi.Text = _rangeHi.HasValue ? _rangeHi.ToString() : String.Empty; 
            textBoxGeom.Text = _geom.HasValue ? _geom.ToString() : String.Empty; 
            textBoxAvAbove.Text = _avAbove.HasValue ? _avAbove.ToString() : String.Empty;

            checkBoxSaveCsAnalysis.Checked = this.SaveCsAnalysis;
            checkBoxSavePythonAnalysis.Checked = this.SavePythonAnalysis;
            checkBoxSaveTransientData.Checked = this.SaveTransientData;

            textBoxChirpMaxFreq.Text = _chirpMaxFreq.HasValue ? _chirpMaxFreq.ToString() : String.Empty;
            textBoxChirpMinFreq.Text = _chirpMinFreq.HasValue ? _chirpMinFreq.ToString() : String.Empty;
            textBoxGaborWindowWidthFactor.Text = _gaborWindowWidthFactor.HasValue ? _gaborWindowWidthFactor.ToString() : String.Empty;
            textBoxGaborWindowRangeFactor.Text = _gaborWindowRangeFactor.HasValue ? _gaborWindowRangeFactor.ToString() : String.Empty;
            textBoxGaborWindowMaxCount.Text = _gaborWindowMaxPointCount.HasValue ? _gaborWindowMaxPointCount.ToString() : String.Empty;
            textBoxGaborStepSize.Text = _gaborStepSize.HasValue ? _gaborStepSize.ToString() : String.Empty;
         

            textBoxTfmax.Text = _Tfmax.HasValue ? _Tfmax.ToString() : String.Empty;
        }

        private void AnalyseForm_Load(object sender, EventArgs e)
        {
            Write();
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog();
            openDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            openDialog.Filter = "dat files (*.dat)|*.dat";
            if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textBoxDatFilePath.Text = openDialog.FileName;
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalyseForm));
            this.panelContent = new System.Windows.Forms.Panel();
            this.checkBoxAnalyseExistingFile = new System.Windows.Forms.CheckBox();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.textBoxDatFilePath = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxVelocity = new System.Windows.Forms.CheckBox();
            this.comboBoxFFTWindowType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxFStep = new System.Windows.Forms.TextBox();
            this.textBoxFsMult = new System.Windows.Forms.TextBox();
            this.textBoxIner = new System.Windows.Forms.TextBox();
            this.textBoxFric = new System.Windows.Forms.TextBox();
            this.textBoxCmpl = new System.Windows.Forms.TextBox();
            this.textBoxRangeLo = new System.Windows.Forms.TextBox();
            this.textBoxFMin = new System.Windows.Forms.TextBox();
            this.textBoxFMax = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxRangeHi = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxGeom = new System.Windows.Forms.TextBox();
            this.textBoxAvAbove = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxSaveTransientData = new System.Windows.Forms.CheckBox();
            this.checkBoxSavePythonAnalysis = new System.Windows.Forms.CheckBox();
            this.checkBoxSaveCsAnalysis = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.textBoxChirpMinFreq = new System.Windows.Forms.TextBox();
            this.textBoxChirpMaxFreq = new System.Windows.Forms.TextBox();
            this.textBoxGaborWindowWidthFactor = new System.Windows.Forms.TextBox();
            this.textBoxGaborWindowRangeFactor = new System.Windows.Forms.TextBox();
            this.textBoxGaborWindowMaxCount = new System.Windows.Forms.TextBox();
            this.textBoxGaborStepSize = new System.Windows.Forms.TextBox();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.label19 = new System.Windows.Forms.Label();
            this.textBoxTfmax = new System.Windows.Forms.TextBox();
            this.panelContent.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.BackColor = System.Drawing.SystemColors.Window;
            this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelContent.Controls.Add(this.checkBoxAnalyseExistingFile);
            this.panelContent.Controls.Add(this.buttonSelect);
            this.panelContent.Controls.Add(this.textBoxDatFilePath);
            this.panelContent.Controls.Add(this.tableLayoutPanel3);
            this.panelContent.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelContent.Name = "panelContent";
            // 
            // checkBoxAnalyseExistingFile
            // 
            resources.ApplyResources(this.checkBoxAnalyseExistingFile, "checkBoxAnalyseExistingFile");
            this.checkBoxAnalyseExistingFile.Name = "checkBoxAnalyseExistingFile";
            this.checkBoxAnalyseExistingFile.UseVisualStyleBackColor = true;
            // 
            // buttonSelect
            // 
            resources.ApplyResources(this.buttonSelect, "buttonSelect");
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // textBoxDatFilePath
            // 
            resources.ApplyResources(this.textBoxDatFilePath, "textBoxDatFilePath");
            this.textBoxDatFilePath.Name = "textBoxDatFilePath";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.checkBoxVelocity, 0, 12);
            this.tableLayoutPanel3.Controls.Add(this.comboBoxFFTWindowType, 1, 4);
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.label5, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.label6, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.label7, 0, 6);
            this.tableLayoutPanel3.Controls.Add(this.label8, 0, 7);
            this.tableLayoutPanel3.Controls.Add(this.label9, 0, 8);
            this.tableLayoutPanel3.Controls.Add(this.textBoxFStep, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.textBoxFsMult, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.textBoxIner, 1, 5);
            this.tableLayoutPanel3.Controls.Add(this.textBoxFric, 1, 6);
            this.tableLayoutPanel3.Controls.Add(this.textBoxCmpl, 1, 7);
            this.tableLayoutPanel3.Controls.Add(this.textBoxRangeLo, 1, 8);
            this.tableLayoutPanel3.Controls.Add(this.textBoxFMin, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.textBoxFMax, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.label10, 0, 9);
            this.tableLayoutPanel3.Controls.Add(this.textBoxRangeHi, 1, 9);
            this.tableLayoutPanel3.Controls.Add(this.label12, 0, 10);
            this.tableLayoutPanel3.Controls.Add(this.label13, 0, 11);
            this.tableLayoutPanel3.Controls.Add(this.textBoxGeom, 1, 10);
            this.tableLayoutPanel3.Controls.Add(this.textBoxAvAbove, 1, 11);
            this.tableLayoutPanel3.Controls.Add(this.flowLayoutPanel1, 0, 14);
            this.tableLayoutPanel3.Controls.Add(this.label16, 0, 20);
            this.tableLayoutPanel3.Controls.Add(this.label15, 0, 19);
            this.tableLayoutPanel3.Controls.Add(this.label14, 0, 18);
            this.tableLayoutPanel3.Controls.Add(this.label11, 0, 17);
            this.tableLayoutPanel3.Controls.Add(this.label17, 0, 15);
            this.tableLayoutPanel3.Controls.Add(this.label18, 0, 16);
            this.tableLayoutPanel3.Controls.Add(this.textBoxChirpMinFreq, 1, 15);
            this.tableLayoutPanel3.Controls.Add(this.textBoxChirpMaxFreq, 1, 16);
            this.tableLayoutPanel3.Controls.Add(this.textBoxGaborWindowWidthFactor, 1, 17);
            this.tableLayoutPanel3.Controls.Add(this.textBoxGaborWindowRangeFactor, 1, 18);
            this.tableLayoutPanel3.Controls.Add(this.textBoxGaborWindowMaxCount, 1, 19);
            this.tableLayoutPanel3.Controls.Add(this.textBoxGaborStepSize, 1, 20);
            this.tableLayoutPanel3.Controls.Add(this.label19, 0, 21);
            this.tableLayoutPanel3.Controls.Add(this.textBoxTfmax, 1, 21);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // checkBoxVelocity
            // 
            resources.ApplyResources(this.checkBoxVelocity, "checkBoxVelocity");
            this.checkBoxVelocity.Name = "checkBoxVelocity";
            this.checkBoxVelocity.UseVisualStyleBackColor = true;
            // 
            // comboBoxFFTWindowType
            // 
            this.comboBoxFFTWindowType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFFTWindowType.FormattingEnabled = true;
            this.comboBoxFFTWindowType.Items.AddRange(new object[] {
            resources.GetString("comboBoxFFTWindowType.Items"),
            resources.GetString("comboBoxFFTWindowType.Items1"),
            resources.GetString("comboBoxFFTWindowType.Items2"),
            resources.GetString("comboBoxFFTWindowType.Items3"),
            resources.GetString("comboBoxFFTWindowType.Items4"),
            resources.GetString("comboBoxFFTWindowType.Items5")});
            resources.ApplyResources(this.comboBoxFFTWindowType, "comboBoxFFTWindowType");
            this.comboBoxFFTWindowType.Name = "comboBoxFFTWindowType";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // textBoxFStep
            // 
            resources.ApplyResources(this.textBoxFStep, "textBoxFStep");
            this.textBoxFStep.Name = "textBoxFStep";
            // 
            // textBoxFsMult
            // 
            resources.ApplyResources(this.textBoxFsMult, "textBoxFsMult");
            this.textBoxFsMult.Name = "textBoxFsMult";
            // 
            // textBoxIner
            // 
            resources.ApplyResources(this.textBoxIner, "textBoxIner");
            this.textBoxIner.Name = "textBoxIner";
            // 
            // textBoxFric
            // 
            resources.ApplyResources(this.textBoxFric, "textBoxFric");
            this.textBoxFric.Name = "textBoxFric";
            // 
            // textBoxCmpl
            // 
            resources.ApplyResources(this.textBoxCmpl, "textBoxCmpl");
            this.textBoxCmpl.Name = "textBoxCmpl";
            // 
            // textBoxRangeLo
            // 
            resources.ApplyResources(this.textBoxRangeLo, "textBoxRangeLo");
            this.textBoxRangeLo.Name = "textBoxRangeLo";
            // 
            // textBoxFMin
            // 
            resources.ApplyResources(this.textBoxFMin, "textBoxFMin");
            this.textBoxFMin.Name = "textBoxFMin";
            // 
            // textBoxFMax
            // 
            resources.ApplyResources(this.textBoxFMax, "textBoxFMax");
            this.textBoxFMax.Name = "textBoxFMax";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // textBoxRangeHi
            // 
            resources.ApplyResources(this.textBoxRangeHi, "textBoxRangeHi");
            this.textBoxRangeHi.Name = "textBoxRangeHi";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // textBoxGeom
            // 
            resources.ApplyResources(this.textBoxGeom, "textBoxGeom");
            this.textBoxGeom.Name = "textBoxGeom";
            // 
            // textBoxAvAbove
            // 
            resources.ApplyResources(this.textBoxAvAbove, "textBoxAvAbove");
            this.textBoxAvAbove.Name = "textBoxAvAbove";
            // 
            // flowLayoutPanel1
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxSaveTransientData);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxSavePythonAnalysis);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxSaveCsAnalysis);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // checkBoxSaveTransientData
            // 
            resources.ApplyResources(this.checkBoxSaveTransientData, "checkBoxSaveTransientData");
            this.checkBoxSaveTransientData.Name = "checkBoxSaveTransientData";
            this.checkBoxSaveTransientData.UseVisualStyleBackColor = true;
            // 
            // checkBoxSavePythonAnalysis
            // 
            resources.ApplyResources(this.checkBoxSavePythonAnalysis, "checkBoxSavePythonAnalysis");
            this.checkBoxSavePythonAnalysis.Name = "checkBoxSavePythonAnalysis";
            this.checkBoxSavePythonAnalysis.UseVisualStyleBackColor = true;
            // 
            // checkBoxSaveCsAnalysis
            // 
            resources.ApplyResources(this.checkBoxSaveCsAnalysis, "checkBoxSaveCsAnalysis");
            this.checkBoxSaveCsAnalysis.Name = "checkBoxSaveCsAnalysis";
            this.checkBoxSaveCsAnalysis.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // textBoxChirpMinFreq
            // 
            resources.ApplyResources(this.textBoxChirpMinFreq, "textBoxChirpMinFreq");
            this.textBoxChirpMinFreq.Name = "textBoxChirpMinFreq";
            // 
            // textBoxChirpMaxFreq
            // 
            resources.ApplyResources(this.textBoxChirpMaxFreq, "textBoxChirpMaxFreq");
            this.textBoxChirpMaxFreq.Name = "textBoxChirpMaxFreq";
            // 
            // textBoxGaborWindowWidthFactor
            // 
            resources.ApplyResources(this.textBoxGaborWindowWidthFactor, "textBoxGaborWindowWidthFactor");
            this.textBoxGaborWindowWidthFactor.Name = "textBoxGaborWindowWidthFactor";
            // 
            // textBoxGaborWindowRangeFactor
            // 
            resources.ApplyResources(this.textBoxGaborWindowRangeFactor, "textBoxGaborWindowRangeFactor");
            this.textBoxGaborWindowRangeFactor.Name = "textBoxGaborWindowRangeFactor";
            // 
            // textBoxGaborWindowMaxCount
            // 
            resources.ApplyResources(this.textBoxGaborWindowMaxCount, "textBoxGaborWindowMaxCount");
            this.textBoxGaborWindowMaxCount.Name = "textBoxGaborWindowMaxCount";
            // 
            // textBoxGaborStepSize
            // 
            resources.ApplyResources(this.textBoxGaborStepSize, "textBoxGaborStepSize");
            this.textBoxGaborStepSize.Name = "textBoxGaborStepSize";
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            this.panelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureHeader.Cursor = System.Windows.Forms.Cursors.Default;
            this.pictureHeader.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.form_green_large;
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
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // textBoxTfmax
            // 
            resources.ApplyResources(this.textBoxTfmax, "textBoxTfmax");
            this.textBoxTfmax.Name = "textBoxTfmax";
            // 
            // AnalyseForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelHeader);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnalyseForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AnalyseForm_Load);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.FlowLayoutPanel panelButtons;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxFStep;
        private System.Windows.Forms.TextBox textBoxFsMult;
        private System.Windows.Forms.TextBox textBoxIner;
        private System.Windows.Forms.TextBox textBoxFric;
        private System.Windows.Forms.TextBox textBoxCmpl;
        private System.Windows.Forms.TextBox textBoxRangeLo;
        private System.Windows.Forms.TextBox textBoxFMin;
        private System.Windows.Forms.TextBox textBoxFMax;
        private System.Windows.Forms.CheckBox checkBoxVelocity;
        private System.Windows.Forms.ComboBox comboBoxFFTWindowType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxRangeHi;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBoxGeom;
        private System.Windows.Forms.TextBox textBoxAvAbove;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBoxSaveTransientData;
        private System.Windows.Forms.CheckBox checkBoxSavePythonAnalysis;
        private System.Windows.Forms.CheckBox checkBoxSaveCsAnalysis;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.TextBox textBoxDatFilePath;
        private System.Windows.Forms.CheckBox checkBoxAnalyseExistingFile;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox textBoxChirpMinFreq;
        private System.Windows.Forms.TextBox textBoxChirpMaxFreq;
        private System.Windows.Forms.TextBox textBoxGaborWindowWidthFactor;
        private System.Windows.Forms.TextBox textBoxGaborWindowRangeFactor;
        private System.Windows.Forms.TextBox textBoxGaborWindowMaxCount;
        private System.Windows.Forms.TextBox textBoxGaborStepSize;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox textBoxTfmax;
    }
}
