using System;
using System.Xml.Schema;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using Keyword = Immutable2.Keyword;
using VariablesEventCodes = CalroVex.CommonComponents.Variables.VariableEventTypes;

namespace CalroVex.CommonComponents.Variables
{
    ///<summary>
    /// Event that occurs after a variable is added.
    ///</summary>
    public class VariableAddedEventArgs : GuidEventArgs
    {
        ///<summary>
        /// Initializes a new instance of the <see cref="VariableAddedEventArgs"/> class.
        ///</summary>
        public VariableAddedEventArgs(Guid id)
            : base(id, (Int32)VariablesEventCodes.VariableAdded)
        {
        }
    }

    ///<summary>
    /// Event that occurs after a variable is removed.
    ///</summary>
    public class VariableRemovedEventArgs : GuidEventArgs
    {
        ///<summary>
        /// Initializes a new instance of the <see cref="VariableRemovedEventArgs"/> class.
        ///</summary>
        public VariableRemovedEventArgs(Guid id)
            : base(id, (Int32)VariablesEventCodes.VariableRemoved)
        {
        }
    }

    ///<summary>
    /// Event that occurs after a variable is modified.
    ///</summary>
    public class VariableModifiedEventArgs : GuidEventArgs
    {
        ///<summary>
        /// Initializes a new instance of the <see cref="VariableModifiedEventArgs"/> class.
        ///</summary>
        /// <param name="id">The id of the variable that has been modified.</param>
        /// <param name="newId">The id of the new variable.</param>
        /// <param name="partsModified">The parts of the variable that have been modified.</param>
        public VariableModifiedEventArgs(Guid id, Guid newId, VariableModifiedParts partsModified)
            : base(id, (Int32)VariablesEventCodes.VariableModified)
        {
            // NewId carries the id the variable has after the change; it can differ from the id
            // given to the base class.
            PartsModified = partsModified;
            NewId = newId;
        }

        ///<summary>
        /// Gets the parts of the variable that have been modified.
        ///</summary>
        public VariableModifiedParts PartsModified { get; private set; }

        /// <summary>
        /// Gets the id of the new variable.
        /// </summary>
        public Guid NewId { get; private set; }
    }
}
