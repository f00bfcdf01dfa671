/*
 * Models a gas step that blends up to three gases, numbered 2 to 4, plus one pressure. Each gas
 * has an on flag, a ramp time and a target flow. Gas 2's ramp time, gas 2's flow and the pressure
 * sit in the base fields _value, _value2 and _value3, while gases 3 and 4 use fields of their own.
 * The string properties parse and format all of these through the units service. Validator
 * attributes tie every flow to TotalFlow and MaxTotalFlow, and ValidateProperties adds a check
 * that enabled gases are adjacent by gas number. InstrumentItemSegment copies the whole state to
 * and from an instrument segment, turning pascals into bar and flags into 1 or 0.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalCommon;
using System.Collections.Generic;

namespace CalroVex.MercuryCommonTestService.Model
{
    
    public class GasLineSegment750 : SegmentType3, IGasAffectedSegment
    {
        #region data members

        /// <summary>
        /// Gas 3 and gas 4 settings are kept here because the base fields hold only gas 2's values.
        /// They feed TotalFlow and the instrument segment.
        /// </summary>
        private double _gas3RampToFlow;
        private double _gas3RampTime;
        private double _gas4RampToFlow;
        private double _gas4RampTime;

        /// <summary>
        /// These flags decide which flows count in TotalFlow and which pairs ValidateProperties
        /// compares.
        /// </summary>
        private bool _gas2Enabled = false;
        private bool _gas3Enabled = false;
        private bool _gas4Enabled = false;

        private IMercurySegment _instrumentItemSegment = null;

        #endregion

        #region Object Lifecycle

        /// <summary>
        /// Each gas flow is limited to 0 to 150 and each ramp time to 0 to 50. Pressure limits are
        /// scaled from the instrument's bar values to pascals.
        /// </summary>
        public GasLineSegment750(IUnitsService unitsService, IMercuryInstrument instrumentService,
                             bool gas2Enabled, double gas2RampTime, double gas2RampToFlow,
                             bool gas3Enabled, double gas3RampTime, double gas3RampToFlow,
                             bool gas4Enabled, double gas4RampTime, double gas4RampToFlow,                                                          
                             double pressure)
            : this(unitsService, instrumentService, gas2Enabled, gas2RampTime, gas2RampToFlow, 0.0, 150.0, gas3Enabled,
                                gas3RampTime, gas3RampToFlow, 0.0, 150.0, gas4Enabled, gas4RampTime,
                                gas4RampToFlow, 0.0, 150.0, 0.0, 50.0, pressure,
                                instrumentService.Limits.MinPressure * 100000, instrumentService.Limits.MaxPressure * 100000)
        {
        }

        /// <summary>
        /// Default: all three gases on, each with ramp time 50 and flow 10, so TotalFlow starts at
        /// 30; pressure is 300000 Pa.
        /// </summary>
        public GasLineSegment750(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : this(unitsService, instrumentService, true, 50.0, 10.0, 0.0, 150.0, true, 
                                          50.0, 10.0, 0.0, 150.0, true, 50.0, 10.0, 
                                          0.0, 150.0, 0.0, 50.0, 300000, 
                                          instrumentService.Limits.MinPressure * 100000, instrumentService.Limits.MaxPressure * 100000)
        {
        }

        /// <summary>
        /// Only gas 2's time, gas 2's flow and the pressure go to the base, becoming Value, Value2
        /// and Value3. The gas 3 and 4 settings are stored locally in the body.
        /// </summary>
        public GasLineSegment750(IUnitsService unitsService, IMercuryInstrument instrumentService, 
                                      bool gas2Enabled, double gas2RampTime, double gas2RampToFlow, double minFlow2, double maxFlow2,
                                      bool gas3Enabled, double gas3RampTime, double gas3RampToFlow, double minFlow3, double maxFlow3,
                                      bool gas4Enabled, double gas4RampTime, double gas4RampToFlow, double minFlow4, double maxFlow4,
                                      double minTime, double maxTime,                                  
                                      double pressure, double minPressure, double maxPressure)
            : base(SegmentType.GasLine750_Blend, Resources.GasLineAndPressure, unitsService, instrumentService, 196689, true,
                   VariableConstants.FlowChangeRate, gas2RampTime, minTime, maxTime, Resources.Ramp,
                   VariableConstants.Flow1, gas2RampToFlow, minFlow2, maxFlow2,
                   ThermalVariableConstants.Pressure, pressure, minPressure, maxPressure, Resources.to)
        {
            _gas2Enabled = gas2Enabled;
            _gas3Enabled = gas3Enabled;
            _gas4Enabled = gas4Enabled;

            _gas3RampToFlow = gas3RampToFlow;
            _gas3RampTime = gas3RampTime;
            _gas4RampToFlow = gas4RampToFlow;
            _gas4RampTime = gas4RampTime;

            MinFlow3 = minFlow3;
            MaxFlow3 = maxFlow3;
            MinFlow4 = minFlow4;
            MaxFlow4 = maxFlow4;

            // All gas numbers start at 2, so the adjacency check in ValidateProperties passes
            // until updateGases sets other numbers.
            Gas2 = 2;
            Gas3 = 2;
            Gas4 = 2;
            // This is the cap that the flow validators compare TotalFlow against.
            MaxTotalFlow = 150.0; 
        }

        #endregion

        #region Properties

        public bool Gas2Enabled
        {
            get { return _gas2Enabled; }
            // Assigns and notifies without comparing, so the notices fire even when the value is
            // unchanged. The instrument setter also goes through these setters.
            set { _gas2Enabled = value; RaisePropertyChanged("Gas2Enabled"); RaisePropertyChanged("AsString"); }
        }
        public bool Gas3Enabled
        {
            get { return _gas3Enabled; }
            set { _gas3Enabled = value; RaisePropertyChanged("Gas3Enabled"); RaisePropertyChanged("AsString"); }
        }
        public bool Gas4Enabled
        {
            get { return _gas4Enabled; }
            set { _gas4Enabled = value; RaisePropertyChanged("Gas4Enabled"); RaisePropertyChanged("AsString"); }
        }

        /// <summary>
        /// Limits for the gas 3 and 4 flows. The validator attributes on Gas3RampToFlow and
        /// Gas4RampToFlow name them as strings, so any rename must be matched there.
        /// </summary>
        public double MinFlow3 { get; set; }
        public double MaxFlow3 { get; set; }
        public double MinFlow4 { get; set; }
        public double MaxFlow4 { get; set; }

        /// <summary>
        /// Gas numbers are set by updateGases and compared only in ValidateProperties.
        /// </summary>
        public int Gas2 { get; set; }
        public int Gas3 { get; set; }
        public int Gas4 { get; set; }

        public double TotalFlow
        {
            get 
            {
                //get all enabled gas to limit flows to 150ml
                double totalFlow = 0.0;
                // Sums only the enabled gases, taking gas 2 from _value2. With gas 2 at 40, gas 3
                // at 60 but off, and gas 4 at 30, the total is 70.
                if (Gas2Enabled)
                {
                    totalFlow += _value2;
                }
                if (Gas3Enabled)
                {
                    totalFlow += _gas3RampToFlow;
                }
                if (Gas4Enabled)
                {
                    totalFlow += _gas4RampToFlow;
                }
                return totalFlow; 
            }
        }

        public double MaxTotalFlow { get; set; }

        /// <summary>
        /// Ramp time for gas 2. Its validator also receives the name of the gas 2 flag along with
        /// the limits.
        /// </summary>
        [HPTGABlendingRateValidator("MinValue", "MaxValue", "FlowChangeRate", "Gas2Enabled")]
        public override string Value
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, true, 2);
            }

            set
            {
                NumberParseErrorCode errors;
                // Parsed in the ramp time unit. A failed parse keeps the old value and only
                // re-raises the notice.
                double valueTemp = TruncateStringValueToDouble(value, UnitsGuid, out errors);
                if (errors == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, valueTemp, "Value");
                }
                else
                {
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Gas 2 flow is checked against its own range and also against TotalFlow versus
        /// MaxTotalFlow. A change here can therefore push the summed flow past the cap.
        /// </summary>
        [HPTGABlendingFlowValidator("MinValue2", "MaxValue2", "flow1", "TotalFlow", "MaxTotalFlow", "Gas2Enabled")]
        public override string Value2
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid2, _value2, false);
            }

            set
            {
                NumberParseErrorCode errors;
                double valueTemp = TruncateStringValueToDouble(value, UnitsGuid2, out errors);
                if (errors == NumberParseErrorCode.None)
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

        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "Pressure")]
        public override string Value3
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid3, _value3, false);
            }

            set
            {
                NumberParseErrorCode errors;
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

        [HPTGABlendingFlowValidator("MinFlow3", "MaxFlow3", "flow1", "TotalFlow", "MaxTotalFlow", "Gas3Enabled")]
        public string Gas3RampToFlow
        {
            get
            {
                // Gas 3 flow is shown and parsed in gas 2's flow unit, UnitsGuid2.
                return UnitsService.ConvertToDisplay(UnitsGuid2, _gas3RampToFlow, false);
            }

            set
            {
                NumberParseErrorCode errors;
                double valueTemp = TruncateStringValueToDouble(value, UnitsGuid2, out errors);
                if (errors == NumberParseErrorCode.None)
                {
                    SetProperty(ref _gas3RampToFlow, valueTemp, "Gas3RampToFlow");
                }
                else
                {
                    RaisePropertyChanged("Gas3RampToFlow");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [HPTGABlendingFlowValidator("MinFlow4", "MaxFlow4", "flow1", "TotalFlow", "MaxTotalFlow", "Gas4Enabled")]
        public string Gas4RampToFlow
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid2, _gas4RampToFlow, false);
            }

            set
            {
                NumberParseErrorCode errors;
                double valueTemp = TruncateStringValueToDouble(value, UnitsGuid2, out errors);
                if (errors == NumberParseErrorCode.None)
                {
                    SetProperty(ref _gas4RampToFlow, valueTemp, "Gas4RampToFlow");
                }
                else
                {
                    RaisePropertyChanged("Gas4RampToFlow");
                }
                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Gas 3 ramp time shares gas 2's MinValue and MaxValue range and its UnitsGuid.
        /// </summary>
        [HPTGABlendingRateValidator("MinValue", "MaxValue", "FlowChangeRate", "Gas3Enabled")]
        public string Gas3RampTime
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid, _gas3RampTime, true, 2);
            }

            set
            {
                NumberParseErrorCode errors;
                double valueTemp = TruncateStringValueToDouble(value, UnitsGuid, out errors);
                if (errors == NumberParseErrorCode.None)
                {
                    SetProperty(ref _gas3RampTime, valueTemp, "Gas3RampTime");
                }
                else
                {
                    RaisePropertyChanged("Gas3RampTime");
                }
                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Uses the same shared range and unit as the gas 3 ramp time.
        /// </summary>
        [HPTGABlendingRateValidator("MinValue", "MaxValue", "FlowChangeRate", "Gas4Enabled")]
        public string Gas4RampTime
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid, _gas4RampTime, true, 2);
            }

            set
            {
                NumberParseErrorCode errors;
                double valueTemp = TruncateStringValueToDouble(value, UnitsGuid, out errors);
                if (errors == NumberParseErrorCode.None)
                {
                    SetProperty(ref _gas4RampTime, valueTemp, "Gas4RampTime");
                }
                else
                {
                    RaisePropertyChanged("Gas4RampTime");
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
                    // Flags go out as 1.0 or 0.0, and ramp times go under the Slop keys. Each read
                    // refreshes the wrapped segment from the fields.
                    _instrumentItemSegment["Gas2Enabled"] = Gas2Enabled == true ? 1.0f : 0.0f;
                    _instrumentItemSegment["Gas2Slop"] = (float)_value;
                    _instrumentItemSegment["Gas2Flow"] = (float)_value2;
                    _instrumentItemSegment["Gas3Enabled"] = Gas3Enabled == true ? 1.0f : 0.0f;
                    _instrumentItemSegment["Gas3Slop"] = (float)_gas3RampTime;
                    _instrumentItemSegment["Gas3Flow"] = (float)_gas3RampToFlow;
                    _instrumentItemSegment["Gas4Enabled"] = Gas4Enabled == true? 1.0f : 0.0f;
                    _instrumentItemSegment["Gas4Slop"] = (float)_gas4RampTime;
                    _instrumentItemSegment["Gas4Flow"] = (float)_gas4RampToFlow;

                    // Converts pascals to bar: 300000 Pa times 0.00001 gives 3 bar.
                    _instrumentItemSegment["Pressure"] = (float)_value3 * 0.00001f; //convert to bar
                }
                return _instrumentItemSegment;
            }
            set
            {
                // A null assignment drops the wrapped segment and keeps the current values.
                if (value != null)
                {
                    // Flags go through their property setters and raise notices, while times and
                    // flows are written straight to the fields without any.
                    Gas2Enabled = value["Gas2Enabled"].NotZeroish();
                    _value = value["Gas2Slop"];
                    _value2 = value["Gas2Flow"];
                    Gas3Enabled = value["Gas3Enabled"].NotZeroish();
                    _gas3RampTime = value["Gas3Slop"];
                    _gas3RampToFlow = value["Gas3Flow"];
                    Gas4Enabled = value["Gas4Enabled"].NotZeroish();
                    _gas4RampTime = value["Gas4Slop"];
                    _gas4RampToFlow = value["Gas4Flow"];

                    // Converts bar back to pascals: 3 bar becomes 300000.
                    _value3 = value["Pressure"] * 100000;//convert to Pa
                }
                _instrumentItemSegment = value;   
            }
        }

        protected override TimeSpan EstimatedTime { get { return TimeSpan.Zero; } }

        #endregion

        #region Base overrides

        public override string ToString()
        {
            // If we have a backupstring restore it 
            if (_backupString != null)
            {
                return _backupString;
            }
            // The resource format string consumes these fourteen arguments by position, so their
            // order must match its placeholders.
            return string.Format(Resources.StringGasBlengdingSegment750,
                Name, Gas2Enabled, Value, Units, Value2, Units2, Gas3Enabled,
                Gas3RampTime, Gas3RampToFlow, Gas4Enabled, Gas4RampTime, Gas4RampToFlow,
                Value3, Units3);
        }

        public override bool ValidateProperties()
        {

            // One shared message list is set on every flag that fails.
            List<String> errorValues = new List<string>() { Resources.IncompatibleGases };
            bool goodTest = true;
            bool goodGas3 = true;
            bool goodGas4 = true;
            //if gas2 and 3 are enabled, and the gases are not one after another
            if (Gas2Enabled && Gas3Enabled && Math.Abs(Gas2 - Gas3) > 1)
            {
                // For example, gas numbers 1 and 3 differ by 2, so this pair fails and both flags
                // get the message.
                goodTest = false;
                goodGas3 = false;
            }
            //if gas2 and 4 are enabled, and the gases are not one after another
            if (Gas2Enabled && Gas4Enabled && Math.Abs(Gas2 - Gas4) > 1)
            {
                goodTest = false;
                goodGas4 = false;
            }
            //if gas4 and 3 are enabled, and the gases are not one after another
            if (Gas4Enabled && Gas3Enabled && Math.Abs(Gas4 - Gas3) > 1)
            {
                // A gas 3 and 4 clash marks only those two flags, since goodTest tracks the gas 2
                // pairs alone.
                goodGas4 = false;
                goodGas3 = false;
            }

            // Each flag's error list is set on every call, and an empty list clears it when the
            // flag passes, so earlier errors do not linger.
            if (!goodTest)
            {
                ErrorsContainer.SetErrors("Gas2Enabled", errorValues);
            }
            else
            {
                ErrorsContainer.SetErrors("Gas2Enabled", new List<String>());
            }
            if (!goodGas3)
            {
                ErrorsContainer.SetErrors("Gas3Enabled", errorValues);
            }
            else
            {
                ErrorsContainer.SetErrors("Gas3Enabled", new List<String>());
            }
            if (!goodGas4)
            {
                ErrorsContainer.SetErrors("Gas4Enabled", errorValues);
            }
            else
            {
                ErrorsContainer.SetErrors("Gas4Enabled", new List<String>());
            }
            // Base validation runs only when no adjacency error was found. Either way, the result
            // is HasErrors.
            if (goodGas4 && goodGas3 && goodTest)
            {
                base.ValidateProperties();
            }
            return HasErrors;
        }

        public override void CopyFrom(object o)
        {
            // Rejects null and any object that is not a GasLineSegment750 before the base copy
            // runs.
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as GasLineSegment750);
            base.CopyFrom(o);
        }

        /// <summary>
        /// Sets gas 2's flow range and the pressure range, then validates again so the existing
        /// values are checked against the new limits.
        /// </summary>
        public void UpdateLimits(double tempMax, double tempMin, double pressureMax, double pressureMin, double flowMax, double flowMin)
        {
            MaxValue2 = flowMax;
            MinValue2 = flowMin;
            MaxValue3 = pressureMax;
            MinValue3 = pressureMin;

            ValidateProperties();
        }
        #endregion

        #region fields
        /// <summary>
        /// Sets each gas number and its flow range without validating. The adjacency and range
        /// checks reflect these values only after ValidateProperties next runs.
        /// </summary>
        public void updateGases(int gas2, double gas2MinFlow, double gas2MaxFlow,
                           int gas3, double gas3MinFlow, double gas3MaxFlow,
                           int gas4, double gas4MinFlow, double gas4MaxFlow)
        {
            Gas2 = gas2;
            MinValue2 = gas2MinFlow;
            MaxValue2 = gas2MaxFlow;
            Gas3 = gas3;
            MinFlow3 = gas3MinFlow;
            MaxFlow3 = gas3MaxFlow;
            Gas4 = gas4;
            MinFlow4 = gas4MinFlow;
            MaxFlow4 = gas4MaxFlow;
        }
        #endregion

    }
}
