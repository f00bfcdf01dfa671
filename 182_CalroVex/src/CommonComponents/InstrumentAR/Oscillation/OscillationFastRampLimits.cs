/*
 * Maintains the editable limits for an oscillation fast-ramp step: an overridden time, an
 * overridden temperature rate and a sampling-cycles limit. The constructor registers the three
 * limits and then derives current bounds from the step's frequency, sampling cycles, and start and
 * end temperatures. UpdateLimits repeats that derivation. The time bound and the temperature rate
 * are recalculated in the same pass, so the rate is computed from the time just set.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Scalar = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    internal class OscillationFastRampLimits : StepLimits
    {
        #region public member data

        /// <summary>
        /// Identifier of the time limit. Each update replaces its upper error bound with the
        /// maximum ramp time in seconds.
        /// </summary>
        public Guid OverriddenTime = ArLimitId.FastRampOverriddenTime;
        public Guid OverriddenTemperatureRate = ArLimitId.FastRampOverriddenTemperatureRate;

        #endregion

        #region private member data

        /// <summary>
        /// Floor for the derived temperature rate and the minimum given when the rate limit is
        /// registered. A long ramp over a small temperature change therefore yields no rate below
        /// 0.01.
        /// </summary>
        private const double MinTemperatureRate = 0.01;

        /// <summary>
        /// Scalars read by UpdateFastRampLimits, handed to the base class through ScalarsToMonitor.
        /// </summary>
        private static readonly List<Guid> Scalars = new List<Guid>
        {
            Scalar.ProcedureFrequency,
            ARScalarIds.ARProcedureSamplingCycles,
            RheologyScalarIds.ProcedureEndTemperature,
            Scalar.ProcedureTemperature,
        };

        #endregion

        #region constructors & initialization

        public OscillationFastRampLimits(IProcedure step)
            : base(step)
        {
            // initial values will be set first time UpdateFastRampLimits is called

            AddLimits(OverriddenTime,            (uint)LimitsRecord.LimitsFlags.SetMaximum, 0.1, 5000, 0.001, 5000, 0.001);
            AddLimits(OverriddenTemperatureRate, (uint)LimitsRecord.LimitsFlags.SetMaximum, 5, 600, MinTemperatureRate, 398, 123);

            // extra limits for oscillation, not used on other fast ramp steps
            AddLimits(ArLimitId.OscillationSamplingCycles, (uint)(LimitsRecord.ModifyFlags | LimitsRecord.LimitsFlags.Numeric), 0.1, 1000, 0, 1000, 0);

            // Replaces the registered upper bound on the time limit, and the rate limit when the
            // step has a temperature change, with values derived from the step's current scalars.
            UpdateFastRampLimits();
        }

        #endregion

        #region protected overrides

        protected override List<Guid> ScalarsToMonitor => Scalars;
        protected override void UpdateLimits()
        {
            UpdateFastRampLimits();
        }

        private void UpdateFastRampLimits()
        {
            // Without a step there are no scalars to read, so the limits keep their registered
            // values.
            if (Step != null)
            {
                using (Transaction.On(Step))
                {
                    // We will use a max of 20000 seconds, or 333.33 minutes
                    // Adjust sweep time if there's more than one data point taking place in a sweep cycle

                    double time = 20000;

                    //Fast ramp uses transient if the frequency's lower than 25, so in that case skip dividing sweep time by the number of sampling cycles
                    double frequency = ((Step as IHasScalars).ScalarPool[Scalar.ProcedureFrequency]).GetDouble();

                    // The time is shared among sampling cycles only above 25. For example,
                    // frequency 50 with 4 cycles gives 20000 / 4 = 5000 seconds, while frequency
                    // 10 keeps 20000 whatever the cycle count.
                    if (DoubleRange.ValueLessThanOrEqual(frequency, 25) == false)
                    {
                        double cycles = ((Step as IHasScalars).ScalarPool[ARScalarIds.ARProcedureSamplingCycles])
                            .GetDouble();

                        // A zero cycle count would divide by zero, so the full time is kept.
                        if (DoubleRange.IsValueZero(cycles) == false)
                        {
                            time /= cycles;
                        }
                    }

                    SetLimit(OverriddenTime, LimitCheck.HiError, time);

                    // Temperature limits, if persent

                    double tempDelta = Math.Abs(((Step as IHasScalars).ScalarPool[Scalar.ProcedureEndTemperature])
                        .GetDouble()
                        - ((Step as IHasScalars).ScalarPool[Scalar.ProcedureTemperature])
                        .GetDouble());

                    // When the start and end temperatures are equal there is no ramp, so the rate
                    // limit is left unchanged.
                    if (DoubleRange.IsValueZero(tempDelta) == false)
                    {
                        // Converts the time to minutes, so the rate is per minute. A change of 100
                        // over 5000 seconds (83.33 minutes) gives 1.2. A change of 1 over 20000
                        // seconds gives 0.003, which is raised to 0.01.
                        double tempMax = time / 60.0;
                        double tempRate = tempDelta / tempMax;
                        SetLimit(OverriddenTemperatureRate, LimitCheck.Default, Math.Max(tempRate, MinTemperatureRate));
                    }
                }
            }
        }

        public override object Clone()
        {
            // The new instance computes its own limits from the same step in its constructor, and
            // CloneLimits then copies this instance's limits onto it.
            OscillationFastRampLimits clone = new OscillationFastRampLimits(Step);

            this.CloneLimits(clone);

            return clone;
        }
        #endregion
    }
}
