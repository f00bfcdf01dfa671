/*
 * Starts and ends transactions, with an optional timeout, and reports whether one is active. It
 * exposes a key and raises events at start and end.
 */
using System;

namespace CalroVex.CommonComponents.General
{
    public interface ITransactionManager
    {
        int StartTransaction();
        int StartTransaction(bool exceptionOnTimeOut, int milliSeconds);
        int EndTransaction();
        bool TransactionActive { get; }
        object Key { get; }

        event EventHandler<EventArgs> OnStartTransaction;
        event EventHandler<EventArgs> OnEndTransaction;
    }
}
