namespace CalroVex.ThermalResources.Properties {
    public partial class Resources {
        
        public static string CpStandards {
            get {
                return ResourceManager.GetString("CpStandards", resourceCulture);
            }
        }
        
        public static string CpStandardsInformation {
            get {
                return ResourceManager.GetString("CpStandardsInformation", resourceCulture);
            }
        }
        
        public static string CpStandardsTitle {
            get {
                return ResourceManager.GetString("CpStandardsTitle", resourceCulture);
            }
        }
        
        public static string CpStandardVariableFactory_CreateCpUserVariables_Heat_Capacity_ {
            get {
                return ResourceManager.GetString("CpStandardVariableFactory_CreateCpUserVariables_Heat_Capacity_", resourceCulture);
            }
        }

        public static string CpValues {
            get {
                return ResourceManager.GetString("CpValues", resourceCulture);
            }
        }

        public static string CreateANewSequence {
            get {
                return ResourceManager.GetString("CreateANewSequence", resourceCulture);
            }
        }
        
        public static string CreateCalibrationTitleFormat {
            get {
                return ResourceManager.GetString("CreateCalibrationTitleFormat", resourceCulture);
            }
        }
        
        public static string CreateCopyLocalStorageFileFailed {
            get {
                return ResourceManager.GetString("CreateCopyLocalStorageFileFailed", resourceCulture);
            }
        }
        
        public static string CreateNew {
            get {
                return ResourceManager.GetString("CreateNew", resourceCulture);
            }
        }
        
        public static string CreateNewRuns {
            get {
                return ResourceManager.GetString("CreateNewRuns", resourceCulture);
            }
        }
        
        public static string Creep {
            get {
                return ResourceManager.GetString("Creep", resourceCulture);
            }
        }
        
        public static string CreepCompliance {
            get {
                return ResourceManager.GetString("CreepCompliance", resourceCulture);
            }
        }
        
        public static string CTE {
            get {
                return ResourceManager.GetString("CTE", resourceCulture);
            }
        }
        
        public static string CTECalibration {
            get {
                return ResourceManager.GetString("CTECalibration", resourceCulture);
            }
        }
        
        public static string CTECalibrationStandards {
            get {
                return ResourceManager.GetString("CTECalibrationStandards", resourceCulture);
            }
        }
        
        public static string CTEConstant {
            get {
                return ResourceManager.GetString("CTEConstant", resourceCulture);
            }
        }
        
        public static string CTESignal {
            get {
                return ResourceManager.GetString("CTESignal", resourceCulture);
            }
        }
        
        public static string CTEStandaards {
            get {
                return ResourceManager.GetString("CTEStandaards", resourceCulture);
            }
        }
        
        public static string CTEStd {
            get {
                return ResourceManager.GetString("CTEStd", resourceCulture);
            }
        }
        
        public static string Curie {
            get {
                return ResourceManager.GetString("Curie", resourceCulture);
            }
        }
        
        public static string CurieCalNameTemplate {
            get {
                return ResourceManager.GetString("CurieCalNameTemplate", resourceCulture);
            }
        }
        
        public static string CuriePoint {
            get {
                return ResourceManager.GetString("CuriePoint", resourceCulture);
            }
        }
        
        public static string CuriePointStandards {
            get {
                return ResourceManager.GetString("CuriePointStandards", resourceCulture);
            }
        }
        
        public static string CurieTemp {
            get {
                return ResourceManager.GetString("CurieTemp", resourceCulture);
            }
        }
        
        public static string CurieTempMeas {
            get {
                return ResourceManager.GetString("CurieTempMeas", resourceCulture);
            }
        }
        
        public static string CurieTempRef {
            get {
                return ResourceManager.GetString("CurieTempRef", resourceCulture);
            }
        }
        
        public static string CurrentLength {
            get {
                return ResourceManager.GetString("CurrentLength", resourceCulture);
            }
        }
        
        public static string CurrentlyTaring {
            get {
                return ResourceManager.GetString("CurrentlyTaring", resourceCulture);
            }
        }
        
        public static string CurrentPan {
            get {
                return ResourceManager.GetString("CurrentPan", resourceCulture);
            }
        }
        
