using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;

namespace CalroVex.Utils
{
    /// <summary>
    /// IAppViewSettingsChunk is the interface for an object that can serve as the data procedure, data (only), or presentation chunk of an IAppViewSettings
    /// IAppViewSettings object.  A generic encapsulation of a Sgl/Settings object hierarchy to support the API required by the generic
    /// AppViewSettings sgl object.  The large base sgl object where everyone puts stuff was the big goal behind both this interface
    /// and the AppViewSettings one.
    /// </summary>
    public interface IAppViewSettingsChunk : IWritable, ILegacyFormatReadable, ITransactionable, System.IDisposable
    {
        /// <summary>
        /// Gets/Sets the transaction manager used by an object.  Enabling and disabling notifications and transactions must go 
        /// through transactioning.
        /// </summary>
        ITransactionManager TransactionManager { get; set; }

        /// <summary>
        /// Events container where native events can be managed.
        /// </summary>
        TransactedEventsManager Events { get; }

        /// <summary>
        /// Gets the view settings that own this view.
        /// </summary>
        IAppViewSettings ViewSettings
        {
            // Link back to the settings that own this chunk. It has a setter, so a chunk can be
            // attached to its owner after it is built.
            get;
            set;
        }
    }
}
