using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Encapsulates a DMTA ArInstrument Settings module.  In general, this implementation defers
    /// all communications to the actual instrument, which must be embedded via a call to the
    /// accompanying constructor, and merely handles the responsibility of file load/save.  The
    /// intent is to operate such that there is one source of truth for all of these "settings" on
    /// the actual instrumentation itself and provide read/write facilities via the binary save 
    /// file format.
    /// </summary>
    internal class ArInstrumentSettings : IWritable, ILegacyFormatReadable, IDisposable
    {

        #region Data

        /// <summary>
        /// Created in the constructor, owned and disposed by this instance; the Scalars property
        /// hands out the same reference.
        /// </summary>
        private readonly ScalarPool _scalars;

        /// <summary>
        /// Flag which indicates that DMTA programmer has already called
        /// Dispose on this instance, they do not need to do it again.
        /// </summary>
        private bool _alreadyDisposed = false;

        /// <summary>
        /// Replaced in the constructor by the pool's transaction key, so these accessors and the
        /// pool's own transactions share one lock.
        /// </summary>
        private readonly Object _key = new Object();

        /// <summary>
        /// Scalars always present after construction and after every load; any missing one is added
        /// by AddMissingScalars with the instrument's default.
        /// </summary>
        private readonly List<Guid> _requiredScalars = new List<Guid>
        {
            RheologyScalarIds.Inertia, 
            ARScalarIds.ARInstrumentInertiaCalibrated,
            ARScalarIds.ARInstrumentInertiaCalibrationDate,
            ARScalarIds.ARUVCalibration,
            ScalarIds.TempCntrlCameraLightG,
            ARScalarIds.ARPeripheralLight,
            RheologyScalarIds.ProcedureAutoTensRSAMode,
            RheologyScalarIds.ProcedureMinAutoTensionFactor,
            RheologyScalarIds.ProcedureMinForceAutoTension
        };

        #endregion

        #region Public Members

        #region Constructor

        /// <summary>
        /// Creates an interface to common ArInstrumentSettings users
        /// </summary>
        /// <param name="instrument">AR ArWorkspace instrument.</param>
        public ArInstrumentSettings(ArInstrument instrument)
        {
            // Must be assigned before AddMissingScalars, which asks the instrument for default
            // values.
            Instrument = instrument;
            _scalars = new ScalarPool();
            // Needs the pool created on the line before; the initial new Object() is never used
            // for locking.
            _key = _scalars.TransactionManager.Key;
            AddMissingScalars();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Represent the inertia property of the instrument as stored on the instrument.  It is
        /// acquired by a calibration routine and stored in a scalar.
        /// </summary>
        public double InstrumentInertia
        {
            get
            {
                lock (_key)
                {
                    return _scalars.MainBucket[RheologyScalarIds.Inertia].GetDouble();
                }
            }
            set
            {
                lock (_key)
                {
                    // Compared with a tolerance so tiny floating point differences neither count
                    // as a change nor set AnyScalarsChanged.
                    if (!DoubleRange.AreValuesEqual(InstrumentInertia, value))
                    {
                        _scalars.MainBucket[RheologyScalarIds.Inertia].SetValue(value);
                        OnScalarsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Represent the inertia calibrated property of the instrument as stored on the instrument.  It is
        /// acquired by a calibration routine and stored in a scalar.
        /// </summary>
        public bool InstrumentInertiaCalibrated
        {
            get
            {
                lock (_key)
                {
                    return _scalars.MainBucket[ARScalarIds.ARInstrumentInertiaCalibrated].GetBool();
                }
            }
            set
            {
                lock (_key)
                {
                    // Reading the property inside the lock re-enters the same lock, which is
                    // allowed because C# lock is reentrant on one thread.
                    if (InstrumentInertiaCalibrated != value)
                    {
                        _scalars.MainBucket[ARScalarIds.ARInstrumentInertiaCalibrated].SetValue(value);
                        OnScalarsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Represent the inertia calibrated date firmware scalar. It is
        /// acquired by a calibration routine and stored in a scalar.
        /// </summary>
        public DateTime InstrumentInertiaCalibrationDate
        {
            get
            {
                lock (_key)
                {
                    return _scalars.MainBucket[ARScalarIds.ARInstrumentInertiaCalibrationDate].GetDateTime();
                }
            }
            set
            {
                lock (_key)
                {
                    if (InstrumentInertiaCalibrationDate != value)
                    {
                        _scalars.MainBucket[ARScalarIds.ARInstrumentInertiaCalibrationDate].SetValue(value);
                        OnScalarsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Represent the instrument number UHP zero Heat Flow Calibration Date. .
        /// </summary>
        public DateTime UhpZeroheatFlowCalibrationDate
        {
            get
            {
                lock (_key)
                {
                    // Not among the required scalars; older files get it from the load fixup with
                    // DateTime.MinValue.
                    return _scalars.MainBucket[ARScalarIds.ArUhpZeroHeatFlowCalibrationDate].GetDateTime();
                }
            }
            set
            {
                lock (_key)
                {
                    if (UhpZeroheatFlowCalibrationDate != value)
                    {
                        _scalars.MainBucket[ARScalarIds.ArUhpZeroHeatFlowCalibrationDate].SetValue(value);
                        OnScalarsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Represent the instrument number UHP Zero Heat Flow Gradient Calibration span.
        /// </summary>
        public double UhpZeroheatFlowGradientSpan
        {
            get
            {
                lock (_key)
                {
                    return _scalars.MainBucket[ARScalarIds.UHPGradientCalibrationSpan].GetDouble();
                }
            }
            set
            {
                lock (_key)
                {
                    if (!DoubleRange.AreValuesEqual(UhpZeroheatFlowGradientSpan, value))
                    {
                        _scalars.MainBucket[ARScalarIds.UHPGradientCalibrationSpan].SetValue(value);
                        OnScalarsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Represent the instrument number UHP Zero Heat Flow(base line) Offset.
        /// </summary>
        public double UhpZeroheatFlowGradientOffset
        {
            get
            {
                lock (_key)
                {
                    return _scalars.MainBucket[ARScalarIds.UHPGradientCalibrationOffset].GetDouble();
                }
            }
            set
            {
                lock (_key)
                {
                    if (!DoubleRange.AreValuesEqual(UhpZeroheatFlowGradientOffset, value))
                    {
                        _scalars.MainBucket[ARScalarIds.UHPGradientCalibrationOffset].SetValue(value);
                        OnScalarsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Represent the instrument AutoAsphalt Calibration defaults Date.s.
        /// </summary>
        public DateTime AutoAsphaltCalibrationDate
        {
            get
            {
                lock (_key)
                {
                    // Not among the required scalars; older files get it from the load fixup with
                    // DateTime.MinValue.
                    return _scalars.MainBucket[ARScalarIds.ArAutoAsphaltCalibrationDate].GetDateTime();
                }
            }
            set
            {
                lock (_key)
                {
                    if (AutoAsphaltCalibrationDate != value)
                    {
                        _scalars.MainBucket[ARScalarIds.ArAutoAsphaltCalibrationDate].SetValue(value);
                        OnScalarsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// UV Calibration, representing the measured intensity of the UV light.
        /// </summary>
        public double UvCalibration
        {
            get
            {
                lock (_key)
                {
                    return _scalars.MainBucket[ARScalarIds.ARUVCalibration].GetDouble();
                }
            }
            set
            {
                lock (_key)
                {
                    if (!DoubleRange.AreValuesEqual(UvCalibration, value))
                    {
                        _scalars.MainBucket[ARScalarIds.ARUVCalibration].SetValue(value);
                        OnScalarsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// The intensity setting of the camera lights
        /// </summary>
        public int CameraLightingLevel
        {
            get
            {
                lock (_key)
                {
                    return _scalars.MainBucket[ScalarIds.TempCntrlCameraLightG].GetInt();
                }
            }
            set
            {
                lock (_key)
                {
                    if (CameraLightingLevel != value)
                    {
                        _scalars.MainBucket[ScalarIds.TempCntrlCameraLightG].SetValue(value);
                        OnScalarsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// The intensity setting of the peripheral light
        /// </summary>
        public int PeripheralLightingLevel
        {
            get
            {
                lock (_key)
                {
                    return _scalars.MainBucket[ARScalarIds.ARPeripheralLight].GetInt();
                }
            }
            set
            {
                lock (_key)
                {
                    if (PeripheralLightingLevel != value)
                    {
                        _scalars.MainBucket[ARScalarIds.ARPeripheralLight].SetValue(value);
                        OnScalarsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Represent the slot used by Oscillatory experiment to load compliance-in-air cal or mapping
        /// </summary>
        public int OscillatoryMapSlotNumber
        {
            get
            {
                lock (_key)
                {
                    // Neither required nor added by a load fixup, so the pool's indexer alone
                    // decides what happens when the scalar is missing.
                    return _scalars.MainBucket[ARScalarIds.OscMapSlotNumber].GetInt();
                }
            }
            set
            {
                lock (_key)
                {
                    if (OscillatoryMapSlotNumber != value)
                    {
                        _scalars.MainBucket[ARScalarIds.OscMapSlotNumber].SetValue(value);
                        OnScalarsChanged();
                    }
                }
            }
        }
        #endregion

        #endregion

        #region Scalars Related Items
        /// <summary>
        /// Gets a reference to the underlying ScalarPool holding the instrument analog settings.  Do not call any of the
        /// setters on the scalars in the pool or they will not be written to the instrument.
        /// It is implemented as a reference to a scalar pool which allows any consumers to directly access the settings instead
        /// of having to make calls through the object.
        /// </summary>
        public ScalarPool Scalars
        {
            get
            {
                return _scalars;
            }
        }

        /// <summary>
        /// Flag that tracks state between a save and any time one of the scalars changes from inside either the instrument or some other object.
        /// This is flag is set to TRUE when a scalar changes but NOT reset back to false if a later scalar changes back.
        /// </summary>
        public bool AnyScalarsChanged { get; set; }


        #endregion

        #region IXXX Implementation

        #region ILegacyFormatReadable

        /// <summary>
        /// Reads the specified tri file.
        /// </summary>
        /// 
        /// <param name="path">The path of the file to read the content from.</param>
        /// <param name="log">The structured log to write problems to.</param>
        ///
        /// <returns>Whether the file could be read or not</returns>
        public bool LoadFile(string path, IFastSerializationLog log)
        {
            // The bucket is emptied even if the file does not exist, so a missing file leaves only
            // the required scalars at their defaults.
            Trace.WriteLine("ArInstrumentSettings.LoadFile: " + path);

            lock (_key)
            {
                // Clear out old scalars...
                _scalars.MainBucket.Clear();

                // Load the new ones from the saved file
                if (File.Exists(path))
                {
                    // FileMode.Open with the File.Exists check above; a file removed between the two
                    // would throw here.
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (BinaryReader reader = new BinaryReader(fs))
                    {
                        // The outcome of Read is not used; success is judged only from the errors
                        // recorded in log.
                        Read(reader, log, null);
                    }
                }

                // Runs after reading so files without some required scalars still provide them.
                AddMissingScalars();
            }

            // A load with no file at all returns true, as nothing was logged.
            return !log.HasErrorsOrFatalErrors;
        }

        /// <summary>
        /// Writes the settings to the specified file
        /// </summary>
        /// <param name="path">The file to save to.</param>
        /// <returns>
        /// Whether the save was successful
        /// </returns>
        public bool SaveFile(string path)
        {
            // Skipped while an experiment is running and reported as success, so callers do not
            // treat the skip as a failure; AnyScalarsChanged stays set so a later save still
            // writes.
            bool success = false;

            // best not to overwrite settings if experiment running
            if (!Instrument.IsRunning)
            {
                Trace.WriteLine("ArInstrumentSettings.SaveFile: " + path);
                // An empty path writes nothing and returns false.
                if (path.Length > 0)
                {
                    // FileMode.Create truncates any existing file before writing starts.
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                    using (BinaryWriter writer = new BinaryWriter(fs))
                    using (LegacyTriFileFormatWriter legacyTriFileWriter = new LegacyTriFileFormatWriter(writer, true))
                    {
                        Write(legacyTriFileWriter, null);
                        success = true;
                        // Cleared only after a write that did not throw.
                        AnyScalarsChanged = false;
                    }
                }
            }
            else
            {
                success = true;
            }

            return success;
        }

        #endregion //ILegacyFormatReadable

        #region IWritable

        /// <summary>
        /// Serializes this instance into the specified writer.
        /// </summary>
        /// <param name="writer">The writer to serialize into.</param>
        /// <param name="context">The context.</param>
        /// <param name="entityIdToUse">If specified, it should be coordinated with the currently active serialization operation, and should be determined before the serialization operation begins.  If not specified, EVERY object gets an entity.</param>
        /// <param name="elementKeyword">The element keyword - this class has no special knowledge of it and it is forwarded to the WriteObject method.  See that method for more information.  </param>
        /// <returns>The EntityId used for the grouping of field data that was written for this instrument settings.</returns>
        /// <exception cref="System.IO.IOException">If errors were encountered in the overall data persistence operation.</exception>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Held for the whole write so no setter can change a scalar midway through the file.
            lock (_key)
            {
                return Functions.WriteObject(writer,
                    context,
                    entityIdToUse,
                    ObjectTypeId,
                    Version,
                    FastWriteContent);
            }
        }

        /// <summary>
        /// Reads the contents of this instance from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log to write errors to.</param>
        /// <returns>True if the load was successful, false in all other scenarios.</returns>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (_key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                byte version;
                int stillNeeded;

                // Checks type id and version from the stream; when it fails no content is read and
                // false is returned.
                bool success = helper.PreRead(out version, out stillNeeded);

                if (success)
                {
                    success = FastReadContent(reader, log, o);

                    // Called only after a successful PreRead, whether or not the content read
                    // succeeded.
                    helper.PostRead();
                }

                return success;
            }
        }

        #endregion //IWritable

        #region IDisposable

        /// <summary>
        /// Releases resources used by this instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged and managed resources used by this instance
        /// </summary>
        /// <param name="isDisposing">True if the call came from Dispose instead of the finalizer</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Makes a second Dispose call harmless.
            if (_alreadyDisposed)
                return;

            if (isDisposing)
            {
                if (_scalars != null)
                    _scalars.Dispose();
            }
            _alreadyDisposed = true;
        }
        #endregion //IDisposable

        #endregion //IXXX Implementation

        #region Private Members

        #region Persistence and Cloning + Comparison

        /// <summary>
        /// Gets the type ID.
        /// </summary>
        /// <value>
        /// The type ID.
        /// </value>
        private static short ObjectTypeId
        {
            // Written into every file as the type identity; changing it means existing files no
            // longer load.
            get { return 10788; }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        private static byte Version
        {
            // Written into files and checked when reading; raise it only with matching read
            // support.
            get { return 1; }
        }

        /// <summary>
        /// Performs the D3 fast write routine for our class.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        /// <param name="context">The context.</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The pool is written first so its entity id exists before being recorded as this
            // object's field.
            EntityId? scalarId = _scalars.Write(writer, context);     //no null id pattern

            writer.WriteField(entityId, Fields.ScalarPool, scalarId);
        }

        /// <summary>
        /// Reads the persisted contents from the supplied reader and updates the in-memory
        /// contents of this object accordingly.
        ///</summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log to write errors to.</param>
        /// <returns>True if the load was successful, false in all other scenarios.</returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool overAllSuccess = _scalars.FastRead(reader, log, o);

            // The fixups run only when the pool read worked, so a failed read adds nothing.
            if (overAllSuccess)
            {
                //fixup for older settings files that might not have a UHP calibration date scalar yet
                if (!_scalars.ContainsScalar(ARScalarIds.ArUhpZeroHeatFlowCalibrationDate))
                {
                    _scalars.MainBucket[ARScalarIds.ArUhpZeroHeatFlowCalibrationDate].SetValue(DateTime.MinValue);
                }

                //fixup for older settings files that might not have an AutoAsphalt calibration date scalar yet
                if (!_scalars.ContainsScalar(ARScalarIds.ArAutoAsphaltCalibrationDate))
                {
                    _scalars.MainBucket[ARScalarIds.ArAutoAsphaltCalibrationDate].SetValue(DateTime.MinValue);
                }
            }

            return overAllSuccess;
        }

        #endregion

        #region Event Response

        /// <summary>
        /// Event which is raised whenever scalars are added to the bucket.
        /// </summary>
        public event EventHandler ScalarsChanged;

        /// <summary>
        /// Notifies the observers in ScalarsChanged that the scalars have changed.
        /// </summary>
        private void OnScalarsChanged()
        {
            // Set before the event so handlers already see the settings as changed.
            AnyScalarsChanged = true;

            var handler = ScalarsChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion

        private ArInstrument Instrument { get; set; }

        /// <summary>
        /// Check the scalars bucket contents for missing scalars we require.  If any are found, create them
        /// and add them with a default value.
        /// </summary>
        private void AddMissingScalars()
        {
            //check/add missing scalars.
            foreach (Guid requiredScalarId in _requiredScalars)
            {
                // A required scalar that is present keeps its loaded value; only absent ones get a
                // default.
                if (!_scalars.MainBucket.Contains(requiredScalarId))   //trap for fresh IFD/ECT instrument that hasnt calibrated yet
                {
                    _scalars.MainBucket.Add(requiredScalarId);

                    double defaultValue = Instrument.GetDefaultScalarValue(requiredScalarId);
                    // NaN from the instrument means no default, so the scalar is added with
                    // whatever value the bucket gives a new entry.
                    if (!double.IsNaN(defaultValue))
                    {
                        _scalars[requiredScalarId].SetValue(defaultValue);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up provides access to numeric settings, given a scalar id of the numeric setting represented in a scalar.
        /// </summary>
        /// <param name="id">The id of the scalar representing the numeric setting to be accessed.  For example, <see cref="RheologyScalarIds.Inertia"/>.</param>
        /// <param name="numericValue">If this is a numeric setting, contains the current value of this scalar.  If the scalar is
        /// not a numeric setting, the value may be unspecified and shouldn't be used.</param>
        /// <returns>True if the scalar corresponds to a numeric setting, or false otherwise.</returns>
        /// 
        public bool TryGetNumericValue(Guid id, out double numericValue)
        {
            // Returned as NaN whenever the method returns false.
            numericValue = double.NaN;

            lock (_key)
            {
                if (_scalars.MainBucket.Contains(id) && _scalars.MainBucket[id].IsNumeric)
                {
                    numericValue = _scalars.MainBucket[id].GetNumericValue();

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Lists the definition names of numeric scalars in bucket order; an empty bucket gives an
        /// empty list.
        /// </summary>
        public List<string> GetNumericValueNames()
        {
            List<string> returnResult = new List<string>();
            lock (_key)
            {
                foreach (var scalar in _scalars.MainBucket)
                {
                    if (scalar.IsNumeric)
                    {
                        returnResult.Add(ScalarManager2.Instance.GetScalarDefinition(scalar.Id).Name);
                    }
                }
            }

            return returnResult;
        }

        #endregion
    }
}
