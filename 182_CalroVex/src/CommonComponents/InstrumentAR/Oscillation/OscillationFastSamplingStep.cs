using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Communications;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using ResultsMatrix = CalroVex.CommonComponents.ResultsHandler.ResultsMatrix;
using ResultsValueStoredFlags = CalroVex.CommonComponents.ResultsHandler.ResultsValueStoredFlags;


namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    internal class OscillationFastSamplingStep : OscillationStep
    {
        public OscillationFastSamplingStep(IProcedure stepToRun, ArInstrument instrumentToUse)
                : base(stepToRun, instrumentToUse)
        {
            // Only fast sampling procedures may build this step.
            CheckParameter.ForEquality(stepToRun.RampType, (int)OscillationRampType.FastSampling);
            // Fast sampling always runs at one frequency; see GetFrequencyRampType.
            FrequencyRamp = new SinglePointFrequency(this);

            // Create a MultiOscillationTemperatureRamp
            if (GetBoolParameter(RheologyScalarIds.ProcedureMultiwaveType))
            {
                TemperatureRamp = new TemperatureRamp(this);
            }
            else
            {
                // A multiwave step gets a full temperature ramp, since its duration comes from
                // that ramp; otherwise the temperature is held at one value.
                TemperatureRamp = new SingleTemperature(this);
            }

            // Set forced initialization settings
            ((SuperValue)stepToRun.ScalarPool[ARScalarIds.ARProcedureOscillationConditioningType]).SetNumericValue(1.0);
            ((SuperValue)stepToRun.ScalarPool[ARScalarIds.ARProcedureOscillationSamplingType]).SetNumericValue(1.0);
        }

        /// <summary>
        /// Constructor needed for serialization
        /// </summary>
        public OscillationFastSamplingStep()
        {
            // Internal constructor needed for serialization
        }
        /// <summary>
        /// Constructor to be used to create a specific fast sampling step, used
        /// to deserialize an old Legacy step 
        /// </summary>
        /// <param name="stepToRun">Instance of the recipe step to be performed.</param>
        public OscillationFastSamplingStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        /// <summary>
        /// The ramp type is fixed and matches the check made in the constructor.
        /// </summary>
        public override int RampType => (int)OscillationRampType.FastSampling;

        public override bool AllowMultiFrequency => false;

        public override bool SupportsHarmonics => false;

        public override StrainSampling StrainSamplingType => StrainSampling.Fast;

        public override StressSampling StressSamplingType => StressSampling.Fast;

        /// <summary>
        /// Duration in seconds; both the wait limit and the ramp-end test compare elapsed time
        /// against it.
        /// </summary>
        public override double MaxTime => GetActualDuration();

        /// <summary>
        /// If AllowWaveform returns a false there are no waveform variables available to the test
        /// </summary>
        public override bool AllowWaveform
        {
            get
            {
                // This step does not support waveform.
                return false;
            }
        }

        public override bool StepTerminationBoundsCheckEnabled
        {
            get
            {
                // Fast sampling ends only on elapsed time, so bounds and equilibrium termination
                // are turned off.
                return false;
            }
        }

        public override bool StepTerminationEquilibriumEnabled
        {
            get
            {
                return false;
            }
        }

        protected override bool AllowLastPointText => false;

        public static FrequencyRampType GetFrequencyRampType(IProcedure step)
        {
            return FrequencyRampType.Single;
        }

        #region Parameter Methods
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Temperature ramp scalars are added first, so a multiwave step has ramp parameters to
            // read.
            AddTemperatureScalars(procedure);

            foreach (Guid id in ScalarIds)
            {
                ProcedureStep.AddScalar(procedure, id);
            }

            // All Scalars Now Defined
            base.InitializeParameters(procedure, instrument);

            // Set forced initialization settings
            ((SuperValue)procedure.ScalarPool[ARScalarIds.ARProcedureOscillationConditioningType]).SetValue(1);
            ((SuperValue)procedure.ScalarPool[ARScalarIds.ARProcedureConditioningCycles]).SetValue(1);
            ((SuperValue)procedure.ScalarPool[ARScalarIds.ARProcedureOscillationSamplingType]).SetValue(1);
            ((SuperValue)procedure.ScalarPool[ARScalarIds.ARProcedureSamplingCycles]).SetValue(1);

            // Initialize derived parameters
            InitializeDerivedParameters(procedure, instrument);
        }

        #endregion Parameter Methods

        public override int GetActualPointCount(FullDecade fullDecades)
        {
            // There is no fixed point count; -1 marks a step bounded by time rather than points.
            return -1;
        }

        /// <summary>
        /// Waits/monitors for a specified data point
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public override WaitTerminationReason WaitForNextPoint(int pointNumber)
        {
            WaitTerminationReason result;

            if (Point is ArFastOscillationPoint point)
            {
                // Time left in the step, e.g. MaxTime 60 s with 45 s elapsed gives 15000 ms.
                double waitTimeMilliseconds = (MaxTime * 1000) - (DateTime.UtcNow - StepStartTime).TotalMilliseconds;
                if (waitTimeMilliseconds < 0)
                {
                    // Past the duration already, so the step is not blocked on another wait.
                    result = WaitTerminationReason.ReachedLimit;
                }
                else
                {
                    // There is no other way to stop the fast sampling step at the step duration limit
                    result = Instrument.Comms.WaitForEvent(point.DataAvailableEvent, null, true, (int)waitTimeMilliseconds);
                }
            }
            else
            {
                // Without a fast oscillation point there is no event to wait on.
                result = WaitTerminationReason.UserAborted;
            }
            return result;
        }

        private static readonly Guid[] ScalarIds = new Guid[] {
                RheologyScalarIds.ProcedureTotalTime,                   // Guid for the step duration signal
                ARScalarIds.ARProcedureOscillationControlledVariable,       // Guid for the controlling variable: Torque or Strain
                RheologyScalarIds.ProcedureOscillatoryTorque,               // Guid for torque amplitude sweep settings
                RheologyScalarIds.ProcedureOscillatoryStress,               // Guid for stress amplitude sweep settings
                RheologyScalarIds.ProcedureOscillatoryDisplacement,         // Guid for mm amplitude sweep settings
                RheologyScalarIds.ProcedureOscillatoryStrain,               // Guid for strain amplitude sweep settings
                RheologyScalarIds.ProcedureOscillatoryStrainPercent,        // Guid for strain amplitude sweep settings
                ARScalarIds.ARProcedureOscillationAxialControlledVariable,      // Guid for the axial controlling variable: Force or Gap or Strain
                ARScalarIds.ArProcedureOscillatoryAxialDisplacement,            // Guid for mm axial amplitude settings
                ARScalarIds.ArProcedureOscillatoryAxialStrain,                  // Guid for axial strain amplitude settings
                ARScalarIds.ArProcedureOscillatoryAxialStrainPercent,           // Guid for axial strain amplitude settings
                RheologyScalarIds.ProcedureFrequencyTypeSelect,                 // Selects the frequency type for input frequency sweep fields frequency, angular frequency
                RheologyScalarIds.ProcedureFrequency,                           // Guid for the frequency to run (Hz)
                RheologyScalarIds.ProcedureAngularFrequency,                    // Guid for the angular frequency to run (rad/s)
                ARScalarIds.ARProcedureInitialStressType,                   // Guid for the selection of intial value torque or stress
                ARScalarIds.ARProcedureInitialOscillatoryTorque,            // Guid for the initial torque amplitude
                ARScalarIds.ARProcedureInitialOscillatoryStress,            // Guid for the initial stress amplitude
                ARScalarIds.ARProcedureLowerTorqueLimit,                    // Guid for the lower torque limit used for forced initialization of the stress
                ARScalarIds.ARProcedureSamplingCycles,                      // Guid guiding the number of cycles to run for collecting each Fast Oscillation data point
                RheologyScalarIds.ProcedureSaveWaveform,    // Guid for variable to save the waveform leading up to a data point being taken
                ARScalarIds.ARProcedureWaveformNumberOfPoints,                  // Guid for the number of points to save in the waveform.
            };

        #region Support Methods

        protected override void AddTemperatureScalars(IProcedure procedure)
        {
            TemperatureRampBase.AddTemperatureRampScalars(procedure);
        }

        protected override void AddFrequencyScalars(IProcedure procedure, ArInstrument instrument)
        {
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureFrequencyRampType, instrument);    // SinglePoint, Discrete, Linear, Logarithmic
            base.AddFrequencyScalars(procedure, instrument);
        }

        protected override void InitializeStatusDisplay()
        {
            // Don't show the number of points.
            InitializeTimeLeftDisplay();
        }

        protected override ActualCommsError DoOscillationPoint(int pointNumber)
        {
            // Set the status text before calling WaitForNextPoint because the call to WaitFor next point is going to block for a while.
            StatusText1 = Properties.Resources.DownloadingDataStatus;

            WaitTerminationReason result = WaitForNextPoint(pointNumber);
            // Any reason other than the default, such as a limit reached or an abort, ends the
            // point without storing data.
            if (default(WaitTerminationReason) != result)
            {
                return new ActualCommsError(result);
            }
            else
            {
                ArFastOscillationPoint point = Point as ArFastOscillationPoint;
                if (null != point)
                {
                    ActualCommsError error = point.FailReason;
                    // Data is stored only when the error allows the step to go on; the error is
                    // returned either way.
                    if (CheckContinue(error))
                    {
                        StoreDataPoints();
                    }
                    return error;
                }
            }
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Return the OscillatoryMap test frequency settings specific to this Frequency Based Step type.
        /// </summary>
        /// <param name="constantValue"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns></returns>
        protected override OscillatoryMap.MapTestType GetOscillatoryMappingSettings(out double constantValue, out double startValue, out double endValue)
        {
            constantValue = 0.0;
            startValue = 0.0;
            endValue = 0.0;
            if (ControllingStrain)
            {
                // Strain control maps at one constant frequency, so start and end are the same.
                startValue = FrequencyRamp.GetStartFrequency();
                endValue = startValue;
                if (ControlledVariable is StrainControlledVariable strainControlledVariable)
                    constantValue = strainControlledVariable.GetAmplitudeInstrumentUnits();
                return OscillatoryMap.MapTestType.ConstantAmplitude;
            }
            return OscillatoryMap.MapTestType.Undefined;
        }

        /// <summary>
        /// Determines if the ramp has ended, based on the time elapsed since the step started
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        protected override bool IsRampEnded(int pointNumber)
        {
            // Ends on time alone; the point number is ignored.
            return (DateTime.UtcNow - StepStartTime).TotalSeconds > MaxTime;
        }

        protected override void OnStepEnded()
        {
            // The reader thread is closed before the final store so no samples arrive after the
            // last stored batch.
            CloseReaderThread();
            StoreDataPoints();
            base.OnStepEnded();
        }

        #endregion Support Methods

        public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
        {
            return accessoryType == ArAccessoryType.MagnetoRheology;
        }

        private void CloseReaderThread()
        {
            if (Point is ArFastOscillationPoint point)
            {
                point.Close();
            }
        }

        protected double GetActualDuration()
        {
            if (GetBoolParameter(RheologyScalarIds.ProcedureMultiwaveType))
            {
                if (TemperatureRamp is TemperatureRamp tr)
                    return tr.GetTotalDuration();
            }
            return Duration;
        }

        public override ActualCommsError AbortOscillation()
        {
            CloseReaderThread();
            return base.AbortOscillation();
        }

        private void StoreDataPoints()
        {
            if (Results is ResultsMatrix results)
            {
                using (Transaction.On(results))
                {
                    if (Point is ArFastOscillationPoint point)
                    {
                        int count = point.Count;
                        for (int pointIndex = 0; pointIndex < count; pointIndex++)
                        {
                            // Every sample in the batch is stored with the temperature from
                            // channel 0 of the point.
                            StoreOscillationResults(results, point, pointIndex, new ValueAndFlags(point.GetTemperature(0), ResultsValueStoredFlags.Normal), false, true);
                        }
                        // Removes only the samples stored here, so later ones stay for the next
                        // call and are not stored twice.
                        point.RemoveDataPoints(count);
                    }
                }
            }
        }

        /// <summary>
        /// Matches the multiwave check that chooses the temperature ramp in the constructor.
        /// </summary>
        public override bool IsTemperatureRampStep => GetParameter(RheologyScalarIds.ProcedureMultiwaveType) == 1.0;
    }
}
