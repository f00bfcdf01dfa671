/*
 * Adapts one Scalar, or one element of a list scalar, into a row for the light list view with
 * name, value, units, id and type-name columns. Cells are read through GetColumnObjectData and
 * edited through SetColumnObjectData. The variable found at construction drives naming, units,
 * formatting and parsing; without one, only the id is shown, and only to user levels other than
 * Normal. An edit parses the text, writes it into the scalar and then range-checks it through
 * CScalarFormControlHelper, writing the old value back if the check rejects it. The nested
 * comparer orders rows by their column-0 text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.FormHelper.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
namespace CalroVex.CommonComponents.FormHelper.ScalarView
{
    /// <seealso cref="CalroVex.Common.LightListView.IObjectList" />
    public class ScalarWrapper : IObjectList
    {

        #region Member Variables

        private readonly Scalar _scalar;
        private readonly IVariableDisplay _variable;
        private readonly IVariablePreferences _preferences;
        private readonly List<ILimitsPool> _limits;
        /// <summary>
        /// -1 marks a wrapper for a whole scalar rather than one list element; only the second
        /// constructor sets it, and every index read treats values below zero or at or past
        /// Scalar.Count as no element.
        /// </summary>
        private readonly int _listIndex = -1;

        /// <summary>
        /// Color.Empty here and -1 for the image index are the unset defaults; this class only
        /// stores them for the list view.
        /// </summary>
        private Color _backgroundColor = Color.Empty;

        private int _imageIndex = -1;
        private bool _visible = true;

        #endregion


        #region Constructor

        /// <summary>
        /// Wraps the whole scalar: _listIndex stays -1, so a list scalar shows its name with "..."
        /// and a blank value and units.
        /// </summary>
        public ScalarWrapper(
            Scalar scalar,
            IVariablePreferences preferences,
            List<ILimitsPool> limits,
            bool hexOverrideIn,
            IVariablesHandler variablesHandler = null)
        {
            _scalar = scalar;
            // Must come after the _scalar assignment because GetVariable reads _scalar.HasVariable
            // and VariableId; a null result sends every column read down the id-only path.
            _variable = GetVariable(variablesHandler);
            _preferences = preferences;
            _limits = limits;
            HexOverride = hexOverrideIn;
        }

        /// <summary>
        /// Wraps one element of a list scalar; listIndex is zero-based, so index 0 appears as [1]
        /// in the name.
        /// </summary>
        public ScalarWrapper(Scalar scalar,
            int listIndex,
            IVariablePreferences preferences,
            List<ILimitsPool> limits,
            bool hexOverrideIn,
            IVariablesHandler variablesHandler = null)
        {
            _scalar = scalar;
            _listIndex = listIndex;
            _variable = GetVariable(variablesHandler);
            _preferences = preferences;
            _limits = limits;
            HexOverride = hexOverrideIn;

        }

        /// <summary>
        /// Leaves every readonly field at its default, including a null _scalar and _variable.
        /// </summary>
        protected ScalarWrapper()
        {
        }

        #endregion

        #region Properties

        public Scalar Scalar => _scalar;
        public int ListIndex => _listIndex;
        /// <summary>
        /// When set, Int-stored values are shown as lowercase hex with a # prefix instead of going
        /// through the variable's formatter.
        /// </summary>
        public bool HexOverride { get; set; }
        public Color BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }

            set
            {
                _backgroundColor = value;
            }
        }

        public int ImageIndex
        {
            get
            {
                return _imageIndex;
            }

            set
            {
                _imageIndex = value;
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                _visible = value;
            }
        }

        /// <summary>
        /// When true, the Units column is dropped and the Id and Type columns move one position
        /// left.
        /// </summary>
        public bool SuppressUnitColumn { get; set; }

        #endregion

        #region Constants

        /// <summary>
        /// Column order of a full row; GetColumnObjectData and SetColumnObjectData match incoming
        /// indices against these.
        /// </summary>
        const int ColumnIndex_Name = 0;
        const int ColumnIndex_Value = 1;
        const int ColumnIndex_Units = 2;
        const int ColumnIndex_Id = 3;
        const int ColumnIndex_Type = 4;

        #endregion

        #region Properties shortcuts

        /// <summary>
        /// Looks the definition up by id on every read; this is the text of the Type column.
        /// </summary>
        private string ScalarName => ScalarManager2.Instance.GetScalarDefinition(this.Scalar.Id).Name;
        private string ScalarId => Scalar.Id.ToString();

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the cell content for column i; indices outside the known columns yield an empty
        /// string.
        /// </summary>
        public object GetColumnObjectData(int i)
        {
            object rv;
            if (_variable == null)
            {
                // Without a variable, only the Name and Id columns show the id, and only for user
                // levels other than Normal; Normal users see blank cells.
                var showConfigIds = App.UserLevel != UserLevels.Normal;
                if ((i == ColumnIndex_Name || i == ColumnIndex_Id) && showConfigIds)
                {
                    rv = _scalar.Id.ToString();
                }
                else
                {
                    rv = string.Empty;
                }
            }
            else
            {
                rv = string.Empty;

                if (SuppressUnitColumn)
                {
                    // With units suppressed the row has four columns, so i = 2 is the Id and i = 3
                    // is the type name; ColumnIndex_Id - 1 and ColumnIndex_Type - 1 express that
                    // shift.
                    switch (i)
                    {
                        case ColumnIndex_Name:
                            rv = GetName();
                            break;
                        case ColumnIndex_Value:
                            // Numeric scalars go through the hex, date or variable formatting in
                            // GetNumericValue; other scalars return their stored string.
                            rv = this.Scalar.IsNumeric ? this.GetNumericValue() : this.GetStringValue();
                            break;
                        case ColumnIndex_Id - 1:
                            rv = ScalarId;
                            break;
                        case ColumnIndex_Type - 1:
                            rv = ScalarName;
                            break;
                    }
                }
                else
                {
                    switch (i)
                    {
                        case ColumnIndex_Name:
                            rv = GetName();
                            break;
                        case ColumnIndex_Value:
                            rv = this.Scalar.IsNumeric ? this.GetNumericValue() : this.GetStringValue();
                            break;
                        case ColumnIndex_Units:
                            rv = GetUnits();
                            break;
                        case ColumnIndex_Id:
                            rv = ScalarId;
                            break;
                        case ColumnIndex_Type:
                            rv = ScalarName;
                            break;
                    }
                }
            }

            return rv;
        }

        /// <summary>
        /// A whole list scalar (ListIndex below zero) has no single unit, so this returns blank;
        /// otherwise the variable supplies units under the current preferences. Within this class
        /// it is reached only when _variable is set.
        /// </summary>
        public string GetUnits()
        {
            if (Scalar.IsList && ListIndex < 0)
            {
                return string.Empty;
            }

            var result = this._variable.GetCurrentUnits(this._preferences, null);
            return result;
        }

        /// <summary>
        /// An out-of-range list index gives an empty string rather than reading the scalar.
        /// </summary>
        private string GetStringValue()
        {
            if (Scalar.IsList)
            {
                return _listIndex < 0 || _listIndex >= Scalar.Count
                    ? string.Empty
                    : Scalar.GetString(_listIndex);
            }
            else
            {
                return Scalar.GetString();
            }
        }

        /// <summary>
        /// Joins value and units with one space, e.g. "12.5" and "mm" give "12.5 mm"; a blank value
        /// or blank units leaves the value as it is.
        /// </summary>
        private string GetNumericValueAndUnits()
        {
            var rv = this.GetNumericValue();
            if (!string.IsNullOrEmpty(rv))
            {
                var units = GetUnits();
                if (!string.IsNullOrEmpty(units))
                {
                    rv = string.Format("{0} {1}", rv, units);
                }
            }
            return rv;
        }

        /// <summary>
        /// Picks one of three renderings by storage type: Int with HexOverride as hex, DateTime in
        /// the current culture, and everything else as a double through the variable's Format. List
        /// and single scalars follow the same rules and differ only in which element is read.
        /// </summary>
        private string GetNumericValue()
        {
            string rv;
            if (Scalar.IsList)
            {
                if (_listIndex < 0 || _listIndex >= Scalar.Count)
                {
                    rv = string.Empty;
                }
                else
                {
                    if (Scalar.StorageType == ValueStorageType.Int && this.HexOverride)
                    {
                        // x6 pads to at least six lowercase hex digits, e.g. 255 becomes #0000ff.
                        rv = string.Format("#{0:x6}", Scalar.GetInt(_listIndex));
                    }
                    else if (Scalar.StorageType == ValueStorageType.DateTime)
                    {
                        rv = Scalar.GetDateTime(_listIndex).ToString(CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        rv = this._variable.Format(
                            Scalar.GetDouble(_listIndex), this._preferences, null);
                    }
                }
            }
            else
            {
                if (Scalar.StorageType == ValueStorageType.Int && this.HexOverride)
                {
                    rv = string.Format("#{0:x6}", Scalar.GetInt());
                }
                else if (Scalar.StorageType == ValueStorageType.DateTime)
                {
                    rv = Scalar.GetDateTime().ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    rv = this._variable.Format(
                        Scalar.GetDouble(), this._preferences, null);
                }
            }
            return rv;
        }

        /// <summary>
        /// Takes the variable's display name and, for list scalars, appends a one-based element
        /// number, e.g. index 2 gives name[3], or "..." for the whole list.
        /// </summary>
        public string GetName()
        {
            var name = _variable.GetCurrentName(this._preferences, "{0}", null);
            if (Scalar.IsList)
            {
                if (!(this._listIndex < 0))
                {
                    name += "[" + (this._listIndex + 1).ToString(CultureInfo.CurrentCulture) + "]";
                }
                else
                {
                    name += "...";
                }
            }
            return name;
        }

        /// <summary>
        /// Only the Value column accepts edits. Returns false only when parsing fails, when the
        /// range check rejects the number, or when a numeric scalar has no variable; non-string
        /// values, other columns and out-of-range list indices change nothing and return true.
        /// </summary>
        public bool SetColumnObjectData(
                  int dataColumnIndex,
                  object newValue)
        {
            var validValue = true;

            // Only Value column is editable.
            if (dataColumnIndex == ColumnIndex_Value)
            {
                string formattedNumber = newValue as string;
                if (formattedNumber != null)
                {
                    if (Scalar.IsNumeric)
                    {
                        if (_variable == null)
                        {
                            return false;
                        }

                        IVariableParse varParse = _variable as IVariableParse;
                        NumberParseErrorCode errorCode;
                        double newNumber;
                        // Parsing uses the variable with the current preferences; on failure the
                        // error code chooses between the invalid-units and invalid-number texts.
                        if (!varParse.TryParse(
                            formattedNumber, this._preferences, null, out newNumber, out errorCode))
                        {
                            var reason = errorCode == NumberParseErrorCode.InvalidUnits
                                ? Resources.ControlInvalidUnits
                                : Resources.ControlInvalidNumber;
                            validValue = false;
                        }
                        else
                        {
                            if (Scalar.IsList)
                            {
                                if (_listIndex >= 0 && _listIndex < Scalar.Count)
                                {
                                    // The new number is written before the range check, so the
                                    // scalar already holds it while CheckValueInRange runs; the
                                    // saved original is written back if a reason string is
                                    // returned.
                                    double originalValue = Scalar.GetDouble(_listIndex);
                                    Scalar.SetValue(_listIndex, newNumber);
                                    double adjustedValue;
                                    string reason = CScalarFormControlHelper.CheckValueInRange(
                                        newNumber,
                                        this._scalar,
                                        this._variable,
                                        this._preferences,
                                        this._limits,
                                        null,
                                        out adjustedValue);
                                    if (reason != null)
                                    {
                                        Scalar.SetValue(_listIndex, originalValue);
                                        validValue = false;
                                    }
                                    else
                                    {
                                        // NaN means no adjustment; any other value replaces the
                                        // number just written, so the adjusted value is what stays
                                        // stored.
                                        if (!double.IsNaN(adjustedValue))
                                        {
                                            Scalar.SetValue(_listIndex, adjustedValue);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Follows the same write, check and roll-back order as the list
                                // branch, applied to the whole scalar.
                                double originalValue = Scalar.GetDouble();
                                Scalar.SetNumericValue(newNumber);
                                double adjustedValue;
                                string reason = CScalarFormControlHelper.CheckValueInRange(
                                    newNumber,
                                    this._scalar,
                                    this._variable,
                                    this._preferences,
                                    this._limits,
                                    null,
                                    out adjustedValue);
                                if (reason != null)
                                {
                                    Scalar.SetNumericValue(originalValue);
                                    validValue = false;
                                }
                                else
                                {
                                    if (!double.IsNaN(adjustedValue))
                                    {
                                        Scalar.SetValue(adjustedValue);
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // e.g. Hex scalars
                        Scalar.SetValue(formattedNumber);
                    }
                }
            }

            return validValue;
        }

        #endregion

        #region ToString

        /// <summary>
        /// Uses the Name column, so a wrapper without a variable gives its id or an empty string
        /// depending on user level.
        /// </summary>
        public override string ToString()
        {
            var str = GetColumnObjectData(0) as string;
            return str ?? string.Empty;
        }

        #endregion

        #region Helper methods

        /// <seealso cref="System.Collections.Generic.IComparer{ScalarWrapper}" />
        public class ScalarWrapperComparer : IComparer<ScalarWrapper>
        {
            /// <summary>
            /// Orders wrappers by their ToString text, case-sensitive under the current culture.
            /// </summary>
            public int Compare(ScalarWrapper left, ScalarWrapper right)
            {
                return String.Compare(left.ToString(), right.ToString(), false, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Gets a variable or generic variable corresponding to this scalar
        /// </summary>
        private IVariableDisplay GetVariable(IVariablesHandler variablesHandler)
        {
            // Returns null when the scalar has no variable. A supplied handler takes priority;
            // otherwise the shared VariablesManager instance is searched by the scalar's
            // VariableId.
            IVariableDisplay retVariable = null;

            if (_scalar.HasVariable)
            {
                retVariable = variablesHandler == null ? 
                    VariablesManager.Instance.FindVariable(this._scalar.VariableId) : variablesHandler.GetVariable(this._scalar.VariableId);
            }

            return retVariable;
        }

        #endregion

    }
}
