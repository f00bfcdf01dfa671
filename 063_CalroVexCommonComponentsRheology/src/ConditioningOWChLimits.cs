/*
 * Sets limits for a conditioning step. The samples-per-second setting gets a low-error limit of
 * twice the larger of the step's start and end frequencies. The waiting time G3 gets fixed default
 * and warning values. Only the two frequency scalars are listed for monitoring, and UpdateLimits
 * recomputes only the sampling-rate limit, so the waiting-time values stay as registered in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    public sealed class ConditioningOWChLimits : StepLimits
    {
        private static readonly Guid RangeIdForProcedureSamplesPerSecond = new Guid("C3DBCDAF-BDC3-42C1-B1B9-638E8E3B8AA6");
        private static readonly Guid RangeIdForProcedureWaitingTimeG3 = new Guid("F3A89162-5C0E-43D7-B8A1-9F2E4D6C8B0A");
        /// <summary>
        /// Five values in the order given at the AddLimits call below: default 0.1, 0 for both
        /// error limits, high warning 0.5 and low warning 0.002.
        /// </summary>
        private static readonly double[] ProcedureWaitingTimeG3Limits = new double[] { 0.1, 0, 0, 0.5, 0.002 };

        public ConditioningOWChLimits(ResultsHandler.InstrumentGeneral.IProcedure step)
            : base(step)
        {
            // LoErr: the sampling rate may not fall below the lower limit set from the frequencies.
            AddLimits(RangeIdForProcedureSamplesPerSecond, 4u, new double[] { 0, 0, 0, 0, 0 });
            // DefValue | HiWarn | LoWarn, in the order default, HiError, LoError, HiWarn, LoWarn.
            AddLimits(RangeIdForProcedureWaitingTimeG3, 25u, ProcedureWaitingTimeG3Limits);
            // Replaces the zero placeholder on the sampling rate with its computed value as soon
            // as the step's limits are built.
            UpdateLimits();
        }

        private static readonly List<Guid> Scalars = new List<Guid>()
        {
            RheologyScalarIds.ProcedureFrequency, RheologyScalarIds.ProcedureEndFrequency
        };
        
        protected override List<Guid> ScalarsToMonitor
        {
            get
            {
                return Scalars;
            }
        }

        protected override void UpdateLimits()
        {
            SetLimit(RangeIdForProcedureSamplesPerSecond, ResultsHandler.InstrumentGeneral.LimitCheck.LoError, GetSamplesPerSecondDoubleMaxFrequency());
        }

        /// <summary>
        /// The sampling rate should be greater or equal to twice the maximum frequency.
        /// </summary>
        private double GetSamplesPerSecondDoubleMaxFrequency()
        {
            var startFrequency = Step.ScalarPool[RheologyScalarIds.ProcedureFrequency].GetDouble();
            var endFrequency = Step.ScalarPool[RheologyScalarIds.ProcedureEndFrequency].GetDouble();

            double maxFrequency;
            // With a start of 10 and an end of 50 the limit is 2 * 50 = 100; when the two are
            // equal the end frequency is used, which gives the same result.
            if (startFrequency > endFrequency)
            {
                maxFrequency = startFrequency;
            }
            else
            {
                maxFrequency = endFrequency;
            }

            return 2.0*maxFrequency;
            
        }
    }
}
