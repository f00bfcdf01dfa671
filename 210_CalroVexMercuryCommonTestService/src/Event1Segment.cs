/*
 * Models an on/off event step whose single value is 1 for on and 0 for off, shown as the ON or OFF
 * resource text. Text edits reach Value either directly or through the "OnOff" indexer, which
 * first turns the instrument's "1" into "yes". Value then maps "yes" or "True" to 1 and all other
 * text to 0 before the units conversion. InstrumentItemSegment copies the number to and from a
 * MercuryEvent1Segment, and CopyFrom replays the other segment's state through Value so that
 * change notifications fire.
 */
using System;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class Event1Segment : SegmentType1
    {
        private IMercurySegment _instrumentItemSegment;

        #region Constructor
        /// <summary>
        /// Starts off, at 0, with range 0 to 1 and the YesNo variable type.
        /// </summary>
        public Event1Segment(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(MercuryCommonTestService.Enums.SegmentType.Event1, Resources.Event1, unitsService, instrumentService,
                uint.Parse("30014", System.Globalization.NumberStyles.HexNumber), false,
                VariableConstants.YesNo, 0.0, 0.0, 1.0)
        {
        }

        #endregion



        public override string Value
        {
            get
            {
                // Only exactly 1 reads as ON; any other stored number reads as OFF.
                return _value == 1 ? Resources.ON : Resources.OFF;
            }
            set
            {
                NumberParseErrorCode err = default(NumberParseErrorCode);
                string val;

                // Case-sensitive: "yes" and "True" mean on, and any other text, including null, is
                // treated as off rather than rejected.
                if (value == "yes" || value == "True")
                    val = "1";
                else
                    val = "0";
                try
                {
                    double newValue = UnitsService.ConvertFromDisplay(UnitsGuid, val as string, out err);
                    if (err == NumberParseErrorCode.None)
                        SetProperty(ref _value, newValue);
                    else
                        RaisePropertyChanged("Value"); //required to get the view to show that the view is wrong if conversion fails.
                }
                catch (Exception)
                {
                }
                RaisePropertyChanged("AsString");
            }
        }
        /// <summary>
        /// Any positive number counts as on.
        /// </summary>
        public override bool ValueAsBool
        {
            get
            {
                return _value > 0;
            }
            set
            {
                // Writes the field directly, so no property-change event is raised.
                _value = value ? 1 : 0;
            }
        }

        public override string this[string index]
        {
            get
            {
                if (index == "OnOff")
                {
                    return Value;
                }
                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }
            set
            {
                if (index == "OnOff")
                {
                    // The instrument's "1" is mapped to "yes" and so to on; any other text means
                    // off.
                    Value = value.Equals("1") ? "yes" : "no";
                }
                else
                    throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Throws NullReferenceException unless a MercuryEvent1Segment has been assigned;
                // otherwise the stored number is written back as the OnOff enum value.
                if (!(_instrumentItemSegment is MercuryEvent1Segment))
                    throw new NullReferenceException();
                (_instrumentItemSegment as MercuryEvent1Segment).OnOff = (OnOffEnum)_value;
                return _instrumentItemSegment;
            }
            set
            {
                if (!(value is MercuryEvent1Segment))
                    throw new NullReferenceException();
                _value = (int)(value as MercuryEvent1Segment).OnOff;
                _instrumentItemSegment = value;
            }
        }
        protected override System.TimeSpan EstimatedTime
        {
            get
            {
                // Reports a zero duration for this step.
                return new System.TimeSpan(0, 0, 0); 
            }
        }
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            Event1Segment other = o as Event1Segment;
            CheckParameter.ForAsFailure(other);
            if (other != null)
            {
                base.CopyFrom(o);
                // Sets the value through Value rather than the field, so the same conversion and
                // notifications apply; only an exact 1 copies as on.
                Value = other._value == 1 ? "yes" : "no";
            }
        }
    }
}
