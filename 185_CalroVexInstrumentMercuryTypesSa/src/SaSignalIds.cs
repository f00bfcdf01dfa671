/*
 * Assigns Int32 ids to SA signals, numbered without gaps or repeats from IdInvalid at 0x00 to
 * IdLastSaSignal at 0x6B. The stages of one quantity sit on adjacent values, such as the saturator
 * top temperature from ADC counts to a calibrated filtered Celsius value. A second set of names
 * follows IdLastSaSignal: four reuse existing signal values, and the rest take new values from
 * 0x6D to 0x78. A number read back can therefore match two names, and some numbers in that upper
 * range match none.
 */
using System;

namespace CalroVex.InstrumentMercuryTypesSa
{
    /// <summary>
    /// This enum corresponds to SA signalIDs
    /// defined on the GDM
    /// </summary>
    public enum SaSignalIds : Int32
    {
        /// <summary>
        /// IdInvalid is 0, which is also default(SaSignalIds), so an unset field or a fresh array
        /// element reads as the invalid id.
        /// </summary>
        IdInvalid = 0x00,
        IdCommonTime = 0x01,

        IdWeightAdc_Counts = 0x02,
        IdWeightAdcAvg_Counts = 0x03,
        IdMagTempWeightCorrection_Counts = 0x04,
        IdWeightMagTempCorrectedAdc_Counts = 0x05,
        IdWeightMagTempCorrected_mg = 0x06,
        IdWeightFilteredUntared_mg = 0x07,
        IdWeightFilteredTared_mg = 0x08,

        IdMagTemp_ADC = 0x09,
        IdMagTemp_mv = 0x0A,
        IdMagTemp_C = 0x0B,
        IdMagTempAvg_C = 0x0C,

        IdBalanceTemp_ADC = 0x0D,
        IdBalanceTemp_mv = 0x0E,
        IdBalanceTemp_C = 0x0F,
        IdBalanceTempCorrected_C = 0x10,  
        IdBalanceTempFilt_C = 0x11,  
        IdBalanceTempCorrectedFilt_C = 0x12,             

        IdWeightChangePercent = 0x13,
        IdWeightPercentDerivative = 0x14,                      

        IdAcLineFrequency_Hz = 0x15,

        IdSaturatorTopTemperatureAdc_Counts = 0x16,
        IdSaturatorTopTemperature_mV = 0x17,
        IdSaturatorTopTemperatureUncal_C = 0x18,
        IdSaturatorTopTemperatureUncalFilt_C = 0x19,
        IdSaturatorTopTemperatureCal_C = 0x1A,
        IdSaturatorTopTemperatureCalFilt_C = 0x1B,

        IdSaturatorBottomTemperatureAdc_Counts = 0x1C,
        IdSaturatorBottomTemperature_mV = 0x1D,
        IdSaturatorBottomTemperatureUncal_C = 0x1E,
        IdSaturatorBottomTemperatureUncalFilt_C = 0x1F,
        IdSaturatorBottomTemperatureCal_C = 0x20,
        IdSaturatorBottomTemperatureCalFilt_C = 0x21,                    

        IdPeltierPairBTemperature_Counts = 0x22,
        IdPeltierPairBTemperature_mv = 0x23,
        IdPeltierPairBTemperature_C = 0x24,    

        IdSampleSensirionHumidity_RH = 0x25,
        IdSampleSensirionHumidity_C = 0x26,

        IdReferenceSensirionHumidity_RH = 0x27,
        IdReferenceSensirionHumidity_C = 0x28,

        IdSetPointTemperature_C = 0x29,
        IdSampleTotalVolumetricFlowSetting_sccm = 0x2A,
        IdSampleMassFlowWetSetting_sccm = 0x2B,
        IdSampleMassFlowDrySetting_sccm = 0x2C,
        IdSampleWetProportionalValveDACSetting = 0x2D,
        
        IdSampleDryProportionalValveDACSetting = 0x2E,
        IdBalancePurgeFlowRateSetting_sccm = 0x2F,
        IdBalanceProportionalValveDACSetting = 0x30, 

        IdWaterConsumptionRate_sccm = 0x31,
        IdDewPointBasedOnFlow_C = 0x32,
        IdDewPointSampleSensirion_C = 0x33,
        IdDewPointReferenceSensirion_C = 0x34,
        IdHumiditySetting_PercentRH = 0x35,

        IdBarometricPressureReading_MPa = 0x36,
        IdBarometricPressureReadingAvg_MPa = 0x37,

        IdFanSpeed_RPM = 0x38,

