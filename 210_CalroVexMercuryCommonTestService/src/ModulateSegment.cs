using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Segment setting the amplitude and period of the temperature modulation.
    /// </summary>
    public class ModulateSegment : ModulateTemperatureSegment
    {
        IMercurySegment _instrumentItemSegment;

        // Decimal places the amplitude and the period (time) are shown and parsed with.
        private const int Decimal = 2;
        private const int VIQTime = 2;

        /// <summary>
        /// Constructor with default values.
        /// </summary>
        public ModulateSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 15d, 1d, 60d, 1d, 1d, 60d)
        {
        }

        /// <summary>
        /// Main Constructor.
        /// </summary>
        public ModulateSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, double value2, double minValue2, double maxValue2)
            : base(unitsService, instrumentService, value, minValue, maxValue, Resources.For, value2, minValue2, maxValue2)
        {
        }

        /// <summary>
        /// The temperature band the sample must settle within before the segment counts as equilibrated.
        /// </summary>
        public EquilibrationParameter TempEquilibratedBandwidth { get; } = new EquilibrationParameter();

        /// <summary>
        /// The longest time to wait for the temperature to settle.
        /// </summary>
        public EquilibrationParameter TempEquilibratedTimeout { get; } = new EquilibrationParameter();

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

        // synthetic property for returning a string and validating on the underlying double 'Value'

        /// <summary>
        /// The value of segment in String format (with ToString()) for this class.
        /// A Range Validator is employed here for valid input values
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "ModulationAmplitude", restrictGrayedRange: false)]
        public override string Value
        {
            get
            {
                // Shown through the units service, unlike the plain formatting in the other
                // segments, so the display follows the chosen unit and decimals.
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, false, Decimal);
            }
            set
            {
                NumberParseErrorCode errorCode;
                // Parsed in the same units as the display so that typed text round-trips; on
                // failure the old amplitude stays.
                var val = base.TruncateStringValueToDouble(value, UnitsGuid, out errorCode);

                if (errorCode == NumberParseErrorCode.None)
                    SetProperty(ref _value, val, "Value");
                else
                    RaisePropertyChanged("Value");

                RaisePropertyChanged("AsString");
            }
        }

        // synthetic property for returning a string and validating on the underlying double 'Value2'
        /// <summary>
        /// The second value of segment in String format (with ToString()) for this class.
        /// A Range Validator is employed here for valid input values
        /// </summary>
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "ModulationPeriod", restrictGrayedRange: false)]
        public override string Value2
        {
            get
            {
                // The period is shown as time in VIQTime format, not as a raw number.
                return UnitsService.ConvertToDisplay(UnitsGuid2, _value2, true, VIQTime);
            }
            set
            {
                NumberParseErrorCode errorCode;
                // Parsed with the same time format used for display; failure keeps the old period.
                double val = base.TruncateStringValueToDouble(value, VIQTime, out errorCode);

                if (errorCode == NumberParseErrorCode.None)
                    SetProperty(ref _value2, val, "Value2");
                else
                    RaisePropertyChanged("Value2");

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Property to get and set Segment Item from and to Instrument manual Mode segment.
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                if (_instrumentItemSegment != null)
                {
                    // Amplitude and period are sent as float under "ModulationAmplitude" and
                    // "ModulationPeriod".
                    _instrumentItemSegment["ModulationAmplitude"] = (float)_value;
                    _instrumentItemSegment["ModulationPeriod"] = (float)_value2;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // Loading from the instrument replaces both values without notifying the view.
                    _value = value["ModulationAmplitude"];
                    _value2 = value["ModulationPeriod"];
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
                // Modulation adds no time to the estimate by itself.
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns>String representation of the segment.</returns>
        public override string ToString()
        {
            // The text is built from the formatted Value and Value2, so it follows the display
            // units.
            return _backupString ?? $"{Name} {Value} {Units} {Separator} {Value2} {Units2}";
        }

        /// <summary>
        /// Copy values from one ModulateSegment object to this one
        /// </summary>
        /// <param name="o">The ModulateSegment object to copy values from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            // Rejects any object that is not a ModulateSegment before the base copy runs.
            CheckParameter.ForAsFailure(o as ModulateSegment);

            // copy base values
            base.CopyFrom(o);
        }
    }
}
