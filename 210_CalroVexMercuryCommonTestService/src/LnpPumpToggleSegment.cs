/*
 * Models an on/off step for the LNP pump. The stored number _value is 1 for on and 0 for off, and
 * is shown as resource ON/OFF text, as a bool, under the "OnOff" indexer key and on the
 * instrument-side MercuryLnpTogglePumpSegment. Text input is reduced to "1" or "0" and converted
 * through the units service under the YesNo variable. The instrument accessors copy the on/off
 * state in both directions. UnavailableText starts as the not-connected resource message.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class LnpPumpToggleSegment : SegmentType1
    {
        #region FIELDS
        /// <summary>
        /// Must be a MercuryLnpTogglePumpSegment; both instrument accessors check this.
        /// </summary>
        private IMercurySegment _instrumentItemSegment;
        /// <summary>
        /// Default message is the not-connected resource text; it can be replaced through
        /// UnavailableText.
        /// </summary>
        private string _unavailableText = Resources.Ln2pNotConnected;
        #endregion

        public LnpPumpToggleSegment(IUnitsService unitsService, IMercuryInstrument instrumentService) :
            base(CalroVex.MercuryCommonTestService.Enums.SegmentType.LnpPumpToggleSegment, Resources.LN2PControl, unitsService, instrumentService, 196635u, false, VariableConstants.YesNo, 0, 0, 1)
        {
        }

        #region EVENTS
        #endregion

        #region PROPERTIES

        #region Base Overrides
        public override string Value
        {
            get
            {
                // Only exactly 1 shows ON; any other number shows OFF, though ValueAsBool treats
                // any positive number as true.
                if (_value == 1)
                    return Resources.ON;
                else
                    return Resources.OFF;
            }
            set
            {
                NumberParseErrorCode errorCode = default(NumberParseErrorCode);

                //We want to receive values as "yes" or "no", but we are a boolean value type.
                //The variable provider expects "True", "False", "1", or "0".
                string stringValueToConvert;
                // Only the exact strings "yes" and "True" mean on; every other input, including
                // null, becomes "0".
                if (value == "yes" || value == "True")
                    stringValueToConvert = "1";
                else
                    stringValueToConvert = "0";

                try
                {
                    double numericValue = UnitsService.ConvertFromDisplay(UnitsGuid, stringValueToConvert, out errorCode);
                    if (errorCode == NumberParseErrorCode.None)
                    {
                        // On a parse error the number is kept and Value is re-announced so views
                        // revert.
                        SetProperty(ref _value, numericValue);
                    }
                    else
                    {
                        RaisePropertyChanged(nameof(Value));
                    }
                }
                catch (Exception)
                {
                }

                // Announced on every path, including after an exception from the conversion.
                RaisePropertyChanged(nameof(AsString));
            }
        }

        public override bool ValueAsBool
        {
            get
            {
                if (_value > 0)
                    return true;
                else
                    return false;
            }
            // Sets the field directly, with no change notice.
            set => _value = value ? 1 : 0;
        }

        public override string this[string index]
        {
            get
            {
                if (index == "OnOff")
                    return Value;

                throw (new ArgumentException(string.Format("Segment unknown parm:{0}", index)));

            }
            set
            {
                if (index == "OnOff")
                {
                    // Only "0" turns the pump off; any other text, such as "2" or "", turns it on.
                    Value = value.Equals("0") ? "no" : "yes";
                }
                else
                {
                    throw (new ArgumentException(string.Format("Segment unknown parm:{0}", index)));
                }
            }
        }
        
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // A missing or wrong-typed instrument segment raises NullReferenceException.
                if (_instrumentItemSegment is MercuryLnpTogglePumpSegment == false)
                    throw new NullReferenceException();

                (_instrumentItemSegment as MercuryLnpTogglePumpSegment).OnOff = (OnOffEnum)(int)_value;
                return _instrumentItemSegment;
            }
            set
            {
                if(value is MercuryLnpTogglePumpSegment == false)
                    throw new NullReferenceException();

                // Copies the instrument's OnOff enum, cast to int, into _value; the getter casts
                // it back before returning the object.
                _value = (int)(value as MercuryLnpTogglePumpSegment).OnOff;
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get { return TimeSpan.Zero; }
        }

        /// <summary>
        /// Backed by the local field, so the default is the not-connected message. Setting it
        /// raises a change notice.
        /// </summary>
        public override string UnavailableText
        {
            get { return _unavailableText; }
            set { _unavailableText = value; RaisePropertyChanged(nameof(UnavailableText)); }
        }
        #endregion

        #endregion

        #region PROTECTED METHODS

        #region Base Overrides
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, nameof(o));

            LnpPumpToggleSegment segment = o as LnpPumpToggleSegment;
            CheckParameter.ForAsFailure(segment, nameof(o));

            if (segment != null)
            {
                base.CopyFrom(o);
                // Reapplied through the Value setter, so only a source value of exactly 1 becomes
                // on, and change notices are raised.
                Value = (segment._value == 1) ? "yes" : "no";
            }
        }
        #endregion

        #region Methods - event handler

        #endregion

        #endregion

        #region PUBLIC METHODS

        #region Base Overrides
        #endregion

        #region "Other" methods
        #endregion

        #endregion

        #region PRIVATE METHODS

        #endregion
    }
}
