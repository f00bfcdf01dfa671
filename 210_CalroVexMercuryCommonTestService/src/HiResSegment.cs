/*
 * Models a high-resolution heating segment with four values: ramp rate, final temperature,
 * resolution and sensitivity. Ramp rate and final temperature are shown and parsed through
 * UnitsService with their own units ids. Resolution and sensitivity are plain numbers in the
 * current culture. The indexer and InstrumentItemSegment share the keys RampRate,
 * FinalTemperature, Resolution and Sensitivity. The final temperature also serves as
 * EndTemperature, which EstimatedTime uses.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class HiResSegment : SegmentType4, ITemperatureControlSegment
    {
        /// <summary>
        /// Reads instrumentService.Limits while building the base call, so the instrument must be
        /// non-null. The final temperature is bounded by the instrument's minimum and maximum
        /// temperature.
        /// </summary>
        public HiResSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double rampRate, double finalTemp)
            : this(unitService, instrumentService, rampRate, 0.01, 200, Resources.SeparatorTo, finalTemp, instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature, Resources.Res ,1,-8,8,Resources.Sensitivity,1,1,8)
        { }

        /// <summary>
        /// Defaults are a ramp of 20 in the range 0.01 to 200, a final temperature of 50, a
        /// resolution of 1 in the range -8 to 8 and a sensitivity of 1 in the range 1 to 8.
        /// </summary>
        public HiResSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 20, 0.01, 200, Resources.SeparatorTo, 50, instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature,Resources.Res, 1,-8,8,Resources.Sensitivity, 1,1,8)
        { }

        /// <summary>
        /// Passes the HiRes segment type. The ramp rate uses TempRateCperMin, the final temperature
        /// uses Segment.TemperatureVariable, and resolution and sensitivity use Integer1To100.
        /// </summary>
        public HiResSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
            double value, double minValue, double maxValue, string separator, double value2,
            double minValue2, double maxValue2, string separator2, double value3,double minValue3,double maxValue3, string separator3, 
            double value4, double minValue4, double maxValue4)

        : base(SegmentType.HiRes, Resources.HiResolution, unitsService, instrumentService, 50528261u, true,
        VariableConstants.TempRateCperMin, value, minValue, maxValue, separator,
        Segment.TemperatureVariable, value2, minValue2, maxValue2, VariableConstants.Integer1To100, value3, minValue3,maxValue3,separator2, VariableConstants.Integer1To100,value4,minValue4,maxValue4,separator3)
        { }

        #region ISegment Members

        [DynamicRangeVariableValidator("MinValue",  "MaxValue", "TempRateCperMin", false)]
        public override string Value
        {
            get
            {
                // The ramp is shown with UnitsGuid and the arguments true and 3. The final
                // temperature below uses UnitsGuid2 with false and 0, so the two values can be
                // formatted differently.
                return UnitsService.ConvertToDisplay( UnitsGuid, _value, true, 3);
            }
            set
            {
                NumberParseErrorCode errorCode;
                // TruncateStringValueToDouble reports failure through errorCode, and only a clean
                // parse is stored.
                double unitValue = TruncateStringValueToDouble(value, 3, out errorCode, UnitsGuid);
                if (errorCode == NumberParseErrorCode.None)
                    SetProperty<double>(ref _value, unitValue, "Value");
                else
                    RaisePropertyChanged("Value");   // force the invalid number back to the previous setting to bypass the Property 'set'

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2",  "MaxValue2", "Temperature", false)]
        public override string Value2
        {
            get
            {
                return UnitsService.ConvertToDisplay( UnitsGuid2, _value2, false, 0);
            }
            set
            {
                NumberParseErrorCode errorCode;
                // Uses the overload without a digit count, unlike the ramp-rate setter.
                double unitValue = TruncateStringValueToDouble(value, UnitsGuid2, out errorCode );
                if (errorCode == NumberParseErrorCode.None)
                    SetProperty<double>(ref _value2, unitValue, "Value2");
                else
                    RaisePropertyChanged("Value2");   // force the invalid number back to the previous setting to bypass the Property 'set'

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue3", "MaxValue3")]
        public override string Value3
        {
            get
            {
                // Shows the plain number in the current culture with no fixed decimals, so 1 shows
                // as 1.
                return _value3.ToString(CultureInfo.CurrentCulture);
            }
            set
            {
                double result;
                // A failed parse keeps the old resolution and only raises a notification, so bound
                // views read it again.
                if (double.TryParse(value, out result))
                {
                    SetProperty<double>(ref _value3, result,"Value3");
                }
                else
                {
                    RaisePropertyChanged("Value3");
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue4", "MaxValue4")]
        public override string Value4
        {
            get
            {
                return _value4.ToString(CultureInfo.CurrentCulture);
            }
            set
            {
                double result;
                // Follows the same parse-or-keep rule as Value3, applied to the sensitivity.
                if (double.TryParse(value, out result))
                {
                    SetProperty<double>(ref _value4, result, "Value4");
                }
                else
                {
                    RaisePropertyChanged("Value4");
                }

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Each key maps to its property: RampRate to Value, FinalTemperature to Value2,
        /// Resolution to Value3 and Sensitivity to Value4.
        /// </summary>
        public override string this[string index]
        {
            get
            {
                switch (index)
                {
                    case "Resolution":
                        return Value3;
                    case "Sensitivity":
                        return Value4;
                    case "RampRate":
                        return Value;
                    case "FinalTemperature":
                        return Value2;
                    default:
                       throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    // The key mapping here matches InstrumentItemSegment, where Value is
                    // RampRate and Value2 is FinalTemperature.
                    case "Resolution":
                        Value3 = value;
                        break;
                    case "Sensitivity":
                        Value4 = value;
                        break;
                    case "RampRate":
                        Value = value;
                        break;
                    case "FinalTemperature":
                        Value2 = value;
                        break;
                    default:
                       throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }
        }

        /// <summary>
        /// Supplied through the InstrumentItemSegment setter. The getter dereferences it, so the
        /// setter must run first.
        /// </summary>
        private IMercurySegment _instrumentItemSegment;
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Each read pushes all four values into the instrument segment as floats before
                // returning it.
                _instrumentItemSegment["RampRate"] = (float)_value;
                _instrumentItemSegment["FinalTemperature"] = (float)_value2;
                _instrumentItemSegment["Resolution"] = (float)_value3;
                _instrumentItemSegment["Sensitivity"] = (float)_value4;

                return _instrumentItemSegment;
            }
            set
            {
                // Loads all four values from the incoming segment without raising notifications,
                // then keeps the reference.
                _value = value["RampRate"];
                _value2 = value["FinalTemperature"];
                
                _value3 = value["Resolution"];
                _value4 = value["Sensitivity"];
                _instrumentItemSegment = value;
            }
        }
        /// <summary>
        /// Gets the estimated time of the segment
        /// </summary>
        protected override TimeSpan EstimatedTime { get { return TimeSpan.FromMinutes(Math.Abs(GetPreviousSetTemperature() - EndTemperature) / _value); } }

        public override string ToString()
        {
            if (_backupString == null)
            {
                // Joins the HiRes and Ramp captions, the ramp value and its units, the target
                // temperature and its units, then the resolution and sensitivity with their
                // captions. When _backupString is set, it replaces all of this.
                return string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}", Resources.HiRes, Resources.Ramp, Value, Units, Resources.to, Value2, Units2, Resources.Res, Value3, Resources.Sensitivity, Value4);
            }
            else
            {
                return _backupString;
            }
        }

        #endregion
        #region ITemperatureControlSegment Members

        /// <summary>
        /// Returns the final temperature as a float. EstimatedTime divides the gap between the
        /// previous set temperature and this value by the ramp rate: going from 50 to 300 at 20 per
        /// minute gives 250 / 20 = 12.5 minutes.
        /// </summary>
        public float EndTemperature
        {
            get
            {
                return (float)_value2;
            }

        }

        #endregion



        /// <summary>
        /// Checks for null and for the HiResSegment type before the base copy; no extra fields are
        /// copied.
        /// </summary>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as HiResSegment);
            base.CopyFrom(o);
        }
    }
}
