/*
 * Defines the limits for the powder consolidation stress scalar. The value is clipped to the range
 * 0 to the axial force maximum. UpdateLimits sets its high-error limit to that maximum times the
 * procedure's normal force factor, which is the only scalar listed in ScalarsToMonitor.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    internal class PowderConsolidationLimits : StepLimits
    {
        private static readonly List<Guid> Scalars = new List<Guid>
        {
            RheologyScalarIds.NormalForceFactor
        };

        private static readonly Guid StressLimitId = ARScalarIds.ARProcedurePowderConsolidationStress;

        private readonly double _axialForceMax;

        public PowderConsolidationLimits(IProcedure step, double axialForceMax) : base(step)
        {
            _axialForceMax = axialForceMax;
            // The range is fixed when the object is built; only the HiError limit changes later,
            // through UpdateLimits.
            AddLimits(StressLimitId, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN|RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX|RangeBitMask.MEM_LIMITS_CLIP_VALUE,
                0, _axialForceMax, 0, 0, 0);

            UpdateLimits();
        }

        protected override void UpdateLimits()
        {
            double factor = ((SuperValue)Step.ScalarPool[RheologyScalarIds.NormalForceFactor]).GetDouble();
            // For example, an axial force maximum of 50 and a factor of 2 give a HiError limit of
            // 100.
            SetLimit(StressLimitId, LimitCheck.HiError, _axialForceMax * factor);
        }

        protected override List<Guid> ScalarsToMonitor => Scalars;

        public override object Clone()
        {
            // The new instance recomputes its limits from the same step, and then CloneLimits
            // copies this instance's limit settings onto it.
            var clone = new PowderConsolidationLimits(Step, _axialForceMax);
            CloneLimits(clone);
            return clone;
        }

    }
}