        public static string CurrentVersion {
            get {
                return ResourceManager.GetString("CurrentVersion", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string CustomDescription {
            get {
                return ResourceManager.GetString("CustomDescription", resourceCulture);
            }
        }
        
        public static string CustomizeColumns {
            get {
                return ResourceManager.GetString("CustomizeColumns", resourceCulture);
            }
        }
        
        public static string Customized {
            get {
                return ResourceManager.GetString("Customized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap cut {
            get {
                object obj = ResourceManager.GetObject("cut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CycleComplete {
            get {
                return ResourceManager.GetString("CycleComplete", resourceCulture);
            }
        }
        
        public static string CycleTest {
            get {
                return ResourceManager.GetString("CycleTest", resourceCulture);
            }
        }
        
        public static string CycleTestDescription {
            get {
                return ResourceManager.GetString("CycleTestDescription", resourceCulture);
            }
        }
        
        public static string CycleTrayTest {
            get {
                return ResourceManager.GetString("CycleTrayTest", resourceCulture);
            }
        }
        
        public static string CycleValueMustBeBetween {
            get {
                return ResourceManager.GetString("CycleValueMustBeBetween", resourceCulture);
            }
        }
        
        public static string Cyclic {
            get {
                return ResourceManager.GetString("Cyclic", resourceCulture);
            }
        }
        
        public static string CyclingCapsule {
            get {
                return ResourceManager.GetString("CyclingCapsule", resourceCulture);
            }
        }
        
        public static string Cyclopentane {
            get {
                return ResourceManager.GetString("Cyclopentane", resourceCulture);
            }
        }
        
        public static string Daily {
            get {
                return ResourceManager.GetString("Daily", resourceCulture);
            }
        }
        
        public static string Data {
            get {
                return ResourceManager.GetString("Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap data_connection {
            get {
                object obj = ResourceManager.GetObject("data_connection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap data_copy {
            get {
                object obj = ResourceManager.GetObject("data_copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap data_ok {
            get {
                object obj = ResourceManager.GetObject("data_ok", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DataArrayHasNotBeenInitialized {
            get {
                return ResourceManager.GetString("DataArrayHasNotBeenInitialized", resourceCulture);
            }
        }
        
        public static string DatabaseBackupFileCannotBeFound {
            get {
                return ResourceManager.GetString("DatabaseBackupFileCannotBeFound", resourceCulture);
            }
        }
        
        public static string DatabaseBackupHasCompleted {
            get {
                return ResourceManager.GetString("DatabaseBackupHasCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DataCollectionRate {
            get {
                object obj = ResourceManager.GetObject("DataCollectionRate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DataError {
            get {
                return ResourceManager.GetString("DataError", resourceCulture);
            }
        }

        public static string DatafileOpenFilterString {
            get {
                return ResourceManager.GetString("DatafileOpenFilterString", resourceCulture);
            }
        }

        public static string DataFileOpenFilterStringTrios {
            get {
                return ResourceManager.GetString("DataFileOpenFilterStringTrios", resourceCulture);
            }
        }
        
        public static string DataMode {
            get {
                return ResourceManager.GetString("DataMode", resourceCulture);
            }
        }
        
        public static string DataModeParam {
            get {
                return ResourceManager.GetString("DataModeParam", resourceCulture);
            }
        }
        
        public static string DataStoreOff {
            get {
                return ResourceManager.GetString("DataStoreOff", resourceCulture);
            }
        }
        
        public static string DataStoreOn {
            get {
                return ResourceManager.GetString("DataStoreOn", resourceCulture);
            }
        }
        
        public static string DateApplied {
            get {
                return ResourceManager.GetString("DateApplied", resourceCulture);
            }
        }
        
        public static string dbCuriePtCalData_dbCuriePtCalData_Incorrect_calibration_data_type__Copy_failed_ {
            get {
                return ResourceManager.GetString("dbCuriePtCalData_dbCuriePtCalData_Incorrect_calibration_data_type__Copy_failed_", resourceCulture);
            }
        }
        
        public static string DBLostConnectionContent {
            get {
                return ResourceManager.GetString("DBLostConnectionContent", resourceCulture);
            }
        }
        
        public static string DBLostConnectionTitle {
            get {
                return ResourceManager.GetString("DBLostConnectionTitle", resourceCulture);
            }
        }
        
        public static string dbStdHCCalData_dbStdHCCalData_Incorrect_calibration_data_type_ {
            get {
                return ResourceManager.GetString("dbStdHCCalData_dbStdHCCalData_Incorrect_calibration_data_type_", resourceCulture);
            }
        }
        
        public static string dbTZeroCalData_dbTZeroCalData_Incorrect_calibration_data_type__Copy_failed_ {
            get {
                return ResourceManager.GetString("dbTZeroCalData_dbTZeroCalData_Incorrect_calibration_data_type__Copy_failed_", resourceCulture);
            }
        }
        
        public static string dbTZeroCalData_dbTZeroCalData_Unknown {
            get {
                return ResourceManager.GetString("dbTZeroCalData_dbTZeroCalData_Unknown", resourceCulture);
            }
        }
        
        public static string dbTZeroCalData_ToString_AM {
            get {
                return ResourceManager.GetString("dbTZeroCalData_ToString_AM", resourceCulture);
            }
        }
        
        public static string dbTZeroCalData_ToString_PM {
            get {
                return ResourceManager.GetString("dbTZeroCalData_ToString_PM", resourceCulture);
            }
        }
        
        public static string DControlTerm {
            get {
                return ResourceManager.GetString("DControlTerm", resourceCulture);
            }
        }
        
        public static string DecruptStringFunctionFailed {
            get {
                return ResourceManager.GetString("DecruptStringFunctionFailed", resourceCulture);
            }
        }
        
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        public static string DefaultAnalysisModel {
            get {
                return ResourceManager.GetString("DefaultAnalysisModel", resourceCulture);
            }
        }
        
        public static string DefaultFileName {
            get {
                return ResourceManager.GetString("DefaultFileName", resourceCulture);
            }
        }
        
        public static string DefaultFilePath {
            get {
                return ResourceManager.GetString("DefaultFilePath", resourceCulture);
            }
        }
        
        public static string DefaultPreloadForce {
            get {
                return ResourceManager.GetString("DefaultPreloadForce", resourceCulture);
            }
        }
        
        public static string DefaultReferenceTableLoaded {
            get {
                return ResourceManager.GetString("DefaultReferenceTableLoaded", resourceCulture);
            }
        }
        
        public static string DefaultString {
            get {
                return ResourceManager.GetString("DefaultString", resourceCulture);
            }
        }
        
        public static string DegreesC {
            get {
                return ResourceManager.GetString("DegreesC", resourceCulture);
            }
        }
        
        public static string Delay {
            get {
                return ResourceManager.GetString("Delay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap delete {
            get {
                object obj = ResourceManager.GetObject("delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap delete2 {
            get {
                object obj = ResourceManager.GetObject("delete2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap delete21 {
            get {
                object obj = ResourceManager.GetObject("delete21", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DeleteAllRunExcepttheScheduledRun {
            get {
                return ResourceManager.GetString("DeleteAllRunExcepttheScheduledRun", resourceCulture);
            }
        }
        
        public static string DeleteAllRuns {
            get {
                return ResourceManager.GetString("DeleteAllRuns", resourceCulture);
            }
        }
        
        public static string DeleteAllRunsExcepttheSelectedRun {
            get {
                return ResourceManager.GetString("DeleteAllRunsExcepttheSelectedRun", resourceCulture);
            }
        }
        
        public static string DeleteCalibrationRecord {
            get {
                return ResourceManager.GetString("DeleteCalibrationRecord", resourceCulture);
            }
        }
        
        public static string DeleteCalibrationRecords {
            get {
                return ResourceManager.GetString("DeleteCalibrationRecords", resourceCulture);
            }
        }
        
        public static string DeleteCalRecords {
            get {
                return ResourceManager.GetString("DeleteCalRecords", resourceCulture);
            }
        }
        
        public static string DeleteProcedureConfirm {
            get {
                return ResourceManager.GetString("DeleteProcedureConfirm", resourceCulture);
            }
        }
        
        public static string DeleteProcedureConfirmHeader {
            get {
                return ResourceManager.GetString("DeleteProcedureConfirmHeader", resourceCulture);
            }
        }
        
        public static string DeleteRun {
            get {
                return ResourceManager.GetString("DeleteRun", resourceCulture);
            }
        }
        
        public static string DeleteSegment {
            get {
                return ResourceManager.GetString("DeleteSegment", resourceCulture);
            }
        }
        
        public static string DeltaLengthFilteredWithoutCTE {
            get {
                return ResourceManager.GetString("DeltaLengthFilteredWithoutCTE", resourceCulture);
            }
        }
        
        public static string DeltaT {
            get {
                return ResourceManager.GetString("DeltaT", resourceCulture);
            }
        }
        
        public static string DeltaT0 {
            get {
                return ResourceManager.GetString("DeltaT0", resourceCulture);
            }
        }
        
        public static string DeltaT0A {
            get {
                return ResourceManager.GetString("DeltaT0A", resourceCulture);
            }
        }
        
        public static string DeltaT0B {
            get {
                return ResourceManager.GetString("DeltaT0B", resourceCulture);
            }
        }
        
        public static string DeltaT0C {
            get {
                return ResourceManager.GetString("DeltaT0C", resourceCulture);
            }
        }
        
        public static string DeltaT0Offset {
            get {
                return ResourceManager.GetString("DeltaT0Offset", resourceCulture);
            }
        }
        
        public static string DeltaT0R {
            get {
                return ResourceManager.GetString("DeltaT0R", resourceCulture);
            }
        }
        
        public static string DeltaT0Slope {
            get {
                return ResourceManager.GetString("DeltaT0Slope", resourceCulture);
            }
        }
        
        public static string DeltaTCalibration {
            get {
                return ResourceManager.GetString("DeltaTCalibration", resourceCulture);
            }
        }
        
        public static string DeltaTEmptyValuesGreaterThanSapphire {
            get {
                return ResourceManager.GetString("DeltaTEmptyValuesGreaterThanSapphire", resourceCulture);
            }
        }
        
        public static string DeltaTOffset {
            get {
                return ResourceManager.GetString("DeltaTOffset", resourceCulture);
            }
        }
        
        public static string DeltaTSlope {
            get {
                return ResourceManager.GetString("DeltaTSlope", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string DeselectAll {
            get {
                return ResourceManager.GetString("DeselectAll", resourceCulture);
            }
        }
        
        public static string DeserializeXmlStringFailed {
            get {
                return ResourceManager.GetString("DeserializeXmlStringFailed", resourceCulture);
            }
        }
        
        public static string Design {
            get {
                return ResourceManager.GetString("Design", resourceCulture);
            }
        }
        
        public static string DesignFileOpenFilter {
            get {
                return ResourceManager.GetString("DesignFileOpenFilter", resourceCulture);
            }
        }
        
        public static string DesignQueue {
            get {
                return ResourceManager.GetString("DesignQueue", resourceCulture);
            }
        }
        
        public static string DesignRun {
            get {
                return ResourceManager.GetString("DesignRun", resourceCulture);
            }
        }
        
        public static string DesignView {
            get {
                return ResourceManager.GetString("DesignView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap designview1 {
            get {
                object obj = ResourceManager.GetObject("designview1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DesignViewProperties {
            get {
                return ResourceManager.GetString("DesignViewProperties", resourceCulture);
            }
        }
        
        public static string Desorption {
            get {
                return ResourceManager.GetString("Desorption", resourceCulture);
            }
        }
        
        public static string DialogBoxErrorOpeningFiles {
            get {
                return ResourceManager.GetString("DialogBoxErrorOpeningFiles", resourceCulture);
            }
        }
        
        public static string DialogBoxOpeningFilesTitle {
            get {
                return ResourceManager.GetString("DialogBoxOpeningFilesTitle", resourceCulture);
            }
        }
        
        public static string Diameter {
            get {
                return ResourceManager.GetString("Diameter", resourceCulture);
            }
        }
        
        public static string Dilatometer {
            get {
                return ResourceManager.GetString("Dilatometer", resourceCulture);
            }
        }
        
        public static string DimensionChange {
            get {
                return ResourceManager.GetString("DimensionChange", resourceCulture);
            }
        }
        
        public static string DimensionChangeNormalized {
            get {
                return ResourceManager.GetString("DimensionChangeNormalized", resourceCulture);
            }
        }
        
        public static string DimensionChangeOffset {
            get {
                return ResourceManager.GetString("DimensionChangeOffset", resourceCulture);
            }
        }
        
        public static string DimensionChangeOffsetChanged {
            get {
                return ResourceManager.GetString("DimensionChangeOffsetChanged", resourceCulture);
            }
        }
        
        public static string DimensionChangeUncalibrated {
            get {
                return ResourceManager.GetString("DimensionChangeUncalibrated", resourceCulture);
            }
        }
        
        public static string DirectCpCalibration {
            get {
                return ResourceManager.GetString("DirectCpCalibration", resourceCulture);
            }
        }
        
        public static string DirectCpSentSuccessfully {
            get {
                return ResourceManager.GetString("DirectCpSentSuccessfully", resourceCulture);
            }
        }
        
        public static string DirectHeatCapacity {
            get {
                return ResourceManager.GetString("DirectHeatCapacity", resourceCulture);
            }
        }
        
        public static string DirHeatCapacity {
            get {
                return ResourceManager.GetString("DirHeatCapacity", resourceCulture);
            }
        }
        
        public static string Disable_Disable_Event {
            get {
                return ResourceManager.GetString("Disable_Disable_Event", resourceCulture);
            }
        }
        
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DisabledStartTray {
            get {
                object obj = ResourceManager.GetObject("DisabledStartTray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DisableHeaterPower {
            get {
                return ResourceManager.GetString("DisableHeaterPower", resourceCulture);
            }
        }
        
        public static string DisablePower {
            get {
                return ResourceManager.GetString("DisablePower", resourceCulture);
            }
        }
        
        public static string DiscardPanInWasteBin {
            get {
                return ResourceManager.GetString("DiscardPanInWasteBin", resourceCulture);
            }
        }
        
        public static string DisconnectWarning {
            get {
                return ResourceManager.GetString("DisconnectWarning", resourceCulture);
            }
        }
        
        public static string DisconnetError {
            get {
                return ResourceManager.GetString("DisconnetError", resourceCulture);
            }
        }
        
        public static string DiscoveryDSC {
            get {
                return ResourceManager.GetString("DiscoveryDSC", resourceCulture);
            }
        }
        
        public static string DiscoveryHR2 {
            get {
                return ResourceManager.GetString("DiscoveryHR2", resourceCulture);
            }
        }
        
        public static string DiscoveryHR3 {
            get {
                return ResourceManager.GetString("DiscoveryHR3", resourceCulture);
            }
        }
        
        public static string DiscoveryTGA {
            get {
                return ResourceManager.GetString("DiscoveryTGA", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap disk_blue_ok {
            get {
                object obj = ResourceManager.GetObject("disk_blue_ok", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap disk_yellow {
            get {
                object obj = ResourceManager.GetObject("disk_yellow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DisplaceRecover {
            get {
                return ResourceManager.GetString("DisplaceRecover", resourceCulture);
            }
        }
        
        public static string DisplaceTime {
            get {
                return ResourceManager.GetString("DisplaceTime", resourceCulture);
            }
        }
        
        public static string DisplayedCalibrationSet {
            get {
                return ResourceManager.GetString("DisplayedCalibrationSet", resourceCulture);
            }
        }
        
        public static string DisplayName {
            get {
                return ResourceManager.GetString("DisplayName", resourceCulture);
            }
        }
        
        public static string DoAutoOffsetCalculation {
            get {
                return ResourceManager.GetString("DoAutoOffsetCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap document_plain_new {
            get {
                object obj = ResourceManager.GetObject("document_plain_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap document_plain_new1 {
            get {
                object obj = ResourceManager.GetObject("document_plain_new1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DoesNotHaveProcedureCollection {
            get {
                return ResourceManager.GetString("DoesNotHaveProcedureCollection", resourceCulture);
            }
        }
        
        public static string DoesNotHaveSequenceCollection {
            get {
                return ResourceManager.GetString("DoesNotHaveSequenceCollection", resourceCulture);
            }
        }
        
        public static string DoneBySynchronizer {
            get {
                return ResourceManager.GetString("DoneBySynchronizer", resourceCulture);
            }
        }
        
        public static string DoNotFill {
            get {
                return ResourceManager.GetString("DoNotFill", resourceCulture);
            }
        }
        
        public static string Down {
            get {
                return ResourceManager.GetString("Down", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DownArrows {
            get {
                object obj = ResourceManager.GetObject("DownArrows", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DownArrows1 {
            get {
                object obj = ResourceManager.GetObject("DownArrows1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DoYouWantToOverWriteFile {
            get {
                return ResourceManager.GetString("DoYouWantToOverWriteFile", resourceCulture);
            }
        }
        
        public static string Driver {
            get {
                return ResourceManager.GetString("Driver", resourceCulture);
            }
        }
        
        public static string Drying {
            get {
                return ResourceManager.GetString("Drying", resourceCulture);
            }
        }
        
        public static string DryingPumpCounter {
            get {
                return ResourceManager.GetString("DryingPumpCounter", resourceCulture);
            }
        }
        
        public static string DryingPumpLifeCounter {
            get {
                return ResourceManager.GetString("DryingPumpLifeCounter", resourceCulture);
            }
        }
        
        public static string DryingStabilizationPercent {
            get {
                return ResourceManager.GetString("DryingStabilizationPercent", resourceCulture);
            }
        }
        
        public static string DryingStabilizationTime {
            get {
                return ResourceManager.GetString("DryingStabilizationTime", resourceCulture);
            }
        }
        
        public static string DryingTemperature {
            get {
                return ResourceManager.GetString("DryingTemperature", resourceCulture);
            }
        }
        
        public static string DrySample {
            get {
                return ResourceManager.GetString("DrySample", resourceCulture);
            }
        }
        
        public static string DSC {
            get {
                return ResourceManager.GetString("DSC", resourceCulture);
            }
        }
        
        public static string DSCCalibrationTablePrinting {
            get {
                return ResourceManager.GetString("DSCCalibrationTablePrinting", resourceCulture);
            }
        }
        
        public static string DSCCalibrationTablePrintingNameSecondGas {
            get {
                return ResourceManager.GetString("DSCCalibrationTablePrintingNameSecondGas", resourceCulture);
            }
        }
        
        public static string DSCGeneral {
            get {
                return ResourceManager.GetString("DSCGeneral", resourceCulture);
            }
        }
        
        public static string DSCGeneral_HookupStatusValueChangedEvent_Unimplemented_data_type {
            get {
                return ResourceManager.GetString("DSCGeneral_HookupStatusValueChangedEvent_Unimplemented_data_type", resourceCulture);
            }
        }
        
        public static string DSCHeatFlow {
            get {
                return ResourceManager.GetString("DSCHeatFlow", resourceCulture);
            }
        }
        
        public static string DSCInformationOptionsTitle {
            get {
                return ResourceManager.GetString("DSCInformationOptionsTitle", resourceCulture);
            }
        }
        
        public static string DSCInstrument_CreateInstrumentObject_Failed_to_create_the_sequence_view {
            get {
                return ResourceManager.GetString("DSCInstrument_CreateInstrumentObject_Failed_to_create_the_sequence_view", resourceCulture);
            }
        }
        
        public static string DSCInstrument_CreateInstrumentObject_Instrument_accessor_could_not_be_found_in_the_dictionary_ {
            get {
                return ResourceManager.GetString("DSCInstrument_CreateInstrumentObject_Instrument_accessor_could_not_be_found_in_the_dictionary_", resourceCulture);
            }
        }
        
        public static string DSCInstrument_GetObjectProperty_No_property_name_is_specified_ {
            get {
                return ResourceManager.GetString("DSCInstrument_GetObjectProperty_No_property_name_is_specified_", resourceCulture);
            }
        }
        
        public static string DSCInstrument_GetObjectProperty_object_is_not_the_type_as_specified_ {
            get {
                return ResourceManager.GetString("DSCInstrument_GetObjectProperty_object_is_not_the_type_as_specified_", resourceCulture);
            }
        }
        
        public static string DSCInstrument_GetPanes_The_instance_is_not_a_thermal_instrument_type {
            get {
                return ResourceManager.GetString("DSCInstrument_GetPanes_The_instance_is_not_a_thermal_instrument_type", resourceCulture);
            }
        }
        
        public static string DSCInstrument_HookupStatusValueChangedEvent_The__0__does_not_exist_in_the_status_block_ {
            get {
                return ResourceManager.GetString("DSCInstrument_HookupStatusValueChangedEvent_The__0__does_not_exist_in_the_status_block_", resourceCulture);
            }
        }
        
        public static string DSCInstrument_LaunchTouchScreenApp___instrument_dsc_ {
            get {
                return ResourceManager.GetString("DSCInstrument_LaunchTouchScreenApp___instrument_dsc_", resourceCulture);
            }
        }
        
        public static string DSCOptionAutoSampler {
            get {
                return ResourceManager.GetString("DSCOptionAutoSampler", resourceCulture);
            }
        }
        
        public static string DSCOptionAutoSamplerText {
            get {
                return ResourceManager.GetString("DSCOptionAutoSamplerText", resourceCulture);
            }
        }
        
        public static string DSCOptionCooler {
            get {
                return ResourceManager.GetString("DSCOptionCooler", resourceCulture);
            }
        }
        
        public static string DSCOptionCoolerText {
            get {
                return ResourceManager.GetString("DSCOptionCoolerText", resourceCulture);
            }
        }
        
        public static string DSCOptionDSC {
            get {
                return ResourceManager.GetString("DSCOptionDSC", resourceCulture);
            }
        }
        
        public static string DSCOptionDSCText {
            get {
                return ResourceManager.GetString("DSCOptionDSCText", resourceCulture);
            }
        }
        
        public static string DSCOptionInformation {
            get {
                return ResourceManager.GetString("DSCOptionInformation", resourceCulture);
            }
        }
        
        public static string DSCOptionInformationText {
            get {
                return ResourceManager.GetString("DSCOptionInformationText", resourceCulture);
            }
        }
        
        public static string DSCOptionMFCPurge {
            get {
                return ResourceManager.GetString("DSCOptionMFCPurge", resourceCulture);
            }
        }
        
        public static string DSCOptionMFCPurgeText {
            get {
                return ResourceManager.GetString("DSCOptionMFCPurgeText", resourceCulture);
            }
        }
        
        public static string DSCOptionsTitle {
            get {
                return ResourceManager.GetString("DSCOptionsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DSCReStartIcon1 {
            get {
                object obj = ResourceManager.GetObject("DSCReStartIcon1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DSCReStartIcon10 {
            get {
                object obj = ResourceManager.GetObject("DSCReStartIcon10", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DSCReStartIcon2 {
            get {
                object obj = ResourceManager.GetObject("DSCReStartIcon2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DSCReStartIcon3 {
            get {
                object obj = ResourceManager.GetObject("DSCReStartIcon3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DSCReStartIcon4 {
            get {
                object obj = ResourceManager.GetObject("DSCReStartIcon4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DSCReStartIcon5 {
            get {
                object obj = ResourceManager.GetObject("DSCReStartIcon5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DSCReStartIcon6 {
            get {
                object obj = ResourceManager.GetObject("DSCReStartIcon6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DSCReStartIcon7 {
            get {
                object obj = ResourceManager.GetObject("DSCReStartIcon7", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DSCReStartIcon8 {
            get {
                object obj = ResourceManager.GetObject("DSCReStartIcon8", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap DSCReStartIcon9 {
            get {
                object obj = ResourceManager.GetObject("DSCReStartIcon9", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DSCStandardsInformation {
            get {
                return ResourceManager.GetString("DSCStandardsInformation", resourceCulture);
            }
        }
        
        public static string DSCStandardsTitle {
            get {
                return ResourceManager.GetString("DSCStandardsTitle", resourceCulture);
            }
        }
        
        public static string DTAFileFormat {
            get {
                return ResourceManager.GetString("DTAFileFormat", resourceCulture);
            }
        }

        public static string DTASignal {
            get {
                return ResourceManager.GetString("DTASignal", resourceCulture);
            }
        }
        
        public static string DTASignalAnalysis {
            get {
                return ResourceManager.GetString("DTASignalAnalysis", resourceCulture);
            }
        }
        
        public static string DTASignalSetup {
            get {
                return ResourceManager.GetString("DTASignalSetup", resourceCulture);
            }
        }
        
        public static string DTerm {
            get {
                return ResourceManager.GetString("DTerm", resourceCulture);
            }
        }
        
        public static string DualDeltaT {
            get {
                return ResourceManager.GetString("DualDeltaT", resourceCulture);
            }
        }

        public static string DualSampleMode {
            get {
                return ResourceManager.GetString("DualSampleMode", resourceCulture);
            }
        }
        
        public static string DualWeight {
            get {
                return ResourceManager.GetString("DualWeight", resourceCulture);
            }
        }
        
        public static string DuplicateStandardName {
            get {
                return ResourceManager.GetString("DuplicateStandardName", resourceCulture);
            }
        }
        
        public static string DwellTime {
            get {
                return ResourceManager.GetString("DwellTime", resourceCulture);
            }
        }
        
        public static string Dynamic {
            get {
                return ResourceManager.GetString("Dynamic", resourceCulture);
            }
        }
    }
}
