/*
 * Couples a temperature ramp with a held axial force or stress. The scalar handler keeps the
 * constant-force and constant-stress scalars in step with each other, led by whichever one the
 * procedure controls. It switches the procedure back to force control when the instrument cannot
 * control axial stress. The step reads its settings from procedure scalars and registers them in
 * InitializeParameters. It hands sending the iso value and ending the step to an IsoForce helper
 * that only the two-argument constructor creates. CheckContents applies the same force fallback as
 * the handler.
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
    /// Scalar-change policy for the iso-force ramp; the actual recalculation of the related
    /// force/stress values is done by the wrapped ArProcedureScalarHandler through
    /// ForceValueChanged.
    /// </summary>
    internal class TemperatureRampIsoForceStepScalarHandler : StepScalarHandler
    {
        #region Contructor

        public TemperatureRampIsoForceStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        }

        protected TemperatureRampIsoForceStepScalarHandler()
        {
        }

        #endregion

        #region Policies
        /// <summary>
        /// A geometry change re-derives the force/stress pair from the controlled quantity, and may
        /// switch stress control back to force.
        /// </summary>
        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            UpdateControlledVariable(scalarBucket);
        }

        /// <summary>
        /// On creation the pair is always synced from the force value, whatever the controlled
        /// variable is, before the base policy runs.
        /// </summary>
        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            UpdateForceOrStressFrom(NormalForceIndex.Force, scalarBucket);
            base.ProcedureCreated(scalarBucket);
        }

        /// <summary>
        /// Casts the stored int straight to the enum, with no range check.
        /// </summary>
        private static IsoForceVariable GetControlledVariable(ScalarBucket scalarBucket)
        {
            var axialControllVariable = (IsoForceVariable)scalarBucket[RheologyScalarIds.ProcedureAxialControlledVariable].GetInt();
            return axialControllVariable;
        }

        /// <summary>
        /// Four outcomes: force with stress capability syncs from force; force without the
        /// capability does nothing; stress with the capability syncs from stress; stress without it
        /// switches the controlled variable to force.
        /// </summary>
        private void UpdateControlledVariable(ScalarBucket scalarBucket)
        {
            var controlledVariable = GetControlledVariable(scalarBucket);
            var controlsAxialStress = scalarBucket[ARScalarIds.ARProcedureCanControlAxialStress].GetBool();

            if (controlledVariable == IsoForceVariable.AxialForce && controlsAxialStress)
            {
                UpdateForceOrStressFrom(NormalForceIndex.Force, scalarBucket);
            }
            else if (controlledVariable == IsoForceVariable.AxialStress)
            {
                if (controlsAxialStress)
                {
                    UpdateForceOrStressFrom(NormalForceIndex.Stress, scalarBucket);
                }
                else
                {
                    // Only the controlled variable changes here; no force/stress recalculation
                    // follows in this call.
                    scalarBucket[RheologyScalarIds.ProcedureAxialControlledVariable].SetValue((int)IsoForceVariable.AxialForce);
                }
            }
        }

        /// <summary>
        /// The enum value indexes ConstantForceScalars, so the enum order must match that table; if
        /// the bucket lacks the scalar, nothing is recalculated.
        /// </summary>
        private void UpdateForceOrStressFrom(NormalForceIndex scalarIndex, ScalarBucket scalarBucket)
        {
            Guid scalarId = ArProcedureScalarHandler.ConstantForceScalars[(int)scalarIndex];
            if (scalarBucket.Contains(scalarId))
            {
                Handler.ForceValueChanged(scalarId, ArProcedureScalarHandler.ConstantForceScalars, scalarBucket);
            }
        }
        #endregion // Policies
    }

    internal class TemperatureRampIsoForceStep : TemperatureRampIsoBaseStep, IIsoForce
    {
        /// <summary>
        /// Set only by the two-argument constructor; SendIsoValue and PerformEndOfStep depend on a
        /// step built that way.
        /// </summary>
        private IsoForce IsoForceHandler { get; set; }

        public TensionOrCompression MotorDirection
        {
            get { return (TensionOrCompression)GetIntParameter(RheologyScalarIds.ProcedureMotorDirection); }
        }

        public IsoForceVariable ForceControlledVariable
        {
            get { return (IsoForceVariable)GetIntParameter(RheologyScalarIds.ProcedureAxialControlledVariable); }
        }

        public double AxialForce
        {
            get { return GetParameter(RheologyScalarIds.ProcedureConstantForce); }
        }

        public double AxialStress
        {
            get { return GetParameter(RheologyScalarIds.ProcedureConstantStress); }
        }

        public double MaxGapChangeUp
        { get { return GetParameter(RheologyScalarIds.ProcedureMaxGapChng); } }

        /// <summary>
        /// Reads the same scalar as MaxGapChangeUp, so one setting bounds the gap movement in both
        /// directions.
        /// </summary>
        public double MaxGapChangeDown
        { get { return GetParameter(RheologyScalarIds.ProcedureMaxGapChng); } }

        public double Tolerance => 0.1;
        #region Constructor
        public TemperatureRampIsoForceStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            IsoForceHandler = new IsoForce(this, instrumentToUse);
        }

        public TemperatureRampIsoForceStep()
        {
        }

        public TemperatureRampIsoForceStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        #endregion // Constructor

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
        /// Base parameters go in first, then the IsoForce scalars, the controlled-variable choice
        /// and the termination, equilibrium and repeat scalars, and last the unit fill-in that
        /// needs them all present.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            base.InitializeParameters(procedure, instrument);

            IsoForce.InitializeParameters(procedure, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureAxialControlledVariable);
            AddStepTerminationScalars(procedure, ARScalarIds.ARProcedureTempRampIsoStrainTerminationVariables, ARScalarIds.ARProcedureTempRampIsoStrainTerminationVariable,
                                      ARScalarIds.ARProcedureTempRampIsoStrainEquilibriumVariables, ARScalarIds.ARProcedureTempRampIsoStrainEquilibriumVariable,
                                      ARScalarIds.ARProcedureTempRampIsoStrainRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId);

            // Fills in the units
            TemperatureRampIsoForceStepScalarHandler handler = new TemperatureRampIsoForceStepScalarHandler(instrument.ProcedureScalarHandler);
            // Treats the constant force as just changed, so the stress value and units are derived
            // from it.
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureConstantForce, (int)NormalForceIndex.Force);
        }

        /// <summary>
        /// The fallback runs only when both the controlled-variable and capability scalars exist in
        /// the main bucket; a stress-controlled step on an instrument that cannot control stress is
        /// switched to force.
        /// </summary>
        internal override void CheckContents(IProcedure step, ArInstrument instrument, IGeometry geometry)
        {
            base.CheckContents(step, instrument, geometry);
            if(step.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureAxialControlledVariable) 
                && step.ScalarPool.MainBucket.Contains(ARScalarIds.ARProcedureCanControlAxialStress))
            {
                var control = (IsoForceVariable)step.ScalarPool[RheologyScalarIds.ProcedureAxialControlledVariable].GetInt();
                if(control == IsoForceVariable.AxialStress)
                {
                    var canControl = step.ScalarPool[ARScalarIds.ARProcedureCanControlAxialStress].GetBool();
                    if(!canControl)
                    {
                        step.ScalarPool[RheologyScalarIds.ProcedureAxialControlledVariable].SetValue((int)IsoForceVariable.AxialForce);
                    }
                }
            }
        }

        /// <summary>
        /// The helper's result, error or not, is passed to OnMotorCommandSent, and that call's
        /// result is what the step returns.
        /// </summary>
        protected override ActualCommsError SendIsoValue()
        {
            var sendCommsError = IsoForceHandler.SendIsoValue();
            return OnMotorCommandSent(sendCommsError);
        }

        /// <summary>
        /// Any controlled value other than AxialForce is checked as a stress, so the chosen
        /// scalar's value is range-checked against that same scalar.
        /// </summary>
        protected override string CheckControlledVariableParameters()
        {
            double testValue;
            Guid scalarId;

            if (ForceControlledVariable == IsoForceVariable.AxialForce)
            {
                testValue = AxialForce;
                scalarId = RheologyScalarIds.ProcedureConstantForce;
            }
            else
            {
                testValue = AxialStress;
                scalarId = RheologyScalarIds.ProcedureConstantStress;
            }

            return StepParameterChecker.GetFullErrorMessage(StepParameterChecker.CheckParameterValueInRange(testValue, scalarId, scalarId, this), this);
        }

        /// <summary>
        /// Delegates the end-of-step command to the IsoForce helper.
        /// </summary>
        protected override ActualCommsError PerformEndOfStep()
        {
            return IsoForceHandler.PerformEndOfStep();
        }

        #endregion // Overrides
    }
}
