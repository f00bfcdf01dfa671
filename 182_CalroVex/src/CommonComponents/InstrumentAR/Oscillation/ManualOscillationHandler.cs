/*
 * Runs one manual oscillation point at a time on an AR instrument and keeps the control-panel
 * settings and procedure options for it in a scalar pool. The constructor builds a settings bucket
 * and an options bucket from the static definition arrays and loads their stored values. When the
 * instrument is online, it subscribes to gap, selected-geometry and geometry-content changes, each
 * of which re-derives the controlled values. Perform starts a worker thread that builds or reuses
 * a step and results file, copies the scalars into the step, locks the instrument and runs the
 * step, and always unlocks and resets the instrument afterwards. The state properties are read
 * from the lock error, the step's error and the results file, and EndManualOscillation or Dispose
 * releases the step so the next point builds a new one.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Threading;

using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

#endregion

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    public class ManualOscillationHandler : IDisposable, IArManualOscillationHandler, IActivityHandler
    {
        #region Constants

        /// <summary>
        /// One key is shared by all four definition arrays when loading and storing, so settings
        /// and options are persisted under the same name.
        /// </summary>
        private const String SettingsKey = "ManualOscillation";
        /// <summary>
        /// Identifies the bucket for control-panel settings; only changes in this bucket reach
        /// ScalarsChanged.
        /// </summary>
        public static Guid SettingsBucketGuid = new Guid( "{DB73AA76-2B55-4f40-9571-22A83D211FD2}" );

        /// <summary>
        /// Identifies the options bucket, which is the only bucket copied by CloneScalars and
        /// written back by SaveOptions.
        /// </summary>
        public static Guid OptionsBucketGuid = new Guid( "{5EDB9B71-9DED-417d-A889-D8241807956E}" );

        /// <summary>
        /// Each definition pairs a scalar id with a stored setting name; whether it sits in a
        /// Double or an Integer array decides which load and store routine handles it.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] OptionsScalarDefinitionsDouble = new[]
                                                                                              {
                                                                                                  new CalibrationScalarDefinition( ARScalarIds.ARProcedureConditioningTime, "ConditioningTime" ), new CalibrationScalarDefinition( ARScalarIds.ARProcedureSamplingTime, "SamplingTime" )
                                                                                              };

        /// <summary>
        /// Integer options: strain and stress sampling modes, motor mode, conditioning and sampling
        /// kinds and counts, and the number of controlled-strain tries.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] OptionsScalarDefinitionsInteger = new[]
                                                                                               {
                                                                                                   new CalibrationScalarDefinition( ARScalarIds.ARManualOscillationControlledStrainType, "ControlledStrainType" ), new CalibrationScalarDefinition( ARScalarIds.ARProcedureMotorMode, "MotorMode" ), new CalibrationScalarDefinition( ARScalarIds.ARProcedureControlledStressType, "ControlledStressType" ), new CalibrationScalarDefinition( ARScalarIds.ARProcedureOscillationConditioningType, "ConditioningType" ), new CalibrationScalarDefinition( ARScalarIds.ARProcedureConditioningCycles, "ConditioningCycles" ), new CalibrationScalarDefinition( ARScalarIds.ARProcedureOscillationSamplingType, "SamplingType" ), new CalibrationScalarDefinition( ARScalarIds.ARProcedureSamplingCycles, "SamplingCycles" ), new CalibrationScalarDefinition( ARScalarIds.ARProcedureControlledStrainNumberOfTries, "ControlledStrainNumberOfTries" )
                                                                                               };

        /// <summary>
        /// Double settings: one amplitude for each rotational and axial controlled variable, the
        /// frequency in both its plain and angular forms, and the controlled-strain tolerance.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] SettingsScalarDefinitionsDouble = new[]
                                                                                               {
                                                                                                   new CalibrationScalarDefinition( RheologyScalarIds.ManualOscillatoryTorque, "Torque" ), new CalibrationScalarDefinition( RheologyScalarIds.ManualOscillatoryStress, "Stress" ), new CalibrationScalarDefinition( RheologyScalarIds.ManualOscillatoryDisplacement, "Displacement" ), new CalibrationScalarDefinition( RheologyScalarIds.ManualOscillatoryStrain, "Strain" ), new CalibrationScalarDefinition( RheologyScalarIds.ManualOscillatoryStrainPercent, "StrainPercent" ), new CalibrationScalarDefinition( ARScalarIds.ArProcedureOscillatoryAxialDisplacement, "AxialDisplacement" ), new CalibrationScalarDefinition( ARScalarIds.ArProcedureOscillatoryAxialStrain, "AxialStrain" ), new CalibrationScalarDefinition( ARScalarIds.ArProcedureOscillatoryAxialStrainPercent, "AxialStrainPercent" ), new CalibrationScalarDefinition( RheologyScalarIds.ProcedureFrequency, "Frequency" ), new CalibrationScalarDefinition( RheologyScalarIds.ProcedureAngularFrequency, "AngularFrequency" ), new CalibrationScalarDefinition( ARScalarIds.ARProcedureControlledStrainTolerance, "ControlledStrainTolerance" )
                                                                                               };

        /// <summary>
        /// Integer settings: the rotational and axial controlled variable, and which frequency form
        /// was entered.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] SettingsScalarDefinitionsInteger = new[]
                                                                                               {
                                                                                                   new CalibrationScalarDefinition( ARScalarIds.ARProcedureManualOscillationControlledVariable, "ControlledVariable" ), new CalibrationScalarDefinition( ARScalarIds.ARProcedureOscillationAxialControlledVariable, "AxialControlledVariable" ), new CalibrationScalarDefinition( RheologyScalarIds.ProcedureFrequencyType, "FrequencyType" )
                                                                                               };

        #endregion

        private readonly ArInstrument _instrument;

        /// <summary>
        /// Created together with Step in CreateStep and cleared together in ClearStep.
        /// </summary>
        private IProcedure _stepDefinition;
        /// <summary>
        /// Replaced only when CreateStep builds a new step. It survives ClearStep, so
        /// OnSampleOptionsChanged and IsCompletedSuccessfully can still use it until the next point
        /// or Dispose.
        /// </summary>
        private ResultsFileAr _resultsFile;

        #region Construction

        public ManualOscillationHandler( ArInstrument instrument )
        {
            CheckParameter.ForNull( instrument, null );
            _instrument = instrument;

            Scalars = new ScalarPool();

            ScalarBucket settingsScalarBucket = Scalars.AddBucket( SettingsBucketGuid );

            foreach ( CalibrationScalarDefinition setting in SettingsScalarDefinitionsInteger )
            {
                settingsScalarBucket.Add( setting.ScalarId );
            }

            foreach ( CalibrationScalarDefinition setting in SettingsScalarDefinitionsDouble )
            {
                settingsScalarBucket.Add( setting.ScalarId );
            }

            ScalarBucket optionsScalarBucket = Scalars.AddBucket( OptionsBucketGuid );

            foreach ( CalibrationScalarDefinition setting in OptionsScalarDefinitionsInteger )
            {
                optionsScalarBucket.Add( setting.ScalarId );
            }

            foreach ( CalibrationScalarDefinition setting in OptionsScalarDefinitionsDouble )
            {
                optionsScalarBucket.Add( setting.ScalarId );
            }

            // Runs only after every id has been added to its bucket. All four arrays are read
            // under the same SettingsKey.
            CalibrationScalarDefinition.LoadSettingsInteger( SettingsScalarDefinitionsInteger, Scalars, SettingsKey );
            CalibrationScalarDefinition.LoadSettingsDouble( SettingsScalarDefinitionsDouble, Scalars, SettingsKey );
            CalibrationScalarDefinition.LoadSettingsInteger( OptionsScalarDefinitionsInteger, Scalars, SettingsKey );
            CalibrationScalarDefinition.LoadSettingsDouble( OptionsScalarDefinitionsDouble, Scalars, SettingsKey );
            // Subscribed after loading, so values restored from settings are not forwarded to the
            // procedure scalar handler.
            settingsScalarBucket.Events.OnChanged += ScalarsChanged;

            // An offline instrument gets no gap or geometry subscriptions. Dispose repeats the
            // IsOnline check before removing the gap handler.
            if ( instrument.IsOnline )
            {
                instrument.GapControl.GapChanged += GapControlGapChanged;

                // Only the geometry that is current here is watched for content changes.
                // SelectedGeometryChanged recomputes the values but does not reconnect to the new
                // geometry.
                ConnectGeometry( instrument.CurrentGeometry );

                instrument.GeometryManager.SelectedGeometryChanged += SelectedGeometryChanged;
            }
        }

        #endregion

        #region Properties

        public ScalarPool Scalars { get; private set; }

        /// <summary>
        /// Set on the worker thread after StartManualOscillationPoint and cleared last in its
        /// finally block. Both IsIdle and IsRunning read it.
        /// </summary>
        private Boolean Performing { get; set; }

        internal OscillationManualStep Step { get; private set; }

        private ActualCommsError CommsError { get; set; }

        /// <summary>
        /// True while GapControlGapChanged is recomputing values, so the scalar changes this causes
        /// are not forwarded again by ScalarsChanged.
        /// </summary>
        private Boolean InGapChange { get; set; }

        public Boolean IsIdle => !Performing;

        public Boolean IsRunning => Performing;

        /// <summary>
        /// Success needs a step, no lock error, no step error, and a first results zone whose
        /// matrix holds at least one point. For example, if the lock and step both succeed but zone
        /// 0 has 0 points, the result is false.
        /// </summary>
        public Boolean IsCompletedSuccessfully => Step != null && ( CommsError.IsNoError && Step.StepCommsError.IsNoError && ( _resultsFile.Count > 0 && ( (IResultsZoneMain) _resultsFile[ 0 ] ).Matrix.PointCount > 0 ) );

        /// <summary>
        /// This handler never waits for an accept and never reports IsCompleted, so callers rely on
        /// the other state properties.
        /// </summary>
        public Boolean IsWaitingForAccept => false;

        /// <summary>
        /// A user abort reported by either the lock or the step counts as aborted.
        /// </summary>
        public Boolean IsAborted => Step != null && ( CommsError.IsUserAborted || Step.StepCommsError.IsUserAborted );

        public Boolean IsFailed => Step != null && ( CommsError.IsActualCommsError || Step.StepCommsError.IsActualCommsError );

        public Boolean IsCompleted => false;

        public virtual Boolean IsWaitingForMsgAck { get; set; }
        #endregion

        IInstrumentAr IActivityHandler.Instrument => _instrument;

        private RheologyGeometry ConnectedGeometry { get; set; }

        /// <summary>
        /// Once a step exists, its error is returned even when it is NoError.
        /// </summary>
        public ActualCommsError FailReason
        {
            get
            {
                // Return the most specific reason first
                if ( !CommsError.IsNoError )
                {
                    return CommsError;
                }

                if ( Step != null )
                {
                    return Step.StepCommsError;
                }

                return ActualCommsError.NoError;
            }
        }

        public DateTime TimeStarted { get; private set; }

        /// <summary>
        /// Cancel is always allowed. It only raises the instrument's abort flag.
        /// </summary>
        public Boolean AllowCancel => true;

        #region Public Methods

        public event EventHandler<ActivityStateChangedEventArgs> ActivityStateChanged;

        /// <summary>
        /// Nothing to prepare, because the constructor already sets up the scalars and
        /// subscriptions.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Returns at once. The point runs on a new thread, which is a foreground thread by
        /// default, so the process stays alive until the point ends. Callers follow its progress
        /// through ActivityStateChanged and the state properties.
        /// </summary>
        public void Perform()
        {
            var thread = new Thread( PerformPoint ) { Name = "AR manual oscillation" };
            thread.Start();
        }

        private void PerformPoint()
        {
            // Stays false if an exception is thrown or either error is set, and is passed to
            // EndManualOscillationPoint.
            Boolean success = false;

            try
            {
                CheckParameter.ForNull( _instrument, null );

                // The instrument is told that a point is starting before Performing becomes true.
                _instrument.StartManualOscillationPoint();

                Performing = true;

                TimeStarted = DateTime.UtcNow;

                // CreateStep reuses an existing step. CopySettingsToStep runs on every point, so
                // edits made between points take effect on the next one.
                CreateStep();
                CopySettingsToStep();

                // Raised once, on the worker thread, before the instrument is locked; PerformPoint
                // does not raise it again when the point ends.
                OnActivityStateChanged();

                // The step runs only if the precondition lock succeeds. Otherwise the lock error
                // is kept and later drives FailReason, IsAborted and IsFailed.
                CommsError = _instrument.InstrumentLock( CommsRequestFlags.Precondition );
                if ( CommsError.IsNoError )
                {
                    if ( CommsError.IsNoError )
                    {
                        Step.Perform();
                    }
                }

                // Both the lock and the step must report no error.
                success = CommsError.IsNoError && ( Step.StepCommsError.IsNoError );
            }
            catch ( Exception e )
            {
                // An exception is shown as an error notification and not rethrown, so the worker
                // thread ends normally and the finally block still runs.
                MainAppNotify.NotifyDialog( NotificationLevel.Error, 35225, Resources.ManualOscillationPointFailed, e, true, false );
            }
            finally
            {
                // Whatever the outcome, these steps run in this order: unlock the instrument, send
                // INIT, report the end of the point with its success flag, then clear Performing.
                _instrument.InstrumentUnlock();
                _instrument.SendCommsRequest( "INIT" );

                _instrument.EndManualOscillationPoint( success );

                // Cleared last, so IsRunning stays true until the instrument has been told that
                // the point has ended.
                Performing = false;
            }
        }

        private void CreateStep()
        {
            // A new step and results file are built only when neither exists. Repeated Perform
            // calls without EndManualOscillation reuse the same step and results file.
            if ( _stepDefinition == null && Step == null )
            {
                // The previous results file is disposed only here, when it is replaced.
                _resultsFile?.Dispose();
                _resultsFile = new ResultsFileAr( true, "" );

                // A clone of the selected geometry, not the live object, goes into the results
                // file. If the manager is not an ArGeometryManager or the geometry is not
                // ICloneable, no geometry is set here.
                if ( _instrument.GeometryManager is ArGeometryManager geometryManager )
                {
                    if ( geometryManager.SelectedGeometry is ICloneable selectedGeometry )
                    {
                        _resultsFile.SetGeometry( selectedGeometry.Clone() as IGeometry );
                    }
                }

                // The default sample and options must exist before the inertia is written into
                // Options and the internal sample options are copied into the sample and geometry.
                _resultsFile.CreateDefaultSample();
                _resultsFile.CreateDefaultOptions();

                _resultsFile.Options.ScalarPool[ RheologyScalarIds.InstrumentInertia ].SetNumericValue( _instrument.InstrumentInertia );
                _instrument.InternalSampleOptions.CopyToSample( _resultsFile.Sample );
                _instrument.InternalSampleOptions.CopyToGeometry( _resultsFile.Geometry );

                // Builds a manual oscillation procedure for this instrument type and wraps it in
                // the step that actually runs.
                _stepDefinition = _instrument.ProcedureFactory.CreateProcedure( _instrument.InstrumentType, ProcedureType.Oscillation, OscillationRampType.Manual, true );
                Step = new OscillationManualStep( _stepDefinition, _instrument, true );
                Step.ResultsFile = _resultsFile;
                Step.DoStoreWaveform = true;

                // Lets the real-time panels learn about the step once its first results zone
                // arrives.
                Step.ZoneAdded += StepZoneAdded;
            }
        }

        private void CopySettingsToStep()
        {
            // Rotational geometries use the rotational controlled variable directly. Linear
            // geometries map the axial choice onto the shared enum.
            if ( !_instrument.IsLinearGeometry )
            {
                Step.Controlling = (ControlledOscillationVariable) Scalars[ ARScalarIds.ARProcedureManualOscillationControlledVariable ].GetInt();
            }
            else
            {
                Int32 type = Scalars[ ARScalarIds.ARProcedureOscillationAxialControlledVariable ].GetInt();
                // The axial index is added to AxialDisplacement, so 0 gives AxialDisplacement and
                // 2 gives the enum member two places after it.
                Step.Controlling = ControlledOscillationVariable.AxialDisplacement + type;
            }

            // Every amplitude is copied, whatever variable is being controlled.
            Step.LocalTorque = Scalars[ RheologyScalarIds.ManualOscillatoryTorque ].GetDouble();
            Step.LocalStress = Scalars[ RheologyScalarIds.ManualOscillatoryStress ].GetDouble();
            Step.LocalDisplacement = Scalars[ RheologyScalarIds.ManualOscillatoryDisplacement ].GetDouble();
            Step.LocalStrain = Scalars[ RheologyScalarIds.ManualOscillatoryStrain ].GetDouble();
            Step.LocalPercentStrain = Scalars[ RheologyScalarIds.ManualOscillatoryStrainPercent ].GetDouble();
            Step.LocalAxialDisplacement = Scalars[ ARScalarIds.ArProcedureOscillatoryAxialDisplacement ].GetDouble();
            Step.LocalAxialStrain = Scalars[ ARScalarIds.ArProcedureOscillatoryAxialStrain ].GetDouble();
            Step.LocalAxialPercentStrain = Scalars[ ARScalarIds.ArProcedureOscillatoryAxialStrainPercent ].GetDouble();
            Step.LocalFrequency = Scalars[ RheologyScalarIds.ProcedureFrequency ].GetDouble();
            Step.LocalAngularFrequency = Scalars[ RheologyScalarIds.ProcedureAngularFrequency ].GetDouble();
            Step.LocalFrequencyTypeEntered = (FrequencyType) Scalars[ RheologyScalarIds.ProcedureFrequencyType ].GetInt();

            // Only the settings are persisted here, on every point. The options are persisted in
            // SaveOptions.
            CalibrationScalarDefinition.StoreSettingsInteger( SettingsScalarDefinitionsInteger, Scalars, SettingsKey );
            CalibrationScalarDefinition.StoreSettingsDouble( SettingsScalarDefinitionsDouble, Scalars, SettingsKey );

            // Continuous sampling needs a nonzero strain type and instrument support. For example,
            // type 1 on an instrument without continuous support still gives Precision.
            if ( Scalars[ ARScalarIds.ARManualOscillationControlledStrainType ].GetInt() == 0 || !_instrument.SupportsContinuousOscillation )
            {
                Step.StrainSamplingType = OscillationStep.StrainSampling.Precision;
            }
            else
            {
                Step.StrainSamplingType = OscillationStep.StrainSampling.Continuous;
            }

            Step.ControlledStrainNumberOfTries = Scalars[ ARScalarIds.ARProcedureControlledStrainNumberOfTries ].GetInt();
            Step.ControlledStrainTolerance = Scalars[ ARScalarIds.ARProcedureControlledStrainTolerance ].GetDouble();
            Step.MotorMode = Scalars[ ARScalarIds.ARProcedureMotorMode ].GetInt();

            // Uses the same rule for stress: a nonzero type and instrument support are needed for
            // Continuous, otherwise Standard.
            if ( Scalars[ ARScalarIds.ARProcedureControlledStressType ].GetInt() == 0 || !_instrument.SupportsContinuousOscillation )
            {
                Step.StressSamplingType = OscillationStep.StressSampling.Standard;
            }
            else
            {
                Step.StressSamplingType = OscillationStep.StressSampling.Continuous;
            }

            // Conditioning and sampling times are read as integers and their cycle counts as
            // doubles.
            Step.ConditioningType = (OscillationStep.TimeOrCycles) Scalars[ ARScalarIds.ARProcedureOscillationConditioningType ].GetInt();
            Step.ConditioningTime = Scalars[ ARScalarIds.ARProcedureConditioningTime ].GetInt();
            Step.ConditioningCycles = Scalars[ ARScalarIds.ARProcedureConditioningCycles ].GetDouble();
            Step.SamplingType = (OscillationStep.TimeOrCycles) Scalars[ ARScalarIds.ARProcedureOscillationSamplingType ].GetInt();
            Step.SamplingTime = Scalars[ ARScalarIds.ARProcedureSamplingTime ].GetInt();
            Step.SamplingCycles = Scalars[ ARScalarIds.ARProcedureSamplingCycles ].GetDouble();
        }

        private void OnActivityStateChanged()
        {
            // The event is raised on whatever thread calls this method, which is the worker thread
            // during PerformPoint.
            ActivityStateChanged?.Invoke( this, new ActivityStateChangedEventArgs() );
        }

        public void Cancel()
        {
            // Only raises the instrument's abort flag and returns. It does not wait for the worker
            // thread.
            _instrument.UserAborted = true;
        }

        /// <summary>
        /// Returns a pool that holds only a copy of the options bucket, for a caller to edit and
        /// hand back to SaveOptions. Integer options pass through as doubles because CloneOptions
        /// copies values with GetDouble.
        /// </summary>
        public ScalarPool CloneScalars()
        {
            var scalarPool = new ScalarPool();
            scalarPool.AddBucket( OptionsBucketGuid );

            ScalarBucket newBucket = scalarPool.GetChildBucket( OptionsBucketGuid );

            CloneOptions( OptionsScalarDefinitionsInteger, Scalars.GetChildBucket( OptionsBucketGuid ), newBucket );
            CloneOptions( OptionsScalarDefinitionsDouble, Scalars.GetChildBucket( OptionsBucketGuid ), newBucket );
            return scalarPool;
        }

        /// <summary>
        /// Clears the instrument's last point data and waveform. It does not create a step, because
        /// that happens on the first Perform.
        /// </summary>
        public void StartManualOscillation()
        {
            _instrument.RealTimeParametersInternal.ClearLastPointData();
            _instrument.LastWaveformMatrix = null;
        }

        /// <summary>
        /// Releases the step and procedure but keeps the results file.
        /// </summary>
        public void EndManualOscillation()
        {
            ClearStep();
        }

        private void ClearStep()
        {
            // The fields are cleared before anything is disposed, so a step is never disposed
            // while still reachable through Step or _stepDefinition.
            OscillationManualStep step = Step;
            IProcedure procedure = _stepDefinition;
            Step = null;
            _stepDefinition = null;

            step?.Dispose();
            ( (IDisposable) procedure )?.Dispose();
        }

        /// <summary>
        /// Copies each listed scalar from the source bucket to the destination bucket as a double,
        /// while holding a transaction on the destination (outer) and on the source (inner).
        /// </summary>
        private static void CloneOptions( IEnumerable<CalibrationScalarDefinition> scalarDefinitions, ScalarBucket sourceBucket, ScalarBucket destinationBucket )
        {
            using ( Transaction.On( destinationBucket ) )
            {
                using ( Transaction.On( sourceBucket ) )
                {
                    foreach ( CalibrationScalarDefinition setting in scalarDefinitions )
                    {
                        destinationBucket[ setting.ScalarId ].SetValue( sourceBucket[ setting.ScalarId ].GetDouble() );
                    }
                }
            }
        }

        /// <summary>
        /// Expects a pool that has an OptionsBucketGuid bucket, such as one returned by
        /// CloneScalars. Its options are copied into this handler's pool and then persisted under
        /// SettingsKey.
        /// </summary>
        public void SaveOptions( ScalarPool scalarPool )
        {
            CloneOptions( OptionsScalarDefinitionsInteger, scalarPool.GetChildBucket( OptionsBucketGuid ), Scalars.GetChildBucket( OptionsBucketGuid ) );
            CloneOptions( OptionsScalarDefinitionsDouble, scalarPool.GetChildBucket( OptionsBucketGuid ), Scalars.GetChildBucket( OptionsBucketGuid ) );

            CalibrationScalarDefinition.StoreSettingsInteger( OptionsScalarDefinitionsInteger, Scalars, SettingsKey );
            CalibrationScalarDefinition.StoreSettingsDouble( OptionsScalarDefinitionsDouble, Scalars, SettingsKey );
        }

        private void StepZoneAdded( Object sender, EventArgs e )
        {
            // Only the first results zone of a step updates the real-time parameters. The UI
            // panels are refreshed only when a real-time host exists.
            if ( Step.ResultsCount == 1 )
            {
                _instrument.RealTimeParametersInternal.OnNewStep( Step );
                if ( _instrument.RealTimeHost != null )
                {
                    _instrument.UserInterfaceHandler.UpdatePointPanels( _instrument.RealTimeHost );
                    _instrument.RealTimeHost.OnStateChanged();
                }
            }
        }

        /// <summary>
        /// Forwards each changed settings scalar to the procedure scalar handler while holding a
        /// transaction on the bucket. Entries that are not ScalarChangedInBucketEventArgs are
        /// ignored.
        /// </summary>
        private void ScalarsChanged( Object sender, MultipleEventArgs e )
        {
            var scalarBucket = sender as ScalarBucket;

            // Nothing is forwarded during a gap change, so the values recomputed there do not
            // trigger the handler again.
            if ( !InGapChange && scalarBucket != null )
            {
                using ( Transaction.On( scalarBucket ) )
                {
                    for ( var i = 0; i < e.Count; i++ )
                    {
                        var sce = e[ i ] as ScalarChangedInBucketEventArgs;

                        if ( sce != null )
                        {
                            // The settings bucket is passed directly; it is also the sender,
                            // because only that bucket is subscribed.
                            _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), sce.Id );
                        }
                    }
                }
            }
        }

        private void GapControlGapChanged( Object sender, GapChangedEventArgs e )
        {
            // The previous flag is restored in finally rather than set to false, so nested calls
            // keep the outer state and an exception cannot leave the flag stuck at true.
            Boolean wasInGapChange = InGapChange;
            try
            {
                InGapChange = true;
                UpdateControlledValues();
            }
            finally
            {
                InGapChange = wasInGapChange;
            }
        }

        /// <summary>
        /// Picks the rotational or axial update path from the instrument's current geometry type.
        /// </summary>
        private void UpdateControlledValues()
        {
            if ( !_instrument.IsLinearGeometry )
            {
                UpdateRotationalControlledValues();
            }
            else
            {
                UpdateAxialControlledValues();
            }
        }

        /// <summary>
        /// Sends the controlled amplitude first and then a dependent one: torque and stress are
        /// followed by displacement, while displacement, strain and percent strain are followed by
        /// torque. Any other value does nothing.
        /// </summary>
        private void UpdateRotationalControlledValues()
        {
            switch ( (ControlledOscillationVariable) Scalars[ ARScalarIds.ARProcedureManualOscillationControlledVariable ].GetInt() )
            {
                case ControlledOscillationVariable.Torque:
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), RheologyScalarIds.ManualOscillatoryTorque );
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), RheologyScalarIds.ManualOscillatoryDisplacement );
                    break;
                case ControlledOscillationVariable.Stress:
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), RheologyScalarIds.ManualOscillatoryStress );
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), RheologyScalarIds.ManualOscillatoryDisplacement );
                    break;
                case ControlledOscillationVariable.Displacement:
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), RheologyScalarIds.ManualOscillatoryDisplacement );
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), RheologyScalarIds.ManualOscillatoryTorque );
                    break;
                case ControlledOscillationVariable.Strain:
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), RheologyScalarIds.ManualOscillatoryStrain );
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), RheologyScalarIds.ManualOscillatoryTorque );
                    break;
                case ControlledOscillationVariable.PercentStrain:
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), RheologyScalarIds.ManualOscillatoryStrainPercent );
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), RheologyScalarIds.ManualOscillatoryTorque );
                    break;
            }
        }

        private void UpdateAxialControlledValues()
        {
            // Each axial variable sends only its own amplitude, with no dependent value. Any other
            // value does nothing.
            switch ( (ControlledAxialOscillationVariable) Scalars[ ARScalarIds.ARProcedureOscillationAxialControlledVariable ].GetInt() )
            {
                case ControlledAxialOscillationVariable.AxialDisplacement:
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), ARScalarIds.ArProcedureOscillatoryAxialDisplacement );
                    break;
                case ControlledAxialOscillationVariable.AxialStrain:
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), ARScalarIds.ArProcedureOscillatoryAxialStrain );
                    break;
                case ControlledAxialOscillationVariable.AxialPercentStrain:
                    _instrument.ProcedureScalarHandler.ControlPanelScalarChanged( Scalars.GetChildBucket( SettingsBucketGuid ), ARScalarIds.ArProcedureOscillatoryAxialStrainPercent );
                    break;
            }
        }

        /// <summary>
        /// Forwards a sample option change to the results file's geometry and sample when they
        /// support related-scalar updates. Before the first CreateStep there is no results file,
        /// and nothing happens.
        /// </summary>
        internal void OnSampleOptionsChanged( Guid scalarId, ScalarPool scalarPool )
        {
            if ( _resultsFile != null )
            {
                if ( _resultsFile.Geometry is IGeometryScalars geometryScalars )
                {
                    geometryScalars.OnRelatedScalarChanged( scalarId, scalarPool );
                }

                if ( _resultsFile.Sample is ISampleScalarUpdate sampleScalarUpdate )
                {
                    sampleScalarUpdate.OnRelatedScalarChanged( scalarId, scalarPool );
                }
            }
        }

        /// <summary>
        /// InGapChange is not set on this path, so the resulting settings changes still pass
        /// through ScalarsChanged.
        /// </summary>
        private void SelectedGeometryChanged( Object sender, AppDocEventArgs e )
        {
            UpdateControlledValues();
        }

        private void ConnectGeometry( RheologyGeometry geometry )
        {
            // Detaches any previous geometry first, so at most one geometry is watched; passing
            // null only detaches.
            DisconnectGeometry();
            ConnectedGeometry = geometry;
            if ( ConnectedGeometry != null )
            {
                ConnectedGeometry.Events.OnChanged += GeometryContentsChanged;
            }
        }

        private void DisconnectGeometry()
        {
            if ( ConnectedGeometry != null )
            {
                ConnectedGeometry.Events.OnChanged -= GeometryContentsChanged;
                ConnectedGeometry = null;
            }
        }

        /// <summary>
        /// Any change to the connected geometry's contents re-derives the controlled values.
        /// </summary>
        private void GeometryContentsChanged( Object sender, MultipleEventArgs e )
        {
            UpdateControlledValues();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose( true );
            // No finalizer is declared in this class, but suppressing it keeps the standard
            // dispose pattern.
            GC.SuppressFinalize( this );
        }

        private void Dispose( Boolean disposing )
        {
            if ( disposing )
            {
                // The step and procedure are released before the results file they write to.
                ClearStep();

                _resultsFile?.Dispose();

                if ( _instrument.IsOnline )
                {
                    _instrument.GapControl.GapChanged -= GapControlGapChanged;
                }

                DisconnectGeometry();
                // This handler is removed whether or not the instrument is online, unlike the gap
                // handler above.
                _instrument.GeometryManager.SelectedGeometryChanged -= SelectedGeometryChanged;
            }
        }

        #endregion
    }
}
