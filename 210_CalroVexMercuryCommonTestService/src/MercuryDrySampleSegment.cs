/*
 * Models a dry-sample segment holding a temperature and a time in minutes. Both are exposed as
 * formatted text for editing and mirrored into an instrument segment record under the Temperature
 * and Time keys. The setters parse with Double.TryParse and announce changes.
 * InstrumentItemSegment writes the current values into the record on each read and loads them when
 * a record is assigned, while EstimatedTime reports the remaining time while running and the full
 * time otherwise.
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
    public class MercuryDrySampleSegment : SegmentType2
    {
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Defaults: temperature 5.0 within 5 to 85, and time 10 within 0 to 100000.
        /// </summary>
        public MercuryDrySampleSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : 
            this(unitService, instrumentService, 5.0, 5.0, 85.0, 10, 0.0, 100000.0)
        {
        }

        public MercuryDrySampleSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                                double value, double minValue, double maxValue, double value2, double minValue2, double maxValue2) :
            base(SegmentType.DrySample, Resources.DrySample, unitsService, instrumentService, 196702, false, VariableConstants.Temperature, 
            value, minValue, maxValue, Resources.For, VariableConstants.TimeMinutes, value2, minValue2, maxValue2)
        {
        }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue", "MaxValue", "FromLocation", false)]
        public override string Value
        {
            get
            {
                // Two decimals, e.g. 85 shows as 85.00.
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
                    // Unparsable text leaves _value as it was and re-announces Value so listeners
                    // show the stored number again.
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue2", "MaxValue2", "ToLocation", false)]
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
                    // Values are narrowed to float on each read, so the record reflects the latest
                    // edits.
                    _instrumentItemSegment["Temperature"] = (float)_value;
                    _instrumentItemSegment["Time"] = (float)_value2;
                }
                return _instrumentItemSegment;
            } 
            set 
            {
                if (value != null)
                {
                    // Assigning a record copies its values in without change notifications; null
                    // keeps the numbers and clears the record.
                    _value = value["Temperature"];
                    _value2 = value["Time"];
                }
                _instrumentItemSegment = value;
            } 
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                if (Status == SegmentStatus.Running)
                {
                    // While running, remaining time is the configured minutes minus the time since
                    // StartTime. With _value2 at 10 and a start 3 minutes ago this gives 7
                    // minutes, and it goes negative once the time is exceeded.
                    return TimeSpan.FromMinutes(_value2) - (DateTime.Now - StartTime);
                }
                // In any other status the full configured duration is reported.
                return TimeSpan.FromMinutes(_value2);
            }
        }

        public override string ToString()
        {
            if (_backupString != null)
                return _backupString;
            // Name, value, units, separator, value2 and units2 joined by spaces, unless
            // _backupString is set.
            return string.Format("{0} {1} {2} {3} {4} {5}", Name, Value, Units, Separator, Value2, Units2);
        }
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The as-cast yields null for any other segment type, and that null is what the check
            // receives.
            CheckParameter.ForAsFailure(o as MercuryDrySampleSegment);
            base.CopyFrom(o);
        }
    }
}
