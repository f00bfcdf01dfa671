/*
 * Lets the user pick how to trim results: keep or remove a range, on which variable, and between
 * which optional lower and upper bounds. The constructor gathers step names and the union of their
 * user-visible variables. WriteToForm pushes the private fields into the controls, and
 * ReadFromForm pulls control state back into those fields, which the read-only properties expose.
 * OK and the single-step checkbox both go through ReadFromForm. The Load handler repeats
 * WriteToForm so that a SingleStep value set after construction is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    public partial class AnalysisTrimForm : Form
    {
        public enum TrimType
        {
            TrimRange,
            TrimAllButRange
        }

        public TrimType TrimTypeToUse
        {
            get { return _trimType; }
        }

        public Guid XVariable
        {
            get { return _xVariable; }
        }

        // No validation. It is up to caller to make sure the lower value doesn't exceed upper value.
        public double LowerLimit
        {
            get { return _lowerLimit; }
        }

        // No validation. It is up to caller to make sure the lower value doesn't exceed upper value.
        public double UpperLimit
        {
            get { return _upperLimit; }
        }

        public bool UseLowerLimit
        {
            get { return _useLowerLimit; }
        }

        public bool UseUpperLimit
        {
            get { return _useUpperLimit; }
        }

        /// <summary>
        /// Read by WriteToForm to filter the step list; a caller may set it between construction
        /// and showing, because the Load handler rewrites the form.
        /// </summary>
        public bool SingleStep { get; set; }

        readonly List<string> _stepNames = new List<string>();

        /// <summary>
        /// These defaults hold until the constructor or ReadFromForm overwrites them.
        /// </summary>
        TrimType _trimType = TrimType.TrimAllButRange;
        /// <summary>
        /// Parallel to the combo items: index i in the combo maps to the Guid at index i here.
        /// </summary>
        Guid[] _variablesComboIds;
        object[] _variablesComboText;
        bool _useLowerLimit = true;
        bool _useUpperLimit = true;

        Guid _xVariable;
        /// <summary>
        /// Default bounds 1 and 100 survive when the constructor receives NaN for min or max.
        /// </summary>
        double _lowerLimit = 1d;
        double _upperLimit = 100d;
        /// <summary>
        /// Formatted texts last written to the limit boxes, used to detect whether the user edited
        /// them.
        /// </summary>
        string _oldLowerText;
        string _oldUpperText;

        readonly string _units;

        private const int YSpacing = 17;

        readonly List<Guid> _variables = new List<Guid>();

        /// <summary>
        /// Index into the steps list and _stepNames; stays 0 when no selected step is passed.
        /// </summary>
        private int _selectedStepIndex;

        /// <summary>
        /// Sets only fields and builds no controls. Example: min = NaN, max = 50 gives limits 1 and
        /// 50.
        /// </summary>
        public AnalysisTrimForm(TrimType trimType, Guid xVariable, double min, double max, string units)
        {
            _xVariable = xVariable;
            _trimType = trimType;
            _units = units;
            if (!double.IsNaN(min))
                _lowerLimit = min;
            if (!double.IsNaN(max))
                _upperLimit = max;
        }

        /// <summary>
        /// Chains to the field-only constructor first, so the fields are set before
        /// InitializeComponent and WriteToForm read them. With no selected step, the single-step
        /// option is hidden.
        /// </summary>
        public AnalysisTrimForm(List<IResultsZone> steps, IResultsZone selectedStep, TrimType trimType, Guid xVariable, double min, double max, string units) :
            this(trimType, xVariable, min, max, units)
        {
            InitializeComponent();
            if (selectedStep != null)
                _selectedStepIndex = steps.IndexOf(selectedStep);
            else
                singleStepCheckBox.Visible = false;
            foreach (IResultsZone zone in steps)
            {
                Add(zone);
            }
            WriteToForm();
        }

        private void Add(IResultsZone step)
        {
            using (Transaction.On(step))
            {
                _stepNames.Add(String.Format("{0} {1}", step.File.Name, step.Name));
                List<Guid> ul = step.Matrix.GetVariables((int)(ResultsMatrix.GetVariablesFlags.Standard | ResultsMatrix.GetVariablesFlags.Extended | ResultsMatrix.GetVariablesFlags.VisibleToUser | ResultsMatrix.GetVariablesFlags.Stored));
                foreach (Guid id in ul)
                {
                    if (_variables.Contains(id) == false)
                        _variables.Add(id);
                };
            }
        }

        private void WriteToForm()
        {
            singleStepCheckBox.Checked = SingleStep;
            listViewSteps.Items.Clear();

            // With SingleStep on, only the entry at _selectedStepIndex is listed; otherwise every
            // step is listed.
            for (int i = 0; i < _stepNames.Count; i++)
            {
                if (!SingleStep || i == _selectedStepIndex)
                    listViewSteps.Items.Add(new ListViewItem(_stepNames[i]));
            }

            // Depends on the enum order (TrimRange = 0, TrimAllButRange = 1) matching the order of
            // the two combo items.
            comboBoxTrimType.SelectedIndex = (int) _trimType;
            _variablesComboText = new object[_variables.Count];
            _variablesComboIds = new Guid[_variables.Count];

            // Walks backwards so that RemoveAt does not shift entries not yet visited; ids the
            // VariablesManager cannot find are dropped.
            for (int i = _variables.Count - 1; i >= 0; i--)
            {
                bool changed = false;

                Variable v = VariablesManager.Instance.FindVariable(_variables[i]);
                if (v != null)
                    changed = true;

                if (!changed)
                    _variables.RemoveAt(i);
            }

            _variablesComboText = new object[_variables.Count];
            _variablesComboIds = new Guid[_variables.Count];

            // The combo and the limit boxes are filled only when the app implements IVariablesApp.
            IVariablesApp a = MainApp.App as IVariablesApp;
            if (a != null)
            {
                IVariablePreferences prefs = a.VariablesHandler.VariablePreferences;
                for (int i = 0; i < _variables.Count; i++)
                {
                    Variable v = VariablesManager.Instance.FindVariable(_variables[i]);
                    if (v != null)
                    {
                        _variablesComboText[i] = v.GetCurrentName(prefs, "{0}", null);
                        _variablesComboIds[i] = _variables[i];
                    }
                }

                // Sorts the display names and moves the ids in step with them, keeping the index
                // pairing that ReadFromForm relies on.
                Array.Sort(_variablesComboText, _variablesComboIds);
                comboBoxXVariable.Items.Clear();
                comboBoxXVariable.Items.AddRange(_variablesComboText);

                // Find the guid that's being used as the x variable and preselect it
                if (_variablesComboIds.Contains(_xVariable))
                    comboBoxXVariable.SelectedIndex = Array.IndexOf(_variablesComboIds, _xVariable);
                checkBoxLowerLimit.Checked = _useLowerLimit;
                checkBoxUpperLimit.Checked = _useUpperLimit;
                Variable v1 =
                    VariablesManager.Instance.FindVariable(
                        VariableConstants.SignificantFigures1);
                textBoxLowerLimit.Text = v1.Format(_lowerLimit, prefs, null, false,
                    0, false);
                textBoxUpperLimit.Text = v1.Format(_upperLimit, prefs,
                    null, false, 0, false);
            }

            // An unedited box is not re-parsed later, so the stored double keeps any precision
            // that the formatted text would lose.
            _oldLowerText = textBoxLowerLimit.Text;
            _oldUpperText = textBoxUpperLimit.Text;

            labelLowerLimitUnits.Text = _units;
            labelUpperLimitUnits.Text = _units;

            UpdateVisibility();
        }

        /// <summary>
        /// Copies control state into the fields behind the public properties. A limit is re-parsed
        /// only when its text differs from what WriteToForm wrote; if TryParse fails, the field
        /// becomes 0.
        /// </summary>
        private void ReadFromForm()
        {
            SingleStep = singleStepCheckBox.Checked;
            _trimType = (TrimType) comboBoxTrimType.SelectedIndex;
            _xVariable = comboBoxXVariable.SelectedIndex != -1
                ? _variablesComboIds[comboBoxXVariable.SelectedIndex]
                : Guid.Empty;
            _useLowerLimit = checkBoxLowerLimit.Checked;
            _useUpperLimit = checkBoxUpperLimit.Checked;
            if (textBoxLowerLimit.Text != _oldLowerText)
            {
                double.TryParse(textBoxLowerLimit.Text, out _lowerLimit);
            }

            if (textBoxUpperLimit.Text != _oldUpperText)
            {
                double.TryParse(textBoxUpperLimit.Text, out _upperLimit);
            }
        }

        /// <summary>
        /// The button's DialogResult closes the dialog after this handler has captured the values.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            ReadFromForm();
        }

        private void checkBoxLowerLimit_CheckedChanged(object sender, EventArgs e)
        {
            UpdateVisibility();
        }

        private void checkBoxUpperLimit_CheckedChanged(object sender, EventArgs e)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Each limit's text box and units label are shown only while its checkbox is ticked.
        /// </summary>
        private void UpdateVisibility()
        {
            textBoxLowerLimit.Visible = checkBoxLowerLimit.Checked;
            labelLowerLimitUnits.Visible = checkBoxLowerLimit.Checked;

            textBoxUpperLimit.Visible = checkBoxUpperLimit.Checked;
            labelUpperLimitUnits.Visible = checkBoxUpperLimit.Checked;
        }

        private void textBoxLowerLimit_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateLimits(sender as TextBox);
        }

        /// <summary>
        /// Checks only that the text parses as a double. When it does not, the Validating handlers
        /// cancel, which keeps focus in the box until it is corrected or cleared by the Validated
        /// handler.
        /// </summary>
        private bool ValidateLimits(TextBox sender)
        {
            double d;
            bool result = true;
            if (double.TryParse(sender.Text, out d) == false)
            {
                errorProvider1.SetError(sender, String.Format(Properties.Resources.EnterNumber));
                result = false;
            }

            return result;
        }

        private void textBoxLowerLimit_Validated(object sender, EventArgs e)
        {
            errorProvider1.SetError(textBoxLowerLimit, "");
        }

        private void textBoxUpperLimit_Validated(object sender, EventArgs e)
        {
            errorProvider1.SetError(textBoxUpperLimit, "");
        }

        private void textBoxUpperLimit_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateLimits(sender as TextBox);
        }

        /// <summary>
        /// Deselects each item as soon as it is selected, so the step list cannot hold a selection.
        /// </summary>
        private void listViewSteps_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
                e.Item.Selected = false;
        }

        private void AnalysisTrimForm_Load(object sender, EventArgs e)
        {
            WriteToForm();
        }

        /// <summary>
        /// Reads first so that other edits are kept in the fields, then rebuilds the list with the
        /// new filter.
        /// </summary>
        private void singleStepCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ReadFromForm();
            WriteToForm();
        }
    }
}
