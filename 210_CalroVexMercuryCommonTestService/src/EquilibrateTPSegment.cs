/*
 * Models an equilibrate step that holds a gas line number, a flow, a target temperature and a
 * pressure, and maps them to and from an instrument segment. The four values live in the base
 * fields _value to _value4. Each string property converts between those fields and display text
 * through the units service, and every accepted or rejected edit also raises a change notice for
 * AsString. Pressure is kept in pascals here and sent to the instrument in bar, so
 * InstrumentItemSegment converts it on every read and every assignment. UpdateLimits replaces the
 * flow, temperature and pressure ranges that the validator attributes name as properties.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using System;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalCommon;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class EquilibrateTPSegment : SegmentType4, ITemperatureControlSegment, IGasAffectedSegment
    {
        private IMercurySegment _instrumentItemSegment = null;

        #region Object LifeCycle

        /// <summary>
        /// Builds a segment from known values. The gas line is limited to 1 to 3, flow to 0 to 100,
        /// temperature to the instrument's range, and pressure to 0 to 10000000 on the same scale
        /// as the stored value.
        /// </summary>
        public EquilibrateTPSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
            double gasLine, double flow, double temperature, double pressure)
            : this(unitsService, instrumentService, gasLine, 1, 3, Resources.FlowRate, flow, 0, 100,
                  Resources.Temperature, temperature, instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature,
                  Resources.Pressure, pressure, 0, 10000000)
        {
        }

        public EquilibrateTPSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
           : this(unitsService, instrumentService, 1, 1, 3, "", 50, 0, 100,
                  "", 50, instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature,
                  "", 200000, instrumentService.Limits.MinPressure * 100000, instrumentService.Limits.MaxPressure * 100000)
        {
        }

        /// <summary>
        /// Hands each value to the base with its range and separator text in a fixed order: gas
        /// line, flow, temperature, pressure. That order decides which of Value to Value4 each one
        /// becomes.
        /// </summary>
        public EquilibrateTPSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, 
                                      double value, double minValue, double maxValue, String separator,
                                      double value2, double minValue2, double maxValue2, String separator2,
                                      double value3, double minValue3, double maxValue3, String separator3,
                                      double value4, double minValue4, double maxValue4)
            : base(SegmentType.EquilibrateTP, Resources.EquilibrateTP, unitsService, instrumentService, 196658, true,
                   VariableConstants.Integer1To100, value, minValue, maxValue, separator,
                   VariableConstants.Flow1, value2, minValue2, maxValue2,
                   Segment.TemperatureVariable, value3, minValue3, maxValue3, separator2,
                   ThermalVariableConstants.Pressure, value4, minValue4, maxValue4, separator3)
        {
        }
        #endregion

        /// <summary>
        /// The strings name the properties that hold this value's limits, so they must follow any
        /// rename of those properties.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Integer1To100")]
        public override string Value 
        { 
            get
            {
                double valueTemp;
                
                // Converts to display text and parses it back so the fraction can be dropped: a
                // display of 2.7 gives "2". Text that does not parse gives an empty string.
                if (Double.TryParse(UnitsService.ConvertToDisplay(UnitsGuid, _value, false), out valueTemp))
                {
                    return Math.Truncate(valueTemp).ToString(System.Globalization.CultureInfo.InvariantCulture);;
                }
                return string.Empty;
                
            }
            set
            {
                // remove anything appended to the number, e.g. '%'
                NumberParseErrorCode error;
                // The cast to int drops any fraction toward zero, so an entry of 2.9 stores 2.
                int newValue = (int)UnitsService.ConvertFromDisplay(UnitsGuid, value, out error);

                if (error == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, newValue, "Value");
                }
                else
                {
                    // A rejected entry leaves _value unchanged, and this notice alone makes
                    // bindings re-read the stored value.
                    RaisePropertyChanged("Value");
                }
                // AsString is raised on both paths because it combines all four values.
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2")]
        public override string Value2 
        { 
            get
            {
                // Shown with thousands separators and two decimals and no unit conversion, so
                // 1234.5 reads "1,234.50". The setter also parses plain numbers with no
                // conversion.
                return String.Format("{0:#,0.00}" , _value2);
               
            }
            set
            {
                double valueTemp;
                if (Double.TryParse(value, out valueTemp))
                {
                    SetProperty(ref _value2, valueTemp, "Value2");
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }
                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Gives the raw stored temperature narrowed to float, without the display conversion that
        /// Value3 applies.
        /// </summary>
        public float EndTemperature
        {
            get
            {
                return (float)_value3;
            }
        }

        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "Temperature")]
        public override string Value3 { 
            get 
            {
                return UnitsService.ConvertToDisplay(UnitsGuid3, _value3, false);
            }
            set
            {

                NumberParseErrorCode errors;
                // TruncateStringValueToDouble reads the number in the units of UnitsGuid3 and
                // reports parse failures through errors. Only a clean parse is stored.
                double valueTemp = TruncateStringValueToDouble(value, UnitsGuid3, out errors);
                if (errors == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value3, valueTemp, "Value3");
                }
                else
                {
                    RaisePropertyChanged("Value3");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue4", "MaxValue4", "Pressure")]
        public override string Value4 { 
            get 
            {
                return UnitsService.ConvertToDisplay(UnitsGuid4, _value4, false, 5);
            }
            set
            {

                NumberParseErrorCode errors;
                // Same parse-then-store rule as Value3, but using the pressure unit UnitsGuid4.
                double valueTemp = TruncateStringValueToDouble(value, UnitsGuid4, out errors);
                if (errors == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value4, valueTemp, "Value4");
                }
                else
                {
                    RaisePropertyChanged("Value4");
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override IMercurySegment InstrumentItemSegment 
        {
            get
            {
                // Without a wrapped segment nothing is written and null is returned.
                if (_instrumentItemSegment != null)
                {
                    // Each read first pushes the current field values into the wrapped segment, so
                    // callers get it in step with the editable properties.
                    _instrumentItemSegment["GasLine"] = (float)_value;
                    _instrumentItemSegment["Flow"] = (float)_value2;
                    _instrumentItemSegment["EquilibrateTemperature"] = (float)_value3;
                    // Converts pascals to bar: 200000 Pa times 0.00001 gives 2 bar.
                    _instrumentItemSegment["EquilibratePressure"] = (float)_value4 * 0.00001f; //convert to bar
                }
                return _instrumentItemSegment;
            }
            set
            {
                // Assigning null drops the wrapped segment but keeps the current values. A
                // non-null segment overwrites all four fields directly, without change notices.
                if (value != null)
                {
                    _value = value["GasLine"];
                    _value2 = value["Flow"];
                    _value3 = value["EquilibrateTemperature"];
                    // Converts bar back to pascals: 2 bar becomes 200000.
                    _value4 = value["EquilibratePressure"] * 100000f;//convert to Pa
                }
                _instrumentItemSegment = value;   
            }
        }

        protected override TimeSpan EstimatedTime { get { return TimeSpan.Zero; } }

        public override string ToString()
        {
            // If we have a backupstring restore it 
            if (_backupString != null)
            {
                return _backupString;
            }
            // Lists the name, the line label, and each value followed by its unit, ending with a
            // trailing space.
            return string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ", Name, Resources.Line, Value, Units, Value2, Units2, Value3, Units3, Value4, Units4);
        }

        public override void CopyFrom(object o)
        {
            // Rejects null and any object that is not an EquilibrateTPSegment before the base copy
            // runs.
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as EquilibrateTPSegment);
            base.CopyFrom(o);
        }

        /// <summary>
        /// Replaces the flow, temperature and pressure ranges. The gas line range and the stored
        /// values stay as they are.
        /// </summary>
        public void UpdateLimits(double tempMax, double tempMin, double pressureMax, double pressureMin, double flowMax, double flowMin)
        {
            MaxValue2 = flowMax;
            MinValue2 = flowMin;
            MaxValue3 = tempMax;
            MinValue3 = tempMin;
            MaxValue4 = pressureMax;
            MinValue4 = pressureMin;
        }
    }
}
