/*
 * Registers the TGA instrument type's numbered signals with the signals service. Each number is
 * paired with a variable identifier and, for some entries, a unit string and a resource string.
 * PopulateSignalToVariableDictionary first gets the signals service from the service locator and
 * the variables handler from the running application, then makes one Add call per signal against
 * those two objects. The class holds no state of its own; everything the calls produce lives in
 * the service they feed. If either dependency cannot be obtained, the method returns before its
 * first Add call.
 */
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CommonServiceLocator;
using CalroVex.MercuryCommonSignalsService;
using InstrumentTypes = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes;

namespace CalroVex.InstrumentTriosMercuryTGA
{
    /// <summary>  
    /// Put all augment instrument signals to here.  
    /// </summary> 
    public static class TgaSignalToVariableDictionary
    {
        /// <summary>
        /// Static and parameterless, so everything it needs comes from two global access points,
        /// ServiceLocator.Current and MainApp.App, and its outcome depends on what those hold when
        /// it is called. Calling it again issues every Add call again. How a number that is already
        /// registered is treated is decided by the signals service, not here. The method returns
        /// nothing and does not report which path it took.
        /// </summary>
        public static void PopulateSignalToVariableDictionary()
        {
            // This local is the only reference to the service in the method. Every registration
            // below goes through it, so all entries land in the same service instance.
            var signalsSVC = ServiceLocator.Current.GetInstance<ISignalsService>();
            // A null result ends the method quietly, with nothing registered and no exception or
            // return value to tell the caller that the whole list was skipped.
            if (signalsSVC == null) return;

            // The as cast gives null rather than throwing when MainApp.App is not an
            // IVariablesApp, and also when MainApp.App is itself null. The next line can then
            // treat both cases the same way.
            var app = MainApp.App as IVariablesApp;
            // This is the same silent exit as the service check. Control reaches the handler read
            // below only when both the service and a suitable application object are available.
            if (app == null) return;

            // The handler is read once and the same instance is passed to every Add call, so all
            // TGA signals registered here are tied to one variables handler.
            IVariablesHandler variableHandler = app.VariablesHandler;

            // Every call has the same shape: instrument type, signal number, handler, variable
            // identifier, then optionally a unit string and a resource string. Only two entries
            // take their identifier from VariableConstants, number 1 here and number 90 further
            // down. All other entries use ThermalVariableConstants.
            signalsSVC.Add(InstrumentTypes.TGA, 1, variableHandler, VariableConstants.ExperimentTimeSeconds);
            // This call passes a unit literal as the fifth argument with no sixth. Other calls
            // pass four or six arguments, so three arities of Add are in use in this list.
            signalsSVC.Add(InstrumentTypes.TGA, 2, variableHandler, ThermalVariableConstants.SamplePurgeFlow, @"mL/min");
            signalsSVC.Add(InstrumentTypes.TGA, 3, variableHandler, ThermalVariableConstants.BalancePurgeFlow, @"mL/min");
            signalsSVC.Add(InstrumentTypes.TGA, 4, variableHandler, ThermalVariableConstants.PowerDeliveredW);
            // When a resource string is wanted without a unit, string.Empty fills the unit
            // position. Numbers 5, 6 and 7 each take this form, each with its own resource entry.
            signalsSVC.Add(InstrumentTypes.TGA, 5, variableHandler, ThermalVariableConstants.ProportionalTerm, 
                           string.Empty, ThermalResources.Properties.Resources.PControlTerm);
            signalsSVC.Add(InstrumentTypes.TGA, 6, variableHandler, ThermalVariableConstants.IntegralTerm, 
                           string.Empty, ThermalResources.Properties.Resources.IControlTerm);
            signalsSVC.Add(InstrumentTypes.TGA, 7, variableHandler, ThermalVariableConstants.DerivativeTerm, 
                           string.Empty, ThermalResources.Properties.Resources.DControlTerm);
            // Calls with only four arguments give no unit or resource string at all. What those
            // entries get in those places is left to the Add overload being called.
            signalsSVC.Add(InstrumentTypes.TGA, 8, variableHandler, ThermalVariableConstants.PowerVoltsOutPositive);
            signalsSVC.Add(InstrumentTypes.TGA, 9, variableHandler, ThermalVariableConstants.PowerVoltsOutNegative);
            signalsSVC.Add(InstrumentTypes.TGA, 10, variableHandler, ThermalVariableConstants.PowerIoutPositive);
            signalsSVC.Add(InstrumentTypes.TGA, 11, variableHandler, ThermalVariableConstants.PowerIoutNegative);
            signalsSVC.Add(InstrumentTypes.TGA, 12, variableHandler, ThermalVariableConstants.FurnaceVoltageV,
                           string.Empty, ThermalResources.Properties.Resources.FurnaceVoltage);
            signalsSVC.Add(InstrumentTypes.TGA, 13, variableHandler, ThermalVariableConstants.FurnaceCurrent,
                           string.Empty, ThermalResources.Properties.Resources.FurnaceCurrent);
            signalsSVC.Add(InstrumentTypes.TGA, 14, variableHandler, ThermalVariableConstants.FurnaceImpedance);
            signalsSVC.Add(InstrumentTypes.TGA, 15, variableHandler, ThermalVariableConstants.FurnacePowerPositiveW);
            signalsSVC.Add(InstrumentTypes.TGA, 16, variableHandler, ThermalVariableConstants.FurnacePowerNegativeW);
            // Numbers 17 through 25 map in order to XdrAdcCnts0 through XdrAdcCnts8, so each
            // number equals the identifier's digit plus 17. For example, 21 carries XdrAdcCnts4
            // and 25 carries XdrAdcCnts8.
            signalsSVC.Add(InstrumentTypes.TGA, 17, variableHandler, ThermalVariableConstants.XdrAdcCnts0);
            signalsSVC.Add(InstrumentTypes.TGA, 18, variableHandler, ThermalVariableConstants.XdrAdcCnts1);
            signalsSVC.Add(InstrumentTypes.TGA, 19, variableHandler, ThermalVariableConstants.XdrAdcCnts2);
            signalsSVC.Add(InstrumentTypes.TGA, 20, variableHandler, ThermalVariableConstants.XdrAdcCnts3);
            signalsSVC.Add(InstrumentTypes.TGA, 21, variableHandler, ThermalVariableConstants.XdrAdcCnts4);
            signalsSVC.Add(InstrumentTypes.TGA, 22, variableHandler, ThermalVariableConstants.XdrAdcCnts5);
            signalsSVC.Add(InstrumentTypes.TGA, 23, variableHandler, ThermalVariableConstants.XdrAdcCnts6);
            signalsSVC.Add(InstrumentTypes.TGA, 24, variableHandler, ThermalVariableConstants.XdrAdcCnts7);
            signalsSVC.Add(InstrumentTypes.TGA, 25, variableHandler, ThermalVariableConstants.XdrAdcCnts8);
            // Every entry from 26 through 32 passes a resource string. Among them, 27 and 32 pass
            // "V" as the unit and 30 passes "µV"; the rest pass string.Empty.
            signalsSVC.Add(InstrumentTypes.TGA, 26, variableHandler, ThermalVariableConstants.ReferenceADC,
                           string.Empty, ThermalResources.Properties.Resources.SampleColdJunctionADC);
            signalsSVC.Add(InstrumentTypes.TGA, 27, variableHandler, ThermalVariableConstants.ReferenceMV,
                           @"V", ThermalResources.Properties.Resources.SampleColdJunctionADCVoltage);
            signalsSVC.Add(InstrumentTypes.TGA, 28, variableHandler, ThermalVariableConstants.ReferenceCUnfiltered, 
                           string.Empty, ThermalResources.Properties.Resources.SampleColdJunctionTemperatureRaw);
            signalsSVC.Add(InstrumentTypes.TGA, 29, variableHandler, ThermalVariableConstants.TGA_ReferenceC,
               string.Empty, ThermalResources.Properties.Resources.SampleColdJunctionTemperature);
            // The µ here, and the ° in later unit strings, are non-ASCII characters written
            // directly into the literals. The source file's encoding must keep them intact for the
            // unit text to reach the service unchanged. The @ prefix makes no difference to these
            // literals, because none of them contains a backslash or a quote.
            signalsSVC.Add(InstrumentTypes.TGA, 30, variableHandler, ThermalVariableConstants.CalculatedReferenceV,
                           @"µV", ThermalResources.Properties.Resources.SampleColdJunctionVoltage);
            signalsSVC.Add(InstrumentTypes.TGA, 31, variableHandler, ThermalVariableConstants.Signal_TGA_SampleTempADC,
               string.Empty, ThermalResources.Properties.Resources.SampleTemperatureADC);
            signalsSVC.Add(InstrumentTypes.TGA, 32, variableHandler, ThermalVariableConstants.Signal_TGA_SampleTempMV,
               @"V", ThermalResources.Properties.Resources.SampleTemperatureADCVoltage);
            // Numbers 33 and 34 take only the four required arguments, unlike 35 just after them,
            // which adds a resource string with an empty unit.
            signalsSVC.Add(InstrumentTypes.TGA, 33, variableHandler, ThermalVariableConstants.SampleTempThermocouple_uV);
            signalsSVC.Add(InstrumentTypes.TGA, 34, variableHandler, ThermalVariableConstants.SampleTempThermocoupleFiltered_uV);
            signalsSVC.Add(InstrumentTypes.TGA, 35, variableHandler, ThermalVariableConstants.SampleTemperatureUncorrected,
                string.Empty, ThermalResources.Properties.Resources.SampleTemperatureUncorrected);
            signalsSVC.Add(InstrumentTypes.TGA, 36, variableHandler, ThermalVariableConstants.SampleTemperature);
            // (channel 37 unused)
            signalsSVC.Add(InstrumentTypes.TGA, 90, variableHandler, VariableConstants.Temperature, @"°C");
            // The run from 38 to 49 registers identifiers with four arguments only, except 39,
            // which passes "°C/s" as its unit.
            signalsSVC.Add(InstrumentTypes.TGA, 38, variableHandler, ThermalVariableConstants.SampleTemperatureFilteredPrev_C);
            signalsSVC.Add(InstrumentTypes.TGA, 39, variableHandler, ThermalVariableConstants.SampleTempFilteredDerivative_CperSec, @"°C/s");
            signalsSVC.Add(InstrumentTypes.TGA, 40, variableHandler, ThermalVariableConstants.DtaRefJuncADC);
            signalsSVC.Add(InstrumentTypes.TGA, 41, variableHandler, ThermalVariableConstants.DtaRefJuncVoltage_V);
            signalsSVC.Add(InstrumentTypes.TGA, 42, variableHandler, ThermalVariableConstants.DtaRefJuncTemperature_C);
            signalsSVC.Add(InstrumentTypes.TGA, 43, variableHandler, ThermalVariableConstants.DtaRefJuncTemperatureFilt_C);
            signalsSVC.Add(InstrumentTypes.TGA, 44, variableHandler, ThermalVariableConstants.DtaCalculatedRefJuncVoltage_uV);
            signalsSVC.Add(InstrumentTypes.TGA, 45, variableHandler, ThermalVariableConstants.DtaSampleTempADC);
            signalsSVC.Add(InstrumentTypes.TGA, 46, variableHandler, ThermalVariableConstants.DtaSampleTemp_V);
            signalsSVC.Add(InstrumentTypes.TGA, 47, variableHandler, ThermalVariableConstants.DtaSampleTempThermocouple_uV);
            signalsSVC.Add(InstrumentTypes.TGA, 48, variableHandler, ThermalVariableConstants.DtaSampleTemperatureRaw_C);
            signalsSVC.Add(InstrumentTypes.TGA, 49, variableHandler, ThermalVariableConstants.DtaSampleTemperature_C);
            // Numbers 50, 51, 53 and 54 each pass string.Empty for the unit together with a
            // resource string. Number 52, between them, passes neither.
            signalsSVC.Add(InstrumentTypes.TGA, 50, variableHandler, ThermalVariableConstants.Signal_TGA_HeaterTempADC,
               string.Empty, ThermalResources.Properties.Resources.HeaterTemperatureADC);
            signalsSVC.Add(InstrumentTypes.TGA, 51, variableHandler, ThermalVariableConstants.Signal_TGA_HeaterTempMV,
               string.Empty, ThermalResources.Properties.Resources.HeaterTemperatureADCVoltage);
            signalsSVC.Add(InstrumentTypes.TGA, 52, variableHandler, ThermalVariableConstants.DtaReferenceTempThermocouple_uV);
            signalsSVC.Add(InstrumentTypes.TGA, 53, variableHandler, ThermalVariableConstants.Signal_TGA_HeaterTemperatureRawUncDegC,
                string.Empty, ThermalResources.Properties.Resources.HeaterTemperatureUncorrected);
            signalsSVC.Add(InstrumentTypes.TGA, 54, variableHandler, ThermalVariableConstants.Signal_TGA_HeaterTemperatureDegC,
               string.Empty, ThermalResources.Properties.Resources.HeaterTemperature);
            signalsSVC.Add(InstrumentTypes.TGA, 55, variableHandler, ThermalVariableConstants.Dta_C);
            signalsSVC.Add(InstrumentTypes.TGA, 56, variableHandler, ThermalVariableConstants.DtaFiltered_C);
            signalsSVC.Add(InstrumentTypes.TGA, 57, variableHandler, ThermalVariableConstants.Dta_uV);
            signalsSVC.Add(InstrumentTypes.TGA, 58, variableHandler, ThermalVariableConstants.DtaFiltered_uV);
            // Number 59 is the only entry between 55 and 65 that carries a resource string. Number
            // 61 is the only one among them that passes a unit, "°C/min".
            signalsSVC.Add(InstrumentTypes.TGA, 59, variableHandler, ThermalVariableConstants.PowerRequestedW,
                string.Empty, ThermalResources.Properties.Resources.PowerRequested);
            signalsSVC.Add(InstrumentTypes.TGA, 60, variableHandler, ThermalVariableConstants.SetTemperatureC);
            signalsSVC.Add(InstrumentTypes.TGA, 61, variableHandler, ThermalVariableConstants.RampRate, @"°C/min");
            signalsSVC.Add(InstrumentTypes.TGA, 62, variableHandler, ThermalVariableConstants.MeterTempADC);
            signalsSVC.Add(InstrumentTypes.TGA, 63, variableHandler, ThermalVariableConstants.MeterTemperature_mV);
            signalsSVC.Add(InstrumentTypes.TGA, 64, variableHandler, ThermalVariableConstants.MeterTemperature_C);
            signalsSVC.Add(InstrumentTypes.TGA, 65, variableHandler, ThermalVariableConstants.MeterTemperatureAvg_C);
            // Among the weight-related entries 66 to 74, only 66, 71 and 74 pass a resource
            // string. Numbers 71, 73 and 74 pass "mg" as the unit.
            signalsSVC.Add(InstrumentTypes.TGA, 66, variableHandler, ThermalVariableConstants.Signal_TGA_WeightADC,
               string.Empty, ThermalResources.Properties.Resources.WeightADC);
            signalsSVC.Add(InstrumentTypes.TGA, 67, variableHandler, ThermalVariableConstants.WeightADCAvg);
            signalsSVC.Add(InstrumentTypes.TGA, 68, variableHandler, ThermalVariableConstants.WtCorrectionADC);
            signalsSVC.Add(InstrumentTypes.TGA, 69, variableHandler, ThermalVariableConstants.CorrectedWtADC);
            signalsSVC.Add(InstrumentTypes.TGA, 70, variableHandler, ThermalVariableConstants.CorrectedWeight);
            signalsSVC.Add(InstrumentTypes.TGA, 71, variableHandler, ThermalVariableConstants.Signal_TGA_WeightUntaredMg, "mg",
               ThermalResources.Properties.Resources.WeightUntaredUnfiltered);
            signalsSVC.Add(InstrumentTypes.TGA, 72, variableHandler, ThermalVariableConstants.SampleCorrectedAtStart_C);
            signalsSVC.Add(InstrumentTypes.TGA, 73, variableHandler, ThermalVariableConstants.Signal_TGA_BuoyancyWeightCorrectionMg, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 74, variableHandler, ThermalVariableConstants.Signal_TGA_WeightRawMg,
               "mg", ThermalResources.Properties.Resources.WeightUntared);
            // Weight takes number 104 here, after 74 and before 76. The later run goes from 103 to
            // 105, so 104 also appears only once in the list. Its "mg" literal has no @ prefix,
            // unlike many unit literals here, which makes no difference to the string's value.
            signalsSVC.Add(InstrumentTypes.TGA, 104, variableHandler, ThermalVariableConstants.Weight, "mg");
            // Number 77 uses "%/min", the same unit string given to number 117 further down.
            signalsSVC.Add(InstrumentTypes.TGA, 76, variableHandler, ThermalVariableConstants.WeightChangePercent);
            signalsSVC.Add(InstrumentTypes.TGA, 77, variableHandler, ThermalVariableConstants.WeightDerivativePercent, "%/min");
            // Numbers 78 and 79 each pass string.Empty for the unit with a resource string. The 80
            // to 85 entries that follow pass neither.
            signalsSVC.Add(InstrumentTypes.TGA, 78, variableHandler, ThermalVariableConstants.Signal_TGA_PunchForceVoltageV,
               string.Empty, ThermalResources.Properties.Resources.PunchSensorVoltage);
            signalsSVC.Add(InstrumentTypes.TGA, 79, variableHandler, ThermalVariableConstants.Signal_TGA_PunchForcelbs,
               string.Empty, ThermalResources.Properties.Resources.PunchSensorForce);
            signalsSVC.Add(InstrumentTypes.TGA, 80, variableHandler, ThermalVariableConstants.PunchMotorPosition_uSteps);
            signalsSVC.Add(InstrumentTypes.TGA, 81, variableHandler, ThermalVariableConstants.LfaSecondaryADC);
            signalsSVC.Add(InstrumentTypes.TGA, 82, variableHandler, ThermalVariableConstants.LfaSecondary_V);
            signalsSVC.Add(InstrumentTypes.TGA, 83, variableHandler, ThermalVariableConstants.LfaSecondary_uV);
            signalsSVC.Add(InstrumentTypes.TGA, 84, variableHandler, ThermalVariableConstants.LfaSecondary_C);
            signalsSVC.Add(InstrumentTypes.TGA, 85, variableHandler, ThermalVariableConstants.LfaSecondaryCorrected_C);
            // Between 86 and 122, the identifiers with MTGA in their names cover every number
            // except 90, 91, 102 and 104. Those four carry Temperature, Modulated_Temperature,
            // TemperatureAmplitude and Weight.
            signalsSVC.Add(InstrumentTypes.TGA, 86, variableHandler, ThermalVariableConstants.MTGAPointsPerPeriod);
            signalsSVC.Add(InstrumentTypes.TGA, 87, variableHandler, ThermalVariableConstants.MTGAPhaseAngle);
            signalsSVC.Add(InstrumentTypes.TGA, 88, variableHandler, ThermalVariableConstants.MTGASine);
            signalsSVC.Add(InstrumentTypes.TGA, 89, variableHandler, ThermalVariableConstants.MTGACosine);
            signalsSVC.Add(InstrumentTypes.TGA, 91, variableHandler, ThermalVariableConstants.Modulated_Temperature);
            signalsSVC.Add(InstrumentTypes.TGA, 92, variableHandler, ThermalVariableConstants.MTGATemperatureAvg);
            signalsSVC.Add(InstrumentTypes.TGA, 93, variableHandler, ThermalVariableConstants.MTGATemperatureAvgFiltered);
            signalsSVC.Add(InstrumentTypes.TGA, 94, variableHandler, ThermalVariableConstants.MTGATemperatureAvgFiltered_K);
            signalsSVC.Add(InstrumentTypes.TGA, 95, variableHandler, ThermalVariableConstants.MTGATemperatureInverse_K);
            signalsSVC.Add(InstrumentTypes.TGA, 96, variableHandler, ThermalVariableConstants.MTGATemperatureDeviation);
            signalsSVC.Add(InstrumentTypes.TGA, 97, variableHandler, ThermalVariableConstants.MTGATemperatureDeviationSine);
            signalsSVC.Add(InstrumentTypes.TGA, 98, variableHandler, ThermalVariableConstants.MTGATemperatureDeviationSineAvg);
            signalsSVC.Add(InstrumentTypes.TGA, 99, variableHandler, ThermalVariableConstants.MTGATemperatureDeviationCosine);
            signalsSVC.Add(InstrumentTypes.TGA, 100, variableHandler, ThermalVariableConstants.MTGATemperatureDeviationCosineAvg);
            signalsSVC.Add(InstrumentTypes.TGA, 101, variableHandler, ThermalVariableConstants.MTGATemperatureModulatedAmplitude);
            signalsSVC.Add(InstrumentTypes.TGA, 102, variableHandler, ThermalVariableConstants.TemperatureAmplitude);
            signalsSVC.Add(InstrumentTypes.TGA, 103, variableHandler, ThermalVariableConstants.MTGATemperatureModulatedPhase);
            // Numbers 105 through 116 all pass "mg" as the unit and no resource string, so each
            // takes the five-argument form.
            signalsSVC.Add(InstrumentTypes.TGA, 105, variableHandler, ThermalVariableConstants.MTGAWeightModulated, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 106, variableHandler, ThermalVariableConstants.MTGAWeightAvg, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 107, variableHandler, ThermalVariableConstants.MTGAWeightAvgFiltered, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 108, variableHandler, ThermalVariableConstants.MTGAWeightAvgFilteredHalfPeriod, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 109, variableHandler, ThermalVariableConstants.MTGAWeightDeviation, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 110, variableHandler, ThermalVariableConstants.MTGAWeightDeviationSine, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 111, variableHandler, ThermalVariableConstants.MTGAWeightDeviationSineAvg, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 112, variableHandler, ThermalVariableConstants.MTGAWeightDeviationCosine, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 113, variableHandler, ThermalVariableConstants.MTGAWeightDeviationCosineAvg, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 114, variableHandler, ThermalVariableConstants.MTGAWeightModulatedAmplitude, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 115, variableHandler, ThermalVariableConstants.MTGA_WeightAmplitude, "mg");
            signalsSVC.Add(InstrumentTypes.TGA, 116, variableHandler, ThermalVariableConstants.MTGAWeightDelta, "mg");
            // The unit literal continues onto the next line as the call's fifth argument; this
            // entry carries no resource string.
            signalsSVC.Add(InstrumentTypes.TGA, 117, variableHandler, ThermalVariableConstants.MTGAWeightPercentRateOfWeightChange,
               @"%/min");
            signalsSVC.Add(InstrumentTypes.TGA, 118, variableHandler, ThermalVariableConstants.MTGAWeightPercent);
            signalsSVC.Add(InstrumentTypes.TGA, 119, variableHandler, ThermalVariableConstants.MTGA_DerivWeightAmp);
            signalsSVC.Add(InstrumentTypes.TGA, 120, variableHandler, ThermalVariableConstants.MTGA_DerivAvgWeight);
            // This entry uses "mg/min", a unit that no other entry in this list uses.
            signalsSVC.Add(InstrumentTypes.TGA, 121, variableHandler, ThermalVariableConstants.MTGAWeightSVGDerivative, "mg/min");
            signalsSVC.Add(InstrumentTypes.TGA, 122, variableHandler, ThermalVariableConstants.MTGAWeightModulatedPhase);
            // Numbers 123 and 124 pass no unit, while 125 passes "1/min".
            signalsSVC.Add(InstrumentTypes.TGA, 123, variableHandler, ThermalVariableConstants.LnRateRatio);
            signalsSVC.Add(InstrumentTypes.TGA, 124, variableHandler, ThermalVariableConstants.MTGA_ActivationEnergykJ);
            signalsSVC.Add(InstrumentTypes.TGA, 125, variableHandler, ThermalVariableConstants.LogPreExponentialFactor, @"1/min");
            // Numbers 126 through 132 all pass "°C/min", the same unit string used for number 61.
            signalsSVC.Add(InstrumentTypes.TGA, 126, variableHandler, ThermalVariableConstants.HighResRate, @"°C/min");
            signalsSVC.Add(InstrumentTypes.TGA, 127, variableHandler, ThermalVariableConstants.HighResMinRate, @"°C/min");
            signalsSVC.Add(InstrumentTypes.TGA, 128, variableHandler, ThermalVariableConstants.HighResMaxRate, @"°C/min");
            signalsSVC.Add(InstrumentTypes.TGA, 129, variableHandler, ThermalVariableConstants.HighResDerivativeLimit, @"°C/min");
            signalsSVC.Add(InstrumentTypes.TGA, 130, variableHandler, ThermalVariableConstants.HighResHeatingRate, @"°C/min");
            signalsSVC.Add(InstrumentTypes.TGA, 131, variableHandler, ThermalVariableConstants.HighResHeatingRateAverage, @"°C/min");
            signalsSVC.Add(InstrumentTypes.TGA, 132, variableHandler, ThermalVariableConstants.HighResErrorRate, @"°C/min");
            // Numbers 133 to 135 pass neither a unit nor a resource string.
            signalsSVC.Add(InstrumentTypes.TGA, 133, variableHandler, ThermalVariableConstants.PidWatts);
            signalsSVC.Add(InstrumentTypes.TGA, 134, variableHandler, ThermalVariableConstants.PwrEquationWatts);
            signalsSVC.Add(InstrumentTypes.TGA, 135, variableHandler, ThermalVariableConstants.DeltaTCorrected);
            // The flow entries 136 to 140 pass "mL/min", the same unit string used for numbers 2
            // and 3. The percent forms at 141 and 142 pass no unit.
            signalsSVC.Add(InstrumentTypes.TGA, 136, variableHandler, ThermalVariableConstants.Gas2FlowRate, @"mL/min");
            signalsSVC.Add(InstrumentTypes.TGA, 137, variableHandler, ThermalVariableConstants.Gas3FlowRate, @"mL/min");
            signalsSVC.Add(InstrumentTypes.TGA, 138, variableHandler, ThermalVariableConstants.Gas4FlowRate, @"mL/min");
            signalsSVC.Add(InstrumentTypes.TGA, 139, variableHandler, ThermalVariableConstants.PrimaryGasAflowRate_mLperMin, @"mL/min");
            signalsSVC.Add(InstrumentTypes.TGA, 140, variableHandler, ThermalVariableConstants.SecondaryGasBflowRate_mLperMin, @"mL/min");
            signalsSVC.Add(InstrumentTypes.TGA, 141, variableHandler, ThermalVariableConstants.PrimaryGasAflowRate_percent);
            signalsSVC.Add(InstrumentTypes.TGA, 142, variableHandler, ThermalVariableConstants.SecondaryGasBflowRate_percent);
            // The list ends with 143 and 144, both with four arguments. Numbers are not laid out
            // in strict textual order, since 90 and 104 sit away from their numeric neighbours. So
            // any new TGA signal added here needs its number checked against the whole list, not
            // just the last line.
            signalsSVC.Add(InstrumentTypes.TGA, 143, variableHandler, ThermalVariableConstants.IdCurieCoilVoltage_V);
            signalsSVC.Add(InstrumentTypes.TGA, 144, variableHandler, ThermalVariableConstants.IdCurieCoil_A);

        }

    }
}
