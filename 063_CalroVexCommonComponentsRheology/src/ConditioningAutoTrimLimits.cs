/*
 * Keeps the auto-trim gap 2 setting of a conditioning step below gap 1 by setting a high-error
 * limit on gap 2 to the step's current gap 1 value. Gap 1 is the only scalar listed for
 * monitoring, and UpdateLimits reads it again to refresh the limit.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.RheologyGeneral
{
    public sealed class ConditioningAutoTrimLimits : StepLimits
    {
        private static readonly Guid RangeIdForProcedureAutoTrimGap1 = new Guid("B48F3C2A-F9B5-4B9A-BBF2-05024AE8A41E");

        private static readonly List<Guid> Scalars = new List<Guid>()
        {
            RheologyScalarIds.ProcedureAutoTrimGap1
        };
        
        protected override List<Guid> ScalarsToMonitor
        {
            get
            {
                return Scalars;
            }
        }

        private static readonly Guid RangeIdForProcedureAutoTrimGap2 = new Guid("0AFC5039-21FA-4855-B74C-03D90A3C5597");

        public ConditioningAutoTrimLimits(ResultsHandler.InstrumentGeneral.IProcedure step)
            : base(step)
        {
            // HiErr | SmallerThan: gap 2 must stay below the upper limit set from gap 1.
            AddLimits(RangeIdForProcedureAutoTrimGap2, 514u, new double[] { 0, 0, 0, 0, 0 });
            // The limit is registered with zero placeholders and gets its real value here; for
            // example, gap 1 at 0.5 makes 0.5 the high-error limit for gap 2.
            UpdateLimits();
        }

        protected override void UpdateLimits()
        {
            SetLimit(RangeIdForProcedureAutoTrimGap2, ResultsHandler.InstrumentGeneral.LimitCheck.HiError, GetTestingGapLessThanValue());
        }
        
        private double GetTestingGapLessThanValue()
        {
            return Step.ScalarPool[RheologyScalarIds.ProcedureAutoTrimGap1].GetDouble();
        }
    }
}
