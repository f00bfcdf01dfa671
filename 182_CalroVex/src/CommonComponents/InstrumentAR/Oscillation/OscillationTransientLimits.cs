/*
 * Adjusts the sampling-time and sampling-cycles limits of an oscillation step according to its
 * acquisition mode, on top of the correlation limits it inherits. In transient mode both limits
 * are marked ignored. In other modes they become read-only with tooltips and are capped at 1000
 * points per second. Both the constructor and UpdateLimits run this adjustment.
 */
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Scalar = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    internal class OscillationTransientLimits : OscillationCorrelationLimits
    {
        /// <summary>
        /// Ceiling on the acquisition rate. It bounds the sampling time directly and, multiplied by
        /// the lowest frequency, the sampling cycles.
        /// </summary>
        public const double MaxTransientPointsPerSecond = 1000.0;

        public OscillationTransientLimits(IProcedure step)
            : base(step)
        {
            UpdateTransientLimits();
        }

        protected override void UpdateLimits()
        {
            // The transient and the inherited limit updates run inside one transaction on this
            // object, with the transient adjustment first.
            using (Transaction.On(this))
            {
                UpdateTransientLimits();
                base.UpdateLimits();
            }
        }

        protected void UpdateTransientLimits()
        {
            if (Step != null)
            {
                using (Transaction.On(this))
                {
                    // The step is also held in a transaction while its acquisition mode is read
                    // and the limits are set.
                    using (Transaction.On(Step as ITransactionable))
                    {
                        int acqMode = (Step as IHasScalars).ScalarPool[Scalar.ProcedureOscAcqMode].GetInt();
                        double frequency = LowestFrequency;

                        // Transient acquisition does not use sampling time or cycles, so both
                        // limits are marked ignored rather than given bounds.
                        if (acqMode == (int)OscillationAcquisitionMode.Transient)
                        {
                            SetLimitFlags(ArLimitId.OscillationSamplingTime, LimitsRecord.LimitsFlags.Ignored);
                            SetLimitFlags(ArLimitId.OscillationSamplingCycles, LimitsRecord.LimitsFlags.Ignored);
                        }
                        else
                        {
                            SetLimitFlags(ArLimitId.OscillationSamplingTime, LimitsRecord.LimitsFlags.Readonly | LimitsRecord.LimitsFlags.ToolTip);
                            SetLimit(ArLimitId.OscillationSamplingTime, LimitCheck.HiError, MaxTransientPointsPerSecond);

                            SetLimitFlags(ArLimitId.OscillationSamplingCycles, LimitsRecord.LimitsFlags.Readonly | LimitsRecord.LimitsFlags.ToolTip);

                            // With a lowest frequency of 0.5 the cycles cap is 1000 * 0.5 = 500. A
                            // zero frequency would give a zero cap, so in that case the cycles
                            // limit keeps its previous bound.
                            if (DoubleRange.IsValueZero(frequency) == false)
                            {
                                SetLimit(ArLimitId.OscillationSamplingCycles, LimitCheck.HiError, MaxTransientPointsPerSecond * frequency);
                            }
                        }
                    }
                }
            }
        }

        public override object Clone()
        {
            // Construction recomputes the transient limits from the same step before CloneLimits
            // copies this instance's values across.
            OscillationTransientLimits clone = new OscillationTransientLimits(Step);

            this.CloneLimits(clone);

            return clone;
        }
    }
}
