/*
 * Models an air-cool accessory step as a yes/no segment whose stored number is 1 for on and
 * anything else for off. Text from an editor or from the instrument-item indexer is reduced to "1"
 * or "0", passed through the units service with the YesNo unit, and kept in the base _value field
 * with change notifications. The same number is copied into the relayed MercuryAirCoolSegment as
 * an OnOffEnum when InstrumentItemSegment is read, and taken from it when that property is
 * assigned, so assignment has to happen before the first read. The step adds nothing to the time
 * estimate.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class AirCoolSegment : SegmentType1
    {
        /// <summary>
        /// _relayedInstrumentSegment
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AirCoolSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(SegmentType.AirCool, Resources.AirCool, unitsService, instrumentService,
                   (uint)MvpCommand.SetAcessoryOnOff, false,
                  CalroVex.CommonComponents.Variables.VariableConstants.YesNo, 0, 0, 1)
        {

        }

        #endregion Constructors
        #region Properties

        /// <summary>
        /// Value in display format
        /// includes units if supported
        /// </summary>
        public override string Value
        {
            get
            {
                double index = _value;
              
                // Any stored number other than exactly 1, such as 0 or 0.5, shows the OFF text.
                switch (index)
	            {
                    case 1:
                         return Resources.ON;
                    default:
                         return Resources.OFF;
                }
              
            }
            set
            {
            string uiValue;

            // The comparison is exact and case-sensitive: "yes" and "True" switch on, while "Yes",
            // "true" or "1" all end up as "0".
            if (value == "yes" || value == "True")
            {
                uiValue = "1";
            }
			else
			{
				uiValue = "0";
			}
            
            try
            {
                NumberParseErrorCode result;

                // The chosen digit is converted by the units service instead of being stored
                // directly, so the stored number is whatever that conversion yields.
                var thermalValue = UnitsService.ConvertFromDisplay(UnitsGuid, uiValue, out result);

                if (result == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, thermalValue, "Value");
                }
                else
                {
                    // On a failed conversion the old number is kept, and Value is still raised so
                    // bound views re-read it.
                    RaisePropertyChanged("Value");
                }
            }
            catch (Exception)
            {

            }

            // AsString is raised on every path, including after a conversion exception was
            // discarded.
            RaisePropertyChanged("AsString");

            }
        }

        /// <summary>
        /// Bool wrapper for Value
        /// </summary>
        public override bool ValueAsBool
        {
            get
            {
                // Any positive number reads true, which is a wider test than the Value getter,
                // where only exactly 1 shows ON.
                return (_value > 0);
            }
            set
            {
                // Writes the field directly, so no conversion runs and no change notification is
                // raised.
                _value = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Indexer for IInstrumentItem
        /// </summary>
        public override string this[string index]
        {
            get
            {
                if (index == "OnOff")
                {
                    return Value;
                }
                throw new ArgumentException(String.Format("Segment unknown parm:{0}", index));
            }
            set
            {
                if (index == "OnOff")
                {
                    // The incoming text "1" becomes "yes", which stores 1. Any other text stores
                    // 0.
                    Value = value.Equals("1") ? "yes" : "no";
                    return;
                }
                throw new ArgumentException(String.Format("Segment unknown parm:{0}", index));
            }
        }

        /// <summary>
        /// Relayed instrument segment type
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // A null field also fails this type test, so reading before the setter has run
                // throws NullReferenceException.
                if (!(_instrumentItemSegment is MercuryAirCoolSegment))
                {
                    throw new NullReferenceException();
                }

                (_instrumentItemSegment as MercuryAirCoolSegment).OnOff =
                                     (OnOffEnum)((int)_value);

                // Before returning, the relayed object has been given the current number cast to
                // int, so 1 becomes the OnOffEnum member with value 1.
                return _instrumentItemSegment;
            }
            set
            {
                if (!(value is MercuryAirCoolSegment))
                {
                    throw new NullReferenceException();
                }

                // The relayed state becomes the segment's value before the reference is kept,
                // bypassing the Value setter and its notifications.
                _value = (int)((value as MercuryAirCoolSegment).OnOff);
                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Estimated time for this segment
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Perform a deep copy -- overridden in derived classes
        /// </summary>
        /// <param name="o">object to copy from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            AirCoolSegment s = o as AirCoolSegment; 
            CheckParameter.ForAsFailure(s);
            if (s != null)
            {
                base.CopyFrom(o);
                // Going through the Value setter runs the conversion and raises change events, and
                // a source number other than exactly 1 copies as off.
                Value = s._value == 1 ? "yes" : "no";
            }

        }

        #endregion Properties
    }
}
