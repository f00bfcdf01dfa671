using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Interface for Geometry Transaction.
    /// </summary>
    public interface IGeometryTransaction : IDisposable
    {
        /// <summary>
        /// Gets / sets transaction manager.
        /// </summary>
        ITransactionManager TransactionManager { get; set; }

        /// <summary>
        /// Transacted events manager.
        /// </summary>
        TransactedEventsManager Events { get; }
    }

}
