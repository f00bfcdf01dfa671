using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Enables air cooling between a start and a stop temperature.
    /// </summary>
    public class AirCoolEnableSegment : SegmentType2
    {
        IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Constructor with default values.
        /// </summary>
        public AirCoolEnableSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 15d, 1d, 60d, 1d, 1d, 60d)
        {
        }

        /// <summary>
        /// Main Constructor.
        /// </summary>
        public AirCoolEnableSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, double value2, double minValue2, double maxValue2)
            : base(SegmentType.AirCoolEnable, Resources.AirCoolTemperature, unitsService, instrumentService, 196624u, false, Guid.Empty, value, minValue, maxValue,
                Resources.StopTemperature, Guid.Empty, value2, minValue2, maxValue2)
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
                // Text that does not parse leaves the stored value alone and re-raises Value so
                // the view shows the old number again.
                if (double.TryParse(value, out result))
                {
                    SetProperty(ref _value, result);
                }
                else
                {
                    RaisePropertyChanged("Value");
                }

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
                if (double.TryParse(value, out result))
                {
                    SetProperty(ref _value2, result, "Value2");
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }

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
                    // The getter writes the current values into the instrument segment on every
                    // read, so a read also pushes pending edits; the values go out as float and
                    // lose double precision.
                    _instrumentItemSegment["AirCoolStartTemperature"] = (float)_value;
                    // The key spelling "AirCoolStOPTemperature" must match the setter and the
                    // instrument's field name exactly.
                    _instrumentItemSegment["AirCoolStOPTemperature"] = (float) _value2;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // Assigning an instrument segment overwrites both temperatures without raising
                    // change notifications.
                    _value = value["AirCoolStartTemperature"];
                    _value2 = value["AirCoolStOPTemperature"];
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
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns>String representation of the segment.</returns>
        public override string ToString()
        {
            // A non-null backup string always wins over the live values.
            return _backupString ?? $"{Name} {Value} {Units} {Value2} {Units2}";
        }

        /// <summary>
        /// Checks current validity on local properties.
        /// </summary>
        /// <returns>True if there are any errors.</returns>
        public override bool ValidateProperties()
        {
            var segmentsErrors = new List<string>();

            // A start temperature below the stop temperature is the only pairing reported as an
            // error; equal values pass.
            if (_value < _value2)
            {
                // Despite the flag's summary, it is cleared here exactly when the pair is
                // rejected.
                IsIncompatibleValues = false;
                segmentsErrors.Add(Resources.DynamicSlowIntervalCannotBeLessThanFastInterval);
            }

            // The error is filed under "CaptureInterval", so any view showing it must look up that
            // key rather than Value or Value2.
            ErrorsContainer.SetErrors("CaptureInterval", segmentsErrors);

            // Base validation runs only when the pair is ordered, so range errors are not reported
            // while the ordering error stands.
            if (_value >= _value2)
            {
                IsIncompatibleValues = true;
                base.ValidateProperties();
            }

            // True means errors exist, matching the summary's return description.
            return HasErrors;
        }

        /// <summary>
        /// Copy values from one AirCoolEnableSegment object to this one
        /// </summary>
        /// <param name="o">The AirCoolEnableSegment object to copy values from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as AirCoolEnableSegment);

            // copy base values
            base.CopyFrom(o);
        }
    }
}
