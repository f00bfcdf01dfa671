using System;
using System.Collections;
using System.Collections.Generic;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    [Serializable]
    public class BadInstrumentIPException : Exception
    {
        private int _code;

        /// <summary>
        /// Get/set the error code
        /// </summary>
        public int ErrorCode
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BadInstrumentIPException"/> class.
        /// </summary>
        public BadInstrumentIPException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BadInstrumentIPException"/> class.
        /// </summary>
        /// <param name="message">
        /// The exception message.
        /// </param>
        public BadInstrumentIPException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BadInstrumentIPException"/> class.
        /// </summary>
        /// <param name="errorCode">
        /// The error code.
        /// </param>
        /// <param name="message">
        /// The exception message.
        /// </param>
        public BadInstrumentIPException(int errorCode, string message)
            : base(message)
        {
            _code = errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BadInstrumentIPException"/> class.
        /// </summary>
        /// <param name="message">
        /// The exception message.
        /// </param>
        /// <param name="innerException">
        /// The inner exception.
        /// </param>
        public BadInstrumentIPException(string message, Exception innerException)
            : base(message, innerException)
        {
            // With an inner exception the error code is taken from this exception's own HResult,
            // not from the inner one.
            _code = HResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BadInstrumentIPException"/> class.
        /// </summary>
        /// <param name="info">
        /// The info.
        /// </param>
        /// <param name="context">
        /// The context.
        /// </param>
        protected BadInstrumentIPException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            _code = info.GetInt32("ErrorCode");
        }

        /// <summary>
        /// The get object data.
        /// </summary>
        /// <param name="info">
        /// The info.
        /// </param>
        /// <param name="context">
        /// The context.
        /// </param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", _code);
        }
    }

    /// <summary>
    /// Carries who holds the master connection so the caller can report it; the message is the
    /// default one.
    /// </summary>
    public class NonMasterConnectException : Exception
    {
        private readonly string _ipMaster;

        private readonly string _userName;
        private readonly string _computerName;

        public string IPMaster
        {
            get { return _ipMaster; }
        }

        public string UserName
        {
            get { return _userName; }
        }

        public string ComputerName
        {
            get { return _computerName; }
        }

        public NonMasterConnectException(string ipAddrString, string userName, string computerName)
        {
            _ipMaster = ipAddrString;
            _userName = userName;
            _computerName = computerName;
        }
    }

    /// <summary>
    ///     EventArgs for an event that is triggered once.
    /// </summary>
    public class SingleEventArgs : EventArgs
    {
        private readonly int _type;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SingleEventArgs" /> class.
        /// </summary>
        /// <param name="type">The event type.</param>
        public SingleEventArgs(int type)
        {
            _type = type;
        }

        /// <summary>
        ///     Gets the type.
        /// </summary>
        public int Type
        {
            get { return _type; }
        }
    }

    /// <summary>
    ///     EventArgs for an event that can be triggered multiple times.
    /// </summary>
    public class MultipleEventArgs : EventArgs, IEnumerable<SingleEventArgs>
    {
        private List<SingleEventArgs> _events;

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultipleEventArgs" /> class.
        /// </summary>
        public MultipleEventArgs()
        {
            CreateList();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultipleEventArgs" /> class with
        ///     one instance of <see cref="SingleEventArgs" /> added.
        /// </summary>
        /// <param name="thisEvent">The instance of <see cref="SingleEventArgs" /> to add.</param>
        public MultipleEventArgs(SingleEventArgs thisEvent)
        {
            CheckParameter.ForNull(thisEvent, "thisEvent");
            CreateList();
            _events.Add(thisEvent);
        }

        /// <summary>
        ///     Gets the event at the specified index.
        /// </summary>
        /// <param name="index">Index into the list of events.</param>
        /// <returns>The event at the specified index.</returns>
        public SingleEventArgs this[int index]
        {
            get { return _events[index]; }
        }

        /// <summary>
        ///     Gets the number of events in the list.
        /// </summary>
        public int Count
        {
            get { return _events.Count; }
        }

        /// <summary>
        ///     Gets a value indicating whether there are any events in the list.
        /// </summary>
        public bool IsEmpty
        {
            get { return _events.Count == 0; }
        }

        #region IEnumerable<SingleEventArgs> Members

        /// <summary>
        /// Replaces the list instead of clearing it, so a MultipleEventArgs already handed to
        /// listeners keeps its own events.
        /// </summary>
        public void CreateList()
        {
            _events = new List<SingleEventArgs>();
        }

        /// <summary>
        ///     Adds an event to the list of events.
        /// </summary>
        /// <param name="thisEvent">The event to add.</param>
        public void Add(SingleEventArgs thisEvent)
        {
            CheckParameter.ForNull(thisEvent, "thisEvent");
            _events.Add(thisEvent);
        }

        /// <summary>
        ///     Clear the list of events.
        /// </summary>
        public void Clear()
        {
            _events.Clear();
        }

        /// <summary>
        ///     Copy the stored values to another variable.
        /// </summary>
        /// <param name="target">The target variable to copy the values to.</param>
        public void ShallowCopyTo(MultipleEventArgs target)
        {
            // Target is cleared first and then gets the same SingleEventArgs instances, not
            // copies.
            target.Clear();
            foreach (var singleEventArgs in _events)
            {
                target.Add(singleEventArgs);
            }
        }

        /// <summary>
        ///     Get the most recent occurance of the specified event type.
        /// </summary>
        /// <param name="type">The event type.</param>
        /// <returns>The instance of <see cref="SingleEventArgs" /> that is the most recent occurance of the specified event type.</returns>
        public SingleEventArgs GetLastOccurrence(int type)
        {
            SingleEventArgs sea = null;
            // Scans from the end and stops at the first match; returns null when the type never
            // occurred.
            for (var num = _events.Count - 1; (num >= 0) && (sea == null); num--)
            {
                if (this[num].Type == type)
                {
                    sea = this[num];
                }
            }
            return sea;
        }

        /// <summary>
        /// The get enumerator.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        public IEnumerator<SingleEventArgs> GetEnumerator()
        {
            return _events.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    ///     Manages a set of grouped changes to properties, or other values - allows a user to
    ///     create a set of changes and then send all the changes at one time.
    /// </summary>
    public class TransactedEventsManager
    {
        /// <summary>
        ///     A change handler which is notified immediately of every change, whether or not a transaction is active.
        /// </summary>
        public EventHandler<SingleEventArgs> OnChangedUntransacted;

        /// <summary>
        ///     A change handler which is notified when changes occur (only after a transaction is complete)
        /// </summary>
        public EventHandler<MultipleEventArgs> OnChanged;

        private readonly object _owner;

        private readonly MultipleEventArgs _transactionEvents = new MultipleEventArgs();
        private bool _transactionActive;
        private readonly ITransactedEventsMerger _eventMerger;

        /// <summary>
        ///     Gets a value indicating whether a transaction is active.
        /// </summary>
        public bool TransactionActive
        {
            get { return _transactionActive; }
        }

        /// <summary>
        ///     Creates a new Transaction Manager.
        /// </summary>
        /// <param name="owner">So we can pass ourselves into Event Handler</param>
        public TransactedEventsManager(object owner)
        {
            CheckParameter.ForNull(owner, "owner");
            _owner = owner;
        }

        public TransactedEventsManager(object owner, ITransactedEventsMerger eventMerger)
            : this(owner)
        {
            CheckParameter.ForNull(eventMerger, "eventMerger");
            _eventMerger = eventMerger;
        }

        /// <summary>
        ///     Causes all changes to be appended until an EndTransaction() is called.
        ///     Does nothing if a transaction is already in progress.
        /// </summary>
        public void StartTransaction()
        {
            // Not a counter: nested starts collapse, and the first EndTransaction flushes
            // everything.
            _transactionActive = true;
        }

        /// <summary>
        ///     Flushes all changes, and send all events in a single change message.  Can flush
        ///     nothing if there were no events - so the destination's change handler is not called.
        ///     Does nothing if a transaction is not in progress.
        /// </summary>
        public void EndTransaction()
        {
            if (_transactionActive)
            {
                // Cleared before raising OnChanged, so a handler that calls Changed is delivered
                // immediately instead of being queued into the ended transaction.
                _transactionActive = false;
                if (!_transactionEvents.IsEmpty)
                {
                    if (OnChanged != null)
                    {
                        // Listeners get a fresh snapshot and the pending list is replaced before
                        // the call, so the snapshot stays unchanged by later changes.
                        var thoseEvents = new MultipleEventArgs();
                        _transactionEvents.ShallowCopyTo(thoseEvents);
                        _transactionEvents.CreateList();
                        OnChanged(_owner, thoseEvents);
                    }
                    else
                    {
                        // With no listener the queued events are dropped, not kept for a later
                        // transaction.
                        _transactionEvents.CreateList();
                    }
                }
            }
        }

        /// <summary>
        ///     Create a single EventArgs or multiple EventArgs as appropriate.
        /// </summary>
        /// <param name="thisEvent">The event to add.</param>
        public void Changed(SingleEventArgs thisEvent)
        {
            // The untransacted handler always fires first, even while changes are being queued.
            if (OnChangedUntransacted != null)
            {
                OnChangedUntransacted(_owner, thisEvent);
            }
            if (_transactionActive)
            {
                // The merger may absorb the event into an already queued one; if it returns false,
                // or none was given, the event is appended.
                if (_eventMerger == null || !_eventMerger.Merge(_transactionEvents, thisEvent))
                {
                    _transactionEvents.Add(thisEvent);
                }
            }
            else
            {
                if (OnChanged != null)
                {
                    OnChanged(_owner, new MultipleEventArgs(thisEvent));
                }
            }
        }
    }

    public class InvalidChangeTransactionManagerOperationException : InvalidOperationException
    {
        public InvalidChangeTransactionManagerOperationException() : base(Resources.InvalidChangeTransactionManagerOperationException_InvalidChangeTransactionManagerOperationException_Invalid_attempt_to_change_transaction_manager_while_transaction_active_)
        {
        }
    }
}
