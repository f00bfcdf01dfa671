namespace CalroVex.ThermalResources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class thermalString {
        
        public static string dummyE333 {
            get {
                return ResourceManager.GetString("dummyE333", resourceCulture);
            }
        }
        
        public static string EdgeTechAVC {
            get {
                return ResourceManager.GetString("EdgeTechAVC", resourceCulture);
            }
        }
        
        public static string EdgeTechDerivative {
            get {
                return ResourceManager.GetString("EdgeTechDerivative", resourceCulture);
            }
        }
        
        public static string EdgeTechServoLock {
            get {
                return ResourceManager.GetString("EdgeTechServoLock", resourceCulture);
            }
        }
        
        public static string EGA {
            get {
                return ResourceManager.GetString("EGA", resourceCulture);
            }
        }
        
        public static string EinsteinsConstant {
            get {
                return ResourceManager.GetString("EinsteinsConstant", resourceCulture);
            }
        }
        
        public static string ElectroMagnet {
            get {
                return ResourceManager.GetString("ElectroMagnet", resourceCulture);
            }
        }
        
        public static string ElectronicCalibrationComplete {
            get {
                return ResourceManager.GetString("ElectronicCalibrationComplete", resourceCulture);
            }
        }
        
        public static string EmptyToCurrent {
            get {
                return ResourceManager.GetString("EmptyToCurrent", resourceCulture);
            }
        }
        
        public static string EmptyToDefault {
            get {
                return ResourceManager.GetString("EmptyToDefault", resourceCulture);
            }
        }
        
        public static string EnableDisable {
            get {
                return ResourceManager.GetString("EnableDisable", resourceCulture);
            }
        }
        
        public static string EnclosureC {
            get {
                return ResourceManager.GetString("EnclosureC", resourceCulture);
            }
        }
        
        public static string EnclosureMV {
            get {
                return ResourceManager.GetString("EnclosureMV", resourceCulture);
            }
        }
        
        public static string EnclosureStripDValue {
            get {
                return ResourceManager.GetString("EnclosureStripDValue", resourceCulture);
            }
        }
        
        public static string EnclosureStripIValue {
            get {
                return ResourceManager.GetString("EnclosureStripIValue", resourceCulture);
            }
        }
        
        public static string EnclosureStripPValue {
            get {
                return ResourceManager.GetString("EnclosureStripPValue", resourceCulture);
            }
        }
        
        public static string EnclosureTemperatureA2D {
            get {
                return ResourceManager.GetString("EnclosureTemperatureA2D", resourceCulture);
            }
        }
        
        public static string EnclosureTemperatureCommanded {
            get {
                return ResourceManager.GetString("EnclosureTemperatureCommanded", resourceCulture);
            }
        }
        
        public static string EnclosureTemperatureReading {
            get {
                return ResourceManager.GetString("EnclosureTemperatureReading", resourceCulture);
            }
        }
        
        public static string EnclosureTemperatureSetPoint {
            get {
                return ResourceManager.GetString("EnclosureTemperatureSetPoint", resourceCulture);
            }
        }
        
        public static string EnclosureUV {
            get {
                return ResourceManager.GetString("EnclosureUV", resourceCulture);
            }
        }
        
        public static string EndOfFileFound {
            get {
                return ResourceManager.GetString("EndOfFileFound", resourceCulture);
            }
        }
        
        public static string Engineering {
            get {
                return ResourceManager.GetString("Engineering", resourceCulture);
            }
        }
        
        public static string Equilibrate {
            get {
                return ResourceManager.GetString("Equilibrate", resourceCulture);
            }
        }
        
        public static string EquilibrateItermWindow {
            get {
                return ResourceManager.GetString("EquilibrateItermWindow", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorDeletePunchForceFileE2609 {
            get {
                return ResourceManager.GetString("ErrorDeletePunchForceFileE2609", resourceCulture);
            }
        }
        
        public static string ErrorFactorPID {
            get {
                return ResourceManager.GetString("ErrorFactorPID", resourceCulture);
            }
        }
        
        public static string ErrorReapingURB {
            get {
                return ResourceManager.GetString("ErrorReapingURB", resourceCulture);
            }
        }
        
        public static string ErrorSubmittingURB {
            get {
                return ResourceManager.GetString("ErrorSubmittingURB", resourceCulture);
            }
        }
        
        public static string ErrorWgtCal {
            get {
                return ResourceManager.GetString("ErrorWgtCal", resourceCulture);
            }
        }
        
        public static string ErrorWgtCalEmpty {
            get {
                return ResourceManager.GetString("ErrorWgtCalEmpty", resourceCulture);
            }
        }
        
        public static string ErrorWgtCalKnown {
            get {
                return ResourceManager.GetString("ErrorWgtCalKnown", resourceCulture);
            }
        }
        
        public static string Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }
        
        public static string Event1 {
            get {
                return ResourceManager.GetString("Event1", resourceCulture);
            }
        }
        
        public static string Event2 {
            get {
                return ResourceManager.GetString("Event2", resourceCulture);
            }
        }
        
        public static string EventSolenoidVoltageOutOfRangeE1306 {
            get {
                return ResourceManager.GetString("EventSolenoidVoltageOutOfRangeE1306", resourceCulture);
            }
        }
        
        public static string ExceededConnectionLimitToInstrument {
            get {
                return ResourceManager.GetString("ExceededConnectionLimitToInstrument", resourceCulture);
            }
        }
        
        public static string ExceededUpperTemperatureLimit {
            get {
                return ResourceManager.GetString("ExceededUpperTemperatureLimit", resourceCulture);
            }
        }
        
        public static string ExhaustHeater {
            get {
                return ResourceManager.GetString("ExhaustHeater", resourceCulture);
            }
        }
        
        public static string ExhaustHeaterCounts {
            get {
                return ResourceManager.GetString("ExhaustHeaterCounts", resourceCulture);
            }
        }
        
        public static string ExhaustHeaterPWM {
            get {
                return ResourceManager.GetString("ExhaustHeaterPWM", resourceCulture);
            }
        }
        
        public static string ExhaustHeaterVolts {
            get {
                return ResourceManager.GetString("ExhaustHeaterVolts", resourceCulture);
            }
        }
        
        public static string ExperimentAbove80CRequiresLightGuide {
            get {
                return ResourceManager.GetString("ExperimentAbove80CRequiresLightGuide", resourceCulture);
            }
        }
        
        public static string ExperimentActiveCannotStart {
            get {
                return ResourceManager.GetString("ExperimentActiveCannotStart", resourceCulture);
            }
        }
        
        public static string ExperimentNotAddedToHistory {
            get {
                return ResourceManager.GetString("ExperimentNotAddedToHistory", resourceCulture);
            }
        }
        
        public static string ExperimentQueue {
            get {
                return ResourceManager.GetString("ExperimentQueue", resourceCulture);
            }
        }
        
        public static string ExtendHomeErrorE2619 {
            get {
                return ResourceManager.GetString("ExtendHomeErrorE2619", resourceCulture);
            }
        }
        
        public static string ExtendRetractHomeSensorErrorE504 {
            get {
                return ResourceManager.GetString("ExtendRetractHomeSensorErrorE504", resourceCulture);
            }
        }
        
        public static string ExtraChannelThermistorCounts {
            get {
                return ResourceManager.GetString("ExtraChannelThermistorCounts", resourceCulture);
            }
        }
        
        public static string ExtraHeaterTemperature {
            get {
                return ResourceManager.GetString("ExtraHeaterTemperature", resourceCulture);
            }
        }
        
        public static string FailCANBustE4056 {
            get {
                return ResourceManager.GetString("FailCANBustE4056", resourceCulture);
            }
        }
        
        public static string FailedA2DHeaterReadingW2486 {
            get {
                return ResourceManager.GetString("FailedA2DHeaterReadingW2486", resourceCulture);
            }
        }
        
        public static string FailedErrorHandleError {
            get {
                return ResourceManager.GetString("FailedErrorHandleError", resourceCulture);
            }
        }
        
        public static string FailedErrorHandleSequence {
            get {
                return ResourceManager.GetString("FailedErrorHandleSequence", resourceCulture);
            }
        }
        
        public static string FailedMemoryAllocation {
            get {
                return ResourceManager.GetString("FailedMemoryAllocation", resourceCulture);
            }
        }
        
        public static string FailedMemoryAllocError {
            get {
                return ResourceManager.GetString("FailedMemoryAllocError", resourceCulture);
            }
        }
        
        public static string FailedStartSegmentA2DReadingInvalid2479 {
            get {
                return ResourceManager.GetString("FailedStartSegmentA2DReadingInvalid2479", resourceCulture);
            }
        }
        
        public static string FailedStartSegmentCANNop2480 {
            get {
                return ResourceManager.GetString("FailedStartSegmentCANNop2480", resourceCulture);
            }
        }
        
        public static string FailedStartSegmentSoftwareDisable2482 {
            get {
                return ResourceManager.GetString("FailedStartSegmentSoftwareDisable2482", resourceCulture);
            }
        }
        
        public static string FailedStartSegmentTempOutOfRange2481 {
            get {
                return ResourceManager.GetString("FailedStartSegmentTempOutOfRange2481", resourceCulture);
            }
        }
        
        public static string FailedToBuildLidSegmentE1146 {
            get {
                return ResourceManager.GetString("FailedToBuildLidSegmentE1146", resourceCulture);
            }
        }
        
        public static string FailedToBuildSegmentE1308 {
            get {
                return ResourceManager.GetString("FailedToBuildSegmentE1308", resourceCulture);
            }
        }
        
        public static string FailedToBuildSegmentE1343 {
            get {
                return ResourceManager.GetString("FailedToBuildSegmentE1343", resourceCulture);
            }
        }
        
        public static string FailedToEquilbrate2470 {
            get {
                return ResourceManager.GetString("FailedToEquilbrate2470", resourceCulture);
            }
        }
        
        public static string FailedToEquilibrateInc2472 {
            get {
                return ResourceManager.GetString("FailedToEquilibrateInc2472", resourceCulture);
            }
        }
        
        public static string FailedToEquilibrateInitialTemp2473 {
            get {
                return ResourceManager.GetString("FailedToEquilibrateInitialTemp2473", resourceCulture);
            }
        }
        
        public static string FailedToEquilibrateStep2471 {
            get {
                return ResourceManager.GetString("FailedToEquilibrateStep2471", resourceCulture);
            }
        }
        
        public static string FailedToFindBlackDotE1341 {
            get {
                return ResourceManager.GetString("FailedToFindBlackDotE1341", resourceCulture);
            }
        }
        
        public static string FailedToFindCellSensorsE584 {
            get {
                return ResourceManager.GetString("FailedToFindCellSensorsE584", resourceCulture);
            }
        }
        
        public static string FailedToFindReflectionE583 {
            get {
                return ResourceManager.GetString("FailedToFindReflectionE583", resourceCulture);
            }
        }
        
        public static string FailedToGet24vE {
            get {
                return ResourceManager.GetString("FailedToGet24vE", resourceCulture);
            }
        }
        
        public static string FailedToInitializeUSBProtocolLibrary {
            get {
                return ResourceManager.GetString("FailedToInitializeUSBProtocolLibrary", resourceCulture);
            }
        }
        
        public static string FailedToRiseTempEquilibrate2474 {
            get {
                return ResourceManager.GetString("FailedToRiseTempEquilibrate2474", resourceCulture);
            }
        }
        
        public static string FailedToRiseTempInc2476 {
            get {
                return ResourceManager.GetString("FailedToRiseTempInc2476", resourceCulture);
            }
        }
        
        public static string FailedToRiseTempInitialTemp2477 {
            get {
                return ResourceManager.GetString("FailedToRiseTempInitialTemp2477", resourceCulture);
            }
        }
        
        public static string FailedToRiseTempRamp2478 {
            get {
                return ResourceManager.GetString("FailedToRiseTempRamp2478", resourceCulture);
            }
        }
        
        public static string FailedToRiseTempStep2475 {
            get {
                return ResourceManager.GetString("FailedToRiseTempStep2475", resourceCulture);
            }
        }
        
        public static string FailedToSaveExperimentToDatabase {
            get {
                return ResourceManager.GetString("FailedToSaveExperimentToDatabase", resourceCulture);
            }
        }
        
        public static string FailedToSetSerialNumber {
            get {
                return ResourceManager.GetString("FailedToSetSerialNumber", resourceCulture);
            }
        }
        
        public static string FailedToStartSequenceE1354 {
            get {
                return ResourceManager.GetString("FailedToStartSequenceE1354", resourceCulture);
            }
        }
        
        public static string FailEmptyPanE2004 {
            get {
                return ResourceManager.GetString("FailEmptyPanE2004", resourceCulture);
            }
        }
        
        public static string FailKnownWeightCaptureE2009 {
            get {
                return ResourceManager.GetString("FailKnownWeightCaptureE2009", resourceCulture);
            }
        }
        
        public static string FailKnownWghCaptureE1492 {
            get {
                return ResourceManager.GetString("FailKnownWghCaptureE1492", resourceCulture);
            }
        }
        
        public static string FailKnownWghCaptureE2003 {
            get {
                return ResourceManager.GetString("FailKnownWghCaptureE2003", resourceCulture);
            }
        }
        
        public static string FailPreWeighW2424 {
            get {
                return ResourceManager.GetString("FailPreWeighW2424", resourceCulture);
            }
        }
        
        public static string FailStabilizeEmptyE2006 {
            get {
                return ResourceManager.GetString("FailStabilizeEmptyE2006", resourceCulture);
            }
        }
        
        public static string FailStabilizeKnownE2005 {
            get {
                return ResourceManager.GetString("FailStabilizeKnownE2005", resourceCulture);
            }
        }
        
        public static string FailTareW2423 {
            get {
                return ResourceManager.GetString("FailTareW2423", resourceCulture);
            }
        }
        
        public static string FailtoCloseLidErrorE520 {
            get {
                return ResourceManager.GetString("FailtoCloseLidErrorE520", resourceCulture);
            }
        }
        
        public static string FailToLoadPanFromTrayToCellErrorE511 {
            get {
                return ResourceManager.GetString("FailToLoadPanFromTrayToCellErrorE511", resourceCulture);
            }
        }
        
        public static string FailToLoadRefErrorE508 {
            get {
                return ResourceManager.GetString("FailToLoadRefErrorE508", resourceCulture);
            }
        }
        
        public static string FailToLoadSampleOpenLidErrorE509 {
            get {
                return ResourceManager.GetString("FailToLoadSampleOpenLidErrorE509", resourceCulture);
            }
        }
        
        public static string FailToMoveLidAutoSamplerBlockingErrorE530 {
            get {
                return ResourceManager.GetString("FailToMoveLidAutoSamplerBlockingErrorE530", resourceCulture);
            }
        }
        
        public static string FailToMoveLidAutoSamplerCalibrationWarning1152 {
            get {
                return ResourceManager.GetString("FailToMoveLidAutoSamplerCalibrationWarning1152", resourceCulture);
            }
        }
        
        public static string FailToMoveLidAutoSamplerMotionWarning1153 {
            get {
                return ResourceManager.GetString("FailToMoveLidAutoSamplerMotionWarning1153", resourceCulture);
            }
        }
        
        public static string FailToOpenLidErrorE528 {
            get {
                return ResourceManager.GetString("FailToOpenLidErrorE528", resourceCulture);
            }
        }
        
        public static string FailToOpenLidToLoadErrorE516 {
            get {
                return ResourceManager.GetString("FailToOpenLidToLoadErrorE516", resourceCulture);
            }
        }
        
        public static string FailToParkErrorE507 {
            get {
                return ResourceManager.GetString("FailToParkErrorE507", resourceCulture);
            }
        }
        
        public static string FailToParkErrorE524 {
            get {
                return ResourceManager.GetString("FailToParkErrorE524", resourceCulture);
            }
        }
        
        public static string FailToPerformAutoCalibrationErrorE521 {
            get {
                return ResourceManager.GetString("FailToPerformAutoCalibrationErrorE521", resourceCulture);
            }
        }
        
        public static string FailToPerformCellCalibrationErrorE523 {
            get {
                return ResourceManager.GetString("FailToPerformCellCalibrationErrorE523", resourceCulture);
            }
        }
        
        public static string FailToPerformTrayCalibrationErrorE522 {
            get {
                return ResourceManager.GetString("FailToPerformTrayCalibrationErrorE522", resourceCulture);
            }
        }
        
        public static string FailToResetE501 {
            get {
                return ResourceManager.GetString("FailToResetE501", resourceCulture);
            }
        }
        
        public static string FailToUnloadPanErrorE512 {
            get {
                return ResourceManager.GetString("FailToUnloadPanErrorE512", resourceCulture);
            }
        }
        
        public static string FailToUnloadReferencePanErrorE515 {
            get {
                return ResourceManager.GetString("FailToUnloadReferencePanErrorE515", resourceCulture);
            }
        }
        
        public static string FailToUnloadSampleOpenLidErrorE510 {
            get {
                return ResourceManager.GetString("FailToUnloadSampleOpenLidErrorE510", resourceCulture);
            }
        }
        
        public static string FailVerifyCalibrationE2012 {
            get {
                return ResourceManager.GetString("FailVerifyCalibrationE2012", resourceCulture);
            }
        }
        
        public static string FailVerifyCalibrationE2013 {
            get {
                return ResourceManager.GetString("FailVerifyCalibrationE2013", resourceCulture);
            }
        }
        
        public static string FailVerifyWgtCal {
            get {
                return ResourceManager.GetString("FailVerifyWgtCal", resourceCulture);
            }
        }
        
        public static string FailWeightCalibrationE2010 {
            get {
                return ResourceManager.GetString("FailWeightCalibrationE2010", resourceCulture);
            }
        }
        
        public static string FailWeightCalibrationE2011 {
            get {
                return ResourceManager.GetString("FailWeightCalibrationE2011", resourceCulture);
            }
        }
        
        public static string FailZeroCrossE4057 {
            get {
                return ResourceManager.GetString("FailZeroCrossE4057", resourceCulture);
            }
        }
        
        public static string FanDriveErrorE403 {
            get {
                return ResourceManager.GetString("FanDriveErrorE403", resourceCulture);
            }
        }
        
        public static string FanLockedE414 {
            get {
                return ResourceManager.GetString("FanLockedE414", resourceCulture);
            }
        }
        
        public static string FCMBoardTemperature {
            get {
                return ResourceManager.GetString("FCMBoardTemperature", resourceCulture);
            }
        }
        
        public static string FCMSupplyVoltage12Volts {
            get {
                return ResourceManager.GetString("FCMSupplyVoltage12Volts", resourceCulture);
            }
        }
        
        public static string FCMSupplyVoltage24Volts {
            get {
                return ResourceManager.GetString("FCMSupplyVoltage24Volts", resourceCulture);
            }
        }
        
        public static string FCMSupplyVoltage54Volts {
            get {
                return ResourceManager.GetString("FCMSupplyVoltage54Volts", resourceCulture);
            }
        }
        
        public static string FCMSupplyVoltageNeg54Volts {
            get {
                return ResourceManager.GetString("FCMSupplyVoltageNeg54Volts", resourceCulture);
            }
        }
        
        public static string FCMSupplyVoltageVccVolts {
            get {
                return ResourceManager.GetString("FCMSupplyVoltageVccVolts", resourceCulture);
            }
        }
        
        public static string FEP12V {
            get {
                return ResourceManager.GetString("FEP12V", resourceCulture);
            }
        }
        
        public static string FEP12VADCounts {
            get {
                return ResourceManager.GetString("FEP12VADCounts", resourceCulture);
            }
        }
        
        public static string FEP24VADCounts {
            get {
                return ResourceManager.GetString("FEP24VADCounts", resourceCulture);
            }
        }
        
        public static string FEP24VSupply {
            get {
                return ResourceManager.GetString("FEP24VSupply", resourceCulture);
            }
        }
        
        public static string FEP3p3V {
            get {
                return ResourceManager.GetString("FEP3p3V", resourceCulture);
            }
        }
        
        public static string FEP3p3VADCounts {
            get {
                return ResourceManager.GetString("FEP3p3VADCounts", resourceCulture);
            }
        }
        
        public static string FEP5V {
            get {
                return ResourceManager.GetString("FEP5V", resourceCulture);
            }
        }
        
        public static string FEP5VADCounts {
            get {
                return ResourceManager.GetString("FEP5VADCounts", resourceCulture);
            }
        }
        
        public static string FEPBoardCurrentAmp {
            get {
                return ResourceManager.GetString("FEPBoardCurrentAmp", resourceCulture);
            }
        }
        
        public static string FEPBoardCurrentAmpADCounts {
            get {
                return ResourceManager.GetString("FEPBoardCurrentAmpADCounts", resourceCulture);
            }
        }
        
        public static string FEPErrorsBits {
            get {
                return ResourceManager.GetString("FEPErrorsBits", resourceCulture);
            }
        }
        
        public static string FEPStatusBits {
            get {
                return ResourceManager.GetString("FEPStatusBits", resourceCulture);
            }
        }
        
        public static string FEPWarningBits {
            get {
                return ResourceManager.GetString("FEPWarningBits", resourceCulture);
            }
        }
        
        public static string FileAlreadyExists {
            get {
                return ResourceManager.GetString("FileAlreadyExists", resourceCulture);
            }
        }
        
        public static string FileIoBadChar {
            get {
                return ResourceManager.GetString("FileIoBadChar", resourceCulture);
            }
        }
        
        public static string FileIoError {
            get {
                return ResourceManager.GetString("FileIoError", resourceCulture);
            }
        }
        
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        public static string FileReadError {
            get {
                return ResourceManager.GetString("FileReadError", resourceCulture);
            }
        }
        
        public static string FileStatusError {
            get {
                return ResourceManager.GetString("FileStatusError", resourceCulture);
            }
        }
        
        public static string FillCooler {
            get {
                return ResourceManager.GetString("FillCooler", resourceCulture);
            }
        }
        
        public static string FillCoolerNoWait {
            get {
                return ResourceManager.GetString("FillCoolerNoWait", resourceCulture);
            }
        }
        
        public static string FillCoolerWait {
            get {
                return ResourceManager.GetString("FillCoolerWait", resourceCulture);
            }
        }
        
        public static string FillCurrentOutOfRangeE1450 {
            get {
                return ResourceManager.GetString("FillCurrentOutOfRangeE1450", resourceCulture);
            }
        }
        
        public static string Filling {
            get {
                return ResourceManager.GetString("Filling", resourceCulture);
            }
        }
        
        public static string FillingStarted {
            get {
                return ResourceManager.GetString("FillingStarted", resourceCulture);
            }
        }
        
        public static string FillingStopped {
            get {
                return ResourceManager.GetString("FillingStopped", resourceCulture);
            }
        }
        
        public static string FillStartOrStopErrorE1049 {
            get {
                return ResourceManager.GetString("FillStartOrStopErrorE1049", resourceCulture);
            }
        }
        
        public static string FillTerminatedE1040 {
            get {
                return ResourceManager.GetString("FillTerminatedE1040", resourceCulture);
            }
        }
        
        public static string FillToNeckActive {
            get {
                return ResourceManager.GetString("FillToNeckActive", resourceCulture);
            }
        }
        
        public static string FillToNeckStopped {
            get {
                return ResourceManager.GetString("FillToNeckStopped", resourceCulture);
            }
        }
        
        public static string FillVlvAmps {
            get {
                return ResourceManager.GetString("FillVlvAmps", resourceCulture);
            }
        }
        
        public static string FillVlvVlts {
            get {
                return ResourceManager.GetString("FillVlvVlts", resourceCulture);
            }
        }
        
        public static string FillVoltageOutOfRangeE1449 {
            get {
                return ResourceManager.GetString("FillVoltageOutOfRangeE1449", resourceCulture);
            }
        }
        
        public static string FilterConstT4PHeatFlow {
            get {
                return ResourceManager.GetString("FilterConstT4PHeatFlow", resourceCulture);
            }
        }
        
        public static string FilteredRawWeightCounts {
            get {
                return ResourceManager.GetString("FilteredRawWeightCounts", resourceCulture);
            }
        }
        
        public static string FinnedCooler {
            get {
                return ResourceManager.GetString("FinnedCooler", resourceCulture);
            }
        }
        
        public static string FixedPower {
            get {
                return ResourceManager.GetString("FixedPower", resourceCulture);
            }
        }
        
        public static string FixedPowerIncrement {
            get {
                return ResourceManager.GetString("FixedPowerIncrement", resourceCulture);
            }
        }
        
        public static string FixedPWM {
            get {
                return ResourceManager.GetString("FixedPWM", resourceCulture);
            }
        }
        
        public static string FlangeADC {
            get {
                return ResourceManager.GetString("FlangeADC", resourceCulture);
            }
        }
        
        public static string FlangeC {
            get {
                return ResourceManager.GetString("FlangeC", resourceCulture);
            }
        }
        
        public static string FlangeMV {
            get {
                return ResourceManager.GetString("FlangeMV", resourceCulture);
            }
        }
        
        public static string FlangeOverTemperatureE67 {
            get {
                return ResourceManager.GetString("FlangeOverTemperatureE67", resourceCulture);
            }
        }
        
        public static string FlangeTemperatureLimitsExceededCannotStart {
            get {
                return ResourceManager.GetString("FlangeTemperatureLimitsExceededCannotStart", resourceCulture);
            }
        }
        
        public static string FlangeTemperatureNotMonitored {
            get {
                return ResourceManager.GetString("FlangeTemperatureNotMonitored", resourceCulture);
            }
        }
        
        public static string FlangeTooHighForPumpTestAbortedE1051 {
            get {
                return ResourceManager.GetString("FlangeTooHighForPumpTestAbortedE1051", resourceCulture);
            }
        }
        
        public static string FlangeUV {
            get {
                return ResourceManager.GetString("FlangeUV", resourceCulture);
            }
        }
        
        public static string Flow1ADC {
            get {
                return ResourceManager.GetString("Flow1ADC", resourceCulture);
            }
        }
        
        public static string Flow1Reading {
            get {
                return ResourceManager.GetString("Flow1Reading", resourceCulture);
            }
        }
        
        public static string Flow1Setting {
            get {
                return ResourceManager.GetString("Flow1Setting", resourceCulture);
            }
        }
        
        public static string Flow1Unadjusted {
            get {
                return ResourceManager.GetString("Flow1Unadjusted", resourceCulture);
            }
        }
        
        public static string Flow1Uncorrected {
            get {
                return ResourceManager.GetString("Flow1Uncorrected", resourceCulture);
            }
        }
        
        public static string Flow2ADC {
            get {
                return ResourceManager.GetString("Flow2ADC", resourceCulture);
            }
        }
        
        public static string Flow2Reading {
            get {
                return ResourceManager.GetString("Flow2Reading", resourceCulture);
            }
        }
        
        public static string Flow2Setting {
            get {
                return ResourceManager.GetString("Flow2Setting", resourceCulture);
            }
        }
        
        public static string Flow2Unadjusted {
            get {
                return ResourceManager.GetString("Flow2Unadjusted", resourceCulture);
            }
        }
        
        public static string Flow2Uncorrected {
            get {
                return ResourceManager.GetString("Flow2Uncorrected", resourceCulture);
            }
        }
        
        public static string Flow3ADC {
            get {
                return ResourceManager.GetString("Flow3ADC", resourceCulture);
            }
        }
        
        public static string Flow3Reading {
            get {
                return ResourceManager.GetString("Flow3Reading", resourceCulture);
            }
        }
        
        public static string Flow3Setting {
            get {
                return ResourceManager.GetString("Flow3Setting", resourceCulture);
            }
        }
        
        public static string Flow3Unadjusted {
            get {
                return ResourceManager.GetString("Flow3Unadjusted", resourceCulture);
            }
        }
        
        public static string Flow3Uncorrected {
            get {
                return ResourceManager.GetString("Flow3Uncorrected", resourceCulture);
            }
        }
        
        public static string FlowChannel1ErrorE1310 {
            get {
                return ResourceManager.GetString("FlowChannel1ErrorE1310", resourceCulture);
            }
        }
        
        public static string FlowChannel2ErrorE1311 {
            get {
                return ResourceManager.GetString("FlowChannel2ErrorE1311", resourceCulture);
            }
        }
        
        public static string FlowChannel3Error {
            get {
                return ResourceManager.GetString("FlowChannel3Error", resourceCulture);
            }
        }
        
        public static string FlowChannel3Error1336 {
            get {
                return ResourceManager.GetString("FlowChannel3Error1336", resourceCulture);
            }
        }
        
        public static string FlowChannel3ErrorE1363 {
            get {
                return ResourceManager.GetString("FlowChannel3ErrorE1363", resourceCulture);
            }
        }
        
        public static string FlowRateChannel3 {
            get {
                return ResourceManager.GetString("FlowRateChannel3", resourceCulture);
            }
        }
        
        public static string FlowRateErrorCannotStart {
            get {
                return ResourceManager.GetString("FlowRateErrorCannotStart", resourceCulture);
            }
        }
        
        public static string FlowRateErrorRunTerminated {
            get {
                return ResourceManager.GetString("FlowRateErrorRunTerminated", resourceCulture);
            }
        }
        
        public static string FlowRateNotControlled {
            get {
                return ResourceManager.GetString("FlowRateNotControlled", resourceCulture);
            }
        }
        
        public static string FlowSegmentNotAllowedNoGDM {
            get {
                return ResourceManager.GetString("FlowSegmentNotAllowedNoGDM", resourceCulture);
            }
        }
        
        public static string FlowStoppedRunTerminated {
            get {
                return ResourceManager.GetString("FlowStoppedRunTerminated", resourceCulture);
            }
        }
        
        public static string ForceCorrectionHighDiffVoltsE2613 {
            get {
                return ResourceManager.GetString("ForceCorrectionHighDiffVoltsE2613", resourceCulture);
            }
        }
        
        public static string ForceCorrectionOppSlopesE2612 {
            get {
                return ResourceManager.GetString("ForceCorrectionOppSlopesE2612", resourceCulture);
            }
        }
        
        public static string ForceCorrectionOutofRangeE2610 {
            get {
                return ResourceManager.GetString("ForceCorrectionOutofRangeE2610", resourceCulture);
            }
        }
        
        public static string ForceSensorNotCalibrated {
            get {
                return ResourceManager.GetString("ForceSensorNotCalibrated", resourceCulture);
            }
        }
        
        public static string ForceSensorTrayObstructE2617 {
            get {
                return ResourceManager.GetString("ForceSensorTrayObstructE2617", resourceCulture);
            }
        }
        
        public static string FormingGas {
            get {
                return ResourceManager.GetString("FormingGas", resourceCulture);
            }
        }
        
        public static string FrontEndThermistorADC {
            get {
                return ResourceManager.GetString("FrontEndThermistorADC", resourceCulture);
            }
        }
        
        public static string FrontEndThermistormV {
            get {
                return ResourceManager.GetString("FrontEndThermistormV", resourceCulture);
            }
        }
        
        public static string FrontEndThermistorOhms {
            get {
                return ResourceManager.GetString("FrontEndThermistorOhms", resourceCulture);
            }
        }
        
        public static string FrontEndThermistorTemp {
            get {
                return ResourceManager.GetString("FrontEndThermistorTemp", resourceCulture);
            }
        }
        
        public static string FullCalibration {
            get {
                return ResourceManager.GetString("FullCalibration", resourceCulture);
            }
        }
        
        public static string FullToCurrent {
            get {
                return ResourceManager.GetString("FullToCurrent", resourceCulture);
            }
        }
        
        public static string FullToDefault {
            get {
                return ResourceManager.GetString("FullToDefault", resourceCulture);
            }
        }
        
        public static string FuranceShutdownW4005 {
            get {
                return ResourceManager.GetString("FuranceShutdownW4005", resourceCulture);
            }
        }
        
        public static string Furnace {
            get {
                return ResourceManager.GetString("Furnace", resourceCulture);
            }
        }
        
        public static string FurnaceARMSequenceTimeOutE2406 {
            get {
                return ResourceManager.GetString("FurnaceARMSequenceTimeOutE2406", resourceCulture);
            }
        }
        
        public static string FurnaceBulbCheck {
            get {
                return ResourceManager.GetString("FurnaceBulbCheck", resourceCulture);
            }
        }
        
        public static string FurnaceBulbCheckErrorE2419 {
            get {
                return ResourceManager.GetString("FurnaceBulbCheckErrorE2419", resourceCulture);
            }
        }
        
        public static string FurnaceBulbCheckSuccessI2426 {
            get {
                return ResourceManager.GetString("FurnaceBulbCheckSuccessI2426", resourceCulture);
            }
        }
        
        public static string FurnaceCannotMoveE2002 {
            get {
                return ResourceManager.GetString("FurnaceCannotMoveE2002", resourceCulture);
            }
        }
    }
}
