/*
 * Models a water-concentration ramp with three settings: an on/off switch in _value, a target
 * concentration in _value2 and a concentration increase in _value3. The switch is exposed as the
 * ON/OFF resource text through Value, as a bool through ValueAsBool, and as an "Enable" float to
 * the instrument. Value2 and Value3 parse plain numbers without unit conversion, and they display
 * with two decimals and group separators. InstrumentItemSegment reads all three entries from the
 * instrument object when it is set, and writes them back into that object on each read.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{

    public class H20ConcentrationRampSegment : SegmentType3
    {
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// The defaults are the switch on (1, in a range of 0 to 1), a target of 2 within 0.01 to
        /// 50 and an increase of 1 within 0.01 to 50, with the ON and to resources as separators.
        /// </summary>
        public H20ConcentrationRampSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 1, 0, 1, Resources.ON, 2, .01, 50, Resources.to, 1, 0.01, 50)
        {
        }

        public H20ConcentrationRampSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator, double value2, double minValue2, double maxValue2, string separator2, double value3, double minValue3, double maxValue3)
            : base(SegmentType.H2OConcentration, Resources.H2OConcentration, unitsService, instrumentService, 0x00030072, false, System.Guid.Empty, value, minValue, maxValue, separator, ThermalVariableConstants.ConcentrationIncreasePerMin, value2, minValue2, maxValue2, ThermalVariableConstants.ConcentrationIncrease, value3, minValue3, maxValue3, separator2)
        {
        }

        public override string Value
        {
            get
            {
                // Only a stored value of exactly 1 reads as ON, and any other number shows OFF.
                return (_value == 1)
                           ? Resources.ON
                           : Resources.OFF;
            }

            set
            {
                try
                {
                    // Any text other than the ON resource, including null, stores 0.
                    _value = (value == Resources.ON) ? 1 : 0;
                    RaisePropertyChanged("Value");
                }
                catch (Exception)
                {
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override bool ValueAsBool
        {
            get
            {
                // Any positive stored value reads as true.
                if (_value > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // Value is raised as well, so the ON/OFF text follows the bool.
                _value = (value) ? 1 : 0;
                RaisePropertyChanged("Value");
                RaisePropertyChanged("ValueAsBool");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "TargetConcentration")]
        public override string Value2
        {
            get
            {
                // For example, 1234.5 displays as 1,234.50 with the current culture's separators.
                return string.Format("{0:#,0.00}", _value2);
            }
            set
            {
                double doubleValue;
                // Parses with the current culture. If the input fails to parse, _value2 stays
                // unchanged and Value2 is raised again.
                if (double.TryParse(value, out doubleValue))
                {
                    SetProperty(ref _value2, doubleValue, "Value2");
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "ConcentrationIncrease")]
        public override string Value3
        {
            get
            {
                return string.Format("{0:#,0.00}", _value3);
            }

            set
            {
                double doubleValue;
                if (double.TryParse(value, out doubleValue))
                {
                    SetProperty(ref _value3, doubleValue, "Value3");
                }
                else
                {
                    RaisePropertyChanged("Value3");
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override string ToString()
        {
            // Builds the name, ON or OFF, the target with its units, the second separator, then
            // the increase with its units.
            return (_backupString == null) ?
                       string.Format("{0} {1} {2} {3} {4} {5} {6}", Name, (_value == 1) ? Resources.ON : Resources.OFF, Value2, Units2, Separator2, Value3, Units3)
                       : _backupString;
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Writes all three settings into the object kept by the setter, so the setter has
                // to supply it first. The switch is truncated through int, so 1.0 is sent as 1.
                _instrumentItemSegment["Enable"] = (float)(int)_value;
                _instrumentItemSegment["TargetConcentration"] = (float)_value2;
                _instrumentItemSegment["ConcentrationIncrease"] = (float)_value3;
                return _instrumentItemSegment;
            }
            set
            {
                _value = value["Enable"];
                _value2 = value["TargetConcentration"];
                _value3 = value["ConcentrationIncrease"];
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get { return new TimeSpan(); }
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            // Only an H20ConcentrationRampSegment passes this check before the base class copies
            // the shared state.
            CheckParameter.ForAsFailure(o as H20ConcentrationRampSegment);
            base.CopyFrom(o);
        }
    }
}
