/*
 * Models a video on/off segment whose single value is stored as 1.0 for on and 0.0 for off, within
 * a 0 to 1 range. Text arrives through Value, the "TurnOn" indexer or CopyFrom. Each of these maps
 * the text to "1" or "0" before the units service converts it into the field.
 * InstrumentItemSegment reads and writes the TurnOn flag of a MercuryCameraVideoSegment.
 */
using System;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class CameraVideoSegment : SegmentType1
    {
        #region Constructor
        public CameraVideoSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(SegmentType.CameraVideo, Resources.Video, unitsService, instrumentService, 196647u, false, VariableConstants.YesNo, 0.0, 0.0, 1.0)
        {}
        #endregion

        #region Properties
        public override string Value
        {
            get
            {
                // Only exactly 1.0 shows as on; a value such as 0.5 shows the off text.
                if (_value == 1.0)
                {
                    return Resources.ON;
                }
                return Resources.OFF;
            }
            set
            {
                NumberParseErrorCode unitErrorCode = default(NumberParseErrorCode);
                string unitValue;
                // The match is exact and case sensitive: "On" and "True" turn the video on, and
                // every other string, including "on" or null, turns it off.
                if (value == "On" || value == "True")
                {
                    unitValue = "1";
                }
                else
                {
                    unitValue = "0";
                }
                try
                {
                    // A failed conversion leaves the field unchanged and raises "Value" so
                    // bindings redisplay it; an exception is swallowed, and only the "AsString"
                    // notice follows.
                    var v = UnitsService.ConvertFromDisplay(UnitsGuid, unitValue, out unitErrorCode);
                    if (unitErrorCode == NumberParseErrorCode.None)
                    {
                        SetProperty(ref _value, v);
                    }
                    else
                    {
                        RaisePropertyChanged("Value");
                    }
                }
                catch (Exception)
                {
                    //throwing is not valid behavior.
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override bool ValueAsBool
        {
            get
            {
                // Any positive value counts as true, whereas the displayed text and the instrument
                // flag need exactly 1.0, so 0.5 reads true here but shows as off.
                if (_value > 0.0)
                {
                    return true;
                }
                return false;
            }
            set
            {
                _value = value ? 1.0 : 0.0;
            }
        }

        public override string this[string index]
        {
            get
            {
                if (index == "TurnOn")
                {
                    return Value;
                }
                throw new ArgumentException(String.Format("Segment unknown parm:{0}", index));
            }
            set
            {
                if (index == "TurnOn")
                {
                    // Only the string "0" turns the video off; any other text, such as "1" or
                    // "false", turns it on, and the result goes through the Value setter.
                    Value = value.Equals("0") ? "Off" : "On";
                }
                else
                {
                    throw new ArgumentException(String.Format("Segment unknown parm:{0}", index));
                }
            }
        }

        IMercurySegment _instrumentItemSegment;

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // A missing segment, or one of another type, raises NullReferenceException both
                // when reading and when storing.
                if (!(_instrumentItemSegment is MercuryCameraVideoSegment))
                {
                    throw new NullReferenceException();
                }
                (_instrumentItemSegment as MercuryCameraVideoSegment).TurnOn = _value == 1.0 ? true : false;
                return _instrumentItemSegment;
            }
            set
            {
                if (!(value is MercuryCameraVideoSegment))
                {
                    throw new NullReferenceException();
                }
                // Storing a segment copies its flag into the field without a change notice.
                _value = (value as MercuryCameraVideoSegment).TurnOn ? 1.0 : 0.0;
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                return TimeSpan.Zero;
            }
        }
        #endregion

        #region Functions
        public override string ToString()
        {
            if (_backupString == null)
            {
                // Uses the display name followed by the on or off text, unless a backup string has
                // been set.
                return String.Format("{0} {1}", Name, Value);
            }
            else
            {
                return _backupString;
            }
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            var cameraVideoSegment = o as CameraVideoSegment;
            CheckParameter.ForAsFailure(cameraVideoSegment);
            // Re-sets Value after the base copy so the on/off state passes through the setter and
            // raises its notices; only an exact 1.0 in the source copies as on.
            if (cameraVideoSegment != null)
            {
                base.CopyFrom(o);
                Value = cameraVideoSegment._value == 1.0 ? "On" : "Off";
            }
        }
        #endregion
    }
}
