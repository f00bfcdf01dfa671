#pragma warning disable 1591

namespace CalroVex.RheologyWpfControls.Properties {
    public partial class RheologyWpfControls {
        
        public static string Ares_StepSineStrain_DelayCycles_4 {
            get {
                return ResourceManager.GetString("Ares_StepSineStrain_DelayCycles_4", resourceCulture);
            }
        }
        
        public static string Ares_StepSineStrain_MeasurementCycles_5 {
            get {
                return ResourceManager.GetString("Ares_StepSineStrain_MeasurementCycles_5", resourceCulture);
            }
        }
        
        public static string Ares_StepSineStrain_Measurementdelay_2 {
            get {
                return ResourceManager.GetString("Ares_StepSineStrain_Measurementdelay_2", resourceCulture);
            }
        }
        
        public static string Ares_StepSineStrain_Measurementtime_3 {
            get {
                return ResourceManager.GetString("Ares_StepSineStrain_Measurementtime_3", resourceCulture);
            }
        }
        
        public static string Ares_StepSineStrain_Timebased_6 {
            get {
                return ResourceManager.GetString("Ares_StepSineStrain_Timebased_6", resourceCulture);
            }
        }
        
        public static string Ares_StepStressRelaxation_Overrideavergingtime_1 {
            get {
                return ResourceManager.GetString("Ares_StepStressRelaxation_Overrideavergingtime_1", resourceCulture);
            }
        }
        
        public static string ArProcedureMotorMode_Auto {
            get {
                return ResourceManager.GetString("ArProcedureMotorMode_Auto", resourceCulture);
            }
        }
        
        public static string ArProcedureMotorMode_Medium {
            get {
                return ResourceManager.GetString("ArProcedureMotorMode_Medium", resourceCulture);
            }
        }
        
        public static string ArProcedureMotorMode_Soft {
            get {
                return ResourceManager.GetString("ArProcedureMotorMode_Soft", resourceCulture);
            }
        }
        
        public static string ArProcedureMotorMode_Stiff {
            get {
                return ResourceManager.GetString("ArProcedureMotorMode_Stiff", resourceCulture);
            }
        }
        
        public static string AutoRangeMode {
            get {
                return ResourceManager.GetString("AutoRangeMode", resourceCulture);
            }
        }
        
        public static string AxialForceLessThanOrEqualTo {
            get {
                return ResourceManager.GetString("AxialForceLessThanOrEqualTo", resourceCulture);
            }
        }
        
        public static string AxialStressLessThanOrEqualTo {
            get {
                return ResourceManager.GetString("AxialStressLessThanOrEqualTo", resourceCulture);
            }
        }
        
        public static string BaselineStepMode {
            get {
                return ResourceManager.GetString("BaselineStepMode", resourceCulture);
            }
        }
        
        public static string BaselineStepMode_EachChirp {
            get {
                return ResourceManager.GetString("BaselineStepMode_EachChirp", resourceCulture);
            }
        }
        
        public static string BaselineStepMode_Single {
            get {
                return ResourceManager.GetString("BaselineStepMode_Single", resourceCulture);
            }
        }
        
        public static string Button_DMAGeometryConstants_Calibrate_1 {
            get {
                return ResourceManager.GetString("Button_DMAGeometryConstants_Calibrate_1", resourceCulture);
            }
        }
        
        public static string CalculateFreqSweep {
            get {
                return ResourceManager.GetString("CalculateFreqSweep", resourceCulture);
            }
        }
        
        public static string CalculationMode {
            get {
                return ResourceManager.GetString("CalculationMode", resourceCulture);
            }
        }
        
        public static string CleanSample {
            get {
                return ResourceManager.GetString("CleanSample", resourceCulture);
            }
        }
        
        public static string Compliance {
            get {
                return ResourceManager.GetString("Compliance", resourceCulture);
            }
        }
        
        public static string ConcentricCylindersDimensions_Bobdiameter_1 {
            get {
                return ResourceManager.GetString("ConcentricCylindersDimensions_Bobdiameter_1", resourceCulture);
            }
        }
        
        public static string ConcentricCylindersDimensions_Boblength_3 {
            get {
                return ResourceManager.GetString("ConcentricCylindersDimensions_Boblength_3", resourceCulture);
            }
        }
        
        public static string ConcentricCylindersDimensions_Cupdiameter_4 {
            get {
                return ResourceManager.GetString("ConcentricCylindersDimensions_Cupdiameter_4", resourceCulture);
            }
        }
        
        public static string ConcentricCylindersDimensions_Loadinggap_6 {
            get {
                return ResourceManager.GetString("ConcentricCylindersDimensions_Loadinggap_6", resourceCulture);
            }
        }
        
