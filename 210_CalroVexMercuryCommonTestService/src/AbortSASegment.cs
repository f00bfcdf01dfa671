/*
 * Models an abort segment with two editable numbers, a weight-change percent threshold and a time
 * in minutes, and maps them to and from an instrument segment record. Text edits arrive through
 * Value and Value2, which parse the string, store the double and announce changes.
 * InstrumentItemSegment copies those doubles into the record's ThresholdWeightChange and
 * DurationWeightChange entries on each read, and pulls them back out when a record is assigned.
 * ToString and CopyFrom build on fields held by SegmentType2.
 */
using System;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class AbortSASegment : SegmentType2
    {
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Default constructor: threshold 5.0 within 0 to 100, and time 10.0 within 0 to 100.
        /// </summary>
        public AbortSASegment(IUnitsService unitService, IMercuryInstrument instrumentService) : 
            this(unitService, instrumentService, 5.0, 0.0, 100.0, 10.0, 0.0, 100.0)
        {
        }

        /// <summary>
        /// Takes only the two values and keeps the same 0 to 100 ranges as the default constructor.
        /// </summary>
        public AbortSASegment(IUnitsService unitService, IMercuryInstrument instrumentService, double weightThreshold, double time) :
            this(unitService, instrumentService, weightThreshold, 0.0, 100.0, time, 0.0, 100.0)
        {
        }

        /// <summary>
        /// Starts true; the setter raises IsIncompatibleValues on every assignment, even when the
        /// value does not change.
        /// </summary>
        private bool _isIncompatibleValues = true;

        public AbortSASegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                                   double value, double minValue, double maxValue, double value2, double minValue2, double maxValue2) :
            base(SegmentType.AbortSA, Resources.Abort, unitsService, instrumentService, 196710, false, 
                ThermalVariableConstants.WeightChangePercent, value, minValue, maxValue, Resources.For, VariableConstants.TimeMinutes, 
                value2, minValue2, maxValue2)
        {
        }

        public bool IsIncompatibleValues
        {
            get
            {
                return _isIncompatibleValues;
            }

            set
            {
                _isIncompatibleValues = value;
                RaisePropertyChanged("IsIncompatibleValues");
            }
        }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue", "MaxValue", "ThresholdWeightChange", false)]
        public override string Value
        {

            get
            {
                // Four decimals with group separators, so 1234.5 shows as 1,234.5000 under a
                // culture that groups with commas.
                return string.Format("{0:#,0.0000}", _value);
            }
            set
            {
                // The 4 matches the four decimals the getter shows; only NumberParseErrorCode.None
                // lets the parsed number replace _value.
                var valueNew = TruncateStringValueToDouble(value, 4, out NumberParseErrorCode gen, default(Guid));
                if (gen == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, valueNew, "Value");
                }
                else
                {
                    // On a rejected string the stored number stays and Value is re-announced so
                    // listeners reread it.
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue2", "MaxValue2", "DurationWeightChange", false)]
        public override string Value2
        {
            get
            {
                // One decimal, so 10 shows as 10.0.
                return string.Format("{0:#,0.0}", _value2);
            }
            set
            {
                double valueNew;
                // Plain Double.TryParse, so the time goes through no truncation step, unlike
                // Value.
                if (Double.TryParse(value, out valueNew))
                {
                    SetProperty(ref _value2, valueNew, "Value2");
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override IMercurySegment InstrumentItemSegment 
        {
            get
            {
                if (_instrumentItemSegment != null)
                {
                    // Each read pushes the current doubles into the record, narrowed to float, so
                    // the record matches the last edits; with no record assigned, null is returned
                    // as is.
                    _instrumentItemSegment["ThresholdWeightChange"] = (float)_value;
                    _instrumentItemSegment["DurationWeightChange"] = (float)_value2;
                }
                return _instrumentItemSegment;
            } 
            set 
            {
                if (value != null)
                {
                    // Loading a record overwrites both values directly, without SetProperty or
                    // change notifications; assigning null keeps the current numbers and clears
                    // the record.
                    _value = value["ThresholdWeightChange"];
                    _value2 = value["DurationWeightChange"];
                }
                _instrumentItemSegment = value;
            } 
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                // Always zero, so this segment adds nothing to a time estimate.
                return TimeSpan.Zero;
            }
        }

        public override string ToString()
        {
            // A non-null _backupString wins over the built text.
            if (_backupString != null)
                return _backupString;
            // Uses Resources.AbortNextSA as the label rather than the Resources.Abort name given
            // to the base, followed by value, units, separator, value2 and units2 joined by single
            // spaces.
            return string.Format("{0} {1} {2} {3} {4} {5}", Resources.AbortNextSA, Value, Units, Separator, Value2, Units2);
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // o as AbortSASegment is null when o is some other type, and that result is what
            // CheckParameter.ForAsFailure receives before base.CopyFrom runs.
            CheckParameter.ForAsFailure(o as AbortSASegment);
            base.CopyFrom(o);
        }
    }
}
