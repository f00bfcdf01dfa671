/*
 * Edits one user-defined variable or user column (its name, units and equation) in a dialog that
 * works on a copy of the variable it is given. On load it fills a function list, an
 * available-variables list and a scalar list, and builds a vocabulary that maps names, with spaces
 * and brackets replaced, to Guids. That vocabulary drives the equation box's autocomplete and is
 * passed again when the equation is compiled. Double-clicking an entry inserts its text at the
 * equation caret through AddToEquation. OK validates the name and the equation, then adds the copy
 * to VariablesManager or updates the existing variable there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.FormHelper.ScalarView;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using Trios.DocumentManagers;
using Trios.Properties;

namespace Trios.Dialogs
{
    /// <summary>
    /// Open with an existing variable to edit it, or with null to create a new one; after OK,
    /// callers read VariableId to find the result.
    /// </summary>
    public class UserVariablesForm : Form
    {
        /// <summary>
        /// Supplies the results document, the zone's scalar pool, the numeric-column test and the
        /// lists of variable ids shown in the pickers.
        /// </summary>
        private readonly ResultsMatrix _matrix;
        private AutoCompleteTextBoxHelper _autoCompleteTextBoxHelper;
        private readonly IVariablePreferences _preferences;
        private UserDefinedVariable _variable;
        /// <summary>
        /// True only while CopyVariableToControls fills the text boxes, so their TextChanged
        /// handlers don't write those values back into _variable.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Set on load when no variable was passed, and set again in buttonOk_Click from whether
        /// the manager knows the id; ValidateName uses it to force a uniqueness check.
        /// </summary>
        private bool _creatingNew;
        /// <summary>
        /// Name at load time; a renamed variable must have a unique name, while keeping this name
        /// skips the check so the variable doesn't clash with itself.
        /// </summary>
        private string _originalName;
        private Panel userVariablesHeaderPanel;
        private PictureBox pictureBox1;
        private Label labelUserVariablesHeader;
        private Button buttonOk;
        private Button buttonCancel;
        private TableLayoutPanel tableLayoutPanel;
        private Label label2;
        private ListBox listBoxAvailableVariables;
        private Label label3;
        private ListBox listBoxFunctions;
        private ErrorProvider errorProvider1;
        private Panel panelVariablesScalarsAndFunctions;
        private ImageList imageList1;
        private TableLayoutPanel nameUnitsTableLayoutPanel;
        private FlowLayoutPanel okCancelFlowLayoutPanel;
        private FlowLayoutPanel mainFflowLayoutPanel;
        private FlowLayoutPanel panelVariable;
        private Label label5;
        private ResultsScalarListView scalarList;
        private TextBox textBoxEquation;
        private Label label4;
        private Label label1;
        private TextBox textBoxUnits;
        private Label labelName;
        private TextBox textBoxName;
        private ContextMenuStrip contextMenuStrip1;
        private Button expandFormButton;
        private TableLayoutPanel tableLayoutPanel1;
        private ImageList imageList2;
        private ToolTip toolTip1;
        private readonly bool _isGlobal = true;
        /// <summary>
        /// Name-to-id map for the equation; RegisterGuidItem keeps the first id for a name, and
        /// load registers list variables before scalars, so a variable id wins over a scalar id of
        /// the same name.
        /// </summary>
        private readonly Dictionary<string, Guid> _vocabularyToGuid = new Dictionary<string, Guid>();
        private IContainer components = null;

        public UserVariablesForm(UserDefinedVariable variable, bool isGlobal, IVariablePreferences preferences, ResultsMatrix matrix)
        {
            InitializeComponent();
            CenterToParent();
            imageList1.Images.Add(Resources.Earth);
            userVariablesHeaderPanel.Width = panelVariable.Width + 6;
            // A zero width collapses the first column of the outer table.
            tableLayoutPanel.ColumnStyles[0].Width = 0f;
            scalarList.BorderColor = SystemColors.ControlDark;
            _isGlobal = isGlobal;
            // The form edits this clone, and the manager receives it only on OK; Cancel discards
            // it.
            _variable = variable != null ? variable.Clone() as UserDefinedVariable : null;
            _preferences = preferences;
            _matrix = matrix;
        }

        public Guid VariableId
        {
            // Returns Guid.Empty only when no variable was passed and load has not yet run,
            // because load creates one.
            get { return _variable != null ? _variable.Id : Guid.Empty; }
        }

        public bool VariableIdsChanged { get; private set; }

        private void UserVariablesForm_Load(object sender, EventArgs e)
        {
            labelUserVariablesHeader.Text = _isGlobal ? Resources.UserVariableDialogTitle : Resources.UserColumnDialogTitle;
            List<string> vocabulary = new List<string>();
            // The order matters: function words go into vocabulary directly, the next two fills
            // register names in _vocabularyToGuid, and those keys are appended only after every
            // fill has run.
            FillFunctionsList(vocabulary);
            FillVariablesList();
            FillScalarsList();
            scalarList.InitializeControl();
            scalarList.ColumnsSortable = false;
            scalarList.ColumnsRearrangable = false;
            vocabulary.AddRange(_vocabularyToGuid.Keys);
            // The helper receives the finished vocabulary, so it is built after all three lists
            // are filled.
            _autoCompleteTextBoxHelper = new AutoCompleteTextBoxHelper(this, textBoxEquation, UserDefinedVariable.DelimitersWithBrackets, vocabulary);
            if (_variable == null)
            {
                _creatingNew = true;
                // No variable was passed, so a new one is built with a unique name and its own
                // unit type.
                _variable = CreateNewVariable();
            }
            _originalName = _variable.Name;
            VariableIdsChanged = false;
            CopyVariableToControls();
            // The picker panel starts hidden; expandFormButton_Click toggles it.
            panelVariablesScalarsAndFunctions.Visible = false;
        }

        private void FillScalarsList()
        {
            scalarList.AllowEditingValueColumn = false;
            scalarList.DisableSort = true;
            scalarList.ColumnsSortable = false;
            scalarList.DisplayCategories = true;
            // Double-clicking a scalar inserts its variable name; DisposeMain removes this
            // handler.
            scalarList.ObjectSelectedEvent += ScalarDoubleClicked;
            scalarList.SuppressNonNumeric = true;
            IResultsDoc doc = _matrix.Zone.File.Doc;
            List<ILimitsPool> limits = new List<ILimitsPool>();
            // Limits are passed only when the document's instrument exposes them; otherwise the
            // list gets an empty list.
            if (doc.Instrument is IInstrumentDataSupport)
            {
                limits.Add((doc.Instrument as IInstrumentDataSupport).Limits);
            }
            scalarList.Limits = limits;
            scalarList.Preferences = doc.VariablePreferences;
            scalarList.Scalars = (IScalarsViewable)_matrix.Zone.ScalarPool;
            scalarList.AdjustAndUpdate();
            scalarList.Visible = true;
            // Only scalars bound to a variable are registered, under that variable's name but with
            // the scalar's own id. If a variable name was already registered by FillVariablesList,
            // the variable id is kept.
            foreach (ScalarLocation location in scalarList.Scalars.VisibleScalars)
            {
                Scalar scalar = scalarList.Scalars.GetScalar(location);
                if (scalar.VariableId != Guid.Empty)
                {
                    Variable variable = VariablesManager.Instance.FindVariable(scalar.VariableId);
                    RegisterGuidItem(variable.Name, scalar.Id);
                }
            }
        }

        private void FillVariablesList()
        {
            // Each group is sorted on its own, and the extended group is appended after the
            // standard one, so extended entries always follow all standard entries.
            VariableDisplayCollection standardVariables = MakeVariableCollection(GetStandardVisibleVariables());
            VariableDisplayCollection extendedVariables = MakeVariableCollection(GetExtendedVisibleVariables());
            List<VariableWrapper> standardList = VariablesListView.MakeList(standardVariables, _preferences, null, false, "{0}", "{0}");
            standardList.Sort(new VariableWrapperComparer());
            List<VariableWrapper> extendedList = VariablesListView.MakeList(extendedVariables, _preferences, null, false, "{0}", "{0}");
            extendedList.Sort(new VariableWrapperComparer());
            List<VariableWrapper> allVariables = new List<VariableWrapper>();
            allVariables.AddRange(standardList);
            allVariables.AddRange(extendedList);
            listBoxAvailableVariables.BeginUpdate();
            listBoxAvailableVariables.Items.Clear();
            foreach (VariableWrapper wrapper in allVariables)
            {
                IVariableDisplay variable = wrapper.Variable;
                listBoxAvailableVariables.Items.Add(new VariableListItem(variable as Variable));
                // Registered under the same name that double-clicking inserts, so the equation
                // compiler can resolve it.
                RegisterGuidItem(variable.Name, variable.Id);
            }
            listBoxAvailableVariables.EndUpdate();
        }

        private void FillFunctionsList(List<string> vocabulary)
        {
            // Special reserved words go at the front, ahead of the alphabetically sorted ordinary
            // reserved words.
            List<string> reservedWords = UserDefinedVariableCompiled.ReservedWords;
            reservedWords.Sort();
            reservedWords.InsertRange(0, UserDefinedVariableCompiled.SpecialVariableReservedWords);
            // The five operators appear in the list, but they are not added to the autocomplete
            // vocabulary.
            listBoxFunctions.Items.Add(new FunctionListItem("+", false, Resources.Function_Add));
            listBoxFunctions.Items.Add(new FunctionListItem("-", false, Resources.Function_Subtract));
            listBoxFunctions.Items.Add(new FunctionListItem("*", false, Resources.Function_Multiply));
            listBoxFunctions.Items.Add(new FunctionListItem("/", false, Resources.Function_Divide));
            listBoxFunctions.Items.Add(new FunctionListItem("^", false, Resources.Function_Power));
            foreach (string word in reservedWords)
            {
                // PI and E are the only words listed without brackets. Each other word W is
                // offered as W() in both the list and the autocomplete.
                bool needsBrackets = word != "PI" && word != "E";
                listBoxFunctions.Items.Add(new FunctionListItem(word, needsBrackets, FindFunctionDescription(word)));
                vocabulary.Add(needsBrackets ? word + "()" : word);
            }
        }

        private VariableDisplayCollection MakeVariableCollection(IEnumerable<Guid> variableIds)
        {
            VariableDisplayCollection collection = new VariableDisplayCollection();
            // An id is kept only if it resolves to a displayable variable, the user is at
            // engineering level or the variable is not engineering-only, and the matrix column for
            // it is numeric; any other id is dropped.
            foreach (Guid id in variableIds)
            {
                IVariable variable = VariablesManager.Instance.FindVariable(id);
                if (variable is IVariableDisplay)
                {
                    if (EuphylliaAppWrap.Instance.UserLevel == UserLevels.Engineering || !variable.EngineeringModeOnly)
                    {
                        if (_matrix.IsColumnNumeric(id))
                        {
                            collection.Add(variable as IVariableDisplay);
                        }
                    }
                }
            }
            return collection;
        }

        private IEnumerable<Guid> GetStandardVisibleVariables()
        {
            // Fetches one of the two id groups the matrix is asked for; the extended group below
            // uses a different selector.
            return _matrix.GetVariables(107, false);
        }

        private IEnumerable<Guid> GetExtendedVisibleVariables()
        {
            return _matrix.GetVariables(109, false);
        }

        private string FindFunctionDescription(string function)
        {
            string description;
            string resourceName = "Function_" + function;
            try
            {
                // GetString returns null for a missing key. The fallback text below is used only
                // when the exception is thrown.
                description = Resources.ResourceManager.GetString(resourceName, Resources.Culture);
            }
            catch (MissingManifestResourceException)
            {
                description = DocumentManagerResources.UserVariablesForm_FindFunctionDescription_Missing_function_ + resourceName;
            }
            return description;
        }

        private void RegisterGuidItem(string name, Guid id)
        {
            // Names are normalized here the same way the insert handlers normalize them, so keys
            // match the text that appears in the equation.
            name = UserDefinedVariable.ReplaceSpacesAndBrackets(name);
            if (!_vocabularyToGuid.ContainsKey(name))
            {
                _vocabularyToGuid.Add(name, id);
            }
        }

        private UserDefinedVariable CreateNewVariable()
        {
            // IsModified marks the new object as having unsaved changes.
            UserDefinedVariable variable = new UserDefinedVariable
            {
                Name = !_isGlobal ? Resources.NewUserColumnName : Resources.NewUserVariableName,
                ShortName = _isGlobal ? Resources.NewUserColumnShortName : Resources.NewUserVariableShortName,
                IsGlobal = _isGlobal,
                IsModified = true
            };
            MakeNameUnique(variable);
            // The short name is replaced with the new variable's id string.
            MakeShortNameUnique(variable);
            // The new unit type is registered with the manager and given one unit with empty text.
            // textBoxUnits_TextChanged writes Units only when at least one unit exists.
            variable.UnitType = new UnitType();
            VariablesManager.Instance.AddUnitType(variable.UnitType);
            variable.UnitType.AddUnits(new Unit("en", string.Empty, null));
            return variable;
        }

        private void ScalarDoubleClicked(object sender, EventArgs e)
        {
            SelectedLightListObjectEventArgs args = (SelectedLightListObjectEventArgs)e;
            if (args != null)
            {
                IObjectList selected = args.SelectedObject;
                ScalarWrapper wrapper = selected as ScalarWrapper;
                if (wrapper != null)
                {
                    Scalar scalar = wrapper.Scalar;
                    Variable variable = VariablesManager.Instance.FindVariable(scalar.VariableId);
                    // Caret position 0 leaves the caret just after the inserted name.
                    AddToEquation(UserDefinedVariable.ReplaceSpacesAndBrackets(variable.Name), 0);
                }
            }
        }

        private void listBoxAvailableVariables_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            VariableListItem item = listBoxAvailableVariables.SelectedItem as VariableListItem;
            if (item != null)
            {
                Variable variable = item.Variable;
                AddToEquation(UserDefinedVariable.ReplaceSpacesAndBrackets(variable.Name), 0);
            }
        }

        /// <summary>
        /// Selects the whole token containing an underscore at a position past index 0 around the
        /// caret; tokens without one keep the default double-click behaviour.
        /// </summary>
        private void textBoxEquation_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int position = textBoxEquation.SelectionStart;
            string[] words = textBoxEquation.Text.Split(UserDefinedVariable.Delimiters);
            foreach (string word in words)
            {
                if (word.IndexOf("_", StringComparison.Ordinal) > 0)
                {
                    // Finds the token's first occurrence only, so for a repeated token only a
                    // caret inside that first copy selects it. Example: "A_B + C" with the caret
                    // at 1 selects characters 0 to 2.
                    int start = textBoxEquation.Text.IndexOf(word, StringComparison.Ordinal);
                    if (start > -1)
                    {
                        int end = start + word.Length - 1;
                        if (position >= start && position <= end)
                        {
                            textBoxEquation.SelectionStart = start;
                            textBoxEquation.SelectionLength = end - start + 1;
                            break;
                        }
                    }
                }
            }
        }

        private void listBoxFunctions_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            FunctionListItem item = listBoxFunctions.SelectedItem as FunctionListItem;
            if (item != null)
            {
                string text = item.Text;
                int selectPosition = 0;
                if (item.NeedsBrackets)
                {
                    // Offset -1 puts the caret between the brackets, ready for the argument.
                    text += "()";
                    selectPosition = -1;
                }
                AddToEquation(text, selectPosition);
            }
        }

        private void expandFormButton_Click(object sender, EventArgs e)
        {
            panelVariablesScalarsAndFunctions.Visible = !panelVariablesScalarsAndFunctions.Visible;
            expandFormButton.Text = panelVariablesScalarsAndFunctions.Visible ? Resources.UserVariableDialogLess : Resources.UserVariableDialogMore;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            if (_variable != null && !_initializing)
            {
                _variable.Name = textBoxName.Text;
            }
        }

        private void textBoxUnits_TextChanged(object sender, EventArgs e)
        {
            if (_variable != null && !_initializing)
            {
                // Units can be written only when the unit type has at least one unit; otherwise
                // typing in the box changes nothing.
                if (_variable.UnitType.Units.Count > 0)
                {
                    _variable.Units = textBoxUnits.Text;
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Keys aimed at the equation box go to the autocomplete helper first. A key it handles
            // is swallowed. The helper is null until load runs.
            if (msg.HWnd == textBoxEquation.Handle)
            {
                if (_autoCompleteTextBoxHelper != null)
                {
                    if (_autoCompleteTextBoxHelper.ProcessKeyPress(keyData))
                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void textBoxName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Forbidden characters are dropped as they are typed. Any other key clears an earlier
            // name error.
            if (UserDefinedVariable.ForbiddenNameChars.Contains(e.KeyChar))
            {
                e.Handled = true;
            }
            else
            {
                SetError(sender as Control, null);
            }
            base.OnKeyPress(e);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Creation versus update is decided by whether the manager already knows this id, not
            // only by how the form was opened.
            _creatingNew = VariablesManager.Instance.FindVariable(VariableId) == null;
            // On failure the dialog stays open with the error icons set by ValidateVariable.
            if (ValidateVariable())
            {
                if (_creatingNew)
                {
                    VariablesManager.Instance.AddVariable(_variable);
                }
                else
                {
                    VariablesManager.Instance.UpdateVariable(_variable, VariablesManager.ForceUpdateId.None, _preferences);
                }
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void CopyVariableToControls()
        {
            // The guard stops the TextChanged handlers from copying these values back while they
            // are being set.
            _initializing = true;
            textBoxName.Text = _variable.Name;
            textBoxEquation.Text = _variable.GetEquationToDisplay();
            textBoxUnits.Text = _variable.Units;
            _initializing = false;
            EnableControls();
            textBoxName.Select();
        }

        private void EnableControls()
        {
            // Text storage disables the equation, the units and the picker panel. A non-calculated
            // variable disables the equation and the pickers.
            bool isText = _variable.StorageType == ValueStorageType.Text;
            textBoxEquation.Enabled = _variable.IsCalculated && !isText;
            listBoxAvailableVariables.Enabled = _variable.IsCalculated;
            listBoxFunctions.Enabled = _variable.IsCalculated;
            scalarList.Enabled = _variable.IsCalculated;
            textBoxUnits.Enabled = !isText;
            panelVariablesScalarsAndFunctions.Enabled = !isText;
        }

        private void MakeNameUnique(UserDefinedVariable variable)
        {
            int suffix = 1;
            string name = variable.Name;
            // Each try appends a number to the base name, not to the last try. Example: "New"
            // taken gives "New 1", then "New 2". If the first name is free, suffix stays 1 and the
            // name is left unchanged.
            while (!NameIsUnique(name))
            {
                name = variable.Name + " " + (suffix++).ToString(CultureInfo.InvariantCulture);
            }
            if (suffix != 1)
            {
                variable.Name = name;
            }
        }

        private bool NameIsUnique(string name)
        {
            // Unique means the manager finds no exact match; the variable being edited counts if
            // it is already registered.
            VariableCollection matches = VariablesManager.Instance.FindVariableExactMatchingName(name, true);
            return matches.Count == 0;
        }

        private void MakeShortNameUnique(UserDefinedVariable variable)
        {
            variable.ShortName = variable.Id.ToString();
        }

        /// <summary>
        /// Inserts text at the caret, or replaces the selection, keeping single spaces around it.
        /// Example: "A+B" with "+" selected and "SIN()" at offset -1 gives "A SIN() B" with the
        /// caret at 6, between the brackets.
        /// </summary>
        private void AddToEquation(string text, int selectPosition)
        {
            Trace.WriteLine("AddToEquation");
            string equation = textBoxEquation.Text;
            string newEquation;
            int caret = textBoxEquation.SelectionStart;
            // The caret is at the end: add a separating space if needed, then append.
            if (textBoxEquation.SelectionStart == equation.Length)
            {
                newEquation = equation;
                newEquation = AppendSpace(newEquation);
                newEquation += text;
                if (selectPosition < 0)
                {
                    // A negative offset counts back from the end of the inserted text.
                    caret = newEquation.Length + selectPosition;
                }
                else
                {
                    caret = newEquation.Length;
                }
            }
            else
            {
                newEquation = equation.Substring(0, textBoxEquation.SelectionStart);
                newEquation = AppendSpace(newEquation);
                newEquation += text;
                if (selectPosition < 0)
                {
                    caret = newEquation.Length + selectPosition;
                }
                else
                {
                    caret = newEquation.Length;
                }
                // A space is added only when text follows the selection and does not start with a
                // space. With offset 0, the caret also moves past that space.
                if (textBoxEquation.SelectionStart + textBoxEquation.SelectionLength < equation.Length && equation[textBoxEquation.SelectionStart + textBoxEquation.SelectionLength] != ' ')
                {
                    newEquation += " ";
                    if (selectPosition == 0)
                    {
                        caret++;
                    }
                }
                newEquation += equation.Substring(textBoxEquation.SelectionStart + textBoxEquation.SelectionLength);
            }
            Trace.WriteLine("AppendFunction - set text ");
            textBoxEquation.Text = newEquation;
            Trace.WriteLine("AppendFunction - after set text ");
            textBoxEquation.SelectionStart = caret;
            textBoxEquation.SelectionLength = 0;
            textBoxEquation.Select();
            Trace.WriteLine("AddToEquation end");
        }

        /// <summary>
        /// Empty text stays empty, so an equation never begins with a space.
        /// </summary>
        private string AppendSpace(string newEquation)
        {
            if (newEquation.Length > 0)
            {
                if (newEquation[newEquation.Length - 1] != ' ')
                {
                    newEquation += " ";
                }
            }
            return newEquation;
        }

        private string ValidateName()
        {
            string error = null;
            string name = textBoxName.Text.Trim();
            if (name.Length == 0)
            {
                error = Resources.UserVariableNameCannotBeEmpty;
            }
            else if ((_creatingNew || _variable.Name != _originalName) && !NameIsUnique(name))
            {
                error = "Variable name already in use";
            }
            return error;
        }

        private string ValidateEquation()
        {
            // Keys and Values of one Dictionary enumerate in matching order, so name i pairs with
            // id i. Returns null on success, otherwise the compiler's failure reason.
            return _variable.SetEquation(textBoxEquation.Text.Trim(), new List<string>(_vocabularyToGuid.Keys.ToArray()), new List<Guid>(_vocabularyToGuid.Values.ToArray())) ? null : _variable.FailureReason;
        }

        private bool ValidateVariable()
        {
            bool valid = true;
            if (_variable != null)
            {
                // Both checks always run, so name and equation errors appear together. Passing
                // null to SetError clears an earlier icon.
                string error = ValidateName();
                SetError(textBoxName, error);
                if (error != null)
                {
                    valid = false;
                }
                error = ValidateEquation();
                SetError(textBoxEquation, error);
                if (error != null)
                {
                    valid = false;
                }
            }
            return valid;
        }

        private void SetError(Control control, string errorMessage)
        {
            // A null or empty message clears the error icon on that control.
            errorProvider1.SetError(control, errorMessage);
        }

        private void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                // Removes the handler added in FillScalarsList.
                scalarList.ObjectSelectedEvent -= ScalarDoubleClicked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls, applies localized resources and wires the event
        /// handlers used above. AcceptButton and CancelButton make Enter and Escape act as OK and
        /// Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserVariablesForm));
            nameUnitsTableLayoutPanel = new TableLayoutPanel();
            label1 = new Label();
            textBoxUnits = new TextBox();
            labelName = new Label();
            textBoxName = new TextBox();
            textBoxEquation = new TextBox();
            label4 = new Label();
            panelVariablesScalarsAndFunctions = new Panel();
            scalarList = new ResultsScalarListView();
            label5 = new Label();
            label3 = new Label();
            listBoxAvailableVariables = new ListBox();
            listBoxFunctions = new ListBox();
            label2 = new Label();
            userVariablesHeaderPanel = new Panel();
            labelUserVariablesHeader = new Label();
            pictureBox1 = new PictureBox();
            buttonOk = new Button();
            buttonCancel = new Button();
            tableLayoutPanel = new TableLayoutPanel();
            panelVariable = new FlowLayoutPanel();
            imageList1 = new ImageList(components);
            errorProvider1 = new ErrorProvider(components);
            okCancelFlowLayoutPanel = new FlowLayoutPanel();
            mainFflowLayoutPanel = new FlowLayoutPanel();
            tableLayoutPanel1 = new TableLayoutPanel();
            expandFormButton = new Button();
            imageList2 = new ImageList(components);
            contextMenuStrip1 = new ContextMenuStrip(components);
            toolTip1 = new ToolTip(components);
            nameUnitsTableLayoutPanel.SuspendLayout();
            panelVariablesScalarsAndFunctions.SuspendLayout();
            userVariablesHeaderPanel.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            tableLayoutPanel.SuspendLayout();
            panelVariable.SuspendLayout();
            ((ISupportInitialize)errorProvider1).BeginInit();
            okCancelFlowLayoutPanel.SuspendLayout();
            mainFflowLayoutPanel.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // nameUnitsTableLayoutPanel
            // 
            nameUnitsTableLayoutPanel.BackColor = SystemColors.Window;
            nameUnitsTableLayoutPanel.CausesValidation = false;
            resources.ApplyResources(nameUnitsTableLayoutPanel, "nameUnitsTableLayoutPanel");
            nameUnitsTableLayoutPanel.Controls.Add(label1, 0, 2);
            nameUnitsTableLayoutPanel.Controls.Add(textBoxUnits, 1, 2);
            nameUnitsTableLayoutPanel.Controls.Add(labelName, 0, 0);
            nameUnitsTableLayoutPanel.Controls.Add(textBoxName, 1, 0);
            nameUnitsTableLayoutPanel.Controls.Add(textBoxEquation, 1, 4);
            nameUnitsTableLayoutPanel.Controls.Add(label4, 0, 4);
            nameUnitsTableLayoutPanel.Name = "nameUnitsTableLayoutPanel";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // textBoxUnits
            // 
            resources.ApplyResources(textBoxUnits, "textBoxUnits");
            textBoxUnits.Name = "textBoxUnits";
            textBoxUnits.TextChanged += textBoxUnits_TextChanged;
            // 
            // labelName
            // 
            resources.ApplyResources(labelName, "labelName");
            labelName.Name = "labelName";
            // 
            // textBoxName
            // 
            resources.ApplyResources(textBoxName, "textBoxName");
            textBoxName.Name = "textBoxName";
            textBoxName.TextChanged += textBoxName_TextChanged;
            textBoxName.KeyPress += textBoxName_KeyPress;
            // 
            // textBoxEquation
            // 
            resources.ApplyResources(textBoxEquation, "textBoxEquation");
            textBoxEquation.Name = "textBoxEquation";
            toolTip1.SetToolTip(textBoxEquation, resources.GetString("textBoxEquation.ToolTip"));
            textBoxEquation.MouseDoubleClick += textBoxEquation_MouseDoubleClick;
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // panelVariablesScalarsAndFunctions
            // 
            resources.ApplyResources(panelVariablesScalarsAndFunctions, "panelVariablesScalarsAndFunctions");
            panelVariablesScalarsAndFunctions.BackColor = SystemColors.Window;
            panelVariablesScalarsAndFunctions.Controls.Add(scalarList);
            panelVariablesScalarsAndFunctions.Controls.Add(label5);
            panelVariablesScalarsAndFunctions.Controls.Add(label3);
            panelVariablesScalarsAndFunctions.Controls.Add(listBoxAvailableVariables);
            panelVariablesScalarsAndFunctions.Controls.Add(listBoxFunctions);
            panelVariablesScalarsAndFunctions.Controls.Add(label2);
            panelVariablesScalarsAndFunctions.Name = "panelVariablesScalarsAndFunctions";
            // 
            // scalarList
            // 
            scalarList.AddPromptRowAtEnd = false;
            scalarList.AllowEditingAllColumns = false;
            scalarList.AllowEditingValueColumn = true;
            scalarList.AllowUserScalars = false;
            scalarList.AlternateDataColor = false;
            scalarList.CausesValidation = false;
            scalarList.CellSelected = new Point(-1, -1);
            scalarList.ColumnSorted = 0;
            scalarList.ColumnsRearrangable = false;
            scalarList.ColumnsSizable = false;
            scalarList.ColumnsSortable = false;
            scalarList.ColumnWidths = null;
            scalarList.CustomDrawFilter = null;
            scalarList.DisableMouseSelection = false;
            scalarList.DisableSort = true;
            scalarList.DisplayCategories = true;
            scalarList.DisplayVariableGuidAndName = false;
            scalarList.EmptyRowMarker = "DO NOT TRANSLATE";
            scalarList.FrozenView = null;
            scalarList.HasHyperLinkColumn = false;
            scalarList.HexOverride = false;
            scalarList.HideSelection = false;
            scalarList.HotTracking = false;
            scalarList.HyperLinkColumnID = 0;
            scalarList.ICE_enabled = false;
            scalarList.LightData = (ArrayList)resources.GetObject("scalarList.LightData");
            scalarList.LightHeaders = (ArrayList)resources.GetObject("scalarList.LightHeaders");
            scalarList.Limits = null;
            resources.ApplyResources(scalarList, "scalarList");
            scalarList.LockPaintingToImage = false;
            scalarList.MasterTitle = false;
            scalarList.MasterTitleColor = SystemColors.WindowText;
            scalarList.Name = "scalarList";
            scalarList.Preferences = null;
            scalarList.PromptClickInFirstBlankRow = false;
            scalarList.RefillWhenVisibilityChanges = true;
            scalarList.Scalars = null;
            scalarList.SetScalarFullEdit = false;
            scalarList.ShowHeadersEvenIfEmpty = true;
            scalarList.ShowIcons = true;
            scalarList.StretchLast = true;
            scalarList.SupportUndoAndLog = false;
            scalarList.SuppressNonNumeric = false;
            scalarList.Title = null;
            scalarList.UseTreeExpanders = true;
            scalarList.VariablesHandler = null;
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // listBoxAvailableVariables
            // 
            listBoxAvailableVariables.CausesValidation = false;
            listBoxAvailableVariables.FormattingEnabled = true;
            resources.ApplyResources(listBoxAvailableVariables, "listBoxAvailableVariables");
            listBoxAvailableVariables.Name = "listBoxAvailableVariables";
            listBoxAvailableVariables.MouseDoubleClick += listBoxAvailableVariables_MouseDoubleClick;
            // 
            // listBoxFunctions
            // 
            listBoxFunctions.CausesValidation = false;
            listBoxFunctions.FormattingEnabled = true;
            resources.ApplyResources(listBoxFunctions, "listBoxFunctions");
            listBoxFunctions.Name = "listBoxFunctions";
            listBoxFunctions.MouseDoubleClick += listBoxFunctions_MouseDoubleClick;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // userVariablesHeaderPanel
            // 
            resources.ApplyResources(userVariablesHeaderPanel, "userVariablesHeaderPanel");
            userVariablesHeaderPanel.BackgroundImage = Resources.Header;
            userVariablesHeaderPanel.Controls.Add(labelUserVariablesHeader);
            userVariablesHeaderPanel.Controls.Add(pictureBox1);
            userVariablesHeaderPanel.Name = "userVariablesHeaderPanel";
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
            pictureBox1.BackColor = Color.Transparent;
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.CausesValidation = false;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.BackColor = SystemColors.Control;
            tableLayoutPanel.CausesValidation = false;
            tableLayoutPanel.Controls.Add(panelVariable, 1, 0);
            tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // panelVariable
            // 
            resources.ApplyResources(panelVariable, "panelVariable");
            panelVariable.BackColor = SystemColors.Window;
            panelVariable.BorderStyle = BorderStyle.FixedSingle;
            panelVariable.Controls.Add(nameUnitsTableLayoutPanel);
            panelVariable.Controls.Add(panelVariablesScalarsAndFunctions);
            panelVariable.Name = "panelVariable";
            // 
            // imageList1
            // 
            imageList1.ColorDepth = ColorDepth.Depth8Bit;
            resources.ApplyResources(imageList1, "imageList1");
            imageList1.TransparentColor = Color.Transparent;
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // okCancelFlowLayoutPanel
            // 
            resources.ApplyResources(okCancelFlowLayoutPanel, "okCancelFlowLayoutPanel");
            okCancelFlowLayoutPanel.CausesValidation = false;
            okCancelFlowLayoutPanel.Controls.Add(buttonCancel);
            okCancelFlowLayoutPanel.Controls.Add(buttonOk);
            okCancelFlowLayoutPanel.Name = "okCancelFlowLayoutPanel";
            // 
            // mainFflowLayoutPanel
            // 
            resources.ApplyResources(mainFflowLayoutPanel, "mainFflowLayoutPanel");
            mainFflowLayoutPanel.CausesValidation = false;
            mainFflowLayoutPanel.Controls.Add(tableLayoutPanel);
            mainFflowLayoutPanel.Controls.Add(tableLayoutPanel1);
            mainFflowLayoutPanel.Name = "mainFflowLayoutPanel";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.CausesValidation = false;
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(okCancelFlowLayoutPanel, 2, 0);
            tableLayoutPanel1.Controls.Add(expandFormButton, 0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // expandFormButton
            // 
            resources.ApplyResources(expandFormButton, "expandFormButton");
            expandFormButton.CausesValidation = false;
            expandFormButton.Name = "expandFormButton";
            expandFormButton.UseVisualStyleBackColor = true;
            expandFormButton.Click += expandFormButton_Click;
            // 
            // imageList2
            // 
            imageList2.ImageStream = (ImageListStreamer)resources.GetObject("imageList2.ImageStream");
            imageList2.TransparentColor = Color.Transparent;
            imageList2.Images.SetKeyName(0, "down.ico");
            imageList2.Images.SetKeyName(1, "up.ico");
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(contextMenuStrip1, "contextMenuStrip1");
            // 
            // UserVariablesForm
            // 
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            CancelButton = buttonCancel;
            CausesValidation = false;
            Controls.Add(mainFflowLayoutPanel);
            Controls.Add(userVariablesHeaderPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UserVariablesForm";
            ShowInTaskbar = false;
            Load += UserVariablesForm_Load;
            nameUnitsTableLayoutPanel.ResumeLayout(false);
            nameUnitsTableLayoutPanel.PerformLayout();
            panelVariablesScalarsAndFunctions.ResumeLayout(false);
            panelVariablesScalarsAndFunctions.PerformLayout();
            userVariablesHeaderPanel.ResumeLayout(false);
            userVariablesHeaderPanel.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            panelVariable.ResumeLayout(false);
            panelVariable.PerformLayout();
            ((ISupportInitialize)errorProvider1).EndInit();
            okCancelFlowLayoutPanel.ResumeLayout(false);
            okCancelFlowLayoutPanel.PerformLayout();
            mainFflowLayoutPanel.ResumeLayout(false);
            mainFflowLayoutPanel.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// List entry for an operator or function. NeedsBrackets tells the double-click handler to
        /// append "()".
        /// </summary>
        private class FunctionListItem
        {
            public FunctionListItem(string text, bool needsBrackets, string description)
            {
                Text = text;
                NeedsBrackets = needsBrackets;
                Description = description;
            }

            public string Text { get; private set; }

            public bool NeedsBrackets { get; private set; }

            public string Description { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// List entry for a variable. Its text is the variable name taken at construction, so later
        /// renames don't change it.
        /// </summary>
        private class VariableListItem
        {
            public VariableListItem(Variable variable)
            {
                Variable = variable;
                Text = variable.Name;
            }

            public Variable Variable { get; set; }

            public string Text { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