        public static string ConcentricCylindersDimensions_Operatinggap_5 {
            get {
                return ResourceManager.GetString("ConcentricCylindersDimensions_Operatinggap_5", resourceCulture);
            }
        }
        
        public static string ConcentricCylindersDimensions_Unit_2 {
            get {
                return ResourceManager.GetString("ConcentricCylindersDimensions_Unit_2", resourceCulture);
            }
        }
        
        public static string Conditioning_Conditioningtime {
            get {
                return ResourceManager.GetString("Conditioning_Conditioningtime", resourceCulture);
            }
        }
        
        public static string ConditioningAutoTrim_EnableMotorLock {
            get {
                return ResourceManager.GetString("ConditioningAutoTrim_EnableMotorLock", resourceCulture);
            }
        }
        
        public static string ConditioningAutoTrim_GapControl {
            get {
                return ResourceManager.GetString("ConditioningAutoTrim_GapControl", resourceCulture);
            }
        }
        
        public static string ConditioningAutoTrim_MoveUpAfterProcedure {
            get {
                return ResourceManager.GetString("ConditioningAutoTrim_MoveUpAfterProcedure", resourceCulture);
            }
        }
        
        public static string ConditioningAutoTrim_TestingGapModeLabel {
            get {
                return ResourceManager.GetString("ConditioningAutoTrim_TestingGapModeLabel", resourceCulture);
            }
        }
        
        public static string ConditioningAutoTrim_TrimmingGapModeLabel {
            get {
                return ResourceManager.GetString("ConditioningAutoTrim_TrimmingGapModeLabel", resourceCulture);
            }
        }
        
        public static string ConditioningAutoTrim_WaitForRelaxation1 {
            get {
                return ResourceManager.GetString("ConditioningAutoTrim_WaitForRelaxation1", resourceCulture);
            }
        }
        
        public static string ConditioningAutoTrim_WaitForRelaxation2 {
            get {
                return ResourceManager.GetString("ConditioningAutoTrim_WaitForRelaxation2", resourceCulture);
            }
        }
        
        public static string ConditioningAutoTrim_WaitTime {
            get {
                return ResourceManager.GetString("ConditioningAutoTrim_WaitTime", resourceCulture);
            }
        }
        
        public static string ConePlateDimensions_Coneangle_2 {
            get {
                return ResourceManager.GetString("ConePlateDimensions_Coneangle_2", resourceCulture);
            }
        }
        
        public static string ConePlateDimensions_Diameter_1 {
            get {
                return ResourceManager.GetString("ConePlateDimensions_Diameter_1", resourceCulture);
            }
        }
        
        public static string ConePlateDimensions_Disposable_5 {
            get {
                return ResourceManager.GetString("ConePlateDimensions_Disposable_5", resourceCulture);
            }
        }
        
        public static string ConePlateDimensions_SolventTrap {
            get {
                return ResourceManager.GetString("ConePlateDimensions_SolventTrap", resourceCulture);
            }
        }
        
        public static string ConePlateDimensions_Trimgapoffset_4 {
            get {
                return ResourceManager.GetString("ConePlateDimensions_Trimgapoffset_4", resourceCulture);
            }
        }
        
        public static string ConePlateDimensions_Truncationgap_3 {
            get {
                return ResourceManager.GetString("ConePlateDimensions_Truncationgap_3", resourceCulture);
            }
        }
        
        public static string ControlAngularFrequency {
            get {
                return ResourceManager.GetString("ControlAngularFrequency", resourceCulture);
            }
        }
        
        public static string ControlFrequency {
            get {
                return ResourceManager.GetString("ControlFrequency", resourceCulture);
            }
        }
        
        public static string ControlledTestParameter {
            get {
                return ResourceManager.GetString("ControlledTestParameter", resourceCulture);
            }
        }
        
        public static string CreepDuration {
            get {
                return ResourceManager.GetString("CreepDuration", resourceCulture);
            }
        }
        
        public static string D {
            get {
                return ResourceManager.GetString("D", resourceCulture);
            }
        }
        
        public static string DataCollectionCycles {
            get {
                return ResourceManager.GetString("DataCollectionCycles", resourceCulture);
            }
        }
        
        public static string DataSamplingMode {
            get {
                return ResourceManager.GetString("DataSamplingMode", resourceCulture);
            }
        }
        
        public static string DataStorage {
            get {
                return ResourceManager.GetString("DataStorage", resourceCulture);
            }
        }
        
        public static string DerivativeTerm {
            get {
                return ResourceManager.GetString("DerivativeTerm", resourceCulture);
            }
        }
        
