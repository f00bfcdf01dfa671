/*
 * Runs one orthogonal amplitude-sweep rheology step on an AR instrument, in either 2D oscillation
 * mode or shear-flow mode as given by OspMode. For each point, SendSettingsToInstrument gets its
 * amplitudes from the Calculate* helpers. These helpers pick a sweep mode (fixed axial, fixed
 * shear or fixed resultant) and a ramp type (linear, log or discrete) from procedure scalars, and
 * share CalculateAmplitude for stepped values. GetActualPointCount uses the same mode split to
 * find how many points the ramp yields, and the Check* methods validate start, end and discrete
 * values along that split. InitializeParameters adds the needed scalars before the base class
 * runs, and InitializeDerivedParameters replays scalar-change notifications through a scalar
 * handler.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    /// <summary>
    /// Amplitude sweep whose swept axis depends on the OSP mode: shear-flow mode sweeps an axial
    /// amplitude, while 2D mode sweeps shear, axial or a strain ratio. Frequency stays at a single
    /// value throughout.
    /// </summary>
    class OrthogonalAmplitudeSweepStep : OscillationStep
    {
        #region Constructors

        /// <summary>
        /// Full constructor used to run a step. It requires the procedure's RampType to be
        /// OrthogonalAmplitudeSweep, then fixes the frequency ramp to a single orthogonal frequency
        /// and the temperature to a single value. The two other constructors leave both ramps
        /// unset.
        /// </summary>
        public OrthogonalAmplitudeSweepStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            CheckParameter.ForEquality(stepToRun.RampType, (int)FrequencyRampType.OrthogonalAmplitudeSweep);
            FrequencyRamp = new OrthoFrequencyRamp(FrequencyRampType.Single, this);
            TemperatureRamp = new SingleTemperature(this);
        }

        public OrthogonalAmplitudeSweepStep()
        { }

        public OrthogonalAmplitudeSweepStep(IProcedure stepToRun)
            : base(stepToRun)
        { }
        #endregion Constructors

        #region IProcedureStep implementation
        public override ProcedureType ProcedureType
        {
            get { return ProcedureType.OrthogonalAmplitudeSweep; }
        }

        /// <summary>
        /// RampType is always the amplitude-sweep value, whatever the mode; DataRampType below is
        /// the member that tells the two modes apart.
        /// </summary>
        public override int RampType
        {
            get { return (int)FrequencyRampType.OrthogonalAmplitudeSweep; }
        }

        public override int DataRampType
        {
            // Shear-flow data is tagged OrthogonalShearFlow; any other mode, including 2D, is
            // tagged OrthogonalAmplitudeSweep.
            get { return OspMode == OspMode.ShearFlow ? (int)FrequencyRampType.OrthogonalShearFlow : (int)FrequencyRampType.OrthogonalAmplitudeSweep; }
        }

        public override bool AllowMultiFrequency
        {
            get { return false; }
        }

        public override bool SupportsHarmonics
        {
            get { return false; }
        }

        public override bool AllowWaveform
        {
            // Waveform capture is offered only when no transient acquisition is needed, so the two
            // never run together in this step.
            get { return !TransientDataAcquisitionRequiredForStep; }
        }

        public override bool TransientDataAcquisitionRequiredForStep
        {
            // True when any one of the three transient modes is on.
            get { return IsTransientContinuousStrain || IsTransientStress || IsTransientLinear; }
        }

        public override StrainSampling StrainSamplingType
        {
            get { return StrainSampling.Continuous; }
        }

        public override StressSampling StressSamplingType
        {
            get { return StressSampling.Continuous; }
        }
        #endregion IProcedureStep implementation

        /// <summary>
        /// Ramp type the user entered (linear, log or discrete), read as an int scalar and cast.
        /// Every amplitude, point-count and check method below branches on it.
        /// </summary>
        public AmplitudeRampType RampTypeEntered
        {
            get { return (AmplitudeRampType)GetIntParameter(RheologyScalarIds.ProcedureAmplitudeRampType); }
        }

        public override Guid StepTerminationBoundsCheckVariableId
        {
            get { return OrthogonalStepHandler.GetStepTerminationBoundsCheckVariableId(this); }
        }

        public override Guid StepTerminationEquilibriumVariableId
        {
            get { return OrthogonalStepHandler.GetStepTerminationEquilibriumVariableId(this); }
        }

        #region Step Handling

        public override ControlledOscillationVariable Controlling
        {
            // The getter reads the controlled variable straight from the scalars, while the setter
            // goes through the handler with this step, so a set may do more than store one scalar.
            get { return OrthogonalStepHandler.GetControlling(Scalars); }
            set { OrthogonalStepHandler.SetControlling(this, value); }
        }

        private Osp2DAmplSweepMode Osp2DAmplSweepMode
        {
            // Sweep mode for 2D operation, read from the OSP amplitude-mode scalar. It chooses
            // which axis is held fixed and which one is swept.
            get { return (Osp2DAmplSweepMode)GetScalar(ARScalarIds.ARProcedureOSPAmplMode).GetInt(); }
        }

        /// <summary>
        /// Maps the base class's shear displacement and strain ids to the 2D shear scalars. The
        /// three axial ids below map to the shear-flow axial scalars.
        /// </summary>
        protected override Guid ProcedureDisplacementId { get { return OrthogonalStepScalars.Osp2DShearDisplacementId; } }
        protected override Guid ProcedureStrainId { get { return OrthogonalStepScalars.Osp2DShearStrainId; } }
        protected override Guid ProcedureStrainPercentId { get { return OrthogonalStepScalars.Osp2DShearStrainPercentId; } }
        protected override Guid ProcedureAxialDisplacementId { get { return OrthogonalStepScalars.OspFlowAxialDisplacementId; } }
        protected override Guid ProcedureAxialStrainId { get { return OrthogonalStepScalars.OspFlowAxialStrainId; } }
        protected override Guid ProcedureAxialStrainPercentId { get { return OrthogonalStepScalars.OspFlowAxialStrainPercentId; } }
        #endregion Step Handling

        public static FrequencyRampType GetFrequencyRampType(IProcedure step)
        {
            return FrequencyRampType.Single; 
        }

        /// <summary>
        /// Adds scalars in this order: temperature, general OSP, amplitude-sweep and transient
        /// scalars. Only then does the base initialisation run, so it sees all of them.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            AddTemperatureScalars(procedure);   // depends on oscillation type, so it must be done in here

            foreach (Guid scalarId in OrthogonalStepHandler.OspProcedureScalarIds)
                AddScalar(procedure, scalarId, null);

            foreach (Guid scalarId in OrthogonalStepHandler.OspAmplSweepScalarIds)
                AddScalar(procedure, scalarId, null);

            AddTransientScalars(procedure, instrument);

            base.InitializeParameters(procedure, instrument);
        }

        public override ActualCommsError SendSettingsToInstrument(int pointNumber)
        {
            // In shear-flow mode only the axial amplitude is sent. In 2D mode the shear amplitude
            // is sent first, and the axial amplitude and phase offset follow only if that first
            // send succeeded.
            ActualCommsError result;
            if (OspMode == OspMode.ShearFlow)
            {
                var axialAmpUnits = CalculateFlowAxialAmplitude(pointNumber);
                result = ControlledVariable.SetAmplitudeEnteredUnits(axialAmpUnits);
            }
            else
            {
                var shearAmpUnits = Calculate2DShearAmplitude(pointNumber);
                result = ControlledVariable.SetAmplitudeEnteredUnits(shearAmpUnits);
                // The axial part needs the IOrthogonal2D interface. If the controlled variable
                // lacks it, only the shear amplitude is sent.
                if (result.IsNoError && ControlledVariable is IOrthogonal2D)
                {
                    var axialAmpUnits = Calculate2DAxialAmplitude(pointNumber);
                    // The axial amplitude goes out together with the phase offset from the
                    // handler. The offset is used in radians.
                    var axialPhaseOffsetInRadians = OrthogonalStepHandler.GetPhaseOffset(this);
                    result = (ControlledVariable as IOrthogonal2D).SetOsp2DAxialPositionEnteredUnits(axialAmpUnits, axialPhaseOffsetInRadians);
                }
            }

            // CheckContinue decides from the result so far whether the base class also sends its
            // settings. If it does not, the error from this method is returned as is.
            return CheckContinue(result) ? base.SendSettingsToInstrument(pointNumber) : result;
        }

        /// <summary>
        /// Axial amplitude in entered units for one point in 2D mode. FixedAxial returns the
        /// constant axial start value. FixedShear ramps or reads the discrete axial list.
        /// FixedResultant splits the resultant strain using the ramped ratio. An unknown mode gives
        /// 0.
        /// </summary>
        private double Calculate2DAxialAmplitude(int pointNumber)
        {
            AmplitudeRampType rampType = RampTypeEntered;
            IOrthogonal2D var = (IOrthogonal2D)ControlledVariable;
            switch (Osp2DAmplSweepMode)
            {
                case Osp2DAmplSweepMode.FixedAxial:
                    return var.Get2DAxialAmplitudeEnteredUnits();
                case Osp2DAmplSweepMode.FixedShear:
                    if (rampType == AmplitudeRampType.Discrete)
                        return var.Get2DAxialDiscreteAmplitudeEnteredUnit(pointNumber);

                    var startAxial = var.Get2DAxialAmplitudeEnteredUnits();
                    var endAxial = var.Get2DAxialEndAmplitudeEnteredUnits();
                    var axialIncrement = var.Get2DAxialAmplitudeIncrementEnteredUnits();
                    // Log ramps pass true here. Linear ramps pass false, and CalculateAmplitude
                    // then steps by the increment or spaces by point count.
                    return CalculateAmplitude(startAxial, endAxial, axialIncrement, pointNumber, rampType == AmplitudeRampType.Log);
                case Osp2DAmplSweepMode.FixedResultant:
                    if (rampType == AmplitudeRampType.Discrete)
                        return var.Get2DAxialDiscreteAmplitudeEnteredUnit(pointNumber);

                    // In FixedResultant the resultant strain stays fixed and the strain factor is
                    // ramped. The axial part gets GetComponent(res, ratio) and the shear part gets
                    // GetComponent(res, 1 - ratio). For ratio 0.25 that is 0.25 for axial and 0.75
                    // for shear.
                    var res = var.GetResultantStrainEnteredUnits();
                    var startRatio = var.GetStrainFactor();
                    var endRatio = var.GetEndStrainFactor();
                    var strainRatioIncrement = var.GetStrainFactorIncrement();
                    var ratio = CalculateAmplitude(startRatio, endRatio, strainRatioIncrement, pointNumber, rampType == AmplitudeRampType.Log);
                    return OrthogonalStepHandler.GetComponent(res, ratio);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Shear amplitude for one point in 2D mode. This mirrors Calculate2DAxialAmplitude with
        /// the roles swapped: FixedAxial sweeps shear, FixedShear holds it at its start value, and
        /// FixedResultant uses the complement of the ratio.
        /// </summary>
        private double Calculate2DShearAmplitude(int pointNumber)
        {
            AmplitudeRampType rampType = RampTypeEntered;
            IOrthogonal2D var = (IOrthogonal2D)ControlledVariable;
            switch (Osp2DAmplSweepMode)
            {
                case Osp2DAmplSweepMode.FixedAxial:
                    // Discrete shear values come from the controlled variable's own discrete list,
                    // not from an IOrthogonal2D method.
                    if (rampType == AmplitudeRampType.Discrete)
                        return ControlledVariable.GetDiscreteAmplitude(pointNumber);

                    var startShear = ControlledVariable.GetAmplitudeEnteredUnits();
                    var endShear = ControlledVariable.GetEndAmplitudeEnteredUnits();
                    var shearIncrement = ControlledVariable.GetAmplitudeIncrementEnteredUnits();
                    return CalculateAmplitude(startShear, endShear, shearIncrement, pointNumber, rampType == AmplitudeRampType.Log);
                case Osp2DAmplSweepMode.FixedShear:
                    return ControlledVariable.GetAmplitudeEnteredUnits();
                case Osp2DAmplSweepMode.FixedResultant:
                    if (rampType == AmplitudeRampType.Discrete)
                        return ControlledVariable.GetDiscreteAmplitude(pointNumber);

                    var res = var.GetResultantStrainEnteredUnits();
                    var startRatio = var.GetStrainFactor();
                    var endRatio = var.GetEndStrainFactor();
                    var strainRatioIncrement = var.GetStrainFactorIncrement();
                    var ratio = CalculateAmplitude(startRatio, endRatio, strainRatioIncrement, pointNumber, rampType == AmplitudeRampType.Log);
                    // Uses the complement of the ratio, so the shear and axial components of one
                    // point come from ratios that add up to 1.
                    return OrthogonalStepHandler.GetComponent(res, 1.0 - ratio);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// In shear-flow mode the controlled variable is the flow axial axis. The value is either
        /// the discrete entry for the point or a ramp from start to end.
        /// </summary>
        private double CalculateFlowAxialAmplitude(int pointNumber)
        {
            AmplitudeRampType rampType = RampTypeEntered;
            if (rampType == AmplitudeRampType.Discrete)
                return ControlledVariable.GetDiscreteAmplitude(pointNumber);

            var start = ControlledVariable.GetAmplitudeEnteredUnits();
            var end = ControlledVariable.GetEndAmplitudeEnteredUnits();
            var increment = ControlledVariable.GetAmplitudeIncrementEnteredUnits();
            return CalculateAmplitude(start, end, increment, pointNumber, rampType == AmplitudeRampType.Log);
        }

        /// <summary>
        /// Returns the amplitude for one point. A log ramp, or a linear ramp set to use a number of
        /// points (a non-zero LinearPointCountType), is computed by BaseRamp over FullPointCount.
        /// Otherwise the ramp steps by the increment from the start value.
        /// </summary>
        private double CalculateAmplitude(double startAmplitude, double endAmplitude, double increment, int pointNumber, bool isLogRamp)
        {
            double amp;
            if (isLogRamp || GetIntParameter(RheologyScalarIds.ProcedureLinearPointCountType) != 0)
            {
                amp = BaseRamp.CalculateRampValue(isLogRamp, startAmplitude, endAmplitude,
                                                   pointNumber, FullPointCount, false);
            }
            else
            {
                // Worked example with start 10, end 50, increment 10 and PointCount 5. Point 0
                // gives 10. Point 2 gives 10 + 2*10*1 = 30. Point 4 meets pointNumber >=
                // PointCount - 1 and returns exactly 50.
                amp = startAmplitude;
                if (pointNumber > 0)
                {
                    // The last point is pinned to the end value instead of stepped to it, so a
                    // step size that does not divide the range evenly still ends on the entered
                    // end amplitude.
                    if (pointNumber >= PointCount - 1)
                        amp = endAmplitude;
                    else
                    {
                        // The sign of the step comes from comparing start with end, and only the
                        // size of the increment is used. For start 50, end 10 and an increment of
                        // 10 or -10, point 1 gives 40.
                        var direction = startAmplitude < endAmplitude ? 1.0 : -1.0;
                        amp = startAmplitude + (pointNumber * Math.Abs(increment) * direction);
                    }
                }
            }

            return amp;
        }

        internal override void CheckContents(IProcedure step, ArInstrument instrument, IGeometry geometry)
        {
            // Runs the base checks and the transient-scalar checks inside one transaction on the
            // step.
            using (var tran = Transaction.On(step))
            {
                base.CheckContents(step, instrument, geometry);
                CheckTransientScalars(step, instrument);
            }
        }

        /// <summary>
        /// Retrieve the actual point count.
        /// </summary>
        public override int GetActualPointCount(FullDecade fullDecades)
        {
            // Works in two stages. First it picks start, end and increment plus the id of the
            // matching discrete list from the OSP mode, the sweep mode and the controlled
            // variable. Then it counts points for the entered ramp type. If a switch matches no
            // case, its values stay at 0 or unset, and an unknown ramp type returns 0.
            var result = 0;
            var ramp = RampTypeEntered;
            var start = 0.0;
            var end = 0.0;
            var increment = 0.0;
            var discreteId = Guid.Empty;
            if (OspMode == OspMode.Osillation2D)
            {
                switch (Osp2DAmplSweepMode)
                {
                    // FixedAxial sweeps shear, so the limits are the shear amplitudes. The
                    // discrete list is the shear list for the current controlled quantity.
                    case Osp2DAmplSweepMode.FixedAxial:
                        start = ControlledVariable.GetAmplitudeEnteredUnits();
                        end = ControlledVariable.GetEndAmplitudeEnteredUnits();
                        increment = ControlledVariable.GetAmplitudeIncrementEnteredUnits();
                        switch(Controlling)
                        {
                            case ControlledOscillationVariable.Displacement:
                                discreteId = OrthogonalStepScalars.Osp2DDiscreteShearDisplacementsId;
                                break;

                            case ControlledOscillationVariable.Strain:
                                discreteId = OrthogonalStepScalars.Osp2DDiscreteShearStrainsId;
                                break;

                            case ControlledOscillationVariable.PercentStrain:
                                discreteId = OrthogonalStepScalars.Osp2DDiscreteShearStrainPercentsId;
                                break;
                        }

                        break;

                    // FixedShear sweeps axial, so the limits come from the 2D axial amplitudes and
                    // the discrete list is the axial one.
                    case Osp2DAmplSweepMode.FixedShear:
                        var ctl = (IOrthogonal2D)ControlledVariable;
                        start = ctl.Get2DAxialAmplitudeEnteredUnits();
                        end = ctl.Get2DAxialEndAmplitudeEnteredUnits();
                        increment = ctl.Get2DAxialAmplitudeIncrementEnteredUnits();
                        switch (Controlling)
                        {
                            case ControlledOscillationVariable.Displacement:
                                discreteId = OrthogonalStepScalars.Osp2DDiscreteAxialDisplacementsId;
                                break;

                            case ControlledOscillationVariable.Strain:
                                discreteId = OrthogonalStepScalars.Osp2DDiscreteAxialStrainsId;
                                break;

                            case ControlledOscillationVariable.PercentStrain:
                                discreteId = OrthogonalStepScalars.Osp2DDiscreteAxialStrainPercentsId;
                                break;
                        }

                        break;

                    // FixedResultant sweeps the strain factor, so the limits are ratios. The
                    // discrete list holds ratios whatever quantity is controlled.
                    case Osp2DAmplSweepMode.FixedResultant:
                        ctl = (IOrthogonal2D)ControlledVariable;
                        start = ctl.GetStrainFactor();
                        end = ctl.GetEndStrainFactor();
                        increment = ctl.GetStrainFactorIncrement();
                        discreteId = RheologyScalarIds.ProcedureOrthoDiscreteStrainRatio;
                        break;
                }
            }
            else
            {
                // Any mode other than Osillation2D is treated as shear flow, sweeping the flow
                // axial amplitude. Only the axial controlled quantities pick a discrete list here.
                start = ControlledVariable.GetAmplitudeEnteredUnits();
                end = ControlledVariable.GetEndAmplitudeEnteredUnits();
                increment = ControlledVariable.GetAmplitudeIncrementEnteredUnits();
                switch (Controlling)
                {
                    case ControlledOscillationVariable.AxialDisplacement:
                        discreteId = OrthogonalStepScalars.OspFlowDiscreteAxialDisplacementsId;
                        break;

                    case ControlledOscillationVariable.AxialStrain:
                        discreteId = OrthogonalStepScalars.OspFlowDiscreteAxialStrainsId;
                        break;

                    case ControlledOscillationVariable.AxialPercentStrain:
                        discreteId = OrthogonalStepScalars.OspFlowDiscreteAxialStrainPercentsId;
                        break;
                }
            }

            switch (ramp)
            {
                case AmplitudeRampType.Log:
                    // A log ramp counts points from the points-per-decade scalar over the start
                    // and end values. fullDecades is passed on to the counter.
                    result = ProcedureStep.PointCountFromPointsPerDecade(GetIntParameter(RheologyScalarIds.ProcedurePointsPerDecade), start, end, fullDecades);
                    break;

                case AmplitudeRampType.Linear:
                    // A linear choice of 0 derives the count from the increment; any other value
                    // uses the entered number of points. CalculateAmplitude makes the same split
                    // when producing values.
                    int choice = GetIntParameter(RheologyScalarIds.ProcedureLinearPointCountType);
                    if (choice == 0)
                        result = BaseRamp.CountFromIncrement(start, end, increment);
                    else
                        result = GetIntParameter(RheologyScalarIds.ProcedureNumberOfPoints);
                    break;

                case AmplitudeRampType.Discrete:
                    // A discrete ramp has as many points as the chosen discrete list has entries.
                    result = GetParameterCount(discreteId);
                    break;
            }

            return result;
        }

        protected override void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            // The amplitude-sweep handler wraps the instrument's procedure scalar handler. Each
            // call below replays a change on one main-bucket scalar as if it had just been edited,
            // with index 0.
            OrthogonalAmplSwpStepScalarHandler handler = new OrthogonalAmplSwpStepScalarHandler(instrument.ProcedureScalarHandler);
            // Replays changes in this order: start displacements, torque and angular velocity,
            // frequency, the controlled variable, the termination variables, then end
            // displacements and increments.
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.Osp2DShearDisplacementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.Osp2DAxialDisplacementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.OspFlowAxialDisplacementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureResultantDisplacement, 0);

            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureTorque, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureAngularVelocity, 0);

            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.OspFrequencyId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.EndOspFrequencyId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.OspFrequencyIncrementId, 0);

            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOscillationControlledVariable, 0);

            InitializeDerivedStepTerminationParameters(procedure, handler);

            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.EndOsp2DShearDisplacementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.EndOsp2DAxialDisplacementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.EndOspFlowAxialDisplacementId, 0);

            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.Osp2DShearDisplacementIncrementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.Osp2DAxialDisplacementIncrementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.OspFlowAxialDisplacementIncrementId, 0);
        }

        /// <summary>
        /// Gives mapping settings only when strain is controlled, as a constant-frequency test
        /// whose constant is the start frequency. Otherwise it returns Undefined with all three
        /// outputs left at 0.
        /// </summary>
        protected override OscillatoryMap.MapTestType GetOscillatoryMappingSettings(out double constantValue, 
            out double startValue, out double endValue)
        {
            constantValue = 0.0;
            startValue = 0.0;
            endValue = 0.0;
            if (ControllingStrain)
            {
                switch (RampTypeEntered)
                {
                    case AmplitudeRampType.Log:
                    case AmplitudeRampType.Linear:
                        // Linear and log ramps span the entered start and end amplitudes, in
                        // instrument units.
                        startValue = ControlledVariable.GetAmplitudeInstrumentUnits();
                        endValue = ControlledVariable.GetEndAmplitudeInstrumentUnits();
                        break;

                    case AmplitudeRampType.Discrete:
                        // In FixedShear the controlled shear amplitude does not change, so start
                        // and end are the same value.
                        if (Osp2DAmplSweepMode == Osp2DAmplSweepMode.FixedShear)
                            startValue = endValue = ControlledVariable.GetAmplitudeInstrumentUnits();
                        else
                        {
                            // For the other discrete cases the span is the smallest and largest
                            // discrete amplitude over PointCount points, since discrete values
                            // need not be in order.
                            DoubleRange range = DoubleRange.Undefined;
                            for(var i=0; i <PointCount; i++)
                                range.Update(ControlledVariable.GetDiscreteAmplitudeInstrumentUnits(i));

                            startValue = range.Min;
                            endValue = range.Max;
                        }

                        break;
                }

                constantValue = FrequencyRamp.GetStartFrequency();
                return OscillatoryMap.MapTestType.ConstantFrequency;
            }

            return OscillatoryMap.MapTestType.Undefined;
        }

        /// <summary>
        /// Shear-flow mode controls a steady-shear variable and 2D mode controls a continuous 2D
        /// strain variable. Either way AmplitudeVaries is set, because the amplitude changes from
        /// point to point.
        /// </summary>
        protected override OscillationControlledVariable GetControlledVariable()
        {
            OscillationControlledVariable axis;
            if(OspMode == OspMode.ShearFlow)
                axis = new StdyShearControlledVariable(this);
            else
                axis = new StrainContinuous2D(this);

            axis.AmplitudeVaries = true;
            return axis;
        }

        /// <summary>
        /// Validates strain-controlled settings in 2D mode and returns the joined error text, or
        /// null if nothing failed. Discrete ramps check each entry of the swept list and then the
        /// fixed axis. Non-discrete ramps check the start values and the end value of the swept
        /// axis.
        /// </summary>
        protected override string CheckControlledStrainParameters(StrainControlledVariable controlledVariable)
        {
            string result = null;
            string error;
            double value;

            DisplacementIndex displacementIndex = GetControlledDisplacementIndex();
            var ortho2DStrainVar = (IOrthogonal2D)controlledVariable;

            if (RampTypeEntered == AmplitudeRampType.Discrete)
            {
                // The count comes from GetActualPointCount without full decades, so it is the
                // number of discrete entries actually stored.
                int ct = GetActualPointCount(FullDecade.No);
                switch (Osp2DAmplSweepMode)
                {
                    case Osp2DAmplSweepMode.FixedAxial:
                        // Each discrete shear value is checked in turn. The loop stops at the
                        // first failure, so at most one discrete error is reported for the list.
                        for (int i = 0; i < ct; i++)
                        {
                            value = controlledVariable.GetDiscreteAmplitudeInstrumentUnits(i);
                            error = StepParameterChecker.CheckDisplacementValue(value, displacementIndex,
                                OrthogonalStepScalars.Osp2DDiscreteShearDisplacementsId,
                               OrthogonalStepScalars.Osp2DDiscreteShearStrainsId,
                               OrthogonalStepScalars.Osp2DDiscreteShearStrainPercentsId, this); ;
                            if (!string.IsNullOrEmpty(error))
                            {
                                result = StepParameterChecker.AppendErrorVariable(result, error);
                                break;
                            }
                        }

                        // The fixed axial amplitude is checked even when a discrete entry already
                        // failed, and its error is appended to any earlier one.
                        value = ortho2DStrainVar.Get2DAxialAmplitudeInstrumentUnits();
                        result = StepParameterChecker.AppendErrorVariable(result, StepParameterChecker.CheckDisplacementValue(value, displacementIndex,
                            OrthogonalStepScalars.Osp2DAxialDisplacementId, OrthogonalStepScalars.Osp2DAxialStrainId,
                            OrthogonalStepScalars.Osp2DAxialStrainPercentId, this));
                        break;

                    case Osp2DAmplSweepMode.FixedShear:
                        // Mirrors FixedAxial: the discrete axial list is checked up to the first
                        // failure, then the fixed shear amplitude.
                        for (int i = 0; i < ct; i++)
                        {
                            value = ortho2DStrainVar.Get2DAxialDiscreteAmplitudeInstrumentUnits(i);
                            error = StepParameterChecker.CheckDisplacementValue(value, displacementIndex,
                                OrthogonalStepScalars.Osp2DDiscreteAxialDisplacementsId,
                               OrthogonalStepScalars.Osp2DDiscreteAxialStrainsId,
                               OrthogonalStepScalars.Osp2DDiscreteAxialStrainPercentsId, this);
                            if (!string.IsNullOrEmpty(error))
                            {
                                result = StepParameterChecker.AppendErrorVariable(result, error);
                                break;
                            }
                        }

                        value = controlledVariable.GetAmplitudeInstrumentUnits();
                        result = StepParameterChecker.AppendErrorVariable(result, StepParameterChecker.CheckDisplacementValue(value, displacementIndex,
                            OrthogonalStepScalars.Osp2DShearDisplacementId, OrthogonalStepScalars.Osp2DShearStrainId,
                            OrthogonalStepScalars.Osp2DShearStrainPercentId, this));
                        break;

                    case Osp2DAmplSweepMode.FixedResultant:
                        // Resultant mode checks each discrete strain ratio against the allowed
                        // range of the discrete-ratio scalar. No displacement check is made in
                        // this case.
                        for (int i = 0; i < ct; i++)
                        {
                            var val = ortho2DStrainVar.GetDiscreteStrainFactor(i);
                            error = StepParameterChecker.CheckParameterValueInRange(val, RheologyScalarIds.ProcedureOrthoDiscreteStrainRatio,
                                RheologyScalarIds.ProcedureOrthoDiscreteStrainRatio, this);
                            if (!string.IsNullOrEmpty(error))
                            {
                                result = StepParameterChecker.AppendErrorVariable(result, error);
                                break;
                            }
                        }

                        break;
                }
            }
            else
            {
                // A resultant ramp checks the start and end strain ratios against their own range
                // scalars, not displacements.
                if (Osp2DAmplSweepMode == Osp2DAmplSweepMode.FixedResultant)
                {
                    var val = ortho2DStrainVar.GetStrainFactor();   
                    result = StepParameterChecker.AppendErrorVariable(result, StepParameterChecker.CheckParameterValueInRange(
                        val, RheologyScalarIds.ProcedureOrthoStrainRatio, RheologyScalarIds.ProcedureOrthoStrainRatio, this));

                    val = ortho2DStrainVar.GetEndStrainFactor();   
                    result = StepParameterChecker.AppendErrorVariable(result, StepParameterChecker.CheckParameterValueInRange(
                        val, RheologyScalarIds.ProcedureOrthoStrainRatioFinal, RheologyScalarIds.ProcedureOrthoStrainRatioFinal, this));
                }
                else
                {
                    // Both start values, shear and axial, are always checked. Only the end value
                    // of the swept axis is checked after them: end shear for FixedAxial, end axial
                    // otherwise.
                    result = StepParameterChecker.AppendErrorVariable(result, StepParameterChecker.CheckDisplacementValue(displacementIndex,
                        OrthogonalStepScalars.Osp2DShearDisplacementId, OrthogonalStepScalars.Osp2DShearStrainId,
                        OrthogonalStepScalars.Osp2DShearStrainPercentId, this));
                    result = StepParameterChecker.AppendErrorVariable(result, StepParameterChecker.CheckAxialDisplacementValue(displacementIndex,
                        OrthogonalStepScalars.Osp2DAxialDisplacementId, OrthogonalStepScalars.Osp2DAxialStrainId,
                        OrthogonalStepScalars.Osp2DAxialStrainPercentId, this));
                    if (Osp2DAmplSweepMode == Osp2DAmplSweepMode.FixedAxial)
                        result = StepParameterChecker.AppendErrorVariable(result, StepParameterChecker.CheckDisplacementValue(displacementIndex,
                            OrthogonalStepScalars.EndOsp2DShearDisplacementId, OrthogonalStepScalars.EndOsp2DShearStrainId,
                            OrthogonalStepScalars.EndOsp2DShearStrainPercentId, this));
                    else
                        result = StepParameterChecker.AppendErrorVariable(result, StepParameterChecker.CheckAxialDisplacementValue(displacementIndex,
                            OrthogonalStepScalars.EndOsp2DAxialDisplacementId, OrthogonalStepScalars.EndOsp2DAxialStrainId,
                            OrthogonalStepScalars.EndOsp2DAxialStrainPercentId, this));
                }
            }

            return result;
        }

        /// <summary>
        /// Validates axial-strain settings in shear-flow mode. A discrete ramp checks each discrete
        /// axial value and keeps only the first failure. Other ramps check the start and end axial
        /// amplitudes when a controlled variable is given. The result is null when nothing failed.
        /// </summary>
        protected override string CheckControlledAxialStrainParameters(AxialStrainControlledVariable controlledVariable)
        {
            string result = null;

            if (RampTypeEntered == AmplitudeRampType.Discrete)
            {
                int ct = GetActualPointCount(FullDecade.No);
                // With no discrete entries there is nothing to check, and the result stays null.
                if (ct > 0)
                {
                    for (int i = 0; i < ct; i++)
                    {
                        double value;
                        value = controlledVariable.GetDiscreteAmplitudeInstrumentUnits(i);
                        var error = StepParameterChecker.CheckAxialDisplacementValue(value, GetControlledAxialDisplacementIndex(),
                            OrthogonalStepScalars.OspFlowDiscreteAxialDisplacementsId,
                           OrthogonalStepScalars.OspFlowDiscreteAxialStrainsId,
                           OrthogonalStepScalars.OspFlowDiscreteAxialStrainPercentsId, this);
                        if (!string.IsNullOrEmpty(error))
                        {
                            result = StepParameterChecker.AppendErrorVariable(null, error);
                            break;
                        }
                    }
                }
            }
            else 
            {
                // With no controlled variable the non-discrete checks are skipped and null is
                // returned.
                if (controlledVariable != null)
                {
                    DisplacementIndex index = GetControlledAxialDisplacementIndex();
                    result = StepParameterChecker.AppendErrorVariable(null, StepParameterChecker.CheckAxialDisplacementValue(index,
                        OrthogonalStepScalars.OspFlowAxialDisplacementId, OrthogonalStepScalars.OspFlowAxialStrainId,
                        OrthogonalStepScalars.OspFlowAxialStrainPercentId, this));
                    result = StepParameterChecker.AppendErrorVariable(result, StepParameterChecker.CheckAxialDisplacementValue(index,
                        OrthogonalStepScalars.EndOspFlowAxialDisplacementId, OrthogonalStepScalars.EndOspFlowAxialStrainId,
                        OrthogonalStepScalars.EndOspFlowAxialStrainPercentId, this));
                }
            }

            return result;
        }

        /// <summary>
        /// Registers termination and equilibrium scalars for both the 2D and the flow modes, so the
        /// step holds both sets whichever mode is chosen.
        /// </summary>
        protected override void AddStepTerminationScalars(IProcedure procedure)
        {
            ProcedureStep.AddStepTerminationScalars(procedure,
                ARScalarIds.ARProcedureOSP2DTerminationVariables, ARScalarIds.ARProcedureOSP2DTerminationVariable,
                ARScalarIds.ARProcedureOSP2DEquilibriumVariables, ARScalarIds.ARProcedureOSP2DEquilibriumVariable,
                Guid.Empty, Guid.Empty);

            ProcedureStep.AddStepTerminationScalars(procedure,
                ARScalarIds.ARProcedureOSPFlowTerminationVariables, ARScalarIds.ARProcedureOSPFlowTerminationVariable,
                ARScalarIds.ARProcedureOSPFlowEquilibriumVariables, ARScalarIds.ARProcedureOSPFlowEquilibriumVariable,
                Guid.Empty, Guid.Empty);
        }

        /// <summary>
        /// Replays changes on the 2D and flow termination and equilibrium lists through the
        /// handler, matching the two sets added in AddStepTerminationScalars.
        /// </summary>
        private void InitializeDerivedStepTerminationParameters(IProcedure procedure, OrthogonalStepScalarHandler handler)
        {
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSP2DTerminationVariables, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSP2DEquilibriumVariables, 0);

            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSPFlowTerminationVariables, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSPFlowEquilibriumVariables, 0);
        }
    }
}
