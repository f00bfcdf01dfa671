/*
 * Models a fixed-power step with one whole-number power setting in _value, using the Watts1
 * variable and the FixedPower segment type. It passes the base class a different fixed code from
 * FixedPowerSegment. Value converts between stored and displayed units through the units service,
 * and it truncates both on display and on input. The InstrumentItemSegment setter takes the
 * "Power" entry from the instrument object and keeps that object. The getter writes the current
 * power back before returning it.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// SDTFixedPowerSegment
    /// </summary>
    public class SDTFixedPowerSegment : SegmentType1
    {
        /// <summary>
        /// Holds the instrument-side object kept by the InstrumentItemSegment setter, which is
        /// updated with the current power on each read.
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Default constructor
        /// </summary>
        public SDTFixedPowerSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 10, 0, 850)
        {
        }

        /// <summary>
        /// Unit Constructor
        /// </summary>
        /// <param name="unitsService"></param>
        /// <param name="instrumentService"></param>
        /// <param name="value"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        public SDTFixedPowerSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            :
            base(SegmentType.FixedPower, Resources.FixedPower, unitsService, instrumentService, 0x03030001,
            false,
            VariableConstants.Watts1,
            value, minValue, maxValue)
        {
        }

        /// <summary>
        /// Allows user to modify the value
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue")]
        public override string Value
        {
            get
            {
                double v;
                // If the converted display text is not a number, the getter returns an empty
                // string instead of throwing.
                if (!double.TryParse(UnitsService.ConvertToDisplay(UnitsGuid, _value), out v))
                {
                    return String.Empty;
                }

                // Truncates toward zero and formats with the current culture, so 12.9 shows as 12.
                return Math.Truncate(v).ToString();

            }
            set
            {
                NumberParseErrorCode code;
                double doubleValue = UnitsService.ConvertFromDisplay(UnitsGuid, value, out code);
                if (code == NumberParseErrorCode.None)
                {
                    // Stores only the integer part of the converted input, so 25.6 stores 25. A
                    // failed conversion leaves _value untouched and only raises the notifications
                    // again.
                    int tempDoubleValue = (int)doubleValue;
                    SetProperty(ref _value, tempDoubleValue, "Value");
                }
                else
                {
                    RaisePropertyChanged("Value");
                }

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Map from the segment class to the variables
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // A null instrument object is returned as it is, and the setter stores a null
                // without reading the power.
                if (_instrumentItemSegment != null)
                {
                    _instrumentItemSegment["Power"] = (float)_value;
                }

                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    _value = value["Power"];
                }
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                return new TimeSpan();
            }
        }

        public override string ToString()
        {
            // Gives the name, value and units followed by two spaces, unless a backup string
            // replaces them.
            return (_backupString == null) ? String.Format("{0} {1} {2}  ", Name, Value, Units) : _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            // Only an SDTFixedPowerSegment passes this check, so a plain FixedPowerSegment cannot
            // be copied in even though both use the same segment type.
            CheckParameter.ForAsFailure(o as SDTFixedPowerSegment);
            base.CopyFrom(o);
        }
    }
}
