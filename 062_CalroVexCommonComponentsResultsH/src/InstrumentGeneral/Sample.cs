using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using ValueStorageType = CalroVex.CommonComponents.General.ValueStorageType;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Represents the Sample Data fields shown in the Sample Tab of the MIC/MIS application.
    /// It is responsible for all the Sample Scalars and exposes and wraps them into more specific helper properties (Sample.Name for e.g.)
    /// </summary>
    public class Sample : IWritable, ILegacyFormatReadable, IHasScalars, ICloneable, IDeepCopyableFrom, ITransactionable, IDisposable, IFormattable
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so subscribers keep the same
        /// instance for the life of the Sample.
        /// </summary>
        private readonly TransactedEventsManager _events;
        private ITransactionManager _transactionManager;

        public TransactedEventsManager Events
        {
            get { return _events; }
        }
        /// <summary>
        /// Get or Set the Sample Name
        /// </summary>
        public string Name
        {
            // Every accessor below locks Key and casts the stored scalar to SuperValue. The cast
            // throws if the scalar under that id is not a SuperValue.
            get { lock (Key) { return ((SuperValue)Scalars[ScalarIds.Name]).GetString(); } }
            set { lock (Key) {((SuperValue)Scalars[ScalarIds.Name]).SetValue(value); } }
        }
        /// <summary>
        /// Gets or Sets the Sample Notes
        /// </summary>
        public string Notes
        {
            get { lock (Key) { return ((SuperValue)Scalars[ScalarIds.Notes]).GetString(); } }
            set { lock (Key) { ((SuperValue)Scalars[ScalarIds.Notes]).SetValue(value); } }
        }
        /// <summary>
        /// Gets or Sets the Sample Operator
        /// </summary>
        public string Operator
        {
            get { lock (Key) { return ((SuperValue)Scalars[ScalarIds.Operator]).GetString(); } }
            set { lock (Key) { ((SuperValue)Scalars[ScalarIds.Operator]).SetValue(value); } }
        }
        /// <summary>
        /// Gets or Sets the Sample Project
        /// </summary>
        public string Project
        {
            get { lock (Key) { return ((SuperValue)Scalars[ScalarIds.Project]).GetString(); } }
            set { lock (Key) { ((SuperValue)Scalars[ScalarIds.Project]).SetValue(value); } }
        }
        /// <summary>
        /// Gets or Sets the Sample Directory
        /// </summary>
        public string Directory
        {
            get { lock (Key) { return ((SuperValue)Scalars[ScalarIds.Directory]).GetString(); } }
            set { lock (Key) { ((SuperValue)Scalars[ScalarIds.Directory]).SetValue(value); } }
        }
        /// <summary>
        /// Sets or returns whether the user wants to use the current sample name as the default for the next file.
        /// </summary>
        public bool UseSampleName
        {
            get { lock (Key) { return ((SuperValue)Scalars[ScalarIds.UseSampleName]).GetBool(); } }
            set { lock (Key) { ((SuperValue)Scalars[ScalarIds.UseSampleName]).SetValue(value); } }
        }
        /// <summary>
        /// Sets or returns whether the user wants to reset the run number when the sample name is changed from the old name.
        /// </summary>
        public bool SampleResetRunNumber
        {
            get { lock (Key) { return ((SuperValue)Scalars[ScalarIds.SampleResetRunNumber]).GetBool(); } }
            set { lock (Key) { ((SuperValue)Scalars[ScalarIds.SampleResetRunNumber]).SetValue(value); } }
        }
        /// <summary>
        /// Sets or returns whether the user wants to enable automatic saving of data at the end of the test to a .tri file.
        /// </summary>
        public bool SampleAutoSave
        {
            get { lock (Key) { return ((SuperValue)Scalars[ScalarIds.SampleAutoSave]).GetBool(); } }
            set { lock (Key) { ((SuperValue)Scalars[ScalarIds.SampleAutoSave]).SetValue(value); } }
        }
        /// <summary>
        /// gets or Sets the output file name to use. As we are dealing with host systems, there is no way to remove file system limitations 
        /// (such as illegal characters). Thus you should pass a string that has been aloready validated for the file system.
        /// </summary>
        public string FileName
        {
            // Goes through the ScalarPool property, which returns the same pool as Scalars.
            // SampleFileName is added to that pool in the constructor.
            get { lock (Key) { return ((SuperValue)ScalarPool[ScalarIds.SampleFileName]).GetString(); } }
            set { lock (Key) { ((SuperValue)ScalarPool[ScalarIds.SampleFileName]).SetValue(value); } }
        }
        /// <summary>
        /// Gets or Sets the Sample Template
        /// </summary>
        public string SampleTemplate
        {
            get { lock (Key) { return ((SuperValue)Scalars[ScalarIds.SampleTemplate]).GetString(); } }
            set { lock (Key) { ((SuperValue)Scalars[ScalarIds.SampleTemplate]).SetValue(value); } }
        }
        /// <summary>
        /// gets or Sets the Sample Path
        /// </summary>
        public string SamplePath
        {
            get { lock (Key) { return ((SuperValue)Scalars[ScalarIds.SamplePath]).GetString(); ; } }
            set { lock (Key) { ((SuperValue)Scalars[ScalarIds.SamplePath]).SetValue(value); } }
        }


        /// <summary>
        /// Stores the Sample Specific Scalars for the current sample (Name, Notes, Directory etc.)
        /// </summary>
        protected ScalarPool Scalars = new ScalarPool(ScalarBucketIdsInstrument.Sample);
        /// <summary>
        /// Stores the User Specific Scalars for the current sample
        /// </summary>
        protected ResultsScalars UserSampleScalars = new ResultsScalars(ScalarBucketIdsInstrument.UserDefined);
        /// <summary>
        /// Holds our synchronization lock
        /// </summary>
        protected object Key = new object();


        /// <summary>
        /// Constructor
        /// </summary>
        public Sample()
        {
            // Must come before the TransactionManager assignment, because the setter reads
            // _events.TransactionActive.
            _events = new TransactedEventsManager(this);
            // Assigning through the property subscribes to transaction start and end, replaces Key
            // with the manager's key, and passes the manager to both pools.
            TransactionManager = new TransactionManager();

            // These three scalars are added before SetDefaults runs, because SetDefaults writes
            // SampleResetRunNumber and SampleAutoSave and their ids must already be in the main
            // bucket.
            ScalarPool.MainBucket.Add(ScalarIds.SampleFileName);
            ScalarPool.MainBucket.Add(new Scalar(ScalarIds.SampleResetRunNumber, ValueStorageType.Bool, default(SuperValueType), true, true));
            ScalarPool.MainBucket.Add(new Scalar(ScalarIds.SampleAutoSave, ValueStorageType.Bool, default(SuperValueType), true));

            // Set Defaults
            SetDefaults();
        }

        /// <summary>
        /// Sets the intial values of the Scalars in the current Sample Object
        /// </summary>
        private void SetDefaults()
        {
            // Project, Directory and FileName are not set here. After construction, UseSampleName
            // and SampleResetRunNumber are false and SampleAutoSave is true.
            lock (Key)
            {
                Name = string.Empty;
                Notes = string.Empty;
                Operator = string.Empty;
                SamplePath = string.Empty;
                SampleTemplate = string.Empty;
                UseSampleName = false;
                SampleResetRunNumber = false;
                SampleAutoSave = true;
            }
        }

        /// <summary>
        /// gets or Sets the current transaction manager for the Sample
        /// </summary>
        public ITransactionManager TransactionManager
        {
            get { lock (Key) { return _transactionManager; } }
            set
            {
                lock (Key)
                {
                    // Rebinds only for a different manager, or when none is set yet. Reassigning
                    // the same instance skips rebinding but still reaches
                    // SetTransactionManagerSubObjects below.
                    if (!ReferenceEquals(_transactionManager, value) || ReferenceEquals(_transactionManager, null))
                    {
                        if (_transactionManager != null)
                        {
                            // Unhook from the old manager first, so it stops forwarding
                            // transaction events into this Sample.
                            _transactionManager.OnStartTransaction -= OnStartTransaction;
                            _transactionManager.OnEndTransaction -= OnEndTransaction;
                        }
                        // Null is replaced by a new TransactionManager, so _transactionManager is
                        // never null once this setter has run.
                        _transactionManager = value ?? new TransactionManager();

                        // From here on, every lock in this Sample uses the manager's key, shared
                        // with whatever else uses that manager.
                        Key = _transactionManager.Key;

                        // Bring Events into the new manager's transaction state, so a transaction
                        // already open on that manager is mirrored here at once.
                        if (_transactionManager.TransactionActive && !_events.TransactionActive)
                            _events.StartTransaction();
                        else if (!_transactionManager.TransactionActive && _events.TransactionActive)
                            _events.EndTransaction();

                        _transactionManager.OnStartTransaction += OnStartTransaction;
                        _transactionManager.OnEndTransaction += OnEndTransaction;
                    }

                    // Runs even when the manager is unchanged, so the pools always follow the
                    // current manager.
                    SetTransactionManagerSubObjects(_transactionManager);
                }
            }
        }

        /// <summary>
        /// sets the transaction manager (<seealso cref="TransactionManager"/> of the Sample object.
        /// </summary>
        /// <param name="manager"></param>
        protected virtual void SetTransactionManagerSubObjects(ITransactionManager manager)
        {
            // The sample pool and the user scalars share one manager, so a transaction covers
            // both.
            Scalars.TransactionManager = manager;
            UserScalars.TransactionManager = manager;
        }

        /// <summary>
        /// Performs calculations required when the Sample changes.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="backupSample"></param>
        /// <param name="resultsDoc"></param>
        public virtual void ScalarChangedAfterRun(MultipleEventArgs e, Sample backupSample, IResultsDoc resultsDoc)
        {
            // The base hook does nothing. Derived samples override it to react to scalar changes.
            return;
        }

        /// <summary>
        /// These two handlers keep Events' transaction state in step with the manager's start and
        /// end notifications.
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
        /// Gets our Scalar pool which contains the Sample Scalars
        /// </summary>
        public ScalarPool ScalarPool { get { lock (Key) { return Scalars; } } }
        /// <summary>
        /// Gets our User Scalars for the current sample
        /// </summary>
        public ResultsScalars UserScalars { get { lock (Key) { return UserSampleScalars; } } }

        /// <summary>
        /// Reads a Sample from file, using the Fast Serialization format. Implements <seealso cref="ILegacyFormatReadable"/>.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The header is read and checked before any content. If PreRead fails, nothing else is
            // read and PostRead is not called.
            lock (Key)
            {
                FastSerializationReadHelper2 helper2 = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte fileVersion;
                int sizeByte;
                bool read = helper2.PreRead(out fileVersion, out sizeByte);
                if (!read) return false;

                // FastReadContent always returns true, so after a header that passes, the result
                // depends on PreRead alone.
                read = FastReadContent(reader, log, fileVersion, o);
                helper2.PostRead();
                return read;
            }
        }
        /// <summary>
        /// Writes a Sample to file using the fast serialization format.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        /// <param name="entityIdToUse"></param>
        /// <param name="elementKeyword"></param>
        /// <returns></returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // Header, type id and version come from Functions.WriteObject; the body comes from
                // FastWriteContent.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        /// <summary>
        /// Reads a Sample from file, using the Fast Serialization format.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="fileVersion"></param>
        /// <returns></returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte fileVersion, object o)
        {
            // The sample pool is always read first. Only version 2 and later files carry user
            // scalars; for version 1, UserSampleScalars keeps the values it already held.
            Scalars.FastRead(reader, log, o);
            if (fileVersion >= 2)
            {
                UserSampleScalars.FastRead(reader, log, o);
                // Rebuilt after loading, so the displayable variables match the scalars just read.
                UserSampleScalars.CreateVariablesForDisplayable();
            }
            return true;
        }
        /// <summary>
        /// Writes a Sample to file using the Fast serailization format.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="entityId"></param>
        /// <param name="context"></param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Each pool is written as its own entity and linked to the sample entity through its
            // field.
            var scalarsEntityId = Scalars.Write(writer, context);
            writer.WriteField(entityId, Fields.ScalarPool, scalarsEntityId);

            var userScalarsEntityId = UserSampleScalars.Write(writer, context);
            writer.WriteField(entityId, Fields.UserSampleScalars, userScalarsEntityId);
        }
        /// <summary>
        /// gets the Fast serialization format object type id that identifies SampleData
        /// </summary>
        private short ObjectTypeId { get { return 10496; } }
        /// <summary>
        /// gets the current Fast serailization format object version for SampleData
        /// </summary>
        private byte Version { get { return 2; } }


        /// <summary>
        /// Clones the current Sample object and returns the new Sample Object
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // Always builds a plain Sample with defaults, then copies both pools into it.
            lock (Key)
            {
                var s = new Sample();
                s.CopyFrom(this);
                return s;
            }
        }
        /// <summary>
        /// Copies the sample from another sample object
        /// </summary>
        /// <param name="o"></param>
        public virtual void CopyFrom(object o)
        {
            lock (Key)
            {
                // The argument checks come before the cast below.
                CheckParameter.ForNull(o);
                CheckParameter.ForMismatchedType(o, this);

                Sample s = (Sample)o;
                // Copies only the two pools. The transaction manager, Key and Events stay this
                // object's own.
                ScalarPool.CopyFrom(s.ScalarPool);
                UserSampleScalars.CopyFrom(s.UserSampleScalars);
            }
        }

        /// <summary>
        /// Disposes the current Sample Object.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposes the current Sample Object.
        /// </summary>
        /// <param name="disposing"></param>
        public virtual void Dispose(bool disposing)
        {
            // The transaction handlers are unhooked and the two pools released, only when
            // disposing is true. No finalizer is declared here.
            if (disposing)
            {
                if (_transactionManager != null)
                {
                    _transactionManager.OnStartTransaction -= OnStartTransaction;
                    _transactionManager.OnEndTransaction -= OnEndTransaction;
                }
                if (Scalars != null) Scalars.Dispose();
                if (UserSampleScalars != null)
                {
                    UserSampleScalars.Dispose();
                }
            }
        }

        #region ITransactionable

        // Interface functions.
        //
        public int StartTransaction()
        {
            // These three calls go straight to the manager, which the constructor has already set.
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
        #endregion // end ITransactionable

        /// <summary>
        /// Export Sample to a Tabular  CSV Format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The default text export uses the FormatActiveUserScalars format and the current
            // culture.
            return ToString(FileExportDetails.FormatActiveUserScalars.ToString(), CultureInfo.CurrentCulture) as string;
        }

        /// <summary>
        /// Exports the sample to
        /// </summary>
        /// <param name="format"></param>
        /// <param name="formatProvider"></param>
        /// <returns></returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // A null format, or one starting with the name of FileExportDetails.Default, exports
            // nothing.
            if (format == null) return string.Empty;
            if (format.StartsWith(FileExportDetails.Default.ToString())) return string.Empty;

            // Any format containing the name of TextColumnSeparator.Comma gives comma columns,
            // otherwise tabs. For example, a format containing Basic and Comma, with Name "S1" and
            // Notes "n", gives the name label, a comma and S1, then CRLF, then the notes label, a
            // comma and n, then CRLF.
            char colSep = format.Contains(TextColumnSeparator.Comma.ToString()) ? ',' : '\t';

            StringBuilder headStr = new StringBuilder();
            headStr.Append(CalroVex.Common.ResultsHandler.Properties.Resources.SampleName);
            headStr.Append(colSep);
            headStr.Append(Name);
            // The notes line appears only for formats starting with Basic. Every other format
            // exports the name line alone, ending in CRLF.
            if (format.StartsWith(FileExportDetails.Basic.ToString()))
            {
                headStr.Append("\r\n");
                headStr.Append(CalroVex.Common.ResultsHandler.Properties.Resources.SampleNotes);
                headStr.Append(colSep);
                headStr.Append(Notes);
            }
            headStr.Append("\r\n");
            return headStr.ToString();
        }
    }
}
