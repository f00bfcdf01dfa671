/*
 * Holds a temperature ramp while keeping the sample at a set axial gap change, given either
 * directly as a displacement or as a strain of the current gap. The IsoStrain helper reads the
 * live gap, turns the strain definition into a gap change and sends the new gap target. At the end
 * of the step it sends a gap abort. The step exposes its scalars through IIsoStrain and passes
 * itself to the helper as both the strain definition and the running step. The parameter check
 * also reads the live gap, so it range-checks the actual gap change that would be sent.
 */
using System;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>
    /// Works against an IIsoStrain definition and the ProcedureStep that runs it; the instrument is
    /// taken from the step at construction.
    /// </summary>
    internal class IsoStrain
    {
        #region Constructor
        private ArInstrument Instrument { get; set; }

        private IIsoStrain StrainDefinition { get; set; }
        private ProcedureStep Step { get; set; }

        public IsoStrain(IIsoStrain strainDefinition, ProcedureStep step)
        {
            StrainDefinition = strainDefinition;
            Step = step;
            Instrument = step.Instrument;
        }
        #endregion // Constructor

        #region Public Data Members
        /// <summary>
        /// Adds the tension/compression choice plus the three linked displacement scalars to the
        /// procedure.
        /// </summary>
        public static void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureAutoTensionStateType);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureAxialStrain);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureAxialStrainPercent);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedureAxialDisplacement);
        }

        /// <summary>
        /// With gap 1000 and strain 0.02 the change is 20; compression negates it, giving a target
        /// of 980, while tension gives 1020. Nothing is sent when the gap read fails or yields no
        /// change.
        /// </summary>
        public ActualCommsError SendIsoValue()
        {
            double gapChange;
            double gap;
            var getError = GetGapChangeValue(out gapChange, out gap);
            if (Step.CheckContinue(getError) && !double.IsNaN(gapChange))
            {
                if (StrainDefinition.AutoTensionStateType == TensionOrCompression.Compression)
                {
                    gapChange = -gapChange;
                }
                var command = new SendGapParameters(gap + gapChange);
                // The command waits only when the target is a number.
                command.WaitForGap = !double.IsNaN(gap + gapChange);
                Instrument.GapControlBackground.SendGapAndWait(ref command);
                // The send's failure reason replaces the earlier read result as the returned
                // error.
                getError = command.FailReason;
                if (Step.CheckContinue(getError))
                {
                    // call the handler indicating that we sucessfully sent the gap change command
                    getError = Step.OnMotorCommandSent(getError);
                }
            }
            return getError;
        }

        /// <summary>
        /// Both outputs stay NaN on a failed read or an invalid gap. An invalid gap still returns
        /// the read's error, which may be no error, so callers must also test gapChange for NaN.
        /// </summary>
        public ActualCommsError GetGapChangeValue(out double gapChange, out double gap)
        {
            gapChange = double.NaN;
            gap = double.NaN;
            CommsReply<GapValue> gapValue = Instrument.GapControlBackground.ReadGap();
            var commsError = gapValue.CommsError;
            if (Step.CheckContinue(commsError))
            {
                if (gapValue.Value.IsGapValid)
                {
                    gap = gapValue.Value.InstrumentGap;
                    if (StrainDefinition.StrainControlledVariable == IsoStrainVariable.AxialDisplacement)
                    {
                        // A displacement is used as is, without scaling by the gap.
                        gapChange = StrainDefinition.AxialDisplacement;
                    }
                    else
                    {
                        double strain = StrainDefinition.StrainControlledVariable == IsoStrainVariable.AxialStrain ?
                            StrainDefinition.AxialStrain :
                            ArInstrumentConversion.PercentStrainToStrain(StrainDefinition.AxialStrainPercent);
                        // Strain is a fraction of the present gap, e.g. gap 2000 and strain 0.05
                        // give 100.
                        gapChange = gap * strain;
                    }
                }
            }

            return commsError;
        }

        public ActualCommsError PerformEndOfStep()
        {
            // Stops any gap movement still in progress when the step ends.
            ActualCommsError abortError = Instrument.SendCommsRequest("GAPABORT");
            return abortError;
        }

        #endregion // Public Data Members
    }

    internal class TemperatureRampIsoStrainStep : TemperatureRampIsoBaseStep, IIsoStrain
    {
        /// <summary>
        /// Created only by the two-argument constructor; the other constructors leave it unset.
        /// </summary>
        private IsoStrain IsoStrainHandler { get; set; }

        public TensionOrCompression AutoTensionStateType => (TensionOrCompression)GetIntParameter(RheologyScalarIds.ProcedureAutoTensionStateType);
        public IsoStrainVariable StrainControlledVariable => (IsoStrainVariable)GetIntParameter(ARScalarIds.ArProcedureStrainControlledVariable);

        public double AxialDisplacement
        {
            get { return GetParameter(ARScalarIds.ArProcedureAxialDisplacement); }
        }

        public double AxialStrain
        {
            get { return GetParameter(RheologyScalarIds.ProcedureAxialStrain); }
        }

        public double AxialStrainPercent
        {
            get { return GetParameter(RheologyScalarIds.ProcedureAxialStrainPercent); }
        }

        public double TemperatureRampRate => TemperatureRamp.RampRate;

        public double RampDuration => TemperatureRamp.GetRampDurationNoSoakTime();

        #region Constructors
        public TemperatureRampIsoStrainStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // The step acts as both the strain definition and the step running the helper.
            IsoStrainHandler = new IsoStrain(this, this);
        }

        public TemperatureRampIsoStrainStep()
        {
        }

        public TemperatureRampIsoStrainStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }
        #endregion // Contructors

        #region Overrides

        public override int RampType
        {
            get { return (int)ProcedureType.TemperatureRampIsoStrain; }
        }

        public override Guid StepTerminationBoundsCheckVariableId
        {
            get
            {
                return GetGuidParameter(ARScalarIds.ARProcedureTempRampIsoStrainTerminationVariable);
            }
        }

        public override Guid StepTerminationEquilibriumVariableId
        {
            get
            {
                return GetGuidParameter(ARScalarIds.ARProcedureTempRampIsoStrainEquilibriumVariable);
            }
        }

        /// <summary>
        /// The unit fill-in comes last, after every scalar it touches has been added.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            base.InitializeParameters(procedure, instrument);

            IsoStrain.InitializeParameters(procedure, instrument);
            AddScalar(procedure, ARScalarIds.ArProcedureStrainControlledVariable);

            AddStepTerminationScalars(procedure, ARScalarIds.ARProcedureTempRampIsoStrainTerminationVariables, ARScalarIds.ARProcedureTempRampIsoStrainTerminationVariable,
                                      ARScalarIds.ARProcedureTempRampIsoStrainEquilibriumVariables, ARScalarIds.ARProcedureTempRampIsoStrainEquilibriumVariable,
                                      ARScalarIds.ARProcedureTempRampIsoStrainRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId);

            // Fills in the units
            TemperatureRampIsoStepScalarHandler handler = new TemperatureRampIsoStepScalarHandler(instrument.ProcedureScalarHandler);
            // Treats the displacement as just changed, so strain, percent strain and units follow
            // from it.
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ArProcedureAxialDisplacement, (int)DisplacementIndex.Displacement);
        }

        /// <summary>
        /// OnMotorCommandSent is already called inside the helper after a successful send, so the
        /// result is returned unchanged.
        /// </summary>
        protected override ActualCommsError SendIsoValue()
        {
            var actualCommsError = IsoStrainHandler.SendIsoValue();
            return actualCommsError;
        }

        /// <summary>
        /// The gap change is always range-checked as an axial displacement; the controlled scalar's
        /// id is passed alongside it.
        /// </summary>
        protected override string CheckControlledVariableParameters()
        {
            double gapChange, gap;
            if (IsoStrainHandler.GetGapChangeValue(out gapChange, out gap).IsNoError && !double.IsNaN(gapChange))
            {
                Guid scalarId;
                if (StrainControlledVariable == IsoStrainVariable.AxialDisplacement)
                {
                    scalarId = ARScalarIds.ArProcedureAxialDisplacement;
                }
                else if (StrainControlledVariable == IsoStrainVariable.AxialStrain)
                {
                    scalarId = RheologyScalarIds.ProcedureAxialStrain;
                }
                else
                {
                    scalarId = RheologyScalarIds.ProcedureAxialStrainPercent;
                }
                return StepParameterChecker.GetFullErrorMessage(StepParameterChecker.CheckParameterValueInRange(gapChange, ARScalarIds.ArProcedureAxialDisplacement, scalarId, this), this);
            }
            // No message is produced when the gap cannot be read or yields no gap change.
            return string.Empty;
        }


        /// <summary>
        /// Delegates the gap abort to the helper.
        /// </summary>
        protected override ActualCommsError PerformEndOfStep()
        {
            return IsoStrainHandler.PerformEndOfStep();
        }

        #endregion
    }
}
