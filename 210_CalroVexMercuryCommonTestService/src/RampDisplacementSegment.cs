/*
 * Models a displacement ramp defined by a rate and a final displacement. Both are edited as text
 * and kept in step with an instrument segment under DisplacementRate and FinalDisplacement. The
 * text setters parse into the inherited _value and _value2 fields. The InstrumentItemSegment
 * getter writes those fields out on every read, and its setter loads them back; the time estimate
 * is zero.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class RampDisplacementSegment : SegmentType2
    {
        /// <summary>
        /// Defaults are a rate of 10 within 0 to 100 and a final displacement of 100 within -2500
        /// to 2500, so the end point may be negative while the rate may not.
        /// </summary>
        public RampDisplacementSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : this(unitService, instrumentService, 10, 0, 100, 100, -2500, 2500)
        {
        }

        private bool _isIncompatibleValues = true;

        public RampDisplacementSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue,
            double value2, double minValue2, double maxValue2) : base(
            SegmentType.RampDisplacement, Resources.RampDisplacement, unitsService, instrumentService, 196684u,false, ThermalVariableConstants.MicroMeterPerMin,
            value, minValue, maxValue, Resources.to, ThermalVariableConstants.IdFepInitialLengthUncal_um, value2, minValue2, maxValue2)
        {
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
            // Uses a group separator and two decimals, so -2500 shows as -2,500.00, which the
            // default double.TryParse reads back.
            get => string.Format("{0:#,0.00}", _value);
            set
            {
                if (double.TryParse(value, out var doubleValue))
                {
                    SetProperty(ref _value, doubleValue, "Value");
                }
                else
                {
                    // Unparsable text keeps the old rate and re-notifies, so the view reverts to
                    // it.
                    RaisePropertyChanged("Value");
                }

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
                    // The same rule applies to the final displacement: bad text keeps the stored
                    // value.
                    RaisePropertyChanged("Value2");
                }

                // Raised on both paths because the summary depends on both values.
                RaisePropertyChanged("AsString");
            }
        }

        private IMercurySegment _instrumentItemSegment;

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                if (_instrumentItemSegment != null)
                {
                    // Written on each read, narrowed to float, so the caller gets the current
                    // edits.
                    _instrumentItemSegment["DisplacementRate"] = (float)_value;
                    _instrumentItemSegment["FinalDisplacement"] = (float)_value2;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // Assigned straight to the fields, so no Value or Value2 notification is
                    // raised; a null assignment skips the loads.
                    _value = value["DisplacementRate"];
                    _value2 = value["FinalDisplacement"];
                }

                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime => TimeSpan.Zero;

        public override string ToString()
        {
            if (_backupString == null)
            {
                // A non-null _backupString replaces the generated text.
                return $"{Name} {Value} {Units} {Separator} {Value2} {Units2}";
            }

            return _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The as-cast is null for other types and is checked before base.CopyFrom.
            CheckParameter.ForAsFailure(o as RampDisplacementSegment);
            base.CopyFrom(o);
        }
    }
}
