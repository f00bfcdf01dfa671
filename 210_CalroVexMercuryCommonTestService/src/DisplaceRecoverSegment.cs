/*
 * Models a segment with two values, a displace time and a recover time, both in minutes. Each is
 * edited as text and exchanged with an instrument segment object. The text setters parse into the
 * inherited _value and _value2 fields. The InstrumentItemSegment getter writes those fields into
 * the instrument object under DisplaceTime and RecoverTime on every read, and its setter loads
 * them back out.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class DisplaceRecoverSegment : SegmentType2
    {
        /// <summary>
        /// Defaults are a displace time of 10 and a recover time of 20, each limited to 0 through
        /// 1000.
        /// </summary>
        public DisplaceRecoverSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : this(unitService, instrumentService, 10, 0, 1000, 20, 0, 1000)
        {
        }
        private bool _isIncompatibleValues = true;

        public DisplaceRecoverSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue,
            double value2, double minValue2, double maxValue2) : base(
            SegmentType.DisplaceRecover, Resources.DisplaceTime, unitsService, instrumentService,196681u , false, ThermalVariableConstants.TimeInMinutes,
            value, minValue, maxValue, Resources.RecoverTime, ThermalVariableConstants.TimeInMinutes, value2, minValue2, maxValue2)
        {
            Name = Resources.DisplaceRecover;
        }


        public bool IsIncompatibleValues
        {
            get => _isIncompatibleValues;
            set
            {
                _isIncompatibleValues = value;
                RaisePropertyChanged("IsIncompatibleValues");
            }
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue", "FromLocation", false)]
        public override string Value
        {
            // Formats with a group separator and two decimals, so 1234.5 reads as 1,234.50; the
            // default double.TryParse in the setter accepts group separators, so that text parses
            // back.
            get => string.Format("{0:#,0.00}", _value);
            set
            {
                if (double.TryParse(value, out var doubleValue))
                {
                    SetProperty(ref _value, doubleValue, "Value");
                }
                else
                {
                    // A parse failure keeps the stored value but still raises a notification, so a
                    // bound view rereads the getter and shows the last accepted value.
                    RaisePropertyChanged("Value");
                }

                // Raised on both paths because the summary text depends on this value.
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "ToLocation", false)]
        public override string Value2
        {
            get => string.Format("{0:#,0.00}", _value2);
            set
            {
                if (double.TryParse(value, out var doubleValue))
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

        private IMercurySegment _instrumentItemSegment;

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Values are copied in on each read, narrowed to float, so callers receive the
                // current edits.
                if (_instrumentItemSegment != null)
                {
                    _instrumentItemSegment["DisplaceTime"] = (float)_value;
                    _instrumentItemSegment["RecoverTime"] = (float)_value2;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // The fields are written directly rather than through Value and Value2, so no
                    // change notification is raised here; a null assignment keeps the current
                    // values and only clears the stored object.
                    _value = value["DisplaceTime"];
                    _value2 = value["RecoverTime"];
                }

                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime => TimeSpan.Zero;

        public override string ToString()
        {
            // A non-null _backupString replaces the generated text.
            if (_backupString == null)
            {
                return $"{Name} {Value} {Units} {Value2} {Units2}";
            }

            return _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The as-cast is null for any other type, and that result is checked before
            // base.CopyFrom runs.
            CheckParameter.ForAsFailure(o as DisplaceRecoverSegment);
            base.CopyFrom(o);
        }
    }
}
