using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Utils
{
    /// <summary>
    /// Base of the settings of a view. The settings outlive the physical view (the tab) and are
    /// what a document keeps and saves: a view type, an id, the three setting chunks (data, data
    /// procedure and presentation, each optional) and the link to the view showing them. Derived
    /// settings assign their chunks, connect and disconnect their view, and write and read
    /// their own record; the variable and zone adjustments do nothing unless overridden.
    /// </summary>
    public class AppViewSettingsBase : IAppViewSettings, IAppViewSettingsState
    {
        /// <summary>
        /// The write context handed to each view's settings when a document is saved: how much
        /// to save, and the ids (zones, analyses) to leave out of the save.
        /// </summary>
        public class AppViewSave
        {
            public AppViewSave(AppViewSettingsSave settings, IEnumerable<Guid> idsToIgnore = null)
            {
                Settings = settings;
                IdsToIgnore = idsToIgnore;
            }

            public AppViewSettingsSave Settings { get; private set; }

            /// <summary>
            /// Null when nothing is left out.
            /// </summary>
            public IEnumerable<Guid> IdsToIgnore { get; private set; }
        }

        private readonly int _type;
        private readonly Guid _id = Guid.NewGuid();
        private readonly TransactedEventsManager _events;
        private ITransactionManager _transactionManager;
        private object _key = new object();
        private bool _dirty;
        private bool _disposed;
        private IAppView _physicalView;
        private IAppViewSettingsChunk _dataSettings;
        private IAppViewSettingsChunk _dataProcedureSettings;
        private IAppViewSettingsChunk _presentationSettings;

        /// <param name="type">The view type (an AppViewType value) these settings are for.</param>
        public AppViewSettingsBase(int type)
        {
            _type = type;
            // The events must exist before the transaction manager is set, since setting it
            // brings the events in step with the manager.
            _events = new TransactedEventsManager(this);
            TransactionManager = null;
        }

        /// <summary>
        /// The lock of these settings; it is the transaction manager's key, so the settings and
        /// their document share one lock.
        /// </summary>
        protected object Key
        {
            get { return _key; }
        }

        public int Type
        {
            get { return _type; }
        }

        public Guid Id
        {
            get { return _id; }
        }

        #region Physical view

        public bool HasPhysicalView
        {
            get { return PhysicalView != null; }
        }

        public IAppView PhysicalView
        {
            get
            {
                lock (Key)
                {
                    return _physicalView;
                }
            }
            set
            {
                lock (Key)
                {
                    _physicalView = value;
                }
            }
        }

        /// <summary>
        /// Copies the state of the view, when there is one, into these settings.
        /// </summary>
        public void RefreshFromView()
        {
            IAppView view = PhysicalView;
            if (view != null)
            {
                view.RefreshSettings();
            }
        }

        /// <summary>
        /// Updates the view, when there is one, from these settings.
        /// </summary>
        public void RefreshView()
        {
            IAppView view = PhysicalView;
            if (view != null)
            {
                view.RefreshFromSettings();
            }
        }

        public void RefreshView(AppViewSettingsChunkType type)
        {
            IAppView view = PhysicalView;
            if (view != null)
            {
                view.RefreshFromSettings(type);
            }
        }

        #endregion

        #region Chunks

        public bool HasDataSettings
        {
            get { return DataSettings != null; }
        }

        public IAppViewSettingsChunk DataSettings
        {
            get { return _dataSettings; }
            protected set { _dataSettings = Attach(value); }
        }

        public bool HasDataProcedureSettings
        {
            get { return DataProcedureSettings != null; }
        }

        public IAppViewSettingsChunk DataProcedureSettings
        {
            get { return _dataProcedureSettings; }
            protected set { _dataProcedureSettings = Attach(value); }
        }

        public bool HasPresentationSettings
        {
            get { return PresentationSettings != null; }
        }

        public IAppViewSettingsChunk PresentationSettings
        {
            get { return _presentationSettings; }
            protected set { _presentationSettings = Attach(value); }
        }

        /// <summary>
        /// Derived settings put their default presentation settings in place.
        /// </summary>
        public virtual void SetPresentationSettingsToDefault()
        {
        }

        public void ClearPresentationSettings()
        {
            PresentationSettings = null;
        }

        private IAppViewSettingsChunk Attach(IAppViewSettingsChunk chunk)
        {
            if (chunk != null)
            {
                chunk.ViewSettings = this;
                chunk.TransactionManager = _transactionManager;
            }
            return chunk;
        }

        #endregion

        #region State

        public bool IsRunning { get; set; }

        public bool IsTemporary { get; set; }

        public Guid AssociatedViewId { get; set; }

        public int AssociatedViewOffset { get; set; }

        public bool Dirty
        {
            get { return _dirty; }
            set
            {
                if (_dirty != value)
                {
                    _dirty = value;
                    EventHandler<EventArgs> handler = DirtyStateChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public event EventHandler<EventArgs> DirtyStateChanged;

        #endregion

        #region Variables and zones

        public virtual void ReplaceVariable(Guid oldVariableId, Guid newVariableId)
        {
        }

        public virtual void RemoveVariable(Guid variableId)
        {
        }

        public virtual void RemoveVariables(List<Guid> variableIds)
        {
        }

        public virtual bool UsingVariable(Guid variableId)
        {
            return false;
        }

        public virtual bool HandlesResultsZones
        {
            get { return false; }
        }

        public virtual void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds, bool refreshPhysicalView = true)
        {
        }

        public virtual void AdjustFileIds(List<Guid> oldFileIds, List<Guid> newFileIds)
        {
        }

        #endregion

        #region Transactions and events

        public TransactedEventsManager Events
        {
            get { return _events; }
        }

        /// <summary>
        /// The manager of the transactions these settings take part in; null gives the settings
        /// a manager of their own. The chunks share it.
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

                    foreach (IAppViewSettingsChunk chunk in new[] { _dataSettings, _dataProcedureSettings, _presentationSettings })
                    {
                        if (chunk != null)
                        {
                            chunk.TransactionManager = _transactionManager;
                        }
                    }
                }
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

        #endregion

        #region Writing and reading

        /// <summary>
        /// Settings that keep nothing in the document file write no record (null).
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return null;
        }

        /// <summary>
        /// Settings that keep nothing in the document file have no record to read.
        /// </summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return false;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the chunks and lets go of the view and the transaction manager.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                foreach (IAppViewSettingsChunk chunk in new[] { _dataSettings, _dataProcedureSettings, _presentationSettings })
                {
                    if (chunk != null)
                    {
                        chunk.Dispose();
                    }
                }
                _dataSettings = null;
                _dataProcedureSettings = null;
                _presentationSettings = null;
                _physicalView = null;

                if (_transactionManager != null)
                {
                    _transactionManager.OnStartTransaction -= OnStartTransaction;
                    _transactionManager.OnEndTransaction -= OnEndTransaction;
                }
            }

            _disposed = true;
        }

        #endregion
    }
}
