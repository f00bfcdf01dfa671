/*
 * Runs an oscillation test as a series of temperatures, measuring either one frequency or a
 * frequency ramp at each temperature. SendSettingsToInstrument drives the sequence. For the first
 * point it works out the temperature increment and start temperature. For later points it either
 * moves to the next frequency or, at the start of a new temperature, aborts oscillation, sends the
 * next temperature clamped at the end temperature and, when data is split by temperature, opens a
 * new results zone. PointTemperature and _splitByTemperatureZoneNumber carry state between points
 * and are read by NextTemperature and GetResultsForPoint. The remaining members set up and check
 * procedure scalars and report point counts, names and timing.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using GeneralScalarIds = CalroVex.CommonComponents.General.ScalarIds;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// The step describing an oscillatory temperature sweep on the AR.
    /// </summary>
    internal class OscillationTemperatureSweepStep : OscillationStep
    {
        /// <summary>
        /// Oscillation, frequency and control scalars that InitializeParameters adds to the
        /// procedure after the temperature scalars.
        /// </summary>
        private static readonly Guid[] ScalarIds = new[]
        {
            RheologyScalarIds.ProcedureTotalTime,
            ARScalarIds.ARProcedureOscillationSamplingRateType,
            ARScalarIds.ARProcedureSecondsPerSample,
            RheologyScalarIds.ProcedureSamplePoints,
            ARScalarIds.ARProcedureOscillationControlledVariable,
            RheologyScalarIds.ProcedureOscillatoryTorque,
            RheologyScalarIds.ProcedureOscillatoryStress,
            RheologyScalarIds.ProcedureOscillatoryDisplacement,
            RheologyScalarIds.ProcedureOscillatoryStrain,
            RheologyScalarIds.ProcedureOscillatoryStrainPercent,
            ARScalarIds.ARProcedureOscillationAxialControlledVariable,
            ARScalarIds.ArProcedureOscillatoryAxialDisplacement,
            ARScalarIds.ArProcedureOscillatoryAxialStrain,
            ARScalarIds.ArProcedureOscillatoryAxialStrainPercent,

            // Frequency scalars
            RheologyScalarIds.ProcedureFrequencyRampType,
            RheologyScalarIds.ProcedureFrequencyType,
            RheologyScalarIds.ProcedureFrequency,
            RheologyScalarIds.ProcedureEndFrequency,
            RheologyScalarIds.ProcedureAngularFrequency,
            RheologyScalarIds.ProcedureEndAngularFrequency,
            RheologyScalarIds.ProcedureFrequencyPointsPerDecade,
            RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
            RheologyScalarIds.ProcedureFrequencyIncrement,
            RheologyScalarIds.ProcedureAngularFrequencyIncrement,
            RheologyScalarIds.ProcedureFrequencyNumberOfPoints,

            // Other scalars
            ARScalarIds.ARProcedureControlledStrainType,
            ARScalarIds.ARProcedureMotorMode,
            ARScalarIds.ARProcedureInitialStressType,
            ARScalarIds.ARProcedureInitialOscillatoryTorque,
            ARScalarIds.ARProcedureInitialOscillatoryStress,
            ARScalarIds.ARProcedureLowerTorqueLimit,
            ARScalarIds.ARProcedureControlledStrainNumberOfTries,
            ARScalarIds.ARProcedureControlledStrainTolerance,
            ARScalarIds.ARProcedureControlledStressType,
            ARScalarIds.ARProcedureOscillationConditioningType,
            ARScalarIds.ARProcedureConditioningTime,
            ARScalarIds.ARProcedureConditioningCycles,
            ARScalarIds.ARProcedureOscillationSamplingType,
            ARScalarIds.ARProcedureSamplingTime,
            ARScalarIds.ARProcedureSamplingCycles,
            RheologyScalarIds.ProcedureSaveWaveform,
            ARScalarIds.ARProcedureWaveformNumberOfPoints,
            ARScalarIds.ARProcedureOscillationControlledFlowVariable,
            RheologyScalarIds.ProcedureTorque,
            RheologyScalarIds.ProcedureStress,
            RheologyScalarIds.ProcedureAngularVelocity,
            RheologyScalarIds.ProcedureShearRate
        };

        /// <summary>
        /// Distance between successive temperatures. It is set when the first point is sent and
        /// used at each later change of temperature.
        /// </summary>
        private double _temperatureIncrement;

        /// <summary>
        /// Index of the results zone for the current temperature. It starts at zero, so the first
        /// temperature writes to the first zone, and then moves to each newly added zone.
        /// </summary>
        private int _splitByTemperatureZoneNumber = 0;

        protected override Guid StepRepeatVariableListId
        {
            // Repeat scalars for this step leave out temperature, since the step itself steps the
            // temperature.
            get { return ARScalarIds.ARProcedureOscRepeatScalarsNoTemperature; }
        }

        #region Constructor(s)

        public OscillationTemperatureSweepStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // The procedure must carry this step's ramp type before the ramps are built from it.
            CheckParameter.ForEquality(stepToRun.RampType, RampType, null);
            FrequencyRamp = new FrequencyRamp(FrequencyRampTypeEntered, this);
            TemperatureRamp = new SingleTemperatureForSweep(this);
        }

        /// <summary>
        /// Builds no frequency or temperature ramp, so members that use the ramps depend on the
        /// first constructor.
        /// </summary>
        public OscillationTemperatureSweepStep()
        {
        }

        public OscillationTemperatureSweepStep(IProcedure stepToRun)
            : base(stepToRun)
        {
            // Do nothing
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// The value the constructor checks against the procedure's ramp type.
        /// </summary>
        public override int RampType
        {
            get { return 3; }
        }

        public override bool AllowMultiFrequency
        {
            get { return true; }
        }

        public override SplitOscillationData HowToSplitData
        {
            // Read from the procedure on each use. Temperature sends each temperature's points to
            // its own results zone.
            get { return (SplitOscillationData)GetIntParameter(RheologyScalarIds.ProcedureSplitDataFrequencyOrTemperature); }
        }

        /// <summary>
        /// Are harmonic analyses supported on instrument and test?
        /// </summary>
        public override bool SupportsHarmonics
        {
            // Harmonics are offered only when IsMultiFrequency is false.
            get { return (!IsMultiFrequency); }
        }

        public override bool AllowWaveform
        {
            // Waveforms are allowed only when none of the three transient modes below is in use.
            get { return !TransientDataAcquisitionRequiredPerPoint; }
        }

        public override bool TransientDataAcquisitionRequiredPerPoint
        {
            get { return IsTransientContinuousStrain || IsTransientStress || IsTransientLinear; }
        }

        /// <summary>
        /// Returns the total expected duration of the procedure.
        /// </summary>
        public override double MaxTime
        {
            // Always 0, because GetActualDuration returns a constant.
            get { return GetActualDuration(); }
        }

        public override double NextTemperature
        {
            // PointTemperature is updated by SendSettingsToInstrument each time a new temperature
            // is sent.
            get { return PointTemperature; }
        }

        protected double PointTemperature { get; set; }

        #endregion

        #region Read-Only Instance Properties

        protected override FrequencyRampType FrequencyRampType { get { return FrequencyRampTypeEntered; } }

        protected virtual FrequencyRampType FrequencyRampTypeEntered
        {
            get
            {
                // The stored integer is converted through MultiFrequencyRampType by the static
                // helper.
                return ConvertFrequencyRampTypeEntered(GetIntParameter(RheologyScalarIds.ProcedureFrequencyRampType));
            }
        }

        #endregion Read-Only Instance Properties

        #region Instance Methods

        public override bool IgnoreDataPoint(int transientStepNumber)
        {
            // No transient point is skipped in this step.
            return false;
        }

        public override bool OnlyStoreFirstDataPoint
        {
            get
            {
                return true;
            }
        }

        protected override ResultsMatrix GetResultsForPoint(int pointNumber)
        {
            ResultsMatrix returnValue;

            // When splitting by temperature, the point number is ignored and the zone for the
            // current temperature is returned.
            if (HowToSplitData == SplitOscillationData.Temperature)
            {
                returnValue = GetResults(_splitByTemperatureZoneNumber);
            }
            else
            {
                returnValue = base.GetResultsForPoint(pointNumber);
            }

            return returnValue;
        }

        public static FrequencyRampType GetFrequencyRampType(IProcedure step)
        {
            // Reads the ramp type inside a transaction on the procedure, without needing a step
            // instance.
            using (Transaction.On((ITransactionable)step))
            {
                return ConvertFrequencyRampTypeEntered(((SuperValue)step.ScalarPool[RheologyScalarIds.ProcedureFrequencyRampType]).GetInt());
            }
        }

        public static new FrequencyRampType ConvertFrequencyRampTypeEntered(int rampTypeEntered)
        {
            // Hides the base method. The int is cast to MultiFrequencyRampType and converted by
            // the overload that takes that type.
            return ConvertFrequencyRampTypeEntered((MultiFrequencyRampType)rampTypeEntered);
        }

        /// <summary>
        /// Sends the oscillatory temperature step information to the instrument.
        /// </summary>
        public override ActualCommsError SendSettingsToInstrument(int pointNumber)
        {
            ActualCommsError reason = base.SendSettingsToInstrument(pointNumber);

            // Point zero goes to the else branch, which computes the increment and start
            // temperature. So does any point for which the base did not allow continuing.
            if (CheckContinue(reason) && pointNumber > 0)
            {
                // Assume we have to do a full reset for each point
                bool actuallyResetInstrument = true;
                // Decides whether this point starts a new temperature. With a single frequency,
                // every later point does.
                switch (FrequencyRampTypeEntered)
                {
                    case FrequencyRampType.Single:
                        // Do Nothing. Frequency is set in base.SendSettings
                        // but we must abort Oscillation if we're at a new temperature
                        break;

                    // With a frequency ramp, only frequency number 0 resets the instrument and
                    // moves to a new temperature. Other frequency numbers only update the
                    // frequency.
                    default: // other frequency points
                        // figure out if we're in the segment
                        int frequencyNumber = FrequencyRamp.GetFrequencyNumberFromPointNumber(pointNumber);
                        // send whatever the correct value is
                        reason = UpdateFrequency(frequencyNumber);

                        // AbortOscillation equivalent - new temperatures followed by new frequencies
                        // should create a full reset, and asking for more commands, as would start over 
                        // continue only for frequency 0 and up (not -1; handled differently)
                        actuallyResetInstrument = (frequencyNumber == 0);

                        // break out of the switch
                        break;
                }

                // abortOscillation is NOT called in the base, so let's do that here
                if (actuallyResetInstrument)
                {
                    // tell the DAN to stop. This will reset all the oscillation points
                    reason = AbortOscillation();

                    // If the abort fails, the temperature change is skipped and the abort's error
                    // is returned.
                    if (CheckContinue(reason))
                    {
                        // set a temperature
                        double temp;
                        // The direction comes from comparing the initial and end temperatures, and
                        // the new temperature is one increment from the last one. Example: heating
                        // from 20 to 70 with an increment of 15 and a last temperature of 60 gives
                        // 75, which is clamped to 70.
                        if (TemperatureRamp.InitialTemperature < EndTemperature)
                        {
                            // we've gone up . . . the last temp + the increment
                            temp = (TemperatureRamp.LastTemperature + _temperatureIncrement);
                            // but don't go past the max
                            if (temp > EndTemperature)
                            {
                                temp = EndTemperature;
                            }
                        }
                        else
                        {
                            // we've gone down . . . the last temp - the increment
                            temp = (TemperatureRamp.LastTemperature - _temperatureIncrement);
                            // but don't go past the min
                            if (temp < EndTemperature)
                            {
                                // Cooling is clamped the same way, so the temperature never goes
                                // below the end temperature.
                                temp = EndTemperature;
                            }
                        }
                        // send the temperature
                        reason = TemperatureRamp.SendTemperature(temp,
                                                                 true,
                                                                 GetIntParameter(
                                                                     RheologyScalarIds.ProcedureEquilibrationTime));

                        // make sure we're storing the current temp for later
                        PointTemperature = temp;

                        // setup the results zone, if we're splitting by temperature
                        if (HowToSplitData == SplitOscillationData.Temperature)
                        {
                            // Reads the current zone's start run time before a new zone is added,
                            // using 0 if that scalar is absent.
                            IResultsZone currentTemperatureZone = GetResultsZone(_splitByTemperatureZoneNumber);
                            double previousZoneRunTime = currentTemperatureZone.ScalarPool.ContainsScalar(GeneralScalarIds.
                                                                                                              RunTimeAtStart)
                                                             ?
                                                                 ((SuperValue)currentTemperatureZone.ScalarPool[GeneralScalarIds.
                                                                                                                    RunTimeAtStart])
                                                                     .GetDouble()
                                                             : 0;


                            // The new zone is named after the temperature and receives the
                            // previous zone's start run time.
                            AddResults(GetStepNameWithTemperature(PointTemperature));
                            // The added zone is the last one, so its index is ResultsCount - 1,
                            // and GetResultsForPoint returns it from now on.
                            _splitByTemperatureZoneNumber = ResultsCount - 1;
                            ((SuperValue)GetResultsZone(_splitByTemperatureZoneNumber).ScalarPool[GeneralScalarIds.RunTimeAtStart])
                                .SetValue(previousZoneRunTime);
                        }
                    }
                }
            }
            else
            {// send initial temperatures
                // calculate the temperature increment
                int temperatureStepType = GetIntParameter(ARScalarIds.ARProcedureTemperatureIncrementType);
                // can we use the temperature delta?
                if (temperatureStepType == (int)OscillationTemperatureIncrementType.TemperatureDelta)
                {
                    // we are using the set temperature delta
                    _temperatureIncrement = GetParameter(RheologyScalarIds.ProcedureTemperatureSteps);
                }
                else
                {
                    // The count-based increment spreads the span evenly: 20 to 80 in 4
                    // temperatures gives 60 / 3 = 20. The absolute value is taken because
                    // direction is applied later, when each temperature is sent.
                    _temperatureIncrement = Math.Abs(EndTemperature - TemperatureRamp.InitialTemperature)/(GetIntParameter(ARScalarIds.ARProcedureNumberOfTemperatures) - 1);
                }

                // set the current temperature
                PointTemperature = TemperatureRamp.InitialTemperature;

            }

            // May hold the error from the base settings, the frequency update, the abort or the
            // temperature send, whichever ran last.
            return reason;
        }

        /// <summary>
        /// Sends the initial scalars to the instrument.
        /// </summary>
        public override ActualCommsError SendInitialTemperature()
        {
            ActualCommsError reason = base.SendInitialTemperature();

            if (CheckContinue(reason))
            {
                // The point count is worked out only after the initial temperature has been sent
                // without error.
                CalculateNumberOfPoints();
            }

            return reason;
        }

        public override int GetActualPointCount(FullDecade fullDecades)
        {
            int returnValue;
            int temperatureStepType = GetIntParameter(ARScalarIds.ARProcedureTemperatureIncrementType);

            // In delta mode, temperatures = truncated |span / step| + 1. Example: 25 to 100 in
            // steps of 10 gives 7 + 1 = 8 temperatures, and with 3 frequency points that makes 24
            // points.
            if (temperatureStepType == (int)OscillationTemperatureIncrementType.TemperatureDelta)
            {
                // StartTemperature is used while the ramp's initial temperature is still NaN.
                double tempStart = double.IsNaN(TemperatureRamp.InitialTemperature) ? StartTemperature : TemperatureRamp.InitialTemperature;
                // the actual number of temperature points are 1 + the integer amount of points in the sweep
                int temperatureCount = Math.Abs((int)((EndTemperature - tempStart) / GetParameter(RheologyScalarIds.ProcedureTemperatureSteps))) + 1;
                // and the number of points is the number of temperature steps times the number of points per temperature step
                returnValue = temperatureCount * FrequencyRamp.PointCount;
            }
            else
            {
                // In count mode, the number of temperatures is multiplied by the frequency points
                // per temperature.
                returnValue = GetIntParameter(ARScalarIds.ARProcedureNumberOfTemperatures) * FrequencyRamp.PointCount;
            }
            return returnValue;
        }

        public override WaitTerminationReason WaitForNextPoint(int pointNumber)
        {
            // Always asks for the next point without waiting here.
            return WaitTerminationReason.WaitNextPoint;
        }

        protected static double GetActualDuration()
        {
            // Return 0 so it auto-calculates on the DAN
            return 0;
        }

        /// <summary>
        /// Only strain-controlled tests map as constant amplitude. Otherwise all three outputs stay
        /// 0 and Undefined is returned.
        /// </summary>
        protected override OscillatoryMap.MapTestType GetOscillatoryMappingSettings(out double constantValue, out double startValue, out double endValue)
        {
            constantValue = 0;
            startValue = 0;
            endValue = 0;

            if (ControllingStrain)
            {
                // Set only the Start value, assuming that the Constant and End values are the same
                startValue = FrequencyRamp.GetStartFrequency();
                endValue = startValue;  // just to be sure, since the startValue above may be modified
                // If the controlled variable is not a StrainControlledVariable, the constant value
                // stays 0.
                StrainControlledVariable scv = ControlledVariable as StrainControlledVariable;
                if (scv != null)
                {
                    constantValue = scv.GetAmplitudeInstrumentUnits();
                }

                return OscillatoryMap.MapTestType.ConstantAmplitude;
            }

            return OscillatoryMap.MapTestType.Undefined;
        }

        protected override void AddTemperatureScalars(IProcedure procedure)
        {
            ProcedureStep.AddStandardTemperatureScalars(procedure);

            // These two options in the oscillation temperature-happy world
            // use Temperature steps and Number of temperature points
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureEndTemperature, null);
            // Increment type chooses between the temperature step and the number of temperatures
            // in SendSettingsToInstrument and GetActualPointCount.
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureTemperatureIncrementType, null);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTemperatureSteps, null);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureNumberOfTemperatures, null);
        }

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Scalars are added in this order: temperature, the oscillation list, transient, the
            // base step scalars, and finally the split-data option.
            AddTemperatureScalars(procedure);

            // Add the oscillatory scalars
            foreach (Guid scalarId in ScalarIds)
            {
                ProcedureStep.AddScalar(procedure, scalarId, null);
            }

            AddTransientScalars(procedure, instrument);

            base.InitializeParameters(procedure, instrument);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureSplitDataFrequencyOrTemperature, null);
        }

        internal override void CheckContents(IProcedure step, ArInstrument instrument, IGeometry geometry)
        {
            // The base checks and the transient checks run inside one transaction on the
            // procedure.
            using (Transaction.On(step))
            {
                base.CheckContents(step, instrument, geometry);
                CheckTransientScalars(step, instrument);
            }
        }

        protected override void AddFrequencyScalars(IProcedure procedure, ArInstrument instrument)
        {
            // The ramp type scalar is added ahead of the base frequency scalars.
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureFrequencyRampType, instrument);
            base.AddFrequencyScalars(procedure, instrument);
        }

        /// <summary>
        /// Gets the name of the sub-step from the given point number.
        /// </summary>
        protected override string GetTransientStepName(int pointNumber)
        {
            string returnValue;

            // Non-negative points are named from the last temperature sent and, with a frequency
            // ramp, from the frequency for that point.
            if (pointNumber >= 0)
            {
                string temperatureValueString;
                string temperatureUnitsString;
                FormatTemperature(TemperatureRamp.LastTemperature, out temperatureValueString, out temperatureUnitsString);

                if (FrequencyRampTypeEntered == FrequencyRampType.Single)
                {
                    returnValue = string.Format(Resources.TransientTemperatureStepName, temperatureValueString, temperatureUnitsString);
                }
                else
                {
                    // The frequency index is the point number modulo the points per temperature,
                    // so with 3 frequencies point 7 uses frequency 1.
                    double frequency = FrequencyRamp.GetFrequency(pointNumber % FrequencyRamp.PointCount);
                    if (FrequencyRamp.FrequencyTypeEntered == FrequencyType.AngularFrequency)
                    {
                        // Shown in angular units when the frequency was entered that way.
                        frequency = ArInstrumentConversion.FrequencyToAngularFrequency(frequency);
                    }
                    string frequencyValueString;
                    string frequencyUnitsString;
                    FormatFrequency(frequency, out frequencyValueString, out frequencyUnitsString);

                    returnValue = string.Format(Resources.TransientTemperatureFrequencyStepName, temperatureValueString, temperatureUnitsString, frequencyValueString, frequencyUnitsString);
                }
            }
            else // pointNumber < 0
            {
                returnValue = base.GetTransientStepName(pointNumber);
            }

            return returnValue;
        }

        protected override double GetAdjustedFrequency(double frequency)
        {
            // The frequency is adjusted, using the sample time, only when transient data is
            // acquired per point.
            if (TransientDataAcquisitionRequiredPerPoint)
            {
                frequency = TransientDataCollector.GetAdjustedFrequency(frequency, SampleTime);
            }

            return frequency;
        }

        protected override bool StoreStartTimeToTransientZone(int pointNumber, IResultsZone zone)
        {
            // Store the start time for this point (i.e., the start time for each step is the start time of the segment) so that we get the
            // Elapsed Time in Step column correct.
            bool returnValue = false;
            // Negative points leave the zone unchanged and return false.
            if (pointNumber >= 0)
            {
                // The start time is the step zone's start run time plus the last ZoneTimeSeconds
                // value among this point's results.
                ResultsMatrix results = GetResultsForPoint(pointNumber);
                ((SuperValue)zone.ScalarPool[GeneralScalarIds.RunTimeAtStart]).SetValue(((SuperValue)ResultsZone.ScalarPool[GeneralScalarIds.RunTimeAtStart]).GetDouble() + GetResultsForPoint(pointNumber).GetDouble(VariableConstants.ZoneTimeSeconds, results.PointCount - 1));
                returnValue = true;
            }

            return returnValue;
        }

        #endregion

        /// <summary>
        /// Marks this step as one that ramps temperature.
        /// </summary>
        public override bool IsTemperatureRampStep { get { return true; } }
    }
}
