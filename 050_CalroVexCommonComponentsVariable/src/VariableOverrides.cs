namespace CalroVex.CommonComponents.Variables
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Security.Permissions;
    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Reads and writes one override file, either the defaults or the user one, chosen by
    /// overrideType.
    /// </summary>
    internal class VariableOverrides
    {
        #region Private Fields
        private readonly VariablesManager _variables;
        private readonly VariableOverrideType _overrideType;
        private readonly String _fileName;
        #endregion

        #region Public Constructors

        public VariableOverrides(VariablesManager variables, VariableOverrideType overrideType, String fileName)
        {
            CheckParameter.ForNull(variables, "variables");
            // Only System (the defaults) and User are accepted; any other value throws before a field is set.
            if (overrideType != VariableOverrideType.System && overrideType != VariableOverrideType.User)
            {
                throw new ArgumentOutOfRangeException(
                    "overrideType",
                    overrideType,
                    String.Format(VariablesResources.VariableFailure, "Invalid override type."));
            }

            CheckParameter.ForNullOrEmpty(fileName, "fileName");
            _variables = variables;
            _overrideType = overrideType;
            _fileName = fileName;
        }
        
        #endregion

        #region File Manipulation Functions

        /// <summary>
        /// Loads the variable overrides from a file.
        /// </summary>
        /// <param name="clearOverrides">
        /// If ClearOverrides, their should be no variable state and what is
        /// loaded should be what the variable states become. If IgnoreExistingOverrides then the
        /// variable overrides will be added to the variable overrides that already exist for this
        /// variable manager.
        /// </param>
        /// <returns>
        /// True
        /// </returns>
        public Boolean Load(ClearBeforeLoad clearOverrides)
        {
            // A missing file is not an error; Load returns true either way.
            if (File.Exists(_fileName))
            {
                //open the file, deserialize all of the variable overrides to apply and close the
                //file.
                IFormatter formatter = new BinaryFormatter { Binder = new OverrideStoreBinder() };
                // The binder limits the types the BinaryFormatter will create from the file; any
                // other type name throws SerializationException.
                ArrayList overrideStoreList;
                using (Stream stream = new FileStream(_fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The file has to hold an ArrayList at its root; any other root makes the cast
                    // throw InvalidCastException.
                    overrideStoreList = (ArrayList)formatter.Deserialize(stream);
                }

                //go through the variable overrides one by one and find their variables
                foreach (VariableOverrideStore variableOverrideStore in overrideStoreList)
                {
                    //find the variable
                    _variables.FindVariable(variableOverrideStore.VariableId);
                }

                //done
                return true;
            }

            //no file found
            return true;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>
        /// True
        /// </returns>
        public Boolean Save()
        {
            //create the array list that will be serialized
            ArrayList overrideStoreList = new ArrayList();

            //open the file
            IFormatter formatter = new BinaryFormatter();
            // FileMode.Create truncates an existing file, and FileShare.None keeps other readers
            // out until it is closed.
            using (Stream stream = new FileStream(_fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // the BinaryFormatter serializes the first object it sees (ArrayList) along with
                // all its children.
                formatter.Serialize(stream, overrideStoreList);
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Restricts deserialization of override files to the types they are made of.
        /// </summary>
        private sealed class OverrideStoreBinder : SerializationBinder
        {
            /// <summary>
            /// Types are matched by full name only and the assembly name is ignored; a type that
            /// any stored object needs must be in this list.
            /// </summary>
            private static readonly Type[] AllowedTypes =
            {
                typeof(ArrayList), typeof(Object[]), typeof(VariableOverrideStore), typeof(VariableOverride), typeof(Guid)
            };

            public override Type BindToType(String assemblyName, String typeName)
            {
                foreach (Type allowedType in AllowedTypes)
                {
                    if (allowedType.FullName == typeName)
                    {
                        return allowedType;
                    }
                }

                // Throwing here stops the whole deserialization, so one unknown type fails the
                // entire file.
                throw new SerializationException("Unexpected type in variable override file: " + typeName);
            }
        }
    }

    /// <summary>
    /// Holds an override setting together with its value.
    /// </summary>
    public class VariableOverrideSetting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableOverrideSetting"/> class.
        /// </summary>
        /// <param name="variableSetting">The variable setting.</param>
        /// <param name="overrideValue">The override value.</param>
        public VariableOverrideSetting(Int32 variableSetting, Object overrideValue)
        {
            VariableSetting = variableSetting;
            OverrideValue = overrideValue;
        }

        /// <summary>
        /// Gets or sets the variable setting.
        /// </summary>
        /// <value>The variable setting.</value>
        public Int32 VariableSetting { get; set; }

        /// <summary>
        /// Gets the override value.
        /// </summary>
        /// <value>The override value.</value>
        public Object OverrideValue { get; private set; }
    }

    /// <summary>
    /// Helper class for saving variable override information to files.
    /// </summary>
    [Serializable]
    internal class VariableOverrideStore : ISerializable
    {
        /// <summary>
        /// Deserialization always creates a concrete VariableOverride here, whatever
        /// IVariableOverride was stored.
        /// </summary>
        private IVariableOverride _variableOverride;
        private Guid _variableId;

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableOverrideStore"/> class.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <param name="variableOverride">A compiled variable override.</param>
        public VariableOverrideStore(Guid variableId, IVariableOverride variableOverride)
        {
            VariableId = variableId;
            VariableOverride = variableOverride;
        }

        #region Serialization

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableOverrideStore"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected VariableOverrideStore(SerializationInfo info, StreamingContext context)
        {
            _variableId = (Guid)info.GetValue("variableId", typeof(Guid));
            // The cast throws if the stored object is not a VariableOverride.
            _variableOverride = (VariableOverride)info.GetValue("variableOverride", typeof(VariableOverride));
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the id and the override, plus a version value that the constructor above does
            // not read.
            info.AddValue("variableId", _variableId);
            info.AddValue("variableOverride", _variableOverride);

            //add version
            info.AddValue("version", 1);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the variable id.
        /// </summary>
        /// <value>The variable id.</value>
        public Guid VariableId 
        { 
            get { return _variableId; } 
            set { _variableId = value; }
        }

        /// <summary>
        /// Gets or sets the variable override.
        /// </summary>
        /// <value>The variable override.</value>
        public IVariableOverride VariableOverride
        {
            get { return _variableOverride; }
            set { _variableOverride = value; }
        }

        #endregion

        #region Object Overrides

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Format "D" gives the hyphenated 36-character form of the id.
            return "VariableOverrideStore for " + _variableId.ToString("D");
        }

        #endregion
    }
}
