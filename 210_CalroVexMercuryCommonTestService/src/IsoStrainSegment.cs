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
    /// Holds strain constant; the value is a percentage limited by the range 0 to 100 by default.
    /// </summary>
    public class IsoStrainSegment : SegmentType1
    {
        IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Constructor with default values.
        /// </summary>
        public IsoStrainSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 1.0, 0, 100)
        {
        }

        /// <summary>
        /// This Mode keeps specimen length constant
        /// </summary>
        public IsoStrainSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            : base(SegmentType.IsoStrain, Resources.IsoStrain, unitsService, instrumentService, 196677u, false, ThermalVariableConstants.IdFepStrain_Percent, value, minValue, maxValue)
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
                // Invalid text keeps the current strain and refreshes the view.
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
                    // Sent as float under "IsoStrain".
                    _instrumentItemSegment["IsoStrain"] = (float)_value;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // Loading from the instrument overwrites the strain without notification.
                    _value = value["IsoStrain"];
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
                // Contributes no time because its duration is set elsewhere, not by this value.
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns>String representation of the segment.</returns>
        public override string ToString()
        {
            // Backup text overrides the formatted value.
            return _backupString ?? $"{Name} {Value} {Units}  ";
        }

        /// <summary>
        /// Copy values from one IsoStrainSegment object to this one
        /// </summary>
        /// <param name="o">The IsoStrainSegment object to copy values from</param>
        public override void CopyFrom(object o)
        {
            CommonComponents.General.CheckParameter.ForNull(o);

            CommonComponents.General.CheckParameter.ForAsFailure(o as IsoStrainSegment);

            // copy base values
            base.CopyFrom(o);
        }
    }
}
