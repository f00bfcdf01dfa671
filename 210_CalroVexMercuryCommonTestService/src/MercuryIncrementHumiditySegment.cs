/*
 * Models a humidity-increment segment holding one humidity amount, which defaults to 10 with a
 * range of 0 to 98 and is shown with two decimals. The amount moves between this object and the
 * instrument's segment object under the "IncrementHumidity" key. Reading InstrumentItemSegment
 * writes the current value into the instrument segment. Assigning one reads the value back out, so
 * the two stay in step in both directions. Typed text goes through Value, which stores the number
 * only when parsing reports no error. The estimated time is always zero.
 */
using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;


namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Increment Humidity segment
    /// </summary>
    public class MercuryIncrementHumiditySegment : SegmentType1
    {
        /// <summary>
        /// Instance of IMercurySegment implemented by the InstrumentService
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Default value and range that the two-argument constructor hands to the base: 10, within
        /// 0 to 98.
        /// </summary>
        private static double Default_Value1 = 10d;

        private static double Lower_Limit1 = 0d;

        private static double Upper_Limit1 = 98d;

        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryIncrementHumiditySegment"/> class.
        /// </summary>
        /// <param name="unitService">Instance of IUnitsService</param>
        /// <param name="instrumentService">Instance of IInstrumentService.</param>
        public MercuryIncrementHumiditySegment(IUnitsService unitService, IMercuryInstrument instrumentService)
              : this(unitService, instrumentService, Default_Value1, Lower_Limit1, Upper_Limit1)
        {
        }

        /// <summary>
        /// Full constructor; it passes the segment type, display name and Humidity variable
        /// constant to SegmentType1, together with the given value and range.
        /// </summary>
        public MercuryIncrementHumiditySegment(IUnitsService unitsService,
                              IMercuryInstrument instrumentService,
                              double value, double minValue, double maxValue)
            : base(SegmentType.IncrementHumidity, Resources.MercuryIncrementHumiditySegment, unitsService, instrumentService, 196697u, false, ThermalVariableConstants.Humidity, value, minValue, maxValue)
        {
        }

        /// <summary>
        /// Value property
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Humidity", true)]
        public override string Value
        {
            get
            {
                // The units service's display string is parsed back to a double and formatted
                // again with exactly two decimals, so a display of "12.5" is shown as "12.50".
                return string.Format("{0:0.00}", double.Parse(UnitsService.ConvertToDisplay(UnitsGuid, _value, false, 0)));
            }

            set
            {
                var error = NumberParseErrorCode.None;
                // Parsing is driven by UnitsGuid. On any error code the stored value is left as it
                // was and "Value" is raised again, so bindings re-read the unchanged number.
                var convertedValue = TruncateStringValueToDouble(value, UnitsGuid, out error);
                if (error == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, convertedValue);
                }
                else
                {
                    RaisePropertyChanged(propertyName: "Value");
                }
                // AsString is raised on both paths because the composed text depends on Value.
                RaisePropertyChanged(propertyName: "AsString");
            }
        }

        /// <summary>
        /// gets or sets the Instrument Service Segment object
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // With no instrument segment attached, nothing is written and null is returned.
                if (_instrumentItemSegment != null)
                {
                    _instrumentItemSegment["IncrementHumidity"] = (float)_value;
                }

                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // The incoming segment's value replaces _value before the reference is stored.
                    // Assigning null clears the reference but keeps the last value.
                    _value = value["IncrementHumidity"];
                }

                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// gets the estimated time of the Increment Humidity Segment
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Tos the string.
        /// </summary>
        public override string ToString()
        {
            // A non-null _backupString takes precedence over the composed "Name Value Units" text.
            if (_backupString == null)
            {
                return $"{Name} {Value} {Units}  ";
            }

            return _backupString;
        }

        /// <summary>
        /// Overriden CopyFrom of Segment
        /// </summary>
        /// <param name="o">Object to be copied from</param>
        public override void CopyFrom(object o)
        {
            // The argument is checked for null and for being this exact segment type before the
            // base class copies its state.
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as MercuryIncrementHumiditySegment);
            base.CopyFrom(o);
        }
    }
}
