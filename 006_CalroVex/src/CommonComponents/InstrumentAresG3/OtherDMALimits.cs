/*
 * Three StepLimits subclasses that keep limit values for a procedure step. The two Hioki classes
 * register a DetaVoltRange limit, then set its high and low error values from a DE frequency, but
 * only while the step's meter scalar selects Hioki: OtherDetaHiokiLimits takes the largest of a
 * start/end pair or of a discrete list, and ConditioningDetaHiokiLimits reads a single frequency.
 * Each constructor registers its limits before calling UpdateLimits, and Clone builds a fresh
 * instance before copying the limits over. OscillationFastRampLimits instead rebinds two
 * sampling-rate scalars to its own range ids and adds fixed limits that never change afterwards.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// =====================================================================
    /// <summary>Limits for DETA Hioki</summary>
    /// =====================================================================
    public sealed class OtherDetaHiokiLimits : StepLimits
    {
        /// <summary>
        /// Used as the LoError value whenever the meter is Hioki, whatever the frequency.
        /// </summary>
        private const double HiokiMinVoltage = 0.01;

        private const double HiokiMaxVoltageAtLowFrequency = 5;

        private const double HiokiMaxVoltageAtHighFrequency = 1;

        /// <summary>
        /// Compared with a strict greater-than, so a frequency of exactly 1000000 still gets the
        /// low-frequency maximum of 5, while 1000001 gets 1.
        /// </summary>
        private const double HiokiFrequencyGreaterThan = 1000000;     //1000 kHz

        /// <summary>
        /// Frequency type value of a discrete ramp
        /// </summary>
        private const int FrequencyRampTypeDiscrete = 2;    //Step.Scalars[GlobalStepScalarId.RampType].Int == OscillationRampType.Discrete
        
        /// <summary>
        /// Define the static List of scalarIds this class monitors
        /// </summary>
        private static readonly List<Guid>
	        DetaHiokiScalars = new List<Guid>
	        {
                RheologyScalarIds.ProcedureDEFreq,
                RheologyScalarIds.ProcedureEndDEFreq, 
                RheologyScalarIds.ProcedureDiscreteDEFreq,
                RheologyScalarIds.ProcedureFrequencyTypeSelect,
                RheologyScalarIds.ProcedureDETAMeter
            };

        /// =================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="step">The step these limits apply to</param>
        /// =================================================================
        public OtherDetaHiokiLimits(IProcedure step)
            : base(step)
        {
            // Registers the DetaVoltRange limit with all-zero values first; UpdateLimits then
            // overwrites only the HiError and LoError entries, and only for a Hioki meter, so for
            // other meters these initial values stay.
            AddLimits(RheologyLimitID.DetaVoltRange, 6, new double[] {0, 0, 0, 0, 0});
            UpdateLimits();         //Initialize
        }

        /// =================================================================
        /// <summary>Gets the list of scalarIds to monitor</summary>
        /// =================================================================
        protected override List<Guid> ScalarsToMonitor
        {
            // The same static list instance is returned for every object of this class.
            get { return DetaHiokiScalars; }
        }

        /// =================================================================
        /// <summary>Called when a scalar in the step changes</summary>
        /// =================================================================
        protected override void UpdateLimits()
        {
            ScalarBucket scalars = Step.ScalarPool.MainBucket;

            // For a non-Hioki meter the method returns without touching the limits, so any values
            // set while the meter was Hioki remain in place.
            if (scalars[RheologyScalarIds.ProcedureDETAMeter].GetInt() != (int)MeterType.Hioki)
            {
                return;   //Need to exit     
            }

            //Need to find the Max Voltage for Discrete Continuos
            double freq = GetMaxDeFrequency(scalars);
            // Example: a discrete list of 100, 2000000 and 50 gives a maximum of 2000000, which is
            // above the threshold, so the upper limit is 1; a continuous ramp from 10 to 1000
            // gives 1000 and an upper limit of 5.
            double voltage = freq > HiokiFrequencyGreaterThan ? HiokiMaxVoltageAtHighFrequency : HiokiMaxVoltageAtLowFrequency;

            // The frequency-dependent value becomes the upper error bound and the fixed minimum
            // the lower one.
            SetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.HiError, voltage);            
            SetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.LoError, HiokiMinVoltage);
        }

        /// <summary>
        /// Gets the max de amplitude freq.
        /// </summary>
        /// <param name="scalars">The scalars.</param>
        /// <returns></returns>
        private static double GetMaxDeFrequency(ScalarBucket scalars)
        {
            // A discrete ramp takes the maximum over the whole frequency list; any other type is
            // handled as continuous, using the larger of the start and end frequencies.
            if (scalars[RheologyScalarIds.ProcedureFrequencyTypeSelect].GetInt() == FrequencyRampTypeDiscrete)
            {
                Scalar freq = scalars[RheologyScalarIds.ProcedureDiscreteDEFreq];
                double maxValue = 0;

                // Walks the list from the last index down to 0. Because maxValue starts at 0, an
                // empty list or one holding only negative values returns 0, which falls under the
                // low-frequency limit.
                int i = freq.Count;
                while (--i >= 0)
                {
                    maxValue = Math.Max(maxValue, freq.GetDouble(i));
                }

                return maxValue;
            }
            
            //Continuous
            return Math.Max(scalars[RheologyScalarIds.ProcedureDEFreq].GetDouble(),
                scalars[RheologyScalarIds.ProcedureEndDEFreq].GetDouble());
        }

        /// =================================================================
        /// <summary>Overridden standard method cloning this object</summary>
        /// =================================================================
        public override object Clone()
        {
            // The new instance's constructor already runs UpdateLimits against the same step's
            // current scalars; CloneLimits then copies this object's limit values into it.
            OtherDetaHiokiLimits result = new OtherDetaHiokiLimits(Step);
            CloneLimits(result);
            return result;
        }
    }

    /// =====================================================================
    /// <summary>Limits for DETA Hioki</summary>
    /// =====================================================================
    public sealed class ConditioningDetaHiokiLimits : StepLimits
    {
        private const double HiokiMinVoltage = 0.01;

        private const double HiokiMaxVoltageAtLowFrequency = 5;

        private const double HiokiMaxVoltageAtHighFrequency = 1;

        private const double HiokiFrequencyGreaterThan = 1000000;     //1000 kHz

        /// <summary>
        /// Define the static List of scalarIds this class monitors
        /// </summary>
        private static readonly List<Guid>
	        ConditioningDetaHiokiScalars = new List<Guid>
	        {
                RheologyScalarIds.ProcedureDETAFrequency,
                RheologyScalarIds.ProcedureDETAMeter
            };

        /// =================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="step">The step these limits apply to</param>
        /// =================================================================
        public ConditioningDetaHiokiLimits(IProcedure step)
            : base(step)
        {
            AddLimits(RheologyLimitID.DetaVoltRange, 6, new double[] {0, 0, 0, 0, 0});
            UpdateLimits();         //Initialize
        }

        /// =================================================================
        /// <summary>Gets the list of scalarIds to monitor</summary>
        /// =================================================================
        protected override List<Guid> ScalarsToMonitor
        {
            get { return ConditioningDetaHiokiScalars; }
        }

        /// =================================================================
        /// <summary>Called when a scalar in the step changes</summary>
        /// =================================================================
        protected override void UpdateLimits()
        {
            ScalarBucket scalars = Step.ScalarPool.MainBucket;

            // A step with no meter scalar is handled like a non-Hioki meter: the limits are left
            // unchanged.
            if (!scalars.Contains(RheologyScalarIds.ProcedureDETAMeter) ||
                scalars[RheologyScalarIds.ProcedureDETAMeter].GetInt() != (int)MeterType.Hioki)
            {
                return;   //Need to exit     
            }

            // Without a frequency scalar there is nothing to derive the voltage from, so the
            // limits stay as they were.
            if (!scalars.Contains(RheologyScalarIds.ProcedureDETAFrequency))
            {
                return;
            }

            // A single frequency value, checked against the same strict threshold: 2000000 gives
            // 1, and 500000 gives 5.
            double freq = scalars[RheologyScalarIds.ProcedureDETAFrequency].GetDouble();
            double voltage = freq > HiokiFrequencyGreaterThan ? HiokiMaxVoltageAtHighFrequency : HiokiMaxVoltageAtLowFrequency;

            SetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.HiError, voltage);
            SetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.LoError, HiokiMinVoltage);
        }
        
        /// =================================================================
        /// <summary>Overridden standard method cloning this object</summary>
        /// =================================================================
        public override object Clone()
        {
            ConditioningDetaHiokiLimits result = new ConditioningDetaHiokiLimits(Step);
            CloneLimits(result);
            return result;
        }
    }

    /// =====================================================================
    /// <summary>
    /// Limits for Master Oscillation step only
    /// </summary>
    /// =====================================================================
    public sealed class OscillationFastRampLimits : StepLimits
    {
        /// <summary>
        /// Each Guid serves both as a scalar's range id and as the id under which the matching
        /// limit is added.
        /// </summary>
        private static readonly Guid RangeIdSecPerPt = new Guid("684896D8-AE0E-4012-A540-C23755613EC5");
        private static readonly Guid RangeIdPtPerSec = new Guid("74C7FA74-37C9-4499-8F31-8240601808EE");
        private static readonly double[] PositiveOnlyLimits = new double[] { 1, 0, 0, 0, 0 };

        /// =================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="step">The step these limits apply to</param>
        /// =================================================================
        public OscillationFastRampLimits(IProcedure step)
            : base(step)
        {
            // Points both sampling-rate scalars at the range ids that the AddLimits calls below
            // register limits under.
            Step.ScalarPool[RheologyScalarIds.ProcedureSecondsPerSample].ReplaceRangeId(RangeIdSecPerPt);
            Step.ScalarPool[RheologyScalarIds.ProcedureSamplesPerSecond].ReplaceRangeId(RangeIdPtPerSec);

            uint limKind = 132u;

            AddLimits(RangeIdSecPerPt, limKind, PositiveOnlyLimits);
            AddLimits(RangeIdPtPerSec, limKind, PositiveOnlyLimits);

        }

        /// =================================================================
        /// <summary>Gets the list of scalarIds to monitor</summary>
        /// =================================================================
        protected override List<Guid> ScalarsToMonitor
        {
            // A new empty list is returned, so no scalar changes are monitored and the limits
            // added in the constructor stay fixed.
            get { return new List<Guid>(); }
        }

        /// =================================================================
        /// <summary>Called when a scalar in the step changes</summary>
        /// =================================================================
        protected override void UpdateLimits()
        {
        }
    }

}
