/*
 * Keeps one file of variable overrides, of either the Test or the User type, for a
 * VariablesManager. The constructor fixes the manager, the override type and the file path, and
 * Load and Save both work on that path. Load can first clear the manager's overrides of that type.
 * If the file exists, it deserializes an ArrayList through OverridesBinder and looks up each
 * stored entry's variable by id. Save replaces the file with a serialized ArrayList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Maintains a collection of variable overrides and writes them to file.
    /// </summary>
    internal class VariableOverrides
    {
        /// <summary>
        /// Create a new collection and specify the variables that these overrides apply to.
        /// </summary>
        /// <param name="variables">Reference to the variables to which these overrides apply.</param>
        /// <param name="overrideType">Override type.</param>
        /// <param name="fileName">Full path to the file the overrides will be saved to /loaded from.</param>
        public VariableOverrides(VariablesManager variables, VariableOverrideType overrideType, string fileName)
        {
            CheckParameter.ForNull(variables, "variables");
            // Only Test and User are accepted, so any other enum value, including one cast from an
            // unnamed integer, throws before the file name is checked.
            if ((overrideType != VariableOverrideType.Test) && (overrideType != VariableOverrideType.User))
            {
                throw new ArgumentOutOfRangeException("overrideType", overrideType, string.Format(VariablesResources.VariableFailure, "Invalid override type."));
            }

            CheckParameter.ForNullOrEmpty(fileName, "fileName");

            _variables = variables;
            _overrideType = overrideType;
            _fileName = fileName;
        }

        private readonly VariablesManager _variables;
        private readonly VariableOverrideType _overrideType;
        private readonly string _fileName;

        /// <summary>
        /// Limits the types read from an overrides file to this component's types, simple values and lists of them.
        /// </summary>
        private sealed class OverridesBinder : SerializationBinder
        {
            /// <summary>
            /// Called by the formatter for every type named in the stream, so a single refused type
            /// aborts the whole Deserialize call.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The first lookup uses the full assembly name from the stream. The fallback drops
                // the version and key details from it, so a type from a differently versioned
                // build of the same assembly still resolves.
                Type type = Type.GetType(typeName + ", " + assemblyName, false)
                            ?? Type.GetType(typeName + ", " + new AssemblyName(assemblyName).Name, false);
                if (type == null || !IsPermitted(type))
                {
                    throw new SerializationException("Unexpected type in overrides file: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Arrays and generic types are judged by what they contain. For example, Guid[] and
            /// List&lt;string&gt; pass, but Dictionary&lt;string, int&gt; fails because its
            /// definition is neither List&lt;&gt; nor a type from this assembly.
            /// </summary>
            private static bool IsPermitted(Type type)
            {
                if (type.IsArray)
                {
                    return IsPermitted(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    if (definition != typeof(List<>) && definition.Assembly != typeof(VariableOverrideStore).Assembly)
                    {
                        return false;
                    }
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsPermitted(argument))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                // A non-generic type passes if it is from this component's assembly or is a
                // primitive, enum, string, Guid, decimal, DateTime or ArrayList. The ArrayList
                // entry is required because the file's root object is one.
                return type.Assembly == typeof(VariableOverrideStore).Assembly
                       || type.IsPrimitive || type.IsEnum
                       || type == typeof(string) || type == typeof(Guid) || type == typeof(decimal)
                       || type == typeof(DateTime) || type == typeof(ArrayList);
            }
        }

        /// <summary>
        /// Read the overrides from file.
        /// </summary>
        public bool Load(ClearBeforeLoad clearOverrides)
        {
            // With any value other than Yes, overrides already held by the manager stay, and the
            // file's entries are read on top of them.
            if (clearOverrides == ClearBeforeLoad.Yes)
            {
                _variables.ClearOverrides(_overrideType);
            }

            if (File.Exists(_fileName))
            {
                IFormatter formatter = new BinaryFormatter();
                // The binder must be set before Deserialize runs, or type resolution would fall
                // back to the formatter's default.
                formatter.Binder = new OverridesBinder();
                using (Stream stream = new FileStream(_fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The file's root object must be an ArrayList, or this cast throws.
                    ArrayList overrides = (ArrayList)formatter.Deserialize(stream);

                    // The foreach casts each element to VariableOverrideStore, so an element of
                    // another type throws InvalidCastException.
                    foreach (VariableOverrideStore store in overrides)
                    {
                        // Entries whose variable id is unknown to the manager are passed over.
                        Variable variable = _variables.FindVariable(store.VariableId);
                        if (variable != null)
                        {
                        }
                    }
                }
                return true;
            }
            // A missing file also returns true, after the optional clear, with nothing read.
            return true;
        }

        /// <summary>
        /// Write out the overrides to file.
        /// </summary>
        public bool Save()
        {
            ArrayList overrideArray = new ArrayList();

            IFormatter formatter = new BinaryFormatter();
            // FileMode.Create truncates an existing file, and FileShare.None keeps it from being
            // opened elsewhere while it is written.
            using (Stream stream = new FileStream(_fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                formatter.Serialize(stream, overrideArray);
            }

            return true;
        }
    }
}
