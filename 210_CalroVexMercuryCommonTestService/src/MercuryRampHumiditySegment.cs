/*
 * Models a humidity ramp segment with a ramp rate and a final humidity. Both are mirrored into an
 * instrument segment record under HumidityRate and FinalHumidity, and the final humidity is
 * exposed to humidity tracking through EndHumidity. Text setters parse with Double.TryParse and
 * announce changes, while InstrumentItemSegment refreshes the record on every read and loads the
 * fields when a record is assigned. EstimatedTime divides the distance from the humidity given by
 * GetPreviousSetHumidity to the final humidity by the rate.
 */
using System;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class MercuryRampHumiditySegment : SegmentType2, IHumidityControlSegment
    {
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Defaults: rate 0.4 within 0.1 to 0.5, and final humidity 10.0 within 0 to 98.
        /// </summary>
        public MercuryRampHumiditySegment(IUnitsService unitService, IMercuryInstrument instrumentService) : 
            this(unitService, instrumentService, 0.4, 0.1, 0.5, 10.0, 0.0, 98.0)
        {
        }

        /// <summary>
        /// Starts true; the setter raises a change on each assignment, even if the value is
        /// unchanged.
        /// </summary>
        private bool _isIncompatibleValues = true;

        public MercuryRampHumiditySegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                                   double value, double minValue, double maxValue, double value2, double minValue2, double maxValue2) :
            base(SegmentType.RampHumidity, Resources.RampHumidity, unitsService, instrumentService, 196699, false, 
                ThermalVariableConstants.HumidityRampRate, value, minValue, maxValue, Resources.to,
                ThermalVariableConstants.Humidity, value2, minValue2, maxValue2)
        {
        }

        public bool IsIncompatibleValues
        {
            get
            {
                return _isIncompatibleValues;
            }

            set
            {
                _isIncompatibleValues = value;
                RaisePropertyChanged("IsIncompatibleValues");
            }
        }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue", "MaxValue", "HumidityRampRate", false)]
        public override string Value
        {

            get
            {
                // Two decimals, so the default rate 0.4 shows as 0.40.
                return string.Format("{0:#,0.00}", _value);
            }
            set
            {
                double valueNew;
                if (Double.TryParse(value, out valueNew))
                {
                    SetProperty(ref _value, valueNew, "Value");
                }
                else
                {
                    // Rejected text keeps the stored rate and re-announces Value.
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue2", "MaxValue2", "Humidity", false)]
        public override string Value2
        {
            get
            {
                return string.Format("{0:#,0.00}", _value2);
            }
            set
            {
                double valueNew;
                if (Double.TryParse(value, out valueNew))
                {
                    SetProperty(ref _value2, valueNew, "Value2");
                }
                else
                {
                    // A failed parse keeps _value2 and re-announces Value2 so listeners reread it.
                    RaisePropertyChanged("Value2");
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override IMercurySegment InstrumentItemSegment 
        {
            get
            {
                if (_instrumentItemSegment != null)
                {
                    // Narrowed to float on each read, so the record carries the latest rate and
                    // final humidity.
                    _instrumentItemSegment["HumidityRate"] = (float)_value;
                    _instrumentItemSegment["FinalHumidity"] = (float)_value2;
                }
                return _instrumentItemSegment;
            } 
            set 
            {
                if (value != null)
                {
                    // Copied in without notifications; null clears the record and leaves the
                    // numbers.
                    _value = value["HumidityRate"];
                    _value2 = value["FinalHumidity"];
                }
                _instrumentItemSegment = value;
            } 
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                // A zero rate returns zero instead of reaching the division below.
                if (_value == 0)
                    return TimeSpan.Zero;
                // Example: previous humidity 20, final 80 and rate 0.4 give 60 / 0.4 = 150
                // minutes; Math.Abs makes a falling ramp count the same as a rising one.
                return TimeSpan.FromMinutes((Math.Abs(GetPreviousSetHumidity() - EndHumidity))/_value);
            }
        }

        public override string ToString()
        {
            if (_backupString != null)
                return _backupString;
            return string.Format("{0} {1} {2} {3} {4} {5}", Name, Value, Units, Separator, Value2, Units2);
        }
        /// <summary>
        /// Final humidity target as float, read from _value2.
        /// </summary>
        public float EndHumidity
        {
            get { return (float)_value2; }
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The check receives null when o is another segment type.
            CheckParameter.ForAsFailure(o as MercuryRampHumiditySegment);
            base.CopyFrom(o);
        }
    }
}
