using System;
using System.Threading;

using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// Implements a critical section that can be used to serialize access to a resource between threads.
	/// </summary>
	public class TransactionManager : ITransactionManager
	{
		#region Overridden Methods

		public TransactionManager()
		{
		}

		#endregion

        #region Events
        /// <summary>
        /// Fired when transaction count transitions from 0 to 1
        /// </summary>
        public event EventHandler<EventArgs> OnStartTransaction;
        /// <summary>
        /// Fired when transaction count transitions from 1 to 0
        /// </summary>
        public event EventHandler<EventArgs> OnEndTransaction;
        #endregion

        #region Public Methods

		/// <summary>
		/// Obtains the resource represented by the associated object, waiting at most milliSeconds. On timeout either throws
		/// or returns -1, depending on exceptionOnTimeOut.
		/// </summary>
		public int StartTransaction(bool exceptionOnTimeOut, int milliSeconds)
		{
			//if this returns false, you did not obtain the lock.
			if (!Monitor.TryEnter(_key, milliSeconds))
			{
				if (exceptionOnTimeOut)
				{
					// The message shows the wait in seconds, for example 500000 ms shown as 500.
					throw new ApplicationException(
						string.Format(Resources.TransactionManager_StartTransaction_Failed_to_start_transaction___key_locked_for__0__seconds__1_,
						(milliSeconds / 1000.0), Thread.CurrentThread.ManagedThreadId));
				}
				else
				{
					return -1;
				}
			}
			// Monitor is reentrant, so the same thread can start again; every start raises the
			// count and needs its own EndTransaction.
			_transactionCount++;

            // fire event when transaction count transitions to 1
            if (_transactionCount == 1)
            {
                // OnStartTransaction runs while the caller still holds the lock.
                if (OnStartTransaction != null) OnStartTransaction(this, null);
            }

			return _transactionCount;
		}

		/// <summary>
		/// Obtains the resource represented by the associated object. Throws if the lock cannot be obtained in a reasonable period of time (500 seconds). Infrastructure classes tend to use this version since offering a timeout parameter to high level clients would be unproductive and unreasonable.
		/// </summary>
		public int StartTransaction()
		{
			return StartTransaction(true, 500000);
		}

		/// <summary>
		/// At the end of the lock, release the resource.
		/// </summary>
		public int EndTransaction()
		{
			// This lock adds one more hold that is released at the end of the block. Monitor.Exit
			// then releases the hold taken by StartTransaction. A thread that never started a
			// transaction therefore still ends up decrementing the count.
			lock (_key)
			{
				//decrement the count and release the lock.
				_transactionCount--;
				Monitor.Exit(_key);

                // fire event when transaction count transitions to 0
                if (_transactionCount == 0)
                {
                    // OnEndTransaction runs inside the lock block, so other threads stay blocked
                    // until the handlers return.
                    if (OnEndTransaction != null) OnEndTransaction(this, null);
                }

                return _transactionCount;
			}
		}

        /// <summary>
        /// Returns the object on which the transaction manager is locked
        /// </summary>
        public object Key
        {
            get { return _key; }
        }

		/// <summary>
		/// When true, a transaction is in progress (the lock() is in effect).
		/// </summary>
		public bool TransactionActive
		{
			get { return _transactionCount > 0; }
		}
		#endregion

		#region Private Fields
		/// <summary>The object to use when locking.</summary>
		private readonly object _key = new object();

		private int _transactionCount;
		#endregion
	}


}