        /// <summary>
        /// The mass-flow controller ids alternate between an ADC count and a flow rate in sccm for
        /// each sensor, from 0x39 through 0x42.
        /// </summary>
        IdMfcWetSensor1Adc_Counts = 0x39,              
        IdMfcWetSensor1MassFlowRate_sccm = 0x3A,        
        IdMfcWetSensor2Adc_Counts = 0x3B,             
        IdMfcWetSensor2MassFlowRate_sccm = 0x3C,        
        IdMfcDrySensor1Adc_Counts = 0x3D,              
        IdMfcDrySensor1MassFlowRate_sccm = 0x3E,        
        IdMfcDrySensor2Adc_Counts = 0x3F,             
        IdMfcDrySensor2MassFlowRate_sccm = 0x40,        
        IdMfcBalanceSensorAdc_Counts = 0x41,           
        IdMfcBalanceSensorMassFlowRate_sccm = 0x42,

        IdPunchForce_V = 0x43,
        IdPunchForce_lbf = 0x44,
        IdHeaterPowerOff = 0x45,
        IdPeltierPIDProportionalVoltage = 0x46,
        IdPeltierPIDIntegralVoltage = 0x47,
        IdPeltierPidVoltage = 0x48,
        IdPeltierPWMPidCounts = 0x49,
        IdPeltierSetPoint_C = 0x4A,
        IdPeltierCtrlTemperature_C = 0x4B,
        IdPeltierErrorTerm_C = 0x4C,
        IdRampRate_CperMin = 0x4D,
        IdHeatingRate_CperMin = 0x4E,
        IdWeightPercentDerivative_PercentPerMin = 0x4F,
        IdPercentRHDerivative_PercentPerMin = 0x50,
        IdWeightPercentDerivativeByPercentRHDerivative = 0x51,

        IdBalancePidTempSetPoint = 0x52,
        IdBalancePidTemperature = 0x53,
        IdBalancePidError = 0x54,
        IdBalancePidPterm = 0x55,
        IdBalancePidIterm = 0x56,
        IdBalancePidPowerDesired_W = 0x57,
        IdBalancePidAdcCurrent = 0x58,

        IdSaturatedVaporPressure_MPa = 0x59,
        IdZeroPercentPumpSense = 0x5A,
        IdZeroPercentPumpSetting = 0x5B,

        IdMakeupPumpSense = 0x5C,
        IdMakeupPumpSetting = 0x5D,
        IdSaturatorHighFluidLevel = 0x5E,
        IdSaturatorLowFluidLevel = 0x5F,
        IdGdmBoardTempertature = 0x60,
        IdWeightChangePercentAvg = 0x61,
        IdExternalReferenceTemperature_C = 0x62,
        IdWaterLevelSensorPressure_mbar = 0x63,
        IdWaterLevelSensorTemperature_C = 0x64,
        IdGas3FlowRate_mLperMin = 0x65,
        IdGas4FlowRate_mLperMin = 0x66,
        IdGas3Conc_percent = 0x67,
        IdGas4Conc_percent = 0x68,
        IdV2LiquidLevelSensorDiffT_mV = 0x69,
        IdV2LiquidLevelSensorDiffT_C = 0x6A,
        /// <summary>
        /// IdLastSaSignal is 0x6B, or 107, one past IdV2LiquidLevelSensorDiffT_C. It equals the
        /// number of members from IdInvalid up to it, so a table indexed by those ids needs 107
        /// slots.
        /// </summary>
        IdLastSaSignal = 0x6B,
        // Names the SA model and the SA test service use, values of our own choosing, numbered on
        // after IdLastSaSignal; the weight, the temperatures and the humidity the real-time values
        // read are the SA's own signals (its fundamental list: weight 8, temperature 27, set point 41,
        // humidity set point 53).
        MEASURED_MASS_1 = IdWeightFilteredTared_mg,
        /// <summary>
        /// No member takes 0x6C or 0x6F to 0x71; casting one of those numbers to SaSignalIds yields
        /// a value with no name, and Enum.IsDefined returns false for it.
        /// </summary>
        MEASURED_MASS_2 = 0x6D,
        ACTUAL_TEMPERATURE = 0x6E,
        /// <summary>
        /// CONTROL_TEMPERATURE, CONTROL_HUMIDITY and HCB_TEMPERATURE take values below
        /// IdLastSaSignal. A range test against IdLastSaSignal therefore treats them as SA signals,
        /// while the other names in this set fall above it.
        /// </summary>
        CONTROL_TEMPERATURE = IdSetPointTemperature_C,
        CONTROL_HUMIDITY = IdHumiditySetting_PercentRH,
        HCB_TEMPERATURE = IdSaturatorTopTemperatureCalFilt_C,
        HCB_PROPORTIONAL_VALVE_DRIVE_VALUE = 0x72,
        GDM_FLOW_RATE = 0x73,
        GDM_GAS_HUMIDITY_IN = 0x74,
        GDM_GAS_HUMIDITY_OUT = 0x75,
        GDM_BLENDED_HUMIDITY_IN = 0x76,
        GDM_BLENDED_HUMIDITY_OUT = 0x77,
        /// <summary>
        /// SA_Pressure at 0x78 is the largest value in the enum.
        /// </summary>
        SA_Pressure = 0x78,
    }
}
