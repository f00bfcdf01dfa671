using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Store a variable override. This class exists to maintin backwards version compatability of the override serialization.
    /// </summary>
    [Serializable]
    internal class VariableOverrideStore : ISerializable
    {
        /// <summary>
        /// This field is declared as the interface, but deserialization casts it to
        /// VariableOverride, so only that class reads back.
        /// </summary>
        private IVariableOverride _variableOverride;
        private Guid _variableId;

        /// <summary>
        /// Create a new override store and associate it with a variable. 
        /// </summary>
        public VariableOverrideStore(Guid variableId, IVariableOverride variableOverride)
        {
            VariableId = variableId;
            VariableOverride = variableOverride;
        }

        #region Serialization

        /// <summary>
        /// Support ISerializable.
        /// </summary>
        protected VariableOverrideStore(SerializationInfo info, StreamingContext context)
        {

            // The key names "variableId" and "variableOverride" form the file format and must
            // match GetObjectData exactly.
            _variableId = (Guid)info.GetValue("variableId", typeof(Guid));
            _variableOverride = (VariableOverride)info.GetValue("variableOverride", typeof(VariableOverride));
        }

        /// <summary>
        /// Serialization.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("variableId", _variableId);
            info.AddValue("variableOverride", _variableOverride);

            // Version is written but not read back by the deserializing constructor.
            info.AddValue("version", 1);
        }

        #endregion

        /// <summary>
        /// Get or set the variable ID that is associated with this override.
        /// </summary>
        public Guid VariableId
        {
            get { return _variableId; }
            set { _variableId = value; }
        }

        /// <summary>
        /// Get or set the override.
        /// </summary>
        public IVariableOverride VariableOverride
        {
            get { return _variableOverride; }
            set { _variableOverride = value; }
        }

        /// <summary>
        /// standard ToString override.
        /// </summary>
        public override string ToString()
        {
            // The "D" format gives the hyphenated Guid form without braces.
            return "VariableOverrideStore for " + _variableId.ToString("D");
        }
    }
}
