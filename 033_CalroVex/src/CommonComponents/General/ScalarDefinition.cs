using System;
using System.IO;
using System.Xml.XPath;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// The properties of this object can come from the XML file or they can be
    /// over the network by way of MLMI.  Either way, it is needed to create
    /// the scalar that will be stored in the file and on MLMI.
    /// </summary>
    public class ScalarDefinition
    {
        private string _name = null;
        /// <summary>
        /// All ids start as Guid.Empty until set by the constructor or Load.
        /// </summary>
        private Guid _id = new Guid();
        private Guid _rangeId = new Guid();
        private Guid _variableId = new Guid();
        /// <summary>
        /// These defaults stay in force for any element missing from the XML passed to Load.
        /// </summary>
        private ValueStorageType _storageType = ValueStorageType.Double;
        private bool _isList = false;
        private bool _isFixedType = true;
        private string _defaultValue;
        private bool _visible = true;
        private bool _editable = false;
        private bool _isFixedVariable = true;

        /// <summary>
        /// Create a default scalar definition
        /// </summary>
        public ScalarDefinition()
        {
        }

        /// <summary>
        /// Create a scalar definition
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <param name="storageType"></param>
        /// <param name="superValueType"></param>
        /// <param name="isFixedType"></param>
        /// <param name="variableId"></param>
        /// <param name="rangeId"></param>
        /// <param name="visible"></param>
        /// <param name="isFixedVariable"></param>
        /// <param name="editable"></param>
        public ScalarDefinition(
            string name, 
            Guid id, 
            ValueStorageType storageType, 
            SuperValueType superValueType, 
            bool isFixedType, 
            Guid variableId, 
            Guid rangeId, 
            bool visible, 
            bool isFixedVariable,
            bool editable)
        {
            _name = name;
            _id = id;
            _storageType = storageType;
            // Only SuperValueType.List sets the list flag; every other value gives a non-list
            // scalar.
            _isList = superValueType == SuperValueType.List;
            _isFixedType = isFixedType;
            _variableId = variableId;
            _rangeId = rangeId;
            _visible = visible;
            _isFixedVariable = isFixedVariable;
            _editable = editable;
        }

        /// <summary>
        /// The id of this scalar.
        /// </summary>
        public Guid Id
        {
            get { return (_id); }
        }

        /// <summary>
        /// The name of this scalar.
        /// </summary>
        public string Name
        {
            get { return (_name); }
        }

        /// <summary>
        /// The range id of this scalar.
        /// </summary>
        public Guid RangeId
        {
            get { return (_rangeId); }
        }

        /// <summary>
        /// The variable ID for this scalar.
        /// </summary>
        public Guid VariableId
        {
            get { return (_variableId); }
        }

        /// <summary>
        /// The storage type of this scalar.
        /// </summary>
        public ValueStorageType StorageType
        {
            get { return (_storageType); }
        }

        /// <summary>
        /// True if this scalar is a list
        /// </summary>
        public bool IsList
        {
            get { return (_isList); }
        }

        /// <summary>
        /// True if this scalar has a fixed type.  False if it is variable within VariableId
        /// </summary>
        public bool IsFixedType
        {
            get { return (_isFixedType); }
        }

        /// <summary>
        /// This is the default value for this scalar
        /// </summary>
        public string DefaultValue
        {
            get { return (_defaultValue); }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// This is the default visibility for this scalar
        /// </summary>
        public bool DefaultVisibility
        {
            get { return (_visible); }
        }

        /// <summary>
        /// This is the default editability for this scalar (by end-user)
        /// </summary>
        public bool DefaultEditability
        {
            get { return (_editable); }
        }

        /// <summary>
        /// Is this scalar displayable?
        /// </summary>
        public bool IsDisplayable
        {
            // These display properties are looked up by name on each call, so a null name is
            // passed straight to ScalarManager2.
            get { return (ScalarManager2.Instance.IsDisplayable(_name)); }
        }

        /// <summary>
        /// This is the display name of the scalar.
        /// </summary>
        public string DisplayableName
        {
            get { return (ScalarManager2.Instance.DisplayableName(_name)); }
        }

        /// <summary>
        /// This is the display units of the scalar
        /// </summary>
        public string DisplayableUnits
        {
            get { return (ScalarManager2.Instance.DisplayableUnits(_name)); }
        }

        /// <summary>
        /// The displayability is evaluated at creation time and copied into the new Scalar.
        /// </summary>
        internal Scalar CreateScalar()
        {
            return (new Scalar(
                        _id, 
                        _variableId, 
                        _rangeId, 
                        _storageType, 
                        _isList, 
                        _isFixedType, 
                        _defaultValue, 
                        _visible, 
                        _editable, 
                        _isFixedVariable,
                        IsDisplayable));
        }


        #region Loading ScalarDefinition XML

        /// <summary>
        /// Load the scalar information from an XPathNavigator (XML)
        /// </summary>
        /// <param name="navigator">
        /// Filled in with scalar data.
        /// </param>
        public void Load(XPathNavigator navigator)
        {
            CheckParameter.ForNull(navigator);

            // An element with no children leaves every field at its current value.
            if (navigator.HasChildren == true)
            {
                if (navigator.MoveToFirstChild() == true)
                {
                    // Element names match without regard to case; unknown elements are skipped,
                    // and a repeated element overwrites the earlier value.
                    do
                    {
                        if (String.Compare(navigator.Name, "Name", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LoadName(navigator.Value);
                        }

                        else if (String.Compare(navigator.Name, "ID", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LoadId(navigator.Value);
                        }

                        else if (String.Compare(navigator.Name, "VariableId", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LoadVariableId(navigator.Value);
                        }

                        else if (String.Compare(navigator.Name, "RangeId", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LoadRangeId(navigator.Value);
                        }

                        else if (String.Compare(navigator.Name, "StorageType", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LoadStorageType(navigator.Value);
                        }

                        else if (String.Compare(navigator.Name, "IsList", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LoadIsList(navigator.Value);
                        }

                        else if (String.Compare(navigator.Name, "IsFixedType", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LoadIsFixedType(navigator.Value);
                        }

                        else if (String.Compare(navigator.Name, "Default", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LoadDefaultValue(navigator.Value);
                        }

                        else if (String.Compare(navigator.Name, "Visible", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LoadVisible(navigator.Value);
                        }

                        else if (String.Compare(navigator.Name, "Editable", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LoadEditable(navigator.Value);
                        }

                        else if (String.Compare(navigator.Name, "IsFixedVariable", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            LoadIsFixedVariable(navigator.Value);
                        }


                    } while (navigator.MoveToNext());

                    // Returning to the parent leaves the navigator where the caller placed it.
                    navigator.MoveToParent();
                }
            }
        }

        private void LoadName(string value)
        {
            _name = value;
        }

        private void LoadId(string value)
        {
            // A malformed GUID string throws from the Guid constructor; no fallback value is kept.
            _id = new Guid(value);
        }

        private void LoadVariableId(string value)
        {
            _variableId = new Guid(value);
        }

        private void LoadRangeId(string value)
        {
            _rangeId = new Guid(value);
        }

        private void LoadStorageType(string value)
        {
            // Matching ignores case; an unknown name throws from Enum.Parse.
            _storageType = (ValueStorageType)Enum.Parse(typeof(ValueStorageType), value, true);
        }

        private void LoadIsList(string value)
        {
            // TryParse writes false into the field on failure before the exception is raised, so
            // the earlier value is lost.
            bool success = Boolean.TryParse(value, out _isList);
            if (success == false)
            {
                // The message names _id, which is Guid.Empty if ID has not yet been read, since
                // elements are handled in file order.
                throw new InvalidDataException(
                            String.Format(
                                Resources.ScalarDefinition_LoadIsList_Bad_IsList_in_scalar__0_, _id));
            }
        }

        private void LoadIsFixedType(string value)
        {
            bool success = Boolean.TryParse(value, out _isFixedType);
            if (success == false)
            {
                throw new InvalidDataException(
                    String.Format(
                        Resources.ScalarDefinition_LoadIsFixedType_Bad_IsFixedType_in_scalar__0_, _id));
            }
        }

        private void LoadDefaultValue(string value)
        {
            // Stored as raw text; no conversion to the storage type happens here.
            _defaultValue = value;
        }

        private void LoadVisible(string value)
        {
            bool success = Boolean.TryParse(value, out _visible);
            if (success == false)
            {
                throw new InvalidDataException(
                    String.Format(
                        Resources.ScalarDefinition_LoadVisible_Bad_Visible_in_scalar__0_, _id));
            }
        }

        private void LoadEditable(string value)
        {
            bool success = Boolean.TryParse(value, out _editable);
            if (success == false)
            {
                throw new InvalidDataException(
                    String.Format(
                        Resources.ScalarDefinition_LoadEditable_Bad_Editable_in_scalar__0_, _id));
            }
        }

        private void LoadIsFixedVariable(string value)
        {
            bool success = Boolean.TryParse(value, out _isFixedVariable);
            if (success == false)
            {
                throw new InvalidDataException(
                    String.Format(
                        Resources.ScalarDefinition_LoadIsFixedVariable_Bad_IsFixedVariable_in_scalar__0_, _id));
            }
        }

        #endregion

    }
}
