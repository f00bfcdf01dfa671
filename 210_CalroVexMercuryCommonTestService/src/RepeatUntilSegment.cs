/*
 * Models a repeat-until segment whose number of passes is derived rather than typed in: the last
 * IncrementSegment inside the loop sets the step size, and the loop runs until the stepped
 * temperature reaches the threshold held in _value2. _value holds the 1-based position of the
 * segment the loop jumps back to; BaseRepeatSegment turns it into the 0-based
 * SegmentIndexRepeatingBackTo and uses NumberOfRepeats to unravel the loop and track completed
 * passes. The instrument segment stores the same position 0-based as RepeatIndex, so the
 * InstrumentItemSegment getter and setter shift it by one in each direction. Value and Value2 pass
 * text through the units service in both directions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Class to manage segment of type RepeatUntil
    /// </summary>
    public class RepeatUntilSegment : BaseRepeatSegment
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="unitService">Units service</param>
        /// <param name="instrumentService">Instrument service</param>
        /// <exception cref="ArgumentNullException">InstrumentService == null</exception>
        public RepeatUntilSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
             : this(unitService, instrumentService,
                    1, 1, 99, Resources.SeparatorUntil,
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
        /// <exception cref="ArgumentNullException">InstrumentService == null</exception>
        public RepeatUntilSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                                 double value, double minValue, double maxValue, string separator,
                                 double value2, double minValue2, double maxValue2)
             : base(SegmentType.RepeatUntil, Resources.RepeatUntil, unitsService, instrumentService,
                    196627, true,
                    VariableConstants.Integer1To100, value, minValue, maxValue, separator,
                    Segment.TemperatureVariable, value2, minValue2, maxValue2)
        {
        }

        /// <summary>
        /// Gets the dynamic index values
        /// </summary>
        public List<double> DynamicIndexValue
        {
            get
            {
                // Every repeat-type segment in the shared collection is matched, this one
                // included.
                var baseSegments = SegmentCollection.Where(x => x is IBaseRepeatSegment).ToList();
                var returnValue = new List<double>();

                foreach (var item in baseSegments)
                {
                    // Positions are reported 1-based to match the numbering used by Value, so a
                    // repeat at collection index 4 contributes 5.
                    returnValue.Add(SegmentCollection.IndexOf(item) + 1);
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Gets/sets the value.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Integer1To100", "DynamicIndexValue")]
        public override string Value
        {
            get
            {
                // If the display conversion does not give parseable text, an empty string is shown
                // instead of a number.
                if (!double.TryParse(UnitsService.ConvertToDisplay(UnitsGuid, _value), out double ret))
                {
                    return string.Empty;
                }

                // The fraction is dropped and the invariant culture is used, so a converted 3.0
                // displays as "3", with no decimal separator.
                return Math.Truncate(ret).ToString(CultureInfo.InvariantCulture);
            }

            set
            {
                NumberParseErrorCode e;
                // Display text is turned back into the stored base value, and e reports whether
                // the parse failed.
                double ret = UnitsService.ConvertFromDisplay(UnitsGuid, value, out e);
                if (e == NumberParseErrorCode.None)
                {
                    // The cast to int drops any fraction before storing, so a parsed 3.7 is stored
                    // as 3.
                    SetProperty(ref _value, (int)ret);
                }
                else
                {
                    // On a parse error _value is left as it was and only a change notification is
                    // raised.
                    RaisePropertyChanged();
                }

                // AsString is notified whether or not the parse succeeded.
                RaisePropertyChanged("AsString");
            } // set value
        }

        /// <summary>
        /// Gets/sets the value2
        /// </summary>
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "Temperature")]
        public override string Value2
        {
            // The threshold is stored in base units and converted for display with the second
            // variable's units.
            get => UnitsService.ConvertToDisplay(UnitsGuid2, _value2);

            set
            {
                NumberParseErrorCode e;
                double ret = UnitsService.ConvertFromDisplay(UnitsGuid2, value, out e);
                if (e == NumberParseErrorCode.None)
                {
                    // Unlike Value, the threshold keeps its fraction.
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
        /// Returns the serialized string of the current segment
        /// </summary>
        /// <returns>Serialized string</returns>
        public override string ToString()
        {
            // A stored backup string, when not null, takes the place of the built text.
            if (_backupString == null)
            {
                return $"{CalroVex.ThermalResources.Properties.Resources.RepeatSegment} {Value} {Separator} {Value2} {Units2}";
            }
            else
            {
                return _backupString;
            }
        } // ToString

        /// <summary>
        /// Gets the number of repeats
        /// </summary>
        public override int NumberOfRepeats
        {
            get
            {
                // FindLast picks the last IncrementSegment inside the loop if there are several.
                var incrementSegment = (IncrementSegment)GetSegmentsInsideRepeatLoop().ToList().FindLast(x => x is IncrementSegment);
                if (incrementSegment == null)
                {
                    // With no increment inside the loop the count is 0.
                    return 0;
                }

                // Count is the distance from the increment's previous set temperature to the
                // threshold, divided by the increment size and rounded up; e.g. from 50 to 100 in
                // steps of 15 gives ceil(50/15) = ceil(3.33) = 4 repeats. Math.Abs makes heating
                // and cooling loops count the same.
                return (int)Math.Ceiling(Math.Abs(incrementSegment.GetPreviousSetTemperature() - _value2) / (incrementSegment as IncrementSegment).ValueAsBaseDouble);
            }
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
                // The instrument's parameter names map to Value and Value2, so indexed reads and
                // writes use the same unit conversion and integer cut as those properties.
                switch (index)
                {
                    case "RepeatIndex":
                        return Value;

                    case "ThresholdTemperature":
                        return Value2;

                    default:
                        // Any other key is rejected with an ArgumentException.
                        throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }

            set
            {
                switch (index)
                {
                    case "RepeatIndex":
                        Value = value;
                        break;

                    case "ThresholdTemperature":
                        Value2 = value;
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
            get
            {
                // The stored segment must be a MercuryRepeatUntilSegment; anything else, null
                // included, throws.
                if (_instrumentItemSegment is MercuryRepeatUntilSegment segment)
                {
                    // The 1-based _value is written back 0-based, so a Value of 3 goes out as
                    // RepeatIndex 2.
                    segment.RepeatIndex = (uint)_value - 1;
                    // The threshold is narrowed to float for the instrument segment.
                    segment.ThresholdTemperature = (float)_value2;
                    return _instrumentItemSegment;
                }
                else
                {
                    throw new NullReferenceException();
                }
            }

            set
            {
                if (value is MercuryRepeatUntilSegment incomingSegment)
                {
                    // RepeatIndex 2 from the instrument becomes _value 3, which BaseRepeatSegment
                    // maps back to index 2.
                    _value = incomingSegment.RepeatIndex + 1;
                    _value2 = incomingSegment.ThresholdTemperature;
                    // The backing fields are set directly, so no property change notifications are
                    // raised here.
                    _instrumentItemSegment = value;
                }
                else
                {
                    throw new NullReferenceException();
                }
            }
        }

        /// <summary>
        /// Implement the ICloneable interface
        /// </summary>
        /// <param name="o">Object to copy from</param>
        /// <exception cref="ArgumentNullException">o == null</exception>
        /// <exception cref="ArgumentException">Object type != SegmentType</exception>
        public override void CopyFrom(object o)
        {
            // Null is checked first, then the type, so base.CopyFrom only ever receives a
            // RepeatUntilSegment.
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as RepeatUntilSegment);
            base.CopyFrom(o);
        } // CopyFrom
    } // RepeatUntilSegment
} // CalroVex.MercuryCommonTestService.Model
