using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Ramp segment to repeat target temperatures
    /// </summary>
    public class StepSegment : SegmentType3, ITemperatureControlSegment, IGasAffectedSegment
    {
        /// <summary>
        /// Segment estimation start time
        /// </summary>
        private DateTime _estimationStartTime;

        /// <summary>
        /// Estimated segment time
        /// </summary>
        private TimeSpan _estimatedTimeAtStart;

        /// <summary>
        /// Instrument item segment
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="unitService">Units service</param>
        /// <param name="instrumentService">Instrument service</param>
        /// <exception cref="ArgumentNullException">InstrumentService == null</exception>        
        public StepSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
             : this(unitService, instrumentService,
                    1, 0.01, 200, Resources.SeparatorFor,
                    1, .1, 1000, Resources.SeparatorTo,
                    100, instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="unitsService">Units service</param>
        /// <param name="instrumentService">Instrument service</param>
        /// <param name="value">First variable value</param>
        /// <param name="minValue">First variable minimum value</param>
        /// <param name="maxValue">First variable maximum value</param>
        /// <param name="separator">First variable separator</param>
        /// <param name="value2">Second variable value</param>
        /// <param name="minValue2">Second variable minimum value</param>
        /// <param name="maxValue2">Second variable maximum value</param>
        /// <param name="separator2">Second variable separator</param>
        /// <param name="value3">Third variable value</param>
        /// <param name="minValue3">Third variable minimum value</param>
        /// <param name="maxValue3">Third variable maximum value</param>
        /// <exception cref="ArgumentNullException">InstrumentService == null</exception>
        public StepSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                          double value, double minValue, double maxValue, string separator,
                          double value2, double minValue2, double maxValue2, string separator2,
                          double value3, double minValue3, double maxValue3)
             : base(SegmentType.Step, Resources.Step, unitsService, instrumentService,
                    196618, true,
                    Segment.TemperatureVariable, value, minValue, maxValue, separator,
                    VariableConstants.TimeMinutes, value2, minValue2, maxValue2,
                    Segment.TemperatureVariable, value3, minValue3, maxValue3, separator2)
        {
        } // ctor

        /// <summary>
        /// Gets/sets the value
        /// </summary>        
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Temperature")]
        public override string Value
        {
            // Converts the stored base-unit temperature step into the user's display units on
            // every read, so a units change shows at once without touching the stored value.
            get => UnitsService.ConvertToDisplay(UnitsGuid, _value);
            set
            {
                NumberParseErrorCode e;
                // Input is parsed in the display units of the first variable and truncated to the
                // precision those units allow before it is stored as a base value.
                double ret = TruncateStringValueToDouble(value, UnitsGuid, out e);
                if (e == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, ret);
                }
                else
                {
                    // On a parse failure the stored value is left as is, and raising the change
                    // makes the bound control show the last good value again.
                    RaisePropertyChanged();
                }

                // AsString depends on all three values, so it is refreshed on every set attempt,
                // good or bad.
                RaisePropertyChanged("AsString");
            } // set value
        }

        /// <summary>
        /// Gets/sets the value2
        /// </summary>
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "TimeMinutes")]
        public override string Value2
        {
            // Dwell time is shown with two decimal places, and the setter truncates to the same
            // two places so the display and the stored value agree.
            get => UnitsService.ConvertToDisplay(UnitsGuid2, _value2, true, 2);
            set
            {
                NumberParseErrorCode e;
                // Truncation here is by decimal places, not by units, because dwell time has no
                // temperature conversion.
                double ret = TruncateStringValueToDouble(value, 2, out e);
                if (e == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value2, ret);
                }
                else
                {
                    RaisePropertyChanged();
                }

                RaisePropertyChanged("AsString");
            } // set value2
        }

        /// <summary>
        /// Gets/sets the value3
        /// </summary>        
        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "Temperature")]
        public override string Value3
        {
            get => UnitsService.ConvertToDisplay(UnitsGuid3, _value3);
            set
            {
                NumberParseErrorCode e;
                // The final temperature is parsed with its own units, which may differ from the
                // step size units.
                double ret = TruncateStringValueToDouble(value, UnitsGuid3, out e);
                if (e == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value3, ret);
                }
                else
                {
                    RaisePropertyChanged();
                }

                RaisePropertyChanged("AsString");
            } // set value3
        }

        /// <summary>
        /// Indexer property
        /// </summary>
        /// <param name="index">Property index</param>
        /// <returns>Property value</returns>
        /// <exception cref="ArgumentException">If property is not valid</exception>
        public override string this[string index]
        {
            get
            {
                // These keys are the instrument field names and must match the ones used in
                // InstrumentItemSegment.
                switch (index)
                {
                    case "StepSize":
                        return Value;

                    case "DwellTime":
                        return Value2;

                    case "FinalTemperature":
                        return Value3;

                    default:
                        // Unknown keys throw rather than return empty, so a misspelt field name
                        // shows up at once.
                        throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }

            set
            {
                switch (index)
                {
                    case "StepSize":
                        Value = value;
                        break;

                    case "DwellTime":
                        Value2 = value;
                        break;

                    case "FinalTemperature":
                        Value3 = value;
                        break;

                    default:
                        throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }
        }

        /// <summary>
        /// Gets/Sets the instrument item segment
        /// </summary>        
        public override IMercurySegment InstrumentItemSegment
        {
            // The current values are pushed into the instrument item on every read, so the item is
            // always in step with edits made through Value, Value2 and Value3. The values are
            // narrowed to float, so a precision finer than float can be lost.
            get
            {
                ((IInstrumentItem)_instrumentItemSegment)["StepSize"] = (float)_value;
                ((IInstrumentItem)_instrumentItemSegment)["DwellTime"] = (float)_value2;
                ((IInstrumentItem)_instrumentItemSegment)["FinalTemperature"] = (float)_value3;
                return _instrumentItemSegment;
            }

            // Reading from the item replaces the backing fields directly and raises no change
            // events, so bound views refresh only when something else notifies them.
            set
            {
                _value = ((IInstrumentItem)value)["StepSize"];
                _value2 = ((IInstrumentItem)value)["DwellTime"];
                _value3 = ((IInstrumentItem)value)["FinalTemperature"];
                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Gets the estimated time
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                // Before the segment starts, the time is computed fresh, so edits to step size,
                // dwell or the previous temperature show up at once.
                if (Status == SegmentStatus.NotStarted)
                {
                    // Steps = ceil(|final - previous| / step size). For example, from 25 to 100
                    // with a step of 10, that is ceil(7.5) = 8 steps. A step size of 0 divides to
                    // infinity or NaN.
                    var numberofsteps = Math.Abs(Math.Ceiling(Math.Abs(_value3 - GetPreviousSetTemperature()) / (_value)));
                    // Each step is taken to cost 5 minutes of heating plus its dwell. With 8 steps
                    // and a 2 minute dwell, that gives 8*5 + 8*2 = 56 minutes.
                    return TimeSpan.FromMinutes((5 * numberofsteps) + (numberofsteps * _value2));
                }

                // Once the segment has started, the remaining time counts down from the estimate
                // fixed in StartTime.
                TimeSpan time = DateTime.Now - _estimationStartTime;
                if (time > _estimatedTimeAtStart)
                {
                    // When the elapsed time overruns the estimate, the start time moves forward
                    // one minute per read, which keeps the countdown from sinking far below zero.
                    _estimationStartTime += TimeSpan.FromMinutes(1);
                }

                return _estimatedTimeAtStart - time;
            }
        }

        /// <summary>
        /// Gets/sets the start time
        /// </summary>
        public override DateTime StartTime
        {
            get
            {
                // A start time that was never set is filled in on first read, and the time
                // estimate is fixed at that moment.
                if (StartTimeField == DateTime.MinValue)
                {
                    StartTimeField = DateTime.Now;
                    _estimationStartTime = StartTimeField;
                    // Same formula as EstimatedTime. It is captured here so the countdown does not
                    // move when the previous temperature changes later.
                    var numberofsteps = Math.Abs(Math.Ceiling(Math.Abs(_value3 - GetPreviousSetTemperature()) / (_value)));
                    _estimatedTimeAtStart = TimeSpan.FromMinutes((5 * numberofsteps) + (numberofsteps * _value2));
                }

                return StartTimeField;
            }

            set
            {
                // Setting the start time also resets the countdown base and recomputes the
                // estimate.
                StartTimeField = value;
                _estimationStartTime = value;
                var numberofsteps = Math.Abs(Math.Ceiling(Math.Abs(_value3 - GetPreviousSetTemperature()) / (_value)));
                _estimatedTimeAtStart = TimeSpan.FromMinutes((5 * numberofsteps) + (numberofsteps * _value2));
            }
        }

        /// <summary>
        /// Gets the end temperature
        /// </summary>
        public float EndTemperature => (float)_value3;

        /// <summary>
        /// Implement the ICloneable interface
        /// </summary>
        /// <param name="o">Object to copy from</param>
        /// <exception cref="ArgumentNullException">o == null</exception>
        /// <exception cref="ArgumentException">Object type != SegmentType</exception>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The copy source must be a StepSegment. Any other type is rejected before the base
            // copy runs.
            CheckParameter.ForAsFailure(o as StepSegment);
            base.CopyFrom(o);
        } // CopyFrom

        /// <summary>
        /// Update segment method to use temperature and pressure limits from the instrument.this
        /// </summary>
        /// <param name="tempMax">Updated max temp</param>
        /// <param name="tempMin">Updated min temp</param>
        /// <param name="pressureMax">Updated max pressure</param>
        /// <param name="pressureMin">Updated min pressure</param>
        /// <param name="flowMax">Updated max flow</param>
        /// <param name="flowMin">Updated min flow</param>
        public void UpdateLimits(double tempMax, double tempMin, double pressureMax, double pressureMin, double flowMax, double flowMin)
        {
            // Only the final temperature range follows the instrument limits. The pressure and
            // flow arguments are not used by this segment.
            MaxValue3 = tempMax;
            MinValue3 = tempMin;
        }
    } // StepSegment
} // CalroVex.MercuryCommonTestService.Model
