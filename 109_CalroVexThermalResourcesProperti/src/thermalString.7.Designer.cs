#pragma warning disable 1591

namespace CalroVex.ThermalResources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class thermalString {
        
        public static string SegmentTime {
            get {
                return ResourceManager.GetString("SegmentTime", resourceCulture);
            }
        }
        
        public static string SegmentTypeNotSupportedInCurrentMode {
            get {
                return ResourceManager.GetString("SegmentTypeNotSupportedInCurrentMode", resourceCulture);
            }
        }
        
        public static string SelectGas {
            get {
                return ResourceManager.GetString("SelectGas", resourceCulture);
            }
        }
        
        public static string SensirionRH {
            get {
                return ResourceManager.GetString("SensirionRH", resourceCulture);
            }
        }
        
        public static string SensirionTemperature {
            get {
                return ResourceManager.GetString("SensirionTemperature", resourceCulture);
            }
        }
        
        public static string Sensor1FaultE1327 {
            get {
                return ResourceManager.GetString("Sensor1FaultE1327", resourceCulture);
            }
        }
        
        public static string Sensor2FaultE1328 {
            get {
                return ResourceManager.GetString("Sensor2FaultE1328", resourceCulture);
            }
        }
        
        public static string Sensor3Fault {
            get {
                return ResourceManager.GetString("Sensor3Fault", resourceCulture);
            }
        }
        
        public static string Sensor3FaultE2032 {
            get {
                return ResourceManager.GetString("Sensor3FaultE2032", resourceCulture);
            }
        }
        
        public static string SequenceCancelledRetryExpired {
            get {
                return ResourceManager.GetString("SequenceCancelledRetryExpired", resourceCulture);
            }
        }
        
        public static string Service {
            get {
                return ResourceManager.GetString("Service", resourceCulture);
            }
        }
        
        public static string SetConfigFailed {
            get {
                return ResourceManager.GetString("SetConfigFailed", resourceCulture);
            }
        }
        
        public static string SetSchedulerFailed {
            get {
                return ResourceManager.GetString("SetSchedulerFailed", resourceCulture);
            }
        }
        
        public static string SetTemperatureAmplitude {
            get {
                return ResourceManager.GetString("SetTemperatureAmplitude", resourceCulture);
            }
        }
        
        public static string SetTemperatureC {
            get {
                return ResourceManager.GetString("SetTemperatureC", resourceCulture);
            }
        }
        
        public static string Setup {
            get {
                return ResourceManager.GetString("Setup", resourceCulture);
            }
        }
        
        public static string SFIAluminum {
            get {
                return ResourceManager.GetString("SFIAluminum", resourceCulture);
            }
        }
        
        public static string Shutdown {
            get {
                return ResourceManager.GetString("Shutdown", resourceCulture);
            }
        }
        
        public static string ShutdownNowSafeToReboot {
            get {
                return ResourceManager.GetString("ShutdownNowSafeToReboot", resourceCulture);
            }
        }
        
        public static string ShutdownSavingInfoPleaseWait {
            get {
                return ResourceManager.GetString("ShutdownSavingInfoPleaseWait", resourceCulture);
            }
        }
        
        public static string Sine {
            get {
                return ResourceManager.GetString("Sine", resourceCulture);
            }
        }
        
        public static string SingleSample {
            get {
                return ResourceManager.GetString("SingleSample", resourceCulture);
            }
        }
        
