/*
 * Sweeps an AR instrument through logarithmically spaced points. It either varies amplitude at a
 * constant frequency or varies frequency at a constant amplitude, measures sine and cosine
 * components at each point until successive averages agree within a tolerance, and hands the
 * finished map to the instrument's oscillatory map handler. The user's parameters live in a
 * ScalarPool: its int and double scalars are restored from settings at construction and saved
 * after a successful sweep. Edits to the pool are forwarded to the instrument's procedure scalar
 * handler, so displacement, strain and percent strain stay consistent with the connected geometry.
 * Perform runs the sweep on its own thread, and Cancel switches the state to UserAborted, which
 * that thread polls through CheckContinue and RequireAbort between requests. Setting
 * CalibratingState updates the Performing scalar, the instrument's calibration flag and the
 * CalibrationStateChanged event.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

#endregion

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Performs an oscillatory mapping of the instrument over a range of frequencies or amplitudes
    /// and stores the resulting map.
    /// </summary>
    internal class OscillatoryMapper : ICalibrationBase
    {
        /// <summary>
        /// Values of the map's controlled-variable scalar (of our own choosing); any other value
        /// means percent strain.
        /// </summary>
        private enum ControlledVariable
        {
            /// <summary>
            /// With no explicit values these are 0, 1 and 2, and they are compared as ints against
            /// the ControlledVariable scalar in GetAmplitudeScalar, ConvertAmplitudeScalar and
            /// IsControlledVariableScalar.
            /// </summary>
            Displacement,
            Strain,
            PercentStrain,
        }

        /// <summary>
        /// Ramp type stored in the map's RampType scalar (value of our own choosing, numbered on
        /// from OscillationRampType).
        /// </summary>
        private enum RampType
        {
            OscillatoryMapping = 211,
        }

        /// <summary>
        /// OSCTYPE value sent for a mapping point (value of our own choosing, numbered on from
        /// OscillationStep.OscillationType).
        /// </summary>
        private enum OscillatoryType
        {
            Dynamic = 8,
        }

        /// <summary>
        /// Keys into _scalarPool; the constructor adds every one of these ids to the MainBucket, so
        /// indexing the pool with any of them is valid once construction has finished.
        /// </summary>
        private static readonly Guid MapTypeId = ARScalarIds.OscMapType;
        private static readonly Guid FrequencyTypeId = RheologyScalarIds.ProcedureFrequencyType;
        private static readonly Guid FrequencyId = RheologyScalarIds.ProcedureFrequency;
        private static readonly Guid EndFrequencyId = RheologyScalarIds.ProcedureEndFrequency;
        private static readonly Guid AngularFrequencyId = RheologyScalarIds.ProcedureAngularFrequency;
        private static readonly Guid EndAngularFrequencyId = RheologyScalarIds.ProcedureEndAngularFrequency;
        private static readonly Guid ControlledVariableId = ARScalarIds.OscMapControlledVariable;
        private static readonly Guid DisplacementId = ARScalarIds.OscMapDisplacement;
        private static readonly Guid EndDisplacementId = ARScalarIds.OscMapEndDisplacement;
        private static readonly Guid StrainId = ARScalarIds.OscMapStrain;
        private static readonly Guid EndStrainId = ARScalarIds.OscMapEndStrain;
        private static readonly Guid StrainPercentId = ARScalarIds.OscMapStrainPercent;
        private static readonly Guid EndStrainPercentId = ARScalarIds.OscMapEndStrainPercent;
        private static readonly Guid NumberOfPointsId = ARScalarIds.OscMapNumberOfPoints;
        private static readonly Guid PointNumberId = ARScalarIds.OscMapPointNumber;
        private static readonly Guid MaxNumberOfTriesId = ARScalarIds.OscMapMaxNumberOfTries;
        private static readonly Guid PercentToleranceId = ARScalarIds.OscMapPercentTolerance;
        private static readonly Guid SamplingTypeId = ARScalarIds.ARProcedureOscillationSamplingType;
        private static readonly Guid SamplingTimeId = ARScalarIds.ARProcedureSamplingTime;
        private static readonly Guid SamplingCyclesId = ARScalarIds.ARProcedureSamplingCycles;
        private static readonly Guid ConditioningTypeId = ARScalarIds.ARProcedureOscillationConditioningType;
        private static readonly Guid ConditioningTimeId = ARScalarIds.ARProcedureConditioningTime;
        private static readonly Guid ConditioningCyclesId = ARScalarIds.ARProcedureConditioningCycles;
        private static readonly Guid PerformingId = ARScalarIds.OscMapPerforming;
        private static readonly Guid SlotNumberId = ARScalarIds.OscMapSlotNumber;
        private static readonly Guid RampTypeId = ScalarIds.RampType;
        private static readonly Guid FrequencyRampTypeId = RheologyScalarIds.ProcedureFrequencyTypeSelect;

        /// <summary>
        /// The six amplitude scalars, start and end for each of displacement, strain and percent
        /// strain; ScalarChanged uses this list to filter which of them reach the procedure scalar
        /// handler.
        /// </summary>
        private static readonly List<Guid> ControlledVariableIds = new List<Guid>
        {
            DisplacementId,
            EndDisplacementId,
            StrainId,
            EndStrainId,
            StrainPercentId,
            EndStrainPercentId
        };

        /// <summary>
        /// Settings section under which both scalar arrays are stored and loaded; each key below
        /// names one scalar inside that section.
        /// </summary>
        private const string SettingsKey = "AROscillatoryMapping";
        private const string MapTypeKey = "MapType";
        private const string FrequencyTypeKey = "FrequencyType";
        private const string FrequencyKey = "Frequency";
        private const string EndFrequencyKey = "EndFrequency";
        private const string AngularFrequencyKey = "AngularFrequency";
        private const string EndAngularFrequencyKey = "EndAngularFrequency";
        private const string ControlledVariableKey = "ControlledVariable";
        private const string DisplacementKey = "Displacement";
        private const string EndDisplacementKey = "EndDisplacement";
        private const string StrainKey = "Strain";
        private const string EndStrainKey = "EndStrain";
        private const string StrainPercentKey = "StrainPercent";
        private const string EndStrainPercentKey = "EndStrainPercent";
        private const string NumberOfPointsKey = "NumberOfPoints";
        private const string MaxNumberOfTriesKey = "MaxNumberOfTries";
        private const string PercentToleranceKey = "PercentTolerance";
        private const string SamplingTypeKey = "SamplingType";
        private const string SamplingTimeKey = "SamplingTime";
        private const string SamplingCyclesKey = "SamplingCycles";
        private const string ConditioningTypeKey = "ConditioningType";
        private const string ConditioningTimeKey = "ConditioningTime";
        private const string ConditioningCyclesKey = "ConditioningCycles";

        /// <summary>
        /// Scalars persisted as integers; the same ids are also added to the pool in the
        /// constructor, so this array decides both pool membership and what LoadPreviousSettings
        /// and SaveSettings touch.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] IntScalars =
        {
            new CalibrationScalarDefinition(MapTypeId, MapTypeKey),
            new CalibrationScalarDefinition(FrequencyTypeId, FrequencyTypeKey),
            new CalibrationScalarDefinition(ControlledVariableId, ControlledVariableKey),
            new CalibrationScalarDefinition(NumberOfPointsId, NumberOfPointsKey),
            new CalibrationScalarDefinition(MaxNumberOfTriesId, MaxNumberOfTriesKey),
            new CalibrationScalarDefinition(SamplingTypeId, SamplingTypeKey),
            new CalibrationScalarDefinition(SamplingCyclesId, SamplingCyclesKey),
            new CalibrationScalarDefinition(ConditioningTypeId, ConditioningTypeKey),
            new CalibrationScalarDefinition(ConditioningCyclesId, ConditioningCyclesKey)
        };
        
        /// <summary>
        /// Scalars persisted as doubles. Both the plain and the angular frequency forms and all
        /// three amplitude forms are kept, so the form the user chose is restored alongside the
        /// others.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] DoubleScalars =
        {
            new CalibrationScalarDefinition(FrequencyId, FrequencyKey),
            new CalibrationScalarDefinition(EndFrequencyId, EndFrequencyKey),
            new CalibrationScalarDefinition(AngularFrequencyId, AngularFrequencyKey),
            new CalibrationScalarDefinition(EndAngularFrequencyId, EndAngularFrequencyKey),
            new CalibrationScalarDefinition(DisplacementId, DisplacementKey),
            new CalibrationScalarDefinition(EndDisplacementId, EndDisplacementKey),
            new CalibrationScalarDefinition(StrainId, StrainKey),
            new CalibrationScalarDefinition(EndStrainId, EndStrainKey),
            new CalibrationScalarDefinition(StrainPercentId, StrainPercentKey),
            new CalibrationScalarDefinition(EndStrainPercentId, EndStrainPercentKey),
            new CalibrationScalarDefinition(PercentToleranceId, PercentToleranceKey),
            new CalibrationScalarDefinition(SamplingTimeId, SamplingTimeKey),
            new CalibrationScalarDefinition(ConditioningTimeId, ConditioningTimeKey)
        };
        
        /// <summary>
        /// Initial sweep limits written into the pool before LoadPreviousSettings runs, so any
        /// values it loads replace these.
        /// </summary>
        private const double DefaultStartFrequency = 1.0;
        private const double DefaultEndFrequency = 10.0;
        private const double DefaultStartDisplacement = 0.001;
        private const double DefaultEndDisplacement = 0.01;

        /// <summary>
        /// _mappingState is written by the mapping thread and by Cancel on the caller's thread;
        /// _failReason holds the last comms result of the current run and is read back through
        /// FailReason.
        /// </summary>
        private readonly ArInstrument _instrument;
        private readonly ScalarPool _scalarPool;
        private CalibratingState _mappingState;
        private bool _alreadyDisposed;
        private ActualCommsError _failReason = ActualCommsError.NoError;

        /// <summary>
        /// Builds the pool, attaches the change handler, applies defaults, then stored settings,
        /// then derived amplitudes, then hooks geometry events; defaultSlotNumber is replaced when
        /// LoadPreviousSettings copies the instrument's slot number.
        /// </summary>
        public OscillatoryMapper(ArInstrument instrument, int defaultSlotNumber)
        {
            _instrument = instrument;
            _scalarPool = new ScalarPool();
            foreach (CalibrationScalarDefinition df in IntScalars)
            {
                _scalarPool.MainBucket.Add(df.ScalarId);
            }

            foreach (CalibrationScalarDefinition df in DoubleScalars)
            {
                _scalarPool.MainBucket.Add(df.ScalarId);
            }

            _scalarPool.MainBucket.Add(PointNumberId);
            _scalarPool.MainBucket.Add(PerformingId);
            _scalarPool.MainBucket.Add(SlotNumberId);
            // Slot number and ramp type are not in either persisted array, so they are set here
            // directly rather than loaded from settings.
            _scalarPool[SlotNumberId].SetValue(defaultSlotNumber);
            _scalarPool.MainBucket.Add(RampTypeId);
            _scalarPool[RampTypeId].SetValue((int)RampType.OscillatoryMapping);
            _scalarPool.MainBucket.Add(FrequencyRampTypeId);
            // Attached after all scalars are added and the slot and ramp type are set, but before
            // the defaults below are written.
            _scalarPool.Events.OnChanged += ScalarChanged;

            _scalarPool[FrequencyId].SetNumericValue(DefaultStartFrequency);
            _scalarPool[EndFrequencyId].SetNumericValue(DefaultEndFrequency);
            _scalarPool[DisplacementId].SetNumericValue(DefaultStartDisplacement);
            _scalarPool[EndDisplacementId].SetNumericValue(DefaultEndDisplacement);

            // Runs after the defaults so that loaded values overwrite them, and before
            // CalculateDerivedAmplitudeValues so the derived strains are computed from the
            // restored amplitudes.
            LoadPreviousSettings();
            CalculateDerivedAmplitudeValues();

            // Subscribes to edits of the current geometry and to changes of which geometry is
            // selected; both lead to CalculateDerivedAmplitudeValues.
            ConnectGeometry(instrument.CurrentGeometry);
            instrument.GeometryManager.SelectedGeometryChanged += SelectedGeometryChanged;
            OnActivityStateChanged();
        }

        public event EventHandler<CalibrationStateChangedEventArgs> CalibrationStateChanged;
        public event EventHandler<ActivityStateChangedEventArgs> ActivityStateChanged;
        public bool IsInitialDataReadComplete => true;

        public ScalarPool ScalarPool => _scalarPool;

        /// <summary>
        /// The setter notifies the instrument and raises CalibrationStateChanged only when the
        /// state actually changes, but it rewrites the Performing scalar on every assignment except
        /// Completed, which leaves Performing at its previous value.
        /// </summary>
        public CalibratingState CalibratingState
        {
            get { return _mappingState; }
            protected set
            {
                CalibratingState old = _mappingState;
                bool valueChanged = _mappingState != value;
                _mappingState = value;
                if (valueChanged)
                {
                    // IsCalibrating reads the state just stored, so the instrument is told true
                    // only on entering Calibrating and false on leaving it.
                    Instrument.SetCalibrationState(IsCalibrating, this);
                    OnCalibrationStateChanged(old, _mappingState);
                }
                if (_mappingState != CalibratingState.Completed)
                {
                    _scalarPool[PerformingId].SetValue(_mappingState == CalibratingState.Calibrating);
                }
            }
        }

        public ActualCommsError FailReason => _failReason; // indicates the reason Mapping did not succeed

        public bool IsCalibrating => CalibratingState == CalibratingState.Calibrating;

        public bool IsCompletingCalibration =>
            CalibratingState == CalibratingState.Completing ||
            CalibratingState == CalibratingState.ReinstatingInstrument;

        public bool IsReadingInitialData => false;

        public bool AllowCancel => true;

        public int CalibrationTime => -1;

        public CalibrationRequiredState CalibrationRequiredState => CalibrationRequiredState.None;

        public string BeforeCalibrationText => string.Empty;

        public int WhatToDisplay => IsCalibrating ? 0x40 : 0x2; // percent panel while calibrating, parameters panel otherwise

        public bool IsIdle => CalibratingState == CalibratingState.Idle;

        public bool IsRunning => CalibratingState == CalibratingState.Calibrating;

        public bool IsCompletedSuccessfully => CalibratingState == CalibratingState.Completed;

        public bool IsWaitingForAccept => false;

        public bool IsAborted => CalibratingState == CalibratingState.UserAborted;

        public bool IsFailed => CalibratingState == CalibratingState.Failed;

        public bool IsCompleted => CalibratingState == CalibratingState.Completed ||
                                   CalibratingState == CalibratingState.Failed ||
                                   CalibratingState == CalibratingState.UserAborted;

        public virtual bool IsWaitingForMsgAck { get; set; }

        public IInstrumentAr Instrument => _instrument;

        /// <summary>
        /// Reports the current UTC time at each read.
        /// </summary>
        public DateTime TimeStarted => DateTime.UtcNow;

        public bool CalibrationStarted { get; set; }

        /// <summary>
        /// True once Cancel has run during a sweep; WaitOscillationDataReady and the outcome branch
        /// of PerformMapping check it.
        /// </summary>
        private bool RequireAbort => CalibratingState == CalibratingState.UserAborted;

        private RheologyGeometry ConnectedGeometry { get; set; }

        /// <summary>
        /// Starts the Mapping
        /// </summary>
        public void Perform()
        {
            // Returns at once; the caller follows progress through CalibrationStateChanged and the
            // Performing scalar, and reads the result from FailReason.
            Thread mapThread = new Thread(PerformMapping){Name = "AR Oscillatory mapping"};
            mapThread.Start();
        }

        /// <summary>
        /// We need to cancel out of the Mapping - we must set the flags to let us know that we are to cancel out.
        /// </summary>
        public void Cancel()
        {
            // Has no effect unless a sweep is running. The mapping thread notices the new state at
            // its next CheckContinue or RequireAbort check, and the cleanup requests in
            // PerformMapping still run afterwards if no comms error has been recorded.
            if (IsCalibrating)
            {
                CalibratingState = CalibratingState.UserAborted;
            }
        }

        /// <summary>
        /// Required for Activity sanity. No initial data from the instrument for calibrations.
        /// </summary>
        public void ReadInitial()
        {
        }

        /// <summary>
        /// Required for Activity sanity. No calibrations are to be accepted.
        /// </summary>
        public void Accept()
        {
        }

        /// <summary>
        /// Required for Activity sanity. No calibrations to be reset.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// Required for Activity sanity. No initial values to be set.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Unhooks the geometry events and disposes the pool; later calls return at once because of
        /// _alreadyDisposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void AddNotificationMessage(OscillatoryMap map)
        {
            // Formats the map into the resource text with the current culture and posts it as an
            // informational notification without a dialog.
            string message = string.Format(CultureInfo.CurrentCulture,
                Properties.Resources.OscillatoryMappingDone, map);
            MainAppNotify.NotifyNoDialog(NotificationLevel.Information,
                (ushort)32016, message,
                null, false);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // Detaching both geometry handlers stops the instrument and geometry from calling
                // back into this object after disposal.
                DisconnectGeometry();
                _instrument.GeometryManager.SelectedGeometryChanged -= SelectedGeometryChanged;
                _scalarPool?.Dispose();
            }
            _alreadyDisposed = true;
        }

        /// <summary>
        /// After loading both arrays, the slot number is taken from the instrument; ScalarChanged
        /// writes it back there whenever the slot scalar changes.
        /// </summary>
        private void LoadPreviousSettings()
        {
            CalibrationScalarDefinition.LoadSettingsInteger(IntScalars, _scalarPool, SettingsKey);
            CalibrationScalarDefinition.LoadSettingsDouble(DoubleScalars, _scalarPool, SettingsKey);
            ScalarPool[SlotNumberId].SetValue(_instrument.OscillatoryMapSlotNumber);
        }

        /// <summary>
        /// Called only after a sweep has finished without error or abort, so failed runs do not
        /// overwrite the stored parameters.
        /// </summary>
        private void SaveSettings()
        {
            CalibrationScalarDefinition.StoreSettingsInteger(IntScalars, _scalarPool, SettingsKey);
            CalibrationScalarDefinition.StoreSettingsDouble(DoubleScalars, _scalarPool, SettingsKey);
        }

        /// <summary>
        /// Runs on the thread started by Perform. It copies the parameters into a new map, moves to
        /// the slot, switches to soft motor mode, measures each point, then tidies up the
        /// instrument in a finally block, and only then stores the map or marks the run as failed.
        /// Any exception produces a fatal notification and the Failed state.
        /// </summary>
        private void PerformMapping()
        {
            // Makes sure OnCalibrationEnded runs exactly once, whether the inner finally was
            // reached or an exception was thrown before it.
            bool calibrationEnded = false;
            try
            {
                OscillatoryMap map = new OscillatoryMap();
                CopyValuesToMap(map);
                map.NumberOfPoints = _scalarPool[NumberOfPointsId].GetInt();
                // Points are spaced evenly in log10 of the ordered range. For a range from 1 to 10
                // the logs are 0 and 1, so difference is 1.
                DoubleRange range = map.OrderedRange;
                double minPoint = Math.Log10(range.Min);
                double maxPoint = Math.Log10(range.Max);
                double difference = maxPoint - minPoint;
                // If the run stops before the motor mode is switched, this stays Auto.
                MotorMode lastMotorMode = MotorMode.Auto; // restored to the last motor mode once mapping ends
                // Cleared at the start of each run so a previous failure does not stop this one.
                _failReason = ActualCommsError.NoError;
                try
                {
                    OnCalibrationStarted();
                    // Stores the slot number in the map and sends GOTOSLOT; each later step runs
                    // only while CheckContinue holds.
                    _failReason = GoToSlot(map);
                    if (CheckContinue(_failReason))
                    {
                        // Switches to soft mode and captures the previous mode into lastMotorMode
                        // for the finally block to restore.
                        _failReason = _instrument.MotorControlInternal.SendMotorModeAndRememberLast(MotorMode.Soft,
                            out lastMotorMode);
                    }
                    if (CheckContinue(_failReason))
                    {
                        //NumberOfPoints minus 1 beacuse want one point at 0
                        for (int pointNumber = 0;
                            pointNumber < map.NumberOfPoints;
                            pointNumber++)
                        {
                            //set since 1 as soon as set since 0 sends set since ALL
                            //next point
                            _scalarPool[PointNumberId].SetValue(pointNumber + 1);
                            // DefaultEndFrequency is 10, so this reverses the Log10 above. With 3
                            // points between 1 and 10 the exponents are 0, 0.5 and 1, giving 1,
                            // about 3.162 and 10. Despite its name, the value is the swept
                            // quantity, which is an amplitude in a constant frequency map.
                            double frequency = Math.Pow(DefaultEndFrequency,
                                minPoint + difference * (pointNumber / ((double)map.NumberOfPoints - 1)));
                            // The swept value goes into the amplitude argument when frequency is
                            // constant and into the frequency argument otherwise, with
                            // map.ConstantValue filling the other argument.
                            if (map.TestType == OscillatoryMap.MapTestType.ConstantFrequency)
                            {
                                DoMappingPoint(map.ConstantValue, frequency, map);
                            }
                            else
                            {
                                DoMappingPoint(frequency, map.ConstantValue, map);
                            }
                        }
                    }
                    // A user abort or comms error skips saving, leaving the stored parameters from
                    // the last good run.
                    if (CheckContinue(_failReason))
                    {
                        SaveSettings();
                    }
                }
                finally
                {
                    // Each cleanup request runs only if every earlier one and the sweep itself
                    // returned NoError. On a user abort that left no comms error, the oscillation
                    // is stopped, the motor mode is restored and the torque is zeroed; after an
                    // error these requests are skipped and _failReason keeps that error.
                    if (_failReason.IsNoError)
                    {
                        _failReason = _instrument.SendCommsRequest("OSCABORT");
                    }
                    if (_failReason.IsNoError)
                    {
                        _failReason = _instrument.MotorControlInternal.SendMotorMode(lastMotorMode);
                    }
                    if (_failReason.IsNoError)
                    {
                        _failReason = _instrument.MotorControlInternal.SetTorque(0);
                    }
                    // Marking the end here, before the map is stored, lets the outer finally know
                    // it has already run.
                    OnCalibrationEnded();
                    calibrationEnded = true;
                }
                // The map is kept only if the whole run, cleanup included, succeeded and no abort
                // was requested. An abort leaves the state as UserAborted instead of Failed.
                if (CheckContinue(_failReason))
                {
                    _instrument.OscillatoryMapHandlerInternal.AddMap(map);
                    _instrument.OscillatoryMapHandlerInternal.StoreMaps();
                    CalibratingState = CalibratingState.Completed;
                    AddNotificationMessage(map);
                }
                else if (!RequireAbort)
                {
                    CalibratingState = CalibratingState.Failed;
                }
            }
            catch (Exception e)
            {
                // Any exception from the sweep or its cleanup ends up here; the outer finally
                // still calls OnCalibrationEnded if the inner one did not.
                MainAppNotify.NotifyDialog(NotificationLevel.FatalError,
                    (ushort)35228, Properties.Resources.OscillatoryMappingFailed,
                    e, true, false);
                CalibratingState = CalibratingState.Failed;
            }
            finally
            {
                if (!calibrationEnded)
                {
                    OnCalibrationEnded();
                }
            }
        }

        /// <summary>
        /// Notifies the instrument and document manager before switching to Calibrating, so the
        /// state change and the Performing scalar update come last.
        /// </summary>
        private void OnCalibrationStarted()
        {
            CalibrationStarted = true;
            _instrument.OnCalibrationStarted();
            _instrument.DocumentManager.OnCalibrationStarted(ArInstrumentDocumentType.InstrumentCalibrations, this);
            CalibratingState = CalibratingState.Calibrating;
        }

        private void OnCalibrationEnded()
        {
            _instrument.OnCalibrationEnded();
            _instrument.DocumentManager.OnCalibrationCompleted(ArInstrumentDocumentType.InstrumentCalibrations);
        }

        /// <summary>
        /// Measures one point up to MaxNumberOfTries times and keeps running sums of the sine and
        /// cosine readings. It stops early when the average magnitude changes by less than
        /// PercentTolerance, used as a fraction, and then appends the mean sine and mean cosine to
        /// the map. Nothing is appended after an error or abort.
        /// </summary>
        private void DoMappingPoint(double frequency, double amplitude, OscillatoryMap map)
        {
            double tolerance = _scalarPool[PercentToleranceId].GetDouble();
            // A tiny non-zero seed avoids dividing by zero in the first tolerance check and makes
            // the first relative change very large.
            double previousResult = 1.0e-20;
            double sinResult = 0;
            double cosResult = 0;
            int measurementsTaken = 0;
            // Both times come from the same helper, with the conditioning or sampling type
            // deciding whether a time or a number of cycles is used; the final argument separates
            // the sampling case from the settle case.
            double settleTime = OscillationStep.CalculateSettleOrSampleTime(frequency,
                (OscillationStep.TimeOrCycles)_scalarPool[ConditioningTypeId].GetInt(),
                _scalarPool[ConditioningTimeId].GetDouble(),
                _scalarPool[ConditioningCyclesId].GetDouble(), false);
            double sampleTime = OscillationStep.CalculateSettleOrSampleTime(frequency,
                (OscillationStep.TimeOrCycles)_scalarPool[SamplingTypeId].GetInt(),
                _scalarPool[SamplingTimeId].GetDouble(),
                _scalarPool[SamplingCyclesId].GetDouble(), true);
            // The loop test also checks CheckContinue, so the first failure or abort ends the
            // tries; this keeps measurementCount + 1 equal to measurementsTaken whenever the
            // average below is computed.
            for (int measurementCount = 0;
                measurementCount < _scalarPool[MaxNumberOfTriesId].GetInt() && CheckContinue(_failReason);
                measurementCount++)
            {
                _failReason = DoOscillationPoint(amplitude, frequency, settleTime, sampleTime);
                if (CheckContinue(_failReason))
                {
                    // A fresh comms object is created for every try and reads the sine and cosine
                    // values for the point just triggered.
                    OscillatoryMapComms comms = new OscillatoryMapComms(_instrument);
                    _failReason = comms.Request();
                    if (CheckContinue(_failReason))
                    {
                        _failReason = comms.ReadData(out double newSin, out double newCos);
                        if (CheckContinue(_failReason))
                        {
                            measurementsTaken++;
                            sinResult += newSin;
                            // The cosine reading is multiplied by the angular frequency before it
                            // is summed, so the magnitude below combines sine with cosine times ω;
                            // the scaling is divided out again when the value is appended.
                            cosResult += newCos * ArInstrumentConversion.FrequencyToAngularFrequency(frequency);
                            double result = Math.Sqrt(Math.Pow(sinResult / (measurementCount + 1), 2.0)
                                                      + Math.Pow(cosResult / (measurementCount + 1), 2.0));
                            // Relative change between successive averages; for example, with a
                            // tolerance of 0.01, averages of 5.0 and then 5.02 differ by 0.004 and
                            // stop the tries.
                            if (Math.Abs((result - previousResult) / previousResult) < tolerance)
                            {
                                break;
                            }
                            previousResult = result;
                        }
                    }
                }
            }
            if (CheckContinue(_failReason))
            {
                // Means over the successful tries: sine divided by the count, and cosine divided
                // by the count and by the same angular frequency used in accumulation.
                map.AppendValues(sinResult / measurementsTaken,
                    cosResult / (ArInstrumentConversion.FrequencyToAngularFrequency(frequency)
                                 * measurementsTaken));
            }
        }

        /// <summary>
        /// Chooses the map type from the MapType scalar and fills ConstantValue plus an ordered
        /// start and end, converting every amplitude to displacement and every frequency to plain
        /// frequency.
        /// </summary>
        private void CopyValuesToMap(OscillatoryMap map)
        {
            if (_scalarPool[MapTypeId].GetInt() == (int)OscillatoryMap.MapTestType.ConstantFrequency)
            {
                map.TestType = OscillatoryMap.MapTestType.ConstantFrequency;
                map.ConstantValue = GetFrequencyScalar(FrequencyId, AngularFrequencyId);
                double startValue = GetAmplitudeScalar(DisplacementId, StrainId, StrainPercentId);
                double endValue = GetAmplitudeScalar(EndDisplacementId, EndStrainId, EndStrainPercentId);
                // Swapped so StartValue is never above EndValue; a start of 0.01 and an end of
                // 0.001 become 0.001 and 0.01.
                if (startValue < endValue)
                {
                    map.StartValue = startValue;
                    map.EndValue = endValue;
                }
                else
                {
                    map.StartValue = endValue;
                    map.EndValue = startValue;
                }
            }
            else
            {
                // Any MapType value other than constant frequency gives a constant amplitude map,
                // which uses only the start amplitude scalars.
                map.TestType = OscillatoryMap.MapTestType.ConstantAmplitude;
                map.ConstantValue = GetAmplitudeScalar(DisplacementId, StrainId, StrainPercentId);
                double startValue = GetFrequencyScalar(FrequencyId, AngularFrequencyId);
                double endValue = GetFrequencyScalar(EndFrequencyId, EndAngularFrequencyId);
                if (startValue < endValue)
                {
                    map.StartValue = startValue;
                    map.EndValue = endValue;
                }
                else
                {
                    map.StartValue = endValue;
                    map.EndValue = startValue;
                }

            }
        }

        /// <summary>
        /// Reads the plain frequency when the FrequencyType scalar selects it; for any other type
        /// it reads the angular form and converts it to plain frequency.
        /// </summary>
        private double GetFrequencyScalar(Guid frequencyId, Guid angularFrequencyId)
        {
            if (_scalarPool[FrequencyTypeId].GetInt() == (int)FrequencyType.Frequency)
            {
                return _scalarPool[frequencyId].GetDouble();
            }
            
            return ArInstrumentConversion.AngularFrequencyToFrequency(_scalarPool[angularFrequencyId].GetDouble());
        }

        /// <summary>
        /// Always returns a displacement: strain and percent strain are converted through the
        /// instrument, and any controlled variable value other than displacement or strain is
        /// treated as percent strain.
        /// </summary>
        private double GetAmplitudeScalar(Guid displacementId, Guid strainId, Guid strainPercentId)
        {
            int scalar = _scalarPool[ControlledVariableId].GetInt();
            if (scalar == (int)ControlledVariable.Displacement)
            {
                return _scalarPool[displacementId].GetDouble();
            }
            if (scalar == (int)ControlledVariable.Strain)
            {
                return _instrument.StrainToDisplacement(_scalarPool[strainId].GetDouble());
            }

            return _instrument.PercentStrainToDisplacement(_scalarPool[strainPercentId].GetDouble());
        }

        /// <summary>
        /// Records the slot on the map before moving, so the stored map names the slot it was
        /// measured in.
        /// </summary>
        private ActualCommsError GoToSlot(OscillatoryMap map)
        {
            int number = _scalarPool[SlotNumberId].GetInt();
            map.SlotNumber = number;
            return _instrument.SendCommsRequest("GOTOSLOT " +
                                                CommsRequest.FormatValueForComms(number));
        }

        /// <summary>
        /// Sends settle time, sample time, oscillation type, amplitude, frequency and a tiny
        /// torque, then triggers the oscillation and waits for data. Each request runs only if the
        /// previous one succeeded and no abort was requested, and the first error is returned to
        /// the caller.
        /// </summary>
        private ActualCommsError DoOscillationPoint(double amplitude, double frequency,
            double settleTime, double sampleTime)
        {
            ActualCommsError localFailReason = _instrument.SendNewValue("SET SETTLE", settleTime,
                CommsRequestFlags.LastRequestSeen);
            if (CheckContinue(localFailReason))
            {
                localFailReason = _instrument.SendNewValue("SET SAMPLE", sampleTime,
                    CommsRequestFlags.LastRequestSeen);
            }
            if (CheckContinue(localFailReason))
            {
                localFailReason = _instrument.SendNewValue("OSCTYPE", (int)OscillatoryType.Dynamic,
                    CommsRequestFlags.LastRequestSeen);
            }
            if (CheckContinue(localFailReason))
            {
                localFailReason = _instrument.SendNewValue("SET OAMP", amplitude,
                    CommsRequestFlags.LastRequestSeen);
                if (CheckContinue(localFailReason))
                {
                    localFailReason = _instrument.SendNewValue("SET FREQ", frequency,
                        CommsRequestFlags.LastRequestSeen);
                    if (CheckContinue(localFailReason))
                    {
                        localFailReason = _instrument.SendNewValue("SET OTORQUE", 0.00001,
                            CommsRequestFlags.LastRequestSeen);
                        // tiny torque is to tell the instrument what direction
                        // to oscillate in
                    }
                }
            }
            // The trigger is sent only after every setting has been accepted, so a failed setting
            // never starts an oscillation.
            if (CheckContinue(localFailReason))
            {
                localFailReason = _instrument.SendCommsRequest("OSCTRIG",
                    CommsRequestFlags.LastRequestSeen);
                if (CheckContinue(localFailReason))
                {
                    localFailReason = WaitOscillationDataReady();
                }
            }
            return localFailReason;
        }

        /// <summary>
        /// True only when the given result is NoError and the user has not aborted; this is the
        /// guard before almost every instrument request in this class.
        /// </summary>
        private bool CheckContinue(ActualCommsError localFailReason)
        {
            return localFailReason.IsNoError && !(CalibratingState == CalibratingState.UserAborted);
        }

        /// <summary>
        /// Polls the instrument in a tight loop until data is ready, a comms error occurs or an
        /// abort is requested. An abort replaces the result with UserAbort, which leaves a
        /// non-NoError value in _failReason, so the cleanup requests in PerformMapping are skipped
        /// after an abort seen here.
        /// </summary>
        private ActualCommsError WaitOscillationDataReady()
        {
            bool oscDataPlus1Ready = false;
            ActualCommsError localFailReason = ActualCommsError.NoError;
            while (!oscDataPlus1Ready && !RequireAbort && localFailReason.IsNoError)
            {
                localFailReason = ArStandardOscillationPoint.IsOscillationDataReady(_instrument,
                    out oscDataPlus1Ready);
            }
            if (RequireAbort)
            {
                localFailReason = ActualCommsError.UserAbort;
            }
            return localFailReason;
        }
        
        /// <summary>
        /// Forwards each change in a batch to a StepScalarHandler built on the instrument's
        /// procedure scalar handler, all inside one transaction on the pool. Changes to the slot
        /// number are also copied to the instrument.
        /// </summary>
        private void ScalarChanged(object sender, MultipleEventArgs e)
        {
            ScalarPool scalarPool = sender as ScalarPool;
            if (scalarPool != null && _instrument != null)
            {
                using (Transaction.On(scalarPool))
                {
                    StepScalarHandler handler = new StepScalarHandler(_instrument.ProcedureScalarHandler);
                    for (int i = 0; i < e.Count; i++)
                    {
                        ScalarChangedEventArgs scalarEvent = e[i] as ScalarChangedEventArgs;
                        if (scalarEvent != null)
                        {
                            // Of the six amplitude scalars, only the start and end scalar of the
                            // selected kind are forwarded, always at index 0; for example, with
                            // Strain selected, a StrainId change is passed on and a DisplacementId
                            // change is dropped.
                            if (ControlledVariableIds.Contains(scalarEvent.ScalarId))
                            {
                                if (IsControlledVariableScalar(scalarEvent.ScalarId))
                                {
                                    handler.ProcedureScalarChanged(scalarPool.GetBucket(scalarEvent.Location),
                                        scalarEvent.ScalarId, 0);
                                }
                                continue;
                            }
                            handler.ProcedureScalarChanged(scalarPool.GetBucket(scalarEvent.Location),
                                scalarEvent.ScalarId,
                                scalarEvent.ScalarIndex);
                            // Copying the slot to the instrument is what LoadPreviousSettings
                            // reads back when the next mapper is created.
                            if (scalarEvent.ScalarId == ARScalarIds.OscMapSlotNumber)
                            {
                                _instrument.OscillatoryMapSlotNumber = ScalarPool[SlotNumberId].GetInt();
                            }
                        }
                        else
                        {
                            // Array growth and shrinkage events are forwarded with the affected
                            // element index; any other event type in the batch is ignored.
                            ScalarArrayAugmentedEventArgs augmentedEvent = e[i] as ScalarArrayAugmentedEventArgs;
                            if (augmentedEvent != null)
                            {
                                handler.ProcedureScalarChanged(scalarPool.GetBucket(augmentedEvent.Location),
                                    augmentedEvent.ScalarId,
                                    augmentedEvent.Index);
                            }
                            else
                            {
                                ScalarArrayDiminishedEventArgs diminishedEvent = e[i] as ScalarArrayDiminishedEventArgs;
                                if (diminishedEvent != null)
                                {
                                    handler.ProcedureScalarChanged(scalarPool.GetBucket(diminishedEvent.Location),
                                        diminishedEvent.ScalarId,
                                        diminishedEvent.Index);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the delegate first so a subscriber removed on another thread cannot make it null
        /// between the check and the call.
        /// </summary>
        private void OnCalibrationStateChanged(CalibratingState oldValue, CalibratingState newValue)
        {
            EventHandler<CalibrationStateChangedEventArgs> handler = CalibrationStateChanged;
            if (handler != null)
            {
                handler.Invoke(this, new CalibrationStateChangedEventArgs(oldValue, newValue));
            }
        }

        /// <summary>
        /// Raised once at the end of the constructor with empty arguments.
        /// </summary>
        private void OnActivityStateChanged()
        {
            EventHandler<ActivityStateChangedEventArgs> handler = ActivityStateChanged;
            if (handler != null)
            {
                handler.Invoke(this, new ActivityStateChangedEventArgs());
            }
        }

        /// <summary>
        /// Recomputes the derived amplitude values whenever the instrument's selected geometry
        /// changes.
        /// </summary>
        private void SelectedGeometryChanged(object sender, AppDocEventArgs e)
        {
            CalculateDerivedAmplitudeValues();
        }

        /// <summary>
        /// Detaches from any earlier geometry first, so repeated calls never leave two
        /// subscriptions; a null geometry simply leaves nothing connected.
        /// </summary>
        private void ConnectGeometry(RheologyGeometry geometry)
        {
            DisconnectGeometry();
            ConnectedGeometry = geometry;
            if (ConnectedGeometry != null)
            {
                ConnectedGeometry.Events.OnChanged += GeometryContentsChanged;
            }
        }

        private void DisconnectGeometry()
        {
            if (ConnectedGeometry != null)
            {
                ConnectedGeometry.Events.OnChanged -= GeometryContentsChanged;
                ConnectedGeometry = null;
            }
        }

        /// <summary>
        /// Any edit to the connected geometry's contents triggers a recalculation of the derived
        /// amplitude values.
        /// </summary>
        private void GeometryContentsChanged(object sender, MultipleEventArgs e)
        {
            CalculateDerivedAmplitudeValues();
        }

        /// <summary>
        /// A constant frequency map sweeps amplitude, so both the start and end scalars are
        /// refreshed; a constant amplitude map uses only the start amplitude, as in
        /// CopyValuesToMap.
        /// </summary>
        private void CalculateDerivedAmplitudeValues()
        {
            if (_scalarPool[MapTypeId].GetInt() == (int)OscillatoryMap.MapTestType.ConstantFrequency)
            {
                ConvertAmplitudeScalar(DisplacementId, StrainId, StrainPercentId);
                ConvertAmplitudeScalar(EndDisplacementId, EndStrainId, EndStrainPercentId);
            }
            else
            {
                ConvertAmplitudeScalar(DisplacementId, StrainId, StrainPercentId);
            }
        }

        /// <summary>
        /// Reports the scalar of the selected kind to the procedure scalar handler as changed at
        /// index 0, so the other two forms are recalculated from it with the current geometry.
        /// </summary>
        private void ConvertAmplitudeScalar(Guid displacementId, Guid strainId, Guid strainPercentId)
        {
            int originalScalar = _scalarPool[ControlledVariableId].GetInt();
            StepScalarHandler handler = new StepScalarHandler(_instrument.ProcedureScalarHandler);
            if (originalScalar == (int)ControlledVariable.Displacement)
            {
                // set to displacement -> convert to strain
                handler.ProcedureScalarChanged(_scalarPool.MainBucket, displacementId, 0);
            }
            else if (originalScalar == (int)ControlledVariable.Strain)
            {
                // set to strain -> convert to percent strain
                handler.ProcedureScalarChanged(_scalarPool.MainBucket, strainId, 0);
            }
            else
            {
                // set to percent strain -> convert to displacement
                handler.ProcedureScalarChanged(_scalarPool.MainBucket, strainPercentId, 0);
            }
        }

        /// <summary>
        /// Matches the same three-way choice as GetAmplitudeScalar, so any unrecognised controlled
        /// variable value selects the percent strain pair.
        /// </summary>
        private bool IsControlledVariableScalar(Guid scalarId)
        {
            int scalar = _scalarPool[ControlledVariableId].GetInt();
            if (scalar == (int)ControlledVariable.Displacement)
            {
                return scalarId == DisplacementId || scalarId == EndDisplacementId;
            }
            if (scalar == (int)ControlledVariable.Strain)
            {
                return scalarId == StrainId || scalarId == EndStrainId;
            }
            return scalarId == StrainPercentId || scalarId == EndStrainPercentId;
        }
    }
}
