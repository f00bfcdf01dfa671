namespace CalroVex.ThermalResources.Properties {
    public partial class thermalString {
        
        public static string PumpIsOff {
            get {
                return ResourceManager.GetString("PumpIsOff", resourceCulture);
            }
        }
        
        public static string PumpIsOn {
            get {
                return ResourceManager.GetString("PumpIsOn", resourceCulture);
            }
        }
        
        public static string PumpMtrAmps {
            get {
                return ResourceManager.GetString("PumpMtrAmps", resourceCulture);
            }
        }
        
        public static string PumpMtrVlts {
            get {
                return ResourceManager.GetString("PumpMtrVlts", resourceCulture);
            }
        }
        
        public static string PumpRateRequest {
            get {
                return ResourceManager.GetString("PumpRateRequest", resourceCulture);
            }
        }
        
        public static string Punch {
            get {
                return ResourceManager.GetString("Punch", resourceCulture);
            }
        }
        
        public static string PunchForcelbs {
            get {
                return ResourceManager.GetString("PunchForcelbs", resourceCulture);
            }
        }
        
        public static string PunchForceVoltagemV {
            get {
                return ResourceManager.GetString("PunchForceVoltagemV", resourceCulture);
            }
        }
        
        public static string PunchForceVoltageV {
            get {
                return ResourceManager.GetString("PunchForceVoltageV", resourceCulture);
            }
        }
        
        public static string PunchLoad {
            get {
                return ResourceManager.GetString("PunchLoad", resourceCulture);
            }
        }
        
        public static string PurgeSolenoidFaultE1322 {
            get {
                return ResourceManager.GetString("PurgeSolenoidFaultE1322", resourceCulture);
            }
        }
        
        public static string PwAtmelAdcOverrun {
            get {
                return ResourceManager.GetString("PwAtmelAdcOverrun", resourceCulture);
            }
        }
        
        public static string PwAtmelAdcTimeout {
            get {
                return ResourceManager.GetString("PwAtmelAdcTimeout", resourceCulture);
            }
        }
        
        public static string PwHBridgeOutOfSync {
            get {
                return ResourceManager.GetString("PwHBridgeOutOfSync", resourceCulture);
            }
        }
        
        public static string PwInvalidParameter {
            get {
                return ResourceManager.GetString("PwInvalidParameter", resourceCulture);
            }
        }
        
        public static string PWMBalanceStripHeater {
            get {
                return ResourceManager.GetString("PWMBalanceStripHeater", resourceCulture);
            }
        }
        
        public static string PWMChamberPeltier {
            get {
                return ResourceManager.GetString("PWMChamberPeltier", resourceCulture);
            }
        }
        
        public static string PWMChamberStripHeater {
            get {
                return ResourceManager.GetString("PWMChamberStripHeater", resourceCulture);
            }
        }
        
        public static string PWMEnclosureStripHeater {
            get {
                return ResourceManager.GetString("PWMEnclosureStripHeater", resourceCulture);
            }
        }
        
        public static string PWMSaturatorPeltier {
            get {
                return ResourceManager.GetString("PWMSaturatorPeltier", resourceCulture);
            }
        }
        
        public static string PWMSaturatorStripHeater {
            get {
                return ResourceManager.GetString("PWMSaturatorStripHeater", resourceCulture);
            }
        }
        
        public static string PwUnknownCanMsg {
            get {
                return ResourceManager.GetString("PwUnknownCanMsg", resourceCulture);
            }
        }
        
        public static string PwVccOutOfRange {
            get {
                return ResourceManager.GetString("PwVccOutOfRange", resourceCulture);
            }
        }
        
        public static string PwVNeg5OutOfRange {
            get {
                return ResourceManager.GetString("PwVNeg5OutOfRange", resourceCulture);
            }
        }
        
        public static string Q20 {
            get {
                return ResourceManager.GetString("Q20", resourceCulture);
            }
        }
        
        public static string Q200 {
            get {
                return ResourceManager.GetString("Q200", resourceCulture);
            }
        }
        
        public static string Q2000 {
            get {
                return ResourceManager.GetString("Q2000", resourceCulture);
            }
        }
        
        public static string Q20P {
            get {
                return ResourceManager.GetString("Q20P", resourceCulture);
            }
        }
        
        public static string Quartz12mm {
            get {
                return ResourceManager.GetString("Quartz12mm", resourceCulture);
            }
        }
        
        public static string QuasiIsothermal {
            get {
                return ResourceManager.GetString("QuasiIsothermal", resourceCulture);
            }
        }
        
        public static string QuenchCooler {
            get {
                return ResourceManager.GetString("QuenchCooler", resourceCulture);
            }
        }
        
        public static string Ramp {
            get {
                return ResourceManager.GetString("Ramp", resourceCulture);
            }
        }
        
        public static string RampGasBlend {
            get {
                return ResourceManager.GetString("RampGasBlend", resourceCulture);
            }
        }
        
        public static string RampIterm {
            get {
                return ResourceManager.GetString("RampIterm", resourceCulture);
            }
        }
        
        public static string RamplePanLoadedCannotLoadAnotherE1334 {
            get {
                return ResourceManager.GetString("RamplePanLoadedCannotLoadAnotherE1334", resourceCulture);
            }
        }
        
        public static string RampRateDegCperMin {
            get {
                return ResourceManager.GetString("RampRateDegCperMin", resourceCulture);
            }
        }
        
        public static string RawModulatedTemperature {
            get {
                return ResourceManager.GetString("RawModulatedTemperature", resourceCulture);
            }
        }
        
        public static string RawWeightCounts {
            get {
                return ResourceManager.GetString("RawWeightCounts", resourceCulture);
            }
        }
        
        public static string RCS40Cooler {
            get {
                return ResourceManager.GetString("RCS40Cooler", resourceCulture);
            }
        }
        
        public static string RCS90Cooler {
            get {
                return ResourceManager.GetString("RCS90Cooler", resourceCulture);
            }
        }
        
        public static string RCSCooler {
            get {
                return ResourceManager.GetString("RCSCooler", resourceCulture);
            }
        }
        
        public static string ReadADC1403ErrorE1335 {
            get {
                return ResourceManager.GetString("ReadADC1403ErrorE1335", resourceCulture);
            }
        }
        
        public static string RecommendedGotoTempWindow {
            get {
                return ResourceManager.GetString("RecommendedGotoTempWindow", resourceCulture);
            }
        }
        
        public static string ReferenceADC {
            get {
                return ResourceManager.GetString("ReferenceADC", resourceCulture);
            }
        }
        
        public static string ReferenceApparentHeatCapacity {
            get {
                return ResourceManager.GetString("ReferenceApparentHeatCapacity", resourceCulture);
            }
        }
        
        public static string ReferenceC {
            get {
                return ResourceManager.GetString("ReferenceC", resourceCulture);
            }
        }
        
        public static string ReferenceCUnfiltered {
            get {
                return ResourceManager.GetString("ReferenceCUnfiltered", resourceCulture);
            }
        }
        
        public static string ReferenceFilteredTemperatureC {
            get {
                return ResourceManager.GetString("ReferenceFilteredTemperatureC", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlow {
            get {
                return ResourceManager.GetString("ReferenceHeatFlow", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowAmplitude {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowAmplitude", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowAmplitudeFilt {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowAverage {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowAverage", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowCosine {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowCosine", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowCosineAmplitude {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowCosineAmplitude", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowCosineAmplitudeFilt {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowCosineAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowFilt {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowFilt", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowPhase {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowPhase", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowPhaseFilt {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowPhaseFilt", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowPhaseShift {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowPhaseShift", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowRate {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowRate", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowSine {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowSine", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowSineAmplitude {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowSineAmplitude", resourceCulture);
            }
        }
        
        public static string ReferenceHeatFlowSineAmplitudeFilt {
            get {
                return ResourceManager.GetString("ReferenceHeatFlowSineAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string ReferenceIntensity {
            get {
                return ResourceManager.GetString("ReferenceIntensity", resourceCulture);
            }
        }
        
        public static string ReferenceJctTemperatureuV {
            get {
                return ResourceManager.GetString("ReferenceJctTemperatureuV", resourceCulture);
            }
        }
        
        public static string ReferenceJunctionTemperatureADC {
            get {
                return ResourceManager.GetString("ReferenceJunctionTemperatureADC", resourceCulture);
            }
        }
        
        public static string ReferenceJunctionTemperatureADCmV {
            get {
                return ResourceManager.GetString("ReferenceJunctionTemperatureADCmV", resourceCulture);
            }
        }
        
        public static string ReferenceJunctionTemperatureC {
            get {
                return ResourceManager.GetString("ReferenceJunctionTemperatureC", resourceCulture);
            }
        }
        
        public static string ReferenceJunctionTemperatureFilteredC {
            get {
                return ResourceManager.GetString("ReferenceJunctionTemperatureFilteredC", resourceCulture);
            }
        }
        
        public static string ReferenceMV {
            get {
                return ResourceManager.GetString("ReferenceMV", resourceCulture);
            }
        }
        
        public static string ReferencePanLoadFailedE525 {
            get {
                return ResourceManager.GetString("ReferencePanLoadFailedE525", resourceCulture);
            }
        }
        
        public static string ReferencePanResistance {
            get {
                return ResourceManager.GetString("ReferencePanResistance", resourceCulture);
            }
        }
        
        public static string ReferencePanTC {
            get {
                return ResourceManager.GetString("ReferencePanTC", resourceCulture);
            }
        }
        
        public static string ReferencePanTCRate {
            get {
                return ResourceManager.GetString("ReferencePanTCRate", resourceCulture);
            }
        }
        
        public static string ReferencePanTemperature {
            get {
                return ResourceManager.GetString("ReferencePanTemperature", resourceCulture);
            }
        }
        
        public static string ReferencePanTemperatureAmplitude {
            get {
                return ResourceManager.GetString("ReferencePanTemperatureAmplitude", resourceCulture);
            }
        }
        
        public static string ReferencePanTemperatureAmplitudeFilt {
            get {
                return ResourceManager.GetString("ReferencePanTemperatureAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string ReferencePanTemperatureCosine {
            get {
                return ResourceManager.GetString("ReferencePanTemperatureCosine", resourceCulture);
            }
        }
        
        public static string ReferencePanTemperatureFilt {
            get {
                return ResourceManager.GetString("ReferencePanTemperatureFilt", resourceCulture);
            }
        }
        
        public static string ReferencePanTemperaturePhase {
            get {
                return ResourceManager.GetString("ReferencePanTemperaturePhase", resourceCulture);
            }
        }
        
        public static string ReferencePanTemperatureSine {
            get {
                return ResourceManager.GetString("ReferencePanTemperatureSine", resourceCulture);
            }
        }
        
        public static string ReferenceTC {
            get {
                return ResourceManager.GetString("ReferenceTC", resourceCulture);
            }
        }
        
        public static string ReferenceTCRate {
            get {
                return ResourceManager.GetString("ReferenceTCRate", resourceCulture);
            }
        }
        
        public static string ReferenceTemperature {
            get {
                return ResourceManager.GetString("ReferenceTemperature", resourceCulture);
            }
        }
        
        public static string ReferenceTemperatureADC {
            get {
                return ResourceManager.GetString("ReferenceTemperatureADC", resourceCulture);
            }
        }
        
        public static string ReferenceTemperatureAmpmV {
            get {
                return ResourceManager.GetString("ReferenceTemperatureAmpmV", resourceCulture);
            }
        }
        
        public static string ReferenceTemperatureC {
            get {
                return ResourceManager.GetString("ReferenceTemperatureC", resourceCulture);
            }
        }
        
        public static string ReferenceTemperatureCosine {
            get {
                return ResourceManager.GetString("ReferenceTemperatureCosine", resourceCulture);
            }
        }
        
        public static string ReferenceTemperatureCosineAmplitude {
            get {
                return ResourceManager.GetString("ReferenceTemperatureCosineAmplitude", resourceCulture);
            }
        }
        
        public static string ReferenceTemperatureCosineAmplitudeFilt {
            get {
                return ResourceManager.GetString("ReferenceTemperatureCosineAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string ReferenceTemperaturemV {
            get {
                return ResourceManager.GetString("ReferenceTemperaturemV", resourceCulture);
            }
        }
        
        public static string ReferenceTemperatureSine {
            get {
                return ResourceManager.GetString("ReferenceTemperatureSine", resourceCulture);
            }
        }
        
        public static string ReferenceTemperatureSineAmplitude {
            get {
                return ResourceManager.GetString("ReferenceTemperatureSineAmplitude", resourceCulture);
            }
        }
        
        public static string ReferenceTemperatureSineAmplitudeFilt {
            get {
                return ResourceManager.GetString("ReferenceTemperatureSineAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string ReferenceTemperatureUncorrectedC {
            get {
                return ResourceManager.GetString("ReferenceTemperatureUncorrectedC", resourceCulture);
            }
        }
        
        public static string ReferenceTemperatureuV {
            get {
                return ResourceManager.GetString("ReferenceTemperatureuV", resourceCulture);
            }
        }
        
        public static string ReferenceVoltage {
            get {
                return ResourceManager.GetString("ReferenceVoltage", resourceCulture);
            }
        }
        
        public static string ReferenceWeight {
            get {
                return ResourceManager.GetString("ReferenceWeight", resourceCulture);
            }
        }
        
        public static string ReferenceWeightUntared {
            get {
                return ResourceManager.GetString("ReferenceWeightUntared", resourceCulture);
            }
        }
        
        public static string ReferToInstrumentLogForAdditionalMessages {
            get {
                return ResourceManager.GetString("ReferToInstrumentLogForAdditionalMessages", resourceCulture);
            }
        }
        
        public static string RemainingTime {
            get {
                return ResourceManager.GetString("RemainingTime", resourceCulture);
            }
        }
        
        public static string Repeat {
            get {
                return ResourceManager.GetString("Repeat", resourceCulture);
            }
        }
        
        public static string RepeatUntil {
            get {
                return ResourceManager.GetString("RepeatUntil", resourceCulture);
            }
        }
        
        public static string RequiresT4orT4PCannotStart {
            get {
                return ResourceManager.GetString("RequiresT4orT4PCannotStart", resourceCulture);
            }
        }
        
        public static string ResetComplete {
            get {
                return ResourceManager.GetString("ResetComplete", resourceCulture);
            }
        }
        
        public static string ResetE402 {
            get {
                return ResourceManager.GetString("ResetE402", resourceCulture);
            }
        }
        
        public static string ResetParameters {
            get {
                return ResourceManager.GetString("ResetParameters", resourceCulture);
            }
        }
        
        public static string ResetParamsCompleteReboot {
            get {
                return ResourceManager.GetString("ResetParamsCompleteReboot", resourceCulture);
            }
        }
        
        public static string Resetting {
            get {
                return ResourceManager.GetString("Resetting", resourceCulture);
            }
        }
        
        public static string ResidualPackets {
            get {
                return ResourceManager.GetString("ResidualPackets", resourceCulture);
            }
        }
        
        public static string RetryLoad {
            get {
                return ResourceManager.GetString("RetryLoad", resourceCulture);
            }
        }
        
        public static string ReversingHeatFlow {
            get {
                return ResourceManager.GetString("ReversingHeatFlow", resourceCulture);
            }
        }
        
        public static string ReversingHeatFlowRamping {
            get {
                return ResourceManager.GetString("ReversingHeatFlowRamping", resourceCulture);
            }
        }
        
        public static string RevHeatCapacity {
            get {
                return ResourceManager.GetString("RevHeatCapacity", resourceCulture);
            }
        }
        
        public static string RotateHomeSensorErrorE503 {
            get {
                return ResourceManager.GetString("RotateHomeSensorErrorE503", resourceCulture);
            }
        }
        
        public static string RunDataStorageFull {
            get {
                return ResourceManager.GetString("RunDataStorageFull", resourceCulture);
            }
        }
        
        public static string RunIndexAlreadyExists {
            get {
                return ResourceManager.GetString("RunIndexAlreadyExists", resourceCulture);
            }
        }
        
        public static string Running {
            get {
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }
        
        public static string RunNotReady {
            get {
                return ResourceManager.GetString("RunNotReady", resourceCulture);
            }
        }
        
        public static string RuntimeInfoTime {
            get {
                return ResourceManager.GetString("RuntimeInfoTime", resourceCulture);
            }
        }
        
        public static string RuntimeListTime {
            get {
                return ResourceManager.GetString("RuntimeListTime", resourceCulture);
            }
        }
        
        public static string RuntimeSampleTime {
            get {
                return ResourceManager.GetString("RuntimeSampleTime", resourceCulture);
            }
        }
        
        public static string SAHumidity {
            get {
                return ResourceManager.GetString("SAHumidity", resourceCulture);
            }
        }
        
        public static string Sam7FailedToFork {
            get {
                return ResourceManager.GetString("Sam7FailedToFork", resourceCulture);
            }
        }
        
        public static string SampleApparentHeatCapacity {
            get {
                return ResourceManager.GetString("SampleApparentHeatCapacity", resourceCulture);
            }
        }
        
        public static string SampleHeatFlow {
            get {
                return ResourceManager.GetString("SampleHeatFlow", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowAmplitude {
            get {
                return ResourceManager.GetString("SampleHeatFlowAmplitude", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowAmplitudeFilt {
            get {
                return ResourceManager.GetString("SampleHeatFlowAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowCosine {
            get {
                return ResourceManager.GetString("SampleHeatFlowCosine", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowCosineAmplitude {
            get {
                return ResourceManager.GetString("SampleHeatFlowCosineAmplitude", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowCosineAmplitudeFilt {
            get {
                return ResourceManager.GetString("SampleHeatFlowCosineAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowFilt {
            get {
                return ResourceManager.GetString("SampleHeatFlowFilt", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowPhase {
            get {
                return ResourceManager.GetString("SampleHeatFlowPhase", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowPhaseFilt {
            get {
                return ResourceManager.GetString("SampleHeatFlowPhaseFilt", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowPhaseShift {
            get {
                return ResourceManager.GetString("SampleHeatFlowPhaseShift", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowRate {
            get {
                return ResourceManager.GetString("SampleHeatFlowRate", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowSine {
            get {
                return ResourceManager.GetString("SampleHeatFlowSine", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowSineAmplitude {
            get {
                return ResourceManager.GetString("SampleHeatFlowSineAmplitude", resourceCulture);
            }
        }
        
        public static string SampleHeatFlowSineAmplitudeFilt {
            get {
                return ResourceManager.GetString("SampleHeatFlowSineAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string SampleIntensity {
            get {
                return ResourceManager.GetString("SampleIntensity", resourceCulture);
            }
        }
        
        public static string SamplePanLoadedCannotLoadAnotherE117 {
            get {
                return ResourceManager.GetString("SamplePanLoadedCannotLoadAnotherE117", resourceCulture);
            }
        }
        
        public static string SamplePanLoadErrorE190 {
            get {
                return ResourceManager.GetString("SamplePanLoadErrorE190", resourceCulture);
            }
        }
        
        public static string SamplePanResistance {
            get {
                return ResourceManager.GetString("SamplePanResistance", resourceCulture);
            }
        }
        
        public static string SamplePanTC {
            get {
                return ResourceManager.GetString("SamplePanTC", resourceCulture);
            }
        }
        
        public static string SamplePanTCRate {
            get {
                return ResourceManager.GetString("SamplePanTCRate", resourceCulture);
            }
        }
        
        public static string SamplePanTCUnc {
            get {
                return ResourceManager.GetString("SamplePanTCUnc", resourceCulture);
            }
        }
        
        public static string SamplePanTCUncalib {
            get {
                return ResourceManager.GetString("SamplePanTCUncalib", resourceCulture);
            }
        }
        
        public static string SamplePanTemperature {
            get {
                return ResourceManager.GetString("SamplePanTemperature", resourceCulture);
            }
        }
        
        public static string SamplePanTemperatureAmplitude {
            get {
                return ResourceManager.GetString("SamplePanTemperatureAmplitude", resourceCulture);
            }
        }
        
        public static string SamplePanTemperatureAmplitudeFilt {
            get {
                return ResourceManager.GetString("SamplePanTemperatureAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string SamplePanTemperatureCosine {
            get {
                return ResourceManager.GetString("SamplePanTemperatureCosine", resourceCulture);
            }
        }
        
        public static string SamplePanTemperatureFilt {
            get {
                return ResourceManager.GetString("SamplePanTemperatureFilt", resourceCulture);
            }
        }
        
        public static string SamplePanTemperaturePhase {
            get {
                return ResourceManager.GetString("SamplePanTemperaturePhase", resourceCulture);
            }
        }
        
        public static string SamplePanTemperatureSine {
            get {
                return ResourceManager.GetString("SamplePanTemperatureSine", resourceCulture);
            }
        }
        
        public static string SamplePanUnloadErrorE605 {
            get {
                return ResourceManager.GetString("SamplePanUnloadErrorE605", resourceCulture);
            }
        }
        
        public static string SamplePeltierTemperature {
            get {
                return ResourceManager.GetString("SamplePeltierTemperature", resourceCulture);
            }
        }
        
        public static string SamplePeltierTemperatureADC {
            get {
                return ResourceManager.GetString("SamplePeltierTemperatureADC", resourceCulture);
            }
        }
        
        public static string SamplePurge {
            get {
                return ResourceManager.GetString("SamplePurge", resourceCulture);
            }
        }
        
        public static string SamplePurgeCannotReachSpecifiedFlowRate {
            get {
                return ResourceManager.GetString("SamplePurgeCannotReachSpecifiedFlowRate", resourceCulture);
            }
        }
        
        public static string SamplePurgeFlow {
            get {
                return ResourceManager.GetString("SamplePurgeFlow", resourceCulture);
            }
        }
        
        public static string SamplePurgeFlowRateE2031 {
            get {
                return ResourceManager.GetString("SamplePurgeFlowRateE2031", resourceCulture);
            }
        }
        
        public static string SamplePurgeMassFlowOutOfService {
            get {
                return ResourceManager.GetString("SamplePurgeMassFlowOutOfService", resourceCulture);
            }
        }
        
        public static string SampleRate {
            get {
                return ResourceManager.GetString("SampleRate", resourceCulture);
            }
        }
        
        public static string SampleTC {
            get {
                return ResourceManager.GetString("SampleTC", resourceCulture);
            }
        }
        
        public static string SampleTCRate {
            get {
                return ResourceManager.GetString("SampleTCRate", resourceCulture);
            }
        }
        
        public static string SampleTCRateAverage {
            get {
                return ResourceManager.GetString("SampleTCRateAverage", resourceCulture);
            }
        }
        
        public static string SampleTCUnc {
            get {
                return ResourceManager.GetString("SampleTCUnc", resourceCulture);
            }
        }
        
        public static string SampleTCUncalib {
            get {
                return ResourceManager.GetString("SampleTCUncalib", resourceCulture);
            }
        }
        
        public static string SampleTempADC {
            get {
                return ResourceManager.GetString("SampleTempADC", resourceCulture);
            }
        }
        
        public static string SampleTemperature {
            get {
                return ResourceManager.GetString("SampleTemperature", resourceCulture);
            }
        }
        
        public static string SampleTemperatureADC {
            get {
                return ResourceManager.GetString("SampleTemperatureADC", resourceCulture);
            }
        }
        
        public static string SampleTemperatureCommanded {
            get {
                return ResourceManager.GetString("SampleTemperatureCommanded", resourceCulture);
            }
        }
        
        public static string SampleTemperatureCosine {
            get {
                return ResourceManager.GetString("SampleTemperatureCosine", resourceCulture);
            }
        }
        
        public static string SampleTemperatureCosineAmplitude {
            get {
                return ResourceManager.GetString("SampleTemperatureCosineAmplitude", resourceCulture);
            }
        }
        
        public static string SampleTemperatureCosineAmplitudeFilt {
            get {
                return ResourceManager.GetString("SampleTemperatureCosineAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string SampleTemperatureDegC {
            get {
                return ResourceManager.GetString("SampleTemperatureDegC", resourceCulture);
            }
        }
        
        public static string SampleTemperatureFiltered {
            get {
                return ResourceManager.GetString("SampleTemperatureFiltered", resourceCulture);
            }
        }
        
        public static string SampleTemperatureRawUncDegC {
            get {
                return ResourceManager.GetString("SampleTemperatureRawUncDegC", resourceCulture);
            }
        }
        
        public static string SampleTemperatureSetPoint {
            get {
                return ResourceManager.GetString("SampleTemperatureSetPoint", resourceCulture);
            }
        }
        
        public static string SampleTemperatureSine {
            get {
                return ResourceManager.GetString("SampleTemperatureSine", resourceCulture);
            }
        }
        
        public static string SampleTemperatureSineAmplitude {
            get {
                return ResourceManager.GetString("SampleTemperatureSineAmplitude", resourceCulture);
            }
        }
        
        public static string SampleTemperatureSineAmplitudeFilt {
            get {
                return ResourceManager.GetString("SampleTemperatureSineAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string SampleTemperatureUncDegC {
            get {
                return ResourceManager.GetString("SampleTemperatureUncDegC", resourceCulture);
            }
        }
        
        public static string SampleTempMV {
            get {
                return ResourceManager.GetString("SampleTempMV", resourceCulture);
            }
        }
        
        public static string SampleUnloadInProgressCannotStartTestE108 {
            get {
                return ResourceManager.GetString("SampleUnloadInProgressCannotStartTestE108", resourceCulture);
            }
        }
        
        public static string SampleWeight {
            get {
                return ResourceManager.GetString("SampleWeight", resourceCulture);
            }
        }
        
        public static string SampleWeightMg {
            get {
                return ResourceManager.GetString("SampleWeightMg", resourceCulture);
            }
        }
        
        public static string SampleWeightUntared {
            get {
                return ResourceManager.GetString("SampleWeightUntared", resourceCulture);
            }
        }
        
        public static string Sapphire {
            get {
                return ResourceManager.GetString("Sapphire", resourceCulture);
            }
        }
        
        public static string SaturatedGasFlowRate {
            get {
                return ResourceManager.GetString("SaturatedGasFlowRate", resourceCulture);
            }
        }
        
        public static string SaturatorDrying {
            get {
                return ResourceManager.GetString("SaturatorDrying", resourceCulture);
            }
        }
        
        public static string SaturatorPeltierCurrent {
            get {
                return ResourceManager.GetString("SaturatorPeltierCurrent", resourceCulture);
            }
        }
        
        public static string SaturatorPeltierCurrentE4052 {
            get {
                return ResourceManager.GetString("SaturatorPeltierCurrentE4052", resourceCulture);
            }
        }
        
        public static string SaturatorPeltierDValue {
            get {
                return ResourceManager.GetString("SaturatorPeltierDValue", resourceCulture);
            }
        }
        
        public static string SaturatorPeltierIValue {
            get {
                return ResourceManager.GetString("SaturatorPeltierIValue", resourceCulture);
            }
        }
        
        public static string SaturatorPeltierPValue {
            get {
                return ResourceManager.GetString("SaturatorPeltierPValue", resourceCulture);
            }
        }
        
        public static string SaturatorPeltierTemperatureA2D {
            get {
                return ResourceManager.GetString("SaturatorPeltierTemperatureA2D", resourceCulture);
            }
        }
        
        public static string SaturatorPeltierTemperatureReading {
            get {
                return ResourceManager.GetString("SaturatorPeltierTemperatureReading", resourceCulture);
            }
        }
        
        public static string SaturatorPeltierVoltage {
            get {
                return ResourceManager.GetString("SaturatorPeltierVoltage", resourceCulture);
            }
        }
        
        public static string SaturatorPeltierVoltageE4053 {
            get {
                return ResourceManager.GetString("SaturatorPeltierVoltageE4053", resourceCulture);
            }
        }
        
        public static string SaturatorTemperatureA2D {
            get {
                return ResourceManager.GetString("SaturatorTemperatureA2D", resourceCulture);
            }
        }
        
        public static string SaturatorTemperatureCommanded {
            get {
                return ResourceManager.GetString("SaturatorTemperatureCommanded", resourceCulture);
            }
        }
        
        public static string SaturatorTemperatureReading {
            get {
                return ResourceManager.GetString("SaturatorTemperatureReading", resourceCulture);
            }
        }
        
        public static string SaturatorTemperatureSetPoint {
            get {
                return ResourceManager.GetString("SaturatorTemperatureSetPoint", resourceCulture);
            }
        }
        
        public static string SDTBlending {
            get {
                return ResourceManager.GetString("SDTBlending", resourceCulture);
            }
        }
        
        public static string SDTStandard {
            get {
                return ResourceManager.GetString("SDTStandard", resourceCulture);
            }
        }
        
        public static string SealedAluminum {
            get {
                return ResourceManager.GetString("SealedAluminum", resourceCulture);
            }
        }
        
        public static string SecondPurgeGasFlow {
            get {
                return ResourceManager.GetString("SecondPurgeGasFlow", resourceCulture);
            }
        }
        
        public static string Seconds {
            get {
                return ResourceManager.GetString("Seconds", resourceCulture);
            }
        }
        
        public static string SecondsPerPoint {
            get {
                return ResourceManager.GetString("SecondsPerPoint", resourceCulture);
            }
        }
        
        public static string Segment {
            get {
                return ResourceManager.GetString("Segment", resourceCulture);
            }
        }
        
        public static string SegmentBuildFailedE2601 {
            get {
                return ResourceManager.GetString("SegmentBuildFailedE2601", resourceCulture);
            }
        }
        
        public static string SegmentFinalTempGreaterThanPanLimit {
            get {
                return ResourceManager.GetString("SegmentFinalTempGreaterThanPanLimit", resourceCulture);
            }
        }
        
        public static string SegmentFinalTempGreaterThanPanLimitW2036 {
            get {
                return ResourceManager.GetString("SegmentFinalTempGreaterThanPanLimitW2036", resourceCulture);
            }
        }
    }
}
