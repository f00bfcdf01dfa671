/*
 * Models a PCA shutter step as a two-state segment where a stored 1 means open and any other
 * number means closed, starting open. Text is reduced to "1" or "0", converted with the YesNo unit
 * and stored in _value, and the instrument-item indexer takes "1" for open. The number is
 * exchanged with the relayed MercuryShutterSegment as an OnOffEnum when InstrumentItemSegment is
 * read or assigned, so assignment must come first. The step adds nothing to the time estimate.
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
    public class ShutterSegment : SegmentType1
    {
        /// <summary>
        /// _relayedInstrumentSegment
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ShutterSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(SegmentType.PCAShutter, Resources.PCAShutter, unitsService, instrumentService,
                   (uint)MvpCommand.SetShutterOnOff, false, CalroVex.CommonComponents.Variables.VariableConstants.YesNo, 1, 0, 1)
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
                // Only a stored 1 shows Open; 0 or any other number shows Close.
                switch (index)
	            {
                    case 1:
                         return Resources.Open;
                    default:
                         return Resources.Close;
                }
            }
            set
            {
            string uiValue;

            // The test is exact: "yes" and "True" open the shutter, while "Yes", "true" or "1"
            // give "0" and close it.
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

                // The digit passes through the YesNo units conversion rather than being stored
                // directly.
                var thermalValue = UnitsService.ConvertFromDisplay(UnitsGuid, uiValue, out result);

                if (result == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, thermalValue, "Value");
                }
                else
                {
                    // A failed conversion keeps the old state and raises Value again so bound
                    // views refresh.
                    RaisePropertyChanged("Value");
                }
            }
            catch (Exception)
            {

            }

            // AsString is raised on every path, even after a discarded conversion exception.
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
                // Any positive number reads true, a wider test than the Value getter's exact match
                // on 1.
                return (_value > 0);
            }
            set
            {
                // Writes the field directly, skipping conversion and notifications.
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
                // OnOff is the only key; any other name throws ArgumentException.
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
                var segment = _instrumentItemSegment as MercuryShutterSegment;

                // A null field, or any object that is not a MercuryShutterSegment, yields null
                // here, so reading before assignment throws NullReferenceException.
                if (segment == null)
                {
                    throw new NullReferenceException();
                }

                // The relayed segment is refreshed with the current number cast to int, so 1
                // becomes the OnOffEnum member with value 1.
                segment.OnOff = (OnOffEnum)((int)_value);

                return _instrumentItemSegment;
            }
            set
            {
                var segment = value as MercuryShutterSegment;

                if (segment == null)
                {
                    throw new NullReferenceException();
                }

                // The relayed state is stored without going through the Value setter, so no
                // conversion or notification happens.
                _value = (int)(segment.OnOff);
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
            ShutterSegment s = o as ShutterSegment;
            CheckParameter.ForAsFailure(s);
            if (s != null)
            {
                base.CopyFrom(o);
                // Copying through the Value setter means only a source number of exactly 1 copies
                // as open, and change events are raised.
                Value = s._value == 1 ? "yes" : "no";
            }

        }

        #endregion Properties
    }
}