        public static string Dimensions_DisposableOrScrewIn {
            get {
                return ResourceManager.GetString("Dimensions_DisposableOrScrewIn", resourceCulture);
            }
        }
        
        public static string DisplacementMagnitude {
            get {
                return ResourceManager.GetString("DisplacementMagnitude", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningDefault {
            get {
                return ResourceManager.GetString("DMA_ConditioningDefault", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningDisplMode {
            get {
                return ResourceManager.GetString("DMA_ConditioningDisplMode", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningDMADisplMode {
            get {
                return ResourceManager.GetString("DMA_ConditioningDMADisplMode", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningDMAStressMode {
            get {
                return ResourceManager.GetString("DMA_ConditioningDMAStressMode", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningGCAFillOn {
            get {
                return ResourceManager.GetString("DMA_ConditioningGCAFillOn", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningGCAPercent {
            get {
                return ResourceManager.GetString("DMA_ConditioningGCAPercent", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningMotorHighGain {
            get {
                return ResourceManager.GetString("DMA_ConditioningMotorHighGain", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningMotorLowGain {
            get {
                return ResourceManager.GetString("DMA_ConditioningMotorLowGain", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningMotorModeSwitching {
            get {
                return ResourceManager.GetString("DMA_ConditioningMotorModeSwitching", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningMotorPositionSwitching {
            get {
                return ResourceManager.GetString("DMA_ConditioningMotorPositionSwitching", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningOverride {
            get {
                return ResourceManager.GetString("DMA_ConditioningOverride", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningStressMode {
            get {
                return ResourceManager.GetString("DMA_ConditioningStressMode", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningZeroing {
            get {
                return ResourceManager.GetString("DMA_ConditioningZeroing", resourceCulture);
            }
        }
        
        public static string DMA_ConditioningZeroMode {
            get {
                return ResourceManager.GetString("DMA_ConditioningZeroMode", resourceCulture);
            }
        }
        
        public static string DMA_RelativeHumidity {
            get {
                return ResourceManager.GetString("DMA_RelativeHumidity", resourceCulture);
            }
        }
        
        public static string DMA_StrainRamp_Inherit {
            get {
                return ResourceManager.GetString("DMA_StrainRamp_Inherit", resourceCulture);
            }
        }
        
        public static string DMA_StressRamp_Inherit {
            get {
                return ResourceManager.GetString("DMA_StressRamp_Inherit", resourceCulture);
            }
        }
        
        public static string DMA_TempRampMulti_InheritTemperature_7 {
            get {
                return ResourceManager.GetString("DMA_TempRampMulti_InheritTemperature_7", resourceCulture);
            }
        }
        
        public static string DMA_TempRampMulti_Step1_1 {
            get {
                return ResourceManager.GetString("DMA_TempRampMulti_Step1_1", resourceCulture);
            }
        }
        
        public static string DMA_TempRampMulti_Step2_2 {
            get {
                return ResourceManager.GetString("DMA_TempRampMulti_Step2_2", resourceCulture);
            }
        }
        
        public static string DMA_TempRampMulti_Step3_3 {
            get {
                return ResourceManager.GetString("DMA_TempRampMulti_Step3_3", resourceCulture);
            }
        }
        
        public static string DMA_TempRampMulti_Step4_4 {
            get {
                return ResourceManager.GetString("DMA_TempRampMulti_Step4_4", resourceCulture);
            }
        }
        
        public static string DMA_TempRampMulti_Step5_5 {
            get {
                return ResourceManager.GetString("DMA_TempRampMulti_Step5_5", resourceCulture);
            }
        }
        
        public static string DMA_TempRampMulti_Step6_6 {
            get {
                return ResourceManager.GetString("DMA_TempRampMulti_Step6_6", resourceCulture);
            }
        }
        
        public static string DMAConditioningMotor_CommandMode {
            get {
                return ResourceManager.GetString("DMAConditioningMotor_CommandMode", resourceCulture);
            }
        }
        
        public static string DMAConditioningMotor_GapPosition {
            get {
                return ResourceManager.GetString("DMAConditioningMotor_GapPosition", resourceCulture);
            }
        }
        
        public static string DMAConditioningMotor_MotorPosition {
            get {
                return ResourceManager.GetString("DMAConditioningMotor_MotorPosition", resourceCulture);
            }
        }
        
        public static string DMAConditioningMotor_SetGap {
            get {
                return ResourceManager.GetString("DMAConditioningMotor_SetGap", resourceCulture);
            }
        }
        
        public static string DMAConditioningMotor_SetPosition {
            get {
                return ResourceManager.GetString("DMAConditioningMotor_SetPosition", resourceCulture);
            }
        }
        
        public static string DMAGeometryConstants_Clampcompliance_1 {
            get {
                return ResourceManager.GetString("DMAGeometryConstants_Clampcompliance_1", resourceCulture);
            }
        }
        
        public static string DMAGeometryConstants_Clampmass_2 {
            get {
                return ResourceManager.GetString("DMAGeometryConstants_Clampmass_2", resourceCulture);
            }
        }
        
        public static string DMAGeometryConstants_FilmReferenceposition_7 {
            get {
                return ResourceManager.GetString("DMAGeometryConstants_FilmReferenceposition_7", resourceCulture);
            }
        }
        
        public static string DMAGeometryConstants_Referenceposition_5 {
            get {
                return ResourceManager.GetString("DMAGeometryConstants_Referenceposition_5", resourceCulture);
            }
        }
        
        public static string DMAGeometryConstants_Spacerthickness_6 {
            get {
                return ResourceManager.GetString("DMAGeometryConstants_Spacerthickness_6", resourceCulture);
            }
        }
        
        public static string DMAGeometryConstants_SpacerWidth {
            get {
                return ResourceManager.GetString("DMAGeometryConstants_SpacerWidth", resourceCulture);
            }
        }
        
        public static string DMAGeometryConstants_Strainconstant_4 {
            get {
                return ResourceManager.GetString("DMAGeometryConstants_Strainconstant_4", resourceCulture);
            }
        }
        
        public static string DMAGeometryConstants_Stressconstant_3 {
            get {
                return ResourceManager.GetString("DMAGeometryConstants_Stressconstant_3", resourceCulture);
            }
        }
        
        public static string DoubleConcentricCylindersDimensions_Immersedheight_6 {
            get {
                return ResourceManager.GetString("DoubleConcentricCylindersDimensions_Immersedheight_6", resourceCulture);
            }
        }
        
        public static string DoubleConcentricCylindersDimensions_Innercylinderheight_5 {
            get {
                return ResourceManager.GetString("DoubleConcentricCylindersDimensions_Innercylinderheight_5", resourceCulture);
            }
        }
        
        public static string DoubleConcentricCylindersDimensions_Insidebobdiameter_2 {
            get {
                return ResourceManager.GetString("DoubleConcentricCylindersDimensions_Insidebobdiameter_2", resourceCulture);
            }
        }
        
        public static string DoubleConcentricCylindersDimensions_Insidecupdiameter_1 {
            get {
                return ResourceManager.GetString("DoubleConcentricCylindersDimensions_Insidecupdiameter_1", resourceCulture);
            }
        }
        
        public static string DoubleConcentricCylindersDimensions_Outsidebobdiameter_3 {
            get {
                return ResourceManager.GetString("DoubleConcentricCylindersDimensions_Outsidebobdiameter_3", resourceCulture);
            }
        }
        
        public static string DoubleConcentricCylindersDimensions_Outsidecupdiameter_4 {
            get {
                return ResourceManager.GetString("DoubleConcentricCylindersDimensions_Outsidecupdiameter_4", resourceCulture);
            }
        }
        
        public static string EditFileNameTemplate {
            get {
                return ResourceManager.GetString("EditFileNameTemplate", resourceCulture);
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        public static string EnableDirectStrain {
            get {
                return ResourceManager.GetString("EnableDirectStrain", resourceCulture);
            }
        }
        
        public static string EndEffectFactor {
            get {
                return ResourceManager.GetString("EndEffectFactor", resourceCulture);
            }
        }
        
        public static string EndOfTest_GoToGap {
            get {
                return ResourceManager.GetString("EndOfTest_GoToGap", resourceCulture);
            }
        }
        
        public static string EndOfTest_TargetGapSelection {
            get {
                return ResourceManager.GetString("EndOfTest_TargetGapSelection", resourceCulture);
            }
        }
        
        public static string Enhanced {
            get {
                return ResourceManager.GetString("Enhanced", resourceCulture);
            }
        }
        
        public static string Equilibrate {
            get {
                return ResourceManager.GetString("Equilibrate", resourceCulture);
            }
        }
        
        public static string EquilibrationDelay {
            get {
                return ResourceManager.GetString("EquilibrationDelay", resourceCulture);
            }
        }
        
        public static string Equilibrium {
            get {
                return ResourceManager.GetString("Equilibrium", resourceCulture);
            }
        }
        
        public static string ExpansionCoefficient {
            get {
                return ResourceManager.GetString("ExpansionCoefficient", resourceCulture);
            }
        }
        
        public static string Exponential {
            get {
                return ResourceManager.GetString("Exponential", resourceCulture);
            }
        }
        
        public static string ExtensionalFixtureDimensions_Drumdiameter_3 {
            get {
                return ResourceManager.GetString("ExtensionalFixtureDimensions_Drumdiameter_3", resourceCulture);
            }
        }
        
        public static string ExtensionalFixtureDimensions_Thickness_2 {
            get {
                return ResourceManager.GetString("ExtensionalFixtureDimensions_Thickness_2", resourceCulture);
            }
        }
        
        public static string ExtensionalFixtureDimensions_Width_1 {
            get {
                return ResourceManager.GetString("ExtensionalFixtureDimensions_Width_1", resourceCulture);
            }
        }
        
        public static string ExternalEvent {
            get {
                return ResourceManager.GetString("ExternalEvent", resourceCulture);
            }
        }
        
        public static string Fast {
            get {
                return ResourceManager.GetString("Fast", resourceCulture);
            }
        }
        
        public static string FluidDensityConstant {
            get {
                return ResourceManager.GetString("FluidDensityConstant", resourceCulture);
            }
        }
        
        public static string Friction {
            get {
                return ResourceManager.GetString("Friction", resourceCulture);
            }
        }
        
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        public static string GapTemperatureCompensation {
            get {
                return ResourceManager.GetString("GapTemperatureCompensation", resourceCulture);
            }
        }
        
        public static string Geometry {
            get {
                return ResourceManager.GetString("Geometry", resourceCulture);
            }
        }
        
        public static string GeometryInertia {
            get {
                return ResourceManager.GetString("GeometryInertia", resourceCulture);
            }
        }
        
        public static string GeometrySampleVolume_Minimumsamplevolumeis_1 {
            get {
                return ResourceManager.GetString("GeometrySampleVolume_Minimumsamplevolumeis_1", resourceCulture);
            }
        }
        
        public static string GeometrySampleVolume_und_2 {
            get {
                return ResourceManager.GetString("GeometrySampleVolume_und_2", resourceCulture);
            }
        }
        
        public static string Humidity {
            get {
                return ResourceManager.GetString("Humidity", resourceCulture);
            }
        }
        
        public static string HumidityIncrement {
            get {
                return ResourceManager.GetString("HumidityIncrement", resourceCulture);
            }
        }
        
        public static string I {
            get {
                return ResourceManager.GetString("I", resourceCulture);
            }
        }
        
        public static string Increment {
            get {
                return ResourceManager.GetString("Increment", resourceCulture);
            }
        }
        
        public static string IncrementTemperatureBy {
            get {
                return ResourceManager.GetString("IncrementTemperatureBy", resourceCulture);
            }
        }
        
        public static string Inherited {
            get {
                return ResourceManager.GetString("Inherited", resourceCulture);
            }
        }
        
        public static string InheritStartingStrain {
            get {
                return ResourceManager.GetString("InheritStartingStrain", resourceCulture);
            }
        }
        
        public static string Initial {
            get {
                return ResourceManager.GetString("Initial", resourceCulture);
            }
        }
        
        public static string IntegralTerm {
            get {
                return ResourceManager.GetString("IntegralTerm", resourceCulture);
            }
        }
        
        public static string Jump {
            get {
                return ResourceManager.GetString("Jump", resourceCulture);
            }
        }
        
        public static string LimitChecking {
            get {
                return ResourceManager.GetString("LimitChecking", resourceCulture);
            }
        }
        
        public static string LinearCompliance {
            get {
                return ResourceManager.GetString("LinearCompliance", resourceCulture);
            }
        }
        
        public static string LinearSamplingMode {
            get {
                return ResourceManager.GetString("LinearSamplingMode", resourceCulture);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        public static string LoadSample {
            get {
                return ResourceManager.GetString("LoadSample", resourceCulture);
            }
        }
        
        public static string Lock {
            get {
                return ResourceManager.GetString("Lock", resourceCulture);
            }
        }
        
        public static string Locked {
            get {
                return ResourceManager.GetString("Locked", resourceCulture);
            }
        }
        
        public static string LockMotor {
            get {
                return ResourceManager.GetString("LockMotor", resourceCulture);
            }
        }
        
        public static string LowerCompliance {
            get {
                return ResourceManager.GetString("LowerCompliance", resourceCulture);
            }
        }
        
        public static string Maintain {
            get {
                return ResourceManager.GetString("Maintain", resourceCulture);
            }
        }
        
        public static string MaxAngularDisplacement {
            get {
                return ResourceManager.GetString("MaxAngularDisplacement", resourceCulture);
            }
        }
        
        public static string MaxForce {
            get {
                return ResourceManager.GetString("MaxForce", resourceCulture);
            }
        }
        
        public static string MaximumOscillationDisplacement {
            get {
                return ResourceManager.GetString("MaximumOscillationDisplacement", resourceCulture);
            }
        }
        
        public static string MaxOscillatoryStress {
            get {
                return ResourceManager.GetString("MaxOscillatoryStress", resourceCulture);
            }
        }
        
        public static string MeasureAgainAfterMethodEquilibration {
            get {
                return ResourceManager.GetString("MeasureAgainAfterMethodEquilibration", resourceCulture);
            }
        }
        
        public static string MedRange {
            get {
                return ResourceManager.GetString("MedRange", resourceCulture);
            }
        }
        
        public static string MinAngularDisplacement {
            get {
                return ResourceManager.GetString("MinAngularDisplacement", resourceCulture);
            }
        }
        
        public static string MinForce {
            get {
                return ResourceManager.GetString("MinForce", resourceCulture);
            }
        }
        
        public static string MinimumOscillationDisplacement {
            get {
                return ResourceManager.GetString("MinimumOscillationDisplacement", resourceCulture);
            }
        }
        
        public static string MinOscillatoryStress {
            get {
                return ResourceManager.GetString("MinOscillatoryStress", resourceCulture);
            }
        }
        
        public static string Motor {
            get {
                return ResourceManager.GetString("Motor", resourceCulture);
            }
        }
        
        public static string MotorModeBlock_Motormode_1 {
            get {
                return ResourceManager.GetString("MotorModeBlock_Motormode_1", resourceCulture);
            }
        }
        
        public static string MotorState {
            get {
                return ResourceManager.GetString("MotorState", resourceCulture);
            }
        }
        
        public static string MoveStage {
            get {
                return ResourceManager.GetString("MoveStage", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NormalDisplacement {
            get {
                return ResourceManager.GetString("NormalDisplacement", resourceCulture);
            }
        }
        
        public static string NormalStressConstant {
            get {
                return ResourceManager.GetString("NormalStressConstant", resourceCulture);
            }
        }
        
        public static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }
        
        public static string On {
            get {
                return ResourceManager.GetString("On", resourceCulture);
            }
        }
        
        public static string OrientationAngle {
            get {
                return ResourceManager.GetString("OrientationAngle", resourceCulture);
            }
        }
        
        public static string OrthogonalEndEffectFactor {
            get {
                return ResourceManager.GetString("OrthogonalEndEffectFactor", resourceCulture);
            }
        }
        
        public static string OrthogonalOsc {
            get {
                return ResourceManager.GetString("OrthogonalOsc", resourceCulture);
            }
        }
        
        public static string OscillationControledFlow_Shearrate_4 {
            get {
                return ResourceManager.GetString("OscillationControledFlow_Shearrate_4", resourceCulture);
            }
        }
        
        public static string OscillationControledFlow_Stress_2 {
            get {
                return ResourceManager.GetString("OscillationControledFlow_Stress_2", resourceCulture);
            }
        }
        
        public static string OscillationControledFlow_Torque_1 {
            get {
                return ResourceManager.GetString("OscillationControledFlow_Torque_1", resourceCulture);
            }
        }
        
        public static string OscillationControledFlow_Velocity_3 {
            get {
                return ResourceManager.GetString("OscillationControledFlow_Velocity_3", resourceCulture);
            }
        }
        
        public static string OspAmplSwp2DFixMagnitude {
            get {
                return ResourceManager.GetString("OspAmplSwp2DFixMagnitude", resourceCulture);
            }
        }
        
        public static string OspAmplSwp2DFixNormalStrain {
            get {
                return ResourceManager.GetString("OspAmplSwp2DFixNormalStrain", resourceCulture);
            }
        }
        
        public static string OspAmplSwp2DFixShearStrain {
            get {
                return ResourceManager.GetString("OspAmplSwp2DFixShearStrain", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string OverrideHeaterPID {
            get {
                return ResourceManager.GetString("OverrideHeaterPID", resourceCulture);
            }
        }
        
        public static string OverrideSettings {
            get {
                return ResourceManager.GetString("OverrideSettings", resourceCulture);
            }
        }
        
        public static string OversamplingFactor {
            get {
                return ResourceManager.GetString("OversamplingFactor", resourceCulture);
            }
        }
        
        public static string P {
            get {
                return ResourceManager.GetString("P", resourceCulture);
            }
        }
        
        public static string ParallelPlateDimensions_Gap_1 {
            get {
                return ResourceManager.GetString("ParallelPlateDimensions_Gap_1", resourceCulture);
            }
        }
        
        public static string PhaseAlternation {
            get {
                return ResourceManager.GetString("PhaseAlternation", resourceCulture);
            }
        }
        
        public static string PhaseAngleShift {
            get {
                return ResourceManager.GetString("PhaseAngleShift", resourceCulture);
            }
        }
        
        public static string PlaybackInterval {
            get {
                return ResourceManager.GetString("PlaybackInterval", resourceCulture);
            }
        }
        
        public static string PlaybackIntervalArbywave {
            get {
                return ResourceManager.GetString("PlaybackIntervalArbywave", resourceCulture);
            }
        }
        
        public static string PointsPerSecond {
            get {
                return ResourceManager.GetString("PointsPerSecond", resourceCulture);
            }
        }
        
        public static string PowderDimension_HelixAngle {
            get {
                return ResourceManager.GetString("PowderDimension_HelixAngle", resourceCulture);
            }
        }
        
        public static string PowderDimension_Surface {
            get {
                return ResourceManager.GetString("PowderDimension_Surface", resourceCulture);
            }
        }
        
        public static string PowderDimensions_Surface {
            get {
                return ResourceManager.GetString("PowderDimensions_Surface", resourceCulture);
            }
        }
        
        public static string Precision {
            get {
                return ResourceManager.GetString("Precision", resourceCulture);
            }
        }
        
        public static string PreLoadDisplacement {
            get {
                return ResourceManager.GetString("PreLoadDisplacement", resourceCulture);
            }
        }
        
        public static string ProportionalTerm {
            get {
                return ResourceManager.GetString("ProportionalTerm", resourceCulture);
            }
        }
        
        public static string RampRate {
            get {
                return ResourceManager.GetString("RampRate", resourceCulture);
            }
        }
        
        public static string RangeRepeatCnt {
            get {
                return ResourceManager.GetString("RangeRepeatCnt", resourceCulture);
            }
        }
        
        public static string Read {
            get {
                return ResourceManager.GetString("Read", resourceCulture);
            }
        }
        
        public static string RecoveryDuration {
            get {
                return ResourceManager.GetString("RecoveryDuration", resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string RepeatFromStepNumber {
            get {
                return ResourceManager.GetString("RepeatFromStepNumber", resourceCulture);
            }
        }
        
        public static string RepeatProcedure {
            get {
                return ResourceManager.GetString("RepeatProcedure", resourceCulture);
            }
        }
        
        public static string RepeatStepNumber {
            get {
                return ResourceManager.GetString("RepeatStepNumber", resourceCulture);
            }
        }
        
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        public static string SampleRelaxation {
            get {
                return ResourceManager.GetString("SampleRelaxation", resourceCulture);
            }
        }
        
        public static string SecondsPoint {
            get {
                return ResourceManager.GetString("SecondsPoint", resourceCulture);
            }
        }
        
        public static string Set {
            get {
                return ResourceManager.GetString("Set", resourceCulture);
            }
        }
        
        public static string SetAutostrainControlFrequency {
            get {
                return ResourceManager.GetString("SetAutostrainControlFrequency", resourceCulture);
            }
        }
        
        public static string ShearAngularVelocity {
            get {
                return ResourceManager.GetString("ShearAngularVelocity", resourceCulture);
            }
        }
        
        public static string ShearDisplacement {
            get {
                return ResourceManager.GetString("ShearDisplacement", resourceCulture);
            }
        }
        
        public static string ShearTorque {
            get {
                return ResourceManager.GetString("ShearTorque", resourceCulture);
            }
        }
        
        public static string ShowBaselineStep {
            get {
                return ResourceManager.GetString("ShowBaselineStep", resourceCulture);
            }
        }
        
        public static string SoakFor {
            get {
                return ResourceManager.GetString("SoakFor", resourceCulture);
            }
        }
        
        public static string StabilizationCycles {
            get {
                return ResourceManager.GetString("StabilizationCycles", resourceCulture);
            }
        }
        
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }
        
        public static string StartRampAfterFirstChirp {
            get {
                return ResourceManager.GetString("StartRampAfterFirstChirp", resourceCulture);
            }
        }
        
        public static string StepTermination_RepeatCount_2 {
            get {
                return ResourceManager.GetString("StepTermination_RepeatCount_2", resourceCulture);
            }
        }
        
        public static string StepTermination_StepRepeat_1 {
            get {
                return ResourceManager.GetString("StepTermination_StepRepeat_1", resourceCulture);
            }
        }
        
        public static string AresSamplingFullCycles {
            get {
                return ResourceManager.GetString("AresSamplingFullCycles", resourceCulture);
            }
        }
        
        public static string AresSamplingHalfCycles {
            get {
                return ResourceManager.GetString("AresSamplingHalfCycles", resourceCulture);
            }
        }
        
        public static string Baseline {
            get {
                return ResourceManager.GetString("Baseline", resourceCulture);
            }
        }
        
        public static string BaselineTime {
            get {
                return ResourceManager.GetString("BaselineTime", resourceCulture);
            }
        }
        
        public static string ChirpLengthMultiplier {
            get {
                return ResourceManager.GetString("ChirpLengthMultiplier", resourceCulture);
            }
        }
        
        public static string ConditioningAutoTrim_GapValue {
            get {
                return ResourceManager.GetString("ConditioningAutoTrim_GapValue", resourceCulture);
            }
        }
        
        public static string Constant_normal_stress {
            get {
                return ResourceManager.GetString("Constant_normal_stress", resourceCulture);
            }
        }
        
        public static string CorrelationBasedOn {
            get {
                return ResourceManager.GetString("CorrelationBasedOn", resourceCulture);
            }
        }
        
        public static string EachChirp {
            get {
                return ResourceManager.GetString("EachChirp", resourceCulture);
            }
        }
        
        public static string ElectrodeSpacing {
            get {
                return ResourceManager.GetString("ElectrodeSpacing", resourceCulture);
            }
        }
        
        public static string EquilibrationAngularVelocityTolerance {
            get {
                return ResourceManager.GetString("EquilibrationAngularVelocityTolerance", resourceCulture);
            }
        }
        
        public static string EquilibrationTorqueTolerance {
            get {
                return ResourceManager.GetString("EquilibrationTorqueTolerance", resourceCulture);
            }
        }
        
        public static string Equilibration_time {
            get {
                return ResourceManager.GetString("Equilibration_time", resourceCulture);
            }
        }
        
        public static string Frequency_doubling {
            get {
                return ResourceManager.GetString("Frequency_doubling", resourceCulture);
            }
        }
        
        public static string Increment_normal_stress {
            get {
                return ResourceManager.GetString("Increment_normal_stress", resourceCulture);
            }
        }
        
        public static string InheritNormalStress {
            get {
                return ResourceManager.GetString("InheritNormalStress", resourceCulture);
            }
        }
        
        public static string Initial_gap {
            get {
                return ResourceManager.GetString("Initial_gap", resourceCulture);
            }
        }
        
        public static string MaxFrequencyTime {
            get {
                return ResourceManager.GetString("MaxFrequencyTime", resourceCulture);
            }
        }
        
        public static string Max_normal_stress {
            get {
                return ResourceManager.GetString("Max_normal_stress", resourceCulture);
            }
        }
        
        public static string MaximumRelaxationTime {
            get {
                return ResourceManager.GetString("MaximumRelaxationTime", resourceCulture);
            }
        }
        
        public static string MotorStiffness {
            get {
                return ResourceManager.GetString("MotorStiffness", resourceCulture);
            }
        }
        
        public static string Motor_action {
            get {
                return ResourceManager.GetString("Motor_action", resourceCulture);
            }
        }
        
        public static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simultaneous.
        /// </summary>
        public static string Simultaneous {
            get {
                return ResourceManager.GetString("Simultaneous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single.
        /// </summary>
        public static string Single {
            get {
                return ResourceManager.GetString("Single", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tapering Parameter [%].
        /// </summary>
        public static string TaperingParameterPercent {
            get {
                return ResourceManager.GetString("TaperingParameterPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Length of Chirp.
        /// </summary>
        public static string TotalLengthOfChirp {
            get {
                return ResourceManager.GetString("TotalLengthOfChirp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait for Angular Velocity Bias.
        /// </summary>
        public static string WaitForAngularVelocity {
            get {
                return ResourceManager.GetString("WaitForAngularVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait for Torque Bias Setting.
        /// </summary>
        public static string WaitForTorque {
            get {
                return ResourceManager.GetString("WaitForTorque", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait Until Maximum Relaxation Timeout occurs.
        /// </summary>
        public static string WaitUntilMaximumRelaxationTimeOut {
            get {
                return ResourceManager.GetString("WaitUntilMaximumRelaxationTimeOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero torque.
        /// </summary>
        public static string Zero_torque {
            get {
                return ResourceManager.GetString("Zero_torque", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero velocity.
        /// </summary>
        public static string Zero_velocity {
            get {
                return ResourceManager.GetString("Zero_velocity", resourceCulture);
            }
        }
    }
}
