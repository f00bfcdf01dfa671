/*
 * Keeps an ordered list of results log entries under a lock and raises an item-added event for
 * each entry accepted while not suspended. It also deep-copies and serializes that list. Every
 * AddRecord overload builds a ResultsLogItem and funnels into AddRecord(IResultsLogItem), the one
 * place where entries are stored and events raised. The transaction manager drives event batching
 * by forwarding its start and end notifications to the events manager, and it also supplies the
 * lock object, so assigning a manager changes which lock all members use. Writing emits each entry
 * as its own entity linked back to the log with its position, and reading rebuilds the list
 * through AddRecord.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.Properties;

namespace CalroVex.CommonComponents.ResultsHandler.ResultsLog
{
    public class ResultsLog : IResultsLog,ITransactionable,
        IEnumerable<IResultsLogItem>, IEnumerable, IDeepCopyableFrom, IWritable, ILegacyFormatReadable, IVersionable, IDisposable
    {
        /// <summary>
        /// The events manager is created before TransactionManager is assigned because the setter
        /// reads _events to align its transaction state.
        /// </summary>
        public ResultsLog()
        {
            _events = new TransactedEventsManager(this, new ResultsMatrixTransactedEventsMerger());
            TransactionManager = new TransactionManager();
        }

        /// <summary>
        /// Starts with a default manager and an empty list, then deep-copies the source's entries
        /// through CopyFrom; the source's transaction manager and suspend count are not carried
        /// over.
        /// </summary>
        public ResultsLog(ResultsLog source)
            : this()
        {
            CopyFrom(source);
        }

        // when suspend count is non-zero all add record events are ignored
        private int SuspendCount { get; set; } 

        private readonly TransactedEventsManager _events;
        private ITransactionManager _transactionManager;

        /// <summary>
        /// Lock object for every locked member; the constructor's TransactionManager assignment
        /// replaces it with the manager's Key, so in practice the log locks on whatever the manager
        /// exposes.
        /// </summary>
        private object _key = new object();

        #region IResultsLog Members
        
        /// <summary>
        /// Entries in insertion order; CopyFrom and FastReadContent replace the list instance
        /// rather than clearing it, so an enumerator obtained earlier keeps walking the old list.
        /// </summary>
        private List<ResultsLogItem> _items = new List<ResultsLogItem>();

        public int Count
        {
            // Read without taking the lock, so a concurrent AddRecord can change the count between
            // reading Count and calling the indexer.
            get { return _items.Count; }
        }

        public IResultsLogItem this[int index]
        {
            get
            {
                lock (_key)
                {
                    // An index outside 0..Count-1 makes List<T> throw ArgumentOutOfRangeException.
                    return _items[index];
                }
            }
        }

        public void AddRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName,
                              string userID, DateTime time)
        {
            lock (_key)
            {
                // AddRecord(IResultsLogItem) takes the same lock again; Monitor locks are
                // re-entrant on one thread, so nesting them does not deadlock.
                AddRecord(new ResultsLogItem(itemType, messageCode, message, time, stepName, userID));
            }
        }

        public void AddRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName,
                              string userID, DateTime time, string additionalData)
        {
            lock (_key)
            {
                AddRecord(new ResultsLogItem(itemType, messageCode, message, time, stepName, userID, additionalData));
            }
        }

        public void AddRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName, 
                              string userID, DateTime time, string additionalData, string analysisId)
        {
            lock (_key)
            {
                AddRecord(new ResultsLogItem(itemType, messageCode, message, time, stepName, userID, additionalData, analysisId));
            }
        }

        public void AddRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName,
                              string userID)
        {
            lock (_key)
            {
                AddRecord(new ResultsLogItem(itemType, messageCode, message, stepName, userID));
            }
        }

        public void AddRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName, 
                              string userID, string additionalData)
        {
            lock (_key)
            {
                AddRecord(new ResultsLogItem(itemType, messageCode, message, stepName, userID, additionalData));
            }
        }

        public void AddRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName, 
                              string userID, string additionalData, string analysisId)
        {
            lock (_key)
            {
                AddRecord(new ResultsLogItem(itemType, messageCode, message, stepName, userID, additionalData, analysisId));
            }
        }

        /// <summary>
        /// Only concrete ResultsLogItem instances are accepted: any other IResultsLogItem
        /// implementation turns into null through the as cast and is caught by the null check. The
        /// item is stored by reference.
        /// </summary>
        public void AddRecord(IResultsLogItem item)
        {
            ResultsLogItem logItem = item as ResultsLogItem;
            CheckParameter.ForNull(logItem, null);

            lock (_key)
            {
                // While suspended, the entry is discarded and not queued, and no event is raised;
                // it does not reappear after Resume.
                if (SuspendCount == 0)
                {
                    _items.Add(logItem);
                    // Raised inside the lock after the entry is already in the list, so a handler
                    // reading the log sees it.
                    OnItemAdded(logItem);
                }
            }
        }

        public TransactedEventsManager Events
        {
            get { return _events; }
        }

        /// <summary>
        /// Suspensions nest: two Suspend calls need two Resume calls before records are stored
        /// again.
        /// </summary>
        public void Suspend()
        {
            lock (_key)
            {
                SuspendCount++;
            }
        }

        public void Resume()
        {
            lock (_key)
            {
                // Prevents the count from going negative, so an extra Resume does nothing.
                if (SuspendCount > 0)
                {
                    SuspendCount--;
                }
            }
        }

        private bool _suppressComment = false;
        public bool SuppressComment
        {
            get { return _suppressComment; }
            set { _suppressComment = value; }
        }

        private void OnItemAdded(IResultsLogItem item)
        {
            // Handed to the transacted events manager, whose transaction state the
            // TransactionManager setter and the handlers below keep in step with the manager's.
            _events.Changed(new ResultsLogItemAddedEventArgs(item));
        }

        public void Clear()
        {
            lock (_key)
            {
                // Removes all entries without raising any event and regardless of SuspendCount.
                _items.Clear();
            }
        }

        #endregion

        public override string ToString()
        {
            return string.Format(ExceptionResources.ResultsLog_ToString_Results_log_with__0__items_, Count);
        }

        #region IDeepCopyableFrom Members

        /// <summary>
        /// Holds this log's lock and copies inside a Transaction.On scope on the source. Each entry
        /// is duplicated with the ResultsLogItem copy constructor, so the two logs share no items.
        /// No item-added events are raised and SuspendCount is ignored.
        /// </summary>
        public void CopyFrom(object o)
        {
            lock (_key)
            {
                CheckParameter.ForNull(o, null);

                ResultsLog source = o as ResultsLog;

                CheckParameter.ForAsFailure(source, null);

                using (Transaction.On(source))
                {
                    _items = new List<ResultsLogItem>();

                    for (int index = 0; index < source.Count; index++)
                    {
                        _items.Add(new ResultsLogItem(source[index]));
                    }
                }
            }
        }

        #endregion

        #region IFastSerializable Members

        public short ObjectTypeId
        {
            get { return 8673; }
        }

        public byte Version
        {
            get { return 1; }
        }

        /// <summary>
        /// Functions.WriteObject receives the ObjectTypeId and Version constants and calls back
        /// into FastWriteContent for the body, all while the lock is held.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (_key)
            {
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version,
                                             FastWriteContent);
            }
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (_key)
            {
                // The helper gets the same type id and version and calls back into FastReadContent
                // for the body.
                FastSerializationReadHelper helper = new FastSerializationReadHelper(
                    ObjectTypeId, Version, FastReadContent);

                bool returnResult = helper.Read(reader, log, this);

                return returnResult;
            }
        }

        public void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Count is captured once so the legacy count prefix and the loop agree.
            int itemCount = Count;

            // The count is written only for the legacy format; FastReadContent reads it back with
            // ReadInt32.
            writer.WriteLegacyFormatOnly(itemCount);

            for (int index = 0; index < itemCount; index++)
            {
                // Each entry is written as its own entity; .Value requires that Write returned an
                // id.
                EntityId? itemCompositeEntityId = _items[index].Write(writer, context);
                //
                // Write the item's position in the parent so we can recreate order when reading.
                writer.WriteField(itemCompositeEntityId.Value, Fields.PositionInParent, index, TargetFormatFlags.EavFormat);
                
                // Write a reference from the parent collection to the item itself.
                writer.WriteField(entityId, Fields.ResultsLogItem, itemCompositeEntityId);
            }
        }

        public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool result = true;

            // Example: a stored count of 3 reads three items; if the second fails, the first and
            // third are still added and the method returns false.
            int numItems = reader.ReadInt32();
            // The old list is replaced, not merged, and entries are re-added through AddRecord, so
            // each one raises an item-added event and is subject to SuspendCount.
            _items = new List<ResultsLogItem>();

            //
            // CommentId suppression required as the localization comments are already written in the enum file.
            bool suppressComment = this.SuppressComment;
            // The caller's SuppressComment value is saved above and restored after the loop.
            this.SuppressComment = true;
            for (int itemIndex = 0; itemIndex < numItems; itemIndex++)
            {
                //
                // Always create new ResultsLogItem to getting the nested version right for each item we read
                ResultsLogItem item = new ResultsLogItem();
                if (item.Read(reader, log, o))
                {
                    AddRecord(item);
                }

                else
                {
                    // A failed item does not stop the loop; reading continues with the next one
                    // and the result only records that something failed.
                    result = false;
                }
            }
            this.SuppressComment = suppressComment;

            return result;
        }

        #endregion

        #region ITransactionable Members

        public int StartTransaction()
        {
            // Only delegates to the current manager; _events is moved only by the manager's start
            // and end notifications through the handlers below.
            return _transactionManager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }

        public int EndTransaction()
        {
            return _transactionManager.EndTransaction();
        }

        public ITransactionManager TransactionManager
        {
            get
            {
                lock (_key)
                {
                    return _transactionManager;
                }
            }
            set
            {
                lock (_key)
                {
                    // Runs when the manager changes or none is set yet, which covers the
                    // constructor's first assignment; assigning the same manager again does
                    // nothing.
                    if (_transactionManager != value || _transactionManager == null)
                    {
                        // Unhooks the old manager so it no longer drives this log's events.
                        if (_transactionManager != null)
                        {
                            _transactionManager.OnStartTransaction -= OnStartTransaction;
                            _transactionManager.OnEndTransaction -= OnEndTransaction;
                        }

                        // A null value is replaced with a fresh TransactionManager, so the field
                        // is non-null after any assignment.
                        _transactionManager = value ?? new TransactionManager();

                        // The rest of this block still holds the previous lock object; later calls
                        // lock on the new manager's Key, sharing it with anything else that locks
                        // that key.
                        _key = _transactionManager.Key;

                        // Brings _events into the new manager's state: it starts an events
                        // transaction if the manager is mid-transaction and ends an open one if
                        // the manager is idle, keeping start and end paired.
                        if (_transactionManager.TransactionActive && !_events.TransactionActive)
                        {
                            _events.StartTransaction();
                        }
                        else if (!_transactionManager.TransactionActive && _events.TransactionActive)
                        {
                            _events.EndTransaction();
                        }

                        _transactionManager.OnStartTransaction += OnStartTransaction;
                        _transactionManager.OnEndTransaction += OnEndTransaction;
                    }
                }
            }
        }

        private void OnStartTransaction(object sender, EventArgs args)
        {
            _events.StartTransaction();
        }

        private void OnEndTransaction(object sender, EventArgs args)
        {
            _events.EndTransaction();
        }
        #endregion

        private bool _alreadyDisposed = false;

        #region IDisposable Members

        /// <summary>
        /// Only unhooks the transaction manager's notifications; entries and the events manager are
        /// left as they are.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Dispose pattern

        public void Dispose(bool isDisposing)
        {
            // A second call returns at once; Dispose(false) only sets the flag.
            if (_alreadyDisposed)
                return;

            if (isDisposing)
            {
                if (_transactionManager != null)
                {
                    _transactionManager.OnStartTransaction -= OnStartTransaction;
                    _transactionManager.OnEndTransaction -= OnEndTransaction;
                }
            }

            _alreadyDisposed = true;
        }

        #endregion
        #region IEnumerable<IResultsLogItem> Members 

        /// <summary>
        /// Returns the List&lt;T&gt; enumerator without locking; adding an entry during enumeration
        /// makes the next MoveNext throw InvalidOperationException.
        /// </summary>
        public IEnumerator<IResultsLogItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
