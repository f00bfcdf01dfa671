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
    using ITemperatureControlSegment = ITemperatureControlSegment;

    /// <summary>
    /// This class models an equilibrating element of the method.
    /// </summary>
    public class EquilibrateSegment : SegmentType1, ITemperatureControlSegment , IGasAffectedSegment
    {
        #region Defines

        /// <summary>
        /// These are fixed minutes added on top of the temperature-difference part of the estimate.
        /// </summary>
        private const int DiscoveryEquilibrateBaseMinutes = 5;
        private const int CoinCellEquilibrateBaseMinutes = 25;
        #endregion

        #region Fields

        // the object state as the instrument sees it.
        private IMercurySegment _instrumentItemSegment;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize the EquilibrateSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        public EquilibrateSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 0.0, instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature)
        {
        }

        /// <summary>
        /// Initialize the EquilibrateSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="value">Specify the initial value for the segment.</param>
        public EquilibrateSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double value)
            : this(unitService, instrumentService, value, instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature)
        {
        }

        /// <summary>
        /// Initialize the EquilibrateSegment.
        /// </summary>
        /// <param name="unitsService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="value">Specify the initial value for the segment.</param>
        /// <param name="minValue">Specify the minimum value for the segment.</param>
        /// <param name="maxValue">Specify the maximum value for the segment.</param>
        public EquilibrateSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
            double value, double minValue, double maxValue)
            : base(SegmentType.Equilibrate, ThermalResources.Properties.Resources.Equilibrate,
            unitsService, instrumentService, 0x30005, true, Segment.TemperatureVariable,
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
                // The parsed value is in internal units, converted from the display units given by
                // UnitsGuid.
                double d = TruncateStringValueToDouble(value, UnitsGuid, out type);
                if (type == NumberParseErrorCode.None)
                {
                    // Only a clean parse changes the stored value.
                    SetProperty(ref _value, d);
                }
                else
                {
                    // A failed parse still raises Value so that bound views redisplay the old
                    // value and drop the bad text.
                    RaisePropertyChanged("Value");
                }

                // AsString is raised in both cases because the summary text depends on Value.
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
                // "EquilibrateTemperature" is the only name accepted; it matches the key used in
                // InstrumentItemSegment.
                if (index == "EquilibrateTemperature")
                {
                    return Value;
                }

                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }

            set
            {
                if (index == "EquilibrateTemperature")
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
                // The getter writes the current value into the instrument segment before returning
                // it, so reading it pushes edits. It expects the segment to have been set first.
                _instrumentItemSegment["EquilibrateTemperature"] = (float)_value;
                return _instrumentItemSegment;
            }

            set
            {
                // Setting the segment loads the value from the instrument and replaces the stored
                // segment.
                _value = value["EquilibrateTemperature"];
                _instrumentItemSegment = value;
            }
        }

        // estimated time for temperature to reach right target varies based on temperature different
        // The max rate is 50C/min, thus 5 + abs(final temp - current temp)/50C/min
        // estimated time isothermal segments to reach target temperature
        private double GetEquilibrateEstimatedMinutes()
        {
            // The difference is taken from the set temperature of the previous segment, so the
            // estimate depends on where this segment sits in the method.
            double tempDifference = Math.Abs(_value - GetPreviousSetTemperature());
            // For the MercuryExLb200 model the base is 25 minutes; for any other model, or when
            // Cortex is null, it is 5.
            int baseMinutes = InstrumentService?.Cortex?.Model == MercuryInstrumentModels.MercuryExLb200 ? CoinCellEquilibrateBaseMinutes : DiscoveryEquilibrateBaseMinutes;
            // For example, 500 °C from a previous 25 °C gives round(475/50) = 10, plus 5 = 15
            // minutes. Math.Round rounds half to even, so 2.5 becomes 2.
            return Math.Round(tempDifference / 50.0, 0) + baseMinutes;
        }

        /// <summary>
        /// Returns the EstimatedTime of the Segment to Complete.
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                // Before the segment starts, the estimate is recomputed from the current values
                // every time.
                if (Status == SegmentStatus.Pending)
                {
                    double minutes = GetEquilibrateEstimatedMinutes();
                    return TimeSpan.FromMinutes(minutes);
                }

                // This is the time elapsed since the estimate started, which may have been pushed
                // forward below.
                var timeNow = DateTime.Now - _estimationStartTime;
                // Once past the estimate, each read moves the start time forward one minute. The
                // remaining time can go slightly negative, but it never runs away.
                if (timeNow > _estimatedTimeAtStart)
                {
                    //  if we go past our expected time bump forward so it restarts the count.
                    _estimationStartTime += TimeSpan.FromMinutes(1);
                }

                return _estimatedTimeAtStart - timeNow;
            }
        }

        //  Required for Estimated Timing
        private DateTime _estimationStartTime;
        private TimeSpan _estimatedTimeAtStart;

        public override DateTime StartTime
        {
            get
            {
                // The first read starts the clock and fixes the estimate, so a later change to
                // _value no longer moves it.
                if (StartTimeField == DateTime.MinValue)
                {
                    StartTimeField = DateTime.Now;
                    _estimationStartTime = StartTimeField;
                    _estimatedTimeAtStart = TimeSpan.FromMinutes(GetEquilibrateEstimatedMinutes());
                }

                return StartTimeField;
            }

            set
            {
                // Setting the start time resets the estimate base, including back to
                // DateTime.MinValue.
                StartTimeField = value;
                _estimationStartTime = value;
                _estimatedTimeAtStart = TimeSpan.FromMinutes(GetEquilibrateEstimatedMinutes());
            }
        }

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
            EquilibrateSegment from = o as EquilibrateSegment;
            CheckParameter.ForAsFailure(from, null);
            base.CopyFrom(o);
        }

        /// <summary>
        /// Only the temperature limits apply to this segment; the pressure and flow arguments are
        /// ignored.
        /// </summary>
        public void UpdateLimits(double tempMax, double tempMin, double pressureMax, double pressureMin, double flowMax, double flowMin)
        {
            MaxValue = tempMax;
            MinValue = tempMin;
        }

        #endregion
    }
}
