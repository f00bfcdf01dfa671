/*
 * Wraps the frequency settings of an oscillation procedure step and turns them into point counts
 * and per-point frequencies in Hz. The step stores values either as frequency or as angular
 * frequency, depending on the entered frequency type, and the start, end, discrete and increment
 * accessors convert angular values to Hz so callers always work in Hz. The constructor sets the
 * ramp type and then counts points twice, once normally and once with full decades, and
 * GetFrequency later uses those counts to map a point number to a frequency for a single, linear,
 * logarithmic or discrete ramp. The static GetLowestFrequency works from a raw procedure without
 * building a ramp: it resolves the ramp type through the step class that matches the oscillation
 * ramp type and reads the scalar pool inside a transaction.
 */
using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Communications;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Object to hold all information relating to a Frequency Ramp as defined on a Functional Oscillatory Test step
    /// </summary>
    #region FrequencyRamp
    internal class FrequencyRamp : BaseRamp
    {
        /// <summary>
        /// Backing field for RampType; LowestFrequency and GetActualFrequencyCount read it
        /// directly, so it must be set before either is called.
        /// </summary>
        private FrequencyRampType _rampType;

        /// <summary>
        /// Constructor used for normal operation
        /// </summary>
        /// <param name="rampType"></param>
        public FrequencyRamp(FrequencyRampType rampType, ProcedureStep step)
            : base(step)
        {
            // RampType must be assigned first, because both count calls below switch on it; with
            // the field still at its default the counts would be taken for the wrong ramp type.
            RampType = rampType;
            // A count of zero or less, such as an empty discrete list or a ramp type the switch
            // does not handle, leaves PointCount at whatever the base class already holds rather
            // than overwriting it.
            int count = GetActualFrequencyCount(FullDecade.No);
            if (count > 0)
                PointCount = count;

            // The full-decade count is kept separately in FullPointCount, which GetFrequency
            // passes to CalculateRampValue for log and count-based linear ramps.
            count = GetActualFrequencyCount(FullDecade.Yes);
            if (count > 0)
                FullPointCount = count;
        }

        protected FrequencyRamp()
        {
            // Internal constructor needed for serialization
        }

        /// <summary>
        /// The frequency ramp type
        /// </summary>
        public FrequencyRampType RampType
        {
            get
            {
                return _rampType;
            }
            set
            {
                _rampType = value;
            }
        }

        /// <summary>
        /// Frequency type, f or omega, the user entered the frequency values in.  This may not be the default type for this step.
        /// </summary>
        public virtual FrequencyType FrequencyTypeEntered => (FrequencyType)Step.GetIntParameter(RheologyScalarIds.ProcedureFrequencyType);
        
        public double CurrentFrequency { get; set; }

        /// <summary>
        /// Lowest frequency in Hz for this ramp, falling back to 1.0 when there is nothing to take
        /// a minimum over, such as an empty discrete list or a ramp type not listed in the switch.
        /// </summary>
        public double LowestFrequency
        {
            get
            {
                double lowest = 1.0;
                switch (_rampType)
                {
                    case FrequencyRampType.Log:
                    case FrequencyRampType.Linear:
                        // Start and end can be in either order, since a ramp may descend, so the
                        // minimum of the two is taken.
                        lowest = Math.Min(this.GetStartFrequency(), this.GetEndFrequency());
                        break;
                    case FrequencyRampType.Discrete:
                        {
                            // Reads the list the user entered, with each value in Hz, as
                            // GetMinFrequency does for the same step.
                            int nCount = GetActualFrequencyCount(FullDecade.No);
                            for (int i = 0; i < nCount; i++)
                            {
                                double value = GetDiscreteFrequency(i);
                                // The first value seeds the minimum so the 1.0 default does not
                                // take part once at least one discrete value exists; for values 5,
                                // 0.5 and 2 Hz the result is 0.5.
                                lowest = 0 == i ? value : Math.Min(lowest, value);
                            }
                        }
                        break;
                    case FrequencyRampType.Single:
                        lowest = this.GetStartFrequency();
                        break;
                }
                return lowest;
            }
        }

        /// <summary>
        /// Frequency points per decade for a logarithmic frequency ramp
        /// </summary>
        protected int FrequencyPointsPerDecade => Step.GetIntParameter(RheologyScalarIds.ProcedureFrequencyPointsPerDecade);

        /// <summary>
        /// Number of frequenct points for a Linear frequency ramp whose point count type is input as NumberOfPoints
        /// </summary>
        protected int FrequencyNumberOfPoints => Step.GetIntParameter(RheologyScalarIds.ProcedureFrequencyNumberOfPoints);

        /// <summary>
        /// Return the guid representing the list of discrete frequencies
        /// </summary>
        protected virtual Guid DiscreteFrequenciesScalarId => RheologyScalarIds.ProcedureDiscreteFrequencies;

        /// <summary>
        /// Return the guid representing the list of discrete angular frequencies
        /// </summary>
        protected virtual Guid DiscreteAngularFrequenciesScalarId => RheologyScalarIds.ProcedureDiscreteAngularFrequencies;

         /// <summary>
        /// Determines the lowest frequency entered, whether Discrete or Ramped
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public static double GetLowestFrequency(OscillationRampType rampType, IProcedure step)
        {
            // The step's scalars are read inside a transaction for the whole calculation,
            // including the ramp-type lookup and the start and end helpers, which open their own
            // transactions on the same step.
            using (Transaction.On(step))
            {
                // The ramp type is not stored on the raw procedure in one place, so it is resolved
                // by the step class matching the oscillation ramp type; unlisted types resolve to
                // Single.
                FrequencyRampType frequencyRampType = GetFrequencyRampType(rampType, step);

                double lowest = 1.0;
                switch (frequencyRampType)
                {
                    case FrequencyRampType.Log:
                    case FrequencyRampType.Linear:
                        lowest = Math.Min(GetStartFrequency(step), GetEndFrequency(step));
                        break;
                    case FrequencyRampType.Discrete:
                        {
                            // Reads the list of the frequency type entered; angular values are
                            // converted to Hz.
                            bool isAngular = ((SuperValue)step.ScalarPool[RheologyScalarIds.ProcedureFrequencyType]).GetInt() != (int)FrequencyType.Frequency;
                            // Any frequency type other than Frequency is treated as angular, so
                            // the angular list is read and each value is converted to Hz before
                            // the comparison.
                            Guid id = isAngular ? RheologyScalarIds.ProcedureDiscreteAngularFrequencies : RheologyScalarIds.ProcedureDiscreteFrequencies;
                            int nCount = ((ValueList)step.ScalarPool[id]).Count;
                            for (int i = 0; i < nCount; i++)
                            {
                                double value = ((ValueList)step.ScalarPool[id]).GetDouble(i);
                                if (isAngular)
                                    value = ArInstrumentConversion.AngularFrequencyToFrequency(value);
                                lowest = 0 == i ? value : Math.Min(lowest, value);
                            }
                        }
                        break;
                    case FrequencyRampType.Single:
                        lowest = GetStartFrequency(step);
                        break;
                }
                return lowest;
            }
        }

        /// <summary>
        /// Number of points the ramp will produce; the increment-based linear path and the log path
        /// delegate the arithmetic to base-class helpers, and any ramp type not listed returns 0.
        /// </summary>
        public int GetActualFrequencyCount(FullDecade fullDecades)
        {
            int count = 0;
            switch (_rampType)
            {
                case FrequencyRampType.Log:
                    // The fullDecades flag is passed through so the same settings can give both
                    // PointCount and FullPointCount.
                    count = PointCountFromPointsPerDecade(FrequencyPointsPerDecade, this.GetStartFrequency(), this.GetEndFrequency(), fullDecades);
                    break;
                case FrequencyRampType.Linear:
                    {
                        int LinearPointCountType = Step.GetIntParameter(RheologyScalarIds.ProcedureFrequencyLinearPointCountType);
                        // Point count type 0 means the user entered an increment, so the count is
                        // derived from start, end and increment; any other value uses the entered
                        // number of points directly.
                        if (0 == LinearPointCountType)
                        {
                            count = FrequencyCountFromIncrement();
                        }
                        else
                        {
                            count = this.FrequencyNumberOfPoints;
                        }
                    }
                    break;
                case FrequencyRampType.Discrete:
                    {
                        // The list counted is the one for the entered frequency type, so its
                        // length matches the values GetDiscreteFrequency reads.
                        var frequencyScalarId = FrequencyType.Frequency == FrequencyTypeEntered ? DiscreteFrequenciesScalarId : DiscreteAngularFrequenciesScalarId;
                        count = Step.GetParameterCount(frequencyScalarId);
                    }
                    break;
                case FrequencyRampType.Single:
                    {
                        count = 1;
                    }
                    break;
            }
            return count;
        }

        /// <summary>
        /// Wraps a running point number back into the ramp, so with PointCount 5 point 7 maps to
        /// frequency number 2. PointCount must be nonzero, as an integer modulo by zero throws
        /// DivideByZeroException.
        /// </summary>
        public int GetFrequencyNumberFromPointNumber(int pointNumber)
        {
            return (pointNumber) % this.PointCount;
        }

        /// <summary>
        /// Frequency in Hz for a zero-based point number; a ramp type the switch does not handle
        /// gives NaN.
        /// </summary>
        public double GetFrequency(int pointNumber)
        {
            double frequency = double.NaN;
            switch (RampType)
            {
                case FrequencyRampType.Single:
                    frequency = this.GetStartFrequency();
                    break;
                case FrequencyRampType.Linear:
                    {
                        int linearPointCountType = Step.GetIntParameter(RheologyScalarIds.ProcedureFrequencyLinearPointCountType);
                        // For an increment-based linear ramp, point 0 is the start and the last
                        // point is pinned to the end frequency, so a span that is not a whole
                        // number of increments still finishes exactly on the end value.
                        if (0 == linearPointCountType)
                        {
                            double startFrequency = this.GetStartFrequency();
                            double endFrequency = this.GetEndFrequency();
                            frequency = startFrequency;
                            if (0 < pointNumber)
                            {
                                if ((pointNumber) == (this.PointCount - 1))
                                {
                                    frequency = endFrequency;
                                }
                                else
                                {
                                    double frequencyMultiplier = this.GetFrequencyIncrement();
                                    // compute the frequency based on the pointCount and multiplier
                                    // pointNumber is always >= 1 --> zero based
                                    frequency = startFrequency + frequencyMultiplier * (pointNumber);
                                }
                            }
                        }
                        else
                        {
                            // When the number of points was entered, the points are spread evenly
                            // between start and end by the base helper, whose first argument
                            // selects logarithmic spacing.
                            frequency = CalculateRampValue(false, this.GetStartFrequency(), this.GetEndFrequency(), pointNumber, FullPointCount, false);
                        }
                    }
                    break;
                case FrequencyRampType.Log:
                    frequency = CalculateRampValue(true, this.GetStartFrequency(), this.GetEndFrequency(), pointNumber, FullPointCount, false);
                    break;
                case FrequencyRampType.Discrete:
                    frequency = this.GetDiscreteFrequency(pointNumber);
                    break;
            }
            return frequency;
        }

        /// <summary>
        /// Start frequency in Hz; an angular entry is converted from the angular scalar rather than
        /// read from the Hz scalar.
        /// </summary>
        public virtual double GetStartFrequency()
        {
            double frequencyInHz;
            if (FrequencyTypeEntered == FrequencyType.Frequency)
                frequencyInHz = Step.GetParameter(RheologyScalarIds.ProcedureFrequency);
            else
                frequencyInHz = ArInstrumentConversion.AngularFrequencyToFrequency(Step.GetParameter(RheologyScalarIds.ProcedureAngularFrequency));

            return frequencyInHz;
        }

        /// <summary>
        /// End frequency in Hz, converted in the same way as the start frequency.
        /// </summary>
        public virtual double GetEndFrequency()
        {
            double frequencyInHz;
            if (FrequencyTypeEntered == FrequencyType.Frequency)
                frequencyInHz = Step.GetParameter(RheologyScalarIds.ProcedureEndFrequency);
            else
                frequencyInHz = ArInstrumentConversion.AngularFrequencyToFrequency(Step.GetParameter(RheologyScalarIds.ProcedureEndAngularFrequency));

            return frequencyInHz;
        }


        /// <summary>
        /// Return maximum frequency in Hz
        /// </summary>
        /// <returns></returns>
        public double GetMaxFrequency()
        {
            // NaN stays the result for an empty discrete list, unlike LowestFrequency, which falls
            // back to 1.0.
            double maximum = double.NaN;
            switch (RampType)
            {
                case FrequencyRampType.Single:
                    maximum = this.GetStartFrequency();
                    break;
                case FrequencyRampType.Discrete:
                    {
                        int count = GetActualFrequencyCount(FullDecade.No);
                        for (int i = 0; i < count; i++)
                        {
                            double frequency = GetDiscreteFrequency(i);
                            maximum = (0 == i) ? frequency : Math.Max(frequency, maximum);
                        }
                    }
                    break;
                // Log, Linear and any other type take the larger of start and end, since the ramp
                // may run in either direction.
                default:
                    maximum = Math.Max(this.GetStartFrequency(), this.GetEndFrequency());
                    break;
            }
            return maximum;
        }
        
               
        /// <summary>
        /// Return minimum frequency in Hz
        /// </summary>
        /// <returns></returns>
        public double GetMinFrequency()
        {
            // As with GetMaxFrequency, an empty discrete list leaves NaN.
            double minimum = double.NaN;
            switch (RampType)
            {
                case FrequencyRampType.Single:
                    minimum = this.GetStartFrequency();
                    break;
                case FrequencyRampType.Discrete:
                    {
                        int count = GetActualFrequencyCount(FullDecade.No);
                        for (int i = 0; i < count; i++)
                        {
                            double frequency = GetDiscreteFrequency(i);
                            minimum = (0 == i) ? frequency : Math.Min(frequency, minimum);
                        }
                    }
                    break;
                default:
                    minimum = Math.Min(this.GetStartFrequency(), this.GetEndFrequency());
                    break;
            }
            return minimum;
        }

        /// <summary>
        /// A discrete sweep is valid only with at least one entered value; every other ramp type
        /// passes.
        /// </summary>
        public bool ValidateDiscreteSweep()
        {
            if (FrequencyRampType.Discrete == RampType)
            {
                return 0 < GetActualFrequencyCount(FullDecade.No);
            }
            return true;
        }

        #region Helpers
        /// <summary>
        /// Index is zero-based into the list for the entered frequency type; angular values are
        /// converted to Hz.
        /// </summary>
        protected virtual double GetDiscreteFrequency(int index)
        {
            double frequencyInHz;
            if (FrequencyTypeEntered == FrequencyType.Frequency)
                frequencyInHz = Step.GetParameter(RheologyScalarIds.ProcedureDiscreteFrequencies, index);
            else
                frequencyInHz = ArInstrumentConversion.AngularFrequencyToFrequency(Step.GetParameter(RheologyScalarIds.ProcedureDiscreteAngularFrequencies, index));

            return frequencyInHz;
        }

        /// <summary>
        /// Increment in Hz, converted from the angular increment when that was entered.
        /// </summary>
        protected virtual double GetFrequencyIncrement()
        {
            double increment = FrequencyTypeEntered == FrequencyType.Frequency ? Step.GetParameter(RheologyScalarIds.ProcedureFrequencyIncrement) : ArInstrumentConversion.AngularFrequencyToFrequency(Step.GetParameter(RheologyScalarIds.ProcedureAngularFrequencyIncrement));
            // The sign is flipped for a descending ramp, so start 10 Hz, end 1 Hz and increment 2
            // Hz give -2 Hz, letting GetFrequency and CountFromIncrement step toward the end
            // value.
            if (this.GetStartFrequency() > this.GetEndFrequency())
            {
                increment = -increment;
            }
            return increment;
        }

        /// <summary>
        /// Static counterpart of GetStartFrequency that reads the scalar pool of a raw procedure
        /// directly, for use by GetLowestFrequency when no ramp instance exists.
        /// </summary>
        private static double GetStartFrequency(IProcedure step)
        {
            using (Transaction.On(step))
            {
                if (((SuperValue)step.ScalarPool[RheologyScalarIds.ProcedureFrequencyType]).GetInt() == (int)FrequencyType.Frequency)
                    return ((SuperValue)step.ScalarPool[RheologyScalarIds.ProcedureFrequency]).GetDouble();
                else
                    return ArInstrumentConversion.AngularFrequencyToFrequency(((SuperValue)step.ScalarPool[RheologyScalarIds.ProcedureAngularFrequency]).GetDouble());
            }
        }

        /// <summary>
        /// Gets the end frequency in Hz from a step.
        /// </summary>
        private static double GetEndFrequency(IProcedure step)
        {
            using (Transaction.On(step))
            {
                if (((SuperValue)step.ScalarPool[RheologyScalarIds.ProcedureFrequencyType]).GetInt() == (int)FrequencyType.Frequency)
                    return ((SuperValue)step.ScalarPool[RheologyScalarIds.ProcedureEndFrequency]).GetDouble();
                else
                    return ArInstrumentConversion.AngularFrequencyToFrequency(((SuperValue)step.ScalarPool[RheologyScalarIds.ProcedureEndAngularFrequency]).GetDouble());
            }
        }
        /// <summary>
        /// Asks each step type for its frequency ramp type; the fast sampling step always answers
        /// Single, and any oscillation ramp type not listed also yields Single.
        /// </summary>
        private static FrequencyRampType GetFrequencyRampType(OscillationRampType rampType, IProcedure step)
        {
            FrequencyRampType result = FrequencyRampType.Single;
            switch (rampType)
            {
                case OscillationRampType.Frequency:
                    result = OscillationFrequencySweepStep.GetFrequencyRampType(step);
                    break;
                case OscillationRampType.TemperatureRamp:
                    result = OscillationTemperatureRampStep.GetFrequencyRampType(step);
                    break;
                case OscillationRampType.TemperatureSweep:
                    result = OscillationTemperatureSweepStep.GetFrequencyRampType(step);
                    break;
                case OscillationRampType.Time:
                    result = OscillationTimeSweepStep.GetFrequencyRampType(step);
                    break;
                case OscillationRampType.Amplitude:
                    result = OscillationAmplitudeSweepStep.GetFrequencyRampType(step);
                    break;
                case OscillationRampType.FastSampling:
                    result = OscillationFastSamplingStep.GetFrequencyRampType(step);
                    break;
            }

            return result;
        }


        /// <summary>
        /// Increment, start and end are all in Hz with the increment already signed, so
        /// CountFromIncrement sees a consistent direction.
        /// </summary>
        private int FrequencyCountFromIncrement()
        {
            double increment = GetFrequencyIncrement();
            double startFrequency = GetStartFrequency();
            double endFrequency = GetEndFrequency();
            int count = CountFromIncrement(startFrequency, endFrequency, increment);
            return count;
        }
        #endregion Helpers
    }
    #endregion FrequencyRamp
}
