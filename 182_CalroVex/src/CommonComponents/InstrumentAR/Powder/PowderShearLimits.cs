/*
 * Sets the limits for one powder shear sub-procedure. Three limits are registered: preshear stress
 * and shear stress, each bounded by the maximum axial force, and angular speed, bounded by the
 * maximum angular speed. UpdateLimits then replaces two of them with high-error values read from
 * the step's scalar pool. The two scalars it reads are the ones returned by ScalarsToMonitor.
 * Clone rebuilds the object from the same step and maxima.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitCheck;
using IProcedure = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    sealed class PowderShearLimits: StepLimits
    {
        private static readonly List<Guid> Scalars = new List<Guid>
        {
            ARScalarIds.ArProcedurePowderPreShearStress, RheologyScalarIds.NormalForceFactor
        };
        
        private static readonly Guid PreshearStressLimitId = ARScalarIds.ArProcedurePowderPreShearStress;
        private static readonly Guid ShearStressLimitId = ARScalarIds.ArProcedurePowderShearNormalStressList;
        private static readonly Guid AngularSpeedLimitId = RheologyLimitID.StdyVelocity;

        private readonly double _axialForceMax;
        private readonly double _angularSpeedMax;

        public PowderShearLimits(IProcedure step, double axialForceMax, double angularSpeedMax)
            : base(step)
        {
            _axialForceMax = axialForceMax;
            _angularSpeedMax = angularSpeedMax;

            // In each five-value array the maximum sits in the second entry and the other entries
            // are zero. The constructor calls UpdateLimits straight away, so the scalar-based
            // values are in place before the object is first used.
            AddLimits(PreshearStressLimitId, 134u, new[] { 0, _axialForceMax, 0, 0, 0 });
            AddLimits(ShearStressLimitId, 646u, new[] { 0, _axialForceMax, 0, 0, 0 });
            AddLimits(AngularSpeedLimitId, 134u, new[] { 0, _angularSpeedMax, 0, 0, 0 });

            UpdateLimits();
        }

        protected override void UpdateLimits()
        {
            var normalForceFactor = Step.ScalarPool[RheologyScalarIds.NormalForceFactor].GetDouble();
            // The preshear limit scales the force maximum by the geometry factor, for example 20 ×
            // 500 gives 10000. The shear limit equals the current preshear stress, so no shear
            // normal stress may exceed it.
            SetLimit(PreshearStressLimitId, LimitCheck.HiError, _axialForceMax * normalForceFactor);

            var shearNormalStress = Step.ScalarPool[ARScalarIds.ArProcedurePowderPreShearStress].GetDouble();
            SetLimit(ShearStressLimitId, LimitCheck.HiError, shearNormalStress);
        }

        protected override List<Guid> ScalarsToMonitor => Scalars;

        public override object Clone()
        {
            // The new instance reruns the constructor setup from the same step and maxima before
            // CloneLimits is applied to it.
            var limits = new PowderShearLimits(Step, _axialForceMax, _angularSpeedMax);
            CloneLimits(limits);
            return limits;
        }
    }
}
