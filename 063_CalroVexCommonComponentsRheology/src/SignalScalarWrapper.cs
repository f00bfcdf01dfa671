using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Presents one Scalar, or one element of a list Scalar, as a name, a formatted value and
    /// units. A negative list index stands for the whole list rather than one element.
    /// </summary>
    public class SignalScalarWrapper : ISignal
    {
        private readonly IVariableDisplay _variable;
        private readonly IVariablePreferences _preferences;
        /// <summary>
        /// Read-only after construction: both constructors set it once, so a copy keeps the same
        /// element.
        /// </summary>
        private readonly int _listIndex = -1;

        # region Constructors

        public SignalScalarWrapper(Scalar scalar,  IVariablePreferences preferences, 
                                    IVariablesHandler variablesHandler = null, int listIndex = 0)
        {
            // Only the scalar is checked; a null preferences or handler is accepted here.
            CheckParameter.ForNull(scalar, null);
            Scalar = scalar;
            // Needs Scalar set first, because the lookup reads Scalar.HasVariable and
            // Scalar.VariableId.
            _variable = GetVariable(variablesHandler);
            _preferences = preferences;
            // The default of 0 selects the first element of a list scalar; pass a negative index
            // to show the list as a whole.
            _listIndex = listIndex;
            Visible = true;
        }

        //Copy constructor
        public SignalScalarWrapper(SignalScalarWrapper source)
        {
            CheckParameter.ForNull(source, null);
            Scalar = source.Scalar;
            _variable = source._variable;
            _preferences = source._preferences;
            _listIndex = source._listIndex;
            // EnumString is not copied, so a copy starts with it null.
            EnumId = source.EnumId;
            OverriddenName = source.OverriddenName;
            SelectedCheckBox = source.SelectedCheckBox;
            Visible = source.Visible;
        }

        // This is used by the wizard controls
        public int ListIndex => _listIndex;

        #endregion


        # region Public Attributes/Properties of SingalScalarWrapper

        public Guid ScalarId => Scalar.Id;
        
        # endregion
                       
        #region ISignal implementation

        // Note: added OverriddenName as a way to avoid the strange situation in which:
        // even though a Guid would be specified to correspond to the proper IVariableDisplay (for the
        // <Scalar>), there can actually be more than one concrete variable that implements that same interface.
        // In the case of AuxChannelVariable, the <Scalar> Id was actually configured to
        // be the same as the instance itself (even though that would normally be completely wrong).
        // What we'd be getting back would be an "AuxChannelVariable <Name> instead of what was hoped for - 
        // which is the SignalScalarWrapper's own <Name>. Before, once the HeatLag channels were
        // configured similarly, we'd get names like "Aux 3 Measurement" and it would be wrong.
        // Now, however, we set a specific, different OverriddenName to make the SignalScalarWrapper name
        // just a bit more more accurate.
        public string OverriddenName { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads the handler into a local first so an unsubscribe between the null check and the
        /// call cannot leave a null handler.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The setter is empty so the property looks writable to binders, but the name is always
        /// derived on read.
        /// </summary>
        public string Name
        {
            get { return GetName(); }
            set { }
        }

        public string Value
        {
            // Values are recomputed from the scalar on every read, so they track the scalar
            // without any change notification.
            get { return Scalar.IsNumeric ? GetNumericValue() : GetStringValue(); }
            set { }
        }

        public string Units
        {
            get { return GetUnits(); }
            set { }
        }

        private bool _visible;
        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                RaisePropertyChanged();
            }
        }

        private int _enumId;
        public int EnumId
        {
            get { return _enumId; }
            set
            {
                _enumId = value;
                RaisePropertyChanged();
            }
        }

        private string _enumString;
        public string EnumString
        {
            get { return _enumString; }
            set
            {
                _enumString = value;
                RaisePropertyChanged();
            }
        }

        private bool _selectedCheckBox;
        public bool SelectedCheckBox
        {
            get { return _selectedCheckBox; }
            set
            {
                _selectedCheckBox = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region Private Attributes/Properties of SingalScalarWrapper

        private Scalar Scalar { get; set; }

        private IVariableDisplay GetVariable(IVariablesHandler variablesHandler)
        {
            IVariableDisplay variable = null;
            // When the scalar has no variable this stays null, and GetName, GetUnits and numeric
            // formatting will then dereference null unless OverriddenName is set.
            if (Scalar.HasVariable)
            {
                variable = variablesHandler == null ? VariablesManager.Instance.FindVariable(Scalar.VariableId) :
                    variablesHandler.GetVariable(Scalar.VariableId);
            }

            return variable;
        }
        # endregion

        #region Public Methods of SingalScalarWrapper

        /// <summary>
        /// The list suffix is 1-based: list index 2 on a variable named "Torque" gives "Torque[3]";
        /// a negative index gives "Torque...".
        /// </summary>
        public string GetName()
        {
            string name;
            if (!string.IsNullOrEmpty(OverriddenName))
            {
                name = OverriddenName;
            }
            else
            {
                name = _variable.GetCurrentName(_preferences);
                if (Scalar.IsList)
                {
                    if (_listIndex >= 0)
                    {
                        name = name + "[" + (_listIndex + 1).ToString(CultureInfo.CurrentCulture) + "]";
                    }
                    else
                    {
                        name += "...";
                    }
                }
            }
            return name;
        }

        private string GetNumericValue()
        {
            string value;
            if (Scalar.IsList)
            {
                // An index outside 0..Count-1 shows an empty string rather than throwing.
                value = _listIndex >= 0 && _listIndex < Scalar.Count ? 
                    Scalar.StorageType == ValueStorageType.DateTime ? 
                    Scalar.GetDateTime(_listIndex).ToString(CultureInfo.CurrentCulture) : 
                    GetNumericValue(Scalar.GetDouble(_listIndex)) : string.Empty;
            }
            else
            {
                value = Scalar.StorageType == ValueStorageType.DateTime ? 
                    Scalar.GetDateTime().ToString(CultureInfo.CurrentCulture) : 
                    GetNumericValue(Scalar.GetDouble());
            }
            return value;
        }

        public string GetUnits()
        {
            string value;
            // Whole-list wrappers show no units, matching their empty value.
            if (Scalar.IsList && ListIndex < 0)
            {
                value = string.Empty;
            }
            else
            {
                value = _variable.GetCurrentUnits(_preferences);
            }
            return value;
        }

        private string GetNumericValue(double value)
        {
            // Negative infinity is shown as "--".
            return double.IsNegativeInfinity(value) ? "--" :
                _variable.Format(Scalar.GetDouble(_listIndex), _preferences);
        }

        private string GetStringValue()
        {
            string value;
            if (Scalar.IsList)
            {
                value = _listIndex >= 0 && _listIndex < Scalar.Count ? Scalar.GetString(_listIndex) : string.Empty;
            }
            else
            {
                value = Scalar.GetString();
            }
            return value;
        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Holds nothing that needs releasing; present only to satisfy the interface.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
