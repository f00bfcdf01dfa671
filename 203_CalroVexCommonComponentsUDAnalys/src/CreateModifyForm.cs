/*
 * A dialog that edits one user analysis model: its name, an equation y = f(x, cN…), a "Solve
 * Linearly" flag and a grid of fit parameters, one for each coefficient token in the equation.
 * Load fills the controls from the model, creating an empty definition if it has none, and builds
 * the function list and the autocomplete vocabulary. After Load, each edit to the equation
 * re-scans its tokens to add or drop grid rows, resizes the grid and re-checks whether linear
 * solving is allowed. The grid holds clones of the model's parameters. Only the OK path, after
 * validation, passes the name, equation, flag and parameters to UserModelManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.UDAnalysisModelsManagementUI.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.UDAnalysisModelsManagementUI
{
    /// <summary>
    /// Form to create (or modify) an analysis model
    /// </summary>
    internal class CreateModifyForm : Form
    {
        /// <summary>
        /// The model passed in. Load may fill in a missing Definition on it, and OK hands it to
        /// UpdateModel together with the edited values.
        /// </summary>
        private readonly AnalysisUserModelRepresentation _model;
        private AutoCompleteTextBoxHelper _autoCompleteTextBoxHelper;
        /// <summary>
        /// Bound as the grid's DataSource. It holds one entry per distinct coefficient token, kept
        /// in step with the equation text by ExtractParameters.
        /// </summary>
        private readonly BindingList<CalculatedParameter> _parameters = new BindingList<CalculatedParameter>();
        /// <summary>
        /// Grid width captured at Load plus 2 pixels. ResizeParametersGrid adds the vertical
        /// scrollbar width to it when more than 5 rows are shown.
        /// </summary>
        private int _paramsDataGridViewInitialWidth;
        /// <summary>
        /// Default bounds for newly added parameters. AddParameter stores them as strings formatted
        /// in the current culture.
        /// </summary>
        private const double DefaultMinValue = -1e20;
        private const double DefaultMaxValue = 1e20;
        /// <summary>
        /// Set when the form opens with a blank equation. It forces the name uniqueness check even
        /// when the name equals _originalName.
        /// </summary>
        private bool _creatingNew;
        /// <summary>
        /// Name at load. ValidateName skips the uniqueness check for an existing model whose name
        /// is unchanged.
        /// </summary>
        private string _originalName;
        // Need to track whether the x variable is present in the equation separately
        // from the other coefficient variables since we want to show it in the equation, but not the parameters list.
        private bool _xPresent;
        
        /// <summary>
        /// True while Load sets control text, so the TextChanged handlers neither clear errors nor
        /// rebuild the parameter list from half-loaded state.
        /// </summary>
        private bool _initializing;

        /// <summary>
        /// Owns the image list, error provider and tooltip; Dispose releases it.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel mainTableLayoutPanel;
        private TableLayoutPanel nameEqTableLayoutPanel;
        private Label nameLabel;
        private TextBox textBoxName;
        private CheckBox checkBoxLinear;
        private TextBox textBoxEquation;
        private Label yLabel;
        private DataGridView dataGridViewParams;
        private TableLayoutPanel buttonTableLayoutPanel;
        private Button buttonHelp;
        private FlowLayoutPanel cancelSaveFlowLayoutPanel;
        private Button buttonOk;
        private Button buttonCancel;
        private ErrorProvider errorProvider1;
        private Button buttonExpandForm;
        private Panel userVariablesHeaderPanel;
        private Label labelUserVariablesHeader;
        private PictureBox pictureBox1;
        private Panel panelFunctions;
        private ListBox listBoxFunctions;
        private FlowLayoutPanel flowLayoutPanel1;
        private ImageList imageList1;
        private ToolTip toolTip1;
        private DataGridViewTextBoxColumn param;
        private DataGridViewTextBoxColumn displayName;
        private DataGridViewTextBoxColumn min;
        private DataGridViewTextBoxColumn max;
        private DataGridViewTextBoxColumn initialValue;

        /// <summary>
        /// Only stores the model and its current name. The controls are filled later in the Load
        /// handler.
        /// </summary>
        internal CreateModifyForm(ref AnalysisUserModelRepresentation model)
        {
            InitializeComponent();

            _model = model;
            _originalName = _model.Name;
        }

        private void CreateModifyForm_Load(object sender, EventArgs e)
        {
            _initializing = true;
            // The +2 is added to the grid's width as designed; this is the base width that
            // ResizeParametersGrid restores.
            _paramsDataGridViewInitialWidth = dataGridViewParams.Size.Width + 2;
            dataGridViewParams.AutoGenerateColumns = false;

            textBoxName.Text = _model.Name;

            // A model without a definition gets an empty Definition → StepDefinition → MatrixInput
            // chain, so the reads of MatrixInput below and in CheckLinearSolveState never hit
            // null.
            if (_model.Definition == null)
            {
                _model.Definition = new AnalysisUserModelDefinition();
                _model.Definition.StepDefinition = new AnalysisUserStepDefinition();
                _model.Definition.StepDefinition.MatrixInput = new MatrixInput();
            }

            List<string> equationVocabulary = new List<string>();
            // Must run before the helper is built, because it fills the vocabulary list the helper
            // receives.
            FillFunctionsList(equationVocabulary);

            _autoCompleteTextBoxHelper = new AutoCompleteTextBoxHelper(this, 
                                                                       textBoxEquation, 
                                                                       UserDefinedVariable.DelimitersWithBrackets, 
                                                                       equationVocabulary);

            // Setup the controls
            checkBoxLinear.Checked = _model.Definition.StepDefinition.MatrixInput.EvaluationMethod == EvaluationMethod.LinearLeastSquares;

            _originalName = _model.Name;
            // Set while _initializing is true, so TextChanged does not extract parameters here;
            // InitializeParameters supplies them from the model instead.
            textBoxEquation.Text = _model.DisplayEquation;
            // Runs after the checkbox was set from the model, so an equation that UDESvdLsq
            // rejects unchecks and disables it again.
            CheckLinearSolveState();

            InitializeParameters();
            DisplayParameters();

            panelFunctions.Visible = false;

            // Determine the focus
            if (string.IsNullOrWhiteSpace(textBoxEquation.Text))
            {
                // A blank equation marks a new model. The placeholder name is one ValidateName
                // rejects, so the user has to type a real name before OK succeeds.
                textBoxName.Text = Resources.NewModelName;
                textBoxName.Select();
                _creatingNew = true;
            }
            else
            {
                // Putting the caret at the end and then deselecting stops Select from leaving the
                // whole equation highlighted.
                textBoxEquation.Select();

                // Prevent autos-select
                textBoxEquation.SelectionStart = textBoxEquation.Text.Length;
                textBoxEquation.DeselectAll();
            }
            _initializing = false;
        }

        /// <summary>
        /// Set the error on a control's error provider
        /// </summary>
        /// <param name="control">The control to apply the error to</param>
        /// <param name="errorMessage">The error to display, null/empty to clear the error</param>
        private void SetError(Control control, string errorMessage)
        {
            errorProvider1.SetError(control, errorMessage);
        }

        /// <summary>
        /// Copies each stored parameter as a clone into the bound list. _xPresent is set by
        /// splitting the stored MatrixInput.Equation, not the displayed text, on the delimiters and
        /// looking for a standalone "x" token.
        /// </summary>
        private void InitializeParameters()
        {
            foreach (CalculatedParameter param in _model.Definition.StepDefinition.CalculatedParameters)
            {
                CalculatedParameter param2 = param.Clone();
                _parameters.Add(param2);
            }

            string equation = _model.Definition.StepDefinition.MatrixInput.Equation;
            _xPresent = equation != null && new List<string>(equation.Split(UserDefinedVariable.DelimitersWithBrackets, StringSplitOptions.RemoveEmptyEntries)).Contains("x");
        }

        /// <summary>
        /// Rebuilds the parameter list from the equation text. A token counts as a coefficient only
        /// if it is "c" plus exactly one character that int.TryParse accepts, so c0 through c9
        /// qualify and "c10" or "cx" do not. For "c1*x + c2*sin(x) + c1" the coefficients are c1
        /// and c2 and _xPresent becomes true. Rows that already exist keep their user edits, new
        /// tokens get default rows, and rows whose token vanished are removed.
        /// </summary>
        private void ExtractParameters()
        {
            _xPresent = false;
            string[] parts = textBoxEquation.Text.Split(UserDefinedVariable.DelimitersWithBrackets, StringSplitOptions.RemoveEmptyEntries);
            List<string> coefficients = new List<string>();

            foreach (string part in parts)
            {
                int index;
                if (part.StartsWith("c") && part.Length == 2 && int.TryParse(part.Substring(1), out index))
                {
                    if (!coefficients.Contains(part))
                    {
                        coefficients.Add(part);
                    }
                }
                else if (part == "x")
                {
                    _xPresent = true;
                }
            }

            // Go through the coefficients we found, adding as needed
            foreach (string coefficient in coefficients)
            {
                // Missing coefficients are appended in order of first appearance in the equation,
                // after any rows already present.
                if (GetParameter(coefficient) == null)
                {
                    AddParameter(coefficient);
                }
            }

            // Go through the parameters and remove any that shouldn't be there anymore
            // (Need to create new list so we don't modify the collection we're iterating through)
            List<CalculatedParameter> params2Remove = new List<CalculatedParameter>();
            // Removals are collected first because a BindingList cannot be changed while a foreach
            // walks it.
            foreach (CalculatedParameter param in _parameters)
            {
                if (!coefficients.Contains(param.Coefficient))
                {
                    params2Remove.Add(param);
                }
            }

            foreach (CalculatedParameter param in params2Remove)
            {
                _parameters.Remove(param);
            }
        }

        /// <summary>
        /// Linear scan that returns the last parameter with a matching coefficient, or null when
        /// there is none.
        /// </summary>
        private CalculatedParameter GetParameter(string coefficient)
        {
            CalculatedParameter result = null;
            foreach (CalculatedParameter param in _parameters)
            {
                if (param.Coefficient == coefficient)
                {
                    result = param;
                }
            }

            return result;
        }

        /// <summary>
        /// Does nothing if the coefficient already has a row. Otherwise the new row's Scalar is the
        /// coefficient followed by the model's Mangler, its display name is the coefficient itself,
        /// and the bounds are ±1e20 with an initial value of 1.
        /// </summary>
        private void AddParameter(string coefficient)
        {
            if (GetParameter(coefficient) == null)
            {
                CalculatedParameter newParam = new CalculatedParameter
                {
                    Coefficient = coefficient,
                    Scalar = coefficient + _model.Mangler,
                    DisplayName = coefficient,
                    Max = DefaultMaxValue.ToString(System.Globalization.CultureInfo.CurrentCulture),
                    Min = DefaultMinValue.ToString(System.Globalization.CultureInfo.CurrentCulture),
                    InitialValue = 1.ToString(System.Globalization.CultureInfo.CurrentCulture)
                };

                _parameters.Add(newParam);
            }
        }

        private void DisplayParameters()
        {
            dataGridViewParams.DataSource = _parameters;
            ResizeParametersGrid();
        }

        /// <summary>
        /// Height fits between 1 and 5 rows plus the header. With 7 rows, numRows is 5, so the
        /// height is five row-template heights plus the header and the width gets the scrollbar
        /// added. With 0 rows, one empty row's height is still reserved.
        /// </summary>
        private void ResizeParametersGrid()
        {
            // We only show at most 5 rows of parameters
            Size size = dataGridViewParams.ClientSize;
            int numRows = (dataGridViewParams.Rows.Count == 0 ? 1 : dataGridViewParams.Rows.Count >5 ? 5 : dataGridViewParams.Rows.Count);
            size.Height = dataGridViewParams.RowTemplate.Height * numRows + dataGridViewParams.ColumnHeadersHeight;
            dataGridViewParams.ClientSize = size;

            // If there are more than 5 rows, we add room for the scrollbar
            if(dataGridViewParams.Rows.Count > 5)
            {
                size.Width = _paramsDataGridViewInitialWidth + SystemInformation.VerticalScrollBarWidth;
            }
            else
            {
                size.Width = _paramsDataGridViewInitialWidth;
            }

            dataGridViewParams.ClientSize = size;
        }

        private void FillFunctionsList(List<string> vocabulary)
        {
            // The reserved words are sorted, then the extra keys are placed in front, so the list
            // reads x, c1–c4 and then the sorted reserved words.
            List<string> uvcKeys = UserDefinedVariableCompiled.ReservedWords;
            List<string> extraKeys = new List<string>
            {
                "x",
                "c1",
                "c2",
                "c3",
                "c4"
            };
            uvcKeys.Sort();
            uvcKeys.InsertRange(0, extraKeys);

            // Add operations
            listBoxFunctions.Items.Add(new FunctionListItem("+", false, Resources.Function_Add));
            listBoxFunctions.Items.Add(new FunctionListItem("-", false, Resources.Function_Subtract));
            listBoxFunctions.Items.Add(new FunctionListItem("*", false, Resources.Function_Multiply));
            listBoxFunctions.Items.Add(new FunctionListItem("/", false, Resources.Function_Divide));
            listBoxFunctions.Items.Add(new FunctionListItem("^", false, Resources.Function_Power));

            // Add keys
            foreach (string key in uvcKeys)
            {
                // Don't add brackets to pi or e
                bool needsBrackets = (key != "PI" && key != "E" && !extraKeys.Contains(key));

                listBoxFunctions.Items.Add(new FunctionListItem(key, needsBrackets, key));
                vocabulary.Add(needsBrackets ? key + "()" : key);
            }
        }

        /// <summary>
        /// When UDESvdLsq says the equation cannot be solved by linear least squares, the box is
        /// unchecked and locked. Unchecking fires CheckedChanged, which shows the parameter grid
        /// again.
        /// </summary>
        private void CheckLinearSolveState()
        {
            if (!UDESvdLsq.IsLsqEquation(textBoxEquation.Text, _model.Definition.ID))
            {
                checkBoxLinear.Checked = false;
                checkBoxLinear.Enabled = false;
            }
            else
            {
                checkBoxLinear.Enabled = true;
            }
        }

        private void AddToEquation(string text, int selectPosition)
        {
            string currEquation = textBoxEquation.Text;
            string newEquation;
            // The new caret position follows the inserted text. A negative selectPosition
            // moves it back inside the inserted text; for "sin()" with -1 the caret ends up
            // between the brackets.
            int newSelection = textBoxEquation.SelectionStart;
            // Caret at the end means appending. Otherwise the selected text is replaced: text
            // after SelectionStart + SelectionLength is kept and the rest is dropped.
            if (textBoxEquation.SelectionStart == currEquation.Length)
            {
                newEquation = currEquation;
                newEquation = AppendSpace(newEquation);
                newEquation += text;
                if (selectPosition < 0)
                {
                    // Example: with "c1 *" and the caret at 4, inserting "sin()" with -1 gives "c1
                    // * sin()", length 10, so the caret goes to 9, between the brackets.
                    newSelection = newEquation.Length + selectPosition;
                }
                else
                {
                    newSelection = newEquation.Length;
                }
            }
            else
            {
                // Insert in middle
                newEquation = currEquation.Substring(0, textBoxEquation.SelectionStart);
                newEquation = AppendSpace(newEquation);
                newEquation += text;
                if (selectPosition < 0)
                {
                    newSelection = newEquation.Length + selectPosition;
                }
                else
                {
                    newSelection = newEquation.Length;
                }
                
                // Add space afterward if needed
                if (textBoxEquation.SelectionStart + textBoxEquation.SelectionLength < currEquation.Length && currEquation[textBoxEquation.SelectionStart + textBoxEquation.SelectionLength] != ' ')
                {
                    // A space is added only if the kept tail does not already start with one. The
                    // caret skips past it only for plain insertions (0); with -1 it stays inside
                    // the brackets.
                    newEquation += " ";
                    if (selectPosition == 0)
                    {
                        newSelection++;
                    }
                }
                // Add rest of current equation
                newEquation += currEquation.Substring(textBoxEquation.SelectionStart + textBoxEquation.SelectionLength);
            }

            // Setting Text fires TextChanged, which re-extracts parameters for the inserted
            // tokens.
            textBoxEquation.Text = newEquation;
            textBoxEquation.SelectionStart = newSelection;
            textBoxEquation.SelectionLength = 0;
            textBoxEquation.Select();
        }

        /// <summary>
        /// An empty string or one already ending in a space is returned unchanged, so inserted
        /// tokens are separated by exactly one added space.
        /// </summary>
        private string AppendSpace(string newEquation)
        {
            if (newEquation.Length > 0 && newEquation[newEquation.Length - 1] != ' ')
            {
                newEquation += " ";
            }
            return newEquation;
        }

        private void checkBoxLinear_CheckedChanged(object sender, EventArgs e)
        {
            // Solving linearly hides the parameter grid. The rows stay in _parameters and are
            // still passed to UpdateModel.
            dataGridViewParams.Visible = !((CheckBox)sender).Checked;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // On failure the form stays open and the error provider marks the offending controls.
            if (ValidateModel())
            {
                UserModelManager.Instance.UpdateModel(_model, textBoxName.Text, textBoxEquation.Text, checkBoxLinear.Checked, _parameters);

                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            TAMessageBox.Show(Resources.Create2_Instructions + Environment.NewLine + Environment.NewLine
                              + Resources.Create2_Instructions_Ex, "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
        }

        /// <summary>
        /// Returning true consumes the key before default handling. The null check covers keys that
        /// arrive before Load has created the helper.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Note: this appears to be the only way to capture the tab key when the cursor is in the multi-line text box
            //       (OnKeyDown is never called for the tab key)
            if ((msg.HWnd == textBoxEquation.Handle)
                && (_autoCompleteTextBoxHelper != null)
                && _autoCompleteTextBoxHelper.ProcessKeyPress(keyData))
            {
                return true;
            }
            
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void expandFormButton_Click(object sender, EventArgs e)
        {
            // Shows or hides the function list and sets the button caption to match.
            panelFunctions.Visible = !panelFunctions.Visible;
            buttonExpandForm.Text = panelFunctions.Visible ? Resources.Less : Resources.More;
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // Editing the name clears its error mark; errors return only on the next OK.
                SetError(sender as Control, null);
            }
        }

        private void textBoxEquation_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                SetError(sender as Control, null);
                // Order matters: the grid can only be resized after rows are added or removed, and
                // the linear check reads the new text.
                ExtractParameters();
                ResizeParametersGrid();
                CheckLinearSolveState();
            }
        }


        private void listBoxFunctions_DoubleClick(object sender, EventArgs e)
        {
            FunctionListItem item = listBoxFunctions.SelectedItem as FunctionListItem;
            if (item != null)
            {
                string text = item.Text;
                int selectPos = 0;
                // Bracketed items get "()" with a -1 caret offset, so the user lands ready to type
                // the argument.
                if (item.NeedsBrackets)
                {
                    text += "()";
                    selectPos = -1;
                }

                AddToEquation(text, selectPos);
            }
        }

        /// <summary>
        /// Returns null when the name is acceptable, else one message. The name is trimmed, and a
        /// blank name or the untouched placeholder is rejected. Uniqueness is checked only for new
        /// or renamed models, by exact match against AnalysisManager's model names.
        /// </summary>
        private string ValidateName()
        {
            string error = null;

            string name = textBoxName.Text.Trim();
            if (name.Length == 0 || name == Resources.NewModelName)
            {
                error = Resources.ErrorMessage_ModelNameBlank;
            }
            else if (_creatingNew || name != _originalName)
            {
                // If this is a new property or the name has changed, make sure it's unique
                if (!NameIsUnique(name))
                {
                    error = Resources.ErrorMessage_ModelNameExists;
                }
            }

            return error;
        }

        /// <summary>
        /// Every check runs, and each failure is appended on a new line, so the user sees all
        /// problems at once. A null error formats as an empty string, so the first message gets no
        /// leading newline.
        /// </summary>
        private string ValidateEquation()
        {
            string error = null;

            string eq = textBoxEquation.Text.Trim();

            if (eq.Length == 0)
            {
                error = Resources.ErrorMessage_EquationEmpty;
            }

            if (_parameters.Count == 0)
            {
                error = string.Format("{0}{1}{2}", error, error == null ? null : Environment.NewLine, Resources.ErrorMessage_EquationParameters);
            }

            if (!_xPresent)
            {
                error = string.Format("{0}{1}{2}", error, error == null ? null : Environment.NewLine, Resources.ErrorMessage_EquationX);
            }

            // The parse test knows only the current coefficients and x, each with Guid.Empty as
            // its mangler. Any other identifier makes the compile fail.
            List<string> variables = new List<string>();
            List<Guid> varMangler = new List<Guid>();

            foreach (CalculatedParameter parameter in _parameters)
            {
                variables.Add(parameter.Coefficient);
                varMangler.Add(Guid.Empty);
            }

            variables.Add("x");
            varMangler.Add(Guid.Empty);

            // "Compile" the equation (actually do a full parse) to see if we get any parse errors
            UserDefinedVariable tempVar = new UserDefinedVariable("EqParseTestVariable", eq, true, ValueStorageType.Double, false, variables, varMangler);
            // A failed compile adds the parse message even if earlier checks already failed.
            if (!tempVar.Compiled)
            {
                error = string.Format("{0}{1}{2}", error, error == null ? null : Environment.NewLine, Resources.ErrorMessage_EquationParseFailure);
            }

            return error;
        }

        
        private bool NameIsUnique(string name)
        {
            return !AnalysisManager.Instance.AllModelNames.Contains(name);
        }

        /// <summary>
        /// Both validations run, even when the name fails, so both controls show their errors
        /// together. A null model is treated as valid.
        /// </summary>
        private bool ValidateModel()
        {
            Boolean success = true;

            if (_model != null)
            {
                // Name
                string error = ValidateName();
                SetError(textBoxName, error);
                if (error != null)
                {
                    success = false;
                }

                // Equation
                error = ValidateEquation();
                SetError(textBoxEquation, error);
                if (error != null)
                {
                    success = false;
                }
            }

            return success;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the Load, TextChanged, CheckedChanged,
        /// DoubleClick and Click handlers. Grid columns bind by property name to Coefficient
        /// (read-only), DisplayName, Min, Max and InitialValue.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateModifyForm));
            mainTableLayoutPanel = new TableLayoutPanel();
            dataGridViewParams = new DataGridView();
            param = new DataGridViewTextBoxColumn();
            displayName = new DataGridViewTextBoxColumn();
            min = new DataGridViewTextBoxColumn();
            max = new DataGridViewTextBoxColumn();
            initialValue = new DataGridViewTextBoxColumn();
            buttonTableLayoutPanel = new TableLayoutPanel();
            cancelSaveFlowLayoutPanel = new FlowLayoutPanel();
            buttonCancel = new Button();
            buttonOk = new Button();
            buttonHelp = new Button();
            buttonExpandForm = new Button();
            panelFunctions = new Panel();
            listBoxFunctions = new ListBox();
            nameEqTableLayoutPanel = new TableLayoutPanel();
            nameLabel = new Label();
            textBoxName = new TextBox();
            textBoxEquation = new TextBox();
            yLabel = new Label();
            flowLayoutPanel1 = new FlowLayoutPanel();
            checkBoxLinear = new CheckBox();
            imageList1 = new ImageList(components);
            errorProvider1 = new ErrorProvider(components);
            userVariablesHeaderPanel = new Panel();
            labelUserVariablesHeader = new Label();
            pictureBox1 = new PictureBox();
            toolTip1 = new ToolTip(components);
            mainTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)dataGridViewParams).BeginInit();
            buttonTableLayoutPanel.SuspendLayout();
            cancelSaveFlowLayoutPanel.SuspendLayout();
            panelFunctions.SuspendLayout();
            nameEqTableLayoutPanel.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)errorProvider1).BeginInit();
            userVariablesHeaderPanel.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // mainTableLayoutPanel
            // 
            mainTableLayoutPanel.AutoSize = true;
            mainTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            mainTableLayoutPanel.BackColor = SystemColors.Window;
            mainTableLayoutPanel.ColumnCount = 1;
            mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            mainTableLayoutPanel.Controls.Add(dataGridViewParams, 0, 2);
            mainTableLayoutPanel.Controls.Add(buttonTableLayoutPanel, 0, 3);
            mainTableLayoutPanel.Controls.Add(panelFunctions, 0, 1);
            mainTableLayoutPanel.Controls.Add(nameEqTableLayoutPanel, 0, 0);
            mainTableLayoutPanel.Location = new Point(8, 52);
            mainTableLayoutPanel.Margin = new Padding(0, 0, 8, 5);
            mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            mainTableLayoutPanel.RowCount = 4;
            mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            mainTableLayoutPanel.Size = new Size(405, 396);
            mainTableLayoutPanel.TabIndex = 0;
            // 
            // dataGridViewParams
            // 
            dataGridViewParams.AllowUserToAddRows = false;
            dataGridViewParams.AllowUserToDeleteRows = false;
            dataGridViewParams.AllowUserToResizeRows = false;
            dataGridViewParams.BackgroundColor = Color.White;
            dataGridViewParams.BorderStyle = BorderStyle.None;
            dataGridViewParams.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewParams.Columns.AddRange(new DataGridViewColumn[] { param, displayName, min, max, initialValue });
            dataGridViewParams.Location = new Point(3, 256);
            dataGridViewParams.MultiSelect = false;
            dataGridViewParams.Name = "dataGridViewParams";
            dataGridViewParams.RowHeadersVisible = false;
            dataGridViewParams.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewParams.Size = new Size(399, 99);
            dataGridViewParams.TabIndex = 1;
            // 
            // param
            // 
            param.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            param.DataPropertyName = "Coefficient";
            param.HeaderText = "Param";
            param.Name = "param";
            param.ReadOnly = true;
            param.Width = 62;
            // 
            // displayName
            // 
            displayName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            displayName.DataPropertyName = "DisplayName";
            displayName.HeaderText = "Display Name";
            displayName.MinimumWidth = 170;
            displayName.Name = "displayName";
            displayName.Width = 170;
            // 
            // min
            // 
            min.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            min.DataPropertyName = "Min";
            min.HeaderText = "Min";
            min.MinimumWidth = 52;
            min.Name = "min";
            min.Width = 52;
            // 
            // max
            // 
            max.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            max.DataPropertyName = "Max";
            max.HeaderText = "Max";
            max.MinimumWidth = 52;
            max.Name = "max";
            max.Width = 52;
            // 
            // initialValue
            // 
            initialValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            initialValue.DataPropertyName = "InitialValue";
            initialValue.HeaderText = "Initial";
            initialValue.MinimumWidth = 52;
            initialValue.Name = "initialValue";
            initialValue.Width = 56;
            // 
            // buttonTableLayoutPanel
            // 
            buttonTableLayoutPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            buttonTableLayoutPanel.AutoSize = true;
            buttonTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonTableLayoutPanel.BackColor = SystemColors.Control;
            buttonTableLayoutPanel.ColumnCount = 3;
            buttonTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            buttonTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            buttonTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            buttonTableLayoutPanel.Controls.Add(cancelSaveFlowLayoutPanel, 2, 0);
            buttonTableLayoutPanel.Controls.Add(buttonHelp, 1, 0);
            buttonTableLayoutPanel.Controls.Add(buttonExpandForm, 0, 0);
            buttonTableLayoutPanel.Location = new Point(0, 361);
            buttonTableLayoutPanel.Margin = new Padding(0, 3, 0, 0);
            buttonTableLayoutPanel.Name = "buttonTableLayoutPanel";
            buttonTableLayoutPanel.RowCount = 1;
            buttonTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            buttonTableLayoutPanel.Size = new Size(405, 35);
            buttonTableLayoutPanel.TabIndex = 2;
            // 
            // cancelSaveFlowLayoutPanel
            // 
            cancelSaveFlowLayoutPanel.Anchor = AnchorStyles.Right;
            cancelSaveFlowLayoutPanel.AutoSize = true;
            cancelSaveFlowLayoutPanel.BackColor = SystemColors.Control;
            cancelSaveFlowLayoutPanel.Controls.Add(buttonCancel);
            cancelSaveFlowLayoutPanel.Controls.Add(buttonOk);
            cancelSaveFlowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            cancelSaveFlowLayoutPanel.Location = new Point(246, 3);
            cancelSaveFlowLayoutPanel.Margin = new Padding(3, 0, 3, 0);
            cancelSaveFlowLayoutPanel.Name = "cancelSaveFlowLayoutPanel";
            cancelSaveFlowLayoutPanel.Size = new Size(156, 29);
            cancelSaveFlowLayoutPanel.TabIndex = 0;
            cancelSaveFlowLayoutPanel.WrapContents = false;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(78, 3);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "&Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // 
            // buttonOk
            // 
            buttonOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOk.Location = new Point(0, 3);
            buttonOk.Margin = new Padding(0, 3, 0, 3);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(75, 23);
            buttonOk.TabIndex = 0;
            buttonOk.Text = "&Ok";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler(buttonOk_Click);
            // 
            // buttonHelp
            // 
            buttonHelp.Anchor = AnchorStyles.Left;
            buttonHelp.AutoSize = true;
            buttonHelp.Image = Resources.help2;
            buttonHelp.Location = new Point(63, 3);
            buttonHelp.Margin = new Padding(3, 0, 3, 0);
            buttonHelp.Name = "buttonHelp";
            buttonHelp.Size = new Size(41, 29);
            buttonHelp.TabIndex = 1;
            buttonHelp.UseVisualStyleBackColor = true;
            buttonHelp.Click += new EventHandler(buttonHelp_Click);
            // 
            // buttonExpandForm
            // 
            buttonExpandForm.AutoSize = true;
            buttonExpandForm.CausesValidation = false;
            buttonExpandForm.ImeMode = ImeMode.NoControl;
            buttonExpandForm.Location = new Point(0, 6);
            buttonExpandForm.Margin = new Padding(0, 6, 3, 6);
            buttonExpandForm.Name = "buttonExpandForm";
            buttonExpandForm.Size = new Size(41, 23);
            buttonExpandForm.TabIndex = 0;
            buttonExpandForm.Text = "More";
            buttonExpandForm.UseVisualStyleBackColor = true;
            buttonExpandForm.Click += new EventHandler(expandFormButton_Click);
            // 
            // panelFunctions
            // 
            panelFunctions.AutoSize = true;
            panelFunctions.Controls.Add(listBoxFunctions);
            panelFunctions.Location = new Point(3, 103);
            panelFunctions.Margin = new Padding(3, 3, 3, 10);
            panelFunctions.Name = "panelFunctions";
            panelFunctions.Size = new Size(262, 140);
            panelFunctions.TabIndex = 0;
            // 
            // listBoxFunctions
            // 
            listBoxFunctions.CausesValidation = false;
            listBoxFunctions.FormattingEnabled = true;
            listBoxFunctions.Location = new Point(44, 3);
            listBoxFunctions.Name = "listBoxFunctions";
            listBoxFunctions.Size = new Size(215, 134);
            listBoxFunctions.TabIndex = 0;
            listBoxFunctions.DoubleClick += new EventHandler(listBoxFunctions_DoubleClick);
            // 
            // nameEqTableLayoutPanel
            // 
            nameEqTableLayoutPanel.AutoSize = true;
            nameEqTableLayoutPanel.BackColor = SystemColors.Window;
            nameEqTableLayoutPanel.ColumnCount = 2;
            nameEqTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            nameEqTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            nameEqTableLayoutPanel.Controls.Add(nameLabel, 0, 0);
            nameEqTableLayoutPanel.Controls.Add(textBoxName, 1, 0);
            nameEqTableLayoutPanel.Controls.Add(textBoxEquation, 1, 1);
            nameEqTableLayoutPanel.Controls.Add(yLabel, 0, 1);
            nameEqTableLayoutPanel.Controls.Add(flowLayoutPanel1, 1, 2);
            nameEqTableLayoutPanel.Location = new Point(3, 3);
            nameEqTableLayoutPanel.Name = "nameEqTableLayoutPanel";
            nameEqTableLayoutPanel.RowCount = 3;
            nameEqTableLayoutPanel.RowStyles.Add(new RowStyle());
            nameEqTableLayoutPanel.RowStyles.Add(new RowStyle());
            nameEqTableLayoutPanel.RowStyles.Add(new RowStyle());
            nameEqTableLayoutPanel.Size = new Size(397, 94);
            nameEqTableLayoutPanel.TabIndex = 0;
            // 
            // nameLabel
            // 
            nameLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            nameLabel.AutoSize = true;
            nameLabel.Location = new Point(3, 0);
            nameLabel.Name = "nameLabel";
            nameLabel.Size = new Size(35, 32);
            nameLabel.TabIndex = 0;
            nameLabel.Text = "Name";
            nameLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // textBoxName
            // 
            textBoxName.Location = new Point(44, 6);
            textBoxName.Margin = new Padding(3, 6, 30, 6);
            textBoxName.MinimumSize = new Size(100, 20);
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new Size(323, 20);
            textBoxName.TabIndex = 1;
            textBoxName.TextChanged += new EventHandler(textBoxName_TextChanged);
            // 
            // textBoxEquation
            // 
            textBoxEquation.Location = new Point(44, 38);
            textBoxEquation.Margin = new Padding(3, 6, 3, 6);
            textBoxEquation.MinimumSize = new Size(100, 14);
            textBoxEquation.Multiline = true;
            textBoxEquation.Name = "textBoxEquation";
            textBoxEquation.Size = new Size(323, 20);
            textBoxEquation.TabIndex = 2;
            toolTip1.SetToolTip(textBoxEquation, resources.GetString("textBoxEquation.ToolTip"));
            textBoxEquation.TextChanged += new EventHandler(textBoxEquation_TextChanged);
            // 
            // yLabel
            // 
            yLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            yLabel.Location = new Point(17, 32);
            yLabel.Name = "yLabel";
            yLabel.Size = new Size(21, 32);
            yLabel.TabIndex = 2;
            yLabel.Text = "y =";
            yLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(checkBoxLinear);
            flowLayoutPanel1.Location = new Point(41, 67);
            flowLayoutPanel1.Margin = new Padding(0, 3, 0, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(98, 27);
            flowLayoutPanel1.TabIndex = 13;
            // 
            // checkBoxLinear
            // 
            checkBoxLinear.AutoSize = true;
            checkBoxLinear.Location = new Point(3, 7);
            checkBoxLinear.Margin = new Padding(3, 7, 3, 3);
            checkBoxLinear.Name = "checkBoxLinear";
            checkBoxLinear.Size = new Size(92, 17);
            checkBoxLinear.TabIndex = 0;
            checkBoxLinear.Text = "Solve Linearly";
            checkBoxLinear.UseVisualStyleBackColor = true;
            checkBoxLinear.CheckedChanged += new EventHandler(checkBoxLinear_CheckedChanged);
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "down16.png");
            imageList1.Images.SetKeyName(1, "up16.png");
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // userVariablesHeaderPanel
            // 
            userVariablesHeaderPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            userVariablesHeaderPanel.BackColor = SystemColors.Window;
            userVariablesHeaderPanel.BackgroundImage = Resources.Header;
            userVariablesHeaderPanel.BackgroundImageLayout = ImageLayout.None;
            userVariablesHeaderPanel.Controls.Add(labelUserVariablesHeader);
            userVariablesHeaderPanel.Controls.Add(pictureBox1);
            userVariablesHeaderPanel.Location = new Point(8, 8);
            userVariablesHeaderPanel.Margin = new Padding(2);
            userVariablesHeaderPanel.Name = "userVariablesHeaderPanel";
            userVariablesHeaderPanel.Size = new Size(405, 44);
            userVariablesHeaderPanel.TabIndex = 1;
            // 
            // labelUserVariablesHeader
            // 
            labelUserVariablesHeader.AutoSize = true;
            labelUserVariablesHeader.BackColor = Color.Transparent;
            labelUserVariablesHeader.Font = new Font("Microsoft Sans Serif", 12F);
            labelUserVariablesHeader.ForeColor = SystemColors.HotTrack;
            labelUserVariablesHeader.ImeMode = ImeMode.NoControl;
            labelUserVariablesHeader.Location = new Point(59, 17);
            labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            labelUserVariablesHeader.Size = new Size(152, 20);
            labelUserVariablesHeader.TabIndex = 0;
            labelUserVariablesHeader.Text = "User Analysis Model";
            // 
            // pictureBox1
            // 
            pictureBox1.BackColor = Color.Transparent;
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.ImeMode = ImeMode.NoControl;
            pictureBox1.Location = new Point(20, 8);
            pictureBox1.Margin = new Padding(2);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(34, 34);
            pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // CreateModifyForm
            // 
            AcceptButton = buttonOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelButton = buttonCancel;
            ClientSize = new Size(422, 454);
            Controls.Add(userVariablesHeaderPanel);
            Controls.Add(mainTableLayoutPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CreateModifyForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "CalroVex TRIOS";
            Load += new EventHandler(CreateModifyForm_Load);
            mainTableLayoutPanel.ResumeLayout(false);
            mainTableLayoutPanel.PerformLayout();
            ((ISupportInitialize)dataGridViewParams).EndInit();
            buttonTableLayoutPanel.ResumeLayout(false);
            buttonTableLayoutPanel.PerformLayout();
            cancelSaveFlowLayoutPanel.ResumeLayout(false);
            panelFunctions.ResumeLayout(false);
            nameEqTableLayoutPanel.ResumeLayout(false);
            nameEqTableLayoutPanel.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((ISupportInitialize)errorProvider1).EndInit();
            userVariablesHeaderPanel.ResumeLayout(false);
            userVariablesHeaderPanel.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// List box entry; the list shows ToString, which is Text. NeedsBrackets tells the
        /// double-click handler whether to add "()".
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
    }
}
