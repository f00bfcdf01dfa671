/*
 * Lets the user edit an analysis model's pass/fail definitions in a four-column list, shown as a
 * form embedded inside another control. Attach builds the list of selectable parameters, the combo
 * box items and the columns, then fills one row per definition. Toolbar buttons add, delete or
 * clear definitions in the model and rebuild every row. In-place edits go through
 * pointValuesListView_EditCompleted, which writes the edited cell back into its definition and
 * refreshes the rows in place. Rows follow the order of _model.PassFailDefinitions, which is how a
 * list index maps back to a definition, and each change ends with the collection raising its
 * event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Variables;
using Tuple = System.Tuple;

namespace CalroVex.CommonComponents.Analysis
{
    public partial class AnalysisPassFailForm : Form
    {
        /// <summary>
        /// Model whose definitions are shown; null until Attach runs, and while it is null
        /// AdjustButtonEnabledState disables every button.
        /// </summary>
        private AnalysisModel _model;

        /// <summary>
        /// Maps each column index to the content that column shows. InitializeListViewColumns fills
        /// it in column order, and every row shares it by reference.
        /// </summary>
        private readonly List<AnalysisPassFailFormColumnType> _pointValueWrapperColumns = new List<AnalysisPassFailFormColumnType>();

        /// <summary>
        /// In-place editors for the two numeric columns; their Text is parsed when an edit
        /// completes.
        /// </summary>
        private readonly AnalysisPointValueInPlaceEditControl _firstValueEditControl = new AnalysisPointValueInPlaceEditControl();
        private readonly AnalysisPointValueInPlaceEditControl _secondValueEditControl = new AnalysisPointValueInPlaceEditControl();
        /// <summary>
        /// Drop-down editors for the pass/fail type and parameter columns; their SelectedIndex is
        /// mapped back to an enum value or an entry of _availableParameters.
        /// </summary>
        private readonly AnalysisPassFailInPlaceComboBox _passFailTypeEditControl = new AnalysisPassFailInPlaceComboBox();
        private readonly AnalysisPassFailInPlaceComboBox _parameterEditControl = new AnalysisPassFailInPlaceComboBox();

        /// <summary>
        /// Display name, parameter kind and list index for each parameter offered in the parameter
        /// combo box, kept in the same order as its items.
        /// </summary>
        private List<Tuple<string, AnalysisParameterType, int>> _availableParameters = new List<Tuple<string, AnalysisParameterType, int>>(); 
  
        // New Form also must be instantiated to provide the required
        // constructor for the Windows Form Designer.
        public AnalysisPassFailForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SetTopLevel(false) lets the form be hosted inside another control, Attach fills it from
        /// the model, and selection changes from then on keep the buttons in step.
        /// </summary>
        public AnalysisPassFailForm(AnalysisModel model)
            : this()
        {
            SetTopLevel(false);
            Attach(model);

            pointValuesListView.SelectionChangedEvent +=PointValuesListViewOnSelectionChangedEvent;
        }

        /// <summary>
        /// Rebuilds _availableParameters: first the calculated parameters whose scalar is present,
        /// numeric and visible, then the output parameters whose scalar is present and visible.
        /// Skipped entries leave gaps, so the stored index is the position in the model's list, not
        /// in the combo box. Example: if Parameters[1] is not numeric, the entries are
        /// (Parameters[0], index 0) and (Parameters[2], index 2).
        /// </summary>
        private void EnumerateAvailableParameters()
        {
            _availableParameters.Clear();

            IVariablePreferences variablePreferences = _model.VariablePreferences;
            // Input Parameters
            for (int i = 0; i < _model.Parameters.Count; i++)
                {
                    // If the scalar is null or it is not numeric do not list it.
                AnalysisCalculatedParameter parameter = _model.Parameters[i];
                if (parameter.Scalar == null || !parameter.Scalar.IsNumeric || !parameter.Scalar.Visible)
                        continue;

                    // Create name
                    string subscriptless;
                string name = RichTextHandler.RemoveEscapedCharactersPlus(parameter.GetSymbolicNameText(variablePreferences, true, out subscriptless));

                    _availableParameters.Add(new Tuple<string, AnalysisParameterType, int>(name, AnalysisParameterType.CalculatedValueOutput, i));
                }

                // Output Parameters
            for (int i = 0; i < _model.OutputParameters.Count; i++)
                {
                    // If the scalar is null do not list it.
                AnalysisParameter parameter = _model.OutputParameters[i];
                // Unlike calculated parameters, output parameters are not filtered on IsNumeric.
                if (parameter.Scalar == null || !parameter.Scalar.Visible)
                        continue;

                    // Create name
                string subscriptless;
                    string name = RichTextHandler.RemoveEscapedCharactersPlus(
                    _model.OutputParameters[i].GetSymbolicNameText(variablePreferences, true, out subscriptless));

                   _availableParameters.Add(new Tuple<string, AnalysisParameterType, int>(name, AnalysisParameterType.OutputValue, i));
                }

        }

        /// <summary>
        /// Fills both combo boxes and adds the four columns. The indices 0 to 3 given to AddColumn
        /// are the numbers pointValuesListView_EditCompleted switches on, and the
        /// _pointValueWrapperColumns entries added at the end must follow the same order.
        /// </summary>
        private void InitializeListViewColumns()
        {
            // Fill in the pass fail combo box
            AnalysisPassFailDefinition passFailDefinition = new AnalysisPassFailDefinition();

            // Adds one item per AnalysisPassFailType name, labelled through PassFailTypeText. This
            // relies on the enum values running 0, 1, 2 without gaps, because on edit the item
            // position is cast straight back to the enum.
            for (int i = 0; i < Enum.GetNames(typeof(AnalysisPassFailType)).Length; i++)
            {
                passFailDefinition.PassFailType = (AnalysisPassFailType)i;
                _passFailTypeEditControl.Items.Add(passFailDefinition.PassFailTypeText);
            }

            _passFailTypeEditControl.DropDownStyle = ComboBoxStyle.DropDownList;

            // The parameter combo box
            foreach (var parameter in _availableParameters)
            {
                // Items are added in _availableParameters order, so SelectedIndex can index that
                // list directly.
                _parameterEditControl.Items.Add(parameter.Item1);
            }

           _parameterEditControl.DropDownStyle = ComboBoxStyle.DropDownList;
           // Lets the open list grow wider than the 175-pixel column, so names longer than the
           // column can be read in full.
           _parameterEditControl.DropDownWidth = 400;

            // Now add the columns
            var column1 = pointValuesListView.AddColumn(Properties.Resources.AnalysisPassFailFormParameterColumn,
                                                            175, true, 0,
                                                            LightListViewControl.StringComparer,
                                                            LightListViewControl.StringFormat,
                                                            _parameterEditControl, StringAlignment.Near);
            var column2 = pointValuesListView.AddColumn(Properties.Resources.AnalysisPassFailFormPassFailTypeColumn,
                                                                125, true, 1,
                                                                LightListViewControl.StringComparer,
                                                                LightListViewControl.StringFormat,
                                                                _passFailTypeEditControl, StringAlignment.Near);
            var column3 = pointValuesListView.AddColumn(Properties.Resources.AnalysisPassFailFormFirstValueColumn,
                                                        75, true, 2,
                                                        LightListViewControl.StringComparer,
                                                        LightListViewControl.StringFormat, _firstValueEditControl,
                                                        StringAlignment.Near);
            var column4 = pointValuesListView.AddColumn(Properties.Resources.AnalysisPassFailFormSecondValueColumn,
                                                        75, true, 3,
                                                        LightListViewControl.StringComparer,
                                                        LightListViewControl.StringFormat, _secondValueEditControl,
                                                        StringAlignment.Near);

            _pointValueWrapperColumns.Add(AnalysisPassFailFormColumnType.Parameter);
            _pointValueWrapperColumns.Add(AnalysisPassFailFormColumnType.PassFailType);
            _pointValueWrapperColumns.Add(AnalysisPassFailFormColumnType.MinOrTargetValue);
            _pointValueWrapperColumns.Add(AnalysisPassFailFormColumnType.MaxOrTolerance);
        }

        /// <summary>
        /// Runs setup in the required order: parameters are enumerated before
        /// InitializeListViewColumns copies their names into the combo box, and the columns exist
        /// before any rows are added.
        /// </summary>
        public void Attach(AnalysisModel model)
        {
            _model = model;

            EnumerateAvailableParameters();
            InitializeListViewColumns();

            // Display the data
            FillPointValuesList(true);
        }

        /// <summary>
        /// With clear true, the list is emptied and a new row is added for each definition. With
        /// false, existing rows are updated in place by index, which assumes the list already has
        /// one row per definition in the same order. Rows are produced only in the model states
        /// listed below; in any other state the list ends up empty when clear is true and is left
        /// unchanged otherwise.
        /// </summary>
        public void FillPointValuesList(bool clear)
        {
            if (clear)
            {
                pointValuesListView.ClearList();
            }

            // Fill in the data
            if (_model != null)
            {
                // Check model state to see if point state type should show the point value tab
                if (_model.State == AnalysisStepState.SelectingInputParameters ||
                    _model.State == AnalysisStepState.Finished ||
                    _model.State == AnalysisStepState.FinishedAndAdjusting ||
                    _model.State == AnalysisStepState.FinishedAndSecondaryAdjusting ||
                    _model.State == AnalysisStepState.FinishedAndTertiaryAdjusting)
                {
                    AnalysisPassFailDefinitions passFailDefinitions = _model.PassFailDefinitions;

                    IVariablePreferences variablePreferences = _model.VariablePreferences;

                    for (int i = 0; i < passFailDefinitions.Count; i++)
                    {
                        var passFailDefinition = passFailDefinitions[i];

                        // Get the parameter
                        IAnalysisParameterBase parameter;
                        double outputValue;
                        // Resolves the definition's kind and index to the parameter whose symbolic
                        // name is shown; outputValue is not used here.
                        parameter = AnalysisPassFailCalculator.GetParameter(_model, _model.Parameters, _model.OutputParameters, passFailDefinition, out outputValue);

                        // parameter name
                        string subscriptless;
                        string parameterName = RichTextHandler.RemoveEscapedCharactersPlus(parameter.GetSymbolicNameText(variablePreferences, true, out subscriptless));

                        // pass/fail type
                        string passFailtype = passFailDefinition.PassFailTypeText;

                        // firstUnionValue
                        double firstUnionValue = GetFirstUnionValue(passFailDefinition);

                        // secondUnionValue
                        double secondUnionValue = GetSecondUnionValue(passFailDefinition);

                        // Create if new, otherwise update
                        if (clear)
                            {
                            // Each row is handed the form's shared column list, so every row looks
                            // up columns the way InitializeListViewColumns laid them out.
                            pointValuesListView.AddRowItem(new AnalysisPassFailFormRow(parameterName,
                                                                                             passFailtype,
                                                                                             firstUnionValue,
                                                                                             secondUnionValue,                                                                                   
                                                                                             _pointValueWrapperColumns));
                            }
                            else
                            {
                            // A row that is not an AnalysisPassFailFormRow is left untouched.
                            AnalysisPassFailFormRow wrapper =
                                pointValuesListView.LightData[i] as AnalysisPassFailFormRow;

                            if (wrapper != null)
                                {
                                wrapper.Set(parameterName, passFailtype, firstUnionValue, secondUnionValue);
                            }
                        }
                    }
                }
            }

            // Runs on every path, even with no model, so the list repaints and the buttons match
            // the current rows and selection.
            pointValuesListView.Refresh();
            AdjustButtonEnabledState();
        }

        /// <summary>
        /// Add and delete-all are available whenever a model is attached; delete and edit also need
        /// a selected row.
        /// </summary>
        private void AdjustButtonEnabledState()
        {
            AnalysisPassFailFormRow wrapper = pointValuesListView.SelectedRowObject() as AnalysisPassFailFormRow;

            if (_model != null)
            {
                bool selected = wrapper != null;

                addPointValueButton.Enabled = true;
                deletePointValueButton.Enabled = selected;
                deleteAllPointValuesButton.Enabled = true;
                editPointValueButton.Enabled = selected;
            }
            else
            {
                addPointValueButton.Enabled = false;
                deletePointValueButton.Enabled = false;
                deleteAllPointValuesButton.Enabled = false;
                editPointValueButton.Enabled = false;
            }
        }

       /// <summary>
       /// Appends the model's DefaultPassFailDefinition, rebuilds every row and then raises the
       /// event; nothing happens when the model returns null.
       /// </summary>
       private void addPointValueButton_Click(object sender, EventArgs e)
        {
           var passFailDefinition = _model.DefaultPassFailDefinition;

            if (passFailDefinition != null)
            {
                // Add a point value
                _model.PassFailDefinitions.Add(passFailDefinition);

                // Update the list
                FillPointValuesList(true);

                // Raise the point value event
               _model.PassFailDefinitions.RaiseEvent();
            }
        }

        /// <summary>
        /// Removes the definition at the selected row's position, which works because row i shows
        /// definition i. The button is enabled only while a row is selected.
        /// </summary>
        private void deletePointValueButton_Click(object sender, EventArgs e)
        {
            var index = pointValuesListView.LightData.IndexOf(pointValuesListView.SelectedRowObject());

            // Delete the row from the model
            _model.PassFailDefinitions.RemoveAt(index);
            
            // Update the list
            FillPointValuesList(true);

            AdjustButtonEnabledState();

            // Raise the point value event
            _model.PassFailDefinitions.RaiseEvent();
        }

        /// <summary>
        /// Empties the model's definitions, rebuilds the now-empty list and raises the event.
        /// </summary>
        private void deleteAllPointValuesButton_Click(object sender, EventArgs e)
        {
            // Delete the row from the model
            _model.PassFailDefinitions.Clear();

            // Update the list
            FillPointValuesList(true);

            AdjustButtonEnabledState();

            // Raise the point value event
            _model.PassFailDefinitions.RaiseEvent();
        }

        /// <summary>
        /// Starts the list's in-place editor, and the result comes back through
        /// pointValuesListView_EditCompleted.
        /// </summary>
        private void editPointValueButton_Click(object sender, EventArgs e)
        {
            // Fire up the inplace editor to modify the x or y values...
            pointValuesListView.StartEdit(false);
        }

        #region InplaceEditor events

        /// <summary>
        /// Writes the parsed first column into Min for MinMax and into Target otherwise.
        /// double.TryParse uses the current culture, and text that fails to parse leaves the
        /// definition unchanged. Example: "12.5" on a TargetAndValueTolerance row sets Target to
        /// 12.5.
        /// </summary>
        private void firstValueEditControl_EditComplete(AnalysisPassFailDefinition definition)
        {
            double firstValue;
            if (double.TryParse(_firstValueEditControl.Text, out firstValue))
            {
                if (definition.PassFailType == AnalysisPassFailType.MinMax)
                {
                    definition.Min = firstValue;
                }
                else
                {
                    definition.Target = firstValue;
                }
            }
        }

        /// <summary>
        /// Writes the second column to Max for MinMax, to PercentageTolerance for the percent type
        /// and to ValueTolerance for any other type; text that fails to parse is ignored.
        /// </summary>
        private void secondValueEditControl_EditComplete(AnalysisPassFailDefinition definition)
        {
            double secondValue;
            if (double.TryParse(_secondValueEditControl.Text, out secondValue))
            {
                if (definition.PassFailType == AnalysisPassFailType.MinMax)
                {
                    definition.Max = secondValue;
                }
                else if (definition.PassFailType == AnalysisPassFailType.TargetAndPercentTolerance)
                {
                    definition.PercentageTolerance = secondValue;
                }
                else
                {
                    definition.ValueTolerance = secondValue;
                }
            }
        }

        /// <summary>
        /// Changing the type keeps the stored numbers, so on refresh the numeric columns switch to
        /// the other set, for example from Min and Max to Target and a tolerance.
        /// </summary>
        private void passFailTypeComboBox_EditComplete(AnalysisPassFailDefinition definition)
        {
            // The item position is cast straight to the enum; with nothing selected this is -1,
            // which matches no type, so the definition's bounds become NaN.
            AnalysisPassFailType type = (AnalysisPassFailType) _passFailTypeEditControl.SelectedIndex;

            definition.PassFailType = type;
        }

        /// <summary>
        /// Copies the kind and list index from the matching _availableParameters entry; a negative
        /// index (nothing selected) leaves the definition unchanged.
        /// </summary>
        private void parameterComboBox_EditComplete(AnalysisPassFailDefinition definition)
        {
            int index = _parameterEditControl.SelectedIndex;
            if (index < 0)
                return;
           Tuple<string, AnalysisParameterType, int> parameterDefinition = _availableParameters[index];

           definition.ParameterType = parameterDefinition.Item2;
           definition.ParameterIndex = parameterDefinition.Item3;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Keeps delete and edit enabled only while a row is selected.
        /// </summary>
        private void PointValuesListViewOnSelectionChangedEvent(object sender, EventArgs eventArgs)
        {
            AdjustButtonEnabledState();
        }

        /// <summary>
        /// Value for the first numeric column: Min for MinMax, Target for either tolerance type and
        /// NaN for an unknown type. The edit handlers write back to the same fields, so what is
        /// shown and what is edited stay matched.
        /// </summary>
        public double GetFirstUnionValue(AnalysisPassFailDefinition definition)
        {
            double value = double.NaN;

            switch (definition.PassFailType)
            {
                case AnalysisPassFailType.MinMax:
                    value = definition.Min;
                    break;

                case AnalysisPassFailType.TargetAndPercentTolerance:
                    value = definition.Target;
                    break;

                case AnalysisPassFailType.TargetAndValueTolerance:
                    value = definition.Target;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Value for the second numeric column: Max, the percentage or the absolute tolerance
        /// depending on the type, NaN otherwise. For percent rows the percentage itself is shown,
        /// not a derived bound: Target 50 with 10 percent shows 10.
        /// </summary>
        public double GetSecondUnionValue(AnalysisPassFailDefinition definition)
        {
            double value = double.NaN;

            switch (definition.PassFailType)
            {
                case AnalysisPassFailType.MinMax:
                    value = definition.Max;
                    break;

                case AnalysisPassFailType.TargetAndPercentTolerance:
                    value = definition.PercentageTolerance;
                    break;

                case AnalysisPassFailType.TargetAndValueTolerance:
                    value = definition.ValueTolerance;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Called by the list after an in-place edit. itemIndex indexes _model.PassFailDefinitions
        /// directly because rows follow the definitions' order, and columnChanged uses the indices
        /// given to AddColumn.
        /// </summary>
        private void pointValuesListView_EditCompleted(IObjectList item, int columnChanged, int itemIndex)
        {
            var wrapper = _model.PassFailDefinitions[itemIndex];

            switch (columnChanged)
            {
                case 2: firstValueEditControl_EditComplete(wrapper); break;
                case 3: secondValueEditControl_EditComplete(wrapper); break;
                case 0: parameterComboBox_EditComplete(wrapper); break;
                case 1: passFailTypeComboBox_EditComplete(wrapper); break;
            }

            // Updates the rows in place (clear false) instead of rebuilding them, then tells
            // listeners through the collection's event.
            FillPointValuesList(false);

            // Inform the model that the pass/fail values have changed
            _model.PassFailDefinitions.RaiseEvent();
        }

        private void pointValuesListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }
        #endregion
    }

    /// <summary>
    /// One list row: it holds the display text and numbers for a definition and hands them to the
    /// list view column by column.
    /// </summary>
    public class AnalysisPassFailFormRow : IObjectList
    {
        private string _parameterName;
        private string _passFailType;
        private double _firstUnionValue;
        private double _secondUnionValue;
        /// <summary>
        /// Maps column position to content; it is shared with the form rather than copied, so all
        /// rows agree on it.
        /// </summary>
        private readonly List<AnalysisPassFailFormColumnType> _columnTypes;
        /// <summary>
        /// Row defaults: no background color, no image (-1), and visible.
        /// </summary>
        private Color _backgroundColor = Color.Empty;
        private int _imageIndex = -1;
        private bool _visible = true;

        public AnalysisPassFailFormRow(string parameterName, string passFailType, double firstUnionValue, double secondUnionValue,
                                            List<AnalysisPassFailFormColumnType> columnTypes)
        {
            _parameterName = parameterName;
            _passFailType = passFailType;
            _firstUnionValue = firstUnionValue;
            _secondUnionValue = secondUnionValue;
            _columnTypes = columnTypes;
        }

        /// <summary>
        /// Looks up what column i shows in the shared mapping; an index outside the list's range
        /// throws from the List indexer.
        /// </summary>
        public object GetColumnObjectData(int i)
        {
            switch (_columnTypes[i])
            {
                case AnalysisPassFailFormColumnType.Parameter: return _parameterName; 
                case AnalysisPassFailFormColumnType.PassFailType: return _passFailType;
                case AnalysisPassFailFormColumnType.MinOrTargetValue: return _firstUnionValue;
                case AnalysisPassFailFormColumnType.MaxOrTolerance: return _secondUnionValue;
                // Any column type outside the four cases shows an empty string.
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Reports success without storing anything; edits reach the model through the form's
        /// EditCompleted handler, and the row is then refreshed through Set.
        /// </summary>
        public bool SetColumnObjectData(int i, object o)
        {
            return true;
        }

        /// <summary>
        /// Replaces all four displayed values in place and keeps the column mapping.
        /// </summary>
        public void Set(string parameterName, string passFailType, double firstUnionValue, double secondUnionValue)
        {
            _parameterName = parameterName;
            _passFailType = passFailType;
            _firstUnionValue = firstUnionValue;
            _secondUnionValue = secondUnionValue;
        }

        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }
    }

    /// <summary>
    /// Combo box editor that sends Tab through OnKeyDown before the base key handling sees it.
    /// </summary>
    class AnalysisPassFailInPlaceComboBox : InplaceComboBoxEditor
    {
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The Tab key shows up in the ProcessCmdKey, which is before
            // the OnKeyDown event gets called, so this is apparently where
            // you need to handle Tab keys.
            if (keyData == Keys.Tab)
            {
                KeyEventArgs args = new KeyEventArgs(keyData);
                OnKeyDown(args);
                if (args.Handled)
                {
                    // If the key is handled, return true to indicate
                    // to the caller that we took care of it.
                    return true;
                }
            }
            // A Tab that OnKeyDown did not mark as handled, and every other key, goes to the base
            // class.
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
