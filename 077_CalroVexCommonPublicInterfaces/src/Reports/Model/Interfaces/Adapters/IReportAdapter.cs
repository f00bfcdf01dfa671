using System;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters
{
    /// <summary>
    /// something that is generic for all report adapters, all adapters must
    /// have a view identifier to distinguish multiple views. The TViewID is
    /// stored for a block, and then on refresh, all blocks with a view Id
    /// will retrieve their visible parents.
    /// </summary>
    public interface IReportAdapter {
        /// <summary>
        /// view id, which points to the visual object to which the block is attached
        /// </summary>
        Guid ViewId { get; }
    }
}
