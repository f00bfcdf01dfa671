/*
 * Models an abort step with three parameters: a monitored heat-flow signal code, a
 * less-than/greater-than flag and a threshold. All three are edited as display strings and
 * exchanged with an instrument segment. The signal is chosen by label: SelectedAbortType looks the
 * label up in a label-to-code map and passes the code on through Value, and the indexer routes the
 * instrument's parameter names to Value, Value2 and Value3. Assigning InstrumentItemSegment loads
 * the three numbers, fills AbortTypes for the instrument model on first use and works out the
 * selected label again. Reading it writes the current numbers back as floats.
 */
using Prism.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using CalroVex.ThermalCommon;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryDeviceSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using VariableConstants = CalroVex.ThermalCommon.ThermalVariableConstants;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class AbortSegmentHeatFlow : SegmentType3
    {
        #region Member fields
        private string _selectedAbortType;
        /// <summary>
        /// Ties each heat-flow label to the numeric signal code kept in _value: mW and WperG are
        /// codes 0 and 1, and the ten labels offered by PopulateAbortTypes for mc_SDT650 are codes
        /// 2 to 11. Lookups run both ways: label to code by key, and code to label by a linear
        /// search over the values.
        /// </summary>
        private Dictionary<string, double> _heatFlowToIndexMap = new Dictionary<string, double> {
                        {Resources.mW, 0},
                        {Resources.WperG, 1 },
                        {Resources.AbortOnHeatFlowAmW, 2 },
                        {Resources.AbortOnHeatFlowBmW, 3 },
                        {Resources.AbortOnHeatFlowCmW, 4 },
                        {Resources.AbortOnHeatFlowAWperG, 5 },
                        {Resources.AbortOnHeatFlowBWperG, 6 },
                        {Resources.AbortOnHeatFlowCWperG, 7 },
                        {Resources.AbortOnHeatFlowAnymW, 8 },
                        {Resources.AbortOnHeatFlowAllmW, 9 },
                        {Resources.AbortOnHeatFlowAnyWperG, 10 },
                        {Resources.AbortOnHeatFlowAllWperG, 11 }
                    };
        /// <summary>
        /// Instrument-side segment kept from the last InstrumentItemSegment assignment; the getter
        /// writes into this object, so it must be assigned before the property is read.
        /// </summary>
        private IMercurySegment _instrumentItemSegment;
        #endregion

        #region Properties

        /// <summary>
        /// Labels offered for SelectedAbortType; PopulateAbortTypes fills it the first time an
        /// instrument segment is assigned while the list is empty.
        /// </summary>
        public ObservableCollection<string> AbortTypes { get; set; } =
                                                        new ObservableCollection<string>();

        public bool EnableSensorA { get; set; } = true;
        public bool EnableSensorB { get; set; } = true;
        public bool EnableSensorC { get; set; } = true;

        #endregion

        #region Constructor
        /// <summary>
        /// Defaults: signal code 0 in range 0 to 11, comparison flag 0 (shown as "&gt;") in range 0
        /// to 1, and threshold 1 in range -99999 to 99999, with the String_if and String_is texts
        /// as separators.
        /// </summary>
        public AbortSegmentHeatFlow(IUnitsService unitService,
                                    IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 0, 0, 11, Resources.String_if,
                   0, 0, 1, Resources.String_is, 1, -99999f, 99999f)
        {
        }

        public AbortSegmentHeatFlow(IUnitsService unitsService, IMercuryInstrument instrumentService,
                             double value, double minValue, double maxValue, string separator,
                             double value2, double minValue2, double maxValue2, string separator2,
                             double value3, double minValue3, double maxValue3)
            : base(MercuryCommonTestService.Enums.SegmentType.Abort, Resources.Abort, unitsService, instrumentService,
                uint.Parse("30016", NumberStyles.HexNumber), false,
                VariableConstants.PanNumber, value, minValue, maxValue, separator,
                VariableConstants.PanNumber, value2, minValue2, maxValue2, System.Guid.Empty,
                value3, minValue3, maxValue3, separator2)
        {
            // Copies the code for an already chosen label into _value; TryGetValue writes 0 into
            // _value when the label is not a key.
            if (!string.IsNullOrEmpty(_selectedAbortType))
            {
                _heatFlowToIndexMap.TryGetValue(SelectedAbortType, out _value);
            }
        }
        #endregion

        public string SelectedAbortType
        {
            get
            {
                return _selectedAbortType;
            }
            set
            {
                // The property change is raised before the lookup, so a null label is announced
                // and then makes the dictionary lookup throw ArgumentNullException.
                SetProperty(ref _selectedAbortType, value);
                double tempValue= 0;
                // A label missing from the map leaves tempValue at 0, so the signal falls back to
                // code 0; e.g. AbortOnHeatFlowBmW gives 3, which is passed on as the text "3"
                // through Value and its units conversion.
                _heatFlowToIndexMap.TryGetValue(value, out tempValue);
                Value = tempValue.ToString();
            }
        }

        [AbortSegmentValidator]
        public override string Value
        {
            get
            {
                // Shows the raw code in the current culture, with no units conversion on the way
                // out.
                return _value.ToString();
            }
            set
            {
                NumberParseErrorCode err = default(NumberParseErrorCode);
                try
                {
                    // Only an error-free conversion replaces _value, and exceptions are swallowed,
                    // so bad text leaves the old code in place; _value is set directly, so only
                    // AsString is announced, not Value.
                    var newValue = UnitsService.ConvertFromDisplay(UnitsGuid, value, out err);
                    if (err == NumberParseErrorCode.None)
                        _value = newValue;
                }
                catch (System.Exception) { }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "AbortWhenLessThan", false)]
        public override string Value2
        {
            get
            {
                // A stored 1 means less-than and shows as "<"; every other stored number shows as
                // ">".
                return _value2.ToString(CultureInfo.InvariantCulture) == "1" ? "<" : ">";
            }
            set
            {
                NumberParseErrorCode err = default(NumberParseErrorCode);
                string tmpVal = "";
                // Turns the two symbols into numbers the units service can parse; any other text,
                // such as "1", is passed on unchanged.
                if (value == "<")
                    tmpVal = "1";
                else if (value == ">")
                    tmpVal = "0";
                else
                    tmpVal = value;
                try
                {
                    double newValue = UnitsService.ConvertFromDisplay(UnitsGuid, tmpVal, out err);

                    // On a parse error Value2 is announced again so the view re-reads the
                    // unchanged flag; conversion exceptions are swallowed, and AsString is raised
                    // in every case.
                    if (err == NumberParseErrorCode.None)
                        SetProperty(ref _value2, newValue);
                    else
                        RaisePropertyChanged("Value2");
                }
                catch (System.Exception)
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
                // Three decimals with group separators in the current culture, e.g. 1234.5 shows
                // as 1,234.500 in an English culture.
                return string.Format("{0:#,0.000}", _value3);
            }
            set
            {
                double d;
                // Parsed in the current culture with no units conversion; text that does not parse
                // keeps the old threshold and announces Value3 again so the view reverts.
                if (double.TryParse(value, out d))
                {
                    SetProperty(ref _value3, d);
                }
                else
                    RaisePropertyChanged("Value3");

                RaisePropertyChanged("AsString");
            }
        }

        public override string this[string index]
        {
            get
            {
                // Maps the instrument's parameter names to the three display properties; any other
                // name throws ArgumentException, in the setter as well.
                switch (index)
                {
                    case "SignalToMonitor":
                        return Value;
                    case "AbortWhenLessThan":
                        return Value2;
                    case "Threshold":
                        return Value3;
                    default:
                        throw new System.ArgumentException(string.Format("Segment unknown parm:{0}", index));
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
                        throw new System.ArgumentException(string.Format("Segment unknown parm:{0}", index));
                }
            }
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Writes the current numbers into the stored instrument segment as floats on every
                // read, so the returned object carries the latest edits.
                _instrumentItemSegment["SignalToMonitor"] = (float)_value;
                _instrumentItemSegment["AbortWhenLessThan"] = (float)_value2;
                _instrumentItemSegment["Threshold"] = (float)_value3;
                return _instrumentItemSegment;
            }
            set
            {
                _value = value["SignalToMonitor"];
                _value2 = value["AbortWhenLessThan"];
                _value3 = value["Threshold"];

                // The label list depends on the instrument model and is built only once, on the
                // first assignment while the list is empty.
                if (AbortTypes == null || (AbortTypes != null && AbortTypes.Count == 0))
                    PopulateAbortTypes(InstrumentService);

                // Reverse lookup by code; when no map entry has that code, the default pair yields
                // a null key, which AbortTypes does not contain.
                var heatFlowName = _heatFlowToIndexMap.FirstOrDefault(x =>
                    x.Value.Equals(_value)).Key;

                // A code the model does not offer falls back to the first listed label and its
                // code; e.g. code 5 on a model listing only mW and WperG becomes mW with _value 0.
                // The field is set directly, so no change is announced.
                if (!AbortTypes.Contains(heatFlowName))
                {
                    _selectedAbortType = AbortTypes.FirstOrDefault();
                    _heatFlowToIndexMap.TryGetValue(SelectedAbortType, out _value);
                }
                else
                {
                    _selectedAbortType = _heatFlowToIndexMap.FirstOrDefault(x =>
                        x.Value.Equals(_value)).Key;
                }
                _instrumentItemSegment = value;
            }
        }

        private void PopulateAbortTypes(IMercuryInstrument instrumentService)
        {
            AbortTypes.Clear();

            // The mc_SDT650 model gets the ten labels coded 2 to 11; every other model gets only
            // mW and WperG, codes 0 and 1.
            if (instrumentService.Cortex.Model == MercuryInstrumentModels.mc_SDT650)
            {
                AbortTypes.Add(Resources.AbortOnHeatFlowAmW);
                AbortTypes.Add(Resources.AbortOnHeatFlowBmW);
                AbortTypes.Add(Resources.AbortOnHeatFlowCmW);
                AbortTypes.Add(Resources.AbortOnHeatFlowAWperG);
                AbortTypes.Add(Resources.AbortOnHeatFlowBWperG);
                AbortTypes.Add(Resources.AbortOnHeatFlowCWperG);
                AbortTypes.Add(Resources.AbortOnHeatFlowAnymW);
                AbortTypes.Add(Resources.AbortOnHeatFlowAllmW);
                AbortTypes.Add(Resources.AbortOnHeatFlowAnyWperG);
                AbortTypes.Add(Resources.AbortOnHeatFlowAllWperG);
            }
            else
            {
                AbortTypes.Add(Resources.mW);
                AbortTypes.Add(Resources.WperG);
            }
        }

        protected override System.TimeSpan EstimatedTime
        {
            get
            {
                // Reports a zero duration for this step.
                return new System.TimeSpan(0, 0, 0);
            }
        }

        public override void CopyFrom(object o)
        {
            // Rejects null and any object that is not an AbortSegmentHeatFlow before handing the
            // copy to the base class.
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as AbortSegmentHeatFlow);
            base.CopyFrom(o);
        }

        public override string ToString()
        {
            // A stored backup string takes precedence; otherwise the text joins the name, the
            // first separator, the label, the second separator, the "<" or ">" symbol and the
            // three-decimal threshold.
            return _backupString == null
                       ? $"{Name} {Separator} {SelectedAbortType} {Separator2} {Value2} {Value3}"
                       : _backupString;
        }
    }
}
