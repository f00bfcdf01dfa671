namespace CalroVex.CommonComponents.Variables
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Arguments used in the OverrideChanged event.
    /// </summary>
    public class VariableEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableEventArgs"/> class.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        public VariableEventArgs(Guid variableId)
        {
            // OverrideChanged stays false and OverrideType keeps its default value, so
            // OverrideType carries no meaning for events built this way.
            this.VariableId = variableId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableEventArgs"/> class.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <param name="overrideType">The override type.</param>
        public VariableEventArgs(Guid variableId, VariableOverrideType overrideType)
        {
            this.VariableId = variableId;
            // Only this constructor sets OverrideChanged. Check it before relying on OverrideType.
            this.OverrideChanged = true;
            this.OverrideType = overrideType;
        }

        /// <summary>
        /// Was marked protected to prevent anyone from calling it, but the Silverlight
        /// version sets these to everything to default values, ignoring the constructor
        /// parameters.
        /// </summary>
        protected VariableEventArgs()
        {
        }

        /// <summary>
        /// Gets the variable id.
        /// </summary>
        /// <value>The variable id.</value>
        public Guid VariableId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the override changed.
        /// </summary>
        /// <value><c>true</c> if the override changed; otherwise, <c>false</c>.</value>
        public bool OverrideChanged
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the type of the variable override.
        /// </summary>
        /// <value>The type of the variable override.</value>
        public VariableOverrideType OverrideType
        {
            get;
            private set;
        }
    }
}
