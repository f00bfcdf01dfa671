/*
 * Models a step that selects a gas line and sets its flow and pressure, held in _value, _value2
 * and _value3. Value keeps the line as a whole number, Value2 handles flow as plain text without
 * unit conversion, and Value3 converts pressure through the units service. InstrumentItemSegment
 * exchanges the three numbers with the instrument-side segment, scaling pressure by 0.00001 on the
 * way out and by 100000 on the way in. UpdateLimits replaces the flow and pressure bounds and then
 * revalidates.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Serialization;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class GasLineAndPressureSegment : SegmentType3, IGasAffectedSegment
    {
        public GasLineAndPressureSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 1, 1, 3, "", 10, 10, 100, "", 120000, 0, 8000000)
        {
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public GasLineAndPressureSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator,
            double value2, double minValue2, double maxValue2, string separator2, double value3, double minValue3, double maxValue3)
            : base(SegmentType.GasInfo, Resources.GasLineAndPressure, unitsService, instrumentService, 196638u, false, VariableConstants.Integer1To100, value, minValue, maxValue, separator,
                VariableConstants.Flow1, value2, minValue2, maxValue2, ThermalVariableConstants.Pressure, value3, minValue3, maxValue3, separator2)
        {
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Integer1To100", Numeric = false)]
        public override string Value
        {
            get
            {
                double outputValue;
                // If the units service returns text that does not parse as a double, an empty
                // string is shown. Otherwise the fraction is dropped, so 2.7 shows as "2".
                if (!double.TryParse(UnitsService.ConvertToDisplay(UnitsGuid, _value), out outputValue))
                {
                    return string.Empty;
                }

                outputValue = Math.Truncate(outputValue);
                return outputValue.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                NumberParseErrorCode numberParseError;
                double newValue = UnitsService.ConvertFromDisplay(UnitsGuid, value, out numberParseError);
                if (numberParseError == NumberParseErrorCode.None)
                {
                    // The cast to int truncates toward zero, so a converted 2.9 is stored as 2.
                    SetProperty<double>(ref _value, (int)newValue, "Value");
                }
                else
                {
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", Numeric = false)]
        public override string Value2
        {
            get
            {
                // Shows flow with thousands separators and two decimals in the current culture.
                // The setter parses with double.TryParse, so text that cannot be parsed keeps the
                // old flow.
                return string.Format("{0:#,0.00}", _value2);
            }
            set
            {
                double newValue;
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

        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "Pressure", Numeric = false)]
        public override string Value3
        {
            get { return UnitsService.ConvertToDisplay(UnitsGuid3, _value3, false, 0); }
            set
            {
                NumberParseErrorCode numberParseError;
                // Unlike the percent fields of the blend steps, this parse overload takes the
                // pressure unit id, UnitsGuid3.
                var newValue = TruncateStringValueToDouble(value, UnitsGuid3, out numberParseError);
                if (numberParseError == NumberParseErrorCode.None)
                {
                    SetProperty<double>(ref _value3, newValue, "Value3");
                }
                else
                {
                    RaisePropertyChanged("Value3");
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Unlike the other step types here, a null held segment is accepted in both
                // directions and passed through unchanged.
                if (_instrumentItemSegment != null)
                {
                    _instrumentItemSegment["GasLine"] = (float)_value;
                    _instrumentItemSegment["Flow"] = (float)_value2;
                    // The default stored pressure of 120000 is sent as 1.2, and the setter
                    // multiplies by 100000 to restore it.
                    _instrumentItemSegment["Pressure"] = (float)_value3 * 0.00001f;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    _value = value["GasLine"];
                    _value2 = value["Flow"];
                    _value3 = value["Pressure"] * 100000;
                }
                _instrumentItemSegment = value;
            }
        }

        private IMercurySegment _instrumentItemSegment;

        protected override TimeSpan EstimatedTime
        {
            get
            {
                return new TimeSpan(0, 0, 0);
            }
        }

        public override string ToString()
        {
            if (_backupString == null)
            {
                // Without a backup string, the text lists line, flow and pressure, each followed
                // by its unit label.
                return string.Format("{0} {1} {2} {3} {4} {5} {6} {7}", Name, Resources.Line, Value, Units, Value2, Units2, Value3, Units3);
            }
            return _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            CheckParameter.ForAsFailure(o as GasLineAndPressureSegment, null);

            base.CopyFrom(o);
        }

        /// <summary>
        /// The validators on Value2 and Value3 name these bounds, so the bounds are set before
        /// ValidateProperties runs.
        /// </summary>
        public void UpdateLimits(double tempMax, double tempMin, double pressureMax, double pressureMin, double flowMax, double flowMin)
        {
            MaxValue2 = flowMax;
            MinValue2 = flowMin;
            MaxValue3 = pressureMax;
            MinValue3 = pressureMin;

            ValidateProperties();
        }
    }
}
