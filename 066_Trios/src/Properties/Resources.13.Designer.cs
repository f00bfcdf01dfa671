namespace Trios.Properties {
    public partial class Resources {

        public static string TemperatureSweep {
            get {
                return ResourceManager.GetString("TemperatureSweep", resourceCulture);
            }
        }
        
        public static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Template32 {
            get {
                object obj = ResourceManager.GetObject("Template32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap TempRamp {
            get {
                object obj = ResourceManager.GetObject("TempRamp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Tempsteps {
            get {
                object obj = ResourceManager.GetObject("Tempsteps", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TestValuesOutOfRangeError {
            get {
                return ResourceManager.GetString("TestValuesOutOfRangeError", resourceCulture);
            }
        }
        
        public static string TestValuesOutOfRangeInformation {
            get {
                return ResourceManager.GetString("TestValuesOutOfRangeInformation", resourceCulture);
            }
        }
        
        public static string TestValuesOutOfRangeWarning {
            get {
                return ResourceManager.GetString("TestValuesOutOfRangeWarning", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap text_align_center {
            get {
                object obj = ResourceManager.GetObject("text_align_center", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_align_center1 {
            get {
                object obj = ResourceManager.GetObject("text_align_center1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_align_justified {
            get {
                object obj = ResourceManager.GetObject("text_align_justified", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_align_left {
            get {
                object obj = ResourceManager.GetObject("text_align_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_align_left1 {
            get {
                object obj = ResourceManager.GetObject("text_align_left1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_align_right {
            get {
                object obj = ResourceManager.GetObject("text_align_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_align_right1 {
            get {
                object obj = ResourceManager.GetObject("text_align_right1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_binary {
            get {
                object obj = ResourceManager.GetObject("text_binary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_bold {
            get {
                object obj = ResourceManager.GetObject("text_bold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_code_colored {
            get {
                object obj = ResourceManager.GetObject("text_code_colored", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_italics {
            get {
                object obj = ResourceManager.GetObject("text_italics", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_italics1 {
            get {
                object obj = ResourceManager.GetObject("text_italics1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_strikethrough {
            get {
                object obj = ResourceManager.GetObject("text_strikethrough", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_subscript {
            get {
                object obj = ResourceManager.GetObject("text_subscript", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_superscript {
            get {
                object obj = ResourceManager.GetObject("text_superscript", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_tree {
            get {
                object obj = ResourceManager.GetObject("text_tree", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_tree16 {
            get {
                object obj = ResourceManager.GetObject("text_tree16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_underlined {
            get {
                object obj = ResourceManager.GetObject("text_underlined", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap text_underlined1 {
            get {
                object obj = ResourceManager.GetObject("text_underlined1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TextfileExtension {
            get {
                return ResourceManager.GetString("TextfileExtension", resourceCulture);
            }
        }
        
        public static string TextFileSaveAsFilter {
            get {
                return ResourceManager.GetString("TextFileSaveAsFilter", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap TextImage {
            get {
                object obj = ResourceManager.GetObject("TextImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap TextIndent_16x {
            get {
                object obj = ResourceManager.GetObject("TextIndent_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap TextJustify_16xMD {
            get {
                object obj = ResourceManager.GetObject("TextJustify_16xMD", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap TextOutdent_16x {
            get {
                object obj = ResourceManager.GetObject("TextOutdent_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap textwrappingbreak {
            get {
                object obj = ResourceManager.GetObject("textwrappingbreak", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap thermometer {
            get {
                object obj = ResourceManager.GetObject("thermometer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap thermometer1 {
            get {
                object obj = ResourceManager.GetObject("thermometer1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap thermometer16 {
            get {
                object obj = ResourceManager.GetObject("thermometer16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap thermometer2 {
            get {
                object obj = ResourceManager.GetObject("thermometer2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap thermometer3 {
            get {
                object obj = ResourceManager.GetObject("thermometer3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap thermometer31 {
            get {
                object obj = ResourceManager.GetObject("thermometer31", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap tick16 {
            get {
                object obj = ResourceManager.GetObject("tick16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap tick24 {
            get {
                object obj = ResourceManager.GetObject("tick24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TimeField {
            get {
                return ResourceManager.GetString("TimeField", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap TitleGraph {
            get {
                object obj = ResourceManager.GetObject("TitleGraph", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TitleTemplateText {
            get {
                return ResourceManager.GetString("TitleTemplateText", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap tograph {
            get {
                object obj = ResourceManager.GetObject("tograph", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap tograph1 {
            get {
                object obj = ResourceManager.GetObject("tograph1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap tograph2 {
            get {
                object obj = ResourceManager.GetObject("tograph2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ToNewDocument {
            get {
                object obj = ResourceManager.GetObject("ToNewDocument", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ToNewDocument16 {
            get {
                object obj = ResourceManager.GetObject("ToNewDocument16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ToNewExperiment16 {
            get {
                object obj = ResourceManager.GetObject("ToNewExperiment16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap tonewgraph {
            get {
                object obj = ResourceManager.GetObject("tonewgraph", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ToNewOverlayDoc32x32 {
            get {
                object obj = ResourceManager.GetObject("ToNewOverlayDoc32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ToNewSpreadsheet {
            get {
                object obj = ResourceManager.GetObject("ToNewSpreadsheet", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ToolTipBehaviour_FilePath {
            get {
                return ResourceManager.GetString("ToolTipBehaviour_FilePath", resourceCulture);
            }
        }
        
        public static string ToolTipBehaviour_None {
            get {
                return ResourceManager.GetString("ToolTipBehaviour_None", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ToSpreadsheet {
            get {
                object obj = ResourceManager.GetObject("ToSpreadsheet", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TraceBufferPanelTitle {
            get {
                return ResourceManager.GetString("TraceBufferPanelTitle", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Transform {
            get {
                object obj = ResourceManager.GetObject("Transform", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap TrimData16 {
            get {
                object obj = ResourceManager.GetObject("TrimData16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TrimGap {
            get {
                return ResourceManager.GetString("TrimGap", resourceCulture);
            }
        }
        
        public static string TrimSampleScreen {
            get {
                return ResourceManager.GetString("TrimSampleScreen", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap TRIOS {
            get {
                object obj = ResourceManager.GetObject("TRIOS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap TRIOSdocument {
            get {
                object obj = ResourceManager.GetObject("TRIOSdocument", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TriosInitializationException_Message_ {
            get {
                return ResourceManager.GetString("TriosInitializationException_Message_", resourceCulture);
            }
        }
        
        public static string TRIOSKeyFileFilter {
            get {
                return ResourceManager.GetString("TRIOSKeyFileFilter", resourceCulture);
            }
        }
        
        public static string TriosReports {
            get {
                return ResourceManager.GetString("TriosReports", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap TRS {
            get {
                object obj = ResourceManager.GetObject("TRS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TTS {
            get {
                return ResourceManager.GetString("TTS", resourceCulture);
            }
        }
        
        public static string TTSBadVariables {
            get {
                return ResourceManager.GetString("TTSBadVariables", resourceCulture);
            }
        }
        
        public static string TTSBadVariablesTitle {
            get {
                return ResourceManager.GetString("TTSBadVariablesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TTSGenerateMasterCurve1 {
            get {
                object obj = ResourceManager.GetObject("TTSGenerateMasterCurve1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TTSMasterCurve {
            get {
                return ResourceManager.GetString("TTSMasterCurve", resourceCulture);
            }
        }
        
        public static string TTSMissingVariable {
            get {
                return ResourceManager.GetString("TTSMissingVariable", resourceCulture);
            }
        }
        
        public static string TTSMissingVariables {
            get {
                return ResourceManager.GetString("TTSMissingVariables", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap TTSQuickWizard32 {
            get {
                object obj = ResourceManager.GetObject("TTSQuickWizard32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TTSShiftFactors {
            get {
                return ResourceManager.GetString("TTSShiftFactors", resourceCulture);
            }
        }
        
        public static string TweakMenuCommandFailed {
            get {
                return ResourceManager.GetString("TweakMenuCommandFailed", resourceCulture);
            }
        }
        
        public static string TweakMenuFailed {
            get {
                return ResourceManager.GetString("TweakMenuFailed", resourceCulture);
            }
        }
        
        public static string UADocFilter {
            get {
                return ResourceManager.GetString("UADocFilter", resourceCulture);
            }
        }
        
        public static string UiInitializationFailed {
            get {
                return ResourceManager.GetString("UiInitializationFailed", resourceCulture);
            }
        }
        
        public static string UiInitializationFailedAlreadyConnected {
            get {
                return ResourceManager.GetString("UiInitializationFailedAlreadyConnected", resourceCulture);
            }
        }
        
        public static string UiInitializationFailedAlreadyConnectedNoUser {
            get {
                return ResourceManager.GetString("UiInitializationFailedAlreadyConnectedNoUser", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap UL {
            get {
                object obj = ResourceManager.GetObject("UL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UnauthorizedUser {
            get {
                return ResourceManager.GetString("UnauthorizedUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon underlines {
            get {
                object obj = ResourceManager.GetObject("underlines", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Bitmap undo {
            get {
                object obj = ResourceManager.GetObject("undo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UndoBaselineAddition {
            get {
                return ResourceManager.GetString("UndoBaselineAddition", resourceCulture);
            }
        }
        
        public static string UndoBaselineNone {
            get {
                return ResourceManager.GetString("UndoBaselineNone", resourceCulture);
            }
        }
        
        public static string UndoBaselineSubtraction {
            get {
                return ResourceManager.GetString("UndoBaselineSubtraction", resourceCulture);
            }
        }
        
        public static string UndoDerivative {
            get {
                return ResourceManager.GetString("UndoDerivative", resourceCulture);
            }
        }
        
        public static string UndoDesmear {
            get {
                return ResourceManager.GetString("UndoDesmear", resourceCulture);
            }
        }
        
        public static string UndoForceFit {
            get {
                return ResourceManager.GetString("UndoForceFit", resourceCulture);
            }
        }
        
        public static string UndoFormatString {
            get {
                return ResourceManager.GetString("UndoFormatString", resourceCulture);
            }
        }
        
        public static string UndoKeepData {
            get {
                return ResourceManager.GetString("UndoKeepData", resourceCulture);
            }
        }
        
        public static string UndoLinearTransformX {
            get {
                return ResourceManager.GetString("UndoLinearTransformX", resourceCulture);
            }
        }
        
        public static string UndoLinearTransformY {
            get {
                return ResourceManager.GetString("UndoLinearTransformY", resourceCulture);
            }
        }
        
        public static string UndoReduceData {
            get {
                return ResourceManager.GetString("UndoReduceData", resourceCulture);
            }
        }
        
        public static string UndoSmooth {
            get {
                return ResourceManager.GetString("UndoSmooth", resourceCulture);
            }
        }
        
        public static string UndoTrimData {
            get {
                return ResourceManager.GetString("UndoTrimData", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap UnhideAll16 {
            get {
                object obj = ResourceManager.GetObject("UnhideAll16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Units_Description {
            get {
                return ResourceManager.GetString("Units_Description", resourceCulture);
            }
        }
        
        public static string Units_DisplayName {
            get {
                return ResourceManager.GetString("Units_DisplayName", resourceCulture);
            }
        }
        
        public static string UnitsObjectName {
            get {
                return ResourceManager.GetString("UnitsObjectName", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap unknown {
            get {
                object obj = ResourceManager.GetObject("unknown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UnknownFile {
            get {
                return ResourceManager.GetString("UnknownFile", resourceCulture);
            }
        }
        
        public static string UnknownPointDataText {
            get {
                return ResourceManager.GetString("UnknownPointDataText", resourceCulture);
            }
        }
        
        public static string UnknownString {
            get {
                return ResourceManager.GetString("UnknownString", resourceCulture);
            }
        }
        
        public static string UnNamedFileName {
            get {
                return ResourceManager.GetString("UnNamedFileName", resourceCulture);
            }
        }
        
        public static string UnstackOnChange {
            get {
                return ResourceManager.GetString("UnstackOnChange", resourceCulture);
            }
        }
        
        public static string UntitledStepFileName {
            get {
                return ResourceManager.GetString("UntitledStepFileName", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap up {
            get {
                object obj = ResourceManager.GetObject("up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap up_Font {
            get {
                object obj = ResourceManager.GetObject("up_Font", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap up_SelectedFont {
            get {
                object obj = ResourceManager.GetObject("up_SelectedFont", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UpdateFirmware {
            get {
                return ResourceManager.GetString("UpdateFirmware", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Useradd {
            get {
                object obj = ResourceManager.GetObject("Useradd", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UserAdministrator {
            get {
                return ResourceManager.GetString("UserAdministrator", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap UserColumn {
            get {
                object obj = ResourceManager.GetObject("UserColumn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UserColumnDialogTitle {
            get {
                return ResourceManager.GetString("UserColumnDialogTitle", resourceCulture);
            }
        }
        
        public static string UserDefinedAnalysisModels {
            get {
                return ResourceManager.GetString("UserDefinedAnalysisModels", resourceCulture);
            }
        }
        
        public static string UserDefinedScalars {
            get {
                return ResourceManager.GetString("UserDefinedScalars", resourceCulture);
            }
        }
        
        public static string UserDefinedVariables {
            get {
                return ResourceManager.GetString("UserDefinedVariables", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap UserEdit {
            get {
                object obj = ResourceManager.GetObject("UserEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UserEngineering {
            get {
                return ResourceManager.GetString("UserEngineering", resourceCulture);
            }
        }
        
        public static string UserModelsHelpContent {
            get {
                return ResourceManager.GetString("UserModelsHelpContent", resourceCulture);
            }
        }
        
        public static string UserModelsHelpTitle {
            get {
                return ResourceManager.GetString("UserModelsHelpTitle", resourceCulture);
            }
        }
        
        public static string UserNormal {
            get {
                return ResourceManager.GetString("UserNormal", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap UserRemove {
            get {
                object obj = ResourceManager.GetObject("UserRemove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap users3_preferences {
            get {
                object obj = ResourceManager.GetObject("users3_preferences", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UserService {
            get {
                return ResourceManager.GetString("UserService", resourceCulture);
            }
        }
        
        public static string UserSignatureLevelAdded {
            get {
                return ResourceManager.GetString("UserSignatureLevelAdded", resourceCulture);
            }
        }
        
        public static string UserSignatureLevelRemoved {
            get {
                return ResourceManager.GetString("UserSignatureLevelRemoved", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap UserVariable {
            get {
                object obj = ResourceManager.GetObject("UserVariable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap UserVariableAdd16 {
            get {
                object obj = ResourceManager.GetObject("UserVariableAdd16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap UserVariableDelete16 {
            get {
                object obj = ResourceManager.GetObject("UserVariableDelete16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UserVariableDialogLess {
            get {
                return ResourceManager.GetString("UserVariableDialogLess", resourceCulture);
            }
        }
        
        public static string UserVariableDialogMore {
            get {
                return ResourceManager.GetString("UserVariableDialogMore", resourceCulture);
            }
        }
        
        public static string UserVariableDialogTitle {
            get {
                return ResourceManager.GetString("UserVariableDialogTitle", resourceCulture);
            }
        }
        
        public static string UserVariableDisplayedPrompt {
            get {
                return ResourceManager.GetString("UserVariableDisplayedPrompt", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap UserVariableEdit16 {
            get {
                object obj = ResourceManager.GetObject("UserVariableEdit16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UserVariableManager {
            get {
                return ResourceManager.GetString("UserVariableManager", resourceCulture);
            }
        }
        
        public static string UserVariableNameCannotBeEmpty {
            get {
                return ResourceManager.GetString("UserVariableNameCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string UserVariablePanel_EmptyRowPrompt {
            get {
                return ResourceManager.GetString("UserVariablePanel_EmptyRowPrompt", resourceCulture);
            }
        }
        
        public static string UserVariablePresent {
            get {
                return ResourceManager.GetString("UserVariablePresent", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap userVariables {
            get {
                object obj = ResourceManager.GetObject("userVariables", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap UserVariables24 {
            get {
                object obj = ResourceManager.GetObject("UserVariables24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UserVariablesBeingUsedPrompt {
            get {
                return ResourceManager.GetString("UserVariablesBeingUsedPrompt", resourceCulture);
            }
        }
        
        public static string UserVariablesFileFilter {
            get {
                return ResourceManager.GetString("UserVariablesFileFilter", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap UserVariablesHeader {
            get {
                object obj = ResourceManager.GetObject("UserVariablesHeader", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UserVariablesHelpContent {
            get {
                return ResourceManager.GetString("UserVariablesHelpContent", resourceCulture);
            }
        }
        
        public static string UserVariablesHelpTitle {
            get {
                return ResourceManager.GetString("UserVariablesHelpTitle", resourceCulture);
            }
        }
        
        public static string UserVariableShortNameCannotBeEmpty {
            get {
                return ResourceManager.GetString("UserVariableShortNameCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string UserVariableShortNameMustBeUnique {
            get {
                return ResourceManager.GetString("UserVariableShortNameMustBeUnique", resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        public static string ValueEditedFailed {
            get {
                return ResourceManager.GetString("ValueEditedFailed", resourceCulture);
            }
        }
        
        public static string ValueEditedNullFailed {
            get {
                return ResourceManager.GetString("ValueEditedNullFailed", resourceCulture);
            }
        }
        
        public static string Vane {
            get {
                return ResourceManager.GetString("Vane", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap vanedMotor {
            get {
                object obj = ResourceManager.GetObject("vanedMotor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string VariableDeleted {
            get {
                return ResourceManager.GetString("VariableDeleted", resourceCulture);
            }
        }
        
        public static string VariableDeletedTitle {
            get {
                return ResourceManager.GetString("VariableDeletedTitle", resourceCulture);
            }
        }
        
        public static string VariableErrorGreaterThanRange {
            get {
                return ResourceManager.GetString("VariableErrorGreaterThanRange", resourceCulture);
            }
        }
        
        public static string VariableErrorLessThanRange {
            get {
                return ResourceManager.GetString("VariableErrorLessThanRange", resourceCulture);
            }
        }
        
        public static string VariableErrorRange {
            get {
                return ResourceManager.GetString("VariableErrorRange", resourceCulture);
            }
        }
        
        public static string VariableLimitCheckError {
            get {
                return ResourceManager.GetString("VariableLimitCheckError", resourceCulture);
            }
        }
        
        public static string VariableLimitCheckHighError {
            get {
                return ResourceManager.GetString("VariableLimitCheckHighError", resourceCulture);
            }
        }
        
        public static string VariableLimitCheckLowError {
            get {
                return ResourceManager.GetString("VariableLimitCheckLowError", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Variables {
            get {
                object obj = ResourceManager.GetObject("Variables", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string VariablesChange {
            get {
                return ResourceManager.GetString("VariablesChange", resourceCulture);
            }
        }
        
        public static string VerifyLoadScreen {
            get {
                return ResourceManager.GetString("VerifyLoadScreen", resourceCulture);
            }
        }
        
        public static string VersionExtension {
            get {
                return ResourceManager.GetString("VersionExtension", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap view {
            get {
                object obj = ResourceManager.GetObject("view", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap viewCalibration {
            get {
                object obj = ResourceManager.GetObject("viewCalibration", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap viewDocument {
            get {
                object obj = ResourceManager.GetObject("viewDocument", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap viewDocument16 {
            get {
                object obj = ResourceManager.GetObject("viewDocument16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ViewKineticsPlot {
            get {
                object obj = ResourceManager.GetObject("ViewKineticsPlot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ViewNotifications {
            get {
                return ResourceManager.GetString("ViewNotifications", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap viewplot {
            get {
                object obj = ResourceManager.GetObject("viewplot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ViewResultsLog {
            get {
                return ResourceManager.GetString("ViewResultsLog", resourceCulture);
            }
        }
        
        public static string ViewSettingsChangedFailed {
            get {
                return ResourceManager.GetString("ViewSettingsChangedFailed", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap viewss {
            get {
                object obj = ResourceManager.GetObject("viewss", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap VisualMethodBuilder {
            get {
                object obj = ResourceManager.GetObject("VisualMethodBuilder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap visualmethodbuilder16 {
            get {
                object obj = ResourceManager.GetObject("visualmethodbuilder16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap VisualMethodBuilderAdd {
            get {
                object obj = ResourceManager.GetObject("VisualMethodBuilderAdd", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap VSO_OrderedList_16x {
            get {
                object obj = ResourceManager.GetObject("VSO_OrderedList_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap warning {
            get {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string WarnSaveManualScales {
            get {
                return ResourceManager.GetString("WarnSaveManualScales", resourceCulture);
            }
        }
        
        public static string WhenCompleted {
            get {
                return ResourceManager.GetString("WhenCompleted", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap window {
            get {
                object obj = ResourceManager.GetObject("window", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap window_dialog {
            get {
                object obj = ResourceManager.GetObject("window_dialog", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
