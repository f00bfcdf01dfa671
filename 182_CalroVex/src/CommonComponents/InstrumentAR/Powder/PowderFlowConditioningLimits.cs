/*
 * Defines the limits for a single powder flow conditioning step. The conditioning tip speed is
 * capped by whichever is lower: the tip speed the axial motor can reach or the tip speed the
 * angular motor can reach. Both are computed from the geometry's helix angle and diameter. The end
 * gap may not exceed the procedure's test gap, and the end gap and gap are both clipped to the
 * shared GapMax. The constructor and UpdateLimits both run the same two update methods.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System;
using System.Collections.Generic;
using CalroVex.InstrumentARComms;
// ReSharper disable AssignNullToNotNullAttribute

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    internal sealed class PowderFlowConditioningLimits : StepLimits
    {
        private static readonly List<Guid> Scalars = new List<Guid>
        {
            ARScalarIds.ARProcedurePowderTestGap, RheologyScalarIds.FlowCellPowderGeometryHelixAngle,
            RheologyScalarIds.Diameter,
        };

        private static readonly Guid TipSpeedConditingLimitId = ARScalarIds.ARProcedurePowderTestTipSpeedConditioning;
        private static readonly Guid EndGapLimitId = ARScalarIds.ARProcedurePowderTestEndGap;

        private readonly double _axialSpeedMax;
        private readonly double _angularSpeedMax;

        public PowderFlowConditioningLimits(IProcedure step, double axialSpeedMax, double angularSpeedMax) : base(step)
        {
            _axialSpeedMax = axialSpeedMax;
            _angularSpeedMax = angularSpeedMax;

            // The range starts at 0 to double.MaxValue without clipping; the real ceiling comes
            // from the HiError set in UpdateTipSpeedLimits.
            AddLimits(TipSpeedConditingLimitId, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN | RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX,
                0, double.MaxValue, 0, 0, 0);

            // GapMax is taken from PowderFlowabilityLimits, so both limit classes share the same
            // gap ceiling.
            AddLimits(EndGapLimitId, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN | RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX | RangeBitMask.MEM_LIMITS_CLIP_VALUE,
                0, PowderFlowabilityLimits.GapMax, 0, 0, 0);

            AddLimits(RheologyLimitID.Gap, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN | RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX | RangeBitMask.MEM_LIMITS_CLIP_VALUE,
                0, PowderFlowabilityLimits.GapMax, 0, 0, 0);

            UpdateTipSpeedLimits();
            UpdateEndGapLimits();
        }

        protected override List<Guid> ScalarsToMonitor => Scalars;

        protected override void UpdateLimits()
        {
            UpdateTipSpeedLimits();
            UpdateEndGapLimits();
        }

        private void UpdateEndGapLimits()
        {
            double endGap = ((SuperValue)Step.ScalarPool[ARScalarIds.ARProcedurePowderTestGap]).GetDouble();

            // Setting HiError to the test gap means the end gap is flagged if it is larger than
            // the gap used for the test.
            SetLimit(EndGapLimitId, LimitCheck.HiError, endGap);
        }

        private void UpdateTipSpeedLimits()
        {
            double helixAngle = ((SuperValue)Step.ScalarPool[RheologyScalarIds.FlowCellPowderGeometryHelixAngle]).GetDouble();
            // The radius is half the geometry diameter; for example, a diameter of 0.025 gives
            // 0.0125.
            double radius = ((SuperValue)Step.ScalarPool[RheologyScalarIds.Diameter]).GetDouble() / 2;

            double axialTipSpeedLimit = PowderFlowabilityStepGenerator.AxialSpeedToTipSpeed(_axialSpeedMax, helixAngle);
            double angularTipSpeedLimit = PowderFlowabilityStepGenerator.AngularSpeedToTipSpeed(_angularSpeedMax, helixAngle,
                radius);

            // The lower limit wins; for example, an axial-based limit of 0.2 and an angular-based
            // limit of 0.15 give a HiError of 0.15.
            SetLimit(TipSpeedConditingLimitId, LimitCheck.HiError, Math.Min(angularTipSpeedLimit, axialTipSpeedLimit));
        }

        public override object Clone()
        {
            // The constructor recomputes the limits from the step, and then CloneLimits copies
            // this instance's limit settings over them.
            var clone = new PowderFlowConditioningLimits(Step, _axialSpeedMax, _angularSpeedMax);
            CloneLimits(clone);
            return clone;
        }
    }
}
