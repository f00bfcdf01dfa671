namespace Trios.Properties {
    public partial class Resources {
        
        public static string CommandLineInvalidExportType {
            get {
                return ResourceManager.GetString("CommandLineInvalidExportType", resourceCulture);
            }
        }
        
        public static string CommandLineInvalidResultsFileName {
            get {
                return ResourceManager.GetString("CommandLineInvalidResultsFileName", resourceCulture);
            }
        }
        
        public static string CommandLineProcedureFileFailedToLoad {
            get {
                return ResourceManager.GetString("CommandLineProcedureFileFailedToLoad", resourceCulture);
            }
        }
        
        public static string CommandLineProcedureFileNameEmpty {
            get {
                return ResourceManager.GetString("CommandLineProcedureFileNameEmpty", resourceCulture);
            }
        }
        
        public static string CommandLineProcedureFileNameInvalid {
            get {
                return ResourceManager.GetString("CommandLineProcedureFileNameInvalid", resourceCulture);
            }
        }
        
        public static string CommandLineProcedureFileNotExist {
            get {
                return ResourceManager.GetString("CommandLineProcedureFileNotExist", resourceCulture);
            }
        }
        
        public static string CommandLineProcedureInvalidInstrumentType {
            get {
                return ResourceManager.GetString("CommandLineProcedureInvalidInstrumentType", resourceCulture);
            }
        }
        
        public static string CommandLineResultsFileDirectoryNotExist {
            get {
                return ResourceManager.GetString("CommandLineResultsFileDirectoryNotExist", resourceCulture);
            }
        }
        
        public static string Comments {
            get {
                return ResourceManager.GetString("Comments", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap commonscale {
            get {
                object obj = ResourceManager.GetObject("commonscale", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CompletedExperimentFileName {
            get {
                return ResourceManager.GetString("CompletedExperimentFileName", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap component_preferences {
            get {
                object obj = ResourceManager.GetObject("component_preferences", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap components {
            get {
                object obj = ResourceManager.GetObject("components", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ConditioningLoading_Advanced_17 {
            get {
                return ResourceManager.GetString("ConditioningLoading_Advanced_17", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ConnectedBalance32 {
            get {
                object obj = ResourceManager.GetObject("ConnectedBalance32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ConnectedBalance32_2 {
            get {
                object obj = ResourceManager.GetObject("ConnectedBalance32_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ConnectedBalance48 {
            get {
                object obj = ResourceManager.GetObject("ConnectedBalance48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ConnectedBalance48_2 {
            get {
                object obj = ResourceManager.GetObject("ConnectedBalance48_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ConnectionErrorTitle {
            get {
                return ResourceManager.GetString("ConnectionErrorTitle", resourceCulture);
            }
        }
        
        public static string ConnectionFormInstrument {
            get {
                return ResourceManager.GetString("ConnectionFormInstrument", resourceCulture);
            }
        }
        
        public static string ConnectionGoBack {
            get {
                return ResourceManager.GetString("ConnectionGoBack", resourceCulture);
            }
        }
        
        public static string ConnectWarning {
            get {
                return ResourceManager.GetString("ConnectWarning", resourceCulture);
            }
        }
        
        public static string ConnFormCannotFindInstType {
            get {
                return ResourceManager.GetString("ConnFormCannotFindInstType", resourceCulture);
            }
        }
        
        public static string ConnformConnect {
            get {
                return ResourceManager.GetString("ConnformConnect", resourceCulture);
            }
        }
        
        public static string ConnFormConntionFailed {
            get {
                return ResourceManager.GetString("ConnFormConntionFailed", resourceCulture);
            }
        }
        
        public static string ConnFormEmptyForm {
            get {
                return ResourceManager.GetString("ConnFormEmptyForm", resourceCulture);
            }
        }
        
        public static string ConnFormIncorrectIP {
            get {
                return ResourceManager.GetString("ConnFormIncorrectIP", resourceCulture);
            }
        }
        
        public static string ConnFormIncorrectSN {
            get {
                return ResourceManager.GetString("ConnFormIncorrectSN", resourceCulture);
            }
        }
        
        public static string ConnFormIncorrectType {
            get {
                return ResourceManager.GetString("ConnFormIncorrectType", resourceCulture);
            }
        }
        
        public static string ConnFormInstFound {
            get {
                return ResourceManager.GetString("ConnFormInstFound", resourceCulture);
            }
        }
        
        public static string ConnFormInstFoundSerial {
            get {
                return ResourceManager.GetString("ConnFormInstFoundSerial", resourceCulture);
            }
        }
        
        public static string ConnFormInstNotFound {
            get {
                return ResourceManager.GetString("ConnFormInstNotFound", resourceCulture);
            }
        }
        
        public static string ConnFormInstNotFound1 {
            get {
                return ResourceManager.GetString("ConnFormInstNotFound1", resourceCulture);
            }
        }
        
        public static string ConnFormInstNotFound2 {
            get {
                return ResourceManager.GetString("ConnFormInstNotFound2", resourceCulture);
            }
        }
        
        public static string ConnFormInstNotFound3 {
            get {
                return ResourceManager.GetString("ConnFormInstNotFound3", resourceCulture);
            }
        }
        
        public static string ConnFormIPNotVerified {
            get {
                return ResourceManager.GetString("ConnFormIPNotVerified", resourceCulture);
            }
        }
        
        public static string ConnFormNeedExplorer {
            get {
                return ResourceManager.GetString("ConnFormNeedExplorer", resourceCulture);
            }
        }
        
        public static string ConnFormNeedInstType {
            get {
                return ResourceManager.GetString("ConnFormNeedInstType", resourceCulture);
            }
        }
        
        public static string ConnFormNeedType {
            get {
                return ResourceManager.GetString("ConnFormNeedType", resourceCulture);
            }
        }
        
        public static string ConnFormPromptIP {
            get {
                return ResourceManager.GetString("ConnFormPromptIP", resourceCulture);
            }
        }
        
        public static string ConnFormPromptSN {
            get {
                return ResourceManager.GetString("ConnFormPromptSN", resourceCulture);
            }
        }
        
        public static string ConnFormPromptType {
            get {
                return ResourceManager.GetString("ConnFormPromptType", resourceCulture);
            }
        }
        
        public static string ConnFormSelectInst {
            get {
                return ResourceManager.GetString("ConnFormSelectInst", resourceCulture);
            }
        }
        
        public static string ConnFormSerialNoNotVerified {
            get {
                return ResourceManager.GetString("ConnFormSerialNoNotVerified", resourceCulture);
            }
        }
        
        public static string ConnFormWaitSearch {
            get {
                return ResourceManager.GetString("ConnFormWaitSearch", resourceCulture);
            }
        }
        
        public static string ConnFormWaitSearchFirstTime {
            get {
                return ResourceManager.GetString("ConnFormWaitSearchFirstTime", resourceCulture);
            }
        }
        
        public static string ConnMoreTypedInsstruments {
            get {
                return ResourceManager.GetString("ConnMoreTypedInsstruments", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap control_panel {
            get {
                object obj = ResourceManager.GetObject("control_panel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap control_panel_32 {
            get {
                object obj = ResourceManager.GetObject("control_panel_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap control_panel1 {
            get {
                object obj = ResourceManager.GetObject("control_panel1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap control_panel16 {
            get {
                object obj = ResourceManager.GetObject("control_panel16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap control_panel2 {
            get {
                object obj = ResourceManager.GetObject("control_panel2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ControlPanelTitle {
            get {
                return ResourceManager.GetString("ControlPanelTitle", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap controltemp {
            get {
                object obj = ResourceManager.GetObject("controltemp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap copy {
            get {
                object obj = ResourceManager.GetObject("copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap copy2 {
            get {
                object obj = ResourceManager.GetObject("copy2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CopyFileIOException {
            get {
                return ResourceManager.GetString("CopyFileIOException", resourceCulture);
            }
        }
        
        public static string CopyFilePathTooLong {
            get {
                return ResourceManager.GetString("CopyFilePathTooLong", resourceCulture);
            }
        }
        
        public static string CopyFileUnauthorizedAccess {
            get {
                return ResourceManager.GetString("CopyFileUnauthorizedAccess", resourceCulture);
            }
        }
        
        public static string CopyProcedureFromDataFile {
            get {
                return ResourceManager.GetString("CopyProcedureFromDataFile", resourceCulture);
            }
        }
        
        public static string CopyProcedureToDesignQueue {
            get {
                return ResourceManager.GetString("CopyProcedureToDesignQueue", resourceCulture);
            }
        }
        
        public static string CopyProcedureToRunningQueue {
            get {
                return ResourceManager.GetString("CopyProcedureToRunningQueue", resourceCulture);
            }
        }
        
        public static string CopyResultsFileListAction {
            get {
                return ResourceManager.GetString("CopyResultsFileListAction", resourceCulture);
            }
        }
        
        public static string CreateDirectoryIOException {
            get {
                return ResourceManager.GetString("CreateDirectoryIOException", resourceCulture);
            }
        }
        
        public static string CreateDirectoryPathTooLong {
            get {
                return ResourceManager.GetString("CreateDirectoryPathTooLong", resourceCulture);
            }
        }
        
        public static string CreateDirectoryUnauthorizedAccess {
            get {
                return ResourceManager.GetString("CreateDirectoryUnauthorizedAccess", resourceCulture);
            }
        }
        
        public static string CreateGeometry {
            get {
                return ResourceManager.GetString("CreateGeometry", resourceCulture);
            }
        }
        
        public static string CreateProcedures {
            get {
                return ResourceManager.GetString("CreateProcedures", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap cross16 {
            get {
                object obj = ResourceManager.GetObject("cross16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap cross24 {
            get {
                object obj = ResourceManager.GetObject("cross24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CSVFailedToSave {
            get {
                return ResourceManager.GetString("CSVFailedToSave", resourceCulture);
            }
        }
        
        public static string CSVFailedToSaveLongDescription {
            get {
                return ResourceManager.GetString("CSVFailedToSaveLongDescription", resourceCulture);
            }
        }
        
        public static string CSVFailedToSaveShortDescription {
            get {
                return ResourceManager.GetString("CSVFailedToSaveShortDescription", resourceCulture);
            }
        }
        
        public static string CSVFileSaveAsFiter {
            get {
                return ResourceManager.GetString("CSVFileSaveAsFiter", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap CTR {
            get {
                object obj = ResourceManager.GetObject("CTR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap cube_molecule {
            get {
                object obj = ResourceManager.GetObject("cube_molecule", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap cube_molecule_new {
            get {
                object obj = ResourceManager.GetObject("cube_molecule_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap cube_molecule_repeat {
            get {
                object obj = ResourceManager.GetObject("cube_molecule_repeat", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap cubes {
            get {
                object obj = ResourceManager.GetObject("cubes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CurveAdjustmentTitle {
            get {
                return ResourceManager.GetString("CurveAdjustmentTitle", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Curves {
            get {
                object obj = ResourceManager.GetObject("Curves", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap CurvesFormat48_21 {
            get {
                object obj = ResourceManager.GetObject("CurvesFormat48-21", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap CurveValue {
            get {
                object obj = ResourceManager.GetObject("CurveValue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap CustomLineStyles {
            get {
                object obj = ResourceManager.GetObject("CustomLineStyles", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap CustomLineStyles1 {
            get {
                object obj = ResourceManager.GetObject("CustomLineStyles1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CustomTextImportOpenFilterFormat {
            get {
                return ResourceManager.GetString("CustomTextImportOpenFilterFormat", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap cut {
            get {
                object obj = ResourceManager.GetObject("cut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap cut1 {
            get {
                object obj = ResourceManager.GetObject("cut1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Data_File_Template {
            get {
                return ResourceManager.GetString("Data_File_Template", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap data_preferences {
            get {
                object obj = ResourceManager.GetObject("data_preferences", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DataBreaks {
            get {
                object obj = ResourceManager.GetObject("DataBreaks", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DataMissing {
            get {
                return ResourceManager.GetString("DataMissing", resourceCulture);
            }
        }
        
        public static string DataTable {
            get {
                return ResourceManager.GetString("DataTable", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap datechange {
            get {
                object obj = ResourceManager.GetObject("datechange", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DateField {
            get {
                return ResourceManager.GetString("DateField", resourceCulture);
            }
        }
        
        public static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        public static string de_DE {
            get {
                return ResourceManager.GetString("de_DE", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap debug {
            get {
                object obj = ResourceManager.GetObject("debug", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap debug1 {
            get {
                object obj = ResourceManager.GetObject("debug1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        public static string DefaultCustomerName {
            get {
                return ResourceManager.GetString("DefaultCustomerName", resourceCulture);
            }
        }
        
        public static string DefaultDirectoryDoesNotExist {
            get {
                return ResourceManager.GetString("DefaultDirectoryDoesNotExist", resourceCulture);
            }
        }
        
        public static string DefaultDocumentName {
            get {
                return ResourceManager.GetString("DefaultDocumentName", resourceCulture);
            }
        }
        
        public static string DefaultNonUIErrorMessage {
            get {
                return ResourceManager.GetString("DefaultNonUIErrorMessage", resourceCulture);
            }
        }
        
        public static string DefaultPath {
            get {
                return ResourceManager.GetString("DefaultPath", resourceCulture);
            }
        }
        
        public static string DelayedUpdateFailed {
            get {
                return ResourceManager.GetString("DelayedUpdateFailed", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap delete {
            get {
                object obj = ResourceManager.GetObject("delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap delete2 {
            get {
                object obj = ResourceManager.GetObject("delete2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap delete21 {
            get {
                object obj = ResourceManager.GetObject("delete21", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DeleteFileIOException {
            get {
                return ResourceManager.GetString("DeleteFileIOException", resourceCulture);
            }
        }
        
        public static string DeleteFilePathTooLong {
            get {
                return ResourceManager.GetString("DeleteFilePathTooLong", resourceCulture);
            }
        }
        
        public static string DeleteFileUnauthorizedAccess {
            get {
                return ResourceManager.GetString("DeleteFileUnauthorizedAccess", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap deletefooter {
            get {
                object obj = ResourceManager.GetObject("deletefooter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap deleteheader {
            get {
                object obj = ResourceManager.GetObject("deleteheader", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DeleteInstrumentKeyWarning {
            get {
                return ResourceManager.GetString("DeleteInstrumentKeyWarning", resourceCulture);
            }
        }
        
        public static string DeleteKeyFailed {
            get {
                return ResourceManager.GetString("DeleteKeyFailed", resourceCulture);
            }
        }
        
        public static string DeleteKeySucceeded {
            get {
                return ResourceManager.GetString("DeleteKeySucceeded", resourceCulture);
            }
        }
        
        public static string DeleteKeyWarning {
            get {
                return ResourceManager.GetString("DeleteKeyWarning", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap deletepagenumber {
            get {
                object obj = ResourceManager.GetObject("deletepagenumber", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DeleteResultsFileListAction {
            get {
                return ResourceManager.GetString("DeleteResultsFileListAction", resourceCulture);
            }
        }
        
        public static string DeleteTable {
            get {
                return ResourceManager.GetString("DeleteTable", resourceCulture);
            }
        }
        
        public static string DeleteTables {
            get {
                return ResourceManager.GetString("DeleteTables", resourceCulture);
            }
        }
        
        public static string DeleteTemporaryResultsFileListAction {
            get {
                return ResourceManager.GetString("DeleteTemporaryResultsFileListAction", resourceCulture);
            }
        }
        
        public static string DeleteUserVariableTitle {
            get {
                return ResourceManager.GetString("DeleteUserVariableTitle", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Derivative {
            get {
                object obj = ResourceManager.GetObject("Derivative", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Derivative2nd {
            get {
                object obj = ResourceManager.GetObject("Derivative2nd", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DerivativeAdd16 {
            get {
                object obj = ResourceManager.GetObject("DerivativeAdd16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DerivativeAddSecond16 {
            get {
                object obj = ResourceManager.GetObject("DerivativeAddSecond16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DerivativeRemove16 {
            get {
                object obj = ResourceManager.GetObject("DerivativeRemove16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DerivativeRemoveAll16 {
            get {
                object obj = ResourceManager.GetObject("DerivativeRemoveAll16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Detective {
            get {
                object obj = ResourceManager.GetObject("Detective", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DHR_LogFile_Failed {
            get {
                return ResourceManager.GetString("DHR_LogFile_Failed", resourceCulture);
            }
        }
        
        public static string DialogTreeControlProcedureName {
            get {
                return ResourceManager.GetString("DialogTreeControlProcedureName", resourceCulture);
            }
        }
        
        public static string DialogTreeControlSampleName {
            get {
                return ResourceManager.GetString("DialogTreeControlSampleName", resourceCulture);
            }
        }
        
        public static string Diameter {
            get {
                return ResourceManager.GetString("Diameter", resourceCulture);
            }
        }
        
        public static string DIN {
            get {
                return ResourceManager.GetString("DIN", resourceCulture);
            }
        }
        
        public static string disabled {
            get {
                return ResourceManager.GetString("disabled", resourceCulture);
            }
        }
        
        public static string DisassemblePanelTitle {
            get {
                return ResourceManager.GetString("DisassemblePanelTitle", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap disk_blue {
            get {
                object obj = ResourceManager.GetObject("disk_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap disk_blue_edit {
            get {
                object obj = ResourceManager.GetObject("disk_blue_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap disk_blue_edit1 {
            get {
                object obj = ResourceManager.GetObject("disk_blue_edit1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap disk_blue_window {
            get {
                object obj = ResourceManager.GetObject("disk_blue_window", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap disk_blue_window1 {
            get {
                object obj = ResourceManager.GetObject("disk_blue_window1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap disk_blue1 {
            get {
                object obj = ResourceManager.GetObject("disk_blue1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap disks {
            get {
                object obj = ResourceManager.GetObject("disks", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap disks1 {
            get {
                object obj = ResourceManager.GetObject("disks1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap disks2 {
            get {
                object obj = ResourceManager.GetObject("disks2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Display_Language {
            get {
                return ResourceManager.GetString("Display_Language", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap DisplayNoneMark_16x {
            get {
                object obj = ResourceManager.GetObject("DisplayNoneMark_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DMASample__7 {
            get {
                return ResourceManager.GetString("DMASample__7", resourceCulture);
            }
        }
        
        public static string DMASample_FilePath_5 {
            get {
                return ResourceManager.GetString("DMASample_FilePath_5", resourceCulture);
            }
        }
        
        public static string DMASample_X_6 {
            get {
                return ResourceManager.GetString("DMASample_X_6", resourceCulture);
            }
        }
        
        public static string DMASummaryFooterFormatString {
            get {
                return ResourceManager.GetString("DMASummaryFooterFormatString", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap DoAnalysis {
            get {
                object obj = ResourceManager.GetObject("DoAnalysis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document {
            get {
                object obj = ResourceManager.GetObject("document", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_add {
            get {
                object obj = ResourceManager.GetObject("document_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_add1 {
            get {
                object obj = ResourceManager.GetObject("document_add1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_chart {
            get {
                object obj = ResourceManager.GetObject("document_chart", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_chart_DataOnly {
            get {
                object obj = ResourceManager.GetObject("document_chart_DataOnly", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_check {
            get {
                object obj = ResourceManager.GetObject("document_check", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_dirty {
            get {
                object obj = ResourceManager.GetObject("document_dirty", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_gear {
            get {
                object obj = ResourceManager.GetObject("document_gear", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_gear1 {
            get {
                object obj = ResourceManager.GetObject("document_gear1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_info {
            get {
                object obj = ResourceManager.GetObject("document_info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_lock {
            get {
                object obj = ResourceManager.GetObject("document_lock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_notebook {
            get {
                object obj = ResourceManager.GetObject("document_notebook", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_pinned {
            get {
                object obj = ResourceManager.GetObject("document_pinned", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_plain {
            get {
                object obj = ResourceManager.GetObject("document_plain", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_preferences {
            get {
                object obj = ResourceManager.GetObject("document_preferences", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document_running2 {
            get {
                object obj = ResourceManager.GetObject("document_running2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document1 {
            get {
                object obj = ResourceManager.GetObject("document1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap document16 {
            get {
                object obj = ResourceManager.GetObject("document16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DocumentOutline_16x {
            get {
                object obj = ResourceManager.GetObject("DocumentOutline_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap documents {
            get {
                object obj = ResourceManager.GetObject("documents", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DocumentTemplateFileNotFound {
            get {
                return ResourceManager.GetString("DocumentTemplateFileNotFound", resourceCulture);
            }
        }
        
        public static string DOCXExtension {
            get {
                return ResourceManager.GetString("DOCXExtension", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap dots16 {
            get {
                object obj = ResourceManager.GetObject("dots16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DoubleFormatForDisplay_Angle {
            get {
                return ResourceManager.GetString("DoubleFormatForDisplay_Angle", resourceCulture);
            }
        }
        
        public static string DoubleFormatForDisplay_Date {
            get {
                return ResourceManager.GetString("DoubleFormatForDisplay_Date", resourceCulture);
            }
        }
        
        public static string DoubleFormatForDisplay_DateTime {
            get {
                return ResourceManager.GetString("DoubleFormatForDisplay_DateTime", resourceCulture);
            }
        }
        
        public static string DoubleFormatForDisplay_Decimal {
            get {
                return ResourceManager.GetString("DoubleFormatForDisplay_Decimal", resourceCulture);
            }
        }
        
        public static string DoubleFormatForDisplay_General {
            get {
                return ResourceManager.GetString("DoubleFormatForDisplay_General", resourceCulture);
            }
        }
        
        public static string DoubleFormatForDisplay_MonthYear {
            get {
                return ResourceManager.GetString("DoubleFormatForDisplay_MonthYear", resourceCulture);
            }
        }
        
        public static string DoubleFormatForDisplay_Scientific {
            get {
                return ResourceManager.GetString("DoubleFormatForDisplay_Scientific", resourceCulture);
            }
        }
        
        public static string DoubleFormatForDisplay_SignificantFigures {
            get {
                return ResourceManager.GetString("DoubleFormatForDisplay_SignificantFigures", resourceCulture);
            }
        }
        
        public static string DoubleFormatForDisplay_Time {
            get {
                return ResourceManager.GetString("DoubleFormatForDisplay_Time", resourceCulture);
            }
        }
        
        public static string DoubleFormatForDisplay_TimeOnly {
            get {
                return ResourceManager.GetString("DoubleFormatForDisplay_TimeOnly", resourceCulture);
            }
        }
    }
}
