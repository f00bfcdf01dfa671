/*
 * Collects the settings for reducing analysis results from a dialog. The constructor gathers each
 * results zone's display name, point count and variable ids while holding a transaction on that
 * zone. The form's Load handler attaches the reduce-to text box events and then calls WriteToForm,
 * which fills the step list, shows the largest point count and writes a default target. Each valid
 * edit of the target selects the listed steps with at least that many points and enables OK only
 * if one exists. OK then parses and clamps the text into the static target, so the next form
 * starts from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Form for specifying the settings for the Analysis Reduce
    /// </summary>
    public class AnalysisReduceForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Parallel lists indexed by each step's position in the constructor's steps list;
        /// _selectedStepIndex indexes them too.
        /// </summary>
        private readonly List<String> _stepNames = new List<String>();
        private readonly List<int> _pointCount = new List<int>();

        private const int YSpacing = 17;
        /// <summary>
        /// Position of the selected step in the steps list; left at 0 when no step was selected.
        /// </summary>
        private int _selectedStepIndex;
        /// <summary>
        /// Last reduce-to value that passed validation; it drives row selection and is separate
        /// from _reduceTo, which is only written by WriteToForm and ReadFromForm.
        /// </summary>
        private int _enteredReduceTo;
        /// <summary>
        /// Set only while UpdateSelection changes row selection, so
        /// listViewSteps_ItemSelectionChanged does not undo it.
        /// </summary>
        private bool _settingSelection;

        /// <summary>
        /// Returns the static target, so it still holds the value accepted by the last form after
        /// this one closes.
        /// </summary>
        public int ReduceTo
        {
            get { return _reduceTo; }
        }
        
        /// <summary>
        /// Static, so it is shared by every instance: it starts at 1000, may be lowered by
        /// WriteToForm and is set by ReadFromForm on OK.
        /// </summary>
        private static int _reduceTo = 1000;

        public ScaleType XScaleType
        {
            get { return _xScaleType; }
        }

        public ScaleType YScaleType
        {
            get { return _yScaleType; }
        }

        private Technique _technique = Technique.PointRegions;
        
        // These are actually shared by all the reduce technique.  As the form has evolved we have decided that it is not important
        // for the reduced analysis to have different log scales and reduce settings.
        private ScaleType _xScaleType = ScaleType.Linear;
        private ScaleType _yScaleType = ScaleType.Linear;

        public Technique TechniqueToUse
        {
            get { return _technique; }
        }

        private static Averaging _averaging = Averaging.AveragePoints;

        public Averaging AveragingToUse
        {
            get { return _averaging; }
        }

        /// <summary>
        /// Union of the variable ids of all steps, in first-seen order and without duplicates.
        /// </summary>
        private readonly List<Guid> _variables = new List<Guid>();
        private Guid _xVariable;
        public Guid XVariable
        {
            get { return _xVariable; }
        }
        private Guid _yVariable;
        public Guid YVariable
        {
            get { return _yVariable; }
        }
        /// <summary>
        /// When true, only the step at _selectedStepIndex is listed and checked against the target;
        /// the check box toggles it.
        /// </summary>
        public bool SingleStep 
        {
            get; set;
        }

        private readonly IVariablePreferences _preferences;

        private Button buttonOk;
        private Panel panel2;
        private Label labelUserVariablesHeader;
        private PictureBox pictureBox1;
        private ComboBox comboBoxXScale;
        private Label labelXScale;
        private ComboBox comboBoxXVariable;
        private Label labelXVariable;
        private ComboBox comboBoxAveraging;
        private Label label2;
        private TextBox textBoxReduceTo;
        private Label labelReduceTo;
        private Label labelMaxNumberOfPoints;
        private Label labelMaxNumberOfPointsName;
        private Button buttonCancel;
        private ComboBox comboBoxTechnique;
        private Label label12;
        private ComboBox comboBoxYVariable;
        private Label labelYVariable;
        private ComboBox comboBoxYScale;
        private Label labelYScale;
        private ErrorProvider errorProvider1;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private ListView listViewSteps;
        private ColumnHeader columnStep;
        private ColumnHeader columnPoints;
        private CheckBox singleStepCheckBox;

        private IContainer components = null;

        /// <summary>
        /// The standard constructor.
        /// </summary>
        /// <param name="technique">the technique or action the arguments are for</param>
        /// <param name="xVariable">the x variable (only used for equal x techniqe</param>
        /// <param name="xLog">whether or not x is logartihmic   (only used for equal x techniqe </param>
        /// <param name="yVariable">the y variable (only used for equal path technique)</param>
        /// <param name="yLog">whether or not y is logartihmic </param>
        /// <param name="preferences">the current variable preferences</param>
        private AnalysisReduceForm(Technique technique, Guid xVariable, bool xLog, Guid yVariable, bool yLog, IVariablePreferences preferences)
        {
            // Stores the caller's choices and turns each log flag into a ScaleType.
            _preferences = preferences;
            _xVariable = xVariable;
            _xScaleType = xLog ? ScaleType.Log : ScaleType.Linear;
            _yVariable = yVariable;
            _yScaleType = yLog ? ScaleType.Log : ScaleType.Linear;
            _technique = technique;
        }

        public AnalysisReduceForm(List<IResultsZone> steps, IResultsZone selectedStep, Technique technique, Guid xVariable, bool xLog, Guid yVariable, bool yLog, IVariablePreferences preferences)
            :this(technique, xVariable, xLog, yVariable, yLog, preferences)
        {
            // Must run before singleStepCheckBox is touched below.
            InitializeComponent();

            if (selectedStep != null)
            {
                _selectedStepIndex = steps.IndexOf(selectedStep);
            }
            else
            {
                // With no selected step there is nothing to narrow to, so single-step mode is not
                // offered.
                singleStepCheckBox.Visible = false;
            }
            // The point count is calculated by up on initial WriteToForm form.  Process the steps first then write.
            foreach (IResultsZone step in steps)
            {
                // Only gathers data here; the list and labels are filled later, when the form
                // loads.
                Add(step);
            }
        }

        /// <summary>
        /// Appends one entry to each parallel list under a transaction on the step and merges the
        /// step's variable ids into _variables.
        /// </summary>
        private void Add(IResultsZone step)
        {
            // Since we are building this in the constructor, we need to lockup the step and complete filling in the add before the form displays,
            // filling it in from a paint method will cause it to blank out the form.
            using (Transaction.On(step))
            {
                // This is an immutable field (can't be changed and is open right now), no need to do a quick get.
                _stepNames.Add(String.Format("{0} {1}", step.File.Name, step.Name));
                _pointCount.Add(step.Matrix.PointCount);

                List<Guid> vars = step.Matrix.GetVariables(111, false);
                foreach (Guid v in vars)
                {
                    // The Contains check keeps a variable shared by several steps from being added
                    // twice.
                    if (!_variables.Contains(v))
                    {
                        _variables.Add(v);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from the parallel lists and finds the largest listed point count. In
        /// single-step mode the one row sits at list index 0, whatever the step's position.
        /// </summary>
        private void WriteToForm()
        {
            singleStepCheckBox.Checked = SingleStep;
            listViewSteps.Items.Clear();
            // Stays -1 when no row is listed, and the label then shows -1.
            int maxPointCount = -1;
            for (int stepIndex = 0; stepIndex < _stepNames.Count; stepIndex++)
            {
                if (!SingleStep || stepIndex == _selectedStepIndex)
                {
                    ListViewItem newItem = listViewSteps.Items.Add(new ListViewItem(_stepNames[stepIndex]));
                    newItem.SubItems.Add(_pointCount[stepIndex].ToString(CultureInfo.CurrentCulture));
                    if (_pointCount[stepIndex] > maxPointCount)
                    {
                        maxPointCount = _pointCount[stepIndex];
                    }
                }
            }
            labelMaxNumberOfPoints.Text = maxPointCount.ToString(CultureInfo.CurrentCulture);

            if (_reduceTo >= maxPointCount && maxPointCount > 0)
            {
                // Lowers the default to the largest power of ten not above the largest count, e.g.
                // 4500 points gives 1000 and 1000 points gives 1000. With no listed steps or no
                // points the target is left as it is.
                _reduceTo = (int)Math.Pow(10,Math.Floor(Math.Log10(maxPointCount)));
            }
            // Once the Load handler has attached TextChanged, changing the text here validates it
            // and reselects rows.
            textBoxReduceTo.Text = _reduceTo.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A failed parse leaves _reduceTo at 0, which is then raised to 1. The result always lies
        /// in 1..10,000,000, e.g. "abc" gives 1 and "20000000" gives 10000000.
        /// </summary>
        private void ReadFromForm()
        {
            int.TryParse(textBoxReduceTo.Text, out _reduceTo);
            if (_reduceTo < 1) _reduceTo = 1;
            if (_reduceTo > 10000000) _reduceTo = 10000000;
        }

        private void UpdateVisibility()
        {
        }

        private void comboBoxTechnique_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this stores the target.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            ReadFromForm();
        }

        /// <summary>
        /// Invalid text leaves _enteredReduceTo and the selection unchanged. Empty text counts as
        /// valid and parses to 0, which selects every listed step.
        /// </summary>
        private void textBoxReduceTo_TextChanged(object sender, EventArgs e)
        {
            if (ValidateReduceTo())
            {
                errorProvider1.SetError(textBoxReduceTo, "");
                int.TryParse(textBoxReduceTo.Text, out _enteredReduceTo);
                UpdateSelection();
            }
        }

        /// <summary>
        /// Selects each considered step whose point count is at least the entered target. For
        /// example, target 500 with counts 300 and 800 leaves row 0 unselected, selects row 1 and
        /// enables OK. If no step is considered, OK keeps its previous state.
        /// </summary>
        private void UpdateSelection()
        {
            bool okEnabled = false;

            for (int stepIndex = 0; stepIndex < _pointCount.Count;stepIndex ++)
            {
                if (!SingleStep || _selectedStepIndex == stepIndex)
                {
                    bool pointInRange = _enteredReduceTo <= _pointCount[stepIndex];
                    if (pointInRange)
                    {
                        okEnabled = true;
                    }
                    _settingSelection = true;
                    // In single-step mode the list holds only one row, so the selected step maps
                    // to index 0.
                    listViewSteps.Items[SingleStep ? 0 : stepIndex].Selected = pointInRange;
                    _settingSelection = false;
                    // okEnabled only ever turns on, so after the loop OK is enabled if any
                    // considered step holds enough points.
                    buttonOk.Enabled = okEnabled;
                }
            }
        }

        private void textBoxReduceTo_Validating(object sender, CancelEventArgs e)
        {
            // Cancelling keeps the focus in the text box until the value is valid.
            e.Cancel = !ValidateReduceTo();
        }

        /// <summary>
        /// Accepts empty text or an integer from 1 to the largest count shown in the label. With a
        /// largest count of 4500, "5000", "0" and "abc" are rejected and "" is accepted. With no
        /// steps listed the label shows -1, so every number fails. A valid result does not clear
        /// the error; the callers do that.
        /// </summary>
        private bool ValidateReduceTo()
        {
            bool valid;

            if (!String.IsNullOrEmpty(textBoxReduceTo.Text))
            {
                // Relies on the label having been written by WriteToForm.
                int maxPoints = int.Parse(labelMaxNumberOfPoints.Text);
                int testVal;
                if (int.TryParse(textBoxReduceTo.Text, out testVal))
                {
                    if (testVal > maxPoints || testVal < 1)
                    {
                        errorProvider1.SetError(textBoxReduceTo, String.Format(Resources.EnterValidIntegerRange, maxPoints));
                        valid = false;
                    }
                    else
                    {
                        valid = true;
                    }
                }
                else
                {
                    errorProvider1.SetError(textBoxReduceTo, String.Format(Resources.EnterValidIntegerRange, maxPoints));
                    valid = false;
                }
            }
            else
            {
                valid = true;
            }
            return valid;
        }

        private void textBoxReduceTo_Validated(object sender, EventArgs e)
        {
            errorProvider1.SetError(textBoxReduceTo, "");
        }

        private void AnalysisReduceForm_Load(object sender, EventArgs e)
        {
            // These handlers are attached here, before WriteToForm writes the initial target, so
            // that write already validates and selects rows.
            textBoxReduceTo.Validating += textBoxReduceTo_Validating;
            textBoxReduceTo.Validated += textBoxReduceTo_Validated;
            textBoxReduceTo.TextChanged += textBoxReduceTo_TextChanged;
            WriteToForm();
        }

        private void listViewSteps_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Do this in case the user manages to pick a single item in the list.  We don't want anything to be selected
            if (e.IsSelected && !_settingSelection) e.Item.Selected = false;
        }

        public enum Technique
        {
            PointRegions,
            EqualXRegions,
            EqualCurvePathRegions,
            All,
            LinearizeTime
        }

        public enum ScaleType
        {
            Linear,
            Log
        }

        public enum Averaging
        {
            AveragePoints,
            DropPoints
        }

        /// <summary>
        /// Rebuilding can lower the static target when fewer points are listed, e.g. 1000 drops to
        /// 100 for a lone step of 450 points.
        /// </summary>
        private void singleStepCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SingleStep = singleStepCheckBox.Checked;
            WriteToForm();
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls with their layout and text from resources. The OK and Cancel buttons
        /// carry DialogResults that close the form, and the Load handler is attached near the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AnalysisReduceForm));
            buttonOk = new Button();
            panel2 = new Panel();
            comboBoxTechnique = new ComboBox();
            label12 = new Label();
            comboBoxYScale = new ComboBox();
            comboBoxAveraging = new ComboBox();
            label2 = new Label();
            comboBoxXScale = new ComboBox();
            labelYScale = new Label();
            labelXScale = new Label();
            comboBoxYVariable = new ComboBox();
            labelYVariable = new Label();
            comboBoxXVariable = new ComboBox();
            labelXVariable = new Label();
            labelUserVariablesHeader = new Label();
            pictureBox1 = new PictureBox();
            textBoxReduceTo = new TextBox();
            labelReduceTo = new Label();
            labelMaxNumberOfPoints = new Label();
            labelMaxNumberOfPointsName = new Label();
            buttonCancel = new Button();
            errorProvider1 = new ErrorProvider(components);
            flowLayoutPanel1 = new FlowLayoutPanel();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            listViewSteps = new ListView();
            columnStep = new ColumnHeader();
            columnPoints = new ColumnHeader();
            singleStepCheckBox = new CheckBox();
            panel2.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            ((ISupportInitialize)errorProvider1).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.BackColor = SystemColors.Window;
            panel2.BackgroundImage = Resources.AnalysisHeader;
            panel2.BorderStyle = BorderStyle.FixedSingle;
            panel2.Controls.Add(comboBoxTechnique);
            panel2.Controls.Add(label12);
            panel2.Controls.Add(comboBoxYScale);
            panel2.Controls.Add(comboBoxAveraging);
            panel2.Controls.Add(label2);
            panel2.Controls.Add(comboBoxXScale);
            panel2.Controls.Add(labelYScale);
            panel2.Controls.Add(labelXScale);
            panel2.Controls.Add(comboBoxYVariable);
            panel2.Controls.Add(labelYVariable);
            panel2.Controls.Add(comboBoxXVariable);
            panel2.Controls.Add(labelXVariable);
            panel2.Controls.Add(labelUserVariablesHeader);
            panel2.Controls.Add(pictureBox1);
            panel2.Name = "panel2";
            // 
            // comboBoxTechnique
            // 
            comboBoxTechnique.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxTechnique.FormattingEnabled = true;
            comboBoxTechnique.Items.AddRange(new object[] {
                resources.GetString("comboBoxTechnique.Items"),
                resources.GetString("comboBoxTechnique.Items1"),
                resources.GetString("comboBoxTechnique.Items2")});
            resources.ApplyResources(comboBoxTechnique, "comboBoxTechnique");
            comboBoxTechnique.Name = "comboBoxTechnique";
            comboBoxTechnique.SelectedIndexChanged += comboBoxTechnique_SelectedIndexChanged;
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // comboBoxYScale
            // 
            comboBoxYScale.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxYScale.FormattingEnabled = true;
            comboBoxYScale.Items.AddRange(new object[] {
                resources.GetString("comboBoxYScale.Items"),
                resources.GetString("comboBoxYScale.Items1")});
            resources.ApplyResources(comboBoxYScale, "comboBoxYScale");
            comboBoxYScale.Name = "comboBoxYScale";
            // 
            // comboBoxAveraging
            // 
            comboBoxAveraging.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxAveraging.FormattingEnabled = true;
            comboBoxAveraging.Items.AddRange(new object[] {
                resources.GetString("comboBoxAveraging.Items"),
                resources.GetString("comboBoxAveraging.Items1")});
            resources.ApplyResources(comboBoxAveraging, "comboBoxAveraging");
            comboBoxAveraging.Name = "comboBoxAveraging";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // comboBoxXScale
            // 
            comboBoxXScale.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxXScale.FormattingEnabled = true;
            comboBoxXScale.Items.AddRange(new object[] {
                resources.GetString("comboBoxXScale.Items"),
                resources.GetString("comboBoxXScale.Items1")});
            resources.ApplyResources(comboBoxXScale, "comboBoxXScale");
            comboBoxXScale.Name = "comboBoxXScale";
            // 
            // labelYScale
            // 
            resources.ApplyResources(labelYScale, "labelYScale");
            labelYScale.Name = "labelYScale";
            // 
            // labelXScale
            // 
            resources.ApplyResources(labelXScale, "labelXScale");
            labelXScale.Name = "labelXScale";
            // 
            // comboBoxYVariable
            // 
            comboBoxYVariable.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxYVariable.FormattingEnabled = true;
            resources.ApplyResources(comboBoxYVariable, "comboBoxYVariable");
            comboBoxYVariable.Name = "comboBoxYVariable";
            // 
            // labelYVariable
            // 
            resources.ApplyResources(labelYVariable, "labelYVariable");
            labelYVariable.Name = "labelYVariable";
            // 
            // comboBoxXVariable
            // 
            comboBoxXVariable.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxXVariable.FormattingEnabled = true;
            resources.ApplyResources(comboBoxXVariable, "comboBoxXVariable");
            comboBoxXVariable.Name = "comboBoxXVariable";
            // 
            // labelXVariable
            // 
            resources.ApplyResources(labelXVariable, "labelXVariable");
            labelXVariable.Name = "labelXVariable";
            // 
            // labelUserVariablesHeader
            // 
            resources.ApplyResources(labelUserVariablesHeader, "labelUserVariablesHeader");
            labelUserVariablesHeader.BackColor = Color.Transparent;
            labelUserVariablesHeader.ForeColor = SystemColors.HotTrack;
            labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Resources.AnalysisLimits;
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // textBoxReduceTo
            // 
            resources.ApplyResources(textBoxReduceTo, "textBoxReduceTo");
            textBoxReduceTo.Name = "textBoxReduceTo";
            // 
            // labelReduceTo
            // 
            resources.ApplyResources(labelReduceTo, "labelReduceTo");
            labelReduceTo.Name = "labelReduceTo";
            labelReduceTo.Tag = " ";
            // 
            // labelMaxNumberOfPoints
            // 
            resources.ApplyResources(labelMaxNumberOfPoints, "labelMaxNumberOfPoints");
            labelMaxNumberOfPoints.Name = "labelMaxNumberOfPoints";
            // 
            // labelMaxNumberOfPointsName
            // 
            resources.ApplyResources(labelMaxNumberOfPointsName, "labelMaxNumberOfPointsName");
            labelMaxNumberOfPointsName.Name = "labelMaxNumberOfPointsName";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(buttonOk);
            flowLayoutPanel1.Controls.Add(buttonCancel);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(labelMaxNumberOfPointsName, 0, 0);
            tableLayoutPanel1.Controls.Add(labelMaxNumberOfPoints, 1, 0);
            tableLayoutPanel1.Controls.Add(labelReduceTo, 0, 1);
            tableLayoutPanel1.Controls.Add(textBoxReduceTo, 1, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.BackColor = SystemColors.Window;
            tableLayoutPanel2.Controls.Add(singleStepCheckBox, 0, 3);
            tableLayoutPanel2.Controls.Add(listViewSteps, 0, 1);
            tableLayoutPanel2.Controls.Add(panel2, 0, 0);
            tableLayoutPanel2.Controls.Add(tableLayoutPanel1, 0, 2);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // listViewSteps
            // 
            resources.ApplyResources(listViewSteps, "listViewSteps");
            listViewSteps.Columns.AddRange(new ColumnHeader[] {
                columnStep,
                columnPoints});
            listViewSteps.FullRowSelect = true;
            listViewSteps.HideSelection = false;
            listViewSteps.Name = "listViewSteps";
            listViewSteps.UseCompatibleStateImageBehavior = false;
            listViewSteps.View = View.Details;
            listViewSteps.ItemSelectionChanged += listViewSteps_ItemSelectionChanged;
            // 
            // columnStep
            // 
            resources.ApplyResources(columnStep, "columnStep");
            // 
            // columnPoints
            // 
            resources.ApplyResources(columnPoints, "columnPoints");
            // 
            // singleStepCheckBox
            // 
            resources.ApplyResources(singleStepCheckBox, "singleStepCheckBox");
            singleStepCheckBox.Name = "singleStepCheckBox";
            singleStepCheckBox.UseVisualStyleBackColor = true;
            singleStepCheckBox.CheckedChanged += singleStepCheckBox_CheckedChanged;
            // 
            // AnalysisReduceForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            CancelButton = buttonCancel;
            Controls.Add(tableLayoutPanel2);
            Controls.Add(flowLayoutPanel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AnalysisReduceForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += AnalysisReduceForm_Load;
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            ((ISupportInitialize)errorProvider1).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
