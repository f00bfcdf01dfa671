/*
 * Defines the limits for a peak-hold flow step: a single seconds-per-point limit set once in the
 * constructor. No scalars are monitored and updating does nothing, so the limit never changes.
 * Clone builds a fresh instance on the same step and hands it to the base CloneLimits.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    internal class FlowPeakHoldLimits : StepLimits
    {
        //---------------------------------------------------------------
        /// <summary>
        /// Construct the set of limits for seconds per point
        /// </summary>
        //---------------------------------------------------------------
        public FlowPeakHoldLimits(IProcedure step) : base(step)
        {
            AddLimits(ArLimitId.SecondsPerPoint, 4, new Double[] { 1, 1, 0.01, 0, 0 });
        }

        protected override List<Guid> ScalarsToMonitor
        {
            // A new empty list on each call, so this object watches no scalar for changes.
            get { return new List<Guid>(); }
        }

        /// <summary>
        /// Left empty because the one limit is fixed at construction and depends on no other
        /// parameter.
        /// </summary>
        protected override void UpdateLimits()
        {
        }

        public override Object Clone()
        {
            // instance has a reference to its parent step
            FlowPeakHoldLimits limits = new FlowPeakHoldLimits(Step);
            CloneLimits(limits);
            return limits;
        }
    }
}
