using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.ThermalCommon;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Ramps stress at a rate (value) toward a final stress (value2); both default ranges start at
    /// 0.
    /// </summary>
    public class RampStressSegment : SegmentType2, IStressControlSegment
    {
        IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Constructor with default values.
        /// </summary>
        public RampStressSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : this(unitService, instrumentService, 1d, 0, 1000000, 10d, 0, 1000000)
        {
        }

        /// <summary>
        /// For internal use only. Use other constructor.
        /// </summary>
        public RampStressSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, double value2, double minValue2, double maxValue2)
            : base(SegmentType.RampStress, Resources.RampStress, unitsService, instrumentService, 196679u, false, ThermalVariableConstants.IdFepStressSlope_MPa_Min, value, minValue, maxValue,
                Resources.to, ThermalVariableConstants.IdFepStainSetPoint_MPa, value2, minValue2, maxValue2)
        {
        }

        /// <summary>
        /// Continuously true until value or value2 have been modified.
        /// When this is 'true', resulting 'times and dates' and send buttons should be suppressed.
        /// It gets set to false when the user modifies this segment.
        /// </summary>
        private bool _isIncompatibleValues = true;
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

        /// <summary>
        /// The value of segment in String format (with ToString()) for this class.
        /// A Range Validator is employed here for valid input values
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "FromLocation", restrictGrayedRange: false)]
        public override string Value
        {
            get
            {
                return $"{_value:#,0.00}";
            }
            set
            {
                double result;
                // Bad text keeps the old rate.
                if (double.TryParse(value, out result))
                    SetProperty(ref _value, result);
                else
                    RaisePropertyChanged("Value");

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// The second value of segment in String format (with ToString()) for this class.
        /// A Range Validator is employed here for valid input values using class properties
        /// </summary>
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "ToLocation", restrictGrayedRange: false)]
        public override string Value2
        {
            get
            {
                return $"{_value2:#,0.00}";
            }
            set
            {
                double result;
                // Bad text keeps the old target.
                if (double.TryParse(value, out result))
                    SetProperty(ref _value2, result, "Value2");
                else
                    RaisePropertyChanged("Value2");

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Gets the Instrument Segment Item used to send/retrieve information to/from the instrument.
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                if (_instrumentItemSegment != null)
                {
                    // Rate goes to "StressRate" and target to "FinalStress"; the order matches the
                    // setter.
                    _instrumentItemSegment["StressRate"] = (float)_value;
                    _instrumentItemSegment["FinalStress"] = (float)_value2;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // Reading from the instrument overwrites both values silently.
                    _value = value["StressRate"];
                    _value2 = value["FinalStress"];
                }

                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Returns the estimated time to execute this segment in days, hours,
        /// and minutes format <code>TimeSpan</code> structure.
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                // Minutes equal the stress change over the rate, e.g. 10 MPa to 50 MPa at 1
                // MPa/min takes 40 minutes; a rate of 0, allowed by the minimum, gives a zero
                // estimate.
                if (_value == 0)
                    return TimeSpan.Zero;
                return TimeSpan.FromMinutes(Math.Abs(GetPreviousSetStress() - EndStress) / _value);
            }
        }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns>String representation of the segment.</returns>
        public override string ToString()
        {
            // Separator sits between rate and target.
            return _backupString ?? $"{Name} {Value} {Units} {Separator} {Value2} {Units2}";
        }

        /// <summary>
        /// Get the stress value (in MPa) of this segment at end of it's execution.
        /// </summary>
        public float EndStress
        {
            get
            {
                // End stress is the ramp target, which the next ramp reads as its starting stress.
                return (float)_value2;
            }
        }

        /// <summary>
        /// Copy values from one RampStressSegment object to this one
        /// </summary>
        /// <param name="o">The RampStressSegment object to copy values from</param>
        public override void CopyFrom(object o)
        {
            CommonComponents.General.CheckParameter.ForNull(o);

            CommonComponents.General.CheckParameter.ForAsFailure(o as RampStressSegment);

            // copy base values
            base.CopyFrom(o);
        }
    }
}
