/*
 * Models a pan move sent with the MoveMovableFurnace command as a two-value segment. It keeps a
 * from location in _value and a to location in _value2, both in pan-number units, defaulting to 1
 * and 500 within 0 to 600. Each value has its own units GUID, setter and validator, and the base
 * also receives the " to " text that sits between the two values. Both locations are exchanged
 * with the relayed instrument segment under "FromLocation" and "ToLocation". They are written as
 * floats when InstrumentItemSegment is read and taken back when it is assigned, so assignment must
 * come first. The time estimate counts down from one minute once the move starts.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class MovePanSegment : SegmentType2
    {
        /// <summary>
        /// _relayedInstrumentSegment
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public MovePanSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            :this(unitService, instrumentService, 1, 0, 600, 500, 0, 600)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="unitsService" type="CalroVex.MercuryCommonUnitsService.IUnitsService">
        ///    <para>
        ///       units service
        ///    </para>
        /// </param>
        /// <param name="instrumentService" type="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument">
        ///    <para>
        ///       instrument service
        ///    </para>
        /// </param>
        public MovePanSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, 
                                  double value, double minValue, double maxValue, double value2, double minValue2, double maxValue2)
            :   base(SegmentType.MovePan, "Move Pan ", unitsService,instrumentService, 
                     (uint)MvpCommand.MoveMovableFurnace, false,
                      ThermalVariableConstants.PanNumber, value, minValue, maxValue,
                      " to ", 
                      ThermalVariableConstants.PanNumber, value2 , minValue2, maxValue2)

        {
        
        }
        #endregion Constructors
        #region Properties

        /// <summary>
        /// Value in display format
        /// includes units if supported
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "FromLocation")]
        public override String Value
        {
            get
            {
                // Unlike the flow segments, no digit count is passed when the location is
                // formatted.
                return UnitsService.ConvertToDisplay(UnitsGuid, _value,false );
            }
            set
            {
                NumberParseErrorCode result;

                // The text is converted as it stands through the from-location units; this setter
                // does no range check of its own.
                var thermalValue = UnitsService.ConvertFromDisplay(UnitsGuid, value, out result);

                if (result == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, thermalValue, "Value");
                }
                else
                {
                    // A failed conversion keeps the old location, and Value is raised so bound
                    // views show it again.
                    RaisePropertyChanged("Value");
                }

                RaisePropertyChanged("AsString");

            }
        }

        /// <summary>
        /// Value2 in display format
        /// includes units if supported
        /// </summary>
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "ToLocation")]
        public override String Value2
        {
            get
            {
                // The to location is formatted with its own units GUID, UnitsGuid2, rather than
                // the one used for the from location.
                return UnitsService.ConvertToDisplay(UnitsGuid2, _value2,false);
            }
            set
            {
                NumberParseErrorCode result;

                var thermalValue = UnitsService.ConvertFromDisplay(UnitsGuid2, value, out result);

                if (result == NumberParseErrorCode.None)
                {
                    // Success and failure mirror the from-location setter but notify Value2, and
                    // AsString is raised either way.
                    SetProperty(ref _value2, thermalValue, "Value2");
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }

                RaisePropertyChanged("AsString");

            }
        }

  
        /// <summary>
        /// Indexer for IInstrumentItem
        /// </summary>
        public override String this[String index]
        {
            get
            {
                // The two keys map one-to-one onto Value and Value2; any other key throws
                // ArgumentException.
                switch (index)
                {
                    case "FromLocation":
                        return Value;
                    case "ToLocation":
                        return Value2;

                    default:
                        throw new ArgumentException(String.Format("Segment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "FromLocation":
                        // Writing through the properties gives indexer writes the same conversion
                        // and notifications as an edit.
                        Value = value;
                        return;
                    case "ToLocation":
                        Value2 = value;
                        return;
                    default:
                        throw new ArgumentException(String.Format("Segment unknown parm:{0}", index));
                }
            }
        }

        /// <summary>
        /// Relayed instrument segment type
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Both locations are refreshed in the relayed segment on every read. Reading
                // before the setter has run indexes a null field and throws
                // NullReferenceException.
                _instrumentItemSegment["FromLocation"] = (float)_value;
                _instrumentItemSegment["ToLocation"] = (float)_value2;
                return _instrumentItemSegment;
            }
            set
            {
                // Both locations are read straight into the fields, bypassing the setters and
                // their notifications, before the reference is kept.
                _value = value["FromLocation"];
                _value2 = value["ToLocation"];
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

                // A completed or not yet started segment reports a full minute. Otherwise the estimate
                // is one minute minus the time since StartTime: started 40 s ago gives 20 s, and past
                // one minute the result is zero.
                if (Status == SegmentStatus.Complete || StartTimeField == DateTime.MinValue)
                {
                    remainingEstimatedTime = TimeSpan.FromMinutes(1);
                }
                else
                {
                    remainingEstimatedTime = TimeSpan.FromMinutes(1) - (DateTime.Now - StartTime);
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
            var s = o as MovePanSegment;
            CheckParameter.ForAsFailure(s);
            // Only base.CopyFrom copies anything here; this override adds just the type check.
            base.CopyFrom(o);
        }

        #endregion Properties
    }
}
