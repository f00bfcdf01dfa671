/*
 * Holds a gas equilibration segment with three values: a whole-number gas line, a flow and a
 * pressure. Each value is shown and parsed through the units service with its own unit id.
 * InstrumentItemSegment writes them to the "GasLine", "Flow" and "Pressure" keys of an instrument
 * segment, scaling pressure by 1e-5 on the way out and by 1e5 on the way in. UpdateLimits lets
 * callers reset the flow and pressure ranges, and CopyFrom takes a matching segment through the
 * base copy.
 */
using System;
using System.Globalization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class EquilibratePressureSegment : SegmentType3, IGasAffectedSegment
    {
        #region Constructor

        public EquilibratePressureSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
   : this(unitService, instrumentService, 1, 1, 3, "" , 10, 10, 100, "", 120000, 0, 8000000)
        { }

        public EquilibratePressureSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator, double value2, double minValue2, double maxValue2, string separator2, double value3, double minValue3, double maxValue3)
            : base(SegmentType.EquilibratePressure, Resources.EquilibratePressure, unitsService, instrumentService, 196659u, false, VariableConstants.Integer1To100, value, minValue, maxValue, separator, VariableConstants.Flow1, value2, minValue2, maxValue2, ThermalVariableConstants.Pressure, value3, minValue3, maxValue3, separator2)
        { }

        #endregion

        #region Properties

        [DynamicRangeVariableValidator("MinValue", "MaxValue")]
        public override string Value
        {
            get
            {
                var valueAsString = UnitsService.ConvertToDisplay(UnitsGuid, _value);
                // The display text is parsed back with the current culture; if it does not parse,
                // an empty string is shown rather than an exception being thrown.
                if (!Double.TryParse(valueAsString, out var valueAsDouble))
                {
                    return string.Empty;
                }
                // Truncates toward zero and formats without group separators, so a display value
                // of 2.9 shows as "2".
                return Math.Truncate(valueAsDouble).ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                var unitErrorCode = default(NumberParseErrorCode);
                var v = UnitsService.ConvertFromDisplay(UnitsGuid, value, out unitErrorCode);

                if (unitErrorCode == NumberParseErrorCode.None)
                {
                    // The cast to int drops any fraction, so entering 2.7 stores 2.
                    SetProperty(ref _value, (int) v);
                }
                else
                {
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2")]
        public override string Value2
        {
            // Flow is shown through its own unit id, without the truncation applied to the gas
            // line.
            get { return UnitsService.ConvertToDisplay(UnitsGuid2, _value2); }
            set
            {
                var unitErrorCode = default(NumberParseErrorCode);
                var v = UnitsService.ConvertFromDisplay(UnitsGuid2, value, out unitErrorCode);
                if (unitErrorCode == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value2, v);
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "Pressure", false)]
        public override string Value3
        {
            get { return UnitsService.ConvertToDisplay(UnitsGuid3, _value3); }
            set
            {
                // Pressure text goes through TruncateStringValueToDouble with the third unit id
                // instead of a plain conversion.
                var v = TruncateStringValueToDouble(value, UnitsGuid3, out var unitErrorCode);
                if (unitErrorCode == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value3, v);
                }
                else
                {
                    RaisePropertyChanged("Value3");
                }
                RaisePropertyChanged("AsString");
            }
        }

        private IMercurySegment _instrumentItemSegment;
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Each read overwrites the instrument segment with the current values; pressure
                // leaves scaled, so a stored 120000 becomes 1.2.
                _instrumentItemSegment["GasLine"] = (float)_value;
                _instrumentItemSegment["Flow"] = (float)_value2;
                _instrumentItemSegment["Pressure"] = (float)_value3 * 1.0e-5f;
                return _instrumentItemSegment;
            }
            set
            {
                _value = value["GasLine"];
                _value2 = value["Flow"];
                // Loading reverses the scale, so an instrument pressure of 1.2 becomes about
                // 120000 in stored units; float arithmetic can leave a small rounding difference.
                _value3 = value["Pressure"] * 1.0e5f;
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                return TimeSpan.Zero;
            }
        }
        #endregion

        #region Functions
        public override string ToString()
        {
            if (_backupString == null)
            {
                // Composes the name, the line label and each value with its units; the text ends
                // with a space.
                return $"{Name} {Resources.Line} {Value} {Units} {Value2} {Units2} {Value3} {Units3} ";
            }
            return _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as EquilibratePressureSegment);
            base.CopyFrom(o);
        }

        /// <summary>
        /// The temperature arguments are ignored and the gas line range stays fixed; only the flow
        /// and pressure limits change.
        /// </summary>
        public void UpdateLimits(
            double tempMax,
            double tempMin,
            double pressureMax,
            double pressureMin,
            double flowMax,
            double flowMin)
        {
            MaxValue2 = flowMax;
            MinValue2 = flowMin;
            MaxValue3 = pressureMax;
            MinValue3 = pressureMin;
        }
        #endregion
    }
}
