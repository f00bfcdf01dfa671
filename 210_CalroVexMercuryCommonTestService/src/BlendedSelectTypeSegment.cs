/*
 * Models a step that picks an input line and a gas type for blending, held in _value and _value2
 * with no unit conversion, since both unit ids are Guid.Empty. Text written to Value or Value2 is
 * parsed as an integer. The indexer maps "InputLine" and "GasType" onto these properties, and
 * InstrumentItemSegment moves both numbers to and from the instrument-side segment as floats.
 * ToString shows the gas type as a MercurySourceTwoGasType name.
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
using System.Globalization;
using System.Xml.Serialization;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class BlendedSelectTypeSegment : SegmentType2
    {
        public BlendedSelectTypeSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 1, 1, 4, Resources.GasType, 0, 0, 5)
        {
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public BlendedSelectTypeSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator,
            double value2, double minValue2, double maxValue2)
            : base(SegmentType.BlendedGasTypeSelection, Resources.BlendingGasTypeSelection, unitsService, instrumentService, 50528292u, false, Guid.Empty, value, minValue, maxValue, separator,
                Guid.Empty, value2, minValue2, maxValue2)
        {
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue")]
        public override string Value
        {
            get { return _value.ToString(CultureInfo.InvariantCulture); }
            // int.Parse accepts only whole-number text, so "2.5" or an empty string throws
            // FormatException and _value stays unchanged. The getter formats with the invariant
            // culture, and Value2 follows the same rules.
            set
            {
                SetProperty<double>(ref _value, int.Parse(value), "Value");
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2")]
        public override string Value2
        {
            get { return _value2.ToString(CultureInfo.InvariantCulture); }
            set
            {
                SetProperty<double>(ref _value2, int.Parse(value), "Value2");
                RaisePropertyChanged("AsString");
            }
        }

        public override string this[string index]
        {
            get
            {
                switch (index)
                {
                    case "InputLine":
                        return Value;

                    case "GasType":
                        return Value2;

                    default:
                        // Any name other than "InputLine" or "GasType" throws, and the setter does
                        // the same.
                        throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "InputLine":
                        Value = value;
                        break;

                    case "GasType":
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
                // Both values are written into the held segment before it is returned, so a
                // segment must have been assigned through the setter first.
                _instrumentItemSegment["InputLine"] = (float)_value;
                _instrumentItemSegment["GasType"] = (float)_value2;
                return _instrumentItemSegment;
            }
            set
            {
                _value = value["InputLine"];
                _value2 = value["GasType"];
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
                // Value2 is parsed back to an int and cast to the enum. A number with no matching
                // member prints as the bare number.
                return string.Format("{0} {1} {2} {3}", Resources.Gas, Value, Resources.GasType, (MercurySourceTwoGasType)int.Parse(Value2));
            }
            return _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            // Only another BlendedSelectTypeSegment is accepted as the copy source.
            CheckParameter.ForAsFailure(o as BlendedSelectTypeSegment, null);

            base.CopyFrom(o);
        }
    }
}
