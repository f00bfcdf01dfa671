namespace Trios.Properties {
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PageSetupFailed {
            get {
                return ResourceManager.GetString("PageSetupFailed", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap paperclip {
            get {
                object obj = ResourceManager.GetObject("paperclip", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Paragraph {
            get {
                object obj = ResourceManager.GetObject("Paragraph", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Paragraph_16x {
            get {
                object obj = ResourceManager.GetObject("Paragraph_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap paragraph_16xMD {
            get {
                object obj = ResourceManager.GetObject("paragraph_16xMD", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ParallelPlate2 {
            get {
                object obj = ResourceManager.GetObject("ParallelPlate2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap parallelplate216 {
            get {
                object obj = ResourceManager.GetObject("parallelplate216", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ParameterPanelImageName {
            get {
                return ResourceManager.GetString("ParameterPanelImageName", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ParameterPanelImageTitle {
            get {
                return ResourceManager.GetString("ParameterPanelImageTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ParametersTitle {
            get {
                return ResourceManager.GetString("ParametersTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ParameterViewTab_ParameterViewTab_Parameters {
            get {
                return ResourceManager.GetString("ParameterViewTab_ParameterViewTab_Parameters", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap paste {
            get {
                object obj = ResourceManager.GetObject("paste", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap paste1 {
            get {
                object obj = ResourceManager.GetObject("paste1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PCL {
            get {
                object obj = ResourceManager.GetObject("PCL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PDFExtension {
            get {
                return ResourceManager.GetString("PDFExtension", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PDFFileOpenSearchString {
            get {
                return ResourceManager.GetString("PDFFileOpenSearchString", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap pdficon2 {
            get {
                object obj = ResourceManager.GetObject("pdficon2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PDFPrinterNotInstalledCorrectly {
            get {
                return ResourceManager.GetString("PDFPrinterNotInstalledCorrectly", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PdfPrinting {
            get {
                return ResourceManager.GetString("PdfPrinting", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap pencil2 {
            get {
                object obj = ResourceManager.GetObject("pencil2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon PencilColors {
            get {
                object obj = ResourceManager.GetObject("PencilColors", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap photo_landscape2 {
            get {
                object obj = ResourceManager.GetObject("photo_landscape2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap photo_scenery {
            get {
                object obj = ResourceManager.GetObject("photo_scenery", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PIDValidationErrorDialogText {
            get {
                return ResourceManager.GetString("PIDValidationErrorDialogText", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PIDValidationErrorDialogTitle {
            get {
                return ResourceManager.GetString("PIDValidationErrorDialogTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap pin_orange {
            get {
                object obj = ResourceManager.GetObject("pin_orange", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap pin_red {
            get {
                object obj = ResourceManager.GetObject("pin_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap plug {
            get {
                object obj = ResourceManager.GetObject("plug", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap plug_reset {
            get {
                object obj = ResourceManager.GetObject("plug_reset", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap plug1 {
            get {
                object obj = ResourceManager.GetObject("plug1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PointDataTooltip {
            get {
                return ResourceManager.GetString("PointDataTooltip", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PointGraph_NoData {
            get {
                return ResourceManager.GetString("PointGraph_NoData", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PointGraphPointNumber {
            get {
                return ResourceManager.GetString("PointGraphPointNumber", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PointGraphTitle {
            get {
                return ResourceManager.GetString("PointGraphTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PointImage_NoData {
            get {
                return ResourceManager.GetString("PointImage_NoData", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PointImageTitle {
            get {
                return ResourceManager.GetString("PointImageTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PointsPerDecade {
            get {
                return ResourceManager.GetString("PointsPerDecade", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PointValueDelete16 {
            get {
                object obj = ResourceManager.GetObject("PointValueDelete16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PointValueDeleteAll16 {
            get {
                object obj = ResourceManager.GetObject("PointValueDeleteAll16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PointValueEdit16 {
            get {
                object obj = ResourceManager.GetObject("PointValueEdit16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PointValueLoadDefaults16 {
            get {
                object obj = ResourceManager.GetObject("PointValueLoadDefaults16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PointValueNew16 {
            get {
                object obj = ResourceManager.GetObject("PointValueNew16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PointValues16 {
            get {
                object obj = ResourceManager.GetObject("PointValues16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PointValueSaveDefaults {
            get {
                object obj = ResourceManager.GetObject("PointValueSaveDefaults", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap potion_blue {
            get {
                object obj = ResourceManager.GetObject("potion_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap potion_green {
            get {
                object obj = ResourceManager.GetObject("potion_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap potion_red {
            get {
                object obj = ResourceManager.GetObject("potion_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap potion_yellow {
            get {
                object obj = ResourceManager.GetObject("potion_yellow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PowderAnalysisCompressibilityButtonImage {
            get {
                object obj = ResourceManager.GetObject("PowderAnalysisCompressibilityButtonImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PowderAnalysisFlowabilityButtonImage {
            get {
                object obj = ResourceManager.GetObject("PowderAnalysisFlowabilityButtonImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PowderAnalysisShearButtonImage {
            get {
                object obj = ResourceManager.GetObject("PowderAnalysisShearButtonImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PowderAnalysisWallFrictionButtonImage {
            get {
                object obj = ResourceManager.GetObject("PowderAnalysisWallFrictionButtonImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PowderOptions {
            get {
                object obj = ResourceManager.GetObject("PowderOptions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrecisionDecimalPlace_Plural {
            get {
                return ResourceManager.GetString("PrecisionDecimalPlace_Plural", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrecisionDecimalPlace_Singular {
            get {
                return ResourceManager.GetString("PrecisionDecimalPlace_Singular", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrecisionDecimalPlace_Zero {
            get {
                return ResourceManager.GetString("PrecisionDecimalPlace_Zero", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrecisionSigFig_Plural {
            get {
                return ResourceManager.GetString("PrecisionSigFig_Plural", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrecisionSigFig_Singular {
            get {
                return ResourceManager.GetString("PrecisionSigFig_Singular", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrecisionSigFig_Zero {
            get {
                return ResourceManager.GetString("PrecisionSigFig_Zero", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap preferences {
            get {
                object obj = ResourceManager.GetObject("preferences", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap preferences16 {
            get {
                object obj = ResourceManager.GetObject("preferences16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PreparingFile {
            get {
                return ResourceManager.GetString("PreparingFile", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap pressureCell {
            get {
                object obj = ResourceManager.GetObject("pressureCell", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PreviewTab_16x {
            get {
                object obj = ResourceManager.GetObject("PreviewTab_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap print {
            get {
                object obj = ResourceManager.GetObject("print", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap printer {
            get {
                object obj = ResourceManager.GetObject("printer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap printer_view {
            get {
                object obj = ResourceManager.GetObject("printer_view", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap printer1 {
            get {
                object obj = ResourceManager.GetObject("printer1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap printer16 {
            get {
                object obj = ResourceManager.GetObject("printer16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap printer48 {
            get {
                object obj = ResourceManager.GetObject("printer48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrintFailed {
            get {
                return ResourceManager.GetString("PrintFailed", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrintFooterWithoutVersion {
            get {
                return ResourceManager.GetString("PrintFooterWithoutVersion", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrintFooterWithVersion {
            get {
                return ResourceManager.GetString("PrintFooterWithVersion", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrintPdfFailed {
            get {
                return ResourceManager.GetString("PrintPdfFailed", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap printpreview {
            get {
                object obj = ResourceManager.GetObject("printpreview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrintPreviewFailed {
            get {
                return ResourceManager.GetString("PrintPreviewFailed", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrintPreviewName {
            get {
                return ResourceManager.GetString("PrintPreviewName", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrintPrintToPDF {
            get {
                return ResourceManager.GetString("PrintPrintToPDF", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap printQuick {
            get {
                object obj = ResourceManager.GetObject("printQuick", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap printSettings {
            get {
                object obj = ResourceManager.GetObject("printSettings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap printsetup {
            get {
                object obj = ResourceManager.GetObject("printsetup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PrivateText {
            get {
                return ResourceManager.GetString("PrivateText", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap procedure_copy16 {
            get {
                object obj = ResourceManager.GetObject("procedure_copy16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureBarAddStep {
            get {
                return ResourceManager.GetString("ProcedureBarAddStep", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureBarColor_Description {
            get {
                return ResourceManager.GetString("ProcedureBarColor_Description", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureBarColor_DisplayName {
            get {
                return ResourceManager.GetString("ProcedureBarColor_DisplayName", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureBarOpenProcedure {
            get {
                return ResourceManager.GetString("ProcedureBarOpenProcedure", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureBarOpenTemplate {
            get {
                return ResourceManager.GetString("ProcedureBarOpenTemplate", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureBarRemoveSteps {
            get {
                return ResourceManager.GetString("ProcedureBarRemoveSteps", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureBarSaveProcedure {
            get {
                return ResourceManager.GetString("ProcedureBarSaveProcedure", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureContainsAPreviousVersionOfStepRepeat {
            get {
                return ResourceManager.GetString("ProcedureContainsAPreviousVersionOfStepRepeat", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureDeleteAllStepsDescription {
            get {
                return ResourceManager.GetString("ProcedureDeleteAllStepsDescription", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureDeleteAllStepsDiscriptionText {
            get {
                return ResourceManager.GetString("ProcedureDeleteAllStepsDiscriptionText", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureDeleteAllStepsDiscriptionTitle {
            get {
                return ResourceManager.GetString("ProcedureDeleteAllStepsDiscriptionTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureSwitchToExpressModeWarning {
            get {
                return ResourceManager.GetString("ProcedureSwitchToExpressModeWarning", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureTabName {
            get {
                return ResourceManager.GetString("ProcedureTabName", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcedureTitle {
            get {
                return ResourceManager.GetString("ProcedureTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ProcessingFile {
            get {
                return ResourceManager.GetString("ProcessingFile", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PromptChangeProcedureName {
            get {
                return ResourceManager.GetString("PromptChangeProcedureName", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PromptSaveFileListUnsavedFiles {
            get {
                return ResourceManager.GetString("PromptSaveFileListUnsavedFiles", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string PromptSaveTemplateForReport {
            get {
                return ResourceManager.GetString("PromptSaveTemplateForReport", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Properties_Title {
            get {
                return ResourceManager.GetString("Properties_Title", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Publish_To_Touchscreen {
            get {
                return ResourceManager.GetString("Publish_To_Touchscreen", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap qcview {
            get {
                object obj = ResourceManager.GetObject("qcview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string QCViewButtonClickFileError {
            get {
                return ResourceManager.GetString("QCViewButtonClickFileError", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string QuickAccessToolbar_MinimizeRibbon {
            get {
                return ResourceManager.GetString("QuickAccessToolbar_MinimizeRibbon", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string QuickAccessToolbar_MoreCommands {
            get {
                return ResourceManager.GetString("QuickAccessToolbar_MoreCommands", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string QuickAccessToolbar_ShowAboveRibbon {
            get {
                return ResourceManager.GetString("QuickAccessToolbar_ShowAboveRibbon", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string QuickAccessToolbar_ShowBelowRibbon {
            get {
                return ResourceManager.GetString("QuickAccessToolbar_ShowBelowRibbon", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string QuickAccessToolbar_Title {
            get {
                return ResourceManager.GetString("QuickAccessToolbar_Title", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RA {
            get {
                object obj = ResourceManager.GetObject("RA", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RA1 {
            get {
                object obj = ResourceManager.GetObject("RA1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RainbowRow {
            get {
                object obj = ResourceManager.GetObject("RainbowRow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string RangeValues {
            get {
                return ResourceManager.GetString("RangeValues", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap recessedEndCylinder {
            get {
                object obj = ResourceManager.GetObject("recessedEndCylinder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string RecessedOrStandard {
            get {
                return ResourceManager.GetString("RecessedOrStandard", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RectangularSelection_16x {
            get {
                object obj = ResourceManager.GetObject("RectangularSelection_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap redo {
            get {
                object obj = ResourceManager.GetObject("redo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RedoAnalysis {
            get {
                object obj = ResourceManager.GetObject("RedoAnalysis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string RedoFormatString {
            get {
                return ResourceManager.GetString("RedoFormatString", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ReduceData16 {
            get {
                object obj = ResourceManager.GetObject("ReduceData16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string RegisterPanelTitle {
            get {
                return ResourceManager.GetString("RegisterPanelTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap registry {
            get {
                object obj = ResourceManager.GetObject("registry", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ReloadData32 {
            get {
                object obj = ResourceManager.GetObject("ReloadData32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string RenameCopyResultsFileListAction {
            get {
                return ResourceManager.GetString("RenameCopyResultsFileListAction", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string RenameResultsFileListAction {
            get {
                return ResourceManager.GetString("RenameResultsFileListAction", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ReplaceAll_16x {
            get {
                object obj = ResourceManager.GetObject("ReplaceAll_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReplaceProcedureNullDocument {
            get {
                return ResourceManager.GetString("ReplaceProcedureNullDocument", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_BLOCK_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("Report_BLOCK_ALREADY_EXISTS", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_BLOCK_NO_SELECTION {
            get {
                return ResourceManager.GetString("Report_BLOCK_NO_SELECTION", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_BLOCK_OVERLAPPING {
            get {
                return ResourceManager.GetString("Report_BLOCK_OVERLAPPING", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_BLOCK_POSITION_INVALID {
            get {
                return ResourceManager.GetString("Report_BLOCK_POSITION_INVALID", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_BLOCK_SELECTION_TOO_COMPLEX {
            get {
                return ResourceManager.GetString("Report_BLOCK_SELECTION_TOO_COMPLEX", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_BLOCK_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("Report_BLOCK_UNKNOWN_ERROR", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_EXC_CONVERT_TO_LEGACY_BLOCKS {
            get {
                return ResourceManager.GetString("Report_EXC_CONVERT_TO_LEGACY_BLOCKS", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_EXC_EMPTY_BLOCK_NAME {
            get {
                return ResourceManager.GetString("Report_EXC_EMPTY_BLOCK_NAME", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_EXC_INVALID_BLOCK_NESTING_AFTER {
            get {
                return ResourceManager.GetString("Report_EXC_INVALID_BLOCK_NESTING_AFTER", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_EXC_INVALID_BLOCK_STRUCT {
            get {
                return ResourceManager.GetString("Report_EXC_INVALID_BLOCK_STRUCT", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_EXC_UNEXPECTED_BLOCK_END_MARKER {
            get {
                return ResourceManager.GetString("Report_EXC_UNEXPECTED_BLOCK_END_MARKER", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_FIELDNAV_MSG_MERGE_BLOCK_NOT_EMPTY {
            get {
                return ResourceManager.GetString("Report_FIELDNAV_MSG_MERGE_BLOCK_NOT_EMPTY", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_MSG_CONFIRM_UPDATE_MERGE_BLOCK_TYPE {
            get {
                return ResourceManager.GetString("Report_MSG_CONFIRM_UPDATE_MERGE_BLOCK_TYPE", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_MSG_INVALID_MERGE_BLOCKS {
            get {
                return ResourceManager.GetString("Report_MSG_INVALID_MERGE_BLOCKS", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_MSG_NO_DATA_SOURCE {
            get {
                return ResourceManager.GetString("Report_MSG_NO_DATA_SOURCE", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_MSG_NO_TABLE_SELECTED {
            get {
                return ResourceManager.GetString("Report_MSG_NO_TABLE_SELECTED", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_MSG_NO_TEXT_SELECTED {
            get {
                return ResourceManager.GetString("Report_MSG_NO_TEXT_SELECTED", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_strMsgFileHandler01 {
            get {
                return ResourceManager.GetString("Report_strMsgFileHandler01", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Report_strMsgFileHandler02 {
            get {
                return ResourceManager.GetString("Report_strMsgFileHandler02", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportDragDropFailed {
            get {
                return ResourceManager.GetString("ReportDragDropFailed", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportDragEnterFailed {
            get {
                return ResourceManager.GetString("ReportDragEnterFailed", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportExportTitle {
            get {
                return ResourceManager.GetString("ReportExportTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportFailedGraphUpdate {
            get {
                return ResourceManager.GetString("ReportFailedGraphUpdate", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportFileNotExist {
            get {
                return ResourceManager.GetString("ReportFileNotExist", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ReportFromGraph {
            get {
                object obj = ResourceManager.GetObject("ReportFromGraph", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportGraphFontLarger {
            get {
                return ResourceManager.GetString("ReportGraphFontLarger", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportGraphFontLargerAll {
            get {
                return ResourceManager.GetString("ReportGraphFontLargerAll", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportGraphFontSmaller {
            get {
                return ResourceManager.GetString("ReportGraphFontSmaller", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportGraphFontSmallerAll {
            get {
                return ResourceManager.GetString("ReportGraphFontSmallerAll", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportInsertImageMenu {
            get {
                return ResourceManager.GetString("ReportInsertImageMenu", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportLoadFailed {
            get {
                return ResourceManager.GetString("ReportLoadFailed", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportLoadTitle {
            get {
                return ResourceManager.GetString("ReportLoadTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportMakeGraphFullSize {
            get {
                return ResourceManager.GetString("ReportMakeGraphFullSize", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportMakeGraphFullWidth {
            get {
                return ResourceManager.GetString("ReportMakeGraphFullWidth", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Reports_Line_Chart {
            get {
                object obj = ResourceManager.GetObject("Reports Line Chart", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Reports_Line_Chart_Settings {
            get {
                object obj = ResourceManager.GetObject("Reports Line Chart Settings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Reports_Line_Chart_Settings16 {
            get {
                object obj = ResourceManager.GetObject("Reports_Line_Chart_Settings16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportSaveFailed {
            get {
                return ResourceManager.GetString("ReportSaveFailed", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportSpreadsheetMissingDataPoints {
            get {
                return ResourceManager.GetString("ReportSpreadsheetMissingDataPoints", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportSpreadsheetMissingZoneColumn {
            get {
                return ResourceManager.GetString("ReportSpreadsheetMissingZoneColumn", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportSpreadsheetUnknownColumn {
            get {
                return ResourceManager.GetString("ReportSpreadsheetUnknownColumn", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportSpreadsheetZoneNotAvailable {
            get {
                return ResourceManager.GetString("ReportSpreadsheetZoneNotAvailable", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportSpreadsheetZoneNotAvailableExplanation {
            get {
                return ResourceManager.GetString("ReportSpreadsheetZoneNotAvailableExplanation", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ReportTemplate {
            get {
                object obj = ResourceManager.GetObject("ReportTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportTemplateFilter {
            get {
                return ResourceManager.GetString("ReportTemplateFilter", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportTitle {
            get {
                return ResourceManager.GetString("ReportTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportTitleWithNumber {
            get {
                return ResourceManager.GetString("ReportTitleWithNumber", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportToken_Experiment {
            get {
                return ResourceManager.GetString("ReportToken_Experiment", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportToken_Graph {
            get {
                return ResourceManager.GetString("ReportToken_Graph", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportToken_Spreadsheet {
            get {
                return ResourceManager.GetString("ReportToken_Spreadsheet", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportToolTip {
            get {
                return ResourceManager.GetString("ReportToolTip", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ReportViewSettingsChangedFailed {
            get {
                return ResourceManager.GetString("ReportViewSettingsChangedFailed", resourceCulture);
            }
        }
    }
}
