namespace CalroVex.MercuryCommonTestService.Model
{
    using System;
    using CommonComponents.General;
    using CommonComponents.Variables;
    using MercuryCommonUnitsService;
    using MercuryCommonTestService.Enums;
    using VelroLio.SupportClasses.Validators;
    using Thermal.Mercury.InstrumentSupport;
    using ThermalResources.Properties;
    using ThermalCommon;

    using ITemperatureControlSegment = ITemperatureControlSegment;
    using MercuryInstrumentType = Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes;

    /// <summary>
    /// This class models the ramp element of the method.
    /// </summary>
    public class RampSegment : SegmentType2, ITemperatureControlSegment , IGasAffectedSegment
    {
        #region Fields

        // the object state as the instrument sees it.
        private IMercurySegment _instrumentItemSegment;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize the RampSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        public RampSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 10.0, 0.01, 200.0,
                Resources.SeparatorTo, 50.0, instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature)
        {
            // TMA instruments allow ramp rates up to 300 instead of 200.
            if (InstrumentService.GetInstrumentType == MercuryInstrumentType.TmaMercury)
            {
                MaxValue = 300;
            }
        }

        /// <summary>
        /// Initialize the RampSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="rampRate">Specify the initial value for segment.</param>
        /// <param name="finalTemp">Specify the initial value for segment.</param>
        public RampSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double rampRate, double finalTemp)
            : this(unitService, instrumentService, rampRate, 0.01, 200.0,
                Resources.SeparatorTo, finalTemp, 
                instrumentService.Limits.MinTemperature,
                instrumentService.Limits.MaxTemperature)
        {
        }

        /// <summary>
        /// Initialize the RampSegment.
        /// </summary>
        /// <param name="unitsService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="value">Specify the initial value for the segment.</param>
        /// <param name="minValue">Specify the minimum value for the segment.</param>
        /// <param name="maxValue">Specify the maximum value for the segment.</param>
        /// <param name="separator">Specify the separator for the strings.</param>
        /// <param name="value2">Specify the initial value for the segment.</param>
        /// <param name="minValue2">Specify the minimum value for the segment.</param>
        /// <param name="maxValue2">Specify the maximum value for the segment.</param>
        public RampSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
            double value, double minValue, double maxValue, string separator,
            double value2, double minValue2, double maxValue2)
            : base(SegmentType.Ramp, Resources.Ramp, unitsService, instrumentService, 0x30006, true, ThermalVariableConstants.TempRateCperMinFixedTime,
            value, minValue, maxValue, separator, Segment.TemperatureVariable, value2, minValue2, maxValue2)
        {
            // These repeat what the base constructor received, so the final-temperature limits are
            // set even if the base does not store them.
            MinValue2 = minValue2;
            MaxValue2 = maxValue2;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The temperature band the sample must settle within before the segment counts as equilibrated.
        /// </summary>
        public EquilibrationParameter TempEquilibratedBandwidth { get; } = new EquilibrationParameter();

        /// <summary>
        /// The longest time to wait for the temperature to settle.
        /// </summary>
        public EquilibrationParameter TempEquilibratedTimeout { get; } = new EquilibrationParameter();

        /// <summary>
        /// Return a value from the instrument measured against the destination units.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "TempRateCperMin")]
        public override string Value
        {
            get
            {
                // Yes.  This should work with no conversion, but we want the display format to display the ramp with 2 decimals.
                return string.Format("{0:0.00}", double.Parse(UnitsService.ConvertToDisplay(UnitsGuid, _value, false, 3)));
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
        /// Return a value from the instrument measured against the destination units.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "Temperature")]
        public override string Value2
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid2, _value2);
            }

            set
            {
                NumberParseErrorCode type;
                double d = TruncateStringValueToDouble(value, UnitsGuid2, out type);
                if (type == NumberParseErrorCode.None)
                {
                    // The final temperature is stored in internal units after conversion from
                    // display units.
                    SetProperty(ref _value2, d);
                }
                else
                {
                    RaisePropertyChanged("Value2");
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
                // The keys must match those used in InstrumentItemSegment.
                switch (index)
                {
                    case "DegreesPerMinute":
                        return Value;

                    case "FinalTemperature":
                        return Value2;

                    default:
                        throw new ArgumentException(string.Format("MercuryRampSegment unknown parm:{0}", index));
                }
            }

            set
            {
                switch (index)
                {
                    case "DegreesPerMinute":
                        Value = value;
                        break;

                    case "FinalTemperature":
                        Value2 = value;
                        break;

                    default:
                        throw new ArgumentException(string.Format("MercuryRampSegment unknown parm:{0}", index));
                }
            }
        }
        /// <summary>
        /// Access the segment as the backend sees it.
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Both rate and final temperature are written each time the segment is read; the
                // segment must already be set.
                _instrumentItemSegment["DegreesPerMinute"] = (float)_value;
                _instrumentItemSegment["FinalTemperature"] = (float)_value2;
                return _instrumentItemSegment;
            }

            set
            {
                _value = value["DegreesPerMinute"];
                _value2 = value["FinalTemperature"];
                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Returns the EstimatedTime of the Segment to Complete.
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                // estimated time to ramp to target temperature varies based on temperature difference and rate
                // thus abs(difference/rate)
                return TimeSpan.FromMinutes(Math.Abs(GetPreviousSetTemperature() - EndTemperature) / _value);
            }
        }

        /// <summary>
        /// Return the temperature the segment ends at.
        /// </summary>
        public float EndTemperature => (float)_value2;

        #endregion

        #region Base Class Overrides


        /// <summary>
        /// Implement a shallow copy.
        /// </summary>
        /// <param name="o">The object to copy from.</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            RampSegment from = o as RampSegment;
            CheckParameter.ForAsFailure(from, null);
            
            base.CopyFrom(o);
        }

        /// <summary>
        /// Only the final-temperature limits change; the rate limits and the pressure and flow
        /// arguments are left alone.
        /// </summary>
        public void UpdateLimits(double tempMax, double tempMin, double pressureMax, double pressureMin, double flowMax, double flowMin)
        {
            MaxValue2 = tempMax;
            MinValue2 = tempMin;
        }
        #endregion
    }
}
