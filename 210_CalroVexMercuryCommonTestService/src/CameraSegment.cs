/*
 * Models a step that switches image capture on or off and sets its frame rate, storing the switch
 * as 0 or 1 in _value and the rate in _value2. Value shows and accepts the switch as text, and
 * ValueAsBool as a bool. The indexer translates the instrument's "TurnOn" text into the yes/no
 * form that Value expects. InstrumentItemSegment copies both numbers to and from the
 * instrument-side segment, and ToString includes the rate only when capture is on.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class CameraSegment : SegmentType2
    {
        /// <summary>
        /// Defaults to capture off within 0 to 1 and a rate of 30 within 1 to 60.
        /// </summary>
        public CameraSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 0.0, 0.0, 1.0, Resources.FrameRate, 30.0, 1, 60.0)
        {
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CameraSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator,
            double value2, double minValue2, double maxValue2) : base(SegmentType.CameraImage, Resources.Image, unitsService, instrumentService, 196637u, false,
                Guid.Empty, value, minValue, maxValue, separator, Guid.Empty, value2, minValue2, maxValue2)
        {
        }

        public override string Value
        {
            get
            {
                // Only exactly 1.0 reads as ON, whereas ValueAsBool treats any positive value as
                // true.
                if (_value == 1.0)
                {
                    return Resources.ON;
                }
                return Resources.OFF;
            }
            set
            {
                NumberParseErrorCode numberParseError = NumberParseErrorCode.None;
                string newValue;
                // Only "yes" and "True" switch capture on. Every other text, including "no", an
                // empty string or lower-case "true", maps to "0".
                if (value == "yes" || value == "True")
                {
                    newValue = "1";
                }
                else newValue = "0";
                // Any exception from the units conversion is swallowed and _value stays as it was.
                // AsString is still raised afterwards.
                try{
                    double newValueConverted = UnitsService.ConvertFromDisplay(UnitsGuid, newValue, out numberParseError);
                    if (numberParseError == NumberParseErrorCode.None)
                    {
                        SetProperty<double>(ref _value, newValueConverted, "Value");
                    }
                    else
                    {
                        RaisePropertyChanged("Value");
                    }
                }
                catch (Exception) { }                
                
                RaisePropertyChanged("AsString");
            }
        }

        public override bool ValueAsBool
        {
            get
            {
                if (_value > 0)
                {
                    return true;
                }
                return false;
            }
            set
            {
                // Writes the field directly instead of through SetProperty, so both notifications
                // are raised even when the value does not change.
                _value = value ? 1 : 0;
                RaisePropertyChanged("Value");
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2")]
        public override string Value2
        {
            get
            {
                // Formats with thousands separators and two decimals in the current culture, so 30
                // shows as "30.00".
                return string.Format("{0:#,0.00}", _value2);
            }
            set
            {
                double newValue;
                // double.TryParse uses the current culture. Text that cannot be parsed keeps the
                // old rate and re-raises Value2.
                if (double.TryParse(value, out newValue))
                {
                    SetProperty<double>(ref _value2, newValue, "Value2");
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override string this[string index]
        {
            get
            {
                switch (index)
                {
                    case "TurnOn":
                        return Value;

                    case "FrameRate":
                        return Value2;

                    default:
                        throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "TurnOn":
                        // "0" becomes "no" and any other string becomes "yes", which the Value
                        // setter turns into 0 and 1.
                        Value = value.Equals("0") ? "no" : "yes";
                        break;

                    case "FrameRate":
                        Value2 = value;
                        break;

                    default:
                        throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // The held segment is updated in place, so one must have been assigned through the
                // setter before this is read.
                _instrumentItemSegment["TurnOn"] = (float)_value;
                _instrumentItemSegment["FrameRate"] = (float)_value2;
                return _instrumentItemSegment;
            }
            set
            {
                _value = value["TurnOn"];
                _value2 = value["FrameRate"];
                _instrumentItemSegment = value;
            }
        }

        private IMercurySegment _instrumentItemSegment;

        protected override TimeSpan EstimatedTime
        {
            get
            {
                return TimeSpan.Zero;
            }
        }

        public override string ToString()
        {
            if (_backupString == null)
            {
                // Compares against the localized ON text that Value returns, so the rate appears
                // only when _value is exactly 1.
                if (Value == Resources.ON)
                {
                    return string.Format("{0} {1}, {2} {3}", Name, Value, Value2, Resources.secperimage);
                }
                return string.Format("{0} {1}", Name, Value);
            }
            return _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            // Only another CameraSegment is accepted as the copy source.
            CheckParameter.ForAsFailure(o as CameraSegment, null);

            base.CopyFrom(o);
        }
    }
}
