/*
 * Models an equilibrate step with two settings: a temperature in _value and a pressure in _value2.
 * Temperature is kept to whole numbers: the Value setter drops the fraction of the converted
 * input, and the getter truncates the displayed number. Pressure uses the same 100000 scaling as
 * the single-pressure equilibrate segment, so the instrument's "EquilibratePressure" entry is
 * _value2 divided by 100000. InstrumentItemSegment copies both settings from the instrument object
 * when it is set, and writes them back into that same object on each read. UpdateLimits replaces
 * both the temperature range and the pressure range.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using System.Xml.Serialization;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class EquilibrateTPSegment750 : SegmentType2, ITemperatureControlSegment, IGasAffectedSegment
    {

        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// The defaults are a temperature of 50 within the instrument temperature limits, a
        /// pressure of 200000 on the segment scale and an empty separator.
        /// </summary>
        public EquilibrateTPSegment750(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 50,
                instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature, "", 200000, instrumentService.Limits.MinPressure * 100000, instrumentService.Limits.MaxPressure * 100000)
        {
        }

        /// <summary>
        /// Here the pressure range is given the instrument's pressure limits scaled by 100000, and the
        /// temperature range is fixed at 0.01 to 200.
        /// </summary>
        public EquilibrateTPSegment750(IUnitsService unitService, IMercuryInstrument instrumentService, double temperature, double pressure)
            : this(unitService, instrumentService, temperature, 0.01, 200, "", pressure, instrumentService.Limits.MinPressure * 100000, instrumentService.Limits.MaxPressure * 100000)
        {
        }

        public EquilibrateTPSegment750(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator, double value2, double minValue2, double maxValue2)
            : base(SegmentType.EquilibrateTP750, Resources.EquilibrateTP, unitsService, instrumentService, 0x00030050, true, Segment.TemperatureVariable, value, minValue, maxValue, separator, ThermalVariableConstants.Pressure, value2, minValue2, maxValue2)
        {
            // Sets the pressure bounds from the passed arguments again after the base constructor
            // has run.
            MinValue2 = minValue2;
            MaxValue2 = maxValue2;
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Temperature")]
        public override string Value
        {
            get
            {

                double v;
                // Returns an empty string when the converted display text does not parse as a
                // number. Otherwise the number is truncated, so 49.8 shows as 49, and it is
                // formatted with the invariant culture.
                if (!double.TryParse(UnitsService.ConvertToDisplay(UnitsGuid, _value), out v))
                {
                    return String.Empty;
                }

                return Math.Truncate(v).ToString(CultureInfo.InvariantCulture);
            }

            set
            {
                NumberParseErrorCode code;
                double doubleValue = UnitsService.ConvertFromDisplay(UnitsGuid, value, out code);
                if (code == NumberParseErrorCode.None)
                {
                    // The cast to int drops the fraction toward zero, so 37.9 stores 37 and -2.5
                    // stores -2.
                    int tempDoubleValue = (int)doubleValue;
                    SetProperty(ref _value, tempDoubleValue, "Value");
                }
                else
                {
                    RaisePropertyChanged("Value");
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "Pressure")]
        public override string Value2
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid2, _value2, false, 5);
            }
            set
            {
                NumberParseErrorCode code;
                // If the pressure fails to parse, _value2 stays unchanged and Value2 is raised
                // again so the view refreshes.
                double doubleValue = TruncateStringValueToDouble(value, UnitsGuid2, out code);
                if (code == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value2, doubleValue, "Value2");
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Writes the pressure directly without parsing or unit conversion, then raises every
        /// notification that depends on it.
        /// </summary>
        public void SetDoubleValue(double value)
        {
            _value2 = value;
            RaisePropertyChanged("Value2");
            RaisePropertyChanged("DoubleValue2");
            RaisePropertyChanged("AsString");
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // A null instrument object is returned as it is, and the setter stores a null
                // without reading any values.
                if (_instrumentItemSegment != null)
                {
                    _instrumentItemSegment["EquilibrateTemperature"] = (float)_value;
                    _instrumentItemSegment["EquilibratePressure"] = (float)_value2 * 1e-05f;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    _value = value["EquilibrateTemperature"];
                    // For example, an instrument pressure of 3 becomes 300000 here.
                    _value2 = value["EquilibratePressure"] * 100000f;
                }
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                return new TimeSpan();
            }
        }

        public override string ToString()
        {
            // Builds the name, the Line resource, then the temperature and the pressure, each
            // followed by its units, unless a backup string is set.
            return (_backupString == null)
                       ? String.Format("{0} {1} {2} {3} {4} {5}", Name, Resources.Line, Value, Units, Value2, Units2)
                       : _backupString;
        }
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            CheckParameter.ForAsFailure(o as EquilibrateTPSegment750);
            base.CopyFrom(o);
        }

        /// <summary>
        /// Reports the stored whole-number temperature as a float.
        /// </summary>
        public float EndTemperature
        {
            get { return (float)_value; }
        }

        /// <summary>
        /// Unlike the single-pressure equilibrate segment, this applies both the temperature and
        /// the pressure bounds, and it ignores the flow bounds.
        /// </summary>
        public void UpdateLimits(double tempMax, double tempMin, double pressureMax, double pressureMin, double flowMax, double flowMin)
        {
            MaxValue = tempMax;
            MinValue = tempMin;
            MaxValue2 = pressureMax;
            MinValue2 = pressureMin;
        }
    }
}
