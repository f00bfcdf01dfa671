/*
 * Holds a stepped pressure segment with a step size in the first value, a dwell time in the second
 * and a final pressure in the third. Step and final pressure go through the units service and
 * TruncateStringValueToDouble, while the dwell time is parsed and formatted as a plain number in
 * the current culture. InstrumentItemSegment exchanges the three values with the instrument
 * segment's "StepSize", "DwellTime" and "FinalPressure" keys. It scales both pressures by 1e-5
 * outward and by 1e5 inward.
 */
using System;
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
    public class StepPressureSegment : SegmentType3, IGasAffectedSegment
    {
        #region Constructor
        public StepPressureSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator, double value2, double minValue2, double maxValue2, string separator2, double value3, double minValue3, double maxValue3)
            : base(SegmentType.StepPressure, Resources.StepPressure, unitsService, instrumentService, 196660u, true, ThermalVariableConstants.Pressure, value, minValue, maxValue, separator, VariableConstants.TimeMinutes, value2, minValue2, maxValue2, ThermalVariableConstants.Pressure, value3, minValue3, maxValue3, separator2)
        { }

        /// <summary>
        /// Defaults: step 100000 within 10000 to 4000000, dwell 1 within 0.1 to 1000, and final
        /// pressure 120000, with its range taken from the instrument's limits scaled by 1e5, so the
        /// instrument service must be non-null here; the For and to resource strings become the
        /// separators.
        /// </summary>
        public StepPressureSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 100000, 10000, 4000000, Resources.For, 1, 0.1, 1000, Resources.to, 120000, instrumentService.Limits.MinPressure * 1.0e5f, instrumentService.Limits.MaxPressure*1.0e5f)
        { }

        #endregion

        #region Properties

        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Pressure", false)]
        public override string Value
        {
            get { return UnitsService.ConvertToDisplay(UnitsGuid, _value); }
            set
            {
                var v = TruncateStringValueToDouble(value, UnitsGuid, out var unitErrorCode);
                if (unitErrorCode == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, v);
                }
                else
                {
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", false)]
        public override string Value2
        {
            // One decimal with group separators in the current culture, so 1234 reads "1,234.0".
            get { return String.Format("{0:#,0.0}", _value2); }
            set
            {
                // No unit conversion or truncation is applied to the dwell time; a failed parse
                // keeps the old number and raises "Value2" so bindings redisplay it.
                if (Double.TryParse(value, out var result))
                {
                    SetProperty(ref _value2, result);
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
                // With no instrument segment held, the getter returns null without writing
                // anything.
                if (_instrumentItemSegment != null)
                {
                    // Example: a step of 100000 is sent as 1.0 and a final pressure of 120000 as
                    // 1.2.
                    _instrumentItemSegment["StepSize"] = (float)_value * 1.0e-5f;
                    _instrumentItemSegment["DwellTime"] = (float)_value2;
                    _instrumentItemSegment["FinalPressure"] = (float)_value3 * 1.0e-5f;
                }
                return _instrumentItemSegment;
            }
            set
            {
                // Storing null keeps the current values and only clears the held segment.
                if (value != null)
                {
                    _value = value["StepSize"] * 1.0e5f;
                    _value2 = value["DwellTime"];
                    _value3 = value["FinalPressure"] * 1.0e5f;
                }

                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                // Always zero; no duration is derived from the step or dwell values.
                return new TimeSpan(0, 0, 0);
            }
        }
        #endregion

        #region Functions
        public override string ToString()
        {
            if (_backupString == null)
            {
                // Orders the text as name, step and its unit, the first separator, dwell and its
                // unit, then the second separator, final pressure and its unit.
                return $"{Name} {Value} {Units} {Separator} {Value2} {Units2} {Separator2} {Value3} {Units3}";
            }
            return _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as StepPressureSegment);
            base.CopyFrom(o);
        }

        /// <summary>
        /// Only the final pressure range follows the limits; the step range stays at what the
        /// constructor set, and temperature and flow are ignored.
        /// </summary>
        public void UpdateLimits(
            double tempMax,
            double tempMin,
            double pressureMax,
            double pressureMin,
            double flowMax,
            double flowMin)
        {
            MaxValue3 = pressureMax;
            MinValue3 = pressureMin;
        }
        #endregion
    }
}
