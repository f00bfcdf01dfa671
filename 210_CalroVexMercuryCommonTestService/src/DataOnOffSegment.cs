/*
 * Models an on/off program step whose stored number _value means on at 1 and off at 0. That number
 * is exposed as resource ON/OFF text, as a bool, through the "OnOff" indexer key and through the
 * instrument-side MercuryDataOnOffSegment. Text input is reduced to "1" or "0" and passed through
 * the units service under the YesNo variable before it is stored. The instrument getter writes
 * _value into the instrument object before returning it, and the setter reads it back, so the two
 * stay in step in both directions.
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
    public class DataOnOffSegment : SegmentType1
    {
        #region FIELDS
        /// <summary>
        /// Instrument-side object. Both accessors of InstrumentItemSegment require it to be a
        /// MercuryDataOnOffSegment.
        /// </summary>
        private IMercurySegment _instrumentItemSegment;
        #endregion

        public DataOnOffSegment(IUnitsService unitsService, IMercuryInstrument instrumentService) :
            base(CalroVex.MercuryCommonTestService.Enums.SegmentType.DataOnOffSegment, Resources.Data, unitsService, instrumentService, 196609u, false, VariableConstants.YesNo, 0, 0, 1)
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
                // Only exactly 1 reads as on. Any other stored number, such as 0.5, shows OFF here
                // even though ValueAsBool calls it true.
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
                // Only the exact strings "yes" and "True" mean on. Anything else, including "Yes",
                // "1" or null, maps to "0".
                if (value == "yes" || value == "True")
                    stringValueToConvert = "1";
                else
                    stringValueToConvert = "0";

                try
                {
                    double numericValue = UnitsService.ConvertFromDisplay(UnitsGuid, stringValueToConvert, out errorCode);
                    if (errorCode == NumberParseErrorCode.None)
                    {
                        // On a parse error the stored value is left unchanged, and Value is
                        // re-announced so bound views read the old value again.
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

                // AsString is announced on every path, including when the conversion throws.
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
            // Writes the field directly, so no change notice is raised.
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
                    // The indexer takes the numeric text form: only "1" turns the step on, and any
                    // other text turns it off. Value then turns "yes"/"no" back into 1/0.
                    Value = value.Equals("1") ? "yes" : "no";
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
                // A missing or wrong-typed instrument segment raises NullReferenceException
                // instead of returning anything.
                if (_instrumentItemSegment is MercuryDataOnOffSegment == false)
                    throw new NullReferenceException();

                (_instrumentItemSegment as MercuryDataOnOffSegment).OnOff = (OnOffEnum)(int)_value;
                return _instrumentItemSegment;
            }
            set
            {
                if(value is MercuryDataOnOffSegment == false)
                    throw new NullReferenceException();

                // Copies the instrument's OnOff enum, cast to int, into _value; the getter casts
                // the other way before handing the object out.
                _value = (int)(value as MercuryDataOnOffSegment).OnOff;
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get { return TimeSpan.Zero; }
        }
        #endregion

        #endregion

        #region PROTECTED METHODS

        #region Base Overrides
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, nameof(o));

            DataOnOffSegment segment = o as DataOnOffSegment;
            CheckParameter.ForAsFailure(segment, nameof(o));

            if (segment != null)
            {
                base.CopyFrom(o);
                // The value is reapplied through the Value setter instead of being copied. A
                // source _value of exactly 1 becomes "yes" and anything else "no", and the usual
                // change notices are raised.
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
