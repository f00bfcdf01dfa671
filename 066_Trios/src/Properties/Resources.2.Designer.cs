namespace Trios.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap application_add {
            get {
                object obj = ResourceManager.GetObject("application_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap application_server {
            get {
                object obj = ResourceManager.GetObject("application_server", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;Exit&quot;.
        /// </summary>
        public static string ApplicationMenu_Exit {
            get {
                return ResourceManager.GetString("ApplicationMenu_Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;Options&quot;.
        /// </summary>
        public static string ApplicationMenu_Options {
            get {
                return ResourceManager.GetString("ApplicationMenu_Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recent Data.
        /// </summary>
        public static string ApplicationMenu_RecentDocs {
            get {
                return ResourceManager.GetString("ApplicationMenu_RecentDocs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application Preferences.
        /// </summary>
        public static string ApplicationpreferencesDisplayName {
            get {
                return ResourceManager.GetString("ApplicationpreferencesDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Apply64 {
            get {
                object obj = ResourceManager.GetObject("Apply64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply Analysis Template.
        /// </summary>
        public static string ApplyAnalysisTemplate {
            get {
                return ResourceManager.GetString("ApplyAnalysisTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to apply document template({0}) to the current document.
        /// </summary>
        public static string ApplyDocumentTemplateFailed {
            get {
                return ResourceManager.GetString("ApplyDocumentTemplateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ARM {
            get {
                object obj = ResourceManager.GetObject("ARM", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Arrow {
            get {
                object obj = ResourceManager.GetObject("Arrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap arrow_right_blue {
            get {
                object obj = ResourceManager.GetObject("arrow_right_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap arrow_right_green {
            get {
                object obj = ResourceManager.GetObject("arrow_right_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap atom {
            get {
                object obj = ResourceManager.GetObject("atom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap atom16 {
            get {
                object obj = ResourceManager.GetObject("atom16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not attach procedure because active ViewTemplate does not have a tab named &apos;{0}&apos;.
        /// </summary>
        public static string AttachProcedureFailedNoTab {
            get {
                return ResourceManager.GetString("AttachProcedureFailedNoTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatically synchronize the operator name using the current Windows user. The operator name can be typed manually as well if the model supports it..
        /// </summary>
        public static string AutoFillOperatorName {
            get {
                return ResourceManager.GetString("AutoFillOperatorName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A fatal error occured.
        /// </summary>
        public static string AutomationErrorText {
            get {
                return ResourceManager.GetString("AutomationErrorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automation script export export type not supported by this application..
        /// </summary>
        public static string AutomationInvalidExportType {
            get {
                return ResourceManager.GetString("AutomationInvalidExportType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Automation script filename provided to the orchestrator..
        /// </summary>
        public static string AutomationNoScriptFileName {
            get {
                return ResourceManager.GetString("AutomationNoScriptFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run Complete.
        /// </summary>
        public static string AutomationRunCompleteText {
            get {
                return ResourceManager.GetString("AutomationRunCompleteText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The script file specified was not found..
        /// </summary>
        public static string AutomationScriptFileDoesNotExist {
            get {
                return ResourceManager.GetString("AutomationScriptFileDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The orchestrator does not recognize the file type..
        /// </summary>
        public static string AutomationScriptUnrecognizedFileType {
            get {
                return ResourceManager.GetString("AutomationScriptUnrecognizedFileType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autopilot.
        /// </summary>
        public static string AutoPilot {
            get {
                return ResourceManager.GetString("AutoPilot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap autopilot_128x128 {
            get {
                object obj = ResourceManager.GetObject("autopilot_128x128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap autopilot_16x16 {
            get {
                object obj = ResourceManager.GetObject("autopilot_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap autopilot_32x32 {
            get {
                object obj = ResourceManager.GetObject("autopilot_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap autopilot_64x64 {
            get {
                object obj = ResourceManager.GetObject("autopilot_64x64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automation features not licensed..
        /// </summary>
        public static string AutoPilot_NotLicensed {
            get {
                return ResourceManager.GetString("AutoPilot_NotLicensed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error has occurred while running the Autopilot script:
        ///{0}
        ///
        ///If verbose output is enabled, diagnostic information was saved to {1}.
        ///
        ///
        ///.
        /// </summary>
        public static string AutoPilotErrorForm_ExceptionMsg {
            get {
                return ResourceManager.GetString("AutoPilotErrorForm_ExceptionMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error!.
        /// </summary>
        public static string AutoPilotErrorForm_ExceptionTitle {
            get {
                return ResourceManager.GetString("AutoPilotErrorForm_ExceptionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autopilot error type:.
        /// </summary>
        public static string AutoPilotErrorForm_Type {
            get {
                return ResourceManager.GetString("AutoPilotErrorForm_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verbose output is disabled. Select this option to enable it, then click OK to rerun the script..
        /// </summary>
        public static string AutoPilotErrorForm_VerboseFalse {
            get {
                return ResourceManager.GetString("AutoPilotErrorForm_VerboseFalse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verbose output is enabled. Click OK to rerun the script or cancel to close this message..
        /// </summary>
        public static string AutoPilotErrorForm_VerboseTrue {
            get {
                return ResourceManager.GetString("AutoPilotErrorForm_VerboseTrue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failure: {0}.
        /// </summary>
        public static string AutoPilotPythonScriptAutomationFailed {
            get {
                return ResourceManager.GetString("AutoPilotPythonScriptAutomationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failure: {0} Step: {1}.
        /// </summary>
        public static string AutoPilotScriptAutomationFailed {
            get {
                return ResourceManager.GetString("AutoPilotScriptAutomationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap axis {
            get {
                object obj = ResourceManager.GetObject("axis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap axis1 {
            get {
                object obj = ResourceManager.GetObject("axis1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bar font.
        /// </summary>
        public static string BarFont_Description {
            get {
                return ResourceManager.GetString("BarFont_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bar font.
        /// </summary>
        public static string BarFont_DisplayName {
            get {
                return ResourceManager.GetString("BarFont_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bar Font Color.
        /// </summary>
        public static string BarFontColor_Description {
            get {
                return ResourceManager.GetString("BarFontColor_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bar font color.
        /// </summary>
        public static string BarFontColor_DisplayName {
            get {
                return ResourceManager.GetString("BarFontColor_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Baseline analysis failed:
        ///{0}.
        /// </summary>
        public static string BaselineFailed {
            get {
                return ResourceManager.GetString("BaselineFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap baselinesub {
            get {
                object obj = ResourceManager.GetObject("baselinesub", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Baseline Subtraction.
        /// </summary>
        public static string BaselineTitle {
            get {
                return ResourceManager.GetString("BaselineTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose data ({0}).
        /// </summary>
        public static string BaselineVariableSelectPrompt {
            get {
                return ResourceManager.GetString("BaselineVariableSelectPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basic.
        /// </summary>
        public static string Basic {
            get {
                return ResourceManager.GetString("Basic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write .json copy of TRIOS file. (JSON exports are suppressed while a filter dialog is open..
        /// </summary>
        public static string Batch_JsonExportCheckBoxText {
            get {
                return ResourceManager.GetString("Batch_JsonExportCheckBoxText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save some result values to a designated LIMS json file (.lims.json)..
        /// </summary>
        public static string Batch_LIMSExportCheckBoxText {
            get {
                return ResourceManager.GetString("Batch_LIMSExportCheckBoxText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap batch16 {
            get {
                object obj = ResourceManager.GetObject("batch16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap batch32 {
            get {
                object obj = ResourceManager.GetObject("batch32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file &quot;{0}&quot; has not completed being processed and has not been exported. Wait for the file to complete being processed and export will succeed. As an alternative, you can exclude the file from being processed with the &quot;Exclude&quot; button in the Batch Processing Control.
        /// </summary>
        public static string BatchExcludeRunning {
            get {
                return ResourceManager.GetString("BatchExcludeRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Batch processing.
        /// </summary>
        public static string BatchProcessing {
            get {
                return ResourceManager.GetString("BatchProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not open combo box editor with name &apos;{0}&apos; in tab &apos;{1}&apos; because the tab does not exist..
        /// </summary>
        public static string BeforeDropDownFailed {
            get {
                return ResourceManager.GetString("BeforeDropDownFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not open combo box editor because the combo box editor form was null..
        /// </summary>
        public static string BeforeDropDownNullFailed {
            get {
                return ResourceManager.GetString("BeforeDropDownNullFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap blank {
            get {
                object obj = ResourceManager.GetObject("blank", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BLD {
            get {
                object obj = ResourceManager.GetObject("BLD", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BOB diameter ({0}).
        /// </summary>
        public static string BobDiameter {
            get {
                return ResourceManager.GetString("BobDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap bold {
            get {
                object obj = ResourceManager.GetObject("bold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon bolds {
            get {
                object obj = ResourceManager.GetObject("bolds", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap bomb {
            get {
                object obj = ResourceManager.GetObject("bomb", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap book_blue {
            get {
                object obj = ResourceManager.GetObject("book_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap book_green {
            get {
                object obj = ResourceManager.GetObject("book_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Book_library {
            get {
                object obj = ResourceManager.GetObject("Book_library", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Book_library32x32 {
            get {
                object obj = ResourceManager.GetObject("Book_library32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap bookmark {
            get {
                object obj = ResourceManager.GetObject("bookmark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap bookmark_down {
            get {
                object obj = ResourceManager.GetObject("bookmark_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap bookmark_down1 {
            get {
                object obj = ResourceManager.GetObject("bookmark_down1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap bookmark_silver {
            get {
                object obj = ResourceManager.GetObject("bookmark_silver", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap bookmark_up {
            get {
                object obj = ResourceManager.GetObject("bookmark_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap bookmark_up1 {
            get {
                object obj = ResourceManager.GetObject("bookmark_up1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap bookmark16 {
            get {
                object obj = ResourceManager.GetObject("bookmark16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bookmark.
        /// </summary>
        public static string BookmarkTooltip {
            get {
                return ResourceManager.GetString("BookmarkTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Borders_16x {
            get {
                object obj = ResourceManager.GetObject("Borders_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean.
        /// </summary>
        public static string BqrMethodCylinderCleanScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodCylinderCleanScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean cup and bob..
        /// </summary>
        public static string BqrMethodCylinderCleanScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodCylinderCleanScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean.
        /// </summary>
        public static string BqrMethodCylinderCleanScreenDefaultTitle {
            get {
                return ResourceManager.GetString("BqrMethodCylinderCleanScreenDefaultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detach
        ///geometry.
        /// </summary>
        public static string BqrMethodCylinderDetachGeometryScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodCylinderDetachGeometryScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the current geometry from the instrument..
        /// </summary>
        public static string BqrMethodCylinderDetachGeometryScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodCylinderDetachGeometryScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detach
        ///geometry.
        /// </summary>
        public static string BqrMethodCylinderDetachGeometryScreenDefaultTitle {
            get {
                return ResourceManager.GetString("BqrMethodCylinderDetachGeometryScreenDefaultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load.
        /// </summary>
        public static string BqrMethodCylinderLoadScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodCylinderLoadScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Carefully remove the cup, load the RSA-G2 wire bob.
        ///
        ///Align the wire bob to the locating pin on the lower shaft, then gently slide it in until it stops at the shaft..
        /// </summary>
        public static string BqrMethodCylinderLoadScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodCylinderLoadScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Carefully remove the cup, install the OS-50 cup, align the cup to the pins, and lower the cup until it is seats on the plate..
        /// </summary>
        public static string BqrMethodCylinderReinstallScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodCylinderReinstallScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reinstall.
        /// </summary>
        public static string BqrMethodCylinderReinstallScreenDefaultTitle {
            get {
                return ResourceManager.GetString("BqrMethodCylinderReinstallScreenDefaultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verify gap with tool.
        /// </summary>
        public static string BqrMethodCylinderVerifyScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodCylinderVerifyScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert a 5 mm hex key. Tool may require adapter..
        /// </summary>
        public static string BqrMethodCylinderVerifyScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodCylinderVerifyScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load.
        /// </summary>
        public static string BqrMethodFinalScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodFinalScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load.
        /// </summary>
        public static string BqrMethodLoadScreenDefaultTitle {
            get {
                return ResourceManager.GetString("BqrMethodLoadScreenDefaultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean plate and geometry using IPA and lint free wipes..
        /// </summary>
        public static string BqrMethodPlateCleanScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodPlateCleanScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean.
        /// </summary>
        public static string BqrMethodPlateCleanScreenDefaultTitle {
            get {
                return ResourceManager.GetString("BqrMethodPlateCleanScreenDefaultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean upper and lower plate using IPA and lint free wipes..
        /// </summary>
        public static string BqrMethodPlateCleanStuckScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodPlateCleanStuckScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loosen
        ///geometry.
        /// </summary>
        public static string BqrMethodPlateDetachGeometryScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodPlateDetachGeometryScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the current geometry from the instrument. If necessary and possible, turn the lower plate until the geometry slides off. Caution: Do not force the geometry.
        ///If necessary, proceed to remove the geometry by force..
        /// </summary>
        public static string BqrMethodPlateDetachGeometryScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodPlateDetachGeometryScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loosen
        ///geometry.
        /// </summary>
        public static string BqrMethodPlateDetachGeometryScreenDefaultTitle {
            get {
                return ResourceManager.GetString("BqrMethodPlateDetachGeometryScreenDefaultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load.
        /// </summary>
        public static string BqrMethodPlateLoadScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodPlateLoadScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [Specimen] appears in the yellow box..
        /// </summary>
        public static string BqrMethodPlateLoadScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodPlateLoadScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Raise Head in Maintenance Wizard and adjust the gap accordingly..
        /// </summary>
        public static string BqrMethodPlateRaiseHeadScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodPlateRaiseHeadScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raise Head.
        /// </summary>
        public static string BqrMethodPlateRaiseHeadScreenDefaultTitle {
            get {
                return ResourceManager.GetString("BqrMethodPlateRaiseHeadScreenDefaultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install.
        /// </summary>
        public static string BqrMethodPlateReinstallScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodPlateReinstallScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The lower plate is highly polished to be mirror like. Inspect the plate before use. Do not scratch the lower plate. Check that all screws are tightened properly..
        /// </summary>
        public static string BqrMethodPlateReinstallScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodPlateReinstallScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install.
        /// </summary>
        public static string BqrMethodPlateReinstallScreenDefaultTitle {
            get {
                return ResourceManager.GetString("BqrMethodPlateReinstallScreenDefaultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Solvent Trap Raise Head and adjust the gap accordingly..
        /// </summary>
        public static string BqrMethodPlateSolventTrapRaiseHeadScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodPlateSolventTrapRaiseHeadScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verify that gap values for Raise Head and Solvent Trap Raise Head are close..
        /// </summary>
        public static string BqrMethodPlateSolventTrapVerifyScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodPlateSolventTrapVerifyScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gap Out of Range.
        /// </summary>
        public static string BqrMethodPlateVerifyScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodPlateVerifyScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [Specimen] appears in the yellow box..
        /// </summary>
        public static string BqrMethodPlateVerifyScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodPlateVerifyScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raises the geometry..
        /// </summary>
        public static string BqrMethodRaiseHeadScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodRaiseHeadScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [Component] appears in the red box..
        /// </summary>
        public static string BqrMethodRaiseHeadScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodRaiseHeadScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close Gap With Tool.
        /// </summary>
        public static string BqrMethodRaiseHeadScreenDefaultTitle {
            get {
                return ResourceManager.GetString("BqrMethodRaiseHeadScreenDefaultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raise Head.
        /// </summary>
        public static string BqrMethodRaiseHeadTitle {
            get {
                return ResourceManager.GetString("BqrMethodRaiseHeadTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BQR Method.
        /// </summary>
        public static string BqrMethodTabTitle {
            get {
                return ResourceManager.GetString("BqrMethodTabTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trim.
        /// </summary>
        public static string BqrMethodTrimScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodTrimScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean and wipe the top of the [Specimen]. Clean the bottom of the upper plate. Use IPA and lint free wipes..
        /// </summary>
        public static string BqrMethodTrimScreenDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodTrimScreenDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trim.
        /// </summary>
        public static string BqrMethodTrimScreenDefaultTitle {
            get {
                return ResourceManager.GetString("BqrMethodTrimScreenDefaultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use inspection mirror to assure the bob tip aligns to the meniscus..
        /// </summary>
        public static string BqrMethodVerifyScreenCylinderDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodVerifyScreenCylinderDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Presample.
        /// </summary>
        public static string BqrMethodVerifyScreenDefaultAction {
            get {
                return ResourceManager.GetString("BqrMethodVerifyScreenDefaultAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verify.
        /// </summary>
        public static string BqrMethodVerifyScreenDefaultTitle {
            get {
                return ResourceManager.GetString("BqrMethodVerifyScreenDefaultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View alignment laser at a right angle and view along shadow at center of geometry..
        /// </summary>
        public static string BqrMethodVerifyScreenPlateDefaultInstructions {
            get {
                return ResourceManager.GetString("BqrMethodVerifyScreenPlateDefaultInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bug {
            get {
                object obj = ResourceManager.GetObject("Bug", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build Number: .
        /// </summary>
        public static string BuildNumberText {
            get {
                return ResourceManager.GetString("BuildNumberText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BulletList_16x {
            get {
                object obj = ResourceManager.GetObject("BulletList_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibrate Instrument.
        /// </summary>
        public static string CalibrateInstrument {
            get {
                return ResourceManager.GetString("CalibrateInstrument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap camera {
            get {
                object obj = ResourceManager.GetObject("camera", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap camera16 {
            get {
                object obj = ResourceManager.GetObject("camera16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap camera2 {
            get {
                object obj = ResourceManager.GetObject("camera2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Instrument Image.
        /// </summary>
        public static string CameraPanelImageTitle {
            get {
                return ResourceManager.GetString("CameraPanelImageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canceling after completing the current file.
        /// </summary>
        public static string CancelingAfterCompletingCurrentFile {
            get {
                return ResourceManager.GetString("CancelingAfterCompletingCurrentFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot import Guardian settings.  Administrator privileges are required..
        /// </summary>
        public static string CannotImportGuardianNoAdmin {
            get {
                return ResourceManager.GetString("CannotImportGuardianNoAdmin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot import Guardian settings for a different user..
        /// </summary>
        public static string CannotImportGuardianNoUser {
            get {
                return ResourceManager.GetString("CannotImportGuardianNoUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap caution {
            get {
                object obj = ResourceManager.GetObject("caution", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CB {
            get {
                object obj = ResourceManager.GetObject("CB", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon centers {
            get {
                object obj = ResourceManager.GetObject("centers", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap changeVariables {
            get {
                object obj = ResourceManager.GetObject("changeVariables", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap chart {
            get {
                object obj = ResourceManager.GetObject("chart", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap chart1 {
            get {
                object obj = ResourceManager.GetObject("chart1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap chart16 {
            get {
                object obj = ResourceManager.GetObject("chart16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ChartStart {
            get {
                object obj = ResourceManager.GetObject("ChartStart", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ChartStop {
            get {
                object obj = ResourceManager.GetObject("ChartStop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap check {
            get {
                object obj = ResourceManager.GetObject("check", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to write to file &quot;{0}&quot;..
        /// </summary>
        public static string CheckRunFileCannotWriteFile {
            get {
                return ResourceManager.GetString("CheckRunFileCannotWriteFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to create directory &quot;{0}&quot;.
        ///.
        /// </summary>
        public static string CheckRunFileCouldNotCreateDirectory {
            get {
                return ResourceManager.GetString("CheckRunFileCouldNotCreateDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run file check failed!.
        /// </summary>
        public static string CheckRunFileFailed {
            get {
                return ResourceManager.GetString("CheckRunFileFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enough space on the disk!.
        /// </summary>
        public static string CheckRunFileNotEnoughDiskSpace {
            get {
                return ResourceManager.GetString("CheckRunFileNotEnoughDiskSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to save modified document before running?.
        /// </summary>
        public static string CheckSavedMessage {
            get {
                return ResourceManager.GetString("CheckSavedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modified Document.
        /// </summary>
        public static string CheckSavedTitle {
            get {
                return ResourceManager.GetString("CheckSavedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a valid file name..
        /// </summary>
        public static string CheckTheLoadFileName {
            get {
                return ResourceManager.GetString("CheckTheLoadFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autodetect geom. and reload settings.
        /// </summary>
        public static string ClampBarReload {
            get {
                return ResourceManager.GetString("ClampBarReload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instrument Clamp.
        /// </summary>
        public static string ClampTitle {
            get {
                return ResourceManager.GetString("ClampTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Geometry.
        /// </summary>
        public static string CleanCylinderDetachGeometry {
            get {
                return ResourceManager.GetString("CleanCylinderDetachGeometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install OS-50 Cup.
        /// </summary>
        public static string CleanCylinderReinstall {
            get {
                return ResourceManager.GetString("CleanCylinderReinstall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the geometry and clean all surfaces..
        /// </summary>
        public static string CleanCylinderRemoveGeometryAndClean {
            get {
                return ResourceManager.GetString("CleanCylinderRemoveGeometryAndClean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean Gap with IPA and lint free wipes.
        /// </summary>
        public static string CleaningGap {
            get {
                return ResourceManager.GetString("CleaningGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean Geometry.
        /// </summary>
        public static string CleanPlateCleanSample {
            get {
                return ResourceManager.GetString("CleanPlateCleanSample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locate the control panel visible on the left. Raise the Head..
        /// </summary>
        public static string CleanPlateRaiseHead {
            get {
                return ResourceManager.GetString("CleanPlateRaiseHead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean, Inspect, Replace.
        /// </summary>
        public static string CleanPlateStuckCleanSample {
            get {
                return ResourceManager.GetString("CleanPlateStuckCleanSample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detach Geometry.
        /// </summary>
        public static string CleanPlateStuckDetachGeometry {
            get {
                return ResourceManager.GetString("CleanPlateStuckDetachGeometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear this axis view layout? Doing so will remove all of your custom additions. Please note that the Standard axis does not allow for the stacking of data..
        /// </summary>
        public static string ClearLayoutText {
            get {
                return ResourceManager.GetString("ClearLayoutText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear Layout.
        /// </summary>
        public static string ClearLayoutTitle {
            get {
                return ResourceManager.GetString("ClearLayoutTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap client_network {
            get {
                object obj = ResourceManager.GetObject("client_network", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap clock {
            get {
                object obj = ResourceManager.GetObject("clock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap clock2 {
            get {
                object obj = ResourceManager.GetObject("clock2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap close {
            get {
                object obj = ResourceManager.GetObject("close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please close all open document views before applying templates..
        /// </summary>
        public static string CloseAllViewsBeforeApplyingTemplates {
            get {
                return ResourceManager.GetString("CloseAllViewsBeforeApplyingTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing all Open Files.
        /// </summary>
        public static string CloseFiles {
            get {
                return ResourceManager.GetString("CloseFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close all Open files after all remaining files in the list are processed..
        /// </summary>
        public static string CloseFilesWhenComplete {
            get {
                return ResourceManager.GetString("CloseFilesWhenComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close ReportView.
        /// </summary>
        public static string CloseReportViewTitle {
            get {
                return ResourceManager.GetString("CloseReportViewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move instrument head to approximately 1.5–2.5 mm from top of the specimen, so that the geometry may be preloaded correctly..
        /// </summary>
        public static string CloseToMachineLimitsTooltip {
            get {
                return ResourceManager.GetString("CloseToMachineLimitsTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon ColorBuckets {
            get {
                object obj = ResourceManager.GetObject("ColorBuckets", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not set color scheme &apos;{0}&apos; because it was not found..
        /// </summary>
        public static string ColorPickedFailed {
            get {
                return ResourceManager.GetString("ColorPickedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not set color scheme because it was null..
        /// </summary>
        public static string ColorPickedNullFailed {
            get {
                return ResourceManager.GetString("ColorPickedNullFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap colors {
            get {
                object obj = ResourceManager.GetObject("colors", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap column_add {
            get {
                object obj = ResourceManager.GetObject("column_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap column_chart1 {
            get {
                object obj = ResourceManager.GetObject("column_chart1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap column_delete {
            get {
                object obj = ResourceManager.GetObject("column_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap column_preferences {
            get {
                object obj = ResourceManager.GetObject("column_preferences", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running from command line while offline is not supported..
        /// </summary>
        public static string CommandLineCannotRunIfOffline {
            get {
                return ResourceManager.GetString("CommandLineCannotRunIfOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error directory does not exist:  {0}.
        /// </summary>
        public static string CommandLineErrorFileDirectoryNotExist {
            get {
                return ResourceManager.GetString("CommandLineErrorFileDirectoryNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to open file for export: &apos;{0}&apos;..
        /// </summary>
        public static string CommandLineFailedToOpenAndExportFile {
            get {
                return ResourceManager.GetString("CommandLineFailedToOpenAndExportFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File &quot;{0}&quot; does not exist..
        /// </summary>
        public static string CommandLineFileDoesNotExist {
            get {
                return ResourceManager.GetString("CommandLineFileDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The filename &quot;{0}&quot; is not a valid error file name..
        /// </summary>
        public static string CommandLineInvalidErrorFileName {
            get {
                return ResourceManager.GetString("CommandLineInvalidErrorFileName", resourceCulture);
            }
        }
    }
}
