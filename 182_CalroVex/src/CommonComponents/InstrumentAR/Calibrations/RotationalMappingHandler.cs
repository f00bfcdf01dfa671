/*
 * Runs and tracks bearing mapping on the instrument. Rotational mapping is the default, and an
 * axial variant runs when IsAxialCalibration is overridden to return true; a second class handles
 * inertia calibration for one geometry. The mapping handler mirrors its settings and status into a
 * scalar pool obtained from the instrument, while the instrument's RotationalMappingStateHandler
 * holds the last mapped geometry and the done flag, and CopyState with the StateChanged
 * subscription keeps the two in step. Initialize reads the last date, geometry, iteration count
 * and bearing type; PerformCalibration then configures the instrument, runs one BIASSTART per
 * iteration, stores the results and ends through its finally block. Values are kept in user
 * preferences, in the instrument's scratch date, or in the current DHR geometry, depending on the
 * instrument type.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR.CommonStep;
    using CalroVex.CommonComponents.InstrumentAR.Geometries;
    using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.RheologyGeneral.Geometries;
    using CalroVex.InstrumentARComms;
    using CalroVex.Utils;

    /// <summary>
    /// Mapping calibration handler. The BearingMappingType and IterationCount getters fall back to
    /// defaults when ScalarPool is null, so they can be queried without a pool.
    /// </summary>
    internal class RotationalMappingHandler : InstrumentCalibrationBase, IRotationalMapping
    {
        /// <summary>
        /// Preference section names. CalibrationSettingsKey picks one of the two, while the static
        /// readers and WriteLastRotationalIterationCount use the rotational one.
        /// </summary>
        public const string RotationalMappingSettingsKey = "ARRotationalMapping";
        public const string AxialMappingSettingsKey = "ARAxialMapping";
        private const string LastMappingGeometryKey = "LastGeometry";
        private const string NumberOfIterationsKey = "IterationCount";
        private const string RotationalMappingDoPromptRotationalMappingKey = "DoPromptRotationalMapping";
        
        /// <summary>
        /// Minimum gap the head is raised to before mapping, and how close a read gap must be to
        /// count as already there; see BackoffHead.
        /// </summary>
        private const double MinGapForMapping = 0.005;
        private const double GapToleranceForMapping = 0.000005;
        public static readonly Guid ProgressId = ARScalarIds.ARProgress;
        private static readonly Guid CalibrationTimeId = ARScalarIds.ARCalibrationTime;
        private static readonly Guid BearingMappingTypeId = ARScalarIds.BearingMappingType;
        private static readonly Guid NumberOfIterationsId = ARScalarIds.ARRotationalMappingNumberOfIterations;
        private static readonly Guid LastMappingDateId = ARScalarIds.ARLastCalibrationDate;
        protected static readonly Guid LastMappingGeometryId = ARScalarIds.ARLastCalibrationGeometry;
        protected static readonly Guid MappingDoneId = ARScalarIds.ARRotationalMappingDone;
        private static readonly Guid DoPromptRotationalMappingId = ARScalarIds.ARDoPromptRotationalMapping;

        /// <summary>
        /// Scratch-date slot holding the rotational mapping date, used both when reading it from
        /// the instrument and when writing it after each iteration.
        /// </summary>
        private const int RotationalMappingDateTimeOffset = 0;

        /// <summary>
        /// Integer scalars for rotational mapping. Only the prompt flag is given a settings key;
        /// the other two carry null. The axial set below omits the prompt flag, and
        /// IntScalarDefinitions chooses between the two sets.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] IntScalarsRotational = new[]
        {
            new CalibrationScalarDefinition(BearingMappingTypeId, null),
            new CalibrationScalarDefinition(NumberOfIterationsId, null),
            new CalibrationScalarDefinition(DoPromptRotationalMappingId, DoPromptRotationalMappingKey)
        };
        
        private static readonly CalibrationScalarDefinition[] IntScalarsAxial = new[]
        {
            new CalibrationScalarDefinition(BearingMappingTypeId, null),
            new CalibrationScalarDefinition(NumberOfIterationsId, null)
        };

        /// <summary>
        /// Iteration count returned from preferences when none is stored there.
        /// </summary>
        private const int DefaultIterationCount = 1;
        
        /// <summary>
        /// Age, in hours, after which a finished rotational mapping is reported as required again;
        /// 168 hours is seven days.
        /// </summary>
        private const double RotationalMappingTimeoutHours = 168.0;

        /// <summary>
        /// Registers the scalars in the pool and gives the progress scalar two values:
        /// PerformCalibration resets index 0 to 0 and sets index 1 to the total. The geometry and
        /// done scalars are then seeded from the state handler and the time estimate is computed
        /// before the base finishes initializing. The subscription made last is removed in
        /// Disconnect.
        /// </summary>
        public RotationalMappingHandler(ArInstrument instrument)
            : base(instrument, instrument.GetSharedRotationalMappingCalibrationScalarPool())
        {
            AddScalarsIfNeeded(IntScalarsRotational);
            AddScalarIfNeeded(CalibrationTimeId, LocalCalibrationTime);
            AddScalarIfNeeded(LastMappingDateId);
            AddScalarIfNeeded(LastMappingGeometryId);
            AddScalarIfNeeded(MappingDoneId);

            AddScalarIfNeeded(ProgressId);
            
            ScalarPool[ProgressId].Count = 2;

            // Settings are saved by default; PerformOnThisThread clears this only for the length
            // of its run.
            DoSaveSettings = true;

            CopyState();
            
            UpdateTimeEstimate();
            OnFinishInitializingScalars();

            instrument.RotationalMappingStateHandler.StateChanged += RotationalMappingStateHandler_StateChanged;
        }
        
        public static string DoPromptRotationalMappingKey => RotationalMappingDoPromptRotationalMappingKey;

        public override int CalibrationTime { get ; protected set ; }

        /// <summary>
        /// Backed by the pool, and setting it recomputes the time estimate. Without a pool the
        /// getter reports Standard and the setter does nothing.
        /// </summary>
        public BearingMappingType BearingMappingType
        {
            get
            {
                return ScalarPool != null
                    ? (BearingMappingType)ScalarPool[BearingMappingTypeId].GetInt()
                    : BearingMappingType.Standard;

            }
            set
            {
                if (ScalarPool != null)
                {
                    ScalarPool[BearingMappingTypeId].SetValue((int)value);
                    UpdateTimeEstimate();
                }
            }
        }

        /// <summary>
        /// Backed by the pool, and setting it recomputes the time estimate. Without a pool the
        /// getter reports 0 and the setter does nothing.
        /// </summary>
        public int IterationCount
        {
            get
            {
                return ScalarPool != null
                    ? ScalarPool[NumberOfIterationsId].GetInt()
                    : 0;
            }
            set
            {
                if (ScalarPool != null)
                {
                    ScalarPool[NumberOfIterationsId].SetValue(value);
                    UpdateTimeEstimate();
                }
            }
        }

        public virtual bool IsAxialCalibration => false;

        public override string CalibrationSettingsKey => IsAxialCalibration ? AxialMappingSettingsKey : RotationalMappingSettingsKey;

        /// <summary>
        /// Reports Required unless a mapping is recorded for the current geometry name and is
        /// flagged done; rotational mapping must also be no older than
        /// RotationalMappingTimeoutHours. For the same geometry, done and mapped 200 hours ago, 200
        /// &gt; 168 gives Required, while 100 hours gives Done. An empty last geometry always
        /// yields Required, and an unreadable date falls back to DateTime.MinValue, which is far
        /// past the limit.
        /// </summary>
        public override CalibrationRequiredState CalibrationRequiredState
        {
            get
            {
                string name = GetCurrentGeometryName();
                bool result = true;
                
                if (!string.IsNullOrEmpty(LastMappingGeometry))
                {
                    result = LastMappingGeometry != name || !MappingDone;
                    if (!result && !IsAxialCalibration)
                    {
                        DateTime lastMappingDate = LastMappingDate;
                        result = (DateTime.Now - lastMappingDate).TotalHours > RotationalMappingTimeoutHours;
                    }
                }
                
                return result ? CalibrationRequiredState.Required : CalibrationRequiredState.Done;
            }
        }

        public override ArInstrumentDocumentType DocumentType => ArInstrumentDocumentType.InstrumentCalibrations;

        protected override CalibrationScalarDefinition[] IntScalarDefinitions => IsAxialCalibration ? IntScalarsAxial : IntScalarsRotational;

        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions => null;

        protected override string CalibrationName => "Rotational mapping";
        
        /// <summary>
        /// Kept on the instrument's state handler; the setter also writes the value into the
        /// LastMappingGeometryId scalar.
        /// </summary>
        private string LastMappingGeometry
        {
            get
            {
                return InstrumentLocal.RotationalMappingStateHandler.LastMappingGeometry;
            }
            set
            {
                InstrumentLocal.RotationalMappingStateHandler.LastMappingGeometry = value;
                if (ScalarPool != null)
                {
                    ScalarPool[LastMappingGeometryId].SetValue(value);
                }
            }
        }
        
        /// <summary>
        /// The done flag lives only on the state handler; CopyState copies it into the
        /// MappingDoneId scalar.
        /// </summary>
        protected virtual bool MappingDone
        {
            get
            {
                return InstrumentLocal.RotationalMappingStateHandler.MappingDone;
            }
            set
            {
                InstrumentLocal.RotationalMappingStateHandler.MappingDone = value;
            }
        }


        /// <summary>
        /// Returns DateTime.MinValue when the read throws for any reason, which includes a null
        /// pool.
        /// </summary>
        internal DateTime LastMappingDate
        {
            get
            {
                try
                {
                    return ScalarPool[LastMappingDateId].GetDateTime();
                }
                catch (Exception)
                {
                    return DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// When false, PerformCalibration skips writing the iteration count and bearing type to
        /// preferences and the geometry.
        /// </summary>
        private bool DoSaveSettings
        {
            get; set;
        }

        protected override bool WaitInitialReadCompleteRequired => true;
        
        /// <summary>
        /// DHR instruments take the date from the current geometry's DHR data and always return
        /// NoError, leaving DateTime.MinValue when no mapping data exists. Other instruments read
        /// the scratch date over comms.
        /// </summary>
        public static ActualCommsError ReadLastRotationalMappingDate(ArInstrument instrument, CommsRequestFlags flags, out DateTime dateTime)
        {
            ActualCommsError fail = ActualCommsError.NoError;
            dateTime = DateTime.MinValue;

            if (instrument.IsDhrInstrument)
            {
                if (instrument.CurrentGeometry is IDhrGeometry geometry)
                {
                    if (geometry.HasDhrData && geometry.DhrData.HasMappingData)
                    {
                        dateTime = geometry.DhrData.TimeOfMapping;
                    }
                }
            }
            else
            {
                fail = ReadLastRotationalMappingDateFromInstrument(instrument, flags, out dateTime);
            }

            return fail;
        }
        
        public static ActualCommsError ReadLastRotationalMappingDateFromInstrument(ArInstrument instrument, CommsRequestFlags flags, out DateTime dateTime)
        {
            return instrument.ReadScratchDate(RotationalMappingDateTimeOffset, flags, out dateTime);
        }

        /// <summary>
        /// Returns the geometry name stored under the rotational section, or an empty string when
        /// none is stored.
        /// </summary>
        public static string ReadLastRotationalMappingGeometry(ArInstrument instrument)
        {
            return (string)instrument.Preferences.GetUserSetting(RotationalMappingSettingsKey, LastMappingGeometryKey, string.Empty);
        }
             
        
        /// <summary>
        /// On DHR instruments the current geometry's own count wins when its pool holds one.
        /// Otherwise the preference value is used, falling back to DefaultIterationCount (1).
        /// </summary>
        public static int ReadLastRotationalIterationCount(ArInstrument instrument)
        {
            if (instrument.IsDhrInstrument)
            {
                RheologyGeometry g = instrument.CurrentGeometry;
                if (g != null)
                {
                    if (g.ScalarPool.ContainsScalar(ARScalarIds.ARRotationalMappingNumberOfIterations))
                    {
                        return g.ScalarPool[ARScalarIds.ARRotationalMappingNumberOfIterations].GetInt();
                    }
                }
            }
            
            return (int)instrument.Preferences.GetUserSetting(RotationalMappingSettingsKey, NumberOfIterationsKey, DefaultIterationCount);
        }

        /// <summary>
        /// Sends BIASCLEAR; BeforeCalibration calls it as its last step.
        /// </summary>
        public static ActualCommsError ClearMappingTable(ArInstrument instrument, CommsRequestFlags flags = CommsRequestFlags.Verify)
        {
            return instrument.SendCommsRequest("BIASCLEAR", flags);
        }
        
        /// <summary>
        /// DHR instruments also get the count written to the current geometry; the preference under
        /// the rotational section is written in every case.
        /// </summary>
        public void WriteLastRotationalIterationCount()
        {
            if (InstrumentLocal.IsDhrInstrument)
            {
                RheologyGeometry g = InstrumentLocal.CurrentGeometry;
                if (g != null)
                {
                    g.ScalarPool[ARScalarIds.ARRotationalMappingNumberOfIterations].SetValue(IterationCount);
                }
            }
            
            InstrumentLocal.Preferences.SetUserSetting(RotationalMappingSettingsKey, NumberOfIterationsKey, IterationCount);
        }

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters",
            Justification = "Parameter is more convenient this way.")]
        public static ActualCommsError ReadLastRotationalBearingMappingType(ArInstrument instrument, out BearingMappingType bearingMappingType)
        {
            // Same precedence as the iteration count: the geometry scalar for DHR instruments if
            // present, otherwise the instrument configuration value. The result stays Standard
            // when the configuration read fails, and that error is returned.
            bearingMappingType = BearingMappingType.Standard;            
  
            if (instrument.IsDhrInstrument)
            {
                RheologyGeometry g = instrument.CurrentGeometry;
                if (g != null)
                {
                    if (g.ScalarPool.ContainsScalar(ARScalarIds.BearingMappingType))
                    {
                        bearingMappingType = (BearingMappingType)g.ScalarPool[ARScalarIds.BearingMappingType].GetInt();
                        return ActualCommsError.NoError;
                    }
                }
            }
            
            ActualCommsError fail = instrument.ReadCnfValue(ConfigurationParameterConstant.BiasMappingType,
                CommsRequestFlags.Verify, out int value);
            
            if (fail.IsNoError)
            {
                bearingMappingType = (BearingMappingType)value;
            }

            return fail;
        }
        
        /// <summary>
        /// Only DHR instruments keep the bearing type outside the instrument; nothing is written
        /// otherwise.
        /// </summary>
        public void WriteLastRotationalBearingMappingType()
        {
            if (InstrumentLocal.IsDhrInstrument)
            {
                RheologyGeometry g = InstrumentLocal.CurrentGeometry;
                if (g != null)
                {
                    g.ScalarPool[ARScalarIds.BearingMappingType].SetValue((int)BearingMappingType);
                }
            }
        }

        /// <summary>
        /// ReadInitial runs before the base initialization, so initial values are loaded first.
        /// </summary>
        public override void Initialize()
        {
            ReadInitial();
            base.Initialize();
        }

        /// <summary>
        /// Runs the whole calibration synchronously with the given type and count, but only when
        /// MainApp.App.InvokeRequiredForUI is true; otherwise it returns without doing anything.
        /// DoSaveSettings is cleared so these values are not written to preferences or the
        /// geometry, and the finally block restores it even if the run throws.
        /// </summary>
        public void PerformOnThisThread(BearingMappingType mappingType, int iterationCount)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                try
                {
                    DoSaveSettings = false;
                    BearingMappingType = mappingType;
                    IterationCount = iterationCount;
                    InitializeForPerform();
                    PerformCalibration();
                }
                finally
                {
                    DoSaveSettings = true;
                }
            }
        }

        /// <summary>
        /// Loads the date, the geometry name and the iteration count, then reads the bearing type
        /// from the configuration only if the date read reported no error. FailReason ends up
        /// holding the date error or the configuration result. Setting IterationCount and
        /// BearingMappingType here also recomputes the estimate, and IsReadingInitialData is
        /// cleared even if a read throws.
        /// </summary>
        protected override void ReadInitialData()
        {
            try
            {
                IsReadingInitialData = true;
                FailReason = ReadLastRotationalMappingDate();
                ReadLastRotationalMappingGeometry();
                
                IterationCount = ReadLastRotationalIterationCount(InstrumentLocal);                

                if (FailReason.IsNoError)
                {
                    FailReason = InstrumentLocal.ReadCnfValue(ConfigurationParameterConstant.BiasMappingType,
                        CommsRequestFlags.Verify, out int value);
                    if (FailReason.IsNoError)
                    {
                        BearingMappingType = (BearingMappingType)value;
                    }
                }
            }
            finally
            {
                IsReadingInitialData = false;
            }
        }
        
        /// <summary>
        /// Resets progress and starts, then configures the instrument and backs off the head. Each
        /// iteration sends BIASSTART, waits for completion and stores the date and geometry; after
        /// the loop the map goes into the geometry and the done state is recorded. The fail value
        /// threads through every step, each step running only while CheckContinue accepts the
        /// previous result, and the finally block performs cleanup whatever happened.
        /// </summary>
        protected override void PerformCalibration()
        {
            ActualCommsError fail = ActualCommsError.NoError;
            try
            {
                ScalarPool[ProgressId].SetValue(0, 0);
                // The total is 100 per iteration, so three iterations give a range of 0 to 300.
                ScalarPool[ProgressId].SetValue(1, IterationCount * 100);                
                OnCalibrationStarted();
                    
                fail = StartCalibration(CommsRequestFlags.Verify);                                   
                if (CheckContinue(fail))
                {
                    fail = BeforeCalibration();
                }

                // Axial mapping always makes a single pass, whatever IterationCount holds.
                int count = IsAxialCalibration ? 1 : IterationCount;
                
                for (int iter = 0; iter < count && CheckContinue(fail); iter++)
                {
                    fail = InstrumentLocal.SendCommsRequest(
                        IsAxialCalibration ? "BIASSTART 1" : "BIASSTART",
                        CommsRequestFlags.Verify);

                    if (CheckContinue(fail))
                    {
                        fail = WaitMappingComplete(iter);
                    }
                    
                    if (CheckContinue(fail))
                    {
                        fail = StoreIntermediateMappingInformation();
                    }
                }
                if (CheckContinue(fail))
                {
                    fail = StoreMappingToGeometry(DateTime.Now);
                }

                if (CheckContinue(fail))
                {
                    // Neither axial runs nor PerformOnThisThread runs overwrite the remembered
                    // count and bearing type.
                    if (DoSaveSettings && !IsAxialCalibration)
                    {
                        WriteLastRotationalIterationCount();
                        WriteLastRotationalBearingMappingType();
                    }

                    // The done flag and geometry name are set only after every step passed, so a
                    // failed run leaves the earlier state. The geometry name must be set before
                    // AddNotificationMessage, which formats its text with it.
                    MappingDone = true;
                    LastMappingGeometry = GetCurrentGeometryName();
                    AddNotificationMessage();
                }
                
                // Given the final result so that a user abort can stop the spindle.
                fail = AfterCalibration(fail);
            }
            finally
            {
                // For rotational mapping where GeometryOnlyRequiresMapDuringRun is set, the date
                // and geometry are stored and MAPOFF is sent even after a failure. Each result is
                // passed to UpdateFailReason together with the earlier one.
                if (!IsAxialCalibration)
                {
                    if (InstrumentLocal.GeometryOnlyRequiresMapDuringRun)
                    {
                        fail = UpdateFailReason(
                            StoreMappingInformation(DateTime.Now),
                            fail);

                        fail = UpdateFailReason(InstrumentLocal.SendCommsRequest("MAPOFF"),
                            fail);
                    }
                }

                // Progress returns to zero before the instrument is released.
                ScalarPool[ProgressId].SetValue(0, 0);

                // Axial runs release the instrument through InstrumentUnlock, and rotational runs
                // through EndCalibration.
                if (IsAxialCalibration)
                {
                    fail = UpdateFailReason(InstrumentLocal.InstrumentUnlock(), fail);
                }
                else
                {
                    fail = UpdateFailReason(EndCalibration(), fail);
                }
                OnCalibrationCompleted(fail, CalibratingState.Completed);
            }
        }
        
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected virtual ActualCommsError BeforeCalibration()
        {
            ActualCommsError fail= InstrumentLocal.SendNewCnfValue(
                ConfigurationParameterConstant.BiasMappingType, (int)BearingMappingType, CommsRequestFlags.Verify);
            if (CheckContinue(fail))
            {
                fail = BackoffHead();
            }

            if (CheckContinue(fail))
            {
                fail = ClearMappingTable(InstrumentLocal);
            }
            return fail;
        }

        /// <summary>
        /// After a user abort the spindle is stopped with zero torque, and that stop result
        /// replaces the abort as the returned error. Other results pass through unchanged.
        /// </summary>
        protected virtual ActualCommsError AfterCalibration(ActualCommsError failReason)
        {
            if (failReason.IsUserAborted)
            {
                failReason = InstrumentLocal.MotorControlInternal.StopSpindle(StopSpindleCommand.ZeroTorque);
            }

            return failReason;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnCalibrationStarted()
        {
            if (InstrumentLocal.IsDhrInstrument)
            {
                OnCalibrationStarted(false);
                if (GeometryManager is IArGeometryManager geometryManager)
                {                                
                    geometryManager.OnCalibrationStarted(InstrumentLocal.CurrentGeometry);
                }
            }
            else
            {
                base.OnCalibrationStarted();
            }

        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnCalibrationCompleted(ActualCommsError failReason, CalibratingState newState)
        {
            if (InstrumentLocal.IsDhrInstrument)
            {
                OnCalibrationCompleted(failReason, newState, false);
                if (CalibratingState != CalibratingState.WaitingForAccept)
                {
                    if (GeometryManager is IArGeometryManager geometryManager)
                    {
                        geometryManager.OnCalibrationCompleted(InstrumentLocal.CurrentGeometry);
                    }
                }
            }
            else
            {
                base.OnCalibrationCompleted(failReason, newState);
            }
                        
        }

        /// <summary>
        /// Picks the axial or rotational completion text, inserts the last mapped geometry name
        /// when there is one, and posts the message without a dialog.
        /// </summary>
        protected void AddNotificationMessage()
        {
            string message = IsAxialCalibration ? Properties.Resources.AxialMappingDone : Properties.Resources.RotationalMappingDone;
            if (LastMappingGeometry != null)
            {
                message = string.Format(CultureInfo.CurrentCulture, message, LastMappingGeometry);
            }
            MainAppNotify.NotifyNoDialog(NotificationLevel.Completed, 
                IsAxialCalibration ? (ushort)32088 : (ushort)32014, message);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnScalarChanged(ScalarBucket bucket, Guid scalarId, int index)
        {
            base.OnScalarChanged(bucket, scalarId, index);

            if (ScalarPool != null && Instrument != null)
            {
                using (Transaction.On(ScalarPool))
                {
                    if (scalarId == BearingMappingTypeId || 
                        scalarId == NumberOfIterationsId)
                    {
                        UpdateTimeEstimate();
                    }
                    else
                    {
                        if (scalarId == DoPromptRotationalMappingId)
                        {
                            InstrumentLocal.RotationalMappingStateHandler.DoPromptMapping = ScalarPool[DoPromptRotationalMappingId]
                                .GetBool();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Removes the constructor's StateChanged subscription.
        /// </summary>
        protected override void Disconnect()
        {
            InstrumentLocal.RotationalMappingStateHandler.StateChanged -= RotationalMappingStateHandler_StateChanged;
        }

        /// <summary>
        /// On DHR instruments any stored date marks mapping done, because the static reader sets a
        /// date only when the geometry has mapping data. The date is copied into the pool only when
        /// CheckContinue accepts the read result.
        /// </summary>
        protected ActualCommsError ReadLastRotationalMappingDate()
        {                                    
            ActualCommsError fail = ReadLastRotationalMappingDate(InstrumentLocal, CommsRequestFlags.Verify, out DateTime dateTime);

            if (InstrumentLocal.IsDhrInstrument)
            {
                if (dateTime != DateTime.MinValue)
                {
                    MappingDone = true;
                }
            }

            if (CheckContinue(fail))
            {
                StoreMappingDateInScalars(dateTime);
            }
            
            return fail;
        }
        
        private void StoreMappingDateInScalars(DateTime dateTime)
        {
            if (ScalarPool != null)
            {
                ScalarPool[LastMappingDateId].SetValue(dateTime);
            }
        }
        
        /// <summary>
        /// Axial mapping only updates the pool value. Rotational mapping first writes the scratch
        /// date and stores it in the pool only if that write passes.
        /// </summary>
        private ActualCommsError WriteLastMappingDate(DateTime dateTime)
        {
            ActualCommsError fail = ActualCommsError.NoError;
            
            if (!IsAxialCalibration)
            {
                fail = InstrumentLocal.WriteScratchDate(RotationalMappingDateTimeOffset, dateTime);
            }

            if (CheckContinue(fail))
            {
                StoreMappingDateInScalars(dateTime);
            }
            
            return fail;
        }

        /// <summary>
        /// Loads the remembered name into the scalar only; the state handler is not changed here.
        /// </summary>
        private void ReadLastRotationalMappingGeometry()
        {
            if (ScalarPool != null)
            {
                string value = ReadLastRotationalMappingGeometry(InstrumentLocal);
                ScalarPool[LastMappingGeometryId].SetValue(value);
            }            
        }
        
        /// <summary>
        /// Writes the current geometry name under CalibrationSettingsKey, so axial runs use the
        /// axial section, and copies it into the pool.
        /// </summary>
        private void WriteLastMappingGeometry()
        {
            if (ScalarPool != null)
            {
                string name = GetCurrentGeometryName();
                InstrumentLocal.Preferences.SetUserSetting(CalibrationSettingsKey, LastMappingGeometryKey, name);
                ScalarPool[LastMappingGeometryId].SetValue(name);
            }            
        }

        /// <summary>
        /// Returns an empty string when CurrentGeometry is null.
        /// </summary>
        private string GetCurrentGeometryName()
        {
            RheologyGeometry geometry = InstrumentLocal.CurrentGeometry;
            string name = string.Empty;
            if (geometry != null)
            {
                name = geometry.Name;
            }

            return name;
        }
        
        /// <summary>
        /// Only DHR geometries with comms support receive the map; anything else returns NoError
        /// without change. The geometry data is read back and stamped with dateTime. Inside a
        /// transaction it then either replaces the geometry's DHR data or, for OSP geometries that
        /// already have data, copies only the axial or rotational section and keeps the other one.
        /// </summary>
        private ActualCommsError StoreMappingToGeometry(DateTime dateTime)
        {
            ActualCommsError fail = ActualCommsError.NoError;
            
            if (InstrumentLocal.CurrentGeometry is IDhrGeometry geometry)
            {
                DhrGeometryCommsRequest commsRequest = new DhrGeometryCommsRequest(Instrument as ArInstrument);
                if (commsRequest.IsCommsSupported)
                {
                    fail = commsRequest.ReadGeometryData();
                    if (fail.IsNoError)
                    {                        
                        commsRequest.DhrData.TimeOfMapping = dateTime;
                        using (Transaction.On(InstrumentLocal.CurrentGeometry))
                        {
                            if (!InstrumentLocal.IsOspGeometry || !geometry.HasDhrData)
                            {                            
                                geometry.DhrData = commsRequest.DhrData;
                            }
                            else
                            {
                                if (IsAxialCalibration)
                                {
                                    geometry.DhrData.SetAxialMappingSectionFrom(commsRequest.DhrData);
                                }
                                else
                                {
                                    geometry.DhrData.SetRotationalMappingSectionFrom(commsRequest.DhrData);
                                }
                            }
                        }
                    }
                }
            }
            
            return fail;
        }
        
        /// <summary>
        /// Pressure cells skip this step. When the gap reading is valid and below MinGapForMapping,
        /// the head is sent to that gap, and unless the reading was already within
        /// GapToleranceForMapping the step waits for the gap to arrive, with user override allowed.
        /// A reading of 0.002, for example, is 0.003 away, far beyond 0.000005, so the step waits.
        /// </summary>
        private ActualCommsError BackoffHead()
        {
            ActualCommsError fail = ActualCommsError.NoError;

            if (!InstrumentLocal.IsPressureCell)
            {
                var gapResult = InstrumentLocal.ReadGap();                             
                fail = gapResult.CommsError;                
                if (fail.IsNoError)
                {
                    if (gapResult.Value.IsGapValid && gapResult.Value.InstrumentGap < MinGapForMapping)
                    {
                        // Bit 64 of WhatToDisplay is set for the move and cleared afterwards, each
                        // change followed by a state-changed notification.
                        WhatToDisplay |= 64;
                        OnCalibrationStateChanged(CalibratingState);
                        ShowStatus(Properties.Resources.WaitingForGap);
                        fail = InstrumentLocal.SendGap(MinGapForMapping, CommsRequestFlags.Verify);
                        if (fail.IsNoError)
                        {
                            // Compares the gap read before SendGap, not a fresh reading.
                            if (Math.Abs(gapResult.Value.InstrumentGap - MinGapForMapping) > GapToleranceForMapping)
                            {
                                WaitValueGap valueStatus = new WaitValueGap(InstrumentLocal, MinGapForMapping)
                                {
                                    Tolerance = GapToleranceForMapping
                                };

                                using (WaitValueHandler waitValueHandler = new WaitValueHandler(valueStatus,
                                    Properties.Resources.WaitingForGap,
                                    AllowUserOverride.Yes, InstrumentLocal))
                                {
                                    waitValueHandler.TimeToWait = 0.0;
                                    fail = waitValueHandler.Wait();
                                }
                            }
                        }

                        WhatToDisplay &= ~64;
                        OnCalibrationStateChanged(CalibratingState);
                    }
                }
            }
            
            return fail;
        }

        /// <summary>
        /// Waits on one iteration without user override, passing the pool, the total count and the
        /// iteration index to the waiting step.
        /// </summary>
        private ActualCommsError WaitMappingComplete(int iteration)
        {
            WaitRotationalMappingComplete commonStep = new WaitRotationalMappingComplete(
                AllowUserOverride.No, 
                InstrumentLocal, 
                ScalarPool,
                IterationCount, iteration);       
            
            return commonStep.Wait();
        }
        
        /// <summary>
        /// Pressure cells store nothing between iterations.
        /// </summary>
        private ActualCommsError StoreIntermediateMappingInformation()
        {
            var fail = ActualCommsError.NoError;
            DateTime mappingDateTime = DateTime.Now;

            if (!InstrumentLocal.IsPressureCell)
            {
                fail = StoreMappingInformation(mappingDateTime);
            }

            return fail;
        }

        /// <summary>
        /// The geometry name is written only when the date write passes CheckContinue.
        /// </summary>
        private ActualCommsError StoreMappingInformation(DateTime dateTime)
        {
            ActualCommsError fail = WriteLastMappingDate(dateTime);
            if (CheckContinue(fail))
            {
                WriteLastMappingGeometry();
            }

            return fail;
        }

        /// <summary>
        /// For DHR-X instruments in Precision mode the estimate is 6 plus 21 per extra iteration,
        /// times 60; three iterations give 6 + 42 = 48, stored as 2880. Otherwise the instrument's
        /// estimate for the bearing type is multiplied by IterationCount.
        /// </summary>
        private void UpdateTimeEstimate()
        {
            if (ScalarPool != null)
            {
                if (Instrument.IsDhrXInstrument && BearingMappingType == BearingMappingType.Precision)
                {   
                    int estimate = 6 + 21  * (IterationCount - 1);
                    ScalarPool[CalibrationTimeId].SetValue(estimate * 60);
                }
                else
                {    
                    int estimate = InstrumentLocal.GetRotationalMappingTimeEstimate(BearingMappingType) * IterationCount;
                    ScalarPool[CalibrationTimeId].SetValue(estimate);
                }
            }
        }

        /// <summary>
        /// Re-syncs the pool whenever the state handler raises StateChanged.
        /// </summary>
        protected virtual void RotationalMappingStateHandler_StateChanged(object sender,EventArgs e)
        {
            CopyState();
        }

        /// <summary>
        /// Copies the state handler's geometry name and done flag into the pool.
        /// </summary>
        private void CopyState()
        {
            if (ScalarPool != null)
            {
                ScalarPool[LastMappingGeometryId].SetValue(InstrumentLocal.RotationalMappingStateHandler.LastMappingGeometry);
                ScalarPool[MappingDoneId].SetValue(InstrumentLocal.RotationalMappingStateHandler.MappingDone);
            }
        }
        
        
    }
    
    /// <summary>
    /// Inertia calibration for one geometry. The inertia it measures is reduced by the instrument's
    /// own inertia and stored on the geometry through GeometryArHelper.
    /// </summary>
    internal class GeometryInertiaCalibrationHandler : InertiaCalibrationHandler
    {
        /// <summary>
        /// The geometry is checked for null before it is kept.
        /// </summary>
        public GeometryInertiaCalibrationHandler(ArInstrument instrument, RheologyGeometry geometry)
            : base(instrument)
        {
            CheckParameter.ForNull(geometry, null);
            Geometry = geometry;
        }
        
        public override string Title => Properties.Resources.GeometryInertiaCalibrationTitle;
        
        /// <summary>
        /// Done only when the helper reports inertia as calibrated for this geometry on this
        /// instrument.
        /// </summary>
        public override CalibrationRequiredState CalibrationRequiredState =>
            Geometries.GeometryArHelper.GetIsCalibrated(ArGeometryCalibrationState.Inertia, Geometry, InstrumentLocal)
                                              ? CalibrationRequiredState.Done
                                              : CalibrationRequiredState.Required;
        
        /// <summary>
        /// Asks for the geometry to be attached when instrument inertia is already calibrated;
        /// otherwise says that the instrument must be calibrated first.
        /// </summary>
        public override string BeforeCalibrationText
        {
            get
            {
                return InstrumentLocal.IsInstrumentInertiaCalibrated
                           ? Properties.Resources.EnsureGeometryAttached
                           : Properties.Resources.MustCalibrateInstrumentInertia;
            }
        }

        protected override string CalibrationName => "Geometry inertia";

        private RheologyGeometry Geometry { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public override void Initialize()
        {
            base.Initialize();
            PreviousValue = Geometry.Inertia;
        }

        /// <summary>
        /// Skipped when aborted, failed or reinstating; otherwise the value is stored and
        /// PreviousValue is read back from the geometry. Always returns NoError.
        /// </summary>
        protected override ActualCommsError StoreNewInertiaValue(double inertia)
        {
            if (CalibratingState != CalibratingState.UserAborted &&
                CalibratingState != CalibratingState.Failed &&
                CalibratingState != CalibratingState.ReinstatingInstrument)
            {
                Geometries.GeometryArHelper.SetInertia(inertia, Geometry, InstrumentLocal);
                PreviousValue = Geometry.Inertia;
            }
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Subtracts the instrument's inertia from the measured total; a measured 12 with an
        /// instrument inertia of 10 gives 2 for the geometry.
        /// </summary>
        protected override double CalculateInertia(double torque, double displacement, double frequency)
        {
            double currentInertia = base.CalculateInertia(torque, displacement, frequency);
            return currentInertia - InstrumentLocal.InstrumentInertia;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnCalibrationStarted()
        {
            base.OnCalibrationStarted();
            if (GeometryManager is IArGeometryManager geometryManager)
            {
                geometryManager.OnCalibrationStarted(Geometry);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnCalibrationCompleted(ActualCommsError failReason, CalibratingState newState)
        {
            base.OnCalibrationCompleted(failReason, newState);
            if (CalibratingState != CalibratingState.WaitingForAccept)
            {
                if (GeometryManager is IArGeometryManager geometryManager)
                {
                    geometryManager.OnCalibrationCompleted(Geometry);
                }
            }
        }
        
        /// <summary>
        /// Stores NewValue unless aborted, then forces a control-object update and passes both
        /// results to UpdateFailReason.
        /// </summary>
        protected override ActualCommsError CalibrationComplete()
        {
            ActualCommsError fail = ActualCommsError.NoError;
            if (CalibratingState != CalibratingState.UserAborted)
            {
                fail = StoreNewInertiaValue(NewValue);
            }

            return UpdateFailReason(InstrumentLocal.ForceControlObjectUpdate(true), fail);
        }

        /// <summary>
        /// Range check using the geometry-specific out-of-range message and the notification code
        /// shown.
        /// </summary>
        protected override ActualCommsError CheckInertia(double inertia)
        {
            return CheckInertia(inertia, 32003,
                Properties.Resources.GeometryInertiaValueOutOfRange);            
        }
    }
}
