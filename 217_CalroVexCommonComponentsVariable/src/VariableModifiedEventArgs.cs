using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// EventArgs<see cref="EventArgs"/> class that stores data when a variable in the <see cref="VariablesManager"/> singleton is modified.
    /// </summary>
    /// <remarks>
    /// This data consists of the <see cref="Guid"/> of the variable being modified, the <see cref="Guid"/> of its replacement, and a 
    /// <see cref="VariableModifiedParts"/> value that describes which parts of the variable have changed.
    /// </remarks>
    public class VariableModifiedEventArgs : GuidEventArgs
    {
        /// <summary>
        /// Create a new VariableModifiedEventArgs
        /// </summary>
        /// <param name="id">The GUID of the variable that's been modified.</param>
        /// <param name="newId">The GUID of the variable with its new settings applied.</param>
        /// <param name="partsModified">A value that identifies the part of the variable that has been modified.</param>
        public VariableModifiedEventArgs(Guid id, Guid newId, VariableModifiedParts partsModified)
            : base(id, 16386)
        {
            // The event id 16386 here follows on from Added (16384) and Removed (16385), so these
            // three codes must stay distinct.
            PartsModified = partsModified;
            NewId = newId;
        }

        /// <summary>
        /// Gets a value that identifies which parts of the variable have been modified.
        /// </summary>
        public VariableModifiedParts PartsModified
        {
            get; private set;
        }

        /// <summary>
        /// Gets the new GUID of the variable that replaced the existing one.
        /// </summary>
        public Guid NewId
        {
            get; private set;
        }
    }
}
