/*
 * Defines the limits for a full powder flowability procedure with conditioning, confined and
 * unconfined stages. Each stage has its own tip speed limit, worked out from that stage's scalars.
 * The helix angle, end gap, gap, steady velocity and repeat count are limited as well. The
 * constructor sets the fixed ranges and then calls the same two update methods that UpdateLimits
 * calls. GapMax is public so that PowderFlowConditioningLimits can use the same gap ceiling.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    internal sealed class PowderFlowabilityLimits : StepLimits
    {
        /// <summary>
        /// The scalars listed are the helix angle of each of the three stages plus the test gap.
        /// </summary>
        private static readonly List<Guid> Scalars = new List<Guid>
        {
            PowderFlowabilityStepGenerator.ConditioningParams[PowderFlowabilityStepGenerator.HelixAngleIndex],
            PowderFlowabilityStepGenerator.ConfinedParams[PowderFlowabilityStepGenerator.HelixAngleIndex],
            PowderFlowabilityStepGenerator.UnconfinedParams[PowderFlowabilityStepGenerator.HelixAngleIndex],
            ARScalarIds.ARProcedurePowderTestGap,
        };

        /// <summary>
        /// Each stage's tip speed limit is keyed by the scalar found at TipSpeedIndex in that
        /// stage's parameter array.
        /// </summary>
        private static readonly Guid TipSpeedConditingLimitId =
            PowderFlowabilityStepGenerator.ConditioningParams[PowderFlowabilityStepGenerator.TipSpeedIndex];
        private static readonly Guid TipSpeedUpLimitId = PowderFlowabilityStepGenerator.UnconfinedParams[PowderFlowabilityStepGenerator.TipSpeedIndex];
        private static readonly Guid TipSpeedDownLimitId = PowderFlowabilityStepGenerator.ConfinedParams[PowderFlowabilityStepGenerator.TipSpeedIndex];

        private static readonly Guid HelixAngleLimitId = RheologyVariableConstants.FlowCellPowderGeometryHelixAngle;
        private static readonly Guid EndGapLimitId = ARScalarIds.ARProcedurePowderTestEndGap;

        private static readonly Guid RepeatCntLimitId = ARScalarIds.ArProcedureFlowabilityStepRepeatCnt;

        public static readonly double GapMax = .150;
        private readonly double _axialSpeedMax;
        private readonly double _angularSpeedMax;

        public PowderFlowabilityLimits(IProcedure step, double axialSpeedMax, double angularSpeedMax) : base(step)
        {
            _axialSpeedMax = axialSpeedMax;
            _angularSpeedMax = angularSpeedMax;

            // The repeat count is bounded from 0 to 100.
            AddLimits(RepeatCntLimitId, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN|RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX,
                0, 100, 1, 0, 0);

            // The three tip speed limits start with both bounds at 0; the constructor then
            // immediately sets their HiError through UpdateTipSpeedLimits.
            AddLimits(TipSpeedConditingLimitId, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN | RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX,
                0, 0, 0, 0, 0);
            AddLimits(TipSpeedUpLimitId, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN | RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX,
                0, 0, 0, 0, 0);
            AddLimits(TipSpeedDownLimitId, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN | RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX,
                0, 0, 0, 0, 0);
            // The helix angle is held between 0 and π/2 radians.
            AddLimits(HelixAngleLimitId, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN | RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX,
                0, Math.PI / 2, 0, 0, 0);

            AddLimits(EndGapLimitId, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN | RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX | RangeBitMask.MEM_LIMITS_CLIP_VALUE,
                0, GapMax, 0, 0, 0);
            AddLimits(RheologyLimitID.Gap, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN | RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX | RangeBitMask.MEM_LIMITS_CLIP_VALUE,
                0, GapMax, 0, 0, 0);
            // The steady velocity is clipped at the angular speed maximum passed to the
            // constructor.
            AddLimits(RheologyLimitID.StdyVelocity, RangeBitMask.MEM_LIMITS_LOWERBOUND_MIN | RangeBitMask.MEM_LIMITS_UPPERBOUND_MAX | RangeBitMask.MEM_LIMITS_CLIP_VALUE,
                0, angularSpeedMax, 0, 0, 0);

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

            // The end gap's HiError follows the test gap, so an end gap larger than the test gap
            // is flagged.
            SetLimit(EndGapLimitId, LimitCheck.HiError, endGap);
        }

        private void UpdateTipSpeedLimits()
        {
            // Each stage is passed its own parameter array and limit id, so the three tip speed
            // limits are computed independently.
            UpdateTipSpeedLimits(PowderFlowabilityStepGenerator.ConditioningParams, TipSpeedConditingLimitId);
            UpdateTipSpeedLimits(PowderFlowabilityStepGenerator.UnconfinedParams, TipSpeedUpLimitId);
            UpdateTipSpeedLimits(PowderFlowabilityStepGenerator.ConfinedParams, TipSpeedDownLimitId);
        }

        private void UpdateTipSpeedLimits(Guid[] speedParams, Guid tipSpeedLimitId)
        {
            double helixAngle = ((SuperValue)Step.ScalarPool[speedParams[PowderFlowabilityStepGenerator.HelixAngleIndex]]).GetDouble();
            // The radius is not read directly; it is derived from the stage's angular speed, tip
            // speed and helix angle through GetRadius.
            double radius = PowderFlowabilityStepGenerator.GetRadius(
                ((SuperValue)Step.ScalarPool[speedParams[PowderFlowabilityStepGenerator.AngularSpeedIndex]]).GetDouble(),
                ((SuperValue)Step.ScalarPool[speedParams[PowderFlowabilityStepGenerator.TipSpeedIndex]]).GetDouble(),
                helixAngle);

            double axialTipSpeedLimit = PowderFlowabilityStepGenerator.AxialSpeedToTipSpeed(_axialSpeedMax, helixAngle);
            double angularTipSpeedLimit = PowderFlowabilityStepGenerator.AngularSpeedToTipSpeed(_angularSpeedMax, helixAngle,
                radius);

            // The lower of the axial-based and angular-based tip speeds becomes the stage's
            // HiError; for example, 0.3 and 0.25 give 0.25.
            SetLimit(tipSpeedLimitId, LimitCheck.HiError, Math.Min(angularTipSpeedLimit, axialTipSpeedLimit));
        }
        public override object Clone()
        {
            // The new instance is built from the same step and speed maxima, and then CloneLimits
            // copies this instance's current limit settings onto it.
            var clone = new PowderFlowabilityLimits(Step, _axialSpeedMax, _angularSpeedMax);
            CloneLimits(clone);

            return clone;
        }
    }
}
