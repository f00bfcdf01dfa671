/*
 * Models a step that moves the Channel B blend percentage at a rate in percent per minute (Value,
 * held in _value) toward a final percentage (Value2, held in _value2). InstrumentItemSegment
 * copies both numbers to and from the instrument's segment record unchanged. EstimatedTime divides
 * the remaining change by the rate. The Channel B gas type comes from the blending GDM and can
 * only be changed while the segment's Status is Future.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class BlendedGasRampSegment : SegmentType2, IShowGasTypeB, IBlendControlSegment
    {

        /// <summary>
        /// Defaults: rate 5 in range 0 to 50, and final percent 100 in range 0 to 100.
        /// </summary>
        public BlendedGasRampSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 5, 0, 50, Resources.to, 100, 0, 100)
        {
        }

        private string _unavailableText = Resources.BlendingNotConnected;
        public override string UnavailableText
        {
            get { return _unavailableText; }
            set
            {
                _unavailableText = value;
                RaisePropertyChanged(nameof(UnavailableText));
            }
        }

        public BlendedGasRampSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator,
           double value2, double minValue2, double maxValue2)
            : base(SegmentType.BlendedGasRamp, Resources.BlendedGasRamp, unitsService, instrumentService, 50528289, false, VariableConstants.Integer1To100, value,
            minValue, maxValue, separator, Guid.Empty, value2, minValue2, maxValue2)
        {
            // Without a blending GDM the gas type keeps its default. The setter also drops the
            // value unless Status is already Future at this point.
            if (instrumentService.BlendingGdm != null)
            {
                GasTypeForChannelB = instrumentService.BlendingGdm.GasBType;
            }
        }

        private MercurySourceTwoGasType _gasTypeForChannelB;

        [DynamicRangeVariableValidator("MinValue", "MaxValue")]
        public override string Value
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid, _value,true, 3);
            }
            set
            {
                NumberParseErrorCode err;
                // A parse error keeps the stored rate and re-raises Value so views show it again.
                double tmpDbl = TruncateStringValueToDouble(value, 2, out err);

                if (err == NumberParseErrorCode.None)
                    SetProperty(ref _value, tmpDbl);
                else
                    RaisePropertyChanged("Value");

                RaisePropertyChanged("AsString");
            }
        }
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2")]
        public override string Value2
        {
            get
            {
                // Shown with two decimals and group separators in the current culture; for
                // example, 1234.5 becomes "1,234.50".
                return $"{_value2:#,0.00}";
            }
            set
            {
                double tmpDbl;
                // Parsed with the current culture; text that does not parse keeps the old percent.
                bool parseRc = double.TryParse(value, out tmpDbl);
                if (parseRc)
                    SetProperty(ref _value2, tmpDbl);
                else
                    RaisePropertyChanged("Value2");

                RaisePropertyChanged("AsString");
            }
        }

        public override string this[string index]
        {
            get
            {
                switch (index)
                {
                    case "BlendingRate":
                        return Value;
                    case "FinalPercent":
                        return Value2;
                    default:
                        throw new ArgumentException($"Segment unknown parm:{index}");
                }
            }
            set
            {
                switch (index)
                {
                    case "BlendingRate":
                        Value = value;
                        break;
                    case "FinalPercent":
                        Value2 = value;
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
                // Both values go to the record unchanged, unlike the flow segment, which sends the
                // complement. The record must first be assigned through the setter.
                _instrumentItemSegment["BlendingRate"] = (float)_value;
                _instrumentItemSegment["FinalPercent"] = (float)_value2;
                return _instrumentItemSegment;
            }
            set
            {
                _value = value["BlendingRate"];
                _value2 = value["FinalPercent"];
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                if (InstrumentService != null && InstrumentService.BlendingGdm != null)
                {
                    // For the running segment the time is |final − current Channel B percent| /
                    // rate; for example, final 80, current 50 and rate 5 give 6 minutes.
                    if (Status == SegmentStatus.Current)
                    {
                        float cb = InstrumentService.BlendingGdm.CurrentChannelBPercent;
                        return TimeSpan.FromMinutes(Math.Abs(_value2 - cb) / _value);
                    }
                    if (Status == SegmentStatus.Future)
                    {
                        // For a future segment the start is 100 minus
                        // GetPreviousSetBlendPercent(). A previous 70 gives 30, so a final 80 at
                        // rate 5 gives 10 minutes.
                        float pb = 100 - GetPreviousSetBlendPercent();
                        return TimeSpan.FromMinutes(Math.Abs(_value2 - pb) / _value);
                    }
                }

                // Any other status, or no instrument or blending GDM, gives zero.
                return TimeSpan.Zero;
            }
        }
        public override string ToString()
        {
            if (_backupString == null)
            {
                // Produces the form "Ramp Channel B 5 %/min to 80 %", using localized words.
                return $"{Resources.Ramp} {Resources.ChannelB} {Value} {Resources.PercentPerMin} {Resources.to} {Value2} {"%"}";
            }
            return _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, (string)null);
            CheckParameter.ForAsFailure(o as BlendedGasRampSegment, (string)null);
            base.CopyFrom(o);
        }

        public MercurySourceTwoGasType GasTypeForChannelB
        {
            get { return _gasTypeForChannelB; }
            set
            {
                // Assignments outside the Future status are dropped without a notice, so running
                // or finished segments keep their gas type.
                if (Status == SegmentStatus.Future)
                {
                    _gasTypeForChannelB = value;
                    RaisePropertyChanged(nameof(GasTypeForChannelB));
                }
            }
        }

        /// <summary>
        /// The final Channel B percentage, as stored.
        /// </summary>
        public float EndPercent => (float)_value2;
    }
}
