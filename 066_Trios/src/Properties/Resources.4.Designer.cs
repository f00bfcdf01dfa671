namespace Trios.Properties {
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string DoubleFormatForDisplay_Year {
            get {
                return ResourceManager.GetString("DoubleFormatForDisplay_Year", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap down {
            get {
                object obj = ResourceManager.GetObject("down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap down_Font {
            get {
                object obj = ResourceManager.GetObject("down_Font", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap down_SelectedFont {
            get {
                object obj = ResourceManager.GetObject("down_SelectedFont", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap drawelipse {
            get {
                object obj = ResourceManager.GetObject("drawelipse", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap drawline {
            get {
                object obj = ResourceManager.GetObject("drawline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap drawrectangle {
            get {
                object obj = ResourceManager.GetObject("drawrectangle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string DueToInvalidServicePassword {
            get {
                return ResourceManager.GetString("DueToInvalidServicePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string DuplicateUserLevelFound {
            get {
                return ResourceManager.GetString("DuplicateUserLevelFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DynSingle {
            get {
                object obj = ResourceManager.GetObject("DynSingle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Earth {
            get {
                object obj = ResourceManager.GetObject("Earth", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon earth_Plain {
            get {
                object obj = ResourceManager.GetObject("earth_Plain", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon earth2 {
            get {
                object obj = ResourceManager.GetObject("earth2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EditAnalysis {
            get {
                object obj = ResourceManager.GetObject("EditAnalysis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EditGraphAnnotations {
            get {
                return ResourceManager.GetString("EditGraphAnnotations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EditingContextGraph {
            get {
                return ResourceManager.GetString("EditingContextGraph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EditingContextSpreadsheet {
            get {
                return ResourceManager.GetString("EditingContextSpreadsheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EditUserColumnTitle {
            get {
                return ResourceManager.GetString("EditUserColumnTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EditUserScalar {
            get {
                object obj = ResourceManager.GetObject("EditUserScalar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EditUserVariable {
            get {
                return ResourceManager.GetString("EditUserVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ElectronicSignatures {
            get {
                return ResourceManager.GetString("ElectronicSignatures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ElectronicSignatureStoreCorrupted {
            get {
                return ResourceManager.GetString("ElectronicSignatureStoreCorrupted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap element_new {
            get {
                object obj = ResourceManager.GetObject("element_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap element_selection {
            get {
                object obj = ResourceManager.GetObject("element_selection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap elements_selection {
            get {
                object obj = ResourceManager.GetObject("elements_selection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap elements_selection1 {
            get {
                object obj = ResourceManager.GetObject("elements_selection1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap elements_selection2 {
            get {
                object obj = ResourceManager.GetObject("elements_selection2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap elements1 {
            get {
                object obj = ResourceManager.GetObject("elements1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap elements11 {
            get {
                object obj = ResourceManager.GetObject("elements11", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string en_US {
            get {
                return ResourceManager.GetString("en_US", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string enabled {
            get {
                return ResourceManager.GetString("enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EnforceAuthorizedWindowsUsers {
            get {
                return ResourceManager.GetString("EnforceAuthorizedWindowsUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EnforceFileVersioning {
            get {
                return ResourceManager.GetString("EnforceFileVersioning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EnterAPositiveNumber {
            get {
                return ResourceManager.GetString("EnterAPositiveNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EnterAValidIncrement {
            get {
                return ResourceManager.GetString("EnterAValidIncrement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EnterAValidNumber {
            get {
                return ResourceManager.GetString("EnterAValidNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EnterInteger {
            get {
                return ResourceManager.GetString("EnterInteger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EnterNonZeroNumber {
            get {
                return ResourceManager.GetString("EnterNonZeroNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EnterNumber {
            get {
                return ResourceManager.GetString("EnterNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EnterValidUnits {
            get {
                return ResourceManager.GetString("EnterValidUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EnterWholeNumber {
            get {
                return ResourceManager.GetString("EnterWholeNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EnvironmentalControlPanelTitle {
            get {
                return ResourceManager.GetString("EnvironmentalControlPanelTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap eraser2 {
            get {
                object obj = ResourceManager.GetObject("eraser2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap error {
            get {
                object obj = ResourceManager.GetObject("error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Error_InvalidIPAddressInCommandLine {
            get {
                return ResourceManager.GetString("Error_InvalidIPAddressInCommandLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Error_InvalidSerialNoInCommandLine {
            get {
                return ResourceManager.GetString("Error_InvalidSerialNoInCommandLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Error_InvalidTypeInCommandLine {
            get {
                return ResourceManager.GetString("Error_InvalidTypeInCommandLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Error_NoTypeInCommandLine {
            get {
                return ResourceManager.GetString("Error_NoTypeInCommandLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Error_Title {
            get {
                return ResourceManager.GetString("Error_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Error_Title_CommandLine {
            get {
                return ResourceManager.GetString("Error_Title_CommandLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap error1 {
            get {
                object obj = ResourceManager.GetObject("error1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ErrorDuringCalculationTooltip {
            get {
                return ResourceManager.GetString("ErrorDuringCalculationTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ErrorInvalidFilePath {
            get {
                return ResourceManager.GetString("ErrorInvalidFilePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ErrorMessage_ReadingXML {
            get {
                return ResourceManager.GetString("ErrorMessage_ReadingXML", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ErrorMessageCaption {
            get {
                return ResourceManager.GetString("ErrorMessageCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ErrorPdfPrintFailAccessFile {
            get {
                return ResourceManager.GetString("ErrorPdfPrintFailAccessFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ErrorProcedureAddLimitExceededDescription {
            get {
                return ResourceManager.GetString("ErrorProcedureAddLimitExceededDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ErrorProcedureAddLimitExceededExtendedDescription {
            get {
                return ResourceManager.GetString("ErrorProcedureAddLimitExceededExtendedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ErrorProcedureAddLimitExceededTitle {
            get {
                return ResourceManager.GetString("ErrorProcedureAddLimitExceededTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EstTimeRemaining {
            get {
                return ResourceManager.GetString("EstTimeRemaining", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ETS {
            get {
                object obj = ResourceManager.GetObject("ETS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EVF {
            get {
                object obj = ResourceManager.GetObject("EVF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExactScale {
            get {
                object obj = ResourceManager.GetObject("ExactScale", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExcelExportAnalysisWorksheetName {
            get {
                return ResourceManager.GetString("ExcelExportAnalysisWorksheetName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExcelFileExportSuccess {
            get {
                return ResourceManager.GetString("ExcelFileExportSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExcelFileExportTitle {
            get {
                return ResourceManager.GetString("ExcelFileExportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap exit {
            get {
                object obj = ResourceManager.GetObject("exit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap exit1 {
            get {
                object obj = ResourceManager.GetObject("exit1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap experiment {
            get {
                object obj = ResourceManager.GetObject("experiment", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Experiment_Category {
            get {
                return ResourceManager.GetString("Experiment_Category", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap experiment_copylastA16 {
            get {
                object obj = ResourceManager.GetObject("experiment_copylastA16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap experiment_copylastA32 {
            get {
                object obj = ResourceManager.GetObject("experiment_copylastA32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Experiment_defaultA16 {
            get {
                object obj = ResourceManager.GetObject("Experiment_defaultA16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Experiment_defaultA32 {
            get {
                object obj = ResourceManager.GetObject("Experiment_defaultA32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap experiment1 {
            get {
                object obj = ResourceManager.GetObject("experiment1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap experiment16 {
            get {
                object obj = ResourceManager.GetObject("experiment16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap experiment32 {
            get {
                object obj = ResourceManager.GetObject("experiment32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExperimentPanelClampNodeTitle {
            get {
                return ResourceManager.GetString("ExperimentPanelClampNodeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExperimentPanelGeometryNodeTitle {
            get {
                return ResourceManager.GetString("ExperimentPanelGeometryNodeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExperimentPanelLegacyWarning {
            get {
                return ResourceManager.GetString("ExperimentPanelLegacyWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExperimentPanelSampleNodeTitle {
            get {
                return ResourceManager.GetString("ExperimentPanelSampleNodeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExperimentPanelTitle {
            get {
                return ResourceManager.GetString("ExperimentPanelTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExperimentPanelToolTip {
            get {
                return ResourceManager.GetString("ExperimentPanelToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExperimentStepDisabledText {
            get {
                return ResourceManager.GetString("ExperimentStepDisabledText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExperimentStepText {
            get {
                return ResourceManager.GetString("ExperimentStepText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap experimentTab {
            get {
                object obj = ResourceManager.GetObject("experimentTab", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExperimentTab_GetScalarValues_No {
            get {
                return ResourceManager.GetString("ExperimentTab_GetScalarValues_No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExperimentTab_GetScalarValues_Yes {
            get {
                return ResourceManager.GetString("ExperimentTab_GetScalarValues_Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ExperimentWrap_ObjectName {
            get {
                return ResourceManager.GetString("ExperimentWrap_ObjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap export {
            get {
                object obj = ResourceManager.GetObject("export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Export_AnimatedGIFFilter {
            get {
                return ResourceManager.GetString("Export_AnimatedGIFFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Export_DefaultFileName {
            get {
                return ResourceManager.GetString("Export_DefaultFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Export_FailedToSave {
            get {
                return ResourceManager.GetString("Export_FailedToSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Export_Filters {
            get {
                return ResourceManager.GetString("Export_Filters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap exportCSV {
            get {
                object obj = ResourceManager.GetObject("exportCSV", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap extraSymbols {
            get {
                object obj = ResourceManager.GetObject("extraSymbols", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon extraSymbolss {
            get {
                object obj = ResourceManager.GetObject("extraSymbolss", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap eye {
            get {
                object obj = ResourceManager.GetObject("eye", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap eyes {
            get {
                object obj = ResourceManager.GetObject("eyes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailCreateInstrument {
            get {
                return ResourceManager.GetString("FailCreateInstrument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailDeleteFileAfterSaveFailed {
            get {
                return ResourceManager.GetString("FailDeleteFileAfterSaveFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedCreateImageMetadata {
            get {
                return ResourceManager.GetString("FailedCreateImageMetadata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedFixActiveResultsListFile {
            get {
                return ResourceManager.GetString("FailedFixActiveResultsListFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedGetPrinter {
            get {
                return ResourceManager.GetString("FailedGetPrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedLoadGlobalSettings {
            get {
                return ResourceManager.GetString("FailedLoadGlobalSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedSaveGlobalSettings {
            get {
                return ResourceManager.GetString("FailedSaveGlobalSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToApplyAnalyzeFile {
            get {
                return ResourceManager.GetString("FailedToApplyAnalyzeFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToApplyDocumentTemplate {
            get {
                return ResourceManager.GetString("FailedToApplyDocumentTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToApplyTemplateAtEndOfExperiment {
            get {
                return ResourceManager.GetString("FailedToApplyTemplateAtEndOfExperiment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToApplyTemplateControlChart {
            get {
                return ResourceManager.GetString("FailedToApplyTemplateControlChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToApplyTemplateOverlay {
            get {
                return ResourceManager.GetString("FailedToApplyTemplateOverlay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToAutoSaveFile {
            get {
                return ResourceManager.GetString("FailedToAutoSaveFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToAutoSaveFileSequenceStopped {
            get {
                return ResourceManager.GetString("FailedToAutoSaveFileSequenceStopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToCopyRheoGuideMethods {
            get {
                return ResourceManager.GetString("FailedToCopyRheoGuideMethods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToCreateScalarText {
            get {
                return ResourceManager.GetString("FailedToCreateScalarText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToCreateScalarTitle {
            get {
                return ResourceManager.GetString("FailedToCreateScalarTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToExportDocumentAsJsonFile {
            get {
                return ResourceManager.GetString("FailedToExportDocumentAsJsonFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToLoadDocumentTemplate {
            get {
                return ResourceManager.GetString("FailedToLoadDocumentTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToLoadForBatching {
            get {
                return ResourceManager.GetString("FailedToLoadForBatching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToLoadUserVariables {
            get {
                return ResourceManager.GetString("FailedToLoadUserVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToSaveExportedFile {
            get {
                return ResourceManager.GetString("FailedToSaveExportedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToSaveFileStreamWriteError {
            get {
                return ResourceManager.GetString("FailedToSaveFileStreamWriteError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToSaveToControlChart {
            get {
                return ResourceManager.GetString("FailedToSaveToControlChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToSaveUserVariables {
            get {
                return ResourceManager.GetString("FailedToSaveUserVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToSignDocumentIncorrectPassword {
            get {
                return ResourceManager.GetString("FailedToSignDocumentIncorrectPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToStart {
            get {
                return ResourceManager.GetString("FailedToStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailedToWriteToExcel {
            get {
                return ResourceManager.GetString("FailedToWriteToExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailExportUserVariables {
            get {
                return ResourceManager.GetString("FailExportUserVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailImportUserVariables {
            get {
                return ResourceManager.GetString("FailImportUserVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailInitializeScalars {
            get {
                return ResourceManager.GetString("FailInitializeScalars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailInitializeVariables {
            get {
                return ResourceManager.GetString("FailInitializeVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailLoadAutoCurvesSettings {
            get {
                return ResourceManager.GetString("FailLoadAutoCurvesSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailLoadFile {
            get {
                return ResourceManager.GetString("FailLoadFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailLoadFileContents {
            get {
                return ResourceManager.GetString("FailLoadFileContents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailLoadGraphPresentationSettings {
            get {
                return ResourceManager.GetString("FailLoadGraphPresentationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailLoadPresentationSettings {
            get {
                return ResourceManager.GetString("FailLoadPresentationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailSaveAutoCurvesSettings {
            get {
                return ResourceManager.GetString("FailSaveAutoCurvesSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailSaveGlobalUserVariables {
            get {
                return ResourceManager.GetString("FailSaveGlobalUserVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailSaveGraphPresentationSettings {
            get {
                return ResourceManager.GetString("FailSaveGraphPresentationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailureMessageLoadSteps {
            get {
                return ResourceManager.GetString("FailureMessageLoadSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailureMessageMultiStepSingleStepMismatch {
            get {
                return ResourceManager.GetString("FailureMessageMultiStepSingleStepMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailureMessageSingleStepMultiStepMismatch {
            get {
                return ResourceManager.GetString("FailureMessageSingleStepMultiStepMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailureMessageUnsupportedProcedureType {
            get {
                return ResourceManager.GetString("FailureMessageUnsupportedProcedureType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailureMessageUnsupportedRampType {
            get {
                return ResourceManager.GetString("FailureMessageUnsupportedRampType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FailureTitleLoadSteps {
            get {
                return ResourceManager.GetString("FailureTitleLoadSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap fieldnavigatornodeblock {
            get {
                object obj = ResourceManager.GetObject("fieldnavigatornodeblock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap fieldnavigatornodefield {
            get {
                object obj = ResourceManager.GetObject("fieldnavigatornodefield", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FileExport32 {
            get {
                object obj = ResourceManager.GetObject("FileExport32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FileExportBrowse16 {
            get {
                object obj = ResourceManager.GetObject("FileExportBrowse16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileExportBrowseTooltip {
            get {
                return ResourceManager.GetString("FileExportBrowseTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileExportCopyDetailsTooltip {
            get {
                return ResourceManager.GetString("FileExportCopyDetailsTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileExportCopyIncludeViewsTooltip {
            get {
                return ResourceManager.GetString("FileExportCopyIncludeViewsTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FileExportCopySettings16 {
            get {
                object obj = ResourceManager.GetObject("FileExportCopySettings16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FileExportExcel32 {
            get {
                object obj = ResourceManager.GetObject("FileExportExcel32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FileExportJSON32 {
            get {
                object obj = ResourceManager.GetObject("FileExportJSON32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FileExportLIMS32 {
            get {
                object obj = ResourceManager.GetObject("FileExportLIMS32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FileExportSelectAll16 {
            get {
                object obj = ResourceManager.GetObject("FileExportSelectAll16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileExportSelectAllTooltip {
            get {
                return ResourceManager.GetString("FileExportSelectAllTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FileExportSelectNone16 {
            get {
                object obj = ResourceManager.GetObject("FileExportSelectNone16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileExportSelectNoneTooltip {
            get {
                return ResourceManager.GetString("FileExportSelectNoneTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileExportSelectTargetDirectory {
            get {
                return ResourceManager.GetString("FileExportSelectTargetDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileExportToJson {
            get {
                return ResourceManager.GetString("FileExportToJson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileExportToText {
            get {
                return ResourceManager.GetString("FileExportToText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FileExportUseSelectedDirectory16 {
            get {
                object obj = ResourceManager.GetObject("FileExportUseSelectedDirectory16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileExportUseSelectedDirectoryTooltip {
            get {
                return ResourceManager.GetString("FileExportUseSelectedDirectoryTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FileExportXML32 {
            get {
                object obj = ResourceManager.GetObject("FileExportXML32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FileGraphNew {
            get {
                object obj = ResourceManager.GetObject("FileGraphNew", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileListDefaultName {
            get {
                return ResourceManager.GetString("FileListDefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileLoadIOException {
            get {
                return ResourceManager.GetString("FileLoadIOException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileLoadPathTooLong {
            get {
                return ResourceManager.GetString("FileLoadPathTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileLoadTitle {
            get {
                return ResourceManager.GetString("FileLoadTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileLoadUnauthorizedAccess {
            get {
                return ResourceManager.GetString("FileLoadUnauthorizedAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileNameModifierSplitCycles {
            get {
                return ResourceManager.GetString("FileNameModifierSplitCycles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileNameTemplate {
            get {
                return ResourceManager.GetString("FileNameTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileNotFoundTitle {
            get {
                return ResourceManager.GetString("FileNotFoundTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileNotRunReplace {
            get {
                return ResourceManager.GetString("FileNotRunReplace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileOpen_Title {
            get {
                return ResourceManager.GetString("FileOpen_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileOpening {
            get {
                return ResourceManager.GetString("FileOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileOptionsTitle {
            get {
                return ResourceManager.GetString("FileOptionsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileOptionsToolTip {
            get {
                return ResourceManager.GetString("FileOptionsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FilePath {
            get {
                return ResourceManager.GetString("FilePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FilePathInvalid {
            get {
                return ResourceManager.GetString("FilePathInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileSaveAdjustAndAnalysesWarning {
            get {
                return ResourceManager.GetString("FileSaveAdjustAndAnalysesWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileSaveAdjustWarning {
            get {
                return ResourceManager.GetString("FileSaveAdjustWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileSaveAnalysesWarning {
            get {
                return ResourceManager.GetString("FileSaveAnalysesWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileSaveIOException {
            get {
                return ResourceManager.GetString("FileSaveIOException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileSavePathTooLong {
            get {
                return ResourceManager.GetString("FileSavePathTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileSaveTitle {
            get {
                return ResourceManager.GetString("FileSaveTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileSaveUnauthorizedAccess {
            get {
                return ResourceManager.GetString("FileSaveUnauthorizedAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileScalarsTitle {
            get {
                return ResourceManager.GetString("FileScalarsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileScalarsToolTip {
            get {
                return ResourceManager.GetString("FileScalarsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FileXmlExportIncompatibleData {
            get {
                return ResourceManager.GetString("FileXmlExportIncompatibleData", resourceCulture);
            }
        }
    }
}
