using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
  #region ScalarBucket Class

  /// <summary>
  /// Dynamic collection of scalars.  Provides API for adding, removing, and general management of multiple <see cref="Scalar"/> instances.
  /// This class is used by <see cref="Scalar"/> to provide an empty bucket for to store all the scalars in a single Data Source
  /// (Ex. all scalars for one experiment).
  /// Internally it uses a dictionary of Scalars indexed by a Guid so accessing a Scalar by its ScalarId is always very fast.
  /// The bucket will create new elements (Scalars) if provided with a new ScalarId unless intructed to throw an exception.
  /// The bucket also provides a mechanism for notification of changed to a scalar within the bucket and for tracking the visibility of scalars.
  /// Each scalar contained within the bucket has its changes monitored and this information is re-transmitted along with the Scalar's Id.
  /// The bucket is also an enumerator, so it has GetEnumerator implementation, allowing use of a foreach loop to easily iterate all scalars within the bucket.
  /// The bucket can be cleared or merged with another bucket.
  /// Each instance of a bucket also has a guid which is used to identify which source it came from.
  /// ScalarBuckets are always stored inside a <see cref="ScalarManager2"/>, a singleton that keeps a library of all available Scalars as well as their containing
  /// ScalarBuckets.  To facilitate easy sending of multiple scalars through a multiplexed communications system and then storing them all at once on the client
  /// side into a ScalarManager2, the ScalarBucket can serialize itself and all its contained Scalars to the client.  The ScalarBucket then creates an "Empty" bucket
  /// on the client with a corresponding bucket Id, and when deserializing can populate those scalars into the correct bucket based on that Id.
  /// </summary>
  public class ScalarBucket : ICloneable, IDeepCopyableFrom, IEnumerable, IVeryFastSerializable, IScalarsViewable, ITransactionable,
    IDisposable
  {
    #region Private Data

    private Guid _id;
    private Dictionary<Guid, Scalar> _scalars = new Dictionary<Guid, Scalar>();
    private object _key = new object();
    private List<ScalarLocation> _visibleScalars = new List<ScalarLocation>();
    private TransactedEventsManager _events;
    private ITransactionManager _transactionManager;

    #endregion Private Data

    public ScalarBucket() :
      this(Guid.NewGuid())
    {
    }

    public TransactedEventsManager Events
    {
      get { return _events; }
      set { _events = value; }
    }

    public ScalarBucket(Guid id)
    {
      _id = id;
      // Events must exist before TransactionManager is assigned, because the setter reads
      // _events.TransactionActive.
      Events = new TransactedEventsManager(this);
      TransactionManager = new TransactionManager();
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    private void FreeScalarList()
    {
      if (_scalars != null && _scalars.Count > 0)
      {
        lock (_key)
        {
          int numScalars = _scalars.Count;
          // Keys are copied to an array, then each scalar is unhooked so it stops forwarding
          // changes to this bucket. Unlike Clear, no visibility events are raised.
          Guid[] scalarIds = new Guid[_scalars.Count];
          _scalars.Keys.CopyTo(scalarIds, 0);

          for (int i = 0; i < numScalars; ++i)
          {
            UnmonitorScalar(_scalars[scalarIds[i]]);
          }

          _scalars.Clear();
        }
      }
    }

    public void Dispose(bool disposing)
    {
      if (disposing)
      {
        // we're being disposed
        FreeScalarList();
        // Unhooking stops the manager from calling back into a disposed bucket.
        if (_transactionManager != null)
        {
          _transactionManager.OnStartTransaction -= new EventHandler<EventArgs>(OnStartTransaction);
          _transactionManager.OnEndTransaction -= new EventHandler<EventArgs>(OnEndTransaction);
        }
      }
    }

    // NO Finalize

    public Guid Id
    {
      get { return _id; }
      set { _id = value; }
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
    /// Get a scalar from the bucket. creates the scalar in the bucket if not there.
    /// </summary>
    public Scalar this[Guid scalarId]
    {
      // Reading an unknown id adds a new scalar to the bucket.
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

          // The value must carry the same id as the index, otherwise ArgumentException.
          if (value.Id != scalarId)
          {
            throw new ArgumentException();
          }
          Set(value);
        }
      }
    }

    public short ObjectType
    {
      get
      {
        lock (_key)
        {
          // Reading ObjectType creates the ObjectType scalar if it is missing.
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

    /// <summary>
    /// Set all scalars in the bucket to visible or not visible. Should be used only to set everything to visible or everything to not visible.
    /// </summary>
    public void SetAllScalarsVisible(bool visible)
    {
      lock (_key)
      {
        // Runs inside one transaction on this bucket so the per-scalar visibility changes are
        // grouped.
        using (Transaction transaction = Transaction.On(this))
        {
          foreach (Scalar scalar in this)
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
          // Rebuilt on every read and returned as a copy, so callers cannot alter _visibleScalars.
          RebuildVisibleList();
          return new List<ScalarLocation>(_visibleScalars);
        }
      }
    }

    /// <summary>
    /// Returns a list of the Ids of all the Scalars contained in this bucket.
    /// </summary>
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

    /// <summary>
    /// Add an element with the given id to the bucket.
    /// </summary>
    public void Add(Guid scalarId)
    {
      lock (_key)
      {
        Scalar scalarToAdd = new Scalar(scalarId);
        Add(scalarToAdd);
      }
    }

    /// <summary>
    /// Add a provided scalar to the bucket.
    /// </summary>
    public void Add(Scalar scalar)
    {
      lock (_key)
      {
        CheckParameter.ForNull(scalar);

        // The bucket stores and monitors a clone, never the caller's instance; later changes to
        // the passed scalar are not seen here.
        Scalar scalarToAdd = (Scalar)scalar.Clone();
        MonitorScalar(scalarToAdd);

        // Each stored scalar gets the bucket's lock object; CheckLockObjects reports false if any
        // scalar holds another.
        scalarToAdd.SetKey(_key);
        // Dictionary.Add throws ArgumentException for an id already in the bucket; Set removes
        // first in order to replace.
        _scalars.Add(scalarToAdd.Id, scalarToAdd);

        if (scalar.Visible)
        {
          // A newly added visible scalar is reported as going from hidden to visible.
          Events.Changed(new ScalarVisibilityChangedInBucketEventArgs(scalar.Id, scalar.Visible, false, scalar.Editable, false));
        }
      }
    }

    /// <summary>
    /// Merge the contents of a bucket into this one
    /// </summary>
    /// <param name="ignoreIfPresent">if true, then a Scalar in the bucket to merge will NOT be put into THIS scalar bucket if
    /// there already is one with the same id.</param>
    public void Merge(ScalarBucket bucket, bool ignoreIfPresent)
    {
      lock (_key)
      {
        CheckParameter.ForNull(bucket);
        // Both buckets are held in transactions for the whole merge. With ignoreIfPresent false an
        // existing scalar is replaced through Set, which stores a clone.
        using (Transaction bucketTransaction = Transaction.On(this))
        {
          using (Transaction mergeTransaction = Transaction.On(bucket))
          {
            foreach (Scalar scalar in bucket)
            {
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
    /// Remove a Scalar from the bucket given a ScalarId
    /// </summary>
    public void Remove(Guid scalarId)
    {
      lock (_key)
      {
        Scalar scalarToRemove;
        _scalars.TryGetValue(scalarId, out scalarToRemove);
        // An unknown id is ignored.
        if (scalarToRemove != null)
        {
          UnmonitorScalar(scalarToRemove);
          _scalars.Remove(scalarId);
          if (scalarToRemove.Visible)
          {
            // A removed visible scalar is reported as going from visible to hidden.
            Events.Changed(new ScalarVisibilityChangedInBucketEventArgs(scalarToRemove.Id, false, scalarToRemove.Visible,
              false, scalarToRemove.Editable));
          }
        }
      }
    }

    /// <summary>
    /// Clear all Scalars inside the bucket.
    /// </summary>
    public void Clear()
    {
      lock (_key)
      {
        // Ids are copied first because Remove changes the dictionary, which would break
        // enumeration over its keys.
        List<Guid> scalarIdsToRemove = new List<Guid>(_scalars.Keys);

        // remove iterates through the whole list each time, but it should work
        foreach (Guid scalarId in scalarIdsToRemove)
        {
          Remove(scalarId);
        }
      }
    }

    /// <summary>
    /// Checks if a Scalar from the bucket exists
    /// </summary>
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
    /// This method does not actually get requested scalar. It looks for it using the id provided and returns a found object.
    /// </summary>
    internal Scalar Get(Guid scalarId, CreateScalarIfNotPresent create, GetClone clone)
    {
      lock (_key)
      {
        // With CreateScalarIfNotPresent.Yes an unknown id is added as a new scalar, so the result
        // is never null; with No a missing id gives null.
        if (!Contains(scalarId) && create == CreateScalarIfNotPresent.Yes)
        {
          Add(scalarId);
        }
        Scalar scalar;
        _scalars.TryGetValue(scalarId, out scalar);
        // GetClone.Yes returns a copy the bucket does not monitor, so edits to it raise no bucket
        // events and are not stored.
        return (scalar == null) ? null : ((clone == GetClone.Yes) ? (Scalar)scalar.Clone() : scalar);
      }
    }

    public void Set(Scalar scalar)
    {
      lock (_key)
      {
        CheckParameter.ForNull(scalar);

        bool containsScalar = Contains(scalar.Id);
        // True only when a scalar with this id is already present and differs from the incoming
        // one. The containsScalar guard keeps Get from creating an empty scalar for a new id, and
        // the comparison must run before Remove drops the old instance.
        bool scalarsAreEqual = containsScalar && !scalar.Equals(Get(scalar.Id));

        // Replacing goes through Remove and Add, so a visible scalar also raises a visibility-off
        // and then a visibility-on event around the change event.
        if (containsScalar)
        {
          Remove(scalar.Id);
        }
        Add(scalar);

        // only signal for a change if the scalar is different than last time
        if (scalarsAreEqual)
          Events.Changed(new ScalarChangedInBucketEventArgs(scalar.Id, -1));
      }
    }

    private void MonitorScalar(Scalar scalar)
    {
      scalar.SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(OnSuperValueChanged);
      scalar.SuperValueArrayAugmented += new EventHandler<SuperValueArrayAugmentedEventArgs>(OnSuperValueArrayAugmented);
      scalar.SuperValueArrayDiminished += new EventHandler<SuperValueArrayDiminishedEventArgs>(OnSuperValueArrayDiminished);
      scalar.ScalarVisibilityChanged += new EventHandler<ScalarVisibilityChangedEventArgs>(OnScalarVisibilityChanged);
    }

    private void UnmonitorScalar(Scalar scalar)
    {
      scalar.SuperValueChanged -= new EventHandler<SuperValueChangedEventArgs>(OnSuperValueChanged);
      scalar.SuperValueArrayAugmented -= new EventHandler<SuperValueArrayAugmentedEventArgs>(OnSuperValueArrayAugmented);
      scalar.SuperValueArrayDiminished -= new EventHandler<SuperValueArrayDiminishedEventArgs>(OnSuperValueArrayDiminished);
      scalar.ScalarVisibilityChanged -= new EventHandler<ScalarVisibilityChangedEventArgs>(OnScalarVisibilityChanged);
    }

    private void OnSuperValueChanged(object sender, SuperValueChangedEventArgs e)
    {
      lock (_key)
      {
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
        Events.Changed(new ScalarArrayDiminishedInBucketEventArgs(((Scalar)sender).Id, e.Index, e.NumberRemoved));
      }
    }

    private void OnScalarVisibilityChanged(object sender, ScalarVisibilityChangedEventArgs e)
    {
      lock (_key)
      {
        Events.Changed(new ScalarVisibilityChangedInBucketEventArgs(((Scalar)sender).Id, e.Visible, e.OldVisible,
          e.Editable, e.OldEditable));
      }
    }

    private void RebuildVisibleList()
    {
      _visibleScalars.Clear();
      foreach (Scalar scalar in this)
      {
        if (scalar.Visible)
        {
          // The first argument is left null; only the scalar id is filled in.
          ScalarLocation location = new ScalarLocation(null, scalar.Id);
          _visibleScalars.Add(location);
        }
      }
    }

    public Scalar GetScalar(ScalarLocation location)
    {
      CheckParameter.ForNull(location);
      // Goes through the indexer, so a location naming an unknown id adds that scalar.
      return this[location.ScalarId];
    }

    public bool CheckLockObjects()
    {
      lock (_key)
      {
        // Checks every scalar instead of stopping at the first mismatch.
        bool success = true;

        foreach (Scalar scalar in this)
        {
          if (!scalar.CheckLockObjects(_key))
          {
            success = false;
          }
        }

        return success;
      }
    }

    public bool CheckLockObjects(object testKey)
    {
      lock (_key)
      {
        // Compared by reference; any object other than the current key gives false.
        if (testKey != _key)
        {
          return false;
        }
        return CheckLockObjects();
      }
    }

    #region ITransactionable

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
          // The null test makes the first assignment always run, so the constructor hooks the
          // manager's events.
          if (_transactionManager != value ||
              _transactionManager == null)
          {
            if (_transactionManager != null)
            {
              _transactionManager.OnStartTransaction -= new EventHandler<EventArgs>(OnStartTransaction);
              _transactionManager.OnEndTransaction -= new EventHandler<EventArgs>(OnEndTransaction);
            }

            // A null value installs a fresh TransactionManager instead of leaving the bucket
            // without one.
            _transactionManager = value ?? (ITransactionManager)new TransactionManager();
            // From here on the bucket locks on the manager's key, so buckets and scalars sharing
            // one manager share one lock. The loop below re-keys every scalar even when the
            // manager is unchanged.
            _key = _transactionManager.Key;

            // Brings the event manager's transaction state in line with the new manager, so events
            // are not held or released out of step with it.
            if (_transactionManager.TransactionActive && !_events.TransactionActive)
            {
              _events.StartTransaction();
            }
            else if (!_transactionManager.TransactionActive && _events.TransactionActive)
            {
              _events.EndTransaction();
            }

            _transactionManager.OnStartTransaction += new EventHandler<EventArgs>(OnStartTransaction);
            _transactionManager.OnEndTransaction += new EventHandler<EventArgs>(OnEndTransaction);
          }
          foreach (Scalar scalar in _scalars.Values)
          {
            scalar.SetKey(_key);
          }
        }
      }
    }

    private void OnStartTransaction(Object sender, EventArgs args)
    {
      Events.StartTransaction();
    }

    private void OnEndTransaction(Object sender, EventArgs args)
    {
      Events.EndTransaction();
    }

    public int StartTransaction()
    {
      // Transactions belong to the manager; the bucket only follows its start and end events.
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

    #endregion ITransactionable

    #region IVeryFastSerializable Members

    public void FastWriteContent(BinaryWriter writer, object o)
    {
      lock (_key)
      {
        CheckParameter.ForNull(writer);

        // Layout: 16-byte Id, Int32 scalar count, then each scalar's own FastWrite block.
        // FastReadContent reads in the same order.
        writer.Write(_id.ToByteArray());
        writer.Write(_scalars.Count);

        foreach (Scalar scalar in _scalars.Values)
        {
          scalar.FastWrite(writer, o);
        }
      }
    }

    public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
    {
      lock (_key)
      {
        CheckParameter.ForNull(reader);
        // Clear raises visibility-off events for visible scalars before the stream replaces the
        // contents.
        Clear();
        _id = new Guid(reader.ReadBytes(16));

        int numScalars = reader.ReadInt32();
        for (int i = 0; i < numScalars; ++i)
        {
          Scalar scalarTemp = new Scalar();
          bool ok = scalarTemp.FastRead(reader, log, o);
          // A scalar that fails to read is skipped and the loop goes on, so the bucket can end
          // with fewer than numScalars entries while still returning true.
          if (ok)
          {
            // Ids unknown to ScalarManager2 are registered there before the scalar is added.
            if (!ScalarManager2.Instance.Contains(scalarTemp.Id))
            {
              ScalarManager2.Instance.Append("", scalarTemp.Id, scalarTemp.StorageType,
                scalarTemp.IsList ? SuperValueType.List : SuperValueType.Value,
                scalarTemp.IsFixedType, scalarTemp.VariableId, scalarTemp.RangeId, true, true, false);
            }

            // The value is copied into a fresh Scalar with the same id rather than adding
            // scalarTemp itself.
            Scalar scalarToUse = new Scalar(scalarTemp.Id);
            scalarToUse.CopyValueFrom(scalarTemp);
            Add(scalarToUse);
          }
        }

        return true;
      }
    }

    /// <summary>
    /// Passed to both the write and the read helper, so both sides use the same value.
    /// </summary>
    private short ObjectTypeId { get { return 8208; } }

    public virtual void FastWrite(BinaryWriter writer, object o)
    {
      lock (_key)
      {
        CheckParameter.ForNull(writer);

        FastSerializationWriteHelper writeHelper =
          new FastSerializationWriteHelper(ObjectTypeId, Version, new FastWriteContentHandler(FastWriteContent));

        writeHelper.Write(writer, o);
      }
    }

    public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
    {
      lock (_key)
      {
        CheckParameter.ForNull(reader);

        FastSerializationReadHelper readHelper =
          new FastSerializationReadHelper(ObjectTypeId, Version, new FastReadContentHandler(FastReadContent));

        bool ok = readHelper.Read(reader, log, this);
        return ok;
      }
    }

    /// <summary>
    /// Paired with ObjectTypeId in both helpers.
    /// </summary>
    private byte Version { get { return 1; } }

    #endregion IVeryFastSerializable Members

    #region IDeepCopyableFrom Members

    public void CopyFrom(Object o)
    {
      lock (_key)
      {
        CheckParameter.ForNull(o);
        ScalarBucket bucket = o as ScalarBucket;
        CheckParameter.ForAsFailure(bucket);

        // Clear runs first, so current scalars are removed, with their visibility events, before
        // the copy.
        Clear();
        if (bucket != null)
        {
          // The source's Id is copied too, so a Clone carries the same Id as the bucket it came
          // from, not the Guid its constructor made.
          _id = bucket._id;

          foreach (Scalar scalar in bucket._scalars.Values)
          {
            Add(scalar);
          }
        }
      }
    }

    #endregion IDeepCopyableFrom Members

    #region IEnumerable Members

    public IEnumerator GetEnumerator()
    {
      lock (_key)
      {
        // The lock covers only creating the enumerator. Iteration runs outside it, and adding or
        // removing a scalar meanwhile makes the dictionary enumerator throw
        // InvalidOperationException.
        return _scalars.Values.GetEnumerator();
      }
    }

    #endregion IEnumerable Members

    #region ICloneable Members

    public object Clone()
    {
      lock (_key)
      {
        ScalarBucket bucket = new ScalarBucket();
        bucket.CopyFrom(this);
        return bucket;
      }
    }

    #endregion ICloneable Members
  }

  #endregion ScalarBucket Class

  #region Bucket Events
  /// <summary>
  /// Event data for a value change at ScalarIndex of one scalar, together with its bucket location.
  /// </summary>
  public class ScalarChangedEventArgs : SingleEventArgs
  {
    private readonly ScalarBucketLocation _location;
    public ScalarBucketLocation Location { get { return _location; } }

    private readonly Guid _scalarId;
    public Guid ScalarId { get { return _scalarId; } }

    private readonly int _scalarIndex;
    public int ScalarIndex { get { return _scalarIndex; } }

    public ScalarChangedEventArgs(ScalarBucketLocation location, Guid scalarId, int scalarIndex)
      : base(1) // EventType.ScalarChanged
    {
      // The location must not be null; id and index are stored as given.
      CheckParameter.ForNull(location);
      _location = location;
      _scalarId = scalarId;
      _scalarIndex = scalarIndex;
    }

    public override string ToString()
    {
      return "ScalarChangedEventArgs ScalarId=" + ScalarId.ToString() + " ScalarIndex=" + ScalarIndex.ToString();
    }
  }

  public class ScalarArrayAugmentedEventArgs : SingleEventArgs
  {
    private readonly ScalarBucketLocation _location;
    public ScalarBucketLocation Location { get { return _location; } }

    private readonly Guid _scalarId;
    public Guid ScalarId { get { return _scalarId; } }

    private readonly int _scalarIndex;
    public int Index { get { return _scalarIndex; } }

    public ScalarArrayAugmentedEventArgs(ScalarBucketLocation location, Guid scalarId, int scalarIndex)
      : base(4) // EventType.ScalarArrayAugmented
    {
      CheckParameter.ForNull(location);
      _location = location;
      _scalarId = scalarId;
      _scalarIndex = scalarIndex;
    }
  }

  public class ScalarArrayDiminishedEventArgs : SingleEventArgs
  {
    private readonly ScalarBucketLocation _location;
    public ScalarBucketLocation Location { get { return _location; } }

    private readonly Guid _scalarId;
    public Guid ScalarId { get { return _scalarId; } }

    private readonly int _scalarIndex;
    public int Index { get { return _scalarIndex; } }

    private readonly int _numberRemoved;
    public int NumberRemoved { get { return _numberRemoved; } }

    public ScalarArrayDiminishedEventArgs(ScalarBucketLocation location, Guid scalarId, int scalarIndex,
      int numberRemoved)
      : base(5) // EventType.ScalarArrayDiminished
    {
      CheckParameter.ForNull(location);
      _location = location;
      _scalarId = scalarId;
      _scalarIndex = scalarIndex;
      _numberRemoved = numberRemoved;
    }
  }

  public class ScalarBucketAddedEventArgs : SingleEventArgs
  {
    private readonly ScalarBucketLocation _location;
    public ScalarBucketLocation Location { get { return _location; } }

    public ScalarBucketAddedEventArgs(ScalarBucketLocation location)
      : base(9)
    {
      CheckParameter.ForNull(location);
      _location = location;
    }
  }

  public class ScalarBucketRemovedEventArgs : SingleEventArgs
  {
    private readonly ScalarBucketLocation _location;
    public ScalarBucketLocation Location { get { return _location; } }

    public ScalarBucketRemovedEventArgs(ScalarBucketLocation location)
      : base(10)
    {
      CheckParameter.ForNull(location);
      _location = location;
    }
  }

  #endregion Bucket Events
}
