/*
 * Registers a fixed table of SDT signal entries with a shared signals service, linking each
 * integer index to a variable held by the application's variables handler. It first obtains the
 * signals service from the global service locator and the variables handler from the main
 * application object. It then makes one Add call per entry, passing the same instrument type and
 * handler each time along with an index, a variable constant, and sometimes a unit text and a
 * label. The class keeps no state of its own. No Add runs unless both lookups yield non-null
 * objects.
 */
using System.Windows;

namespace CalroVex.InstrumentTriosMercurySDT
{
    /// <summary>
    /// Static holder with no fields, so all state it touches lives in the service locator, the main
    /// application object and whatever the signals service does with each Add. Nothing here
    /// remembers a previous call, so a second call repeats the whole sequence of Add calls. How
    /// repeated indices are treated is up to the signals service.
    /// </summary>
    public static class SdtSignalToVariableDictionary
    {
        /// <summary>
        /// Callers must invoke this only after the signals service has been registered with the
        /// locator and after MainApp.App has been set to an object implementing IVariablesApp. If
        /// either comes back null, the method returns without any Add and without reporting
        /// anything, because it returns void and throws nothing of its own.
        /// </summary>
        public static void PopulateSignalToVariableDictionary()
        {
            // Resolves the service through the process-wide CommonServiceLocator. The result is
            // tested for null on the next line before any use, so a locator that yields null
            // simply ends the method. A locator that throws would let that exception pass out of
            // this method unhandled.
            CalroVex.MercuryCommonSignalsService.ISignalsService signalsService = CommonServiceLocator.ServiceLocator.Current.GetInstance<CalroVex.MercuryCommonSignalsService.ISignalsService>();
            // Early exit before the variables handler is touched, so no partial table is
            // registered when the service cannot be obtained.
            if (signalsService == null)
                return;

            // The as-cast gives null both when MainApp.App is null and when it is an object that
            // does not implement IVariablesApp. Both cases are handled by the check that follows
            // instead of raising an InvalidCastException.
            CommonComponents.Variables.IVariablesApp app = CalroVex.Utils.MainApp.App as CommonComponents.Variables.IVariablesApp;

            // Second early exit: the signals service has been resolved by now, but nothing has
            // been added to it yet, so leaving here leaves it untouched.
            if (app == null)
                return;

            // Read once and shared by every Add below, so all entries are bound to the same
            // handler instance. This value is not itself tested for null here; it is passed on as
            // is.
            CommonComponents.Variables.IVariablesHandler VariablesHandler = app.VariablesHandler;
            // Each call passes the instrument type, an integer index, the handler and a variable
            // constant, in that order. For example, this call binds index 1 of the SDT type to
            // FurnaceTemperatureADC. Indices then rise by one per line through 179, with the order
            // of the calls matching the index order up to that point.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 1, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnaceTemperatureADC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 2, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnaceJunctionTemperatureADC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 3, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceTemperatureADC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 4, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceJunctionTemperatureADC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 5, VariablesHandler, ThermalCommon.ThermalVariableConstants.DeltaTTemperatureADC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 6, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleMeterTempADC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 7, VariablesHandler, ThermalCommon.ThermalVariableConstants.RefMeterTempADC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 8, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleWeightADC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 9, VariablesHandler, ThermalCommon.ThermalVariableConstants.RefWeightADC);
            // From here some entries pass a fifth argument holding unit text. Index 10 binds
            // DeltaTExoUnc_uV with "µV", and index 11 on the next line does the same for
            // DeltaTRawUV.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 10, VariablesHandler, ThermalCommon.ThermalVariableConstants.DeltaTExoUnc_uV, "µV");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 11, VariablesHandler, ThermalCommon.ThermalVariableConstants.DeltaTRawUV, "µV");
            // Index 12 passes no unit argument, so whatever default the Add overload declares
            // applies. The same holds for every call below that stops after the variable constant.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 12, VariablesHandler, ThermalCommon.ThermalVariableConstants.DeltaTRawC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 13, VariablesHandler, ThermalCommon.ThermalVariableConstants.TemperatureDifference);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 14, VariablesHandler, ThermalCommon.ThermalVariableConstants.RefTempRawUV, "µV");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 15, VariablesHandler, ThermalCommon.ThermalVariableConstants.RefTempRawC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 16, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceTC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 17, VariablesHandler, ThermalCommon.ThermalVariableConstants.RefJunctionTempRawUV, "µV");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 18, VariablesHandler, ThermalCommon.ThermalVariableConstants.RefJunctionTempC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 19, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceMeterTempC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 20, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnaceTemperatureRawUV, "µV");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 21, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnaceTemperatureRawC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 22, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnaceTemperatureC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 23, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnaceJunctionTempRawUV, "µV");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 24, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnaceJunctionTempRawC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 25, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleTempRawC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 26, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleTemperature);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 27, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleMeterTempC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 28, VariablesHandler, ThermalCommon.ThermalVariableConstants.FrontEndPCBTempC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 29, VariablesHandler, ThermalCommon.ThermalVariableConstants.HeatFlowSampleRaw_mW, "mW");
            // Indices 29 and 30 both pass "mW": the first for the raw sample heat flow and the
            // second for the filtered modulated heat flow. Indices 31 and 32 on the following
            // lines switch to "W/g".
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 30, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_HeatFlowFilt, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 31, VariablesHandler, ThermalCommon.ThermalVariableConstants.HeatFlowSampleWperG, "W/g");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 32, VariablesHandler, ThermalCommon.ThermalVariableConstants.HeatFlowSampleAvgWperG, "W/g");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 33, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleWeightRawMV, "mV");
            // Weight entries in this stretch carry "mg", and their derivative entries at indices
            // 36, 47 and 52 carry "mg/min". Indices 48 and 53 carry "%/min".
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 34, VariablesHandler, ThermalCommon.ThermalVariableConstants.RawWeightMG, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 35, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleWeightAvg_mg, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 36, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleWeightDerivativeMGPerMin, "mg/min");
            // Indices 37 and 38 pass only the variable constant, with no unit text.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 37, VariablesHandler, ThermalCommon.ThermalVariableConstants.WeightChangePercent);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 38, VariablesHandler, ThermalCommon.ThermalVariableConstants.WeightDerivativePercent);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 39, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceWeightRawMV, "mV");
            // Indices 40 to 43 alternate raw-C and difference variables for sample and reference,
            // and none of them passes a unit.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 40, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleDeltaTRawC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 41, VariablesHandler, ThermalCommon.ThermalVariableConstants.TemperatureDifferenceA);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 42, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceDeltaTRawC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 43, VariablesHandler, ThermalCommon.ThermalVariableConstants.TemperatureDifferenceB);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 44, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleWeightRawMG, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 45, VariablesHandler, ThermalCommon.ThermalVariableConstants.WeightA_MG, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 46, VariablesHandler, ThermalCommon.ThermalVariableConstants.WeightA_Percent);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 47, VariablesHandler, ThermalCommon.ThermalVariableConstants.DualSampleWeightDerivativeMGPerMin, "mg/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 48, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleWeightDerivativePercentPerMin, "%/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 49, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceWeightRawMG, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 50, VariablesHandler, ThermalCommon.ThermalVariableConstants.WeightB_MG, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 51, VariablesHandler, ThermalCommon.ThermalVariableConstants.WeightB_Percent);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 52, VariablesHandler, ThermalCommon.ThermalVariableConstants.RefWeightDerivativeMg, "mg/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 53, VariablesHandler, ThermalCommon.ThermalVariableConstants.DualReferenceWeightDerivativePercentPerMin, "%/min");
            // Index 54 draws its constant from CommonComponents.Variables.VariableConstants rather
            // than ThermalCommon.ThermalVariableConstants. The same source is used only at indices
            // 54, 62, 103 and 141 in this method.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 54, VariablesHandler, CommonComponents.Variables.VariableConstants.ExperimentTimeSeconds);
            // First call with six arguments. An empty string fills the unit position so that a
            // label, here the SetPoint resource text, can follow it. Index 55 therefore binds
            // SetTemperatureC with that label.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 55, VariablesHandler, ThermalCommon.ThermalVariableConstants.SetTemperatureC, "", CalroVex.ThermalResources.Properties.Resources.SetPoint);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 56, VariablesHandler, ThermalCommon.ThermalVariableConstants.TemperatureDifferenceUV, "µV");
            // Index 57 uses the same six-argument form as 55, taking its label from the
            // PowerRequested resource entry.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 57, VariablesHandler, ThermalCommon.ThermalVariableConstants.PowerRequestedW, "", CalroVex.ThermalResources.Properties.Resources.PowerRequested);
            // Index 58 passes only the variable constant, with neither unit nor label. This
            // contrasts with the entry just before it.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 58, VariablesHandler, ThermalCommon.ThermalVariableConstants.PowerDeliveredW);
            // Indices 59, 60 and 61 each use the six-argument form, taking labels from the PTerm,
            // ITerm and DTerm resource entries in turn.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 59, VariablesHandler, ThermalCommon.ThermalVariableConstants.PID_P, "", CalroVex.ThermalResources.Properties.Resources.PTerm);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 60, VariablesHandler, ThermalCommon.ThermalVariableConstants.PID_I, "", CalroVex.ThermalResources.Properties.Resources.ITerm);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 61, VariablesHandler, ThermalCommon.ThermalVariableConstants.PID_D, "", CalroVex.ThermalResources.Properties.Resources.DTerm);
            // Second of the four entries taken from the common VariableConstants class; it binds
            // index 62.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 62, VariablesHandler, CommonComponents.Variables.VariableConstants.TempRateCperMin);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 63, VariablesHandler, ThermalCommon.ThermalVariableConstants.TemperatureDifferenceACperMG);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 64, VariablesHandler, ThermalCommon.ThermalVariableConstants.TemperatureDifferenceBCperMG);
            // Indices 65 and 66 are the first flow entries and pass "mL/min". The later gas flow
            // entries at 163 to 165 and at 174 to 175 use the same unit text.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 65, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleFlow, "mL/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 66, VariablesHandler, ThermalCommon.ThermalVariableConstants.BalanceFlow, "mL/min");
            // Indices 67 to 75 cover power and furnace electrical variables, and all of them pass
            // only the variable constant.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 67, VariablesHandler, ThermalCommon.ThermalVariableConstants.PowerVoltsOutPositive);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 68, VariablesHandler, ThermalCommon.ThermalVariableConstants.PowerVoltsOutNegative);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 69, VariablesHandler, ThermalCommon.ThermalVariableConstants.PowerIoutPositive);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 70, VariablesHandler, ThermalCommon.ThermalVariableConstants.PowerIoutNegative);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 71, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnaceVoltageV);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 72, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnaceCurrent);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 73, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnaceImpedance);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 74, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnacePowerPositiveW);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 75, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnacePowerNegativeW);
            // Indices 76 to 79 likewise pass no unit text. They are followed by 80 and 81, which
            // pass "mg".
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 76, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceTemperatureADCmV);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 77, VariablesHandler, ThermalCommon.ThermalVariableConstants.FurnaceTemperatureADCmv);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 78, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleWeightAvgmV);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 79, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceWeightAvgmV);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 80, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceWeightmg, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 81, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceWeightAvgmg, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 82, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleTemperatureCalibratedC);
            // Index 83 passes "µV". Indices 84 to 86 after it pass only the variable constant.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 83, VariablesHandler, ThermalCommon.ThermalVariableConstants.HeatFlowDeltaTCalibrateduV, "µV");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 84, VariablesHandler, ThermalCommon.ThermalVariableConstants.ECalReferenceTemperatureAvg_uV);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 85, VariablesHandler, ThermalCommon.ThermalVariableConstants.EcalDeltaTemperatureAvg_uV);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 86, VariablesHandler, ThermalCommon.ThermalVariableConstants.EcalFurnaceTemperatureAvg_uV);
            // Indices 87 and 88 pass "mW" for the uncalibrated heat flow and its average. Indices
            // 89 to 91 pass no unit.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 87, VariablesHandler, ThermalCommon.ThermalVariableConstants.UncalibratedHeatFlow_mW, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 88, VariablesHandler, ThermalCommon.ThermalVariableConstants.UncalibratedHeatFlowAvg_mW, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 89, VariablesHandler, ThermalCommon.ThermalVariableConstants.WeightNoInitialPoint_mg);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 90, VariablesHandler, ThermalCommon.ThermalVariableConstants.WeightNoInitialPointAvg_mg);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 91, VariablesHandler, ThermalCommon.ThermalVariableConstants.UncalibratedDeltaT_C);

            // MTGA ---
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 92, VariablesHandler, ThermalCommon.ThermalVariableConstants.HighResRate, "°C/min");
            // Together with index 92 just above, indices 93 to 98 all pass "°C/min", covering
            // seven consecutive entries with the same unit text.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 93, VariablesHandler, ThermalCommon.ThermalVariableConstants.HighResMinRate, "°C/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 94, VariablesHandler, ThermalCommon.ThermalVariableConstants.HighResMaxRate, "°C/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 95, VariablesHandler, ThermalCommon.ThermalVariableConstants.HighResDerivativeLimit, "°C/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 96, VariablesHandler, ThermalCommon.ThermalVariableConstants.HighResHeatingRate, "°C/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 97, VariablesHandler, ThermalCommon.ThermalVariableConstants.HighResHeatingRateAverage, "°C/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 98, VariablesHandler, ThermalCommon.ThermalVariableConstants.HighResErrorRate, "°C/min");
            // Indices 99 to 102 pass only the variable constant.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 99, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAPointsPerPeriod);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 100, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAPhaseAngle);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 101, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGASine);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 102, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGACosine);
            // Index 103 is the third entry taken from the common VariableConstants class. Indices
            // 104 to 114 that follow it use thermal constants without unit text.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 103, VariablesHandler, CommonComponents.Variables.VariableConstants.Temperature);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 104, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_Temperature);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 105, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGATemperatureAvg);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 106, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGATemperatureAvgFiltered);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 107, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGATemperatureAvgFiltered_K);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 108, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGATemperatureInverse_K);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 109, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGATemperatureDeviation);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 110, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGATemperatureDeviationSine);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 111, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGATemperatureDeviationSineAvg);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 112, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGATemperatureDeviationCosine);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 113, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGATemperatureDeviationCosineAvg);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 114, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGATemperatureModulatedAmplitude);
            // Index 115 is the only entry in the 103 to 116 run that passes a unit, "°C".
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 115, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_TemperatureAmplitudeFilt, "°C");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 116, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGATemperatureModulatedPhase);
            // Indices 117 to 129 all pass "mg", thirteen consecutive entries. Index 130 then
            // switches to "%/min".
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 117, VariablesHandler, ThermalCommon.ThermalVariableConstants.Weight, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 118, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightModulated, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 119, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightAvg, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 120, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightAvgFiltered, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 121, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightAvgFilteredHalfPeriod, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 122, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightDeviation, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 123, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightDeviationSine, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 124, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightDeviationSineAvg, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 125, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightDeviationCosine, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 126, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightDeviationCosineAvg, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 127, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightModulatedAmplitude, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 128, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGA_WeightAmplitude, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 129, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightDelta, "mg");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 130, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightPercentRateOfWeightChange, "%/min");
            // Indices 131 to 133 pass no unit. Index 134 passes "mg/min", and 135 again passes
            // none.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 131, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightPercent);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 132, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGA_DerivWeightAmp);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 133, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGA_DerivAvgWeight);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 134, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightSVGDerivative, "mg/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 135, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGAWeightModulatedPhase);
            // Index 136 passes no unit, 137 passes none, and 138 passes "1/min".
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 136, VariablesHandler, ThermalCommon.ThermalVariableConstants.LnRateRatio);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 137, VariablesHandler, ThermalCommon.ThermalVariableConstants.MTGA_ActivationEnergykJ);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 138, VariablesHandler, ThermalCommon.ThermalVariableConstants.LogPreExponentialFactor, "1/min");
            // Indices 139 and 140 give their labels as literal text rather than resource entries,
            // so changing those labels means editing these lines directly. The unit text still
            // sits in the fifth position, "µV" and "mW" respectively.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 139, VariablesHandler, ThermalCommon.ThermalVariableConstants.DeltaTUVFilt, "µV", "Delta T Filtered");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 140, VariablesHandler, ThermalCommon.ThermalVariableConstants.HeatFlowStdFilt, "mW", "Heat Flow Filtered");
            // Index 141 is the last of the four entries drawn from the common VariableConstants
            // class, and it passes "mW".
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 141, VariablesHandler, CommonComponents.Variables.VariableConstants.HeatFlow, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 142, VariablesHandler, ThermalCommon.ThermalVariableConstants.MDSCHeatFlowDeviation, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 143, VariablesHandler, ThermalCommon.ThermalVariableConstants.MDSCHeatFlowDeviationSine, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 144, VariablesHandler, ThermalCommon.ThermalVariableConstants.MDSCHeatFlowDeviationCosine, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 145, VariablesHandler, ThermalCommon.ThermalVariableConstants.MDSCHeatFlowDeviationSineAvg, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 146, VariablesHandler, ThermalCommon.ThermalVariableConstants.MDSCHeatFlowDeviationCosineAvg, "mW");
            // Index 147 passes "Rad". It sits between mW entries: 142 to 146 before it and 148 to
            // 152 after it.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 147, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_HeatFlowPhaseShift, "Rad");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 148, VariablesHandler, ThermalCommon.ThermalVariableConstants.HeatFlowAmplitude, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 149, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_HeatFlowAmplitudeFilt, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 150, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_TotalHeatFlowFinal, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 151, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_ReversingHeatFlowFinal, "mW");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 152, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_HeatFlowNonReversingFinal, "mW");
            // Indices 153 to 156 all pass "mJ/°C".
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 153, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_T0HeatCapacity, "mJ/°C");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 154, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_HeatCapacityReversingUncFinal, "mJ/°C");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 155, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal, "mJ/°C");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 156, VariablesHandler, ThermalCommon.ThermalVariableConstants.Modulated_HeatCapacityNonReversingFinal, "mJ/°C");
            // Indices 157 to 161 pass only the variable constant. Index 162 then returns to "mW".
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 157, VariablesHandler, ThermalCommon.ThermalVariableConstants.MDSCWeightAdjustedHeatCapacityTotal);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 158, VariablesHandler, ThermalCommon.ThermalVariableConstants.MDSCHeatCapacityReversingWeightAdjusted_JpergC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 159, VariablesHandler, ThermalCommon.ThermalVariableConstants.MDSCHeatCapacityNonReversingAdjustedWeight_JpergC);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 160, VariablesHandler, ThermalCommon.ThermalVariableConstants.MDSCHeatFlowReversingWeightAdjusted_Wperg);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 161, VariablesHandler, ThermalCommon.ThermalVariableConstants.MDSCHeatFlowNonReversingWeightAdjusted_Wperg);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 162, VariablesHandler, ThermalCommon.ThermalVariableConstants.MDSCHeatFlow, "mW");
            // Indices 163, 164 and 165 bind the gas 2, 3 and 4 flow variables, each with "mL/min".
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 163, VariablesHandler, ThermalCommon.ThermalVariableConstants.Gas2FlowRate, "mL/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 164, VariablesHandler, ThermalCommon.ThermalVariableConstants.Gas3FlowRate, "mL/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 165, VariablesHandler, ThermalCommon.ThermalVariableConstants.Gas4FlowRate, "mL/min");
            // Indices 166 to 172 pass only the variable constant.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 166, VariablesHandler, ThermalCommon.ThermalVariableConstants.ReferenceTemperature_C);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 167, VariablesHandler, ThermalCommon.ThermalVariableConstants.DualSampleWeightUnc_mg);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 168, VariablesHandler, ThermalCommon.ThermalVariableConstants.DualReferenceWeightUnc_mg);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 169, VariablesHandler, ThermalCommon.ThermalVariableConstants.DualSampleDeltaTUnc_C);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 170, VariablesHandler, ThermalCommon.ThermalVariableConstants.DualReferenceDeltaTUnc_C);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 171, VariablesHandler, ThermalCommon.ThermalVariableConstants.TemperatureDifferenceA_uV);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 172, VariablesHandler, ThermalCommon.ThermalVariableConstants.TemperatureDifferenceB_uV);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 173, VariablesHandler, ThermalCommon.ThermalVariableConstants.HeatFlowDeltaTUV, "µV");
            // Indices 174 and 175 pass "mL/min". Their percent counterparts at 176 and 177 pass no
            // unit.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 174, VariablesHandler, ThermalCommon.ThermalVariableConstants.PrimaryGasAflowRate_mLperMin, "mL/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 175, VariablesHandler, ThermalCommon.ThermalVariableConstants.SecondaryGasBflowRate_mLperMin, "mL/min");
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 176, VariablesHandler, ThermalCommon.ThermalVariableConstants.PrimaryGasAflowRate_percent);
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 177, VariablesHandler, ThermalCommon.ThermalVariableConstants.SecondaryGasBflowRate_percent);

            // Index 178 continues directly from 177 despite the blank line above it.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 178, VariablesHandler, ThermalCommon.ThermalVariableConstants.IdFurnaceTemperatureUnc_C);
            // Index 179 passes "mW". It is the last call whose index is one more than the call
            // before it.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 179, VariablesHandler, ThermalCommon.ThermalVariableConstants.SampleDisplayHeatFlow_DeltaTRawInput_mW, "mW");


            // The index jumps from 179 to 184 here, and the next call uses 182. From this point
            // the order of calls no longer follows the index order. Any dependence on gaps or
            // ordering is handled by the signals service, not by this method.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 184, VariablesHandler, ThermalCommon.ThermalVariableConstants.UncalibratedHeatFlowAvgRawInput_mW, "mW");

            // Final registration, binding index 182 to IdBaselineDeltaT_uV_NoExo with "µV". After
            // this call the method returns with no further work.
            signalsService.Add(Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.SDT, 182, VariablesHandler, ThermalCommon.ThermalVariableConstants.IdBaselineDeltaT_uV_NoExo, "µV");
        }
    }
}
