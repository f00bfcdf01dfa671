namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
  using System;
  using System.IO;

  using CalroVex.CommonComponents.General;
  using CalroVex.CommonComponents.General.FastSerialization;

  using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
  using CalroVex.Common.LegacyTriFileFormat;
  using CalroVex.Common.General.EAVDataFormat;
  using Immutable2;
  using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

  public class Options : IWritable,
                         ILegacyFormatReadable,
                         IHasScalars,
                         IVersionable,
                         ICloneable,
                         IDeepCopyableFrom,
                         ITransactionable,
                         IDisposable
  {

    /// <summary>
    /// Contains write, clear, and copy logic for scalars.
    /// </summary>
    private ScalarPool scalars = new ScalarPool(ScalarBucketIdsInstrument.Options);

    #region ITransactionable Members

    protected TransactedEventsManager events;
    /// <summary>
    /// Provides events that are raised after a DataChanged event occurs inside a transaction.
    /// </summary>
    public TransactedEventsManager Events
    {
      get
      {
        return this.events;
      }
    }

    #region --- Transaction stuff ---

    protected ITransactionManager transactionManager;
    protected object key = new object();

    public Options()
    {
      // events must exist before the TransactionManager setter runs, because the setter reads
      // events.TransactionActive.
      events = new TransactedEventsManager(this);

      TransactionManager = new TransactionManager();
    }

    /// <summary>
    /// Gets or sets the object that manages the transaction state and client calls to DatSetInit and EndDataSetInit.
    /// </summary>
    public ITransactionManager TransactionManager
    {
      get
      {
        lock (key)
        {
          return transactionManager;
        }
      }
      set
      {
        lock (key)
        {
          // if we are assigning a new transaction manager, hook into its events and
          // end any transaction that it says is active, and start one if we have one.
          if (transactionManager != value || transactionManager == null)
          {
            if (transactionManager != null)
            {
              // Handlers are removed from the old manager first, so that after a reassignment no
              // manager's transaction events reach this object twice.
              transactionManager.OnStartTransaction -= new EventHandler<EventArgs>(OnStartTransaction);
              transactionManager.OnEndTransaction -= new EventHandler<EventArgs>(OnEndTransaction);
            }
                      
            transactionManager = value == null? new TransactionManager() : value;
            // From here on, every lock in this class uses the manager's Key, so objects sharing a
            // manager also share one lock. The lock currently held is still the one on the
            // previous key.
            key = transactionManager.Key;
            // get our state in sync with the input manager
            if (transactionManager.TransactionActive && ! events.TransactionActive)
            {
              events.StartTransaction();
            }
            else if (!transactionManager.TransactionActive && events.TransactionActive)
            {
              events.EndTransaction();
            }
            // hook to listen to the new manager
            transactionManager.OnStartTransaction += new EventHandler<EventArgs>(OnStartTransaction);
            transactionManager.OnEndTransaction += new EventHandler<EventArgs>(OnEndTransaction);
          }
          // This runs even when the manager is unchanged, so the scalar pool always uses the same
          // manager as this object.
          SetTransactionManagerSubObjects(transactionManager);
        }
      }
    }

    /// <summary>
    /// Called whenever a new TransactionManager is created to allow any subordinate objects to get the same TM as the parent object.
    /// </summary>
    /// <param name="manager"></param>
    protected virtual void SetTransactionManagerSubObjects(ITransactionManager manager)
    {
      scalars.TransactionManager = manager;
    }

    void OnStartTransaction(object sender, EventArgs args)
    {
      this.Events.StartTransaction();
    }
        
    void OnEndTransaction(object sender, EventArgs args)
    {
      this.Events.EndTransaction();
    }

    #endregion

    /// <summary>
    /// Contains write, clear, and copy logic for scalars.
    /// </summary>
    public ScalarPool ScalarPool
    {
      get
      {
        lock (key)
        {
          return scalars;
        }
      }
    }

    #endregion

    #region --- IWritable Members ---

    /// <summary>
    /// Helper method to read the content of a ScalarPool
    /// </summary>
    private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
    {
      scalars.FastRead(reader, log, o);

      return true;
    }

    /// <summary>
    /// Helper method to write the scalar pool object to a file.
    /// </summary>
    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
        EntityId? resultId = scalars.Write(writer, context);
        writer.WriteField(entityId, Fields.ScalarPool, resultId);
    }

    /// <summary>
    /// This type identifies the kind of data object to the serialization code.
    /// </summary>
    private Int16 ObjectTypeId
    {
      get
      {
        // ObjectTypeId and Version are passed to both the read helper and the writer, so changing
        // either affects how existing data is read.
        return 10499; 
      }
    }

    /// <summary>
    /// Reads the legacy format.
    /// </summary>
    public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      lock( key )
      {
        bool result = true;

        FastSerializationReadHelper2 reader2 = new
          FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log,
                                                  this);

        byte version;
        int byteCount;
        // If PreRead fails, nothing is read and false is returned. The result of reading the
        // content is not checked.
        result = reader2.PreRead(out version, out byteCount);

        if (result)
        {
          this.FastReadContent(reader, log, version, byteCount, o);

          reader2.PostRead();
        }
        reader2 = null;
        return result;
      }
    }
    
    /// <summary>
    /// Writes the options to the writer.
    /// </summary>
    public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
    {
      lock( key )
      {
        return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version,
                                     FastWriteContent);
      }
    }

    #endregion

    #region --- IVersionable Members ---

        public Byte Version
        {
            get
            {
                return 1;
            }
        }
        
        #endregion

    #region --- ICloneable Members ---
    
    public virtual Object Clone()
    {
      lock (key)
      {
        // The clone gets its own new TransactionManager and lock; only the scalar values are
        // copied.
        Options newDOC = new Options();

        newDOC.CopyFrom( this );

        return newDOC; 
      }
    }

    #endregion
        
    #region --- IDeepCopyableFrom Members ---

    public virtual void CopyFrom(object o)
    {
      lock (key)
      {
        // The null and type checks run before the cast, so source is non-null below. Only this
        // object's lock is held, not the source's.
        CheckParameter.ForNull(o, null);
        CheckParameter.ForMismatchedType(o, this, null);

        Options source = o as Options;

        this.ScalarPool.CopyFrom(source.ScalarPool);
      }
    }
    
    #endregion

    /// <summary>
    /// Shortcut through to the TransactionManager
    /// causing the improved ITransactionable interface to be more seamless.
    /// </summary>
    public int StartTransaction()
    {
      // No lock is taken here; transactionManager is never null after construction.
      return this.transactionManager.StartTransaction();
    }

    /// <summary>
    /// Shortcut through to the TransactionManager
    /// causing the improved ITransactionable interface to be more seamless.
    /// </summary>
    public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
    {
      return this.transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
    }
        
    /// <summary>
    /// Shortcut through to the TransactionManager
    /// causing the improved ITransactionable interface to be more seamless.
    /// </summary>
    public int EndTransaction()
    {
      return this.transactionManager.EndTransaction();
    }

    #region IDispoable Members
    public void Dispose() 
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Unhooking keeps the manager from calling back into a disposed object. Dispose(false)
            // does nothing.
            if (this.transactionManager != null)
            {
              transactionManager.OnStartTransaction -= new EventHandler<EventArgs>(OnStartTransaction);
              transactionManager.OnEndTransaction -= new EventHandler<EventArgs>(OnEndTransaction);
            }

            // Cleanup managed stuff here
            if (this.scalars != null) scalars.Dispose();
        }
    }
    #endregion
  }
}
