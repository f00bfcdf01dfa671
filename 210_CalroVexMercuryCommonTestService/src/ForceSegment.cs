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
    /// Sets force once; its end force is what a later force ramp uses as its starting point.
    /// </summary>
    public class ForceSegment : SegmentType1, IForceControlSegment
    {
        IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Constructor with default values.
        /// </summary>
        public ForceSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : this(unitService, instrumentService, 0.02d, -1.2d, 1.2d)
        {
        }

        /// <summary>
        /// Constructor <code>Segment</code> object
        /// </summary>
        /// <param name="unitsService">Interface to the units service</param>
        /// <param name="instrumentService">Reference to the instrument handle</param>
        public ForceSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            : base(SegmentType.Force, Resources.SetForce, unitsService, instrumentService, 196674u, false, ThermalVariableConstants.IdFepForceAvg_N, value, minValue, maxValue)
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
                // Three decimals are shown; if parsing this text back, a value with more digits
                // comes back rounded.
                return $"{_value:#,0.000}";
            }
            set
            {
                double result;
                if( double.TryParse(value, out result))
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
                    // The value is sent as float, so values beyond float precision are rounded on
                    // the instrument.
                    _instrumentItemSegment["Force"] = (float)_value;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // Reading from the instrument segment replaces the value without change
                    // notification.
                    _value = value["Force"];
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
                // Setting force counts as instant in the time estimate.
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Get the force value (in Newtons) of this segment at end of it's execution.
        /// </summary>
        public float EndForce
        {
            get
            {
                // End force is the set value itself, because the force is applied as a step.
                return (float)_value;
            }
        }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns>String representation of the segment.</returns>
        public override string ToString()
        {
            // A backup string, when present, replaces the formatted text.
            return _backupString ?? $"{Name} {Value} {Units}  ";
        }

        /// <summary>
        /// Copy values from one ForceSegment object to this one
        /// </summary>
        /// <param name="o">The ForceSegment object to copy values from</param>
        public override void CopyFrom(object o)
        {
            CommonComponents.General.CheckParameter.ForNull(o);

            CommonComponents.General.CheckParameter.ForAsFailure(o as ForceSegment);

            // copy base values
            base.CopyFrom(o);
        }
    }
}
