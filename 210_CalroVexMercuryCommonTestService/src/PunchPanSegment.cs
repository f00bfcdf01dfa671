/*
 * Models a step that punches the pan at a given pan location, held in _value with a default of 1
 * in range 1 to 25. The location goes through the units service for display and input and is
 * exchanged with the instrument record under "PanLocation". The step is estimated at one minute,
 * counted down from StartTime once it is no longer in the future.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using System;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class PunchPanSegment : SegmentType1
    {
        public PunchPanSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 1, 1, 25)
        {
        }

        public PunchPanSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            : base(SegmentType.PunchPanSegment, "Punch Pan ", unitsService, instrumentService, 50528278, false, ThermalVariableConstants.PanNumber, value,
            minValue, maxValue)
        {
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue","PanLocation",false)]
        public override string Value
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid, _value);
            }
            set
            {
                CalroVex.CommonComponents.Variables.NumberParseErrorCode err;
                // Input is converted through the units service. On a conversion error the stored
                // location is kept and Value is re-raised so views show it again.
                double tmpDbl = UnitsService.ConvertFromDisplay(UnitsGuid, value, out err);

                if (err == CalroVex.CommonComponents.Variables.NumberParseErrorCode.None)
                    SetProperty(ref _value, tmpDbl);
                else
                    RaisePropertyChanged("Value");

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Only "PanLocation" is recognised; any other name throws ArgumentException on get and
        /// set.
        /// </summary>
        public override string this[string index]
        {
            get
            {
                switch (index)
                {
                    case "PanLocation":
                        return Value;
                    default:
                        throw new ArgumentException($"Segment unknown parm:{index}");
                }
            }
            set
            {
                switch (index)
                {
                    case "PanLocation":
                        Value = value;
                        break;
                    default:
                        throw new ArgumentException($"Segment unknown parm:{index}");
                }
            }
        }

        private IMercurySegment _instrumentItemSegment;
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // The record must first be assigned through the setter, since this getter writes
                // into it.
                _instrumentItemSegment["PanLocation"] = (float) _value;
                return _instrumentItemSegment;
            }
            set
            {
                _value = value["PanLocation"];
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                // A future step counts a full minute; otherwise the time is one minute minus the
                // time since StartTime. For example, 20 seconds in gives 40 seconds, and after
                // more than one minute the result is negative.
                return Status == SegmentStatus.Future ? TimeSpan.FromMinutes(1) : (TimeSpan.FromMinutes(1) - (DateTime.Now - StartTime));
            }
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, (string)null);
            CheckParameter.ForAsFailure(o as PunchPanSegment, (string)null);
            base.CopyFrom(o);
        }
    }
}