        public static string Stabilizing {
            get {
                return ResourceManager.GetString("Stabilizing", resourceCulture);
            }
        }
        
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }
        
        public static string StandardSequenceCancelledRetryExpired {
            get {
                return ResourceManager.GetString("StandardSequenceCancelledRetryExpired", resourceCulture);
            }
        }
        
        public static string StandardTempLid {
            get {
                return ResourceManager.GetString("StandardTempLid", resourceCulture);
            }
        }
        
        public static string StandardTypes {
            get {
                return ResourceManager.GetString("StandardTypes", resourceCulture);
            }
        }
        
        public static string Standby {
            get {
                return ResourceManager.GetString("Standby", resourceCulture);
            }
        }
        
        public static string StandbyTemperature {
            get {
                return ResourceManager.GetString("StandbyTemperature", resourceCulture);
            }
        }
        
        public static string StartEmptyPan {
            get {
                return ResourceManager.GetString("StartEmptyPan", resourceCulture);
            }
        }
        
        public static string StartKnownWgt {
            get {
                return ResourceManager.GetString("StartKnownWgt", resourceCulture);
            }
        }
        
        public static string StartOrStopPumpErrorE1048 {
            get {
                return ResourceManager.GetString("StartOrStopPumpErrorE1048", resourceCulture);
            }
        }
        
        public static string StartupFailure {
            get {
                return ResourceManager.GetString("StartupFailure", resourceCulture);
            }
        }
        
        public static string StdHeatCapacity {
            get {
                return ResourceManager.GetString("StdHeatCapacity", resourceCulture);
            }
        }
        
        public static string Steady {
            get {
                return ResourceManager.GetString("Steady", resourceCulture);
            }
        }
        
        public static string Step {
            get {
                return ResourceManager.GetString("Step", resourceCulture);
            }
        }
        
        public static string StepGasBlend {
            get {
                return ResourceManager.GetString("StepGasBlend", resourceCulture);
            }
        }
        
        public static string StepTemperature {
            get {
                return ResourceManager.GetString("StepTemperature", resourceCulture);
            }
        }
        
        public static string StepwiseIsothermal {
            get {
                return ResourceManager.GetString("StepwiseIsothermal", resourceCulture);
            }
        }
        
        public static string StopTempControlW2410 {
            get {
                return ResourceManager.GetString("StopTempControlW2410", resourceCulture);
            }
        }
        
        public static string StringFileNotFound {
            get {
                return ResourceManager.GetString("StringFileNotFound", resourceCulture);
            }
        }
        
        public static string SuccessVerifyCalibrationI2017 {
            get {
                return ResourceManager.GetString("SuccessVerifyCalibrationI2017", resourceCulture);
            }
        }
        
        public static string SuccessWeightCalI2018 {
            get {
                return ResourceManager.GetString("SuccessWeightCalI2018", resourceCulture);
            }
        }
        
        public static string Supply12VOutOfRange {
            get {
                return ResourceManager.GetString("Supply12VOutOfRange", resourceCulture);
            }
        }
        
        public static string Supply24VOutOfRange {
            get {
                return ResourceManager.GetString("Supply24VOutOfRange", resourceCulture);
            }
        }
        
        public static string Supply3p3VOutOfRange {
            get {
                return ResourceManager.GetString("Supply3p3VOutOfRange", resourceCulture);
            }
        }
        
        public static string SupplyCurrentE4055 {
            get {
                return ResourceManager.GetString("SupplyCurrentE4055", resourceCulture);
            }
        }
        
        public static string SupplyVccOutOfRange {
            get {
                return ResourceManager.GetString("SupplyVccOutOfRange", resourceCulture);
            }
        }
        
        public static string SupplyVoltage56VE4054 {
            get {
                return ResourceManager.GetString("SupplyVoltage56VE4054", resourceCulture);
            }
        }
        
        public static string SVGDerivAvgWeight {
            get {
                return ResourceManager.GetString("SVGDerivAvgWeight", resourceCulture);
            }
        }
        
        public static string Switched24FETShortedE1105 {
            get {
                return ResourceManager.GetString("Switched24FETShortedE1105", resourceCulture);
            }
        }
        
        public static string Switched24HighInputVoltageE1106 {
            get {
                return ResourceManager.GetString("Switched24HighInputVoltageE1106", resourceCulture);
            }
        }
        
        public static string Switched24LowInputVoltageE1107 {
            get {
                return ResourceManager.GetString("Switched24LowInputVoltageE1107", resourceCulture);
            }
        }
        
        public static string Switched24OutputVoltageLowE1108 {
            get {
                return ResourceManager.GetString("Switched24OutputVoltageLowE1108", resourceCulture);
            }
        }
        
        public static string Switched24OverCurrentShutdownE1109 {
            get {
                return ResourceManager.GetString("Switched24OverCurrentShutdownE1109", resourceCulture);
            }
        }
        
        public static string SystemRestartFailed {
            get {
                return ResourceManager.GetString("SystemRestartFailed", resourceCulture);
            }
        }
        
        public static string SystemShutdownFailed {
            get {
                return ResourceManager.GetString("SystemShutdownFailed", resourceCulture);
            }
        }
        
        public static string SystemTaskExited {
            get {
                return ResourceManager.GetString("SystemTaskExited", resourceCulture);
            }
        }
        
        public static string T0ADC {
            get {
                return ResourceManager.GetString("T0ADC", resourceCulture);
            }
        }
        
        public static string T0C {
            get {
                return ResourceManager.GetString("T0C", resourceCulture);
            }
        }
        
        public static string T0CFilt {
            get {
                return ResourceManager.GetString("T0CFilt", resourceCulture);
            }
        }
        
        public static string T0CRate {
            get {
                return ResourceManager.GetString("T0CRate", resourceCulture);
            }
        }
        
        public static string T0HeatCapacity {
            get {
                return ResourceManager.GetString("T0HeatCapacity", resourceCulture);
            }
        }
        
        public static string T0HeatCapacityNonReversing {
            get {
                return ResourceManager.GetString("T0HeatCapacityNonReversing", resourceCulture);
            }
        }
        
        public static string T0HeatCapacityReversingUnc {
            get {
                return ResourceManager.GetString("T0HeatCapacityReversingUnc", resourceCulture);
            }
        }
        
        public static string T0HeatFlowNonReversing {
            get {
                return ResourceManager.GetString("T0HeatFlowNonReversing", resourceCulture);
            }
        }
        
        public static string T0HeatFlowNotAvailable {
            get {
                return ResourceManager.GetString("T0HeatFlowNotAvailable", resourceCulture);
            }
        }
        
        public static string T0MV {
            get {
                return ResourceManager.GetString("T0MV", resourceCulture);
            }
        }
        
        public static string T0ReferenceHeatCapacity {
            get {
                return ResourceManager.GetString("T0ReferenceHeatCapacity", resourceCulture);
            }
        }
        
        public static string T0ReversingHeatCapacity {
            get {
                return ResourceManager.GetString("T0ReversingHeatCapacity", resourceCulture);
            }
        }
        
        public static string T0ReversingHeatFlow {
            get {
                return ResourceManager.GetString("T0ReversingHeatFlow", resourceCulture);
            }
        }
        
        public static string T0ReversingSampleHeatFlow {
            get {
                return ResourceManager.GetString("T0ReversingSampleHeatFlow", resourceCulture);
            }
        }
        
        public static string T0SampleHeatCapacity {
            get {
                return ResourceManager.GetString("T0SampleHeatCapacity", resourceCulture);
            }
        }
        
        public static string T0TotalHeatFlow {
            get {
                return ResourceManager.GetString("T0TotalHeatFlow", resourceCulture);
            }
        }
        
        public static string T0UncorrectedC {
            get {
                return ResourceManager.GetString("T0UncorrectedC", resourceCulture);
            }
        }
        
        public static string T0uV {
            get {
                return ResourceManager.GetString("T0uV", resourceCulture);
            }
        }
        
        public static string T5TemperatureC {
            get {
                return ResourceManager.GetString("T5TemperatureC", resourceCulture);
            }
        }
        
        public static string T5TemperatureRate {
            get {
                return ResourceManager.GetString("T5TemperatureRate", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_078_WHILE_ACTIVE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_078_WHILE_ACTIVE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_080_ISR_BUF_OVERFLOW {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_080_ISR_BUF_OVERFLOW", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_100_FURN_DEST {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_100_FURN_DEST", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_101_PLAT_DEST {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_101_PLAT_DEST", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1016_BALANCE_CONTROL_TEMP_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1016_BALANCE_CONTROL_TEMP_ERROR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1019_H2O_LEVEL_LOW_AT_START {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1019_H2O_LEVEL_LOW_AT_START", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_102_FURN_POSN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_102_FURN_POSN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1020_CANNOT_CONTROL_HUMIDITY_RUN_CONTINUING {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1020_CANNOT_CONTROL_HUMIDITY_RUN_CONTINUING", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1021_TEMP_ADVERSE_TO_SENSORS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1021_TEMP_ADVERSE_TO_SENSORS", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1022_TEMP_HUM_COMBINATION_MOISTURE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1022_TEMP_HUM_COMBINATION_MOISTURE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1023_TEMP_MAY_RESULT_IN_MOISTURE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1023_TEMP_MAY_RESULT_IN_MOISTURE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_103_PLAT_POSN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_103_PLAT_POSN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1030_DIAG_TEST_GCA_EMPTY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1030_DIAG_TEST_GCA_EMPTY", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1031_MCA_TS_OPEN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1031_MCA_TS_OPEN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1032_MCA_TS_OPEN_IDLE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1032_MCA_TS_OPEN_IDLE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1033_MCA_TEMPERATURE_SWITCH_OPEN_CANNOT_START {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1033_MCA_TEMPERATURE_SWITCH_OPEN_CANNOT_START", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1034_MCA_DISCONNECTED_DURING_RUN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1034_MCA_DISCONNECTED_DURING_RUN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1035_MCAII_NOT_DETECTED_AT_START_OF_RUN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1035_MCAII_NOT_DETECTED_AT_START_OF_RUN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_104_FURN_POSN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_104_FURN_POSN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_1045_RHDSC_THERMOCOUPLE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_1045_RHDSC_THERMOCOUPLE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_105_TARE_IN_PROG {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_105_TARE_IN_PROG", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_106_SMPL_LOAD {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_106_SMPL_LOAD", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_107_SMPL_UNLOAD {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_107_SMPL_UNLOAD", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_109_FURN_OPEN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_109_FURN_OPEN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_111_ANLG_BD_NOT_OP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_111_ANLG_BD_NOT_OP", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_112_DRIVE_FURN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_112_DRIVE_FURN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_113_MTH_RUN_CANNOT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_113_MTH_RUN_CANNOT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_114_AIR_FURN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_114_AIR_FURN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_115_CAL_IN_PROGRESS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_115_CAL_IN_PROGRESS", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_118_WT_OOR_CANNOT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_118_WT_OOR_CANNOT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_119_MTH_HEAT_EXCHANGER {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_119_MTH_HEAT_EXCHANGER", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_120_TMA_PRB {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_120_TMA_PRB", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_121_TMA_PRB {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_121_TMA_PRB", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_122_TMA_PRB {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_122_TMA_PRB", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_123_TMA_PRB {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_123_TMA_PRB", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_124_TMA_PRB {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_124_TMA_PRB", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_126_TMA_PRB {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_126_TMA_PRB", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_127_TMA_PRB {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_127_TMA_PRB", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_128_TMA_PRB {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_128_TMA_PRB", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_129_TMA_RNG {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_129_TMA_RNG", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_130_TMA_RUN0 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_130_TMA_RUN0", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_131_TMA_RUN1 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_131_TMA_RUN1", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_132_TMA_RUN2 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_132_TMA_RUN2", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_133_TMA_RUN3 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_133_TMA_RUN3", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_134_TMA_RUN4 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_134_TMA_RUN4", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_137_TMA_RUN7 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_137_TMA_RUN7", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_139_TMA_DRV {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_139_TMA_DRV", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_140_TMA_RNG {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_140_TMA_RNG", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_141_TMA_MTH_RN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_141_TMA_MTH_RN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_142_TMA_AIR2 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_142_TMA_AIR2", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_143_TMA_MVNT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_143_TMA_MVNT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_151_TMA_CAL1 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_151_TMA_CAL1", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_152_LNCA_NOT_VALID {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_152_LNCA_NOT_VALID", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_152_TMA_CAL2 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_152_TMA_CAL2", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_153_TMA_CAL3 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_153_TMA_CAL3", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_154_COULD_NOT_SAVE_CELL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_154_COULD_NOT_SAVE_CELL", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_173_FREQ_EMPTY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_173_FREQ_EMPTY", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_183_ACTIVE_FREQ {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_183_ACTIVE_FREQ", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_184_PTS_PER_REDUCED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_184_PTS_PER_REDUCED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_191_HI_RES_NOT_VALID {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_191_HI_RES_NOT_VALID", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_192_AS_PLAT_DEST {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_192_AS_PLAT_DEST", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_193_WRONG_TRAY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_193_WRONG_TRAY", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_195_UNSUPP_FURNACE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_195_UNSUPP_FURNACE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_213_LNCS_TEXT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_213_LNCS_TEXT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_220_TARING_CANNOT_MOVE_FURN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_220_TARING_CANNOT_MOVE_FURN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_223_RUNNING_CANNOT_TARE_OPEN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_223_RUNNING_CANNOT_TARE_OPEN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_224_SAMP_WT_OOR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_224_SAMP_WT_OOR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_225_REF_WT_OOR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_225_REF_WT_OOR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_226_WT_OOR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_226_WT_OOR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_227_CANNOT_TARE_OPEN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_227_CANNOT_TARE_OPEN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_228_CANNOT_TARE_UNSTABLE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_228_CANNOT_TARE_UNSTABLE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_229_CANNOT_TARE_IN_CAL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_229_CANNOT_TARE_IN_CAL", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_230_TARE_IN_PROGRESS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_230_TARE_IN_PROGRESS", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_232_CLAMP_COMPLY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_232_CLAMP_COMPLY", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_233_NITROGEN_OVER_400 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_233_NITROGEN_OVER_400", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_234_CLAMP_SIZE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_234_CLAMP_SIZE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_235_COMPLY_REQUIRED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_235_COMPLY_REQUIRED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_250_ANALOG_BD_FAILED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_250_ANALOG_BD_FAILED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_251_DRIVE_BD_FAILED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_251_DRIVE_BD_FAILED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_252_DRIVE_BD_NOT_RESP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_252_DRIVE_BD_NOT_RESP", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_253_STILL_WARMING_UP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_253_STILL_WARMING_UP", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_254_AIR_PRESS_LOW_CANNOT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_254_AIR_PRESS_LOW_CANNOT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_255_POS_NOT_CAL_CANNOT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_255_POS_NOT_CAL_CANNOT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_256_CLAMP_NOT_SUP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_256_CLAMP_NOT_SUP", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_257_CLAMP_NOT_CAL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_257_CLAMP_NOT_CAL", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_258_AMPL_EMPTY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_258_AMPL_EMPTY", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_259_ACTIVE_AMPL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_259_ACTIVE_AMPL", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_260_CAL_IN_PROGRESS_CANNOT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_260_CAL_IN_PROGRESS_CANNOT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_261_RUNNING_CANNOT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_261_RUNNING_CANNOT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_262_INST_NOT_CAL_CANNOT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_262_INST_NOT_CAL_CANNOT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_263_MTH_SWEEP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_263_MTH_SWEEP", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
