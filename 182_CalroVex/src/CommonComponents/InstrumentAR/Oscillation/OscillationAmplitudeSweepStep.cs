/*
 * Runs an oscillation step in which the amplitude of the controlled variable changes from point to
 * point while frequency and temperature each stay at a single value. It adds the step's scalars to
 * a procedure, validates the entered values for each amplitude ramp type (linear, log, discrete,
 * asphalt), and works out the amplitude for each point before the base class sends the remaining
 * settings. The two asphalt ramp types take a separate path: strain sampling is locked to Fast, a
 * fast-strain controlled variable is used, and there is no fixed point count. Data instead streams
 * from an ArFastOscillationPoint, is awaited by event and is copied into results in batches, with
 * whatever is left flushed when the step ends. For all other ramp types, per-point handling is
 * left to OscillationStep.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Communications;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

// ReSharper disable RedundantNameQualifier
// ReSharper disable UnusedMember.Local
// ReSharper disable RedundantOverridenMember
// ReSharper disable RedundantBaseQualifier

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// A <see cref="OscillationAmplitudeSweepStep">Amplitude step</see> handles the
    /// downloading of oscillation values for an amplitude procedure step, and accumulating values for the
    /// results.
    /// </summary>
    internal class OscillationAmplitudeSweepStep : OscillationStep
    {
        #region Overrides of ProcedureStep

        /// <summary>
        /// Points the base step at the repeat-scalar list that belongs to amplitude sweeps rather
        /// than to the other oscillation ramp kinds.
        /// </summary>
        protected override Guid StepRepeatVariableListId
        {
            get { return ARScalarIds.ARProcedureOscRepeatScalarsAmplitudeSweep; }
        }

        #endregion

        #region Construction



        // Standard constructor
        public OscillationAmplitudeSweepStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // Requires the procedure to be an amplitude ramp. Frequency and temperature are wired
            // as single-point ramps because only the amplitude moves in this step.
            CheckParameter.ForEquality(stepToRun.RampType, (int)OscillationRampType.Amplitude);
            this.FrequencyRamp = new SinglePointFrequency(this);
            this.TemperatureRamp = new SingleTemperature(this);
        }

        /// <summary>
        /// This constructor and the next skip the ramp-type check and assign no FrequencyRamp or
        /// TemperatureRamp.
        /// </summary>
        public OscillationAmplitudeSweepStep() { }

        public OscillationAmplitudeSweepStep(IProcedure stepToRun) : base(stepToRun) { }

        #endregion

        #region Constants

        /// <summary>
        /// Every scalar the step needs that InitializeParameters adds to a procedure. It covers the
        /// frequency selection, the start, end and increment amplitudes for each controlled
        /// variable (torque, stress, displacement, strain, percent strain and the axial forms),
        /// point counts, controlled-strain settings, conditioning, sampling, waveform and flow
        /// values. A new amplitude parameter must be listed here to be added that way.
        /// </summary>
        private static readonly Guid[] ScalarIds
            = {
                    RheologyScalarIds.ProcedureFrequencyTypeSelect,
                    RheologyScalarIds.ProcedureFrequency,
                    RheologyScalarIds.ProcedureAngularFrequency,
                    RheologyScalarIds.ProcedureAmplitudeRampType,
                    ARScalarIds.ARProcedureOscillationControlledVariable,
                    RheologyScalarIds.ProcedureOscillatoryTorque,
                    RheologyScalarIds.ProcedureEndOscillatoryTorque,
                    RheologyScalarIds.ProcedureOscillatoryTorqueIncrement,
                    RheologyScalarIds.ProcedureOscillatoryStress,
                    RheologyScalarIds.ProcedureEndOscillatoryStress,
                    RheologyScalarIds.ProcedureOscillatoryStressIncrement,
                    RheologyScalarIds.ProcedureOscillatoryDisplacement,
                    RheologyScalarIds.ProcedureEndOscillatoryDisplacement,
                    RheologyScalarIds.ProcedureOscillatoryDisplacementIncrement,
                    RheologyScalarIds.ProcedureOscillatoryStrain,
                    RheologyScalarIds.ProcedureEndOscillatoryStrain,
                    RheologyScalarIds.ProcedureOscillatoryStrainIncrement,
                    RheologyScalarIds.ProcedureOscillatoryStrainPercent,
                    RheologyScalarIds.ProcedureEndOscillatoryStrainPercent,
                    RheologyScalarIds.ProcedureOscillatoryStrainPercentIncrement,
                    ARScalarIds.ARProcedureOscillationAxialControlledVariable,
                    ARScalarIds.ArProcedureOscillatoryAxialDisplacement,
                    ARScalarIds.ArProcedureEndOscillatoryAxialDisplacement,
                    ARScalarIds.ArProcedureOscillatoryAxialDisplacementIncrement,
                    ARScalarIds.ArProcedureOscillatoryAxialStrain,
                    ARScalarIds.ArProcedureEndOscillatoryAxialStrain,
                    ARScalarIds.ArProcedureOscillatoryAxialStrainIncrement,
                    ARScalarIds.ArProcedureOscillatoryAxialStrainPercent,
                    ARScalarIds.ArProcedureEndOscillatoryAxialStrainPercent,
                    ARScalarIds.ArProcedureOscillatoryAxialStrainPercentIncrement,
                    RheologyScalarIds.ProcedurePointsPerDecade,
                    RheologyScalarIds.ProcedureNumberOfPoints,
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
                    RheologyScalarIds.ProcedureShearRate,
            };

        #endregion

        #region Properties

        /// <inheritdoc />
        public override int RampType { get { return (int)OscillationRampType.Amplitude; } }

        /// <inheritdoc />
        public override bool AllowMultiFrequency { get { return false; } }

        /// <inheritdoc />
        public override bool AllowWaveform
        {
            // Waveform saving is offered only when the step does not need transient acquisition,
            // so these two properties are never both true.
            get
            {
                return !this.TransientDataAcquisitionRequiredForStep;
            }
        }

        /// <inheritdoc />
        public override bool TransientDataAcquisitionRequiredForStep
        {
            get
            {
                // Any one of the three transient flags is enough to require transient acquisition,
                // but asphalt tests always override them to false.
                return (this.IsTransientContinuousStrain || this.IsTransientStress || this.IsTransientLinear) &&
                    !this.IsAsphaltTest;
            }
        }

        /// <inheritdoc />
        public override bool StepTerminationBoundsCheckEnabled { get { return !this.IsAsphaltTest && base.StepTerminationBoundsCheckEnabled; } }

        /// <inheritdoc />
        public override bool StepTerminationEquilibriumEnabled { get { return !this.IsAsphaltTest && base.StepTerminationEquilibriumEnabled; } }

        /// <inheritdoc />
        public override StrainSampling StrainSamplingType
        {
            // Together with the setter, this locks asphalt tests to Fast. Reads ignore any stored
            // base value, so a value written before the ramp type changed to asphalt is hidden but
            // kept, and it shows again if the ramp type changes back.
            get
            {
                return
                    this.IsAsphaltTest
                        ? StrainSampling.Fast
                        : base.StrainSamplingType;
            }

            set
            {
                if (!this.IsAsphaltTest)
                {
                    // asphalt tests we may ignore manual override of the strain sampling amount (locked to Fast strength)
                    base.StrainSamplingType = value;
                }
            }
        }

        /// <inheritdoc />
        protected override bool AllowLastPointText { get { return !this.IsAsphaltTest && base.AllowLastPointText; } }

        /// <summary>
        /// Gets the Amplitude Ramp Type entered in the UI.
        /// </summary>
        /// <value>An enumerated value indicating the Amplitude Ramp Type defined by the user when creating the Amplitude Step.</value>
        public AmplitudeRampType RampTypeEntered
        {
            // The stored integer is cast without a range check. A value matching no
            // AmplitudeRampType member falls through every switch on it in this class: no
            // amplitude is sent, the point count is 0, and the step is not treated as asphalt.
            get { return (AmplitudeRampType)this.GetIntParameter(RheologyScalarIds.ProcedureAmplitudeRampType); }
        }

        /// <summary>
        /// Read from the parameter on every call, so it always follows the current ramp type. Every
        /// asphalt-specific branch in this class depends on this flag.
        /// </summary>
        private bool IsAsphaltTest {get { return RampTypeEntered == AmplitudeRampType.Asphalt || RampTypeEntered == AmplitudeRampType.Asphalt2; } }

        #endregion Properties

        /// <summary>
        /// The step argument is ignored. The answer is always Single, which matches the
        /// SinglePointFrequency ramp set up in the standard constructor.
        /// </summary>
        public static FrequencyRampType GetFrequencyRampType(IProcedure step)
        {
            return FrequencyRampType.Single;
        }

        public static FrequencyRampType ConvertFrequencyRampTypeEntered(int rampTypeEntered)
        {
            // Casts the raw integer to MultiFrequencyRampType and hands it to the overload that
            // takes the enum. Values outside that enum are passed through unchecked.
            return ConvertFrequencyRampTypeEntered((MultiFrequencyRampType)rampTypeEntered);
        }

        #region Methods

        /// <summary>
        /// Temperature scalars are added first, then every id in ScalarIds, then the transient
        /// scalars for the instrument.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            this.AddTemperatureScalars(procedure);

            foreach (Guid scalarId in ScalarIds)
            {
                ProcedureStep.AddScalar(procedure, scalarId);
            }

            AddTransientScalars(procedure, instrument);

            // Base initialization runs last, after all of this step's scalars have been added to
            // the procedure.
            base.InitializeParameters(procedure, instrument);
        }

        /// <summary>
        /// A disabled step reports no error (null) without any checks. The base checks run first,
        /// and the discrete-count check runs only when they return nothing. For example, a discrete
        /// ramp with an empty value list for the controlled variable gives a point count of 0 and
        /// the NoDiscreteValues message.
        /// </summary>
        public override string CheckParameters()
        {
            string errorMessage = null;
            if (!this.IsStepDisabled)
            {
                errorMessage = base.CheckParameters();
                if (string.IsNullOrEmpty(errorMessage))
                {
                    if (this.RampTypeEntered == AmplitudeRampType.Discrete)
                    {
                        if (this.GetActualPointCount(FullDecade.No) == 0)
                        {
                            errorMessage = Resources.NoDiscreteValues;
                        }
                    }
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Chooses the amplitude for pointNumber by ramp type. Linear and log are calculated,
        /// discrete reads the stored value at that index, and the asphalt types send no amplitude
        /// here, leaving status at NoError.
        /// </summary>
        public override ActualCommsError SendSettingsToInstrument(int pointNumber)
        {
            AmplitudeRampType asEntered = this.RampTypeEntered;
            ActualCommsError status = ActualCommsError.NoError;
            switch (asEntered)
            {
                case AmplitudeRampType.Linear:
                case AmplitudeRampType.Log:
                    {
                        double amplitude = CalculateAmplitude(pointNumber, asEntered == AmplitudeRampType.Log);
                        status = ControlledVariable.SetAmplitudeEnteredUnits(amplitude);
                        break;
                    }

                case AmplitudeRampType.Discrete:
                    {
                        status = ControlledVariable.SetAmplitudeEnteredUnits(ControlledVariable.GetDiscreteAmplitude(pointNumber));
                    }

                    break;

                case AmplitudeRampType.Asphalt:
                case AmplitudeRampType.Asphalt2:
            break;
            }

            // The base settings go out only if the amplitude was accepted. Otherwise the amplitude
            // error is returned and nothing more is sent for this point.
            return CheckContinue(status)
                       ? base.SendSettingsToInstrument(pointNumber)
                       : status;
        }

        /// <inheritdoc />
        internal override void CheckContents(IProcedure step, ArInstrument instrument, IGeometry geometry)
        {
            // The base contents check and the transient-scalar check share one transaction on the
            // step.
            using (Transaction.On(step))
            {
                base.CheckContents(step, instrument, geometry);
                this.CheckTransientScalars(step, instrument);
            }
        }

        /// <summary>
        /// Gets the number of points from the parameters that match the entered ramp type.
        /// fullDecades matters only for the log case, where it is passed to the points-per-decade
        /// calculation.
        /// </summary>
        public override int GetActualPointCount(FullDecade fullDecades)
        {
            int pointCount = 0;

            switch (this.RampTypeEntered)
            {
                case AmplitudeRampType.Log:
                    pointCount = PointCountFromPointsPerDecade(
                        GetIntParameter(RheologyScalarIds.ProcedurePointsPerDecade),
                        this.ControlledVariable.GetAmplitudeEnteredUnits(),
                        this.ControlledVariable.GetEndAmplitudeEnteredUnits(),
                        fullDecades);
                    break;

                case AmplitudeRampType.Linear:
                    // Linear ramps either derive the count from start, end and increment, or take
                    // the entered number of points directly, depending on this mode.
                    int linearPointCountType = GetIntParameter(RheologyScalarIds.ProcedureLinearPointCountType);
                    if (linearPointCountType == (int)LinearPointCountType.Increment)
                    {
                        double start = ControlledVariable.GetAmplitudeEnteredUnits();
                        double end = ControlledVariable.GetEndAmplitudeEnteredUnits();
                        double increment = ControlledVariable.GetAmplitudeIncrementEnteredUnits();

                        pointCount = BaseRamp.CountFromIncrement(start, end, increment);
                    }
                    else
                    {
                        pointCount = GetIntParameter(RheologyScalarIds.ProcedureNumberOfPoints);
                    }

                    break;

                case AmplitudeRampType.Discrete:
                    // Each controlled variable has its own discrete value list, and the count is
                    // the number of entries in that list. A controlled variable not listed leaves
                    // the count at 0.
                    switch (this.Controlling)
                    {
                        case ControlledOscillationVariable.Torque:
                            pointCount = this.GetParameterCount(RheologyScalarIds.ProcedureDiscreteOscillatoryTorques);
                            break;

                        case ControlledOscillationVariable.Stress:
                            pointCount = this.GetParameterCount(RheologyScalarIds.ProcedureDiscreteOscillatoryStresses);
                            break;

                        case ControlledOscillationVariable.Displacement:
                            pointCount = this.GetParameterCount(
                                RheologyScalarIds.ProcedureDiscreteOscillatoryDisplacements);
                            break;

                        case ControlledOscillationVariable.Strain:
                            pointCount = this.GetParameterCount(RheologyScalarIds.ProcedureDiscreteOscillatoryStrains);
                            break;

                        case ControlledOscillationVariable.PercentStrain:
                            pointCount = this.GetParameterCount(
                                RheologyScalarIds.ProcedureDiscreteOscillatoryStrainPercents);
                            break;

                        case ControlledOscillationVariable.AxialDisplacement:
                            pointCount = this.GetParameterCount(
                                ARScalarIds.ArProcedureDiscreteOscillatoryAxialDisplacements);
                            break;

                        case ControlledOscillationVariable.AxialStrain:
                            pointCount =
                                this.GetParameterCount(ARScalarIds.ArProcedureDiscreteOscillatoryAxialStrains);
                            break;

                        case ControlledOscillationVariable.AxialPercentStrain:
                            pointCount = this.GetParameterCount(
                                ARScalarIds.ArProcedureDiscreteOscillatoryAxialStrainPercents);
                            break;
                    }

                    break;

                case AmplitudeRampType.Asphalt:
                case AmplitudeRampType.Asphalt2:
                    // Asphalt returns -1 rather than a count. For asphalt, IsRampEnded decides the
                    // end from the fast point's termination flag instead.
                    pointCount = -1;
                break;
            }

            return pointCount;
        }

        /// <summary>
        /// Only asphalt tests actually wait. Every other case returns Data straight away, so for
        /// non-asphalt steps this never blocks.
        /// </summary>
        public override WaitTerminationReason WaitForNextPoint(int pointNumber)
        {
            WaitTerminationReason status;

            if (this.IsAsphaltTest)
            {
                if (this.Point is ArFastOscillationPoint point)
                {
                    // If the instrument has already signalled the end of data, the wait is skipped
                    // so the step does not block on an event that will not come again.
                    if (point.DataTerminationReceived)
                    {
                        status = WaitTerminationReason.Data;
                    }
                    else
                    {
                        // Blocks on the fast point's data-available event through the instrument
                        // comms. DoOscillationPoint stores data only when this returns Event.
                        status = this.Instrument.Comms.WaitForEvent(point.DataAvailableEvent, null, true);
                    }
                }
                else
                {
                    status = WaitTerminationReason.Data;
                }
            }
            else
            {
                status = WaitTerminationReason.Data;
            }

            return status;
        }

        [SuppressMessage(
            "Hermes.Code.StyleCop.Custom.CSharp.SpecialRules",
            "IDE0029:Use coalesce expression (instead of \'if\' with complex condition)")]
        protected override void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Runs after the base so the base's derived values are in place before these change
            // notifications are raised.
            base.InitializeDerivedParameters(procedure, instrument);

            // Raises a scalar-changed notification for the end displacement, displacement
            // increment, end torque and torque increment in the procedure's main bucket. The
            // handler's change logic then runs for each of them as if it had been edited.
            OscillationStepScalarHandler handler = new OscillationStepScalarHandler(instrument.ProcedureScalarHandler);

            handler.ProcedureScalarChanged(
                procedure.ScalarPool.MainBucket,
                RheologyScalarIds.ProcedureEndOscillatoryDisplacement,
                0);
            handler.ProcedureScalarChanged(
                procedure.ScalarPool.MainBucket,
                RheologyScalarIds.ProcedureOscillatoryDisplacementIncrement,
                0);
            handler.ProcedureScalarChanged(
                procedure.ScalarPool.MainBucket,
                RheologyScalarIds.ProcedureEndOscillatoryTorque,
                0);
            handler.ProcedureScalarChanged(
                procedure.ScalarPool.MainBucket,
                RheologyScalarIds.ProcedureOscillatoryTorqueIncrement,
                0);
        }

        protected override void InitializeStatusDisplay()
        {
            // Asphalt steps show only a downloading message instead of the normal per-point status
            // display.
            if (this.IsAsphaltTest)
            {
                ShowStatusTextOnly(Resources.DownloadingDataStatus);
            }
            else
            {
                base.InitializeStatusDisplay();
            }
        }

        /// <summary>
        /// Log ramps, and linear ramps set by point count, interpolate between start and end over
        /// FullPointCount. Linear ramps set by increment step from start instead, and the last
        /// point is pinned to end. For example, start 10, end 22, increment 5 and PointCount 4 give
        /// 10, 15, 20 and then 22, not 25.
        /// </summary>
        protected double CalculateAmplitude(int pointNumber, bool isLogRamp)
        {
            double amplitude;

            double start = this.ControlledVariable.GetAmplitudeEnteredUnits();
            double end = this.ControlledVariable.GetEndAmplitudeEnteredUnits();
            
            if (isLogRamp || GetIntParameter(RheologyScalarIds.ProcedureLinearPointCountType) != (int)LinearPointCountType.Increment)
            {
                amplitude = BaseRamp.CalculateRampValue(isLogRamp, start, end, pointNumber, this.FullPointCount, false);
            }
            else
            {
                amplitude = start;
                // Point 0 is tested before the last-point test, so with PointCount 1 the single
                // point gets start, not end.
                if (pointNumber > 0)
                {
                    if (pointNumber == this.PointCount - 1)
                    {
                        amplitude = end;
                    }
                    else
                    {
                        double increment = ControlledVariable.GetAmplitudeIncrementEnteredUnits();
                        amplitude = start + (increment * pointNumber);
                    }
                }
            }

            return amplitude;
        }

        /// <inheritdoc />
        protected override OscillatoryMap.MapTestType GetOscillatoryMappingSettings(
            out double constantValue,
            out double startValue,
            out double endValue)
        {
            // All three outputs start at 0, so callers get zeros with Undefined when the step is
            // not strain-controlled.
            constantValue = 0;
            startValue = 0;
            endValue = 0;

            if (this.ControllingStrain)
            {
                // An asphalt ramp type matches neither case. Start and end stay 0, but the result
                // is still ConstantFrequency with the start frequency.
                switch (this.RampTypeEntered)
                {
                    case AmplitudeRampType.Linear:
                    case AmplitudeRampType.Log:
                        {
                            startValue = this.ControlledVariable.GetAmplitudeInstrumentUnits();
                            endValue = this.ControlledVariable.GetEndAmplitudeInstrumentUnits();
                            break;
                        }
 
                    case AmplitudeRampType.Discrete:
                        {
                            // Discrete values can be in any order, so the mapping range is the
                            // minimum and maximum over all PointCount values. For example, 50, 10
                            // and 30 give start 10 and end 50.
                            DoubleRange discreteAmplitudeMinMax = DoubleRange.Undefined;
                            for (int index = 0; index < this.PointCount; index++)
                            {
                                discreteAmplitudeMinMax.Update(
                                    this.ControlledVariable.GetDiscreteAmplitudeInstrumentUnits(index));
                            }

                            startValue = discreteAmplitudeMinMax.Min;
                            endValue = discreteAmplitudeMinMax.Max;
                            break;
                        }
                }

                // Frequency is the fixed quantity in an amplitude sweep, so its start frequency
                // becomes the constant value of the map.
                constantValue = this.FrequencyRamp.GetStartFrequency();
                return OscillatoryMap.MapTestType.ConstantFrequency;
            }

            return OscillatoryMap.MapTestType.Undefined;
        }

        protected override OscillationControlledVariable GetControlledVariable()
        {
            // Asphalt tests always use the fast-strain variable, whatever controlled variable was
            // selected. Only the non-asphalt variable is marked as varying in amplitude.
            if (this.IsAsphaltTest)
            {
                return new StrainFastAsphalt(this);
            }
            else
            {
                OscillationControlledVariable controlledVariable = base.GetControlledVariable();
                controlledVariable.AmplitudeVaries = true;
                return controlledVariable;
            }
        }

        /// <inheritdoc />
        protected override ActualCommsError DoOscillationPoint(int pointNumber)
        {
            // In asphalt tests each point waits for a batch from the fast point instead of running
            // the base point cycle.
            if (this.IsAsphaltTest)
            {
                this.StatusText1 = Resources.DownloadingDataStatus;
                WaitTerminationReason status = this.WaitForNextPoint(pointNumber);
                // Only an Event result means new data arrived. The point's own failure reason
                // decides whether that data is stored and is returned as the point's result.
                if (status == WaitTerminationReason.Event)
                {
                    if (this.Point is ArFastOscillationPoint point)
                    {
                        ActualCommsError dataFailReason = point.FailReason;
                        if (this.CheckContinue(dataFailReason))
                        {
                            this.StoreDataPoints();
                        }

                        return dataFailReason;
                    }
                    else
                    {
                        // Reaching this branch means the wait reported an event but Point is not a
                        // fast point, so a failed-to-perform error is returned.
                        return new ActualCommsError(
                            ArCommsErrorCode.ArCommsFailedToPerform,
                            string.Format(
                                CultureInfo.CurrentCulture,
                                ExceptionResources.OscillationStep_PerformFailed,
                                "Invalid point object in DoOscillationPoint"),
                            string.Empty);
                    }
                }
                
                // Any other wait result, such as Data when termination had already arrived, is
                // wrapped and returned with nothing stored.
                return new ActualCommsError(status);
            }

            return base.DoOscillationPoint(pointNumber);
        }

        protected override bool IsRampEnded(int pointNumber)
        {
            // Asphalt ramps end when the instrument signals the end of data, or at once if Point
            // is not a fast point. The point number plays no part.
            if (this.IsAsphaltTest)
            {
                if (this.Point is ArFastOscillationPoint point)
                {
                    return point.DataTerminationReceived;
                }
            
                return true;
            }

            return base.IsRampEnded(pointNumber);
        }

        /// <inheritdoc />
        protected override void OnStepEnded()
        {
            // The fast point is closed, and then any samples still buffered after the last event
            // are moved into results before the base end-of-step handling runs.
            if (this.IsAsphaltTest)
            {
                if (this.Point is ArFastOscillationPoint point)
                {
                    point.Close();
                }

                this.StoreDataPoints();
            }

            base.OnStepEnded();
        }

        /// <inheritdoc />
        protected override string CheckControlledStressParameters(StressControlledVariable controlledVariable)
        {
            // Discrete ramps check each discrete value, in instrument units, as a torque against
            // the controlled torque index. Checking stops at the first failing value, and only
            // that one error is reported.
            string errorMessage = null;

            if (this.RampTypeEntered == AmplitudeRampType.Discrete)
            {
                int numberToCheck = this.GetActualPointCount(FullDecade.No);
                if (numberToCheck > 0)
                {
                    for (int index = 0; index < numberToCheck; index++)
                    {
                        double torqueInMicroN =
                            controlledVariable.GetDiscreteAmplitudeInstrumentUnits(index);
                        string pointError = StepParameterChecker.CheckTorqueValue(
                            torqueInMicroN,
                            this.GetControlledTorqueIndex(),
                            RheologyScalarIds.ProcedureDiscreteOscillatoryTorques,
                            RheologyScalarIds.ProcedureDiscreteOscillatoryStresses,
                            this);
                        if (!string.IsNullOrEmpty(pointError))
                        {
                            errorMessage = StepParameterChecker.AppendErrorVariable(null, pointError);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Non-discrete ramps run the base start-value checks and then add the end torque
                // check to whatever the base reported.
                errorMessage = base.CheckControlledStressParameters(controlledVariable);
                if (controlledVariable != null)
                {
                    errorMessage =
                        StepParameterChecker.AppendErrorVariable(
                            errorMessage,
                            StepParameterChecker.CheckTorqueValue(
                                this.GetControlledTorqueIndex(),
                                RheologyScalarIds.ProcedureEndOscillatoryTorque,
                                RheologyScalarIds.ProcedureEndOscillatoryStress,
                                this));
                }
            }

            return errorMessage;
        }

        /// <inheritdoc />
        protected override string CheckControlledStrainParameters(StrainControlledVariable controlledVariable)
        {
            // Same pattern as the stress check, but each discrete value is tested as a
            // displacement against the displacement, strain and percent-strain lists. Only the
            // first failure is reported.
            string errorMessage = null;

            if (this.RampTypeEntered == AmplitudeRampType.Discrete)
            {
                int numberToCheck = this.GetActualPointCount(FullDecade.No);
                if (numberToCheck > 0)
                {
                    for (int index = 0; index < numberToCheck; index++)
                    {
                        double micrometersOrDegrees =
                            controlledVariable.GetDiscreteAmplitudeInstrumentUnits(index);
                        string pointError = StepParameterChecker.CheckDisplacementValue(
                            micrometersOrDegrees,
                            this.GetControlledDisplacementIndex(),
                            RheologyScalarIds.ProcedureDiscreteOscillatoryDisplacements,
                            RheologyScalarIds.ProcedureDiscreteOscillatoryStrains,
                            RheologyScalarIds.ProcedureDiscreteOscillatoryStrainPercents,
                            this);
                        if (!string.IsNullOrEmpty(pointError))
                        {
                            errorMessage = StepParameterChecker.AppendErrorVariable(null, pointError);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Here the end displacement, end strain and end percent strain are checked after
                // the base checks, and their errors are added to the base result.
                errorMessage = base.CheckControlledStrainParameters(controlledVariable);
                if (controlledVariable != null)
                {
                    errorMessage =
                        StepParameterChecker.AppendErrorVariable(
                            errorMessage,
                            StepParameterChecker.CheckDisplacementValue(
                                this.GetControlledDisplacementIndex(),
                                RheologyScalarIds.ProcedureEndOscillatoryDisplacement,
                                RheologyScalarIds.ProcedureEndOscillatoryStrain,
                                RheologyScalarIds.ProcedureEndOscillatoryStrainPercent,
                                this));
                }
            }

            return errorMessage;
        }

        /// <inheritdoc />
        protected override string CheckControlledAxialStrainParameters(
            AxialStrainControlledVariable controlledVariable)
        {
            // Axial version of the strain check, using the axial discrete lists and the axial
            // displacement index. It also stops at the first bad value.
            string errorMessage = null;

            if (this.RampTypeEntered == AmplitudeRampType.Discrete)
            {
                int numberToCheck = this.GetActualPointCount(FullDecade.No);
                if (numberToCheck > 0)
                {
                    for (int index = 0; index < numberToCheck; index++)
                    {
                        double micrometers = controlledVariable.GetDiscreteAmplitudeInstrumentUnits(index);
                        string pointError = StepParameterChecker.CheckAxialDisplacementValue(
                            micrometers,
                            this.GetControlledAxialDisplacementIndex(),
                            ARScalarIds.ArProcedureDiscreteOscillatoryAxialDisplacements,
                            ARScalarIds.ArProcedureDiscreteOscillatoryAxialStrains,
                            ARScalarIds.ArProcedureDiscreteOscillatoryAxialStrainPercents,
                            this);
                        if (!string.IsNullOrEmpty(pointError))
                        {
                            errorMessage = StepParameterChecker.AppendErrorVariable(null, pointError);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Non-discrete axial ramps add the axial end-value check to the base result.
                errorMessage = base.CheckControlledAxialStrainParameters(controlledVariable);
                if (controlledVariable != null)
                {
                    errorMessage =
                        StepParameterChecker.AppendErrorVariable(
                            errorMessage,
                            StepParameterChecker.CheckAxialDisplacementValue(
                                this.GetControlledAxialDisplacementIndex(),
                                ARScalarIds.ArProcedureEndOscillatoryAxialDisplacement,
                                ARScalarIds.ArProcedureEndOscillatoryAxialStrain,
                                ARScalarIds.ArProcedureEndOscillatoryAxialStrainPercent,
                                this));
                }
            }

            return errorMessage;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Moves every sample the fast point holds into the results inside one results transaction.
        /// Each row is tagged with the temperature the point reports at index 0.
        /// </summary>
        private void StoreDataPoints()
        {
            var results = this.Results;

            using (Transaction.On(results))
            {
                if (this.Point is ArFastOscillationPoint point)
                {
                    // The count is captured before the loop, so samples that arrive while storing
                    // are not removed and are picked up by the next call.
                    int pointCount = point.Count;
                    for (int i = 0; i < pointCount; i++)
                    {
                        this.StoreOscillationResults(
                            results,
                            point,
                            i,
                            new ValueAndFlags(point.GetTemperature(0), ResultsHandler.ResultsValueStoredFlags.Normal),
                            false,
                            true);
                    }

                    // Removes exactly the rows just stored, so the same sample is never written
                    // twice between the calls from DoOscillationPoint and OnStepEnded.
                    point.RemoveDataPoints(pointCount);
                }
            }
        }

        /// <summary>
        /// For a real point index, the name is built from that point's amplitude, formatted in the
        /// user's current units for the controlled variable. Negative indices use the base name.
        /// </summary>
        protected override string GetTransientStepName(int pointNumber)
        {
            string cleanedUpResult;
            if (pointNumber >= 0)
            {
                AmplitudeRampType asEntered = this.RampTypeEntered;
                // Discrete ramps use the stored value for the point, and every other ramp type
                // uses CalculateAmplitude with the log flag set only for log ramps.
                double amplitude = asEntered == AmplitudeRampType.Discrete
                                 ? this.ControlledVariable.GetDiscreteAmplitude(pointNumber)
                                 : this.CalculateAmplitude(pointNumber, asEntered == AmplitudeRampType.Log);
                Guid variableId;
                switch (this.Controlling)
                {
                    case ControlledOscillationVariable.Torque:
                        variableId = VariableConstants.OscillatoryTorque;
                        break;

                    case ControlledOscillationVariable.Stress:
                        variableId = VariableConstants.OscillatoryStress;
                        break;

                    case ControlledOscillationVariable.Displacement:
                        variableId = VariableConstants.OscillatoryDisplacement;
                        break;

                    case ControlledOscillationVariable.Strain:
                        variableId = VariableConstants.OscillatoryStrain;
                        break;

                    case ControlledOscillationVariable.PercentStrain:
                        variableId = VariableConstants.OscillatoryPercentStrain;
                        break;

                    case ControlledOscillationVariable.AxialDisplacement:
                        variableId = ARVariableConstants.ArProcedureOscillatoryAxialDisplacement;
                        break;

                    case ControlledOscillationVariable.AxialStrain:
                        variableId = ARVariableConstants.ArProcedureOscillatoryAxialStrain;
                        break;

                    case ControlledOscillationVariable.AxialPercentStrain:
                    // Any controlled variable not matched above is named as axial percent strain.
                    default:
                        variableId = ARVariableConstants.ArProcedureOscillatoryAxialStrainPercent;
                        break;
                }

                var uiVariable = ApplicationHelper.VariablesHandler.GetVariable(variableId);
                var preferences = ApplicationHelper.VariablePreferences;
                // Both the value text and the unit label come from the same UI variable and
                // preferences, so the number and its units always agree.
                string cleanUpPoint = uiVariable.Format(amplitude, preferences);
                string currentUnits = uiVariable.GetCurrentUnits(preferences);
                cleanedUpResult = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.TransientAmplitudeStepName,
                    cleanUpPoint,
                    currentUnits);
            }
            else
            {
                cleanedUpResult = base.GetTransientStepName(pointNumber);
            }

            return cleanedUpResult;
        }

        #endregion
    }
}
