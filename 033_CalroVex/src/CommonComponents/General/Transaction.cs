using System;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Start and end a transaction as if using a transaction - in a safe manner.
    /// </summary>
    public struct Transaction : IDisposable
    {
        /// <summary>
        /// The transactionable.
        /// </summary>
        private readonly ITransactionable _transactionable;

        /// <summary>
        /// The _active.
        /// </summary>
        private bool _active;

        /// <summary>
        /// Initializes a new instance of the Transaction struct by starting a transaction.
        /// </summary>
        /// <param name="transactionable">
        /// The object to start the transaction in
        /// </param>
        private Transaction(ITransactionable transactionable)
        {
            CheckParameter.ForNull(transactionable, "transactionable");

            _transactionable = transactionable;
            // _active starts false so that Start actually begins the transaction.
            _active = false;
            Start();
        }

        /// <summary>
        /// Use in a using block so Dispose ends the transaction even when an exception is thrown.
        /// </summary>
        public static Transaction On(ITransactionable transactionable)
        {
            var t = new Transaction(transactionable);
            return t;
        }

        /// <summary>
        /// Start an active transaction - if previously stopped.
        /// </summary>
        private void Start()
        {
            if (!_active)
            {
                _transactionable.StartTransaction();
                _active = true;
            }
        }

        /// <summary>
        /// End the active transaction - if previously started.
        /// </summary>
        private void End()
        {
            // Being a struct, a copy has its own _active flag; disposing two copies ends the
            // transaction twice.
            if (_active)
            {
                _transactionable.EndTransaction();
                _active = false;
            }
        }

        /// <summary>
        /// Stop the active transaction.
        /// </summary>
        public void Dispose()
        {
            End();
        }
    }
}
