/*
 * Models a strain ramp made of a strain rate and a final strain. Both are edited as text and kept
 * in step with an instrument segment under StrainRate and FinalStrain. As an
 * IStrainControlSegment, it exposes its final strain through EndStrain. Its time estimate divides
 * the strain distance from GetPreviousSetStrain to EndStrain by the rate. The text setters parse
 * into the inherited _value and _value2 fields, which the instrument getter writes out on each
 * read.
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
    public class RampStrainSegment : SegmentType2, IStrainControlSegment
    {
        /// <summary>
        /// Defaults are a rate of 0.01 within 0 to 100 and a final strain of 1 within -500 to 500;
        /// a rate of 0 lies within range, so the estimate has to guard against it.
        /// </summary>
        public RampStrainSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : this(unitService, instrumentService, 0.01, 0, 100, 1, -500, 500)
        {
        }

        private bool _isIncompatibleValues = true;

        public RampStrainSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue,
            double value2, double minValue2, double maxValue2) : base(
            SegmentType.RampStrain, Resources.RampStrain, unitsService, instrumentService, 196683u,false, ThermalVariableConstants.StrainRate,
            value, minValue, maxValue, Resources.to, ThermalVariableConstants.IdFepStrain_Percent, value2, minValue2, maxValue2)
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
            // Displays two decimals, so a rate of 0.004 shows as 0.00 while _value keeps 0.004,
            // and the time estimate uses the stored value.
            get => string.Format("{0:#,0.00}", _value);
            set
            {
                if (double.TryParse(value, out var doubleValue))
                {
                    SetProperty(ref _value, doubleValue, "Value");
                }
                else
                {
                    // Unparsable text keeps the stored rate and re-notifies, so the view reverts.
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
                    // Bad text leaves the final strain, and therefore EndStrain, unchanged.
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
                if (_instrumentItemSegment != null)
                {
                    // Refreshed on each read and narrowed to float.
                    _instrumentItemSegment["StrainRate"] = (float)_value;
                    _instrumentItemSegment["FinalStrain"] = (float)_value2;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // Loaded straight into the fields, so no Value notifications are raised; a
                    // null assignment keeps the values and clears the stored object.
                    _value = value["StrainRate"];
                    _value2 = value["FinalStrain"];
                }

                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Minutes equal strain distance divided by rate, for example from 1 to 5 at 0.01 gives 400
        /// minutes; a rate of zero gives an estimate of zero.
        /// </summary>
        protected override TimeSpan EstimatedTime => _value == 0 ? TimeSpan.Zero : TimeSpan.FromMinutes((Math.Abs(GetPreviousSetStrain() - EndStrain) / _value));

        public override string ToString()
        {
            if (_backupString == null)
            {
                // A non-null _backupString replaces the generated text.
                return $"{Name} {Value} {Units} {Separator} {Value2} {Units2}";
            }

            return _backupString;
        }

        /// <summary>
        /// The ramp's end point is its target strain from Value2, not its rate.
        /// </summary>
        public float EndStrain => (float)_value2;

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The as-cast yields null for other types, and that result is checked before
            // base.CopyFrom.
            CheckParameter.ForAsFailure(o as RampStrainSegment);
            base.CopyFrom(o);
        }
    }
}
