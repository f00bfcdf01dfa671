/*
 * Models a weight abort segment that stores a signal code, a comparison code and a threshold, and
 * adds a two-choice template that presets all three. Setting TemplateSelection runs the Value and
 * Value2 setters, which turn display text into codes through UnitsService.ConvertFromDisplay, and
 * writes the threshold field directly. The string indexer and InstrumentItemSegment share the keys
 * SignalToMonitor, AbortWhenLessThan and Threshold. The indexer goes through the property setters,
 * while InstrumentItemSegment reads and writes the fields as floats. CopyFrom adds the template
 * state on top of the base copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class AbortSegmentWeight : SegmentType3
    {
        /// <summary>
        /// Maps each template choice to its resource caption. It is filled in the constructor and
        /// shared by reference with any segment copied from this one.
        /// </summary>
        private Dictionary<WeightTemplateComboSelection, string> _comboDictionary;
        public Dictionary<WeightTemplateComboSelection, string> ComboDictionary
        {
            get
            {
                return _comboDictionary;
            }
            set
            {
                _comboDictionary = value;
                RaisePropertyChanged("ComboDictionary");
            }
        }

        /// <summary>
        /// Starts at WeightChangeRate, the enum's first member, without its setter running, so the
        /// constructor's values are not replaced by the template presets.
        /// </summary>
        private WeightTemplateComboSelection _templateSelection;
        public enum WeightTemplateComboSelection
        {
            WeightChangeRate,
            TotalWeightChange,
        }
        public WeightTemplateComboSelection TemplateSelection
        {
            get
            {
                return _templateSelection;
            }
            set
            {
                // The field is stored first, and the presets below then overwrite the signal, the
                // direction and the threshold.
                _templateSelection = value;

                //set ranges accordingly
                if (value == WeightTemplateComboSelection.TotalWeightChange)
                {
                    // TotalWeightChange selects wgtpercent (code 0), ">" (code 0) and a threshold
                    // of 105.0.
                    Value = Resources.wgtpercent;
                    Value2 = ">";

                    // Writes the field directly and bypasses the Value3 setter, which is why
                    // Value3 is notified explicitly below.
                    _value3 = 105.0;
                }
                else
                {
                    // WeightChangeRate selects wgtpercentPerMin (code 1), "<" (code 1) and a
                    // threshold of 0.2.
                    Value = Resources.wgtpercentPerMin;
                    Value2 = "<";
                    _value3 = 0.2;
                }

                RaisePropertyChanged("TemplateSelection");
                RaisePropertyChanged("Value3");
                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Lets callers choose the comparison code and the threshold. The signal code starts at 0,
        /// and the threshold range is -200 to 200.
        /// </summary>
        public AbortSegmentWeight(IUnitsService unitService, IMercuryInstrument instrumentService, int lessThan, double threshold)
           : this(unitService, instrumentService, 0, 0, 1, Resources.String_if, lessThan, 0, 1, Resources.String_is, threshold, -200, 200)
        { }

        /// <summary>
        /// Defaults are signal code 0, comparison code 0 and a threshold of 1, with both codes
        /// limited to 0 to 1.
        /// </summary>
        public AbortSegmentWeight(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 0, 0, 1, Resources.String_if, 0, 0, 1, Resources.String_is, 1, -200, 200)
        { }

        /// <summary>
        /// Uses the Abort segment type, tagging the first two values with PanNumber and the
        /// threshold with Guid.Empty.
        /// </summary>
        public AbortSegmentWeight(IUnitsService unitsService, IMercuryInstrument instrumentService,
            double value, double minValue, double maxValue, string separator, double value2,
            double minValue2, double maxValue2, string separator2, double value3, double minValue3, double maxValue3)

            : base(SegmentType.Abort, Resources.Abort, unitsService, instrumentService, 196630u, false,
            ThermalVariableConstants.PanNumber, value, minValue, maxValue, separator,
            ThermalVariableConstants.PanNumber, value2, minValue2, maxValue2, Guid.Empty, value3, minValue3, maxValue3, separator2)
        {
            // Assigns through the ComboDictionary setter, so a change notification is raised
            // during construction.
            ComboDictionary = new Dictionary<WeightTemplateComboSelection, string>() {
                    { WeightTemplateComboSelection.WeightChangeRate, Resources.WeightChangeRate },
                    { WeightTemplateComboSelection.TotalWeightChange, Resources.TotalWeightChange }
                }; 
        }
        #region ISegment Members

        [DynamicRangeVariableValidator("MinValue", "MaxValue", "SignalToMonitor", false)]
        public override string Value
        {
            get
            {
                // Only an exact 0 shows as wgtpercent; every other code, including a value such as
                // 2, shows as wgtpercentPerMin.
                if (_value.ToString(CultureInfo.InvariantCulture) == "0")
                    return Resources.wgtpercent;
                else
                    return Resources.wgtpercentPerMin;
            }
            set
            {
                NumberParseErrorCode errorCode;
                var convertString = String.Empty;
                // Known names become codes 0 and 1, and any other text, such as a plain "1", is
                // passed to ConvertFromDisplay unchanged.
                if (value == Resources.wgtpercent)
                    convertString = "0";

                else if (value == Resources.wgtpercentPerMin)
                    convertString = "1";

                else
                    convertString = value;

                // Exceptions from the conversion are swallowed and leave _value unchanged.
                try
                {
                    double unitValue = UnitsService.ConvertFromDisplay(UnitsGuid, convertString, out errorCode);

                    if (errorCode == NumberParseErrorCode.None)
                        SetProperty<double>(ref _value, unitValue, "Value");
                    else
                        RaisePropertyChanged("Value");   // force the invalid number back to the previous setting to bypass the Property 'set'
                }
                catch (Exception)
                {
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "AbortWhenLessThan", false)]
        public override string Value2
        {
            get
            {
                // Only an exact 1 shows as "<"; everything else shows as ">".
                if (_value2.ToString(CultureInfo.InvariantCulture) == "1")
                    return "<";
                else
                    return ">";
            }
            set
            {
                NumberParseErrorCode errorCode;
                var convertString = String.Empty;
                // The else branch lets numeric text through unchanged, so both "<" and "1" store
                // code 1 when the conversion succeeds.
                if (value == "<")
                    convertString = "1";

                else if (value == ">")
                    convertString = "0";

                else
                    convertString = value;

                try
                {
                    double unitValue = UnitsService.ConvertFromDisplay(UnitsGuid, convertString, out errorCode);

                    if (errorCode == NumberParseErrorCode.None)
                        SetProperty<double>(ref _value2, unitValue, "Value2");
                    else
                        RaisePropertyChanged("Value2");   // force the invalid number back to the previous setting to bypass the Property 'set'
                }
                catch (Exception)
                {
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "0", "")]
        public override string Value3
        {
            get
            {
                // Uses four decimals, so 0.2 shows as 0.2000 and 105 shows as 105.0000 under an
                // English culture.
                return string.Format("{0:#,0.0000}", _value3);
            }
            set
            {
                double result;
                // Parses with the current culture. A failed parse keeps the old threshold and only
                // raises a notification.
                if (double.TryParse(value, out result))
                {
                    SetProperty<double>(ref _value3, result, "Value3");
                }
                else
                 {
                    RaisePropertyChanged("Value3");
                }

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Routes each key through the matching property, so writes through the indexer get the
        /// same conversion and notifications. Unknown keys throw ArgumentException.
        /// </summary>
        public override string this[string index]
        {
            get
            {
                switch (index)
                {
                    case "SignalToMonitor":
                        return Value;
                    case "AbortWhenLessThan":
                        return Value2;
                    case "Threshold":
                        return Value3;
                    default:
                        throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "SignalToMonitor":
                        Value = value;
                        break;
                    case "AbortWhenLessThan":
                        Value2 = value;
                        break;
                    case "Threshold":
                        Value3 = value;
                        break;
                    default:
                        throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }
        }

        private IMercurySegment _instrumentItemSegment;
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Writes the three numbers into the stored instrument segment as floats on every
                // read, so the setter must have supplied that segment first.
                _instrumentItemSegment["SignalToMonitor"] = (float)_value;
                _instrumentItemSegment["AbortWhenLessThan"] = (float)_value2;
                _instrumentItemSegment["Threshold"] = (float)_value3;

                return _instrumentItemSegment;
            }
            set
            {
                // Copies the numbers straight into the fields without raising notifications, then
                // keeps the segment reference.
                _value = value["SignalToMonitor"];
                _value2 = value["AbortWhenLessThan"];
                _value3 = value["Threshold"];
                _instrumentItemSegment = value;
            }
        }
        /// <summary>
        /// Gets the estimated time of the segment
        /// </summary>
        protected override TimeSpan EstimatedTime { get { return TimeSpan.Zero; } }
        #endregion

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            // Casts once and checks the result, so segment is non-null when its dictionary and
            // template are read below.
            AbortSegmentWeight segment = o as AbortSegmentWeight;
            CheckParameter.ForAsFailure(segment);
            base.CopyFrom(o);

            //copy variables
            ComboDictionary = segment.ComboDictionary;
            // Assigns the field rather than the property so the template presets are not reapplied
            // over Value, Value2 and the threshold. TemplateSelection is then notified by hand.
            _templateSelection = segment.TemplateSelection;

            RaisePropertyChanged("TemplateSelection");
        }

        public override string ToString()
        {
            // When _backupString is set, it replaces the composed text of the name, the separators
            // and the three display values.
            if (_backupString == null)
            {
                return string.Format("{0} {1} {2} {3} {4} {5}", Name, Separator, Value, Separator2, Value2, Value3);
            }
            else
            {
                return _backupString;
            }
        }
    }
}
