using System;
using System.Threading;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    public class TransactionManager : ITransactionManager
    {
        /// <summary>
        /// The transaction count.
        /// </summary>
        private int _transactionCount;

        /// <summary>
        /// The raised when the transaction starts.
        /// </summary>
        public event EventHandler<EventArgs> OnStartTransaction;

        /// <summary>
        /// The raised when the transaction ends.
        /// </summary>
        public event EventHandler<EventArgs> OnEndTransaction;

        /// <summary>
        /// Start a transaction with a monitor and a message if the lock fails.
        /// </summary>
        /// <param name="exceptionOnTimeOut">
        /// The exception on time out.
        /// </param>
        /// <param name="milliSeconds">
        /// The milli seconds.
        /// </param>
        /// <returns>
        /// The number of transactions.
        /// </returns>
        /// <exception cref="ApplicationException">
        /// Thrown when the key could not be locked in time.
        /// </exception>
        public int StartTransaction(bool exceptionOnTimeOut, int milliSeconds)
        {
            // The key is held for the whole transaction; each successful start must be matched by
            // one EndTransaction on the same thread.
            if (!Monitor.TryEnter(_key, milliSeconds))
            {
                if (exceptionOnTimeOut)
                {
                    throw new ApplicationException(
                      string.Format(
                        Resources.TransactionManager_StartTransaction_Failed_to_start_transaction___key_locked_for__0__seconds__1_,
                        (milliSeconds / 1000.0), Thread.CurrentThread.ManagedThreadId));
                }
                // -1 signals a timeout only when no exception was requested; the count is
                // unchanged.
                return -1;
            }

            _transactionCount++;

            // Only the outermost start raises OnStartTransaction; nested starts on the holding
            // thread just add to the count.
            if (_transactionCount == 1)
            {
                if (OnStartTransaction != null)
                    OnStartTransaction(this, null);
            }

            return _transactionCount;
        }

        /// <summary>
        /// The start transaction.
        /// </summary>
        /// <returns>
        /// The number of transactions.
        /// </returns>
        public int StartTransaction()
        {
            // Default wait is 500000 ms, about 8.3 minutes, before throwing.
            return StartTransaction(true, 500000);
        }

        /// <summary>
        ///     End a transaction
        /// </summary>
        /// <returns>
        ///     Returns the number of transactions running
        /// </returns>
        public int EndTransaction()
        {
            lock (_key)
            {
                _transactionCount--;
                // This Exit releases the hold taken by StartTransaction; the lock statement's own
                // hold is released when the block ends.
                Monitor.Exit(_key);
                // Only the outermost end raises OnEndTransaction.
                if (_transactionCount == 0)
                {
                    if (OnEndTransaction != null)
                        OnEndTransaction(this, null);
                }
                return _transactionCount;
            }
        }

        /// <summary>
        /// The get key.
        /// </summary>
        public object Key
        {
            get { return _key; }
        }

        /// <summary>
        ///     Get Whether we are in a transaction or not
        /// </summary>
        public bool TransactionActive
        {
            get { return _transactionCount > 0; }
        }

        /// <summary>
        /// A key used sometimes to ensure transactions are completed in order.
        /// </summary>
        private readonly object _key = new object();
    }
}
