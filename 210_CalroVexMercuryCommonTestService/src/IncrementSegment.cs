/*
 * Models a temperature step that shifts the setpoint by a relative amount held in _value. The
 * amount is exposed as units-converted display text, under the "IncrementAmount" indexer key and
 * as a float on the instrument-side segment. The end temperature is the previous set temperature
 * plus this amount. The time estimate is the size of the change at 50 degrees per minute plus five
 * minutes. The StartTime accessors fix that estimate and its reference time when the step starts,
 * and EstimatedTime then counts down from them. The constructors differ only in where the limits
 * come from and whether they are adjustable.
 */
using System;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class IncrementSegment : SegmentType1, ITemperatureControlSegment
    {
        #region FIELDS
        /// <summary>
        /// Reference point for the countdown. It is set together with the start time and moved
        /// forward one minute at a time once the step overruns its estimate.
        /// </summary>
        private DateTime _estimationStartTime;
        /// <summary>
        /// Estimate fixed when StartTime is first read or set, computed from the increment at that
        /// moment.
        /// </summary>
        private TimeSpan _estimatedTimeAtStart;
        private IMercurySegment _instrumentItemSegment;
        #endregion

        /// <summary>
        /// Default increment of 50 with a range of 0.01 to 400 and limits that are not adjustable.
        /// </summary>
        public IncrementSegment(IUnitsService unitsService, IMercuryInstrument instrumentService) :
            base(CalroVex.MercuryCommonTestService.Enums.SegmentType.IncrementSegment, Resources.Increment, unitsService, instrumentService, 196619u, false, TemperatureVariable, 50, 0.01, 400)
        {
        }

        public IncrementSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue) :
            base(CalroVex.MercuryCommonTestService.Enums.SegmentType.IncrementSegment, Resources.Increment, unitsService, instrumentService, 196619u, true, TemperatureVariable, value, minValue, maxValue)
        {
        }

        public IncrementSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, bool adjustableLimits) :
            base(CalroVex.MercuryCommonTestService.Enums.SegmentType.IncrementSegment, Resources.Increment, unitsService, instrumentService, 196619u, adjustableLimits, TemperatureVariable, value, minValue, maxValue)
        {
        }

        /// <summary>
        /// Takes the range from the instrument's min and max temperature and chains to the
        /// constructor with adjustable limits.
        /// </summary>
        public IncrementSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double value) :
            this(unitService, instrumentService, value, (double)instrumentService.Limits.MinTemperature, (double)instrumentService.Limits.MaxTemperature)
        {
        }
        #region EVENTS
        #endregion

        #region PROPERTIES

        #region Base Overrides
        /// <summary>
        /// Only "IncrementAmount" is accepted; any other key throws ArgumentException on both read
        /// and write.
        /// </summary>
        public override string this[string index]
        {
            get
            {
                if (index == "IncrementAmount")
                    return Value;

                throw (new ArgumentException(string.Format("Segment unknown parm:{0}", index)));

            }
            set
            {
                if (index == "IncrementAmount")
                {
                    Value = value;
                }
                else
                {
                    throw (new ArgumentException(string.Format("Segment unknown parm:{0}", index)));
                }
            }
        }
        /// <summary>
        /// The validator is given MinValue and MaxValue by property name, so it sees the limits as
        /// they stand when validation runs.
        /// </summary>
        [DynamicRangeVariableValidator(nameof(MinValue), nameof(MaxValue), "Temperature", true)]
        public override string Value
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, false);
            }
            set
            {
                NumberParseErrorCode errorCode;
                // Parses the display text for UnitsGuid. On error the old number is kept and Value
                // is re-announced so bound views revert to it.
                double numericValue = TruncateStringValueToDouble(value, UnitsGuid, out errorCode);
                if (errorCode == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, numericValue);
                }
                else
                {
                    RaisePropertyChanged(nameof(Value));
                }

                RaisePropertyChanged(nameof(AsString));
            }
        }

        /// <summary>
        /// The raw stored number, skipping the display conversion that Value applies.
        /// </summary>
        public double ValueAsBaseDouble
        {
            get { return _value; }
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // The increment is narrowed to float and written into the instrument object on
                // every read. This needs the setter to have supplied an instrument segment first.
                _instrumentItemSegment["IncrementAmount"] = (float)_value;

                return _instrumentItemSegment;
            }
            set
            {
                // Reads the instrument's increment back into _value.
                _value = value["IncrementAmount"];
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                //when the segment is pending, estimated time = amount of temp delta/50C per min + 5 mins stabilization
                if (Status == MercuryCommonTestService.Enums.SegmentStatus.Pending)
                {
                    // For example, _value 120 gives 120/50 = 2.4, rounded to 2, plus 5 = 7
                    // minutes; -120 gives the same through Math.Abs. Math.Round rounds halves to
                    // even, so 125/50 = 2.5 gives 2.
                    double time = Math.Abs(Math.Round(_value / 50.0, 0)) + 5;
                    return TimeSpan.FromMinutes(time);
                }

                //otherwise, estimated left = original estimated time - time consumed
                //add a minute when consumed time is larger than the estimated time at start
                TimeSpan lenghtConsumed = DateTime.Now - _estimationStartTime;
                // With a 7-minute estimate and 7:30 elapsed, this read returns -0:30 and moves the
                // reference a minute later, so the next read returns about +0:30. The remaining
                // time therefore stays near zero instead of falling further below it.
                if (lenghtConsumed > _estimatedTimeAtStart)
                {
                    _estimationStartTime += TimeSpan.FromMinutes(1);
                }

                return _estimatedTimeAtStart - lenghtConsumed;
            }
        }

        public override DateTime StartTime
        {
            get
            {
                // DateTime.MinValue marks a step not yet started. The first read stamps the
                // current time and fixes the estimate from _value as it is at that read.
                if (StartTimeField == DateTime.MinValue)
                {
                    StartTimeField = DateTime.Now;
                    _estimationStartTime = StartTimeField;

                    //set the original estimated time at start of the segment by following formula:
                    double time = Math.Abs(Math.Round(_value / 50.0, 0)) + 5;
                    _estimatedTimeAtStart = TimeSpan.FromMinutes(time);
                }
                return StartTimeField;
            }
            // Setting the start time always recomputes the estimate from the current _value, using
            // the same formula as the pending case.
            set
            {
                StartTimeField = value;
                _estimationStartTime = StartTimeField;

                //set the original estimated time at start of the segment by following formula:
                double time = Math.Abs(Math.Round(_value / 50.0, 0)) + 5;
                _estimatedTimeAtStart = TimeSpan.FromMinutes(time);
            }
        }
        #endregion

        /// <summary>
        /// For example, a previous set temperature of 100 and an increment of 25 give 125.
        /// </summary>
        public float EndTemperature
        {
            get
            {
                // when segment is being executed, calculate EndTemperature based on _value, GetPreviousTemperature
                return GetPreviousSetTemperature() + (float)_value;
            }
        }
        #endregion

        #region PROTECTED METHODS

        #region Base Overrides
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, nameof(o));

            // Rejects a source of another segment type before the base copy.
            CheckParameter.ForAsFailure(o as IncrementSegment, nameof(o));

            base.CopyFrom(o);
        }
        #endregion

        #region Methods - event handler

        #endregion

        #endregion

        #region PUBLIC METHODS

        #region Base Overrides
        #endregion

        #region "Other" methods
        #endregion

        #endregion

        #region PRIVATE METHODS

        #endregion
    }
}
