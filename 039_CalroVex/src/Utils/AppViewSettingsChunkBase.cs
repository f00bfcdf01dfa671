using System;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Utils
{
    /// <summary>
    /// Base of one chunk (data, data procedure or presentation) of a view's settings: the link to
    /// the settings that own it, their transaction manager and lock, and the events raised when
    /// the chunk changes (queued while a transaction is active). Derived chunks write and read
    /// their own record.
    /// </summary>
    public abstract class AppViewSettingsChunkBase : IAppViewSettingsChunk
    {
        private readonly TransactedEventsManager _events;
        private ITransactionManager _transactionManager;
        private object _key = new object();
        private IAppViewSettings _viewSettings;
        private bool _disposed;
        private readonly System.Collections.Generic.List<AppViewSettingsChunkBase> _subObjects = new System.Collections.Generic.List<AppViewSettingsChunkBase>();

        protected AppViewSettingsChunkBase()
        {
            _events = new TransactedEventsManager(this);
            TransactionManager = null;
        }

        /// <summary>
        /// The lock of this chunk; it is the transaction manager's key, so the chunk shares the
        /// lock of the settings (and document) it belongs to.
        /// </summary>
        protected object Key
        {
            get { return _key; }
        }

        public TransactedEventsManager Events
        {
            get { return _events; }
        }

        public IAppViewSettings ViewSettings
        {
            get { lock (Key) { return _viewSettings; } }
            set { lock (Key) { _viewSettings = value; } }
        }

        /// <summary>
        /// The manager of the transactions this chunk takes part in; null gives the chunk a
        /// manager of its own.
        /// </summary>
        public ITransactionManager TransactionManager
        {
            get
            {
                lock (Key)
                {
                    return _transactionManager;
                }
            }
            set
            {
                lock (Key)
                {
                    if (_transactionManager != null)
                    {
                        _transactionManager.OnStartTransaction -= OnStartTransaction;
                        _transactionManager.OnEndTransaction -= OnEndTransaction;
                    }

                    _transactionManager = value ?? new TransactionManager();
                    _key = _transactionManager.Key;

                    // An adopted manager may already be in a transaction.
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

                    foreach (AppViewSettingsChunkBase subObject in _subObjects)
                    {
                        subObject.TransactionManager = _transactionManager;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a chunk that belongs to this one: it takes part in this chunk's transactions.
        /// </summary>
        protected void AddSubObject(AppViewSettingsChunkBase subObject)
        {
            lock (Key)
            {
                _subObjects.Add(subObject);
                subObject.TransactionManager = _transactionManager;
            }
        }

        /// <summary>
        /// Forgets the chunks added with AddSubObject.
        /// </summary>
        protected void ClearSubObjects()
        {
            lock (Key)
            {
                _subObjects.Clear();
            }
        }

        public int StartTransaction()
        {
            return TransactionManager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeOut, int milliSeconds)
        {
            return TransactionManager.StartTransaction(exceptionOnTimeOut, milliSeconds);
        }

        public int EndTransaction()
        {
            return TransactionManager.EndTransaction();
        }

        private void OnStartTransaction(object sender, EventArgs e)
        {
            _events.StartTransaction();
        }

        private void OnEndTransaction(object sender, EventArgs e)
        {
            _events.EndTransaction();
        }

        public abstract EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null);

        public abstract bool Read(BinaryReader reader, IFastSerializationLog log, object o);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Lets go of the owning settings and the transaction manager.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _viewSettings = null;
                if (_transactionManager != null)
                {
                    _transactionManager.OnStartTransaction -= OnStartTransaction;
                    _transactionManager.OnEndTransaction -= OnEndTransaction;
                }
            }

            _disposed = true;
        }
    }
}
