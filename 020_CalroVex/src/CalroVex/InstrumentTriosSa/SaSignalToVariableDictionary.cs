/*
 * Registers, for the SA instrument type, a fixed table that ties each numeric instrument signal id
 * to an application variable id, and to a unit label for a few entries. The single static method
 * first resolves the signals service from the service locator, then the variables handler from the
 * main application object. If either is missing it returns before the first registration. Every
 * call passes the same instrument type and the same handler, so the whole table applies to SA
 * only. Ids mostly rise in steps of one from 1 to 106, and related readings of one sensor sit on
 * consecutive ids.
 */
using CommonServiceLocator;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonSignalsService;
using MainApp = CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentTriosSa
{
  /// <summary>
  /// Holds no instance state; its only member is static, so it is used without creating an object.
  /// </summary>
  internal class SaSignalToVariableDictionary
  {
    /// <summary>
    /// This function populates the mapping between the
    /// instrument signal ids and the app-wide variable ids
    /// </summary>
    public static void PopulateSignalToVariableDictionary()
    {
      // The service comes from whatever container the CommonServiceLocator currently exposes. A
      // null result is treated as nothing to register rather than as an error.
      ISignalsService? signalService = ServiceLocator.Current.GetInstance<ISignalsService>();
      // Returning here leaves every SA signal unmapped, and the caller gets no sign that
      // registration was skipped.
      if (signalService is null)
      {
        return;
      }

      // MainApp.App is used only if it implements IVariablesApp. The as-cast yields null for any
      // other application object instead of throwing, which the next check turns into a silent
      // return.
      IVariablesApp? variablesApp = MainApp.App as IVariablesApp;
      // This check runs after the signal-service check, so when no signal service exists the
      // application object is never inspected.
      if (variablesApp is null)
      {
        return;
      }

      // One handler is fetched once and passed to every registration below, so all mapped
      // variables are tied to the same handler instance.
      IVariablesHandler variablesHandler = variablesApp.VariablesHandler;
      //  In normal operation, variables are unit less, so unit parameter is intentionally left out.
      //  Exceptions are documented within the function calls
      signalService.Add(MercuryInstrumentTypes.SA, 1, variablesHandler, VariableConstants.ExperimentTimeSeconds);
      // Ids 2 to 8 follow the weight reading, by their constant names, from raw ADC counts through
      // averaging, magnet-temperature correction and filtering to the final weight. The _Counts
      // and _mg suffixes are only part of the names; no unit string is passed for ids 2 to 7.
      signalService.Add(MercuryInstrumentTypes.SA, 2, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWeightAdc_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 3, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWeightAdcAvg_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 4, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMagTempWeightCorrection_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 5, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWeightMagTempCorrectedAdc_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 6, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWeightMagTempCorrected_mg);
      signalService.Add(MercuryInstrumentTypes.SA, 7, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWeightFilteredUntared_mg);
      // Id 8 is one of the exceptions to the unit-less rule. It passes "mg" and maps to the plain
      // Weight constant rather than an Id-prefixed one, so in the weight chain only this final
      // value carries a unit label.
      signalService.Add(MercuryInstrumentTypes.SA, 8, variablesHandler, ThermalCommon.ThermalVariableConstants.Weight, "mg");
      // Ids 9 to 12 and 13 to 18 follow one pattern for two temperature sensors: ADC counts, then
      // millivolts, then degrees C, then averaged, corrected or filtered variants.
      signalService.Add(MercuryInstrumentTypes.SA, 9, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMagTemp_ADC);
      signalService.Add(MercuryInstrumentTypes.SA, 10, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMagTemp_mv);
      signalService.Add(MercuryInstrumentTypes.SA, 11, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMagTemp_C);
      signalService.Add(MercuryInstrumentTypes.SA, 12, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMagTempAvg_C);
      signalService.Add(MercuryInstrumentTypes.SA, 13, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalanceTemp_ADC);
      signalService.Add(MercuryInstrumentTypes.SA, 14, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalanceTemp_mv);
      signalService.Add(MercuryInstrumentTypes.SA, 15, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalanceTemp_C);
      signalService.Add(MercuryInstrumentTypes.SA, 16, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalanceTempCorrected_C);
      signalService.Add(MercuryInstrumentTypes.SA, 17, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalanceTempFilt_C);
      signalService.Add(MercuryInstrumentTypes.SA, 18, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalanceTempCorrectedFilt_C);
      //  Signal id 19 is purposefully skipped.
      signalService.Add(MercuryInstrumentTypes.SA, 20, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWeightPercentDerivative);
      // Id 21 maps a single AC line-frequency variable, with no unit string even though its name
      // ends in _Hz.
      signalService.Add(MercuryInstrumentTypes.SA, 21, variablesHandler, ThermalCommon.ThermalVariableConstants.IdAcLineFrequency_Hz);
      // Ids 22 to 26 and 28 to 33 map the top and bottom saturator temperatures in the same order:
      // ADC counts, mV, uncalibrated, uncalibrated filtered, calibrated. The bottom sequence ends
      // with a calibrated filtered value at 33.
      signalService.Add(MercuryInstrumentTypes.SA, 22, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorTopTemperatureAdc_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 23, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorTopTemperature_mV);
      signalService.Add(MercuryInstrumentTypes.SA, 24, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorTopTemperatureUncal_C);
      signalService.Add(MercuryInstrumentTypes.SA, 25, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorTopTemperatureUncalFilt_C);
      signalService.Add(MercuryInstrumentTypes.SA, 26, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorTopTemperatureCal_C);
      // Id 27 takes the shared VariableConstants.Temperature, just as id 1 takes
      // VariableConstants.ExperimentTimeSeconds; all other ids use thermal-specific constants. It
      // sits in the top sequence at the slot that the bottom sequence gives to its calibrated
      // filtered value at 33.
      signalService.Add(MercuryInstrumentTypes.SA, 27, variablesHandler, VariableConstants.Temperature);
      signalService.Add(MercuryInstrumentTypes.SA, 28, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorBottomTemperatureAdc_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 29, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorBottomTemperature_mV);
      signalService.Add(MercuryInstrumentTypes.SA, 30, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorBottomTemperatureUncal_C);
      signalService.Add(MercuryInstrumentTypes.SA, 31, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorBottomTemperatureUncalFilt_C);
      signalService.Add(MercuryInstrumentTypes.SA, 32, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorBottomTemperatureCal_C);
      signalService.Add(MercuryInstrumentTypes.SA, 33, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorBottomTemperatureCalFilt_C);
      // Ids 34 to 36 repeat the counts, mV and degrees C pattern for the Peltier pair B
      // temperature.
      signalService.Add(MercuryInstrumentTypes.SA, 34, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPeltierPairBTemperature_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 35, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPeltierPairBTemperature_mv);
      signalService.Add(MercuryInstrumentTypes.SA, 36, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPeltierPairBTemperature_C);
      // Ids 37 to 40 map two humidity sensors, sample then reference, each as relative humidity
      // followed by its temperature.
      signalService.Add(MercuryInstrumentTypes.SA, 37, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSampleSensirionHumidity_RH);
      signalService.Add(MercuryInstrumentTypes.SA, 38, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSampleSensirionHumidity_C);
      signalService.Add(MercuryInstrumentTypes.SA, 39, variablesHandler, ThermalCommon.ThermalVariableConstants.IdReferenceSensirionHumidity_RH);
      signalService.Add(MercuryInstrumentTypes.SA, 40, variablesHandler, ThermalCommon.ThermalVariableConstants.IdReferenceSensirionHumidity_C);
      signalService.Add(MercuryInstrumentTypes.SA, 41, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSetPointTemperature_C);
      // Ids 42 to 48 cover flow and valve settings. Of these, only 43, 44 and 47 pass "mL/min",
      // although their constants end in _sccm. Id 42, also named in sccm, passes no unit, and the
      // DAC settings at 45, 46 and 48 are unit-less.
      signalService.Add(MercuryInstrumentTypes.SA, 42, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSampleTotalVolumetricFlowSetting_sccm);
      signalService.Add(MercuryInstrumentTypes.SA, 43, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSampleMassFlowWetSetting_sccm, "mL/min");
      signalService.Add(MercuryInstrumentTypes.SA, 44, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSampleMassFlowDrySetting_sccm, "mL/min");
      signalService.Add(MercuryInstrumentTypes.SA, 45, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSampleWetProportionalValveDACSetting);
      signalService.Add(MercuryInstrumentTypes.SA, 46, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSampleDryProportionalValveDACSetting);
      signalService.Add(MercuryInstrumentTypes.SA, 47, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalancePurgeFlowRateSetting_sccm, "mL/min");
      signalService.Add(MercuryInstrumentTypes.SA, 48, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalanceProportionalValveDACSetting);
      // Ids 49 to 53 map water consumption, three dew-point values from flow and from the two
      // humidity sensors, and the humidity setting.
      signalService.Add(MercuryInstrumentTypes.SA, 49, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWaterConsumptionRate_sccm);
      signalService.Add(MercuryInstrumentTypes.SA, 50, variablesHandler, ThermalCommon.ThermalVariableConstants.IdDewPointBasedOnFlow_C);
      signalService.Add(MercuryInstrumentTypes.SA, 51, variablesHandler, ThermalCommon.ThermalVariableConstants.IdDewPointSampleSensirion_C);
      signalService.Add(MercuryInstrumentTypes.SA, 52, variablesHandler, ThermalCommon.ThermalVariableConstants.IdDewPointReferenceSensirion_C);
      signalService.Add(MercuryInstrumentTypes.SA, 53, variablesHandler, ThermalCommon.ThermalVariableConstants.IdHumiditySetting_PercentRH);
      // Ids 54 and 55 give the barometric pressure reading and its average, both unit-less here
      // despite the _MPa suffix.
      signalService.Add(MercuryInstrumentTypes.SA, 54, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBarometricPressureReading_MPa);
      signalService.Add(MercuryInstrumentTypes.SA, 55, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBarometricPressureReadingAvg_MPa);
      signalService.Add(MercuryInstrumentTypes.SA, 56, variablesHandler, ThermalCommon.ThermalVariableConstants.IdFanSpeed_RPM);
      // Ids 57 to 66 pair each mass-flow sensor's ADC counts on an odd id with its flow rate on
      // the next even id: wet 1 at 57 and 58, wet 2 at 59 and 60, dry 1 at 61 and 62, dry 2 at 63
      // and 64, balance at 65 and 66. Only the balance rate at 66 carries "mL/min".
      signalService.Add(MercuryInstrumentTypes.SA, 57, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMfcWetSensor1Adc_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 58, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMfcWetSensor1MassFlowRate_sccm);
      signalService.Add(MercuryInstrumentTypes.SA, 59, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMfcWetSensor2Adc_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 60, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMfcWetSensor2MassFlowRate_sccm);
      signalService.Add(MercuryInstrumentTypes.SA, 61, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMfcDrySensor1Adc_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 62, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMfcDrySensor1MassFlowRate_sccm);
      signalService.Add(MercuryInstrumentTypes.SA, 63, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMfcDrySensor2Adc_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 64, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMfcDrySensor2MassFlowRate_sccm);
      signalService.Add(MercuryInstrumentTypes.SA, 65, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMfcBalanceSensorAdc_Counts);
      signalService.Add(MercuryInstrumentTypes.SA, 66, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMfcBalanceSensorMassFlowRate_sccm, "mL/min");
      // Ids 67 and 68 map punch force as a voltage and as a force, and 69 maps the heater
      // power-off variable.
      signalService.Add(MercuryInstrumentTypes.SA, 67, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPunchForce_V);
      signalService.Add(MercuryInstrumentTypes.SA, 68, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPunchForce_lbf);
      signalService.Add(MercuryInstrumentTypes.SA, 69, variablesHandler, ThermalCommon.ThermalVariableConstants.IdHeaterPowerOff);
      // Ids 70 to 76 map the Peltier PID proportional, integral and total voltages, its PWM
      // counts, set point, controlled temperature and error term.
      signalService.Add(MercuryInstrumentTypes.SA, 70, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPeltierPIDProportionalVoltage);
      signalService.Add(MercuryInstrumentTypes.SA, 71, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPeltierPIDIntegralVoltage);
      signalService.Add(MercuryInstrumentTypes.SA, 72, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPeltierPidVoltage);
      signalService.Add(MercuryInstrumentTypes.SA, 73, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPeltierPWMPidCounts);
      signalService.Add(MercuryInstrumentTypes.SA, 74, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPeltierSetPoint_C);
      signalService.Add(MercuryInstrumentTypes.SA, 75, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPeltierCtrlTemperature_C);
      signalService.Add(MercuryInstrumentTypes.SA, 76, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPeltierErrorTerm_C);
      // MFC Wet Sensor1 duplication with signal id #58
      signalService.Add(MercuryInstrumentTypes.SA, 58, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMfcWetSensor1MassFlowRate_sccm);
      // Ids 77 to 81 are rate variables: ramp and heating rates, the weight-percent and %RH
      // derivatives, and the ratio of the first derivative to the second.
      signalService.Add(MercuryInstrumentTypes.SA, 77, variablesHandler, ThermalCommon.ThermalVariableConstants.IdRampRate_CperMin);
      signalService.Add(MercuryInstrumentTypes.SA, 78, variablesHandler, ThermalCommon.ThermalVariableConstants.IdHeatingRate_CperMin);
      signalService.Add(MercuryInstrumentTypes.SA, 79, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWeightPercentDerivative_PercentPerMin);
      signalService.Add(MercuryInstrumentTypes.SA, 80, variablesHandler, ThermalCommon.ThermalVariableConstants.IdPercentRHDerivative_PercentPerMin);
      signalService.Add(MercuryInstrumentTypes.SA, 81, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWeightPercentDerivativeByPercentRHDerivative);
      signalService.Add(MercuryInstrumentTypes.SA, 82, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalancePidTempSetPoint);
      signalService.Add(MercuryInstrumentTypes.SA, 83, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalancePidTemperature);
      signalService.Add(MercuryInstrumentTypes.SA, 84, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalancePidError);
      signalService.Add(MercuryInstrumentTypes.SA, 85, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalancePidPterm);
      signalService.Add(MercuryInstrumentTypes.SA, 86, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalancePidIterm);
      signalService.Add(MercuryInstrumentTypes.SA, 87, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalancePidPowerDesired_W);
      signalService.Add(MercuryInstrumentTypes.SA, 88, variablesHandler, ThermalCommon.ThermalVariableConstants.IdBalancePidAdcCurrent);
      // Id 89 maps saturated vapor pressure, unit-less here like the other MPa-named pressures.
      signalService.Add(MercuryInstrumentTypes.SA, 89, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatedVaporPressure_MPa);
      // Ids 90 to 93 pair each pump's sense value with its setting: zero-percent pump at 90 and
      // 91, makeup pump at 92 and 93.
      signalService.Add(MercuryInstrumentTypes.SA, 90, variablesHandler, ThermalCommon.ThermalVariableConstants.IdZeroPercentPumpSense);
      signalService.Add(MercuryInstrumentTypes.SA, 91, variablesHandler, ThermalCommon.ThermalVariableConstants.IdZeroPercentPumpSetting);
      signalService.Add(MercuryInstrumentTypes.SA, 92, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMakeupPumpSense);
      signalService.Add(MercuryInstrumentTypes.SA, 93, variablesHandler, ThermalCommon.ThermalVariableConstants.IdMakeupPumpSetting);
      // Ids 94 and 95 map the saturator's high and low fluid-level variables, followed by a board
      // temperature at 96.
      signalService.Add(MercuryInstrumentTypes.SA, 94, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorHighFluidLevel);
      signalService.Add(MercuryInstrumentTypes.SA, 95, variablesHandler, ThermalCommon.ThermalVariableConstants.IdSaturatorLowFluidLevel);
      signalService.Add(MercuryInstrumentTypes.SA, 96, variablesHandler, ThermalCommon.ThermalVariableConstants.IdGdmBoardTempertature);
      // Ids 97 and 98 map an averaged weight-change percentage and an external reference
      // temperature.
      signalService.Add(MercuryInstrumentTypes.SA, 97, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWeightChangePercentAvg);
      signalService.Add(MercuryInstrumentTypes.SA, 98, variablesHandler, ThermalCommon.ThermalVariableConstants.IdExternalReferenceTemperature_C);
      // Ids 99 and 100 give the water-level sensor's pressure and temperature.
      signalService.Add(MercuryInstrumentTypes.SA, 99, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWaterLevelSensorPressure_mbar);
      signalService.Add(MercuryInstrumentTypes.SA, 100, variablesHandler, ThermalCommon.ThermalVariableConstants.IdWaterLevelSensorTemperature_C);
      // Gas 3 and gas 4 flow rates at 101 and 102 pass "mL/min", which matches their _mLperMin
      // suffix. The concentrations at 103 and 104 are unit-less.
      signalService.Add(MercuryInstrumentTypes.SA, 101, variablesHandler, ThermalCommon.ThermalVariableConstants.IdGas3FlowRate_mLperMin, "mL/min");
      signalService.Add(MercuryInstrumentTypes.SA, 102, variablesHandler, ThermalCommon.ThermalVariableConstants.IdGas4FlowRate_mLperMin, "mL/min");
      signalService.Add(MercuryInstrumentTypes.SA, 103, variablesHandler, ThermalCommon.ThermalVariableConstants.IdGas3Conc_percent);
      signalService.Add(MercuryInstrumentTypes.SA, 104, variablesHandler, ThermalCommon.ThermalVariableConstants.IdGas4Conc_percent);
      // The last two ids, 105 and 106, give the liquid-level sensor difference in mV and in
      // degrees C, ending the table at 106.
      signalService.Add(MercuryInstrumentTypes.SA, 105, variablesHandler, ThermalCommon.ThermalVariableConstants.IdV2LiquidLevelSensorDiffT_mV);
      signalService.Add(MercuryInstrumentTypes.SA, 106, variablesHandler, ThermalCommon.ThermalVariableConstants.IdV2LiquidLevelSensorDiffT_C);
    }
  }
}
