/*
 * Models an abort segment whose three editable values are a monitored signal, a comparison
 * direction and a numeric threshold. Each is shown as display text but stored as a number in the
 * fields _value, _value2 and _value3. The Value and Value2 setters turn display text into a code
 * string and pass it through UnitsService.ConvertFromDisplay, storing the result only when no
 * parse error is reported, while Value3 is parsed directly. InstrumentItemSegment copies the three
 * numbers to and from the instrument segment under the keys SignalToMonitor, AbortWhenLessThan and
 * Threshold, so it must be assigned before it is read.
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
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class AbortSegmentCombo : SegmentType3
    {
        /// <summary>
        /// Defaults are signal code 0 in the range 0 to 3, comparison code 0 in the range 0 to 1,
        /// and a threshold of 1 in the range -99999 to 99999, with the String_if and String_is
        /// resources as separators.
        /// </summary>
        public AbortSegmentCombo(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 0, 0, 3, Resources.String_if, 0, 0, 1, Resources.String_is, 1, -99999, 99999)
        { }

        /// <summary>
        /// Passes the AbortCombo segment type to the base, tagging the first two values with
        /// PanNumber and the threshold with Guid.Empty.
        /// </summary>
        public AbortSegmentCombo(IUnitsService unitsService, IMercuryInstrument instrumentService,
            double value, double minValue, double maxValue, string separator, double value2,
            double minValue2, double maxValue2, string separator2, double value3, double minValue3, double maxValue3)

            : base(SegmentType.AbortCombo, Resources.Abort, unitsService, instrumentService, 196630u, false,
            ThermalVariableConstants.PanNumber, value, minValue, maxValue, separator,
            ThermalVariableConstants.PanNumber, value2, minValue2, maxValue2, Guid.Empty, value3, minValue3, maxValue3, separator2)
        {
        
        }
        #region ISegment Members

        [DynamicRangeVariableValidator("MinValue", "MaxValue", "SignalToMonitor", false)]
        public override string Value
        {
            get
            {
                // The code is compared as invariant text, so only the exact whole numbers 0 to 3
                // match: 0 shows as wgtpercent, 1 as wgtpercentPerMin, 2 as mW and 3 as WperG.
                switch (_value.ToString(CultureInfo.InvariantCulture))
                {
                    case "0":
                        return Resources.wgtpercent;
                    case "1":
                        return Resources.wgtpercentPerMin;
                    case "2":
                        return Resources.mW;
                    case "3":
                        return Resources.WperG;
                }

                // Any code the switch did not match, such as 1.5 or 4, reaches this point and is
                // shown as WperG.
                if (_value.ToString(CultureInfo.InvariantCulture) == "0")
                    return Resources.mW;
                else
                    return Resources.WperG;
            }

            set
            {
                NumberParseErrorCode errorCode;
                var convertString = String.Empty;
                // Each recognized display name becomes its code string, and an unrecognized name
                // leaves convertString empty. Whether that empty string parses is left to
                // ConvertFromDisplay.
                if (value == Resources.wgtpercent)
                    convertString = "0";

                if (value == Resources.wgtpercentPerMin)
                    convertString = "1";

                if (value == Resources.mW)
                    convertString = "2";

                if (value == Resources.WperG)
                    convertString = "3";

                // Exceptions from the conversion are swallowed, so the stored code stays as it
                // was.
                try
                {
                    double unitValue = UnitsService.ConvertFromDisplay(UnitsGuid, convertString, out errorCode);

                    if (errorCode == NumberParseErrorCode.None)
                        SetProperty<double>(ref _value, unitValue, "Value");
                    else
                        RaisePropertyChanged("Value");   // force the invalid number back to the previous setting to bypass the Property 'set'
                }
                catch (Exception)
                {
                }

                // AsString is notified after every assignment, even one that stored nothing.
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "AbortWhenLessThan", false)]
        public override string Value2
        {
            get
            {
                // Only a code of exactly 1 shows as "<"; 0 and any other number show as ">".
                if (_value2.ToString(CultureInfo.InvariantCulture) == "1")
                    return "<";
                else
                    return ">";
            }
            set
            {
                NumberParseErrorCode errorCode;
                var convertString = String.Empty;
                // "<" maps to code 1 and ">" maps to 0, while any other text leaves the string
                // empty before conversion.
                if (value == "<")
                    convertString = "1";

                if (value == ">")
                    convertString = "0";

                try
                {
                    double unitValue = UnitsService.ConvertFromDisplay(UnitsGuid, convertString, out errorCode);

                    if (errorCode == NumberParseErrorCode.None)
                        SetProperty<double>(ref _value2, unitValue, "Value2");
                    else
                        RaisePropertyChanged("Value2");   // force the invalid number back to the previous setting to bypass the Property 'set'
                }
                catch (Exception)
                {
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "0", "")]
        public override string Value3
        {
            get
            {
                // Formats the threshold with group separators and three decimals in the current
                // culture, so 1234.5 becomes 1,234.500 under an English culture.
                return string.Format("{0:#,0.000}", _value3);
            }
            set
            {
                double result;
                // TryParse uses the current culture. On failure the old threshold stays, and the
                // notification makes bound views read it again.
                if (double.TryParse(value, out result))
                {
                    SetProperty<double>(ref _value3, result, "Value3");
                }
                else
                {
                    RaisePropertyChanged("Value3");
                }

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Holds the instrument segment supplied through InstrumentItemSegment. It stays null until
        /// that setter runs, and the getter dereferences it.
        /// </summary>
        private IMercurySegment _instrumentItemSegment;
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Pushes the current numbers into the instrument segment as floats on every read,
                // so the returned segment matches this object's fields.
                _instrumentItemSegment["SignalToMonitor"] = (float)_value;
                _instrumentItemSegment["AbortWhenLessThan"] = (float)_value2;
                _instrumentItemSegment["Threshold"] = (float)_value3;

                return _instrumentItemSegment;
            }
            set
            {
                // Loads the three numbers from the incoming segment before keeping a reference to
                // it, and raises no change notifications.
                _value = value["SignalToMonitor"];
                _value2 = value["AbortWhenLessThan"];
                _value3 = value["Threshold"];
                _instrumentItemSegment = value;
            }
        }
        /// <summary>
        /// Gets the estimated time of the segment
        /// </summary>
        protected override TimeSpan EstimatedTime { get { return TimeSpan.Zero; } }
        #endregion


        /// <summary>
        /// Rejects null and any object that isn't an AbortSegmentCombo before the base copy;
        /// nothing beyond the base state is copied.
        /// </summary>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as AbortSegmentCombo);
            base.CopyFrom(o);
        }

        public override string ToString()
        {
            // A non-null _backupString replaces the composed text. Otherwise the name, the
            // separators and the three display values are joined with single spaces.
            if (_backupString == null)
            {
                return string.Format("{0} {1} {2} {3} {4} {5}", Name, Separator, Value, Separator2, Value2, Value3);
            }
            else
            {
                return _backupString;
            }
        }
    }
}
