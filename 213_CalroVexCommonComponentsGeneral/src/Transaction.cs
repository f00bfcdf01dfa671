using System;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// Scopes a transaction on an ITransactionable: the transaction is started when this is
	/// created and ended when it is disposed. Use it like this:
	/// using (Transaction.On(transactionable)) { ... }
	/// </summary>
	public struct Transaction : IDisposable
	{
		private readonly ITransactionable _transactionable;
		private bool _active;

		/// <summary>
		/// Constructor -- starts the transaction.
		/// </summary>
		private Transaction(ITransactionable transactionable)
		{
			CheckParameter.ForNull(transactionable, null);
			_transactionable = transactionable;
			_active = false;
			// Start runs inside the constructor, so the transaction is already open when On
			// returns.
			Start();
		}

		/// <summary>
		/// Starts a transaction on the specified object.
		/// </summary>
		public static Transaction On(ITransactionable transactionable)
		{
			// Transaction is a struct, so a copy made later keeps its own _active flag; disposing
			// one copy does not clear the flag on another, and End could run twice on the target.
			Transaction transaction = new Transaction(transactionable);
			return transaction;
		}

		/// <summary>
		/// Starts the transaction if it is not active yet.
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
		/// Ends the transaction if it is active.
		/// </summary>
		private void End()
		{
			if (_active)
			{
				_transactionable.EndTransaction();
				_active = false;
			}
		}

		/// <summary>
		/// Ends the transaction.
		/// </summary>
		public void Dispose()
		{
			// End checks _active, so disposing the same instance a second time does not call
			// EndTransaction again.
			End();
		}
	}
}
