using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using Immutable2;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.General.DataExport;
using FastSerial = CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.General.EAVDataFormat;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    /// <summary>
    /// Geometry base class.
    /// </summary>
    public abstract class GeometryBase
        : IHasScalars,
          IWritable,
          ILegacyFormatReadable,
          FastSerial.IVersionable,
          IGeometryTransaction,
          IDisposable,
          ITransactionable,
          IGeometryParameters
    {
        #region Fields
        /// <summary>
        /// The scalars pool.
        /// </summary>
        private ScalarPool _scalars = new ScalarPool(ScalarBucketIdsInstrument.Geometry);

        /// <summary>
        /// The dimensions scalar bucket.
        /// </summary>
        private ScalarBucket _dimBucket;

        /// <summary>
        /// The factors scalar bucket.
        /// </summary>
        private ScalarBucket _factorsBucket;

        /// <summary>
        /// The transaction manager.
        /// </summary>
        private ITransactionManager _transactionManager;

        /// <summary>
        /// The locking object.
        /// </summary>
        protected object key = new Object();

        #endregion

        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GeometryBase()
        {
            // Events must exist before TransactionManager is assigned, because the setter reads
            // Events.TransactionActive to bring it in line with the manager.
            this.Events = new TransactedEventsManager(this);
            // Assigning through the property hooks the start/end transaction events, replaces the
            // lock key with the manager's key and passes the manager to the scalar pool.
            this.TransactionManager = new TransactionManager();

            // The factors and dimensions buckets are cached in fields; the miscellaneous bucket is
            // always looked up again through the pool.
            this._factorsBucket = this._scalars.AddBucket(ScalarBucketIdsInstrument.GeometryFactors);
            this._dimBucket = this._scalars.AddBucket(ScalarBucketIdsInstrument.GeometryDimensions);
            this._scalars.AddBucket(ScalarBucketIdsInstrument.GeometryMiscellaneous);

            // This runs after all three buckets are added, because it dereferences DimBucket,
            // MiscBucket and FactorsBucket without null checks.
            this.connectBucketEvents();
        }
        #endregion

        #region Properties

        #region Buckets

        /// <summary>
        /// Gets the dimensions scalar bucket.
        /// </summary>
        /// <value>
        /// The dim bucket.
        /// </value>
        public ScalarBucket DimBucket
        {
            get
            {
                ScalarBucket b;

                // The cached field is filled from the pool on first use after it has been cleared,
                // for example after a read has rebuilt the pool.
                lock (this.key)
                    b = _scalars == null ? null : (this._dimBucket ?? (this._dimBucket =
                        this._scalars.GetChildBucket(ScalarBucketIdsInstrument.GeometryDimensions)));

                return b;
            }
        }

        /// <summary>
        /// Gets the factors scalar bucket.
        /// </summary>
        /// <value>
        /// The factors bucket.
        /// </value>
        public ScalarBucket FactorsBucket
        {
            get
            {
                ScalarBucket b;

                // Same lazy refill as DimBucket, under the shared lock key.
                lock (this.key)
                    b = _scalars == null ? null : (this._factorsBucket ?? (this._factorsBucket =
                        this._scalars.GetChildBucket(ScalarBucketIdsInstrument.GeometryFactors)));

                return b;
            }
        }

        /// <summary>
        /// Gets the miscellaneous scalar bucket.
        /// </summary>
        /// <value>
        /// The misc bucket.
        /// </value>
        public ScalarBucket MiscBucket
        {
            get
            {
                lock (this.key)
                    return
                        this._scalars == null
                            ? null
                            : this._scalars.GetChildBucket(ScalarBucketIdsInstrument.GeometryMiscellaneous);
            }
        }
        #endregion

        #endregion


        #region Computed Properties

        public abstract byte Version { get; }

        protected abstract short ObjectTypeId { get; }

        #endregion

        #region ScalarBucket events

        /// <summary>
        /// The pool and all three child buckets must exist here, or this throws.
        /// </summary>
        private void connectBucketEvents()
        {
            this._scalars.Events.OnChanged += this.ScalarChanged;
            this.DimBucket.Events.OnChanged += this.DimensionChanged;
            this.MiscBucket.Events.OnChanged += this.MiscellaneousChanged;
            this.FactorsBucket.Events.OnChanged += this.FactorsChanged;
        }

        private void disconnectBucketEvents()
        {
            this._scalars.Events.OnChanged -= this.ScalarChanged;
            this.DimBucket.Events.OnChanged -= this.DimensionChanged;
            this.MiscBucket.Events.OnChanged -= this.MiscellaneousChanged;
            this.FactorsBucket.Events.OnChanged -= this.FactorsChanged;
        }

        private void disposeScalarPool()
        {
            this.disconnectBucketEvents();

            this.DimBucket.Dispose();
            this.MiscBucket.Dispose();
            this.FactorsBucket.Dispose();

            this._scalars.Dispose();

            this._dimBucket = null;
            this._factorsBucket = null;
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Event handler for ScalarPool changed events.
        /// </summary>
        /// <param name="sender">The object requesting the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ScalarChanged(
            object sender,
            MultipleEventArgs e)
        {

        }

        /// <summary>
        /// Event handler for dimension bucket changed events.
        /// </summary>
        /// <param name="sender">The object requesting the event.</param>
        /// <param name="e">The event arguments.</param>
        private void DimensionChanged(
            object sender,
            MultipleEventArgs e)
        {
            // Derived dimension handling runs inside a transaction, so the changes it makes are
            // grouped with the dimension change.
            using (var t = Transaction.On(this))
                OnDimensionChanged(e);
        }

        /// <summary>
        /// Event handler for Miscellaneous bucket changed events.
        /// </summary>
        /// <param name="sender">The object requesting the event.</param>
        /// <param name="e">The event arguments.</param>
        private void MiscellaneousChanged(
            object sender,
            MultipleEventArgs e)
        {
            // Unlike the dimension and factor handlers, this hook is not wrapped in a transaction.
            OnMiscellaneousChanged(e);
        }

        /// <summary>
        /// Event handler for factor bucket changed events.
        /// </summary>
        /// <param name="sender">The object requesting the event.</param>
        /// <param name="e">The event arguments.</param>
        private void FactorsChanged(
            object sender,
            MultipleEventArgs e)
        {
            // Factor handling runs inside a transaction, the same as dimension changes.
            using (var t = Transaction.On(this))
                OnFactorsChanged(e);
        }

        #endregion

        #region ScalarBucket change notify hooks

        protected abstract void OnDimensionChanged(
            MultipleEventArgs e);

        protected abstract void OnMiscellaneousChanged(
            MultipleEventArgs e);

        protected abstract void OnFactorsChanged(
            MultipleEventArgs e);

        #endregion

        #region ITransactionable implemetation

        /// <summary>
        /// Gets the scalar pool.
        /// </summary>
        /// <value> The scalar pool.
        /// </value>
        public ScalarPool ScalarPool
        {
            get
            {
                lock (this.key)
                    return this._scalars;
            }
        }

        /// <summary>
        /// Gets or sets the transaction manager. saves it to the appropriate scalar bucket on 'set'
        /// </summary>
        public ITransactionManager TransactionManager
        {
            get { return _transactionManager; }
            set
            {
                // The old manager is always unhooked before the hooks are added, so assigning the
                // same manager again does not leave a duplicate subscription.
                if (_transactionManager != null)
                {
                    // Unhook from transaction started/ended events
                    _transactionManager.OnStartTransaction -= this.onStartTransaction;
                    _transactionManager.OnEndTransaction -= this.onEndTransaction;
                }

                // A null value is replaced with a new manager, so the property is never null after
                // a set.
                this._transactionManager = value ?? new TransactionManager();

                // The lock object becomes the manager's key, so this geometry and the manager lock
                // on the same object. A thread that already holds the old key does not hold the
                // new one.
                key = _transactionManager.Key;

                // This brings the events manager in line with the new manager's current state
                // before the hooks are added, because a transaction may already be open.
                if (_transactionManager.TransactionActive && !this.Events.TransactionActive)
                    this.Events.StartTransaction();
                else if (!_transactionManager.TransactionActive && this.Events.TransactionActive)
                    this.Events.EndTransaction();

                _transactionManager.OnStartTransaction += this.onStartTransaction;
                _transactionManager.OnEndTransaction += this.onEndTransaction;

                // The pool follows the same manager, so scalar changes join the same transactions.
                this._scalars.TransactionManager = _transactionManager;
            }
        }

        /// <summary>
        /// Event handler for events that are raised when a transaction is started.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        private void onStartTransaction(
            object sender,
            EventArgs args)
        {
            this.Events.StartTransaction();
        }

        /// <summary>
        /// Event handler for events that are raised after a transaction is ended.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        private void onEndTransaction(
            object sender,
            EventArgs args)
        {
            this.Events.EndTransaction();
        }
        #endregion

        public TransactedEventsManager Events
        {
            get;
            private set;
        }

        #region Read/Write Methods

        public System.Nullable<EntityId> Write(IWriter writer, object context,
        System.Nullable<EntityId> entityIdToUse = null,
                    Immutable2.Keyword elementKeyword = null)
        {
            lock (key)
            {
                // Serialization holds the lock, so scalars are not changed while they are written.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            DumpScalars();
            // The pool is written as its own entity, and only its id is stored in this object's
            // field.
            EntityId? poolEntity = ScalarPool.Write(writer, context);
            // write the Id for the scalar pool.
            writer.WriteField<Field<long>>(entityId, Fields.ScalarPool, poolEntity);

        }

        public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, Object o)
        {
            CheckParameter.ForNull(reader, null);

            return
                new FastSerial.FastSerializationReadHelper(
                    ObjectTypeId,
                    Version, FastReadContent)
                .Read(reader, log, this);
        }

        /// <summary>
        /// The order matters: the handlers are detached and the old buckets are disposed before the
        /// pool is refilled. The handlers are attached again only after FastRead has created the
        /// new buckets.
        /// </summary>
        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // disposeScalarPool also calls disconnectBucketEvents, so the handlers are detached a
            // second time here.
            disconnectBucketEvents();
            disposeScalarPool();
            ScalarPool.Clear();

            // read the scalar pool.  We don't need to actually do anything with the entity id for it since
            // it is the same instrument and object for this pool that wrote out the scalar pool when reading
            // this element in the same live instrument.
            ScalarPool.FastRead(reader, log, o);

            // The bucket getters find the freshly read buckets here, because disposeScalarPool
            // cleared the cached fields.
            connectBucketEvents();

            DumpScalars();

            _scalars.GetLocation(_factorsBucket);

            // This method always reports success; a failure can only surface as an exception from
            // the pool read.
            return true;
        }

        #endregion

        public virtual string GeometryTypeLabel
        {
            get { return "Unknown"; }
        }

        public virtual IParameterInformationList GetGeometryParameters(
            IGeometryParametersHelperBase geometryHelper,
            ParameterInformationExportMode exportModes,
            IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer)
        {
            // Start with an empty geometry and allow each specialization to fill in checking the geometry argument's type as needed.
            return new RheologyFileGeometryParameters().GetGeometryParameters(
                ScalarPool,
                GeometryType.NoGeometry,
                DimensionScalars,
                AdditionalOptionalParameters,
                new List<GeometryDimensionInformation>(),
                geometryHelper,
                exportModes,
                dataExportFieldByScalarIdByBucketIdContainer);
        }


        public virtual IParameterInformationList GetNumericGeometryDimensionParameters(ParameterInformationExportMode exportModes)
        {
            return new ParameterInformationList(exportModes);
        }

        protected virtual List<GeometryDimensionInformation> DimensionScalars
        {
            get { return new List<GeometryDimensionInformation>(); }
        }

        protected virtual List<OptionalParameter> AdditionalOptionalParameters
        {
            get { return new List<OptionalParameter>(); }
        }

        /// <summary>
        /// The ids of the dimension scalars followed by those of the optional parameters.
        /// </summary>
        public List<Guid> GetAllGeometryParamScalarIds()
        {
            List<Guid> allParams = new List<Guid>();
            foreach (GeometryDimensionInformation ds in DimensionScalars)
            {
                allParams.Add(ds.ScalarId);
            }
            foreach (OptionalParameter param in AdditionalOptionalParameters)
            {
                allParams.Add(param.ParameterId);
            }

            return allParams;
        }

        #region IDispose
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// This is separate from Dispose(), which does nothing, so the pool is released only when a
        /// caller invokes dispose(true).
        /// </summary>
        public void dispose(bool disposing)
        {
            if (disposing)
            {
                disposeScalarPool();

                this._transactionManager.OnStartTransaction -= onStartTransaction;
                this._transactionManager.OnEndTransaction -= onEndTransaction;
            }
        }
        #endregion //IDispose

        #region ITransaction Members

        public int StartTransaction()
        {
            return this._transactionManager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeOut, int milliSeconds)
        {
            return this._transactionManager.StartTransaction(exceptionOnTimeOut, milliSeconds);
        }

        public int EndTransaction()
        {
            return this._transactionManager.EndTransaction();
        }

        #endregion

        /// <summary>
        /// Diagnostic trace of every child bucket, its scalar values and its location ids. It is
        /// called on every write and every read.
        /// </summary>
        public void DumpScalars()
        {
            Trace.WriteLine(" ============ dumpScalars ============ " + _scalars.MainBucket.Id.ToString());
            foreach (var bucket in _scalars.GetChildBuckets(_scalars.MainBucket))
            {
                Trace.WriteLine("  Child: " + bucket.Id.ToString() + " count: " + bucket.Ids.Count.ToString());
                for (int i = 0; i < bucket.Ids.Count; i++)
                {
                    Trace.WriteLine("     Scalar: " + bucket.Ids[i].ToString() + " = " + bucket[bucket.Ids[i]]?.ToString());
                }
                var loc = _scalars.GetLocation(bucket);
                Trace.WriteLine("  Location count: " + loc.Count.ToString());
                for (int i = 0; i < loc.Count; i++)
                {
                    Trace.WriteLine("    Location id:" + loc.GetId(i).ToString());
                }
            }
        }
    }
}
