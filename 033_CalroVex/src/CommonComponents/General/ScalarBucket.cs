/*
 * Keeps a set of Scalar objects keyed by their Id, storing its own clone of each one added. Each
 * stored clone is re-keyed to the bucket's lock key and subscribed to, so its value, array and
 * visibility events are re-raised as bucket-level events through a TransactedEventsManager. Set
 * replaces an entry by removing and re-adding it. The lock key comes from the attached transaction
 * manager: replacing the manager re-keys every scalar and ties the event manager's transaction
 * state to the manager's start and end notifications. Serialization writes the bucket id and each
 * scalar as its own entity. Reading rebuilds the bucket and registers ids ScalarManager2 does not
 * know.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    public class ScalarBucket
        : ICloneable
        , IDeepCopyableFrom
        , IEnumerable<Scalar>
        , IEnumerable
        , IScalarsViewable
        , ITransactionable
        , IDisposable
        , IWritable
        , ILegacyFormatReadable
    {
        #region Constructors

        public ScalarBucket()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Events must be created before TransactionManager is assigned, because the
        /// TransactionManager setter reads _events.TransactionActive.
        /// </summary>
        public ScalarBucket(Guid id)
        {
            _id = id;
            Events = new TransactedEventsManager(this);
            // Assigned through the property setter, which replaces the initial _key with the
            // manager's key and hooks its start and end notifications.
            TransactionManager = new TransactionManager();
        }

        #endregion
        
        public TransactedEventsManager Events
        {
            get
            {
                return _events;
            }
            set
            {
                _events = value;
            }
        }

        #region Setup and takedown

        #region Public Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Unsubscribes every stored scalar and then empties the dictionary directly. Unlike Clear,
        /// it raises no removal events.
        /// </summary>
        private void FreeScalarList()
        {
            if (_scalars != null && _scalars.Count > 0)
            {
                lock (_key)
                {
                    int count = _scalars.Count;
                    Guid[] scalarsKeyList = new Guid[_scalars.Keys.Count];
                    _scalars.Keys.CopyTo(scalarsKeyList, 0);

                    for (int i = 0; i < count; i++)
                    {
                        UnmonitorScalar(_scalars[scalarsKeyList[i]]);
                    }
                    _scalars.Clear();
                }
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Passing false does nothing. Passing true releases the scalars and detaches from the
        /// transaction manager's notifications.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                FreeScalarList();
                if (_transactionManager != null)
                {
                    _transactionManager.OnStartTransaction -= OnStartTransaction;
                    _transactionManager.OnEndTransaction -= OnEndTransaction;
                }
            }
        }

        #endregion

        #endregion

        #region IScalarViewable Targets

        #region Property methods

        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public int Count
        {
            get
            {
                lock (_key)
                {
                    return _scalars.Count;
                }
            }
        }

        /// <summary>
        /// The getter uses Get with creation enabled, so reading an absent id adds a new scalar
        /// built from its ScalarManager2 definition. The setter requires value.Id to equal
        /// scalarId, otherwise it throws ArgumentException, and it stores a clone through Set.
        /// </summary>
        public Scalar this[Guid scalarId]
        {
            get
            {
                lock (_key)
                {
                    return Get(scalarId);
                }
            }

            set
            {
                lock (_key)
                {
                    CheckParameter.ForNull(value);
                    if (value.Id != scalarId)
                    {
                        throw new ArgumentException();
                    }
                    Set(value);
                }
            }
        }
        /// <summary>
        /// Kept in the scalar with id ScalarIds.ObjectType. Through the indexer, that scalar is
        /// created on first access.
        /// </summary>
        public Int16 ObjectType
        {
            get
            {
                lock (_key)
                {
                    return this[ScalarIds.ObjectType].GetShort();
                }
            }
            set
            {
                lock (_key)
                {
                    this[ScalarIds.ObjectType].SetValue(value);
                }
            }
        }

        #endregion

        #region Public Methods

        public void SetAllScalarsVisible(bool visible)
        {
            lock (_key)
            {
                // All the visibility events are raised inside one transaction on this bucket.
                using (Transaction transaction = Transaction.On(this))
                {
                    foreach(Scalar scalar in this)
                    {
                        scalar.Visible = visible;
                    }
                }
            }
        }

        public List<ScalarLocation> VisibleScalars
        {
            get
            {
                lock (_key)
                {
                    // The cache is rebuilt from the current Visible flags on every read, and
                    // callers get a copy they can change freely.
                    RebuildVisibleList();
                    return new List<ScalarLocation>(_visibleScalars);
                }
            }
        }

        public List<Guid> Ids
        {
            get
            {
                lock (_key)
                {
                    return new List<Guid>(_scalars.Keys);
                }
            }
        }

        public bool TryGetScalar(Guid scalarId, out Scalar scalar)
        {
            lock (_key)
            {
                return _scalars.TryGetValue(scalarId, out scalar);
            }
        }


        /// <summary>
        /// Builds the scalar from its ScalarManager2 definition. An id already present makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public void Add(Guid scalarId)
        {
            lock (_key)
            {
                Scalar scalar = new Scalar(scalarId);
                Add(scalar);
            }
        }

        public void AddIfMissing(Guid scalarId)
        {
            lock (_key)
            {
                if(!_scalars.ContainsKey(scalarId))
                {
                    Scalar scalar = new Scalar(scalarId);
                    Add(scalar);
                }
            }
        }

        /// <summary>
        /// Stores a clone, so later changes to the caller's object do not reach the bucket. SetKey
        /// makes the clone lock on the bucket's key. A duplicate id throws ArgumentException from
        /// Dictionary.Add.
        /// </summary>
        public void Add(Scalar scalar)
        {
            lock (_key)
            {
                CheckParameter.ForNull(scalar);

                Scalar cloneScalar = (Scalar)scalar.Clone();
                MonitorScalar(cloneScalar);
                cloneScalar.SetKey(_key);
                _scalars.Add(cloneScalar.Id, cloneScalar);

                // Only a visible scalar is announced: the event reports it as going from hidden
                // and non-editable to its current flags.
                if (scalar.Visible)
                {
                    Events.Changed(new ScalarVisibilityChangedInBucketEventArgs(scalar.Id, scalar.Visible, false, scalar.Editable, false));
                }
            }
        }

        // No overwrites used by factory
        public void Merge(ScalarBucket bucket, bool ignoreIfPresent)
        {
            // With ignoreIfPresent true, existing entries win and only missing ids are added. With
            // false, every source scalar replaces its match through Set. Both buckets run inside
            // transactions while the source is enumerated.
            lock (_key)
            {
                CheckParameter.ForNull(bucket);
                using (Transaction bucketTransaction = Transaction.On(this))
                {
                    using (Transaction iterateTransaction = Transaction.On(bucket))
                    {
                        foreach (Scalar scalar in bucket)
                        {
                            // When we are a property bucket we don't want
                            // to overwrite settings in the factory bucket.
                            if (!ignoreIfPresent || !Contains(scalar.Id))
                            {
                                Set(scalar);
                            }
                        }
                    }
                }
            }
        }

        public void Merge(ScalarBucket bucket)
        {
            Merge(bucket, false);
        }

        /// <summary>
        /// An absent id is ignored. A removed visible scalar is announced as becoming hidden and
        /// non-editable.
        /// </summary>
        public void Remove(Guid scalarId)
        {
            lock (_key)
            {
                if (_scalars.ContainsKey(scalarId))
                {
                    Scalar scalar = _scalars[scalarId];
                    UnmonitorScalar(scalar);
                    _scalars.Remove(scalarId);
    
                    if (scalar.Visible)
                    {
                        Events.Changed(new ScalarVisibilityChangedInBucketEventArgs(scalar.Id, false, scalar.Visible, false, scalar.Editable));
                    }
                }
            }
        }

        public void Clear()
        {
            lock (_key)
            {
                // The keys are copied first, because Remove changes the dictionary and enumerating
                // it directly would throw.
                List<Guid> ids = new List<Guid>(_scalars.Keys);
                foreach (Guid id in ids)
                {
                    Remove(id);
                }
            }
        }

        public bool Contains(Guid scalarId)
        {
            lock (_key)
            {
                return _scalars.ContainsKey(scalarId);
            }
        }

        public Scalar Get(Guid scalarId)
        {
            lock (_key)
            {
                return Get(scalarId, CreateScalarIfNotPresent.Yes, GetClone.No);
            }
        }

        public Scalar Get(Guid scalarId, CreateScalarIfNotPresent create)
        {
            lock (_key)
            {
                return Get(scalarId, create, GetClone.No);
            }
        }

        /// <summary>
        /// With CreateScalarIfNotPresent.No, an absent id returns null. GetClone.Yes returns a
        /// detached copy, while GetClone.No returns the stored instance, whose changes raise bucket
        /// events.
        /// </summary>
        internal Scalar Get(Guid scalarId, CreateScalarIfNotPresent create, GetClone clone)
        {
            lock (_key)
            {
                if (!Contains(scalarId) && create == CreateScalarIfNotPresent.Yes)
                {
                    Add(scalarId);
                }
                Scalar scalar = null;
                _scalars.TryGetValue(scalarId, out scalar);

                return scalar == null ? null : (clone == GetClone.Yes ? ((Scalar)scalar.Clone()) : scalar);
            }
        }

        public void Set(Scalar scalar)
        {
            lock (_key)
            {
                CheckParameter.ForNull(scalar);

                bool scalarAlreadyExists = Contains(scalar.Id);
                // Computed before Remove, by comparing the incoming scalar with the stored
                // instance through Equals. A new id is never counted as changed.
                bool scalarChanged = scalarAlreadyExists && !scalar.Equals(Get(scalar.Id));

                if (scalarAlreadyExists)
                {
                    Remove(scalar.Id);
                }

                // Replacing a visible scalar with a differing visible one raises, in order, a
                // hidden event, a shown event, and finally a changed event with index -1.
                Add(scalar);

                if (scalarChanged)
                {
                    Events.Changed(new ScalarChangedInBucketEventArgs(scalar.Id, -1));
                }
            }
        }
        
        /// <summary>
        /// Each stored scalar is subscribed once in Add and unsubscribed in Remove or
        /// FreeScalarList, which keeps handlers from piling up on replaced entries.
        /// </summary>
        private void MonitorScalar(Scalar scalar)
        {
            scalar.SuperValueChanged += OnSuperValueChanged;
            scalar.SuperValueArrayAugmented += OnSuperValueArrayAugmented;
            scalar.SuperValueArrayDiminished += OnSuperValueArrayDiminished;
            scalar.ScalarVisibilityChanged += OnScalarVisibilityChanged;
        }

        private void UnmonitorScalar(Scalar scalar)
        {
            scalar.SuperValueChanged -= OnSuperValueChanged;
            scalar.SuperValueArrayAugmented -= OnSuperValueArrayAugmented;
            scalar.SuperValueArrayDiminished -= OnSuperValueArrayDiminished;
            scalar.ScalarVisibilityChanged -= OnScalarVisibilityChanged;
        }

        private void OnSuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            lock (_key)
            {
                // Relays the change with the scalar's Id and the element index from the value
                // event.
                Events.Changed(new ScalarChangedInBucketEventArgs(((Scalar)sender).Id, e.Index));
            }
        }

        private void OnSuperValueArrayAugmented(object sender, SuperValueArrayAugmentedEventArgs e)
        {
            lock (_key)
            {
                Events.Changed(new ScalarArrayAugmentedInBucketEventArgs(((Scalar)sender).Id, e.Index));
            }
        }

        private void OnSuperValueArrayDiminished(object sender, SuperValueArrayDiminishedEventArgs e)
        {
            lock (_key)
            {
                // Passes on the index and the number of removed elements, as the scalar reported
                // them.
                Events.Changed(new ScalarArrayDiminishedInBucketEventArgs(((Scalar)sender).Id, e.Index, e.NumberRemoved));
            }
        }

        private void OnScalarVisibilityChanged(object sender, ScalarVisibilityChangedEventArgs e)
        {
            lock (_key)
            {
                // Passes all four old and new flags through unchanged, tagged with the scalar's
                // Id.
                Events.Changed(new ScalarVisibilityChangedInBucketEventArgs(((Scalar)sender).Id, e.Visible, e.OldVisible, e.Editable, e.OldEditable));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Takes no lock itself. VisibleScalars calls it while holding _key. The null first
        /// argument means the locations carry only the scalar id.
        /// </summary>
        private void RebuildVisibleList()
        {
            _visibleScalars.Clear();
            foreach (Scalar scalar in this)
            {
                if (scalar.Visible)
                {
	                ScalarLocation location = new ScalarLocation(null, scalar.Id);
    	            _visibleScalars.Add(location);
                }
            }
        }

        #endregion

        #region IScalarsViewable members

        public Scalar GetScalar(ScalarLocation location)
        {
	        CheckParameter.ForNull(location);
	        // Goes through the indexer, so a location whose id is absent adds that scalar.
	        return this[location.ScalarId];
        }

        #endregion

        #endregion

        #region IEnumerable Targets

        public IEnumerator<Scalar> GetEnumerator()
        {
            lock (_key)
            {
                // Yields the stored instances, not clones. Adding or removing entries while
                // enumerating makes the dictionary enumerator throw InvalidOperationException.
                return _scalars.Values.GetEnumerator();
            }
        }

        #endregion

        #region IEnumerable Targets

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICloneable Targets

        public object Clone()
        {
            lock (_key)
            {
                // The new bucket starts with a fresh id, which CopyFrom then overwrites with this
                // bucket's id. The copy has its own transaction manager and key, and holds clones
                // of the scalars.
                ScalarBucket clone = new ScalarBucket();
                clone.CopyFrom(this);
                return clone;
            }
        }

        #endregion

        #region ILockObjects Targets

        /// <summary>
        /// This lock locks our container from Add/Remove/Enumerate and locks individual scalars
        /// for Get/Set.
        /// </summary>
        /// <returns>If all scalars in us are locked.</returns>
        public bool CheckLockObjects()
        {
            lock (_key)
            {
                // Checks every scalar rather than stopping at the first mismatch, and returns true
                // for an empty bucket.
                bool ret = true;
                foreach (Scalar scalar in this)
                {
                    if (!scalar.CheckLockObjects(_key))
                    {
                        ret = false;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Use this to see if something you possess has a key that is the same as our
        /// Count key.  It is a way of checking for ownership/locking.
        /// </summary>
        /// <param name="testKey"></param>
        /// <returns></returns>
        public bool CheckLockObjects(object testKey)
        {
            lock (_key)
            {
                // Fails at once for a foreign key, and otherwise also requires every scalar to
                // share that key.
                if (!(testKey == _key))
                {
                    return false;
                }
                return CheckLockObjects();
            }
        }

        #endregion

        #region ITransactionable Targets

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
                    // The manager is re-hooked only when it changes, or when none is attached yet.
                    // A null value is replaced by a new TransactionManager, so _transactionManager
                    // is never left null.
                    if (_transactionManager != value || _transactionManager == null)
                    {
                        if (_transactionManager != null)
                        {
                            _transactionManager.OnStartTransaction -= OnStartTransaction;
                            _transactionManager.OnEndTransaction -= OnEndTransaction;
                        }
                        _transactionManager = value ?? new TransactionManager();
                        // The bucket's lock key is whatever the manager supplies, so buckets
                        // sharing a manager also share a lock.
                        _key = _transactionManager.Key;
                        // Brings the event manager's transaction state into line with the new
                        // manager, so event bracketing matches a transaction that is already open.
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
                    // Runs on every assignment, even one that leaves the manager unchanged, so
                    // every stored scalar locks on the current key.
                    foreach (Scalar scalar in _scalars.Values)
                    {
                        scalar.SetKey(_key);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the manager's start and end notifications to Events, so bucket events follow
        /// the manager's transaction bracketing.
        /// </summary>
        private void OnStartTransaction(object sender, EventArgs args)
        {
            Events.StartTransaction();
        }

        private void OnEndTransaction(object sender, EventArgs args)
        {
            Events.EndTransaction();
        }

        /// <summary>
        /// These three methods only delegate to the attached manager. The constructor's setter call
        /// ensures one is present.
        /// </summary>
        public int StartTransaction()
        {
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

        #endregion

        #region Writable Targets

        public void FastWriteContent(IWriter writer, EntityId entityId, object o)
        {
            lock (_key)
            {
                // The bucket id comes first. The scalar count is written only in the legacy
                // format, where FastReadContent reads it back as an Int32.
                writer.WriteField(entityId, Fields.ScalarBucketId, _id, TargetFormatFlags.Current | TargetFormatFlags.Legacy);
                // For Legacy
                writer.WriteLegacyFormatOnly(_scalars.Count);
                foreach (Scalar scalar in _scalars.Values)
                {
                    // Each scalar is written as a separate entity, and the bucket records a
                    // reference to it under Fields.Scalar.
                    EntityId? id = scalar.Write(writer, o, null);
                    writer.WriteField(entityId, Fields.Scalar, id);
                }
            }
        }

        public bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            lock (_key)
            {
                CheckParameter.ForNull(reader);

                // Clear raises hidden events for visible scalars before any new content loads.
                Clear();

                _id = new Guid(reader.ReadBytes(16));

                int count = reader.ReadInt32();

                for (int i = 0; i < count; i++)
                {
                    Scalar scalar = new Scalar();

                    // A scalar whose read fails is skipped, and the loop continues with the next
                    // one.
                    bool ok = scalar.FastRead(reader, log, o);

                    if (ok)
                    {
                        if (!ScalarManager2.Instance.Contains(scalar.Id))
                        {
                            // An id unknown to ScalarManager2 is registered from the read scalar's
                            // own type, shape, fixed flag, variable and range, with an empty name.
                            ScalarManager2.Instance.Append(
                                "",
                                scalar.Id,
                                scalar.StorageType,
                                (scalar.IsList ? SuperValueType.List : SuperValueType.Value),
                                scalar.IsFixedType,
                                scalar.VariableId,
                                scalar.RangeId,
                                true,
                                true,
                                false
                                );
                        }
                        // The stored scalar takes its id, variable, range and flags from the
                        // definition, and only its value, visibility and editability from the
                        // stream. Add then stores a clone of it.
                        Scalar propBucketScalar = new Scalar(scalar.Id);
                        propBucketScalar.CopyValueFrom(scalar);
                        Add(propBucketScalar);
                    }

                }
                // Always reports success, even when individual scalars were skipped.
                return true;
            }
        }

        /// <summary>
        /// This type id and Version are passed both to the write helper and to the read helper,
        /// which is given the same pair to expect.
        /// </summary>
        private Int16 ObjectTypeId
        {
            get
            {
                return 8208;
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (_key)
            {
                EntityId myWriterId = writer.GetNextEntityId(entityIdToUse);
                FastSerializationWriteHelperV2.Write(writer
                    , myWriterId, ObjectTypeId, Version
                    , FastWriteContent, context
                    );
                return myWriterId;
            }
        }

        public virtual bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (_key)
            {
                CheckParameter.ForNull(reader);
                FastSerializationReadHelper q =
                    new FastSerializationReadHelper(ObjectTypeId, Version, FastReadContent);
                bool ret = q.Read(reader, log, this);
                return ret;
            }
        }

        /// <summary>
        /// The legacy read entry point delegates to FastRead unchanged.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            return FastRead(reader, log, context);
        }
 
        private byte Version
        {
            get
            {
                return 1;
            }
        }

        #endregion

        #region IDeepCopyableFrom Targets

        /// <summary>
        /// Rejects null and non-bucket arguments through CheckParameter. Inside a transaction on
        /// this bucket, Clear announces the removals, then the source id is taken and each source
        /// scalar is added as a clone. The two buckets therefore share no Scalar instances.
        /// </summary>
        public void CopyFrom(object o)
        {
            lock (_key)
            {
                CheckParameter.ForNull(o);

                ScalarBucket source = o as ScalarBucket;
                CheckParameter.ForAsFailure(source);

                using (Transaction destTransaction = Transaction.On(this))
                {
                    Clear();
                    if (source != null)
                    {
                        _id = source._id;
                        foreach (Scalar scalar in source._scalars.Values)
                        {
			                Add(scalar);
                        }
                    }
                }
            }
        }

        #endregion

        #region Private Data

        private Guid _id;
        /// <summary>
        /// Maps each scalar's Id to the bucket-owned clone stored under it.
        /// </summary>
        private readonly Dictionary<Guid, Scalar> _scalars = new Dictionary<Guid, Scalar>();
        // Not readonly: the transaction manager supplies the key.
        private Object _key = new Object();
        /// <summary>
        /// A cache refilled by RebuildVisibleList on every VisibleScalars read. It is never handed
        /// out directly.
        /// </summary>
        private readonly List<ScalarLocation> _visibleScalars = new List<ScalarLocation>();
        /// <summary>
        /// Created once in the constructor. The bucket-level events are raised through it, and its
        /// transactions are started and ended from the transaction manager's notifications.
        /// </summary>
        private TransactedEventsManager _events;
        /// <summary>
        /// Set only through the TransactionManager property, which also updates _key and the event
        /// subscriptions.
        /// </summary>
        private ITransactionManager _transactionManager;

        #endregion

    }

   /// <summary>
    /// Trivial struct used as an obect locator in ScalarLocation.
    /// </summary>
    public struct ScalarBucketLevelLocation
    {
        private readonly Guid _id;
        private readonly int _index;

        /// <summary>
        /// Id of the scalar bucket to put a scalar in.
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Index of the step in an IChainableStepListHolder to put a scalar bucket in.
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
        }

        /// <summary>
        /// Constructs a ScalarBucketLevelLocation particular to sitting on an IScalarVieweable.
        /// </summary>
        /// <param name="id">Id of the ScalarBucket.</param>
        public ScalarBucketLevelLocation(Guid id)
        {
            _id = id;
            // A location that sits directly on a scalar bucket always has step index 0.
            _index = 0;
        }

        /// <summary>
        /// Constructs a ScalarBucketLevelLocation.
        /// </summary>
        /// <param name="id">Id of the ScalarBucket.</param>
        /// <param name="index">Step in the IChainableStepListHolder.</param>
        public ScalarBucketLevelLocation(Guid id, int index)
        {
            _id = id;
            // The index is stored unchecked, so any int, including a negative one, is accepted.
            _index = index;
        }
    }
}
