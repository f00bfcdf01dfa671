using System;
using System.Collections;
using System.Collections.Generic;

using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// A container for multiple events that happened in a given transaction.
	/// </summary>
	public class MultipleEventArgs : EventArgs, IEnumerable
	{
		private List<SingleEventArgs> _events;

		/// <summary>
		/// The indexer.
		/// </summary>
		public SingleEventArgs this[int index]
		{
			get { return _events[index]; }
		}

		/// <summary>
		/// Returns the number of events in this container.
		/// </summary>
		public int Count
		{
			get { return _events.Count; }
		}

		/// <summary>
		/// True if the container is empty, false otherwise.
		/// </summary>
		public bool IsEmpty
		{
			get { return (_events.Count == 0); }
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public MultipleEventArgs()
		{
			CreateList();
		}

		/// <summary>
		/// Standard constructor
		/// </summary>
		public MultipleEventArgs(SingleEventArgs thisEvent)
		{
			CheckParameter.ForNull(thisEvent, null);
			CreateList();
			_events.Add(thisEvent);
		}

		/// <summary>
		/// Creates the backing list.
		/// </summary>
		public void CreateList()
		{
			_events = new List<SingleEventArgs>();
		}

		/// <summary>
		/// Delegates to the internal list.
		/// </summary>
		public void Add(SingleEventArgs thisEvent)
		{
			CheckParameter.ForNull(thisEvent, null);
			_events.Add(thisEvent);
		}

		/// <summary>
		/// Clears the container.
		/// </summary>
		public void Clear()
		{
			_events.Clear();
		}

		/// <summary>
		/// Shallow copies this to target.
		/// </summary>
		public void ShallowCopyTo(MultipleEventArgs target)
		{
			target.Clear();
			foreach (SingleEventArgs thisEvent in _events)
				target.Add(thisEvent);
		}

		/// <summary>
		/// Returns the last occurrence of an event of the specified type.
		/// Returns null if no event of the specified type exists.
		/// </summary>
		public SingleEventArgs GetLastOccurrence(int type)
		{
			SingleEventArgs retVal = null;
			// The loop stops at the first match scanning backwards, so only the most recently
			// added event of that type is returned.
			for (int index = _events.Count-1; index >= 0 && retVal == null; index--)
				if (this[index].Type == type)
					retVal = this[index];
			return retVal;
		}


		/// <summary>
		/// Delegates to the internal array.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _events.GetEnumerator();
		}
	}

	/// <summary>
	/// A manager of transactions and events that occur during those transactions.
	/// </summary>
	public class TransactedEventsManager
	{
		/// <summary>
		/// Just what it sounds like.
		/// </summary>
		private readonly object _owner;

		/// <summary>
		/// A conduit for event changes that can exist outside of transactions.
		/// </summary>
		public EventHandler<SingleEventArgs> OnChangedUntransacted;

		/// <summary>
		/// Fires when a transaction ends.  If there were no changes within the transaction,
		/// the event fires anyway, but with an empty set of arguments.
		/// </summary>
		public EventHandler<MultipleEventArgs> OnChanged;

		/// <summary>
		/// True when a transaction is currently open and we are receiving events that might
		/// needreforwarding at the end of the transaction.  False when there is not an open
		/// transaction or when OnChanged is being processed.
		/// </summary>
		private bool _transactionActive;

		/// <summary>
		/// Optional merger that may fold an incoming event into the events already collected.
		/// </summary>
		private readonly ITransactedEventsMerger _eventMerger;

		/// <summary>
		/// When true, a transaction is open.
		/// </summary>
		public bool TransactionActive
		{
			get { return _transactionActive; }
		}

		/// <summary>
		/// The container holding the events received in the current transaction.
		/// </summary>
		private readonly MultipleEventArgs _transactionEvents = new MultipleEventArgs();

		/// <summary>
		/// minimal constructor.
		/// </summary>
		public TransactedEventsManager(object owner)
		{
			CheckParameter.ForNull(owner, null);
			_owner = owner;
		}

		/// <summary>
		/// Problem constructor
		/// </summary>
		public TransactedEventsManager(object owner, ITransactedEventsMerger eventMerger) : this(owner)
		{
			CheckParameter.ForNull(eventMerger, null);
			_eventMerger = eventMerger;
		}

		/// <summary>
		/// Opens or reopens a transaction.
		/// </summary>
		public void StartTransaction()
		{
			// There is no nesting count: several starts are closed by a single EndTransaction.
			_transactionActive = true;
		}

		/// <summary>
		/// Manages transactions.  When OnChanged is null and transaction active
		/// is true, the lastes events are saved. When all transactions are closed, the backlog
		/// of events is vented (setting OnChanged to null will cause any outstanding 
		/// pending changes to be discarded.
		/// </summary>
		public void EndTransaction()
		{
			if (_transactionActive)
			{
				// The flag is cleared before OnChanged runs, so events raised by handlers are
				// delivered immediately instead of being added to the batch being sent.
				_transactionActive = false;

				if (!_transactionEvents.IsEmpty)
				{
					if (OnChanged != null)
					{
						// The batch goes out in a fresh container, so handlers never see the
						// internal list while it is being reset.
						MultipleEventArgs transactionEvents = new MultipleEventArgs();

						_transactionEvents.ShallowCopyTo(transactionEvents);
						// CreateList replaces the list instead of clearing it, so the copy already
						// handed out stays intact.
						_transactionEvents.CreateList();

						OnChanged(_owner, transactionEvents);
					}
					else
					{
						// With no OnChanged subscriber, the collected events are dropped and not
						// kept for a later transaction.
						_transactionEvents.CreateList();
					}
				}
			}
		}

		/// <summary>
		/// When this is called by an object, the event is captured.  When there
		/// is a pending transaction, event will be delivered when the current
		/// transaction(s) are closed.  When there is not an open transaction, the
		/// event is forwarded immediately.
		/// </summary>
		public void Changed(SingleEventArgs thisEvent)
		{
			// Untransacted listeners are told about every change at once, whether or not a
			// transaction is open.
			if (OnChangedUntransacted != null)
			{
				OnChangedUntransacted(_owner, thisEvent);
			}

			if (_transactionActive)
			{
				// If the merger folds the event into an earlier one, the event is not added
				// separately.
				if (_eventMerger == null || !_eventMerger.Merge(_transactionEvents, thisEvent))
				{
					_transactionEvents.Add(thisEvent);
				}
			}
			else
			{
				if (OnChanged != null)
					OnChanged(_owner, new MultipleEventArgs(thisEvent));
			}

		}

	}

	/// <summary>
	/// An exception thrown when a transaction managor key is switched while 
	/// transactions are in process.
	/// </summary>
	public class InvalidChangeTransactionManagerOperationException : InvalidOperationException
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public InvalidChangeTransactionManagerOperationException()
			: base(Resources.InvalidChangeTransactionManagerOperationException_InvalidChangeTransactionManagerOperationException_Invalid_attempt_to_change_transaction_manager_while_transaction_active_)
		{

		}

	}
}
