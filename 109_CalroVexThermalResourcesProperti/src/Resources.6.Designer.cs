namespace CalroVex.ThermalResources.Properties {
    public partial class Resources {

        public static string FailedToLoadHeatCpStandards {
            get {
                return ResourceManager.GetString("FailedToLoadHeatCpStandards", resourceCulture);
            }
        }
        
        public static string FailedToLoadInstrumentProcedure {
            get {
                return ResourceManager.GetString("FailedToLoadInstrumentProcedure", resourceCulture);
            }
        }
        
        public static string FailedToLoadProcedure {
            get {
                return ResourceManager.GetString("FailedToLoadProcedure", resourceCulture);
            }
        }
        
        public static string FailedToLoadProcedureMercury {
            get {
                return ResourceManager.GetString("FailedToLoadProcedureMercury", resourceCulture);
            }
        }
        
        public static string FailedToLoadRefPan {
            get {
                return ResourceManager.GetString("FailedToLoadRefPan", resourceCulture);
            }
        }
        
        public static string FailedToLoadSamplePan {
            get {
                return ResourceManager.GetString("FailedToLoadSamplePan", resourceCulture);
            }
        }
        
        public static string FailedToLoadScheduleList {
            get {
                return ResourceManager.GetString("FailedToLoadScheduleList", resourceCulture);
            }
        }
        
        public static string FailedToLoadSequence {
            get {
                return ResourceManager.GetString("FailedToLoadSequence", resourceCulture);
            }
        }
        
        public static string FailedToLoadTemplate {
            get {
                return ResourceManager.GetString("FailedToLoadTemplate", resourceCulture);
            }
        }
        
        public static string FailedToLoadTempStandards {
            get {
                return ResourceManager.GetString("FailedToLoadTempStandards", resourceCulture);
            }
        }
        
        public static string FailedToPerformVerificationAnalysis {
            get {
                return ResourceManager.GetString("FailedToPerformVerificationAnalysis", resourceCulture);
            }
        }
        
        public static string FailedToReplaceBalnkSerialNumber {
            get {
                return ResourceManager.GetString("FailedToReplaceBalnkSerialNumber", resourceCulture);
            }
        }
        
        public static string FailedToRestoreInstrumentDatabase {
            get {
                return ResourceManager.GetString("FailedToRestoreInstrumentDatabase", resourceCulture);
            }
        }
        
        public static string FailedToSaveBackupFile {
            get {
                return ResourceManager.GetString("FailedToSaveBackupFile", resourceCulture);
            }
        }
        
        public static string FailedToSaveFile {
            get {
                return ResourceManager.GetString("FailedToSaveFile", resourceCulture);
            }
        }
        
        public static string FailedToSaveHeatCpStandards {
            get {
                return ResourceManager.GetString("FailedToSaveHeatCpStandards", resourceCulture);
            }
        }
        
        public static string FailedToSaveProcedureMercury {
            get {
                return ResourceManager.GetString("FailedToSaveProcedureMercury", resourceCulture);
            }
        }
        
        public static string FailedToSaveSequenceFileToDisk {
            get {
                return ResourceManager.GetString("FailedToSaveSequenceFileToDisk", resourceCulture);
            }
        }
        
        public static string FailedToSaveSequenceFileToInstrument {
            get {
                return ResourceManager.GetString("FailedToSaveSequenceFileToInstrument", resourceCulture);
            }
        }
        
        public static string FailedToSaveTempStandards {
            get {
                return ResourceManager.GetString("FailedToSaveTempStandards", resourceCulture);
            }
        }
        
        public static string FailedToSendCalibrationToInstrument {
            get {
                return ResourceManager.GetString("FailedToSendCalibrationToInstrument", resourceCulture);
            }
        }
        
        public static string FailedToSendHeatCp {
            get {
                return ResourceManager.GetString("FailedToSendHeatCp", resourceCulture);
            }
        }
        
        public static string FailedToSendKCell {
            get {
                return ResourceManager.GetString("FailedToSendKCell", resourceCulture);
            }
        }
        
        public static string FailedToSendRevCp {
            get {
                return ResourceManager.GetString("FailedToSendRevCp", resourceCulture);
            }
        }
        
        public static string FailedToSendTempCal {
            get {
                return ResourceManager.GetString("FailedToSendTempCal", resourceCulture);
            }
        }
        
        public static string FailedToSendToDesignView {
            get {
                return ResourceManager.GetString("FailedToSendToDesignView", resourceCulture);
            }
        }
        
        public static string FailedToSetCalibrationTitle {
            get {
                return ResourceManager.GetString("FailedToSetCalibrationTitle", resourceCulture);
            }
        }
        
        public static string FailedToSetTheT1CalibrationOnTheInstrument {
            get {
                return ResourceManager.GetString("FailedToSetTheT1CalibrationOnTheInstrument", resourceCulture);
            }
        }
        
        public static string FailedToSetTheTZeroCalibrationOnTheInstrument {
            get {
                return ResourceManager.GetString("FailedToSetTheTZeroCalibrationOnTheInstrument", resourceCulture);
            }
        }
        
        public static string FailedToStartTest {
            get {
                return ResourceManager.GetString("FailedToStartTest", resourceCulture);
            }
        }
        
        public static string FailedToUpdateTheScheduleList {
            get {
                return ResourceManager.GetString("FailedToUpdateTheScheduleList", resourceCulture);
            }
        }
        
        public static string FailedTransferDataFile {
            get {
                return ResourceManager.GetString("FailedTransferDataFile", resourceCulture);
            }
        }
        
        public static string FailedWeightCal {
            get {
                return ResourceManager.GetString("FailedWeightCal", resourceCulture);
            }
        }
        
        public static string FailInstallOffline {
            get {
                return ResourceManager.GetString("FailInstallOffline", resourceCulture);
            }
        }
        
        public static string FailOpenTemplateTitle {
            get {
                return ResourceManager.GetString("FailOpenTemplateTitle", resourceCulture);
            }
        }
        
        public static string FailSaveQSFile {
            get {
                return ResourceManager.GetString("FailSaveQSFile", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap fan {
            get {
                object obj = ResourceManager.GetObject("fan", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap fan2 {
            get {
                object obj = ResourceManager.GetObject("fan2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string FastImageCaptureInterval {
            get {
                return ResourceManager.GetString("FastImageCaptureInterval", resourceCulture);
            }
        }
        
        public static string FCM {
            get {
                return ResourceManager.GetString("FCM", resourceCulture);
            }
        }
        
        public static string FCMVersion {
            get {
                return ResourceManager.GetString("FCMVersion", resourceCulture);
            }
        }
        
        public static string FelxuralProbeNotSelected {
            get {
                return ResourceManager.GetString("FelxuralProbeNotSelected", resourceCulture);
            }
        }
        
        public static string FEP {
            get {
                return ResourceManager.GetString("FEP", resourceCulture);
            }
        }
        
        public static string FEPOffline {
            get {
                return ResourceManager.GetString("FEPOffline", resourceCulture);
            }
        }
        
        public static string FEPVersion {
            get {
                return ResourceManager.GetString("FEPVersion", resourceCulture);
            }
        }
        
        public static string FFGaugeBlockLength {
            get {
                return ResourceManager.GetString("FFGaugeBlockLength", resourceCulture);
            }
        }
        
        public static string FieldNameConverter_FillInterfaceFieldInfoDictionary_Cannot_find__0___Please_generate_one_ {
            get {
                return ResourceManager.GetString("FieldNameConverter_FillInterfaceFieldInfoDictionary_Cannot_find__0___Please_generate_one_", resourceCulture);
            }
        }
        
        public static string FieldNameConverter_FillInterfaceFieldInfoDictionary_Cannot_load__0__assembly_ {
            get {
                return ResourceManager.GetString("FieldNameConverter_FillInterfaceFieldInfoDictionary_Cannot_load__0__assembly_", resourceCulture);
            }
        }
        
        public static string FieldNameConverter_GetStandardValues__none_ {
            get {
                return ResourceManager.GetString("FieldNameConverter_GetStandardValues__none_", resourceCulture);
            }
        }

        public static string FieldNameConverter_GetStandardValues_TARpcDataLink_component_not_found__client_interface_not_specified__or_missing_instrument_type_in_TARpcDataLink_component {
            get {
                return ResourceManager.GetString("FieldNameConverter_GetStandardValues_TARpcDataLink_component_not_found__client_interface_not_specified__or_missing_instrument_type_in_TARpcDataLink_component", resourceCulture);
            }
        }

        public static string Fields__Comments_ {
            get {
                return ResourceManager.GetString("Fields__Comments_", resourceCulture);
            }
        }
        
        public static string Fields__Date_Time_ {
            get {
                return ResourceManager.GetString("Fields__Date_Time_", resourceCulture);
            }
        }
        
        public static string Fields__Doc_Path_ {
            get {
                return ResourceManager.GetString("Fields__Doc_Path_", resourceCulture);
            }
        }
        
        public static string Fields__id_ {
            get {
                return ResourceManager.GetString("Fields__id_", resourceCulture);
            }
        }
        
        public static string Fields__Mode_ {
            get {
                return ResourceManager.GetString("Fields__Mode_", resourceCulture);
            }
        }

        public static string Fields__Operator_ {
            get {
                return ResourceManager.GetString("Fields__Operator_", resourceCulture);
            }
        }

        public static string Fields__Pan_Type_ {
            get {
                return ResourceManager.GetString("Fields__Pan_Type_", resourceCulture);
            }
        }

        public static string Fields__Procedure_Name_ {
            get {
                return ResourceManager.GetString("Fields__Procedure_Name_", resourceCulture);
            }
        }

        public static string Fields__ProcedureGUID_ {
            get {
                return ResourceManager.GetString("Fields__ProcedureGUID_", resourceCulture);
            }
        }

        public static string Fields__Project_ {
            get {
                return ResourceManager.GetString("Fields__Project_", resourceCulture);
            }
        }

        public static string Fields__Reference_Pan_Mass_ {
            get {
                return ResourceManager.GetString("Fields__Reference_Pan_Mass_", resourceCulture);
            }
        }

        public static string Fields__Reference_Pan_No_ {
            get {
                return ResourceManager.GetString("Fields__Reference_Pan_No_", resourceCulture);
            }
        }

        public static string Fields__Reference_Size_ {
            get {
                return ResourceManager.GetString("Fields__Reference_Size_", resourceCulture);
            }
        }

        public static string Fields__Sample_Name_ {
            get {
                return ResourceManager.GetString("Fields__Sample_Name_", resourceCulture);
            }
        }

        public static string Fields__Sample_Pan_Mass_ {
            get {
                return ResourceManager.GetString("Fields__Sample_Pan_Mass_", resourceCulture);
            }
        }

        public static string Fields__Sample_Pan_No_ {
            get {
                return ResourceManager.GetString("Fields__Sample_Pan_No_", resourceCulture);
            }
        }

        public static string Fields__Sample_Size_ {
            get {
                return ResourceManager.GetString("Fields__Sample_Size_", resourceCulture);
            }
        }

        public static string Fields__Segments_ {
            get {
                return ResourceManager.GetString("Fields__Segments_", resourceCulture);
            }
        }

        public static string Fields__SerialNo_ {
            get {
                return ResourceManager.GetString("Fields__SerialNo_", resourceCulture);
            }
        }

        public static string Fields__Signals_ {
            get {
                return ResourceManager.GetString("Fields__Signals_", resourceCulture);
            }
        }

        public static string Fields__Test_Type_ {
            get {
                return ResourceManager.GetString("Fields__Test_Type_", resourceCulture);
            }
        }

        public static string FileAccessError {
            get {
                return ResourceManager.GetString("FileAccessError", resourceCulture);
            }
        }
        
        public static string FileAccessFailed {
            get {
                return ResourceManager.GetString("FileAccessFailed", resourceCulture);
            }
        }
        
        public static string FileAlreadyTransformed {
            get {
                return ResourceManager.GetString("FileAlreadyTransformed", resourceCulture);
            }
        }
        
        public static string FileFromHigherVersionUknownFormat {
            get {
                return ResourceManager.GetString("FileFromHigherVersionUknownFormat", resourceCulture);
            }
        }
        
        public static string FileHasNoEnoughPoints {
            get {
                return ResourceManager.GetString("FileHasNoEnoughPoints", resourceCulture);
            }
        }
        
        public static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        public static string FileNameModifierASTMKinetics {
            get {
                return ResourceManager.GetString("FileNameModifierASTMKinetics", resourceCulture);
            }
        }
        
        public static string FileNameModifierBaselineCalibration {
            get {
                return ResourceManager.GetString("FileNameModifierBaselineCalibration", resourceCulture);
            }
        }
        
        public static string FileNameModifierBDKinetics {
            get {
                return ResourceManager.GetString("FileNameModifierBDKinetics", resourceCulture);
            }
        }
        
        public static string FileNameModifierCpCal {
            get {
                return ResourceManager.GetString("FileNameModifierCpCal", resourceCulture);
            }
        }
        
        public static string FileNameModifierCTECalSet {
            get {
                return ResourceManager.GetString("FileNameModifierCTECalSet", resourceCulture);
            }
        }
        
        public static string FileNameModifierDtaCalSet {
            get {
                return ResourceManager.GetString("FileNameModifierDtaCalSet", resourceCulture);
            }
        }
        
        public static string FileNameModifierHeatFlowCalibration {
            get {
                return ResourceManager.GetString("FileNameModifierHeatFlowCalibration", resourceCulture);
            }
        }
        
        public static string FileNameModifierMTMACTECalSet {
            get {
                return ResourceManager.GetString("FileNameModifierMTMACTECalSet", resourceCulture);
            }
        }
        
        public static string FileNameModifierPurity {
            get {
                return ResourceManager.GetString("FileNameModifierPurity", resourceCulture);
            }
        }
        
        public static string FileNameModifierSAHumidityVerSet {
            get {
                return ResourceManager.GetString("FileNameModifierSAHumidityVerSet", resourceCulture);
            }
        }
        
        public static string FileNameModifierTempCalSet {
            get {
                return ResourceManager.GetString("FileNameModifierTempCalSet", resourceCulture);
            }
        }
        
        public static string FileNameModifierTempKCellAllCalSet {
            get {
                return ResourceManager.GetString("FileNameModifierTempKCellAllCalSet", resourceCulture);
            }
        }
        
        public static string FileNameModifierTempOff {
            get {
                return ResourceManager.GetString("FileNameModifierTempOff", resourceCulture);
            }
        }
        
        public static string FileNameModifierTempOnlyCalSet {
            get {
                return ResourceManager.GetString("FileNameModifierTempOnlyCalSet", resourceCulture);
            }
        }
        
        public static string FileNameModifierTGAKineticsHeatingRate {
            get {
                return ResourceManager.GetString("FileNameModifierTGAKineticsHeatingRate", resourceCulture);
            }
        }
        
        public static string FileNameModifierTGAMagnetCalSet {
            get {
                return ResourceManager.GetString("FileNameModifierTGAMagnetCalSet", resourceCulture);
            }
        }
        
        public static string FileNameModifierTGATempCalSet {
            get {
                return ResourceManager.GetString("FileNameModifierTGATempCalSet", resourceCulture);
            }
        }
        
        public static string FileNameModifierTMATempCalSet {
            get {
                return ResourceManager.GetString("FileNameModifierTMATempCalSet", resourceCulture);
            }
        }
        
        public static string FileNameModifierTZeroCalibration {
            get {
                return ResourceManager.GetString("FileNameModifierTZeroCalibration", resourceCulture);
            }
        }
        
        public static string FileNameModifierWeightCalibration {
            get {
                return ResourceManager.GetString("FileNameModifierWeightCalibration", resourceCulture);
            }
        }
        
        public static string FileNameModifierWtTempCal {
            get {
                return ResourceManager.GetString("FileNameModifierWtTempCal", resourceCulture);
            }
        }
        
        public static string FileNamePrefix {
            get {
                return ResourceManager.GetString("FileNamePrefix", resourceCulture);
            }
        }
        
        public static string FileNotAccesible {
            get {
                return ResourceManager.GetString("FileNotAccesible", resourceCulture);
            }
        }
        
        public static string FileNotFoundTitle {
            get {
                return ResourceManager.GetString("FileNotFoundTitle", resourceCulture);
            }
        }
        
        public static string FilePath {
            get {
                return ResourceManager.GetString("FilePath", resourceCulture);
            }
        }
        
        public static string FilesHaveBeenCopied {
            get {
                return ResourceManager.GetString("FilesHaveBeenCopied", resourceCulture);
            }
        }
        
        public static string FileVersion {
            get {
                return ResourceManager.GetString("FileVersion", resourceCulture);
            }
        }
        
        public static string Fill {
            get {
                return ResourceManager.GetString("Fill", resourceCulture);
            }
        }
        
        public static string FillCooler {
            get {
                return ResourceManager.GetString("FillCooler", resourceCulture);
            }
        }
        
        public static string FilldownandIncrement {
            get {
                return ResourceManager.GetString("FilldownandIncrement", resourceCulture);
            }
        }
        
        public static string FilldownSelectedData {
            get {
                return ResourceManager.GetString("FilldownSelectedData", resourceCulture);
            }
        }
        
        public static string FillLn2p {
            get {
                return ResourceManager.GetString("FillLn2p", resourceCulture);
            }
        }
        
        public static string FillTheListFromASequenceFile {
            get {
                return ResourceManager.GetString("FillTheListFromASequenceFile", resourceCulture);
            }
        }
        
        public static string FillupandDecrement {
            get {
                return ResourceManager.GetString("FillupandDecrement", resourceCulture);
            }
        }
        
        public static string FillupSelectedData {
            get {
                return ResourceManager.GetString("FillupSelectedData", resourceCulture);
            }
        }
        
        public static string FilmFiberoffset {
            get {
                return ResourceManager.GetString("FilmFiberoffset", resourceCulture);
            }
        }
        
        public static string FilmORFiber {
            get {
                return ResourceManager.GetString("FilmORFiber", resourceCulture);
            }
        }
        
        public static string FinalDisplacement {
            get {
                return ResourceManager.GetString("FinalDisplacement", resourceCulture);
            }
        }
        
        public static string FinalForce {
            get {
                return ResourceManager.GetString("FinalForce", resourceCulture);
            }
        }
        
        public static string FinalHumidity {
            get {
                return ResourceManager.GetString("FinalHumidity", resourceCulture);
            }
        }
        
        public static string FinalRate {
            get {
                return ResourceManager.GetString("FinalRate", resourceCulture);
            }
        }
        
        public static string FinalStrain {
            get {
                return ResourceManager.GetString("FinalStrain", resourceCulture);
            }
        }
        
        public static string FinalStress {
            get {
                return ResourceManager.GetString("FinalStress", resourceCulture);
            }
        }
        
        public static string FinalTemperature {
            get {
                return ResourceManager.GetString("FinalTemperature", resourceCulture);
            }
        }
        
        public static string FinnedAirCooler {
            get {
                return ResourceManager.GetString("FinnedAirCooler", resourceCulture);
            }
        }
        
        public static string FirmwareInstall {
            get {
                return ResourceManager.GetString("FirmwareInstall", resourceCulture);
            }
        }
        
        public static string FirmwareInstallation {
            get {
                return ResourceManager.GetString("FirmwareInstallation", resourceCulture);
            }
        }
        
        public static string FixedPower {
            get {
                return ResourceManager.GetString("FixedPower", resourceCulture);
            }
        }
        
        public static string FlangeTemperature {
            get {
                return ResourceManager.GetString("FlangeTemperature", resourceCulture);
            }
        }
        
        public static string Flexural {
            get {
                return ResourceManager.GetString("Flexural", resourceCulture);
            }
        }
        
        public static string Flow {
            get {
                return ResourceManager.GetString("Flow", resourceCulture);
            }
        }
        
        public static string FlowRate {
            get {
                return ResourceManager.GetString("FlowRate", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap folder {
            get {
                object obj = ResourceManager.GetObject("folder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap folder_cubes {
            get {
                object obj = ResourceManager.GetObject("folder_cubes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap folder_into {
            get {
                object obj = ResourceManager.GetObject("folder_into", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap folder_out {
            get {
                object obj = ResourceManager.GetObject("folder_out", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap folder_out1 {
            get {
                object obj = ResourceManager.GetObject("folder_out1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string FolderAccessFailed {
            get {
                return ResourceManager.GetString("FolderAccessFailed", resourceCulture);
            }
        }
        
        public static string FolderAccessFailedTitle {
            get {
                return ResourceManager.GetString("FolderAccessFailedTitle", resourceCulture);
            }
        }
        
        public static string For {
            get {
                return ResourceManager.GetString("For", resourceCulture);
            }
        }
        
        public static string Force {
            get {
                return ResourceManager.GetString("Force", resourceCulture);
            }
        }
        
        public static string Force_1 {
            get {
                return ResourceManager.GetString("Force_1", resourceCulture);
            }
        }
        
        public static string Force_2 {
            get {
                return ResourceManager.GetString("Force_2", resourceCulture);
            }
        }
        
        public static string Force_3 {
            get {
                return ResourceManager.GetString("Force_3", resourceCulture);
            }
        }
        
        public static string Force1 {
            get {
                return ResourceManager.GetString("Force1", resourceCulture);
            }
        }
        
        public static string Force2 {
            get {
                return ResourceManager.GetString("Force2", resourceCulture);
            }
        }
        
        public static string Force3 {
            get {
                return ResourceManager.GetString("Force3", resourceCulture);
            }
        }
        
        public static string ForceAmplitude {
            get {
                return ResourceManager.GetString("ForceAmplitude", resourceCulture);
            }
        }
        
        public static string ForceCalAppliedForces {
            get {
                return ResourceManager.GetString("ForceCalAppliedForces", resourceCulture);
            }
        }
        
        public static string ForceCalibration {
            get {
                return ResourceManager.GetString("ForceCalibration", resourceCulture);
            }
        }
        
        public static string ForceCalPriorSegments {
            get {
                return ResourceManager.GetString("ForceCalPriorSegments", resourceCulture);
            }
        }
        
        public static string ForceCalWeightsForCal {
            get {
                return ResourceManager.GetString("ForceCalWeightsForCal", resourceCulture);
            }
        }
        
        public static string ForceCreep {
            get {
                return ResourceManager.GetString("ForceCreep", resourceCulture);
            }
        }
        
        public static string ForceCreepDescription {
            get {
                return ResourceManager.GetString("ForceCreepDescription", resourceCulture);
            }
        }
        
        public static string ForceCreepRHDescription {
            get {
                return ResourceManager.GetString("ForceCreepRHDescription", resourceCulture);
            }
        }
        
        public static string ForceFrequency {
            get {
                return ResourceManager.GetString("ForceFrequency", resourceCulture);
            }
        }
        
        public static string ForceProcessProgress1 {
            get {
                return ResourceManager.GetString("ForceProcessProgress1", resourceCulture);
            }
        }
        
        public static string ForceProcessProgress2 {
            get {
                return ResourceManager.GetString("ForceProcessProgress2", resourceCulture);
            }
        }
        
        public static string ForceProcessProgress3 {
            get {
                return ResourceManager.GetString("ForceProcessProgress3", resourceCulture);
            }
        }
        
        public static string ForceProcessStart {
            get {
                return ResourceManager.GetString("ForceProcessStart", resourceCulture);
            }
        }
        
        public static string ForceProcessStep1Done {
            get {
                return ResourceManager.GetString("ForceProcessStep1Done", resourceCulture);
            }
        }
        
        public static string ForceProcessStep1Fail {
            get {
                return ResourceManager.GetString("ForceProcessStep1Fail", resourceCulture);
            }
        }
        
        public static string ForceProcessStep2Done {
            get {
                return ResourceManager.GetString("ForceProcessStep2Done", resourceCulture);
            }
        }
        
        public static string ForceProcessStep2Fail {
            get {
                return ResourceManager.GetString("ForceProcessStep2Fail", resourceCulture);
            }
        }
        
        public static string ForceProcessStep3Fail {
            get {
                return ResourceManager.GetString("ForceProcessStep3Fail", resourceCulture);
            }
        }
        
        public static string ForceProcessStop {
            get {
                return ResourceManager.GetString("ForceProcessStop", resourceCulture);
            }
        }
        
        public static string ForceProcessSuccess {
            get {
                return ResourceManager.GetString("ForceProcessSuccess", resourceCulture);
            }
        }
        
        public static string ForceRamp {
            get {
                return ResourceManager.GetString("ForceRamp", resourceCulture);
            }
        }
        
        public static string ForceRampDescription {
            get {
                return ResourceManager.GetString("ForceRampDescription", resourceCulture);
            }
        }
        
        public static string ForceRampRHDescription {
            get {
                return ResourceManager.GetString("ForceRampRHDescription", resourceCulture);
            }
        }
        
        public static string ForceTare {
            get {
                return ResourceManager.GetString("ForceTare", resourceCulture);
            }
        }
        
        public static string ForceTempRamp {
            get {
                return ResourceManager.GetString("ForceTempRamp", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap form_green {
            get {
                object obj = ResourceManager.GetObject("form_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap form_green2 {
            get {
                object obj = ResourceManager.GetObject("form_green2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Format_Untitled_0_ {
            get {
                return ResourceManager.GetString("Format_Untitled_0_", resourceCulture);
            }
        }
        
        public static string FormatError {
            get {
                return ResourceManager.GetString("FormatError", resourceCulture);
            }
        }
        
        public static string Forming {
            get {
                return ResourceManager.GetString("Forming", resourceCulture);
            }
        }
        
        public static string FormingGas {
            get {
                return ResourceManager.GetString("FormingGas", resourceCulture);
            }
        }
        
        public static string FormingGasNotCompatibleWithOxygenOrAir {
            get {
                return ResourceManager.GetString("FormingGasNotCompatibleWithOxygenOrAir", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap forward {
            get {
                object obj = ResourceManager.GetObject("forward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string FrameRate {
            get {
                return ResourceManager.GetString("FrameRate", resourceCulture);
            }
        }
        
        public static string FramesPerMinute {
            get {
                return ResourceManager.GetString("FramesPerMinute", resourceCulture);
            }
        }
        
        public static string Frequency {
            get {
                return ResourceManager.GetString("Frequency", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap funnel {
            get {
                object obj = ResourceManager.GetObject("funnel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap funnel_delete {
            get {
                object obj = ResourceManager.GetObject("funnel_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap funnel_edit {
            get {
                object obj = ResourceManager.GetObject("funnel_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap furnace {
            get {
                object obj = ResourceManager.GetObject("furnace", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Furnace___ {
            get {
                return ResourceManager.GetString("Furnace___", resourceCulture);
            }
        }
        
        public static string FurnaceBias {
            get {
                return ResourceManager.GetString("FurnaceBias", resourceCulture);
            }
        }
        
        public static string FurnaceCannotOpenPressure {
            get {
                return ResourceManager.GetString("FurnaceCannotOpenPressure", resourceCulture);
            }
        }
        
        public static string FurnaceCannotOpenTemperature {
            get {
                return ResourceManager.GetString("FurnaceCannotOpenTemperature", resourceCulture);
            }
        }
        
        public static string FurnaceCannotOpenTempPressure {
            get {
                return ResourceManager.GetString("FurnaceCannotOpenTempPressure", resourceCulture);
            }
        }
        
        public static string FurnaceClosed {
            get {
                return ResourceManager.GetString("FurnaceClosed", resourceCulture);
            }
        }
        
        public static string FurnaceClosing {
            get {
                return ResourceManager.GetString("FurnaceClosing", resourceCulture);
            }
        }
        
        public static string FurnaceCurrent {
            get {
                return ResourceManager.GetString("FurnaceCurrent", resourceCulture);
            }
        }
        
        public static string FurnaceDown {
            get {
                return ResourceManager.GetString("FurnaceDown", resourceCulture);
            }
        }
        
        public static string FurnaceInMotion {
            get {
                return ResourceManager.GetString("FurnaceInMotion", resourceCulture);
            }
        }
        
        public static string FurnaceMotion {
            get {
                return ResourceManager.GetString("FurnaceMotion", resourceCulture);
            }
        }
        
        public static string FurnaceMoving {
            get {
                return ResourceManager.GetString("FurnaceMoving", resourceCulture);
            }
        }
        
        public static string FurnaceNotOpen {
            get {
                return ResourceManager.GetString("FurnaceNotOpen", resourceCulture);
            }
        }
        
        public static string FurnaceOpening {
            get {
                return ResourceManager.GetString("FurnaceOpening", resourceCulture);
            }
        }
        
        public static string FurnaceOpenMustBeEnabled {
            get {
                return ResourceManager.GetString("FurnaceOpenMustBeEnabled", resourceCulture);
            }
        }
        
        public static string FurnacePosition {
            get {
                return ResourceManager.GetString("FurnacePosition", resourceCulture);
            }
        }
        
        public static string FurnacePositionCalibrating {
            get {
                return ResourceManager.GetString("FurnacePositionCalibrating", resourceCulture);
            }
        }
        
        public static string FurnaceRoomTemp {
            get {
                return ResourceManager.GetString("FurnaceRoomTemp", resourceCulture);
            }
        }
        
        public static string FurnaceSerialNumber {
            get {
                return ResourceManager.GetString("FurnaceSerialNumber", resourceCulture);
            }
        }
        
        public static string FurnaceTempCorr {
            get {
                return ResourceManager.GetString("FurnaceTempCorr", resourceCulture);
            }
        }
        
        public static string FurnaceUp {
            get {
                return ResourceManager.GetString("FurnaceUp", resourceCulture);
            }
        }
        
        public static string FurnaceVoltage {
            get {
                return ResourceManager.GetString("FurnaceVoltage", resourceCulture);
            }
        }
        
        public static string g {
            get {
                return ResourceManager.GetString("g", resourceCulture);
            }
        }
        
        public static string Gas {
            get {
                return ResourceManager.GetString("Gas", resourceCulture);
            }
        }
        
        public static string Gas1 {
            get {
                return ResourceManager.GetString("Gas1", resourceCulture);
            }
        }
        
        public static string Gas1Type {
            get {
                return ResourceManager.GetString("Gas1Type", resourceCulture);
            }
        }
        
        public static string Gas2 {
            get {
                return ResourceManager.GetString("Gas2", resourceCulture);
            }
        }
        
        public static string Gas2Type {
            get {
                return ResourceManager.GetString("Gas2Type", resourceCulture);
            }
        }
        
        public static string Gas3 {
            get {
                return ResourceManager.GetString("Gas3", resourceCulture);
            }
        }
        
        public static string Gas3Type {
            get {
                return ResourceManager.GetString("Gas3Type", resourceCulture);
            }
        }
        
        public static string Gas4Conc {
            get {
                return ResourceManager.GetString("Gas4Conc", resourceCulture);
            }
        }
        
        public static string Gas4ConcChanged {
            get {
                return ResourceManager.GetString("Gas4ConcChanged", resourceCulture);
            }
        }
        
        public static string Gas4Type {
            get {
                return ResourceManager.GetString("Gas4Type", resourceCulture);
            }
        }
        
        public static string GasA {
            get {
                return ResourceManager.GetString("GasA", resourceCulture);
            }
        }
        
        public static string GasB {
            get {
                return ResourceManager.GetString("GasB", resourceCulture);
            }
        }
        
        public static string GasConnection {
            get {
                return ResourceManager.GetString("GasConnection", resourceCulture);
            }
        }
    }
}
