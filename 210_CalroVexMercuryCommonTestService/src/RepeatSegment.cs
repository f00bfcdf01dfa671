/*
 * Models a repeat step with two whole-number parameters: a 1-based segment index in Value and a
 * count in Value2. Both are edited as display text through the units service and shown truncated
 * to whole numbers. The indexer maps the instrument names "RepeatIndex" and "Count" onto them.
 * InstrumentItemSegment converts between the 1-based index and the instrument's 0-based
 * RepeatIndex, and NumberOfRepeats derives the number of passes from the count.
 */
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.ThermalCommon;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class RepeatSegment : BaseRepeatSegment
    {
        #region Constructor

        /// <summary>
        /// Defaults: index 1 in range 1 to 99 and count 2 in range 1 to 999, with the SeparatorFor
        /// text.
        /// </summary>
        public RepeatSegment(IUnitsService unitService,
                             IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 1, 1, 99, Resources.SeparatorFor, 2, 1, 999)
        {
        }

        public RepeatSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                             double value, double minValue, double maxValue, string separator,
                             double value2, double minValue2, double maxValue2)
            : base(MercuryCommonTestService.Enums.SegmentType.Repeat, Resources.Repeat, unitsService, instrumentService,
                uint.Parse("30000", NumberStyles.HexNumber), true,
                VariableConstants.Integer1To100, value, minValue, maxValue, separator,
                VariableConstants.Integer1To100, value2, minValue2, maxValue2)
        {
        }

        #endregion

        /// <summary>
        /// The 1-based positions in SegmentCollection of every segment that implements
        /// IBaseRepeatSegment; e.g. four segments where the second and fourth implement it give [2,
        /// 4]. The validator on Value receives this list by name.
        /// </summary>
        public List<double> DynamicIndexValue => (SegmentCollection.Where(x => x is IBaseRepeatSegment).ToList()
            .Select(o => (double)SegmentCollection.IndexOf(o) + 1)).ToList();

        [RepeatSegmentValidator("Integer1To100")]
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Integer1To100", nameof(DynamicIndexValue))]
        public override string Value
        {
            get
            {
                // Display text that does not parse gives an empty string; otherwise the fraction
                // is dropped, e.g. 3.7 shows as 3.
                double val = 0;
                if (!double.TryParse(UnitsService.ConvertToDisplay(UnitsGuid, _value), out val))
                    return string.Empty;
                else
                    return Math.Truncate(val).ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                NumberParseErrorCode err = default(NumberParseErrorCode);
                // There is no try/catch here, so an exception from the conversion propagates to
                // the caller.
                double newValue = UnitsService.ConvertFromDisplay(UnitsGuid, value as string, out err);
                if (err == NumberParseErrorCode.None)
                    SetProperty(ref _value, (int)newValue);
                else
                    RaisePropertyChanged("Value"); //required to get the view to show that the view is wrong if conversion fails.

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "Integer1To100", false)]
        public override string Value2
        {
            get
            {
                double val = 0;
                // Uses UnitsGuid2 and shows the count truncated, as Value does.
                if (!double.TryParse(UnitsService.ConvertToDisplay(UnitsGuid2, _value2), out val))
                    return string.Empty;
                else
                    return Math.Truncate(val).ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                NumberParseErrorCode err = default(NumberParseErrorCode);
                // The count is stored without truncation; only the getter drops the fraction for
                // display.
                double newValue = UnitsService.ConvertFromDisplay(UnitsGuid2, value, out err);
                if (err == NumberParseErrorCode.None)
                    SetProperty(ref _value2, newValue);
                else
                    RaisePropertyChanged("Value2"); //required to get the view to show that the view is wrong if conversion fails.

                RaisePropertyChanged("AsString");
            }
        }

        public override string ToString()
        {
            // Appends the times resource text to the base summary unless a backup string is
            // stored.
            return _backupString == null ? base.ToString() + Resources.times : _backupString;
        }

        public override string this[string index]
        {
            get
            {
                // Maps "RepeatIndex" to Value and "Count" to Value2; any other name throws
                // ArgumentException, in the setter as well.
                switch (index)
                {
                    case "RepeatIndex":
                        return Value;
                    case "Count":
                        return Value2;
                    default:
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
                    case "Count":
                        Value2 = value;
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
                // Throws NullReferenceException unless a MercuryRepeatSegment has been assigned;
                // the 1-based index is written 0-based (e.g. _value 3 becomes RepeatIndex 2), and
                // the count is cast to uint.
                if (!(_instrumentItemSegment is MercuryRepeatSegment))
                    throw new NullReferenceException();
                (_instrumentItemSegment as MercuryRepeatSegment).RepeatIndex = (uint)_value - 1;
                (_instrumentItemSegment as MercuryRepeatSegment).Count = (uint)_value2;
                return _instrumentItemSegment;
            }
            set
            {
                if (!(value is MercuryRepeatSegment))
                    throw new NullReferenceException();
                // Reverses the getter's shift: RepeatIndex 2 becomes _value 3.
                _value = (value as MercuryRepeatSegment).RepeatIndex + 1;
                _value2 = (value as MercuryRepeatSegment).Count;
                _instrumentItemSegment = value;
            }
        }

        public override int NumberOfRepeats
        {
            get
            {
                // One more than the count, so a count of 2 gives 3 repeats.
                return (int)_value2 + 1;
            }
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // Rejects null and any object that is not a RepeatSegment before handing the copy to
            // the base class.
            CheckParameter.ForAsFailure(o as RepeatSegment);
            base.CopyFrom(o);
        }
    }
}
