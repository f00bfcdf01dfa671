using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Class to provide additional arguments to variable override events raised from this class.
    /// </summary>
    public class VariableOverrideEventArgs : EventArgs
    {
        /// <summary>
        /// Reserved for derived types. The public constructor always sets both properties.
        /// </summary>
        protected VariableOverrideEventArgs()
        {
        }
        
        public VariableOverrideEventArgs(VariableOverrideType overrideType, Guid variableId)
        {
            this.OverrideType = overrideType;
            this.VariableId = variableId;
        }

        /// <summary>
        /// Gets the type of override (Kit, User).
        /// </summary>
        public VariableOverrideType OverrideType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the variable ID of the override that was changed.
        /// </summary>
        public Guid VariableId
        {
            get;
            private set;
        }

        /// <summary>
        /// Converts this object to a string representation.
        /// </summary>
        /// <returns>A string representation of this object.</returns>
        public override string ToString()
        {
            return "Override type=" + this.OverrideType;
        }
    }
}
