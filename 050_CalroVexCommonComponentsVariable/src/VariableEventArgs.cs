using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// This class provides data that Variable class events can use to fire events.
    /// </summary>
    public class VariableEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the VariableEventArgs class.
        /// This constructor initializes this object to allow changes in variable name or displayed units.
        /// </summary>
        /// <param name="variableId">The variable ID of the variable that is changing.</param>
        public VariableEventArgs(Guid variableId)
        {
            // OverrideChanged stays false and OverrideType keeps its default value, which marks
            // this as a name or units change.
            VariableId = variableId;
        }

        /// <summary>
        /// Initializes a new instance of the VariableEventArgs class.
        /// This constructor initializes this object to allow overrides to be changed.
        /// </summary>
        /// <param name="variableId">The variable ID of the variable that has a changing override.</param>
        /// <param name="overrideType">The type of override change (add range, change range, etc.).</param>
        public VariableEventArgs(Guid variableId, VariableOverrideType overrideType)
        {
            VariableId = variableId;
            // Only this constructor sets OverrideChanged to true, so handlers should check it
            // before reading OverrideType.
            OverrideChanged = true;
            OverrideType = overrideType;
        }

        /// <summary>
        /// Initializes a new instance of the VariableEventArgs class.
        /// This contructor is protected because no instance of this class should be declared.
        /// </summary>
        protected VariableEventArgs()
        {
        }

        /// <summary>
        /// Gets the variable ID of the variable that is changing.
        /// </summary>
        public Guid VariableId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether gets whether this property change is an override change.        
        /// </summary>
        public bool OverrideChanged
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the type of override change (add range, change range, etc.).
        /// </summary>
        public VariableOverrideType OverrideType
        {
            get;
            private set;
        }
    }
}
