/*
 * Models a blending step that moves channel B in equal percent steps, dwelling a set number of
 * minutes at each, until it reaches a final percent. The three numbers live in _value (step size),
 * _value2 (dwell time) and _value3 (final percent). Value, Value2 and Value3 parse and format them
 * through the units service. The indexer maps "PercentStepChange", "DwellTime" and "FinalPercent"
 * onto these properties, and InstrumentItemSegment copies all three to and from the
 * instrument-side segment. EstimatedTime reads the device's live channel B percent while the step
 * executes, and the percent left by earlier steps while it is pending.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class BlendedStepSegment : SegmentType3, IShowGasTypeB, IBlendControlSegment
    {
        /// <summary>
        /// Takes step size, dwell and end percent directly, with ranges 0 to 100, 0 to 10000 and 0
        /// to 100. It does not copy the channel B gas type from the device.
        /// </summary>
        public BlendedStepSegment(IUnitsService unitService, IMercuryInstrument instrumentService, float stepSizeInPercent, float dwellTimeInMin, float endPercent)
            : this(unitService, instrumentService, stepSizeInPercent, 0, 100, Resources.For, dwellTimeInMin, 0, 10000, Resources.until, endPercent, 0, 100)
        { }

        /// <summary>
        /// Defaults to 5 percent steps, a 1 minute dwell and a 100 percent end. The device's gas
        /// type is copied in through the setter, so it only applies while Status is Pending.
        /// </summary>
        public BlendedStepSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 5, 0, 100, Resources.For, 1, 0, 10000, Resources.until, 100, 0, 100)
        {
            if (instrumentService.BlendingGdm != null)
            {
                GasTypeForChannelB = instrumentService.BlendingGdm.GasBType;
            }
        }

        private string _unavailableText = Resources.BlendingNotConnected;

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public BlendedStepSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator,
            double value2, double minValue2, double maxValue2, string separator2, double value3, double minValue3, double maxValue3)
            : base(SegmentType.BlendedGasStep, Resources.BlendedGasStep, unitsService, instrumentService, 50528290u, true, VariableConstants.Integer1To100, value, minValue, maxValue, separator,
                VariableConstants.TimeMinutes, value2, minValue2, maxValue2, VariableConstants.Integer1To100, value3, minValue3, maxValue3, separator2)
        { }

        public override string UnavailableText
        {
            get { return _unavailableText; }
            set
            {
                _unavailableText = value;
                RaisePropertyChanged("UnavailableText");
            }
        }
        
        [DynamicRangeVariableValidator("MinValue", "MaxValue")]
        public override string Value
        {
            get { return UnitsService.ConvertToDisplay(UnitsGuid, _value, true, 3); }
            set
            {
                NumberParseErrorCode numberParseError;
                var newValue = TruncateStringValueToDouble(value, 2, out numberParseError);
                if (numberParseError == NumberParseErrorCode.None)
                {
                    SetProperty<double>(ref _value, newValue, "Value");
                }
                else
                {
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "TimeMinutes", Numeric = false)]
        public override string Value2
        {
            // Dwell time is formatted with its own unit id, UnitsGuid2, not the percent unit that
            // Value and Value3 use.
            get { return UnitsService.ConvertToDisplay(UnitsGuid2, _value2, true, 2); }
            set
            {
                NumberParseErrorCode numberParseError;
                var newValue = TruncateStringValueToDouble(value, 2, out numberParseError);
                if (numberParseError == NumberParseErrorCode.None)
                {
                    SetProperty<double>(ref _value2, newValue, "Value2");
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }
                RaisePropertyChanged("AsString");
            }
        }
        
        [DynamicRangeVariableValidator("MinValue3", "MaxValue3")]
        public override string Value3
        {
            get { return UnitsService.ConvertToDisplay(UnitsGuid3, _value3, true, 3); }
            set
            {
                NumberParseErrorCode numberParseError;
                var newValue = TruncateStringValueToDouble(value, 2, out numberParseError);
                if (numberParseError == NumberParseErrorCode.None)
                {
                    SetProperty<double>(ref _value3, newValue, "Value3");
                }
                else
                {
                    RaisePropertyChanged("Value3");
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override string this[string index]
        {
            get
            {
                switch (index)
                {
                    case "PercentStepChange":
                        return Value;

                    case "DwellTime":
                        return Value2;

                    case "FinalPercent":
                        return Value3;
                }
                // Reached only when no case returned, so any unknown name throws, just as the
                // setter's default case does.
                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }
            set
            {
                switch (index)
                {
                    case "PercentStepChange":
                        Value = value;
                        break;

                    case "DwellTime":
                        Value2 = value;
                        break;

                    case "FinalPercent":
                        Value3 = value;
                        break;

                    default:
                        throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // The held segment is updated in place and returned, so one must have been
                // assigned through the setter before this is read.
                _instrumentItemSegment["PercentStepChange"] = (float)_value;
                _instrumentItemSegment["DwellTime"] = (float)_value2;
                _instrumentItemSegment["FinalPercent"] = (float)_value3;
                return _instrumentItemSegment;
            }
            set
            {
                _value = value["PercentStepChange"];
                _value2 = value["DwellTime"];
                _value3 = value["FinalPercent"];
                _instrumentItemSegment = value;
            }
        }

        private IMercurySegment _instrumentItemSegment;

        protected override TimeSpan EstimatedTime
        {
            get
            {
                // Without an instrument or blending device, or in any status other than Executing
                // or Pending, the estimate is zero.
                if (InstrumentService != null && InstrumentService.BlendingGdm != null)
                {
                    if (Status == SegmentStatus.Executing)
                    {
                        var current = InstrumentService.BlendingGdm.CurrentChannelBPercent;
                        // The estimate is the number of steps needed times the dwell. With final
                        // 100, current 40, step 5 and dwell 1, |100 − 40| / 5 × 1 gives 12
                        // minutes.
                        return TimeSpan.FromMinutes(Math.Abs(_value3 - current) / _value * _value2);
                    }

                    if (Status == SegmentStatus.Pending)
                    {
                        // The starting point is taken as 100 minus the previously set blend
                        // percent. With a previous 30 that gives 70, and with step 5 and dwell 1,
                        // |100 − 70| / 5 × 1 gives 6 minutes.
                        var blendPercent = 100 - GetPreviousSetBlendPercent();
                        return TimeSpan.FromMinutes(Math.Abs(_value3 - blendPercent) / _value * _value2);
                    }
                }
                return TimeSpan.Zero;
            }
        }

        public override string ToString()
        {
            if (_backupString == null)
            {
                // Without a backup string, the text lists step size, dwell minutes and final
                // percent with localized words between them.
                return string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", Resources.Step, Resources.ChannelB, Value, "%", Resources.For, Value2, Resources.min, Resources.to, Value3, "%");
            }
            return _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            // Only another BlendedStepSegment is accepted as the copy source.
            CheckParameter.ForAsFailure(o as BlendedStepSegment, null);

            base.CopyFrom(o);
        }

        private MercurySourceTwoGasType _gasTypeForChannelB;

        public MercurySourceTwoGasType GasTypeForChannelB
        {
            get { return _gasTypeForChannelB; }
            set
            {
                // Assignments made outside Pending are dropped without any change notification.
                if (Status == SegmentStatus.Pending)
                {
                    _gasTypeForChannelB = value;
                    RaisePropertyChanged("GasTypeForChannelB");
                }
            }
        }

        /// <summary>
        /// Unlike the increment step, the end percent here is the final percent itself and does not
        /// depend on earlier steps.
        /// </summary>
        public float EndPercent { get { return (float)_value3; } }
    }
}
