using System;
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
    /// Applies a single force increment; it stores no end force.
    /// </summary>
    public class IncrementForceSegment : SegmentType1
    {
        IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Constructor with default values.
        /// </summary>
        public IncrementForceSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : this(unitService, instrumentService, 0.001d, -1.2, 1.2)
        {
        }

        /// <summary>
        /// This Mode manage Force Application
        /// </summary>
        public IncrementForceSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            : base(SegmentType.IncrementForce, Resources.IncrementForce, unitsService, instrumentService, 196676u, false, ThermalVariableConstants.IdFepForceAvg_N, value, minValue, maxValue)
        {
        }

        /// <summary>
        /// The value of segment in String format (with ToString()) for this class.
        /// A Range Validator is employed here for valid input values
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue")]
        public override string Value
        {
            get
            {
                return $"{_value:#,0.000}";
            }
            set
            {
                double result;
                // Parse failure leaves the increment unchanged and re-raises Value.
                if (double.TryParse(value, out result))
                    SetProperty(ref _value, result);
                else
                    RaisePropertyChanged("Value");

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
                    // Sent as float under "IncrementForce".
                    _instrumentItemSegment["IncrementForce"] = (float)_value;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // Loading from the instrument replaces the increment silently.
                    _value = value["IncrementForce"];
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
                // The increment adds no time to the estimate.
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns>String representation of the segment.</returns>
        public override string ToString()
        {
            // Backup text takes priority over the formatted value.
            return _backupString ?? $"{Name} {Value} {Units}  ";
        }

        /// <summary>
        /// Copy values from one IncrementForceSegment object to this one
        /// </summary>
        /// <param name="o">The IncrementForceSegment object to copy values from</param>
        public override void CopyFrom(object o)
        {
            CommonComponents.General.CheckParameter.ForNull(o);

            CommonComponents.General.CheckParameter.ForAsFailure(o as IncrementForceSegment);

            // copy base values
            base.CopyFrom(o);
        }
    }
}
