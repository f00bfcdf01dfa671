/*
 * Models a stepped humidity segment with an abort condition, holding five values stored in an
 * instrument record under HumidityStep, Time, FinalHumidity, ThresholdWeightChange and
 * DurationWeightChange. The values are edited as text and used to estimate run time as the number
 * of humidity steps times the minutes per step. The running estimate depends on StartTime being
 * read or set first, because only StartTime fills the start reference and the estimate captured at
 * start that EstimatedTime later counts down from. EndHumidity exposes the final humidity for
 * IHumidityControlSegment.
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
    public class SaStepHumidityAbortSegment : SegmentType5, IHumidityControlSegment
    {
        #region Constructors
        /// <summary>
        /// Defaults by position: 10.0 in 0.01 to 98, 60 in 0 to 100000, 80 in 0 to 98, 5 in 0 to
        /// 100, and 60 in 0 to 100000.
        /// </summary>
        private static double DefaultValue1 = 10.0;
        private static double Min_Value1 = 0.01;
        private static double Max_Value1 = 98.0;
        private static double DefaultValue2 = 60.0;
        private static double Min_Value2 = 0.0;
        private static double Max_Value2 = 100000.0;
        private static double DefaultValue3 = 80.0;
        private static double Min_Value3 = 0.0;
        private static double Max_Value3 = 98.0;
        private static double DefaultValue4 = 5.0;
        private static double Min_Value4 = 0.0;
        private static double Max_Value4 = 100.0;
        private static double DefaultValue5 = 60.0;
        private static double Min_Value5 = 0.0;
        private static double Max_Value5 = 100000.0;
        #endregion

        public SaStepHumidityAbortSegment(IUnitsService unitService, IMercuryInstrument instrumentService) :
            this(unitService, instrumentService, DefaultValue1, Min_Value1, Max_Value1, Resources.For, DefaultValue2, Min_Value2, Max_Value2, Resources.to,
                DefaultValue3, Min_Value3, Max_Value3, Resources.AbortHumiditySA, DefaultValue4, Min_Value4, Max_Value4, Resources.For, DefaultValue5, Min_Value5, Max_Value5)
        {
        }

        /// <summary>
        /// Three-value form: callers choose the first three values, while their ranges, the
        /// separators and the fourth and fifth defaults stay fixed.
        /// </summary>
        public SaStepHumidityAbortSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double value1, 
            double value2, double value3) :
            this(unitService, instrumentService, value1, Min_Value1, Max_Value1, Resources.For, value2, Min_Value2, Max_Value2, Resources.to,
                value3, Min_Value3, Max_Value3, Resources.AbortHumiditySA, DefaultValue4, Min_Value4, Max_Value4, Resources.For, DefaultValue5, Min_Value5, Max_Value5)
        {
        }

        /// <summary>
        /// The five values are tied to Humidity, TimeMinutes, Humidity, WeightChangePercent and
        /// TimeMinutes in that order, with four separators between them.
        /// </summary>
        public SaStepHumidityAbortSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                                   double value, double minValue, double maxValue, string separator, double value2, double minValue2, double maxValue2, 
                                   string separator2, double value3, double minValue3, double maxValue3, 
                                   string separator3, double value4, double minValue4, double maxValue4, string separator4, double value5, double minValue5, double maxValue5) :

            base(SegmentType.StepHumidityAbort, Resources.StepHumidityAbort, unitsService, instrumentService, 196738, false, 
                ThermalVariableConstants.Humidity, value, minValue, maxValue, separator, VariableConstants.TimeMinutes, value2, minValue2, maxValue2, 
                separator2, ThermalVariableConstants.Humidity, value3, minValue3, maxValue3, 
                separator3, ThermalVariableConstants.WeightChangePercent, value4, minValue4, maxValue4, separator4, VariableConstants.TimeMinutes, value5, minValue5, maxValue5)
        {
        }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue", "MaxValue", "Humidity", false)]
        public override string Value
        {
            get
            {
                // Four decimals, e.g. 10 shows as 10.0000.
                return string.Format("{0:#,0.0000}", _value);
            }
            set
            {
                double valueNew;
                if (Double.TryParse(value, out valueNew))
                {
                    SetProperty(ref _value, valueNew, "Value");
                }
                else
                {
                    // Rejected text leaves _value unchanged and re-announces Value.
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue2", "MaxValue2", "TimeMinutes", false)]
        public override string Value2
        {
            get
            {
                // The minutes go through UnitsService.ConvertToDisplay with UnitsGuid and 2 rather
                // than a fixed format string, unlike the humidity values.
                return UnitsService.ConvertToDisplay(UnitsGuid, _value2, true, 2);
            }
            set
            {
                // Parsed with 2, matching the 2 passed for display; only NumberParseErrorCode.None
                // stores the result.
                var valueNew = TruncateStringValueToDouble(value, 2, out NumberParseErrorCode gen, default(Guid));
                if (gen == NumberParseErrorCode.None)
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

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue3", "MaxValue3", "Humidity", false)]
        public override string Value3
        {
            get
            {
                // Same four-decimal format as Value.
                return string.Format("{0:#,0.0000}", _value3);
            }
            set
            {
                double valueNew;
                if (Double.TryParse(value, out valueNew))
                {
                    SetProperty(ref _value3, valueNew, "Value3");
                }
                else
                {
                    RaisePropertyChanged("Value3");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue4", "MaxValue4", "WeightChangePercent", false)]
        public override string Value4
        {
            get
            {
                // Four decimals, e.g. 5 shows as 5.0000.
                return string.Format("{0:#,0.0000}", _value4);
            }
            set
            {
                double valueNew;
                if (Double.TryParse(value, out valueNew))
                {
                    SetProperty(ref _value4, valueNew, "Value4");
                }
                else
                {
                    RaisePropertyChanged("Value4");
                }
                RaisePropertyChanged("AsString");
            }
        }
        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue5", "MaxValue5", "TimeMinutes", false)]
        public override string Value5
        {
            get
            {
                // Displayed the same way as Value2.
                return UnitsService.ConvertToDisplay(UnitsGuid, _value5, true, 2);
            }
            set
            {
                // Same two-place parse as Value2; a failed parse keeps _value5 and re-announces
                // Value5.
                var valueNew = TruncateStringValueToDouble(value, 2, out NumberParseErrorCode gen, default(Guid));
                if (gen == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value5, valueNew, "Value5");
                }
                else
                {
                    RaisePropertyChanged("Value5");
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override string ToString()
        {
            // A non-null _backupString replaces the built text.
            if (_backupString != null)
                return _backupString;
            // Fifteen placeholders: the label, then each value with its units and separators
            // between them, with a comma plus two spaces after the third units, before the abort
            // part.
            return string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8},  {9} {10} {11} {12} {13} {14}",
                Resources.StepHumidity, Value, Units, Separator, Value2, Units2, Separator2, Value3, Units3, Separator3, Value4, Units4, Separator4, Value5, Units5);
        }

        private IMercurySegment _instrumentItemSegment;

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Every read writes all five values into the record, narrowed to float, so the
                // record matches the latest edits.
                _instrumentItemSegment["HumidityStep"] = (float)_value;
                _instrumentItemSegment["Time"] = (float)_value2;
                _instrumentItemSegment["FinalHumidity"] = (float)_value3;
                _instrumentItemSegment["ThresholdWeightChange"] = (float)_value4;
                _instrumentItemSegment["DurationWeightChange"] = (float)_value5;
                return _instrumentItemSegment;
            }
            set
            {
                // Assignment loads all five values straight into the fields, without change
                // notifications, before keeping the record.
                _value = value["HumidityStep"];
                _value2 = value["Time"];
                _value3 = value["FinalHumidity"];
                _value4 = value["ThresholdWeightChange"];
                _value5 = value["DurationWeightChange"];
                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Set together with _estimatedTimeAtStart, and only inside StartTime.
        /// </summary>
        DateTime _estimationStartTime;
        TimeSpan _estimatedTimeAtStart;
        protected override TimeSpan EstimatedTime
        {
            get
            {
                // Before the run, the estimate is steps = ceil(|final - previous| / step) times
                // the minutes per step. Previous 20, final 80, step 10 and 60 minutes give 6
                // steps, so 360 minutes; a step of 25 gives ceil(2.4) = 3 steps, so 180 minutes.
                if (Status == SegmentStatus.Pending)
                {
                    return TimeSpan.FromMinutes(Math.Abs(Math.Ceiling(Math.Abs(_value3 - GetPreviousSetHumidity()) / _value)) * _value2);
                }
                // Counts down from the estimate captured when StartTime was filled; edits to the
                // values after that do not change it.
                var checkTimeElapsed = DateTime.Now - _estimationStartTime;
                if (checkTimeElapsed > _estimatedTimeAtStart)
                {
                    // Once elapsed time passes the estimate, the reference start moves one minute
                    // later. This read still returns the negative difference computed above, and
                    // later reads measure from the moved point. Example: an estimate of 360 and
                    // elapsed 361 give -1 minute now, and a read moments later sees about 360
                    // elapsed and returns about zero.
                    _estimationStartTime = _estimationStartTime + TimeSpan.FromMinutes(1);
                }
                return _estimatedTimeAtStart - checkTimeElapsed;
            }
        }

        public override DateTime StartTime
        {
            get
            {
                // Lazy start: the first read while unset stamps the current time and captures the
                // estimate with the same step formula as the pending case.
                if (StartTimeField == DateTime.MinValue)
                {
                    StartTimeField = DateTime.Now;
                    _estimationStartTime = StartTimeField;
                    var divider = Math.Abs(Math.Ceiling(Math.Abs(_value3 - GetPreviousSetHumidity()) / _value));
                    _estimatedTimeAtStart = TimeSpan.FromMinutes(divider * _value2);
                }
                return StartTimeField;
            }
            set
            {
                // Setting the start resets the reference point and recomputes the estimate from
                // the current values.
                StartTimeField = value;
                _estimationStartTime = value;
                var divider = Math.Abs(Math.Ceiling(Math.Abs(_value3 - GetPreviousSetHumidity()) / _value));
                _estimatedTimeAtStart = TimeSpan.FromMinutes(divider * _value2);
            }
        }

        public float EndHumidity
        {
            // Final humidity target as float, taken from _value3.
            get { return (float)_value3; }
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The as-cast gives null for any other segment type, and that null is what the check
            // receives.
            CheckParameter.ForAsFailure(o as SaStepHumidityAbortSegment);
            base.CopyFrom(o);
        }
    }
}
