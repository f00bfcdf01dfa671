/*
 * Models an autosampler lid move as a two-state segment where a stored 1 means close and any other
 * number means open. Text is reduced to "1" or "0", converted with the YesNo unit and stored in
 * _value, while the instrument-item indexer maps the text "0" to a stored 1. The number is
 * exchanged with the relayed MercuryAutoSamplerMoveLidSegment as a MoveLidEnum, and that property
 * must be assigned before it is read. Unlike the switch segments, this step reports a 15-second
 * estimate that counts down once it has started.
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
    /// <summary>
    /// MoveLidSegment parameters
    /// </summary>
    public class MoveLidSegment : SegmentType1
    {
        /// <summary>
        /// _relayedInstrumentSegment
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public MoveLidSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(SegmentType.MoveLid, "Lid", unitsService, instrumentService, (uint)MvpCommand.MoveLid, false,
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
                // Only a stored 1 shows Close; 0 or any other number shows Open.
                switch (index)
	            {
                    case 1:
                         return Resources.Close;
                    default:
                         return Resources.Open;
                }
            }
            set
            {
            string uiValue;

            // Only the exact texts "yes" and "True" give "1" (Close); everything else, including
            // "Yes" or "true", gives "0" (Open).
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

                // The digit goes through the YesNo units conversion before it is stored.
                var thermalValue = UnitsService.ConvertFromDisplay(UnitsGuid, uiValue, out result);

                if (result == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, thermalValue, "Value");
                }
                else
                {
                    // A failed conversion keeps the old number and raises Value again so views
                    // refresh.
                    RaisePropertyChanged("Value");
                }
            }
            catch (Exception)
            {

            }

            // AsString is raised on every path, even when the conversion threw and the exception
            // was discarded.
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
                // Any positive number counts as true, a wider test than the Value getter's exact
                // match on 1.
                if (_value > 0)
                {
                    return true;
                }

                return false;
            }
            set
            {
                // Sets the field directly, so no conversion or change notification happens.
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
                if (index == "CloseOpen")
                {
                    return Value;
                }
                throw new ArgumentException(String.Format("Segment unknown parm:{0}", index));
            }
            set
            {
                if (index == "CloseOpen")
                {
                    // The incoming text "0" becomes "yes", which stores 1 and shows Close; any
                    // other text stores 0 and shows Open.
                    Value = value.Equals("0") ? "yes" : "no";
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
                // A null field fails this test too, so reading before the setter has run throws
                // NullReferenceException.
                if (!(_instrumentItemSegment is MercuryAutoSamplerMoveLidSegment))
                {
                    throw new NullReferenceException();
                }

                (_instrumentItemSegment as MercuryAutoSamplerMoveLidSegment).CloseOpen = (MoveLidEnum)((int)_value);

                // The returned object has just been given the current number as a MoveLidEnum, so
                // it carries the latest edit.
                return _instrumentItemSegment;
            }
            set
            {
                if (!(value is MercuryAutoSamplerMoveLidSegment))
                {
                    throw new NullReferenceException();
                }

                // The relayed lid state becomes the segment's number before the reference is kept,
                // without going through the Value setter.
                _value = (int)((value as MercuryAutoSamplerMoveLidSegment).CloseOpen);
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
                TimeSpan remainingEstimatedTime;

                // A completed or not yet started segment reports the full 15 s. Otherwise the estimate
                // is 15 s minus the time since StartTime: started 10 s ago gives 5 s, and past 15 s the
                // result is zero.
                if (Status == SegmentStatus.Complete || StartTimeField == DateTime.MinValue)
                {
                    remainingEstimatedTime = TimeSpan.FromSeconds(15);
                }
                else
                {
                    remainingEstimatedTime = TimeSpan.FromSeconds(15) - (DateTime.Now - StartTime);
                    if (remainingEstimatedTime < TimeSpan.Zero)
                    {
                        remainingEstimatedTime = TimeSpan.Zero;
                    }
                }

                return remainingEstimatedTime;
            }
        }

        /// <summary>
        /// Perform a deep copy -- overridden in derived classes
        /// </summary>
        /// <param name="o">object to copy from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            MoveLidSegment s = o as MoveLidSegment;
            CheckParameter.ForAsFailure(s);
            if(s != null)
            {
                base.CopyFrom(o);
                // The copy goes through the Value setter, so a source number of exactly 1 copies
                // as Close and anything else as Open, with change events raised.
                Value = s._value == 1 ? "yes" : "no";
            }
            
        }

        #endregion Properties
    }
}
