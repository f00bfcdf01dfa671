/*
 * Models an electromagnet segment with an on/off state and a percentage, storing the state in
 * _value and the percentage in _value2. Display text goes through the Value and Value2 setters,
 * and the indexer maps the keys OnOff and Percent onto them. InstrumentItemSegment copies both
 * values to and from a MercuryElectroMagnetSegment.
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
    public class ElectroMagnetSegment : SegmentType2
    {
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Defaults to on at 50 percent, with the percentage limited to 0 to 100 and the state to 0
        /// to 1.
        /// </summary>
        public ElectroMagnetSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 1, 0, 1, Resources.ON,50,0,100)
        { }
        public ElectroMagnetSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double percent)
            : this(unitService, instrumentService, 1, 0, 1, Resources.ON, percent,0,100)
        { }

        /// <summary>
        /// The state has no units id (Guid.Empty), and the percentage uses Integer1To100.
        /// </summary>
        public ElectroMagnetSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
            double value, double minValue, double maxValue, string separator, double value2,
            double minValue2, double maxValue2)
            : base(SegmentType.Magnet, Resources.Electromagnet, unitsService, instrumentService, 50528279u, false, Guid.Empty,
            value, minValue, maxValue, separator, VariableConstants.Integer1To100, value2, minValue2, maxValue2)
        { }



        #region ISegment Members

        public override string Value
        {
            get
            {
                // Only exactly 1 counts as on for display; any other number shows as OFF.
                if (_value != 1)
                    return Resources.OFF;
                else
                    return Resources.ON;
            }
            set
            {
                try
                {
                    // Any text other than the ON resource stores 0, including empty text and null,
                    // since string equality with null is false.
                    _value = value == Resources.ON ? 1 : 0;
                    // This notification is raised even when the state did not change, unlike the
                    // SetProperty path used by Value2.
                    RaisePropertyChanged("Value");
                }
                catch (Exception)
                {
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override bool ValueAsBool
        {
            get
            {
                // Any positive number reads as true here. The Value and ValueAsBool setters store
                // only 0 or 1, but the InstrumentItemSegment setter copies the enum's integer as
                // it is.
                if (_value > 0)
                    return true;
                else
                    return false;
            }
            set
            {
                _value = value ? 1 : 0;
                // Both Value and ValueAsBool are notified because they read the same field.
                RaisePropertyChanged("Value");
                RaisePropertyChanged("ValueAsBool");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2")]
        public override string Value2
        {
            get
            {
                // Shows one decimal in the current culture, so 50 becomes 50.0.
                return _value2.ToString("N1", CultureInfo.CurrentCulture);
            }
            set
            {
                var str = value;
                var sepDecimalIndex = str.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                // Keeps at most one digit after the decimal separator by truncating, not rounding.
                // For "12.345" the separator is at index 2 and 6 - 3 = 3 digits follow, so
                // Remove(4) leaves "12.3".
                if (sepDecimalIndex != -1 && str.Length - (sepDecimalIndex + 1) > 1)
                {
                    // Truncate number with just one decimal point
                    str = str.Remove(sepDecimalIndex + 1 + 1);
                }

                double result;
                // TryParse uses the current culture, matching the separator lookup above. On
                // failure the old percentage is kept.
                if (double.TryParse(str, out result))
                {
                    SetProperty<double>(ref _value2, result,"Value2");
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
                    case "OnOff":
                        return Value;
                    case "Percent":
                        return Value2;
                    default:
                       throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }

            set
            {
                switch (index)
                {
                    case "OnOff":
                        // Maps "0" to "yes" and anything else to "no" before calling the Value
                        // setter, which stores 1 only when its input equals the ON resource.
                        this.Value = value.Equals("0") ? "yes" : "no";
                        break;
                    case "Percent":
                        this.Value2 = value;
                        break;
                    default:
                       throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }
        }

        /// <summary>
        /// Gets or sets the mercury segment thats managed by this segment
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // The is test fails for null as well as for other segment types, so both cases
                // throw NullReferenceException.
                if (!(this._instrumentItemSegment is MercuryElectroMagnetSegment))
                    throw new NullReferenceException();

                (this._instrumentItemSegment as MercuryElectroMagnetSegment).OnOff = (OnOffEnum)_value;
                (this._instrumentItemSegment as MercuryElectroMagnetSegment).Percent = (float)_value2;
                return this._instrumentItemSegment;
            }
            set
            {
                if (!(value is MercuryElectroMagnetSegment))
                    throw new NullReferenceException();

                // Stores the enum's integer as the state and the percentage as read, without
                // raising change notifications.
                this._value = (int)(value as MercuryElectroMagnetSegment).OnOff;
                this._value2 = (value as MercuryElectroMagnetSegment).Percent;
                this._instrumentItemSegment = value;
            }
        }
        /// <summary>
        /// Gets the estimated time of the segment
        /// </summary>
        protected override TimeSpan EstimatedTime { get { return TimeSpan.Zero; } }

        #endregion
        public override string ToString()
        {
            if (_backupString == null)
            {
                // Reads _value directly, so only a state of exactly 1 shows ON, and the percentage
                // text is followed by a separate percent sign.
                return string.Format("{0} {1} {2} {3}", Resources.Electromagnet, _value==1?Resources.ON:Resources.OFF, Value2, "%");
            }
            else
            {
                return _backupString;
            }
        }




        /// <summary>
        /// Checks for null and for the ElectroMagnetSegment type before the base copy; nothing
        /// beyond the base state is copied.
        /// </summary>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as ElectroMagnetSegment);
            base.CopyFrom(o);
        }
    }
}
