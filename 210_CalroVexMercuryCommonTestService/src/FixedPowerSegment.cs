/*
 * Models a fixed-power step with one whole-number power setting in _value, using the Watts1
 * variable. Value converts between stored and displayed units through the units service, and it
 * truncates both on display and on input. The InstrumentItemSegment setter takes the "Power" entry
 * from the instrument object and keeps that object. The getter writes the current power back into
 * the object before returning it. ToString gives the name, value and units unless a backup string
 * replaces them.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// FixedPowerSegment
    /// </summary>
    public class FixedPowerSegment : SegmentType1
    {
        /// <summary>
        /// Holds the instrument-side object kept by the InstrumentItemSegment setter, which is
        /// updated with the current power on each read.
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Default constructor
        /// </summary>
        public FixedPowerSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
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
        public FixedPowerSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            :
            base(SegmentType.FixedPower, Resources.FixedPower, unitsService, instrumentService, 0x00030038,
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
            // The format string ends with two spaces after the units.
            return (_backupString == null) ? String.Format("{0} {1} {2}  ", Name, Value, Units) : _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            // Only a FixedPowerSegment passes this check before the base class copies the shared
            // state.
            CheckParameter.ForAsFailure(o as FixedPowerSegment);

            base.CopyFrom(o);
        }
    }
}
