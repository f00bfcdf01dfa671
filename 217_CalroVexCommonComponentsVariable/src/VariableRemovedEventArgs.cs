using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// EventArgs<see cref="EventArgs"/> class that stores data when a variable is removed from the <see cref="VariablesManager"/> singleton.
    /// </summary>
    /// <remarks>
    /// This data consists of the <see cref="Guid"/> of the variable being removed.
    /// </remarks>
    public class VariableRemovedEventArgs : GuidEventArgs
    {
        /// <summary>
        /// Create a new VariableRemovedEventArgs
        /// </summary>
        /// <param name="id">The GUID of the variable that's been removed.</param>
        public VariableRemovedEventArgs(Guid id)
            : base(id, 16385)
        {
        }
    }
}
