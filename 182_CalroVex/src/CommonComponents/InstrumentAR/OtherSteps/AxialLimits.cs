/*
 * Builds the time limits for an axial gap move. The HiError time limit is the instrument's maximum
 * travel distance divided by the procedure's gap speed, and it is recomputed from the current
 * speed each time UpdateLimits runs. HR_V1 to HR_V3 instruments use a distance of 0.033 mm, and
 * every other instrument type uses 0.05 mm. The constructor and Clone both compute the limit from
 * the step's current gap speed.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>
    /// Time Limits for Axial steps.
    /// </summary>
    internal class AxialLimits : StepLimits
    {
        const double _maxDistanceHR = 0.033;   // mm
        const double _maxDistanceDHR = 0.05;   // mm

        readonly double MaxDistance;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="step"></param>
        public AxialLimits(IProcedure step)
            : base(step)
        {
            AddLimits(GeneralLimitID.Time, 6, new double[] { 60.0, 1000.0, 0.0, 1000.0, 0.0 });

            switch (step.InstrumentType)
            {
                case InstrumentType.HR_V1: 
                case InstrumentType.HR_V2: 
                case InstrumentType.HR_V3:
                    MaxDistance = _maxDistanceHR;
                    break;

                default:
                    MaxDistance = _maxDistanceDHR;
                    break;
            }

            // Replaces the time HiError limit with the distance-based value, but only when a
            // non-zero gap speed is set.
            UpdateAxialLimits();
        }

        protected override List<Guid> ScalarsToMonitor
        {
            get { return Scalars; }
        }

        protected override void UpdateLimits()
        {
            UpdateAxialLimits();
        }

        /// <summary>
        /// The speed and/or distance have changed.
        /// Update the axial limits.
        /// </summary>
        private void UpdateAxialLimits()
        {
            if (Step != null)
            {

                using (Transaction.On(Step))
                {
                    double speed = Step.ScalarPool[ARScalarIds.ARProcedureGapSpeed].GetDouble();
                    if (!speed.IsZeroish())
                    {
                        // For example, an HR instrument at a gap speed of 0.0011 gives 0.033 /
                        // 0.0011 = 30 as the time limit. A zero-ish speed skips this step, which
                        // leaves the previous limit in place and avoids dividing by zero.
                        double time = MaxDistance / speed;
                        SetLimit(GeneralLimitID.Time, LimitCheck.HiError, time);
                    }
                }
            }
        }

        public override object Clone()
        {
            // The new instance recomputes its limits from the same step, and then CloneLimits
            // copies this instance's limits onto it.
            AxialLimits clone = new AxialLimits(Step);
            CloneLimits(clone);
            return clone;
        }

        private static readonly List<Guid> Scalars = new List<Guid>
        {
            ARScalarIds.ARProcedureGapSpeed,
        };
    }
}
