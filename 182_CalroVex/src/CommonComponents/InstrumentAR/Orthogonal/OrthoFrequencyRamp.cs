/*
 * Reads the orthogonal (Osp) frequency settings of a step and turns them into plain frequencies
 * for the base FrequencyRamp, converting angular values with AngularFrequencyToFrequency. The
 * instance members read through this.Step and choose between frequency and angular parameters by
 * FrequencyTypeEntered. GetLowestFrequency works from an IProcedure instead. It maps an
 * OrthogonalOscRampType to a FrequencyRampType through the matching step class. It then reads the
 * scalar pool under a Transaction and takes the minimum of the start and end values, the smallest
 * of the discrete list, or the single start value.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using TANotificationCenter;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;

namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    /// <summary>
    /// Handles the logic associated with the different types of orthogonal sweeps that the sweeps can have (linear, discrete, etc).
    /// </summary>
    internal class OrthoFrequencyRamp : FrequencyRamp
    {
        #region constructors
        /// <summary>
        /// Instantiate the frequency ramp
        /// </summary>
        public OrthoFrequencyRamp(FrequencyRampType rampType, ProcedureStep step)
            : base(rampType, step)
        {
        }

        /// <summary>
        /// Parameterless constructor kept for derived types; it sets no ramp type or step here.
        /// </summary>
        protected OrthoFrequencyRamp() : base() { }

        #endregion
        #region methods
        
        /// <summary>
        /// Points the base discrete-frequency handling at the Osp frequency list instead of the
        /// main oscillation list.
        /// </summary>
        protected override Guid DiscreteFrequenciesScalarId
        {
            get { return RheologyScalarIds.ProcedureDiscreteOspFreqs; }
        }

        /// <summary>
        /// Angular counterpart of DiscreteFrequenciesScalarId, again using the Osp list.
        /// </summary>
        protected override Guid DiscreteAngularFrequenciesScalarId
        {
            get { return RheologyScalarIds.ProcedureDiscreteAngularOspFreqs; }
        }

        public override double GetStartFrequency()
        {
            if (this.FrequencyTypeEntered == FrequencyType.Frequency)
            {
                return this.Step.GetParameter(RheologyScalarIds.ProcedureOspFreq);
            }
            else
            {
                // Angular entries are converted so callers always receive frequency units,
                // whatever type the user entered.
                return this.Step.GetParameter(RheologyScalarIds.ProcedureAngularOspFreq).AngularFrequencyToFrequency();
            }
        }

        public override double GetEndFrequency()
        {
            if (this.FrequencyTypeEntered == FrequencyType.Frequency)
            {
                return this.Step.GetParameter(RheologyScalarIds.ProcedureEndOspFreq);
            }
            else
            {
                return this.Step.GetParameter(RheologyScalarIds.ProcedureEndAngularOspFreq).AngularFrequencyToFrequency();
            }
        }

        /// <summary>
        /// Index selects one entry of the discrete Osp list, read from the list that matches the
        /// entered frequency type.
        /// </summary>
        protected override double GetDiscreteFrequency(int index)
        {
            if (this.FrequencyTypeEntered == FrequencyType.Frequency)
            {
                return this.Step.GetParameter(RheologyScalarIds.ProcedureDiscreteOspFreqs, index);
            }
            else
            {
                return this.Step.GetParameter(RheologyScalarIds.ProcedureDiscreteAngularOspFreqs, index).AngularFrequencyToFrequency();
            }
        }

        protected override double GetFrequencyIncrement()
        {
            // The stored increment is taken as a magnitude in frequency units, converted first
            // when the entry was angular.
            double increment = this.FrequencyTypeEntered == FrequencyType.Frequency ? this.Step.GetParameter(RheologyScalarIds.ProcedureOspFreqIncrement) : this.Step.GetParameter(RheologyScalarIds.ProcedureAngularOspFreqIncrement).AngularFrequencyToFrequency();

            // A descending ramp needs a negative step, so the sign follows the direction. For
            // example, start 10, end 1 and increment 2 give -2.
            if (this.GetStartFrequency() > this.GetEndFrequency())
            {
                increment = -increment;
            }

            return increment;
        }

        /// <summary>
        /// Gets the lowest frequency being applied based on the frequency ramp type and the content of the input step (procedure step or step data)
        /// </summary>
        public static double GetLowestFrequency( OrthogonalOscRampType rampType, IProcedure step)
        {
            // The transaction wraps every scalar pool read below; the static start and end helpers
            // open their own nested transactions on the same step.
            using (var transaction = Transaction.On(step))
            {
                var frequencyRampType = GetFrequencyRampType(rampType, step); 

                // 1.0 is returned unchanged when the mapped ramp type matches no case, or when a
                // discrete list is empty.
                double minFrequency = 1.0;
                switch (frequencyRampType)
                {
                    case FrequencyRampType.Log:
                    case FrequencyRampType.Linear:
                        // Log and linear ramps only sweep between the two end points, so the
                        // smaller end point is the lowest frequency.
                        minFrequency = Math.Min(GetStartFrequency(step), GetEndFrequency(step));
                        break;
                    case FrequencyRampType.Discrete:
                        // The discrete case reads the discrete Osp ids that match the entered
                        // frequency type, converting angular values to frequency.
                        bool isAngularDiscrete = step.ScalarPool[RheologyScalarIds.ProcedureFrequencyType].GetInt() != (int)FrequencyType.Frequency;
                        var discreteScalarId = isAngularDiscrete ? RheologyScalarIds.ProcedureDiscreteAngularOspFreqs : RheologyScalarIds.ProcedureDiscreteOspFreqs;
                        int numberOfDiscreteFrequencies = step.ScalarPool[discreteScalarId].Count;
                        for (int i = 0; i < numberOfDiscreteFrequencies; i++)
                        {
                            var frequency = step.ScalarPool[discreteScalarId].GetDouble(i);
                            if (isAngularDiscrete)
                            {
                                frequency = frequency.AngularFrequencyToFrequency();
                            }
                            // The first entry replaces the 1.0 default rather than being compared
                            // with it, so lists whose values are all above 1 still give their true
                            // minimum. For example, [5, 3, 8] gives 3.
                            minFrequency = i == 0 ? frequency : Math.Min(minFrequency, frequency);
                        }
                        break;
                    case FrequencyRampType.Single:
                        // A single-frequency step runs at its start value only.
                        minFrequency = GetStartFrequency(step);
                        break;
                }
                return minFrequency;
            }           
        }

        private static FrequencyRampType GetFrequencyRampType(OrthogonalOscRampType rampType, IProcedure step)
        {
            // Single is the result for any ramp type not listed below.
            FrequencyRampType frequencyRampType = FrequencyRampType.Single;
            // Each pair of enum values delegates to the step class that owns that sweep's
            // parameters, so the ramp type is read with that step's own rules.
            switch (rampType)
            {
                case OrthogonalOscRampType.OSPFreqSwp:
                case OrthogonalOscRampType.FrequencyOrthoAmpSweep:
                    frequencyRampType = OscillationFrequencySweepStep.GetFrequencyRampType(step);
                    break;
                case OrthogonalOscRampType.OSPTempRamp:
                case OrthogonalOscRampType.FrequencyOrthoTempSweep:
                    frequencyRampType = OscillationTemperatureRampStep.GetFrequencyRampType(step);
                    break;
                case OrthogonalOscRampType.OSPStrnSwp:
                case OrthogonalOscRampType.AmpFrequencyOrthoSweep:
                    frequencyRampType = OrthogonalAmplitudeSweepStep.GetFrequencyRampType(step);
                    break;
                case OrthogonalOscRampType.OSPTempSwp:
                case OrthogonalOscRampType.TempOrthoFrequency:
                    frequencyRampType = OscillationTemperatureSweepStep.GetFrequencyRampType(step);
                    break;
                case OrthogonalOscRampType.OSPTimeSwp:
                case OrthogonalOscRampType.TimeOrthoFrequency:
                    frequencyRampType = OscillationTimeSweepStep.GetFrequencyRampType(step);
                    break;
            }
            return frequencyRampType;
        }

        /// <summary>
        /// Gets the start frequency (based on ramp type) from a procedure step.
        /// </summary>
        private static double GetStartFrequency(IProcedure step)
        {
            using (var transaction = Transaction.On(step))
            {
                // Same frequency-or-angular choice as the instance getter, but taken from
                // ProcedureFrequencyType in the pool.
                if (step.ScalarPool[RheologyScalarIds.ProcedureFrequencyType].GetInt() == (int)FrequencyType.Frequency)
                {
                    return step.ScalarPool[RheologyScalarIds.ProcedureOspFreq].GetDouble();
                }
                else
                {
                    return step.ScalarPool[RheologyScalarIds.ProcedureAngularOspFreq].GetDouble().AngularFrequencyToFrequency();
                }
            }
        }

        /// <summary>
        /// Gets the end frequency (based on ramp type) from a procedure step.
        /// </summary>
        private static double GetEndFrequency(IProcedure step)
        {
            using (var transaction = Transaction.On(step))
            {
                if (step.ScalarPool[RheologyScalarIds.ProcedureFrequencyType].GetInt() == (int)FrequencyType.Frequency)
                {
                    return step.ScalarPool[RheologyScalarIds.ProcedureEndOspFreq].GetDouble();
                }
                else
                {
                    return step.ScalarPool[RheologyScalarIds.ProcedureEndAngularOspFreq].GetDouble().AngularFrequencyToFrequency();
                }
            }
        }
        #endregion
    }
}
