namespace CalroVex.CommonComponents.UDAnalysisModelsManagementUI.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {}

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                global::System.Resources.ResourceManager temp = resourceMan;
                if (object.ReferenceEquals(temp, null)) {
                    temp = new global::System.Resources.ResourceManager("CalroVex.Common.UDAnalysisModelsManagementUI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AnalysisUserModelsFailedToLoad {
            get {
                return ResourceManager.GetString("AnalysisUserModelsFailedToLoad", resourceCulture);
            }
        }
        
        public static string AnalysisUserModelsFailedToSave {
            get {
                return ResourceManager.GetString("AnalysisUserModelsFailedToSave", resourceCulture);
            }
        }
        
        public static string Create_TitleTemplate {
            get {
                return ResourceManager.GetString("Create_TitleTemplate", resourceCulture);
            }
        }
        
        public static string Create1_Instructions {
            get {
                return ResourceManager.GetString("Create1_Instructions", resourceCulture);
            }
        }
        
        public static string Create2_Instructions {
            get {
                return ResourceManager.GetString("Create2_Instructions", resourceCulture);
            }
        }
        
        public static string Create2_Instructions_Ex {
            get {
                return ResourceManager.GetString("Create2_Instructions_Ex", resourceCulture);
            }
        }
        
        public static string Create3_Eq {
            get {
                return ResourceManager.GetString("Create3_Eq", resourceCulture);
            }
        }
        
        public static string Create3_InstructionsLinear {
            get {
                return ResourceManager.GetString("Create3_InstructionsLinear", resourceCulture);
            }
        }
        
        public static string Create3_InstructionsNonLinear {
            get {
                return ResourceManager.GetString("Create3_InstructionsNonLinear", resourceCulture);
            }
        }
        
        public static string DeleteCaption {
            get {
                return ResourceManager.GetString("DeleteCaption", resourceCulture);
            }
        }
        
        public static string DeletePrompt {
            get {
                return ResourceManager.GetString("DeletePrompt", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap down16 {
            get {
                object obj = ResourceManager.GetObject("down16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DuplicateNameDialog_Caption {
            get {
                return ResourceManager.GetString("DuplicateNameDialog_Caption", resourceCulture);
            }
        }
        
        public static string DuplicateNameDialog_CurrentNameLabel {
            get {
                return ResourceManager.GetString("DuplicateNameDialog_CurrentNameLabel", resourceCulture);
            }
        }
        
        public static string DuplicateNameDialog_Instructions {
            get {
                return ResourceManager.GetString("DuplicateNameDialog_Instructions", resourceCulture);
            }
        }
        
        public static string DuplicateNameDialog_ListBoxLabel {
            get {
                return ResourceManager.GetString("DuplicateNameDialog_ListBoxLabel", resourceCulture);
            }
        }
        
        public static string DuplicateNameDialog_NewNameLabel {
            get {
                return ResourceManager.GetString("DuplicateNameDialog_NewNameLabel", resourceCulture);
            }
        }
        
        public static string DuplicateNameErrorMessage {
            get {
                return ResourceManager.GetString("DuplicateNameErrorMessage", resourceCulture);
            }
        }
        
        public static string ErrorMessage_DisplayName {
            get {
                return ResourceManager.GetString("ErrorMessage_DisplayName", resourceCulture);
            }
        }
        
        public static string ErrorMessage_DisplayUnits {
            get {
                return ResourceManager.GetString("ErrorMessage_DisplayUnits", resourceCulture);
            }
        }
        
        public static string ErrorMessage_EquationEmpty {
            get {
                return ResourceManager.GetString("ErrorMessage_EquationEmpty", resourceCulture);
            }
        }
        
        public static string ErrorMessage_EquationParameters {
            get {
                return ResourceManager.GetString("ErrorMessage_EquationParameters", resourceCulture);
            }
        }
        
        public static string ErrorMessage_EquationParseFailure {
            get {
                return ResourceManager.GetString("ErrorMessage_EquationParseFailure", resourceCulture);
            }
        }
        
        public static string ErrorMessage_EquationUnknownTerm {
            get {
                return ResourceManager.GetString("ErrorMessage_EquationUnknownTerm", resourceCulture);
            }
        }
        
        public static string ErrorMessage_EquationX {
            get {
                return ResourceManager.GetString("ErrorMessage_EquationX", resourceCulture);
            }
        }
        
        public static string ErrorMessage_Export {
            get {
                return ResourceManager.GetString("ErrorMessage_Export", resourceCulture);
            }
        }
        
        public static string ErrorMessage_Import {
            get {
                return ResourceManager.GetString("ErrorMessage_Import", resourceCulture);
            }
        }
        
        public static string ErrorMessage_InitialValue {
            get {
                return ResourceManager.GetString("ErrorMessage_InitialValue", resourceCulture);
            }
        }
        
        public static string ErrorMessage_InitialValueRange {
            get {
                return ResourceManager.GetString("ErrorMessage_InitialValueRange", resourceCulture);
            }
        }
        
        public static string ErrorMessage_Max {
            get {
                return ResourceManager.GetString("ErrorMessage_Max", resourceCulture);
            }
        }
        
        public static string ErrorMessage_Min {
            get {
                return ResourceManager.GetString("ErrorMessage_Min", resourceCulture);
            }
        }
        
        public static string ErrorMessage_MinMax {
            get {
                return ResourceManager.GetString("ErrorMessage_MinMax", resourceCulture);
            }
        }
        
        public static string ErrorMessage_ModelNameBlank {
            get {
                return ResourceManager.GetString("ErrorMessage_ModelNameBlank", resourceCulture);
            }
        }
        
        public static string ErrorMessage_ModelNameExists {
            get {
                return ResourceManager.GetString("ErrorMessage_ModelNameExists", resourceCulture);
            }
        }
        
        public static string ErrorMessage_ReadingXML {
            get {
                return ResourceManager.GetString("ErrorMessage_ReadingXML", resourceCulture);
            }
        }
        
        public static string ErrorMessageCaption {
            get {
                return ResourceManager.GetString("ErrorMessageCaption", resourceCulture);
            }
        }
        
        public static string ErrorMessageHeader_Equation {
            get {
                return ResourceManager.GetString("ErrorMessageHeader_Equation", resourceCulture);
            }
        }
        
        public static string ErrorMessageHeader_Param {
            get {
                return ResourceManager.GetString("ErrorMessageHeader_Param", resourceCulture);
            }
        }
        
        public static string ExportTask_CannotExportToMasterLibrary {
            get {
                return ResourceManager.GetString("ExportTask_CannotExportToMasterLibrary", resourceCulture);
            }
        }
        
        public static string ExportTask_NoModelsSelected {
            get {
                return ResourceManager.GetString("ExportTask_NoModelsSelected", resourceCulture);
            }
        }
        
        public static string ExportUserDefinedModels {
            get {
                return ResourceManager.GetString("ExportUserDefinedModels", resourceCulture);
            }
        }
        
        public static string FileNotFoundError {
            get {
                return ResourceManager.GetString("FileNotFoundError", resourceCulture);
            }
        }
        
        public static string FinishEditingAnalysisFirst {
            get {
                return ResourceManager.GetString("FinishEditingAnalysisFirst", resourceCulture);
            }
        }
        
        public static string Function_Add {
            get {
                return ResourceManager.GetString("Function_Add", resourceCulture);
            }
        }
        
        public static string Function_Divide {
            get {
                return ResourceManager.GetString("Function_Divide", resourceCulture);
            }
        }
        
        public static string Function_Multiply {
            get {
                return ResourceManager.GetString("Function_Multiply", resourceCulture);
            }
        }
        
        public static string Function_Power {
            get {
                return ResourceManager.GetString("Function_Power", resourceCulture);
            }
        }
        
        public static string Function_Subtract {
            get {
                return ResourceManager.GetString("Function_Subtract", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Header {
            get {
                object obj = ResourceManager.GetObject("Header", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap help2 {
            get {
                object obj = ResourceManager.GetObject("help2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Home_Instructions {
            get {
                return ResourceManager.GetString("Home_Instructions", resourceCulture);
            }
        }
        
        public static string Home_Title {
            get {
                return ResourceManager.GetString("Home_Title", resourceCulture);
            }
        }
        
        public static string ImportTask_CannotImportUDAMLibrary {
            get {
                return ResourceManager.GetString("ImportTask_CannotImportUDAMLibrary", resourceCulture);
            }
        }
        
        public static string ImportTask_Instructions {
            get {
                return ResourceManager.GetString("ImportTask_Instructions", resourceCulture);
            }
        }
        
        public static string ImportTask_NoModelsAvailable {
            get {
                return ResourceManager.GetString("ImportTask_NoModelsAvailable", resourceCulture);
            }
        }
        
        public static string ImportTask_NoModelsAvailableCaption {
            get {
                return ResourceManager.GetString("ImportTask_NoModelsAvailableCaption", resourceCulture);
            }
        }
        
        public static string ImportTask_NoModelsSelected {
            get {
                return ResourceManager.GetString("ImportTask_NoModelsSelected", resourceCulture);
            }
        }
        
        public static string ImportTask_NoModelsSelectedCaption {
            get {
                return ResourceManager.GetString("ImportTask_NoModelsSelectedCaption", resourceCulture);
            }
        }
        
        public static string ImportTask_Title {
            get {
                return ResourceManager.GetString("ImportTask_Title", resourceCulture);
            }
        }
        
        public static string ImportUserDefinedModels {
            get {
                return ResourceManager.GetString("ImportUserDefinedModels", resourceCulture);
            }
        }
        
        public static string Less {
            get {
                return ResourceManager.GetString("Less", resourceCulture);
            }
        }
        
        public static string MissingFunctionName {
            get {
                return ResourceManager.GetString("MissingFunctionName", resourceCulture);
            }
        }
        
        public static string Modify_TitleTemplate {
            get {
                return ResourceManager.GetString("Modify_TitleTemplate", resourceCulture);
            }
        }
        
        public static string More {
            get {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }
        
        public static string NewModelName {
            get {
                return ResourceManager.GetString("NewModelName", resourceCulture);
            }
        }
        
        public static string OpenFileDialogError {
            get {
                return ResourceManager.GetString("OpenFileDialogError", resourceCulture);
            }
        }
        
        public static string SaveFileDialogError {
            get {
                return ResourceManager.GetString("SaveFileDialogError", resourceCulture);
            }
        }
        
        public static string SaveToNewOrExistingFileDialog_Instructions {
            get {
                return ResourceManager.GetString("SaveToNewOrExistingFileDialog_Instructions", resourceCulture);
            }
        }
        
        public static string UDAMFileFilter {
            get {
                return ResourceManager.GetString("UDAMFileFilter", resourceCulture);
            }
        }
        
        public static string UnknownFileReadError {
            get {
                return ResourceManager.GetString("UnknownFileReadError", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap up16 {
            get {
                object obj = ResourceManager.GetObject("up16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UserModelPanel_EmptyRowPrompt {
            get {
                return ResourceManager.GetString("UserModelPanel_EmptyRowPrompt", resourceCulture);
            }
        }
    }
}
