/*
 * Drives an oscillation step that sweeps frequency point by point on an AR instrument. The step
 * registers its procedure scalars and validates them. For each point it sends the ramp's frequency
 * to the instrument. When strain rate is the controlled variable, it also reads the gap and sends
 * an amplitude derived from the strain rate and that point's frequency, exposing it as
 * StrainRateDisplacement through IStrainRateSettings. The FrequencyRamp built in the two-argument
 * constructor is shared by sending, point counting, checks, mapping and transient step naming, so
 * those members rely on that constructor having run.
 */
using System;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Properties;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    internal class OscillationFrequencySweepStep : OscillationStep, IStrainRateSettings
    {
        /// <summary>
        /// Integer codes stored in the frequency type select scalar;
        /// ConvertFrequencyRampTypeEntered maps them onto FrequencyRampType.
        /// </summary>
        public enum FrequencySweepFrequencyRampType
        {
            Log = 0,
            Linear = 1,
            Discrete = 2
        }

        public OscillationFrequencySweepStep(
            IProcedure stepToRun,
            ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // The procedure's ramp type must equal this step's RampType before any ramp is built.
            CheckParameter.ForEquality(stepToRun.RampType, RampType);
            // The ramp type comes from the procedure's frequency type select scalar, so the scalar
            // pool must already hold that scalar at this point.
            FrequencyRamp = new FrequencyRamp(FrequencyRampTypeEntered, this);
            TemperatureRamp = new SingleTemperature(this);
        }

        public OscillationFrequencySweepStep()
            : base()
        {
        }

        public OscillationFrequencySweepStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        public override int RampType => 1;

        public override bool AllowMultiFrequency => false;

        /// <summary>
        /// Harmonics are offered only when the amplitude is not recalculated per point for strain
        /// rate control.
        /// </summary>
        public override bool SupportsHarmonics => !ControllingStrainRate;

        public override bool AllowWaveform => !TransientDataAcquisitionRequiredPerPoint;

        /// <summary>
        /// True when any of the three transient modes is set; it also turns off waveform saving and
        /// routes GetAdjustedFrequency through the transient collector.
        /// </summary>
        public override bool TransientDataAcquisitionRequiredPerPoint
        {
            get { return IsTransientContinuousStrain || IsTransientStress || IsTransientLinear; }
        }

        public override Guid ControlledVariableScalar => ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate;

        /// <summary>
        /// Scalars added to every frequency sweep procedure by InitializeParameters, in this order,
        /// after the temperature scalars.
        /// </summary>
        private static readonly Guid[] ScalarIds = new Guid[]
        {
            ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate,
            RheologyScalarIds.ProcedureOscillatoryTorque,
            RheologyScalarIds.ProcedureOscillatoryStress,
            RheologyScalarIds.ProcedureOscillatoryDisplacement,
            RheologyScalarIds.ProcedureOscillatoryStrain,
            RheologyScalarIds.ProcedureOscillatoryStrainPercent,
            RheologyScalarIds.ProcedureOscillatoryStrainRate,
            ARScalarIds.ARProcedureOscillationAxialControlledVariable,
            ARScalarIds.ArProcedureOscillatoryAxialDisplacement,
            ARScalarIds.ArProcedureOscillatoryAxialStrain,
            ARScalarIds.ArProcedureOscillatoryAxialStrainPercent,
            RheologyScalarIds.ProcedureFrequencyTypeSelect,
            RheologyScalarIds.ProcedureFrequency,
            RheologyScalarIds.ProcedureEndFrequency,
            RheologyScalarIds.ProcedureAngularFrequency,
            RheologyScalarIds.ProcedureEndAngularFrequency,
            RheologyScalarIds.ProcedureFrequencyPointsPerDecade,
            RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
            RheologyScalarIds.ProcedureFrequencyIncrement,
            RheologyScalarIds.ProcedureAngularFrequencyIncrement,
            RheologyScalarIds.ProcedureFrequencyNumberOfPoints,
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
        /// Read from the scalar on each access, so a change to the select scalar is seen by later
        /// mapping calls.
        /// </summary>
        protected virtual
        FrequencyRampType FrequencyRampTypeEntered =>
            ConvertFrequencyRampTypeEntered(GetIntParameter(RheologyScalarIds.ProcedureFrequencyTypeSelect));

        private bool ControllingStrainRate => Controlling == ControlledOscillationVariable.StrainRate;

        protected virtual Guid DiscreteFrequenciesId => RheologyScalarIds.ProcedureDiscreteFrequencies;

        protected virtual Guid DiscreteAngularFrequenciesId => RheologyScalarIds.ProcedureDiscreteAngularFrequencies;

        /// <summary>
        /// Static form for callers that hold only the procedure; the scalar is read inside a
        /// transaction on that step.
        /// </summary>
        public static FrequencyRampType GetFrequencyRampType(IProcedure step)
        {
            using (Transaction.On(step))
            {
                int rampTypeEntered = step.ScalarPool[RheologyScalarIds.ProcedureFrequencyTypeSelect].GetInt();

                return ConvertFrequencyRampTypeEntered(rampTypeEntered);
            }
        }

        /// <summary>
        /// Codes outside 0 to 2 fall through to Linear, e.g. a stored 5 yields
        /// FrequencyRampType.Linear rather than an error.
        /// </summary>
        public static FrequencyRampType ConvertFrequencyRampTypeEntered(int rampTypeEntered)
        {
            switch ((FrequencySweepFrequencyRampType)rampTypeEntered)
            {
                case FrequencySweepFrequencyRampType.Linear:
                    return FrequencyRampType.Linear;
                case FrequencySweepFrequencyRampType.Log:
                    return FrequencyRampType.Log;
                case FrequencySweepFrequencyRampType.Discrete:
                    return FrequencyRampType.Discrete;
            }

            return FrequencyRampType.Linear;
        }

        /// <summary>
        /// Temperature scalars go first, and the base class runs last, after the fixed list and the
        /// transient scalars have been added.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            AddTemperatureScalars(procedure);

            foreach (Guid id in ScalarIds)
            {
                AddScalar(procedure, id);
            }

            AddTransientScalars(procedure, instrument);

            base.InitializeParameters(procedure, instrument);
        }

        /// <summary>
        /// Base checks and transient scalar checks run inside one transaction on the step.
        /// </summary>
        internal override void CheckContents(IProcedure step, ArInstrument instrument, IGeometry geometry)
        {
            using (Transaction.On(step))
            {
                base.CheckContents(step, instrument, geometry);

                CheckTransientScalars(step, instrument);
            }
        }

        /// <summary>
        /// Each stage runs only if the previous one reported no error, and the last error code is
        /// returned. Under strain rate control, a failed gap read returns that read's error and no
        /// amplitude is sent.
        /// </summary>
        public override ActualCommsError SendSettingsToInstrument(int pointNumber)
        {
            ActualCommsError ce = base.SendSettingsToInstrument(pointNumber);

            if (CheckContinue(ce))
            {
                double frequency = FrequencyRamp.GetFrequency(pointNumber);

                ce = SetFrequency(frequency);


                if (CheckContinue(ce))
                {
                    if (ControllingStrainRate)
                    {
                        CommsReply<GapValue> gapRead = ReadGap();

                        ce = gapRead.CommsError;

                        if (ce.IsNoError)
                        {
                            // The amplitude is recomputed from the live gap at every point
                            // because, for a fixed strain rate, the strain falls as frequency
                            // rises.
                            double amplitude = CalculateAmplitude(frequency, gapRead.Value);

                            // Stored before the amplitude is sent, so it stays set even if that
                            // send fails.
                            StrainRateDisplacement = amplitude;
                            ce = ControlledVariable.SetAmplitudeEnteredUnits(amplitude);
                        }
                    }
                }
            }

            return ce;
        }

        /// <summary>
        /// The point count comes solely from the frequency ramp, including the full-decade setting
        /// passed in.
        /// </summary>
        public override int GetActualPointCount(FullDecade fullDecades)
        {
            return FrequencyRamp.GetActualFrequencyCount(fullDecades);
        }

        /// <summary>
        /// There is no waiting between points; each point is reported complete at once.
        /// </summary>
        public override WaitTerminationReason WaitForNextPoint(int pointNumber)
        {
            return WaitTerminationReason.OperationComplete;
        }

        /// <summary>
        /// Returns null for a disabled step and the base message if the base check fails. Otherwise
        /// it returns the strain rate range result, which is an empty string when both ends pass.
        /// </summary>
        public override string CheckParameters()
        {
            string errorMessage = null;

            if (!IsStepDisabled)
            {
                errorMessage = base.CheckParameters();

                if (string.IsNullOrEmpty(errorMessage))
                {
                    // Amplitude varies inversely with frequency, so checking only the lowest and
                    // highest ramp frequencies bounds every point in between.
                    if (ControllingStrainRate)
                    {
                        errorMessage = CheckStrainRateFrequency(FrequencyRamp.GetMinFrequency());

                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            errorMessage = CheckStrainRateFrequency(FrequencyRamp.GetMaxFrequency());
                        }
                    }
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Migrates procedures that lack the axial controlled-variable scalar; procedures that
        /// already have it are left unchanged.
        /// </summary>
        protected override void CheckControlledVariableContents(IProcedure step)
        {
            using (Transaction.On(step))
            {
                if (!step.ScalarPool.MainBucket.Contains(ARScalarIds.ARProcedureOscillationAxialControlledVariable))
                {
                    // Handle old (pre-6.0) method of identifying axial variables. In the old method, new
                    // variables were given new integer values which "collided" with OscillatoryStress and
                    // OscillatoryStrain. In 6.0, the procedures were updated to the new method by creating
                    // a second scalar.
                    if (step.ScalarPool.MainBucket.Contains(ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate))
                    {
                        int controlledVariableWithAmplitudeVaries = step.ScalarPool[ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate].GetInt();

                        // Worked example: a stored 7 becomes axial variable 1, and the combined
                        // scalar is rewritten to 3.
                        if (controlledVariableWithAmplitudeVaries > 5) // 5 is the last "known" scalar value previous to 6.0. If it's bigger than 5 it's axial.
                        {
                            // value will never be less than or equal to 5.
                            step.ScalarPool[ARScalarIds.ARProcedureOscillationAxialControlledVariable].SetValue(controlledVariableWithAmplitudeVaries - 6);
                            step.ScalarPool[ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate].SetValue(3); // Is Strain Rate - booleans don't exist when the scalar was added.
                        }
                        else
                        {
                            step.ScalarPool[ARScalarIds.ARProcedureOscillationAxialControlledVariable].SetValue(0); // Not axial
                        }
                    }
                    else
                    {
                        // Without the combined scalar, its value is copied from the plain
                        // controlled-variable scalar and the axial scalar is set to 1.
                        step.ScalarPool[ARScalarIds.ARProcedureOscillationAxialControlledVariable].SetValue(1);
                        step.ScalarPool[ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate].SetValue(step.ScalarPool[ARScalarIds.ARProcedureOscillationControlledVariable].GetInt());
                    }
                }
            }
        }

        protected override void AddFrequencyScalars(IProcedure procedure, ArInstrument instrument)
        {
            // The select scalar is added before the base frequency scalars.
            AddScalar(procedure, RheologyScalarIds.ProcedureFrequencyTypeSelect, instrument);

            base.AddFrequencyScalars(procedure, instrument);
        }

        /// <summary>
        /// Only strain control without strain rate yields a constant-amplitude map. Its start and
        /// end are in frequency units and its constant is the strain amplitude in instrument units.
        /// Every other case returns Undefined with all three outputs at zero.
        /// </summary>
        protected override OscillatoryMap.MapTestType
        GetOscillatoryMappingSettings(out double constantValue, out double startValue, out double endValue)
        {
            constantValue = 0.0;
            startValue = 0.0;
            endValue = 0.0;

            if (ControllingStrain && !ControllingStrainRate)
            {
                FrequencyRampType rampType = FrequencyRampTypeEntered;

                if (rampType == FrequencyRampType.Discrete)
                {
                    // Accumulates the smallest and largest discrete values, read from whichever
                    // list (frequency or angular frequency) matches the entered type.
                    DoubleRange values = default(DoubleRange);

                    Guid id = (FrequencyRamp.FrequencyTypeEntered == FrequencyType.Frequency) ?
                        DiscreteFrequenciesId :
                        DiscreteAngularFrequenciesId;

                    int discreteCount = GetParameterCount(id);

                    for (int i = 0; i < discreteCount; i++)
                    {
                        values.Update(GetParameter(id, i));
                    }

                    if (FrequencyRamp.FrequencyTypeEntered == FrequencyType.Frequency)
                    {
                        startValue = values.Min;
                        endValue = values.Max;
                    }
                    else // angular
                    {
                        // Angular discrete values are converted so the map range is always in
                        // frequency units.
                        startValue = ArInstrumentConversion.AngularFrequencyToFrequency(values.Min);
                        endValue = ArInstrumentConversion.AngularFrequencyToFrequency(values.Max);
                    }
                }
                else
                {
                    startValue = FrequencyRamp.GetStartFrequency();
                    endValue = FrequencyRamp.GetEndFrequency();
                }

                // If the controlled variable is not a strain variable, the constant stays at 0.
                StrainControlledVariable strainControls = ControlledVariable as StrainControlledVariable;

                if (strainControls != null)
                {
                    constantValue = strainControls.GetAmplitudeInstrumentUnits();
                }

                return OscillatoryMap.MapTestType.ConstantAmplitude;
            }

            return OscillatoryMap.MapTestType.Undefined;
        }

        protected override OscillationControlledVariable GetControlledVariable()
        {
            OscillationControlledVariable oscillationControlledVariable = base.GetControlledVariable();

            // AmplitudeVaries is assigned on every call, so it is cleared again when control moves
            // away from strain rate.
            oscillationControlledVariable.AmplitudeVaries = ControllingStrainRate;

            if (ControllingStrainRate)
            {
                StrainControlledVariable strainControlledVariable = oscillationControlledVariable as StrainControlledVariable;

                if (strainControlledVariable != null)
                {
                    // The strain variable receives this step as its IStrainRateSettings.
                    strainControlledVariable.StrainRateSettings = this;
                }
            }

            return oscillationControlledVariable;
        }

        public double StrainRateDisplacement
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns an empty string when the amplitude is in range. It uses the instrument's stored
        /// current gap instead of reading the gap from the instrument.
        /// </summary>
        private string CheckStrainRateFrequency(double frequency)
        {
            string errorMessage = string.Empty;

            bool isDigital;
            DoubleRange range = Instrument.Limits.GetRange(RheologyLimitID.DynamicDisplacement, out isDigital);
            double amplitude = CalculateAmplitude(frequency, Instrument.GapControl.CurrentGap);

            if ((!DoubleRange.ValueGreaterThanOrEqual(amplitude, range.Min)) ||
                (!DoubleRange.ValueLessThanOrEqual(amplitude, range.Max)))
            {
                // Despite its name, this holds the value in the entered unit (hertz unless angular
                // frequency was entered), so the message matches the unit the user chose.
                double freqInAngularFrequency = frequency;

                if (FrequencyRamp.FrequencyTypeEntered == FrequencyType.AngularFrequency)
                {
                    freqInAngularFrequency = ArInstrumentConversion.FrequencyToAngularFrequency(frequency);
                }

                string frequencyString;
                string units;
                FormatFrequency(freqInAngularFrequency, out frequencyString, out units);

                errorMessage = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.StrainRateCalculatedStrainOutOfRange,
                    frequencyString,
                    units);
            }

            return errorMessage;
        }

        /// <summary>
        /// Strain is the strain rate divided by the angular form of the frequency; e.g. a rate of
        /// 10 at an angular frequency of 5 gives a strain of 2. That strain is then converted to a
        /// displacement for the given gap.
        /// </summary>
        private double CalculateAmplitude(double frequency, GapValue gap)
        {
            double strain = GetParameter(RheologyScalarIds.ProcedureOscillatoryStrainRate) / ArInstrumentConversion.FrequencyToAngularFrequency(frequency);
            return Instrument.StrainToDisplacement(strain, gap);
        }

        /// <summary>
        /// Non-negative points are named from the ramp frequency in the entered unit; negative
        /// numbers defer to the base naming.
        /// </summary>
        protected override string GetTransientStepName(int pointNumber)
        {
            if (pointNumber >= 0)
            {
                double frequency = FrequencyRamp.GetFrequency(pointNumber);

                if (FrequencyRamp.FrequencyTypeEntered == FrequencyType.AngularFrequency)
                {
                    frequency = ArInstrumentConversion.FrequencyToAngularFrequency(frequency);
                }

                string frequencyString;
                string units;
                FormatFrequency(frequency, out frequencyString, out units);

                return string.Format(Resources.TransientFrequencyStepName, frequencyString, units);
            }
            else
            {
                return base.GetTransientStepName(pointNumber);
            }
        }

        /// <summary>
        /// During per-point transient acquisition, the transient collector adjusts the frequency
        /// using SampleTime; otherwise the frequency is returned unchanged.
        /// </summary>
        protected override double GetAdjustedFrequency(double frequency)
        {
            if (TransientDataAcquisitionRequiredPerPoint)
            {
                frequency = TransientDataCollector.GetAdjustedFrequency(frequency, SampleTime);
            }

            return frequency;
        }

        /// <summary>
        /// No transient step is ignored, but only the first data point of each is stored.
        /// </summary>
        public override bool IgnoreDataPoint(int transientStepNumber)
        {
            return false;
        }

        public override bool OnlyStoreFirstDataPoint => true;
    }
}
