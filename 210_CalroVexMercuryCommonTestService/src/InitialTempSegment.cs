namespace CalroVex.MercuryCommonTestService.Model
{
    using System;
    using CommonComponents.General;
    using CommonComponents.Variables;
    using MercuryCommonUnitsService;
    using Enums;
    using MercuryCommonTestService.Enums;
    using VelroLio.SupportClasses.Validators;
    using Thermal.Mercury.InstrumentSupport;
    using ThermalCommon;
    using IPausableSegment = IPausableSegment;
    using ITemperatureControlSegment = ITemperatureControlSegment;

    /// <summary>
    /// This class models an iso thermal element of the method.
    /// </summary>
    public class InitialTempSegment : SegmentType1, ITemperatureControlSegment , IPausableSegment
    {
        #region Fields

        // the object state as the instrument sees it.
        private IMercurySegment _instrumentItemSegment;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize the InitialTempSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        public InitialTempSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 0.0, instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature)
        {
        }

        /// <summary>
        /// Initialize the InitialTempSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="value">Specify the initial value for the segment.</param>
        public InitialTempSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double value)
            : this(unitService, instrumentService, value, instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature)
        {
        }

        /// <summary>
        /// Initialize the InitialTempSegment.
        /// </summary>
        /// <param name="unitsService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="value">Specify the initial value for the segment.</param>
        /// <param name="minValue">Specify the minimum value for the segment.</param>
        /// <param name="maxValue">Specify the maximum value for the segment.</param>
        public InitialTempSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
            double value, double minValue, double maxValue)
            : base(SegmentType.InitialTemperature, ThermalResources.Properties.Resources.InitialTemperature,
            unitsService, instrumentService, 0x30007, true, Segment.TemperatureVariable,
            value, minValue, maxValue)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Return a value from the instrument measured against the destination units.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Temperature")]
        public override string Value
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid, _value);
            }

            set
            {
                NumberParseErrorCode type;
                double d = TruncateStringValueToDouble(value, UnitsGuid, out type);
                if (type == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, d);
                }
                else
                {
                    RaisePropertyChanged("Value");
                }

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Wrap access to segment properties by name.
        /// </summary>
        /// <param name="index">Specify the name of the property.</param>
        /// <returns>Return a string representation of the properties value.</returns>
        public override string this[string index]
        {
            get
            {
                if (index == "InitialTemperature")
                {
                    return Value;
                }

                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }

            set
            {
                if (index == "InitialTemperature")
                {
                    Value = value;
                    return;
                }

                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }
        }

        /// <summary>
        /// Access the segment as the backend sees it.
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {

            get
            {
                // The getter pushes the current value into the instrument segment. The segment
                // must have been set first.
                _instrumentItemSegment["InitialTemperature"] = (float)_value;
                return _instrumentItemSegment;
            }

            set
            {
                // This loads the value from the instrument and keeps the segment for later writes.
                _value = value["InitialTemperature"];
                _instrumentItemSegment = value;
            }
        }

        // I.T. 19 C for 1.0 Minutes
        // estimated time for temperature to reach right target varies based on temperature different
        // The max rate is 50C/min, thus 5 + abs(final temp - current temp)/50C/min
        // estimated time isothermal segments to reach target temperature
        /// <summary>
        /// Returns the EstimatedTime of the Segment to Complete.
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                if (Status == SegmentStatus.Pending)
                {
                    // The estimate is the temperature difference over 50 °C per minute, rounded,
                    // plus a fixed 5 minutes. For example, 100 °C from 25 °C gives round(1.5) = 2,
                    // plus 5 = 7 minutes.
                    double minutes = Math.Round((Math.Abs(_value - GetPreviousSetTemperature())) / 50.0, 0) + 5;
                    return TimeSpan.FromMinutes(minutes);
                }
                else if (IsPaused)  // Don't count down while waiting for gas.
                {
                    // MaxValue tells callers that no remaining time can be given while paused;
                    // callers adding times must handle it without overflow.
                    return TimeSpan.MaxValue;
                }

                {
                    var timeNow = DateTime.Now - _estimationStartTime;
                    // Past the estimate, the start is pushed forward one minute per read, which
                    // keeps the remaining time near zero.
                    if (timeNow > _estimatedTimeAtStart)
                    {
                        //  if we go past our expected time bump forward so it restarts the count.
                        _estimationStartTime += TimeSpan.FromMinutes(1);
                    }

                    return _estimatedTimeAtStart - timeNow;
                }
            }
        }

        //  Required for Estimated Timing
        private DateTime _estimationStartTime;
        private TimeSpan _estimatedTimeAtStart;

        public override DateTime StartTime
        {
            get
            {
                // The first read of StartTime fixes both the start time and the estimate.
                if (StartTimeField == DateTime.MinValue)
                {
                    StartTimeField = DateTime.Now;
                    _estimationStartTime = StartTimeField;
                    // This must use the same formula as the pending case, so the estimate does not
                    // jump when the segment starts.
                    double minutes = Math.Round((Math.Abs(_value - GetPreviousSetTemperature())) / 50.0, 0) + 5;
                    _estimatedTimeAtStart = TimeSpan.FromMinutes(minutes);
                }

                return StartTimeField;
            }

            set
            {
                StartTimeField = value;
                _estimationStartTime = value;
                double minutes = Math.Round((Math.Abs(_value - GetPreviousSetTemperature())) / 50.0, 0) + 5;
                _estimatedTimeAtStart = TimeSpan.FromMinutes(minutes);
            }
        }

        public bool IsPaused { get; set; }

        /// <summary>
        /// Return the temperature the segment ends at.
        /// </summary>
        public float EndTemperature => (float)_value;

        #endregion

        #region Base Class Overrides


        /// <summary>
        /// Implement a shallow copy.
        /// </summary>
        /// <param name="o">The object to copy from.</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            InitialTempSegment from = o as InitialTempSegment;
            CheckParameter.ForAsFailure(from, null);
            base.CopyFrom(o);
        }

        #endregion
    }
}
