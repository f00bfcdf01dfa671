/*
 * Combines a humidity step program with a weight-change abort condition in one segment of six
 * values: step size, time per step, final humidity, threshold, duration and monitored signal. Each
 * value has a string property that formats it for display and parses edits back into its backing
 * field, raising AsString afterward, and choosing the signal also sets the threshold's upper
 * limit. InstrumentItemSegment copies the six fields to and from a wrapped instrument segment
 * under fixed keys. StartTime records when the segment began and freezes a time estimate, which
 * EstimatedTime counts down once the status is no longer NotStarted.
 */
namespace CalroVex.MercuryCommonTestService.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Globalization;
    using CommonComponents.General;
    using CommonComponents.Variables;
    using MercuryCommonUnitsService;
    using MercuryDeviceSupport;
    using Thermal.Mercury.InstrumentMercuryTypes;
    using Thermal.Mercury.InstrumentSupport;
    using ThermalCommon;
    using MercuryCommonTestService.Enums;
    using MercuryCommonTestService.Model.Enums;
    using VelroLio.SupportClasses.Validators;
    using Properties = ThermalResources.Properties;

    public class TmaRHStepHumidityAbortSegment : SegmentType6, IHumidityControlSegment
    {
        /// <summary>
        /// Reference point for the countdown in EstimatedTime; it is set with StartTime and moved
        /// forward one minute at a time once the estimate is exceeded.
        /// </summary>
        private DateTime _estimationStartTime;

        /// <summary>
        /// Estimate frozen when StartTime is set or first read, so later edits to the values do not
        /// change the countdown of a running segment.
        /// </summary>
        private TimeSpan _estimatedTimeAtStart;
        #region contstant data

        /// <summary>
        /// Defaults and limits for the six values, in constructor order. They are static and not
        /// readonly, so every instance shares them.
        /// </summary>
        private static  double DefaultValue1 = 10.0;

        private static  double Min_Value1 = 0.01;

        private static  double Max_Value1 = 98.0;

        private static  double DefaultValue2 = 60.0;

        private static  double Min_Value2 = 0.1;

        private static  double Max_Value2 = 100000;

        private static   double DefaultValue3 = 70.0;

        private static   double Min_Value3 = 0;

        private static   double Max_Value3 = 98.0;

        private static   double DefaultValue4 = 5.0;

        private static   double Min_Value4 = 0.0;

        private static   double Max_Value4 = 1000.0;

        private static   double DefaultValue5 = 60;

        private static   double Min_Value5 = 0.00;

        private static   double Max_Value5 = 100000.0;

        private static   double DefaultValue6 = 39;

        private static   double Min_Value6 = 0;

        private static   double Max_Value6 = 39;
        #endregion

        #region Private Fields

        /// <summary>
        /// The _instrument item segment.
        /// </summary>
        private IMercurySegment _instrumentItemSegment;
        #endregion

        #region Public Constructors

        /// <summary>
        /// Takes the step size, time and final humidity from the caller but keeps the defaults for
        /// threshold, duration and signal; the caller's values still get the standard ranges.
        /// </summary>
        public TmaRHStepHumidityAbortSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double value1, double value2, double value3)
            : this(
            unitService,
            instrumentService,
            value1,
            Min_Value1,
            Max_Value1,
            Properties.Resources.For,
            value2,
            Min_Value2,
            Max_Value2,
            Properties.Resources.to,
            value3,
            Min_Value3,
            Max_Value3,
            Properties.Resources.Abort,
            DefaultValue4,
            Min_Value4,
            Max_Value4,
            Properties.Resources.For,
            DefaultValue5,
            Min_Value5,
            Max_Value5,
            Properties.Resources.String_if,
            DefaultValue6,
            Min_Value6,
            Max_Value6
            )
        {
        }

        /// <summary>
        /// Uses every default: steps of 10 lasting 60 each up to 70, with threshold 5, duration 60
        /// and signal 39.
        /// </summary>
        public TmaRHStepHumidityAbortSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(
            unitService,
            instrumentService,
            DefaultValue1,
            Min_Value1,
            Max_Value1,
            Properties.Resources.For,
            DefaultValue2, 
            Min_Value2, 
            Max_Value2, 
            Properties.Resources.to,
            DefaultValue3, 
            Min_Value3, 
            Max_Value3,
            Properties.Resources.Abort,
            DefaultValue4, 
            Min_Value4, 
            Max_Value4,
            Properties.Resources.For,
            DefaultValue5, 
            Min_Value5, 
            Max_Value5,
            Properties.Resources.String_if,
            DefaultValue6, 
            Min_Value6, 
            Max_Value6
            )
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="TmaRHStepHumidityAbortSegment"/> class.
        /// </summary>
        /// <param name="unitsService">
        /// The units service.
        /// </param>
        /// <param name="instrumentService">
        /// The instrument service.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="minValue">
        /// The minimum value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum value.
        /// </param>
        /// <param name="separator">
        /// The separator.
        /// </param>
        /// <param name="value2">
        /// The value2.
        /// </param>
        /// <param name="minValue2">
        /// The minimum value2.
        /// </param>
        /// <param name="maxValue2">
        /// The maximum value2.
        /// </param>
        /// <param name="separator2">
        /// The separator2.
        /// </param>
        public TmaRHStepHumidityAbortSegment(
            IUnitsService unitsService,
            IMercuryInstrument instrumentService,
            double value,
            double minValue,
            double maxValue,
            string separator,
            double value2,
            double minValue2,
            double maxValue2,
            string separator2,
            double value3,
            double minValue3,
            double maxValue3,
            string separator3,
            double value4,
            double minValue4,
            double maxValue4,
            string separator4,
            double value5,
            double minValue5,
            double maxValue5,
            string separator5,
            double value6,
            double minValue6,
            double maxValue6
            ) :
            base(
                  MercuryCommonTestService.Enums.SegmentType.StepHumidityAbort,
                  Properties.Resources.StepHumidityAbort,
                  unitsService,
                  instrumentService,
                  196739u,
                  false,
                  ThermalVariableConstants.Humidity,
                  value,
                  minValue,
                  maxValue,
                  separator,
                  VariableConstants.TimeMinutes,              
                  value2,
                  minValue2,
                  maxValue2,
                  separator2,
                  ThermalVariableConstants.Humidity,
                  value3,
                  minValue3,
                  maxValue3,
                  separator3,
                  ThermalVariableConstants.PanNumber,
                  value4,                  
                  minValue4,
                  maxValue4,
                  separator4,
                  VariableConstants.TimeMinutes,
                  value5,
                  minValue5,
                  maxValue5,
                  separator5,
                  ThermalVariableConstants.PanNumber,
                  value6,
                  minValue6,
                  maxValue6)
        {
            
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets Value.
        /// </summary>
       [DynamicRangeVariableValidator("MinValue", "MaxValue", "Humidity")]
        public override string Value
        {
            // Four decimals with group separators, so 10 reads as 10.0000. The setter parses with
            // the current culture and keeps the old value when parsing fails.
            get { return string.Format("{0:#,0.0000}", _value); }

            set
            {
                double val;
                if (Double.TryParse(value, out val))
                {
                    SetProperty(ref _value, val, "Value");

                }
                else
                {
                    RaisePropertyChanged("Value");
                }

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Time per step goes through the units service in both directions with the same 2
        /// argument, so what is displayed and what is parsed stay in step. The setter keeps the old
        /// value when TruncateStringValueToDouble reports an error.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "TimeMinutes")]
        public override string Value2
        {
            get { return UnitsService.ConvertToDisplay(UnitsGuid, _value2, true, 2); }
            set
            {
                NumberParseErrorCode errorCode;
                var val = TruncateStringValueToDouble(value, 2, out errorCode);
                if (errorCode == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value2, val, "Value2");
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "Humidity", false)]
        public override string Value3
        {
            // Final humidity uses the same four-decimal format and the same parsing as Value.
            get { return string.Format("{0:#,0.0000}", _value3); }

            set
            {
                double val;
                if (Double.TryParse(value, out val))
                {
                    SetProperty(ref _value3, val, "Value3");

                }
                else
                {
                    RaisePropertyChanged("Value3");
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue4", "MaxValue4")]
        public override string Value4
        {
            // Threshold shows two decimals; its upper limit is not fixed here but is set to 10000
            // or 1000 whenever Value6 is read or written.
            get { return string.Format("{0:#,0.00}", _value4); }

            set
            {
                double val;
                if (Double.TryParse(value, out val))
                {
                    SetProperty(ref _value4, val, "Value4");
                }
                else
                {
                    RaisePropertyChanged("Value4");
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue5", "MaxValue5", "TimeMinutes", false)]
        public override string Value5
        {
            // Duration converts the same way as Value2, through the units service with the same 2
            // argument in both directions.
            get { return UnitsService.ConvertToDisplay(UnitsGuid, _value5, true, 2); }
            set
            {
                NumberParseErrorCode errorCode;
                var val = TruncateStringValueToDouble(value, 2, out errorCode);
                if (errorCode == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value5, val, "Value5");
                }
                else
                {
                    RaisePropertyChanged("Value5");
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue6", "MaxValue6", "SignalToMonitor")]
        public override string Value6
        {
            // Maps the stored signal code to its display text: 39 gives MicroMeter, 122 gives
            // Percent, and any other code gives an empty string. Reading it also resets MaxValue4
            // to the matching threshold limit.
            get
            {
                string units = string.Empty;
                // Invariant formatting keeps the switch on the literal labels independent of the
                // current culture.
                switch (_value6.ToString(CultureInfo.InvariantCulture))
                {
                    case "39":
                        units = Properties.Resources.MicroMeter;
                        MaxValue4 = 10000;
                        break;
                    case "122":
                        units = Properties.Resources.Percent;
                        MaxValue4 = 1000;
                        break;
                }
                return units;
            }
            set
            {
                // Reverses the mapping from display text to code string and adjusts MaxValue4
                // before parsing, so the limit changes even when the parse then fails.
                NumberParseErrorCode errorCode = default(NumberParseErrorCode);
                string units = string.Empty;
                if (value == Properties.Resources.MicroMeter)
                {
                    units = "39";
                    MaxValue4 = 10000;
                }

                if (value == Properties.Resources.Percent)
                {
                    units = "122";
                    MaxValue4 = 1000;
                }

                // No try block surrounds this call, so an exception from ConvertFromDisplay
                // reaches the caller and AsString is not raised.
                var timeValue = UnitsService.ConvertFromDisplay(UnitsGuid, units, out errorCode);
                if (errorCode == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value6, timeValue, "Value6");
                }
                else
                {
                    RaisePropertyChanged("Value6");
                }

                RaisePropertyChanged("AsString");
            }
        }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            // A stored _backupString wins. Otherwise the text follows reading order rather than
            // field order: step, time and final humidity with their units and separators, then a
            // comma, Separator3, Separator5, the signal, a literal <, the threshold, Separator4
            // and the duration.
            return _backupString ?? string.Format(
                                        "{0} {1} {2} {3} {4} {5} {6} {7} {8},  {9} {10} {11} {12} {13} {14} {15} {16} {17} {18}",
                                        Properties.Resources.StepHumidity,
                                        Value, Units, Separator, Value2, Units2, Separator2, Value3, Units3,
                                        Separator3, Separator5, Value6, Units6, "<", Value4, Units4, Separator4, Value5, Units5);
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get {
                // Writes every field into the wrapped segment, narrowed to float, before returning
                // it. The wrapped segment must already have been supplied through the setter.
                _instrumentItemSegment["HumidityStep"] = (float)_value;
                _instrumentItemSegment["Time"] = (float)_value2;
                _instrumentItemSegment["FinalHumidity"] = (float)_value3;

                _instrumentItemSegment["ThresholdWeightChange"] = (float)_value4;
                _instrumentItemSegment["DurationWeightChange"] = (float)_value5;
                _instrumentItemSegment["SignalToMonitor"] = (float)_value6;

                return _instrumentItemSegment; 
            }
            set 
            {
               
                // Loads the fields straight from the segment's keys, skipping the parsing and
                // change notifications of the Value setters.
                _value = value["HumidityStep"];
                _value2 = value["Time"];
                _value3 = value["FinalHumidity"];

                _value4 = value["ThresholdWeightChange"];
                _value5 = value["DurationWeightChange"];
                _value6 = value["SignalToMonitor"];

                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                // Before the start, the estimate is the number of whole steps needed times the
                // time per step. For example, from 5 to 70 in steps of 10 gives ceil(6.5) = 7
                // steps, and 7 × 60 = 420 minutes.
                if (Status == SegmentStatus.NotStarted)
                    return TimeSpan.FromMinutes(Math.Abs(Math.Ceiling(Math.Abs(_value3 - GetPreviousSetHumidity()) / _value)) * _value2);
                // Once started, this counts down from the estimate frozen by StartTime, so it
                // depends on StartTime having been set or read first.
                var timeFromStart = DateTime.Now - _estimationStartTime;
                // When elapsed time passes the estimate, the reference start moves one minute
                // later. The value returned on this read still uses the unshifted elapsed time,
                // while later reads see the shorter elapsed time.
                if (timeFromStart > _estimatedTimeAtStart)
                {
                    _estimationStartTime += TimeSpan.FromMinutes(1.0);
                }
                return _estimatedTimeAtStart - timeFromStart;
            }
        }

        public override DateTime StartTime
        {
            get
            {
                // The first read of an unset start time takes the current time as the start. It
                // then freezes the estimate with the same formula as EstimatedTime, using the
                // previously set humidity at that moment.
                if (StartTimeField == DateTime.MinValue)
                {
                    StartTimeField = DateTime.Now;
                    _estimationStartTime = StartTimeField;
                    double temp = Math.Abs(Math.Ceiling(Math.Abs(_value3 - GetPreviousSetHumidity()) / _value));
                    _estimatedTimeAtStart = TimeSpan.FromMinutes(temp * _value2);
                }

                return StartTimeField;
            }
            set
            {
                // Assigning a start time restarts the countdown from that time and recomputes the
                // estimate from the current values.
                StartTimeField = value;
                _estimationStartTime = value;
                double temp = Math.Abs(Math.Ceiling(Math.Abs(_value3 - GetPreviousSetHumidity()) / _value));
                _estimatedTimeAtStart = TimeSpan.FromMinutes(temp * _value2);

            }
        }

        public float EndHumidity
        {
            // Exposes the final humidity, not the step size, narrowed to float.
            get { return (float)_value3; }
        }

        /// <summary>
        /// Copies the state of another object into this one.
        /// </summary>
        /// <param name="o">The other object.</param>
        public override void CopyFrom(object o)
        {
            // Hands o to CheckParameter's null check and to its check that o is a
            // TmaRHStepHumidityAbortSegment before the base class copies the shared state.
            CheckParameter.ForNull(o, null);
            CheckParameter.ForAsFailure(o as TmaRHStepHumidityAbortSegment, null);
            base.CopyFrom(o);
        }
        #endregion
    }
}
