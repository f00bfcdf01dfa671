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
    /// Sets stress once; its end stress is where a following stress ramp starts.
    /// </summary>
    public class StressSegment : SegmentType1, IStressControlSegment
    {
        IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Constructor with default values.
        /// </summary>
        public StressSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : this(unitService, instrumentService, 1.0d, -1000000, 1000000)
        {
        }

        /// <summary>
        /// This Mode manages stress on the specimen
        /// </summary>
        /// <param name="unitsService">Interface to the units service</param>
        public StressSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            : base(SegmentType.Stress, Resources.SetStress, unitsService, instrumentService, 196678u, false, ThermalVariableConstants.IdFepStress_MPa, value, minValue, maxValue)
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
                return $"{_value:#,0.00}";
            }
            set
            {
                double result;
                // Text that does not parse keeps the old stress.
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
                    // Stress is sent as float, so very large MPa values lose precision.
                    _instrumentItemSegment["Stress"] = (float)_value;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // Loading from the instrument replaces the stress without notification.
                    _value = value["Stress"];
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
                // A step change in stress counts as instant.
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Get the stress value (in MPa) of this segment at end of it's execution.
        /// </summary>
        public float EndStress
        {
            get
            {
                // End stress equals the set value because it is applied as a step.
                return (float)_value;
            }
        }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns>String representation of the segment.</returns>
        public override string ToString()
        {
            // Backup text, when set, is used instead.
            return _backupString ?? $"{Name} {Value} {Units}  ";
        }

        /// <summary>
        /// Copy values from one StressSegment object to this one
        /// </summary>
        /// <param name="o">The StressSegment object to copy values from</param>
        public override void CopyFrom(object o)
        {
            CommonComponents.General.CheckParameter.ForNull(o);

            CommonComponents.General.CheckParameter.ForAsFailure(o as StressSegment);

            // copy base values
            base.CopyFrom(o);
        }
    }
}
