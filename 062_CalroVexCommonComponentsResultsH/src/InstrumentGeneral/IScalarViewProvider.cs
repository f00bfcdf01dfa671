using System;
using System.Collections.ObjectModel;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// This interface handles providing scalar info for the real 
    /// time scalar view and listview.
    /// </summary>
    public interface IScalarViewProvider
    {
        /// <summary>
        /// The data set to be seen in the listview.
        /// </summary>
        ScalarBucket Scalars { get; }

        /// <summary>
        /// A list of scalars that should be visible in the listview by default.
        /// </summary>
        ReadOnlyCollection<Guid> VisibleScalars { get; set; }

        /// <summary>
        /// A list of scalars that are visible by default.
        /// </summary>
        ReadOnlyCollection<Guid> DefaultVisibleScalars { get; }

        /// <summary>
        /// When this is false, VisibleScalars should not be set from the UI.
        /// </summary>
        bool CanChangeSelection { get; }

        /// <summary>
        /// A list of scalars that may be selected to be visible.
        /// </summary>
        ReadOnlyCollection<Guid> AvailableScalars { get; }

        ReadOnlyCollection<AlternativeScalarsDefinition> AlternativeScalars { get; }
    }

}
