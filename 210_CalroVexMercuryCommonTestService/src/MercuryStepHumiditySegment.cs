/*
 * Models a stepped humidity ramp with three values: the step size (Value), the minutes spent at
 * each step (Value2) and the final humidity (Value3), each with its own range. The three values
 * move between this object and the instrument segment under the keys "HumidityStep", "Time" and
 * "FinalHumidity". The estimated duration is the number of steps times the step time. The number
 * of steps is the ceiling of the gap between the final humidity and the previously set humidity,
 * divided by the step size. While the segment is still Defined, the estimate is recalculated on
 * every read. Once StartTime is read or set, the estimate is frozen and counted down from
 * _estimationStartTime. EndHumidity exposes the final humidity to consumers of
 * IHumidityControlSegment.
 */
using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Step Humidity segment
    /// </summary>
    /// <seealso cref="CalroVex.MercuryCommonTestService.IHumidityControlSegment"/>
    public class MercuryStepHumiditySegment : SegmentType3, IHumidityControlSegment
    {
        /// <summary>
        /// Step size: default 10, range 0.01 to 98.
        /// </summary>
        private static double DefaultValue1 = 10d;  // default step humidity

        private static double Min_Value1 = 0.01;    // minimum step humidity

        private static double Max_Value1 = 98.0D;   // maximum step humidity

        /// <summary>
        /// Time per step in minutes: default 60, range 0.1 to 100000.
        /// </summary>
        private static double DefaultValue2 = 60;  // default time

        private static double Min_Value2 = 0.1;    // minimum time(min)

        private static double Max_Value2 = 100000;  // maximum time(min)

        /// <summary>
        /// Final humidity: default 80, range 0 to 98.
        /// </summary>
        private static double DefaultValue3 = 80;  // default humidity

        private static double Min_Value3 = 0;      // minimum final humidity

        private static double Max_Value3 = 98.0D;  // maximum final humidity

        /// <summary>
        /// Time from which the remaining time is estimated
        /// </summary>
        private DateTime _estimationStartTime;

        /// <summary>
        /// Estimated time of the segment when it was started
        /// </summary>
        private TimeSpan _estimatedTimeAtStart;

        /// <summary>
        /// Instance of IMercurySegment implemented by the InstrumentService
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryStepHumiditySegment"/> class.
        /// </summary>
        /// <param name="unitService">Instance of IUnitsService</param>
        public MercuryStepHumiditySegment(IUnitsService unitService, IMercuryInstrument instrumentService)
              : this(unitService, instrumentService,
                     DefaultValue1, Min_Value1, Max_Value1, Resources.For,
                     DefaultValue2, Min_Value2, Max_Value2, Resources.to,
                     DefaultValue3, Min_Value3, Max_Value3)
        { return; }

        /// <summary>
        /// Takes only the three values; their ranges and separators are fixed to the defaults
        /// above.
        /// </summary>
        public MercuryStepHumiditySegment(IUnitsService unitService, IMercuryInstrument instrumentService,
                            double value1, double value2, double value3)
              : this(unitService, instrumentService,
                     value1, Min_Value1, Max_Value1, Resources.For,
                     value2, Min_Value2, Max_Value2, Resources.to,
                     value3, Min_Value3, Max_Value3)
        { return; }

        /// <summary>
        /// The first and third values use the Humidity variable constant and the second uses
        /// TimeMinutes, so the step time is handled in minutes.
        /// </summary>
        public MercuryStepHumiditySegment(IUnitsService unitsService,
                              IMercuryInstrument instrumentService,
                              double value, double minValue, double maxValue,
                              string separator,
                              double value2, double minValue2, double maxValue2,
                              string separator2,
                              double value3, double minValue3, double maxValue3)
            : base(SegmentType.StepHumidity, Resources.StepHumidity, unitsService, instrumentService, 196698u, false, ThermalVariableConstants.Humidity, value, minValue, maxValue, separator, VariableConstants.TimeMinutes, value2, minValue2, maxValue2, ThermalVariableConstants.Humidity, value3, minValue3, maxValue3, separator2)
        {
            return;
        }

        /// <summary>
        /// Value property
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Humidity", false)]
        public override string Value
        {
            get
            {
                // Value is formatted directly with grouping and four decimals, with no units
                // conversion, unlike Value2.
                return string.Format("{0:#,0.0000}", _value);
            }

            set
            {
                double d;
                // On a failed parse the stored step is kept and "Value" is raised again, so
                // bindings show the old number.
                if (Double.TryParse(value, out d))
                {
                    SetProperty(ref _value, d);
                }
                else
                {
                    RaisePropertyChanged(propertyName: "Value");
                }
                RaisePropertyChanged(propertyName: "AsString");
            }
        }

        /// <summary>
        /// Value2 property
        /// </summary>
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "TimeMinutes", false)]
        public override string Value2
        {
            get
            {
                // The step time is the only value shown through the units service, using
                // UnitsGuid2 with two decimals.
                return UnitsService.ConvertToDisplay(UnitsGuid2, _value2, true, 2);
            }

            set
            {
                var error = NumberParseErrorCode.None;
                // The time text is parsed with two decimals. It is stored only when the error code
                // is None; otherwise "Value2" is raised again.
                var convertedValue = TruncateStringValueToDouble(value, 2, out error);
                if (error == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value2, convertedValue);
                }
                else
                {
                    RaisePropertyChanged(propertyName: "Value2");
                }
                RaisePropertyChanged(propertyName: "AsString");
            }
        }

        /// <summary>
        /// Value3 property
        /// </summary>
        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "Humidity", false)]
        public override string Value3
        {
            get
            {
                // Formatted the same way as Value: grouping and four decimals.
                return string.Format("{0:#,0.0000}", _value3);
            }

            set
            {
                double d;
                if (Double.TryParse(value, out d))
                {
                    SetProperty(ref _value3, d);
                }
                else
                {
                    RaisePropertyChanged(propertyName: "Value3");
                }
                RaisePropertyChanged(propertyName: "AsString");
            }
        }

        /// <summary>
        /// Tos the string.
        /// </summary>
        public override string ToString()
        {
            if (_backupString == null)
            {
                // The composed text joins all three values, each with its units, using the "for"
                // and "to" separators.
                return $"{Name} {Value} {Units} {Separator} {Value2} {Units2} {Separator2} {Value3} {Units3}";
            }
            return _backupString;
        }

        /// <summary>
        /// gets or sets the Instrument Service Segment object
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // All three values are narrowed to float and written into the instrument segment
                // before it is returned.
                _instrumentItemSegment["HumidityStep"] = (float)_value;
                _instrumentItemSegment["Time"] = (float)_value2;
                _instrumentItemSegment["FinalHumidity"] = (float)_value3;
                return _instrumentItemSegment;
            }
            set
            {
                // The three values are read from the incoming segment before its reference is
                // kept.
                _value = value["HumidityStep"];
                _value2 = value["Time"];
                _value3 = value["FinalHumidity"];
                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Gets the estimated time of the Step Humidity Segment
        /// The time is calculated absed on
        /// Number of steps : (End Hum - Starting Hum)/Step value
        /// Totale time : (Number of steps) * Time of step
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                if (Status == SegmentStatus.Defined)
                {
                    // Worked example: previous set humidity 20, final 80, step 7. The gap is 60,
                    // and 60 / 7 ≈ 8.57, which rounds up to 9 steps. At 60 minutes per step, 9 ×
                    // 60 gives 540 minutes.
                    return TimeSpan.FromMinutes(Math.Abs(Math.Ceiling((Math.Abs(_value3 - GetPreviousSetHumidity()) / _value))) * _value2);
                }

                // Once the segment has started, the remaining time is the estimate frozen at start
                // minus the time elapsed since _estimationStartTime.
                var diff = DateTime.Now - _estimationStartTime;
                // After elapsed time passes the estimate, each read moves the reference start one
                // minute later. The value returned on that read still uses the earlier elapsed
                // time, so it is negative.
                if (diff > _estimatedTimeAtStart)
                {
                    _estimationStartTime += TimeSpan.FromMinutes(1);
                }
                return _estimatedTimeAtStart - diff;
            }
        }

        /// <inheritdoc/>
        public override DateTime StartTime
        {
            get
            {
                // On the first read while the start is unset, the current time is stamped and the
                // estimate is frozen from the humidity gap at that moment.
                if (StartTimeField == DateTime.MinValue)
                {
                    StartTimeField = DateTime.Now;
                    _estimationStartTime = StartTimeField;
                    var numberOfSteps = Math.Abs(Math.Ceiling((Math.Abs(_value3 - GetPreviousSetHumidity()) / _value)));
                    _estimatedTimeAtStart = TimeSpan.FromMinutes(numberOfSteps * _value2);
                }
                return StartTimeField;
            }
            set
            {
                // Setting the start time recalculates the frozen estimate with the same step
                // formula, so the countdown restarts from the given time.
                StartTimeField = value;
                _estimationStartTime = value;
                var numberOfSteps = Math.Abs(Math.Ceiling((Math.Abs(_value3 - GetPreviousSetHumidity()) / _value)));
                _estimatedTimeAtStart = TimeSpan.FromMinutes(numberOfSteps * _value2);
            }
        }

        /// <summary>
        /// Gets the end humidity.
        /// </summary>
        public float EndHumidity => (float)_value3;

        /// <summary>
        /// Overriden CopyFrom of Segment
        /// </summary>
        /// <param name="o">Object to be copied from</param>
        public override void CopyFrom(object o)
        {
            // The argument is checked for null and for being a MercuryStepHumiditySegment before
            // the base class copies its state.
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as MercuryStepHumiditySegment);
            base.CopyFrom(o);
        }
    }
}
