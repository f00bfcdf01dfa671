namespace CalroVex.CommonComponents.Variables
{
    using System;

    /// <summary>
    /// Provides data for the override added and removed events.
    /// </summary>
    public class VariableOverrideEventArgs : EventArgs
    {
        #region .Ctor(s)

        /// <summary>
        /// Was marked protected to prevent anyone from calling it, but the Silverlight
        /// version sets these proeprties to everything to default values, ignoring the constructor
        /// parameters.
        /// </summary>
        protected VariableOverrideEventArgs()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableOverrideEventArgs"/> class.
        /// </summary>
        /// <param name="overrideType">Type of the override.</param>
        /// <param name="variableId">The variable id.</param>
        public VariableOverrideEventArgs(VariableOverrideType overrideType, Guid variableId)
        {
            // Both values are stored as given. The collection passes the id of the override that
            // was added or removed and always uses the User type.
            OverrideType = overrideType;
            VariableId = variableId;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the type of the override.
        /// </summary>
        /// <value>The type of the override.</value>
        public VariableOverrideType OverrideType 
        { 
            get; 
            private set; 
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

        #endregion

        #region Overrides

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only the override type is shown; the variable id is left out.
            return "Override type=" + OverrideType.ToString();
        }
        #endregion
    }
}
