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
    /// Ramps force at a rate (value) toward a final force (value2).
    /// </summary>
    public class RampForceSegment : SegmentType2, IForceControlSegment
    {
        IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Constructor with default values.
        /// </summary>
        public RampForceSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : this(unitService, instrumentService, 0.1d, 0.001d, 10.0d, 1.0d, -1.2d, 1.2d)
        {
        }

        /// <summary>
        /// For internal use only. Use other constructor.
        /// </summary>
        public RampForceSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, double value2, double minValue2, double maxValue2)
            : base(SegmentType.RampForce, Resources.RampForce, unitsService, instrumentService, 196675u, false, ThermalVariableConstants.N_min, value, minValue, maxValue,
                Resources.to, ThermalVariableConstants.IdFepForceAvg_N, value2, minValue2, maxValue2)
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
                return $"{_value:#,0.000}";
            }
            set
            {
                double result;
                // Unparsable text keeps the old rate and refreshes the view.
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
                return $"{_value2:#,0.000}";
            }
            set
            {
                double result;
                // A bad target entry keeps the previous target.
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
                    // The rate goes to "FinalRate" and the target to "FinalForce"; swapping them
                    // would send a rate as a force.
                    _instrumentItemSegment["FinalRate"] = (float)_value;
                    _instrumentItemSegment["FinalForce"] = (float)_value2;
                }
                return _instrumentItemSegment;
            }

            set
            {
                if (value != null)
                {
                    // Loading from the instrument overwrites both values without notifying the
                    // view.
                    _value = value["FinalRate"];
                    _value2 = value["FinalForce"];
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
                // Minutes equal the force change over the rate, e.g. from 0.2 N to 1.0 N at 0.1
                // N/min takes 8 minutes; a rate of 0 gives infinity and TimeSpan.FromMinutes
                // throws.
                return TimeSpan.FromMinutes(Math.Abs(GetPreviousSetForce() - EndForce) / _value);
            }
        }

        /// <summary>
        /// Get the force value (in Newtons) of this segment at end of it's execution.
        /// </summary>
        public float EndForce
        {
            get
            {
                // End force is the ramp target, not the rate.
                return (float)_value2;
            }
        }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns>String representation of the segment.</returns>
        public override string ToString()
        {
            // Separator sits between the rate and the target in the text.
            return _backupString ?? $"{Name} {Value} {Units} {Separator} {Value2} {Units2}";
        }

        /// <summary>
        /// Copy values from one RampForceSegment object to this one
        /// </summary>
        /// <param name="o">The RampForceSegment object to copy values from</param>
        public override void CopyFrom(object o)
        {
            CommonComponents.General.CheckParameter.ForNull(o);

            CommonComponents.General.CheckParameter.ForAsFailure(o as RampForceSegment);

            // copy base values
            base.CopyFrom(o);
        }
    }
}
