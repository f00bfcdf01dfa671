using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// EventArgs<see cref="EventArgs"/> class that stores data when a variable is added to the <see cref="VariablesManager"/> singleton.
    /// </summary>
    /// <remarks>
    /// This data consists of the <see cref="Guid"/> of the variable being added.
    /// </remarks>
    public class VariableAddedEventArgs : GuidEventArgs
    {
        /// <summary>
        /// Create a new VariableAddedEventArgs
        /// </summary>
        /// <param name="id">The GUID of the variable that's been added.</param>
        public VariableAddedEventArgs(Guid id)
            : base(id, 16384)
        {
        }
    }
}
