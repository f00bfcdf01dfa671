using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis
{

    /// <summary>
    /// An object that describes an analysis parameter in enough detail for the Analysis List View
    /// to display it.
    /// </summary>
    public class AnalysisParameterWrapper : IObjectList, IAnalysisParameter
    {
        #region Private members

        //set the default background color
        private Color _backgroundColor = Color.Empty;
        private int _imageIndex = -1;
        private bool _visible = true;
        private readonly AnalysisParameter _parameter;

        private readonly IVariableDisplay _variable;
        private readonly IVariablePreferences _preferences;
        private readonly List<AnalysisListViewColumns> _columnTypes;
        private readonly IAnalysisToolWindow _owner;

        #endregion

        #region Constructor

        /// <summary>
        /// Main constructor.
        /// </summary>
        /// <param name="parameter">the parameter this object describes</param>
        /// <param name="preferences">variable preferences - used to format the strings for display</param>
        /// <param name="columnTypes">What columns do we have and what are their orders?</param>
        /// <param name="owner">the analysis that owns this object.</param>
        public AnalysisParameterWrapper(AnalysisParameter parameter, IVariablePreferences preferences, List<AnalysisListViewColumns> columnTypes, IAnalysisToolWindow owner)
        {
            CheckParameter.ForNull(parameter);
            CheckParameter.ForNull(preferences);
            // The scalar is required because the edit and display code read IsNumeric from it
            // without checking for null.
            CheckParameter.ForNull(parameter.Scalar);

            _parameter = parameter;
            _preferences = preferences;
            _columnTypes = columnTypes;
            _owner = owner;

            // for ease-of-use, use the variable directly, since this can never change over the lifetime of this object
            _variable = parameter.Variable;
        }

        #endregion

        // Implementing IObjectList
        public object GetColumnObjectData(int i)
        {
            // This is the data that the Analysis Parameter Control will show in the box
            if (_parameter != null && _variable != null)
            {
                // The columnTypes list must have an entry for every column index the view asks
                // for, or this throws.
                switch (_columnTypes[i])
                {
                    case AnalysisListViewColumns.Name:
                        return _variable.GetCurrentName(null);
                    case AnalysisListViewColumns.Value:
                        // The value cell is returned as a wrapper, not as a string, so the column
                        // formatter decides whether units are shown.
                        return new AnalysisParameterValue(this, i);
                }
            }

            return String.Empty;
        }

        public bool SetColumnObjectData(int i, object newValue)
        {
            // Set the value and return whether or not it succeeded.
            bool success = true;

            // Non-numeric parameters and non-string input are ignored but still count as success.
            if (_columnTypes[i] == AnalysisListViewColumns.Value && _parameter.Scalar.IsNumeric)
            {
                string valueInString = newValue as string;
                if (valueInString != null)
                {
                    // Parse the value entered
                    IVariableParse numberParse = _variable as IVariableParse;
                    double value;
                    NumberParseErrorCode parseErrorCode;
                    if (!numberParse.TryParse(valueInString, _preferences, null, out value,
                            out parseErrorCode))
                    {
                        success = false;
                    }
                    else
                    {
                        _parameter.Scalar.SetNumericValue(value);
                    }
                }
            }

            //ask the analysis to recalculate
            if (_owner != null)
            {
                _owner.ParameterAdjusted();
            }
            return success;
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

        // implementing IAnalysisParameter

        /// <summary>
        /// Fills buffer with string for display for analysis parameter
        /// <param name="index">Index</param>
        /// <param name="includeUnits">Flag to include units or not</param>
        /// </summary>
        public string GetValue(int index, ValueIncludesUnits includeUnits)
        {
            // This is the data that will be printed in the string.
            if (_parameter != null && _variable != null)
            {
                switch (_columnTypes[index])
                {
                    case AnalysisListViewColumns.Value:
                        // A non-numeric scalar falls through to an empty string, so text
                        // parameters show nothing in the Value column.
                        if (_parameter.Scalar.IsNumeric)
                        {
                            string buffer = _variable.Format(_parameter.Scalar.GetDouble(), _preferences, null);
                            if (includeUnits == ValueIncludesUnits.Yes)
                            {
                                // For example, "1.23 mg" — the value and the units are joined with
                                // a single space.
                                return string.Format("{0} {1}", buffer, _variable.GetCurrentUnits(_preferences, null));
                            }
                            return buffer;
                        }
                        break;
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Determines whether the item can be edited
        /// </summary>
        /// <returns>true, if it can be edited</returns>
        public bool GetCanEdit(int index)
        {
            bool canEdit = false;

            if (_parameter != null && _variable != null)
            {
                // Editable status depends only on the column type, even though SetColumnObjectData
                // ignores edits to non-numeric parameters.
                canEdit = (_columnTypes[index] == AnalysisListViewColumns.Value); // Value column is editable for parameters
            }

            return canEdit;
        }
    }
}
