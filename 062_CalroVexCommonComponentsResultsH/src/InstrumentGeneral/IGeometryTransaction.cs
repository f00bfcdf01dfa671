/*
 * Disposable holder of a transaction manager and transacted events, so it can scope work in a
 * using block.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryTransaction : IDisposable
    {
        ITransactionManager TransactionManager { get; set; }
        TransactedEventsManager Events { get; }
    }
}
